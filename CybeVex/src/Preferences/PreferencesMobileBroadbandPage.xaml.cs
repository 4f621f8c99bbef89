/*
 * A settings page for mobile broadband: it fills its controls from the shared Wwan and
 * MobileBroadbandPreferences singletons, tracks edits against those sources, and writes them back
 * in Save. Page_Loaded calls Load and Update once and then sets _loaded. Every change handler and
 * IsDirty check that flag, so work done while the controls are first being filled is ignored.
 * IsDirty compares each control with the stored or live value. Save writes roaming, auto-connect
 * and usage-app settings straight to the preferences. It exposes the chosen profile, network
 * preference class and network selection through read-only properties for the caller to apply. The
 * buttons open dialogs for profiles, PIN, network selection and updates, and several of them close
 * the host window afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;
using CybeVex.Dialogs;

namespace CybeVex.Preferences
{
    public partial class PreferencesMobileBroadbandPage : Page, IPreferences
    {
        /// <summary>
        /// Network selection the user has picked on this page; null means automatic. It is compared
        /// with Wwan.Instance.NetworkSelection to detect a change, and is only committed in Save.
        /// </summary>
        private NetworkSelectionScanItem _networkSelection = null;
        /// <summary>
        /// Becomes true after the first Page_Loaded has filled the controls, and never goes back to
        /// false.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Maps the combo box to a NetworkPreferenceTypes value. Reading gives None when nothing is
        /// selected.
        /// </summary>
        private NetworkPreferenceTypes ComboBoxNetworkPreferenceSelection
        {
            get
            {
                NetworkPreferenceTypes selection = NetworkPreferenceTypes.None;
                if (comboBoxNetworkPreference.SelectedIndex != -1)
                    selection = ((NetworkPreference)comboBoxNetworkPreference.SelectedItem).Type;
                return selection;
            }
            set
            {
                // The setter scans every item and keeps the last index whose Type matches. If no
                // item matches, index 0 is selected: for items [A, B, C], value B selects 1, and
                // an absent value selects 0. Setting SelectedIndex raises
                // comboBoxNetworkPreference_SelectionChanged.
                int selection = 0;
                for (int i = 0; i < comboBoxNetworkPreference.Items.Count; i++)
                {
                    if (((NetworkPreference)comboBoxNetworkPreference.Items[i]).Type == value)
                        selection = i;
                }
                comboBoxNetworkPreference.SelectedIndex = selection;
            }
        }

        private bool NetworkSelectionChanged
        {
            get
            {
                // True when exactly one of the live and page selections is null. Also true when
                // both exist but differ in Plmn or DataClass. For example, live null with page
                // null gives false; live null with page set gives true.
                bool networkSelectionChanged = true;
                if (Wwan.Instance.NetworkSelection == null && _networkSelection == null)
                    networkSelectionChanged = false;
                else if (Wwan.Instance.NetworkSelection != null && _networkSelection != null)
                {
                    if (Wwan.Instance.NetworkSelection.Plmn == _networkSelection.Plmn  && Wwan.Instance.NetworkSelection.DataClass == _networkSelection.DataClass)
                    networkSelectionChanged = false;
                }
                return networkSelectionChanged;
            }
        }

        public string TabText { get { return Strings.PreferencesTabMobileBroadband; } }
        /// <summary>
        /// Fixed help topic identifier returned to the preferences host.
        /// </summary>
        public string HelpTopic { get { return "650"; } }
        public event Action Changed;
        public bool IsDirty
        {
            get
            {
                // Always false until the page has loaded, so an unvisited page never counts as
                // changed. The checks run in order and stop at the first difference.
                bool isDirty = false;
                
                if (_loaded)
                {
                    // Roaming combo index 1 stands for enabled and 0 for disabled, the same
                    // mapping Load and Save use.
                    if (comboBoxRoaming.SelectedIndex != (MobileBroadbandPreferences.Instance.IsRoamingEnabled.Value ? 1 : 0))
                        isDirty = true;

                    else if (Wwan.Instance.NetworkPreferenceType != this.ComboBoxNetworkPreferenceSelection)
                        isDirty = true;

                    else if (this.NetworkSelectionChanged)
                        isDirty = true;

                    if (!isDirty)
                    {
                        // Profile selection only counts for Gsm technology, where the
                        // changeProfileViewModel resource drives the profile list.
                        if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                        {
                            ChangeProfileViewModel cpViewModel = (ChangeProfileViewModel)this.TryFindResource("changeProfileViewModel");
                            if (cpViewModel.SelectionChanged)
                            {
                                isDirty = true;
                            }
                        }
                    }

                    if (!isDirty)
                    {
                        if (MobileBroadbandPreferences.Instance.IsAutoConnectEnabled.Value != checkBoxAutoConnect.IsChecked.Value)
                            isDirty = true;
                    }

                    if (!isDirty)
                    {
                        bool? enableLaunchUsageApp = checkBoxEnableLaunchUsageApp.IsChecked;
                        bool currentValue = MobileBroadbandPreferences.Instance.LaunchUsageAppOnConnect.Value;
                        // An indeterminate (null) check state also counts as a change, not only a
                        // value that differs from the stored one.
                        if (enableLaunchUsageApp != currentValue || !enableLaunchUsageApp.HasValue)
                            isDirty = true;
                    }
                }
                    return isDirty;
            }
        }

        public bool IsValid { get { return true; } }
        /// <summary>
        /// Filled by Save, so its value is only meaningful after Save has run.
        /// </summary>
        public ProviderProfile ProviderProfile { get; private set; }
        public NetworkPreferenceClass NetworkPreferenceClass { get; private set; }
        public NetworkSelectionScanItem NetworkSelection { get; private set; }

        public PreferencesMobileBroadbandPage()
        {
            this.InitializeComponent();
            // Takes the layout direction from ResourceHelper, so right-to-left resources mirror
            // this page.
            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        public void Save()
        {
            // These three properties are first set from the current live values. A caller that
            // reads them after Save gets the existing state even when the page was never loaded or
            // nothing changed.
            this.ProviderProfile = ProviderProfileManager.Instance.CurrentProviderProfile;
            this.NetworkPreferenceClass = Wwan.Instance.NetworkPreferenceClass;
            this.NetworkSelection = Wwan.Instance.NetworkSelection;

            if (_loaded)            // Only commit to profile if the page was loaded.
            {
                if (this.IsDirty)   // Only commit changes if the page is dirty.
                {
                    // Set profile and network preferences.
                    if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                    {
                        // The chosen profile is exposed through ProviderProfile, and
                        // SelectWithoutCommit is called on the view model.
                        ChangeProfileViewModel cpViewModel = (ChangeProfileViewModel)this.TryFindResource("changeProfileViewModel");
                        if (cpViewModel.SelectionChanged)
                        {
                            this.ProviderProfile = cpViewModel.SelectedProfile;
                            cpViewModel.SelectWithoutCommit();
                        }
                    }
                    // Written on every dirty save, whether or not roaming itself differed.
                    MobileBroadbandPreferences.Instance.IsRoamingEnabled.Value = (comboBoxRoaming.SelectedIndex == 1);

                    if (comboBoxNetworkPreference.SelectedIndex != -1)
                    {
                        // The network preference class is only replaced when the combo differs
                        // from the live type. Otherwise it stays at the value copied from Wwan
                        // above.
                        if (Wwan.Instance.NetworkPreferenceType != this.ComboBoxNetworkPreferenceSelection)
                            this.NetworkPreferenceClass = NetworkPreference.ClassOfType(ComboBoxNetworkPreferenceSelection);
                    }

                    if (this.NetworkSelectionChanged)
                        this.NetworkSelection = _networkSelection;

                    if (MobileBroadbandPreferences.Instance.IsAutoConnectEnabled.Value != checkBoxAutoConnect.IsChecked.Value)
                        MobileBroadbandPreferences.Instance.IsAutoConnectEnabled.Value = checkBoxAutoConnect.IsChecked.Value;

                    // Written on every dirty save, unlike auto-connect, which is only written when
                    // it differs.
                    MobileBroadbandPreferences.Instance.LaunchUsageAppOnConnect.Value = checkBoxEnableLaunchUsageApp.IsChecked.Value;
                }
            }
        }

        /// <summary>
        /// Fills the controls from stored preferences and live Wwan state. It runs before _loaded
        /// is set, so the selection-change handlers these assignments trigger do nothing.
        /// </summary>
        private void Load()
        {
            // Roaming.
            comboBoxRoaming.SelectedIndex = (MobileBroadbandPreferences.Instance.IsRoamingEnabled.Value ? 1 : 0);

            // Preference
            comboBoxNetworkPreference.ItemsSource = NetworkPreference.GetSupportedNetworkPreferenceTypesList(Wwan.Instance.Module, Wwan.Instance.Technology);
            // Must come after ItemsSource is set, because the setter searches the current items
            // for the matching type.
            this.ComboBoxNetworkPreferenceSelection = Wwan.Instance.NetworkPreferenceType;

            // Copies the live selection into _networkSelection, so NetworkSelectionChanged starts
            // as false.
            UpdateNetworkSelection(Wwan.Instance.NetworkSelection);
           
            // Launch usage application on connect.
            checkBoxEnableLaunchUsageApp.IsChecked = MobileBroadbandPreferences.Instance.LaunchUsageAppOnConnect.Value;

            // Auto Connect.
            checkBoxAutoConnect.IsChecked = MobileBroadbandPreferences.Instance.IsAutoConnectEnabled.Value;
        }

        private void Update()
        {
           UpdateProfileButtonStates();
        }

        /// <summary>
        /// Stores the selection and shows its Name, or the automatic label when it is null.
        /// </summary>
        private void UpdateNetworkSelection(NetworkSelectionScanItem networkSelection)
        {
            _networkSelection = networkSelection;

            if (networkSelection == null)
                textBlockNetworkSelectionName.Text = Strings.NetworkSelectionAutomatic;
            else
                textBlockNetworkSelectionName.Text = networkSelection.Name;
        }

        /// <summary>
        /// With no profile selected, all three buttons are disabled. A selected unsaved profile
        /// enables New and Edit. A selected saved custom profile enables New, Edit and Delete. Any
        /// other selected profile enables only New.
        /// </summary>
        private void UpdateProfileButtonStates()
        {
            bool isNewEnabled = false;
            bool isEditEnabled = false;
            bool isDeleteEnabled = false;

            ChangeProfileViewModel cpViewModel = (ChangeProfileViewModel)this.TryFindResource("changeProfileViewModel");
            if (cpViewModel.ProfileSelection != -1)
            {
                isNewEnabled = true;
                if (cpViewModel.SelectedProfile.Unsaved)
                {
                    isEditEnabled = true;
                }
                else if (cpViewModel.SelectedProfile.CustomProfile)
                {
                    isEditEnabled = true;
                    isDeleteEnabled = true;
                }
            }

            buttonNew.IsEnabled = isNewEnabled;
            buttonEdit.IsEnabled = isEditEnabled;
            buttonDelete.IsEnabled = isDeleteEnabled;
        }

        /// <summary>
        /// Raises Changed only when a handler is attached.
        /// </summary>
        private void FireChangedEvent()
        {
            if (Changed != null)
                Changed();
        }

        /// <summary>
        /// Handles repeated Loaded events, for example when the page is shown again, without
        /// reloading. Otherwise Load would overwrite the user's pending edits.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // If this is the first time the page has loaded, load up the page with the applicable settings.
            if (_loaded == false)
            {
                this.Load();
                this.Update();
                // Set only after Load and Update, so handlers stay inactive while the controls are
                // filled.
                _loaded = true;
            }
        }

        #region Button Events

            private void buttonChangeProvider_Click(object sender, RoutedEventArgs e)
            {
                // Change provider settings and close window.
                if (WindowManager.ChangeProviderSettings(Window.GetWindow(this)))
                {
                    // The window closes only when ChangeProviderSettings returns true.
                    Window.GetWindow(this).Close();
                }
            }

            private void comboBoxRoaming_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                if (_loaded == true)
                {
                    this.Update();
                    this.FireChangedEvent();
                }
            }

            private void buttonPinSettings_Click(object sender, RoutedEventArgs e)
            {
                PinProtectionDialog pinDialog = new PinProtectionDialog();
                pinDialog.Owner = Window.GetWindow(this);
                pinDialog.ShowDialog();
            }

            /// <summary>
            /// Only runs for Gsm with a selected profile. After the dialog is accepted, it
            /// reselects the first list entry whose OperatorName matches the dialog's profile. If
            /// none matches, the current selection is left as it is.
            /// </summary>
            private void CustomizeProfile(bool isNewProfile)
            {
                if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                {
                    ChangeProfileViewModel cpViewModel = (ChangeProfileViewModel)this.TryFindResource("changeProfileViewModel");
                    if (cpViewModel.SelectedProfile != null)
                    {
                        CustomizeGsmConnectionSettingsDialog dialog = new CustomizeGsmConnectionSettingsDialog(isNewProfile);
                        dialog.ProviderProfile = cpViewModel.SelectedProfile;
                        dialog.Owner = Window.GetWindow(this);
                        if (dialog.ShowDialog() == true)
                        {
                            for (int i = 0; i < cpViewModel.ProfileList.Count; i++)
                            {
                                if (dialog.ProviderProfile.OperatorName == cpViewModel.ProfileList[i].OperatorName)
                                {
                                    cpViewModel.ProfileSelection = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            private void buttonNew_Click(object sender, RoutedEventArgs e)
            {
                this.CustomizeProfile(true);
                // The usage attribute is recorded even if the dialog is cancelled or does nothing.
                Global.AppUsage.CustomProfileUsed = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.CustomProfileChanged;
            }

            private void buttonEdit_Click(object sender, RoutedEventArgs e)
            {
                this.CustomizeProfile(false);
                Global.AppUsage.CustomProfileUsed = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.CustomProfileChanged;
            }

            private void buttonDelete_Click(object sender, RoutedEventArgs e)
            {
                ChangeProfileViewModel cpViewModel = (ChangeProfileViewModel)this.TryFindResource("changeProfileViewModel");
                bool? bRet = null;
                // The profile is deleted only when the confirmation returns true.
                if(MessageNotification.ShowEx(Window.GetWindow(this), Strings.ProviderProfileDeleteConfirmationSubtitle, string.Format(Strings.ProviderProfileDeleteConfirmationText, cpViewModel.SelectedProfile.OperatorName), MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ref bRet))
                {
                    if (!ProviderProfileManager.Instance.Delete(cpViewModel.SelectedProfile))
                    {
                        MessageNotification.Show(Strings.ProviderProfileDeleteFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        // After a delete, the first non-custom profile is selected. If every
                        // profile is custom, index 0 is selected.
                        int selection = 0;
                        for (int i = 0; i < cpViewModel.ProfileList.Count; i++)
                        {
                            if (cpViewModel.ProfileList[i].CustomProfile == false)
                            {
                                selection = i;
                                break;
                            }
                        }
                        cpViewModel.ProfileSelection = selection;
                    }
                }
                // Recorded whether or not the user confirmed or the delete succeeded.
                Global.AppUsage.CustomProfileUsed = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.CustomProfileChanged;
            }
            private void checkBoxEnableLaunchUsageApp_Click(object sender, RoutedEventArgs e)
            {
                this.FireChangedEvent();
            }
            private void buttonActivate_Click(object sender, RoutedEventArgs e)
            {
                // Show data pass service prompt if the provider is a data pass provider, otherwise show activate screen.
                if (WwanHelper.IsDataPass(Wwan.Instance.ProviderName))
                {
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.NonDataServiceDataPassService);
                }
                else
                {
                    WindowManager.Activate();
                }

                // Close window.
                Window.GetWindow(this).Close();
            }

            private void buttonChangeNetworkSelection_Click(object sender, RoutedEventArgs e)
            {
                NetworkSelectionDialog networkSelectionDialog = new NetworkSelectionDialog();
                // The dialog receives the preference class of the current, unsaved combo value and
                // the page's pending selection, not the live ones.
                networkSelectionDialog.NetworkPreference = NetworkPreference.ClassOfType(this.ComboBoxNetworkPreferenceSelection);
                networkSelectionDialog.NetworkSelection = _networkSelection;
                networkSelectionDialog.Owner = Window.GetWindow(this);

                bool? dialogResult = networkSelectionDialog.ShowDialog();
                // A null (closed) or false result leaves the pending selection unchanged.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    this.UpdateNetworkSelection(networkSelectionDialog.NetworkSelection);
                    this.FireChangedEvent();
                }
            }

            private void buttonUpdatePrl_Click(object sender, RoutedEventArgs e)
            {
                // Recorded before the prompt, so it is set even if the user declines.
                Global.AppUsage.PRLUpdate = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.PrlUpdate;
                if (MessageNotification.Show(Strings.OperationTakesSeveralMinutes, Strings.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    UpdatePrlDialog dialog = new UpdatePrlDialog();
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowDialog();

                    // The preferences window closes once the update dialog returns, whatever its
                    // result.
                    Window.GetWindow(this).Close();
                }
            }

            private void buttonUpdateConfig_Click(object sender, RoutedEventArgs e)
            {
                Global.AppUsage.DeviceConfigUpdate = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.DeviceConfigUpdate;
                // Blocked while Lan or Wlan is connected or connecting. Lan is checked first, so
                // when both are active only the Lan message is shown.
                if (Lan.Instance.State == DeviceState.Connected || Lan.Instance.State == DeviceState.Connecting)
                {
                    MessageNotification.Show(string.Format(Strings.PreferencesMobileBroadbandPageMustDisconnectDevice, Strings.DeviceNameLan), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (Wlan.Instance.State == DeviceState.Connected || Wlan.Instance.State == DeviceState.Connecting)
                {
                    MessageNotification.Show(string.Format(Strings.PreferencesMobileBroadbandPageMustDisconnectDevice, Strings.DeviceNameWlan), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (MessageNotification.Show(Strings.OperationTakesSeveralMinutes, Strings.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                    {
                        UpdateConfigDialog dialog = new UpdateConfigDialog();
                        dialog.Owner = Window.GetWindow(this);
                        dialog.ShowDialog();

                        Window.GetWindow(this).Close();
                    }
                }
            }

            #endregion

        #region ComboBox Events

            /// <summary>
            /// When the chosen preference differs from the live type, the pending network selection
            /// is reset to automatic. A manual selection makes the page ask first.
            /// </summary>
            private void comboBoxNetworkPreference_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                if (_loaded == true)
                {
                    bool performSelectionChange = true;

                    // If network preference changes, change network selection to automatic.
                    if (Wwan.Instance.NetworkPreferenceType != this.ComboBoxNetworkPreferenceSelection)
                    {
                        if (_networkSelection != null)
                        {
                            // Warn that the network selection will change to automatic when the page is saved.
                            bool? networkSelectionResponse = new bool?(IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowNetworkSelectionChangeToAutomatic);

                            performSelectionChange = MessageNotification.ShowEx(WindowManager.GetOwner(), Strings.ChangeNetworkSelectionToAutomaticSubtitle, Strings.ChangeNetworkSelectionToAutomaticText, Strings.ApplicationName, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ref networkSelectionResponse);

                            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowNetworkSelectionChangeToAutomatic = networkSelectionResponse.HasValue ? networkSelectionResponse.Value : false;
                        }

                        if (performSelectionChange)
                        {
                            this.UpdateNetworkSelection(null);
                            this.FireChangedEvent();
                        }
                        else
                        {
                            // Reverting the combo raises this handler again. If the live type is
                            // among the items, that second call takes the else branch and only
                            // raises Changed.
                            this.ComboBoxNetworkPreferenceSelection = Wwan.Instance.NetworkPreferenceType;
                        }
                    }
                    else
                    {
                        // Reached when the combo returns to the live type, which includes the
                        // revert above.
                        this.FireChangedEvent();
                    }
                }
            }

            private void comboBoxProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                if (_loaded == true)
                {
                    this.Update();
                    this.FireChangedEvent();
                }
            }

            private void checkBoxAutoConnect_Click(object sender, RoutedEventArgs e)
            {
                // The information message appears only when auto-connect is being turned on.
                // Changed is raised either way.
                if (checkBoxAutoConnect.IsChecked.Value)
                    MessageNotification.Show(Strings.OBRANOAutoConnectWarningMessage, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);

                this.FireChangedEvent();
            }

            #endregion
    }
}
