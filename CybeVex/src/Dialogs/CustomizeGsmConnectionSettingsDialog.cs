/*
 * Edits a connection provider profile in a WPF dialog and saves it through ProviderProfileManager.
 * The constructor makes a working ProviderProfile from the current Wwan profile and fills the
 * controls from the source profile. Once the window's Loaded event sets _isLoaded, text, selection
 * and checkbox events run ClearText and UpdateControls. These empty and disable the fields that
 * the chosen modes don't use, and set the OK button's enabled state from HasChanged. OK runs
 * ValidateSettings, which stops at the first failing check after showing a message. Only when
 * every check passes does SaveSettingsAndClose write the controls back into the working profile,
 * save it and close with DialogResult true.
 */
namespace CybeVex.Dialogs
{
    using System;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using IXVEVO.Mobile;
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.ProviderProfiles;
    using IXVEVO.Mobile.Resource.Properties;
    using MessageNotification = CybeVex.MessageNotification;

    public partial class CustomizeGsmConnectionSettingsDialog : hpUIFramework.StyleWindow
    {
        /// <summary>
        /// Set by the Loaded handler. Until then ClearText, UpdateControls and the selection and
        /// checkbox handlers do nothing, so filling the controls in the constructor neither clears
        /// boxes nor recomputes the OK button.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Working profile that the dialog compares against and saves. It is null when no profile
        /// was loaded, in which case SaveSettingsAndClose creates a new one.
        /// </summary>
        private ProviderProfile _providerProfile;
        /// <summary>
        /// DNS type index the controls were loaded with (0 automatic, 1 manual). HasChanged
        /// compares the current selection with this rather than with a profile value.
        /// </summary>
        private int priorDnsTypeSelection;
        /// <summary>
        /// When true, PopulateControls may add the copy suffix, HasChanged always reports a change,
        /// ValidateSettings always runs the name-exists check, and SaveSettingsAndClose never
        /// deletes an old profile.
        /// </summary>
        private bool _isNewProfile = true;

        /// <summary>
        /// The getter returns the dialog's working profile, not the instance that was assigned. The
        /// setter ignores null; any other value replaces the working profile and refills the
        /// controls through LoadSettings.
        /// </summary>
        public ProviderProfile ProviderProfile
        {
            get { return _providerProfile; }
            set
            {
                if (value != null)
                {
                    LoadSettings(value);
                }
            }
        }

