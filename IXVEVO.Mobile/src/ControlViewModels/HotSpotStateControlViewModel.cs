/*
 * Derives one display state and a tooltip for a hotspot indicator from two inputs: the hotspot's
 * own state and the shared internet state. UpdateState and UpdateSharedInternetState store their
 * value and rerun UpdateProperties, which publishes the result through the public State property
 * and the inherited ToolTip.
 */
#region Usings

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class HotSpotStateControlViewModel : ControlViewModel, IControlState, IControlInternetState
    {
        /// <summary>
        /// Holds only the computed result exposed by State; the raw hotspot input lives in
        /// _hotSpotState.
        /// </summary>
        private DeviceState _state;
        private DeviceState _hotSpotState;
        private DeviceState _internetState;

        public HotSpotStateControlViewModel()
        {
            UpdateProperties();
        }

        #region Public properties

        public DeviceState State
        {
            get { return _state; }
            // Raises a notification only on change; any value assigned from outside is overwritten
            // on the next UpdateProperties run.
            set
            {
                if (value != _state)
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        #endregion

        #region Private methods

        private void UpdateProperties()
        {
            // By default State mirrors the hotspot state and the tooltip is just its text; only
            // Started is refined below.
            DeviceState state = _hotSpotState;
            string toolTip = Device.CommStateToString(_hotSpotState);

            switch (_hotSpotState)
            {                
                case DeviceState.Started:

                    toolTip = string.Format("{0}: {1}",
                                            Strings.HotSpotStatusCaption,
                                            Device.CommStateToString(_hotSpotState));
                    // While started, internet Connected replaces State with Connected so the view
                    // can tell a sharing hotspot apart; without internet it stays Started.
                    // Example: hotspot Started with internet Connected gives State Connected and a
                    // two-line tooltip whose second line is the internet-access text.
                    if (_internetState == DeviceState.Connected)
                    {
                        state = _internetState;
                        toolTip += string.Format("\n{0}: {1}",
                                          Strings.HotSpotInternetTitle,
                                          Strings.HotSpotAccessInternetState);
                    }
                    else
                    {
                        toolTip += string.Format("\n{0}: {1}",
                                          Strings.HotSpotInternetTitle,
                                          Strings.HotSpotNoAccessInternetState);
                    }

                    break;
            }

            ToolTip = toolTip;
            State = state;
        }

        #endregion

        #region IControlInternetState implementation

        public void UpdateSharedInternetState(DeviceState internetState)
        {
            _internetState = internetState;
            UpdateProperties();
        }

        #endregion

        #region IControlState implementation

        public void UpdateState(DeviceState state)
        {
            _hotSpotState = state;
            UpdateProperties();
        }

        #endregion
    }
}
