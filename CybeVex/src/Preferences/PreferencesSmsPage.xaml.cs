using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXVEVO.Mobile.Preferences;

namespace CybeVex.Preferences
{
	/// <summary>
	/// Interaction logic for PreferencesSmsPage.xaml
	/// </summary>
	public partial class PreferencesSmsPage : Page, IPreferences
	{
		/// <summary>
		/// Stays false until Page_Loaded has run Load, so IsDirty reports false and Update does
		/// nothing while the controls are still unpopulated. It also stops a later Loaded from
		/// reloading the page and discarding edits.
		/// </summary>
		private bool _loaded = false;

		public string TabText 
		{ 
			get { return IXVEVO.Mobile.Resource.Properties.Strings.PreferencesTabSms; } 
		}

		public string HelpTopic 
		{ 
			get { return "660"; } 
		}

		/// <summary>
		/// Preferences value change handle.
		/// </summary>
		public event Action Changed;

		/// <summary>
		/// Indicates if the page has been changed and the settings needs to be saved.
		/// </summary>
		public bool IsDirty
		{ 
			get 
			{
				bool isDirty = false;

				if (_loaded)
				{
					// Dirty when the number differs from the stored one, or when the radio choice
					// no longer matches the stored view. DefaultViewType.DefaultView corresponds
					// to radioButtonMessageView.
					if (HasSMSCenterChanged()
						|| (Sms.Instance.DefaultView == Sms.DefaultViewType.DefaultView && radioButtonMessageView.IsChecked != true)
						|| (Sms.Instance.DefaultView == Sms.DefaultViewType.ConversationView && radioButtonConversationView.IsChecked != true))
					{
						isDirty = true;
					}
				}

				return isDirty; 
			} 
		}

		public bool IsValid 
		{ 
			get { return true; } 
		}

		public string SmsCenter { get; private set; }

