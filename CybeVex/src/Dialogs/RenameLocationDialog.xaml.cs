using System;
using System.Windows;
using System.Windows.Controls;

using hpUIFramework;

using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex.Dialogs
{
    /// <summary>
    /// Interaction logic for RenameLocationDialog.xaml
    /// </summary>
    public partial class RenameLocationDialog : StyleWindow
    {
        /// <summary>
        /// The location to rename.
        /// </summary>
        private Location _location;

        #region Constructors

        /// <summary>
        /// Constructs a new instance of the dialog used to edit a location.
        /// </summary>
        /// <param name="location">
        /// The location to rename.
        /// </param>
        public RenameLocationDialog(Location location)
        {
            // Load, Save, Validate and IsDirty all depend on the location, so a null location is
            // rejected up front.
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            _location = location;

            InitializeComponent();
        }

        #endregion Constructors

        #region Event Handling

        /// <summary>
        /// Invoked when the style window has finished loading.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Load must run before Enable. It fills the new-name box with the current name, so
            // IsDirty is false and OK starts disabled.
            Load();
            Enable();

            // The current name is selected, so typing replaces it.
            SetFocusOnNewName();
        }

        /// <summary>
        /// Invoked when the user clicks the okay button.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            String errorMessage = null;

            // Validate the settings...
            errorMessage = Validate();

            // Report any validation errors...
            if (errorMessage != null)
            {
                MessageNotification.Show(errorMessage,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Hand);
                return;
            }

            // Save them, if validation was okay...
            if (!Save())
            {
                MessageNotification.Show(Strings.RenameLocationDialogUnableToRenameLocation,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Hand);
                return;
            }

            DialogResult = true;
        }

        /// <summary>
        /// Invoked when the user clicks the cancel button.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Invoked when the text in the new name text box has changed.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void textBoxNewName_TextChanged(object sender, TextChangedEventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Enables or disables controls in the dialog.
        /// </summary>
        private void Enable()
        {
            buttonOk.IsEnabled = IsDirty();
        }

        #endregion Event Handling

        #region Methods

        /// <summary>
        /// Loads the state of the dialog.
        /// </summary>
        /// <returns>
        /// Returns true if the dialog was loaded; false, otherwise.
        /// </returns>
        private bool Load()
        {
            bool result = false;

            if (_location != null)
            {
                textblockCurrentName.Text = _location.Name;
                textBoxNewName.Text = _location.Name;

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Saves the state of the dialog.
        /// </summary>
        /// <returns>
        /// Returns true if the dialog was saved; false, otherwise.
        /// </returns>
        private bool Save()
        {
            bool result = false;

            // The name is trimmed exactly as in Validate and IsDirty, so " Home " is saved as
            // "Home".
            String newName = textBoxNewName.Text.Trim();

            if (_location != null)
            {
                // The rename is keyed by the location's current name, which is read before the
                // rename is attempted.
                if (!LocationManager.Instance.RenameLocation(_location.Name,
                                                            newName))
                {
                    MessageNotification.Show(Strings.RenameLocationDialogUnableToRenameLocation,
                                             Strings.Error,
                                             MessageBoxButton.OK,
                                             MessageBoxImage.Hand);

                    // Writing the trimmed name back makes the box show the name that was tried.
                    // This also raises TextChanged, which re-evaluates OK.
                    textBoxNewName.Text = newName;
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the data entered in the dialog.
        /// </summary>
        /// <returns>
        /// Returns null if validation is okay; otherwise, an error message is
        /// returned.
        /// </returns>
        private String Validate()
        {
            String errorMessage = null;

            // Null text is treated as empty before trimming, so an empty name still reaches the
            // validity check.
            String newName = (textBoxNewName.Text ?? String.Empty).Trim();

            if (_location != null)
            {
                // This check comes first so that keeping the current name is reported as unchanged
                // rather than as a duplicate, even if the manager also lists that name.
                if (_location.IsNamed(newName))
                {
                    errorMessage = Strings.RenameLocationDialogLocationNameNotChanged;
                }
                else if (LocationManager.Instance.HasLocation(newName))
                {
                    errorMessage = String.Format(Strings.RenameLocationDialogDuplicateLocationName,
                                                 newName);
                }
                else if (!Location.IsValidName(newName))
                {
                    errorMessage = String.Format(Strings.RenameLocationDialogInvalidLocationName,
                                                 newName);
                }
            }

            // On any error the name is refocused and selected so the user can retype it at once.
            if (errorMessage != null)
            {
                SetFocusOnNewName();
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns true if the data in the dialog has changed.
        /// </summary>
        /// <returns>
        /// Returns true if the data in the dialog is changed; false, otherwise.
        /// </returns>
        private bool IsDirty()
        {
            bool result = true;

            if (_location == null)
            {
                result = false;
            }
            else if (_location.IsNamed(textBoxNewName.Text.Trim()))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Invoked when the window is being closed.
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private void StyleWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !IsOkayToClose();
        }

        /// <summary>
        /// Returns true if the data in the dialog is okay to discard.
        /// </summary>
        /// <returns>
        /// If the data in the dialog has changed, the user will be given an
        /// opportunity to cancel the operation. If the data in the dialog has
        /// not changed, then it is always okay to close.
        /// </returns>
        private bool IsOkayToClose()
        {
            // The user is asked only when the trimmed new name differs from the current one, and
            // the answer decides whether the window may close.
            return (!IsDirty() ||
                    MessageNotification.Show(Strings.RenameLocationDialogAreYouSureYouWantToCancel,
                                             Strings.LocationDialogConfirmCancellation,
                                             MessageBoxButton.YesNo,
                                             MessageBoxImage.Question));
        }

        /// <summary>
        /// Moves the focus to the name control to make it easy for the user to
        /// edit the new name.
        /// </summary>
        /// <returns>
        /// Always returns true.
        /// </returns>
        private bool SetFocusOnNewName()
        {
            textBoxNewName.Focus();
            textBoxNewName.SelectAll();

            return true;
        }

        #endregion Methods
    }
}
