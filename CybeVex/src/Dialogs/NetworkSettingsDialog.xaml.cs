/*
 * Edits a proxy settings object in a modal WPF dialog. Window_Loaded copies the settings into the
 * check boxes and text box, each control event re-runs Enable, and OK validates the script address
 * before copying the controls back. HasChanged compares the controls with the stored settings,
 * plus a flag raised by the nested proxy dialog. Both the OK button state and the prompt shown on
 * closing depend on HasChanged.
 */
using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.Resource.Properties;
using hpUIFramework;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CybeVex.Dialogs
{
    public partial class NetworkSettingsDialog : StyleWindow
    {
        private ProxySettings _proxySettings;
        /// <summary>
        /// Set when the nested proxy dialog returns true, so HasChanged reports a change even when
        /// these controls still match the stored settings; Save clears it.
        /// </summary>
        private bool _proxySettingsChanged;
        private bool _isReadOnly;

        public NetworkSettingsDialog(ProxySettings proxySettings, bool isReadOnly)
        {
            if (proxySettings == null)
            {
                throw new ArgumentNullException("proxySettings");
            }

            _proxySettings = proxySettings;
            _isReadOnly = isReadOnly;
            InitializeComponent();
        }

        private string Validate()
        {
            string error = null;
            if (checkBoxAutoConfigScript.IsChecked == true && null == NewUri(textBoxAutoConfigScript.Text))
            {
                error = Strings.NetworkSettingsDialogInvalidAutomaticConfigurationScript;
            }

            return error;
        }

        /// <summary>
        /// Any exception from the Uri constructor, such as for null or relative text, yields null,
        /// so callers read null as "not a usable address".
        /// </summary>
        private static Uri NewUri(string text)
        {
            Uri uri = null;
            try
            {
                uri = new Uri(text);
            }
            catch
            {
            }
            return uri;
        }

        private bool Enable()
        {
            checkBoxAutoDetectSettings.IsEnabled = !_isReadOnly;
            checkBoxAutoConfigScript.IsEnabled = !_isReadOnly;
            // The script address can only be typed while its check box is ticked.
            textBoxAutoConfigScript.IsEnabled = !_isReadOnly && checkBoxAutoConfigScript.IsChecked == true;
            checkBoxProxySettings.IsEnabled = !_isReadOnly;
            // This is not gated on read-only mode; there the button is labelled View (see Load)
            // and opens the nested dialog read-only.
            buttonProxySettings.IsEnabled = checkBoxProxySettings.IsChecked == true;
            buttonOk.IsEnabled = !_isReadOnly && HasChanged();
            return true;
        }

        private bool Load()
        {
            checkBoxAutoDetectSettings.IsChecked = _proxySettings.AutoDetectSettings;
            checkBoxAutoConfigScript.IsChecked = (_proxySettings.AutoConfigScript != null);
            textBoxAutoConfigScript.Text = _proxySettings.AutoConfigScript == null ? string.Empty : _proxySettings.AutoConfigScript.OriginalString;
            checkBoxProxySettings.IsChecked = _proxySettings.ProxyEnabled;
            buttonProxySettings.Content = _isReadOnly ? Strings.ButtonLabelView : Strings.ButtonLabelEditNoUnderscore;
            // Setting IsChecked in code does not raise Click, so the enabled states must be
            // refreshed here.
            Enable();
            return true;
        }

        private bool Save()
        {
            _proxySettings.AutoDetectSettings = checkBoxAutoDetectSettings.IsChecked == true;
            // OK runs Validate first, so a ticked box reaching this line holds parsable text.
            _proxySettings.AutoConfigScript = checkBoxAutoConfigScript.IsChecked == true ? NewUri(textBoxAutoConfigScript.Text) : null;
            _proxySettings.ProxyEnabled = checkBoxProxySettings.IsChecked == true;
            // The controls now match the settings and the flag is false, so HasChanged is false
            // and the close caused by DialogResult = true shows no prompt.
            _proxySettingsChanged = false;
            return true;
        }

        private bool HasChanged()
        {
            var result = true;

            if (!_proxySettingsChanged)
            {
                if ((checkBoxAutoDetectSettings.IsChecked == true) == _proxySettings.AutoDetectSettings)
                {
                    if ((checkBoxAutoConfigScript.IsChecked == true) == (_proxySettings.AutoConfigScript != null))
                    {
                        // Uri's == compares address values rather than references.
                        if (checkBoxAutoConfigScript.IsChecked != true || NewUri(textBoxAutoConfigScript.Text) == _proxySettings.AutoConfigScript)
                        {
                            if ((checkBoxProxySettings.IsChecked == true) == _proxySettings.ProxyEnabled)
                            {
                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        private bool IsOkayToClose()
        {
            // The question is only asked when something changed; answering no keeps the window
            // open through Window_Closing.
            return
                (!HasChanged() ||
                 MessageNotification.Show(
                     Strings.NetworkSettingsDialogAreYouSureYouWantToCancel,
                     Strings.NetworkSettingsDialogConfirmCancellation,
                     MessageBoxButton.YesNo,
                     MessageBoxImage.Question));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Load();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, which still passes through Window_Closing
            // and its prompt.
            DialogResult = false;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            string error = null;

            if ((error = Validate()) == null)
            {
                if (!Save())
                {
                    error = Strings.NetworkSettingsDialogErrorSavingSettings;
                }
            }

            if (error != null)
            {
                MessageBox.Show(error, Strings.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                DialogResult = true;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !IsOkayToClose();
        }

        private void checkBoxAutoDetectSettings_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        private void checkBoxAutoConfigScript_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        private void textBoxAutoConfigScript_TextChanged(object sender, TextChangedEventArgs e)
        {
            Enable();
        }

        private void checkBoxProxySettings_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        private void buttonProxySettings_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new ProxySettingsDialog(_proxySettings, _isReadOnly) { Owner = Window.GetWindow(this) };
            // The non-short-circuit | makes ShowDialog run even when the flag is already set, and
            // an earlier change survives a later cancelled dialog.
            _proxySettingsChanged = _proxySettingsChanged | (dialog.ShowDialog() == true);
            Enable();
        }
    }
}
