/*
 * Code-behind for a registration dialog that looks up its view model in the window's resources and
 * lets that view model drive the window through a callback registered on load. The view model
 * either asks for the sign-up page, which opens in a modal browser window of at most 800 by 600
 * that fits the primary monitor, or asks for the dialog to close, which is queued on the
 * dispatcher. Closing is refused while the view model reports cancel as disabled, and the view
 * model is disposed once the window has closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex.Dialogs
{
    public partial class DataPassCubicRegistrationDialog
    {
        private DataPassCubicRegistrationViewModel dataPassCubicRegistrationViewModel;

        public DataPassCubicRegistrationDialog()
        {
            InitializeComponent();
            #region Layout Direction (LTR/RTL)
            //to set the layout direction to LTR or RTL. The default layout direction specified by the windows locale
            this.FlowDirection = ResourceHelper.FlowDirection;
            #endregion
            // The handlers below assume the resource was found; a missing key gives null here.
            dataPassCubicRegistrationViewModel =
                (DataPassCubicRegistrationViewModel) TryFindResource("dataPassCubicRegistrationViewModel");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dataPassCubicRegistrationViewModel.RegisterUiActionCallback(UiActionHandler);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            // Setting Cancel blocks every way of closing while cancel is disabled, including the
            // close button and the Close call queued by UiActionHandler.
            if (!dataPassCubicRegistrationViewModel.IsCancelEnabled)
            {
                e.Cancel = true;
            }
        }

        private void StyleWindow_Closed(object sender, EventArgs e)
        {
            dataPassCubicRegistrationViewModel.Dispose();
        }

        void UiActionHandler(DataPassCubicRegistrationViewModel.UiActionType uiAction)
        {
            switch (uiAction)
            {
                case DataPassCubicRegistrationViewModel.UiActionType.LaunchRegistrationWebpage:
                    LaunchRegistrationWebpage();
                    break;
                case DataPassCubicRegistrationViewModel.UiActionType.CloseDialog:
                    // Close is posted rather than called directly, so the view model's callback
                    // returns before the window closes and disposes the view model.
                    Dispatcher.BeginInvoke(
                        (Action) (() => { Close(); }));
                    break;
            }
        }

        void LaunchRegistrationWebpage()
        {
            // The dialog stays disabled only while ShowDialog blocks on the browser window.
            IsEnabled = false;
            Global.Log.Verbose("Reg. Launch URL: "+dataPassCubicRegistrationViewModel.SignupUrl);
            new WebBrowserWindow()
            {
                Title = Strings.HPDataPassRegistrationTitle,
                Owner = this,
                Width = Math.Min(800, SystemInformation.PrimaryMonitorSize.Width),
                Height = Math.Min(600, SystemInformation.PrimaryMonitorSize.Height),
                WebUrl = dataPassCubicRegistrationViewModel.SignupUrl
            }.ShowDialog();
            IsEnabled = true;
        }
    }
}
