/*
 * Runs a post-connect account check for the current WWAN connection in a small window. On load,
 * the provider name picks the path. Any other provider, or no check being needed, closes the
 * window at once. If another LAN, WLAN or WWAN device is still connected, one error is shown, the
 * WWAN link is dropped and the window closes. Otherwise a worker thread runs the check, marshals
 * status text and the renewal question to the UI thread, and closes through CloseDialog. The
 * _thread field is shared state: while it is non-null the progress bar shows and closing is
 * refused.
 */
using System;
using System.Windows;
using System.Threading;
using Logger = IXVEVO.Mobile.Shared.hpLog;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using UIFramework = hpUIFramework;

namespace CybeVex.Dialogs
{
    public partial class PostConnectDialog : UIFramework.StyleWindow
    {
        const string _verizonApp = "QuickAccess.exe";
        /// <summary>
        /// Non-null only from the worker's start in StyleWindow_Loaded until CloseDialog clears it.
        /// Both the set and the clear run on the UI thread. EnableControls and StyleWindow_Closing
        /// read it.
        /// </summary>
        Thread _thread = null;

        public PostConnectDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            Global.Log.TraceOut();
        }

        private void EnableControls()
        {
            Global.Log.TraceIn();
            // Any exception from setting the visibility is swallowed, so a progress bar problem
            // cannot stop the worker start in StyleWindow_Loaded.
            try
            {
                progressBar.Visibility = (_thread == null) ? Visibility.Hidden : Visibility.Visible;
            }
            catch
            {
                // do nothing
            }
            Global.Log.TraceOut();
        }

