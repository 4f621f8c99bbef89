/*
 * Sets up application-wide logging and usage tracking in a static class, and handles the buttons
 * and combo box of the connections page. The static constructor of Global runs on first use of Log
 * or AppUsage. It creates the logger before anything writes to it. The page handlers open owned
 * dialogs or windows and record usage attributes through Global.AppUsage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource;
using IXVEVO.Mobile.Helper;
using Logger = IXVEVO.Mobile.Shared.hpLog;
using IXVEVO.Mobile.AppUsage;
using CybeVex.Dialogs;
using CybeVex.Help;
using UIFramework = hpUIFramework;

namespace CybeVex
{
    /// <summary>
    /// Global Application-level data, Logging and AppUsage
    /// </summary>
    static class Global
    {
        /// <summary>
        /// Set once by the static constructor. The private setters keep other code from replacing
        /// them.
        /// </summary>
        static public Logger Log { get; private set; }
        static public OBRANOAppUsage AppUsage { get; private set; }

        static private void LogStartupInfo()
		{
			var assembly = Assembly.GetExecutingAssembly();
			Log.Information("---------------------------------------------------------------------------------------------------");
			Log.Information("Assembly Location  : {0}", assembly.Location);
			Log.Information("Assembly Version   : {0}", assembly.GetName().Version);
			Log.Information("File Version       : {0}", FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion);
			Log.Information("Assembly Timestamp : {0}", (new FileInfo(assembly.Location)).LastWriteTime );
			Log.Information("---------------------------------------------------------------------------------------------------");		
		}

        static private void InitializeLogging()
        {
            Log = new Logger();
            Log.Listeners.Add(new IXVEVO.Mobile.Shared.LogListenerTrace(IXVEVO.Mobile.Shared.Level.Information));
            // A case-insensitive match against the event-log type picks the event log. Any other
            // policy value falls back to a log file.
            if (IXVEVO.Mobile.Policies.GeneralPolicies.Instance.LoggingType.ToLowerInvariant() ==
                KnownLoggingType.EventLog.ToString().ToLowerInvariant())
            {
                Log.Listeners.Add(new IXVEVO.Mobile.Shared.LogListenerEvent(IXVEVO.Mobile.Shared.Level.Information, "CybeVex", "IXVEVO Connection Manager", "MinLogLevel", "MaxLogSize"));
            }
            else
            {
                Log.Listeners.Add(new IXVEVO.Mobile.Shared.LogListenerFile(IXVEVO.Mobile.Shared.Level.Information, "IXVEVO Connection Manager", "MinLogLevel", "CybeVex.log", "MaxLogSize"));
            }

            // A failure here is logged as a warning through the listeners already added, and
            // startup continues.
            try
            {
                Log.Listeners.Add(LogWindow.LogListenerWindow);
            }
            catch (Exception ex)
            {
                Log.Warning("Unable to add listener LogListenerWindow: " + ex.Message);
            }
        }

        static private void InitializeAppUsage()
        {
            try
            {
                // If construction throws, the error is logged and AppUsage stays null.
                AppUsage = new OBRANOAppUsage();
            }
            catch (Exception ex)
            {
                Log.Error("AppUsage object instantiation failed: " + ex.Message);
            }
        }

        static Global()
        {
            // Order matters: LogStartupInfo and the error path of InitializeAppUsage both write to
            // Log, which InitializeLogging creates.
            InitializeLogging();
            LogStartupInfo();
            InitializeAppUsage();
        }
    }

    /// <summary>
    /// Connections page
    /// </summary>
    public partial class ConnectionsPage : Page
    {
        public ConnectionsPage()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }

        private void buttonPreferences_Click(object sender, RoutedEventArgs e)
        {
            PreferencesDialog preferencesDialog = new PreferencesDialog();
            // The owner is the window hosting this page, so the dialog stays above it. ShowDialog
            // blocks until the dialog closes.
            preferencesDialog.Owner = System.Windows.Window.GetWindow(this);
            preferencesDialog.ShowDialog();
        }

        private void buttonSms_Click(object sender, RoutedEventArgs e)
        {
            WindowManager.OpenMessagingWindow(System.Windows.Window.GetWindow(this));
        }

		private void comboBoxAirplaneMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Convert.ToString returns an empty string for null, so a null or empty selection
			// records nothing.
			if (Convert.ToString(comboBoxAirplaneMode.SelectionBoxItem) != string.Empty)
			{
				Global.AppUsage.AirplaneMode = OBRANOAppUsage.AttributeValues.AirplaneModeClicked;
			}
		}

        private void VPN_Click(object sender, RoutedEventArgs e)
        {
            Global.AppUsage.VPN = OBRANOAppUsage.AttributeValues.VPNClicked;
        }
    }
}
