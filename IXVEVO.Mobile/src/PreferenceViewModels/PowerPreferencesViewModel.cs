/*
 * Builds one shared set of ten power checkboxes: a shutdown power-off box and a startup power-on
 * box for each of five radio devices. Each box tracks its device's state to decide whether it is
 * visible. The private constructor first creates the boxes from PowerPreferences and applies each
 * device's current state once. Only then does it subscribe to each device's PropertyChanged event.
 * Each handler reacts only to a State change and passes the new state to a per-device method,
 * which updates both of that device's boxes together.
 */
using System.ComponentModel;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class PowerPreferencesViewModel
    {
        /// <summary>
        /// The constructor is private, so this field holds the only instance and any binding sees
        /// the same checkboxes.
        /// </summary>
        public static readonly PowerPreferencesViewModel Instance = new PowerPreferencesViewModel();

        #region Public Properties

        /// <summary>
        /// Initialize assigns every property once during construction; the setters are private, so
        /// outside code cannot swap a box.
        /// </summary>
        public PowerPreferenceCheckBoxViewModel ShutdownPowerOffBluetoothCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel ShutdownPowerOffWwanCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel ShutdownPowerOffWlanCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel ShutdownPowerOffWimaxCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel ShutdownPowerOffWiGigCheckBox { get; private set; }

        public PowerPreferenceCheckBoxViewModel StartupPowerOnBluetoothCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel StartupPowerOnWwanCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel StartupPowerOnWlanCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel StartupPowerOnWimaxCheckBox { get; private set; }
        public PowerPreferenceCheckBoxViewModel StartupPowerOnWiGigCheckBox { get; private set; }

        #endregion

        #region Constructor

        private PowerPreferencesViewModel()
        {
            // Initialize must run before the subscriptions below, because a State event that
            // arrived earlier would call UpdateState on a checkbox that is still null.
            Initialize();

            // Each device singleton gets its own handler, so a change on one device touches only
            // that device's two checkboxes.
            Bluetooth.Instance.PropertyChanged += BluetoothPropertyChanged;
            Wwan.Instance.PropertyChanged += WwanPropertyChanged;
            Wlan.Instance.PropertyChanged += WlanPropertyChanged;
            Wimax.Instance.PropertyChanged += WimaxPropertyChanged;
            WiGig.Instance.PropertyChanged += WiGigPropertyChanged;
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            ShutdownPowerOffBluetoothCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.ShutdownPowerOffBluetooth);
            ShutdownPowerOffWwanCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.ShutdownPowerOffWwan);
            ShutdownPowerOffWlanCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.ShutdownPowerOffWlan);
            ShutdownPowerOffWimaxCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.ShutdownPowerOffWimax);
            ShutdownPowerOffWiGigCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.ShutdownPowerOffWiGig);

            StartupPowerOnBluetoothCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.StartupPowerOnBluetooth);
            StartupPowerOnWwanCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.StartupPowerOnWwan);
            StartupPowerOnWlanCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.StartupPowerOnWlan);
            StartupPowerOnWimaxCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.StartupPowerOnWimax);
            StartupPowerOnWiGigCheckBox = new PowerPreferenceCheckBoxViewModel(PowerPreferences.Instance.StartupPowerOnWiGig);

            // Sets the starting visibility from the current states, since the handlers fire only
            // on later changes. For example, a Wimax state of NotPresent hides both Wimax boxes
            // right away.
            UpdateControlBluetoothState(Bluetooth.Instance.State);
            UpdateControlWwanState(Wwan.Instance.State);
            UpdateControlWlanState(Wlan.Instance.State);
            UpdateControlWimaxState(Wimax.Instance.State);
            UpdateControlWiGigState(WiGig.Instance.State);
        }

        /// <summary>
        /// Checks the changed property name against nameof(Bluetooth.State). It then rereads the
        /// state from the singleton rather than from the sender.
        /// </summary>
        private void BluetoothPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Bluetooth.State):
                    UpdateControlBluetoothState(Bluetooth.Instance.State);
                    break;

                // Changes to any property other than State leave the checkboxes untouched.
                default:
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the Bluetooth handler, for Wwan.
        /// </summary>
        private void WwanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Wwan.State):
                    UpdateControlWwanState(Wwan.Instance.State);
                    break;

                default:
                    break;
            }
        }

        private void WlanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Wlan.State):
                    UpdateControlWlanState(Wlan.Instance.State);
                    break;

                default:
                    break;
            }
        }

        private void WimaxPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Wimax.State):
                    UpdateControlWimaxState(Wimax.Instance.State);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Same pattern for WiGig; only a State change reaches UpdateControlWiGigState.
        /// </summary>
        private void WiGigPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(WiGig.State):
                    UpdateControlWiGigState(WiGig.Instance.State);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Both Bluetooth boxes always receive the same state, so they are shown or hidden
        /// together.
        /// </summary>
        private void UpdateControlBluetoothState(DeviceState state)
        {
            ShutdownPowerOffBluetoothCheckBox.UpdateState(state);
            StartupPowerOnBluetoothCheckBox.UpdateState(state);
        }

        /// <summary>
        /// Keeps the Wwan shutdown and startup boxes in step, as the Bluetooth method does for its
        /// pair.
        /// </summary>
        private void UpdateControlWwanState(DeviceState state)
        {
            ShutdownPowerOffWwanCheckBox.UpdateState(state);
            StartupPowerOnWwanCheckBox.UpdateState(state);
        }

        private void UpdateControlWlanState(DeviceState state)
        {
            ShutdownPowerOffWlanCheckBox.UpdateState(state);
            StartupPowerOnWlanCheckBox.UpdateState(state);
        }

        private void UpdateControlWimaxState(DeviceState state)
        {
            ShutdownPowerOffWimaxCheckBox.UpdateState(state);
            StartupPowerOnWimaxCheckBox.UpdateState(state);
        }

        /// <summary>
        /// Last of the five pairs; a WiGig state other than NotPresent makes both WiGig boxes
        /// visible.
        /// </summary>
        private void UpdateControlWiGigState(DeviceState state)
        {
            ShutdownPowerOffWiGigCheckBox.UpdateState(state);
            StartupPowerOnWiGigCheckBox.UpdateState(state);
        }

        #endregion
    }
}
