using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Preferences;
using System.Threading;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// State management class to control Vpn state automatically.
    /// </summary>
    public class VpnManager
    {
        /// <summary>
        /// Single instance, and the constructor is private.
        /// </summary>
        public static readonly VpnManager Instance = new VpnManager();

        private bool _isEnabled = false;
        private VpnAutoConnectDisconnect _vpnAutoConnectDisconnect;

        private VpnManager()
        {
            Global.Log.TraceIn();

            _vpnAutoConnectDisconnect = new VpnAutoConnectDisconnect();
            
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Starts the VPN Manager
        /// </summary>
        public void Start()
        {
            // Repeated calls do nothing, so handlers are never subscribed twice.
            if(_isEnabled == false)
            {
                Wwan.Instance.StateChanged += WwanStateChanged;
                Vpn.Instance.StateChanged += VpnStateChanged;

                _isEnabled = true;

                // Evaluates the current states right away, so a WWAN that is already connected can
                // trigger an auto-connect without waiting for an event.
                ProcessVpnState(Vpn.Instance.State);
                ProcessWwanState(Wwan.Instance.State);
                Global.Log.Verbose("VpnManager: Started");
            }
        }

        /// <summary>
        /// Stops the VPN Manager
        /// </summary>
        public void Stop()
        {
            if(_isEnabled == true)
            {
                // Unsubscribing stops all automatic actions. The auto connect/disconnect object
                // keeps its state.
                Wwan.Instance.StateChanged -= WwanStateChanged;
                Vpn.Instance.StateChanged -= VpnStateChanged;

                _isEnabled = false;

                Global.Log.Verbose("VpnManager: Stopped");
            }
        }

        private void ProcessVpnState(DeviceState state)
        {
        }

        //State machine for checking the state of wwan and vpn devices
        private void ProcessWwanState(DeviceState state)
        {
            bool actionTaken = false;

            // Always ask the VPN State manager about VPN State changes.
            if(actionTaken == false)
            {
                actionTaken = ProcessVpnAutoConnectDisconnect(state);
            }
        }

        private bool ProcessVpnAutoConnectDisconnect(DeviceState wwanstate)
        {
            bool actionTaken = false;

            if (_vpnAutoConnectDisconnect.ShouldPerformAutoConnect(
                wwanstate, 
                Vpn.Instance.State, 
                VPNPreferences.Instance.AutoConnect.Value,
                Policies.VpnPolicies.Instance.EnforceVPN
                ))
            {
                Global.Log.Information("Performing VPN Auto-connect");

                // Sleep blocks whichever thread raised the WWAN state event, or the thread that
                // called Start, for 10000 ms.
                if (OSInfo.IsWinXP())
                {
                    // VPN auto-connection request must wait for a period of time if the OS is Windows XP.
                    Thread.Sleep(10000);
                }

                Vpn.Instance.Connect();
                actionTaken = true;
            }
            else if (_vpnAutoConnectDisconnect.ShouldPerformAutoDisconnect(
                wwanstate,
                Vpn.Instance.State))
            {
                Global.Log.Information("Performing VPN Auto-disconnect");
                Vpn.Instance.Disconnect();
            }

            return actionTaken;
        }

        private void WwanStateChanged(Device device)
        {
            ProcessWwanState(device.State);
        }

        private void VpnStateChanged(Device device)
        {
            ProcessVpnState(device.State);
        }
    }

    public class WwanEnforceVpn
    {
        public bool ShouldDisconnectWwan(DeviceState vpnState, DeviceState wwanState, bool enforceVpn)
        {
            bool shouldDisconnect = false;
            // Disconnect only when all three hold: VPN is enforced, VPN is Disconnected, and WWAN
            // is Connected.
            if (enforceVpn && 
                vpnState == DeviceState.Disconnected &&
                wwanState == DeviceState.Connected)
            { 
                shouldDisconnect = true;
            }

            return shouldDisconnect;
        }
    }

    /// <summary>
    /// Class to manage automatic connect and disconnect of VPN. There are 
    /// currently 2 cases:
    /// 
    /// Connect:    1. WWAN state goes from not connected to connected, or
    ///             2. WWAN state is connected and VPN state is disconnected.
    /// 
    /// Disconnect: WWAN state goes from connected to not connected, and VPN
    ///             state is connected.
    /// </summary>
    public class VpnAutoConnectDisconnect
    {
        /// <summary>
        /// Armed whenever WWAN Connected with VPN Disconnected is seen, so that a later WWAN drop
        /// may disconnect the VPN.
        /// </summary>
        bool _autoDisconnect = false;

        /// <summary>
        /// Determines if the VPN should be autoconnected.
        /// </summary>
        /// <example>Sample employment of this method is as follow
        /// <code>
        /// if (_vpnAutoConnectDisconnect.ShouldPerformAutoConnect(wwanstate, Vpn.Instance.State, VPNPreferences.Instance.AutoConnect.Value))
        /// {
        ///     // Do your auto connect here.
        /// }
        /// </code>
        /// </example>
        /// <param name="wwanState">Current WWAN state.</param>
        /// <param name="vpnState">Current VPN state.</param>
        /// <param name="vpnPreferenceAutoConnect">Whether the VPN auto connect preference is set.</param>
        /// <param name="vpnPoliciesEnforceVpn">Whether the policy enforces VPN.</param>
        /// <returns>true if auto connect should occur, false otherwise.</returns>
        public bool ShouldPerformAutoConnect(
            DeviceState wwanState,
            DeviceState vpnState,
            bool vpnPreferenceAutoConnect,
            bool vpnPoliciesEnforceVpn)
        {
            bool autoConnect = false;
            if (wwanState == DeviceState.Connected &&
                vpnState == DeviceState.Disconnected)
            {
                if (vpnPreferenceAutoConnect || vpnPoliciesEnforceVpn)
                {
                    autoConnect = true;
                }

                // The flag is armed even when neither the preference nor the policy asks for
                // auto-connect. A VPN connected later can then still be auto-disconnected.
                _autoDisconnect = true;
            }

            return autoConnect;
        }

        /// <summary>
        /// Determines if the VPN should be auto disconnected.
        /// </summary>
        /// <example>Sample employment of this method is as follow
        /// <code>
        /// if (_vpnAutoConnectDisconnect.ShouldPerformAutoDisconnect(wwanstate, Vpn.Instance.State))
        /// {
        ///     // Do your auto disconnect here.
        /// }
        /// </code>
        /// </example>
        /// <param name="wwanState">Current WWAN state.</param>
        /// <param name="vpnState">Current VPN state.</param>
        /// <returns>true if auto disconnect should occur, false otherwise.</returns>
        public bool ShouldPerformAutoDisconnect(DeviceState wwanState,
                                                DeviceState vpnState)
        {
            bool autoDisconnect = false;

            // Any non-Connected WWAN state clears the flag, so auto-disconnect fires at most once
            // per WWAN connection.
            if (wwanState != DeviceState.Connected)
            {
                if (_autoDisconnect && vpnState == DeviceState.Connected)
                {
                    autoDisconnect = true;
                }

                _autoDisconnect = false;
            }

            return autoDisconnect;
        }
    }
}
