using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Watches the wired (Ethernet) adapters through the system's network interface list and
    /// reports the active one's state and address; also names the adapters of each kind.
    /// </summary>
    public class EthernetHelper
    {
        private const string PacketSchedulerMiniport = "-Packet Scheduler Miniport";

        private NetworkDevice _lastDevice;

        /// <summary>
        /// Whether the LAN status is to be shown to the user already for the first state read.
        /// </summary>
        public static bool ShowInitialStatusNotification { get; set; }

        /// <summary>
        /// Raised when another adapter becomes the active LAN device.
        /// </summary>
        public static event EventHandler<NetworkEventArgs> EthernetDeviceChanged;

        public event EventHandler<NetworkEventArgs> EthernetOperationalStatusChanged;
        public event EventHandler<NetworkEventArgs> EthernetIpAddressChanged;

        /// <summary>
        /// The wired adapter that is up, else the first wired adapter; null when there is none.
        /// </summary>
        public static NetworkDevice ActiveLanDevice
        {
            get
            {
                NetworkInterface active = null;
                foreach (NetworkInterface ni in Adapters(NetworkInterfaceType.Ethernet))
                {
                    if (active == null || (active.OperationalStatus != OperationalStatus.Up && ni.OperationalStatus == OperationalStatus.Up))
                    {
                        active = ni;
                    }
                }
                return active == null ? null : ToNetworkDevice(active);
            }
        }

        public static List<string> WwanDeviceNames
        {
            get { return Names(NetworkInterfaceType.Wwanpp, NetworkInterfaceType.Wwanpp2); }
        }

        public static List<string> WlanDeviceNames
        {
            get { return Names(NetworkInterfaceType.Wireless80211); }
        }

        public static bool IsLanAdapter(string friendlyName)
        {
            return Names(NetworkInterfaceType.Ethernet).Contains(TrimPacketSchedulerMiniport(friendlyName));
        }

        public static bool IsWwanAdapter(string friendlyName)
        {
            return WwanDeviceNames.Contains(TrimPacketSchedulerMiniport(friendlyName));
        }

        /// <summary>
        /// Drops the "-Packet Scheduler Miniport" suffix Windows adds to an adapter's description.
        /// </summary>
        public static string TrimPacketSchedulerMiniport(string description)
        {
            if (description != null && description.EndsWith(PacketSchedulerMiniport, StringComparison.OrdinalIgnoreCase))
            {
                description = description.Substring(0, description.Length - PacketSchedulerMiniport.Length).TrimEnd();
            }
            return description;
        }

        /// <summary>
        /// The IPv4 address of the adapter with this name; empty when it has none.
        /// </summary>
        public static string GetIpv4Address(string friendlyName)
        {
            IPAddress address = GetAddress(friendlyName, AddressFamily.InterNetwork);
            return address == null ? string.Empty : address.ToString();
        }

        /// <summary>
        /// The IPv6 address of the adapter with this name, a global one before a link-local one;
        /// null when it has none.
        /// </summary>
        public static IPAddress GetIpv6Address(string friendlyName)
        {
            return GetAddress(friendlyName, AddressFamily.InterNetworkV6);
        }

        private static IPAddress GetAddress(string friendlyName, AddressFamily family)
        {
            IPAddress found = null;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (TrimPacketSchedulerMiniport(ni.Description) == friendlyName)
                {
                    foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
                    {
                        if (address.Address.AddressFamily == family && (found == null || found.IsIPv6LinkLocal))
                        {
                            found = address.Address;
                        }
                    }
                }
            }
            return found;
        }

        public DeviceState State
        {
            get
            {
                NetworkDevice device = ActiveLanDevice;
                return device == null ? DeviceState.NotPresent : (DeviceState)device.OperationalStatus;
            }
        }

        public string IpAddress
        {
            get
            {
                NetworkDevice device = ActiveLanDevice;
                return device == null ? string.Empty : device.IpV4Address;
            }
        }

        public void Start()
        {
            _lastDevice = ActiveLanDevice;
            NetworkChange.NetworkAddressChanged += NetworkAddressChanged;
        }

        public void Stop()
        {
            NetworkChange.NetworkAddressChanged -= NetworkAddressChanged;
        }

        /// <summary>
        /// The LAN policy is read by the service side; here the adapter state is read again.
        /// </summary>
        public void RefreshPolicies()
        {
            HandleChangedCallbacks();
        }

        /// <summary>
        /// Reads the active LAN device again and raises the events for what changed since the last
        /// read.
        /// </summary>
        public void HandleChangedCallbacks()
        {
            NetworkDevice device = ActiveLanDevice;
            NetworkDevice last = _lastDevice;
            _lastDevice = device;

            NetworkDevice reported = device ?? new NetworkDevice { FriendlyName = string.Empty, OperationalStatus = (uint)DeviceState.NotPresent, IpV4Address = string.Empty };
            NetworkEventArgs args = new NetworkEventArgs(reported);

            if ((last == null) != (device == null) || (last != null && last.FriendlyName != device.FriendlyName))
            {
                EventHandler<NetworkEventArgs> deviceChanged = EthernetDeviceChanged;
                if (deviceChanged != null)
                {
                    deviceChanged(this, args);
                }
            }

            if (last == null || last.OperationalStatus != reported.OperationalStatus)
            {
                EventHandler<NetworkEventArgs> statusChanged = EthernetOperationalStatusChanged;
                if (statusChanged != null)
                {
                    statusChanged(this, args);
                }
            }

            if (last == null || last.IpV4Address != reported.IpV4Address)
            {
                EventHandler<NetworkEventArgs> ipChanged = EthernetIpAddressChanged;
                if (ipChanged != null)
                {
                    ipChanged(this, args);
                }
            }
        }

        private void NetworkAddressChanged(object sender, EventArgs e)
        {
            HandleChangedCallbacks();
        }

        private static List<NetworkInterface> Adapters(params NetworkInterfaceType[] types)
        {
            List<NetworkInterface> adapters = new List<NetworkInterface>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (Array.IndexOf(types, ni.NetworkInterfaceType) >= 0)
                {
                    adapters.Add(ni);
                }
            }
            return adapters;
        }

        private static List<string> Names(params NetworkInterfaceType[] types)
        {
            List<string> names = new List<string>();
            foreach (NetworkInterface ni in Adapters(types))
            {
                names.Add(TrimPacketSchedulerMiniport(ni.Description));
            }
            return names;
        }

        private static NetworkDevice ToNetworkDevice(NetworkInterface ni)
        {
            string ipV4Address = string.Empty;
            foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
            {
                if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipV4Address = address.Address.ToString();
                    break;
                }
            }

            // Up with an address is a working connection; up without one or down is a cable or
            // link without a connection.
            DeviceState state = (ni.OperationalStatus == OperationalStatus.Up && ipV4Address.Length != 0) ? DeviceState.Connected : DeviceState.Disconnected;

            return new NetworkDevice
            {
                FriendlyName = TrimPacketSchedulerMiniport(ni.Description),
                OperationalStatus = (uint)state,
                IpV4Address = ipV4Address
            };
        }
    }
}
