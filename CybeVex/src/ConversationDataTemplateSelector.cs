/*
 * Chooses how each message in the conversation list is drawn: SelectTemplate reads the message's
 * folder and returns the matching template resource, looked up through the container element's
 * resources.
 */
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Messaging;

namespace CybeVex
{
    public class ConversationDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            FrameworkElement frameworkElement = container as FrameworkElement;

            if (frameworkElement != null && item != null && item is IXVEVO.Mobile.Messaging.Message)
            {
                IXVEVO.Mobile.Messaging.Message msg = (IXVEVO.Mobile.Messaging.Message) item;

                // Only inbox, outbox and sent-items messages get a template; any other folder is
                // logged and leaves template null.
                switch (msg.Folder)
                {
                    case IXVEVO.Mobile.Messaging.Sms.FolderType.Inbox:
                        template = frameworkElement.FindResource("conversationInboxTemplate") as DataTemplate;
                        break;
                    case IXVEVO.Mobile.Messaging.Sms.FolderType.Outbox:
                        template = frameworkElement.FindResource("conversationOutboxTemplate") as DataTemplate;
                        break;
                    case IXVEVO.Mobile.Messaging.Sms.FolderType.SentItems:
                        template = frameworkElement.FindResource("conversationSentItemsTemplate") as DataTemplate;
                        break;
                    default:
                        Global.Log.Error("Unhandled folder type");
                        break;
                }
            }
            // Null is also returned when the item is not a Message or the container is not a
            // FrameworkElement, which leaves the choice to WPF's default rendering.
            return template;
        }
    }
}
