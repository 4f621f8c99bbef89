/*
 * Edits the VPN preferences. On the first load it copies the stored VPN type, Microsoft VPN entry,
 * custom executable path, parameters and auto-connect flag into fields and controls, and Update
 * then enables the panels that match the chosen type. Radio, combo, checkbox and text edits run
 * Update or raise Changed, so subscribers learn of each edit. IsValid runs the check for the
 * current type and, for a custom VPN, splits the text into an executable and parameters, held in
 * fields that Save writes after comparing everything against storage.
 */
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CybeVex.Preferences
{
    /// <summary>
    /// Interaction logic for PreferencesVpnPage.xaml
    /// </summary>
    public partial class PreferencesVpnPage : Page, IPreferences
    {
        #region Variables
        /// <summary>
        /// Auto-connect value shown at load: the stored flag OR'd with the enforcement policy, so
        /// enforcement shows the box checked. IsDirty compares the checkbox against this value.
        /// </summary>
        private bool _autoConnect;
        /// <summary>
        /// Cached singleton used for most reads and writes; a few methods reach
        /// VPNPreferences.Instance directly instead.
        /// </summary>
        VPNPreferences vpnPreferences = VPNPreferences.Instance;
        /// <summary>
        /// VPN type as the page currently sees it. Load seeds it from storage and Update resets it
        /// from the checked radio when no policy overrides the type. IsValid and Save switch on it.
        /// </summary>
        private VPNPreferences.VpnTypes _vpnType;
        /// <summary>
        /// Stored Microsoft VPN entry name, used to pick the combo selection on load and after the
        /// list is refreshed on focus.
        /// </summary>
        private string _lastMicrosoftVpnEntry = "";
        private VPNPreferences.VpnTypes _lastVpnType;     
        /// <summary>
        /// Set after the first Page_Loaded, so Load and the first Update run once per page
        /// instance. Until it is set, IsDirty reports false and Save does nothing.
        /// </summary>
        private bool _loaded = false;

        // user inputed custom VPN file name
        private string _customVpnFileNameTextBox = "";
        /// <summary>
        /// Executable part from the last successful ParseAndValidateCustomVpnPath, quotes kept if
        /// the text was quoted; Save stores it for the custom type.
        /// </summary>
        private string _customVpnFileName = "";
        // user inputed custom VPN parameter
        private string _customVpnParams = "";
        // Custom VPN exe path and parameter saved in registry
        private string _lastCustomVpnExePath = "";
        /// <summary>
        /// Stored parameters; InitializeCustomVpnExecutableTextBox joins them to the stored path to
        /// build the text box content.
        /// </summary>
        private string _lastCustomVpnParams = "";
        #endregion

        #region Initialize

        public PreferencesVpnPage()
        {
            InitializeComponent();

            FlowDirection = ResourceHelper.FlowDirection;
        }
        #endregion
        #region IPreferences Members

        public string TabText
        {
            get { return Strings.PreferencesTabVPN; }
        }

        public string HelpTopic
        {
            get { return @"640"; }
        }

        public event System.Action Changed;

        /// <summary>
        /// Checks in this order: auto-connect checkbox, checked radio against the stored type,
        /// combo selection against the stored entry, then the custom text against the text shown at
        /// load. The first difference skips the remaining checks.
        /// </summary>
        public bool IsDirty
        {
            get 
            {
                bool isDirty = false;
                if (_loaded)
                {
                    // IsChecked is a nullable bool, so a null checkbox state also counts as a
                    // change.
                    if (checkBoxAutoConnectVpn.IsChecked != _autoConnect)
                    {
                        isDirty = true;
                    }
                    if (!isDirty)
                    {
                        // If no radio is checked, the type counts as None.
                        VPNPreferences.VpnTypes newVpnType = VPNPreferences.VpnTypes.None;
                        if (radioButtonNoneVpn.IsChecked == true)
                        {
                            newVpnType = VPNPreferences.VpnTypes.None;
                        }
                        else if (radioButtonMicrosoftVpn.IsChecked == true)
                        {
                            newVpnType = VPNPreferences.VpnTypes.MicrosoftVpn;
                        }
                        else if (radioButtonCustomVpn.IsChecked == true)
                        {
                            newVpnType = VPNPreferences.VpnTypes.CustomVpn;
                        }
                        if (vpnPreferences.VpnType != newVpnType) isDirty = true;
                    }
                    if (!isDirty)
                    {
                        // With no selection the entry compares as empty, so it matches an empty
                        // stored entry.
                        string newMicrosoftVpn = comboBoxMicrosoftVpn.SelectedValue as string ?? string.Empty;
                        if (vpnPreferences.MicrosoftVpnEntry.Value != newMicrosoftVpn) isDirty = true;
                    }
                    if (!isDirty)
                    {
                        // Compared as raw text, so adding a space or quotes marks the page dirty
                        // even when the parsed path is unchanged.
                        string newCustomVpnExe = textBoxCustomVpnExecutablePath.Text;
                        if (_customVpnFileNameTextBox != newCustomVpnExe)
                        {
                            isDirty = true;
                        }
                    }
                }
                return isDirty; 
            }
        }

        /// <summary>
        /// Only the validator for the current type runs, and each one shows a message box when it
        /// fails; None always passes. For CustomVpn this check is also what fills the fields Save
        /// writes, so a passing IsValid must come before Save for the edited command to be stored.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool isValid = true;
                if (_vpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
                {
                    isValid = IsValidMicrosoftVpn();
                }
                if (_vpnType == VPNPreferences.VpnTypes.CustomVpn)
                {
                    isValid = ParseAndValidateCustomVpnPath();
                }
                return isValid;              
            }
        }
   
        #endregion

        /// <summary>
        /// Reads every stored value before touching controls, because the combo and text box
        /// initializers depend on the _last fields.
        /// </summary>
        private void Load()
        {
            _lastMicrosoftVpnEntry = vpnPreferences.MicrosoftVpnEntry.Value;
            _lastCustomVpnParams = vpnPreferences.VpnCustomParams.Value;
            _lastCustomVpnExePath = vpnPreferences.VpnCustomExePath.Value;
            _lastVpnType = vpnPreferences.VpnType; // this is saved in registry                                                  
            // An enforced VPN policy forces the box checked whatever the saved flag says.
            _autoConnect = vpnPreferences.AutoConnect.Value | VpnPolicies.Instance.EnforceVPN;
            _vpnType = _lastVpnType;
            checkBoxAutoConnectVpn.IsChecked = _autoConnect;
            InitializeMicrosoftVpnComboBox();
            InitializeCustomVpnExecutableTextBox();
            if (_lastVpnType == VPNPreferences.VpnTypes.None)
            {
                radioButtonNoneVpn.IsChecked = true;
            }
            else if (_lastVpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
            {
                // A saved Microsoft VPN with no connection entries falls back to None in both the
                // radio and _vpnType, so IsValid passes for a page the user has not touched.
                if (comboBoxMicrosoftVpn.Items.Count == 0)
                {
                    radioButtonNoneVpn.IsChecked = true;
                    _vpnType = VPNPreferences.VpnTypes.None;
                }
                else
                {
                    radioButtonMicrosoftVpn.IsChecked = true;
                }
            }
            else if (_lastVpnType == VPNPreferences.VpnTypes.CustomVpn)
            {
                radioButtonCustomVpn.IsChecked = true;
            }
        }

        /// <summary>
        /// Rebuilds the single command line the user edits, joining path and parameters with one
        /// space. For example, path C:\vpn.exe with params -a gives C:\vpn.exe -a, and empty params
        /// give just the path. The result is also the baseline IsDirty compares against.
        /// </summary>
        private void InitializeCustomVpnExecutableTextBox()
        {
            if (_lastCustomVpnParams != "")
            {
                _customVpnFileNameTextBox = _lastCustomVpnExePath + " " + _lastCustomVpnParams;
            }
            else
            {
                _customVpnFileNameTextBox = _lastCustomVpnExePath;
            }
            textBoxCustomVpnExecutablePath.Text = _customVpnFileNameTextBox;
        }

        /// <summary>
        /// Initialize the microsoft combo box
        /// </summary>
        private void InitializeMicrosoftVpnComboBox()
        {
            // Binds directly to the preference list, so indexes from GetMicrosoftVpnIndex match
            // combo positions.
            comboBoxMicrosoftVpn.ItemsSource = VPNPreferences.Instance.VpnConnectEntries;
            // With no entries the panel is disabled and no selection is made.
            if (comboBoxMicrosoftVpn.Items.Count == 0)
            {
                stackPanelWrapperforMicrosoftVpnCombobox.IsEnabled = false;
                return;
            }
            // GetMicrosoftVpnIndex returns 0 when nothing matches, so an unknown saved name
            // selects the first entry.
            int i = GetMicrosoftVpnIndex(_lastMicrosoftVpnEntry);
            if (i >= 0)
            {
                comboBoxMicrosoftVpn.SelectedIndex = i;
            }
            else
            {
                comboBoxMicrosoftVpn.SelectedIndex = 0;
            }
        }        

        /// <summary>
        /// Enables or disables the panels to match the type, then raises Changed. If the type is
        /// overridden by policy, the radio follows the policy type and the other panels are
        /// disabled. Otherwise _vpnType follows the checked radio, and choosing None also disables
        /// the auto-connect panel.
        /// </summary>
        private void Update()
        {
            // Before the first load finishes, this puts the checkbox back to the loaded value.
            if (!_loaded) checkBoxAutoConnectVpn.IsChecked = _autoConnect;
            bool stackPanelMicrosoftEnable = true;
            bool stackPanelCustomEnable = true;
            bool stackPanelWrapperforAutoConnectEnable = true;
            // this is used for enterprise overwriting, if vpn type is overwrote by enterprise, it will not enable other choice
            if (VPNPreferences.Instance.VpnTypeName.IsOverriddenByPolicy)
            {
                // This branch sets radios but does not itself assign _vpnType.
                switch (VPNPreferences.Instance.VpnType)
                {
                    case VPNPreferences.VpnTypes.None:
                        radioButtonNoneVpn.IsChecked = true;
                        stackPanelMicrosoftEnable = false;
                        stackPanelCustomEnable = false;
                        break;
                    case VPNPreferences.VpnTypes.CustomVpn:
                        stackPanelMicrosoftEnable = false;
                        radioButtonCustomVpn.IsChecked = true;  
                        break;
                    case VPNPreferences.VpnTypes.MicrosoftVpn:
                        stackPanelCustomEnable = false;
                        radioButtonMicrosoftVpn.IsChecked = true;
                        break;
                }
            }
            else
            {
                if (radioButtonNoneVpn.IsChecked == true)
                {
                    _vpnType = VPNPreferences.VpnTypes.None;
                    stackPanelWrapperforAutoConnectEnable = false;
                 
                    stackPanelMicrosoftEnable = false;
                    stackPanelCustomEnable = false;
                }
                else if (radioButtonCustomVpn.IsChecked == true)
                {
                    _vpnType = VPNPreferences.VpnTypes.CustomVpn;
                    stackPanelMicrosoftEnable = false;
                }
                else if (radioButtonMicrosoftVpn.IsChecked == true)
                {
                    _vpnType = VPNPreferences.VpnTypes.MicrosoftVpn;
                    stackPanelCustomEnable = false;
                }
            }
            stackPanelWrapperforMicrosoftVpnCombobox.IsEnabled = stackPanelMicrosoftEnable;
            stackPanelWrapperforCustomVpnTextBox.IsEnabled = stackPanelCustomEnable;
            stackPanelWrapperforCustomVpnButton.IsEnabled = stackPanelCustomEnable;
            stackPanelWrapperforAutoConnect.IsEnabled = stackPanelWrapperforAutoConnectEnable;
            FireChangedEvent();
        }

        /// <summary>
        /// Writes only the settings for the current type. None stores just the type. CustomVpn
        /// stores the type plus the parsed path and params. MicrosoftVpn stores the entry and type
        /// only when the combo has items, so an empty list leaves the stored type as it was.
        /// </summary>
        public void Save()
        {
            if (_loaded && IsDirty)
            {
                switch (_vpnType)
                {
                    case VPNPreferences.VpnTypes.None:
                        vpnPreferences.VpnType = VPNPreferences.VpnTypes.None;
                        break;
                    case VPNPreferences.VpnTypes.CustomVpn:                        
                        vpnPreferences.VpnType = VPNPreferences.VpnTypes.CustomVpn;
                        vpnPreferences.VpnCustomExePath.Value = _customVpnFileName;
                        vpnPreferences.VpnCustomParams.Value = _customVpnParams;
                        break;
                    case VPNPreferences.VpnTypes.MicrosoftVpn:
                        if (comboBoxMicrosoftVpn.Items.Count > 0)
                        {
                            vpnPreferences.MicrosoftVpnEntry.Value = comboBoxMicrosoftVpn.SelectedValue.ToString();
                            vpnPreferences.VpnType = VPNPreferences.VpnTypes.MicrosoftVpn;
                        }
                        break;


                }
                // don't change it if enforcement or policy is on
                if ((!VpnPolicies.Instance.EnforceVPN )&& (!vpnPreferences.AutoConnect.IsOverriddenByPolicy))
                {
                    vpnPreferences.AutoConnect.Value = checkBoxAutoConnectVpn.IsChecked.Value;
                }
                // Called once after all writes, including when only the auto-connect flag changed.
                Vpn.Instance.RefreshVpn();

            }
        }
   

        /// <summary>
        /// WPF can raise Loaded again when the page is reattached; the guard reads from storage
        /// only the first time.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_loaded)
            {
                Load();
                Update();
                _loaded = true;
            }

        }

        /// <summary>
        /// The null check makes raising with no subscribers a no-op.
        /// </summary>
        private void FireChangedEvent()
        {
            if (Changed != null) Changed();
        }

        /// <summary>
        /// Update already raises Changed, so subscribers get it twice for each selection change.
        /// </summary>
        private void autoVPNConfigComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { 
            Update();
            FireChangedEvent();
        }

        #region Microsoft VPN
        /// <summary>
        /// The UI combobox of Microsoft VPN will update itself whenever it has focus
        /// This is because the Microsoft VPN connection can be added from some other
        /// programs(like from win7 native VPN setting page) in background at anytime
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void autoVPNConfigComboBox_GotFocus(object sender, EventArgs e)
        {
            // try to detect list changed
            if (IsVpnConnectionListChanged())
            {
                // refresh connection list source
                comboBoxMicrosoftVpn.ItemsSource = IXVEVO.Mobile.Preferences.VPNPreferences.Instance.VpnConnectEntries;
                // After rebinding, the panel follows the new list and is enabled here whenever it
                // has items, whatever Update last decided.
                if (comboBoxMicrosoftVpn.Items.Count == 0)
                {
                    stackPanelWrapperforMicrosoftVpnCombobox.IsEnabled = false;
                }
                else
                {
                    stackPanelWrapperforMicrosoftVpnCombobox.IsEnabled = true;
                    // Rebinding can clear the selection. It is restored to the saved entry's
                    // index, or to 0 when that entry is gone.
                    if (comboBoxMicrosoftVpn.SelectedIndex < 0) comboBoxMicrosoftVpn.SelectedIndex = GetMicrosoftVpnIndex(_lastMicrosoftVpnEntry);
                }
            }
        }

        /// <summary>
        /// Only raises Changed; IsDirty and Save read the checkbox directly.
        /// </summary>
        private void CheckBoxAutoConnectVpn_Click(object sender, RoutedEventArgs e)
        {
            FireChangedEvent();
        }

        /// <summary>
        /// Compare the connections of UI combobox list and utilities provided
        /// </summary>
        /// <returns>
        /// true - means they are different
        /// false - means they are the same
        /// </returns>
        private bool IsVpnConnectionListChanged()
        {
            // A count mismatch decides at once. With equal counts, each shown item must still be
            // in the current list: shown [A, B] against current [A, C] fails on B.
            bool isChanged = false;
            if (comboBoxMicrosoftVpn.Items.Count != IXVEVO.Mobile.Preferences.VPNPreferences.Instance.VpnConnectEntries.Count)
            {
                isChanged = true;
            }
            else
            {
                foreach (string vpnName in comboBoxMicrosoftVpn.Items)
                {
                    if (!IXVEVO.Mobile.Preferences.VPNPreferences.Instance.VpnConnectEntries.Contains(vpnName))
                    {
                        isChanged = true;
                        break;
                    }
                }
            }
            return isChanged;
        }
        #endregion

        /// <summary>
        /// As in the other radio handlers, Changed is raised once inside Update and again here.
        /// </summary>
        private void radioButtonNoneVpn_Checked(object sender, RoutedEventArgs e)
        {
            Update();
            FireChangedEvent();
        }

        /// <summary>
        /// This is triggered by Customized VPN textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutablePathTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {            
            // Typing only raises Changed; the text is not parsed until IsValid runs.
            FireChangedEvent();
        }

        #region Customized VPN
        private void CustomizeVPNRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            Update();
            FireChangedEvent();
        }
        #endregion

        #region Microsoft VPN
        private void MSVPNRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            Update();
            FireChangedEvent();
        }
        #endregion

        /// <summary>
        /// Try to open the file dialog for customize vpn
        /// This will trigger the "exe file text box changed event"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            OpenFileDialog openFileDialog = new OpenFileDialog();

            if (openFileDialog != null)
            {
                openFileDialog.Filter = Strings.VpnCustomizeFileType;
                // FilterIndex is 1-based, so this preselects the second filter pair in the
                // resource filter string.
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                if (openFileDialog.ShowDialog() == true)
                {
                    string userSelected = openFileDialog.FileName;

                    // Set filename to browse textbox
                    textBoxCustomVpnExecutablePath.Text = "\"" + userSelected + "\"";

                    FireChangedEvent();
                }
            }
            else
            {
                Global.Log.Verbose("Failed to create new instance of OpenFileDialog");
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Parse/Process the custom vpn exe and params and combine them to file buffer
        /// Show error message and let user re-enter if they are not vaild
        /// </summary>
        /// <returns>
        ///  true - custom vpn exe and params are vaild
        /// false - one of params is invalid
        /// </returns>
        private bool ParseAndValidateCustomVpnPath()
        {
            bool isValid = true;

            // Quoted example: for "a b.exe" -x (length 12) the closing quote is at 7 in the text
            // after the first quote, so exeFile is the first 9 characters "a b.exe" with quotes,
            // and param is the rest, " -x", leading space included.
            string fileCommand = textBoxCustomVpnExecutablePath.Text;
            string exeFile = "";
            string param = "";
            int fileCommandLen = fileCommand.Length;

            // Empty text is rejected before any parsing, so the message shows an empty file name.
            if (fileCommandLen == 0)
            {
                // empty is invalid
                Global.Log.Verbose("Custom VPN executable is empty");
                isValid = false;
            }
            else
            {

                int pos = 0;
                int posQuote = 0;
                int posSpace = 0;

                // try to parse it
                pos = fileCommand.IndexOf("\"");

                //if first char is quote(")
                if (pos == 0)
                {
                    // get next quote
                    posQuote = fileCommand.Substring(1).IndexOf("\"");

                    // 0 means an empty pair of quotes and -1 means no closing quote; both are
                    // rejected.
                    if (posQuote <= 0)
                    {
                        //illegal
                        isValid = false;
                    }
                    else if (posQuote <= fileCommandLen)
                    {
                        // the long exe file name with quote
                        exeFile = fileCommand.Substring(0, posQuote + 2);
                        // the param
                        param = fileCommand.Substring(posQuote + 2, fileCommandLen - (posQuote + 2));
                    }
                }
                else //full path (maybe) or just simple exe file name for both case
                {
                    // try to find space 
                    posSpace = fileCommand.IndexOf(' ');
                    // Unquoted text is split at the first space: vpn.exe -c x gives vpn.exe and -c
                    // x, and an unquoted path containing spaces is cut at its first space.
                    if (posSpace != -1) // exe file has parameter(s)
                    {
                        exeFile = fileCommand.Substring(0, posSpace);
                        param = fileCommand.Substring(posSpace + 1, fileCommandLen - (posSpace + 1));
                    }
                    else
                    {
                        // no parameter
                        exeFile = fileCommand;
                        param = "";
                    }

                }

                // 2. check file exist or not
                if (isValid)
                {
                    string exeFileName = "";
                    // Quotes are stripped only for the existence check; the stored path keeps
                    // them, so reloading rebuilds the same command text.
                    if (exeFile.Length > 0 && exeFile[0] == '\"')
                    {
                        exeFileName = exeFile.Substring(1, exeFile.Length - 2);
                    }
                    else
                    {
                        exeFileName = exeFile;
                    }

                    // File.Exists resolves a relative name against the process's current
                    // directory.
                    if (!File.Exists(exeFileName))
                    {
                        Global.Log.Verbose("Cannot find file: " + exeFileName);
                        isValid = false;
                    }
                    else
                    {
                        // all check successed
                        _customVpnFileName = exeFile;
                        _customVpnParams = param;
                    }
                }
            }
            
            if (!isValid)
            {
                // exeFile holds whatever the parse reached, which is empty when the quotes were
                // unbalanced.
                string message = string.Format(IXVEVO.Mobile.Resource.Properties.Strings.VpnExeInvalid, exeFile);
                MessageNotification.Show(message, IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            return isValid;
        }

        #region For Microsoft vpn selection

        /// <summary>
        /// Case-insensitive, culture-invariant search of the preference list. Returns the first
        /// match's index, or 0 when nothing matches or the list is empty.
        /// </summary>
        private int GetMicrosoftVpnIndex(string vpnEntryName)
        {
            int i = 0;

            for (int count = 0; count < vpnPreferences.VpnConnectEntries.Count; count++)
            {
                if (string.Compare(vpnPreferences.VpnConnectEntries[count], vpnEntryName, true, CultureInfo.InvariantCulture) == 0)
                {
                    i = count;
                    break;
                }
            }         

            return i;
        }

        private bool IsValidMicrosoftVpn()
        {
            // Passes whenever the connection list has any entry; the selected entry itself is not
            // checked. A failure shows a message box.
            bool isValid = true;

            if (vpnPreferences.VpnConnectEntries.Count == 0)
            {
                isValid = false;
            }

            if (!isValid)
            {
                string message = string.Format(Strings.VpnMicrosoftInvalid);
                MessageNotification.Show(message, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            return isValid;
        }

        #endregion
    }
}
