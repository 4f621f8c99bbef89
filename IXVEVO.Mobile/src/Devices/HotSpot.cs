using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using IXVEVO.Mobile.Helper;
using prireLor;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.HotSpot;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Resource.Properties;
using Strings = IXVEVO.Mobile.Resource.Properties.Strings;

namespace IXVEVO.Mobile.Devices
{
    using General = IXVEVO.Mobile.Preferences.General;

    /// <summary>
    /// Class responsible for interacting with the hotspot device
    /// </summary>
    public class HotSpot : Device, IDisposable
    {
        /// <summary>
        /// Parameter used to retrieve the state details from the network string details.
        /// </summary>
        private const string parameterState = "ST";

        /// <summary>
        /// Parameter used to retrieve the MAC address from the network string details.
        /// </summary>
        private const string parameterMacAddress = "MAC";

        /// <summary>
        /// Parameter used to retrieve the Phy Type from the network string details.
        /// </summary>
        private const string parameterPhyType = "PHY";

        /// <summary>
        /// Parameter used to retrieve the frequency from the network string details.
        /// </summary>
        private const string parameterFrequency = "PRQ";

        /// <summary>
        /// Parameter used to retrieve the GUID value from the network string details.
        /// </summary>
        private const string parameterGuid = "GID";

        /// <summary>
        /// Parameter used to retrieve the station count from the network string details.
        /// </summary>
        private const string parameterStationCount = "CNT";

        /// <summary>
        /// Parameter used to retrieve the station mac address from the network string details.
        /// </summary>
        private const string parameterStationMacAddress = "SMC";
        
        /// <summary>
        /// Parameter used to retrieve the station state from the network string details.
        /// </summary>
        private const string parameterStationState = "SST";
        
        /// <summary>
        /// Parameter used to retrieve the device name from the network string details.
        /// </summary>
        private const string parameterDeviceName = "NM";

        /// <summary>
        /// Parameter used to retrieve the device description from the network string details.
        /// </summary>
        private const string parameterDeviceDescription = "DSC";

        /// <summary>
        /// Parameter used to retrieve the device count from the network string details.
        /// </summary>
        private const string parameterDeviceCount = "CNT";

        /// <summary>
        /// bool variable used to track the hotspot's support status.
        /// </summary>
        private bool _isSupported = false;

        /// <summary>
        /// variable to store the hosted network's state
        /// </summary>
        private DeviceState _hostedNetworkState = DeviceState.Unknown;

        /// <summary>
        /// variable to store the hotspot's network name
        /// </summary>
        private string _networkName = string.Empty;

        /// <summary>
        /// variable to store the hosted network details
        /// </summary>
        private WlanNetworkInformation _hostedNetWorkInformation = new WlanNetworkInformation();

        /// <summary>
        /// dictionary object to store the list of hotspot devices
        /// </summary>
        private Dictionary<string, string> _hotSpotDevices = new Dictionary<string, string>();

        /// <summary>
        /// variable to store the callback delegate.
        /// </summary>
        private readonly WlanApiWrapper.WlanNotificationCallbackDelegate _notificationCallback;

        /// <summary>
        /// observable collection object to store the hotspot stations.
        /// </summary>
        private ObservableCollection<HotSpotStation> _hotSpotStations = new ObservableCollection<HotSpotStation>();

        /// <summary>
        /// variable to store the hotspot service interface
        /// </summary>
        private prireLor.HotSpot _hotSpot;

        /// <summary>
        /// variable to store the shared device name
        /// </summary>
        private string _sharedDevice = string.Empty;

        /// <summary>
        /// variable to store the shared device type.
        /// </summary>
        private DeviceType _sharedDeviceType = DeviceType.Unknown;

        /// <summary>
        /// variable to store the device's network state.
        /// </summary>
        private DeviceState _sharedInternetState = DeviceState.Unknown;

        /// <summary>
        /// variable to store the win32 api handle.
        /// </summary>
        private IntPtr _wlanApiHandle;

        /// <summary>
        /// Initializes a new instance of the HotSpot class.
        /// </summary>
        private HotSpot()
            : base()
        {
            Global.Log.TraceIn();
            if (OSInfo.IsWin7OrLater())
            {
                try
                {
                    _hotSpot = (prireLor.HotSpot)GetServiceInterfaceFromType(DeviceType.HotSpot);
                    UpdateIsSupported();

                    // These subscriptions are made before the WLAN handle opens. If a later step
                    // throws, they stay in place until Dispose removes them.
                    HotSpotPolicies.Instance.PropertyChanged += PolicyChanged;
                    General.Instance.PropertyChanged += PreferenceChanged;
                    Wlan.Instance.PropertyChanged += WlanPropertyChanged;
                    Lan.Instance.StateChanged += LanStateChanged;
                    Wwan.Instance.StateChanged += WwanStateChanged;
                    EthernetHelper.EthernetDeviceChanged += LanDeviceChangeEvent;

                    uint win32ApiVersion = 2;

                    // Win XP SP3 support for Vanilla.
                    if (OSInfo.IsWinXP())
                    {
                        win32ApiVersion = 1;
                    }

                    uint negotiatedVersion;
                    // Client version 1 is requested on XP and 2 everywhere else. The negotiated
                    // version is not used after this call. Any failure status throws into the
                    // catch below.
                    Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanOpenHandle(win32ApiVersion, IntPtr.Zero, out negotiatedVersion, out _wlanApiHandle));
                    // The delegate is kept in a readonly field because native code holds a pointer
                    // to it after registration. A delegate that is only a local could be garbage
                    // collected while notifications still arrive.
                    _notificationCallback = OnHostedNetworkNotification;
                    WlanNotificationSource prevNotifSrc;
                    // Notifications from every source are requested, and
                    // OnHostedNetworkNotification ignores all but hosted network ones. The
                    // callback runs on a native WLAN thread, not the UI thread.
                    Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanRegisterNotification(_wlanApiHandle, WlanNotificationSource.All, false, _notificationCallback, IntPtr.Zero, IntPtr.Zero, out prevNotifSrc));

                    // This runs only after the handle is open and the callback is registered, so a
                    // state change raised while the details load is not missed.
                    LoadHotSpotFromService();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    if (!DeviceException.HandleBadDeviceError(ex))
                    {
                        DeviceException.ShowError(this, ex);
                    }

                    // Any failure while setting up leaves the hosted network marked NotPresent.
                    // RefreshPolicies and UpdateState still run afterwards.
                    HostedNetworkState = DeviceState.NotPresent;
                }

