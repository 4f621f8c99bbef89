/*
 * Main window code-behind. Once loaded, it builds the connections, mobile broadband, locations and
 * help pages, then switches its frame between them from the navigation buttons and sets the
 * matching help topic. Its size follows the list of present devices and is recomputed on every
 * change to that list. A close becomes two steps: the first Closing is cancelled and a
 * still-running notice is shown, then a flag lets a second Close go through. It also hooks the
 * native message loop to refresh LAN status on device-node changes, and saves and restores its
 * position through application settings.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;
using hpUIFramework;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile;

namespace CybeVex
{
    public partial class LargeWindow : StyleWindow
    {
        /// <summary>
        /// Windows device-change message and the wParam code for a changed device tree; WndProc
        /// reacts only to this pair.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVNODES_CHANGED = 0x0007;

        private const string m_ObraNoHelpFileName = "HP_Connection_Manager.chm";

        private ConnectionsPage connectionsPage;
        private MobileBroadbandPage mobileBroadbandPage;
        private LocationsPage locationsPage;
        private HelpPage helpPage;
        /// <summary>
        /// False until the still-running notice has been shown; while it is false,
        /// StyleWindow_Closing cancels every close.
        /// </summary>
        private bool closeWindowForReal = false;
        private IXVEVO.Mobile.Helper.WindowLocation windowManager;

        public LargeWindow()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;

            windowManager = new IXVEVO.Mobile.Helper.WindowLocation(this);

            SetWindowSize();

            // The window size depends on the present devices, so every change to the list
            // recomputes it.
            IXVEVO.Mobile.Devices.All.Instance.PresentDeviceList.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(PresentDeviceList_CollectionChanged);
        }

        void PresentDeviceList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetWindowSize();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            IXVEVO.Mobile.Devices.All.Instance.PresentDeviceList.CollectionChanged -=
                new NotifyCollectionChangedEventHandler(PresentDeviceList_CollectionChanged);

            base.OnClosing(e);
        }

        private void ShowConnections()
        {
            try
            {
                frameMain.Navigate(connectionsPage);

                IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "100"; // Connections page
            }
            catch { }
        }

        private void ShowMobileBroadband()
        {
            try
            {
                IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "210"; // Mobile Broadband page
                frameMain.Navigate(mobileBroadbandPage);
            }    
            catch { }
        }

        private void ShowLocations()
        {
            try
            {
                // Navigates only when policy allows location profiles; otherwise the frame keeps
                // its current page and help topic.
                if (IXVEVO.Mobile.Policies.GeneralPolicies.Instance.AllowLocationProfiles)
                {
                    frameMain.Navigate(locationsPage);
                    IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "900"; // Profile page
                }
            }
            catch { }
        }

        private void ShowHelp()
        {
            try
            {
                // A new HelpPage is created on every call, replacing the one built in
                // StyleWindow_Loaded, so its tabs are rebuilt each time.
                helpPage = new HelpPage();

                frameMain.Navigate(helpPage);
            }
            catch { }
        }

        private void buttonConnections_Checked(object sender, RoutedEventArgs e)
        {
            this.ShowConnections();
        }

        private void buttonMobileBroadband_Checked(object sender, RoutedEventArgs e)
        {
            ShowMobileBroadband();
        }

        private void buttonLocations_Checked(object sender, RoutedEventArgs e)
        {
            this.ShowLocations();
        }

        private void buttonHelp_Checked(object sender, RoutedEventArgs e)
        {
            IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "400"; // Help page container

            this.ShowHelp();
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {          
            // Each page is built in its own try, so a failing constructor is logged without
            // stopping the others; a failed page leaves its field null.
            try
            {
                connectionsPage = new ConnectionsPage();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Unable to instantiate ConnectionsPage: " + ex.Message);
            }

            try
            {
                mobileBroadbandPage = new MobileBroadbandPage();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Unable to instantiate MobileBroadbandPage: " + ex.Message);
            }

            try
            {
                // The locations page is built only when policy allows, matching the check in
                // ShowLocations.
                if (IXVEVO.Mobile.Policies.GeneralPolicies.Instance.AllowLocationProfiles)
                {
                    locationsPage = new LocationsPage();
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Unable to instantiate ProfilesPage: " + ex.Message);
            }

            try
            {
                helpPage = new HelpPage();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Unable to instantiate HelpPage: " + ex.Message);
            }

            // Connections is the start page; the saved position is restored only after the pages
            // have been created.
            this.ShowConnections();

            windowManager.RestorePosition(
                CybeVex.Properties.General.Default.MainWindowLocation);
        }

        private void StyleWindow_Closed(object sender, EventArgs e)
        {
            // The position is saved and the settings persisted on Closed, which follows only the
            // second, uncancelled close.
            CybeVex.Properties.General.Default.MainWindowLocation =
                windowManager.SavePosition();

            CybeVex.Properties.General.Default.Save();
        }

        private void StyleWindow_Activated(object sender, EventArgs e)
        {
            // Notifications read this flag to know whether the main window has focus; activation
            // also triggers a VPN refresh.
            IXVEVO.Mobile.Presentation.Notifications.IsMainWindowInFocus = true;
            IXVEVO.Mobile.Devices.Vpn.Instance.RefreshVpn();
        }

        private void StyleWindow_Deactivated(object sender, EventArgs e)
        {
            IXVEVO.Mobile.Presentation.Notifications.IsMainWindowInFocus = false;
        }

        private void linkFeedback_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Process p = new Process();
            p.StartInfo.FileName = "mailto:feedback@mail.example?Subject=HP Connection Manager 4.0 Beta Feedback";
            p.StartInfo.UseShellExecute = true;

            // If no handler for mailto links is registered, Start throws; the user then sees an
            // error message and the exception is logged as a warning.
            try { p.Start(); }
            catch (Exception ex)
            {
                MessageNotification.Show(IXVEVO.Mobile.Resource.Properties.Strings.ErrorMessageUnableToSendEmail,
                                         IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName,
                                         MessageBoxButton.OK, MessageBoxImage.Error);

                Global.Log.Warning(ex.Message);
            }
        }

        private void StyleWindow_TextInput(object sender, TextCompositionEventArgs e)
        {
            string text = e.Text;

            // Every piece of typed text is forwarded to KeyParser.
            WindowManager.KeyParser.ProcessKey(text);
        }

        private void linkError_MouseUp(object sender, MouseButtonEventArgs e)
        {
            WindowManager.OpenLogWindow();
        }

        /// <summary>
        /// Issues a message that the app will continue to run and will allow the user to opt out of receiving the message in the future.
        /// </summary>
        private void ShowApplicationStillRunningNotificationAndCloseWindow()
        {
            // The nullable value is passed by ref so the dialog can return the user's opt-out
            // choice; a null result is stored as false.
            bool? doNotShowMiniMizeNotification = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowStillRunningNotification;

            try
            {
                MessageNotification.ShowEx(this,
                            IXVEVO.Mobile.Resource.Properties.Strings.ApplicationStillRunningBalloonTitleNotice,
                            IXVEVO.Mobile.Resource.Properties.Strings.ApplicationStillRunningBalloonTextNotice,
                            IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName,
                            MessageBoxImage.Asterisk, MessageBoxButton.OK, ref doNotShowMiniMizeNotification);
                IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowStillRunningNotification = doNotShowMiniMizeNotification ?? false;

                // The flag is set before Close so that the nested Closing event is not cancelled
                // again.
                closeWindowForReal = true;
                this.Close();
            }
            catch (System.InvalidOperationException ex)
            {
                Global.Log.Verbose("Exception while app is exiting: " + ex.Message);
            }
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!closeWindowForReal)
            {
                // WPF does not allow Close to be called from inside Closing, so the close is
                // cancelled and the notice plus the real Close are queued to run after this
                // handler returns.
                e.Cancel = true;
                this.Dispatcher.BeginInvoke(new ThreadStart(() => ShowApplicationStillRunningNotificationAndCloseWindow()));
            }
        }

        private void SetWindowSize()
        {
            // Starts three small and three large panels below the minimum, then adds one panel
            // height per present device by type; unlisted types add nothing. With minimum 500,
            // small 40 and large 80, the start is 500 - 120 - 240 = 140. Two Wlan devices and one
            // Bluetooth device give 140 + 160 + 40 = 340, which is below 500, so the height is
            // 500. Four large and three small devices give 580.
            int resultSize = WindowManager.MainWindowMinimumHeight - (3 * WindowManager.SmallDevicePanelHeight) - (3 * WindowManager.LargeDevicePanelHeight); // Adjust for minimum supported controls size

            foreach (IXVEVO.Mobile.Devices.Device di in IXVEVO.Mobile.Devices.All.Instance.PresentDeviceList)
            {
                switch (di.Type)
                {
                    case IXVEVO.Mobile.Devices.DeviceType.Bluetooth:
                    case IXVEVO.Mobile.Devices.DeviceType.WirelessLED:
                    case IXVEVO.Mobile.Devices.DeviceType.BLodge:   //this is to accomodate BL since it is different
                    case IXVEVO.Mobile.Devices.DeviceType.WirelessWPLEx:
                        resultSize += WindowManager.SmallDevicePanelHeight;
                        break;
                    case IXVEVO.Mobile.Devices.DeviceType.ConformalLanWPAN:
                    case IXVEVO.Mobile.Devices.DeviceType.Wlan:
                    case IXVEVO.Mobile.Devices.DeviceType.WinMobile:
                    case IXVEVO.Mobile.Devices.DeviceType.Wwan:
                        resultSize += WindowManager.LargeDevicePanelHeight;
                        break;
                }
            }

            // Height and MinHeight are set together, so the user cannot shrink the window below
            // the computed size.
            if (resultSize <= WindowManager.MainWindowMinimumHeight)
            {
                this.Height = this.MinHeight = WindowManager.MainWindowMinimumHeight;
            }
            else
            {
                this.Height = this.MinHeight = resultSize;
            }
            // Width keeps a fixed ratio to height; for example, a height of 500 gives a width of
            // 572.5.
            this.Width = this.MinWidth = this.Height * 1.145;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The HwndSource exists only after the native window is created, which is why the hook
            // is added here and not in the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == LargeWindow.WM_DEVICECHANGE)
            {
                switch (wParam.ToInt32())
                {
                    case DBT_DEVNODES_CHANGED:
                        //singleton
                        IXVEVO.Mobile.Devices.Lan.Instance.RefreshLanStatus();
                        break;
                }
            }
            // handled is never set and zero is returned, so every message, including device
            // changes, still gets default processing.
            return IntPtr.Zero;
        }

    }
}
