/*
 * Takes a provider-change view model from the window's resources and asks the user to confirm a
 * firmware update before selecting the new provider. The dialog closes with a true result once the
 * view model reports the firmware change finished. Closing is refused while the view model has its
 * controls disabled.
 */
using System.Windows;
using System.ComponentModel;
using UIFramework = hpUIFramework;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.AppUsage;
using System.Windows.Controls;

namespace CybeVex
{
    public partial class GsmChangeProviderDialog : UIFramework.StyleWindow
    {
        private ChangeProviderViewModel changeProviderViewModel = null;

        public GsmChangeProviderDialog()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            // Looked up by key among the window's resources. Every handler below uses this one
            // reference.
            changeProviderViewModel = (ChangeProviderViewModel)TryFindResource("changeProviderViewModel");
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // CDMA only device, firmware will be updated, confirmation of firmware update
            if (MessageNotification.Show(this, Strings.ChangeProviderStatusMessageFirmwareUpdateConfirmationCdmaOnly, MessageBoxImage.Warning, MessageBoxButton.OKCancel))
            {
                // The usage attempt is recorded only after the user confirms, and before Select
                // starts the change.
                Global.AppUsage.MBBCarrierSwitching = OBRANOAppUsage.AttributeValues.MBBCarrierSwitchingAttempted;
                changeProviderViewModel.Select();
            }
        }
        
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on load and removed on unload, so the handler is attached only while the
            // window is loaded.
            changeProviderViewModel.FirmwareChangeCompleted += ChangeProviderViewModel_FirmwareChangeCompleted;
        }
        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            changeProviderViewModel.FirmwareChangeCompleted -= ChangeProviderViewModel_FirmwareChangeCompleted;
        }

        private void ChangeProviderViewModel_FirmwareChangeCompleted(ChangeProviderViewModel.FirmwareChangeResult firmwareChangeResult)
        {
            // Close the dialog only when we are returning with a success.

            if ((firmwareChangeResult == ChangeProviderViewModel.FirmwareChangeResult.Success) ||
                (firmwareChangeResult == ChangeProviderViewModel.FirmwareChangeResult.NoChange))
            {
                // Setting DialogResult closes the modal dialog. Any other result leaves it open.
                this.DialogResult = true;
            }
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            // Cannot close if firmware is switching
            if (!changeProviderViewModel.AreControlsEnabled)
            {
                // This also holds back a Cancel click, because setting DialogResult goes through
                // Closing.
                e.Cancel = true;
            }
        }
        
    }
}
