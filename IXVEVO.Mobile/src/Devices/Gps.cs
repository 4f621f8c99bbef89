/*
 * Wraps the GPS service interface obtained from the device layer as a singleton Device. The
 * constructor fetches the interface, then sets State to Detected or NotPresent from its IsPresent
 * flag. When the GPS is absent the interface is dropped, so later calls such as RefreshPolicies do
 * nothing. Errors while obtaining or probing the interface are logged, not thrown.
 */
using System;
using System.Windows;
using prireLor;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    ///  Concrete class representing a GPS.
    /// </summary>
    public class Gps : Device
    {
        public static readonly Gps Instance = new Gps();

        private prireLor.GPS gps = null;

        public override DeviceType Type { get { return DeviceType.Gps; } }

        public override string Name
        {
            get { return Resource.Properties.Strings.DeviceNameGps; }
        }

        public override string ShortName
        {
            get { return Resource.Properties.Strings.ShortDeviceNameGps; }
        }

		private Gps()
        {
            Global.Log.TraceIn();

            try
            {
                // If this fails the field stays null; InitializeInternalProperties then throws
                // NullReferenceException on IsPresent, which its catch logs, leaving State
                // unchanged.
                this.gps = (prireLor.GPS)GetServiceInterfaceFromType(DeviceType.Gps);
            }
            catch (Exception ex)
            {
                Global.Log.Error( ex.Message );
            }

            InitializeInternalProperties();

            Global.Log.TraceOut();
        }

        public bool RefreshPolicies()
        {
            bool ret = false;

            if (gps != null)
            {
                try
                {
                    gps.RefreshPolicies();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    // The return value is ignored; only the fatal cases in HandleBadDeviceError
                    // escape, as a rethrow out of this method.
                    DeviceException.HandleBadDeviceError(ex);
                }
            }

            return ret;
        }

        private void InitializeInternalProperties()
        {
            Global.Log.TraceIn();

            try
            {
                this.State = ((gps.IsPresent == true) ? DeviceState.Detected : DeviceState.NotPresent);
                if (this.State == DeviceState.NotPresent)
                {
                    // Null out the interface if it is not present.  This was copy pasted from older WifiConnect code.
                    gps = null;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            Global.Log.TraceOut();
        }

    } /* Gps */
} /* HP.Mobile.Devices */
