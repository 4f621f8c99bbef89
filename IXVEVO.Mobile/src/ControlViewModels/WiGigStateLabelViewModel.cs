using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// WiGig status line, shown only for states that need the user's notice.
    /// </summary>
    public class WiGigStateLabelViewModel : LabelViewModel, IControlState
    {
        DeviceState _state;
        public WiGigStateLabelViewModel()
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
            bool isVisible = false;
            // Default text is the state name; NotReady replaces it with a warning about Wi-Fi
            // being off.
            string text = Device.CommStateToString(_state);
            // Only the listed states show the label; every other state, including unlisted ones,
            // hides it.
            switch (_state)
            {
                // The WiGig Adapter is turned off manually using the WiGig button or turned off by HW switch.
                case DeviceState.DisabledByWirelessButton:

                // The adapter is powered off - BIOS Settings.
                case DeviceState.DisabledByBIOS:

                // The wireless adapter is disabled and the wireless switch is off.
                case DeviceState.Off:

                // WiGig is disabled by Device Manager and Not isntalled case is also included here.
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.PoweringOff:
                case DeviceState.PoweringOn:
                    isVisible = true; 
                    break;

                // The Wi=Fi Adapter is turned off manually using the Wi-Fi button and will come back Disabled state when wifi is on untill WiGig is connected and can be considered as Ready state to check WiGig status.
                case DeviceState.NotReady:
                    isVisible = true;
                    text = Strings.WiGigWarningMessageForWiFiOff;
                    break;

                case DeviceState.InvalidDriver:
                    isVisible = true;
                    break;

                // Cases here are to just have a placeholder since it's default to not display the text.
                // Check WiGig State as Fix for User Story: StoreEmbeddedUI status message that says the WLAN module is disabled by Mobility Center(Bottom status lights in the taskbar are Blue). HWAPI returns DisabledbyBIOS while InstallED.
                case DeviceState.DisabledByMobilityCenter:
                // SytemPowerDown added to handle WiGig Shutdown and UI should be disabled in case, this happens.
                case DeviceState.SystemPowerDown:
                // The adapter is powered on.
                case DeviceState.On:

                // Unknown - An error occurred while obtaining the state.
                case DeviceState.Unknown:
                default:
                    break;
            }
            IsVisible = isVisible;
            Text = text;
        }
    }
}
