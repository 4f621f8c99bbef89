using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    /// <summary>
    /// The program's start window (App's StartupUri): never seen itself, it holds the
    /// notification-area icon, starts the command pipe and the device monitoring, and opens the
    /// main window. Closing it ends the program.
    /// </summary>
    public partial class TrayWindow : Window
    {
        static TrayWindow instance = null;
        private NotifyIcon notifyIcon;

        /// <summary>
        /// The tray window; made when none exists yet.
        /// </summary>
        public static TrayWindow Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TrayWindow();
                }
                return instance;
            }
        }

        public TrayWindow()
        {
            InitializeComponent();
            instance = this;

            notifyIcon = new NotifyIcon();
            notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
            notifyIcon.Text = Strings.ApplicationName;
            notifyIcon.MouseClick += new MouseEventHandler(notifyIcon_MouseClick);
            notifyIcon.MouseDoubleClick += new MouseEventHandler(notifyIcon_MouseDoubleClick);
            notifyIcon.Visible = GeneralPreferences.Instance.ShowTrayIcon.Value;
            GeneralPreferences.Instance.ShowTrayIcon.PropertyChanged += new PropertyChangedEventHandler(ShowTrayIcon_PropertyChanged);
        }

        void ShowTrayIcon_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            notifyIcon.Visible = GeneralPreferences.Instance.ShowTrayIcon.Value;
        }

        /// <summary>
        /// Left and right click open the tray's pop-up (RightPopUp, the one with its links' texts
        /// and bodies).
        /// </summary>
        void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                WindowManager.OpenRightPopUp();
            }
        }

        void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!GeneralPolicies.Instance.PowerMode)
            {
                WindowManager.OpenMainWindow();
            }
        }

        /// <summary>
        /// Hides itself, starts listening for commands and device events, the hotspot and airplane
        /// mode managers, the data pass sign-up reminder (and the automatic choice of location,
        /// where location profiles are allowed), opens the main window
        /// unless started minimized (or the full application is to show at start), then closes
        /// the splash screen.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            Hide();

            NamedPipeManager.Start();
            WindowManager.StartMonitoring();
            IXVEVO.Mobile.Devices.WwanManager.Instance.Start();
            IXVEVO.Mobile.Devices.VpnManager.Instance.Start();
            IXVEVO.Mobile.Devices.HotSpotManager.Instance.Start();
            IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.Instance.Start();
            IXVEVO.Mobile.Account.MobileConnectServiceReminderManager.Instance.Start();
            if (GeneralPolicies.Instance.AllowLocationProfiles)
            {
                AutomaticLocationSelector.Instance.Start();
            }

            if ((!WindowManager.StartMinimized || GeneralPreferences.Instance.ShowFullApp.Value) && !GeneralPolicies.Instance.PowerMode)
            {
                WindowManager.OpenMainWindow();
            }

            var app = System.Windows.Application.Current as App;
            if (app != null && app.AppSplashScreen != null)
            {
                app.AppSplashScreen.Close(TimeSpan.Zero);
                app.AppSplashScreen = null;
            }
            Global.Log.TraceOut();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Global.Log.TraceIn();
            GeneralPreferences.Instance.ShowTrayIcon.PropertyChanged -= new PropertyChangedEventHandler(ShowTrayIcon_PropertyChanged);
            AutomaticLocationSelector.Instance.Stop();
            IXVEVO.Mobile.Account.MobileConnectServiceReminderManager.Instance.Stop();
            IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.Instance.Stop();
            IXVEVO.Mobile.Devices.HotSpotManager.Instance.Stop();
            IXVEVO.Mobile.Devices.HotSpot.Instance.ExerciseShutdownStopHotSpotOptions();
            IXVEVO.Mobile.Devices.VpnManager.Instance.Stop();
            IXVEVO.Mobile.Devices.WwanManager.Instance.Stop();
            WindowManager.StopMonitoring();
            NamedPipeManager.Stop();
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            System.Windows.Application.Current.Shutdown();
            Global.Log.TraceOut();
        }
    }
}
