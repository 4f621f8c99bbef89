/*
 * Code-behind for the conversation page, which hands its work to the shared
 * ConversationViewViewModel singleton. Loading and unloading the page enter and exit that view
 * model, and message selection is passed straight through. The new button opens the send dialog,
 * and the delete button or the Delete key hands the current conversation to WindowManager for
 * deletion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for ConversationViewPage.xaml
    /// </summary>
    public partial class ConversationViewPage : Page
    {
        public ConversationViewPage()
        {
            InitializeComponent();

            // set the correct flow direction
            FlowDirection = ResourceHelper.FlowDirection;
        }

        public void SelectMessage(bool received, long msgid)
        {
            // Called by SmsDialog to highlight a given message; the lookup itself happens in the
            // view model.
            ConversationViewViewModel.Instance.SelectMessage(received, msgid);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Enter and Exit follow the page's lifetime, so each new page instance created by a
            // view switch enters the shared view model again.
            ConversationViewViewModel.Instance.Enter();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            ConversationViewViewModel.Instance.Exit();
        }
        
        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            SendMessageDialog dialog = new SendMessageDialog();
            dialog.Owner = Window.GetWindow(this);
            // Focus goes to the recipient box because a new message starts with no address;
            // ShowDialog blocks until the dialog closes.
            dialog.textBoxSender.Focus();
            dialog.ShowDialog();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            WindowManager.DeleteConversation(System.Windows.Window.GetWindow(this), ConversationViewViewModel.Instance.Conversation);
        }
        
        private void listBoxContactItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // check for NULL else we have a Nullpointer exception
            if (listBoxContactItemList != null && listBoxContactItemList.SelectedItem != null) 
            {  
                // Keeps the newly selected conversation scrolled into view.
                listBoxContactItemList.ScrollIntoView(listBoxContactItemList.SelectedItem);
            }
        }
        
        private void listBoxContactItemList_KeyUp(object sender, KeyEventArgs e)
        {
            // delete conversation on shortcut DEL
            if (e.Key == Key.Delete)
            {
                // Deletes the view model's current conversation, the same path as the delete
                // button.
                WindowManager.DeleteConversation(System.Windows.Window.GetWindow(this), ConversationViewViewModel.Instance.Conversation);
            }
        }
    }
}
