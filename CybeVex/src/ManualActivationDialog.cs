/*
 * Runs the manual activation of the WWAN device from a six-digit SPC and ten-digit MDN and MIN. On
 * OK it first checks that LAN and WLAN are not connected, that the WWAN is present, powered and
 * not connected, and that the user agrees. It then starts a background thread that calls
 * ActivateManual and polls until ActivationSessionStateChangeHandler reports a final state or six
 * minutes pass. After reporting the outcome, the thread resets the device. On success it waits for
 * Ready, runs an OMA-DM configuration session and resets again, then closes the dialog. The UI
 * thread, the worker and device callbacks share volatile flags, chiefly _isRunning, which locks
 * the controls and blocks closing.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using System.Threading;

using IXVEVO.Mobile;
using IXVEVO.Mobile.Activation;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using System.Diagnostics;
using hpUIFramework;
using IXVEVO.Mobile.Devices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Taskbar;
using System.ComponentModel;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for ManualActivationDialog.xaml
    /// </summary>
    public partial class ManualActivationDialog : StyleWindow
    {
        #region Member Fields

        /// <summary>
        /// Poll interval in milliseconds for every wait loop; also the pause and join limit used
        /// when stopping threads.
        /// </summary>
        private const int _threadSleepTimer = 250;
        /// <summary>
        /// Longest time in milliseconds that WaitForReadyOrNotActivatedState blocks on _stateEvent.
        /// </summary>
        private const int _resetTimeout = 30000;

        /// <summary>
        /// True while activation, reset or configuration is in progress. Clearing it ends the
        /// worker's polling loop; while it is set, inputs and Cancel are disabled and Closing is
        /// cancelled.
        /// </summary>
        private volatile bool _isRunning;
        private Thread _activationThread;
        /// <summary>
        /// Written by the state handler and read by the worker after its loop, both to choose the
        /// message and to decide whether the configuration update runs.
        /// </summary>
        private volatile bool _activationSucceeded;
        /// <summary>
        /// Last state reported by the device; formatted into the error message when activation
        /// fails.
        /// </summary>
        private volatile Wwan.ActivationSessionState _activationSessionState;
        /// <summary>
        /// Becomes true once OK starts an activation; both Cancel and the worker pass it to
        /// CloseDialog.
        /// </summary>
        private volatile bool _dialogResult;
        /// <summary>
        /// Last percentage shown; lets UpdateProgressBar skip dispatching when the value has not
        /// changed.
        /// </summary>
        private volatile int _pctComplete;
        /// <summary>
        /// Last status text pushed to the label, used to skip repeated updates.
        /// </summary>
        private string _statusText;
        /// <summary>
        /// Set by ResetThread when the device reset returns or throws; polled by Reset.
        /// </summary>
        private volatile bool _resetDone;
        /// <summary>
        /// Signalled by ReadyOrNotActivatedStateWatcher and awaited by
        /// WaitForReadyOrNotActivatedState; it starts unsignalled.
        /// </summary>
        private readonly AutoResetEvent _stateEvent = new AutoResetEvent(false);
        /// <summary>
        /// Measures the OMA-DM session for the timer-driven progress; created in
        /// OmaDm_DeviceConfigurationSession.
        /// </summary>
        private Stopwatch statusStopwatch;
        /// <summary>
        /// Periodically calls OnStatusTimerTick while the blocking OMA-DM Run is in progress.
        /// </summary>
        private System.Threading.Timer statusTimer;

        #endregion // Member Fields

        #region ctor/Finalizers

        public ManualActivationDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            // Applies the layout direction taken from the resource settings.
            FlowDirection = ResourceHelper.FlowDirection;
            Global.Log.TraceOut();
        }

        #endregion // ctor/Finalizers

        #region Event Handlers

        /// <summary>
        /// Dialog loaded
        /// </summary>
        private void ManualActivationDlg_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // These limits match the exact lengths EnableOkButton requires, 6, 10 and 10 digits.
            textBoxSPC.MaxLength = 6;
            textBoxMDN.MaxLength = 10;
            textBoxMIN.MaxLength = 10;
            // Paired with the removal in the Unloaded handler.
            Wwan.Instance.ActivationSessionStateChanged += ActivationSessionStateChangeHandler;
            textBoxSPC.Focus();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Dialog unloaded
        /// </summary>
        private void ManualActivationDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // Stop sequence: clear the flag so the polling loop can exit, allow one poll interval,
            // then abort and wait up to 250 ms.
            if (_activationThread != null)
            {
                _isRunning = false;
                Thread.Sleep(_threadSleepTimer);
                _activationThread.Abort();
                _activationThread.Join(_threadSleepTimer);
                _activationThread = null;
            }
            Wwan.Instance.ActivationSessionStateChanged -= ActivationSessionStateChangeHandler;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Filter the textbox so only allow digits when entering MDN and MIN values.
        /// </summary>
        private void TextInputHandler(object sender, TextCompositionEventArgs e)
        {
            Global.Log.TraceIn();
            // Marks any input that is not all digits as handled, so it is not inserted;
            // xPreviewKeyDown blocks Space separately.
            e.Handled = !StringHelper.IsDigits(e.Text);
            EnableControls();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Update the UI
        /// </summary>
        private void EnableControls()
        {
            Global.Log.TraceIn();
            // When called from a worker thread, this re-enters itself on the UI thread through a
            // synchronous Invoke.
            if (Dispatcher.CheckAccess())
            {
                // The progress bar and status label are shown only while work is running.
                progressBar.Visibility = statusText.Visibility = _isRunning ? Visibility.Visible : Visibility.Hidden;
                if (SystemHelper.IsWin7OrLater())
                {
                    // Mirrors the bar on the taskbar: hidden gives NoProgress, visible and
                    // indeterminate gives Indeterminate, visible otherwise gives Normal.
                    var taskbarState = (progressBar.Visibility == Visibility.Visible)
                        ? (progressBar.IsIndeterminate)
                            ? TaskbarProgressBarState.Indeterminate
                            : TaskbarProgressBarState.Normal
                        : TaskbarProgressBarState.NoProgress;
                    TaskbarManager.Instance.SetProgressState(taskbarState);
                }
                // Inputs and Cancel are locked while running, so the values cannot change and the
                // dialog cannot be cancelled mid-operation.
                textBoxSPC.IsEnabled = textBoxMDN.IsEnabled = textBoxMIN.IsEnabled = !_isRunning;
                buttonCancel.IsEnabled = !_isRunning;
                buttonOK.IsEnabled = EnableOkButton();
            }
            else
            {
                Dispatcher.Invoke((ThreadStart)(() => { EnableControls(); }));
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// OK button clicked
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // The checks run in order; the first one that fails shows its message and nothing
            // starts. Activation begins only when all pass and the user answers Yes.
            if (Lan.Instance.State == DeviceState.Running || Lan.Instance.State == DeviceState.Unstable)
            {
                MessageNotification.Show(
                    string.Format(Strings.ActivationDialogMustDisconnectDevice, Strings.DeviceNameLan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (Wlan.Instance.State == DeviceState.Running || Wlan.Instance.State == DeviceState.Unstable)
            {
                MessageNotification.Show(
                    string.Format(Strings.ActivationDialogMustDisconnectDevice, Strings.DeviceNameWlan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (!Wwan.Instance.IsPresent)
            {
                // show an error message
                MessageNotification.Show(
                    string.Format(Strings.ActivationDialogWwanCannotBeFound, Strings.ShortDeviceNameWwan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (!Wwan.Instance.Power)
            {
                // show an error message
                MessageNotification.Show(
                    string.Format(Strings.ActivationDialogWwanMustHavePower, Strings.ShortDeviceNameWwan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (Wwan.Instance.State == DeviceState.Running || Wwan.Instance.State == DeviceState.Unstable)
            {
                MessageNotification.Show(
                    string.Format(Strings.ActivationDialogWwanCannotBeConnected, Strings.ShortDeviceNameWwan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (MessageNotification.Show(
                Strings.OperationTakesSeveralMinutes,
                Strings.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
            {
                // The flag is set before EnableControls so the controls lock at once, before the
                // thread exists.
                _isRunning = true;
                EnableControls();
                _activationThread = new Thread(ManualActivationThread)
                {
                    IsBackground = true
                };
                // The texts are read on the UI thread and passed as an array; the worker reads
                // them as values[0..2] in SPC, MDN, MIN order.
                _activationThread.Start(new [] { textBoxSPC.Text, textBoxMDN.Text, textBoxMIN.Text });
                _dialogResult = true;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Cancel button clicked
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // use this to emulate Window::ShowDialog() from a NormalWindow
            CloseDialog(_dialogResult);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Determines if the buttonOK button should be enabled
        /// </summary>
        /// <returns></returns>
        private bool EnableOkButton()
        {
            Global.Log.TraceIn();
            var result = false;
            if (!_isRunning)
            {
                // Example: SPC "123456", MDN "0123456789" and MIN "0123456789" give true; a
                // nine-digit MDN or any non-digit gives false. While running the result is always
                // false.
                if (textBoxSPC.Text.Length == 6 && StringHelper.IsDigits(textBoxSPC.Text) &&
                    textBoxMDN.Text.Length == 10 && StringHelper.IsDigits(textBoxMDN.Text) &&
                    textBoxMIN.Text.Length == 10 && StringHelper.IsDigits(textBoxMIN.Text))
                {
                    result = true;
                }
            }
            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Textbox text changed
        /// </summary>
        private void TextChangedHandler(object sender, TextChangedEventArgs e)
        {
            Global.Log.TraceIn();
            EnableControls();
            Global.Log.TraceOut();
        }

        #endregion // Event Handlers

        #region Functions

        /// <summary>
        /// Manual activation thread
        /// </summary>
        private void ManualActivationThread(object arg)
        {
            Global.Log.TraceIn();
            // The array built in buttonOK_Click.
            var values = arg as string[];

            // start the manual activation
            Global.Log.Information("Starting Manual Activation");
            // Flags are reset before ActivateManual so events raised during the call see a running
            // session and no stale success.
            _isRunning = true;
            _activationSucceeded = false;
            _activationSessionState = Wwan.ActivationSessionState.NoError;
            Wwan.Instance.ActivateManual(values[0], values[1], values[2]);

            // watch for an event to be raised
            var timeout = new TimeSpan(0, 6, 0);
            // The loop ends either when the state handler clears _isRunning or when six minutes
            // pass.
            var stopwatch = Stopwatch.StartNew();
            while (_isRunning && stopwatch.Elapsed < timeout)
            {
                // Progress shows elapsed time, not device progress: for example, 90000 ms of
                // 360000 ms shows 25%.
                UpdateProgressBar(stopwatch.ElapsedMilliseconds, (long)timeout.TotalMilliseconds);
                Thread.Sleep(_threadSleepTimer);
            }
            // determine what happened to break us out of the loop
            if (_isRunning)
            {
                Global.Log.Error("Operation timed out");
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(Strings.ManualActivationDialogActivationTimedOut,
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
            }
            else if (_activationSucceeded)
            {
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(string.Format(Strings.ManualActivationDialogActivationCompletedText,
                            Strings.Close), Strings.ApplicationName);
                }));
            }
            else
            {
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(
                        string.Format(Strings.ManualActivationDialogActivationCompletedErrorText,
                            WwanHelper.GetActivationSessionStateString(_activationSessionState)),
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
            }

            // reset the device
            ResetDevice();

            // do a Sprint update if needed
            if (_activationSucceeded)
            {
                // Sets the flag again to keep the controls locked and closing blocked through the
                // wait and update. The second ResetDevice clears it.
                _isRunning = true;
                // Waits up to one minute; the loop ends by timeout if the state never reaches
                // Ready, and the update runs either way.
                WaitForState(DeviceState.Ready, new TimeSpan(0, 1, 0));
                SprintConfigurationUpdate();
                // reset the device for the configuration update changes to take effect
                ResetDevice();
            }

            // done processing
            CloseDialog(_dialogResult);
            Global.Log.TraceOut();
        }
        private void WaitForState(DeviceState desiredState, TimeSpan waitTime)
        {
            // Polls every 250 ms until the state matches or waitTime passes, showing the waiting
            // text and time-based progress.
            var stopwatch = Stopwatch.StartNew();
            while (Wwan.Instance.State != desiredState && stopwatch.Elapsed < waitTime)
            {
                UpdateStatus(Strings.ResetDeviceStatusWaiting, stopwatch.ElapsedMilliseconds, (long)waitTime.TotalMilliseconds);
                Thread.Sleep(_threadSleepTimer);
            }
        }
        private void ActivationSessionStateChangeHandler(Wwan.ActivationSessionState activationSessionState)
        {
            // Ignores events when not running. Values at or above 0x80000000 are treated as
            // errors, NoError as success, and anything else as intermediate, which only updates
            // the status text.
            Global.Log.TraceIn("activationSessionState = 0x{0:X8} ({1})", (uint)activationSessionState, activationSessionState);
            if (!_isRunning)
            {
                Global.Log.Verbose("Got event 0x{0:X8}, yet \"_isRunning\" flag is false", (uint)activationSessionState);
            }
            // check for an error
            else if ((uint)activationSessionState >= 0x80000000)
            {
                Global.Log.Error("activationSessionState = 0x{0:X8} ({1})", (uint)activationSessionState, activationSessionState);
                // The result fields are written before _isRunning is cleared, so the worker sees
                // them once its loop exits.
                _activationSessionState = activationSessionState;
                _activationSucceeded = false;
                _isRunning = false;
            }
            // check for activation session completion
            else if (activationSessionState == Wwan.ActivationSessionState.NoError)
            {
                Global.Log.Information("Success: activationSessionState = 0x{0:X8} ({1})", (uint)activationSessionState, activationSessionState);
                _activationSessionState = activationSessionState;
                _activationSucceeded = true;
                _isRunning = false;
            }
            else
            {
                Global.Log.Verbose("Intermediate: activationSessionState = 0x{0:X8} ({1})", (uint)activationSessionState, activationSessionState);
                _activationSessionState = activationSessionState;
                UpdateStatusText(WwanHelper.GetActivationSessionStateString(activationSessionState));
            }
        
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Prevents closing the dialog while we are still running
        /// </summary>
        private void ManualActivationDlg_Closing(object sender, CancelEventArgs e)
        {
            Global.Log.TraceIn();
            // Blocks user closing while work runs; CloseDialog from the worker happens only after
            // the flag is cleared.
            if (_isRunning)
            {
                e.Cancel = true; // don't close me
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// We don't allow a space in the textbox
        /// </summary>
        private void xPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space is consumed here so it is never entered; TextInputHandler rejects other
            // non-digit input.
            e.Handled = (e.Key == Key.Space);
        }

        /// <summary>
        /// Close this window from the UI or application thread
        /// </summary>
        private void CloseDialog(bool result)
        {
            if (Dispatcher.CheckAccess())
            {
                DialogResult = result;
            }
            else
            {
                // Invoke is synchronous, so the worker thread waits until the result has been set
                // on the UI thread.
                Dispatcher.Invoke((ThreadStart)(() => { CloseDialog(result); }));
            }
        }

        /// <summary>
        /// Reset the wireless device
        /// </summary>
        private void ResetDevice()
        {
            Global.Log.TraceIn();
            // The flag is held during the reset so the controls stay locked and closing stays
            // blocked. It is cleared afterwards even if the reset timed out.
            _isRunning = true;
            Reset();
            _isRunning = false;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Update the status text from either the UI or non-UI thread
        /// </summary>
        private void UpdateStatusText(string text)
        {
            // Null, empty and repeated text is skipped. Off the UI thread the call is queued
            // asynchronously. _statusText changes only on the UI thread, so several queued copies
            // can occur; the Content check drops the extras.
            if (!string.IsNullOrEmpty(text) && text != _statusText)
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
                    Dispatcher.BeginInvoke((ThreadStart)(() => UpdateStatusText(text)));
                }
            }
        }

        /// <summary>
        /// Update the progress bar from either the UI or non-UI thread
        /// </summary>
        private void UpdateProgressBar(long elapsed, long total)
        {
            // Clamped to 0..100, and a zero total is treated as 1. Example: elapsed 90000 and
            // total 360000 give 25; elapsed greater than total gives 100.
            var pct = Math.Max(0, Math.Min((int)(100.0 * elapsed / Math.Max(1, total)), 100));
            // _pctComplete is written only on the UI thread; calls from other threads are
            // re-queued with the same arguments.
            if (_pctComplete != pct)
            {
                if (Dispatcher.CheckAccess())
                {
                    progressBar.Value = _pctComplete = pct;
                    if (SystemHelper.IsWin7OrLater())
                    {
                        // The taskbar value uses the bar's Maximum as its scale.
                        TaskbarManager.Instance.SetProgressValue(pct, (int)progressBar.Maximum);
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke((ThreadStart)(() => UpdateProgressBar(elapsed, total)));
                }
            }
        }

        /// <summary>
        /// Update the status from either the UI or non-UI thread
        /// </summary>
        private void UpdateStatus(string text, long elapsed, long total)
        {
            UpdateStatusText(text);
            UpdateProgressBar(elapsed, total);
        }

        /// <summary>
        /// Runs a new configuration update immediately after activation.
        /// </summary>
        /// <returns>True if the update succeeded; otherwise, false.</returns>
        private bool SprintConfigurationUpdate()
        {
            Global.Log.TraceIn();
            Global.Log.Information("Starting Configuration update for Sprint");

            // Waits up to 30 s for Ready or NotActivated and ignores which state results. Then the
            // bar is reset to 0 and the title is shown before the session starts.
            WaitForReadyOrNotActivatedState();
            UpdateProgressBar(0, 100);
            UpdateStatusText(Strings.UpdateConfigDialogTitle);

            // run the OMADM session
            var result = OmaDm_DeviceConfigurationSession();

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        private void OnStatusTimerTick(object state)
        {
            // get values
            var total = state is TimeSpan ? (long)((TimeSpan)state).TotalMilliseconds : 0;
            var elapsed = statusStopwatch != null ? statusStopwatch.ElapsedMilliseconds : 0;
            // pass the values to the UI thread
            UpdateProgressBar(elapsed, total);
        }

        /// <summary>
        /// Device Configuration Session
        /// </summary>
        private bool OmaDm_DeviceConfigurationSession()
        {
            bool bRet = false;
            var omaDmSession = new OmaDmSession();
            // Intermediate session states update the status text; the handler is removed once Run
            // returns.
            omaDmSession.OnIntermediateState += OmaDm_DeviceConfigurationSession_IntermediateState;

            // The six-minute limit is passed to Run as 360000 ms.
            var timeout = new TimeSpan(0, 6, 0);
            // Used as the timer period: 360000 / 100 = 3600 ms, so the bar advances about one
            // percent per tick.
            var elapsed = (int)(timeout.TotalMilliseconds / 100.0);
            statusStopwatch = Stopwatch.StartNew();
            // The first tick comes after 3600 ms and then every 3600 ms, on a thread-pool thread,
            // while Run blocks this worker.
            statusTimer = new System.Threading.Timer(OnStatusTimerTick, timeout, elapsed, elapsed);
            var result = omaDmSession.Run(Wwan.OmaDmSessionType.Configuration, (int)timeout.TotalMilliseconds);
            // The timer is disposed right after the blocking Run returns, so ticks stop before the
            // result is reported.
            statusTimer.Dispose();
            statusStopwatch.Stop();

            omaDmSession.OnIntermediateState -= OmaDm_DeviceConfigurationSession_IntermediateState;

            // Maps the session result to a message. Only Success makes this method return true;
            // other non-error results show the session's state string.
            if (result == OmaDmSession.Result.ErrorCannotStart)
            {
                Global.Log.Error("Could not start OMADM session");
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(Strings.UpdateConfigDialogUpdateRequestFailed,
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
            }
            else if (result == OmaDmSession.Result.ErrorTimedOut)
            {
                Global.Log.Error("OMADM session timed out");
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(Strings.UpdateConfigDialogOperationTimedOut,
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
            }
            else if (result == OmaDmSession.Result.Success)
            {
                bRet = true;
                Global.Log.Information("OMADM session succeeded");
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(string.Format(Strings.UpdateConfigDialogUpdateCompleteText,
                            Strings.Close), Strings.ApplicationName, 
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }));
            }
            else
            {
                Global.Log.Error("OMADM session failed: {0}", omaDmSession.OmaDmSessionStateString);
                Dispatcher.Invoke((ThreadStart)(() =>
                {
                    MessageNotification.Show(string.Format(Strings.UpdateConfigDialogUpdateCompleteErrorText,
                        omaDmSession.OmaDmSessionStateString), Strings.ApplicationName, 
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }));
            }

            return bRet;
        }

        private void OmaDm_DeviceConfigurationSession_IntermediateState(Wwan.OmaDmSessionState omaDmSessionState)
        {
            // Marshals synchronously to the UI thread, where UpdateStatusText sets the label
            // directly.
            Dispatcher.Invoke((ThreadStart)(() =>
            {
                UpdateStatusText(WwanHelper.GetOmaDmSessionStateString(omaDmSessionState));
            }));
        }

        private void ReadyOrNotActivatedStateWatcher(Device device)
        {
            // Only Ready and NotActivated signal the waiter; other states are ignored.
            var state = device.State;
            Global.Log.TraceIn("device.State = {0}", device.State);
            switch (state)
            {
                case DeviceState.Ready:
                case DeviceState.NotActivated:
                    _stateEvent.Set();
                    break;
                // do nothing
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Waits for the WWAN to be in "Ready" or "NotActivated" state, up to a 
        /// maximum of <see cref="_resetTimeout"/> ms.
        /// </summary>
        /// <returns>Final state of the WWAN radio.</returns>
        private DeviceState WaitForReadyOrNotActivatedState()
        {
            Global.Log.TraceIn("WWAN state is {0}", Wwan.Instance.State);
            // Returns immediately if the device is already Ready or NotActivated. Otherwise it
            // clears any earlier signal, subscribes, waits up to 30 s, re-reads the state and
            // unsubscribes. The returned state may still be neither.
            var state = Wwan.Instance.State;
            // don't wait if already in correct state
            switch (state)
            {
                case DeviceState.Ready:
                case DeviceState.NotActivated:
                    break;
                default:
                    // Clearing the event first stops a signal left from an earlier wait from
                    // ending this wait early.
                    _stateEvent.Reset();
                    Wwan.Instance.StateChanged += ReadyOrNotActivatedStateWatcher;
                    _stateEvent.WaitOne(_resetTimeout);
                    state = Wwan.Instance.State;
                    Wwan.Instance.StateChanged -= ReadyOrNotActivatedStateWatcher;
                    break;
            }
            Global.Log.TraceOut("Returning: {0}", state);
            return state;
        }

        /// <summary>
        /// Reset the module
        /// </summary>
        private void Reset()
        {
            Global.Log.TraceIn();

            // set up dialog to show progress
            UpdateStatusText(Strings.ResettingDevice);

            // kick off the thread
            _resetDone = false;
            // The reset runs on its own background thread so this thread can keep updating
            // progress and give up after 10 s.
            var resetThread = new Thread(ResetThread) { IsBackground = true };
            resetThread.Start();

            // wait for "ResetDone"
            var timeout = new TimeSpan(0, 0, 10);
            var stopwatch = Stopwatch.StartNew();
            // Waits up to 10000 ms for _resetDone, showing progress over that span.
            while (!_resetDone && (stopwatch.ElapsedMilliseconds <= timeout.TotalMilliseconds))
            {
                UpdateProgressBar(stopwatch.ElapsedMilliseconds, (long)timeout.TotalMilliseconds);
                Thread.Sleep(_threadSleepTimer);
            }

            // abort the thread
            if (!resetThread.Join(_threadSleepTimer))
            {
                resetThread.Abort();
                resetThread = null;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Thread to reset the device
        /// </summary>
        private void ResetThread()
        {
            Global.Log.TraceIn();
            _resetDone = false;
            try
            {
                Wwan.Instance.Reset();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            // Set on both the normal and the exception path, so Reset stops waiting in either
            // case.
            _resetDone = true;
            Global.Log.TraceOut();
        }

        #endregion // Functions
    }
}