		/// <summary>
		/// Save the preferences.
		/// </summary>
		public void Save()
		{
			// Starts from the device's current number, so SmsCenter reads back unchanged when
			// there is nothing to save.
			SmsCenter = IXVEVO.Mobile.Devices.Wwan.Instance.SmsCenter;

			if (_loaded && IsDirty)
			{
				// Check for default SMS center number.
				string smsCenterNumber = textBoxSmsCenter.Text;

				// The text box holds the number without its plus sign. The plus is re-added only
				// when the box is non-empty, so an empty box stays empty.
				if (!string.IsNullOrEmpty(textBoxSmsCenter.Text))
				{
					smsCenterNumber = "+" + textBoxSmsCenter.Text;
				}

				// A number equal to the default is stored as empty, which Load reads back as "use
				// the default". For example, with default "+123", a box holding "123" becomes
				// "+123" and is saved as "".
				if (smsCenterNumber == IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter)
				{
					smsCenterNumber = string.Empty;
				}

				if (this.HasSMSCenterChanged() == true)
				{
					// Save SMS center.
					this.SmsCenter = smsCenterNumber;
				}

				// Save default SMS view.
				IXVEVO.Mobile.Preferences.Sms.Instance.DefaultView = (radioButtonMessageView.IsChecked == true) ? IXVEVO.Mobile.Preferences.Sms.DefaultViewType.DefaultView : IXVEVO.Mobile.Preferences.Sms.DefaultViewType.ConversationView;
			}	
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PreferencesSmsPage()
		{
			InitializeComponent();

			FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;

			// Pasting does not raise PreviewTextInput, so pasted text needs its own check.
			Loaded += delegate
			{
				// textBoxSmsCenter paste event.
				DataObject.AddPastingHandler(textBoxSmsCenter, OnCheckPasteText);
			};
		}

		/// <summary>
		/// Load the preferences.
		/// </summary>
		private void Load()
		{
			// An empty device number means the default is in use, so it is shown as the default.
			string smsCenter = IXVEVO.Mobile.Devices.Wwan.Instance.SmsCenter;

			// Clear Tool tip if it is already set.
			checkBoxOverrideDefaultSmsCenterNumber.ToolTip = null;
			textBoxSmsCenter.ToolTip = null;
			radioButtonConversationView.ToolTip = null;
			radioButtonMessageView.ToolTip = null;

			// Check for empty SMS center.
			if (string.IsNullOrEmpty(smsCenter))
			{
				smsCenter = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter;
			}

			// Check for default SMS center.
			if (smsCenter == IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter)
			{
				checkBoxOverrideDefaultSmsCenterNumber.IsChecked = false;
				textBoxSmsCenter.IsEnabled = false;
				labelSmsCenter.IsEnabled = false;
				labelPlus.IsEnabled = false;
				// The leading plus is shown by labelPlus, so the text box only ever holds the
				// digits.
				textBoxSmsCenter.Text = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter;

				// Strip the leading plus sign.
				if (!String.IsNullOrEmpty(IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter) && IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter[0] == '+')
				{
					textBoxSmsCenter.Text = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter.Substring(1);
				}
			}
			else
			{
				checkBoxOverrideDefaultSmsCenterNumber.IsChecked = true;
				textBoxSmsCenter.IsEnabled = true;
				labelSmsCenter.IsEnabled = true;
				labelPlus.IsEnabled = true;
				textBoxSmsCenter.Text = smsCenter;

				// Strip the leading plus sign.
				if (!String.IsNullOrEmpty(smsCenter) && smsCenter[0] == '+')
				{
					textBoxSmsCenter.Text = smsCenter.Substring(1);
				}
			}

			// Set default SMS view.
			radioButtonMessageView.IsChecked = Sms.Instance.DefaultView == Sms.DefaultViewType.DefaultView;
			// IsChecked was just set to a non-null value, so the two view buttons are always
			// opposite after loading.
			radioButtonConversationView.IsChecked = !radioButtonMessageView.IsChecked;

			// Disable the view buttons if the configuration disables the default view or SMS preference changes.
			if(IXVEVO.Mobile.Preferences.Sms.Instance.IsDefaultViewEnabled.Equals(false) || IXVEVO.Mobile.Devices.Wwan.Instance.AllowSMSChangePreferences.Equals(false))
			{
				// When policy forbids the change, the buttons still show the stored view but
				// cannot be altered.
				radioButtonConversationView.IsEnabled = false;
				radioButtonMessageView.IsEnabled = false;
				radioButtonConversationView.ToolTip = IXVEVO.Mobile.Preferences.Sms.Instance.DefaultViewToolTipText;
				radioButtonMessageView.ToolTip = IXVEVO.Mobile.Preferences.Sms.Instance.DefaultViewToolTipText;
			}
		}

		/// <summary>
		/// Update settings.
		/// </summary>
		private void Update()
		{
			if (_loaded)
			{
				// Update control status.
				textBoxSmsCenter.IsEnabled = labelPlus.IsEnabled = labelSmsCenter.IsEnabled = (checkBoxOverrideDefaultSmsCenterNumber.IsChecked == true);

				if (!labelSmsCenter.IsEnabled)
				{
					// Unchecking the override puts the default back into the box. This raises
					// TextChanged, and HasSMSCenterChanged then compares against the default.
					textBoxSmsCenter.Text = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter;

					// Strip the leading plus sign.
					if (!String.IsNullOrEmpty(IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter) && IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter[0] == '+')
					{
						textBoxSmsCenter.Text = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter.Substring(1);
					}
				}
			}
		}

		private void FireChangedEvent()
		{
			if (Changed != null)
			{
				Changed();
			}
		}

		/// <summary>
		/// Checks that the SMS center number is not empty, has a plus sign only at the start and otherwise only digits.
		/// </summary>
		/// <returns>Returns true if the SMS center number is in the correct format</returns>
		private bool IsSMSCenterNumberInCorrectFormat()
		{
			Global.Log.TraceIn();

			bool isSMSCenterNumberCorrect = true;

			// Minimum length: 1, or 2 once a '+' has been seen. For example, "+" fails and "+4"
			// passes.
			int startlength = 1;
			string SMSCenterNumber = textBoxSmsCenter.Text;
			if (SMSCenterNumber.Length >= startlength)
			{
				int i = 0;
				foreach (char c in SMSCenterNumber)
				{
					if (c == '+')
					{
						//For SMSCenter Numbers staring with "+" IsMatch method should be checked from the 2nd Char Position
						startlength = 2;
						//Check if '+' is present after the first character with this add else condition 
						if (i != 0)
						{
							isSMSCenterNumberCorrect = false;
							break;
						}
					}
					i++;
				}

				//Check if the Particular SMSCenterNumber length is less than '2' when the SMS Center Number has '+'
				if (SMSCenterNumber.Length < startlength)
				{
					isSMSCenterNumberCorrect = false;
				}

				// Check for characters other than digits and plus sign.
				if (isSMSCenterNumberCorrect)
				{
					Regex regex = new Regex(@"[^0-9+]");

					if (regex.IsMatch(SMSCenterNumber))
					{
						isSMSCenterNumberCorrect = false;
					}
				}
			}

			else
			{
				isSMSCenterNumberCorrect = false;
			}

			Global.Log.TraceOut();
			return isSMSCenterNumberCorrect;
		}

		/// <summary>
		/// Identifies if the SMS center changed.
		/// </summary>
		/// <returns>returns true if the SMS center has changed</returns>
		private bool HasSMSCenterChanged()
		{
			bool hasSMSCenterChanged = false;
			string currentSMSCenter = IXVEVO.Mobile.Devices.Wwan.Instance.SmsCenter;

			// Check for empty SMS center.
			if (string.IsNullOrEmpty(currentSMSCenter))
			{
				// An empty device value is treated as the default, as in Load, so an unset number
				// with the default shown counts as unchanged.
				currentSMSCenter = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter;
			}

			string smsCenter = textBoxSmsCenter.Text;

			// Check for empty SMS center.
			if (string.IsNullOrEmpty(smsCenter))
			{
				if (!string.IsNullOrEmpty(IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter))
				{
					// An empty box is compared as the default minus its first character, matching
					// how Load displays it without the plus.
					smsCenter = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter.Substring(1);
				}
				else
				{
					smsCenter = IXVEVO.Mobile.Devices.Wwan.Instance.DefaultSmsCenter;
				}
			}

			// If SMS center number has not been set and still empty.
			if (string.IsNullOrEmpty(smsCenter) && string.IsNullOrEmpty(currentSMSCenter))
			{
				hasSMSCenterChanged = false;
			}
			else
			{
				string smsCenterComp = smsCenter;

				if (!string.IsNullOrEmpty(smsCenter))
				{
					// The plus is re-added so both sides are in stored form. For example, box
					// "123" against stored "+123" is unchanged.
					smsCenterComp = "+" + smsCenter;
				}

				hasSMSCenterChanged = (currentSMSCenter != smsCenterComp);
			}

			return hasSMSCenterChanged;
		}

		#region UI Event Handlers

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			// Load the settings only once.
			if (!_loaded)
			{
				Load();
				Update();
				_loaded = true;
			}
		}

