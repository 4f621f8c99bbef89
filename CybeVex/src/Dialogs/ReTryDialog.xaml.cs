/*
 * Drives a WPF dialog that recovers the WWAN modem by one of three actions, chosen by the caller
 * through RetryAction and RetryParameter before the window loads. On load it subscribes to the
 * modem's StateChanged event, builds two watchdog timers and starts the action. The power-cycle
 * variants turn the modem off and then on. The waiting variant runs a one-second DispatcherTimer
 * that fills a progress bar until RetryParameter seconds have passed. Every modem state change
 * stops all timers, then on the dispatcher either closes the dialog for disabled states or
 * advances the action in ActionHandleStateChange; closing unsubscribes and stops every timer.
 */
namespace CybeVex.Dialogs
{
using System;
using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using IXVEVO.Mobile.Devices;

/// <summary>
/// Interaction logic for RetryDialog.xaml
/// </summary>
public partial class ReTryDialog
{
    /// <summary>
    /// Selects the recovery path in StartActions and ActionHandleStateChange; Unknown and any
    /// undefined value close the dialog straight away.
    /// </summary>
    public enum RetryActionType
    {
        /// <summary>
        /// Happen when self-manage network, like GOBI.
        /// Retry actions:
        /// 1. WWAN Turn off;
        /// 2. Wait some seconds;
        /// 3. WWAN Turn on;
        /// 4. If success, provider connect will start immediately
        /// </summary>
        RetryToConnectWithPowerCycleAction = 1,

        /// <summary>
        /// Uses the same power-cycle start as the connect variant, but once PoweredOff is seen it
        /// requests power-on and closes the dialog without connecting.
        /// </summary>
        RetryDisconnectAction = 2,

        /// <summary>
        /// Waits RetryParameter seconds with a progress bar, then connects if the modem is powered
        /// on; any modem state change during the wait closes the dialog early.
        /// </summary>
        RetryToConnectAfterWaitingAction = 3,

        Unknown = 0,
    }

    /// <summary>
    /// The retry action type 
    /// </summary>
    public RetryActionType RetryAction;

    /// <summary>
    /// Read only by RetryToConnectAfterWaitingAction, as the wait length in whole seconds and as
    /// the progress bar maximum.
    /// </summary>
    public int RetryParameter;

    /// <summary>
    /// Watchdog lengths in seconds handed to TimeoutTimer; power-on is given four times as long as
    /// power-off.
    /// </summary>
    private const int powerOffTimeOutSeconds = 30;
    private const int powerOnTimeOutSeconds = 120;

    private TimeoutTimer powerOffTimeout = null;
    private TimeoutTimer powerOnTimeout = null;

    private readonly Stopwatch _stopwatch = new Stopwatch();
    /// <summary>
    /// Non-null only while the waiting countdown runs; StopReconnectTimer resets it to null.
    /// </summary>
    private DispatcherTimer _progressBarTimer;

    public ReTryDialog()
    {
        Global.Log.TraceIn("Entering ctor()");
        InitializeComponent();

        FlowDirection = ResourceHelper.FlowDirection;

        Global.Log.TraceOut("Returning from ctor()");
    }

    private void StyleWindow_Closing(object sender, CancelEventArgs e)
    {
        Global.Log.TraceIn("Executing StyleWindow_Closing()");
        Global.Log.TraceOut("Returning from StyleWindow_Closing()");
    }

    private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
    {
        Global.Log.TraceIn("Executing StyleWindow_Loaded()");

        // Set up timeout handlers
        IXVEVO.Mobile.Devices.Wwan.Instance.StateChanged += Wwan_StateChanged;
        // The timers are built here rather than in the constructor, so StartActions, which may
        // start them, must run after these lines, and the Closed handler relies on Loaded having
        // run.
        powerOffTimeout = new TimeoutTimer(HandlePowerOffTimeout, powerOffTimeOutSeconds);
        powerOnTimeout = new TimeoutTimer(HandlePowerOnTimeout, powerOnTimeOutSeconds);
        
        // Start the proper actions
        StartActions();

        Global.Log.TraceOut("Returning from StyleWindow_Loaded()");
    }

