using System;
using System.Windows.Input;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// An abstract class for power capable device like WiFi\WiGig\Wwan\Hotspot.
    /// </summary>
    public abstract class PowerDevice : Device, IPower
    {
        /// <summary>
        /// Indicate if the device has PowerState support.
        /// </summary>
        private volatile bool isPowerEnabled = false;

        /// <summary>
        /// Indicate if the device's power state is on.
        /// </summary>
        private volatile bool power = false;

        private RelayCommand powerToggleCommand = null;

        /// <summary>
        /// The abstract method to do PowerToggle action.
        /// </summary>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public abstract bool PowerToggle();

        /// <summary>
        /// The abstract method to do PowerOn action.
        /// </summary>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public abstract bool PowerOn();

        /// <summary>
        /// The abstract method to do PowerOff action.
        /// </summary>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public abstract bool PowerOff();

        /// <summary>
        /// Indiciate that if the device state is allowed in the airplane mode.
        /// </summary>
        /// <param name="state">
        /// The state to be checked for device in the airplane mode or not.
        /// </param>
        /// <returns>
        /// Indicate whether the specified state means that it belongs to airplane mode.
        /// </returns>
        public abstract bool StateIsAllowableInAirplaneMode(DeviceState state);

        /// <summary>
        /// Overrides Device.State.
        /// Gets or sets current state of the device.
        /// </summary>
        /// <value>
        /// A DeviceState value specifying the state of the device.
        /// </value>
        public override DeviceState State
        {
            get
            {
                return state;
            }

            protected set
            {
                // Notifications, descriptions and power flags are only refreshed on a real change,
                // so setting the same state again raises nothing.
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("State");
                    OnPropertyChanged("IsPresent");
                    OnPropertyChanged("IsPresentVisibility");

                    // The descriptions are derived from the new state before the power flags, so
                    // every listener of the notifications below sees matching text.
                    StateDescription = Device.CommStateToString(state);
                    ShortStateDescription = Device.DeviceStateToShortString(state);

                    if (this != null)
                    {
                        // UpdatePowerProperties reads State, so it must run after the field is
                        // assigned.
                        UpdatePowerProperties();
                    }

                    // FireStateChanges runs last, so state-change listeners already see the
                    // updated IsPowerEnabled and Power values.
                    FireStateChanges();
                }
            }
        }

        /// <summary>
        /// Gets if the device has power settings.
        /// </summary>
        public virtual bool IsPowerEnabled
        {
            get { return isPowerEnabled; }
            protected set
            {
                // Raises IsPowerEnabled only on an actual change, so bindings are not refreshed on
                // every state update.
                if (isPowerEnabled != value)
                {
                    isPowerEnabled = value;
                    OnPropertyChanged("IsPowerEnabled");
                }
            }
        }

        /// <summary>
        /// Gets to testing the device's power state is ON or not.
        /// </summary>
        public virtual bool Power
        {
            get { return power; }
            protected set
            {
                // Raises Power only on an actual change, so bindings are not refreshed on every
                // state update.
                if (power != value)
                {
                    power = value;
                    OnPropertyChanged("Power");
                }
            }
        }

        /// <summary>
        /// Gets command to do power toggle action.
        /// </summary>
        public ICommand PowerToggleCommand
        {
            get
            {
                // The command is created once on first read and reused; it always calls
                // PowerToggle on this instance.
                if (this.powerToggleCommand == null)
                {
                    if (this != null)
                    {
                        PowerDevice powerDevice = this as PowerDevice;
                        this.powerToggleCommand = new RelayCommand(param => powerDevice.PowerToggle());
                    }
                }

                return this.powerToggleCommand;
            }
        }

        /// <summary>
        /// Updates the Power Sates.
        /// </summary>
        protected void UpdatePowerProperties()
        {
            bool isPowerEnabled;
            bool power;

            // Maps each state to two flags: IsPowerEnabled means the user may switch power, Power
            // means the radio counts as on. For example, Off gives enabled but not powered, and
            // Connecting gives powered but not switchable.
            switch (State)
            {
                case DeviceState.Unknown:
                case DeviceState.NotPresent:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.PoweringOn:
                    {
                        // The device is absent, blocked by hardware or firmware, or still powering
                        // on, so it shows as off and cannot be toggled.
                        isPowerEnabled = false;
                        power = false;
                        break;
                    }

                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    {
                        isPowerEnabled = true;
                        power = false;
                        break;
                    }

                case DeviceState.On:
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.Connected:
                case DeviceState.Disconnected:
                case DeviceState.InvalidDriver:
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
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                case DeviceState.DisabledByMobilityCenter:
                case DeviceState.NoService:
                case DeviceState.SimLocked:
                    {
                        // All of these count as powered and switchable, including error states
                        // such as NoSim or InvalidDriver.
                        isPowerEnabled = true;
                        power = true;
                        break;
                    }

                case DeviceState.DisabledByDeviceManager:
                    // WiGig alone treats DisabledByDeviceManager as off and not switchable; every
                    // other type treats it as on and switchable.
                    if (Type == DeviceType.WiGig)
                    {
                        isPowerEnabled = false;
                        power = false;
                    }
                    else
                    {
                        isPowerEnabled = true;
                        power = true;
                    }

                    break;

                case DeviceState.Disabled:
                case DeviceState.SystemPowerDown:
                case DeviceState.PoweringOff:
                case DeviceState.Associating:
                case DeviceState.Discovering:
                case DeviceState.Authenticating:
                case DeviceState.AdhocFormed:
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                case DeviceState.FirmwareSwitching:
                case DeviceState.Activation:
                case DeviceState.InternalActivation:
                case DeviceState.OmaDmDeviceConfigure:
                case DeviceState.OmaDmPrlUpdate:
                case DeviceState.OmaDmHandsFreeActivation:
                case DeviceState.Starting:
                case DeviceState.Stopping:
                    {
                        // Transitional or busy states keep the radio shown as on, but lock the
                        // toggle until they settle.
                        isPowerEnabled = false;
                        power = true;
                        break;
                    }

                case DeviceState.NotReady:
                    // For WiGig, NotReady reads as off; for every other type it reads as on but
                    // locked.
                    if (this.Type == DeviceType.WiGig)
                    {
                        isPowerEnabled = false;
                        power = false;
                    }
                    else
                    {
                        isPowerEnabled = false;
                        power = true;
                    }

                    break;

                case DeviceState.Started:
                case DeviceState.Stopped:
                    {
                        isPowerEnabled = true;
                        power = true;
                        break;
                    }

                default:
                    {
                        // Any DeviceState value not listed here makes the State setter throw,
                        // after its notifications have already been raised. New enum values must
                        // be added to this switch.
                        throw new ArgumentException("Unhandled power state: " + state);
                    }
            }

            // These are set through the properties so that change notifications fire.
            this.IsPowerEnabled = isPowerEnabled;
            this.Power = power;
        }
    }
}
