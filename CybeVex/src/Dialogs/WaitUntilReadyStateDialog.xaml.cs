/*
 * Keeps a modal wait dialog open until the shared Wwan device reports the Ready state, or until a
 * 20-second timeout runs out. On load it subscribes to the device's StateChanged event, starts a
 * TimeoutTimer and sets the taskbar progress to indeterminate. The Ready handler and the timeout
 * both go through CloseDialog. CloseDialog undoes those three steps and then sets the flag that
 * lets the window actually close.
 */
using System.ComponentModel;
using System.Windows;
using CybeVex;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using Microsoft.WindowsAPICodePack.Taskbar;

namespace CybeVex.Dialogs
{
    /// <summary>
    /// Interaction logic for WaitUntilReadyStateDialog.xaml
    /// </summary>
    public partial class WaitUntilReadyStateDialog : hpUIFramework.StyleWindow
    {
       

        /// <summary>
        /// Seconds given to the TimeoutTimer; when they pass, HandleDisconnectWwanTimeout closes
        /// the dialog even if Ready was never reported.
        /// </summary>
        private const int disconnectTimeOut = 20; // 20 seconds
        
        private TimeoutTimer DisconnectWwan = null;
        /// <summary>
        /// Stays false until CloseDialog sets it, so StyleWindow_Closing cancels any earlier close
        /// attempt, such as the user pressing the window's close button.
        /// </summary>
        private bool allowToCloseDialog;

        public WaitUntilReadyStateDialog()
        {
            Global.Log.TraceIn();

            InitializeComponent();
            this.FlowDirection = ResourceHelper.FlowDirection;

            Global.Log.TraceOut();
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!this.allowToCloseDialog)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The timeout path closes exactly as the Ready path does, so the caller cannot tell which
        /// one ended the wait.
        /// </summary>
        private void HandleDisconnectWwanTimeout()
        {
            Global.Log.TraceIn("Time out while changing  WWAN from connecting to ready state.");

            CloseDialog();
            

            Global.Log.TraceOut();
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // update status
            Wwan.Instance.StateChanged += Wwan_StateChanged;
            // start timeout controller
            DisconnectWwan = new TimeoutTimer(
                                    HandleDisconnectWwanTimeout,
                                    disconnectTimeOut);
            DisconnectWwan.Start();
            // show indeterminate progress in the taskbar
            if (SystemHelper.IsWin7OrLater()) TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate);
        }

        private void Wwan_StateChanged(Device device)
        {
            // Any state other than Ready is ignored, and the dialog keeps waiting for the next
            // event or for the timeout.
            if (device.State == DeviceState.Ready)
            {
                // state has changed -> close dialog
                CloseDialog();
            }
        }

        /// <summary>
        /// Shared by both exit paths; it detaches the state handler, stops the timer and clears
        /// taskbar progress before closing.
        /// </summary>
        private void CloseDialog()
        {
            // cleanup
            Wwan.Instance.StateChanged -= Wwan_StateChanged;
            DisconnectWwan.Stop();
            // Taskbar
            if (SystemHelper.IsWin7OrLater()) TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);

            // Closing
            this.allowToCloseDialog = true;
            // Close raises Closing, which now passes because the flag was set on the line before.
            this.Close();
        }



    }
}
