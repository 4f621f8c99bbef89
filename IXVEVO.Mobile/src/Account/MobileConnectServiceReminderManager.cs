/*
 * Shows a recurring reminder popup to users of a prepaid GSM data-pass SIM while no network
 * connection is up. Start arms a delay; when it ends, DelayedStart subscribes to WWAN and LAN
 * state changes and runs a first check. Until a check passes, each of those state changes runs the
 * check again; a passing check creates a repeating dispatcher timer, and from then on its ticks
 * drive the checks. Stop unsubscribes, discards the timer and resets the flags, so a later Start
 * begins the cycle again.
 */
namespace IXVEVO.Mobile.Account
{
    public class MobileConnectServiceReminderManager
    {
        /// <summary>
        /// Single shared instance, since the constructor is private.
        /// </summary>
        public static readonly MobileConnectServiceReminderManager Instance = new MobileConnectServiceReminderManager();

        /// <summary>
        /// Start sets this and Stop clears it. DelayedStart and CheckAndDisplayReminder both test
        /// it, so a Stop during the startup delay keeps the delayed callback from subscribing or
        /// showing anything.
        /// </summary>
        private bool _isEnabled;
        private System.Windows.Threading.DispatcherTimer _reminderTimer;
        /// <summary>
        /// Stays true until the first passing check creates the repeating timer. While true, WWAN
        /// and LAN state changes trigger checks; afterwards only timer ticks do.
        /// </summary>
        private bool _isFirstReminder = true;
        private IXVEVO.Mobile.Helper.TimeoutTimer _startUpDelayTimeOut;

        private MobileConnectServiceReminderManager()
        {
            Global.Log.TraceIn();
            Global.Log.TraceOut();
        }

        public void Start()
        { 
            Global.Log.TraceIn();

            // Prevents a second Start from creating another delay timer and a second set of
            // subscriptions.
            if (!_isEnabled)
            {
                // The delay length comes from policy, in seconds, and DelayedStart is the callback
                // that runs when it ends.
                _startUpDelayTimeOut = new IXVEVO.Mobile.Helper.TimeoutTimer(DelayedStart, IXVEVO.Mobile.Policies.WwanPolicies.Instance.CaldeRixConnectServiceReminderDelaySeconds);
                _startUpDelayTimeOut.Start();
                _isEnabled = true;
            }

            Global.Log.TraceOut();
        }

        public void Stop()
        {
            Global.Log.TraceIn();

            if (_isEnabled)
            {
                // Removes the handlers that DelayedStart added.
                IXVEVO.Mobile.Devices.Wwan.Instance.StateChanged -= this.WwanStateChanged;
                IXVEVO.Mobile.Devices.Lan.Instance.StateChanged -= this.LanStateChanged;

                if (_reminderTimer != null)
                {
                    _reminderTimer.Stop();
                    _reminderTimer.Tick -= ReminderTimer_Tick;
                    _reminderTimer = null;
                }
                // Resetting the flag lets state changes trigger checks again after the next Start.
                _isFirstReminder = true;
                _isEnabled = false;
            }

            Global.Log.TraceOut();
        }

        private static bool IsGsmMobileConnect()
        {
            // The conditions are evaluated left to right and stop at the first false one, so the
            // ICCID check is only reached when the earlier conditions hold.
            return IXVEVO.Mobile.Devices.Wwan.Instance.Technology == IXVEVO.Mobile.Devices.Wwan.TechnologyType.Gsm &&
                    IXVEVO.Mobile.Devices.Wwan.Instance.IsDataPassSupportedOnPlatform &&
                    IXVEVO.Mobile.Devices.Wwan.Instance.DataPassPrepaid.ProviderId == IXVEVO.Mobile.Account.DataPassProviderId.Cubic &&
                    IXVEVO.Mobile.Account.DataPassCubic.IsDataPassSim(IXVEVO.Mobile.Devices.Wwan.Instance.GsmIccid);
        }

        void ReminderTimer_Tick(object sender, System.EventArgs e)
        {
            Global.Log.TraceIn();

            CheckAndDisplayReminder();

            Global.Log.TraceOut();
        }

        void WwanStateChanged(IXVEVO.Mobile.Devices.Device device)
        {
            Global.Log.TraceIn();

            // Once the repeating timer exists, state changes are ignored and the timer alone
            // drives reminders.
            if (_isFirstReminder)
            {
                CheckAndDisplayReminder();
            }

            Global.Log.TraceOut();
        }

