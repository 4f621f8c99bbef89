/*
 * Runs a device configuration update in a WPF dialog on a background worker thread, then resets
 * the device and closes the dialog. Loading the dialog subscribes to activation-state events and
 * starts the worker, which picks an update path by provider name: either an OMA DM
 * device-configuration session or an automatic activation whose outcome arrives through
 * ActivationStateChangeHandler. Each path waits up to six minutes and reports its result in a
 * message box shown on the UI thread. The volatile _isRunning flag is shared by the worker, the
 * event handler, the wait loops and the Closing handler, which refuses to close the window while
 * it is set.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Threading;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Shared;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource;
using IXVEVO.Mobile.Resource.Properties;
using hpUIFramework;
using System.Windows.Markup;
using System.Windows.Controls;

namespace CybeVex.Dialogs
{
    /// <summary>
    /// Interaction logic for UpdateConfigDialog.xaml
    /// </summary>
    public partial class UpdateConfigDialog
    {
        public UpdateConfigDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            // Set after InitializeComponent so the loaded layout takes the text direction of the
            // current resources.
            FlowDirection = ResourceHelper.FlowDirection;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Poll interval in milliseconds for the wait loops, and the time a worker thread gets to
        /// finish before it is aborted.
        /// </summary>
        private const int _threadSleepTimer = 250;
        /// <summary>
        /// Limit in milliseconds (30 s) that WaitForReadyOrNotActivatedState waits for the device
        /// state event.
        /// </summary>
        private const int _resetTimeout = 30000;
        /// <summary>
        /// Signalled by ReadyOrNotActivatedStateWatcher; created unsignalled and reset before each
        /// wait so that an earlier signal cannot end a new wait at once.
        /// </summary>
        private System.Threading.AutoResetEvent _stateEvent = new System.Threading.AutoResetEvent(false);

        // These variables are accessed by multiple threads
        private volatile bool _isRunning;
        /// <summary>
        /// Set by ActivationStateChangeHandler when a success state arrives; UpdateVerizon reads it
        /// after its polling loop ends to choose the message.
        /// </summary>
        private volatile bool _updateSuccessful;
        private Thread _updateThread;
        /// <summary>
        /// Last activation state taken by the handler; used to build the error text when the update
        /// fails.
        /// </summary>
        private volatile Wwan.ActivationSessionState _activationSessionState;
        /// <summary>
        /// Last percentage written to the progress bar; UpdateProgressBar does nothing when the new
        /// value equals it, so a computed 0 while this is still 0 leaves the bar untouched.
        /// </summary>
        private volatile int _pctComplete = 0;
        /// <summary>
        /// Last text put into statusText, letting UpdateStatusText drop repeats before touching the
        /// dispatcher.
        /// </summary>
        private string _statusText;
        /// <summary>
        /// Set by ResetThread once Wwan.Instance.Reset returns or throws; it ends the polling loop
        /// in Reset.
        /// </summary>
        private volatile bool _resetDone = false;

        private void UpdateConfigDlg_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // Subscribed before the worker starts so that activation events raised during the
            // update reach the handler.
            Wwan.Instance.ActivationSessionStateChanged += ActivationStateChangeHandler;
            _updateThread = new Thread(new ThreadStart(UpdateThreadProc));
            // A background thread does not keep the process alive if the application exits while
            // the update is running.
            _updateThread.IsBackground = true;
            _updateThread.Start();
            Global.Log.TraceOut();
        }

        private void UpdateConfigDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // Clearing _isRunning ends the polling loop in UpdateVerizon; the worker then gets 250
            // ms to finish before it is aborted.
            if (_isRunning && _updateThread != null)
            {
                _isRunning = false;
                if (!_updateThread.Join(_threadSleepTimer))
                {
                    _updateThread.Abort();
                }
                _updateThread = null;
            }
            Wwan.Instance.ActivationSessionStateChanged -= ActivationStateChangeHandler;

            // Clears any progress shown on the taskbar button by UpdateProgressBar.
            if (SystemHelper.IsWin7OrLater())
            {
                Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(
                        Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.NoProgress);
            }

            Global.Log.TraceOut();
        }

        private void UpdateThreadProc()
        {
            Global.Log.TraceIn();
            // Set first, so from here on the Closing handler cancels any attempt to close the
            // window.
            _isRunning = true;

            // Matched exactly and case-sensitively: the first three names take the OMA DM path,
            // the fourth the automatic activation path.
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
                    Global.Log.Error("The impossible has happened... we were invoked to update the Configuration, but the provider is neither Sprint, Verizon, DataPass, nor Mobile Connect");
                    // Invoke blocks the worker until the user dismisses the message, so the reset
                    // only starts afterwards.
                    Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(Strings.UnsupportedProvider,
                                   Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
                    break;
            }
            
            // Runs after whichever branch was taken, including the unsupported-provider case.
            ResetDevice();

            // Cleared before the close is posted so the Closing handler lets it through;
            // BeginInvoke keeps the worker from waiting on the UI thread.
            _isRunning = false;
            Dispatcher.BeginInvoke(new ThreadStart(() => { Close(); }));
            Global.Log.TraceOut();
        }

        // --------------------------------------------------------------------
        // ----------------------------- Sprint -------------------------------
        // --------------------------------------------------------------------

        private void UpdateSprint()
        {
            Global.Log.TraceIn();
            Global.Log.Information("Starting Configuration update for Sprint");
            SprintConfigurationUpdate();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Proceeds with the session whatever state the wait returns, even after a 30 s timeout.
        /// The result is returned, but UpdateSprint does not use it.
        /// </summary>
        private bool SprintConfigurationUpdate()
        {
            Global.Log.TraceIn();

            // Wait for ready or NotActivated state
            WaitForReadyOrNotActivatedState();
            
            // 0 of 100 puts the bar at 0% before the session starts.
            UpdateProgressBar(0, 100);
            UpdateStatusText(Strings.UpdateConfigDialogTitle);
            var rv = OmaDm_DeviceConfigurationSession();

            Global.Log.TraceOut("Returning {0}", rv);
            return rv;
        }

        private Stopwatch statusStopwatch;
        private System.Threading.Timer statusTimer;

        /// <summary>
        /// Timer callback on a thread-pool thread; state is the TimeSpan passed when the timer was
        /// created. If it is not a TimeSpan the total becomes 0, which UpdateProgressBar shows as
        /// an indeterminate bar. Example: 90 s into a 6 min limit gives 90000 / 360000 = 25%.
        /// </summary>
        private void OnStatusTimerTick(object state)
        {
            var maxElapsed = (state is TimeSpan) ? (long)((TimeSpan)state).TotalMilliseconds : 0;
            var elapsed = (statusStopwatch == null) ? 0 : statusStopwatch.ElapsedMilliseconds;
            UpdateProgressBar(elapsed, maxElapsed);
        }
        
        /// <summary>
        /// Runs the session synchronously on the worker with a six-minute limit while a timer
        /// advances the progress bar. The interval is 360000 / 100 = 3600 ms, so each tick moves
        /// the bar by about 1%. Returns true only for Succeeded.
        /// </summary>
        private bool OmaDm_DeviceConfigurationSession()
        {
            var omaDm = new IXVEVO.Mobile.Activation.OmaDmSession();
            omaDm.OnIntermediateState += OmaDm_DeviceConfigurationSession_IntermediateState;
            var max = new TimeSpan(hours: 0, minutes: 6, seconds: 0);   // 6 min timeout
            var intervalMilliseconds = (int)(max.TotalMilliseconds / 100);
            statusStopwatch = Stopwatch.StartNew();
            statusTimer = new System.Threading.Timer(OnStatusTimerTick, max, intervalMilliseconds, intervalMilliseconds);
            // Blocks until the session ends or the timeout passes; the timer keeps running
            // meanwhile.
            var rv = omaDm.Run(type: Wwan.OmaDmSessionType.DeviceConfigurationSession, timeoutMilliseconds: (int)max.TotalMilliseconds);
            // The timer and the handler are released before any result is shown, so no tick or
            // state update runs while the message box is open.
            statusTimer.Dispose();
            statusStopwatch.Stop();
            omaDm.OnIntermediateState -= OmaDm_DeviceConfigurationSession_IntermediateState;
            // Each outcome shows its message through Invoke, so the worker waits until the user
            // dismisses it before going on to the reset.
            if (rv == IXVEVO.Mobile.Activation.OmaDmSession.Result.FailedToStart)
            {
                Global.Log.Error("Could not start OMADM session");
                Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(Strings.UpdateConfigDialogUpdateRequestFailed,
                                   Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
            }
            else if (rv == IXVEVO.Mobile.Activation.OmaDmSession.Result.Timeout)
            {
                Global.Log.Error("OMADM session timed out");
                Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(Strings.UpdateConfigDialogOperationTimedOut,
                                   Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
            }
            else if (rv == IXVEVO.Mobile.Activation.OmaDmSession.Result.Succeeded)
            {
                Global.Log.Information("OMADM session succeeded");
                Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(string.Format(Strings.UpdateConfigDialogUpdateCompleteText, Strings.Close),
                            Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }));
            }
            else
            {
                // Any other result shows the session's own state string in the error text.
                Global.Log.Error("OMADM session failed: {0}", omaDm.OmaDmSessionStateString);
                Dispatcher.Invoke(new ThreadStart(() =>
                {
                    MessageNotification.Show(string.Format(Strings.UpdateConfigDialogUpdateCompleteErrorText, omaDm.OmaDmSessionStateString),
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }));
            }
            return (rv == IXVEVO.Mobile.Activation.OmaDmSession.Result.Succeeded);
        }

        private void OmaDm_DeviceConfigurationSession_IntermediateState(Wwan.OmaDmSessionState omaDmSessionState)
        {
            // Invoke blocks the thread that raised the event until the status text has been set on
            // the UI thread.
            Dispatcher.Invoke(new ThreadStart(() => UpdateStatusText(WwanHelper.GetOmaDmSessionStateString(omaDmSessionState))));
        }

        private void ReadyOrNotActivatedStateWatcher(Device device)
        {
            Global.Log.TraceIn("device.State = {0}", device.State);
            // Only Ready and NotActivated signal the event; any other state is ignored and the
            // wait goes on.
            switch (device.State)
            {
                case DeviceState.Ready:
                case DeviceState.NotActivated:
                    _stateEvent.Set();
                    break;
            }
            Global.Log.TraceOut();
        }
    
        private DeviceState WaitForReadyOrNotActivatedState()
        {
            Global.Log.TraceIn("WWAN state is {0}", ((Device)Wwan.Instance).State);

            // Wait until device state is ready or notactivated, then proceed
            var rv = ((Device)Wwan.Instance).State;
            // Returns at once if the device is already in either state. Otherwise it waits up to
            // 30 s for the watcher and then reads the state again, so on timeout the returned
            // state may be neither one.
            switch (rv)
            {
                case DeviceState.Ready:
                case DeviceState.NotActivated:
                    break;

                default:
                    // Clears any signal left over from an earlier wait before subscribing.
                    _stateEvent.Reset();
                    ((Device)Wwan.Instance).StateChanged += ReadyOrNotActivatedStateWatcher;
                    _stateEvent.WaitOne(_resetTimeout);
                    rv = ((Device)Wwan.Instance).State;
                    ((Device)Wwan.Instance).StateChanged -= ReadyOrNotActivatedStateWatcher;
                    break;
            }

            Global.Log.TraceOut("Returning: {0}", rv);
            return rv;
        }

        // --------------------------------------------------------------------
        // ----------------------------- Verizon ------------------------------
        // --------------------------------------------------------------------

        private void UpdateVerizon()
        {
            Global.Log.TraceIn();
            try
            {
                Global.Log.Information("Starting Configuration Update for Verizon");
                // The flags are set before activation starts so that the handler accepts the first
                // events.
                _isRunning = true;
                _updateSuccessful = false;
                _activationSessionState = Wwan.ActivationSessionState.None;
                string activationProfile = "*22899";
                // The profile string is passed to ActivateAutomatic unchanged.
                Wwan.Instance.ActivateAutomatic(activationProfile);

                TimeSpan max = new TimeSpan(hours: 0, minutes: 6, seconds: 0);   // 6 min timeout
                Stopwatch progressTimer = Stopwatch.StartNew();
                // Polls every 250 ms for up to six minutes; the loop ends early when the handler
                // or the Unloaded handler clears _isRunning.
                while (_isRunning && progressTimer.Elapsed < max)
                {
                    UpdateProgressBar(progressTimer.ElapsedMilliseconds, (long)max.TotalMilliseconds);
                    Thread.Sleep(_threadSleepTimer);
                }
                
                // Still set means six minutes passed without a final state from the handler.
                if (_isRunning)
                {
                    Global.Log.Error("Timed out");
                    Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(Strings.UpdateConfigDialogOperationTimedOut,
                                   Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);

                    }));
                }
                else if (_updateSuccessful)
                {
                    Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(string.Format(Strings.UpdateConfigDialogUpdateCompleteText, Strings.Close),
                            Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }));
                }
                else
                {
                    // The error text names the last state stored by the handler.
                    Dispatcher.Invoke(new ThreadStart(() =>
                    {
                        MessageNotification.Show(string.Format(Strings.UpdateConfigDialogUpdateCompleteErrorText, WwanHelper.GetActivationSessionStateString(_activationSessionState)),
                                   Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
                }

                _isRunning = false;
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                Dispatcher.Invoke(new ThreadStart(() =>
                {
                    MessageNotification.Show(Strings.UpdateConfigDialogUpdateRequestFailed,
                               Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
                // Any exception from starting the activation or showing a message ends with the
                // generic failure message and clears the flag, so the dialog can close.
                _isRunning = false;
            }
            Global.Log.TraceOut();
        }

        private void ActivationStateChangeHandler(Wwan.ActivationSessionState activationSessionState)
        {
            Global.Log.TraceIn("activationSessionState={0} (0x{1:X8})", activationSessionState, (uint)activationSessionState);

            // Events are ignored when no update is running and when the state is None.
            if (!_isRunning)
            {
                Global.Log.Verbose("Got event yet isRunning is false");
            }
            
            else if (activationSessionState == Wwan.ActivationSessionState.None)
            {
                Global.Log.Verbose("activationSessionState == 0");
            }

            else if ((uint)activationSessionState >= 0x80000000)
            {
                Global.Log.Error("Error: activationSessionState={0} (0x{1:X8})", activationSessionState, (uint)activationSessionState);
                // The state is stored before _isRunning is cleared, so the worker finds it once
                // its loop ends.
                _activationSessionState = activationSessionState;
                _updateSuccessful = false;
                _isRunning = false;
            }

            else if ((activationSessionState == Wwan.ActivationSessionState.Verizon_UpdateSuccess) ||
                (activationSessionState == Wwan.ActivationSessionState.Verizon_AlreadyUpdated) ||
                (activationSessionState == Wwan.ActivationSessionState.Verizon_FileUpdateSuccess))
            {
                Global.Log.Information("Success: activationSessionState={0} (0x{1:X8})", activationSessionState, (uint)activationSessionState);
                _activationSessionState = activationSessionState;
                _updateSuccessful = true;
                _isRunning = false;
            }

            else
            {
                // Any other state counts as progress: it is stored and shown as status text
                // without ending the loop.
                Global.Log.Verbose("Update: activationSessionState={0} (0x{1:X8})", activationSessionState, (uint)activationSessionState);
                _activationSessionState = activationSessionState;
                UpdateStatusText(WwanHelper.GetActivationSessionStateString(activationSessionState));
            }

            Global.Log.TraceOut();
        }

        private void UpdateConfigDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Global.Log.TraceIn();
            // Also covers the reset, since ResetDevice sets _isRunning for its whole duration.
            if (_isRunning)
            {
                // do not allow window to close when updating the configuration.
                e.Cancel = true;
            }
            Global.Log.TraceOut();
        }

        // Resets the device
        private void ResetDevice()
        {
            Global.Log.TraceIn();
            // Makes the bar determinate for the reset countdown.
            Dispatcher.Invoke(new ThreadStart(() => { progressBar.IsIndeterminate = false; }));

            // Holding _isRunning keeps the window from closing while the device resets.
            _isRunning = true;
            Reset();
            _isRunning = false;

            Global.Log.TraceOut();
        }

        // Called from both UI and working thread
        private void UpdateStatusText(string text)
        {
            // Null, empty and repeated text is dropped before any marshalling. Off the UI thread
            // the method posts itself back asynchronously, so _statusText and the label are only
            // written on the UI thread.
            if (!string.IsNullOrEmpty(text) && (text != _statusText))
            {
                if (Dispatcher.CheckAccess())
                {
                    if ((string)statusText.Content != text)
                    {
                        statusText.Content = _statusText = text;
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(new ThreadStart(() => UpdateStatusText(text)));
                }
            }
        }

        private void UpdateProgressBar(long elapsed, long total)
        {
            // Percentage of elapsed over total, clamped to 0–100; a total below 1 counts as 1 to
            // avoid dividing by zero. Example: 5000 of 10000 ms gives 50. A total of 0 also makes
            // the bar indeterminate.
            int pctComplete = Math.Max(0, Math.Min((int) (100.0*elapsed/Math.Max(1,total)), 100));
            if (_pctComplete != pctComplete)
            {
                if (Dispatcher.CheckAccess())
                {
                    if (progressBar.IsIndeterminate != (total == 0))
                    {
                        progressBar.IsIndeterminate = (total == 0);
                    }

                    if (progressBar.Value != pctComplete)
                    {
                        progressBar.Value = _pctComplete = pctComplete;
                    }

                    // Mirrors the bar's state and value on the taskbar button, which is only done
                    // on Windows 7 or later.
                    if (SystemHelper.IsWin7OrLater())
                    {
                        Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(
                            progressBar.IsIndeterminate
                                ? Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.Indeterminate
                                : Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.Normal);

                        Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressValue(pctComplete,
                                                                                                      (int)
                                                                                                      progressBar.
                                                                                                          Maximum);
                    }
                }
                else
                {
                    // _pctComplete only changes on the UI thread, so several posts with the same
                    // value can queue before the first one runs.
                    Dispatcher.BeginInvoke(new ThreadStart(() => UpdateProgressBar(elapsed, total)));
                }
            }
        }

        /// <summary>
        /// Sets the text and then the progress; each call marshals to the UI thread on its own.
        /// </summary>
        private void UpdateStatus(String text, long elapsed, long total)
        {
            UpdateStatusText(text);
            UpdateProgressBar(elapsed, total);
        }
        
        /// <summary>
        /// Runs the device reset on its own background thread so this thread can move the bar over
        /// a 10 s window. Example: after 2500 ms the bar shows 25%. The loop ends when ResetThread
        /// sets _resetDone or 10 s have passed.
        /// </summary>
        private void Reset()
        {
            Global.Log.TraceIn();

            UpdateStatusText(Strings.ResettingDevice);

            // Cleared before the thread starts so that a value left from an earlier reset cannot
            // end the loop at once.
            _resetDone = false;
            var t = new Thread(new ThreadStart(ResetThread));
            t.IsBackground = true;
            t.Start();

            TimeSpan max = new TimeSpan(hours: 0, minutes: 0, seconds: 10);

            Stopwatch progressTimer = Stopwatch.StartNew();
            while (!_resetDone && (progressTimer.ElapsedMilliseconds <= max.TotalMilliseconds))
            {
                UpdateProgressBar(progressTimer.ElapsedMilliseconds, (long)max.TotalMilliseconds);
                Thread.Sleep(_threadSleepTimer);
            }

            // The reset thread gets 250 ms more to finish and is aborted otherwise.
            if (!t.Join(_threadSleepTimer))
            {
                t.Abort();
                t = null;
            }

            Global.Log.TraceOut();
        }

        private void ResetThread()
        {
            Global.Log.TraceIn();
            _resetDone = false;
            // Exceptions from the reset are logged and not rethrown, so _resetDone is set in both
            // cases and the loop in Reset stops polling.
            try
            {
                Wwan.Instance.Reset();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            _resetDone = true;
            Global.Log.TraceOut();
        }
    }
}
