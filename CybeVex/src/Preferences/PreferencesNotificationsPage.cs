/*
 * Shows notification settings as check boxes on a WPF preferences page, tracks whether the user
 * has changed them, and writes changes back to the stored preferences and policies. Page_Loaded
 * runs Load once and sets _loaded; until then IsDirty reports false and Save does nothing. Each
 * user edit goes through DataChanged, which refreshes the visibility of the SMS and account boxes
 * and raises Changed for the hosting dialog. Save compares each box with its stored value and
 * assigns only those that differ. The roaming warning box is the inverse of the stored "do not
 * show roaming warning" policy flag.
 */
using IXVEVO.Mobile;
using static IXVEVO.Mobile.Global;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CybeVex.Preferences
{
    public partial class PreferencesNotificationsPage : Page, IPreferences
    {
        /// <summary>
        /// Gates IsDirty, Update and Save so that nothing is compared or written before Load has
        /// filled the check boxes from stored values.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Captured when the page is constructed; Load and Save go through this field, while
        /// IsDirty reads NotificationPreferences.Instance directly.
        /// </summary>
        NotificationPreferences _preferences = NotificationPreferences.Instance;

        public PreferencesNotificationsPage()
        {
            InitializeComponent();
            // Takes the layout direction from the resource helper so right-to-left languages
            // mirror the page.
            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        public string TabText
        {
            get
            {
                return Strings.PreferencesTabNotifications;
            }
        }

        public string HelpTopic
        {
            // Fixed help topic identifier returned to the host as a string.
            get { return "620"; }
        }

        /// <summary>
        /// Raised after every user edit so the host can recheck IsDirty and IsValid.
        /// </summary>
        public event Action Changed;

        #region IPrefs 
        public bool IsDirty
        {
            get
            {
                // Stays false before loading, so a host that polls early never sees unsaved
                // changes.
                bool isDirty = false;
                if (_loaded)
                {
                    // Each term compares a box (a null IsChecked counts as unchecked) with its
                    // stored value, and any mismatch makes the page dirty. For example, with
                    // stored ShowPowerNotification true and the box cleared, that term is false,
                    // the conjunction is false, and IsDirty is true. The roaming term compares the
                    // box with the negated policy flag.
                    isDirty = !((((checkBoxShowInitialStatusNotification.IsChecked == true) == NotificationPreferences.Instance.ShowInitialStatusNotification.Value) &&
                                  ((checkBoxShowPowerNotification.IsChecked == true) == NotificationPreferences.Instance.ShowPowerNotification.Value) &&
                                  ((checkBoxShowConnectivityNotification.IsChecked == true) == NotificationPreferences.Instance.ShowConnectivityNotification.Value) &&
                                  ((checkBoxShowSMSNotification.IsChecked == true) == NotificationPreferences.Instance.ShowSMSNotification.Value) &&
                                  ((checkBoxShowBearerClassNotification.IsChecked == true) == NotificationPreferences.Instance.ShowBearerClassNotification.Value) &&
                                  ((checkBoxEnableRoamingWarning.IsChecked == true) == !obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning) &&
                                  ((checkBoxShowAccountNotification.IsChecked == true) == NotificationPreferences.Instance.ShowAccountNotification.Value) &&
                                  ((checkboxShowCaldeRixConnectServiceReminderNotification.IsChecked == true) == NotificationPreferences.Instance.ShowCaldeRixConnectServiceReminderNotification.Value)));
                }

                return isDirty;
            }
        }

        public bool IsValid
        {
            get
            {
                // Every setting here is a plain on/off choice, so no combination can be invalid.
                return true;
            }
        }

        private void Load()
        {
            // Copies each stored value into its box; the policy overrides further down may replace
            // some of these.
            checkBoxShowInitialStatusNotification.IsChecked = _preferences.ShowInitialStatusNotification.Value;
            checkBoxShowPowerNotification.IsChecked = _preferences.ShowPowerNotification.Value;
            checkBoxShowConnectivityNotification.IsChecked = _preferences.ShowConnectivityNotification.Value;
            checkBoxShowSMSNotification.IsChecked = _preferences.ShowSMSNotification.Value;
            checkBoxShowBearerClassNotification.IsChecked = _preferences.ShowBearerClassNotification.Value;
            checkBoxShowAccountNotification.IsChecked = _preferences.ShowAccountNotification.Value;
            checkboxShowCaldeRixConnectServiceReminderNotification.IsChecked = _preferences.ShowCaldeRixConnectServiceReminderNotification.Value;
            // Inverted because the policy stores the opposite sense, "do not show".
            checkBoxEnableRoamingWarning.IsChecked = !obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning;

            // The reminder box is hidden unless the WWAN policy enables that reminder, but its
            // checked state is still loaded and saved.
            checkboxShowCaldeRixConnectServiceReminderNotification.Visibility = WwanPolicies.Instance.CaldeRixConnectServiceReminderEnabled ? Visibility.Visible : Visibility.Collapsed;

                // Hidden when messaging is not supported.
                checkBoxShowSMSNotification.Visibility = Messages.Instance.IsSupported ? Visibility.Visible : Visibility.Collapsed;

            // Shown only when the current provider name passes the data pass check.
            checkBoxShowAccountNotification.Visibility = WwanHelper.IsDataPass(IXVEVO.Mobile.Devices.Wwan.Instance.ProviderName) ? Visibility.Visible : Visibility.Collapsed;

            // With desktop notifications disallowed, every notification box is forced off, but the
            // roaming warning box keeps its loaded state. If any stored value was true, IsDirty
            // becomes true as soon as the page loads, and Save would then store false.
            if( !GeneralPolicies.Instance.AllowDesktopNotifications)
            {
                checkBoxShowInitialStatusNotification.IsChecked = 
                checkBoxShowPowerNotification.IsChecked =  
                checkBoxShowConnectivityNotification.IsChecked = 
                checkBoxShowSMSNotification.IsChecked = 
                checkBoxShowBearerClassNotification.IsChecked = 
                checkBoxShowAccountNotification.IsChecked = 
                checkboxShowCaldeRixConnectServiceReminderNotification.IsChecked = false;
            }
            else
            {
                // Only reached when desktop notifications are allowed; a disallowed SMS policy
                // forces the SMS box off in the same way.
                if (WwanPolicies.Instance.AllowSMS == false)
                {
                    checkBoxShowSMSNotification.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Updates the UI
        /// </summary>
        private void Update()
        {
            // Page_Loaded calls this before it sets _loaded, so that first call does nothing; Load
            // has already set the same visibilities.
            if (_loaded)
            {

                    // Recomputed on each edit so the SMS box follows the current messaging
                    // support.
                    checkBoxShowSMSNotification.Visibility = Messages.Instance.IsSupported ? Visibility.Visible : Visibility.Collapsed;

                checkBoxShowAccountNotification.Visibility = WwanHelper.IsDataPass(IXVEVO.Mobile.Devices.Wwan.Instance.ProviderName) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Saves the preferences changes
        /// </summary>
        public void Save()
        {
            // Without this guard, an early call would write the default check states over the
            // stored preferences.
            if (_loaded)
            {
                // Skips all writes when nothing differs, so the host can call Save
                // unconditionally.
                if (IsDirty)
                {
                    bool flag;
                    bool value;

                    // Comparing with true maps an indeterminate or null state to false.
                    flag = (checkBoxShowInitialStatusNotification.IsChecked == true);
                    // Only differing settings are assigned, so unchanged preferences are not
                    // rewritten.
                    if (_preferences.ShowInitialStatusNotification.Value != flag)
                    {
                        value = _preferences.ShowInitialStatusNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageShowInitialStatusNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    flag = (checkBoxShowPowerNotification.IsChecked == true);
                    if (_preferences.ShowPowerNotification.Value != flag)
                    {
                        value = _preferences.ShowPowerNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageShowPowerNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    flag = (checkBoxShowConnectivityNotification.IsChecked == true);
                    if (_preferences.ShowConnectivityNotification.Value != flag)
                    {
                        value = _preferences.ShowConnectivityNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageShowConnectivityNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    flag = (checkBoxShowSMSNotification.IsChecked == true);
                    if (_preferences.ShowSMSNotification.Value != flag)
                    {
                        value = _preferences.ShowSMSNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageShowSMSNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    flag = (checkBoxShowBearerClassNotification.IsChecked == true);
                    if (_preferences.ShowBearerClassNotification.Value != flag)
                    {
                        value = _preferences.ShowBearerClassNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageShowBearerClassNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    flag = (checkBoxShowAccountNotification.IsChecked == true);
                    if (_preferences.ShowAccountNotification.Value != flag)
                    {
                        value = _preferences.ShowAccountNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageShowAccountNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    flag = (checkboxShowCaldeRixConnectServiceReminderNotification.IsChecked == true);
                    if (_preferences.ShowCaldeRixConnectServiceReminderNotification.Value != flag)
                    {
                        value = _preferences.ShowCaldeRixConnectServiceReminderNotification.Value = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.ShowCaldeRixConnectServiceReminderNotificationCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    // Negated so the value matches the stored "do not show" sense: a checked box
                    // stores false.
                    flag = !(checkBoxEnableRoamingWarning.IsChecked == true);
                    if (obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning != flag)
                    {
                        // Writes to the policy object rather than to _preferences, unlike the
                        // other settings.
                        value = obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning = flag;
                        if (value != flag)
                        {
                            MessageNotification.Show(string.Format(Strings.PreferencesDialogPreferenceNotSaved, flag, Strings.PreferencesNotificationsPageEnableRoamingWarningCheckBoxLabel, "Software\\IXVEVO\\IXVEVO Connection Manager"), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
        }

        private void FireChangedEvent()
        {
            // Copies the delegate to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            Action handler = this.Changed;
            if (handler != null)
            {
                handler();
            }
        }
        #endregion

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again when the page is shown a second time, and the guard keeps
            // those later events from reloading and discarding the user's pending edits.
            if(!_loaded)
            {
                Load();
                // Runs before _loaded is set, so it returns without work here.
                Update();
                _loaded = true;
            }
        }

        private void comboBoxNotificationFrequency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A frequency selection goes through the same refresh-and-notify path as a check box
            // click.
            DataChanged();
        }

        private void CheckBoxNotification_Click(object sender, RoutedEventArgs e)
        {
            DataChanged();
        }

        /// <summary>
        /// Refreshes the dependent visibilities first, so handlers of Changed see the page in its
        /// updated state.
        /// </summary>
        private void DataChanged()
        {
            Update();
            FireChangedEvent();
        }

        /// <summary>
        /// Starts as true and is read and written only through IsShowRoamingWarning, separately
        /// from the roaming check box and its policy.
        /// </summary>
        bool _isShowRoamingWarning = true;

        public bool IsShowRoamingWarning
        {
            get
            {
                return _isShowRoamingWarning;
            }
            set
            {
                // Assigns only when the value differs and raises no event either way.
                if (IsShowRoamingWarning != value)
                {
                    _isShowRoamingWarning = value;
                }
            }
        }

    }
}
