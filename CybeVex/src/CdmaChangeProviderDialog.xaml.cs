using System.Linq;
using System.Windows.Controls;


using hpUIFramework;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using System.Windows;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for CdmaChangeProviderDialog.xaml
    /// </summary>
    public partial class CdmaChangeProviderDialog : StyleWindow
    {

        // the view model
        private ChangeProviderViewModel changeProviderViewModel;


        /// <summary>
        /// Constructor
        /// </summary>
        public CdmaChangeProviderDialog()
        {
            InitializeComponent();

            // needed for Win7 for localization
            FlowDirection = ResourceHelper.FlowDirection;
            changeProviderViewModel = (ChangeProviderViewModel)TryFindResource("changeProviderViewModel");
        }

        #region Event handlers

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // With changed settings the dialog does not close here. Select starts the firmware
            // change, and the window closes from FirmwareChangeCompleted.
            if (changeProviderViewModel.SettingsChanged)
            {
                // display the warning dialog to confirm the provider switch
                if (MessageNotification.Show(this, Strings.ChangeProviderStatusMessageFirmwareUpdateConfirmation, MessageBoxImage.Warning, MessageBoxButton.OKCancel) == true)
                {
                    // Carrier switching is recorded only after the user confirms the firmware
                    // change.
                    Global.AppUsage.MBBCarrierSwitching = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.MBB_CARRIER_SWITCHING_YES;
                    changeProviderViewModel.Select();
                }
            }
            else
            {
                // Nothing changed, so the dialog closes without a switch.
                DialogResult = true;
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Window_Loaded event handler
        /// </summary>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            changeProviderViewModel.FirmwareChangeCompleted += new ChangeProviderViewModel.FirmwareChangeCompletedHandler(ChangeProviderViewModel_FirmwareChangeCompleted);
        }

        /// <summary>
        /// Window_Unloaded event handler
        /// </summary>
        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            changeProviderViewModel.FirmwareChangeCompleted -= new ChangeProviderViewModel.FirmwareChangeCompletedHandler(ChangeProviderViewModel_FirmwareChangeCompleted);
        }

        /// <summary>
        /// Event handler for the FirmwareChangeCompleted event on the ViewModel. Called when the firmware download has finished.
        /// </summary>
        /// <param name="firmwareChangeResult"></param>
        private void ChangeProviderViewModel_FirmwareChangeCompleted(ChangeProviderViewModel.FirmwareChangeResult firmwareChangeResult)
        {
            // Only success closes the dialog. Any other result leaves it open for another attempt
            // or Cancel.
            if (firmwareChangeResult == ChangeProviderViewModel.FirmwareChangeResult.Success)
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Window_Closing event handler
        /// </summary>
        private void StyleWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While AreControlsEnabled is false, every close is refused, including Cancel and the
            // window's X.
            if (changeProviderViewModel.AreControlsEnabled == false)
            {
                e.Cancel = true;
            }
        }
        #endregion

    }
}
