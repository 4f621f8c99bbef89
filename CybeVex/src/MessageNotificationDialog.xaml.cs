/*
 * Builds a two-button message window: it logs the image type and the text, fills in the message
 * and the icon, and relabels the buttons for the requested button set. The OK button sets the
 * dialog result to true and the Cancel button sets it to false, which ShowDialog then returns.
 */
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using hpUIFramework;

namespace CybeVex
{
    using System;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for MessageNotificationDialog.xaml
    /// </summary>
    public partial class MessageNotificationDialog : StyleWindow
    {
        public MessageNotificationDialog(String message, MessageBoxImage messageBoxImage, MessageBoxButton messageBoxButton)
        {
            Global.Log.Information("Type: " + messageBoxImage + "\r\nMessage: " + message);
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            this.textMessage.Text = message;

            // For an OK-only message, just the Cancel button is shown, labelled Close and made the
            // default, so dismissing the message yields false. YesNo relabels both buttons. Any
            // other button set keeps the labels from the XAML.
            if (messageBoxButton == MessageBoxButton.OK)
            {
                this.buttonOk.Visibility = Visibility.Collapsed;
                this.buttonCancel.Content = Strings.Close;
                this.buttonCancel.IsDefault = true;
            }
            else if (messageBoxButton == MessageBoxButton.YesNo)
            {
                this.buttonOk.Content = Strings.Yes;
                this.buttonCancel.Content = Strings.No;
            }

            // The icon comes from ResourceHelper.GetImage, keyed by the MessageBoxImage value.
            this.imageIcon.Source = ResourceHelper.GetImage(messageBoxImage);
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
