/*
 * Wraps the Bluetooth radio as a single instance. The constructor gets the service object,
 * subscribes to its state changes and takes its current state. Power switching goes through
 * RadioDevice via ServicePower. A change to the AllowBluetooth policy makes the service reload its
 * policies, and Dispose removes both subscriptions.
 */
using System;
using System.ComponentModel;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// The Bluetooth radio, reached through its service object; its power can be switched.
    /// </summary>
    public class Bluetooth : RadioDevice, IDisposable
    {
        /// <summary>
        /// The constructor runs once, and its own failures are caught, so creating the instance
        /// does not throw from them.
        /// </summary>
        public static readonly Bluetooth Instance = new Bluetooth();

        /// <summary>
        /// Stays null when the lookup throws or the cast fails; RefreshPolicies and Dispose check
        /// for that.
        /// </summary>
        private prireLor.Bluetooth bluetooth = null;

        private Bluetooth()
        {
            Global.Log.TraceIn();
            try
            {
                bluetooth = (prireLor.Bluetooth)GetServiceInterfaceFromType(DeviceType.Bluetooth);
                // Subscribing before reading the state means a change right after the read is
                // still delivered.
                bluetooth.StateChanged += InternalStateChanged;
                State = (DeviceState)bluetooth.State;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                // Gives NotPresent when no service object was obtained, and Unknown when one was
                // obtained but subscribing or reading its state failed.
                State = bluetooth == null ? DeviceState.NotPresent : DeviceState.Unknown;
            }
            // This is outside the try block, so the subscription is made even without a service
            // object.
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
                    // Failures while unsubscribing are logged only at Verbose level.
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

        protected override bool ServicePower
        {
            get { return bluetooth.Power; }
            set { bluetooth.Power = value; }
        }

        /// <summary>
        /// Returns true also when there is no service object. It returns false only when the
        /// service call throws, and it shows no error dialog.
        /// </summary>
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
            // Other policy properties are ignored, and the refresh result is not used.
            if (arg.PropertyName == "AllowBluetooth")
            {
                RefreshPolicies();
            }
        }
    }
}
