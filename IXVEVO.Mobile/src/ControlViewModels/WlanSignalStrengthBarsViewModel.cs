using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Wi-Fi signal bars and their tooltip, shown only in connection-related states.
    /// </summary>
    public class WlanSignalStrengthBarsViewModel : ControlViewModel, IControlState, IControlSignalStrengthBars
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

        public WlanSignalStrengthBarsViewModel()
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
            // 0 no signal, 1 poor, 2-3 good, 4 very good, 5 excellent; any other value leaves the
            // tooltip null.
            switch (_signalStrengthBars)
            {
                case 0:
                    tooltip = Strings.SignalStrengthNoSignal;
                    break;
                case 1:
                    tooltip = Strings.SignalStrengthPoor;
                    break;
                case 2:
                    tooltip = Strings.SignalStrengthGood;
                    break;
                case 3:
                    tooltip = Strings.SignalStrengthGood;
                    break;
                case 4:
                    tooltip = Strings.SignalStrengthVeryGood;
                    break;
                case 5:
                    tooltip = Strings.SignalStrengthExcellent;
                    break;
            }
            bool isVisible = false;
            // Unlike the WWAN bars, AdhocFormed also shows the bars here.
            switch (_state)
            {
                // The adapter is on, and is ready to make connections.
                case DeviceState.Ready:

                // Mobile Hotspot is active and configured to use the networking adapter.
                case DeviceState.AdhocFormed:

                // The adapter is connected to a network.
                case DeviceState.Connected:

                // The adapter has been turned on but has not been configured.
                case DeviceState.NotActivated:

                // The adapter is attempting to connect to a network.
                case DeviceState.Connecting:

                // The adapter is disconnecting from the network.
                case DeviceState.Disconnecting:
                    isVisible = true;
                    break;
            }
            ToolTip = tooltip;
            IsVisible = isVisible;
            // The raw count is passed on unchanged, even past 5.
            Bars = _signalStrengthBars;
        }
    }
}
