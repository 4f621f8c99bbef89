using System;
using System.Collections.ObjectModel;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.HotSpot;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Builds the hotspot tooltip from five inputs; any update rebuilds the whole text, so the
    /// inputs can arrive in any order.
    /// </summary>
    public class HotSpotToolTipLabelViewModel : LabelViewModel, IControlState, IControlHotSpotStations, IControlNetworkName, IControlInternetState, IControlSharedNetworkName
    {
        private DeviceState _state; // The state of hot spot.
        private DeviceState _sharedInternetState; // The state of shared internet.
        /// <summary>
        /// Kept as a private copy so clearing or editing the caller's collection cannot change what
        /// the tooltip lists.
        /// </summary>
        private ObservableCollection<HotSpotStation> _hotSpotStations = new ObservableCollection<HotSpotStation>(); // The connected stations to hot spot.
        private string _networkName = string.Empty; // The ssid of the hot spot associated network.
        private string _sharedDevice = string.Empty; // The shared device info.
        /// <summary>
        /// Construct a HotSpotToolTipLabelViewModel.
        /// </summary>
        public HotSpotToolTipLabelViewModel()
        {
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        public void UpdateHotSpotStations(ObservableCollection<HotSpotStation> hotSpotStations)
        {
            try
            {
                // Clear then refill rather than replacing the reference, so this collection stays
                // the one the tooltip reads from.
                _hotSpotStations.Clear();
                foreach (var station in hotSpotStations)
                {
                    _hotSpotStations.Add(station);
                }
                UpdateProperties();
            }
            catch (Exception e)
            {
                // A failure while copying stations is only logged; the tooltip keeps the text from
                // before the update.
                Global.Log.Error(e.Message);
            }
        }

        public void UpdateNetworkName(string networkName)
        {
            _networkName = networkName;
            UpdateProperties();
        }

       private void UpdateProperties()
       {
            // The network name line always comes first, whatever the state; an empty name still
            // prints the caption.
            var tooltipText = string.Format("{0}: {1}", Strings.HotSpotNetworkSSIDCaption, _networkName);
            // States not listed below add no status line, leaving just the network name.
            switch (_state)
            {
                // Mobile Hotspot is Starting. The system is waiting for a Starting notification from the Wi-Fi API.
                case DeviceState.Starting:
                    tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotStatusCaption, Strings.CommStateStarting);
                    break;

                // Mobile Hotspot is in the Started state. The system has received a Started
                // notification from the Wi-Fi API, has connected a virtual network adapter,
                // and is successfully broadcasting an SSID and passphrase.
                case DeviceState.Started:
                    tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotStatusCaption, Strings.CommStateStarted);

                    // The shared device line appears only while Started, even if the name was set
                    // earlier.
                    tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotDeviceTitle, _sharedDevice);

                    // Any shared internet state other than Connected is shown as no access.
                    if (_sharedInternetState == DeviceState.Connected)
                    {
                        //Connected and internet is accessed
                        tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotInternetTitle, Strings.HotSpotAccessInternetState);
                    }
                    else
                    {
                        //Connected but internet is not accessed
                        tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotInternetTitle, Strings.HotSpotNoAccessInternetState);
                    }

                    // Add the list of clients that are connected to hot spot.
                    if (_hotSpotStations.Count == 0)
                    {
                        tooltipText += string.Format("\n{0}", Strings.HotSpotNoClientsConnected);
                    }
                    else
                    {
                        tooltipText += string.Format("\n{0}: {1}\n{2}", Strings.HotSpotConnectedClientsCaption, _hotSpotStations.Count, Strings.HotSpotClients);
                        foreach (HotSpotStation stn in _hotSpotStations)
                        {
                            // Every client gets a line with its upper-cased MAC address; the IP
                            // and host name are added only when known.
                            tooltipText += "\n" + stn.MacAddress.ToUpper();
                            //Concatenate the IP with all the clients connected
                            if (!string.IsNullOrEmpty(stn.IpAddress))
                            {
                                // A host name alone, without an IP address, is not shown.
                                if (!string.IsNullOrEmpty(stn.HostName))
                                {
                                    tooltipText += string.Format(" ({0}: {1}, {2}: {3})", Strings.WiFiIPCaption, stn.IpAddress, Strings.WiFiNameCaption, stn.HostName);
                                }
                                else
                                {
                                    tooltipText += string.Format(" ({0}: {1})", Strings.WiFiIPCaption, stn.IpAddress);
                                }
                            }
                        }
                    }
                    break;

                // Mobile Hotspot is in the Stopping state.
                case DeviceState.Stopping:
                    tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotStatusCaption, Strings.CommStateStopping);
                    break;

                // Mobile Hotspot is in the Stopped state.
                case DeviceState.Stopped:
                    tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotStatusCaption, Strings.CommStateStopped);
                    break;

                // Mobile Hot spot is disabled.
                case DeviceState.Disabled:
                    tooltipText += string.Format("\n{0}: {1}", Strings.HotSpotStatusCaption, Strings.HotSpotDisabled);
                    break;
            }
            Text = tooltipText;
       }

        public void UpdateSharedNetworkName(string networkName)
        {
            _sharedDevice = networkName;
            UpdateProperties();
        }

        public void UpdateSharedInternetState(DeviceState internetState)
        {
            _sharedInternetState = internetState;
            UpdateProperties();
        }
    }
}
