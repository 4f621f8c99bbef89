using System;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Preferences;

namespace CybeVex.Preferences
{
    /// <summary>
    /// Interaction logic for PreferencesPowerPage.xaml
    /// </summary>
    public partial class PreferencesPowerPage : System.Windows.Controls.Page, IPreferences
    {
        /// <summary>
        /// Stays false until Page_Loaded has copied the stored preferences into the check boxes.
        /// Until then IsDirty reports false and Save writes nothing, so a page that was never shown
        /// cannot overwrite the stored values with default check box states.
        /// </summary>
        private bool _loaded = false;


        #region IPreferences Members

        public string TabText
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.PreferencesTabPower; }
        }

        public string HelpTopic
        {
            get { return "630"; }
        }

        public event Action Changed;

        public bool IsDirty
        {
            get
            {
                // IsChecked is a bool?, so a null (indeterminate) box compares unequal to either
                // stored value and counts as a change.
                return _loaded && (
                    (checkBoxStartupPowerOnWlan.IsChecked != PowerPreferences.Instance.StartupPowerOnWlan.Value) ||
                    (checkBoxStartupPowerOnWimax.IsChecked != PowerPreferences.Instance.StartupPowerOnWimax.Value) ||
                    (checkBoxStartupPowerOnWwan.IsChecked != PowerPreferences.Instance.StartupPowerOnWwan.Value) ||
                    (checkBoxStartupPowerOnBluetooth.IsChecked != PowerPreferences.Instance.StartupPowerOnBluetooth.Value) ||
                    (checkBoxStartupPowerOnWiGig.IsChecked != PowerPreferences.Instance.StartupPowerOnWiGig.Value) ||
                    (checkBoxShutdownPowerOffWlan.IsChecked != PowerPreferences.Instance.ShutdownPowerOffWlan.Value) ||
                    (checkBoxShutdownPowerOffWimax.IsChecked != PowerPreferences.Instance.ShutdownPowerOffWimax.Value) ||
                    (checkBoxShutdownPowerOffWwan.IsChecked != PowerPreferences.Instance.ShutdownPowerOffWwan.Value) ||
                    (checkBoxShutdownPowerOffBluetooth.IsChecked != PowerPreferences.Instance.ShutdownPowerOffBluetooth.Value) ||
                    (checkBoxShutdownPowerOffWiGig.IsChecked != PowerPreferences.Instance.ShutdownPowerOffWiGig.Value));
            }
        }

        public bool IsValid
        {
            get { return true; }
        }

        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        public PreferencesPowerPage()
        {
            InitializeComponent();

            // Takes the layout direction from the resource helper so the page mirrors with the
            // rest of the UI.
            FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }


        /// <summary>
        /// Enables and/or disables UI elements.
        /// </summary>
        private void Load()
        {
            //
            // Set the state of all the controls based on current preferences.
            //
            labelStartupOptions.IsEnabled = true;
            labelShutdownOptions.IsEnabled = true;
            // Setting IsChecked from code raises Checked/Unchecked but not Click, so loading does
            // not fire Changed or mark the page dirty.
            checkBoxStartupPowerOnWlan.IsChecked = PowerPreferences.Instance.StartupPowerOnWlan.Value;
            checkBoxStartupPowerOnWimax.IsChecked = PowerPreferences.Instance.StartupPowerOnWimax.Value;
            checkBoxStartupPowerOnWwan.IsChecked = PowerPreferences.Instance.StartupPowerOnWwan.Value;
            checkBoxStartupPowerOnBluetooth.IsChecked = PowerPreferences.Instance.StartupPowerOnBluetooth.Value;
            checkBoxStartupPowerOnWiGig.IsChecked = PowerPreferences.Instance.StartupPowerOnWiGig.Value;
            checkBoxShutdownPowerOffWlan.IsChecked = PowerPreferences.Instance.ShutdownPowerOffWlan.Value;
            checkBoxShutdownPowerOffWimax.IsChecked = PowerPreferences.Instance.ShutdownPowerOffWimax.Value;
            checkBoxShutdownPowerOffWwan.IsChecked = PowerPreferences.Instance.ShutdownPowerOffWwan.Value;
            checkBoxShutdownPowerOffBluetooth.IsChecked = PowerPreferences.Instance.ShutdownPowerOffBluetooth.Value;
            checkBoxShutdownPowerOffWiGig.IsChecked = PowerPreferences.Instance.ShutdownPowerOffWiGig.Value;
        }


        /// <summary>
        /// Sets the state of UI elements that depend on other UI elements.
        /// </summary>
        private void Update()
        {
        }


        /// <summary>
        /// Called to save the user preferences to the respective preferences object.
        /// </summary>
        public void Save()
        {
            // Does nothing before the page has loaded or when every box matches its stored value,
            // so an unchanged page writes no preferences.
            if (_loaded && IsDirty)
            {
                //
                // Save the preferences using the current state of all controls.
                //
                PowerPreferences.Instance.StartupPowerOnWlan.Value = checkBoxStartupPowerOnWlan.IsChecked ?? false;
                PowerPreferences.Instance.StartupPowerOnWimax.Value = checkBoxStartupPowerOnWimax.IsChecked ?? false;
                PowerPreferences.Instance.StartupPowerOnWwan.Value = checkBoxStartupPowerOnWwan.IsChecked ?? false;
                PowerPreferences.Instance.StartupPowerOnBluetooth.Value = checkBoxStartupPowerOnBluetooth.IsChecked ?? false;
                PowerPreferences.Instance.StartupPowerOnWiGig.Value = checkBoxStartupPowerOnWiGig.IsChecked ?? false;
                PowerPreferences.Instance.ShutdownPowerOffWlan.Value = checkBoxShutdownPowerOffWlan.IsChecked ?? false;
                PowerPreferences.Instance.ShutdownPowerOffWimax.Value = checkBoxShutdownPowerOffWimax.IsChecked ?? false;
                PowerPreferences.Instance.ShutdownPowerOffWwan.Value = checkBoxShutdownPowerOffWwan.IsChecked ?? false;
                PowerPreferences.Instance.ShutdownPowerOffBluetooth.Value = checkBoxShutdownPowerOffBluetooth.IsChecked ?? false;
                PowerPreferences.Instance.ShutdownPowerOffWiGig.Value = checkBoxShutdownPowerOffWiGig.IsChecked ?? false;
            }
        }


        /// <summary>
        /// Convenience method for firing the Changed event.
        /// </summary>
        private void FireChangedEvent()
        {
            // Changed is null when nobody has subscribed, and invoking it then would throw.
            if (Changed != null)
            {
                Changed();
            }
        }


        /// <summary>
        /// Called when a setting on the page has changed.
        /// </summary>
        private void DataChanged()
        {
            // Dependent controls are adjusted before listeners are told, so a handler that reads
            // IsDirty sees the final state.
            Update();
            FireChangedEvent();
        }


        /// <summary>
        /// Called when the page is loaded.
        /// This is the first time we can change properties of our window without it getting overridden during loading.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the page re-enters the visual tree, for example on a
            // tab switch. Reloading would reset the user's unsaved clicks to the stored values.
            if (!_loaded)
            {
                Load();
                Update();
                // Set only after the boxes hold the stored values, so IsDirty never compares
                // against unloaded boxes.
                _loaded = true;
            }
        }


        /// <summary>
        /// Called when one of the check boxes on the page has been clicked.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            DataChanged();
        }
    }
}
