using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using IXVEVO.Mobile;
using Devices = IXVEVO.Mobile.Devices;
using WwanHelper = IXVEVO.Mobile.Helper.WwanHelper;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for DataDialog.xaml
    /// </summary>
    public partial class DataDialog
    {
        // Constants
        private const string IncorrectMSLCode = "Incorrect MSL code entered";
        /// <summary>
        /// Message texts are shown to the user as they stand; MSL and code-check failures both
        /// close the dialog afterwards.
        /// </summary>
        private const string IncorrectWwanProvider = "Incorrect Wwan Provider";
        private const string WwanDeviceNotPoweredUp = "Wwan device not powered up";

        // private instance pointer
        private static DataDialog instance;

        // setup the view model object
        private DataViewModel dataViewModel;

        // save the active profile index in case of cancel
        private int activeProfileIndex;

        // save the selected profile in case of cancel
        private int selectedProfile;

        /// <summary>
        /// When set, the unlock-code prompt is skipped and msilcode stays empty when it is passed
        /// to the view model.
        /// </summary>
        public bool SkipMslCheck;

        private string msilcode = "";

        /// <summary>
        /// selectedProfile starts at 0, so SetControlStates needs at least one entry in
        /// DataProfilesInfo.
        /// </summary>
        public DataDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            instance = this;
            userProfilesListView.SelectedIndex = selectedProfile;
            Global.Log.TraceOut();
        }

        public static DataDialog Instance
        {
            get { return instance; }
        }

        public DataViewModel DataViewModel
        {
            get
            {
                // grab the viewModel from the resource dictionary
                dataViewModel = FindResource("dataViewModel") as DataViewModel;
                return dataViewModel;
            }
            set
            {
                if (dataViewModel != value)
                {
                    dataViewModel = value;
                }
            }
        }

        public void CloseApp()
        {
            Global.Log.Verbose("Data Dialog Closing");
            // close the app
            Close();
        }

        /// <summary>
        /// The detail dialog edits the profile at selectedProfile. After OK, the list is reloaded
        /// and the selection is put back.
        /// </summary>
        private void editButton_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // open a DataDetailDliaog to allow inline editing of current profile
            var detailDialog = new DataDetailDialog();
            try
            {
                detailDialog.ProfileIndex = selectedProfile;
                detailDialog.DataViewModel = DataViewModel;
                // A refresh clears the list view selection, so the index is restored afterwards to
                // keep later button actions on the same profile.
                if (detailDialog.ShowDialog() == true)
                {
                    // refresh the data from the module
                    DataViewModel.Refresh(false);

                    // restore the list view selection because refresh will reset selected on the main profile list
                    userProfilesListView.SelectedIndex = selectedProfile;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// A selection of -1, as when the list is reloaded, is ignored so selectedProfile keeps the
        /// last real row.
        /// </summary>
        private void UserProfilesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Global.Log.TraceIn();
            if (userProfilesListView.SelectedIndex >= 0)
            {
                selectedProfile = userProfilesListView.SelectedIndex;
            }
            SetControlStates();
            Global.Log.TraceOut();
        } 

        /// <summary>
        /// The combo binds ActiveProfile one way, so the choice is held here and reaches the view
        /// model only on OK. Cancel leaves the module's active profile as it was.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Global.Log.TraceIn();
            if (activeProfileCombo.SelectedIndex >= 0)
            {
                activeProfileIndex = activeProfileCombo.SelectedIndex;
            }
            SetControlStates();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// ActiveProfile must be set before SaveData so the module receives the new index.
        /// </summary>
        private void ok_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // save the active profile selection
            DataViewModel.ActiveProfile = activeProfileIndex;

            // update the module with the active profile
            DataViewModel.SaveData();

            CloseApp();
            Global.Log.TraceOut();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            CloseApp();
            Global.Log.TraceOut();
        }


        private void enableButton_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            ToggleProfileState();
            Global.Log.TraceOut();
        }

        private void disableButton_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            ToggleProfileState();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Only "1" and "0" are flipped. Any other MIP value is written back unchanged.
        /// </summary>
        private void ToggleProfileState()
        {
            Global.Log.TraceIn();

            // get the selected profile
            var profile = DataViewModel.DataProfilesInfo[selectedProfile];

            // toggle the state of the enabled selection
            if (profile.MIP == "1")
            {
                profile.MIP = "0";
            }
            else if (profile.MIP == "0")
            {
                profile.MIP = "1";
            }
            
            // update to the module
            DataViewModel.DataProfilesInfo[selectedProfile] = profile;

            // set the state of the controls accordingly
            SetControlStates();

            // refresh the list view with new data
            DataViewModel.Refresh(false);

            // restore the list view selection because refresh will reset selected on the main profile list
            userProfilesListView.SelectedIndex = selectedProfile;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Enable is offered only when MIP is not "1", and Disable only when it is. The index must
        /// be inside DataProfilesInfo.
        /// </summary>
        private void SetControlStates()
        {
            Global.Log.TraceIn();
            // set the enable/disable button states 
            if (DataViewModel.DataProfilesInfo[selectedProfile].MIP == "1")
            {
                enableButton.IsEnabled = false;
                disableButton.IsEnabled = true;
            }
            else
            {
                enableButton.IsEnabled = true;
                disableButton.IsEnabled = false;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// The window stays hidden while the device, provider and unlock-code checks run, so
        /// nothing is shown before access is granted.
        /// </summary>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // hide the main window
            Visibility = Visibility.Hidden;

            // default this to false
            var canDebug = false;

            // do the mslchecking before showing anything
            if (WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
            {
                // confirm this is a Sprint or dataPASS enabled module
                if (Devices.Wwan.Instance.ProviderName == Constants.SprintName || WwanHelper.IsDataPass(Devices.Wwan.Instance.ProviderName))
                {
                    // canDebug becomes true only on a skipped check or a validated code. Every
                    // other path ends in closing.
                    if (SkipMslCheck)
                    {
                        canDebug = true;
                    }
                    else
                    {
                        // display the msl dialog
                        var wnd = new MasterLockDialog();
                        var result = wnd.ShowDialog();
                        // A null dialog result is treated like a cancel and leaves canDebug false.
                        if (result != null)
                        {
                            var valid = (bool)result;
                            if (valid)
                            {
                                // get the mislcode
                                msilcode = wnd.MislCode;

                                // The entered code is checked by the module itself. A mismatch
                                // shows an error and the window then closes.
                                if (!Devices.Wwan.Instance.ValidateMasterLockCode(msilcode))
                                {
                                    // failed mslcheck
                                    Global.Log.Error("Incorrect MSIL code entered");
                                    MessageNotification.Show(this, IncorrectMSLCode, MessageBoxImage.Error,
                                                             MessageBoxButton.OKCancel);
                                }
                                else
                                {
                                    // all msl good so we can show
                                    Global.Log.Verbose("Correct MSIL code entered");
                                    canDebug = true;
                                }
                            }
                            else
                            {
                                // user canceled msl entry
                                Global.Log.Warning("User canceled entering msil code");
                            }
                        }
                    }
                }
                else
                {
                    // failed to match provider so close the dialog
                    Global.Log.Error("Incorrect Wwan Provider being used ");
                    MessageNotification.Show(this, IncorrectWwanProvider, MessageBoxImage.Error,
                                             MessageBoxButton.OKCancel);
                }
            }
            else
            {
                MessageNotification.Show(this, WwanDeviceNotPoweredUp, MessageBoxImage.Error, MessageBoxButton.OKCancel);
            }

            // The device is queried again, so a module that drops out during the prompt also
            // closes the window. Close is posted through the dispatcher so it runs after this
            // Loaded handler returns.
            if (!canDebug || !WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
            {
                // close should only happen after we are done processing to get the dialog length on the screen
                Dispatcher.BeginInvoke(
                    new System.Action(() =>
                        {
                            // shut down
                            CloseApp();
                        }));
            }

            // Turn the visibilty back up
            Visibility = Visibility.Visible;

            // pass the msilcode
            DataViewModel.Msilcode = msilcode;

            // This runs even when a close is queued, so it still reads the profile at
            // selectedProfile.
            SetControlStates();
        }
    }
}