        /// <summary>
        /// The order matters. Controls must exist before LoadSettings fills them, and _isNewProfile
        /// must be set first because PopulateControls reads it to decide on the copy suffix.
        /// </summary>
        public CustomizeGsmConnectionSettingsDialog(bool isNewProfile)
        {
            Global.Log.TraceIn();

            this.InitializeComponent();
            this.FlowDirection = ResourceHelper.FlowDirection;
            _isNewProfile = isNewProfile;
            this.Title = isNewProfile ? Strings.CustomizeProfileNewProfileTitle : Strings.CustomizeProfileEditProfileTitle;
            LoadSettings(Wwan.Instance.ProviderProfile);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Keeps a new ProviderProfile built from the argument as the working profile, but fills
        /// the controls from the argument itself. A null argument clears the working profile and
        /// leaves the controls untouched.
        /// </summary>
        private void LoadSettings(ProviderProfile providerProfile)
        {
            Global.Log.TraceIn();

            if (providerProfile != null)
            {
                _providerProfile = new ProviderProfile(providerProfile);
            }
            else
            {
                _providerProfile = null;
            }

            PopulateControls(providerProfile);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Null or empty input is false without parsing. Otherwise the result is whatever
        /// IPAddress.TryParse decides, so IPv6 text and shorthand IPv4 forms with fewer than four
        /// dotted parts are accepted as well.
        /// </summary>
        private bool IsValidIpAddress(string ipString)
        {
            Global.Log.TraceIn("ipString={0}", ipString);
            bool returnValue = false;

            if (!String.IsNullOrEmpty(ipString))
            {
                IPAddress ipAddress;
                returnValue = IPAddress.TryParse(ipString, out ipAddress);
            }

            Global.Log.TraceOut("Returning {0}", returnValue);
            return returnValue;
        }

        /// <summary>
        /// Returns the text unchanged when it is empty or doesn't parse. Otherwise it returns
        /// IPAddress's canonical form, which expands shorthand IPv4 with fewer than four parts into
        /// four dotted parts.
        /// </summary>
        private string ReformatIpAddress(string ipString)
        {
            Global.Log.TraceIn("ipString={0}", ipString);
            bool success = false;

            if (!String.IsNullOrEmpty(ipString))
            {
                IPAddress ipAddress;
                success = IPAddress.TryParse(ipString, out ipAddress);

                if (success)
                {
                    ipString = ipAddress.ToString();
                }
            }

            Global.Log.TraceOut("Returning: {0}", ipString);
            return ipString;
        }

        /// <summary>
        /// Copies every profile value into its control. Combo boxes take the enum's integer value
        /// as the item position, so an IpAddressType whose value is 1 selects the second item,
        /// which the rest of the dialog treats as manual.
        /// </summary>
        private void PopulateControls(ProviderProfile providerProfile)
        {
            Global.Log.TraceIn();
            if (providerProfile != null)
            {
                string operatorName = providerProfile.OperatorName;
                // Only a new profile made from an existing custom one gets the suffix. For
                // example, a custom source named Home becomes "Home " followed by the localized
                // copy suffix.
                if ((_isNewProfile) && (providerProfile.CustomProfile))
                {
                    operatorName = operatorName + " " + Strings.CustomizeProfileNameCopySuffix;
                }

                textBoxProfileName.Text = operatorName;
                textBoxApn.Text = providerProfile.Apn;
                textBoxUsername.Text = providerProfile.Username;
                passwordBoxPassword.Password = providerProfile.Password;

                // Option Flags
                checkBoxPromptForUsernamePassword.IsChecked =
                    ((providerProfile.CarrierOptions & CarrierOptionsFlags.IsManualUserPassEntereable) != 0);

                comboBoxIpAddressType.SelectedIndex = (int)providerProfile.IpAddressType;
                comboBoxIpHeaderCompression.SelectedIndex = (int)providerProfile.IpHeaderCompression;
                comboBoxDataCompression.SelectedIndex = (int)providerProfile.DataCompression;
                comboBoxAuthentication.SelectedIndex = (int)providerProfile.Authentication;
                // The profile stores no DNS mode, so it is inferred. Both DNS strings empty
                // selects 0 (automatic); a non-empty primary or secondary selects 1 (manual).
                if (String.IsNullOrEmpty(providerProfile.PrimaryDns) &&
                     String.IsNullOrEmpty(providerProfile.SecondaryDns))
                {
                    comboBoxDnsType.SelectedIndex = 0;
                }
                else
                {
                    comboBoxDnsType.SelectedIndex = 1;
                }

                // Read back from the combo after the assignment. Setting SelectedIndex also raises
                // comboBoxDnsType_SelectionChanged, which records the same value while the window
                // is not yet loaded.
                priorDnsTypeSelection = comboBoxDnsType.SelectedIndex;

                // fixed IP
                textBoxIpAddress.Text = string.Empty;
                // A stored value that doesn't parse leaves the box empty instead of showing
                // unusable text. The same rule applies to the subnet, gateway and both DNS boxes
                // below.
                if (IsValidIpAddress(providerProfile.IpAddress))
                {
                    textBoxIpAddress.Text = providerProfile.IpAddress;
                }

                textBoxSubnetMask.Text = string.Empty;
                if (IsValidIpAddress(providerProfile.SubnetMask))
                {
                    textBoxSubnetMask.Text = providerProfile.SubnetMask;
                }

                textBoxDefaultGateway.Text = string.Empty;
                if (IsValidIpAddress(providerProfile.DefaultGateway))
                {
                    textBoxDefaultGateway.Text = providerProfile.DefaultGateway;
                }

                // DNS servers
                textBoxPrimaryDns.Text = string.Empty;
                if (IsValidIpAddress(providerProfile.PrimaryDns))
                {
                    textBoxPrimaryDns.Text = providerProfile.PrimaryDns;
                }

                textBoxSecondaryDns.Text = string.Empty;
                if (IsValidIpAddress(providerProfile.SecondaryDns))
                {
                    textBoxSecondaryDns.Text = providerProfile.SecondaryDns;
                }

                // For CDMA devices the data-compression choice is hidden and forced to index 1
                // after the profile values were read. If the stored DataCompression is not 1,
                // HasChanged therefore sees a difference, and saving writes 1.
                if (Wwan.Instance.TechnologyTypeSupported == Wwan.TechnologyType.Cdma1XEvdo)
                {
                    labelDataCompression.Visibility = Visibility.Collapsed;
                    comboBoxDataCompression.Visibility = Visibility.Collapsed;
                    comboBoxDataCompression.SelectedIndex = 1;
                }
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Empty text passes, so optional fields such as subnet mask, gateway and secondary DNS may
        /// stay blank. Non-empty text that fails IsValidIpAddress shows a message naming the field,
        /// moves focus to the box and returns false.
        /// </summary>
        private bool ValidateIpAddressControl(TextBox textBox, string name)
        {
            Global.Log.TraceIn("name={0}", name);

            bool success = true;
            string ipString = textBox.Text;

            if (!String.IsNullOrEmpty(ipString))
            {
                if (!IsValidIpAddress(ipString))
                {
                    success = false;
                    string remove = name;
                    // The name comes from label content, where an underscore marks a WPF access
                    // key. Only the first underscore is removed, so "_Gateway" becomes "Gateway"
                    // in the message.
                    int index = name.IndexOf('_');
                    if (index >= 0)
                    {
                        remove = name.Remove(index, 1);
                    }

                    string message = String.Format(Strings.PinPukPleaseEnterAValid, remove);
                    MessageNotification.Show(message);
                    textBox.Focus();
                }
            }

            Global.Log.TraceOut("Returning: {0}", success);
            return success;
        }

        /// <summary>
        /// True means the dialog should allow OK. That is always the case for a new profile or one
        /// flagged Unsaved; otherwise it is true when any control differs from _providerProfile.
        /// The local changed actually holds "still equal" and is negated on return, and each test
        /// runs only while every earlier one matched.
        /// </summary>
        private bool HasChanged
        {
            get
            {
                Global.Log.TraceIn();
                bool changed = true;

                if (
                        (_isNewProfile) ||
                        (_providerProfile != null && _providerProfile.Unsaved)
                    )
                {
                    changed = false;
                }

                if (changed)
                {
                    // Empty text is compared as null. A profile name, APN or credential stored as
                    // null therefore counts as unchanged when its box is empty.
                    changed = (_providerProfile.OperatorName == ((String.IsNullOrEmpty(textBoxProfileName.Text)) ? null : textBoxProfileName.Text));
                }

                if (changed)
                {
                    changed = (_providerProfile.Apn == ((String.IsNullOrEmpty(textBoxApn.Text)) ? null : textBoxApn.Text));
                }

                if (changed)
                {
                    changed = (_providerProfile.Username == ((String.IsNullOrEmpty(textBoxUsername.Text)) ? null : textBoxUsername.Text));
                }

                if (changed)
                {
                    changed = (_providerProfile.Password == ((String.IsNullOrEmpty(passwordBoxPassword.Password)) ? null : passwordBoxPassword.Password));
                }

                if (changed)
                {
                    changed = (
                        ((_providerProfile.CarrierOptions & CarrierOptionsFlags.IsManualUserPassEntereable) != 0) ==
                        (bool)(checkBoxPromptForUsernamePassword.IsChecked == true));
                }

                // A combo with nothing selected (-1) is skipped rather than counted as a
                // difference. The compression and authentication checks below follow the same
                // rule.
                if ((changed) && (comboBoxIpAddressType.SelectedIndex != -1))
                {
                    changed = (comboBoxIpAddressType.SelectedIndex == (int)_providerProfile.IpAddressType);
                }

                // The fixed IP values are compared only in manual mode. In automatic mode
                // ClearText has emptied these boxes, and the profile's stored values are ignored.
                if ((changed) && (comboBoxIpAddressType.SelectedIndex == 1))
                {
                    if (changed)
                    {
                        changed = (_providerProfile.IpAddress == ((String.IsNullOrEmpty(textBoxIpAddress.Text)) ? null : textBoxIpAddress.Text));
                    }

                    if (changed)
                    {
                        changed = (_providerProfile.SubnetMask == ((String.IsNullOrEmpty(textBoxSubnetMask.Text)) ? null : textBoxSubnetMask.Text));
                    }

                    if (changed)
                    {
                        changed = (_providerProfile.DefaultGateway == ((String.IsNullOrEmpty(textBoxDefaultGateway.Text)) ? null : textBoxDefaultGateway.Text));
                    }
                }

                if ((changed) && (comboBoxDnsType.SelectedIndex != -1))
                {
                    changed = comboBoxDnsType.SelectedIndex == priorDnsTypeSelection;                    
                }

                // DNS strings matter only in manual mode. Switching DNS mode alone already counts
                // as a change through priorDnsTypeSelection.
                if ((changed) && (comboBoxDnsType.SelectedIndex == 1))
                {
                    if (changed)
                    {
                        changed = (_providerProfile.PrimaryDns == ((String.IsNullOrEmpty(textBoxPrimaryDns.Text)) ? null : textBoxPrimaryDns.Text));
                    }

                    if (changed)
                    {
                        changed = (_providerProfile.SecondaryDns == ((String.IsNullOrEmpty(textBoxSecondaryDns.Text)) ? null : textBoxSecondaryDns.Text));
                    }
                }

                if ((changed) && (comboBoxIpHeaderCompression.SelectedIndex != -1))
                {
                    changed = ((int)_providerProfile.IpHeaderCompression == comboBoxIpHeaderCompression.SelectedIndex);
                }

                if ((changed) && (comboBoxDataCompression.SelectedIndex != -1))
                {
                    changed = ((int)_providerProfile.DataCompression == comboBoxDataCompression.SelectedIndex);
                }

                if ((changed) && (comboBoxAuthentication.SelectedIndex != -1))
                {
                    changed = ((int)_providerProfile.Authentication == comboBoxAuthentication.SelectedIndex);
                }
                Global.Log.TraceOut("Returning: {0}", !changed);
                return !changed;
            }
        }

        /// <summary>
        /// Empties the boxes that the current modes do not use, so HasChanged and
        /// SaveSettingsAndClose see blanks there. Switching back to manual does not restore the
        /// cleared values. Any exception is swallowed by the empty catch.
        /// </summary>
        private void ClearText()
        {
            Global.Log.TraceIn();

            if (_isLoaded)
            {
                try
                {
                    // IP values
                    switch (comboBoxIpAddressType.SelectedIndex)
                    {
                        case 0: // automatic                                                       
                            // Only index 0 clears the fields. Manual mode and an empty selection
                            // (-1) keep whatever is typed.
                            textBoxIpAddress.Text = textBoxSubnetMask.Text = textBoxDefaultGateway.Text = String.Empty;
                            break;
                        case 1: // manual
                            break;
                    }

                    // DNS values
                    switch (comboBoxDnsType.SelectedIndex)
                    {
                        case 0: // automatic                                                       
                            textBoxPrimaryDns.Text = textBoxSecondaryDns.Text = String.Empty;
                            break;
                        case 1: // manual
                            break;
                    }

                    // User pass values
                    if (checkBoxPromptForUsernamePassword.IsChecked == true)
                    {
                        // A checked prompt option means the credentials are entered at connect
                        // time, so the stored username and password are blanked.
                        textBoxUsername.Text = passwordBoxPassword.Password = String.Empty;
                    }
                }
                catch
                {
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Enables the fixed IP and DNS fields for every index other than 0, including -1, and
        /// enables the credentials only while the prompt option is unchecked.
        /// </summary>
        private void UpdateControls()
        {
            Global.Log.TraceIn();
            if (_isLoaded)
            {
                try
                {
                    // fixed IP
                    labelIpAddress.IsEnabled = textBoxIpAddress.IsEnabled =
                    labelSubnetMask.IsEnabled = textBoxSubnetMask.IsEnabled =
                    labelDefaultGateway.IsEnabled = textBoxDefaultGateway.IsEnabled =
                        (comboBoxIpAddressType.SelectedIndex != 0);

                    // DNS servers
                    labelPrimaryDns.IsEnabled = textBoxPrimaryDns.IsEnabled =
                    labelSecondaryDns.IsEnabled = textBoxSecondaryDns.IsEnabled =
                        (comboBoxDnsType.SelectedIndex != 0);

                    // User pass values
                    labelUsername.IsEnabled = textBoxUsername.IsEnabled =
                    labelPassword.IsEnabled = passwordBoxPassword.IsEnabled =
                        (checkBoxPromptForUsernamePassword.IsChecked != true);

                    // Re-evaluated on every text, selection or checkbox change after loading. OK
                    // therefore stays disabled while an existing profile's values match what was
                    // loaded.
                    buttonOk.IsEnabled = HasChanged;
                }
                catch
                {
                }
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Runs the checks in order and skips each later one once a check has failed. Failing
        /// checks show their own message, and most also move focus to the offending box.
        /// </summary>
        private bool ValidateSettings()
        {
            Global.Log.TraceIn();

            bool isValid = true;

            // Profile Name 
            string profileName = textBoxProfileName.Text;
            // Trimming means a name made only of spaces counts as empty, and the trimmed name is
            // what the file-name and existence checks use.
            if (profileName != null)
            {
                profileName = profileName.Trim();
            }

            if (isValid && string.IsNullOrEmpty(profileName))
            {
                isValid = false;
                MessageNotification.Show(Strings.CustomizeProfileNameCannotBeEmpty, MessageBoxButton.OK, MessageBoxImage.Error);
                textBoxProfileName.Focus();
            }

            if (isValid && FileHelper.HasInvalidFileOrPathNameCharacter(profileName))
            {
                isValid = false;
                MessageNotification.Show(string.Format(Strings.CustomizeProfileInvalidName, profileName), MessageBoxButton.OK, MessageBoxImage.Error);
                textBoxProfileName.Focus();
            }

            if (isValid)
            {
                // The existence check runs for a new profile or when the trimmed name differs from
                // the stored OperatorName. The comparison is case-sensitive, so a rename that only
                // changes letter case also reaches Exists.
                if ((_isNewProfile) || ((_providerProfile != null) && (_providerProfile.OperatorName != profileName)))
                {
                    if (ProviderProfileManager.Instance.Exists(profileName))
                    {
                        // Answering No keeps the dialog open with nothing saved; Yes lets
                        // validation continue.
                        if (!MessageNotification.Show(string.Format(Strings.CustomizeProfileReplaceExistingProfile, textBoxProfileName.Text), MessageBoxButton.YesNo, MessageBoxImage.Warning))
                        {
                            isValid = false;
                        }
                    }
                }
            }

            if (isValid && (comboBoxIpAddressType.SelectedIndex == 1))
            {
                // Manual IP requires an address. The subnet mask and gateway are then checked only
                // for format and may be blank.
                isValid = (!String.IsNullOrEmpty(textBoxIpAddress.Text));
                if (!isValid)
                {
                    MessageNotification.Show(Strings.ManualIPValidationFailure, MessageBoxImage.Error);
                }

                if (isValid)
                {
                    isValid = ValidateIpAddressControl(textBoxIpAddress, (string)labelIpAddress.Content);
                }
                if (isValid)
                {
                    isValid = ValidateIpAddressControl(textBoxSubnetMask, (string)labelSubnetMask.Content);
                }
                if (isValid)
                {
                    isValid = ValidateIpAddressControl(textBoxDefaultGateway, (string)labelDefaultGateway.Content);
                }
            }

            if (isValid && (comboBoxDnsType.SelectedIndex == 1))
            {
                // Manual DNS requires a primary server. The secondary server is checked only for
                // format and may be blank.
                isValid = (!String.IsNullOrEmpty(textBoxPrimaryDns.Text));
                if (!isValid)
                {
                    MessageNotification.Show(Strings.ManualDNSValidationFailure, MessageBoxImage.Error);
                }
                if (isValid)
                {
                    isValid = ValidateIpAddressControl(textBoxPrimaryDns, (string)labelPrimaryDns.Content);
                }
                if (isValid)
                {
                    isValid = ValidateIpAddressControl(textBoxSecondaryDns, (string)labelSecondaryDns.Content);
                }
            }

            // The provider name is compared in lower case, so the match ignores case. For that
            // provider this one APN is rejected, and the APN box is cleared.
            if ((_providerProfile != null) && (_providerProfile.ProviderName != null) && (_providerProfile.ProviderName.ToLowerInvariant() == "at&t"))
            {
                if (isValid && (textBoxApn.Text.ToLowerInvariant() == "wap.cingular"))
                {
                    isValid = false;
                    MessageNotification.Show(Strings.WapAPNProfileNotSupported, MessageBoxImage.Error);
                    textBoxApn.Text = string.Empty;
                }
            }
            Global.Log.TraceOut("Returning: {0}", isValid);
            return isValid;
        }

        /// <summary>
        /// Writes every control into the working profile, marks it custom and saved, saves it
        /// through ProviderProfileManager, and sets DialogResult true after either save outcome.
        /// </summary>
        private void SaveSettingsAndClose()
        {
            Global.Log.TraceIn();

            ProviderProfile oldProfile = null;
            if (_providerProfile != null)
            {
                // Snapshot taken before any field is overwritten. Its OperatorName is what the
                // rename check below compares with.
                oldProfile = new ProviderProfile(_providerProfile);
            }
            else
            {
                _providerProfile = new ProviderProfile();
            }

            // if it becomes custom profile in the customization view
            if (string.IsNullOrEmpty(_providerProfile.ProviderName))
            {
                // A profile without a provider name is turned into a custom one. The company name
                // is filled with the same string only when it is also empty.
                _providerProfile.ProviderName = Strings.ProfileCustom;
                _providerProfile.CustomProfile = true;
                if (string.IsNullOrEmpty(_providerProfile.CompanyName))
                {
                    _providerProfile.CompanyName = Strings.ProfileCustom;
                }
            }

            // Trimmed the same way as in ValidateSettings, so the saved name is the one that was
            // validated.
            _providerProfile.OperatorName = textBoxProfileName.Text.Trim();
            _providerProfile.Apn = (String.IsNullOrEmpty(textBoxApn.Text)) ? null : textBoxApn.Text;
            _providerProfile.Username = (String.IsNullOrEmpty(textBoxUsername.Text)) ? null : textBoxUsername.Text;
            _providerProfile.Password = (String.IsNullOrEmpty(passwordBoxPassword.Password)) ? null : passwordBoxPassword.Password;

            // Option Flags
            if (checkBoxPromptForUsernamePassword.IsChecked == true)
            {
                // Only this flag bit is set or cleared here; any other CarrierOptions bits are
                // kept.
                _providerProfile.CarrierOptions |= CarrierOptionsFlags.IsManualUserPassEntereable;
            }
            else
            {
                _providerProfile.CarrierOptions &= ~CarrierOptionsFlags.IsManualUserPassEntereable;
            }

            int index = comboBoxIpAddressType.SelectedIndex;
            // An empty selection keeps the profile's existing IpAddressType. The compression and
            // authentication combos below follow the same rule.
            if (index != -1)
            {
                _providerProfile.IpAddressType = (IpAddressType)index;
            }

            // The fixed IP values are written only in manual mode. After switching to automatic,
            // the profile keeps its earlier IP values while IpAddressType records automatic.
            if (index == 1)
            {
                _providerProfile.IpAddress = (String.IsNullOrEmpty(textBoxIpAddress.Text)) ? null : textBoxIpAddress.Text;
                _providerProfile.SubnetMask = (String.IsNullOrEmpty(textBoxSubnetMask.Text)) ? null : textBoxSubnetMask.Text;
                _providerProfile.DefaultGateway = (String.IsNullOrEmpty(textBoxDefaultGateway.Text)) ? null : textBoxDefaultGateway.Text;
            }

            // The DNS values are always written. With automatic DNS, ClearText has emptied the
            // boxes, so both become null, and the next PopulateControls selects DNS type 0 again.
            _providerProfile.PrimaryDns = (String.IsNullOrEmpty(textBoxPrimaryDns.Text)) ? null : textBoxPrimaryDns.Text;
            _providerProfile.SecondaryDns = (String.IsNullOrEmpty(textBoxSecondaryDns.Text)) ? null : textBoxSecondaryDns.Text;

            index = comboBoxIpHeaderCompression.SelectedIndex;
            if (index != -1)
            {
                _providerProfile.IpHeaderCompression = (IpHeaderCompressionType)index;
            }

            index = comboBoxDataCompression.SelectedIndex;
            if (index != -1)
            {
                _providerProfile.DataCompression = (DataCompressionType)index;
            }

            index = comboBoxAuthentication.SelectedIndex;
            if (index != -1)
            {
                _providerProfile.Authentication = (AuthenticationType)index;
            }

            // Clearing Unsaved means a later edit of this profile goes through HasChanged's field
            // comparisons instead of always reporting a change.
            _providerProfile.CustomProfile = true;
            _providerProfile.Unsaved = false;

            // Save Profile
            if (!ProviderProfileManager.Instance.Save(_providerProfile))
            {
                MessageNotification.Show(Strings.ProviderProfileSaveFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                Global.Log.Error("Unable to save profile");
            }
            // A rename deletes the old profile after the new one is saved; a change of letter case
            // only names the same file, so nothing is deleted. A failed delete is only logged, so
            // both profiles may remain.
            else if ((!_isNewProfile) && (oldProfile != null) && !string.Equals(_providerProfile.OperatorName, oldProfile.OperatorName, StringComparison.OrdinalIgnoreCase))
            {
                if (!ProviderProfileManager.Instance.Delete(oldProfile))
                {
                    Global.Log.Error("Unable to delete previous profile");
                }
            }

            // Setting DialogResult closes a window shown with ShowDialog.
            this.DialogResult = true;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Accepts only decimal digits and dots, so colons cannot be typed and IPv6 text cannot be
        /// entered by keyboard even though IsValidIpAddress would accept it. Empty text returns
        /// true.
        /// </summary>
        static private bool IsValidIpAddressChars(string text)
        {
            Global.Log.TraceIn("text={0}", text);
            bool isValient = true;

            foreach (char ch in text)
            {
                if (!char.IsDigit(ch) && ch != '.')
                {
                    isValient = false;
                    break;
                }
            }

            Global.Log.TraceOut("Returning: {0}", isValient);
            return isValient;
        }

        /// <summary>
        /// Saving happens only after every check in ValidateSettings has passed; a failure leaves
        /// the dialog open for correction.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            if (ValidateSettings())
            {
                SaveSettingsAndClose();
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Closes without writing anything into the working profile or calling the profile manager.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            this.DialogResult = false;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// The flag must be set before UpdateControls, which does nothing until then. This first
        /// call sets the field enabled states and the OK button.
        /// </summary>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            _isLoaded = true;
            UpdateControls();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Normalizes the box text when it loses focus, leaving unparseable text as typed, and then
        /// recomputes the enabled states and the OK button.
        /// </summary>
        private void IpAddress_LostFocus(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            TextBox ipControl = (TextBox)sender;
            ipControl.Text = ReformatIpAddress(ipControl.Text);
            UpdateControls();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Shared by the four tab buttons. Shows the panel that matches the checked button and
        /// collapses the other three; any exception is swallowed by the empty catch.
        /// </summary>
        private void TabButton_Checked(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            try
            {
                displayGeneral.Visibility = (sender == buttonGeneral) ? Visibility.Visible : Visibility.Collapsed;
                displayIp.Visibility = (sender == buttonIp) ? Visibility.Visible : Visibility.Collapsed;
                displayDns.Visibility = (sender == buttonDns) ? Visibility.Visible : Visibility.Collapsed;
                displayAdvanced.Visibility = (sender == buttonAdvanced) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
            }
            Global.Log.TraceOut();
        }

        private void IpAddress_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Global.Log.TraceIn();
            // Marking the event handled drops the typed characters, so a keystroke containing
            // anything other than digits or dots never reaches the box.
            e.Handled = !IsValidIpAddressChars(e.Text);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Keeps the OK button in step with each edit. Before the window has loaded, the call
        /// returns without doing anything.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Global.Log.TraceIn();
            UpdateControls();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Before the window is loaded, the prior selection is updated after the shared handler
        /// runs. Afterwards it keeps the loaded DNS type as the baseline for HasChanged.
        /// </summary>
        private void comboBoxDnsType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { 
            // The index is read before delegating so that the value recorded below is the
            // selection that raised the event.
            ComboBox comboBox = (ComboBox)sender;
            int selectedIndex = comboBox.SelectedIndex;
            comboBox_SelectionChanged(sender, e);
            if (!_isLoaded)
            {
                priorDnsTypeSelection = selectedIndex;
            }
        }

        /// <summary>
        /// Shared by the mode and option combos. Before loading it does nothing, so the selections
        /// made by PopulateControls neither clear boxes nor recompute OK.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Global.Log.TraceIn();

            if (_isLoaded)
            {
                ClearText();
                UpdateControls();
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Checking the prompt option clears and disables the username and password; unchecking
        /// re-enables them empty.
        /// </summary>
        private void checkBoxPromptForUsernamePassword_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            if (_isLoaded)
            {
                ClearText();
                UpdateControls();
            }

            Global.Log.TraceOut();
        }
    }
}
