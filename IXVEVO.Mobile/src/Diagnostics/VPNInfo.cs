/*
 * Builds the VPN rows for the diagnostics view once, when the object is constructed. The
 * constructor takes the first VPN device in the present-device list and copies its network name
 * and state description. Data always gets exactly two rows, name then state, and Visibility shows
 * whether a VPN device was found.
 */
using System.Collections.ObjectModel;
using System.Management;
using System.Windows.Automation.Peers;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.Diagnostics
{
    public class VPNInfo : ViewModelBase
    {
        public string Name { get; set; }
        public string State { get; set; }
        public string CategoryName
        {
            get
            {
                return IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticsVPN;
            }
        }
        private System.Windows.Visibility visibility = System.Windows.Visibility.Collapsed;

        private ObservableCollection<NameValuePair> data;
        /// <summary>
        /// True when a VPN device exists, even if its network name is empty, so the view can be
        /// visible while showing not-available values.
        /// </summary>
        private bool bExists;

        public VPNInfo()
        {
            Name = Strings.InformationNotAvailable;
            State = Strings.InformationNotAvailable;
            data = new ObservableCollection<NameValuePair>();
            string _name = "";
            string _state = "";

            foreach (IXVEVO.Mobile.Devices.Device _device in IXVEVO.Mobile.Devices.All.Instance.PresentDeviceList)
            {
                if (_device is IXVEVO.Mobile.Devices.Vpn)
                {
                    IXVEVO.Mobile.Devices.Vpn vpn = _device as IXVEVO.Mobile.Devices.Vpn;
                    _name = vpn.NetworkName;
                    _state = vpn.StateDescription;
                    bExists = true;
                    break;
                }
            }

            // Name and state are replaced together and only for a non-empty name; a VPN with no
            // network name keeps both not-available defaults.
            if (!string.IsNullOrEmpty(_name))
            {
                Name = _name;
                State = _state;
            }

            data.Add(new NameValuePair(Strings.InformationVPNName, Name));
            data.Add(new NameValuePair(Strings.InformationVPNState, State));
        }

        public ObservableCollection<NameValuePair> Data
        {
            get
            {
                return data;
            }
        }

        public System.Windows.Visibility Visibility
        {
            get
            {
                // Recomputed from bExists on each read, giving Visible or Hidden and never the
                // Collapsed initial value; a value passed to the setter is replaced on the next
                // read.
                if (bExists)
                {
                    visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    visibility = System.Windows.Visibility.Hidden;
                }
                return visibility;

            }
            set
            {
                if (value != visibility)
                {
                    visibility = value;
                    OnPropertyChanged("Visibility");
                }
            }
        }
    }
}
