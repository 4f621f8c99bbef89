using System;
using System.ComponentModel;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// The Bluetooth radio, reached through its service object; its power can be switched.
    /// </summary>
    public class Bluetooth : PowerDevice, IDisposable
    {
        public static readonly Bluetooth Instance = new Bluetooth();

        private prireLor.Bluetooth bluetooth = null;

        private Bluetooth()
        {
            Global.Log.TraceIn();
            try
            {
                bluetooth = (prireLor.Bluetooth)GetServiceInterfaceFromType(DeviceType.Bluetooth);
                bluetooth.StateChanged += InternalStateChanged;
                State = (DeviceState)bluetooth.State;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                State = bluetooth == null ? DeviceState.NotPresent : DeviceState.Unknown;
            }
            IXVEVO.Mobile.Policies.BluetoothPolicies.Instance.PropertyChanged += PolicyChanged;
            Global.Log.TraceOut();
        }

        public void Dispose()
        {
            IXVEVO.Mobile.Policies.BluetoothPolicies.Instance.PropertyChanged -= PolicyChanged;
            if (bluetooth != null)
            {
                try
                {
                    bluetooth.StateChanged -= InternalStateChanged;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose(exception.Message);
                }
            }
        }

        public override DeviceType Type
        {
            get { return DeviceType.Bluetooth; }
        }

        public override string Name
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.DeviceNameBluetooth; }
        }

        public override string ShortName
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.ShortDeviceNameBluetooth; }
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

        public bool RefreshPolicies()
        {
            bool result = true;

            if (bluetooth != null)
            {
                try
                {
                    bluetooth.RefreshPolicies();
                }
                catch (Exception exception)
                {
                    Global.Log.Error(exception.Message);
                    DeviceException.HandleBadDeviceError(exception);
                    result = false;
                }
            }

            return result;
        }

        private void PolicyChanged(object sender, PropertyChangedEventArgs arg)
        {
            if (arg.PropertyName == "AllowBluetooth")
            {
                RefreshPolicies();
            }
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
                if (bluetooth.Power != power)
                {
                    this.InternalStateChanged((uint)transitionState);
                }
                bluetooth.Power = power;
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
