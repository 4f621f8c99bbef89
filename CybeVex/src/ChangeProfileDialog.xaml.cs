/*
 * Lets the user choose a provider profile from a view model taken from the window's resources, and
 * create, edit or delete custom profiles. Update enables New, Edit and Delete from the current
 * selection; it runs in the constructor and on each combo box change. New and Edit open
 * CustomizeGsmConnectionSettingsDialog and then reselect the profile by operator name. Delete goes
 * through ProviderProfileManager and then selects the first built-in profile. OK commits the
 * choice through Select before closing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using hpUIFramework;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;
using CybeVex.Dialogs;


namespace CybeVex
{
    /// <summary>
    /// Interaction logic for ChangeProfileDialog.xaml
    /// </summary>
    public partial class ChangeProfileDialog : StyleWindow
    {
        private ChangeProfileViewModel _changeProfileViewModel;
        

        public ChangeProfileDialog()
        {
            InitializeComponent();

            // needed for Win7 for localization
            FlowDirection = ResourceHelper.FlowDirection;
            // Update below reads this view model, so it must be fetched first.
            _changeProfileViewModel = (ChangeProfileViewModel)TryFindResource("changeProfileViewModel");
            Update();
        }


        // private methods
        private void Update()
        {
            // Rules: with no selection (-1) all three buttons stay disabled. An unsaved profile
            // allows New and Edit, a saved custom profile allows all three, and any other profile
            // allows New only.
            bool newEnabled = false;
            bool editEnabled = false;
            bool deleteEnabled = false;
            if (_changeProfileViewModel.ProfileSelection != -1)
            {
                newEnabled = true;
                if (_changeProfileViewModel.SelectedProfile.Unsaved)
                {
                    editEnabled = true;
                }
                else if (_changeProfileViewModel.SelectedProfile.CustomProfile)
                {
                    editEnabled = true;
                    deleteEnabled = true;
                }
            }
            buttonNew.IsEnabled = newEnabled;
            buttonEdit.IsEnabled = editEnabled;
            buttonDelete.IsEnabled = deleteEnabled;
        }
        /// <summary>
        /// Does nothing when there is no selection. After the editor returns true, the first list
        /// entry with the same OperatorName as the edited profile is selected. Cancel, or no match,
        /// leaves the selection unchanged.
        /// </summary>
        private void CustomizeProfile(bool isNewProfile)
        {
            if (_changeProfileViewModel.SelectedProfile != null)
            {
                CustomizeGsmConnectionSettingsDialog CGCSDialog = new CustomizeGsmConnectionSettingsDialog(isNewProfile);
                CGCSDialog.ProviderProfile = _changeProfileViewModel.SelectedProfile;
                CGCSDialog.Owner = Window.GetWindow(this);
                if (CGCSDialog.ShowDialog() == true)
                {
                    // find profile we have changed
                    for (int i = 0; i < _changeProfileViewModel.ProfileList.Count; ++i)
                    {
                        if (CGCSDialog.ProviderProfile.OperatorName == _changeProfileViewModel.ProfileList[i].OperatorName)
                        {
                            _changeProfileViewModel.ProfileSelection = i;
                            return;
                        }
                    }
                }
            }
        }

        // event handlers
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            _changeProfileViewModel.Select();
            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            CustomizeProfile(true);
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            CustomizeProfile(false);
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // Passed by ref to ShowEx.
            bool? dontAskAnyMore = null;

            if (MessageNotification.ShowEx(Window.GetWindow(this), Strings.ProviderProfileDeleteConfirmationSubtitle, String.Format(Strings.ProviderProfileDeleteConfirmationText, _changeProfileViewModel.SelectedProfile.OperatorName), MessageBoxImage.Exclamation, MessageBoxButton.YesNo,  ref dontAskAnyMore))
            {
                // A failed delete only shows an error and keeps the current selection.
                if (!ProviderProfileManager.Instance.Delete(_changeProfileViewModel.SelectedProfile))
                {
                    MessageNotification.Show(Strings.ProviderProfileDeleteFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // Example: with the list [custom, built-in, built-in], selection becomes 1. If
                    // every entry is custom, it falls back to 0.
                    int selection = 0;
                    for (int i = 0; i < _changeProfileViewModel.ProfileList.Count; ++i)
                    {
                        if (!_changeProfileViewModel.ProfileList[i].CustomProfile)
                        {
                            selection = i;
                            break;
                        }
                    }
                    _changeProfileViewModel.ProfileSelection = selection;
                }
            }
        }

        private void comboBoxProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any exception from Update is discarded, so a selection change never throws out of
            // this handler; the buttons then keep their previous state.
            try
            {
                Update();
            }
            catch
            {
            }
        }
    }
}
