/*
 * Maps a device state onto a hotspot start/stop button. UpdateState stores the state, then
 * recomputes the button's enabled flag, label and visibility. The constructor runs the same
 * mapping once, so the button starts consistent with the default enum value.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class HotSpotButtonViewModel : ButtonViewModel, IControlState
    {
        private DeviceState _state;

        public HotSpotButtonViewModel()
        {
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Starting and Stopping keep these defaults, so the button stays visible but disabled
            // while showing progress text.
            bool enabled = false;
            string text = Strings.HotSpotDisabled;
            bool visible = true;

            switch (_state)
            {
                case DeviceState.Starting:
                    text = Strings.CommStateStarting;
                    break;

                case DeviceState.Started:
                    text = Strings.HotSpotStop;
                    enabled = true;
                    break;

                case DeviceState.Stopping:
                    text = Strings.CommStateStopping;
                    break;

                case DeviceState.Stopped:
                    text = Strings.HotSpotStart;
                    enabled = true;
                    break;

                // Any other state hides the button.
                default:
                    visible = false;
                    break;
            }

            this.IsEnabled = enabled;
            this.Text = text;
            this.IsVisible = visible;
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }
    }
}
