/*
 * Shows a dialog for choosing a profile from the window's "changeProfileViewModel" resource. On
 * load it preselects the first profile that is not marked custom. While open, it watches the
 * shared Wwan instance and closes itself and its owned windows once the radio reports power off.
 * OK asks for confirmation before calling Select on the view model, and Loaded and Unloaded pair
 * the StateChanged subscription.
 */
using System;
using System.Windows;
using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectProfileDialog.xaml
    /// </summary>
    public partial class SelectProfileDialog : hpUIFramework.StyleWindow
    {
        /// <summary>
        /// Set in StyleWindow_Loaded; the OK handler depends on Loaded having run first.
        /// </summary>
        ChangeProfileViewModel _changeProfileViewModel;
        public SelectProfileDialog()
        {
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Wwan.Instance.StateChanged += Wwan_StateChanged;
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.StateChanged failed: " + ex.Message);
            }
            
            // The resource must exist in the XAML under this key and be a ChangeProfileViewModel,
            // or the loop below cannot run.
            _changeProfileViewModel = (ChangeProfileViewModel)TryFindResource("changeProfileViewModel");
            // Example: for profiles [custom, custom, standard] the loop picks index 2. If every
            // profile is custom, or the list is empty, the selection stays at 0.
            int selected = 0;
            // pick the first non-custom profile
            for (int i = 0; i < _changeProfileViewModel.ProfileList.Count; i++)
            {
                if (!_changeProfileViewModel.ProfileList[i].CustomProfile)
                {
                    selected = i;
                    break;
                }
            }
            _changeProfileViewModel.ProfileSelection = selected;
        }

        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Wwan.Instance.StateChanged -= Wwan_StateChanged;
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.StateChanged failed: " + ex.Message);
            }
        }
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Select runs only when the warning is confirmed with OK; the dialog closes with a
            // true result in both cases.
            if (MessageNotification.Show(this, Strings.ChangeProfileStatusMessageFirmwareUpdateConfirmation, System.Windows.MessageBoxImage.Warning, MessageBoxButton.OKCancel))
            {
           
                 _changeProfileViewModel.Select();  
            }
            DialogResult = true;
        }

         private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

         private void Wwan_StateChanged(Device device)
        {
            // StateChanged may be raised off the UI thread, so the power check and the window
            // closing are marshalled onto it.
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                if (!Wwan.Instance.Power)
                {
                    ResourceHelper.CloseCurrentAndAllOwnedWindows(this);
                }
            });
        }
       
    }
}
