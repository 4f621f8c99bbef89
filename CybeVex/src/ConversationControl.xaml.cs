using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Help;
using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile.Devices;

namespace CybeVex
{
	/// <summary>
	/// Interaction logic for ConversationControl.xaml
	/// </summary>
	public partial class ConversationControl : UserControl
	{
		private ConversationViewModel conversationViewModel;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ConversationControl()
		{
			InitializeComponent();

			FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
		}

		/// <summary>
		/// Handle user control loaded event.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The view model is only available after Loaded; the cast throws if DataContext is any
			// other type.
			conversationViewModel = (ConversationViewModel)DataContext;
		}

		/// <summary>
		/// Send the message.
		/// </summary>
		private void SendMessage()
		{
			// Whether the SMS is going to be sent.
			bool isSmsGoingToBeSentImmediately = true;

			//Get the Current Device State
			DeviceState smsDeviceState = Wwan.Instance.State;

			// Usage is recorded before any confirmation, so a send the user cancels still counts.
			OBRANOAppUsage.AttributeValues SmsValue = OBRANOAppUsage.AttributeValues.sms_used_yes;
			Global.AppUsage.SmsUsed = SmsValue;

			//If the Wwan door is open, this checks if the message being sent won't be sent immediately
			if ((DeviceState.Starting != smsDeviceState) && (DeviceState.StartedDeferred != smsDeviceState))
			{
				bool? doNotShowAgainSendMessageTakeForeverToBeSent = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately;
				//This is the dialog message to show when the user tries to send a SMS
				if (false == MessageNotification.ShowEx(Window.GetWindow(this), Strings.SmsMessageCannotBeSentImmediatelySubtitle, Strings.SmsMessageCannotBeSentImmediatelyText, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ref doNotShowAgainSendMessageTakeForeverToBeSent))
				{
					isSmsGoingToBeSentImmediately = false;
				}

				// The "do not show again" choice is saved whatever the answer; a null result
				// counts as false.
				IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately = doNotShowAgainSendMessageTakeForeverToBeSent == true;
			}

			//Before sending, show the multi message warning, if the SMS will be SMS will be sent immediately.
			if (isSmsGoingToBeSentImmediately && conversationViewModel.MessageCount > 1)
			{
				bool? doNotShowAgainSendMultipleMsgWarning = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning;
				if (false == MessageNotification.ShowEx(Window.GetWindow(this), Strings.SmsMultipleMessageWarningSubtitle, Strings.SmsMultipleMessageWarningText, ref doNotShowAgainSendMultipleMsgWarning))
				{
					isSmsGoingToBeSentImmediately = false;
				}

				//Update the setting with the answer.
				IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning = doNotShowAgainSendMultipleMsgWarning == true;
			}

			//Check if the message is going to be sent.
			if (isSmsGoingToBeSentImmediately == true)
			{
				conversationViewModel.Send();
			}
		}

		#region UI Event Handlers
		private void buttonSend_Click(object sender, RoutedEventArgs e)
		{
			SendMessage();
		}

		private void textBoxMessage_KeyUp(object sender, KeyEventArgs e)
		{
			// publish if message is being entered
			if (e.Key == Key.Return && conversationViewModel.IsSendEnabled)
			{
				SendMessage();
			}
		}

		#endregion

		#region UI Event Handlers

		/// <summary>
		/// Request delete message confirmation.
		/// </summary>
		/// <param name="message">Message to delete.</param>
		/// <returns>True if message is confirmed to get deleted.</returns>
		private bool DeleteMessageConfirmation(Message message)
		{
			bool isConfirmed = false;

			bool? doNotShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation;
			if (MessageNotification.ShowEx(Window.GetWindow(this), Strings.SmsMessageDeleteConfirmationSubtitle, Strings.SmsMessageDeleteConfirmationText, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ref doNotShowAgain))
			{
				isConfirmed = true;
			}

			IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation = doNotShowAgain == true;

			return isConfirmed;
		}

		private Message GetHoveredMessage(RoutedEventArgs e)
		{
			Message message = null;

			// look up for the parent object - listboxItem.
			DependencyObject parentObject = (DependencyObject)e.OriginalSource;
			// The clicked button sits inside the item template, so walking up the visual tree
			// reaches the ListBoxItem that holds the message. If none is found, the result is
			// null.
			while ((parentObject != null) && !(parentObject is ListBoxItem))
			{
				parentObject = VisualTreeHelper.GetParent(parentObject);
			}

			// hit test is successful.
			if (parentObject != null)
			{
				// The cast throws if the list holds anything but Message items.
				message = (Message)((ListBoxItem)parentObject).Content;
			}

			return message;
		}

		private void buttonDelete_Click(object sender, RoutedEventArgs e)
		{
			// Gets the hovered message.
			var message = GetHoveredMessage(e);

			if (message != null)
			{
				if (DeleteMessageConfirmation(message))
				{
					message.Delete();
				}
			}
		}

		private void buttonSpeak_Click(object sender, RoutedEventArgs e)
		{
			// Gets the hovered message.
			var message = GetHoveredMessage(e);

			if (message != null)
			{
				message.Speak();
			}
		}

		private void buttonDeleteConversation_Click(object sender, RoutedEventArgs e)
		{
			WindowManager.DeleteConversation(Window.GetWindow(this), conversationViewModel);
		}

		#endregion

		private void listBoxConversation_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listBoxConversation.SelectedItem != null)
			{
				// Keeps the selected message visible in long conversations.
				listBoxConversation.ScrollIntoView(listBoxConversation.SelectedItem);
			}

		}

		private void buttonForward_Click(object sender, RoutedEventArgs e)
		{
			// Gets the hovered message.
			var message = GetHoveredMessage(e);

			if (message != null)
			{
				// Forwarding opens with no recipient and the message text filled in. Focus goes to
				// the recipient box so that is typed first.
				SendMessageDialog forwardMessageDialog = new SendMessageDialog(null, message.Text);

				forwardMessageDialog.Owner = Window.GetWindow(this);
				forwardMessageDialog.textBoxSender.Focus();

				forwardMessageDialog.ShowDialog();
			}
		}
	}
}
