/*
 * Guards a factory reset of the WWAN module behind a master lock code check. While the window
 * loads, it stays hidden and checks three things in turn: that the device can be queried, that the
 * provider is one of the accepted names or a dataPASS provider, and that the code entered in a
 * MasterLockDialog passes ValidateMasterLockCode. Any other outcome queues the window to close.
 * The entered code is stored in msilcode, and ResetButton_Click later hands that stored code to
 * ResetModuleToFactoryDefault before closing the dialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using IXVEVO.Mobile;
using MessageBox = CybeVex.MessageNotification;
using Devices = IXVEVO.Mobile.Devices;
using ResourceHelper = IXVEVO.Mobile.Helper.ResourceHelper;
using WwanHelper = IXVEVO.Mobile.Helper.WwanHelper;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for RTNDialog.xaml
    /// </summary>
    public partial class RTNDialog
    {
        // Constants
        private const string IncorrectMISLCode = "Incorrect MSL code entered";
        private const string IncorrectWwanProvider = "Incorrect Wwan Provider";
        private const string WwanDeviceNotInstalled = "Wwan device not installed";

        // private instance pointer
        private static RTNDialog instance;

        /// <summary>
        /// Filled from the MasterLockDialog before it is validated, and passed unchanged to
        /// ResetModuleToFactoryDefault.
        /// </summary>
        private string msilcode = "";

        public RTNDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            instance = this;
            Global.Log.TraceOut();
        }

        public static RTNDialog Instance
        {
            get { return instance; }
        }

        public void CloseDialog()
        {
            Global.Log.Verbose("Dialog exiting");
            Close();
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // The previous override cursor is saved and put back after the reset call, so the wait
            // cursor shows only while the reset call runs.
            var cursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            Devices.Wwan.Instance.ResetModuleToFactoryDefault(msilcode);
            Mouse.OverrideCursor = cursor;

            // close the dialog
            CloseDialog();

            Global.Log.TraceOut();
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Becomes true only when the entered code passes ValidateMasterLockCode. Every other
            // outcome, including a null dialog result, leaves it false and leads to the queued
            // close below.
            var cancelled = false;

            // hide the main window
            Visibility = Visibility.Hidden;

            // do the mslchecking before showing anything
            if (WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
            {
                // confirm this is a supported or dataPASS enabled module
                if (Devices.Wwan.Instance.ProviderName == Constants.VzwName || Devices.Wwan.Instance.ProviderName == Constants.SprintName
                    || WwanHelper.IsDataPass(Devices.Wwan.Instance.ProviderName))
                {
                    // show the MSMSecurity dialog
                    var msm = new MasterLockDialog {Owner = this};
                    // ShowDialog blocks until the lock dialog closes. A null result skips both
                    // inner branches, so no message or log entry is written for it.
                    var result = msm.ShowDialog();
                    if (result != null)
                    {
                        var valid = (bool)result;
                        if (valid)
                        {
                            // get the mislcode
                            msilcode = msm.MislCode;

                            // The code is checked by the device itself. On a mismatch, msilcode
                            // still holds the rejected value, but the window is then queued to
                            // close.
                            if (!Devices.Wwan.Instance.ValidateMasterLockCode(msilcode))
                            {
                                // failed mslcheck
                                Global.Log.Error("Incorrect MSL code entered");
                                MessageNotification.Show(this, IncorrectMISLCode, MessageBoxImage.Error, MessageBoxButton.OK);
                            }
                            else
                            {
                                // all msl good so we can show
                                Global.Log.Verbose("Correct MSL code entered");
                                cancelled = true;
                            }
                        }
                        else
                        {
                            // user canceled msl entry
                            Global.Log.Warning("User canceled entering misl code");
                        }
                    }
                }
                else
                {
                    // failed to match provider so close the dialog
                    Global.Log.Error("Incorrect Wwan Provider being used ");
                    // Provider names other than the two constants and dataPASS providers are
                    // refused here.
                    MessageNotification.Show(this, IncorrectWwanProvider, MessageBoxImage.Error, MessageBoxButton.OK);
                }
            }
            else
            {
                // Reached when CanQueryDevice fails for the WWAN device.
                MessageNotification.Show(this, WwanDeviceNotInstalled, MessageBoxImage.Error, MessageBoxButton.OK);
            }
          
            // BeginInvoke posts the close to the dispatcher, so it runs after this handler returns
            // and after the window has been made visible below.
            if (!cancelled)
            {
                // close should only happen after we are done processing to get the msl dialog on the screen
                Dispatcher.BeginInvoke(
                    new System.Action(() =>
                    {
                        // shut down
                        CloseDialog();
                    }));

            }

            // Turn the visibilty back up
            Visibility = Visibility.Visible;

        }
        
      
    }
}
