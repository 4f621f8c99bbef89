/*
 * Builds and tears down the Wi-Fi device. The constructor creates the two network collections,
 * attaches to the Wi-Fi service object's state, signal and address events, and opens a Native Wifi
 * client handle. It then follows policy changes and fills the derived properties. Dispose undoes
 * the subscriptions and closes the handle.
 */
using System;
using System.Collections.ObjectModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Joins the Wi-Fi device to its service object and to the Native Wifi API.
    /// </summary>
    public partial class Wlan
    {
        private Wlan()
        {
            Global.Log.TraceIn();

            _availableNetworks = new ObservableCollection<WlanNetworkInformation>();
            _profiles = new ObservableCollection<WlanNetworkInformation>();

            try
            {
                this.wlan = (prireLor.WLAN)GetServiceInterfaceFromType(DeviceType.Wlan);
                this.wlan.StateChanged += InternalStateChanged;
                this.wlan.SignalStrengthChanged += InternalSignalStrengthChanged;
                this.wlan.IpAddressChanged += InternalIpAddressChanged;

                uint negotiatedVersion;
                // Asks for client version 2 of the Native Wifi API; a return other than success
                // becomes an exception and lands in the catch below.
                Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanOpenHandle(2, IntPtr.Zero, out negotiatedVersion, out _wlanApiHandle));
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (!DeviceException.HandleBadDeviceError(ex))
                {
                    DeviceException.ShowError(this, ex);
                }
                // Only a missing service object marks the device absent; a failure after it, such
                // as in opening the handle, leaves State as it was.
                if (this.wlan == null)
                {
                    this.State = DeviceState.NotPresent;
                }
            }

            // Runs even when the service setup failed, so policy changes and the initial
            // properties are handled in every case.
            WlanPolicies.Instance.PropertyChanged += PolicyChanged;
            InitializeInternalProperties();

            Global.Log.TraceOut();
        }

        public void Dispose()
        {
            WlanPolicies.Instance.PropertyChanged -= PolicyChanged;
            if (this.wlan != null)
            {
                try
                {
                    this.wlan.StateChanged -= InternalStateChanged;
                    this.wlan.SignalStrengthChanged -= InternalSignalStrengthChanged;
                    this.wlan.IpAddressChanged -= InternalIpAddressChanged;
                    // The handle is closed only while a service object exists, and an exception in
                    // any step of this block skips the steps after it and is only logged.
                    Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanCloseHandle(_wlanApiHandle, IntPtr.Zero));
                }
                catch (Exception ex)
                {
                    Global.Log.Verbose(ex.Message);
                }
            }
        }
    }
}
