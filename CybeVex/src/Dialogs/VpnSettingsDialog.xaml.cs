/*
 * Edits a VpnSettings object passed in by the caller. On load its values are copied into the
 * controls, and each radio, combo box, text or check change re-runs Enable, which refreshes which
 * controls can be used and whether OK is allowed. OK validates the current choice, writes the
 * controls back into the same object and closes with DialogResult true, so the caller sees the
 * changes in the object it passed. Cancel asks for confirmation only when HasChanged finds a
 * difference, and in read-only mode only Cancel stays enabled.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex.Dialogs
{
    public partial class VpnSettingsDialog
    {
        private bool _isReadOnly;
        private VpnSettings _vpnSettings;

        public VpnSettingsDialog(VpnSettings vpnSettings, bool isReadOnly)
        {
            InitializeComponent();
            // A null object is rejected because Load, Save and HasChanged all dereference it.
            if (vpnSettings == null)
                throw new ArgumentNullException("vpnSettings");
            _vpnSettings = vpnSettings;
            _isReadOnly = isReadOnly;
        }

        private bool Load()
        {
            checkBoxAutoVpn.IsChecked = _vpnSettings.AutoConnect;
            radioButtonCustom.IsChecked = _vpnSettings.VpnType == VPNPreferences.VpnTypes.CustomVpn;
            radioButtonNone.IsChecked = _vpnSettings.VpnType == VPNPreferences.VpnTypes.None;
            radioButtonMicrosoftVpn.IsChecked = _vpnSettings.VpnType == VPNPreferences.VpnTypes.MicrosoftVpn;
            // A stored entry that is not among the available connections leaves the combo box
            // empty; HasChanged then reports a change, because the stored name no longer matches
            // the empty selection.
            comboBoxMicrosoftVpn.SelectedItem =
                VPNPreferences.Instance.VpnConnectEntries.Contains(_vpnSettings.MicrosoftVpn)
                    ? _vpnSettings.MicrosoftVpn
                    : null;
            // A null path is shown as empty text, and Save turns empty text back into null, so an
            // unset path round-trips.
            textBoxCustomExecutablePath.Text = _vpnSettings.CustomVpn ?? string.Empty;
            return true;
        }

        private bool Save()
        {
            // All fields are written whatever type is chosen, so the Microsoft entry and custom
            // path are kept even when the type is None.
            _vpnSettings.AutoConnect = checkBoxAutoVpn.IsChecked.GetValueOrDefault();
            _vpnSettings.MicrosoftVpn = comboBoxMicrosoftVpn.SelectedItem == null ? null : comboBoxMicrosoftVpn.SelectedItem.ToString();
            _vpnSettings.CustomVpn = string.IsNullOrEmpty(textBoxCustomExecutablePath.Text) ? null : textBoxCustomExecutablePath.Text;
            _vpnSettings.VpnType = GetVpnType();
            return true;
        }

        private VPNPreferences.VpnTypes GetVpnType()
        {
            // None is the fallback when neither the Microsoft nor the custom radio is checked.
            VPNPreferences.VpnTypes vpnType = VPNPreferences.VpnTypes.None;
            if (radioButtonMicrosoftVpn.IsChecked.GetValueOrDefault())
            {
                vpnType = VPNPreferences.VpnTypes.MicrosoftVpn;
            }
            else if (radioButtonCustom.IsChecked.GetValueOrDefault())
            {
                vpnType = VPNPreferences.VpnTypes.CustomVpn;
            }
            return vpnType;
        }

        private bool Enable()
        {
            radioButtonNone.IsEnabled = !_isReadOnly;
            radioButtonMicrosoftVpn.IsEnabled = !_isReadOnly;
            radioButtonCustom.IsEnabled = !_isReadOnly;
            checkBoxAutoVpn.IsEnabled = !_isReadOnly && !radioButtonNone.IsChecked.GetValueOrDefault();
            comboBoxMicrosoftVpn.IsEnabled = !_isReadOnly && radioButtonMicrosoftVpn.IsChecked.GetValueOrDefault();
            textBoxCustomExecutablePath.IsEnabled = !_isReadOnly && radioButtonCustom.IsChecked.GetValueOrDefault();
            buttonBrowse.IsEnabled = !_isReadOnly && radioButtonCustom.IsChecked.GetValueOrDefault();
            // The auto-connect box's final enabled state depends only on read-only mode, whatever
            // radio is checked.
            checkBoxAutoVpn.IsEnabled = !_isReadOnly;
            buttonCancel.IsEnabled = true;
            // OK is enabled only while something differs from the stored settings, so putting back
            // the original values disables it again.
            buttonOk.IsEnabled = !_isReadOnly && HasChanged();
            return true;
        }

        private bool HasChanged()
        {
            // Starts as changed and is cleared only when all six conditions hold: the same
            // auto-connect flag, the radio for the stored type checked, the same Microsoft entry
            // and the same custom path.
            bool changed = true;
            // Each type condition reads "stored type is not X, or X's radio is checked"; for
            // example, a stored MicrosoftVpn with the custom radio checked fails the middle one. A
            // stored empty (not null) custom path never matches, even against an empty text box,
            // so it always counts as a change.
            if (_vpnSettings.AutoConnect == checkBoxAutoVpn.IsChecked.GetValueOrDefault() &&
                (_vpnSettings.VpnType != VPNPreferences.VpnTypes.None || radioButtonNone.IsChecked.GetValueOrDefault()) &&
                (_vpnSettings.VpnType != VPNPreferences.VpnTypes.MicrosoftVpn || radioButtonMicrosoftVpn.IsChecked.GetValueOrDefault()) &&
                (_vpnSettings.VpnType != VPNPreferences.VpnTypes.CustomVpn || radioButtonCustom.IsChecked.GetValueOrDefault()) &&
                (
                    (_vpnSettings.MicrosoftVpn == null && comboBoxMicrosoftVpn.SelectedItem == null) ||
                    (comboBoxMicrosoftVpn.SelectedItem != null && _vpnSettings.MicrosoftVpn == comboBoxMicrosoftVpn.SelectedItem.ToString())
                ) &&
                (
                    (_vpnSettings.CustomVpn == null && String.IsNullOrEmpty(textBoxCustomExecutablePath.Text)) ||
                    (!String.IsNullOrEmpty(_vpnSettings.CustomVpn) && _vpnSettings.CustomVpn == textBoxCustomExecutablePath.Text)
                )
            )
            {
                changed = false;
            }
            return changed;
        }

        private string Validate()
        {
            string validationMessage = null;
            // Checks run in order and only the first failure is reported; the null check comes
            // first so the Contains test that follows can call ToString on the selection.
            if (radioButtonMicrosoftVpn.IsChecked.GetValueOrDefault() && comboBoxMicrosoftVpn.SelectedItem == null)
            {
                validationMessage = Strings.VpnSettingsDialogNoVpnSelected;
                comboBoxMicrosoftVpn.Focus();
            }
            else if (radioButtonMicrosoftVpn.IsChecked.GetValueOrDefault() && !VPNPreferences.Instance.VpnConnectEntries.Contains(comboBoxMicrosoftVpn.SelectedItem.ToString()))
            {
                validationMessage = Strings.VpnSettingsDialogInvalidVpnSelection;
                comboBoxMicrosoftVpn.Focus();
            }
            else if (radioButtonCustom.IsChecked.GetValueOrDefault() && String.IsNullOrEmpty(textBoxCustomExecutablePath.Text))
            {
                validationMessage = Strings.VpnSettingsDialogCustomVpnCannotBeEmpty;
                buttonBrowse.Focus();
            }
            else if (radioButtonCustom.IsChecked.GetValueOrDefault() && !File.Exists(RemoveEnclosingQuotes(textBoxCustomExecutablePath.Text)))
            {
                // The existence test strips one pair of surrounding quotes, so a quoted path
                // passes here, while Save stores the text with its quotes.
                validationMessage = Strings.VpnSettingsDialogCustomVpnFileDoesNotExist;
                buttonBrowse.Focus();
            }
            return validationMessage;
        }

        private string RemoveEnclosingQuotes(string str)
        {
            string unquotedString = null;
            // Null input gives null, and File.Exists returns false for null.
            if (str != null)
            {
                // Two characters are required so that a lone quote is not taken as both opening
                // and closing; a quoted path of 10 characters, such as "C:\a.exe" with its quotes,
                // gives Substring(1, 8).
                if (str.Length > 1 && str.StartsWith("\"") && str.EndsWith("\""))
                {
                    unquotedString = str.Substring("\"".Length, str.Length - 2 * "\"".Length);
                }
                else
                {
                    unquotedString = str;
                }
            }
            return unquotedString;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs before Save, so invalid input never reaches the settings object, and
            // the error message leaves the dialog open.
            string validationMessage = Validate();
            if (validationMessage != null)
            {
                MessageNotification.Show(validationMessage, Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (!Save())
            {
                MessageNotification.Show(Strings.VpnSettingsDialogErrorSavingSettings, Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Setting DialogResult closes the modal dialog and hands true back to the caller of
            // ShowDialog.
            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Unchanged settings close at once; otherwise the dialog closes only when the
            // question's result comes back true.
            if (!HasChanged() || MessageNotification.Show(Strings.VpnSettingsDialogAreYouSureYouWantToCancel, Strings.VpnSettingsDialogAbandonChanges, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                DialogResult = false;
            }
        }

        private void radioButtonNone_Click(object sender, RoutedEventArgs e)
        {
            // Each change to the selection re-runs Enable so that the dependent controls and the
            // OK button follow the checked radio.
            Enable();
        }

        private void radioButtonMicrosoftVpn_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        private void radioButtonCustom_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        private void comboBoxMicrosoftVpn_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Enable();
        }

        private void textBoxCustomExecutablePath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Enable();
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set title, initial directory and file extension filter
            dlg.Title = Strings.VpnSettingsDialogSelectVpnFile;
            // Browsing starts in Program Files and lists only .exe files.
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            dlg.Filter = Strings.VpnSettingsDialogExecutableFiles + " (*.exe)|*.exe";

            // Display OpenFileDialog by calling ShowDialog method
            if (dlg.ShowDialog().Value)
            {
                // Only a confirmed selection replaces the path, and the change fires TextChanged,
                // which re-runs Enable.
                textBoxCustomExecutablePath.Text = dlg.FileName;
            }
        }

        private void checkBoxAutoVpn_Click(object sender, RoutedEventArgs e)
        {
            Enable();
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Load must run before Enable, since Enable reads the radio and check states that Load
            // sets.
            Load();
            Enable();
        }
    }
}
