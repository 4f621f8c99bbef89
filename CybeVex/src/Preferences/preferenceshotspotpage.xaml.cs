/*
 * Shows and edits the settings of a hosted wireless hotspot for whatever reads this page through
 * IPreferences: TabText, IsValid, IsDirty, Save and the Changed event. The constructor fills the
 * controls from shared singletons (HotSpot, General, HotSpotPreferences, HotSpotPolicies) in a
 * fixed order, because later steps read the selection and check state that earlier steps set. Each
 * edit handler raises Changed so the reader can query IsDirty again. IsValid checks the network
 * name and key, and Save writes the controls back to the same singletons only when IsDirty reports
 * a difference. While the page is loaded it listens to policy and hosted network state changes to
 * lock or unlock the enable check box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Permissions;
using System.IO;
using System.Collections.Generic;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Devices;

namespace CybeVex.Preferences
{
	/// <summary>
	/// Partial Class of PreferencesHotSpotPage
	/// </summary>
	public partial class PreferencesHotSpotPage : Page, IPreferences
	{
		/// <summary>
		/// Initializes a new instance of the PreferencesHotSpotPage class
		/// </summary>
		public PreferencesHotSpotPage()
		{
			InitializeComponent();

			// Must run before the selection on the next line and before
			// InitializeEncryptionTypeComboBox, which calls ToString on the selected security type
			// and would throw on a null selection. Index 0 is the only entry the list holds, the
			// WPA2 Personal label.
			InitializeSecurityTypeComboBox();
			comboBoxSecurityType.SelectedIndex = 0;

                        checkBoxShutodownStopHotSpot.IsChecked = HotSpotPreferences.Instance.ShutdownStopHotSpot.Value;
			// Runs before InitializeEncryptionTypeComboBox, which reads
			// checkBoxEnable.IsChecked.Value. This call always leaves IsChecked true or false and
			// never null, so that read does not throw.
			UpdateEnableCheckBoxProperties();

			InitializeEncryptionTypeComboBox();

			// Fills the name and key from the stored hosted network, then selects the combo
			// entries that match its stored algorithms.
			InitializeHostedNetworkDetails();

			// Filled last because the device list does not depend on any earlier control.
			SetSharableDevices();
		}

		#region IPreferences implementation

		/// <summary>
		/// Gets the TabText property.
		/// </summary>
		/// <value>Text of tab item</value>
		public string TabText
		{
			get { return IXVEVO.Mobile.Resource.Properties.Strings.PreferencesTabCaldeRixHotSpot; }
		}

		/// <summary>
		/// Changed event will be raised when value changed.
		/// </summary>
		public event Action Changed;

		/// <summary>
		/// Gets a value indicating whether the value of IsValid.
		/// </summary>
		public bool IsValid
		{
			get
			{
                // Starts valid, so an unsupported hotspot or an unchecked enable box passes with
                // no checks and no message.
                bool valid = true;

                if (HotSpot.Instance.IsSupported)
                {
                    if (checkBoxEnable.IsChecked == true)
                    {
                        // Validate the Network Name (SSID)
                        this.textBoxNetworkName.Text = this.textBoxNetworkName.Text.Trim();
                        // The trimmed name is written back into the box before the check. For
                        // example, "  Home  " becomes "Home" (4 characters) and passes. An empty
                        // or all-space name fails, and so does a name over 32 characters.
                        if (string.IsNullOrEmpty(this.textBoxNetworkName.Text) || this.textBoxNetworkName.Text.Length > 32)
                        {
                            MessageNotification.Show(IXVEVO.Mobile.Resource.Properties.Strings.NetworkNameInvalidMessage, IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                            valid = false;
                            // Focus moves to the failing box so the user can correct it at once.
                            this.textBoxNetworkName.Focus();
                        }

                        // Validate Network key
                        if (valid == true)
                        {
                            // The key is read from whichever box the hide-characters check
                            // selects. checkBoxHideCharacters_Click keeps the two boxes in step
                            // when it is toggled.
                            string password = this.textBoxPassword.Text;
                            if (checkBoxHideCharacters.IsChecked == true)
                            {
                                password = this.passwordBoxPassword.Password;
                            }

                            // Trimmed only in this local copy for the length check. "abcdefg" (7
                            // characters) fails, "abcdefgh" (8) passes, and 64 or more characters
                            // fail.
                            password = password.Trim();
                            if (password.Length < 8 || password.Length > 63)
                            {
                                MessageNotification.Show(IXVEVO.Mobile.Resource.Properties.Strings.PasswordInvalidMessage, IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                                valid = false;

                                // Focus goes to the key box that matches the current hide state.
                                if (checkBoxHideCharacters.IsChecked == true)
                                {
                                    this.passwordBoxPassword.Focus();
                                }
                                else
                                {
                                    this.textBoxPassword.Focus();
                                }
                            }
                        }
                    }
                }

                // Only the first failing field is reported, because the key is checked only after
                // the name has passed.
                return valid;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the value of IsDirty.
		/// </summary>
		public bool IsDirty
		{
			get
			{
                bool isDirty = false;

                // Reads the key the same way IsValid and Save do, so the comparison uses the key
                // Save would write.
                string password = this.textBoxPassword.Text;
                if (checkBoxHideCharacters.IsChecked == true)
                {
                    password = this.passwordBoxPassword.Password;
                }

                // A missing selection becomes an empty string rather than null, so the comparisons
                // and the converters below never see null. StringToCipherAlgorithm maps an empty
                // string to None, and StringToAuthAlgoritm maps it to Open80211.
                string selectedSharedNetwork = string.Empty;
                if (comboBoxSharingNetworks.SelectedItem != null)
                {
                    selectedSharedNetwork = comboBoxSharingNetworks.SelectedItem.ToString();
                }

                string securityType = string.Empty;
                if (comboBoxSecurityType.SelectedItem != null)
                {
                    securityType = comboBoxSecurityType.SelectedItem.ToString();
                }

                string encryptionType = string.Empty;
                if (comboBoxEncryptionType.SelectedItem != null)
                {
                    encryptionType = comboBoxEncryptionType.SelectedItem.ToString();
                }

                // A change of the enable box alone counts as dirty. The other fields count only
                // while the box is checked. For example, if the stored EnableHotSpot is true and
                // the box is unchecked, the page is dirty whatever the other fields hold.
                // IsChecked is a bool? compared with a stored bool through lifted equality.
                if (this.checkBoxEnable.IsChecked != General.Instance.EnableHotSpot ||
                    (this.checkBoxEnable.IsChecked == true && (
                    this.textBoxNetworkName.Text != HotSpot.Instance.HostedNetWorkInformation.NetworkSsid ||
                    password != HotSpot.Instance.HostedNetWorkInformation.NetworkKey ||
                    selectedSharedNetwork != General.Instance.HotSpotSharedDevice ||
                    StringToAuthAlgoritm(securityType) != HotSpot.Instance.HostedNetWorkInformation.AuthenticationAlgorithm ||
                    StringToCipherAlgorithm(encryptionType) != HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm ||
                    checkBoxShutodownStopHotSpot.IsChecked != HotSpotPreferences.Instance.ShutdownStopHotSpot.Value)))
                {
                    isDirty = true;
                }

                return isDirty;
			}
		}

		/// <summary>
		/// Save hotSpot preferences.
		/// </summary>
		public void Save()
		{
            // Nothing is written when IsDirty is false or the hotspot is unsupported. Save does
            // not call IsValid itself.
            if (IsDirty == true && HotSpot.Instance.IsSupported)
            {
                // .Value would throw on a null IsChecked, and UpdateEnableCheckBoxProperties never
                // leaves it null. When the box is unchecked, only this flag is stored; the name,
                // key, algorithms, shared device and shutdown option keep their stored values.
                General.Instance.EnableHotSpot = checkBoxEnable.IsChecked.Value;
                if (checkBoxEnable.IsChecked == true)
                {
                    string password = this.textBoxPassword.Text;
                    if (checkBoxHideCharacters.IsChecked == true)
                    {
                        password = this.passwordBoxPassword.Password;
                    }

                    string securityType = string.Empty;
                    if (comboBoxSecurityType.SelectedItem != null)
                    {
                        securityType = comboBoxSecurityType.SelectedItem.ToString();
                    }

                    string encryptionType = string.Empty;
                    if (comboBoxEncryptionType.SelectedItem != null)
                    {
                        encryptionType = comboBoxEncryptionType.SelectedItem.ToString();
                    }

                    // The name and key go in exactly as the boxes hold them. The security and
                    // encryption labels are converted by the same two converters IsDirty compares
                    // with.
                    HotSpot.Instance.SetHostedNetworkDetails(this.textBoxNetworkName.Text, password, StringToAuthAlgoritm(securityType), StringToCipherAlgorithm(encryptionType));

                    string selectedSharedNetwork = string.Empty;
                    if (comboBoxSharingNetworks.SelectedItem != null)
                    {
                        selectedSharedNetwork = comboBoxSharingNetworks.SelectedItem.ToString();
                    }

                    // Stores an empty string when no sharing device is selected.
                    General.Instance.HotSpotSharedDevice = selectedSharedNetwork;
                    HotSpotPreferences.Instance.ShutdownStopHotSpot.Value = checkBoxShutodownStopHotSpot.IsChecked.Value;
                }
            }
		}

		/// <summary>
		/// Gets help topic id for context-sensitive help
		/// </summary>
		public string HelpTopic
		{
			get { return "670"; } 
		}
		#endregion

		/// <summary>
		/// FireChangedEvent raised by other event handler.
		/// </summary>
		private void FireChangedEvent()
		{
			// Changed is null while nothing subscribes, so it is checked before the call.
			if (Changed != null)
			{
				Changed();
			}
		}

		/// <summary>
		/// Called by Click event of Hide checkbox.
		/// </summary>
		/// <param name="sender">Object of sender.</param>
		/// <param name="e">Event instance.</param>
        private void checkBoxHideCharacters_Click(object sender, RoutedEventArgs e)
		{
			// Copies the key into the box that is read after the toggle, so IsValid, IsDirty and
			// Save keep seeing the same key. For example, checking the box moves "secret123" from
			// the text box into the password box.
			if (checkBoxHideCharacters.IsChecked == true)
			{
				passwordBoxPassword.Password = textBoxPassword.Text;
			}
			else
			{
				textBoxPassword.Text = passwordBoxPassword.Password;
			}
		}

        /// <summary>
        /// Initializes or intializes the items of the SecurityType Combo Box
        /// </summary>
        private void InitializeSecurityTypeComboBox()
        {
            // Only one label is added, so the list holds just the WPA2 Personal entry. The other
            // security labels handled elsewhere in this class cannot be picked from it.
            this.comboBoxSecurityType.Items.Add(IXVEVO.Mobile.Resource.Properties.Strings.Wpa2PersonalSecurityType);
        }

        /// <summary>
        /// Updates the selection of the enable check box.
        /// </summary>
        private void UpdateEnableCheckBoxProperties()
        {
            // Both locals start unlocked and unchecked. isChecked is a bool? only to match
            // IsChecked, and it is never set to null.
            bool isEnabled = true;
            bool? isChecked = false;
            // Admin policy or a pending start both lock the box, and admin policy forces it
            // unchecked. Otherwise it mirrors the stored EnableHotSpot value, which discards an
            // unsaved toggle whenever this runs again on load, on a policy change or on a state
            // change.
            if(HotSpotPolicies.Instance.IsHotSpotEnabledByAdmin == false || HotSpot.Instance.HostedNetworkState == DeviceState.PendingStart)
            {
                isEnabled = false;
            }

            if (HotSpotPolicies.Instance.IsHotSpotEnabledByAdmin == false)
            {
                isChecked = false;
            }
            else if (IXVEVO.Mobile.Preferences.General.Instance.EnableHotSpot ==  true)
            {
                isChecked = true;
            }

            this.checkBoxEnable.IsEnabled = isEnabled;
            this.checkBoxEnable.IsChecked = isChecked;
        }

        /// <summary>
        /// Initializes or intializes the items of the EncryptionType Combo Box.
        /// </summary>
        private void InitializeEncryptionTypeComboBox()
        {
            // enable unlocks the encryption list and enablePassword unlocks both key boxes. Both
            // stay false for the no-authentication label and for any label that is not matched
            // below.
            bool enable = false;
            bool enablePassword = false;
            // Clearing drops the current encryption selection. The list then has none until
            // SetSecurityAndEncryptionType or the user picks one.
            this.comboBoxEncryptionType.Items.Clear();

            // Throws if no security type is selected, so callers must select one first, as the
            // constructor does.
            string authenticationAlgoritm = comboBoxSecurityType.SelectedItem.ToString();
            if (authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.NoAuthenticationSecurityType)
            {
                comboBoxEncryptionType.Items.Add(IXVEVO.Mobile.Resource.Properties.Strings.NoneEncryptionType);
            }
            else if (authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType ||
                authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.SharedSecurityType)
            {
                // The WEP entry uses the security label WepSecurityType as its text. This matches
                // what SetSecurityAndEncryptionType selects and what StringToCipherAlgorithm maps
                // to WEP.
                comboBoxEncryptionType.Items.Add(IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType);
                enablePassword = true;
            }
            else if (authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.WpaPersonalSecurityType ||
                authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.Wpa2PersonalSecurityType)
            {
                // Personal types offer only AES and need a key. For example, the WPA2 Personal
                // label gives one AES entry, and the encryption list and key boxes are enabled
                // while the hotspot box is checked.
                comboBoxEncryptionType.Items.Add(IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType);
                enable = true;
                enablePassword = true;
            }
            else if (authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.WpaEnterpriseSecurityType ||
                authenticationAlgoritm == IXVEVO.Mobile.Resource.Properties.Strings.Wpa2EnterpriseSecurityType)
            {
                // Enterprise types offer TKIP and AES but leave enablePassword false, so the key
                // boxes stay disabled.
                comboBoxEncryptionType.Items.Add(IXVEVO.Mobile.Resource.Properties.Strings.TkipEncryptionType);
                comboBoxEncryptionType.Items.Add(IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType);
                enable = true;
            }

            // Each control is also disabled while the enable box is unchecked. .Value throws on a
            // null IsChecked, so UpdateEnableCheckBoxProperties must have run first.
            this.comboBoxEncryptionType.IsEnabled = (enable == true) && (checkBoxEnable.IsChecked.Value == true);
            this.textBoxPassword.IsEnabled = (enablePassword == true) && (checkBoxEnable.IsChecked.Value == true);
            this.passwordBoxPassword.IsEnabled = (enablePassword == true) && (checkBoxEnable.IsChecked.Value == true);
        }

        /// <summary>
        /// Called by SelectionChanged event of SecurityType combo box.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void comboBoxSecurityType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebuilds the encryption list for the new type before notifying. The rebuilt list has
            // no selection, so IsDirty reads an empty encryption label, which converts to None.
            this.InitializeEncryptionTypeComboBox();
            this.FireChangedEvent();
        }

        /// <summary>
        /// Initializes the Hosted Network details.
        /// </summary>
        private void InitializeHostedNetworkDetails()
        {
            this.textBoxNetworkName.Text = HotSpot.Instance.HostedNetWorkInformation.NetworkSsid;
            // Hiding is switched on before the key is loaded, so the key goes only into the
            // password box. That is the box IsDirty and Save read while hiding is on.
            this.checkBoxHideCharacters.IsChecked = true;
            this.passwordBoxPassword.Password = HotSpot.Instance.HostedNetWorkInformation.NetworkKey;
            this.SetSecurityAndEncryptionType();
        }

        /// <summary>
        /// Sets the Security and Encryption Type.
        /// </summary>
        private void SetSecurityAndEncryptionType()
        {
            // These defaults remain whenever the stored pair is not matched below. Examples are
            // SharedKey802 with a non-WEP cipher, or WPAPSK with a cipher other than TKIP or CCMP,
            // which keeps the AES label.
            string authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.Wpa2PersonalSecurityType;
            string cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType;

            // Maps the stored algorithm pair to labels. For example, WPA2PSK with TKIP gives the
            // WPA2 Personal label and the TKIP label.
            switch (HotSpot.Instance.HostedNetWorkInformation.AuthenticationAlgorithm)
            {
                // Open authentication is split by its cipher. No cipher gives the
                // no-authentication and none labels, and WEP gives the no-authentication label
                // with the WEP label.
                case Dot11AuthAlgorithm.Open80211:
                    switch (HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.None:
                            authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.NoAuthenticationSecurityType;
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.NoneEncryptionType;
                            break;
                        case Dot11CipherAlgorithm.WEP:
                            authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.NoAuthenticationSecurityType;
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType;
                            break;
                    }
                    break;
                case Dot11AuthAlgorithm.SharedKey802:
                    switch (HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.WEP:
                            authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.SharedSecurityType;
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType;
                            break;
                    }
                    break;
                // WPA and WPA2 without PSK map to the enterprise labels, with TKIP or AES chosen
                // by the stored cipher.
                case Dot11AuthAlgorithm.WPA:
                    authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.WpaEnterpriseSecurityType;
                    switch (HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.TKIP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.TkipEncryptionType;
                            break;
                        case Dot11CipherAlgorithm.CCMP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType;
                            break;
                    }
                    break;
                case Dot11AuthAlgorithm.WPA2:
                    authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.Wpa2EnterpriseSecurityType;
                    switch (HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.TKIP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.TkipEncryptionType;
                            break;
                        case Dot11CipherAlgorithm.CCMP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType;
                            break;
                    }
                    break;
                case Dot11AuthAlgorithm.WPAPSK:
                    authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.WpaPersonalSecurityType;
                    switch (HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.TKIP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.TkipEncryptionType;
                            break;
                        case Dot11CipherAlgorithm.CCMP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType;
                            break;
                    }
                    break;
                case Dot11AuthAlgorithm.WPA2PSK:
                    authenticationAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.Wpa2PersonalSecurityType;
                    switch (HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.TKIP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.TkipEncryptionType;
                            break;
                        case Dot11CipherAlgorithm.CCMP:
                            cipherAlgoritm = IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType;
                            break;
                    }
                    break;
                // An unmatched authentication value is overwritten in the shared
                // HostedNetWorkInformation with WPA2PSK and CCMP. Later IsDirty comparisons read
                // those values, and the default labels above stay selected.
                default:
                    HotSpot.Instance.HostedNetWorkInformation.CipherAlgorithm = Dot11CipherAlgorithm.CCMP;
                    HotSpot.Instance.HostedNetWorkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.WPA2PSK;
                    break;
            }

            // Both selections are made by label text. The encryption list must already hold the
            // matching entry, and InitializeEncryptionTypeComboBox builds that list from the
            // selected security type.
            this.comboBoxSecurityType.SelectedItem = authenticationAlgoritm;
            this.comboBoxEncryptionType.SelectedItem = cipherAlgoritm;
        }

        /// <summary>
        /// Convert string representation to cipher algorithm.
        /// </summary>
        /// <param name="cipherAlgorithm">String representation of cipher alghoritm.</param>
        /// <returns>Cipher algorithm enum instance.</returns>
        private Dot11CipherAlgorithm StringToCipherAlgorithm(string cipherAlgorithm)
        {
            // Any label not listed, including the none label and an empty string, yields None. The
            // WEP case compares against WepSecurityType because the encryption list uses that text
            // for WEP.
            Dot11CipherAlgorithm cipher = Dot11CipherAlgorithm.None;
            if (cipherAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType)
            {
                cipher = Dot11CipherAlgorithm.WEP;
            }
            else if (cipherAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.TkipEncryptionType)
            {
                cipher = Dot11CipherAlgorithm.TKIP;
            }
            else if (cipherAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.AesEncryptionType)
            {
                cipher = Dot11CipherAlgorithm.CCMP;
            }

            return cipher;
        }

        /// <summary>
        /// Convert string respresentation to Authentication Algorithm enum.
        /// </summary>
        /// <param name="authAlgorithm">String representation of auth algorithm.</param>
        /// <returns>Autentication algorithm enum instance.</returns>
        private Dot11AuthAlgorithm StringToAuthAlgoritm(string authAlgorithm)
        {
            // Any label not listed, including the no-authentication label and an empty string,
            // yields Open80211. For example, the WPA Personal label gives WPAPSK, and the WEP
            // label gives SharedKey802.
            Dot11AuthAlgorithm auth = Dot11AuthAlgorithm.Open80211;
            if (authAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType)
            {
                auth = Dot11AuthAlgorithm.SharedKey802;
            }
            else if (authAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.WpaPersonalSecurityType)
            {
                auth = Dot11AuthAlgorithm.WPAPSK;
            }
            else if (authAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.Wpa2PersonalSecurityType)
            {
                auth = Dot11AuthAlgorithm.WPA2PSK;
            }
            else if (authAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.WpaEnterpriseSecurityType)
            {
                auth = Dot11AuthAlgorithm.WPA;
            }
            else if (authAlgorithm == IXVEVO.Mobile.Resource.Properties.Strings.Wpa2EnterpriseSecurityType)
            {
                auth = Dot11AuthAlgorithm.WPA2;
            }

            return auth;
        }

        /// <summary>
        /// Initializes the Sharable Devices.
        /// </summary>
        private void SetSharableDevices()
        {
            try
            {
                // Only the keys of HotSpotDevices are listed. The key is also what
                // General.HotSpotSharedDevice stores and what IsDirty compares against.
                foreach (KeyValuePair<string, string> hsd in HotSpot.Instance.HotSpotDevices)
                {
                    this.comboBoxSharingNetworks.Items.Add(hsd.Key);
                }

                // The stored device is reselected when it is still present; otherwise the first
                // entry is chosen. A missing stored device therefore shows as a change in IsDirty
                // while the enable box is checked. With no devices, nothing is selected and Save
                // stores an empty string.
                if (this.comboBoxSharingNetworks.Items.Contains(General.Instance.HotSpotSharedDevice) == true)
                {
                    this.comboBoxSharingNetworks.SelectedItem = General.Instance.HotSpotSharedDevice;
                }
                else if (comboBoxSharingNetworks.Items.Count > 0)
                {
                    comboBoxSharingNetworks.SelectedIndex = 0;
                }
            }
            catch(Exception ex)
            {
                // Errors are logged and not rethrown, so the page still constructs. Entries added
                // before the failure stay in the list.
                Global.Log.Error("Exception {0}", ex.Message);
            }
        }

        /// <summary>
        /// Called by Checked and Unchecked event of Enable checkbox.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void checkBoxEnable_CheckChanged(object sender, RoutedEventArgs e)
        {
            // The list is rebuilt first so the list and key boxes follow the new check state. The
            // stored algorithms are then reselected, which discards any unsaved security or
            // encryption choice. Changed is raised last so IsDirty sees the final selection.
            InitializeEncryptionTypeComboBox();
            SetSecurityAndEncryptionType();
            FireChangedEvent();
        }

        /// <summary>
        /// Called by SelectionChanged event of Sharing Networks combo box.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void comboBoxSharingNetworks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FireChangedEvent();
        }

        /// <summary>
        /// Called by SelectionChanged event of EncryptionType combo box.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void comboBoxEncryptionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.FireChangedEvent();
        }

        /// <summary>
        /// Called by TextChanged event of Network Name text box.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void textBoxNetworkName_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.FireChangedEvent();
        }

        /// <summary>
        /// Called by TextChanged event of Password text box.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void textBoxPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.FireChangedEvent();
        }

        /// <summary>
        /// Called by PasswordChanged event of Custom Password box.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void passwordBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            this.FireChangedEvent();
        }

        #region Monitor HotSpot Properties

        /// <summary>
        /// Event handler for Policy Propery changed.
        /// </summary>
        /// <param name="sender"> Class raising the Event.</param>
        /// <param name="arg"> Details of the Property that was changed. </param>
        private void PolicyChanged(object sender, PropertyChangedEventArgs arg)
        {
            // Only the exact name IsHotSpotEnabledByAdmin triggers the refresh; any other property
            // is ignored.
            switch (arg.PropertyName)
            {
                case "IsHotSpotEnabledByAdmin":
                    this.UpdateEnableCheckBoxProperties();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Event handler for HotSpot Devide Property changed.
        /// </summary>
        /// <param name="sender"> Class raising the Event.</param>
        /// <param name="arg"> Details of the Property that was changed. </param>
        private void HotSpotPropertyChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                // A change of HostedNetworkState checks the PendingStart lock on the enable box
                // again.
                case "HostedNetworkState":
                    UpdateEnableCheckBoxProperties();
                    break;
                default:
                    break;
            }
        }

        #endregion Monitor HotSpot Properties

        /// <summary>
        /// Called by Click event of open network connection link.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void OpenNetworkConnections_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // control.exe is looked up in the Windows system folder and run with ncpa.cpl, the
                // Network Connections control panel item. Nothing runs if the file is missing, and
                // a failed start is logged rather than shown.
                string windowsSystem32Directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                string controlApplication = windowsSystem32Directory + @"\control.exe";
                string commandLineToOpenNetworkConnections = "ncpa.cpl";
                
                if (System.IO.File.Exists(controlApplication))
                {
                  System.Diagnostics.Process.Start(controlApplication, commandLineToOpenNetworkConnections);
                }
             }
             catch (Exception ex)
             {
                 Global.Log.Error(ex.Message);
             }
        }

        /// <summary>
        /// Called by Loaded event of PreferencesHotSpotPage.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
            // Handlers are added on load and removed on unload, so the long-lived singletons stop
            // calling into a page that is no longer shown. Loaded can fire again after Unloaded,
            // and each add is matched by one remove.
            HotSpotPolicies.Instance.PropertyChanged += PolicyChanged;
            HotSpot.Instance.PropertyChanged += HotSpotPropertyChanged;
            // Refreshes the box because the policy or the hosted network state may have changed
            // while the page was not listening.
            UpdateEnableCheckBoxProperties();
		}

        /// <summary>
        /// Called by Unloaded event of PreferencesHotSpotPage.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Must remove the same handlers Page_Loaded added. Otherwise each reload would add
            // another subscription and run the refresh once per subscription.
            HotSpotPolicies.Instance.PropertyChanged -= PolicyChanged;
            HotSpot.Instance.PropertyChanged -= HotSpotPropertyChanged;
        }

        /// <summary>
        /// Called by Click event of ShutdownStopHotSpot.
        /// </summary>
        /// <param name="sender">Object of sender.</param>
        /// <param name="e">Event instance.</param>
        private void checkBoxShutodownStopHotSpot_Click(object sender, RoutedEventArgs e)
        {
            // Click fires only on user interaction, so setting IsChecked in the constructor does
            // not raise Changed. IsDirty counts this box only while the enable box is checked.
            FireChangedEvent();
        }
    }
}
