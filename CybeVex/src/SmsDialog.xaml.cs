/*
 * Main SMS window that shows either the message page or the conversation page in a frame. It
 * starts with the view chosen in the SMS preferences and falls back to conversations for any other
 * value. SelectMessage passes a message id to whichever page is current, and SwitchView keeps just
 * one page field set. The screen position is restored on load and saved with the settings on
 * close, and activating the window sets the help topic.
 */
using System.Windows;
using System.Windows.Navigation;
using hpUIFramework;
using IXVEVO.Mobile.Helper;
using System.Threading;

namespace CybeVex
{
    public partial class SmsDialog : StyleWindow
    {
        /// <summary>
        /// The two pages the frame can show.
        /// </summary>
        private enum View
        {
            Message,
            Conversation
        }

        /// <summary>
        /// Restores and records the window position; it is created in the constructor, before
        /// Loaded and Closed use it.
        /// </summary>
        private WindowLocation windowManager;

        private MessageViewPage messageViewPage;
        private ConversationViewPage conversationViewPage;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public SmsDialog()
        {
            // initialize window
            InitializeComponent();

            // set the correct flow direction
            FlowDirection = ResourceHelper.FlowDirection;
            
            // create window manager
            windowManager = new WindowLocation(this);

            // set default view
            if (IXVEVO.Mobile.Preferences.Sms.Instance.DefaultView == IXVEVO.Mobile.Preferences.Sms.DefaultViewType.ConversationView)
            {
                // switch to conversation view
                SwitchView(View.Conversation);
            }
            else if (IXVEVO.Mobile.Preferences.Sms.Instance.DefaultView == IXVEVO.Mobile.Preferences.Sms.DefaultViewType.MessageView)
            {
                // switch to message view
                SwitchView(View.Message);
            }
            else
            {
                // default switch to conversation view
                SwitchView(View.Conversation);
            }
        }

        /// <summary>
        /// args carries the message id as text, and empty or non-numeric text gives 0: "42" gives
        /// 42, "abc" gives 0. A value of 0 is passed on to the page unchanged.
        /// </summary>
        public void SelectMessage(bool received, string args)
        {
            long msgid = 0;
            if (string.IsNullOrEmpty(args))
            {
                msgid = 0;
            }
            else if (!long.TryParse(args, out msgid))
            {
                msgid = 0;
            }

            // Queued at ApplicationIdle priority so it runs after the dispatcher's pending
            // higher-priority work, such as a page that is still loading.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (ThreadStart)(() =>
            {
                // SwitchView nulls the page that is not shown, so this reaches only the page
                // currently in the frame.
                if (messageViewPage != null)
                {
                    messageViewPage.SelectMessage(received, msgid);
                }
                else if (conversationViewPage != null)
                {
                    conversationViewPage.SelectMessage(received, msgid);
                }
            }));  
        }

        private void Frame_Navigated(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Each switch creates a fresh page and leaves visible only the button for the other view.
        /// </summary>
        private void SwitchView(View view)
        {
            if (view == View.Conversation)
            {
                // switch buttons
                buttonMessageView.Visibility = Visibility.Visible;
                buttonConversationView.Visibility = Visibility.Collapsed;

                // change view
                frameView.Navigate(conversationViewPage = new ConversationViewPage());
                // Dropping the old reference keeps SelectMessage from reaching a page that is no
                // longer shown.
                messageViewPage = null;
            }
            else
            {
                // switch buttons
                buttonMessageView.Visibility = Visibility.Collapsed;
                buttonConversationView.Visibility = Visibility.Visible;

                // change view
                frameView.Navigate(messageViewPage = new MessageViewPage());
                conversationViewPage = null;
            }
        }

        /// <summary>
        /// Handle switch to message view
        /// </summary>
        private void buttonMessageView_Click(object sender, RoutedEventArgs e)
        {
            SwitchView(View.Message);
        }

        /// <summary>
        /// Handle switch to conversation view
        /// </summary>
        private void buttonConversationView_Click(object sender, RoutedEventArgs e)
        {
            SwitchView(View.Conversation);
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
			// The position comes from the setting written when the window last closed.
			windowManager.RestorePosition(Properties.General.Default.SmsDialogLocation);
        }

        private void StyleWindow_Closed(object sender, System.EventArgs e)
        {
            // The position is saved and the settings persisted on every close.
            Properties.General.Default.SmsDialogLocation = windowManager.SavePosition();

            // save settings
            Properties.General.Default.Save();
        }

        /// <summary>
        /// Handle window activation
        /// </summary>
        private void StyleWindow_Activated(object sender, System.EventArgs e)
        {
			// show help topic for SMS 
			IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "300";
        }
    }
}
