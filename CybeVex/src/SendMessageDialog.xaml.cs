/*
 * Dialog for composing and sending a text message, with its fields tied to the
 * MessageSendViewModel found as the messageSendViewModel resource. Opening it with an address or
 * text prefills that view model. The To button appends addresses picked from the address book to
 * the recipient field. Send runs up to two warnings before calling Send on the view model and
 * closing, and each warning's do-not-show-again choice is stored back into the policy preferences.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using hpUIFramework;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for SendMessageDialog.xaml
    /// </summary>
    public partial class SendMessageDialog : StyleWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SendMessageDialog()
        {
            // initialize window
            InitializeComponent();

            // set the correct flow direction
            FlowDirection = ResourceHelper.FlowDirection;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SendMessageDialog(string address, string text)
        {
            // initialize window
            InitializeComponent();

            // set the correct flow direction
            FlowDirection = ResourceHelper.FlowDirection;

            // set content
            MessageSendViewModel instance = TryFindResource("messageSendViewModel") as MessageSendViewModel;
            // Either argument may be null; the reply button passes no text and the forward button
            // passes no address.
            instance.Address = address;
            instance.Text = text;
        }

        /// <summary>
        /// Records SMS usage before any check, then runs up to two warnings in order. The first
        /// appears when the Wwan device is neither On nor Ready, so the message cannot go out at
        /// once; the second appears when the text spans more than one message.
        /// </summary>
        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            // collect info
            Global.AppUsage.SmsUsed = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.On;

            MessageSendViewModel instance = TryFindResource("messageSendViewModel") as MessageSendViewModel;
            // Starts true, and any warning the user declines clears it.
            bool sending = true;
            // Check wwan state
            // If state is not On or Ready
            if ( Wwan.Instance.State != DeviceState.On &&
                 Wwan.Instance.State != DeviceState.Ready )
            {
                bool? doNotShowMessageAgain_on_off_Wwan = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately;
                if (!MessageNotification.ShowEx(Window.GetWindow(this), Strings.SmsMessageCannotBeSentImmediatelySubtitle, Strings.SmsMessageCannotBeSentImmediatelyText, ref doNotShowMessageAgain_on_off_Wwan))
                {
                    // Don't send the message, and save current state of message Send
                    sending = false;
                }
                // The preference is written back whether or not the user agreed, so ticking
                // do-not-show takes effect even when the send is cancelled; null is stored as
                // false.
                IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately = doNotShowMessageAgain_on_off_Wwan ?? false;
            }
            // Check if this message is a multiple message
            if ((sending == true) && instance.MessageCount > 1)
            {
                // The multi-part warning is skipped once the first warning has been declined.
                bool? doNotShowMessageAgain_Multiple_Message_Sending = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning;
                if (!MessageNotification.ShowEx(Window.GetWindow(this), Strings.SmsMultipleMessageWarningSubtitle, Strings.SmsMultipleMessageWarningText, ref doNotShowMessageAgain_Multiple_Message_Sending))
                {
                    // Don't send the message, and save current state of message Send
                    sending = false;
                }
                IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning = doNotShowMessageAgain_Multiple_Message_Sending ?? false;
            }
            // Sends and closes only when no warning was declined; otherwise the dialog stays open
            // with its content intact.
            if(sending == true)
            {
                // send message
                instance.Send();

                // close dialog
                Close();
            }
        }
        
        private void buttonTo_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // The wait cursor covers only reading the address book count; the previous cursor is
            // restored before any dialog opens.
            Cursor currentCursor = Cursor;
            Cursor = Cursors.Wait;
            int adressbooklistcount = AddressBookViewModel.Instance.AddressBookList.Count;
            Cursor = currentCursor;
            if (adressbooklistcount > 0)
            {
                AddressBookDialog addressBookDialog = new AddressBookDialog();
                addressBookDialog.Owner = this;
                // The recipient field is changed only when the address book dialog returns true.
                if (addressBookDialog.ShowDialog() == true)
                {
                    // Picked addresses are appended after a ';' when the field already has text,
                    // so '123' plus '456' becomes '123;456'.
                    if (!String.IsNullOrEmpty(textBoxSender.Text))
                        textBoxSender.Text += ";";

                    textBoxSender.Text += addressBookDialog.m_AddressList;

                    MessageSendViewModel instance = TryFindResource("messageSendViewModel") as MessageSendViewModel;
                    // After the text box is edited in code, the combined text is pushed into the
                    // view model's Address.
                    instance.Address = textBoxSender.Text;
                }
            }
            else
            {
                // With an empty address book a notice is shown instead of the picker.
                MessageNotification.Show(this, Strings.AddressBookNoValidAddressBook, System.Windows.MessageBoxImage.Asterisk, MessageBoxButton.OK);
            }
            Global.Log.TraceOut();
        }
    }
}
