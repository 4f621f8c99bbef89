using System;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// The WiMAX radio, reached through its service object; its power can be switched.
    /// </summary>
    public class Wimax : PowerDevice, IDisposable
    {
        public static readonly Wimax Instance = new Wimax();

        private prireLor.Wimax wimax = null;

        private Wimax()
        {
            Global.Log.TraceIn();
            try
            {
                wimax = (prireLor.Wimax)GetServiceInterfaceFromType(DeviceType.Wimax);
                wimax.StateChanged += InternalStateChanged;
                State = (DeviceState)wimax.State;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                State = wimax == null ? DeviceState.NotPresent : DeviceState.Unknown;
            }
            Global.Log.TraceOut();
        }

        public void Dispose()
        {
            if (wimax != null)
            {
                try
                {
                    wimax.StateChanged -= InternalStateChanged;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose(exception.Message);
                }
            }
        }

        public override DeviceType Type
        {
            get { return DeviceType.Wimax; }
        }

        public override string Name
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.DeviceNameWimax; }
        }

        public override string ShortName
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.ShortDeviceNameWimax; }
        }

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
                if (wimax.Power != power)
                {
                    this.InternalStateChanged((uint)transitionState);
                }
                wimax.Power = power;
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

        private void InternalStateChanged(uint newState)
        {
            Global.Log.Information("Device: {0}, State changed: {1}", this.Name, (DeviceState)newState);

            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                this.State = (DeviceState)newState;
            });
        }
    }
}
