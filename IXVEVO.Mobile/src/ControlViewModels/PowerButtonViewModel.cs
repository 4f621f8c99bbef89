using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Power switch for a radio; maps every device state to a switch position and whether the user
    /// may flip it.
    /// </summary>
    public class PowerButtonViewModel : ButtonViewModel, IControlState
    {
        private DeviceState _state;
        private bool _power;
        public bool Power
        {
            get { return _power; }
            set
            {
                // Notifies only on a real change, so repeated state updates cost no rebinding.
                if (value != _power)
                {
                    _power = value;
                    OnPropertyChanged("Power");
                }
            }
        }

        public PowerButtonViewModel()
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

                // Not Present - There is no adapter device.
                case DeviceState.NotPresent:

                // Disabled - The adapter is powered off, but the device was powered on with the wireless switch in the on position.
                case DeviceState.DisabledByBIOS:

                // Disabled - The adapter is disabled because the device is in a flight mode.
                case DeviceState.DisabledByWirelessButton:

                // Disabled - OS Mobility Center has disabled the adapter.
                case DeviceState.DisabledByLanWanSwitching:

                // Disabled - SIM lock policy set the adapter to disabled.
                case DeviceState.DisabledBySimCardAccess:

                // The WWAN adapter is powering on.
                case DeviceState.PoweringOn:
                    // Shown off and locked: no adapter, blocked by hardware or policy, or still
                    // powering on.
                    isEnabled = false;
                    power = false;
                    break;

                // The adapter is turned off.
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    // Off and PoweredOff are the only states shown off and still clickable.
                    isEnabled = true;
                    power = false;
                    break;

                // The adapter is powered on.
                case DeviceState.On:

                // Not Connected - The WWAN adapter is not connected.
                case DeviceState.Disconnected:

                // Connected - The WWAN adapter is connected to the network.
                case DeviceState.Connected:

                // Software Disabled - The adapter is disabled from the OS.
                case DeviceState.DisabledByDeviceManager:

                // Disabled - The WWAN radio is disabled because of Mobility Center.
                case DeviceState.DisabledByMobilityCenter:

                // The driver is not installed, not loaded, not running, or is damaged. 
                case DeviceState.InvalidDriver:

                // The WWAN module is initializing.
                case DeviceState.Initializing:

                // The WWAN adapter is searching for a signal.
                case DeviceState.Searching:

                // The WWAN adapter is ready to make calls.
                case DeviceState.Ready:

                // Active - No SIM is inserted.
                case DeviceState.NoSim:

                // Pending - A PIN code is required.
                case DeviceState.PinRequired:

                // Pending - A PUK code is required.
                case DeviceState.PukRequired:

                // Pending - A mobile plan is not activated or the provisioning data is invalid or incomplete.
                case DeviceState.NoConfiguration:

                // Failed - There was an error with the hardware adapter.
                case DeviceState.GeneralModuleException:

                // Failed - There was an error with the SIM card such as the SIM card failed, or no SIM is inserted.
                case DeviceState.GeneralSimException:

                // Active - The SIM card is from a network that rejects the connection.
                case DeviceState.SimNetworkReject:

                // Pending - The SIM card is inserted but does not have a configuration profile.
                case DeviceState.NotActivated:

                // Active - No mobile network coverage.
                case DeviceState.NoService:

                // Active - The SIM card is locked.
                case DeviceState.SimLocked:

                // Active - The SIM card is switching to a new IMSI profile.
                case DeviceState.ImsiSwitching:

                // Failed - The SIM card failed to change to a new IMSI profile.
                case DeviceState.ImsiSwitchingFailed:

                // BCM4350 - value of Associating is received.
                case DeviceState.Associating:

                // BCM4350 - value of Discovering is received.
                case DeviceState.Discovering:

                // BCM4350 - value of Authenticating is received.
                case DeviceState.Authenticating:

                // BCM4350 - value of AdhocFormed is received.
                case DeviceState.AdhocFormed:

                // BCM4350 - value of Started is received.
                case DeviceState.Started:

                // BCM4350 - value of Stopped is received.
                case DeviceState.Stopped:
                    // Shown on and clickable. Unlike WiGig, DisabledByDeviceManager and
                    // InvalidDriver land here, not in the locked-off group.
                    isEnabled = true;
                    power = true;
                    break;

                // Disabled - The wireless adapter is disabled and the wireless switch is on.
                case DeviceState.Disabled:

                // Disabled - The WWAN adapter is disabled and powered down.
                case DeviceState.SystemPowerDown:

                // Disabled - The WWAN adapter is currently powering off.
                case DeviceState.PoweringOff:

                // Pending - The WWAN adapter is connecting to the network.
                case DeviceState.Connecting:

                // Pending - The adapter is disconnecting from the network.
                case DeviceState.Disconnecting:

                // The adapter is rebooting because the mobile operator's SIM card was changed.
                case DeviceState.FirmwareSwitching:

                // Pending - The SIM card was inserted and an activation attempt was made.
                case DeviceState.Activation:

                // Pending - The attach phase of system activation is in progress.
                case DeviceState.InternalActivation:

                // Pending - The SIM card was inserted and device configuration is in progress.
                case DeviceState.OmaDmDeviceConfigure:

                // Pending - The SIM card was inserted and the activation policy is being refreshed.
                case DeviceState.OmaDmPrlUpdate:

                // Pending - The SIM card was inserted and the activation policy is being refreshed.
                case DeviceState.OmaDmHandsFreeActivation:

                // BCM4350 - value of NotReady is received.
                case DeviceState.NotReady:

                // BCM4350 - value of Starting is received.
                case DeviceState.Starting:

                // BCM4350 - value of Stopping is received
                case DeviceState.Stopping:
                    // Shown on but locked while a transition or outside condition is in progress,
                    // so a toggle cannot race it.
                    isEnabled = false;
                    power = true;
                    break;

                default:
                    // Any new DeviceState value must be added to a group above, or this throws.
                    throw new System.ArgumentException("Unhandled power state: " + _state);
            }

            // Enabled and on offers power off, enabled and off offers power on, disabled gives the
            // locked tooltip.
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
            // Power is set before IsEnabled, so bindings see the new position before the switch
            // unlocks.
            Power = power;
            IsEnabled = isEnabled;
        }
    }
}