                RefreshPolicies();
            }

            // This runs on every OS. Before Windows 7, IsSupported stays false, so State ends up
            // NotPresent.
            UpdateState();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Used to instance of the class.
        /// </summary>
        public static readonly HotSpot Instance = new HotSpot();

        #region Properties

        /// <summary>
        /// Returns the device type from the enum DeviceType.
        /// </summary>
        public override DeviceType Type
        {
            get
            {
                return DeviceType.HotSpot;
            }
        }

        /// <summary>
        /// Returns device name.
        /// </summary>
        public override string Name 
        {
            get
            {
                return Strings.DeviceNameHotSpot;
            }
        }

        /// <summary>
        /// Returns the short name of the device.
        /// </summary>
        public override string ShortName
        {
            get
            {
                return Strings.ShortDeviceNameHotSpot;
            }
        }
        
        /// <summary>
        /// Returns the devices description
        /// </summary>
        public override string Description
        {
            get
            {
                return Strings.ShortDeviceNameHotSpot;
            }
        }
        
        /// <summary>
        /// Returns the hotspots network name
        /// </summary>
        public string NetworkName
        {
            get
            {
                return _networkName;
            }

            protected set
            {
                if (value != _networkName)
                {
                    _networkName = value;
                    OnPropertyChanged("NetworkName");
                }
            }
        }
                
        /// <summary>
        /// Returns the hosted networks state.
        /// </summary>
        public DeviceState HostedNetworkState
        {
            get
            {
                return _hostedNetworkState;
            }

            protected set
            {
                if (value != _hostedNetworkState)
                {
                    _hostedNetworkState = value;
                    OnPropertyChanged("HostedNetworkState");
                }
            }
        }
        
