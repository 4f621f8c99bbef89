/*
 * Wraps one SMS folder type for display, mapping Inbox, Outbox and SentItems to localized folder
 * names.
 */
using IXVEVO.Mobile.Resource.Properties;
using System;

namespace IXVEVO.Mobile.Messaging
{
    public class FolderItem
    {
        public Sms.FolderType Type { get; set; }

        public string Text
        {
            get
            {
                String text = String.Empty;
                switch (this.Type)
                {
                    case Sms.FolderType.Inbox:
                        text = Strings.FolderTypeInbox;
                        break;
                    case Sms.FolderType.Outbox:
                        text = Strings.FolderTypeOutbox;
                        break;
                    case Sms.FolderType.SentItems:
                        text = Strings.FolderTypeSentItems;
                        break;
                    default:
                        // Any other value, such as a number cast to the enum, throws when Text is
                        // read, not when the item is built.
                        throw new Exception("Unknown folder type: " + this.Type);
                }
                return text;
            }
        }

        public FolderItem(Sms.FolderType folder)
        {
            Type = folder;
        }
    } // end class FolderItem
} // end namespace IXVEVO.Mobile.Messaging
