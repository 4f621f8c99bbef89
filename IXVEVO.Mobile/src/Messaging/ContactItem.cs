/*
 * Summarises one conversation partner's messages for a list row: totals, unread and unsent counts,
 * and the newest message's id, folder, local time and text. It is built either from a first
 * Message or from a display name followed by Clear. Each Add then folds in one more message, and
 * Remove re-reads the counts from Sms.Instance. Setters and Refresh raise property-change
 * notifications so the bound MessageInformation and TimeString texts are recomputed. The newest
 * message is chosen by the highest Id, not by timestamp.
 */
using System;

using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Resource;

namespace IXVEVO.Mobile.Messaging
{
    public class ContactItem : ViewModelBase
    {
        public long LastMessageId { get; set; }

        #region MessageCount

        private long messageCount;
        /// <summary>
        /// Changing the total also raises MessageInformation, because that text is derived from
        /// this count.
        /// </summary>
        public long MessageCount
        {
            get { return messageCount; }
            set
            {
                if (messageCount != value)
                {
                    messageCount = value;
                    OnPropertyChanged("MessageCount");
                    OnPropertyChanged("MessageInformation");
                }
            }
        }
        #endregion

        #region UnreadMessageCount

        private long unreadMessageCount;
        public long UnreadMessageCount
        {
            get { return unreadMessageCount; }
            set
            {
                if (unreadMessageCount != value)
                {
                    unreadMessageCount = value;
                    OnPropertyChanged("UnreadMessageCount");
                    OnPropertyChanged("MessageInformation");
                }
            }
        }
        #endregion

        #region UnsentMessageCount

        private long unsentMessageCount;
        public long UnsentMessageCount
        {
            get { return unsentMessageCount; }
            set
            {
                if (unsentMessageCount != value)
                {
                    unsentMessageCount = value;
                    OnPropertyChanged("UnsentMessageCount");
                    OnPropertyChanged("MessageInformation");
                }
            }
        }
        #endregion

        #region LastMessageFolder
        public Sms.FolderType LastMessageFolder { get; set; }
        #endregion

        #region DisplayName
        public string DisplayName { get; set; }
        #endregion

        #region LastMessageTime
        public DateTime LastMessageTime = DateTime.FromFileTime(0);
        #endregion

        #region LastMessageText
        public string LastMessageText { get; set; }
        #endregion

        #region MessageInformation
        /// <summary>
        /// Built from resource format strings: the singular text when the total is exactly 1,
        /// otherwise the count format. Each non-zero unread or unsent part is appended after two
        /// spaces. Example: 3 messages, 2 unread, 0 unsent gives the count text, two spaces, then
        /// the unread text for 2.
        /// </summary>
        public string MessageInformation
        {
            get
            {
                string str;
                if (MessageCount == 1)
                {
                    str = string.Format(IXVEVO.Mobile.Resource.Properties.Strings.SmsMessageCountOneMessage);
                }
                else
                {
                    str = string.Format(IXVEVO.Mobile.Resource.Properties.Strings.SmsMessageCount, MessageCount);
                }
                if (UnreadMessageCount > 0)
                {
                    str += "  " + string.Format(IXVEVO.Mobile.Resource.Properties.Strings.SmsMessageCountUnread, UnreadMessageCount);
                }
                if (UnsentMessageCount > 0)
                {
                    str += "  " + string.Format(IXVEVO.Mobile.Resource.Properties.Strings.SmsMessageCountUnsent, UnsentMessageCount);
                }
                return str;
            }
        }
        #endregion

        #region TimeString

        /// <summary>
        /// Any time after midnight today shows only the clock time, and anything earlier shows only
        /// the date. For example, 09:00 today shows a time and 23:00 yesterday shows a date. A time
        /// of exactly midnight today also counts as earlier.
        /// </summary>
        public string TimeString
        {
            get
            {
                if (LastMessageTime > DateTime.Today)
                {
                    return LastMessageTime.ToShortTimeString();
                }
                return LastMessageTime.ToShortDateString();
            }
        }
        #endregion

        public ContactItem(string displayName)
        {
            DisplayName = displayName;
            Clear();
        }
        /// <summary>
        /// Counts start from this single message. It is counted as unread only if it sits in the
        /// Inbox without the Read flag, and as unsent only if it sits in the Outbox.
        /// </summary>
        public ContactItem(Message message)
        {
            LastMessageId = message.Id;
            DisplayName = message.DisplayName;
            MessageCount = 1;
            LastMessageTime = message.ClientTimeStamp.ToLocalTime();
            LastMessageText = message.Text;
            LastMessageFolder = message.Folder;
            if (LastMessageFolder == Sms.FolderType.Inbox)
            {
                UnreadMessageCount = (uint)(((message.Status & Sms.Status.Read) != 0) ? 0 : 1);
            }
            UnsentMessageCount = (uint)((message.Folder == Sms.FolderType.Outbox) ? 1 : 0);
        }

        /// <summary>
        /// The LastMessageId of -1 makes the next Add with any non-negative id take over the
        /// last-message fields. Refresh is needed because LastMessageFolder, LastMessageText and
        /// LastMessageTime have no notifying setters of their own.
        /// </summary>
        public void Clear()
        {
            LastMessageId = -1;
            MessageCount = 0;
            LastMessageTime = DateTime.FromFileTime(0);
            LastMessageText = null;
            LastMessageFolder = Sms.FolderType.Inbox;
            UnreadMessageCount = 0;
            UnsentMessageCount = 0;
            Refresh();
        }

        /// <summary>
        /// Messages for another display name are ignored. The last-message fields change only when
        /// the new Id exceeds the current one, so adding ids 4, 7, 5 leaves 7 as the last message.
        /// </summary>
        public void Add(Message message)
        {
            if (DisplayName == message.DisplayName)
            {
                MessageCount++;
                if (message.Folder == Sms.FolderType.Inbox)
                {
                    UnreadMessageCount += (uint)(((message.Status & Sms.Status.Read) != 0) ? 0 : 1);
                }
                UnsentMessageCount += (uint)((message.Folder == Sms.FolderType.Outbox) ? 1 : 0);
                if (LastMessageId < message.Id)
                {
                    LastMessageId = message.Id;
                    LastMessageFolder = message.Folder;
                    LastMessageTime = message.ClientTimeStamp.ToLocalTime();
                    LastMessageText = message.Text;
                }
                Refresh();
            }
        }

        /// <summary>
        /// Counts are re-read from Sms.Instance rather than decremented, so the message must
        /// already be gone from that store. Removing the current last message is refused with
        /// SMSException because its replacement is not known here. The view model rebuilds the item
        /// through UpdateContactItem instead.
        /// </summary>
        public void Remove(long id, string displayName)
        {
            if (DisplayName == displayName)
            {
                if (id == LastMessageId)
                {
                    throw new SMSException("IXVEVO.Mobile.Messaging: Invalid attempt to remove message when the ID matches", null);
                }
                MessageCount = Sms.Instance.Count(DisplayName);
                UnreadMessageCount = Sms.Instance.UnreadCount(DisplayName);
                UnsentMessageCount = Sms.Instance.UnsentCount(DisplayName);
            }
        }

        /// <summary>
        /// Notifies the derived and plain fields that Add and Clear change without raising events
        /// themselves.
        /// </summary>
        private void Refresh()
        {
            OnPropertyChanged("LastMessageFolder");
            OnPropertyChanged("LastMessageText");
            OnPropertyChanged("MessageInformation");
            OnPropertyChanged("TimeString");
        }
    }
}
