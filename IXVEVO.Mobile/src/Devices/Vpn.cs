/*
 * Tracks and drives a single VPN connection, choosing between a dial-up style entry handled
 * through RasHelper and an external program started from a configured path. The shared Instance is
 * built when the type initializes. Its constructor subscribes to preference and policy changes and
 * queues RefreshVpn and the RasHelper event hookup onto the UI thread. RefreshVpn reads the policy
 * flag, the chosen VPN type and the stored entry, then sets NetworkName and State through
 * SetMicrosoftVpn, SetCustomVpn or ClearVpn. After that, RasHelper connection events and later
 * preference or policy changes keep State current, and every state write is handed to the UI
 * thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices
{
    public class Vpn : Device, IConnection
    {
        /// <summary>
        /// Holds the entry name for the RasHelper VPN or the custom program's file name. Empty
        /// means no VPN is configured, and the connect, disconnect and event paths all check for
        /// that before acting.
        /// </summary>
        private string networkName = String.Empty;
        private string ipAddress = String.Empty;
        /// <summary>
        /// Written only by InternalIpAddressChanged, on the UI thread.
        /// </summary>
        private string internalIpAddress = String.Empty;

        #region Properties

        public override DeviceType Type
        {
            get { return DeviceType.Vpn; }
        }

        public override string Name
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.DeviceNameVpn; }
        }

        public override string ShortName
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.ShortDeviceNameVpn; }
        }

        public string IpAddress
        {
            get
            {
                return this.ipAddress;
            }

            // Raises a change notification only when the value actually differs.
            protected set
            {
                if (this.ipAddress != value)
                {
                    this.ipAddress = value;
                    this.OnPropertyChanged("IpAddress");
                }
            }
        }

        public string NetworkName
        {
            get
            {
                return this.networkName;
            }

            // Only a real change is announced, so repeated refreshes with the same entry raise no
            // notifications.
            protected set
            {
                if (this.networkName != value)
                {
                    this.networkName = value;
                    this.OnPropertyChanged("NetworkName");
                }
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Private so that Instance stays the only object. State starts as NotPresent until the
        /// queued refresh decides otherwise.
        /// </summary>
        private Vpn()
        {
            Global.Log.TraceIn();
            this.state = DeviceState.NotPresent;
            InitializeInternalProperties();
            VPNPreferences.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(VpnPreferencesPropertyChanged);
            VpnPolicies.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PolicyChanged);
            Global.Log.TraceOut();
        }

        #region IDisposable Members

        /// <summary>
        /// Removes the RasHelper handler that DelayedInitializeInternalProperties added.
        /// </summary>
        public void Dispose()
        {
            Global.Log.TraceIn();
            RasHelper.ConnectionEvent -= new RasHelper.ConnectionEventHandler(RasHelper_ConnectionEvent);
            Global.Log.TraceOut();
        }

        #endregion IDisposable Members

        #endregion Constructor

        #region IConnection Members

        /// <summary>
        /// Dispatches on the configured VPN type. For type None, or any other type, nothing
        /// happens.
        /// </summary>
        public void Connect()
        {
            if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
            {
                ConnectMicrosoftVpn();
            }
            else if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.CustomVpn)
            {
                LaunchCustomVpn();
            }
        }

        /// <summary>
        /// Only the RasHelper VPN can be closed from here. A launched custom program is not
        /// tracked, so for that type this does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
            {
                DisconnectMicrosoftVpn();
            }
        }

        #endregion IConnection Members

        #region Private Helper Methods

        /// <summary>
        /// Connects only when an entry is set and RasHelper does not already report it connected.
        /// State is not changed here, and errors are logged and not passed to the caller.
        /// </summary>
        private void ConnectMicrosoftVpn()
        {
            try
            {
                if (!String.IsNullOrEmpty(NetworkName) && !RasHelper.IsConnected(NetworkName))
                {
                    RasHelper.Connect(NetworkName);
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }
        }

        private void DisconnectMicrosoftVpn()
        {
            try
            {
                if (!String.IsNullOrEmpty(NetworkName) && RasHelper.IsConnected(NetworkName))
                {
                    RasHelper.CloseConnection(NetworkName);
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }
        }

        /// <summary>
        /// Starts the configured program with its parameters through the shell, so the path may be
        /// anything the shell can open. A start failure is logged, and State is left as it was.
        /// </summary>
        private void LaunchCustomVpn()
        {
            Global.Log.TraceIn();

            string applicationPath = VPNPreferences.Instance.VpnCustomExePath.Value;
            
            string vpnParams = VPNPreferences.Instance.VpnCustomParams.Value;

            Global.Log.Verbose("ApplicationPath = {0}", applicationPath);

            Process process = new Process();
            process.StartInfo.FileName = applicationPath;
            process.StartInfo.Arguments = vpnParams;
            process.StartInfo.UseShellExecute = true;

            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                Global.Log.Error("Error starting custom VPN. " + e.Message);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Recomputes NetworkName and State from policy and preferences. The policy check comes
        /// first, so a disallowed VPN is cleared whatever type is chosen.
        /// </summary>
        public void RefreshVpn()
        {
            Global.Log.Verbose("Refreshing VPN settings");

            if (VpnPolicies.Instance.AllowVPN == false)
            {
                ClearVpn();
            }
            else if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
            {
                string vpnEntry = VPNPreferences.Instance.MicrosoftVpnEntry.Value;

                // Either an empty stored entry or one no longer listed in VpnConnectEntries means
                // the RasHelper choice can't be used.
                if (!String.IsNullOrEmpty(vpnEntry))
                {
                    //check this entry still exists on the system. if so, set it up as before
                    if (CheckMicrosoftVpnEntries(vpnEntry))
                    {
                        SetMicrosoftVpn(vpnEntry);
                    }
                    else
                    {
                        //if our connection type depends on the entry name, clear the connect type.
                        if (VPNPreferences.Instance.VpnTypeName.IsOverriddenByPolicy == false)
                        {
                            // When policy fixes the type, the type is kept and only the device is
                            // cleared.
                            VPNPreferences.Instance.VpnType = VPNPreferences.VpnTypes.None;
                        }

                        // The device shows as not present whether or not the type was reset.
                        ClearVpn();
                    }
                }
                else
                {
                    //if our connection type depends on the entry name, clear the connect type.
                    if (VPNPreferences.Instance.VpnTypeName.IsOverriddenByPolicy == false)
                    {
                        VPNPreferences.Instance.VpnType = VPNPreferences.VpnTypes.None;
                    }

                    ClearVpn();
                }
            }
            else if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.CustomVpn)
            {
                // The custom program's connection is not tracked, so this type always ends up
                // shown as Disconnected, even with an empty path.
                DeviceState myState = State; 
                State = DeviceState.Disconnected;
                SetCustomVpn();
            }
            else if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.None)
            {
                ClearVpn();
            }
        }

        /// <summary>
        /// Always returns true. It is the path both change handlers use to rerun RefreshVpn.
        /// </summary>
        public bool RefreshPolicies()
        {
            RefreshVpn();
            return true;
        }

        private void InitializeInternalProperties()
        {
            // Delay the initialization of internal properties to avoid blocking the CasesApplication.InitializeDevices method.
            // This also lets CaslApplication.InitializeDevices to execute on main thread and this is necessary for RasHelper and CaslHelper to work.
            ProcessHelper.UiThreadBeginInvoke((ThreadStart)(() => { DelayedInitializeInternalProperties(); }));
        }

        /// <summary>
        /// RefreshVpn runs before the ConnectionEvent subscription, so NetworkName is already set
        /// when the first event is handled.
        /// </summary>
        private void DelayedInitializeInternalProperties()
        {
            Global.Log.TraceIn();

            RefreshVpn();
            RasHelper.HandleAsyncConnectionEvents();
            RasHelper.ConnectionEvent += new RasHelper.ConnectionEventHandler(RasHelper_ConnectionEvent);

            Global.Log.TraceOut();
        }

        private void SetCustomVpn()
        {
            Global.Log.TraceIn();

            string filepath_to_vpn = VPNPreferences.Instance.VpnCustomExePath.Value;

            // We use the name of the file to find corresponding entry
            // in RAS or even in regsitry.
            try
            {
                // For example, a quoted path "C:\Tools\client.exe" becomes C:\Tools\client.exe,
                // and NetworkName becomes client.exe. If Path.GetFileName throws ArgumentException
                // on characters not allowed in a path, a fixed invalid-name text is shown instead.
                string tripped_filepath_to_vpn = TripOutQuotes(filepath_to_vpn);
                NetworkName = Path.GetFileName(tripped_filepath_to_vpn);
            }
            catch (ArgumentException e)
            {
                Global.Log.Error("ArgumentException occurred: " + e.Message);
                NetworkName = IXVEVO.Mobile.Resource.Properties.Strings.UsageHistoryInvalidFileName;
            }

            UpdateState(DeviceState.Disconnected);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// State comes from RasHelper's current view of the entry, so a connection opened outside
        /// this class is still reported as Connected.
        /// </summary>
        private void SetMicrosoftVpn(string vpnEntry)
        {
            Global.Log.TraceIn();

            NetworkName = vpnEntry;

            if (RasHelper.IsConnected(vpnEntry))
            {
                UpdateState(DeviceState.Connected);
            }
            else
            {
                UpdateState(DeviceState.Disconnected);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Returns to the same state the constructor starts with.
        /// </summary>
        private void ClearVpn()
        {
            NetworkName = string.Empty;
            UpdateState(DeviceState.NotPresent);
        }

        /// <summary>
        /// Acts only for the RasHelper type with an entry set. An event for our entry maps
        /// Connected to Connected, and maps both Disconnected and Unknown to Disconnected. An event
        /// for any other entry can only lower the state: RasHelper is asked about our entry, and
        /// the state drops to Disconnected if that entry is down, but it never rises to Connected.
        /// </summary>
        private void RasHelper_ConnectionEvent(object sender, ConnectionEventArgs e)
        {
            Global.Log.TraceIn();

            if (VPNPreferences.Instance.VpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
            {
                Global.Log.Verbose("e.Devicename:" + e.DeviceName + " e.State:" + e.State + " this.NetworkName:" + NetworkName);
                if (!String.IsNullOrEmpty(NetworkName))
                {
                    if (e.DeviceName == NetworkName)
                    {
                        if (e.State == ConnectionEventArgs.ConnectionState.Connected)
                        {
                            UpdateState(DeviceState.Connected);
                        }
                        else if (e.State == ConnectionEventArgs.ConnectionState.Disconnected)
                        {
                            UpdateState(DeviceState.Disconnected);
                        }
                        else if (e.State == ConnectionEventArgs.ConnectionState.Unknown)
                        {
                            UpdateState(DeviceState.Disconnected);
                        }
                    }
                    else
                    {
                        // We got a connection event on a connection we are not configured to handle
                        // There is, however, a chance that event is for *our* connection...
                        if (!RasHelper.IsConnected(NetworkName))
                        {
                            UpdateState(DeviceState.Disconnected);
                        }
                    }
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// When the path starts with a double quote, the first and last characters are dropped, so
        /// "C:\a b\vpn.exe" becomes C:\a b\vpn.exe. Null or empty input gives an empty string, and
        /// an unquoted path is returned as is.
        /// </summary>
        private string TripOutQuotes(string fullpathToCustomVpn)
        {
            string xfr = "";

            if (!String.IsNullOrEmpty(fullpathToCustomVpn))
            {
                // If we have quotes then trip them
                if (fullpathToCustomVpn[0] == '\"')
                {
                    xfr = fullpathToCustomVpn.Substring(1, fullpathToCustomVpn.Length - 2);
                }
                else
                {
                    xfr = fullpathToCustomVpn;
                }
            }

            return xfr;
        }

        #endregion Private Helper Methods

        #region State Changes

        /// <summary>
        /// Equal states are skipped, so repeats cause no log entry and no UI dispatch.
        /// </summary>
        private void UpdateState(DeviceState newState)
        {
            if (newState != State)
            {
                InternalStateChanged((uint)newState);
            }
        }

        /// <summary>
        /// Logs the change, then assigns State through the UI thread helper so listeners bound to
        /// it are updated there. The value travels as uint and is cast back to DeviceState.
        /// </summary>
        private void InternalStateChanged(uint newState)
        {
            Global.Log.TraceIn();
            Global.Log.Information("Device: {0}, State changed: {1}", Name, (DeviceState)newState);

            ProcessHelper.UiThreadTryInvoke((ThreadStart)(() => { State = (DeviceState)newState; }));

            Global.Log.TraceOut();
        }

        #endregion State Changes

        /// <summary>
        /// Null or empty input throws ArgumentException before anything is logged. The field is set
        /// on the UI thread, and the public IpAddress is not changed.
        /// </summary>
        protected void InternalIpAddressChanged(string ipAddress)
        {
            Global.Log.TraceIn();

            if (string.IsNullOrEmpty(ipAddress))
            {
                throw new ArgumentException("ipAddress is null or empty");
            }

            Global.Log.Information("IP Address changed: {0}", ipAddress);

            ProcessHelper.UiThreadTryInvoke((ThreadStart)(() => { this.internalIpAddress = ipAddress; }));
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Only an AllowVPN change triggers a refresh; other policy properties are ignored.
        /// </summary>
        private void PolicyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "AllowVPN":
                    {
                        RefreshPolicies();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a VpnType change triggers a refresh. Edits to other preference values take effect
        /// at the next refresh.
        /// </summary>
        private void VpnPreferencesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "VpnType":
                    {
                        RefreshPolicies();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Linear search that ignores case and uses the invariant culture, so "Office VPN" matches
        /// "office vpn". An empty list returns false, and the count is read once before the loop.
        /// </summary>
        private bool CheckMicrosoftVpnEntries(string vpnEntryName)
        {
            bool retStatus = false;
            int vpnEntryCount = VPNPreferences.Instance.VpnConnectEntries.Count;

            for (int entryIndex = 0; entryIndex < vpnEntryCount; entryIndex++)
            {
                //do a case insensitive comparison for the string

                if (String.Compare(VPNPreferences.Instance.VpnConnectEntries[entryIndex], vpnEntryName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    retStatus = true;
                    break;
                }
            }

            return retStatus;
        }

        /// <summary>
        /// Created when the type initializes, which runs the private constructor and its
        /// subscriptions.
        /// </summary>
        public static readonly Vpn Instance = new Vpn();
    }
}
