/*
 * Turns a WWAN adapter's state and signal bar count into a bars indicator with a tooltip.
 * UpdateState and UpdateSignalStrengthBars each store one input and recompute everything, so the
 * two can arrive in any order. The bar count chooses the tooltip wording and the state decides
 * visibility, while Bars receives the raw count unchanged.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class WwanSignalStrengthBarsViewModel : ControlViewModel, IControlState, IControlSignalStrengthBars
    {
        private DeviceState _state;
        private uint _signalStrengthBars;
        private uint _bars;
        public uint Bars
        {
            get { return _bars; }
            set
            {
                if (_bars != value)
                {
                    _bars = value;
                    OnPropertyChanged("Bars");
                }
            }
        }

        public WwanSignalStrengthBarsViewModel()
        {
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        public void UpdateSignalStrengthBars(uint signalStrengthBars)
        {
            _signalStrengthBars = signalStrengthBars;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            string tooltip = null;
            bool isVisible = false;
            // Counts 0 to 5 map to wording in pairs: 2 and 3 both read as average, and 4 and 5 as
            // excellent. Any larger count falls to the default no-signal text, so a count of 7
            // shows no signal while Bars is still set to 7.
            switch (_signalStrengthBars)
            {
                case 0:
                    tooltip = Strings.SignalStrengthNoCoverage;
                    break;
                case 1:
                    tooltip = Strings.SignalStrengthPoor;
                    break;
                case 2:
                    tooltip = Strings.SignalStrengthAverage;
                    break;
                case 3:
                    tooltip = Strings.SignalStrengthAverage;
                    break;
                case 4:
                    tooltip = Strings.SignalStrengthExcellent;
                    break;
                case 5:
                    tooltip = Strings.SignalStrengthExcellent;
                    break;
                default:
                    tooltip = Strings.SignalStrengthNoSignal;
                    break;
            }
            // Only the five listed states show the bars, and any other state leaves them hidden.
            switch (_state)
            {
                // The WWAN adapter is connected to the network.
                case DeviceState.Connected:

                // The WWAN adapter is ready to make calls.
                case DeviceState.Ready:

                // The WWAN adapter is connecting to the network.
                case DeviceState.Connecting:

                // The adapter is disconnecting from the network.
                case DeviceState.Disconnecting:

                // The SIM card is inserted but does not have a configuration profile.
                case DeviceState.NotActivated:
                    isVisible = true;
                    break;
            }
            ToolTip = tooltip;
            IsVisible = isVisible;
            // Bars is set last and raises PropertyChanged only when the count actually changes.
            Bars = _signalStrengthBars;
        }
    }
}
