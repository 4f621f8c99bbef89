/*
 * Decides when to auto-connect the WWAN by edge triggering on device state. Any state in the
 * listed not-yet-usable group arms a flag, and the next Ready consumes it and returns true once.
 * The flag starts armed, so the first Ready seen after construction triggers a connect.
 */
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile;

namespace IXVEVO.Mobile.Devices
{
    public class WwanAutoConnect
    {
        /// <summary>
        /// Determines if auto connection should be performed for the specified 
        /// WWAN state and auto connect preference.
        /// </summary>
        /// <param name="isAutoConnectEnabled">Specifies if auto connect is enabled or disabled.</param>
        /// <returns>True if auto connection should be performed, false if not.</returns>
        public bool ShouldAutoConnect(DeviceState state, bool isAutoConnectEnabled)
        {
            bool shouldAutoConnect = false;

            // Disabling auto connect disarms the flag. Turning it back on while already Ready then
            // does not connect until the device passes through an arming state again.
            if (isAutoConnectEnabled == false)
            {
                _autoConnectOnReady = false;
            }
            else
            {
                // States not listed, such as Connecting, leave the flag unchanged. Example:
                // Searching arms the flag, Ready returns true and disarms it, and a second Ready
                // returns false.
                switch (state)
                {
                    case DeviceState.NotPresent:
                    case DeviceState.Disabled:
                    case DeviceState.DisabledByBIOS:
                    case DeviceState.DisabledByWirelessButton:
                    case DeviceState.Off:
                    case DeviceState.PoweredOff:
                    case DeviceState.PoweringOn:
                    case DeviceState.SimLocked:
                    case DeviceState.DisabledBySimCardAccess:
                    case DeviceState.DisabledByDeviceManager:
                    case DeviceState.Initializing:
                    case DeviceState.Searching:
                    case DeviceState.SimNetworkReject:
                    case DeviceState.NoService:
                    case DeviceState.ImsiSwitching:
                    case DeviceState.ImsiSwitchingFailed:
                        _autoConnectOnReady = true;
                        break;

                    case DeviceState.Ready:
                        if (_autoConnectOnReady == true)
                        {
                            _autoConnectOnReady = false;
                            shouldAutoConnect = true;
                        }
                        break;
                }
            }

            return shouldAutoConnect;
        }

        private bool _autoConnectOnReady = true;
    }
}
