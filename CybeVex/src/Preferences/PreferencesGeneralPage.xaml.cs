/*
 * Backs the General tab of the preferences dialog by mirroring three on/off preferences from the
 * shared GeneralPreferences instance into check boxes, reporting edits and writing them back on
 * request. On the first Loaded the boxes are filled from preferences, after which _loaded lets
 * IsDirty and Save act. Each box click raises Changed so the dialog can recheck IsDirty across
 * pages and enable its OK button. Save, called by the dialog once every page reports IsValid,
 * writes only the values that differ from the stored ones. A separate button clears all the
 * obranoPolicies do-not-show flags at once, and its enabled state tracks whether any of those
 * flags is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;

namespace CybeVex.Preferences
{
    /// <summary>
    /// Interaction logic for PreferencesGeneralPage.xaml
    /// </summary>
    public partial class PreferencesGeneralPage : Page, IPreferences
    {
        /// <summary>
        /// Shared singleton: Load reads from it, IsDirty compares the boxes against its current
        /// values and Save writes to it.
        /// </summary>
        GeneralPreferences generalPreferences = GeneralPreferences.Instance;
        /// <summary>
        /// Stays false until the first Page_Loaded. While it is false, IsDirty reports false and
        /// Save does nothing, so a page that was never shown never writes preferences.
        /// </summary>
        bool _loaded = false;

        public PreferencesGeneralPage()
        {
            InitializeComponent();

            // Set the flow direction
            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        /// <summary>
        /// Copies the stored values into the check boxes. This does not raise Changed, because only
        /// the Click handlers fire it. It must run before _loaded is set.
        /// </summary>
        private void Load()
        {
            // Load the initial values from preferences
            checkBoxAutoStart.IsChecked = generalPreferences.AutoStart.Value;
            checkBoxShowFullApp.IsChecked = generalPreferences.ShowFullApp.Value;
            checkBoxShowTrayIcon.IsChecked = generalPreferences.ShowTrayIcon.Value;

            // ShowFullApp can only be edited while AutoStart is checked. A null (indeterminate)
            // IsChecked matches neither branch and leaves the enabled state as it was.
            if (checkBoxAutoStart.IsChecked == false)
            {
                checkBoxShowFullApp.IsEnabled = false;
            }
            else if (checkBoxAutoStart.IsChecked == true)
            {
                checkBoxShowFullApp.IsEnabled = true;
            }

            bool isAnyWarningMessageDisabled;
            isAnyWarningMessageDisabled = IsAnyWarningMessageDisabled();
            // The reset button is enabled only when at least one do-not-show flag is set.
            ResetConfirmMessageButton.IsEnabled = isAnyWarningMessageDisabled;
        }
        /// <summary>
        /// ORs sixteen obranoPolicies flags and returns true if any is set; for example, with only
        /// the data pass teaser flag set the result is true. ResetConfirmMessageButton_Click clears
        /// these same sixteen flags.
        /// </summary>
        private bool IsAnyWarningMessageDisabled()
        {
            //Check if any of the Warning Messages are disabled
            if (IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowCustomizeProfilePrompt ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteUnsentConversationConfirmation ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsDbFailureWarning ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSMSMessagesHaveBeenMovedFromSIM ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteConversationConfirmation ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowEnterPinSuccessfullyNotification ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowStillRunningNotification ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowDisconnectFailedRetry ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowConnectFailedRetry ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowNetworkSelectionChangeToAutomatic ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowConnectFailedBecauseNetworkRetry ||
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesDoNotShowDataPassTeaser)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Re-applies the dependency of ShowFullApp on AutoStart and refreshes the reset button. It
        /// runs after Load and after each AutoStart click.
        /// </summary>
        private  void Update()
        {
            if (checkBoxAutoStart.IsChecked == false)
            {
                checkBoxShowFullApp.IsEnabled = false;
            }
            else if (checkBoxAutoStart.IsChecked == true)
            {
                checkBoxShowFullApp.IsEnabled = true;
            }

            bool isAnyWarningMessageDisabled;
            isAnyWarningMessageDisabled = IsAnyWarningMessageDisabled();
            ResetConfirmMessageButton.IsEnabled = isAnyWarningMessageDisabled;
        }

        /// <summary>
        /// Called by the dialog's OK handler. Each box's state is written back only when it differs
        /// from the stored value, so unchanged settings are not rewritten.
        /// </summary>
        public void Save()
        {
            // If we're loaded and something changed
            if (_loaded && IsDirty)
            {
                // Save the information
                bool state;

                // Comparing with true maps an indeterminate (null) box to false.
                state = checkBoxAutoStart.IsChecked == true;
                if (generalPreferences.AutoStart.Value != state)
                {
                    if ((generalPreferences.AutoStart.Value = state) != state)
                    {
                        MessageNotification.Show(
                        String.Format(Strings.PreferencesDialogPreferenceNotSaved, state, Strings.PreferencesGeneralPageAutoStartCheckBoxLabel, "Software\\HP\\HP Connection Manager"),
                        Strings.ApplicationName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                    }    
                }

                // ShowFullApp is saved even while its box is disabled because AutoStart is off, so
                // its last checked value is kept in preferences.
                state = checkBoxShowFullApp.IsChecked == true;
                if (generalPreferences.ShowFullApp.Value != state)
                {
                    if ((generalPreferences.ShowFullApp.Value = state) != state)
                    {
                        MessageNotification.Show(
                            String.Format(Strings.PreferencesDialogPreferenceNotSaved, state, Strings.PreferencesGeneralPageShowFullAppCheckBoxLabel, "Software\\HP\\HP Connection Manager"),
                            Strings.ApplicationName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                    }    
                }

                state = checkBoxShowTrayIcon.IsChecked == true;
                if (generalPreferences.ShowTrayIcon.Value != state)
                {
                    if ((generalPreferences.ShowTrayIcon.Value = state) != state)
                    {
                        MessageNotification.Show(
                            String.Format(Strings.PreferencesDialogPreferenceNotSaved, state, Strings.PreferencesGeneralPageShowTrayIconCheckBoxLabel, "Software\\HP\\HP Connection Manager"),
                            Strings.ApplicationName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                    }    
                }
            }
        }

        // Called when this page is set or reset
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF raises Loaded again each time the page re-enters the visual tree, for example
            // when its tab is selected again. The guard keeps unsaved edits from being replaced by
            // the stored values.
            if (!_loaded)
            {
                Load();

                // Update the access of controls that must change after loading
                Update();

                // Mark this as loaded
                _loaded = true;
            }
        }


        #region Events

        /// <summary>
        /// Update runs before the event so the ShowFullApp enabled state is already current when
        /// listeners react.
        /// </summary>
        private void checkBoxAutoStart_Click(object sender, RoutedEventArgs e)
        {
            Update();

            // Inform all who want to know that something changed on this page
            FireChangedEvent();
        }

        private void checkBoxShowFullApp_Click(object sender, RoutedEventArgs e)
        {
            // Inform all who want to know that something changed on this page
            FireChangedEvent();
        }

        private void checkBoxShowTrayIcon_Click(object sender, RoutedEventArgs e)
        {
            // Inform all who want to know that something changed on this page
            FireChangedEvent();
        }

        /// <summary>
        /// Clears the flags directly rather than through Save, and without raising Changed. As a
        /// result, the OK button is unaffected, and the dialog's Cancel, which only closes the
        /// window, does not restore them. Disabling the button afterwards agrees with
        /// IsAnyWarningMessageDisabled, which now returns false.
        /// </summary>
        private void ResetConfirmMessageButton_Click(object sender, RoutedEventArgs e)
        {
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowCustomizeProfilePrompt = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteUnsentConversationConfirmation = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsDbFailureWarning = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSMSMessagesHaveBeenMovedFromSIM = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowStillRunningNotification = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteConversationConfirmation = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowEnterPinSuccessfullyNotification = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowConnectFailedRetry = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowDisconnectFailedRetry = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowConnectFailedBecauseNetworkRetry = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowNetworkSelectionChangeToAutomatic = false;
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesDoNotShowDataPassTeaser = false;
            ResetConfirmMessageButton.IsEnabled = false;
        }

        #endregion // Events

        #region IPreferences Members

        public string TabText
        {
            // The dialog uses this as the header of the tab that holds this page.
            get { return IXVEVO.Mobile.Resource.Properties.Strings.PreferencesTabGeneral; }
        }

        public string HelpTopic
        {
            // The dialog hands this constant to the help provider when this tab is selected.
            get { return "610"; }
        }
        // This is in the IPreferences interface so we can handle this event
        public event Action Changed;
        // Convenience function to make firing the event easier
        private void FireChangedEvent()
        {
            // With no subscribers Changed is null and nothing is invoked.
            if (Changed != null)
            {
                Changed();
            }
        }

        /// <summary>
        /// True only after loading and when any box differs from its stored value. For example,
        /// with AutoStart stored as true and the box cleared, false != true, so the page is dirty.
        /// The dialog ORs this across all pages to enable OK.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                bool dirty = false;

                // Determine if something has changed here
                if (_loaded)
                {
                    if (checkBoxAutoStart.IsChecked != generalPreferences.AutoStart.Value ||
                        checkBoxShowFullApp.IsChecked != generalPreferences.ShowFullApp.Value ||
                        checkBoxShowTrayIcon.IsChecked != generalPreferences.ShowTrayIcon.Value)
                    {
                        dirty = true;
                    }
                }
                return dirty;
            }
        }

        /// <summary>
        /// Nothing on this page can be invalid, so the dialog's validation loop never stops on this
        /// tab.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Always valid
                return true;
            }
        }

        #endregion
    }
}
