namespace CybeVex.Dialogs
{
    using System.Windows;
    using System.Windows.Input;
    using hpUIFramework;
    using IXVEVO.Mobile;
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Resource.Properties;
    using IXVEVO.Mobile.Helper;

    /// <summary>
    /// Class definition for DataPass Teaser dialog window
    /// </summary>
    public partial class DataPassTeaserDialog : StyleWindow
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataPassTeaserDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Forms event handler the is called when the dialog is loaded. It initializes the dialog's controls.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataPassTeaserDlg_Loaded(object sender, RoutedEventArgs e)
        {
            // The checkbox starts from the stored preference, so reopening the dialog shows the
            // choice made earlier.
            checkBoxDoNotShowAgain.IsChecked = Global.obranoPolicies.PreferencesDoNotShowDataPassTeaser;

            // This provider gets no Activate option: that button is hidden and disabled, and
            // Cancel becomes a default Close button.
            if (Wwan.Instance.DataPassProviderId == IXVEVO.Mobile.Account.DataPassProviderId.Verizon)
            {
                buttonActivate.IsDefault = false;
                buttonActivate.IsEnabled = false;
                // Hidden rather than Collapsed, so the button keeps its space and the layout stays
                // the same.
                buttonActivate.Visibility = Visibility.Hidden;

                buttonCancel.Content = Strings.Close;
                buttonCancel.IsDefault = true;
            }
        }

        #region EVENT_HANDLERS

        /// <summary>
        /// Called when user click on the Activate button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonActivate_Click(object sender, RoutedEventArgs e)
        {
            // The registration prompt is posted to the UI thread after this teaser has closed, so
            // the two dialogs are never open together.
            ProcessHelper.UiThreadBeginInvoke(delegate()
            {
                Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.DataPassRegistration);
            });
            this.Close();
        }

        /// <summary>
        /// Called when user click on the Cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Called when user started the "Do not show again" checkbox. Update policy to "do not shown it again".
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxDoNotShowAgain_Click(object sender, RoutedEventArgs e)
        {
            // A null (indeterminate) check state counts as unchecked, and the policy is written
            // only when the value has actually changed.
            bool value = checkBoxDoNotShowAgain.IsChecked ?? false;
            if (Global.obranoPolicies.PreferencesDoNotShowDataPassTeaser != value)
            {
                Global.obranoPolicies.PreferencesDoNotShowDataPassTeaser = value;
            }
        }        

        /// <summary>
        /// Called when user click on a link.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Link_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(null, "http://" + Strings.DataPassMarketingUrl);
        }
        #endregion
    }
}
