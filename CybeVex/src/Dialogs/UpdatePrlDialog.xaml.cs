/*
 * Runs a PRL update on a background thread while the dialog shows progress, then resets the device
 * and closes itself. Loaded starts UpdateThreadProc, which uses the provider name to pick either a
 * blocking OMA DM session (UpdateSprint) or an automatic activation watched through events
 * (UpdateVerizon). Either path reports its result in a message box, after which ResetDevice runs
 * and Close is queued on the UI thread. The volatile _isRunning flag is shared by the worker, the
 * activation event handler and the UI thread. It ends the activation wait loop, lets Unloaded stop
 * the worker early, and makes Closing refuse to close the window while work is under way. Progress
 * and status updates come from worker and timer threads and are marshalled to the dispatcher when
 * not already on it.
 */
namespace CybeVex.Dialogs
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using IXVEVO.Mobile;
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.Resource.Properties;
    using IXVEVO.Mobile.Activation;
    using hpUIFramework;
    using ActivationSessionState = IXVEVO.Mobile.Devices.Wwan.ActivationSessionState;
    using OmaDmSessionState = IXVEVO.Mobile.Devices.Wwan.OmaDmSessionState;
    using OmaDmSessionType = IXVEVO.Mobile.Devices.Wwan.OmaDmSessionType;
    using MessageNotification = CybeVex.MessageNotification;

    public partial class UpdatePrlDialog : StyleWindow
    {
        #region Strings, Enums, and Constants

        #region Constants
        /// <summary>
        /// Serves both as the pause between progress polls and as the Join timeout a worker thread
        /// gets before it is aborted.
        /// </summary>
        const int _threadSleepTimer = 250;    // Progress bar update frequency
        /// <summary>
        /// Milliseconds WaitForReadyState waits for the device to report Ready before it gives up
        /// and returns the current state.
        /// </summary>
        const int _resetTimeout = 30000;    // 30 seconds timeout
        #endregion

        #endregion

        #region Member Variables

        // Thread info
        volatile private Boolean _isRunning = false; // True when thread is running
        /// <summary>
        /// Written by the update paths and by ActivationStateChangeHandler on another thread, hence
        /// volatile; on the activation path it decides between the success and error message boxes.
        /// </summary>
        volatile private Boolean _updateSuccessful = false; // True if update succeeded
        Thread _updateThread;    // For background thread operation

        // Useful flags
        volatile ActivationSessionState _activationSessionState;  // Status of OMADM session

        // PRL Update data

        volatile private int _pctComplete = 0;  // Progress bar position
        /// <summary>
        /// Last text put on the status label; UpdateStatusText compares against it so a repeated
        /// state causes no dispatcher traffic.
        /// </summary>
        private string _statusText; // Status text for the progress bar

        // Reset data
        volatile private bool _resetDone; // done flag
        /// <summary>
        /// Signalled by ReadyStateWatcher when the device reaches Ready. WaitForReadyState resets
        /// it before subscribing, so a stale signal can't end a later wait early.
        /// </summary>
        readonly AutoResetEvent _stateEvent = new AutoResetEvent(false);

        /// <summary>
        /// the stop watch used for updating the status dialog.
        /// </summary>
        Stopwatch statusStopwatch;

        /// <summary>
        /// the timer being used for updating the status dialog.
        /// </summary>
        Timer statusTimer;

        #endregion

        #region Construction

        public UpdatePrlDialog()
        {
            Global.Log.TraceIn();

            InitializeComponent();
                    
            // Takes the flow direction from the resource helper, so the layout mirrors when the
            // current language reads right to left.
            this.FlowDirection = ResourceHelper.FlowDirection;

            Global.Log.TraceOut();
        }
        #endregion

        void UpdatePrlDlg_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // Subscribed before the worker starts so no activation event raised by the update is
            // missed; removed again in Unloaded.
            Wwan.Instance.ActivationSessionStateChanged += ActivationStateChangeHandler;

            // This kicks off the PRL update process
            _updateThread = new Thread(UpdateThreadProc);
            // Shouldn't be necessary but it's possible this process will hang and never clean up
            _updateThread.IsBackground = true;
            _updateThread.Start();

            Global.Log.TraceOut();
        }

        void UpdatePrlDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // Try to terminate the currently-running thread "gracefully"
            //   - Set the isRunning flag to false, and the thread will terminate on its next timer pass
            //   - If it doesn't terminate approx 250ms from now, then kill it "indiscriminately" 
            if (_isRunning && _updateThread != null)
            {
                _isRunning = false;
                // Gives the worker one poll interval (250 ms) to notice _isRunning is false and
                // return before it is aborted.
                if (!_updateThread.Join(_threadSleepTimer))
                {
                    _updateThread.Abort();
                }
                _updateThread = null;
            }

            if (SystemHelper.IsWin7OrLater())
            {
                // Clears the taskbar progress indicator that EnableControls may have set while the
                // update or reset was running.
                Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.NoProgress);
            }

            Wwan.Instance.ActivationSessionStateChanged -= ActivationStateChangeHandler;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Worker body. It sets _isRunning so Closing refuses to close, then runs the provider's
        /// update path. The reset runs in every case, including an unsupported provider. The flag
        /// is cleared before Close is posted so the Closing handler lets that close through.
        /// </summary>
        void UpdateThreadProc()
        {
            Global.Log.TraceIn();

            _isRunning = true;
            // Names are matched exactly and case-sensitively; the first three names share the OMA
            // DM path, and any other name only gets an error box.
            switch (Wwan.Instance.ProviderName)
            {
                case "Sprint":
                case "IXVEVO DataPass":
                case "IXVEVO Mobile Connect":
                    UpdateSprint();
                    break;
                case "Verizon Wireless":
                    UpdateVerizon();
                    break;
                default:
                    Global.Log.Error("The impossible has happened... we were invoked to update the PRL, but the provider is neither Sprint, Verizon, DataPass, nor Mobile Connect");
                    // Invoke waits for the delegate to return on the UI thread before the worker
                    // moves on to the reset.
                    this.Dispatcher.Invoke(
                        delegate() { MessageNotification.Show(Strings.UnsupportedProvider, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error); }
                    );
                    break;
            }

            //
            // Reset the device
            //
            ResetDevice();
            // Set isRunning to false prior to leaving...
            _isRunning = false;

            // Invoke a close on the main thread
            this.Dispatcher.BeginInvoke((ThreadStart)
                delegate() { Close(); },
                null
            );

            Global.Log.TraceOut();
        }

        #region Sprint OMADM

        private void UpdateSprint()
        {
            Global.Log.TraceIn();

            Global.Log.Information("Starting PRL update for Sprint");
            // Only the outcome is kept here; the message box for it is shown inside
            // OmaDm_PrlUpdateSession.
            _updateSuccessful = SprintPrlUpdate();

            Global.Log.TraceOut();
        }


        private bool SprintPrlUpdate()
        {
            Global.Log.TraceIn();

            // Blocks for up to 30 s when the device isn't already Ready; the bar is set to 0% only
            // after that wait.
            WaitForReadyState();

            UpdateProgressBar(0, 100);
            UpdateStatusText(Strings.UpdatePrlDialogTitle);

            // Blocks this worker for up to the session's 6 minute timeout.
            bool bSuccess = OmaDm_PrlUpdateSession();

            Global.Log.TraceOut("Returning {0}", bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Runs on a thread-pool timer thread. The state is the total TimeSpan handed to the timer,
        /// so 90 s into a 6 minute session this calls UpdateProgressBar(90000, 360000), which shows
        /// 25%. A non-TimeSpan state gives total 0, and the bar turns indeterminate.
        /// </summary>
        private void OnStatusTimerTick(object state)
        {
            long totalms = (state is TimeSpan) ? (long)(((TimeSpan)state).TotalMilliseconds) : 0;
            long elapsedms = (statusStopwatch == null) ? 0 : statusStopwatch.ElapsedMilliseconds;
            UpdateProgressBar(elapsedms, totalms);
        }

        /// <summary>
        /// Runs one PRL update session synchronously while a timer advances the bar over the
        /// session's timeout. It then reports the result in a message box and returns true only for
        /// Succeed.
        /// </summary>
        private bool OmaDm_PrlUpdateSession()
        {
            OmaDmSession session = new OmaDmSession();

            session.OnIntermediateState += OmaDm_PrlUpdateSession_IntermediateState;

            // 6 minutes is 360000 ms. This same span is both the session timeout and the full
            // scale of the bar, so the bar reaches 100% just as the session would time out.
            TimeSpan totalTime = new TimeSpan(0, 6, 0);
            // 360000 / 100 gives 3600 ms between ticks, about one percentage point per tick.
            int tickTime = (int)(totalTime.TotalMilliseconds / 100);
            statusStopwatch = Stopwatch.StartNew();
            // First tick comes after one interval, not at once; the state argument carries
            // totalTime into OnStatusTimerTick.
            statusTimer = new Timer(OnStatusTimerTick, totalTime, tickTime, tickTime);

            // Send the prl update session (this will block while we wait for the update to fully complete)
            OmaDmSession.Result omaDmSessionReturnValue = session.Run(OmaDmSessionType.PrlUpdateSession, (int)(totalTime.TotalMilliseconds));

            // Stops further ticks once Run has returned. Stopping the stopwatch as well means a
            // tick already in flight reads a fixed elapsed time.
            statusTimer.Dispose();
            statusStopwatch.Stop();
            session.OnIntermediateState -= OmaDm_PrlUpdateSession_IntermediateState;

            // Failed, Timedout and Succeed each have their own message; any other result is
            // reported with the session's state text.
            if (OmaDmSession.Result.Failed == omaDmSessionReturnValue)
            {
                Global.Log.Error("Could not start OMADM session");

                this.Dispatcher.Invoke((ThreadStart)
                    delegate() { MessageNotification.Show(Strings.UpdatePrlDialogUpdateRequestFailed, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error); }
                );
            }
            else if (OmaDmSession.Result.Timedout == omaDmSessionReturnValue)
            {
                Global.Log.Error("OMADM session timed out");

                this.Dispatcher.Invoke((ThreadStart)
                    delegate() { MessageNotification.Show(Strings.UpdatePrlDialogOperationTimedOut, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error); }
                );
            }
            else if (OmaDmSession.Result.Succeed == omaDmSessionReturnValue)
            {
                Global.Log.Information("OMADM session succeeded");
                this.Dispatcher.Invoke((ThreadStart)
                    delegate() { MessageNotification.Show(string.Format(Strings.UpdatePrlDialogUpdateCompleteText, Strings.Close), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Asterisk); }
                );
            }
            else
            {
                Global.Log.Error("OMADM session failed: {0}", session.OmaDmSessionStateString);

                this.Dispatcher.Invoke((ThreadStart)
                    delegate() { MessageNotification.Show(string.Format(Strings.UpdatePrlDialogUpdateCompleteErrorText, session.OmaDmSessionStateString), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Asterisk); }
                );
            }

            return (OmaDmSession.Result.Succeed == omaDmSessionReturnValue);
        }
        #endregion
        #region Wireless WAN Handlers

        /// <summary>
        /// Raised by the session while Run is blocking the worker; Invoke makes the raising thread
        /// wait until the label has been updated on the UI thread.
        /// </summary>
        private void OmaDm_PrlUpdateSession_IntermediateState(OmaDmSessionState omaDmSessionState)
        {
            this.Dispatcher.Invoke((ThreadStart)
                delegate()
                {
                    UpdateStatusText(WwanHelper.GetOmaDmSessionStateString(omaDmSessionState));
                }
            );
        }
        #endregion

        #region State watcher delegate/sleeper
        /// <summary>
        /// Only Ready signals the event. Other state changes are logged and ignored, so the waiter
        /// keeps waiting until Ready or the timeout.
        /// </summary>
        private void ReadyStateWatcher(Device device)
        {
            Global.Log.TraceIn("device.State = {0}", device.State);
            var state = device.State;
            switch (state)
            {
                case DeviceState.Ready:
                    _stateEvent.Set();
                    break;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Returns at once when the device is already Ready. Otherwise it waits up to _resetTimeout
        /// and returns whatever state the device has afterwards, which may still not be Ready.
        /// </summary>
        private DeviceState WaitForReadyState()
        {
            Global.Log.TraceIn("WWAN state is {0}", ((Device)Wwan.Instance).State);

            DeviceState state = ((Device)Wwan.Instance).State;
            if (state != DeviceState.Ready)
            {
                _stateEvent.Reset();

                ((Device)Wwan.Instance).StateChanged += ReadyStateWatcher;
                _stateEvent.WaitOne(_resetTimeout);
                // Read after the wait so the caller gets the current state whether the event fired
                // or the wait timed out.
                state = ((Device)Wwan.Instance).State;
                ((Device)Wwan.Instance).StateChanged -= ReadyStateWatcher;
            }

            Global.Log.TraceOut("Returning: {0}", state);
            return state;
        }
        #endregion

        #region Verizon Update
        /// <summary>
        /// Starts an automatic activation, then polls every 250 ms for up to 6 minutes until
        /// ActivationStateChangeHandler clears _isRunning. The success flag and state the handler
        /// stored then choose the message box. Any exception is reported with the request-failed
        /// message.
        /// </summary>
        private void UpdateVerizon()
        {
            Global.Log.TraceIn();

            try
            {
                Global.Log.Information("Starting PRL Update for Verizon");
                // Set this so that nothing changes
                _isRunning = true;

                // Re-initialize
                _updateSuccessful = false;
                // Cleared so a state stored by an earlier run can't appear in this run's error
                // message.
                _activationSessionState = default(ActivationSessionState);
                // Passed unchanged to ActivateAutomatic.
                string activation = "*22899";
                //
                // Trigger the activation as needed
                //
                Wwan.Instance.ActivateAutomatic(activation);
                //
                // Loop while awaiting completion
                //
                TimeSpan overallTimeout = new TimeSpan(0, 6, 0);  // Timeout is 6 minutes
                // The bar runs from 0 to 100% over the 6 minutes; for example, after 3 minutes it
                // shows 50%.
                Stopwatch timerElapsed = Stopwatch.StartNew();
                // Exits when the handler clears _isRunning, when Unloaded clears it, or once 6
                // minutes have passed.
                while (_isRunning && timerElapsed.Elapsed < overallTimeout)
                {
                    // Update progress bar
                    UpdateProgressBar(timerElapsed.ElapsedMilliseconds, (long)(overallTimeout.TotalMilliseconds));
                    // Empty loop
                    Thread.Sleep(_threadSleepTimer);
                }
                if (_isRunning)		// The activation handler should have set this to false...so it timed out on a hard timeout
                {
                    Global.Log.Error("Timed out");

                    this.Dispatcher.Invoke((ThreadStart)
                        delegate() { MessageNotification.Show(Strings.UpdatePrlDialogOperationTimedOut, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error); }
                    );
                }
                else if (_updateSuccessful)
                {
                    this.Dispatcher.Invoke((ThreadStart)
                        delegate() { MessageNotification.Show(string.Format(Strings.UpdatePrlDialogUpdateCompleteText, Strings.Close), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Asterisk); }
                    );
                }
                else
                {
                    // The last state ActivationStateChangeHandler stored is turned into text for
                    // this message.
                    this.Dispatcher.Invoke((ThreadStart)
                        delegate() { MessageNotification.Show(
                            string.Format(
                                Strings.UpdatePrlDialogUpdateCompleteErrorText,
                                WwanHelper.GetActivationSessionStateString(_activationSessionState)),
                            Strings.ApplicationName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        }
                    );
                }
                // Cleared on every branch so the flag is false before ResetDevice sets it again.
                _isRunning = false;
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                this.Dispatcher.Invoke((ThreadStart)
                    delegate() { MessageNotification.Show(Strings.UpdatePrlDialogUpdateRequestFailed, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error); }
                );
                _isRunning = false;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Runs on whatever thread raises the event, and the order of the tests matters. Events
        /// outside a run and the value 0 are dropped. Any value with the top bit set, such as
        /// 0x80000001, ends the run as a failure. Three named states end it as a success, and
        /// anything else only updates the status text.
        /// </summary>
        void ActivationStateChangeHandler(ActivationSessionState activationSessionState)
        {
            Global.Log.TraceIn("activationSessionState={0} (0x{1:X8})", ((ActivationSessionState)activationSessionState).ToString(), (uint)activationSessionState);

            //
            // If our state isn't "running" then this event is extra and can be ignored
            //
            if (!_isRunning)
            {
                Global.Log.Verbose("Got event yet isRunning is false");
            }
            //
            // Ignore the value of 0
            //
            else if (activationSessionState == 0)
            {
                Global.Log.Verbose("activationSessionState == 0");
            }
            //
            // Error event?
            //
            // (It's important to compare uint's because if this application is compiled as 32-bit code the enum would be signed and value
            // would be 0x83000094 which is -2080374892 which would be falsly less than 0 if we didn't do a uint comparison.
            //
            else if ((uint)activationSessionState >= 0x80000000u)
            {
                Global.Log.Error("Error: activationSessionState={0} (0x{1:X8})", ((ActivationSessionState)activationSessionState).ToString(), (uint)activationSessionState);
                // The state and success flag are stored before _isRunning is cleared, so the
                // polling loop sees final values as soon as it sees the flag drop.
                _activationSessionState = activationSessionState;
                _updateSuccessful = false;
                _isRunning = false;
            }
            //
            // Completion event?
            //
            else if (activationSessionState == ActivationSessionState.PostActivationStepSuccessComplete
                || activationSessionState == ActivationSessionState.SpcUnsuppPreActivationSuccessComplete
                || activationSessionState == ActivationSessionState.PostActivationSuccess)
            {
                Global.Log.Information("Success: activationSessionState={0} (0x{1:X8})", ((ActivationSessionState)activationSessionState).ToString(), (uint)activationSessionState);
                _activationSessionState = activationSessionState;
                _updateSuccessful = true;
                _isRunning = false;
            }
            else
            {
                //
                // Update event
                //
                Global.Log.Verbose("Update: activationSessionState={0} (0x{1:X8})", ((ActivationSessionState)activationSessionState).ToString(), (uint)activationSessionState);
                _activationSessionState = activationSessionState;
                // UpdateStatusText marshals itself, since this handler may run off the UI thread.
                UpdateStatusText(WwanHelper.GetActivationSessionStateString(activationSessionState));
            }

            Global.Log.TraceOut();
        }

        #endregion

        #region Dialog level events
        /// <summary>
        /// Cancels every close attempt, including the user's, while _isRunning is true. The worker
        /// clears the flag before posting its own Close so that one succeeds.
        /// </summary>
        void UpdatePrlDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Global.Log.TraceIn();
			
            // Disable the Close window button while we're doing stuff
            if (_isRunning)
            {
                e.Cancel = true;
            }
            Global.Log.TraceOut();
        }
        #endregion

        /// <summary>
        /// Sets _isRunning again so the window can't be closed during the reset. It then switches
        /// the bar to percentage mode, refreshes the taskbar and runs the blocking Reset before
        /// clearing the flag.
        /// </summary>
        void ResetDevice()
        {
            Global.Log.TraceIn();

            // We have to reset this here...
            _isRunning = true;

            // Change the progress indicator to percentage mode
            this.Dispatcher.Invoke(
                delegate()
                {
                    progressBar.IsIndeterminate = false;
                    EnableControls();
                }
            );

            // Reset the device
            Reset();

            // Shut 'er down...
            _isRunning = false;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Enable/disable window controls as necessary.
        /// </summary>
        void EnableControls()
        {
            // On the UI thread it maps state to the taskbar. Not running gives no progress, an
            // indeterminate bar gives indeterminate, and otherwise the bar's value and maximum are
            // shown as normal progress. Calls from other threads re-run it through Invoke.
            if (this.Dispatcher.CheckAccess())
            {
                // Update Windows 7 progress overlay
                if (SystemHelper.IsWin7OrLater())
                {
                    Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState state = (!_isRunning ?
                        Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.NoProgress :
                        progressBar.IsIndeterminate ?
                            Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.Indeterminate :
                            Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.Normal);
                    Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(state);
                    if (state == Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.Normal)
                    {
                        Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressValue((int)progressBar.Value, (int)progressBar.Maximum);
                    }
                }
            }
            else
            {
                // Marshal to UI thread
                this.Dispatcher.Invoke(
                    delegate() {
                        EnableControls();
                    }
                );
            }
        }

        /// <summary>
        /// Null, empty and unchanged text is dropped before any marshalling. Off the UI thread it
        /// posts a re-call with BeginInvoke, so the caller doesn't wait for the label.
        /// </summary>
        void UpdateStatusText(string text)
        {
            if (!string.IsNullOrEmpty(text) && text != _statusText)
            {
                if (this.Dispatcher.CheckAccess())
                {
                    // make sure another invoked call didn't already update the text
                    if ((string)statusText.Content != text)
                    {
                        statusText.Content = _statusText = text;
                    }
                }
                else
                {
                    // Marshal to UI thread
                    this.Dispatcher.BeginInvoke(
                        (ThreadStart)
                        delegate() { UpdateStatusText(text); }
                    );
                }
            }
        }

        /// <summary>
        /// Turns elapsed/total into a 0–100 percent; for example, 2500 of 10000 ms gives 25. A
        /// total of 0 divides by 1 instead and also makes the bar indeterminate. Nothing happens
        /// when the percent equals the last one shown, and off the UI thread it reposts itself with
        /// the same arguments.
        /// </summary>
        void UpdateProgressBar(long elapsed, long total)
        {
            // Clamped at both ends; for example, elapsed 12000 with total 10000 gives 120, which
            // becomes 100.
            int pct = Math.Max(0, Math.Min((int)(100.0 * elapsed / Math.Max(1, total)), 100));
            if (_pctComplete != pct)
            {
                if (this.Dispatcher.CheckAccess())
                {
                    // Show indeterminate state if total is 0, otherwise make sure it is off
                    if (progressBar.IsIndeterminate != (total == 0))
                    {
                        progressBar.IsIndeterminate = (total == 0);
                    }

                    if (progressBar.Value != pct)
                    {
                        // _pctComplete is written only here on the UI thread, so the equality
                        // check above compares against the value actually shown.
                        progressBar.Value = _pctComplete = pct;
                    }

                    // Update our UI as necessary based upon changes
                    EnableControls();
                }
                else
                {
                    // Marshal to UI thread
                    this.Dispatcher.BeginInvoke(
                        (ThreadStart)
                        delegate() { UpdateProgressBar(elapsed, total); }
                    );
                }
            }
        }

        void UpdateStatus(string text, long elapsed, long total)
        {
            // Each of the two calls marshals itself to the UI thread as needed.
            UpdateStatusText(text); UpdateProgressBar(elapsed, total);
        }

        #region Reset handling

        /// <summary>
        /// Runs the device reset on its own background thread while this thread moves the bar from
        /// 0 to 100% over 10 s in 250 ms steps. The loop stops as soon as ResetThread sets
        /// _resetDone. The reset thread then gets another 250 ms to finish before it is aborted.
        /// </summary>
        void Reset()
        {
            Global.Log.TraceIn();

            // Just in case our status text is blank :)
            UpdateStatusText(Strings.ResettingDevice);

            // New thread watches for completion
            _resetDone = false;
            Thread thread = new Thread(ResetThread);
            thread.IsBackground = true;
            thread.Start();

            // Time we're allowed to run before we abort it
            TimeSpan overallTimeout = new TimeSpan(0, 0, 10);

            // This thread updates the progress bar
            Stopwatch timerElapsed = Stopwatch.StartNew();
            // For example, at 5000 ms elapsed the bar shows 50%; the loop ends after 10 s even if
            // the reset thread never finishes.
            while (!_resetDone && (timerElapsed.ElapsedMilliseconds <= overallTimeout.TotalMilliseconds))
            {
                // Update progress bar
                UpdateProgressBar((int)timerElapsed.ElapsedMilliseconds, (int)overallTimeout.TotalMilliseconds);
                // Empty loop
                Thread.Sleep(_threadSleepTimer);
            }

            // If it's still running then bash the hell out of it
            if (!thread.Join(_threadSleepTimer))
            {
                thread.Abort();
                thread = null;
            }

            Global.Log.TraceOut();
        }

        void ResetThread()
        {
            Global.Log.TraceIn();

            // _resetDone is set again below whether Reset returns or throws, so the polling loop
            // in Reset ends either way.
            _resetDone = false;
            try
            {
                Wwan.Instance.Reset();
            }
            catch (Exception e)
            {
                Global.Log.Error("Exception: {0}", e.Message);
            }
            _resetDone = true;

            Global.Log.TraceOut();
        }

        #endregion
    }
}
