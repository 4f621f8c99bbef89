/*
 * Singleton that reacts to WWAN and VPN events with automatic actions. Start subscribes to Wwan
 * and Vpn events and immediately processes both current states. Each WWAN state first restarts a
 * per-state watchdog timer, then tries a Gobi 3000 reset, automatic profile switching and
 * auto-connect in that order, stopping at the first that acts. WWAN errors can move to the next
 * matching profile, VPN states can force a WWAN disconnect under the EnforceVPN policy, and the
 * timer handler forces recovery when a state lasts too long. Stop removes the subscriptions and
 * cancels the timer.
 */
using System;
using System.Collections.Generic;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Account;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.ProviderProfiles;
using System.ComponentModel;

namespace IXVEVO.Mobile.Devices
{
    public class WwanManager
    {
        public static readonly WwanManager Instance = new WwanManager();

        private WwanManager()
        {
            Global.Log.TraceIn();

            _wwanAutoConnect = new WwanAutoConnect();
            _wwanAutoProfileSwitching = new WwanAutoProfileSwitching();
            _wwanResetGobi3000AfterFirmwareSwitching = new WwanResetGobi3000AfterFirmwareSwitching();
            _wwanEnforceVpn = new WwanEnforceVpn();
            // Field initializers run before this body, so the timer receives _timeoutVariable's
            // initial value of InitializingStateTimeOut.
            _timeoutTimer = new TimeoutTimer(TimeoutHandler, _timeoutVariable);

            Global.Log.TraceOut();
        }

        public void Start()
        {
            // Guarded by _isEnabled, so repeated Start calls do not subscribe the handlers twice.
            if (_isEnabled == false)
            {
                Wwan.Instance.StateChanged += WwanStateChanged;
                Wwan.Instance.PropertyChanged += WwanPropertyChanged;
                Wwan.Instance.ErrorEvent += WwanErrorEventHandler;

                Vpn.Instance.StateChanged += VpnStateChanged;

                _isEnabled = true;

                // We might have already missed the device becoming ready so do the auto-connect now
                ProcessWwanState(Wwan.Instance.State);
                // VPN state is processed as well, so a VPN state already present can disconnect
                // WWAN under EnforceVPN straight away.
                ProcessVpnState(Vpn.Instance.State);

                Global.Log.Verbose("WwanManager: Started");
            }
        }

        public void Stop()
        {
            if (_isEnabled == true)
            {
                Wwan.Instance.StateChanged -= WwanStateChanged;
                Wwan.Instance.PropertyChanged -= WwanPropertyChanged;
                Wwan.Instance.ErrorEvent -= WwanErrorEventHandler;

                Vpn.Instance.StateChanged -= VpnStateChanged;

                _isEnabled = false;

                // Stopping the timer keeps TimeoutHandler from acting on a state recorded before
                // Stop.
                _timeoutTimer.Stop();

                Global.Log.Verbose("WwanManager: Stopped");
            }
        }

        private void ProcessWwanState(DeviceState state)
        {
            bool actionPerformed = false;

            // The timer is updated for every state before any action is tried, so it runs even
            // when one of the steps below acts.
            UpdateStateTimer(state);

            if (actionPerformed == false)
            {
                // Order matters: a successful reset or profile action skips the later steps for
                // this state. Auto-connect is then not attempted in the same pass, and
                // WwanAutoConnect's flag is not updated for that state either.
                actionPerformed = ProcessResetGobi3000AfterFirmwareSwitching(state);
            }

            if (actionPerformed == false)
            {
                actionPerformed = ProcessAutoProfileSwitching(state);
            }

            if (actionPerformed == false)
            {
                actionPerformed = ProcessAutoConnect(state);
            }
        }

        private bool ProcessResetGobi3000AfterFirmwareSwitching(DeviceState state)
        {
            bool actionPerformed = false;

            // ShouldReset is called for every state so it can remember FirmwareSwitching. The
            // reset counts as an action only when Wwan.Instance.Reset returns true.
            if (_wwanResetGobi3000AfterFirmwareSwitching.ShouldReset(state, Wwan.Instance.Module))
            {
                Global.Log.Information("Performing WWAN reset on Gobi 3000 after firmware switching");

                if (Wwan.Instance.Reset())
                {
                    actionPerformed = true;
                }
            }

            return actionPerformed;
        }

