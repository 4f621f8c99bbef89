/*
 * Shows the device state as text: each UpdateState call stores the state and UpdateProperties sets
 * Text from Device.CommStateToString, which also runs once in the constructor for the default
 * state.
 */
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class StateLabelViewModel : LabelViewModel, IControlState
    {
        private DeviceState _state;

        public StateLabelViewModel()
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
            this.Text = Device.CommStateToString(_state);
        }
    }
}
