using System;
using System.Windows;
using System.Windows.Input;

using hpUIFramework;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex.Dialogs
{
    /// <summary>
    /// Interaction logic for ProxySettingsDialog.xaml
    /// </summary>
    public partial class ProxySettingsDialog : StyleWindow
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the dialog used to set the proxy
        /// settings.
        /// </summary>
        /// <param name="proxySettings">
        /// The proxy settings being changed in the dialog.
        /// </param>
        /// <param name="isReadOnly">
        /// True if the dialog is read-only.
        /// </param>
        public ProxySettingsDialog(ProxySettings proxySettings, bool isReadOnly)
        {
            // Load, Save and HasChanged read _proxySettings without null checks, so a missing
            // settings object is rejected here.
            if (proxySettings == null)
            {
                throw new ArgumentNullException("proxySettings");
            }

            // Both fields are set before InitializeComponent, so any handler raised while the XAML
            // is built already sees the settings and the read-only flag.
            _proxySettings = proxySettings;
            _isReadOnly = isReadOnly;

            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Validates the settings the user has chosen.
        /// </summary>
        /// <returns>
        /// Returns null if validation is okay; otherwise, an error message is
        /// returned.
        /// </returns>
        private String Validate()
        {
            // Returns at most one error, checked in row order: HTTP, secure, FTP, SOCKS. Port
            // upper bounds are checked only after every row passes ValidateServer. Focus moves to
            // the box of the first failure so the user can retype it.
            String errorMessage = null;
            bool sameForAll = false;

            // IsChecked is a nullable bool, so an indeterminate check box counts as unchecked.
            if (checkBoxUseHttpProxyServerForAllProtocols.IsChecked == true)
            {
                sameForAll = true;
            }

            // Validate the HTTP proxy server settings.
            errorMessage = ValidateServer(Strings.ProxySettingsDialogProtocolHttp,
                                          textBoxHttpProxyServerAddress.Text,
                                          textBoxHttpProxyServerPort.Text);

            if (errorMessage != null)
            {
                textBoxHttpProxyServerAddress.Focus();
                textBoxHttpProxyServerAddress.SelectAll();
                return errorMessage;
            }

            // Validate the secure proxy server settings.
            if (!sameForAll)
            {
                errorMessage = ValidateServer(Strings.ProxySettingsDialogProtocolSecure,
                                              textBoxHttpsProxyServerAddress.Text,
                                              textBoxHttpsProxyServerPort.Text);

                if (errorMessage != null)
                {
                    textBoxHttpsProxyServerAddress.Focus();
                    textBoxHttpsProxyServerAddress.SelectAll();
                    return errorMessage;
                }
            }

            // Validate the FTP proxy server settings.
            if (!sameForAll)
            {
                errorMessage = ValidateServer(Strings.ProxySettingsDialogProtocolFtp,
                                              textBoxFtpProxyServerAddress.Text,
                                              textBoxFtpProxyServerPort.Text);

                if (errorMessage != null)
                {
                    textBoxFtpProxyServerAddress.Focus();
                    textBoxFtpProxyServerAddress.SelectAll();
                    return errorMessage;
                }
            }

            // Validate the SOCKS proxy server settings.
            if (!sameForAll)
            {
                errorMessage = ValidateServer(Strings.ProxySettingsDialogProtocolSocks,
                                              textBoxSocksProxyServerAddress.Text,
                                              textBoxSocksProxyServerPort.Text);

                if (errorMessage != null)
                {
                    textBoxSocksProxyServerAddress.Focus();
                    textBoxSocksProxyServerAddress.SelectAll();
                    return errorMessage;
                }
            }

            // Validate the port.
            if (StringHelper.ParseInt(textBoxHttpProxyServerPort.Text) > 0xFFFF)
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogInvalidProxyServerPort,
                                             Strings.ProxySettingsDialogProtocolHttp);

                textBoxHttpProxyServerPort.Focus();
                textBoxHttpProxyServerPort.SelectAll();
            }
            else if (!sameForAll && StringHelper.ParseInt(textBoxHttpsProxyServerPort.Text) > 0xFFFF)
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogInvalidProxyServerPort,
                                             Strings.ProxySettingsDialogProtocolSecure);

                textBoxHttpsProxyServerPort.Focus();
                textBoxHttpsProxyServerPort.SelectAll();
            }
            else if (!sameForAll && StringHelper.ParseInt(textBoxFtpProxyServerPort.Text) > 0xFFFF)
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogInvalidProxyServerPort,
                                             Strings.ProxySettingsDialogProtocolFtp);

                textBoxFtpProxyServerPort.Focus();
                textBoxFtpProxyServerPort.SelectAll();
            }
            else if (!sameForAll && StringHelper.ParseInt(textBoxSocksProxyServerPort.Text) > 0xFFFF)
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogInvalidProxyServerPort,
                                             Strings.ProxySettingsDialogProtocolSocks);

                textBoxSocksProxyServerPort.Focus();
                textBoxSocksProxyServerPort.SelectAll();
            }

            return errorMessage;
        }

        /// <summary>
        /// Validates a proxy server address and port.
        /// </summary>
        /// <param name="protocol">
        /// The proxy server protocol.
        /// </param>
        /// <param name="server">
        /// The proxy server address.
        /// </param>
        /// <param name="port">
        /// The proxy server port.
        /// </param>
        /// <returns>
        /// Returns null if validation is okay; otherwise, an error message is
        /// returned.
        /// </returns>
        private static String ValidateServer(String protocol, String server, String port)
        {
            String errorMessage = null;

            // Checks run in this order: address missing, address unparsable, port missing, port
            // not a non-negative integer. An address of only spaces is not empty, so it goes on to
            // the URI check.
            if (String.IsNullOrEmpty(server))
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogUnspecifiedProxyServerAddress,
                                             protocol);
            }
            else if (!IsValidUri(server))
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogInvalidProxyServerAddress,
                                             protocol);
            }
            else if (String.IsNullOrEmpty(port))
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogUnspecifiedProxyServerPort,
                                             protocol);
            }
            else if (!IsValidInt(port) || StringHelper.ParseInt(port) < 0)
            {
                errorMessage = String.Format(Strings.ProxySettingsDialogInvalidProxyServerPort,
                                             protocol);
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns true if the string is a valid integer.
        /// </summary>
        /// <param name="num">
        /// A string containing an integer.
        /// </param>
        /// <returns>
        /// Returns true if the string contains an integer; false, otherwise.
        /// </returns>
        private static bool IsValidInt(String num)
        {
            // int.Parse throws on overflow, so a digit string above int.MaxValue (2147483647) is
            // reported as invalid instead of reaching the range check in Validate.
            bool isValidInt = false;

            if (!String.IsNullOrEmpty(num))
            {
                try
                {
                    int.Parse(num);
                    isValidInt = true;
                }
                catch { }
            }

            return isValidInt;
        }

        /// <summary>
        /// Returns true is the url is valid.
        /// </summary>
        /// <param name="uri">
        /// A string containing a Uniform Resource Identifier (URI).
        /// </param>
        /// <returns>
        /// Returns true if the string contains a valid URI; false, otherwise.
        /// </returns>
        private static bool IsValidUri(String uri)
        {
            // Any exception from the Uri constructor, including one for null, counts as invalid.
            // Because relative forms are allowed, a bare host name with no scheme is accepted.
            bool isValid = false;

            try
            {
                new Uri(uri, UriKind.RelativeOrAbsolute);
                isValid = true;
            }
            catch { }

            return isValid;
        }

        /// <summary>
        /// Enables the controls based on the state.
        /// </summary>
        /// <returns>
        /// Always returns true.
        /// </returns>
        private bool Enable()
        {
            // Read-only disables everything. Otherwise the HTTP row stays editable and the other
            // three rows are disabled while the same-for-all box is checked. Any exception is
            // swallowed, so controls after the failing one keep their previous state.
            try
            {
                // Use main textboxes...
                textBoxHttpProxyServerAddress.IsEnabled = !_isReadOnly;
                textBoxHttpProxyServerPort.IsEnabled = !_isReadOnly;
                labelHttpProxyServer.IsEnabled = !_isReadOnly;
                checkBoxUseHttpProxyServerForAllProtocols.IsEnabled = !_isReadOnly;

                // Use disable textboxes individually...
                textBoxHttpsProxyServerAddress.IsEnabled =
                    textBoxHttpsProxyServerPort.IsEnabled =
                    labelHttpsProxyServer.IsEnabled =
                    textBoxFtpProxyServerAddress.IsEnabled =
                    textBoxFtpProxyServerPort.IsEnabled =
                    labelFtpProxyServer.IsEnabled =
                    textBoxSocksProxyServerAddress.IsEnabled =
                    textBoxSocksProxyServerPort.IsEnabled =
                    labelSocksProxyServer.IsEnabled =
                    (!_isReadOnly && checkBoxUseHttpProxyServerForAllProtocols.IsChecked != true);

                // All the others...
                checkBoxBypassProxyForLocalAddresses.IsEnabled = !_isReadOnly;
                textBoxProxyOverrides.IsEnabled = !_isReadOnly;
                // OK is enabled only while the boxes differ from the loaded settings, so
                // confirming an unedited dialog is not possible.
                buttonOk.IsEnabled = !_isReadOnly && HasChanged();
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Loads the state of the dialog.
        /// </summary>
        /// <returns>
        /// Always returns true.
        /// </returns>
        private bool Load()
        {
            // Each Text assignment raises TextChanged, so Enable runs repeatedly on partly loaded
            // state. Setting IsChecked in code does not raise Click.
            checkBoxBypassProxyForLocalAddresses.IsChecked = _proxySettings.BypassProxyForLocalAddresses;
            // Null is shown as empty text so that HasChanged, which also maps null to empty,
            // reports no change right after loading.
            textBoxHttpProxyServerAddress.Text = _proxySettings.HttpProxyServerAddress == null ?
                                                 String.Empty :
                                                 _proxySettings.HttpProxyServerAddress;
            // The port is shown through ToString because HasChanged compares the box text against
            // the same ToString form.
            textBoxHttpProxyServerPort.Text = _proxySettings.HttpProxyServerPort.ToString();
            textBoxHttpsProxyServerAddress.Text = _proxySettings.HttpsProxyServerAddress == null ?
                                                  String.Empty :
                                                  _proxySettings.HttpsProxyServerAddress;
            textBoxHttpsProxyServerPort.Text = _proxySettings.HttpsProxyServerPort.ToString();
            textBoxFtpProxyServerAddress.Text = _proxySettings.FtpProxyServerAddress == null ?
                                                String.Empty :
                                                _proxySettings.FtpProxyServerAddress;
            textBoxFtpProxyServerPort.Text = _proxySettings.FtpProxyServerPort.ToString();
            textBoxSocksProxyServerAddress.Text = _proxySettings.SocksProxyServerAddress == null ?
                                                  String.Empty :
                                                  _proxySettings.SocksProxyServerAddress;
            textBoxSocksProxyServerPort.Text = _proxySettings.SocksProxyServerPort.ToString();
            checkBoxUseHttpProxyServerForAllProtocols.IsChecked = _proxySettings.UseHttpProxyServerForAllProtocols;
            textBoxProxyOverrides.Text = _proxySettings.ProxyOverrideString;

            // The check box Click handlers do not run for the values set above, so the enabled
            // state is brought up to date here.
            Enable();

            return true;
        }

        /// <summary>
        /// Saves the state of the dialog.
        /// </summary>
        /// <returns>
        /// Always returns true.
        /// </returns>
        private bool Save()
        {
            // Empty text is stored as null, the reverse of the mapping done in Load.
            String value = null;

            // Save the HTTP proxy address.
            value = textBoxHttpProxyServerAddress.Text == String.Empty ?
                    null :
                    textBoxHttpProxyServerAddress.Text;

            // The property is assigned only when the value differs, so its setter is not invoked
            // for an unchanged address.
            if (_proxySettings.HttpProxyServerAddress != value)
            {
                _proxySettings.HttpProxyServerAddress = value;
            }

            // Save the HTTP proxy port.
            _proxySettings.HttpProxyServerPort = StringHelper.ParseInt(textBoxHttpProxyServerPort.Text, 80);

            // Save the HTTPS proxy address.
            value = textBoxHttpsProxyServerAddress.Text == String.Empty ?
                    null :
                    textBoxHttpsProxyServerAddress.Text;

            if (_proxySettings.HttpsProxyServerAddress != value)
            {
                _proxySettings.HttpsProxyServerAddress = value;
            }

            // Save the HTTPS proxy port.
            _proxySettings.HttpsProxyServerPort = StringHelper.ParseInt(textBoxHttpsProxyServerPort.Text, 80);

            // Save the FTP proxy address.
            value = textBoxFtpProxyServerAddress.Text == String.Empty ?
                    null :
                    textBoxFtpProxyServerAddress.Text;

            if (_proxySettings.FtpProxyServerAddress != value)
            {
                _proxySettings.FtpProxyServerAddress = value;
            }

            // Save the FTP proxy port.
            _proxySettings.FtpProxyServerPort = StringHelper.ParseInt(textBoxFtpProxyServerPort.Text, 80);

            // Save the SOCKS proxy address.
            value = textBoxSocksProxyServerAddress.Text == String.Empty ?
                    null :
                    textBoxSocksProxyServerAddress.Text;

            if (_proxySettings.SocksProxyServerAddress != value)
            {
                _proxySettings.SocksProxyServerAddress = value;
            }

            // Save the SOCKS proxy port.
            _proxySettings.SocksProxyServerPort = StringHelper.ParseInt(textBoxSocksProxyServerPort.Text, 80);

            // Save the same for all protocols flag.
            _proxySettings.UseHttpProxyServerForAllProtocols = checkBoxUseHttpProxyServerForAllProtocols.IsChecked == true;

            // Save the overrides...
            value = textBoxProxyOverrides.Text == String.Empty ?
                    null :
                    textBoxProxyOverrides.Text;

            if (_proxySettings.ProxyOverrideString != value)
            {
                _proxySettings.ProxyOverrideString = value;
            }

            // Save the don't use for local addresses flag.
            _proxySettings.BypassProxyForLocalAddresses = checkBoxBypassProxyForLocalAddresses.IsChecked == true;


            return true;
        }

        /// <summary>
        /// Returns true if the current state has changed from when it was
        /// loaded.
        /// </summary>
        /// <returns>
        /// Returns true if the current state of the dialog has changed;
        /// false, otherwise.
        /// </returns>
        private bool HasChanged()
        {
            // Raw box text is compared with the stored values. A port typed as "080" therefore
            // counts as changed against a stored 80, because 80.ToString() is "80". Hidden rows
            // are compared too, even while the same-for-all box is checked.
            Boolean hasChanged = true;

            if (textBoxHttpProxyServerAddress.Text == (_proxySettings.HttpProxyServerAddress ?? String.Empty) &&
                textBoxHttpProxyServerPort.Text == _proxySettings.HttpProxyServerPort.ToString() &&
                textBoxHttpsProxyServerAddress.Text == (_proxySettings.HttpsProxyServerAddress ?? String.Empty) &&
                textBoxHttpsProxyServerPort.Text == _proxySettings.HttpsProxyServerPort.ToString() &&
                textBoxFtpProxyServerAddress.Text == (_proxySettings.FtpProxyServerAddress ?? String.Empty) &&
                textBoxFtpProxyServerPort.Text == _proxySettings.FtpProxyServerPort.ToString() &&
                textBoxSocksProxyServerAddress.Text == (_proxySettings.SocksProxyServerAddress ?? String.Empty) &&
                textBoxSocksProxyServerPort.Text == _proxySettings.SocksProxyServerPort.ToString() &&
                (checkBoxUseHttpProxyServerForAllProtocols.IsChecked == true) == _proxySettings.UseHttpProxyServerForAllProtocols &&
                textBoxProxyOverrides.Text == (_proxySettings.ProxyOverrideString ?? String.Empty) &&
                (checkBoxBypassProxyForLocalAddresses.IsChecked == true) == _proxySettings.BypassProxyForLocalAddresses)
            {
                hasChanged = false;
            }

            return hasChanged;
        }

        /// <summary>
        /// Returns true if it is okay to close the dialog.
        /// </summary>
        /// <returns>
        /// Returns true if it is okay to close the dialog; false, otherwise.
        /// </returns>
        private bool IsOkayToClose()
        {
            // The prompt appears only when something has changed, and its result decides whether
            // the window may close.
            return (!HasChanged() ||
                    MessageNotification.Show(Strings.ProxySettingsDialogAreYouSureYouWantToCancel,
                                             Strings.ProxySettingsDialogConfirmCancellation,
                                             MessageBoxButton.YesNo,
                                             MessageBoxImage.Question));
        }

        #endregion Methods

        #region Event Handling

        /// <summary>
        /// Invoked when the window is finished loading.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Load();
        }

        /// <summary>
        /// Invoked when the user clicks the cancel button.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing still runs IsOkayToClose, so with unsaved edits the user is asked before the
            // dialog closes.
            DialogResult = false;
        }

        /// <summary>
        /// Invoked when the user clicks the okay button.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            String errorMessage = null;

            // Validate the settings...
            errorMessage = Validate();

            // Save them, if validation was okay...
            if (errorMessage == null && !Save())
            {
                errorMessage = Strings.ProxySettingsDialogErrorSavingSettings;
            }

            // Report any errors and keep the dialog open. This will prevent
            // people from trying to set up connections with invalid settings.
            if (errorMessage != null)
            {
                MessageNotification.Show(errorMessage,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Hand);
                return;
            }

            // Setting DialogResult closes the window and raises Closing. Save has already copied
            // the boxes into _proxySettings, so HasChanged then usually reports no change and the
            // discard prompt is skipped.
            DialogResult = true;
        }

        /// <summary>
        /// Invoked when the text in the proxy server address is changed.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void ProxyServerAddress_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Invoked when the text in the proxy server port is changed.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void ProxyServerPort_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Invoked when text has been entered into the port text box.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void ProxyServerPort_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the input handled drops any typed text that is not all digits.
            e.Handled = !StringHelper.IsDigits(e.Text);
        }

        /// <summary>
        /// Invoked when key input has occurred while in the port text box.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void ProxyServerPort_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space does not reach PreviewTextInput in a TextBox, so it has to be blocked at the
            // key level instead.
            e.Handled = (e.Key == Key.Space);
        }

        /// <summary>
        /// Invoked when the user clicks the check box indicating the same
        /// proxy settings should be used for all connections.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void checkBoxUseSameProxyForAll_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Invoked when the text in the proxy override list is changed.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void textBoxProxyOverrides_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Invoked when the window is being closed.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the dialog open when the user declines to discard the
            // changes.
            e.Cancel = !IsOkayToClose();
        }

        /// <summary>
        /// Invoked when the user clicks the check box indicating the device
        /// should NOT use the proxy for local addresses.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void checkBoxBypassProxyForLocalAddresses_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Invoked when the user clicks the check box indicating the device
        /// should connect to the proxy server.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void checkBoxProxyEnable_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        #endregion Event Handling

        #region Fields

        /// <summary>
        /// The proxy settings being changed in the dialog.
        /// </summary>
        private ProxySettings _proxySettings = null;

        /// <summary>
        /// True if the dialog is read-only.
        /// </summary>
        private bool _isReadOnly = false;

        #endregion Fields
    }
}