		private void checkBoxOverrideDefaultSmsCenterNumber_Click(object sender, RoutedEventArgs e)
		{
			Update();
			FireChangedEvent();
		}

		private void radioButtonConversationView_Click(object sender, RoutedEventArgs e)
		{
			Update();
			FireChangedEvent();
		}

		private void radioButtonMessageView_Click(object sender, RoutedEventArgs e)
		{
			Update();
			FireChangedEvent();
		}

		private void textBoxSmsCenter_TextChanged(object sender, TextChangedEventArgs e)
		{
			// This should only happen when user enters a numeric string.
			FireChangedEvent();
		}

		/// <summary>
		/// Allow only numbers in the textbox
		/// </summary>
		private void textBoxSmsCenter_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Global.Log.TraceIn();

			Regex regex = new Regex(@"[^0-9]");
			// Handled swallows any non-digit, including '+', which labelPlus supplies instead.
			e.Handled = regex.IsMatch(e.Text);


			Global.Log.TraceOut();
		}

		/// <summary>
		/// Check for space in the textbox
		/// </summary>
		private void textBoxSmsCenter_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			Global.Log.TraceIn();
			// A TextBox does not pass Space through PreviewTextInput, so it has to be blocked on
			// the key.
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}

			Global.Log.TraceOut();
		}

		/// <summary>
		/// To handle  text pasting in SMS
		/// </summary>
		private void OnCheckPasteText(object sender, DataObjectPastingEventArgs e)
		{
			Global.Log.TraceIn();
			bool Isspace = false;

			String clipbaordText = e.DataObject.GetData(DataFormats.Text) as string;

			Regex regex = new Regex(@"[^0-9]");

			Isspace = regex.IsMatch(clipbaordText);

			if (Isspace)
			{
				// Any non-digit rejects the whole paste; nothing is stripped.
				e.CancelCommand();
			}

			Global.Log.TraceOut();
		}

		#endregion
	}
}