    private void StartActions()
    {
        Global.Log.TraceIn("Executing StartActions()");
        Global.Log.Information(string.Format("RetryDialog: {0} (Param: {1})", RetryAction, RetryParameter));

        switch (RetryAction)
        {
            case RetryActionType.RetryToConnectWithPowerCycleAction:
            case RetryActionType.RetryDisconnectAction:
                {
                    // Both power-cycle actions share one start; they differ only in how
                    // ActionHandleStateChange reacts once the modem reports PoweredOff.
                    textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.ResettingDevice;
                    StartPowerCycle();
                    break;
                }

            case RetryActionType.RetryToConnectAfterWaitingAction:
                {
                    // Start the timer to wait for the Modem to reset
                    _stopwatch.Start();
                    textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.ChangeProviderStatusMessagePleaseWait;

                    // Switches the bar to determinate with range 0..RetryParameter so each tick
                    // can set Value to whole elapsed seconds; with RetryParameter 30 the bar is
                    // full after about 30 ticks.
                    progressBar.IsIndeterminate = false;
                    progressBar.Minimum = 0;
                    progressBar.Maximum = RetryParameter;
                    progressBar.Value = 0;

                    StartReconnectTimer();
                    break;
                }

            // Closing is queued with BeginInvoke, so the Loaded handler returns before the window
            // closes.
            case RetryActionType.Unknown:
            default:
                {
                    // shouldn't ever get here unless there's a bug, but bail out gracefully if we do
                    Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            Global.Log.Warning("Unknown action type {0} ({1}, 0x{2:x8}) - exiting dialog", RetryAction, (int)RetryAction, (int)RetryAction);
                            CloseDialog();
                        }));
                    break;
                }
        }

        Global.Log.TraceOut("Returning from StartActions()");
    }

    private void StartReconnectTimer()
    {
        Global.Log.TraceIn("Executing StartReconnectTimer()");

        // A DispatcherTimer ticks on the UI thread, so the tick handler can update progressBar and
        // close the window directly.
        _progressBarTimer = new DispatcherTimer
        {
            Interval = new TimeSpan(0, 0, 1)
        };

        _progressBarTimer.Tick += ReconnectTimer_Tick;
        _progressBarTimer.Start();

        Global.Log.TraceOut("Returning from StartReconnectTimer()");
    }

    public void ReconnectTimer_Tick(object sender, EventArgs e)
    {
        Global.Log.TraceIn("Executing ReconnectTimer_Tick()");

        // Progress comes from the stopwatch rather than from a tick count, so late ticks do not
        // add drift; truncation means 29.9 s gives 29 (keep waiting) and 30.2 s gives 30, which
        // ends a 30-second wait.
        int elapsedSeconds = (int) _stopwatch.Elapsed.TotalSeconds;
        progressBar.Value = elapsedSeconds;
        if (elapsedSeconds >= RetryParameter)
        {
            // The timer stops first, so no further tick can repeat the connect and close.
            StopReconnectTimer();

            // The connect is attempted only if the modem is powered on; in any other state the
            // dialog simply closes.
            if (Wwan.Instance.State == DeviceState.PoweredOn)
            {
                Wwan.Instance.ConnectWithoutConfirm();
            }

            CloseDialog();
        }
        Global.Log.TraceOut("Returning from ReconnectTimer_Tick()");
    }

    /// <summary>
    /// Repeated calls do nothing once the field is null; it is reached from the tick, from every
    /// state change and from Closed.
    /// </summary>
    public void StopReconnectTimer()
    {
        Global.Log.TraceIn("Executing StopReconnectTimer()");
        if (_progressBarTimer != null)
        {
            _progressBarTimer.Stop();
            _progressBarTimer.Tick -= ReconnectTimer_Tick;
            _progressBarTimer = null;
        }
        Global.Log.TraceOut("Returning from StopReconnectTimer()");
    }

    /// <summary>
    /// Starts the power cycling.  
    /// </summary>
    private void StartPowerCycle()
    {
        Global.Log.TraceIn("Executing StartPowerCycle()");

        // If the modem is already off, the off phase is skipped; otherwise power-off is requested
        // and the resulting PoweredOff state change later triggers power-on.
        if (!Wwan.Instance.Power)
        {
            PowerOnDevice();
        }
        else
        {
            PowerOffDevice();
        }

        Global.Log.TraceOut("Returning from StartPowerCycle()");
    }

    /// <summary>
    /// Attempts to power off the modem. Installs a watchdog timer to timeout the operation.
    /// </summary>
    private void PowerOffDevice()
    {
        Global.Log.TraceIn("Executing PowerOffDevice()");

        // A false result closes the dialog through the dispatcher; a true result arms the
        // 30-second watchdog, which Wwan_StateChanged stops when the modem reports any state.
        bool success = Wwan.Instance.PowerOff();
        if (!success)
        {
            Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    Global.Log.Warning("Failed to power off - exiting dialog");
                    CloseDialog();
                }));
        }
        else
        {
            powerOffTimeout.Start();
        }

        Global.Log.TraceOut("Returning from PowerOffDevice()");
    }

    /// <summary>
    /// Attempts to power on the modem. Installs a watchdog timer to timeout the operation.
    /// </summary>
    private void PowerOnDevice()
    {
        Global.Log.TraceIn("Executing PowerOnDevice()");

        // The off watchdog is stopped because this phase begins once power-off has finished or
        // been skipped; a successful request then arms the 120-second on watchdog.
        powerOffTimeout.Stop();
        bool success = Wwan.Instance.PowerOn();
        if (!success)
        {
            Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    Global.Log.Warning("Failed to power off - exiting dialog");
                    CloseDialog();
                }));
        }
        else
        {
            powerOnTimeout.Start();
        }

        Global.Log.TraceOut("Returning from PowerOnDevice()");
    }

    /// <summary>
    /// Handles a timeout of the power off operation.  Informs user and closes the dialog.
    /// </summary>
    private void HandlePowerOffTimeout()
    {
        Global.Log.TraceIn("Executing HandlePowerOffTimeout()");

        Global.Log.Warning("Timed out while changing WWAN power to off.");
        CloseDialog();

        Global.Log.TraceOut("Returning from HandlePowerOffTimeout()");
    }

    /// <summary>
    /// Handles a timeout of the power on operation.  Informs user and closes the dialog.
    /// </summary>
    private void HandlePowerOnTimeout()
    {
        Global.Log.TraceIn("Executing HandlePowerOnTimeout()");
        Global.Log.TraceIn("Timed out while changing WWAN power to on.");

        CloseDialog();

        Global.Log.TraceOut("Returning from HandlePowerOnTimeout()");
    }

    private void CloseDialog()
    {
        Global.Log.TraceIn("Executing CloseDialog()");

        // Close raises Closing and then Closed, and StyleWindow_Closed releases the event
        // subscription and all timers.
        Close();

        Global.Log.TraceOut("Returning from CloseDialog()");
    }

    private void StyleWindow_Closed(object sender, EventArgs e)
    {
        Global.Log.TraceIn("Executing StyleWindow_Closed()");
        
        // Clean up
        IXVEVO.Mobile.Devices.Wwan.Instance.StateChanged -= Wwan_StateChanged;
        // Each timer is stopped regardless of which action ran, since any of them may still be
        // armed.
        powerOnTimeout.Stop();
        powerOffTimeout.Stop();
        StopReconnectTimer();

        Global.Log.TraceOut("Returning from StyleWindow_Closed()");
    }

    private void Wwan_StateChanged(Device device)
    {
        Global.Log.TraceIn("Executing Wwan_StateChanged(), device = {0}",device);

        // any time we see a STATE_CHANGED, clear the corresponding timeout timer
        powerOnTimeout.Stop();
        powerOffTimeout.Stop();
        StopReconnectTimer();
        
        // The reaction is queued on the dispatcher, so reading the state, Close and
        // ActionHandleStateChange all run on the UI thread.
        Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                DeviceState newState = device.State;
                Global.Log.Verbose("In Wwan_StateChanged(), device.State is {0}", newState);
                switch (newState)
                {
                    // In these states the modem cannot be used, so every action ends by closing
                    // the dialog.
                    case DeviceState.Off:
                    case DeviceState.UnsupportedNotPlugged:
                    case DeviceState.SoftwareBlocked:
                    case DeviceState.HardwareBlocked:
                        {
                            Global.Log.Information("In Wwan_StateChanged(), disabled or unsupported device state {0} ({1}, 0x{2:x8}) - exiting dialog", newState, (int)newState, (int)newState);
                            CloseDialog();
                            break;
                        }
                    default:
                        {
                            ActionHandleStateChange();
                            break;
                        }
                }
            }));

        Global.Log.TraceOut("Returning from Wwan_StateChanged()");
    }

    private void ActionHandleStateChange()
    {
        Global.Log.TraceIn("Executing ActionHandleStatedChange()");
        Global.Log.Verbose("In ActionHandleStateChange(), RetryAction is {0}", RetryAction);
        // The state is read again from Wwan.Instance rather than from the event's device argument.
        DeviceState newState = Wwan.Instance.State;
        Global.Log.Verbose("In ActionHandleStateChange(), Wwan.Instance.State is {0}", Wwan.Instance.State);
        switch (RetryAction)
        {
            case RetryActionType.RetryToConnectWithPowerCycleAction:
                {
                    switch (newState)
                    {
                        // PoweredOff ends the off phase: after a two-second pause power-on is
                        // requested, and the later PoweredOn state change lands in the next case.
                        case DeviceState.PoweredOff:
                            Thread.Sleep(2000);
                            PowerOnDevice();
                            break;
                        // Reaching PoweredOn completes the cycle: the connect starts without
                        // asking the user, and the dialog closes.
                        case DeviceState.PoweredOn:
                            Wwan.Instance.ConnectWithoutConfirm();
                            CloseDialog();
                            break;
                        default:
                            Global.Log.Verbose("In ActionHandleStateChange(), Unknown/unhandled device state {0} ({1}, 0x{2:x8})", newState, (int)newState, (int)newState);
                            break;
                    }
                    break;
                }

            case RetryActionType.RetryDisconnectAction:
                {
                    switch (newState)
                    {
                        case DeviceState.PoweredOff:
                            Thread.Sleep(2000);
                            PowerOnDevice();
                            CloseDialog();
                            break;
                        default:
                            Global.Log.Verbose("In ActionHandleStateChange(), Unknown/unhandled device state {0} ({1}, 0x{2:x8})", newState, (int)newState, (int)newState);
                            break;
                    }
                    break;
                }

            // Any state change that is not a disabled state ends the waiting action as well,
            // before its countdown finishes.
            case RetryActionType.RetryToConnectAfterWaitingAction:
                {
                    // this dialog doesn't care if the underlying Network connectivity changes, so just close it
                    CloseDialog();
                    break;
                }

            case RetryActionType.Unknown:
            default:
                {
                    // shouldn't ever get here unless there's a bug, but bail out gracefully if we do
                    Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            Global.Log.Warning("In ActionHandleStateChange(), unknown action type {0} ({1}, 0x{2:x8}) - exiting dialog", RetryAction, (int)RetryAction, (int)RetryAction);
                            CloseDialog();
                        }));
                }
                break;
        }

        Global.Log.TraceOut("Returning from ActionHandleStateChange()");
    }
}
}
