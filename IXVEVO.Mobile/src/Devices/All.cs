using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// All devices of the computer: the ones present, the present ones whose power can be
    /// switched, whether any connection is up, and the state changes of every device.
    /// </summary>
    public class All : ViewModelBase
    {
        public static readonly All Instance = new All();

        private readonly List<Device> _devices;
        private bool _isNetworkAvailable;

        /// <summary>
        /// Raised after any device changed its state.
        /// </summary>
        public event Device.StateChangedHandler DeviceStateChanged;

        private All()
        {
            _devices = new List<Device> { Lan.Instance, Wlan.Instance, WiGig.Instance, Wwan.Instance, Wimax.Instance, Bluetooth.Instance, Gps.Instance, Vpn.Instance, HotSpot.Instance };
            PresentDeviceList = new ObservableCollection<Device>();
            PowerDeviceList = new ObservableCollection<Device>();

            foreach (Device device in _devices)
            {
                device.StateChanged += DeviceStateChangedHandler;
            }

            UpdateDeviceLists();
            UpdateIsNetworkAvailable();
        }

        public ObservableCollection<Device> PresentDeviceList { get; private set; }

        /// <summary>
        /// The present devices that implement IPower.
        /// </summary>
        public ObservableCollection<Device> PowerDeviceList { get; private set; }

        /// <summary>
        /// True while a connection device (LAN, Wi-Fi, mobile broadband, VPN) is connected.
        /// </summary>
        public bool IsNetworkAvailable
        {
            get { return _isNetworkAvailable; }
            private set
            {
                if (_isNetworkAvailable != value)
                {
                    _isNetworkAvailable = value;
                    OnPropertyChanged("IsNetworkAvailable");
                }
            }
        }

        /// <summary>
        /// True when any device of PowerDeviceList has its power on.
        /// </summary>
        public bool AnyPowerOn
        {
            get
            {
                foreach (Device device in PowerDeviceList)
                {
                    if (((IPower)device).Power)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The device of the given type, or null when there is none.
        /// </summary>
        public Device GetDevice(DeviceType deviceType)
        {
            return _devices.Find(device => device.Type == deviceType);
        }

        private void DeviceStateChangedHandler(Device device)
        {
            UpdateDeviceLists();
            UpdateIsNetworkAvailable();

            Device.StateChangedHandler handler = DeviceStateChanged;
            if (handler != null)
            {
                handler(device);
            }
        }

        /// <summary>
        /// The lists are only rebuilt (reset, then filled) when a device came or went, so their
        /// users see Reset and Add changes only.
        /// </summary>
        private void UpdateDeviceLists()
        {
            List<Device> present = _devices.FindAll(device => device.IsPresent);
            List<Device> power = present.FindAll(device => device is IPower);

            UpdateList(PresentDeviceList, present);
            UpdateList(PowerDeviceList, power);
        }

        private static void UpdateList(ObservableCollection<Device> list, List<Device> devices)
        {
            bool same = list.Count == devices.Count;
            for (int i = 0; same && i < devices.Count; i++)
            {
                same = list[i] == devices[i];
            }

            if (!same)
            {
                list.Clear();
                foreach (Device device in devices)
                {
                    list.Add(device);
                }
            }
        }

        private void UpdateIsNetworkAvailable()
        {
            IsNetworkAvailable = _devices.Exists(device => device is IConnection && device.State == DeviceState.Connected);
        }
    }
}
