/*
 * Plain data holders for network adapters: Devices wraps a list of NetworkDevice records (name,
 * status code, IPv4 text), and NetworkEventArgs hands one record to event handlers as a public
 * field.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Management;

namespace IXVEVO.Mobile.Helper
{
    public class Devices
    {
        public List<NetworkDevice> DeviceList { get; set; }
    }

    public class NetworkDevice
    {
        public string FriendlyName { get; set; }
        public uint OperationalStatus { get; set; }
        public string IpV4Address { get; set; }
    }

    public class NetworkEventArgs : EventArgs
    {
        public NetworkDevice netDevice;

        public NetworkEventArgs(NetworkDevice netDevice)
        {
            this.netDevice = netDevice;
        }
    }

}
