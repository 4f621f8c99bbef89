/*
 * Shows a modal message window with a subtitle, an icon, two buttons and a checkbox that can be
 * hidden. Whichever button is pressed copies the checkbox state into DoNotShowAgain before setting
 * the dialog result, so the caller can read it after ShowDialog returns. Yes gives true and No
 * gives false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using hpUIFramework;

namespace CybeVex
{
    public partial class MessageNotificationDialogEx : StyleWindow
    {
        /// <summary>
        /// This public field is read by MessageNotification.ShowEx after the dialog closes; it
        /// stays false if the window closes without either button being pressed.
        /// </summary>
        public bool DoNotShowAgain = false;

        #region Constructor and Load
        public MessageNotificationDialogEx(
            String subTitle,
            String message,
            MessageBoxImage messageBoxImage,
            MessageBoxButton messageBoxButton,
            Boolean showCheckBox)
        {
            Global.Log.Information("Type: " + messageBoxImage + "\r\nSubtitle: " + subTitle + "\r\nMessage: " + message);
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            this.textBoxWarningText.Text = message;
            this.labelSubTitle.Text = subTitle;
            // Collapsed rather than Hidden, so the hidden checkbox takes up no layout space.
            this.checkBoxShowMessage.Visibility = showCheckBox ? Visibility.Visible : Visibility.Collapsed;

            // For OK, only the No button remains, relabelled OK and made the default, so
            // acknowledging the message returns false. OKCancel relabels both buttons. YesNo and
            // other button sets keep the labels from the XAML.
            if (messageBoxButton == MessageBoxButton.OK)
            {
                this.buttonYes.Visibility = Visibility.Collapsed;
                this.buttonNo.Content = Strings.OK;
                this.buttonNo.IsDefault = true;
            }
            else if (messageBoxButton == MessageBoxButton.OKCancel)
            {
                this.buttonYes.Content = Strings.OK;
                this.buttonNo.Content = Strings.Cancel;
            }

            this.imageIcon.Source = ResourceHelper.GetImage(messageBoxImage);

        }
        #endregion

        #region Event Handlers
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region Private Methods and Event handles
        private void checkBoxShowMessage_Checked(object sender, RoutedEventArgs e)
        {            

        }

        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; an indeterminate checkbox counts as unchecked.
            this.DoNotShowAgain = this.checkBoxShowMessage.IsChecked ?? false;
            DialogResult = true;
        }

        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox is recorded on No as well, so "do not show again" applies whichever
            // answer is given.
            this.DoNotShowAgain = this.checkBoxShowMessage.IsChecked ?? false;
            DialogResult = false;
        }

        #endregion

    }
}
