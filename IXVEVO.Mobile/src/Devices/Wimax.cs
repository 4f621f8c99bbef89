/*
 * Wraps the WiMAX service object as one shared RadioDevice. The constructor looks up the service,
 * follows its state changes and copies its current state. Power reads and writes go straight to
 * the service, and Dispose detaches the state handler again.
 */
using System;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// The WiMAX radio, reached through its service object; its power can be switched.
    /// </summary>
    public class Wimax : RadioDevice, IDisposable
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
                // The service's state is cast by number, so its values have to line up with those
                // of DeviceState.
                State = (DeviceState)wimax.State;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                // A failure before the service object is obtained leaves NotPresent; a later
                // failure, while subscribing or reading the state, leaves Unknown.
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
                    // Once the handler is removed, the service's state changes no longer reach
                    // this object; a failure here is only logged.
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

        protected override bool ServicePower
        {
            get { return wimax.Power; }
            set { wimax.Power = value; }
        }
    }
}