        /// <summary>
        /// Returns the hosted device support status.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                return _isSupported;
            }

            set
            {
                if (value != _isSupported)
                {
                    _isSupported = value;
                    OnPropertyChanged("IsSupported");
                }
            }
        }

        /// <summary>
        /// Returns the hosted network information.
        /// </summary>
        public WlanNetworkInformation HostedNetWorkInformation
        {
            get
            {
                return _hostedNetWorkInformation;
            }

            protected set
            {
                if (value != _hostedNetWorkInformation)
                {
                    _hostedNetWorkInformation = value;
                    OnPropertyChanged("HostedNetWorkInformation");
                }
            }
        }

        /// <summary>
        /// Returns the List of hotspot devices.
        /// </summary>
        public Dictionary<string, string> HotSpotDevices
        {
            // Every read asks the service again and rebuilds the same dictionary instance in
            // place. A caller holding an earlier reference will see it cleared and refilled.
            get
            {
                GetAllHotSpotDevices();
                return _hotSpotDevices;
            }
        }

        /// <summary>
        /// Returns the List of hotspot stations.
        /// </summary>
        public ObservableCollection<HotSpotStation> HotSpotStations
        {
            get
            {
                return _hotSpotStations;
            }
        }
        
        /// <summary>
        /// Returns the shared device name by hotspot.
        /// </summary>
        public string SharedDevice
        {
            get
            {
                return _sharedDevice;
            }

            protected set
            {
                if (value != _sharedDevice)
                {
                    _sharedDevice = value;
                    OnPropertyChanged("SharedDevice");
                }
            }
        }

        /// <summary>
        /// Returns the shared device's type.
        /// </summary>
        public DeviceType SharedDeviceType
        {
            get
            {
                return _sharedDeviceType;
            }

            protected set
            {
                if (value != _sharedDeviceType)
                {
                    _sharedDeviceType = value;
                    OnPropertyChanged("SharedDeviceType");
                }
            }
        }

        /// <summary>
        /// Returns the shared device's network state.
        /// </summary>
        public DeviceState SharedInternetState
        {
            get
            {
                return _sharedInternetState;
            }

            protected set
            {
                if (value != _sharedInternetState)
                {
                    _sharedInternetState = value;
                    OnPropertyChanged("SharedInternetState");
                }
            }
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Used to set the hostednetwork details.
        /// </summary>
        /// <param name="networkName">Network name to be set to.</param>
        /// <param name="networkKey">Password to be set to.</param>
        /// <param name="authAlgorithm">Authentication algorithm value.</param>
        /// <param name="cipherAlgorithm">Cipher algorithm value.</param>
        public bool SetHostedNetworkDetails(string networkName, string networkKey, Dot11AuthAlgorithm authAlgorithm, Dot11CipherAlgorithm cipherAlgorithm)
        {
            Global.Log.TraceIn();

            bool ret = true;
            try
            {
                // Stop only acts when the hosted network is Started. It returns as soon as its
                // background thread begins, so the service call below can run while that stop is
                // still in progress.
                Stop();

                // The client limit always comes from the policy, never from the caller.
                _hotSpot.SetHostedNetworkDetails(networkName, networkKey, (uint)HotSpotPolicies.Instance.MaxHotSpotClients, (uint)authAlgorithm, (uint)cipherAlgorithm);

                // The cached details are updated only after the service accepted them. A throw
                // leaves the previous values and returns false.
                HostedNetWorkInformation.NetworkSsid = networkName;
                HostedNetWorkInformation.NetworkKey = networkKey;
                HostedNetWorkInformation.AuthenticationAlgorithm = authAlgorithm;
                HostedNetWorkInformation.CipherAlgorithm = cipherAlgorithm;
                NetworkName = networkName;
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                ret = false;
            }

            Global.Log.TraceOut();
            return ret;
        }
        
        /// <summary>
        /// Releases the event subscriptions and the wlan handle.
        /// </summary>
        public void Dispose()
        {
            if (OSInfo.IsWin7OrLater())
            {
                try
                {
                    HotSpotPolicies.Instance.PropertyChanged -= PolicyChanged;
                    General.Instance.PropertyChanged -= PreferenceChanged;
                    Wlan.Instance.PropertyChanged -= WlanPropertyChanged;
                    Lan.Instance.StateChanged -= LanStateChanged;
                    Wwan.Instance.StateChanged -= WwanStateChanged;
                    EthernetHelper.EthernetDeviceChanged -= LanDeviceChangeEvent;
                    // Errors during cleanup are logged at verbose level only, so Dispose never
                    // throws.
                    Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanCloseHandle(_wlanApiHandle, IntPtr.Zero));
                }
                catch (Exception ex)
                {
                    Global.Log.Verbose(ex.Message);
                }
            }
        }
        
        /// <summary>
        /// Method used to stop the hotspot.
        /// </summary>
        public bool Stop()
        {
            Global.Log.TraceIn();

            bool ret = true;

            try
            {
                // Stop checks the raw HostedNetworkState, while Start and Restart check the
                // combined State.
                if (HostedNetworkState == DeviceState.Started)
                {
                    UpdateHostedNetworkStatus(DeviceState.Stopping);

                    Thread _hotSpotStopThread = new Thread(new ThreadStart(StopHotSpot));
                    _hotSpotStopThread.IsBackground = true;
                    _hotSpotStopThread.Start();
                }
            }
            catch (Exception ex)
            {
                ret = false;
                Global.Log.Error(ex.Message);
            }

            Global.Log.TraceOut();
            return ret;
        }
        
        /// <summary>
        /// Method to start the hotspot.
        /// </summary>
        public bool Start()
        {
            Global.Log.TraceIn();

            bool ret = true;

            try
            {
                if (State == DeviceState.Stopped)
                {
                    string sharedDevice = GetSharingDeviceName();

                    // If the chosen name is not in the sharable list, nothing starts and true is
                    // still returned.
                    if (HotSpotDevices.ContainsKey(sharedDevice))
                    {
                        // The state moves to Starting before the thread runs. The service's later
                        // state notification then moves it to Started or Stopped.
                        UpdateHostedNetworkStatus(DeviceState.Starting);

                        Thread _hotSpotStartThread = new Thread(new ParameterizedThreadStart(StartHotSpot));
                        _hotSpotStartThread.IsBackground = true;
                        _hotSpotStartThread.Start(sharedDevice);
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateHostedNetworkStatus(DeviceState.Stopped);
                Global.Log.Error(ex.Message);
                ret = false;
            }

            Global.Log.TraceOut();
            return ret;
        }
        
        /// <summary>
        /// Method used to restart the hotspot.
        /// </summary>
        /// <param name="deviceName">Shared Device name.</param>
        public bool Restart(string deviceName)
        {
            Global.Log.TraceIn();

            bool ret = true;

            try
            {
                // Restart only works while the hotspot is Started and the new name is sharable. A
                // failure to create the thread puts the state back to Started.
                if (State == DeviceState.Started && HotSpotDevices.ContainsKey(deviceName))
                {
                    UpdateHostedNetworkStatus(DeviceState.Starting);

                    Thread _hotSpotStartThread = new Thread(new ParameterizedThreadStart(StartHotSpot));
                    _hotSpotStartThread.IsBackground = true;
                    _hotSpotStartThread.Start(deviceName);
                }
            }
            catch (Exception ex)
            {
                UpdateHostedNetworkStatus(DeviceState.Started);
                Global.Log.Error(ex.Message);
                ret = false;
            }

            Global.Log.TraceOut();
            return ret;
        }
        
        /// <summary>
        /// Method used to retrieve the device that should be shared.
        /// </summary>
        /// <returns>returns the device name.</returns>
        public string GetSharingDeviceName()
        {
            string deviceName = string.Empty;

            try
            {
                // In automatic mode, the first connected link wins in the order LAN, WLAN, WWAN.
                // If none is connected, the Unknown search tries all three in that same order.
                if (General.Instance.HotSpotSharedDevice == Strings.AutomaticSharedDeviceSelectionOption)
                {
                    DeviceType deviceType = DeviceType.Unknown;

                    if (Lan.Instance.State == DeviceState.Connected)
                    {
                        deviceType = DeviceType.Lan;
                    }
                    else if (Wlan.Instance.State == DeviceState.Connected)
                    {
                        deviceType = DeviceType.Wlan;
                    }
                    else if (Wwan.Instance.State == DeviceState.Connected)
                    {
                        deviceType = DeviceType.Wwan;
                    }

                    deviceName = GetSharingDeviceName(deviceType);
                }
                else
                {
                    deviceName = General.Instance.HotSpotSharedDevice;
                    // A saved device that is no longer sharable falls back to the same search as
                    // when no link is connected.
                    if (!HotSpotDevices.ContainsKey(deviceName))
                    {
                        deviceName = GetSharingDeviceName(DeviceType.Unknown);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            return deviceName;
        }

        /// <summary>
        /// Exercise the shutdown stop hotspot options.
        /// </summary>
        public void ExerciseShutdownStopHotSpotOptions()
        {
            // Stop runs on shutdown only if the hotspot is supported, enabled in preferences and
            // set to stop on shutdown.
            if (this.IsSupported && General.Instance.EnableHotSpot && HotSpotPreferences.Instance.ShutdownStopHotSpot.Value)
            {
                Stop();
            }
        }
        
        #endregion
        
        #region Event Handlers

        /// <summary>
        /// Method to handle the policy changed event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="arg">event arguments</param>
        private void PolicyChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "AllowHotSpot":
                    RefreshPolicies();
                    UpdateIsSupported();

                    if (IsSupported)
                    {
                        LoadHotSpotFromService();
                    }

                    // A policy change can arrive on any thread, so the state update is posted to
                    // the UI thread.
                    ProcessHelper.UiThreadTryInvoke(() => UpdateState());
                    break;
                case "MaxHotSpotClients":
                    // A new client limit is applied by rewriting the current details, which stops
                    // a running hotspot.
                    SetHostedNetworkDetails(HostedNetWorkInformation.NetworkSsid, HostedNetWorkInformation.NetworkKey, HostedNetWorkInformation.AuthenticationAlgorithm, HostedNetWorkInformation.CipherAlgorithm);
                    break;
                case "IsHotSpotEnabledByAdmin":
                    if (HotSpotPolicies.Instance.IsHotSpotEnabledByAdmin)
                    {
                        // When changed from 'Blocked' to 'Not Blocked', the admin might had changed the Max Hot Spot Clients policy
                        LoadHotSpotFromService();
                    }

                    ProcessHelper.UiThreadTryInvoke(() => UpdateState());
                    break;
            }
        }

        /// <summary>
        /// Method to handle the preference changed event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="arg">event arguments</param>
        private void PreferenceChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "EnableHotSpot":
                    ProcessHelper.UiThreadTryInvoke(() => UpdateState());
                    break;
            }
        }
        
        /// <summary>
        /// Method used to handle the Wlan property changed event.
        /// </summary>
        /// <param name="sender">The object the fired the event.</param>
        /// <param name="arg">Global info about the event.</param>
        private void WlanPropertyChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "Power":
                case "IsPowerEnabled":
                case "State":
                case "NetworkType":
                    ProcessHelper.UiThreadTryInvoke(() =>
                    {
                        UpdateIsSupported();
                        UpdateState();
                        UpdateInternetState();
                    });
                    break;
            }
        }

        /// <summary>
        /// Method used to handle the lan state change event.
        /// </summary>
        /// <param name="device">device object.</param>
        private void LanStateChanged(Device device)
        {
            UpdateInternetState();
        }

        /// <summary>
        /// Method used to handle the Wwan state change event.
        /// </summary>
        /// <param name="device">device object.</param>
        private void WwanStateChanged(Device device)
        {
            UpdateInternetState();
        }
        
        #endregion
        
        #region Local Methods

        /// <summary>
        /// Method used the update the device's state.
        /// </summary>
        private void UpdateState()
        {
            Global.Log.TraceIn();
            DeviceState state = DeviceState.NotPresent;

            if (IsSupported)
            {
                // Assume the WLAN state is what we want to represent until we discover otherwise
                state = HostedNetworkState;

                if (!IsSupported || !General.Instance.EnableHotSpot || !HotSpotPolicies.Instance.IsHotSpotEnabledByAdmin)
                {
                    state = DeviceState.NotPresent;
                }
                else
                {
                    // Translate hot spot state to junk that GUI is expecting
                    switch (Wlan.Instance.State)
                    {
                        case DeviceState.Connected:
                        case DeviceState.AdhocFormed:
                            // An ad hoc (Independent) WLAN connection reports the hotspot as
                            // Disabled.
                            if (Wlan.Instance.NetworkType == Wlan.Dot11BssType.Independent)
                            {
                                state = DeviceState.Disabled;
                            }

                            break;

                        case DeviceState.Unknown:
                        case DeviceState.Disabled:
                        case DeviceState.DisabledByBIOS:
                        case DeviceState.DisabledByWirelessButton:
                        case DeviceState.Off:
                        case DeviceState.DisabledByLanWanSwitching:
                        case DeviceState.DisabledByDeviceManager:
                        case DeviceState.DisabledByMobilityCenter:
                        case DeviceState.PoweringOff:
                        case DeviceState.PoweringOn:
                            state = DeviceState.Disabled;
                            break;

                        case DeviceState.NotPresent:
                        case DeviceState.On:
                        case DeviceState.DisabledBySimCardAccess:
                        case DeviceState.Disconnected:
                        case DeviceState.SystemPowerDown:
                        case DeviceState.InvalidDriver:
                        default:
                            break;
                    }
                }

                // If started and no Shared Connection, we've stopped
                if (state == DeviceState.Started)
                {
                    UpdateSharedDeviceDetails();

                    if (string.IsNullOrEmpty(SharedDevice))
                    {
                        state = DeviceState.Stopped;
                    }
                }
            }

            // Update our state (if different) and notify outside world             
            if (State != state)
            {
                State = state;
                ProcessState(state);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to process the state.
        /// </summary>
        /// <param name="state">Device's state.</param>
        private void ProcessState(DeviceState state)
        {
            // If HotSpot becomes unavailable then give shutdown stop HotSpot routine a scan to occur.
            if (state == DeviceState.Disabled || state == DeviceState.NotPresent)
            {
                // Stop only acts if the hosted network is still Started, so this is a no-op when
                // it has already stopped.
                Stop();
            }
            else if (state == DeviceState.Stopped)
            {
                // A Stopped state drops every listed client and forgets the shared link type.
                HotSpotStations.Clear();
                SharedDeviceType = DeviceType.Unknown;
            }
        }

        /// <summary>
        /// Method used to update is supported boolean variable.
        /// </summary>
        private void UpdateIsSupported()
        {
            Global.Log.TraceIn();

            // Any exception while the checks run leaves the hotspot unsupported.
            bool _supported = false;

            try
            {
                // Simplify policy process by setting a combination of flags
                if (OSInfo.IsWin7OrLater() &&
                    !OSInfo.IsStarterEdition() &&
                    HotSpotPolicies.Instance.AllowHotSpot &&
                    Wlan.Instance.State != DeviceState.NotPresent)
                {
                    _supported = true;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            IsSupported = _supported;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to add a station to the list.
        /// </summary>
        /// <param name="newStationState">variable to store the joined station</param>
        private void StationJoined(WlanHostedNetworkStationState newStationState)
        {
            Global.Log.TraceIn();

            bool _alreadyPresent = false;
            HotSpotStation _station = new HotSpotStation(newStationState);

            // Stations are matched by MAC address only, so a repeated join does not add a
            // duplicate.
            foreach(HotSpotStation existingStation in _hotSpotStations)
            {
                if (existingStation.MacAddress == _station.MacAddress)
                {
                    _alreadyPresent = true;
                    break;
                }
            }

            if (!_alreadyPresent)
            {
                _hotSpotStations.Add(_station);
            }
            
            Global.Log.TraceOut();
        }
        
        /// <summary>
        /// Method used to remove a station from the list.
        /// </summary>
        /// <param name="stationState">variable to store the left station's information</param>
        private void StationLeft(WlanHostedNetworkStationState stationState)
        {
            Global.Log.TraceIn();
                       
            HotSpotStation _station = new HotSpotStation(stationState);

            // The loop breaks right after Remove because continuing to enumerate a modified
            // collection throws.
            foreach (HotSpotStation existingStation in _hotSpotStations)
            {
                if (existingStation.MacAddress == _station.MacAddress)
                {
                    _hotSpotStations.Remove(existingStation);
                    break;
                }
            }
            
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method run on notification, queues for updates to continue on main UI thread.
        /// </summary>
        /// <param name="notifyData">callback information</param>
        /// <param name="context">notification context</param>
        private void OnHostedNetworkNotification(ref WlanNotificationData notifyData, IntPtr context)
        {
            // Hosted Network Notify Occured
            if (notifyData.notificationSource == WlanNotificationSource.HostedNetwork)
            {
                switch ((WlanHostedNetworkNotificationCode)notifyData.NotificationCode)
                {
                    case WlanHostedNetworkNotificationCode.WlanHostedNetworkStationStateChange:
                        // An empty payload or a null pointer is skipped, because PtrToStructure
                        // would read invalid memory.
                        if (notifyData.dataSize > 0 && notifyData.dataPtr != IntPtr.Zero)
                        {
                            WlanHostedNetworkStationStateChange stationStateChange = (WlanHostedNetworkStationStateChange)Marshal.PtrToStructure(notifyData.dataPtr, typeof(WlanHostedNetworkStationStateChange));

                            // Only the authenticated and unauthenticated states change the list.
                            // Any other auth state is ignored.
                            if (stationStateChange.NewState.AuthState == WlanHostedNetworkStationAuthState.WlanHostedNetworkStationStateAuthenticated)
                            {
                                // The struct is copied into the closure, so it stays valid after
                                // the native buffer is released. Station changes are posted to the
                                // UI thread because HotSpotStations is an ObservableCollection
                                // that the UI reads.
                                ProcessHelper.UiThreadTryInvoke(() => { StationJoined(stationStateChange.NewState); });
                            }
                            else if (stationStateChange.NewState.AuthState == WlanHostedNetworkStationAuthState.WlanHostedNetworkStationStateUnauthenticated)
                            {
                                ProcessHelper.UiThreadTryInvoke(() => { StationLeft(stationStateChange.NewState); });
                            }
                        }
                        break;

                    // Hosted Network State Changed
                    case WlanHostedNetworkNotificationCode.WlanHostedNetworkStateChange:
                        if (notifyData.dataSize > 0 && notifyData.dataPtr != IntPtr.Zero)
                        {
                            WlanHostedNetworkStateChange stateChange = (WlanHostedNetworkStateChange)Marshal.PtrToStructure(notifyData.dataPtr, typeof(WlanHostedNetworkStateChange));

                            // This calls the WlanHostedNetworkState overload, which maps the value
                            // to a DeviceState and then posts it to the UI thread.
                            UpdateHostedNetworkStatus(stateChange.NewState);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Method used to fetch all the devices' details.
        /// </summary>
        private void GetAllHotSpotDevices()
        {
            // The same lock is used by StartHotSpot and UpdateSharedDeviceDetailsThread.
            // UpdateSharedDeviceDetailsThread reads HotSpotDevices while it already holds the
            // lock. Monitor locks are reentrant, so that nested entry does not deadlock.
            lock (this)
            {
                Global.Log.TraceIn();

                try
                {
                    _hotSpotDevices.Clear();
                    // The Automatic entry is always first and has an empty description. As a
                    // result, the list is never empty, even when the service reports no devices.
                    _hotSpotDevices.Add(Strings.AutomaticSharedDeviceSelectionOption, string.Empty);

                    string hotSpotDevices = _hotSpot.SharableDevicesString;

                    if (!string.IsNullOrEmpty(hotSpotDevices))
                    {
                        hpSml hotSpotInformation = new hpSml(hotSpotDevices);
                        // The device count and the station count share the key "CNT", but they are
                        // read from different strings.
                        int deviceCount = Convert.ToInt32(hotSpotInformation.Get(parameterDeviceCount));

                        // Device keys are 1-based and built by prefixing the index. For example, a
                        // count of 2 reads "1NM", "1DSC", "2NM" and "2DSC".
                        for (int count = 1; count <= deviceCount; count++)
                        {
                            string deviceName = hotSpotInformation.Get(count + parameterDeviceName);
                            string deviceFriendlyName = hotSpotInformation.Get(count + parameterDeviceDescription);

                            if (!string.IsNullOrEmpty(deviceName))
                            {
                                deviceName = deviceName.Trim();

                                if (deviceName != string.Empty)
                                {
                                    // A LAN adapter is listed only when it is the active LAN
                                    // device. A WWAN adapter is listed only when a provider
                                    // profile exists and its carrier options do not disable the
                                    // mobile hotspot. Every other adapter is listed as is.
                                    if (EthernetHelper.IsLanAdapter(deviceFriendlyName))
                                    {
                                        if ((EthernetHelper.ActiveLanDevice != null) && (deviceFriendlyName == EthernetHelper.ActiveLanDevice.FriendlyName))
                                        {
                                            _hotSpotDevices.Add(deviceName, deviceFriendlyName);
                                        }
                                    }
                                    else if (EthernetHelper.IsWwanAdapter(deviceFriendlyName) && ProviderProfileManager.Instance.CurrentProviderProfile != null)
                                    {
                                        if ((ProviderProfileManager.Instance.CurrentProviderProfile.CarrierOptions & CarrierOptionsFlags.MobileHotSpotDisabled) == 0)
                                        {
                                            _hotSpotDevices.Add(deviceName, deviceFriendlyName);
                                        }
                                    }
                                    else
                                    {
                                        // Dictionary.Add throws on a duplicate name. The catch
                                        // then ends the scan and keeps only the entries added so
                                        // far.
                                        _hotSpotDevices.Add(deviceName, deviceFriendlyName);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to update the hotspot status.
        /// </summary>
        /// <param name="status">New state</param>
        private void UpdateHostedNetworkStatus(WlanHostedNetworkState status)
        {
            Global.Log.TraceIn();

            try
            {
                // Any WLAN state not listed below is reported as NotPresent.
                DeviceState newState = DeviceState.NotPresent;

                switch (status)
                {
                    case WlanHostedNetworkState.Active:
                        newState = DeviceState.Started;
                        break;

                    case WlanHostedNetworkState.Unavailable:
                        // For Unavailable, the service's own state value is cast straight to
                        // DeviceState, so both enums must share the same numbers.
                        newState = (DeviceState)_hotSpot.State;
                        break;

                    case WlanHostedNetworkState.Idle:
                        newState = DeviceState.Stopped;
                        break;
                }

                UpdateHostedNetworkStatus(newState);
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }

            Global.Log.TraceOut();
        }
                
        /// <summary>
        /// Method used to update the hotspot status.
        /// </summary>
        /// <param name="status">New state</param>
        public void UpdateHostedNetworkStatus(DeviceState status)
        {
            // All hosted state changes go through the UI thread, which serializes them with
            // UpdateState and the other handlers there.
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                HostedNetworkState = status;
                UpdateState();
            });
        }

        /// <summary>
        /// Method used to update the hosted network information.
        /// </summary>
        private void UpdateHostedNetworkInformation()
        {
            Global.Log.TraceIn();

            try
            {
                string hostedNetworkInformation = _hotSpot.HotSpotInformationString;

                if (!string.IsNullOrEmpty(hostedNetworkInformation))
                {
                    hpSml hotSpotInformation = new hpSml(hostedNetworkInformation);

                    int tempValue = Convert.ToInt32(hotSpotInformation.Get(parameterState));
                    // The numeric state is cast to WlanHostedNetworkState. A value outside the
                    // mapped cases becomes NotPresent.
                    UpdateHostedNetworkStatus((WlanHostedNetworkState)tempValue);

                    // The list is rebuilt from the service snapshot. StationJoined skips any MAC
                    // address that is already present.
                    HotSpotStations.Clear();

                    int stationCount = Convert.ToInt32(hotSpotInformation.Get(parameterStationCount));

                    // Station keys are 0-based, for example "0SST" and "0SMC" for the first
                    // station.
                    for (int count = 0; count < stationCount; count++)
                    {
                        WlanHostedNetworkStationState stationState;

                        tempValue = Convert.ToInt32(hotSpotInformation.Get(count + parameterStationState));
                        stationState.AuthState = (WlanHostedNetworkStationAuthState)tempValue;
                        string stationMacAddress = hotSpotInformation.Get(count + parameterStationMacAddress);
                        Dot11MacAddress newstationMac;
                        // The MAC address must have six colon-separated parts, each of which
                        // Convert.ToByte can read. Fewer parts or an unreadable part throws, and
                        // the catch stops loading the remaining stations.
                        string[] macParts = stationMacAddress.Split(':');
                        newstationMac.one = Convert.ToByte(macParts[0]);
                        newstationMac.two = Convert.ToByte(macParts[1]);
                        newstationMac.three = Convert.ToByte(macParts[2]);
                        newstationMac.four = Convert.ToByte(macParts[3]);
                        newstationMac.five = Convert.ToByte(macParts[4]);
                        newstationMac.six = Convert.ToByte(macParts[5]);
                        stationState.MacAddress = newstationMac;

                        hotSpotInformation.Get(count + parameterStationMacAddress);

                        StationJoined(stationState);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to refresh the policies.
        /// </summary>
        private bool RefreshPolicies()
        {
            Global.Log.TraceIn();
            bool ret = true;

            if (_hotSpot != null)
            {
                try
                {
                    _hotSpot.RefreshPolicies();
                    
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    // The error goes to the device error handler, but the handler's result does
                    // not change the return value.
                    DeviceException.HandleBadDeviceError(ex);
                    ret = false;
                }
            }

            Global.Log.TraceOut();
            return ret;
        }

        /// <summary>
        /// Method used to fetch the hosted network details from the service.
        /// </summary>
        private bool GetHostedNetworkDetails()
        {
            Global.Log.TraceIn();

            bool ret = true;
            uint authAlgorithm = 0;
            uint cipherAlgorithm = 0;
            string networkSsid = string.Empty;
            string networkKey = string.Empty;
            uint maxClients = 0;

            try
            {
                _hotSpot.GetHostedNetworkDetails(out networkSsid, out networkKey, out maxClients, out authAlgorithm, out cipherAlgorithm);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                ret = false;
                Global.Log.TraceOut();
                return ret;
            }

            // These assignments run only after the service call succeeded, so a failure keeps the
            // previously cached details.
            HostedNetWorkInformation.NetworkSsid = networkSsid;
            HostedNetWorkInformation.NetworkKey = networkKey;
            HostedNetWorkInformation.AuthenticationAlgorithm = (Dot11AuthAlgorithm)authAlgorithm;
            HostedNetWorkInformation.CipherAlgorithm = (Dot11CipherAlgorithm)cipherAlgorithm;
            NetworkName = networkSsid;

            // Reapply the details when the service's client limit differs from the policy
            if (General.Instance.EnableHotSpot && maxClients != HotSpotPolicies.Instance.MaxHotSpotClients)
            {
                SetHostedNetworkDetails(HostedNetWorkInformation.NetworkSsid, HostedNetWorkInformation.NetworkKey, HostedNetWorkInformation.AuthenticationAlgorithm, HostedNetWorkInformation.CipherAlgorithm);
            }

            Global.Log.TraceOut();
            return ret;
        }

        /// <summary>
        /// Method used to fetch the details from the service.
        /// </summary>
        private void LoadHotSpotFromService()
        {
            Global.Log.TraceIn();

            try
            {
                GetHostedNetworkDetails();
                UpdateHostedNetworkInformation();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to start the hotspot.
        /// </summary>
        /// <param name="deviceName">Shared device name</param>
        private void StartHotSpot(object deviceName)
        {
            Global.Log.TraceIn();

            lock (this)
            {
                try
                {
                    // The lock makes concurrent starts and restarts reach the service one at a
                    // time. A failure reports Stopped.
                    _hotSpot.StartHotSpot(deviceName.ToString());
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    UpdateHostedNetworkStatus(DeviceState.Stopped);
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to stop the hotspot.
        /// </summary>
        private void StopHotSpot()
        {
            Global.Log.TraceIn();
            try
            {
                _hotSpot.StopHotSpot();
                // Stations are cleared right after the service call succeeds, without waiting for
                // the state notification.
                ProcessHelper.UiThreadTryInvoke(() => HotSpotStations.Clear());
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                // A failed stop reports Started again, undoing the Stopping state set by Stop.
                UpdateHostedNetworkStatus(DeviceState.Started);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method used to fetch the device name that should be shared.
        /// </summary>
        /// <returns>returns device name.</returns>
        private string GetSharingDeviceName(DeviceType deviceType)
        {
            string deviceName = string.Empty;

            // With Unknown, a LAN match changes deviceType, so the WLAN and WWAN blocks are
            // skipped and the first match in the order LAN, WLAN, WWAN is kept.
            if (deviceType == DeviceType.Lan || deviceType == DeviceType.Unknown)
            {
                if (EthernetHelper.ActiveLanDevice != null)
                {
                    foreach (var item in HotSpotDevices)
                    {
                        // LAN names are compared ignoring case, while the WLAN description below
                        // must match exactly.
                        if (EthernetHelper.ActiveLanDevice.FriendlyName.Equals(item.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            deviceName = item.Key;
                            deviceType = DeviceType.Lan;
                            break;
                        }
                    }
                }
            }

            if (deviceType == DeviceType.Wlan || deviceType == DeviceType.Unknown)
            {
                foreach (var item in HotSpotDevices)
                {
                    if (Wlan.Instance.Description == item.Value)
                    {
                        deviceName = item.Key;
                        deviceType = DeviceType.Wlan;
                        break;
                    }
                }
            }

            if (deviceType == DeviceType.Wwan || deviceType == DeviceType.Unknown)
            {
                List<string> WwanNames = EthernetHelper.WwanDeviceNames;
                if (WwanNames != null)
                {
                    foreach (string name in WwanNames)
                    {
                        foreach (var item in HotSpotDevices)
                        {
                            if (name == item.Value)
                            {
                                deviceName = item.Key;
                                // The break only leaves the inner loop. When several WWAN names
                                // match, the last one in WwanDeviceNames is kept.
                                break;
                            }
                        }
                    }
                }
            }

            return deviceName;
        }

        /// <summary>
        /// Method used to update the shared device's network state.
        /// </summary>
        private void UpdateInternetState()
        {
            DeviceState newDeviceState = DeviceState.Unknown;

            switch (SharedDeviceType)
            {
                case DeviceType.Lan:
                    newDeviceState = Lan.Instance.State;
                    break;

                case DeviceType.Wlan:
                    newDeviceState = Wlan.Instance.State;
                    break;

                case DeviceType.Wwan:
                    newDeviceState = Wwan.Instance.State;
                    break;

                case DeviceType.Unknown:
                    // With an unknown link type, the current state is kept. The background lookup
                    // may later set both the type and the state.
                    UpdateSharedDeviceDetails();
                    newDeviceState = SharedInternetState;
                    break;
            }

            SharedInternetState = newDeviceState;
        }

        /// <summary>
        /// Method used to update details of the shared device.
        /// </summary>
        private void UpdateSharedDeviceDetails()
        {
            if (IsSupported)
            {
                try
                {
                    SharedDevice = _hotSpot.SharedDevice;

                    // A background thread is used because the lookup reads HotSpotDevices, which
                    // queries the service.
                    Thread hotspotUpdateSharedDeviceDetailsThread = new Thread(new ThreadStart(UpdateSharedDeviceDetailsThread));
                    hotspotUpdateSharedDeviceDetailsThread.IsBackground = true;
                    hotspotUpdateSharedDeviceDetailsThread.Start();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Method used to update details of the shared device.
        /// </summary>
        private void UpdateSharedDeviceDetailsThread()
        {
            try
            {
                lock (this)
                {
                    string sharedDevice = SharedDevice;
                    DeviceType sharedDeviceType = DeviceType.Unknown;
                    DeviceState internetState = DeviceState.Unknown;

                    if (!string.IsNullOrEmpty(sharedDevice))
                    {
                        Dictionary<string, string> hotspotDevices = HotSpotDevices;
                        if (hotspotDevices.ContainsKey(sharedDevice))
                        {
                            string description = hotspotDevices[sharedDevice];

                            if ((EthernetHelper.ActiveLanDevice != null) && (EthernetHelper.ActiveLanDevice.FriendlyName.Equals(description, StringComparison.OrdinalIgnoreCase)))
                            {
                                internetState = Lan.Instance.State;
                                sharedDeviceType = DeviceType.Lan;
                            }

                            // The Unknown check means a LAN match takes precedence over a WLAN or
                            // WWAN match.
                            if (internetState == DeviceState.Unknown && Wlan.Instance.Description.Equals(description, StringComparison.OrdinalIgnoreCase))
                            {
                                internetState = Wlan.Instance.State;
                                sharedDeviceType = DeviceType.Wlan;
                            }

                            if (internetState == DeviceState.Unknown)
                            {
                                List<string> wwanDevices = EthernetHelper.WwanDeviceNames;
                                if (wwanDevices != null)
                                {
                                    foreach (string wwanDevice in wwanDevices)
                                    {
                                        if (wwanDevice.Equals(description, StringComparison.OrdinalIgnoreCase))
                                        {
                                            internetState = Wwan.Instance.State;
                                            sharedDeviceType = DeviceType.Wwan;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    ProcessHelper.UiThreadTryInvoke(() =>
                    {
                        // The values are written, and UpdateState rerun, only when something
                        // changed. This ends the cycle in which UpdateState starts this lookup
                        // again.
                        if (SharedInternetState != internetState || SharedDeviceType != sharedDeviceType)
                        {
                            SharedInternetState = internetState;
                            SharedDeviceType = sharedDeviceType;
                            UpdateState();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Method used to respond on any change of LAN.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments containing new lan state.</param>
        private void LanDeviceChangeEvent(object sender, NetworkEventArgs e)
        {
            // When the active LAN changes while a LAN link is being shared, the hotspot restarts
            // only if the LAN now maps to a different sharable name.
            if (SharedDeviceType == DeviceType.Lan && State == DeviceState.Started)
            {
                string deviceName = GetSharingDeviceName(SharedDeviceType);
                if (!string.IsNullOrEmpty(deviceName))
                {
                    if (deviceName != HotSpot.Instance.SharedDevice)
                    {
                        ProcessHelper.UiThreadTryInvoke(() =>
                        {
                            HotSpot.Instance.Restart(deviceName);
                        });
                    }
                }
            }
        }
        #endregion
    }
}
