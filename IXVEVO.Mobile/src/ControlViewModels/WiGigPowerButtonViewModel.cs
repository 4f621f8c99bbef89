using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Power switch for WiGig; maps every device state to a switch position and whether the user
    /// may flip it.
    /// </summary>
    public class WiGigPowerButtonViewModel : ButtonViewModel, IControlState
    {
        private DeviceState _state;
        private bool _power;
        public bool Power
        {
            get { return _power; }
            set
            {
                // Raises change notice only on a real change, so repeated updates do not
                // re-trigger bindings.
                if (value != _power)
                {
                    _power = value;
                    OnPropertyChanged("Power");
                }
            }
        }

        public WiGigPowerButtonViewModel()
        {
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            string tooltip = null;
            bool isEnabled = true;
            bool power = true;
            // Each state must appear in one group; an unlisted state throws in the default branch.
            switch (_state)
            {
                // Unknown - An error occurred while obtaining the state.
                case DeviceState.Unknown:
                case DeviceState.NotPresent:

                // The adapter is powered off, but the device was powered on with the wireless switch in the on position.
                case DeviceState.DisabledByBIOS:

                // The adapter is disabled because the device is in a flight mode.
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.InvalidDriver:
                case DeviceState.PoweringOn:
                    // Shown off and locked: no adapter, blocked by hardware or policy, or still
                    // powering on.
                    isEnabled = false;
                    power = false;
                    break;

                // The wireless adapter is off.
                case DeviceState.Off:
                    // Off is the only state shown off and still clickable, so the user can turn it
                    // on.
                    isEnabled = true;
                    power = false;
                    break;

                case DeviceState.On:
                case DeviceState.Disconnected:
                case DeviceState.Connected:

                // Check WiGig State as Fix for User Story: StoreEmbeddedUI status message that says the WLAN module is disabled by Mobility Center(Bottom status lights in the taskbar are Blue). HWAPI returns DisabledbyBIOS while InstallED.
                case DeviceState.DisabledByMobilityCenter:
                case DeviceState.Initializing:
                case DeviceState.Searching:
                case DeviceState.Ready:
                case DeviceState.NoSim:
                case DeviceState.PinRequired:
                case DeviceState.PukRequired:
                case DeviceState.NoConfiguration:
                case DeviceState.GeneralModuleException:
                case DeviceState.GeneralSimException:
                case DeviceState.SimNetworkReject:
                case DeviceState.NotActivated:
                case DeviceState.NoService:
                case DeviceState.SimLocked:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                case DeviceState.Associating:
                case DeviceState.Discovering:
                case DeviceState.Authenticating:
                case DeviceState.AdhocFormed:
                case DeviceState.Started:
                case DeviceState.Stopped:
                    // Shown on and clickable, so the user can turn it off.
                    isEnabled = true;
                    power = true;
                    break;

                // The wireless adapter is disabled and the wireless switch is on.
                case DeviceState.Disabled:

                // SytemPowerDown added to handle WiGig Shutdown and UI should be disabled in case, this happens.
                case DeviceState.SystemPowerDown:
                case DeviceState.PoweringOff:
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                case DeviceState.FirmwareSwitching:
                case DeviceState.Activation:
                case DeviceState.InternalActivation:
                case DeviceState.OmaDmDeviceConfigure:
                case DeviceState.OmaDmPrlUpdate:
                case DeviceState.OmaDmHandsFreeActivation:

                // The Wi=Fi Adapter is turned off manually using the Wi-Fi button and will come back Disabled state when wifi is on untill WiGig is connected and can be considered as Ready state to check WiGig status.
                case DeviceState.NotReady:
                case DeviceState.Starting:
                case DeviceState.Stopping:
                    // Shown on but locked while a transition or outside condition is in progress.
                    isEnabled = false;
                    power = true;
                    break;

                default:
                    // Any new DeviceState value must be added to a group above, or this throws.
                    throw new System.ArgumentException("Unhandled power state: " + _state);
            }

            // Tooltip follows the pair: enabled and on offers power off, enabled and off offers
            // power on, disabled explains the lock.
            if (isEnabled)
            {
                if (power)
                {
                    tooltip = Strings.ButtonPowerOffToolTip;
                }
                else
                {
                    tooltip = Strings.ButtonPowerOnToolTip;
                }
            }
            else
            {
                tooltip = Strings.ButtonPowerDisabledToolTip;
            }
            Text = Strings.Power;
            ToolTip = tooltip;
            Power = power;
            IsEnabled = isEnabled;
        }
    }
}