        private bool ProcessAutoProfileSwitching(DeviceState wwanState)
        {
            bool actionPerformed = false;

            // Three attempts run in order: switch to the first matching profile, switch to the
            // profile after requestIndex, then connect once switching is done. Each runs only if
            // the one before did not act.
            if (actionPerformed == false)
            {
                if (_wwanAutoProfileSwitching.ShouldTryAutoSelectFirstProfile(wwanState))
                {
                    List<ProviderProfile> profileList = null;
                    int requestIndex;

                    Wwan.Instance.GetMatchingProfileConnectionSettingList(out profileList, out requestIndex);

                    ProviderProfile firstProfile = _wwanAutoProfileSwitching.GetFirstProfile(profileList);

                    // A null profile means no switch, so the next attempt below is tried.
                    if (firstProfile != null)
                    {
                        Global.Log.Information("Performing automatic profile selection: " + firstProfile.ToString());
                        Wwan.Instance.ChangeProfile(firstProfile);
                        actionPerformed = true;
                    }
                }
            }

            if (actionPerformed == false)
            {
                if (_wwanAutoProfileSwitching.ShouldTryAutoSelectNextProfile(wwanState))
                {
                    List<ProviderProfile> profileList = null;
                    int requestIndex;

                    Wwan.Instance.GetMatchingProfileConnectionSettingList(out profileList, out requestIndex);

                    ProviderProfile nextProfile = _wwanAutoProfileSwitching.GetNextProfile(profileList, requestIndex);

                    if (nextProfile != null)
                    {
                        Global.Log.Information("Automatically selecting next profile: " + nextProfile.ToString());
                        Wwan.Instance.ChangeProfile(nextProfile);
                        actionPerformed = true;
                    }
                }

            }

            if (actionPerformed == false)
            {
                if (_wwanAutoProfileSwitching.ShouldConnectAfterAutomaticProfileSwitching(wwanState))
                {
                    Global.Log.Information("Automatically connecting after automatic profile switching");
                    Wwan.Instance.ConnectWithoutConfirm();
                    actionPerformed = true;
                }
            }

            return actionPerformed;
        }

        private bool ProcessAutoConnect(DeviceState state)
        {
            bool actionPerformed = false;

            // A prepaid data pass that is active but not yet provisioned blocks auto-connect, and
            // so does roaming.
            bool isPrepaidActiveButNotProvisioned = Wwan.Instance.DataPassPrepaid.IsActive && !Wwan.Instance.DataPassPrepaid.IsProvisioned;

            // ShouldAutoConnect is evaluated first and on every call, so its one-shot flag is
            // consumed even when the prepaid or roaming check then blocks the connect. A later
            // Ready will not connect unless an arming state comes in between.
            if (_wwanAutoConnect.ShouldAutoConnect(state, MobileBroadbandPreferences.Instance.IsAutoConnectEnabled.Value)
                && !isPrepaidActiveButNotProvisioned
                && !Wwan.Instance.IsRoaming)
            {
                Global.Log.Information("Performing auto-connect");
                Wwan.Instance.ConnectWithoutConfirm();
                actionPerformed = true;
            }

            return actionPerformed;
        }

        /// <summary>
        /// Runs when Wwan's ProviderProfile property changes. It connects if the switching helper
        /// says a connect is due after automatic switching, judged on Wwan.Instance.State.
        /// </summary>
        private void ProcessWwanProviderProfile(ProviderProfile providerProfile)
        {
            bool actionPerformed = false;

            if (actionPerformed == false)
            {
                if (_wwanAutoProfileSwitching.ShouldConnectAfterAutomaticProfileSwitching(Wwan.Instance.State))
                {
                    Global.Log.Information("Automatically connecting after automatic profile switching");
                    Wwan.Instance.ConnectWithoutConfirm();
                    actionPerformed = true;
                }
            }
        }

