/*
 * Shows a wait indicator while the device is in a transitional state. UpdateState stores the state
 * and UpdateProperties recomputes visibility, which the constructor also runs for the default
 * state.
 */
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class WaitIndicatorControlViewModel : ControlViewModel, IControlState
    {
        private DeviceState _state;

        public WaitIndicatorControlViewModel()
        {
            this.UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            var isVisible = false;

            // Only the nine listed power, connection, firmware and start or stop transitions show
            // the indicator; any other state, such as Connected, leaves it hidden.
            switch (_state)
            {
                case DeviceState.SystemPowerDown:
                case DeviceState.PoweringOff:
                case DeviceState.PoweringOn:
                case DeviceState.Initializing:
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                case DeviceState.FirmwareSwitching:
                case DeviceState.Stopping:
                case DeviceState.Starting:
                    isVisible = true;
                    break;
            }

            this.IsVisible = isVisible;
        }
    }
}
