/*
 * Computes the text, visibility and enabled state of the WLAN action button from the device state
 * alone. UpdateState stores the state and re-runs UpdateProperties. The constructor also calls
 * UpdateProperties once, so the bound properties start from the field's default state.
 */
using System;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class WlanActionButtonViewModel : ButtonViewModel, IControlState
    {
        private DeviceState _state;

        public WlanActionButtonViewModel()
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
            // Default to hidden
            var isVisible = false;
            // Enabled starts true, so only the transitional states below disable the button.
            // Hidden states keep it enabled but invisible.
            var isEnabled = true;

            var text = Device.CommStateToString(_state);
            string toolTip = null;
            
            switch (_state)
            {
                // Idle states offer Connect.
                case DeviceState.Disconnected:
                case DeviceState.Ready:
                    text = Strings.ActionButtonConnect;
                    isVisible = true;
                    break;

                // Connected, discovering and ad hoc states offer Disconnect.
                case DeviceState.Connected:
                case DeviceState.Discovering:
                case DeviceState.AdhocFormed:
                    text = Strings.ActionButtonDisconnect;
                    isVisible = true;
                    break;
                
                // Transitional states show the state's own text and cannot be pressed.
                case DeviceState.Associating:
                case DeviceState.Authenticating:
                case DeviceState.NotReady:
                case DeviceState.Disconnecting:
                    isVisible = true;
                    isEnabled = false;
                    break;

                // Radio-off, disabled, powering and driver states leave the button hidden, with
                // the state text.
                case DeviceState.Unknown:
                case DeviceState.NotPresent:
                case DeviceState.Disabled:
                case DeviceState.Off:
                case DeviceState.On:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.DisabledByLanWanSwitching: 
                case DeviceState.DisabledByDeviceManager: 
                case DeviceState.DisabledByMobilityCenter:  
                case DeviceState.SystemPowerDown:  
                case DeviceState.InvalidDriver:
                case DeviceState.PoweringOff:
                case DeviceState.PoweringOn:
                case DeviceState.Initializing:
                    break;

                // Any other state throws ArgumentException. Because the state is stored before the
                // throw, later calls throw too, until UpdateState stores a listed state.
                default:
                    throw new ArgumentException(string.Format("Invalid device state: {0}", _state));
            }
            IsVisible = isVisible;
            IsEnabled = isEnabled;
            Text = text;
            ToolTip = toolTip;
        }
    }
}