        private bool ProcessWwanErrorEvent(UInt32 errorCode)
        {
            bool actionPerformed = false;

            if (actionPerformed == false)
            {
                actionPerformed = ProcessAutoProfileSwitchingOnError(errorCode);
            }

            return actionPerformed;
        }

        private bool ProcessAutoProfileSwitchingOnError(uint errorCode)
        {
            bool actionPerformed = false;

            // When no next profile is left, the user gets the UnableToConnect prompt and the error
            // still counts as handled, so both branches return true.
            if (_wwanAutoProfileSwitching.ShouldTryAutoSelectNextProfileOnError(errorCode, Wwan.Instance.State))
            {
                List<ProviderProfile> profileList = null;
                int requestIndex;

                Wwan.Instance.GetMatchingProfileConnectionSettingList(out profileList, out requestIndex);

                ProviderProfile nextProfile = _wwanAutoProfileSwitching.GetNextProfile(profileList, requestIndex);

                if (nextProfile != null)
                {
                    Global.Log.Information("Automatically selecting next profile: " + nextProfile.ToString());
                    Wwan.Instance.ChangeProfile(nextProfile);
                    actionPerformed = true;
                }
                else
                {
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.UnableToConnect);

                    actionPerformed = true;
                }
            }

            return actionPerformed;
        }

        private void ProcessVpnState(DeviceState state)
        {
            bool actionPerformed = false;

            if (actionPerformed == false)
            {
                actionPerformed = ProcessEnforceVpn(state);
            }
        }

        private bool ProcessEnforceVpn(DeviceState state)
        {
            bool actionPerformed = false;

            // Passes the VPN state, the current WWAN state and the EnforceVPN policy to the
            // helper, and disconnects WWAN when the helper says so.
            if (_wwanEnforceVpn.ShouldDisconnectWwan(state, Wwan.Instance.State, VpnPolicies.Instance.EnforceVPN))
            {
                Global.Log.Information("Disconnecting WWAN based on EnforceVPN policy");
                Wwan.Instance.Disconnect();
                actionPerformed = true;
            }

            return actionPerformed;
        }

        private void WwanStateChanged(Device device)
        {
            ProcessWwanState(device.State);
        }

