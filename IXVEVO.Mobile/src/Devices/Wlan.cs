/*
 * Wraps the machine's wireless adapter as a power-switchable device: power, connect and disconnect
 * calls go to a device object, and profiles and scan results come from the native WLAN API through
 * WlanApiWrapper. Every native call needs the client handle and the GUID of the first enumerated
 * interface, and each InterfaceGuid read runs that enumeration again. RefreshAvailableNetworks
 * merges the scan result with the stored profiles into one observable list, using the Profiles
 * getter and the signal-strength insertion helper. State changes, IP changes and signal changes go
 * to the UI thread, where UpdateProperties rebuilds IpAddress, NetworkName and NetworkType from
 * the device. Profile XML is built by GenerateProfileStringForNetwork and parsed back by
 * ProfileStringToNetwokInformation, so the element names and value strings in the two must stay in
 * step.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Windows;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using prireLor;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices
{
    public partial class Wlan : PowerDevice, IConnection, ISignal, IDisposable
    {
        /// <summary>
        /// Values 1 to 3 follow the native DOT11_BSS_TYPE numbering, so the raw BSS type from a
        /// scanned network can be cast straight to this enum in RefreshAvailableNetworks and cast
        /// back to uint for wlan.Connect.
        /// </summary>
        public enum Dot11BssType
        {
            Infrastructure = 1,
            Independent = 2,
            /// <summary>
            /// Any is also the value UpdateProperties reports when the adapter is neither connected
            /// nor in an ad hoc network.
            /// </summary>
            Any = 3,
            // The name the password dialog uses.
            Adhoc = Independent
        }

        /// <summary>
        /// Members carry the implicit values 0 to 5 and are passed to wlan.Connect as a uint, so
        /// reordering them changes the number that reaches the device.
        /// </summary>
        public enum ConnectionMode
        {
            Profile,
            TemporaryProfile,
            DiscoverySecure,
            DiscoveryUnsecure,
            Auto,
            Invalid,
            // The password dialog's names: an open network joined by its SSID alone, and a network
            // joined with a profile passed along and not stored.
            Temporary = DiscoveryUnsecure,
            /// <summary>
            /// Because these are aliases, Temporary equals 3 and TemporaryWithSsid equals 1, and a
            /// switch on this enum cannot list an alias next to the member it aliases.
            /// </summary>
            TemporaryWithSsid = TemporaryProfile
        }

        /// <summary>
        /// Only these two values exist, and FireUiPrompt forwards only them; the aliases below
        /// share their numbers and pass the same check.
        /// </summary>
        public enum UiPromptType
        {
            Connect,
            AlreadyConnectedWarning,
            // The names WindowManager uses for the same prompts.
            ShowWlanConnectionDialog = Connect,
            ConnectionWarningAlreadyConnected = AlreadyConnectedWarning
        }

        /// <summary>
        /// Returns the user's choice; for AlreadyConnectedWarning a false return stops Connect from
        /// showing the connect prompt.
        /// </summary>
        public delegate bool UiPromptHandler(UiPromptType type);

        /// <summary>
        /// Implicit values run from 0 for UnSecured to 5 for Rnsa; Rsna and None share the numbers
        /// of Rnsa and UnSecured.
        /// </summary>
        public enum SecurityType
        {
            UnSecured,
            Wep,
            WpaPsk,
            RsnaPsk,
            Wpa,
            Rnsa,
            // The names WindowManager and the password dialog use.
            Rsna = Rnsa,
            None = UnSecured
        }

        /// <summary>
        /// Default namespace of the WLANProfile root; GenerateProfileStringForNetwork writes it and
        /// ProfileStringToNetwokInformation binds it to the "ns" prefix for its XPath queries.
        /// </summary>
        private const string _profileNamespace = "http://www.microsoft.com/networking/WLAN/profile/v1";
        /// <summary>
        /// Device object behind power, state, IP, SSID and signal reads; Description,
        /// RefreshPolicies, InitializeInternalProperties and UpdateProperties skip their reads when
        /// it is null.
        /// </summary>
        private WLAN wlan = null;
        private string ipAddress = null;
        private string networkName = null;
        private Dot11BssType _networkType = Dot11BssType.Any;
        private uint signalStrengthBars = 0;
        /// <summary>
        /// Shared instance created once when the type is initialised.
        /// </summary>
        public static readonly Wlan Instance = new Wlan();

        private RelayCommand refreshButtonActionCommand;
        private RelayCommand openSettingsButtonActionCommand;
        /// <summary>
        /// Client handle passed as the first argument to every WlanApiWrapper call in this class.
        /// </summary>
        private IntPtr _wlanApiHandle;
        /// <summary>
        /// RefreshAvailableNetworks clears and refills this same collection, so anything bound to
        /// AvailableNetworks keeps one instance and sees the changes as collection events.
        /// </summary>
        private ObservableCollection<WlanNetworkInformation> _availableNetworks;
        /// <summary>
        /// Cleared and refilled on every read of Profiles rather than replaced.
        /// </summary>
        private ObservableCollection<WlanNetworkInformation> _profiles;
        /// <summary>
        /// Read and written only while holding _uiPromptCallbackLock; null means FireUiPrompt
        /// returns false without asking anyone.
        /// </summary>
        private UiPromptHandler _uiPromptCallback = null;
        private readonly object _uiPromptCallbackLock = new object();
        /// <summary>
        /// Last IP text read from the device, or an exception message when that read failed;
        /// UpdateProperties overwrites it from the device whenever the state is Connected or
        /// AdhocFormed.
        /// </summary>
        private string internalIpAddress;

        public override DeviceType Type
        {
            get
            {
                return DeviceType.Wlan;
            }
        }

        public override string Name
        {
            get
            {
                return Strings.DeviceNameWlan;
            }
        }

        public override string ShortName
        {
            get
            {
                return Strings.ShortDeviceNameWlan;
            }
        }

        /// <summary>
        /// Reports the device's own name, an empty string when there is no device object, or the
        /// exception text when reading the name fails, so a bound label shows the error instead of
        /// nothing.
        /// </summary>
        public override string Description
        {
            get
            {
                string description = string.Empty;
                if (wlan != null)
                {
                    try
                    {
                        description = wlan.DeviceName;
                    }
                    catch (Exception e)
                    {
                        Global.Log.Error(e.Message);
                        DeviceException.HandleBadDeviceError(e);
                        description = e.Message;
                    }
                }
                return description;
            }
        }

        /// <summary>
        /// Setters on this and the next three properties raise PropertyChanged only when the value
        /// really changes, so UpdateProperties can assign all of them on every pass without
        /// flooding bindings.
        /// </summary>
        public String IpAddress
        {
            get
            {
                return this.ipAddress;
            }

            protected set
            {
                if (this.ipAddress != value)
                {
                    this.ipAddress = value;
                    OnPropertyChanged("IpAddress");
                }
            }
        }

        public String NetworkName
        {
            get
            {
                return this.networkName;
            }

            protected set
            {
                if (this.networkName != value)
                {
                    this.networkName = value;
                    OnPropertyChanged("NetworkName");
                }
            }
        }

        public Dot11BssType NetworkType
        {
            get
            {
                return this._networkType;
            }

            protected set
            {
                if (this._networkType != value)
                {
                    this._networkType = value;
                    OnPropertyChanged("NetworkType");
                }
            }
        }

        public uint SignalStrengthBars
        {
            get
            {
                return this.signalStrengthBars;
            }

            protected set
            {
                if (this.signalStrengthBars != value)
                {
                    this.signalStrengthBars = value;
                    OnPropertyChanged("SignalStrengthBars");
                }
            }
        }

        /// <summary>
        /// Created on first read and cached; if construction throws, the field stays null and the
        /// getter returns null, and the next read tries again.
        /// </summary>
        public ICommand RefreshButtonActionCommand
        {
            get
            {
                try
                {
                    if (this.refreshButtonActionCommand == null)
                    {
                        // Runs a scan and then rebuilds the network list through
                        // RefreshButtonActionHandler; the command parameter is ignored.
                        this.refreshButtonActionCommand = new RelayCommand((param) => this.RefreshButtonActionHandler());
                    }
                }
                catch (Exception ex)
                {
                    this.refreshButtonActionCommand = null;
                    Global.Log.Error(ex.Message);
                }
                return this.refreshButtonActionCommand;
            }
        }

        public ICommand OpenSettingsButtonActionCommand
        {
            get
            {
                try
                {
                    if (this.openSettingsButtonActionCommand == null)
                    {
                        // Opens the operating system's network settings through
                        // OpenNetworkSettings; the command parameter is ignored.
                        this.openSettingsButtonActionCommand = new RelayCommand((param) => this.OpenNetworkSettings());
                    }
                }
                catch (Exception ex)
                {
                    this.openSettingsButtonActionCommand = null;
                    Global.Log.Error(ex.Message);
                }
                return this.openSettingsButtonActionCommand;
            }
        }

        public IntPtr WlanApiHandle
        {
            get
            {
                return this._wlanApiHandle;
            }
        }

        /// <summary>
        /// Each read calls the native enumeration anew and takes the first interface only, so on a
        /// machine with two adapters every call in this class targets whichever one the API lists
        /// first.
        /// </summary>
        private Guid InterfaceGuid
        {
            get
            {
                Guid guid = Guid.Empty;

                Global.Log.TraceIn();
                try
                {
                    IntPtr interfaceList;

                    // The native result is a header followed directly by an array of
                    // WlanInterfaceInfo records, which is why the first record is read at the
                    // pointer plus the header size.
                    Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanEnumInterfaces(_wlanApiHandle, IntPtr.Zero, out interfaceList));

                    WlanHeader wlanHeader = (WlanHeader)Marshal.PtrToStructure(interfaceList, typeof(WlanHeader));
                    // Pointer arithmetic is done on a 64-bit integer so the address survives on
                    // both 32-bit and 64-bit processes.
                    long listPtr = interfaceList.ToInt64() + Marshal.SizeOf(wlanHeader);

                    WlanInterfaceInfo firstInterface = (WlanInterfaceInfo)Marshal.PtrToStructure(new IntPtr(listPtr), typeof(WlanInterfaceInfo));
                    // On any exception the guid stays Guid.Empty, and that empty GUID is what the
                    // caller passes on to the native call.
                    guid = firstInterface.InterfaceGuid;
                    WlanApiWrapper.WlanFreeMemory(interfaceList);
                }
                catch (Exception e)
                {
                    Global.Log.Error(e.Message);
                }
                Global.Log.TraceOut();
                return guid;
            }
        }

        public ObservableCollection<WlanNetworkInformation> AvailableNetworks
        {
            get
            {
                return this._availableNetworks;
            }
        }

        /// <summary>
        /// Each read fetches the profile list, then for every entry fetches that profile's XML and
        /// parses it, so one read makes one list call plus one XML fetch per profile, and each of
        /// those calls re-enumerates interfaces.
        /// </summary>
        public ObservableCollection<WlanNetworkInformation> Profiles
        {
            get
            {
                // Clearing first means a failure part way leaves only the profiles read before the
                // failure in the collection.
                this._profiles.Clear();
                IntPtr profileList = IntPtr.Zero;
                Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanGetProfileList(_wlanApiHandle, InterfaceGuid, IntPtr.Zero, out profileList));
                try
                {
                    WlanHeader wlanHeader = (WlanHeader)Marshal.PtrToStructure(profileList, typeof(WlanHeader));
                    long listPtr = profileList.ToInt64() + Marshal.SizeOf(wlanHeader);
                    // Records are laid out back to back after the header, so the pointer advances
                    // by Marshal.SizeOf of one record per loop; TotalItems bounds the walk.
                    for (int i = 0; i < wlanHeader.TotalItems; ++i)
                    {
                        WlanProfileInfo profileInfo = (WlanProfileInfo)Marshal.PtrToStructure(new IntPtr(listPtr), typeof(WlanProfileInfo));
                        String profileXmlString = GetProfileXmlString(profileInfo.ProfileName);
                        // Returns null when the XML does not parse, and that null is still added
                        // to the collection below.
                        WlanNetworkInformation profile = ProfileStringToNetwokInformation(profileXmlString);
                        // Worked case: a profile containing <nonBroadcast>true</nonBroadcast> with
                        // <connectionMode>manual</connectionMode> gets the flag; the same profile
                        // with auto does not.
                        if (profile != null && !String.IsNullOrEmpty(profileXmlString) && profileXmlString.Contains("<nonBroadcast>true</nonBroadcast>")
                            && !profileXmlString.Contains("<connectionMode>auto</connectionMode>")) // There's no attribute for whether a network is secure or unsecure. 
                        {
                            profile.IsBroadcastProfile = true;  // So assume that secure networks connect automatically and unsecure don't. 
                        }
                        _profiles.Add(profile);
                        listPtr += Marshal.SizeOf(profileInfo);
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                }
                finally
                {
                    // The native list is freed in finally so it is released even when a profile
                    // fetch or parse throws inside the loop.
                    WlanApiWrapper.WlanFreeMemory(profileList);
                }
                return this._profiles;
            }
        }

        /// <summary>
        /// Chooses the direction from the current Power value and returns whatever PowerOn or
        /// PowerOff returns.
        /// </summary>
        public override bool PowerToggle()
        {
            //
            // If radio switch is off and power should be toggled, turn the power on.
            // Else turn the power off.
            //
            if (!Power)
            {
                return PowerOn();
            }
            else
            {
                return PowerOff();
            }
        }

        /// <summary>
        /// Reports PoweringOn only when the radio is off and power switching is enabled; in every
        /// other case it still writes Power = true, so it can be used to force the radio on.
        /// </summary>
        public override bool PowerOn()
        {
            Global.Log.TraceIn();
            bool success = true;
            // The state is captured before anything changes so the catch block can put it back if
            // the write to the device fails.
            DeviceState oldState = this.State;
            try
            {
                if (!wlan.Power && this.IsPowerEnabled)
                {
                    InternalStateChanged((uint)DeviceState.PoweringOn);
                    Global.Log.Information("Powering on");
                }
                else
                {
                    Global.Log.Information("Forcing power on");
                }
                wlan.Power = true;
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                // Errors the bad-device handler does not consume are shown to the user; either way
                // the method returns false.
                if (!DeviceException.HandleBadDeviceError(e))
                {
                    DeviceException.ShowError(this, e);
                }
                InternalStateChanged((uint)oldState);
                success = false;
            }
            Global.Log.TraceOut("Returning: {0}", success);
            return success;
        }

        /// <summary>
        /// Mirror of PowerOn: reports PoweringOff only when the radio is on and power switching is
        /// enabled, otherwise logs a forced power off, and always attempts Power = false.
        /// </summary>
        public override bool PowerOff()
        {
            Global.Log.TraceIn();
            bool success = true;
            DeviceState oldState = this.State;
            try
            {
                if (wlan.Power && this.IsPowerEnabled)
                {
                    InternalStateChanged((uint)DeviceState.PoweringOff);
                    Global.Log.Information("Powering off");
                }
                else
                {
                    Global.Log.Information("Forcing power off");
                }
                wlan.Power = false;
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                if (!DeviceException.HandleBadDeviceError(e))
                {
                    DeviceException.ShowError(this, e);
                }
                // Restores the state seen on entry, undoing the PoweringOff report if the device
                // rejected the change.
                InternalStateChanged((uint)oldState);
                success = false;
            }
            Global.Log.TraceOut("Returning {0}", success);
            return success;
        }

        /// <summary>
        /// Returns true when there is no device object or the refresh succeeds, false only when the
        /// device call throws; the error is logged at information level.
        /// </summary>
        public bool RefreshPolicies()
        {
            Global.Log.TraceIn();
            bool success = true;
            if (wlan != null)
            {
                try
                {
                    wlan.RefreshPolicies();
                }
                catch (Exception e)
                {
                    Global.Log.Information(e.Message);
                    DeviceException.HandleBadDeviceError(e);
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Casts both enums to their numeric values for the device call, so the enum numbering
        /// above is what reaches the device; any exception becomes a false return.
        /// </summary>
        public bool Connect(ConnectionMode connectionMode, Dot11BssType type, String ProfileName)
        {
            Global.Log.TraceIn();
            bool success = true;
            try
            {
                wlan.Connect((uint)connectionMode, (uint)type, ProfileName);
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                success = false;
            }
            Global.Log.TraceOut("Returning: {0}", success);
            return success;
        }

        /// <summary>
        /// Acts only when the device reports Disconnected; in any other state it does nothing and
        /// shows no prompt.
        /// </summary>
        public bool Connect()
        {
            Global.Log.TraceIn();
            bool success = false;
            bool result = true;
            try
            {
                if (this.State == DeviceState.Disconnected)
                {
                    // The list is rebuilt before any prompt runs, so a prompt handler reading
                    // AvailableNetworks sees this scan's result.
                    this.RefreshAvailableNetworks();

                    // Only show the already connected warning dialog if we are currently connected to a network.
                    if (All.Instance.IsNetworkAvailable)
                    {
                        // When some network is already available, the user's answer to the warning
                        // decides whether the connect prompt follows; with no handler registered
                        // the answer is false and nothing more is shown.
                        result = FireUiPrompt(UiPromptType.AlreadyConnectedWarning);
                    }

                    if (result)
                    {
                        FireUiPrompt(UiPromptType.Connect);
                    }
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                if (!DeviceException.HandleBadDeviceError(e))
                {
                    DeviceException.ShowError(this, e);
                }
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Asks the device to disconnect only in Connected, Discovering or AdhocFormed; in other
        /// states it is a no-op that returns true.
        /// </summary>
        public bool Disconnect()
        {
            Global.Log.TraceIn();
            bool success = true;
            try
            {
                if (this.State == DeviceState.Connected || this.State == DeviceState.Discovering || this.State == DeviceState.AdhocFormed)
                {
                    wlan.Disconnect();
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                if (!DeviceException.HandleBadDeviceError(e))
                {
                    DeviceException.ShowError(this, e);
                }
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Picks the launcher by OS version: on XP the control panel applet through control.exe in
        /// the system folder, otherwise explorer.exe with a shell path argument; nothing starts if
        /// the chosen executable is missing, and errors are only logged.
        /// </summary>
        public void OpenNetworkSettings()
        {
            Global.Log.TraceIn();
            try
            {
                
                String executable = String.Empty;
                String arguments = String.Empty;
                
                if (OSInfo.IsWinXP())
                {
                    executable = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\control.exe";
                    arguments = "ncpa.cpl";
                }
                else
                {
                    executable = Environment.GetEnvironmentVariable("SystemRoot") + @"\explorer.exe";
                    arguments = @"shell:::{1fa9085f-25a2-489b-85d4-86326eedcd87}";
                }

                if (File.Exists(executable))
                {
                    Process.Start(executable, arguments);
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Builds the list in three passes: scan entries grouped by SSID, unprofiled networks
        /// placed by signal strength, then profiled networks placed at the top in profile order.
        /// </summary>
        public void RefreshAvailableNetworks()
        {
            // Cleared before the try, so if the native call fails the list stays empty rather than
            // showing the previous scan.
            AvailableNetworks.Clear();
            Global.Log.TraceIn();
            try
            {
                IntPtr networkList = IntPtr.Zero;
                Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanGetAvailableNetworkList(_wlanApiHandle, InterfaceGuid, 0, IntPtr.Zero, out networkList));
                WlanHeader wlanHeader = (WlanHeader)Marshal.PtrToStructure(networkList, typeof(WlanHeader));
                // Offset by the header size, as in the other list walks; each record is read at
                // the current pointer and the pointer then moves by one record size.
                long listPtr = networkList.ToInt64() + Marshal.SizeOf(typeof(WlanHeader));

                Dictionary<String, WlanNetworkInformation> ssidMap = new Dictionary<String, WlanNetworkInformation>();
                for (int i = 0; i < wlanHeader.TotalItems; ++i)
                {
                    WlanAvailableNetworkBody network = (WlanAvailableNetworkBody)Marshal.PtrToStructure(new IntPtr(listPtr), typeof(WlanAvailableNetworkBody));
                    listPtr += Marshal.SizeOf(typeof(WlanAvailableNetworkBody));

                    String networkSsid = GetStringForSsid(network.Ssid);
                    // Entries whose SSID decodes to an empty string are dropped and never reach
                    // the list.
                    if (!String.IsNullOrEmpty(networkSsid))
                    {
                        WlanNetworkInformation availableNetwork = new WlanNetworkInformation();
                        availableNetwork.NetworkSsid = networkSsid;
                        availableNetwork.ProfileName = network.ProfileName;
                        availableNetwork.Type = (Dot11BssType)network.NetworkBssType;
                        availableNetwork.SignalStrength = network.SignalStrength;
                        availableNetwork.AuthenticationAlgorithm = (Dot11AuthAlgorithm)network.dot11DefaultAuthAlgorithm;
                        // The raw native numbers are cast directly to the algorithm enums, which
                        // GenerateProfileStringForNetwork later switches on to choose the XML
                        // security values.
                        availableNetwork.CipherAlgorithm = (Dot11CipherAlgorithm)network.dot11DefaultCipherAlgorithm;

                        // Multiple entires of the same SSID may exist.  In this case, prefer the one with a profile name.
                        if (ssidMap.ContainsKey(networkSsid))
                        {
                            // If the existing entry has no profile name, remove it and enter the new one.
                            if (String.IsNullOrEmpty(ssidMap[networkSsid].ProfileName))
                            {
                                // Remove then Add replaces the entry; example: SSID "A" first seen
                                // with no profile name and then seen with profile "A" ends up
                                // stored with the profiled record, while a later unprofiled
                                // duplicate is ignored.
                                ssidMap.Remove(networkSsid);
                                ssidMap.Add(networkSsid, availableNetwork);
                            }
                        }
                        else
                        {
                            ssidMap.Add(networkSsid, availableNetwork);
                        }
                    }
                }

                // Freed only after every record has been copied into managed objects, since the
                // structs above are read directly from this buffer.
                WlanApiWrapper.WlanFreeMemory(networkList);

                // Now add these items to the available networks list, order them by Signal Strength.
                // Profiles with no associated network will be added in the order they are defined when iterating through the Profiles list.
                foreach (KeyValuePair<String, WlanNetworkInformation> kvp in ssidMap)
                {
                    // Profiled entries are skipped here because the profile pass below places
                    // them.
                    if (String.IsNullOrEmpty(kvp.Value.ProfileName))
                    {
                        // Equal signal strengths keep the order in which the dictionary yields
                        // them, as the helper inserts before the first strictly weaker entry.
                        this.InsertAvailableNetworkInSignalStrengthOrder(kvp.Value);
                    }
                }

                // For the list of profiles, add the broadcast profiles and those contained in the available networks list
                //  to the top of the available networks list.
                int iPos = 0;
                // Reading Profiles here queries and parses every stored profile again, so each
                // refresh costs a full profile reload.
                foreach (WlanNetworkInformation element in Profiles)
                {
                    if (element.IsBroadcastProfile)
                    {
                        // iPos grows with every insert, so profiled entries stay in the order the
                        // profile list gives them and all sit above the signal-ordered unprofiled
                        // entries.
                        AvailableNetworks.Insert(iPos++, element);
                    }
                    else if (ssidMap.ContainsKey(element.NetworkSsid))
                    {
                        // The scanned record is inserted rather than the profile record, so the
                        // entry carries the live signal strength and the scanned algorithms.
                        AvailableNetworks.Insert(iPos++, ssidMap[element.NetworkSsid]);
                    }
                }

                ssidMap.Clear();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Only one handler is held; registering replaces any earlier handler.
        /// </summary>
        public void RegisterUiPromptCallback(UiPromptHandler handler)
        {
            lock (_uiPromptCallbackLock)
            {
                _uiPromptCallback = handler;
            }
        }

        public void UnregisterUiPromptCallback()
        {
            lock (_uiPromptCallbackLock)
            {
                _uiPromptCallback = null;
            }
        }

        /// <summary>
        /// The handler is called while the lock is held, so Register or Unregister from another
        /// thread waits until the handler returns, while calls from the same thread re-enter
        /// because C# lock is re-entrant.
        /// </summary>
        public bool FireUiPrompt(UiPromptType type)
        {
            bool result = false;
            Global.Log.Verbose("FireUiPrompt: " + type);
            lock (_uiPromptCallbackLock)
            {
                // Every defined value, aliases included, passes this check; any other number cast
                // to the enum returns false without calling the handler.
                if (type == UiPromptType.Connect || type == UiPromptType.AlreadyConnectedWarning)
                {
                    if (_uiPromptCallback != null)
                    {
                        result = _uiPromptCallback(type);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Passes null for the security string argument and overwrite through unchanged; the native
        /// reason code is not returned, and any failure is logged at verbose level and turned into
        /// false.
        /// </summary>
        public bool SetProfile(WlanProfileFlags flags, String profileXml, bool overwrite)
        {
            uint reasonCode = 0;

            bool success = true;
            try
            {
                Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanSetProfile(_wlanApiHandle,
                                                                                InterfaceGuid,
                                                                                flags,
                                                                                profileXml,
                                                                                null,
                                                                                overwrite,
                                                                                IntPtr.Zero,
                                                                                out reasonCode));
            }
            catch (Exception e)
            {
                success = false;
                Global.Log.Verbose(e.Message);
            }

            return success;
        }

        /// <summary>
        /// Deletes the named profile on the first interface only; a failure, such as a missing
        /// name, is logged at verbose level and returns false.
        /// </summary>
        public bool DeleteProfile(String profileName)
        {
            bool success = true;
            try
            {
                Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanDeleteProfile(_wlanApiHandle, InterfaceGuid, profileName, IntPtr.Zero));
            }
            catch (Exception e)
            {
                success = false;
                Global.Log.Verbose(e.Message);
            }

            return success;
        }

        /// <summary>
        /// Only disabled, off and powering-off states count as allowed; Connected, PoweringOn,
        /// Unknown and every other state return false.
        /// </summary>
        public override bool StateIsAllowableInAirplaneMode(DeviceState state)
        {
            bool allowed = false;
            switch (state)
            {
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.DisabledByMobilityCenter:
                case DeviceState.PoweringOff:
                    allowed = true;
                    break;
                default:
                    allowed = false;
                    break;
            }
            return allowed;
        }

        /// <summary>
        /// Maps a 0 to 100 percentage to 0 to 5 bars with strict lower bounds: 85 gives 5 and
        /// Excellent, 61 gives 4, exactly 60 gives 3, 21 gives 2, 1 gives 1 and Poor, 0 gives 0 and
        /// Poor, and 150 is first clamped to 100 and gives 5.
        /// </summary>
        public void GetSingnalStrengthBarAndDescription(uint signalStrength,
                                                             out uint signalStrengthBars,
                                                             out string signalStrengthDescription)
        {
            Global.Log.TraceIn();
            if (signalStrength < 0)
            {
                signalStrength = 0;
            }

            if (signalStrength > 100)
            {
                signalStrength = 100;
            }

            if (signalStrength > 80)
            {
                signalStrengthBars = 5;
                signalStrengthDescription = Strings.SignalStrengthExcellent;
            }
            else if (signalStrength > 60)
            {
                signalStrengthBars = 4;
                signalStrengthDescription = Strings.SignalStrengthVeryGood;
            }
            else if (signalStrength > 40)
            {
                signalStrengthBars = 3;
                signalStrengthDescription = Strings.SignalStrengthGood;
            }
            else if (signalStrength > 20)
            {
                signalStrengthBars = 2;
                // The two-bar band uses the same Good text as three bars, so only the bar count
                // tells them apart.
                signalStrengthDescription = Strings.SignalStrengthGood;
            }
            else if (signalStrength > 0)
            {
                signalStrengthBars = 1;
                signalStrengthDescription = Strings.SignalStrengthPoor;
            }
            else // signalStrength == 0
            {
                signalStrengthBars = 0;
                signalStrengthDescription = Strings.SignalStrengthPoor;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Reads the device state first because the IP read depends on it; if the state read fails,
        /// the state becomes Unknown and no IP is read.
        /// </summary>
        private void InitializeInternalProperties()
        {
            Global.Log.TraceIn();
            if (wlan != null)
            {
                try
                {
                    this.State = (DeviceState)wlan.State;
                }
                catch (Exception e)
                {
                    Global.Log.Error(e.Message);
                    if (!DeviceException.HandleBadDeviceError(e))
                    {
                        DeviceException.ShowError(this, e);
                    }
                    this.State = DeviceState.Unknown;
                }

                try
                {
                    this.internalIpAddress = String.Empty;
                    if (this.State == DeviceState.Connected)
                    {
                        this.internalIpAddress = wlan.IpAddress;
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Error(e.Message);
                    DeviceException.HandleBadDeviceError(e);
                    // The exception text is stored in place of an address, so later displays of
                    // this field may show an error message.
                    this.internalIpAddress = e.Message;
                }
            }
            // Runs even when there is no device object, which then publishes empty values for the
            // current state.
            UpdateProperties();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Builds a complete profile XML document for the network and returns it as a string, or an
        /// empty string when the network's authentication and cipher pair is not one of the
        /// supported combinations.
        /// </summary>
        public string GenerateProfileStringForNetwork(WlanNetworkInformation networkInfo, string password, bool isConnectAutomatic)
        {
            bool success = false;

            // The SSID text serves as both the profile name and the SSID name, so the profile is
            // created under the network's own name.
            String profileName = networkInfo.NetworkSsid;

            XmlDocument profileDocument = new XmlDocument();
            // Write the xml declaration
            XmlDeclaration xmlDecleration = profileDocument.CreateXmlDeclaration("1.0", null, null);
            profileDocument.AppendChild(xmlDecleration);
            // Write the root element
            XmlElement rootElement = profileDocument.CreateElement("WLANProfile");
            // Written as a plain attribute, so the namespace appears on the root when serialised
            // while child elements are created without a namespace URI.
            rootElement.SetAttribute("xmlns", _profileNamespace);
            profileDocument.AppendChild(rootElement);
            // Write NetworkName
            XmlElement nameElement = profileDocument.CreateElement("name");
            nameElement.InnerText = profileName;
            rootElement.AppendChild(nameElement);
            // Write SSIDConfig
            XmlElement SSIDConfigElement = profileDocument.CreateElement("SSIDConfig");
            XmlElement ssidElement = profileDocument.CreateElement("SSID");
            nameElement = profileDocument.CreateElement("name");
            nameElement.InnerText = profileName;
            ssidElement.AppendChild(nameElement);
            SSIDConfigElement.AppendChild(ssidElement);
            // Probably doesn't need to be written, but it doesn't hurt
            rootElement.AppendChild(SSIDConfigElement);
            // Write connectionType
            String connectionType = "ESS";
            // Only Independent becomes IBSS; Infrastructure and Any both become ESS.
            if (networkInfo.Type == Dot11BssType.Independent)
            {
                connectionType = "IBSS";
            }
            XmlElement connectionTypeElement = profileDocument.CreateElement("connectionType");
            connectionTypeElement.InnerText = connectionType;
            rootElement.AppendChild(connectionTypeElement);
            // Write connectionMode
            String connectionMode = "manual";
            if (isConnectAutomatic)
            {
                connectionMode = "auto";
            }
            XmlElement connectionModeElement = profileDocument.CreateElement("connectionMode");
            connectionModeElement.InnerText = connectionMode;
            rootElement.AppendChild(connectionModeElement);
            // Write MSM Child
            XmlElement msmElement = profileDocument.CreateElement("MSM");
            rootElement.AppendChild(msmElement);
            XmlElement securityElement = profileDocument.CreateElement("security");
            msmElement.AppendChild(securityElement);
            XmlElement authEncryptionElement = profileDocument.CreateElement("authEncryption");
            securityElement.AppendChild(authEncryptionElement);
            XmlElement authenticationElement = profileDocument.CreateElement("authentication");
            authEncryptionElement.AppendChild(authenticationElement);
            XmlElement encryptionElement = profileDocument.CreateElement("encryption");
            authEncryptionElement.AppendChild(encryptionElement);
            XmlElement useOneXElement = profileDocument.CreateElement("useOneX");
            // authentication, encryption and useOneX are appended empty here and filled in by the
            // switch below; a combination the switch does not handle leaves them empty, and the
            // result is then discarded.
            authEncryptionElement.AppendChild(useOneXElement);
            
            // Optional password
            XmlElement sharedKeyElement = profileDocument.CreateElement("sharedKey");
            XmlElement keyTypeElement = profileDocument.CreateElement("keyType");
            keyTypeElement.InnerText = "passPhrase";
            sharedKeyElement.AppendChild(keyTypeElement);
            XmlElement protectedElement = profileDocument.CreateElement("protected");
            protectedElement.InnerText = "false";
            sharedKeyElement.AppendChild(protectedElement);
            XmlElement keyMaterialElement = profileDocument.CreateElement("keyMaterial");
            // The password is written as plain key material because protected is false; for WEP
            // the key type is switched to networkKey below, for PSK it stays passPhrase.
            keyMaterialElement.InnerText = password;
            sharedKeyElement.AppendChild(keyMaterialElement);
            /*
            conflicting rules 1 (should ignore security element):
            For security.authEncryption.authentication indicates
            (open or shared) and encryption is none or WEP and  security.useOneX is false
            AND if this is WEB with shared then there is security.sharedKey

            conflicting rules 2 (with security element)
            For security.authEncryption.authentication = WPA2
            (which mean either WPA or WPA2) or WPA2PSK
            and encryption (one of none, WEP, TKIP, AES) is display
            and security.useOneX existed with (false or true)
            */

            /*
            setting the password or key could be complicated and "conflicting"
            but in order to make the correct security setting
            first we need security algorithm.
            Then based on the algorithm setting value

            ENCRYPTION ALGORITHM          AUTH ALGORITHM          VALUE

            DOT11_CIPHER_ALGO_NONE (0x00) DOT11_AUTH_ALGO_80211_OPEN (0x01)    "open" & none & false
            DOT11_CIPHER_ALGO_WEP  (0x01) DOT11_AUTH_ALGO_80211_SHARED (0x02)  "shared" & "WEP" & false && sharedKey + protected(false) + keyType (networkKey) + keyMaterial (password or media list)
            DOT11_CIPHER_ALGO_WEP  (0x01) DOT11_AUTH_ALGO_80211_OPEN (0x01)    "open" & "WEP" & false && sharedKey
            DOT11_CIPHER_ALGO_TKIP (0x02) DOT11_AUTH_ALGO_WPA        (0x03)    "WPA" & "TKIP" & false
            DOT11_CIPHER_ALGO_AES  (0x04) DOT11_AUTH_ALGO_WPA        (0x03)    "WPA" & "AES" & false
            DOT11_CIPHER_ALGO_TKIP (0x02) DOT11_AUTH_ALGO_RSNA       (0x06)    "WPA2" & "TKIP" & false
            DOT11_CIPHER_ALGO_AES  (0x04) DOT11_AUTH_ALGO_RSNA       (0x06)    "WPA2" & "AES" & false
            DOT11_CIPHER_ALGO_TKIP (0x02) DOT11_AUTH_ALGO_WPA_PSK    (0x04)    "WPAPSK" & "TKIP" & false & sharedKey
            DOT11_CIPHER_ALGO_AES  (0x04) DOT11_AUTH_ALGO_WPA_PSK    (0x04)    "WPAPSK" & "AES" & false & sharedKey
            DOT11_CIPHER_ALGO_TKIP (0x02) DOT11_AUTH_ALGO_RSNA_PSK   (0x07)    "WPA2PSK" & "TKIP" & false & sharedKey 
            DOT11_CIPHER_ALGO_AES  (0x04) DOT11_AUTH_ALGO_RSNA_PSK   (0x07)    "WPA2PSK" & "AES" & false & sharedKey 
            */


            switch (networkInfo.AuthenticationAlgorithm)
            {
                // Open authentication supports only no cipher or WEP; open with TKIP or AES leaves
                // success false and yields an empty string.
                case Dot11AuthAlgorithm.Ieee80211Open:
                    switch (networkInfo.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.None:
                            authenticationElement.InnerText = "open";
                            encryptionElement.InnerText = "none";
                            useOneXElement.InnerText = "false";
                            success = true;
                            break;
                        case Dot11CipherAlgorithm.Wep:
                            authenticationElement.InnerText = "open";
                            encryptionElement.InnerText = "WEP";
                            useOneXElement.InnerText = "false";
                            keyTypeElement.InnerText = "networkKey";
                            securityElement.AppendChild(sharedKeyElement);
                            success = true;
                            break;
                    }
                    break;
                // Shared-key authentication is accepted only with WEP; every other cipher falls
                // through with success false.
                case Dot11AuthAlgorithm.Ieee80211SharedKey:
                    switch (networkInfo.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.Wep:
                            authenticationElement.InnerText = "shared";
                            encryptionElement.InnerText = "WEP";
                            useOneXElement.InnerText = "false";
                            keyTypeElement.InnerText = "networkKey";
                            securityElement.AppendChild(sharedKeyElement);
                            success = true;
                            break;
                    }
                    break;
                case Dot11AuthAlgorithm.Wpa:
                    authenticationElement.InnerText = "WPA";
                    useOneXElement.InnerText = "false";
                    switch (networkInfo.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.Tkip:
                            encryptionElement.InnerText = "TKIP";
                            success = true;
                            break;
                        case Dot11CipherAlgorithm.Aes:
                            encryptionElement.InnerText = "AES";
                            success = true;
                            break;
                    }
                    break;

                // The RSNA algorithm maps to the profile value WPA2 with no shared key, matching
                // the enterprise rows of the table above.
                case Dot11AuthAlgorithm.RSNA:
                    authenticationElement.InnerText = "WPA2";
                    useOneXElement.InnerText = "false";
                    switch (networkInfo.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.Tkip:
                            encryptionElement.InnerText = "TKIP";
                            success = true;
                            break;
                        case Dot11CipherAlgorithm.Aes:
                            encryptionElement.InnerText = "AES";
                            success = true;
                            break;
                    }
                    break;

                case Dot11AuthAlgorithm.WpaPsk:
                    authenticationElement.InnerText = "WPAPSK";
                    useOneXElement.InnerText = "false";
                    // For the PSK cases the key is attached before the cipher is checked, but an
                    // unsupported cipher still leaves success false, so the document is never
                    // returned.
                    securityElement.AppendChild(sharedKeyElement);
                    switch (networkInfo.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.Tkip:
                            encryptionElement.InnerText = "TKIP";
                            success = true;
                            break;
                        case Dot11CipherAlgorithm.Aes:
                            encryptionElement.InnerText = "AES";
                            success = true;
                            break;
                    }
                    break;

                // Example: RsnaPsk with Aes produces authentication WPA2PSK, encryption AES,
                // useOneX false and a sharedKey of keyType passPhrase holding the password.
                case Dot11AuthAlgorithm.RsnaPsk:
                    authenticationElement.InnerText = "WPA2PSK";
                    useOneXElement.InnerText = "false";
                    securityElement.AppendChild(sharedKeyElement);
                    switch (networkInfo.CipherAlgorithm)
                    {
                        case Dot11CipherAlgorithm.Tkip:
                            encryptionElement.InnerText = "TKIP";
                            success = true;
                            break;
                        case Dot11CipherAlgorithm.Aes:
                            encryptionElement.InnerText = "AES";
                            success = true;
                            break;
                    }
                    break;

                default:
                    break;
            }

            String profileString = String.Empty;

            if (success)
            {
                // OuterXml serialises the whole document, declaration included, as one string with
                // no line breaks.
                profileString = profileDocument.OuterXml;
            }
            return profileString;
        }

        /// <summary>
        /// Reads IP, network name, BSS type and signal only in Connected or AdhocFormed; in any
        /// other state IP and name become empty and the type becomes Any, while SignalStrengthBars
        /// keeps its last value.
        /// </summary>
        private void UpdateProperties()
        {
            Global.Log.TraceIn();
            string ipAddress = string.Empty;
            string networkName = string.Empty;
            Dot11BssType networkType = Wlan.Dot11BssType.Any;

            switch (this.State)
            {
                case DeviceState.Connected:
                case DeviceState.AdhocFormed:
                    if (wlan != null)
                    {
                        try
                        {
                            this.internalIpAddress = wlan.IpAddress;
                            // If the device read throws, the local stays empty, so a failed IP
                            // read shows no address rather than an error message.
                            ipAddress = this.internalIpAddress;
                        }
                        catch (Exception e)
                        {
                            Global.Log.Error(e.Message);
                            DeviceException.HandleBadDeviceError(e);
                        }

                        try
                        {
                            networkName = wlan.NetworkName;
                        }
                        catch (Exception e)
                        {
                            Global.Log.Error(e.Message);
                            DeviceException.HandleBadDeviceError(e);
                            // A failed name read shows the exception text as the network name,
                            // unlike a failed IP or type read.
                            networkName = e.Message;
                        }

                        try
                        {
                            networkType = (Dot11BssType)wlan.NetworkType;
                        }
                        catch (Exception e)
                        {
                            Global.Log.Error(e.Message);
                            DeviceException.HandleBadDeviceError(e);
                        }

                        try
                        {
                            // Each device read sits in its own try so one failing read does not
                            // stop the others from updating.
                            this.UpdateSignalStrengthBars(wlan.SignalStrength);
                        }
                        catch (Exception e)
                        {
                            Global.Log.Error(e.Message);
                            DeviceException.HandleBadDeviceError(e);
                        }
                    }
                    break;
                default:
                    break;

            }
            // set the properties all at once in a single UI event.
            this.IpAddress = ipAddress;
            this.NetworkName = networkName;
            this.NetworkType = networkType;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Takes a raw uint so device callbacks can pass their native state value; the change is
        /// applied together with a property refresh through the UI-thread helper.
        /// </summary>
        private void InternalStateChanged(uint newState)
        {
            Global.Log.TraceIn();
            Global.Log.Information("Device: {0}, State changed: {1}", this.Name, (DeviceState)newState);
            // All internal state is written on UI thread.
            ProcessHelper.UiThreadTryInvoke(new System.Threading.ThreadStart(() =>
            {
                this.State = (DeviceState)newState;
                this.UpdateProperties();
            }));
            Global.Log.TraceOut();
        }

        /// <summary>Handle internal IP address change. </summary>
        /// <param name="ipAddress">IP Address</param>
        protected void InternalIpAddressChanged(string ipAddress)
        {
            // The address passed in is stored, but when the state is Connected or AdhocFormed
            // UpdateProperties reads the address from the device again, and the displayed
            // IpAddress always comes from that read.
            Global.Log.TraceIn();
            Global.Log.Information("IP Address changed: {0}", ipAddress);
            // All internal state is written on UI thread.
            ProcessHelper.UiThreadTryInvoke(new System.Threading.ThreadStart(() =>
            {
                this.internalIpAddress = ipAddress;
                this.UpdateProperties();
            }));
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Only the bar count is kept; the description returned alongside it is discarded.
        /// </summary>
        private void UpdateSignalStrengthBars(uint signalStrength)
        {
            Global.Log.TraceIn();
            uint signalStrengthBars = 0;
            string signalStrengthDescription = String.Empty;
            this.GetSingnalStrengthBarAndDescription((uint)signalStrength,
                                            out signalStrengthBars,
                                            out signalStrengthDescription);
            this.SignalStrengthBars = signalStrengthBars;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Applies the new strength through the UI-thread helper, like the state and IP handlers.
        /// </summary>
        private void InternalSignalStrengthChanged(uint signalStrength)
        {
            Global.Log.TraceIn();
            ProcessHelper.UiThreadTryInvoke(new System.Threading.ThreadStart(() =>
            {
                this.UpdateSignalStrengthBars(signalStrength);
            }));
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Reacts only to an AllowWLAN change; every other property name is ignored.
        /// </summary>
        private void PolicyChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "AllowWLAN":
                    this.RefreshPolicies();
                    break;
            }
        }


        /// <summary>
        /// Decodes exactly SsidLength bytes as ASCII, turns embedded NUL bytes into spaces and
        /// trims trailing spaces, so an SSID padded with NULs compares equal to the plain name;
        /// non-ASCII bytes decode to question marks under the ASCII encoding.
        /// </summary>
        private String GetStringForSsid(Dot11Ssid ssid)
        {
            String str = Encoding.ASCII.GetString(ssid.Ssid, 0, (int)ssid.SsidLength);
            char[] trimChars = new char[] { ' ' };
            str = str.Replace('\0', ' ').TrimEnd(trimChars);
            return str;
        }

        /// <summary>
        /// Inserts before the first entry with strictly lower strength, or at the end when none is
        /// weaker; with strengths [80, 50, 50], inserting 60 lands at index 1 and inserting 50
        /// lands at the end, so equal values keep arrival order.
        /// </summary>
        private void InsertAvailableNetworkInSignalStrengthOrder(WlanNetworkInformation network)
        {
            int position = this.AvailableNetworks.Count;
            for (int i = 0; i < this.AvailableNetworks.Count; ++i)
            {
                if (this.AvailableNetworks[i] != null && this.AvailableNetworks[i].SignalStrength < network.SignalStrength)
                {
                    position = i;
                    break;
                }
            }
            this.AvailableNetworks.Insert(position, network);
        }

        /// <summary>
        /// Reverse of GenerateProfileStringForNetwork: reads name, SSID, connection type,
        /// authentication and encryption from the profile XML, or returns null when the XML fails
        /// to load.
        /// </summary>
        private WlanNetworkInformation ProfileStringToNetwokInformation(String profileString)
        {
            Global.Log.TraceIn();
            WlanNetworkInformation networkInformation = null;
            try
            {
                XmlDocument profileDocument = new XmlDocument();
                profileDocument.LoadXml(profileString);

                XmlNamespaceManager nsMgr = new XmlNamespaceManager(profileDocument.NameTable);
                // The profile elements sit in a default namespace, and XPath cannot match a
                // default namespace without a prefix, so the queries below all use the "ns" prefix
                // bound here.
                nsMgr.AddNamespace("ns", _profileNamespace);
                networkInformation = new WlanNetworkInformation();
                // Stored profiles have no live reading, so strength starts at 0;
                // RefreshAvailableNetworks uses the scanned record whenever the SSID was seen.
                networkInformation.SignalStrength = 0;

                XmlNode nameNode = profileDocument.SelectSingleNode("ns:WLANProfile/ns:name", nsMgr);
                if (nameNode != null)
                {
                    networkInformation.ProfileName = nameNode.InnerText;
                }
                nameNode = profileDocument.SelectSingleNode("ns:WLANProfile/ns:SSIDConfig/ns:SSID/ns:name", nsMgr);
                if (nameNode != null)
                {
                    networkInformation.NetworkSsid = nameNode.InnerText;
                }

                String connectionType = String.Empty;
                String authentication = String.Empty;
                String encryption = String.Empty;

                nameNode = profileDocument.SelectSingleNode("ns:WLANProfile/ns:connectionType", nsMgr);
                if (nameNode != null)
                {
                    connectionType = nameNode.InnerText;
                }
                nameNode = profileDocument.SelectSingleNode("ns:WLANProfile/ns:MSM/ns:security/ns:authEncryption/ns:authentication", nsMgr);
                if (nameNode != null)
                {
                    authentication = nameNode.InnerText;
                }
                nameNode = profileDocument.SelectSingleNode("ns:WLANProfile/ns:MSM/ns:security/ns:authEncryption/ns:encryption", nsMgr);
                if (nameNode != null)
                {
                    encryption = nameNode.InnerText;
                }

                // Anything other than IBSS, including a missing element, is treated as
                // Infrastructure.
                if (connectionType == "IBSS")
                {
                    networkInformation.Type = Dot11BssType.Independent;
                }
                else
                {
                    networkInformation.Type = Dot11BssType.Infrastructure;
                }

                switch (authentication)
                {
                    case "shared":
                        networkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.Ieee80211SharedKey;
                        break;
                    case "WPA":
                        networkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.Wpa;
                        break;
                    case "WPA2":
                        networkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.RSNA;
                        break;
                    case "WPAPSK":
                        networkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.WpaPsk;
                        break;
                    case "WPA2PSK":
                        networkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.RsnaPsk;
                        break;
                    // Unknown or missing values, including open, map to open authentication.
                    default:
                        networkInformation.AuthenticationAlgorithm = Dot11AuthAlgorithm.Ieee80211Open;
                        break;
                }

                switch (encryption)
                {
                    case "WEP":
                        networkInformation.CipherAlgorithm = Dot11CipherAlgorithm.Wep;
                        break;
                    case "TKIP":
                        networkInformation.CipherAlgorithm = Dot11CipherAlgorithm.Tkip;
                        break;
                    case "AES":
                        networkInformation.CipherAlgorithm = Dot11CipherAlgorithm.Aes;
                        break;
                    // none, a missing element and any unrecognised value all map to no cipher.
                    default:
                        networkInformation.CipherAlgorithm = Dot11CipherAlgorithm.None;
                        break;
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }
            Global.Log.TraceOut();
            return networkInformation;
        }

        /// <summary>
        /// The native call hands back an unmanaged Unicode string; it is copied into a managed
        /// string, and the finally block frees the native copy even if that copy throws.
        /// </summary>
        private String GetProfileXmlString(String profileName)
        {
            IntPtr profileXml;
            WlanProfileFlags flags;
            WlanAccess access;
            Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanGetProfile(_wlanApiHandle, InterfaceGuid, profileName, IntPtr.Zero, out profileXml, out flags, out access));

            try
            {
                return Marshal.PtrToStringUni(profileXml);
            }
            finally
            {
                WlanApiWrapper.WlanFreeMemory(profileXml);
            }
        }

        /// <summary>
        /// Starts a native scan, blocks the calling thread for five seconds, then rebuilds the
        /// list; an error from either step is logged and the list is left as the failing step left
        /// it.
        /// </summary>
        private void RefreshButtonActionHandler()
        {
            Global.Log.TraceIn();
            try
            {
                Win32Api.CheckForWin32ApiSuccess(WlanApiWrapper.WlanScan(_wlanApiHandle, InterfaceGuid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));


                // the scan may take a while to complete, wait 5 seconds before trying to grab the available networks
                System.Threading.Thread.Sleep(5000);

                RefreshAvailableNetworks();
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }
            Global.Log.TraceOut();
        }
    }
}
