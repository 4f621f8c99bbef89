/*
 * Hosts the DataPass registration flow, whose logic lives in a view model taken from the window's
 * XAML resources. After loading, the view model drives the dialog through a callback that can open
 * the sign-up page in a modal browser window or close the dialog. Closing is refused while the
 * view model disables cancelling, and the view model is disposed once the window has closed.
 */
namespace CybeVex.Dialogs
{
    using System;
    using System.ComponentModel;
    using hpUIFramework;
    using IXVEVO.Mobile.Devices.ViewModel;
    using DataPassRegistrationViewModel = IXVEVO.Mobile.Devices.ViewModel.DataPassCubicRegistrationViewModel;
    using IXVEVO.Mobile.Resource.Properties;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Threading;

    /// <summary>
    /// Class definition for the DataPass registration dialog window
    /// </summary>
    public partial class DataPassRegistrationDialog : StyleWindow
    {
        private DataPassRegistrationViewModel dataPassRegistrationViewModel;

        public DataPassRegistrationDialog()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, which loads the resources that hold the view model
            // under this key.
            dataPassRegistrationViewModel = (DataPassRegistrationViewModel)this.TryFindResource("dataPassRegistrationViewModel");

        }

        #region EVENT_HANDLERS

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dataPassRegistrationViewModel.RegisterUiActionCallback(UiActionHandler);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult starts closing the window, and StyleWindow_Closing can still
            // cancel it.
            this.DialogResult = false;
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            // The dialog cannot be closed while cancelling is disabled.
            if (!dataPassRegistrationViewModel.IsCancelEnabled)
            {
                e.Cancel = true;
            }
        }

        private void StyleWindow_Closed(object sender, EventArgs e)
        {
            dataPassRegistrationViewModel.Dispose();
        }

        private void UiActionHandler(DataPassRegistrationViewModel.UiActionType uiAction)
        {
            switch (uiAction)
            {
                case DataPassRegistrationViewModel.UiActionType.LaunchRegistrationWebpage:
                    LaunchRegistrationWebpage();
                    break;

                case DataPassRegistrationViewModel.UiActionType.CloseDialog:
                    // Posted to the dispatcher so the close happens on the UI thread after this
                    // callback returns.
                    this.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        this.Close();
                    });
                    break;
            }
        }

        #endregion
        #region PRIVATE_METHODS
        private void LaunchRegistrationWebpage()
        {
            // Blocks input here while the browser window is open; ShowDialog returns only after it
            // closes, and input is then enabled again.
            this.IsEnabled = false;

            const int width = 800;
            // Clamped to the primary screen size: on a 1024×768 screen the window stays 800×600,
            // while on a 640-wide screen its width drops to 640.
            int widthDecreased = width > SystemInformation.PrimaryMonitorSize.Width ? SystemInformation.PrimaryMonitorSize.Width : width;

            const int height = 600;
            int heightDecreased = height > SystemInformation.PrimaryMonitorSize.Height ? SystemInformation.PrimaryMonitorSize.Height : height;

            WebBrowserWindow _popup = new WebBrowserWindow { Title = Strings.HPDataPassRegistrationTitle, Owner = this, Width = widthDecreased, Height = heightDecreased, WebUrl = dataPassRegistrationViewModel.SignupUrl };
            _popup.ShowDialog();

            this.IsEnabled = true;
        }
        #endregion
    }
}
