/*
 * Collects wireless-network diagnostics once, when the object is constructed, for the diagnostics
 * view. The constructor takes the first WLAN device in the present-device list, looks up the first
 * known WLAN adapter name and matches it against the system's network interfaces. It fills Data
 * with model, MAC and state rows, adding gateway and DNS rows when the device is On. Visibility
 * reflects only whether a WLAN device was found.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;


namespace IXVEVO.Mobile.Diagnostics
{
    public class WLanInfo : ViewModelBase
    {
        public string Model { get; set; }
        public string MacAddress { get; set; }
        public string State { get; set; }
        public string IPv4Address { get; set; }
        public string IPv4GatewayAddress { get; set; }
        public string PrimaryDNSAddress { get; set; }
        public string SecondaryDNSAddress { get; set; }
        public string CategoryName
        {
            get
            {
                return IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticsWLan;
            }
        }
        private System.Windows.Visibility visibility = System.Windows.Visibility.Collapsed;

        private ObservableCollection<NameValuePair> data;
        /// <summary>
        /// Set as soon as a WLAN device is seen, before any interface lookup, so the view is
        /// visible even when Data stays empty.
        /// </summary>
        private bool bExists;

        public WLanInfo()
        {
            Model = Strings.InformationNotAvailable;
            MacAddress = Strings.InformationNotAvailable;
            State = Strings.InformationNotAvailable;

            data = new ObservableCollection<NameValuePair>();

            foreach (Device _device in All.Instance.PresentDeviceList)
            {
                if (_device is Wlan)
                {
                    State = _device.StateDescription;
                    bExists = true;

                    // Only the first name in this list is used for matching; an empty list ends
                    // the search with State set and no rows.
                    var _WlanDevice = EthernetHelper.WlanDeviceNames;
                     
                    if (_WlanDevice.Count <= 0)
                    {
                        break;
                    }

                    foreach (NetworkInterface NI in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // This is a case-sensitive substring match on the interface description.
                        // There is no break, so each matching interface adds a full set of rows.
                        if (NI.Description.Contains(_WlanDevice[0]))
                        {
                            // The model text is the matched interface's description passed through
                            // EthernetHelper.TrimPacketSchedulerMiniport, not the name used for
                            // matching.
                            Model = EthernetHelper.TrimPacketSchedulerMiniport(NI.Description);
                            MacAddress = NI.GetPhysicalAddress().ToString();
                            data.Add(new NameValuePair(Strings.InformationWLanModel, Model));
                            data.Add(new NameValuePair(Strings.InformationWLanMacAddress, MacAddress));
                            data.Add(new NameValuePair(Strings.InformationWLanState, State));
                            // Unlike the LAN view, address details here depend on the On state,
                            // not Connected; other states leave only the three base rows.
                            if (_device.State == DeviceState.On)
                            {
                                IPInterfaceProperties ipProperties = NI.GetIPProperties();

                                GatewayIPAddressInformationCollection GatewayIPs = NI.GetIPProperties().GatewayAddresses;
                                // Only the first gateway entry is shown.
                                if (GatewayIPs.Count >= 1)
                                {
                                    IPv4GatewayAddress = GatewayIPs[0].Address.ToString();
                                    data.Add(new NameValuePair("\tIPv4 Gateway Address", IPv4GatewayAddress));
                                }
                                IPAddressCollection dnsAddresses = ipProperties.DnsAddresses;
                                if (dnsAddresses != null)
                                {
                                    IPAddress dnsAddress = null;
                                    if (dnsAddresses.Count >= 1)
                                    {
                                        dnsAddress = dnsAddresses[0];
                                        PrimaryDNSAddress = dnsAddress.ToString();
                                        data.Add(new NameValuePair("\tPrimary DNS Address", PrimaryDNSAddress));
                                    }
                                    // A secondary row needs exactly two DNS entries; with three or
                                    // more, only the primary row is added.
                                    if (dnsAddresses.Count == 2)
                                    {
                                        dnsAddress = dnsAddresses[1];
                                        SecondaryDNSAddress = dnsAddress.ToString();
                                        data.Add(new NameValuePair("\tSecondary DNS Address", SecondaryDNSAddress));
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }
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
                // Visible or Hidden from bExists on every read; a value passed to the setter does
                // not survive the next read.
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