        private void WwanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case Wwan.PropertyName_ProviderProfile:
                    ProcessWwanProviderProfile(Wwan.Instance.ProviderProfile);
                    break;
            }
        }

        /// <summary>
        /// The bool result goes back to Wwan's ErrorEvent. It is true when a profile switch was
        /// made or a prompt was shown.
        /// </summary>
        private bool WwanErrorEventHandler(UInt32 errorCode)
        {
            return ProcessWwanErrorEvent(errorCode);
        }

        private void VpnStateChanged(Device device)
        {
            ProcessVpnState(device.State);
        }

        /// <summary>
        /// Acts on the state recorded by the last UpdateStateTimer call. A stuck Initializing,
        /// GeneralModuleException or FirmwareSwitching calls PowerCycle(500), and Searching is
        /// forced to NoService. ImsiSwitching is forced to ImsiSwitchingFailed, and Connecting or
        /// Disconnecting shows a retry prompt.
        /// </summary>
        private void TimeoutHandler()
        {
            Global.Log.Information(_state.ToString() + " timed out after " + _timeoutVariable + " seconds");

            switch (_state)
            {
                case DeviceState.Initializing:
                case DeviceState.GeneralModuleException:
                case DeviceState.FirmwareSwitching:
                    Wwan.Instance.PowerCycle(500);
                    break;
                case DeviceState.Searching:
                    Wwan.Instance.ForceState(DeviceState.NoService);
                    break;
                case DeviceState.Connecting:
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.ConnectFailedRetry);
                    break;
                case DeviceState.Disconnecting:
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.DisconnectFailedRetry);
                    break;
                case DeviceState.ImsiSwitching:
                    Wwan.Instance.ForceState(DeviceState.ImsiSwitchingFailed);
                    break;
                case DeviceState.Ready:
                case DeviceState.GeneralSimException:
                    // Possible states: Ready, NoService, Disconnected, Searching
                    // Ready can happen within imsi switching state if it doesn’t complete in 15 mins....Ignore
                    // NoService or Disconnected shouldn’t happen
                    // Searching shouldn’t happen
                    break;
            }
        }

        /// <summary>
        /// All four checks must hold: GSM technology, data pass supported on the platform, the
        /// prepaid provider id compared below, and a SIM that IsDataPassSim accepts. Evaluation
        /// stops at the first false.
        /// </summary>
        private static bool IsGsmDataPass()
        {
            return Wwan.Instance.Technology == Wwan.TechnologyType.Gsm
                && Wwan.Instance.IsDataPassSupportedOnPlatform == true
                && Wwan.Instance.DataPassPrepaid.ProviderId == DataPassProviderId.Cubic
                && DataPassCubic.IsDataPassSim(Wwan.Instance.GsmIccid);
        }

        private void UpdateStateTimer(DeviceState newState)
        {
            _state = newState;

            // Every new state cancels the running countdown, so a timeout fires only if no other
            // state change arrives within the interval. States without a case, such as Ready, run
            // with no timer.
            _timeoutTimer.Stop();

            switch (_state)
            {
                case DeviceState.Initializing:
                    StartTimer(InitializingStateTimeOut);
                    break;
                case DeviceState.GeneralModuleException:
                    StartTimer(GeneralModuleExceptionStateTimeOut);
                    break;
                case DeviceState.Searching:
                    StartTimer(SearchingStateTimeOut);
                    break;
                case DeviceState.FirmwareSwitching:
                    StartTimer(FirmwareSwitchingStateTimeOut);
                    break;
                case DeviceState.Connecting:
                    StartTimer(ConnectingStateTimeOut);
                    break;
                case DeviceState.Disconnecting:
                    StartTimer(DisconnectingStateTimeOut);
                    break;
                case DeviceState.SimNetworkReject:
                    // On a network reject with a GSM data pass SIM, the state is forced to
                    // ImsiSwitching and given the 900-second limit.
                    if (IsGsmDataPass())
                    {
                        Wwan.Instance.ForceState(DeviceState.ImsiSwitching);
                        StartTimer(ImsiSwitchingStateTimeOut);
                    }
                    break;
            }
        }

        private void StartTimer(int intervalTime)
        {
            // _timeoutVariable feeds the timeout log message, while the timer itself gets the
            // interval through UpdateTimeoutInterval before restarting.
            _timeoutVariable = intervalTime;
            _timeoutTimer.UpdateTimeoutInterval(intervalTime);
            _timeoutTimer.Start();
        }

        /// <summary>
        /// Timeouts are in seconds, as the timeout log message reports them: 300 is five minutes,
        /// 120 two, 60 one and 900 fifteen.
        /// </summary>
        private const int InitializingStateTimeOut = 300;
        private const int GeneralModuleExceptionStateTimeOut = 300;
        private const int SearchingStateTimeOut = 300;
        private const int FirmwareSwitchingStateTimeOut = 300;
        private const int ConnectingStateTimeOut = 120;
        private const int DisconnectingStateTimeOut = 60;
        private const int ImsiSwitchingStateTimeOut = 900;

        private bool _isEnabled = false;
        private WwanAutoConnect _wwanAutoConnect;
        private WwanAutoProfileSwitching _wwanAutoProfileSwitching;
        private WwanResetGobi3000AfterFirmwareSwitching _wwanResetGobi3000AfterFirmwareSwitching;
        private WwanEnforceVpn _wwanEnforceVpn;
        private TimeoutTimer _timeoutTimer;
        /// <summary>
        /// _state is the last state passed to UpdateStateTimer, and it decides what TimeoutHandler
        /// does.
        /// </summary>
        private DeviceState _state;
        private int _timeoutVariable = InitializingStateTimeOut; // initial state is always initializing
    }
}
