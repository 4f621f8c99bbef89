/*
 * Runs a background thread that listens on a named pipe for commands and carries them out in this
 * process. Start creates the thread once. The thread opens a NamedPipe on the session-specific
 * name, reads one command and an optional argument string per pass, and hands them to
 * ProcessNamedPipeCommand, whose return value decides whether the loop goes on. Commands that
 * touch windows or devices are queued onto the UI thread with ProcessHelper.UiThreadBeginInvoke,
 * so the pipe thread goes straight back to reading. Stop ends the loop by sending Exit through the
 * same pipe name, then waits briefly and aborts the thread if it is still running.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.NamedPipes;
using IXVEVO.Mobile.AppUsage;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using Policies = IXVEVO.Mobile.Policies;


namespace CybeVex
{
    /// <summary>
    /// This class manages named pipe communication between the Service and Connection Manager.
    /// It also processes incoming commands on behalf of the Connection Manager.
    /// </summary>
    internal static class NamedPipeManager
    {
        // The name of the named pipe channel for the Connection Manager to receive commands.
        // To keep named pipe names unique to each user, we include the ID of the session that is currently running this code.
        static public string PipeNameConnectionManager { get { return ("CybeVex_NamedPipe_Commands_{276DDD37-E2B7-4b08-A479-94BBCB270607}_" + Process.GetCurrentProcess().SessionId); } }

        // The timeout for threads that monitor named pipes.
        const int _threadStopTimeout = 250;


        /// <summary>
        /// The queued UI delegates read this when they run, not when the command arrives, so the
        /// messaging windows get whatever owner is set at that moment; it stays null until
        /// something assigns it.
        /// </summary>
        public static Window CurrentOwnerWindow { get; set; }


        // The Connection Manager's named pipe monitor thread.
        private static Thread _namedPipeMonitorThread = null;


        /// <summary>
        /// Starts the thread that monitors named pipes for incoming commands.
        /// </summary>
        public static void Start()
        {
            Global.Log.TraceIn();

            //
            // Start named pipe monitor thread.
            //
            if (_namedPipeMonitorThread == null)
            {
                // The thread is created only while the field is null, so calling Start again does
                // not add a second listener on the same pipe.
                _namedPipeMonitorThread = new Thread(NamedPipeMonitorThread);
                // A background thread does not keep the process alive, so the application can exit
                // even while this thread is still waiting on the pipe.
                _namedPipeMonitorThread.IsBackground = true;
                _namedPipeMonitorThread.Start();
            }

            Global.Log.TraceOut();
        }


        /// <summary>
        /// Stops the named pipe monitor thread.
        /// </summary>
        public static void Stop()
        {
            Global.Log.TraceIn();

            //
            // Stop the named pipe monitor thread.
            //
            if (_namedPipeMonitorThread != null)
            {
                // The monitor loop ends only when it reads Exit, so Stop sends that command
                // through the pipe itself to make ProcessNamedPipeCommand return false.
                NamedPipe.SendCommandToServer(PipeNameConnectionManager, NamedPipe.Command.Exit);
                // Join waits at most _threadStopTimeout (250 ms) for the loop to notice Exit and
                // return.
                if (!_namedPipeMonitorThread.Join(_threadStopTimeout))
                {
                    // If the thread has not finished within the timeout it is aborted.
                    _namedPipeMonitorThread.Abort();
                }
                // Clearing the field lets a later Start create a fresh monitor thread.
                _namedPipeMonitorThread = null;
            }

            Global.Log.TraceOut();
        }


        /// <summary>
        /// This is the named pipe monitor thread.  It waits for commands from the service.
        /// </summary>
        private static void NamedPipeMonitorThread()
        {
            Global.Log.TraceIn();

            // The pipe name ends in the current session ID, so a process in session 1 and one in
            // session 2 listen on different pipes.
            NamedPipe pipe = new NamedPipe(PipeNameConnectionManager);

            bool goForever = true;
            while (goForever)
            {
                // args is reset to null on every pass, so an argument from an earlier command is
                // not carried over if the read leaves it unchanged.
                string args = null;
                NamedPipe.Command command = pipe.GetCommandFromClient(ref args);
                // ProcessNamedPipeCommand returns false only for Exit, so every other command,
                // including unknown ones, keeps the loop running.
                goForever = ProcessNamedPipeCommand(command, args);
            }

            Global.Log.TraceOut();
        }


        /// <summary>
        /// Parses and processes an incoming named pipe command.
        /// </summary>
        /// <param name="command">The NamedPipe command to be processed.</param>
        /// <param name="args">Any arguments accompanying the NamedPipe command.</param>
        /// <returns>true to continue processing commands, false to quit.</returns>
        private static bool ProcessNamedPipeCommand(NamedPipe.Command command, string args)
        {
            bool goForever = true;

            // args is passed through StringHelper.NullProxy so that a command with no argument can
            // still be logged.
            Global.Log.TraceIn("command={0}, args=\"{1}\"", command.ToString(), StringHelper.NullProxy(args));
            switch (command)
            {
                // The three launch-point commands only record a value on Global.AppUsage; they run
                // on the pipe thread and open no window.
                case NamedPipe.Command.OpenMessagesAutomation:
                    Global.AppUsage.AppLaunchPoint = OBRANOAppUsage.ApplicationLaunchPoint.Automation;
                    break;

                case NamedPipe.Command.OpenMessagesContextMenu:
                    Global.AppUsage.AppLaunchPoint = OBRANOAppUsage.ApplicationLaunchPoint.ContextMenu;
                    break;

                case NamedPipe.Command.OpenMain:
                    Global.AppUsage.AppLaunchPoint = OBRANOAppUsage.ApplicationLaunchPoint.Main;
                    break;

                case NamedPipe.Command.OpenMessages:
                    // Messaging commands are dropped when SMS is not supported or the power-mode
                    // policy is on; the check runs on the pipe thread when the command arrives,
                    // not when the window opens.
                    if (Sms.Instance.IsSupported && !Policies.GeneralPolicies.Instance.PowerMode)
                    {
                        // BeginInvoke queues the delegate and returns at once, so the window opens
                        // later on the UI thread while this thread goes back to reading the pipe.
                        ProcessHelper.UiThreadBeginInvoke((ThreadStart) delegate()
                        {
                            WindowManager.OpenMessagingWindow(CurrentOwnerWindow);
                        });
                    }
                    break;

                case NamedPipe.Command.OpenMessagesAndSelectSentMessage:
                    if (Sms.Instance.IsSupported && !Policies.GeneralPolicies.Instance.PowerMode)
                    {
                        ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                        {
                            // The command's argument string is passed unchanged to choose which
                            // sent message to select.
                            WindowManager.OpenMessagingWindowSelectSentMessage(CurrentOwnerWindow, args);
                        });
                    }
                    break;

                case NamedPipe.Command.OpenMessagesAndSelectReceivedMessage:
                    if (Sms.Instance.IsSupported && !Policies.GeneralPolicies.Instance.PowerMode)
                    {
                        ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                        {
                            // Same pattern as the sent-message case, with args choosing the
                            // received message.
                            WindowManager.OpenMessagingWindowSelectReceivedMessage(CurrentOwnerWindow, args);
                        });
                    }
                    break;

                // Unlike OpenMain, which only records the launch point, OpenMain_old opens the
                // main window, unless the power-mode policy is on.
                case NamedPipe.Command.OpenMain_old:
                    if (!Policies.GeneralPolicies.Instance.PowerMode)
                    {
                        ProcessHelper.UiThreadBeginInvoke((ThreadStart) delegate()
                        {
                            Global.Log.Information("Opening main window");
                            WindowManager.OpenMainWindow();
                        });
                    }
                    break;

                case NamedPipe.Command.OpenMobileConnectReminder:
                    if (!Policies.GeneralPolicies.Instance.PowerMode)
                    {
                        ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                        {
                            // The reminder is handled by Wwan on the UI thread, and only when the
                            // power-mode policy is off.
                            Wwan.Instance.HandleMobileConnectReminder();
                        });
                    }
                    break;
                
                // Exit is the only case that sets goForever to false.
                case NamedPipe.Command.Exit:
                    //
                    // Unblock this thread so it can exit.
                    //
                    goForever = false;
                    break;

                case NamedPipe.Command.PowerOn:
                case NamedPipe.Command.PowerOff:
                    // The whole power request is checked on the UI thread, and it is silently
                    // dropped at the first failed test: no device type in args, no device, not
                    // present, not a PowerDevice, or power not enabled.
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart) delegate()
                    {
                        // command is a parameter of this method, so the delegate sees the same
                        // value it had when it was queued.
                        bool powerOnRequest = (command == NamedPipe.Command.PowerOn);
                        DeviceType deviceType = DeviceType.None;

                        // DeviceType.None is both the fallback for an unparsable argument and a
                        // value args could name, so either way the request is ignored.
                        if ((deviceType = StringHelper.ParseEnum<DeviceType>(args, DeviceType.None, true)) != DeviceType.None)
                        {
                            Device device = All.Instance.GetDevice(deviceType);
                            if (device != null)
                            {
                                if (device.IsPresent)
                                {
                                    if (device is PowerDevice)
                                    {
                                        if ((device as PowerDevice).IsPowerEnabled)
                                        {
                                            // The request acts only when it changes the state:
                                            // PowerOn on a device that is already powered, or
                                            // PowerOff on one that is off, does nothing.
                                            if (powerOnRequest)
                                            {
                                                if (!(device as PowerDevice).Power)
                                                {
                                                    (device as PowerDevice).PowerOn();
                                                }
                                            }
                                            else
                                            {
                                                if ((device as PowerDevice).Power)
                                                {
                                                    (device as PowerDevice).PowerOff();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    });
                    break;

                case NamedPipe.Command.Connect:
                case NamedPipe.Command.Disconnect:
                    // Connect and Disconnect go through the same tests as the power commands, and
                    // the device must also be enabled; the state is read once and used for the
                    // decision.
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart) delegate()
                    {
                        bool connectRequest = (command == NamedPipe.Command.Connect);
                        DeviceType deviceType = DeviceType.None;

                        if ((deviceType = StringHelper.ParseEnum<DeviceType>(args, DeviceType.None, true)) != DeviceType.None)
                        {
                            Device device = All.Instance.GetDevice(deviceType);
                            if (device != null)
                            {
                                if (device.IsPresent)
                                {
                                    if (device.IsEnabled)
                                    {
                                        DeviceState state = device.State;

                                        // Only Wwan and Wlan are handled; any other device type
                                        // that passes the checks falls through the switch with no
                                        // action.
                                        switch (deviceType)
                                        {
                                            case DeviceType.Wwan:
                                                if (connectRequest)
                                                {
                                                    // Wwan.Connect acts only in Ready (radio on, not connected).
                                                    if (state == DeviceState.Ready)
                                                    {
                                                        Wwan.Instance.Connect();
                                                    }
                                                }
                                                else
                                                {
                                                    // A disconnect applies both to a finished connection
                                                    // and to one still being set up; in any other state
                                                    // it is ignored.
                                                    if ((state == DeviceState.IsConnected) || (state == DeviceState.IsConnecting))
                                                    {
                                                        Wwan.Instance.Disconnect();
                                                    }
                                                }
                                                break;

                                            case DeviceType.Wlan:
                                                if (connectRequest)
                                                {
                                                    // Wlan.Connect acts only in Disconnected.
                                                    if (state == DeviceState.Disconnected)
                                                    {
                                                        // Connect is only called for Wlan in the
                                                        // Disconnected state.
                                                        Wlan.Instance.Connect();
                                                    }
                                                }
                                                else
                                                {
                                                    if ((state == DeviceState.IsConnected) || (state == DeviceState.IsConnecting))
                                                    {
                                                        // Same rule as Wwan: disconnect only while connected
                                                        // or connecting.
                                                        Wlan.Instance.Disconnect();
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    });
                    break;

                case NamedPipe.Command.StartHotSpot:
                case NamedPipe.Command.StopHotSpot:
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart) delegate()
                    {
                        bool startRequest = (command == NamedPipe.Command.StartHotSpot);

                        // The argument must name HotSpot; the hotspot singleton is used directly
                        // instead of being looked up through All.Instance.GetDevice.
                        if (DeviceType.HotSpot == StringHelper.ParseEnum<DeviceType>(args, DeviceType.None, true))
                        {
                            if (HotSpot.Instance.IsPresent)
                            {
                                if (HotSpot.Instance.IsSupported)
                                {
                                    if (HotSpot.Instance.IsEnabled)
                                    {
                                        if (startRequest)
                                        {
                                            // Start runs only from HotSpotOff and Stop only from
                                            // HotSpotOn, so a request that arrives in any other
                                            // state is dropped.
                                            if (HotSpot.Instance.State == DeviceState.HotSpotOff)
                                            {
                                                HotSpot.Instance.Start();
                                            }
                                        }
                                        else
                                        {
                                            if (HotSpot.Instance.State == DeviceState.HotSpotOn)
                                            {
                                                HotSpot.Instance.Stop();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    });
                    break;

                case NamedPipe.Command.Shutdown:
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                    {
                        // Shutdown closes the application on the UI thread, but goForever stays
                        // true, so the pipe loop keeps running until Exit arrives or the process
                        // ends.
                        WindowManager.CloseApplication();
                    });
                    break;

                case NamedPipe.Command.ShowMobileConnectIntroduction:
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                    {
                        // The four Show commands differ only in the prompt type passed to
                        // Wwan.Instance.FireUiPrompt, and unlike the messaging commands they are
                        // not gated by the power-mode policy.
                        Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.MobileConnectIntroduction);
                    });
                    break;

                case NamedPipe.Command.ShowMobileConnectReminder:
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                    {
                        Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.MobileConnectReminder);
                    });
                    break;

                case NamedPipe.Command.ShowUnableToActivateMobileConnect:
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                    {
                        Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.UnableToActivateMobileConnect);
                    });
                    break;

                case NamedPipe.Command.ShowMobileConnectActivation:
                    ProcessHelper.UiThreadBeginInvoke((ThreadStart)delegate()
                    {
                        Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.MobileConnectActivation);
                    });
                    break;

                // Invalid and Ack are accepted without action and without an error log.
                case NamedPipe.Command.Invalid:
                case NamedPipe.Command.Ack:
                    break;

                default:
                    // Any other value is logged by name and as eight hex digits, for example 26
                    // appears as 0x0000001A, and the loop continues.
                    Global.Log.Error("Unknown/unhandled NamedPipe.Command value {0} (0x{1:X8})", command.ToString(), (uint)command);
                    break;
            }

            Global.Log.TraceOut("Returning {0}", goForever);
            // true keeps NamedPipeMonitorThread reading; false ends it.
            return (goForever);
        }
    }
}