        void LanStateChanged(IXVEVO.Mobile.Devices.Device device)
        {
            Global.Log.TraceIn();

            if (_isFirstReminder)
            {
                CheckAndDisplayReminder();
            }

            Global.Log.TraceOut();
        }

        private void CheckAndDisplayReminder()
        {
            Global.Log.TraceIn();

            // Serialises checks, so a tick and a state change arriving together cannot both see a
            // null timer and create two.
            lock (this)
            {
                // A reminder applies only when no LAN, WLAN or WWAN connection is up. WLAN state
                // is read here, but WLAN changes are not subscribed to, so a WLAN change alone
                // triggers no check.
                if (_isEnabled && 
                    IsGsmMobileConnect() &&
                    IXVEVO.Mobile.Policies.WwanPolicies.Instance.CaldeRixConnectServiceReminderEnabled &&
                    IXVEVO.Mobile.Devices.Lan.Instance.State != IXVEVO.Mobile.Devices.DeviceState.Connected &&
                    IXVEVO.Mobile.Devices.Wlan.Instance.State != IXVEVO.Mobile.Devices.DeviceState.Connected &&
                    IXVEVO.Mobile.Devices.Wwan.Instance.State != IXVEVO.Mobile.Devices.DeviceState.Connected)
                {
                    // The user preference only suppresses the popup; the timer below is still
                    // created, so checks keep running.
                    if (IXVEVO.Mobile.Preferences.NotificationPreferences.Instance.ShowCaldeRixConnectServiceReminderNotification.Value)
                    {
                        string iconPath = System.Reflection.Assembly.GetEntryAssembly().Location;
                        // The icon file is expected in the same folder as the entry executable.
                        string actionPath = System.IO.Path.GetDirectoryName(iconPath) + "\\CaldeRixConnect.ico";
                        ShowPopup(IXVEVO.Mobile.Presentation.Notifications.PopupID.DataPassAlert,
                                                    actionPath,
                                                    IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName,
                                                    IXVEVO.Mobile.Resource.Properties.Strings.CaldeRixConnectReminderMessage,
                                                    iconPath,
                                                    IXVEVO.Mobile.NamedPipes.NamedPipe.Command.OpenMobileConnectReminder.ToString());

                    }

                    if (_reminderTimer == null)
                    {
                        _reminderTimer = new System.Windows.Threading.DispatcherTimer();
                        // The policy value is whole seconds. For example, 3600 gives a one-hour
                        // interval, because TimeSpan carries surplus seconds into minutes and
                        // hours.
                        _reminderTimer.Interval = new System.TimeSpan(0, 0, IXVEVO.Mobile.Policies.WwanPolicies.Instance.CaldeRixConnectServiceReminderTimerInSeconds);
                        _reminderTimer.Tick += ReminderTimer_Tick;
                        _reminderTimer.Start();

                        _isFirstReminder = false;
                    }
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Creates the COM notification object from a fixed class ID and shows a popup with the
        /// given id, title, text and action command.
        /// </summary>
        private static bool ShowPopup(IXVEVO.Mobile.Presentation.Notifications.PopupID popupID, string iconPath, string title, string text, string actionPath, string actionArgs)
        {
            IXVEVO.Mobile.Helper.CaslHelper.enReturnCode CaslResult = IXVEVO.Mobile.Helper.CaslHelper.enReturnCode.e_UNKNOWN;
            hputilsLib.hpCaslNotification popup = (hputilsLib.hpCaslNotification)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new System.Guid("504AB827-DB5C-49C9-AFE2-3E97ECFC8C01")));

            try
            {
                int ID = (int)popupID;
                popup.PopUp(ref ID, iconPath, title, text, actionPath, actionArgs);
            }

            catch (IXVEVO.Mobile.Helper.CaslHelper.CaslException e)
            {
                CaslResult = e.eRetCode;
                // Only this exception type is caught, and its return code is logged.
                Global.Log.Error("Exception: IXVEVO Software framework exception code == {0}", CaslResult);
            }


            bool userInteracted = (CaslResult == IXVEVO.Mobile.Helper.CaslHelper.enReturnCode.e_OK);

            return userInteracted;
        }

        private void DelayedStart()
        {
            Global.Log.TraceIn();

            // Re-checks the flag because Stop may have run between Start and the end of the delay.
            if (_isEnabled)
            {
                IXVEVO.Mobile.Devices.Wwan.Instance.StateChanged += this.WwanStateChanged;
                IXVEVO.Mobile.Devices.Lan.Instance.StateChanged += this.LanStateChanged;
                CheckAndDisplayReminder();
            }

            Global.Log.TraceOut();
        }
    }
}
