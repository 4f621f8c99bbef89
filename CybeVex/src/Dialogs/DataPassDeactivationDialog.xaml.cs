/*
 * Hosts a WPF dialog that lets a deactivation view model close it and refuses to close while that
 * view model disables cancelling. The constructor fetches the view model from the window's
 * resources, Window_Loaded registers a callback on it, and Closed disposes it. The callback maps
 * each action to a false or true DialogResult, set on the UI dispatcher.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using IXVEVO.Mobile.Devices.ViewModel;
using hpUIFramework;

namespace CybeVex.Dialogs
{
    public partial class DataPassDeactivationDialog : StyleWindow
    {
        private DataPassDeactivationViewModel m_dataPassDeactivationViewModel;

        public DataPassDeactivationDialog()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the XAML resources exist; if the lookup finds
            // nothing, the field stays null.
            this.m_dataPassDeactivationViewModel = (DataPassDeactivationViewModel)this.TryFindResource("dataPassDeactivationViewModel");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.m_dataPassDeactivationViewModel.RegisterUiActionCallback(new DataPassDeactivationViewModel.UiActionHandler(this.UiActionHandler));
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = new bool?(false);
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!m_dataPassDeactivationViewModel.IsCancelEnabled)
            {
                // Setting DialogResult also raises Closing, so this check can block closes that
                // the callback asks for too.
                e.Cancel = true;
            }
        }

        private void StyleWindow_Closed(object sender, EventArgs e)
        {
            m_dataPassDeactivationViewModel.Dispose();
        }

        private void UiActionHandler(DataPassDeactivationViewModel.UiActionType uiAction)
        {
            switch (uiAction)
            {
                case DataPassDeactivationViewModel.UiActionType.NoPendingActionBox:
                    // BeginInvoke queues the assignment on the window's UI thread, since
                    // DialogResult has to be set there.
                    Dispatcher.BeginInvoke((ThreadStart)(() => DialogResult = new bool?(false)));
                    break;
                case DataPassDeactivationViewModel.UiActionType.CanCloseDialogBox: 
                    Dispatcher.BeginInvoke((ThreadStart)(() => { DialogResult = new bool?(true);}));
                    break;
            }
        }
    }
}
