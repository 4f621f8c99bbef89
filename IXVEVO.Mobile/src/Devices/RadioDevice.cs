using System;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// A radio reached through its service object whose power is one switch (Bluetooth, WiMAX):
    /// power on, off and toggle, the states it may keep in airplane mode, and the service's state
    /// changes carried to the UI thread.
    /// </summary>
    public abstract class RadioDevice : PowerDevice
    {
        /// <summary>
        /// The service object's power switch.
        /// </summary>
        protected abstract bool ServicePower { get; set; }

        public override bool PowerToggle()
        {
            return Power ? PowerOff() : PowerOn();
        }

        public override bool PowerOn()
        {
            return SetPower(true, DeviceState.PoweringOn);
        }

        public override bool PowerOff()
        {
            return SetPower(false, DeviceState.PoweringOff);
        }

        public override bool StateIsAllowableInAirplaneMode(DeviceState state)
        {
            bool result = false;

            switch (state)
            {
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.PoweringOff:
                    result = true;
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Shows the transition state while the radio changes; a failed call puts the state seen
        /// before it back and returns false.
        /// </summary>
        private bool SetPower(bool power, DeviceState transitionState)
        {
            Global.Log.TraceIn("power={0}", power);
            bool result = true;
            DeviceState oldState = this.State;

            try
            {
                if (ServicePower != power)
                {
                    this.InternalStateChanged((uint)transitionState);
                }
                ServicePower = power;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                this.InternalStateChanged((uint)oldState);
                result = false;
            }

            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        protected void InternalStateChanged(uint newState)
        {
            Global.Log.Information("Device: {0}, State changed: {1}", this.Name, (DeviceState)newState);

            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                this.State = (DeviceState)newState;
            });
        }
    }
}
