/*
 * Collects wired-network diagnostics once, when the object is constructed, for the diagnostics
 * view. The constructor takes the first LAN device in the present-device list and matches the
 * active LAN adapter's friendly name against the system's network interfaces. It fills Data with
 * model, MAC and state rows, plus gateway and DNS rows when the device is connected. Visibility
 * reflects only whether a LAN device was present, not whether any rows were added.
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
    public class LanInfo : ViewModelBase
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
                return IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticsLan;
            }
        }
        private System.Windows.Visibility visibility = System.Windows.Visibility.Collapsed;

        private ObservableCollection<NameValuePair> data;
        /// <summary>
        /// True once a LAN device is found, even if no interface matches and Data stays empty.
        /// </summary>
        private bool bExists;

        public LanInfo()
        {
            // These defaults remain when no interface matches, and in that case they are not added
            // to Data, so the row list can be empty.
            Model = Strings.InformationNotAvailable;
            MacAddress = Strings.InformationNotAvailable;
            State = Strings.InformationNotAvailable;

            data = new ObservableCollection<NameValuePair>();

            foreach (Device _device in All.Instance.PresentDeviceList)
            {
                if (_device is Lan)
                {
                    State = _device.StateDescription;
                    bExists = true;

                    // With no active LAN adapter there is no name to match, so the loop stops with
                    // State set but no rows added.
                    if (IXVEVO.Mobile.Helper.EthernetHelper.ActiveLanDevice == null)
                    {
                        break;
                    }

                    // Matching is a case-sensitive substring test on the interface description.
                    // The loop does not stop at a match, so every interface whose description
                    // contains the name adds its own set of rows.
                    foreach (NetworkInterface NI in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (NI.Description.Contains(IXVEVO.Mobile.Helper.EthernetHelper.ActiveLanDevice.FriendlyName))
                        {
                            Model = IXVEVO.Mobile.Helper.EthernetHelper.ActiveLanDevice.FriendlyName;
                            // PhysicalAddress.ToString gives uppercase hex digits with no
                            // separators.
                            MacAddress = NI.GetPhysicalAddress().ToString();
                            data.Add(new NameValuePair(Strings.InformationLanModel, Model));
                            data.Add(new NameValuePair(Strings.InformationLanMACAddress, MacAddress));
                            data.Add(new NameValuePair(Strings.InformationLanState, State));
                            // Address details are read only in the Connected state; other states
                            // show just the three base rows.
                            if (_device.State == DeviceState.Connected)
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
                                    // The secondary row appears only when exactly two DNS servers
                                    // are listed: with one or with three, only the primary row is
                                    // added.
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
