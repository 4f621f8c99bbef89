/*
 * Shows a modal network-selection window backed by a view model looked up in its XAML resources.
 * The public properties read and write the network preference and chosen scan item straight
 * through to that view model. Pressing OK shows a full-window wait overlay and runs the selection
 * on a new thread, which hands its UI updates to ProcessHelper.UiThreadTryInvoke: the overlay is
 * hidden in both outcomes, and the window closes with a true result only on success. Closing is
 * refused while the overlay is visible or the view model reports its controls disabled, and the
 * view model is disposed after the window closes.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using hpUIFramework;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.ProviderProfiles;

namespace CybeVex.Dialogs
{
    /// <summary>
    /// Interaction logic for NetworkSelectionDialog.xaml
    /// </summary>
    public partial class NetworkSelectionDialog : StyleWindow
    {
        #region Member variables
        private NetworkSelectionViewModel networkSelectionViewModel = null;
        #endregion

        #region Public API
        public NetworkPreferenceClass NetworkPreference
        {
            get { return networkSelectionViewModel.NetworkPreference; }
            set { networkSelectionViewModel.NetworkPreference = value; }
        }

        public IXVEVO.Mobile.Devices.NetworkSelectionScanItem NetworkSelection
        {
            get { return networkSelectionViewModel.NetworkSelection; }
            set { networkSelectionViewModel.NetworkSelection = value; }
        }
        #endregion

        #region Constructor and Loaded

        public NetworkSelectionDialog()
        {
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            // TryFindResource returns null instead of throwing when the key is missing, so the
            // field can be null; the worker thread and the Closed handler test for that.
            networkSelectionViewModel = (NetworkSelectionViewModel)TryFindResource("networkSelectionViewModel");
        }

        #endregion

        #region Event Handlers

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            EntireWindowWait.Visibility = Visibility.Visible;
            progressBar.AutoShow = true;
            // The selection runs off the UI thread so the window can keep drawing the overlay;
            // while the overlay is visible, CanCloseWindow is false, so the window cannot be
            // closed until the worker hides it.
            Thread thread = new Thread(this.SelectNetworkThread);
            thread.Start();
        }

        private void SelectNetworkThread()
        {
            // A null view model and a false result from SelectNetworkWithoutCommit both take the
            // else branch, which only hides the overlay and leaves the dialog open for another
            // try.
            if (networkSelectionViewModel != null && networkSelectionViewModel.SelectNetworkWithoutCommit())
            {
                ProcessHelper.UiThreadTryInvoke(delegate
                {
                    // The overlay must be collapsed before DialogResult is set, because setting
                    // DialogResult closes the window and StyleWindow_Closing would cancel that
                    // close while the overlay is still visible.
                    EntireWindowWait.Visibility = Visibility.Collapsed;
                    progressBar.AutoShow = false;
                    this.DialogResult = true;
                });
            }
            else
            {
                ProcessHelper.UiThreadTryInvoke(delegate
                {
                    EntireWindowWait.Visibility = Visibility.Collapsed;
                    progressBar.AutoShow = false;
                });
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Closed follows a close that Closing allowed, so the view model is disposed when the
        /// window actually goes away.
        /// </summary>
        private void StyleWindow_Closed(object sender, EventArgs e)
        {
            if (networkSelectionViewModel != null)
            {
                networkSelectionViewModel.Dispose();
            }
        }

        /// <summary>
        /// Either condition keeps the window open: the view model's IsControlEnabled being false,
        /// or the wait overlay being visible.
        /// </summary>
        private bool CanCloseWindow
        {
            get
            {
                bool result = true;
                if (!networkSelectionViewModel.IsControlEnabled)
                {
                    result = false;
                }
                else if (this.EntireWindowWait.Visibility == Visibility.Visible)
                {
                    result = false;
                }
                return result;
            }
        }

        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!CanCloseWindow)
            {
                // This covers every way of closing, including the Cancel button's DialogResult and
                // the title-bar close button.
                e.Cancel = true;
            }
        }
        #endregion
    }
}
