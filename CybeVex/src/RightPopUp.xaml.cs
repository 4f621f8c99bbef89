/*
 * Code-behind for a popup menu whose links open the main window, open the Windows network
 * settings, or ask before exiting. The link that opens the main window is hidden while the
 * PowerMode policy is set.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for RightPopUp.xaml
    /// </summary>
    public partial class RightPopUp
    {
        private IXVEVO.Mobile.Preferences.General _prefs = IXVEVO.Mobile.Preferences.General.Instance;

        public RightPopUp()
        {
            InitializeComponent();

            // Takes the flow direction from ResourceHelper so the popup can lay out right-to-left.
            FlowDirection = ResourceHelper.FlowDirection;
        }

        #region  Events handling

        private void linkOpenCybeVex_MouseUp( object sender, MouseButtonEventArgs e )
        {
            WindowManager.OpenMainWindow();
            // Closes the popup after the main window is opened.
            IsOpen = false;
        }

        private void linkOpenNetworkAndSharing_MouseUp( object sender, MouseButtonEventArgs e )
        {
            var filePath = System.Environment.GetFolderPath( System.Environment.SpecialFolder.System ) + @"\control.exe";

            if ( File.Exists( filePath ) )
            {
                // Windows major version 5 or lower, for example 5.1, opens the Network Connections
                // applet ncpa.cpl, and version 6 or higher opens the Network and Sharing Center by
                // its canonical name.
                var parameters = System.Environment.OSVersion.Version.Major <= 5 ? @"ncpa.cpl" : @"/name Microsoft.NetworkAndSharingCenter";

                Process.Start( filePath, parameters );
            }
        }

        private void linkExit_MouseUp( object sender, MouseButtonEventArgs e )
        {
            WindowManager.PromptBeforeClosingApplication();
        }

        #endregion

        private void linkOpenCybeVex_Loaded( object sender, RoutedEventArgs e )
        {
            EnableControls();
        }

        private void EnableControls()
        {
            // This runs each time the link loads, so a change to PowerMode shows on the next load.
            linkOpenCybeVex.Visibility = GeneralPolicies.Instance.PowerMode ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
