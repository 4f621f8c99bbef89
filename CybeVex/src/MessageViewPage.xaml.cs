/*
 * Code-behind for the message list page, backed by the shared MessageViewViewModel singleton,
 * whose Enter and Exit follow the page's load and unload. Deleting asks for confirmation first. It
 * then makes a surviving neighbour the view's current item before deleting the chosen messages, so
 * the selection does not vanish with them. Reply and forward open the send dialog prefilled from
 * the view model's selected message. Selection changes keep the selected row visible and tell the
 * view model whether several rows are selected.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for MessageViewPage.xaml
    /// </summary>
    public partial class MessageViewPage : Page
    {
        public MessageViewPage()
        {
            InitializeComponent();

            // set the correct flow direction
            FlowDirection = ResourceHelper.FlowDirection;
        }
        
        public void SelectMessage(bool received, long msgid)
        {
            MessageViewViewModel.Instance.SelectMessage(received, msgid);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            MessageViewViewModel.Instance.Enter();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            MessageViewViewModel.Instance.Exit();
        }

        /// <summary>
        /// Ask for confirmation before deleting messages
        /// </summary>
        private bool DeleteMessageConfirmation(Message message)
        {
            bool bRetVal = false;

            // The stored do-not-show preference is passed by reference so the dialog can read and
            // update it. It is written back afterwards with null saved as false, and the method
            // returns true only when the user answers Yes.
            bool? doNotShowMessageAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation;
            if (MessageNotification.ShowEx(Window.GetWindow(this), Strings.SmsMessageDeleteConfirmationSubtitle,
                Strings.SmsMessageDeleteConfirmationText,
                System.Windows.MessageBoxImage.Exclamation, MessageBoxButton.YesNo,
                ref doNotShowMessageAgain))
            {
                bRetVal = true;
            }
            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation = doNotShowMessageAgain ?? false;
            return bRetVal;
        }

        private void DeleteSelectedMessage()
        {
            int iIncr;
            CollectionViewSource collection = MessageViewViewModel.Instance.MessageList;
            int iSelItemsCount = 0;
            Message message = new Message();
            List<Message> deletedList = new List<Message>();
            // Nothing is collected or deleted unless the user confirms.
            if ((null != listViewMessages.SelectedItems) && (DeleteMessageConfirmation(message)))
            {

                // After this loop deletedList holds the selected messages and message is the last
                // entry in SelectedItems, which need not be the lowest row in the list.
                for (int i = 0; i < listViewMessages.SelectedItems.Count; i++)
                {
                    iSelItemsCount = i;
                    Message msgitem = (Message)listViewMessages.SelectedItems[i];
                    message = msgitem;
                    if (null != message)
                    {
                        deletedList.Add(msgitem);
                    }
                }

                // This holds whenever at least one item was selected, since the loop leaves
                // iSelItemsCount at Count - 1. With no selection it compares 0 with -1, and no new
                // current item is chosen.
                if (iSelItemsCount.Equals(listViewMessages.SelectedItems.Count - 1))
                {
                    int cnt = deletedList.Count; // delete list item count
                    // When every row is being deleted there is no survivor to move to, so the
                    // current item is left alone.
                    if (!(cnt.Equals(listViewMessages.Items.Count)))
                    {
                        // From here iSelItemsCount is the list position of that last selected
                        // message, and the search for a surviving row starts from it.
                        iSelItemsCount = listViewMessages.Items.IndexOf(message);
                        // If that message is the bottom row, walk upward to the nearest row not
                        // being deleted. For example, with rows A to E and E then B selected, the
                        // walk starts at E and stops at D.
                        if (listViewMessages.Items.Count.Equals(iSelItemsCount + 1))
                        {
                            for (iIncr = iSelItemsCount - 1; iIncr >= 0; iIncr--)
                            {
                                Message previoustoselectdmessage = (Message)listViewMessages.Items[iIncr];
                                if (!(deletedList.Contains(previoustoselectdmessage)))
                                {
                                    collection.View.MoveCurrentTo(previoustoselectdmessage);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise walk downward from that position, and if the bottom is
                            // reached without a survivor, walk upward from just above it. With
                            // rows A to E and D then B selected, the walk starts at B and stops at
                            // C; with C, D and E selected in that order, it reaches E and then
                            // picks B.
                            for (iIncr = iSelItemsCount; iIncr <= listViewMessages.Items.Count - 1; iIncr++)
                            {
                                Message lastmessage = (Message)listViewMessages.Items[iIncr];
                                if (!(deletedList.Contains(lastmessage)))
                                {
                                    collection.View.MoveCurrentTo(lastmessage);
                                    break;
                                }
                                if (iIncr.Equals(listViewMessages.Items.Count - 1))
                                {
                                    for (int iPrev = iSelItemsCount - 1; iPrev >= 0; iPrev--)
                                    {
                                        Message previousmessage = (Message)listViewMessages.Items[iPrev];
                                        if (!(deletedList.Contains(previousmessage)))
                                        {
                                            collection.View.MoveCurrentTo(previousmessage);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Deleting comes after the new current item is chosen, so the neighbour is found
                // while the deleted rows are still in the list.
                foreach (Message msg in deletedList)
                {
                    msg.Delete();
                }
            }
        }
        /// <summary>
        /// Handle delete selected message operation
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedMessage();
        }

        /// <summary>
        /// Handle new button operation
        /// </summary>
        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            SendMessageDialog dialog = new SendMessageDialog();
            dialog.Owner = Window.GetWindow(this);
            dialog.textBoxSender.Focus();
            dialog.ShowDialog();
        }
        
        private void listViewMessages_KeyUp(object sender, KeyEventArgs e)
        {
            // delete message occurence on shortcut DEL
            if (e.Key == Key.Delete)
            {
               // Same path as the delete button, including the confirmation.
               DeleteSelectedMessage();
            }
        }

        /// <summary>
        /// Handle reply button operation
        /// </summary>
        private void buttonReply_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no message is selected.
            Message msg = MessageViewViewModel.Instance.MessageSelection;
            if (msg != null)
            {
                // Reply prefills the recipient with the selected message's address and puts focus
                // in the message text.
                SendMessageDialog dialog = new SendMessageDialog(msg.Address, null);
                dialog.Owner = Window.GetWindow(this);
                dialog.textBoxMessage.Focus();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Handle forward button operation
        /// </summary>
        private void buttonForward_Click(object sender, RoutedEventArgs e)
        {
            Message msg = MessageViewViewModel.Instance.MessageSelection;
            if (msg != null)
            {
                // Forward carries the text over with no recipient, so focus goes to the recipient
                // box.
                SendMessageDialog dialog = new SendMessageDialog(null, msg.Text);
                dialog.Owner = Window.GetWindow(this);
                dialog.textBoxSender.Focus();
                dialog.ShowDialog();
            }
        }

        private void listViewMessages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // check for NULL else we have a Nullpointer exception
            if (listViewMessages != null && listViewMessages.SelectedItem != null)
            {
                listViewMessages.ScrollIntoView(listViewMessages.SelectedItem);
            }

            // check for NULL else we have a Nullpointer exception
            if (listViewMessages != null)
            {
                // Set on every selection change, so it drops back to false when one or no row
                // remains selected.
                MessageViewViewModel.Instance.MultipleMessagesSelected = (listViewMessages.SelectedItems.Count > 1);
            }
        }
    }
}
