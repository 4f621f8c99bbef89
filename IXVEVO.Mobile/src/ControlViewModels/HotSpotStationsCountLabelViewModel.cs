using System.Collections.ObjectModel;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.HotSpot;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Caption with the number of hotspot clients, visible only while the hotspot is Started.
    /// </summary>
    public class HotSpotStationsCountLabelViewModel : LabelViewModel, IControlState, IControlHotSpotStations
    {
        private DeviceState _state; // The state of hot spot.
        private int _stationsCount; // The number of stations present.
        /// <summary>
        /// Construct a HotSpotStationsCountLabelViewModel.
        /// </summary>
        public HotSpotStationsCountLabelViewModel()
        {
            UpdateProperties();
        }

        public void UpdateHotSpotStations(ObservableCollection<HotSpotStation> hotSpotStations)
        {
            // Only the count is kept, so later changes to the collection are not seen until the
            // next update.
            _stationsCount = hotSpotStations.Count;
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            string text = string.Empty;
            bool visible = false;
            // Every state other than Started hides the label and blanks its text.
            switch (_state)
            {
                // Mobile Hotspot is in the Started state. The system has received a Started
                // notification from the Wi-Fi API, has connected a virtual network adapter,
                // and is successfully broadcasting an SSID and passphrase.
                case DeviceState.Started:
                    visible = true;
                    // Three wordings: no clients, one client (singular), or a count such as "(3
                    // clients connected)".
                    if (_stationsCount == 0)
                    {
                        text = string.Format("({0})", Strings.HotSpotNoClientsConnected);
                    }
                    else if (_stationsCount == 1)
                    {
                        text = string.Format("({0} {1})", _stationsCount, Strings.HotSpotClientConnected);
                    }
                    else
                    {
                        text = string.Format("({0} {1})", _stationsCount, Strings.HotSpotClientsConnected);
                    }
                    break;
            }

            IsVisible = visible;
            Text = text;
        }
    }
}