        private void StyleWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Global.Log.TraceIn();
            // Refuses every close, including the title-bar button, while the worker is running.
            // CloseDialog clears _thread first so that its own Close goes through.
            e.Cancel = (_thread != null);
            Global.Log.TraceOut();
        }


        private static bool DeviceIsConnected(IXVEVO.Mobile.Devices.Device device)
        {
            // A null or absent device counts as not connected. Otherwise only the Connected and
            // WirelessSwitchOn states count.
            return (device == null || !device.IsPresent) ? false :
                (device.State == DeviceState.Connected) ||
                (device.State == DeviceState.WirelessSwitchOn);
        }

        private static bool UserLeftDeviceConnected(IXVEVO.Mobile.Devices.Device device)
        {
            // The empty loop checks the device again after each prompt. It prompts only while the
            // device is connected and stops when Show returns false or the device has gone. The
            // first check needs no prompt because first starts true.
            for (bool first = true; first && DeviceIsConnected(device); first = MessageNotification.Show(string.Format(Strings.PostConnectDialogMustDisconnectDevice, device.Name), Strings.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
               ;
            // Checked once more, so the result is true only if the device is still connected after
            // the last answer.
            return DeviceIsConnected(device);
        }

        private bool UserLeftDevicesConnected()
        {
            bool fConnected = false;

            //
            // Get the warning for the first present device that is still connected
            //
            string devicesConnected = "";

            // Scans present devices in list order and stops at the first one that counts as
            // connected, so at most one warning is shown even if several are connected. An empty
            // list returns false with no message.
            foreach (var device in All.Instance.PresentDeviceList)
            {
                switch (device.Type)
                {
                    case DeviceType.Lan:
                        if (DeviceIsConnected(device))
                        {
                            fConnected = true;
                            devicesConnected = Strings.DiagsTestWarningsDisconnectEthernetBeforeProceeding;
                        }
                        break;

                    case DeviceType.Wlan:
                        if (DeviceIsConnected(device))
                        {
                            fConnected = true;
                            devicesConnected = Strings.DiagsTestWarningsDisconnectWifiBeforeProceeding;
                        }
                        break;

                    case DeviceType.Wwan:
                        // The WWAN device this dialog serves is expected to be connected.
                        if (DeviceIsConnected(device) && !object.ReferenceEquals(device, IXVEVO.Mobile.Devices.Wwan.Instance))
                        {
                            fConnected = true;
                            devicesConnected = Strings.DiagsTestWarningsDisconnectWifiBeforeProceeding;
                        }
                        break;

                    default:
                        break;
                }
                if (fConnected)
                {
                    break;
                }
            }

            if (fConnected)
            {
                MessageNotification.Show(devicesConnected, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return fConnected;
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // Only the one provider name in the case below gets a post-connect check. Every other
            // provider closes the window.
            switch (IXVEVO.Mobile.Devices.Wwan.Instance.ProviderName)
            {
                case "Verizon Wireless":
                    if (!PostConnect.IsPostConnectRequired)
                    {
                        // The close is queued on the dispatcher instead of called directly, so it
                        // runs after this Loaded handler has returned.
                        Dispatcher.BeginInvoke((ThreadStart)delegate
                        {
                            this.Close();
                        });
                    }
                    else if (UserLeftDevicesConnected())
                    {
                        // The user has already seen the error from UserLeftDevicesConnected. The
                        // WWAN link is then dropped before the window closes.
                        Dispatcher.BeginInvoke((ThreadStart)delegate
                        {
                            IXVEVO.Mobile.Devices.Wwan.Instance.Disconnect();
                            this.Close();
                        });
                    }
                    else
                    {
                        // _thread is assigned before EnableControls, so the progress bar becomes
                        // visible and closing is blocked from here on.
                        _thread = new Thread(VerizonPostConnectThread);
                        _thread.Start();
                        EnableControls();
                    }

                    break;

                default:
                    Dispatcher.BeginInvoke((ThreadStart)delegate
                    {
                        this.Close();
                    });
                    break;
            }

            Global.Log.TraceOut();
        }

        private void SetStatusText(string text)
        {
            Global.Log.TraceIn("text={0}", text);
            SetStatusText(text, false);
            Global.Log.TraceOut();
        }

        private void SetStatusText(string text, bool wait)
        {
            Global.Log.TraceIn("text={0}, wait={1}", text, wait);

            // On the UI thread the text is set at once. From another thread it is marshalled, and
            // the caller waits only when wait is true. The worker uses the one-argument overload,
            // so its status updates are queued without waiting.
            if (Dispatcher.CheckAccess())
            {
                textBlockStatus.Text = text;
            }
            else
            {
                if (wait)
                {
                    this.Dispatcher.Invoke((ThreadStart)delegate
                    {
                        textBlockStatus.Text = text;
                    });
                }
                else
                {
                    this.Dispatcher.BeginInvoke((ThreadStart)delegate
                    {
                        textBlockStatus.Text = text;
                    });
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// This function called in a separate thread to stop the main GUI thread from blocking while interacting
        /// with user in regards to repurchasing data with a new prepaid account.
        /// </summary>
        private void VerizonPostConnectThread()
        {
            Global.Log.TraceIn();

            SetStatusText(Strings.PostConnectDialogTextBlockStatusCheckingAccountStatus);

            // Checked again on the worker. When it is false here, nothing else is done and the
            // dialog closes below.
            if (PostConnect.IsPostConnectRequired)
            {
                if (PostConnect.VerizonPrepaidAccountExpired())
                {
                    SetStatusText(Strings.PostConnectDialogTextBlockStatusAccountHasExpired);

                    //
                    // Ask the user if they would like to restore their data plan
                    //
                    bool renew = false;
                    // Invoke, not BeginInvoke, so the worker waits for the answer and renew holds
                    // the user's choice when it is read below.
                    Dispatcher.Invoke((ThreadStart)delegate
                    {
                        renew = MessageNotification.Show(Strings.PostConnectDialogRenewAccountQuestion, Strings.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    });

                    //
                    // If they renew, renew the prepaid account
                    // Else, disconnect WWAN
                    //
                    if (renew)
                    {
                        // Renewal or disconnect runs on this worker thread, not on the UI thread.
                        PostConnect.RenewVerizonPrepaidAccount();
                    }
                    else
                    {
                        Wwan.Instance.Disconnect();
                    }
                }
            }

            //
            // All done post-connecting.  Close the dialog.
            //
            Dispatcher.Invoke((ThreadStart)delegate
            {
                // CloseDialog runs on the UI thread, which owns the window and sets _thread. The
                // worker waits for it to finish before logging its exit.
                CloseDialog();
            });

            Global.Log.TraceOut();
        }

        private void CloseDialog()
        {
            // Cleared before Close so that StyleWindow_Closing does not cancel this close.
            _thread = null;
            this.Close();
        }
    }
}
