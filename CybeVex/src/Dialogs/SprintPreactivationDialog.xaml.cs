/*
 * Code-behind for a preactivation dialog whose view model, found in the window's resources,
 * reports its outcome through a callback registered on load. A fail or success action sets
 * DialogResult to false or true, and setting it closes the window. The view model is disposed
 * after the window has closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;

namespace CybeVex.Dialogs
{
    public partial class SprintPreactivationDialog
    {
        private SprintPreactivationViewModel sprintPreactivationViewModel;

        public SprintPreactivationDialog()
        {
            InitializeComponent();
            sprintPreactivationViewModel =
                (SprintPreactivationViewModel) TryFindResource("sprintPreactivationViewModel");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            sprintPreactivationViewModel.RegisterUiActionCallback(UiActionHandler);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Closing is never cancelled here, so the window can close at any time.
        /// </summary>
        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
        }

        private void StyleWindow_Closed(object sender, EventArgs e)
        {
            sprintPreactivationViewModel.Dispose();
        }

        void UiActionHandler(SprintPreactivationViewModel.UiActionType uiAction)
        {
            switch (uiAction)
            {
                // DialogResult is set through the dispatcher so the close happens after the view
                // model's callback has returned.
                case SprintPreactivationViewModel.UiActionType.CloseDialogFail:
                    // Just close the window.
                    Dispatcher.BeginInvoke(
                        (Action) (() => { DialogResult = false; }));
                    break;
                case SprintPreactivationViewModel.UiActionType.CloseDialogSuccess:
                    Dispatcher.BeginInvoke(
                        (Action) (() => { DialogResult = true; }));
                    break;
            }
        }
    }
}
