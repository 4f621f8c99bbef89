/*
 * Drives a manage button for a WiGig device from its state. The button is shown only in the On
 * state, and there it is enabled only when WiGigHelper returns a non-empty utility path. In every
 * other state it is hidden and disabled. The tooltip always carries the state text from
 * Device.CommStateToString.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class WiGigActionButtonViewModel : ButtonViewModel, IControlState
    {
        DeviceState _state;
        public WiGigActionButtonViewModel()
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
            bool isEnabled = false;
            string text = Strings.ManageActionButton;
            string tooltip = Device.CommStateToString(_state);
            switch (_state)
            {
                case DeviceState.On:
                    isVisible = true;
                    // The path is checked again on each state update.
                    if(!string.IsNullOrEmpty(WiGigHelper.GetWiGigUtilityPath()))
                    {
                        isEnabled = true;
                    }
                    break;
            }

            IsVisible = isVisible;
            IsEnabled = isEnabled;
            Text = text;
            ToolTip = tooltip;
        }
    }
}
