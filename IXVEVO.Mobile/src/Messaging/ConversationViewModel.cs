/*
 * Shows one SMS conversation, meaning the messages that share a display name, as an observable
 * list with a current selection, and inherits the draft text, address and send logic from
 * MessageSendViewModel. Update loads or reselects a conversation. Handlers for the Sms store's
 * added, sent, failed, deleted and conversation-deleted events keep the list in step, and each one
 * runs its work through ProcessHelper.UiThreadTryInvoke so the list and selection change on the UI
 * thread. The reply Address is rebuilt by folding each loaded message's address through
 * Sms.GetBetterAddress.
 */
using IXVEVO.Mobile.Helper;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace IXVEVO.Mobile.Messaging
{
    public class ConversationViewModel : MessageSendViewModel
    {
        private ObservableCollection<Message> messageList;

        public ObservableCollection<Message> MessageList
        {
            get { return this.messageList; }
        }

        private Message messageSelection;
        public Message MessageSelection
        {
            get
            {
                return this.messageSelection;
            }

            set
            {
                if (this.messageSelection != value)
                {
                    this.messageSelection = value;
                    OnPropertyChanged("MessageSelection");
                }
            }
        }

        /// <summary>
        /// Counts the messages still in the Outbox folder and is recomputed on every read; nothing
        /// in this class raises a change notification for it.
        /// </summary>
        public uint UnsentCount
        {
            get
            {
                uint unsentMessageCount = 0;

                foreach (Message message in this.messageList)
                {
                    if(message.Folder == Sms.FolderType.Outbox)
                    {
                        ++unsentMessageCount;
                    }
                }

                return unsentMessageCount;
            }
        }

        private Boolean _isDeleteEnabled;
        public Boolean IsDeleteEnabled
        {
            get { return this._isDeleteEnabled; }
            set
            {
                if (value != this._isDeleteEnabled)
                {
                    this._isDeleteEnabled = value;
                    OnPropertyChanged("IsDeleteEnabled");
                }
            }
        }

        /// <summary>
        /// Subscriptions are made on the shared Sms instance when the view model is built, so
        /// events arrive even while no conversation is open; the handlers ignore messages whose
        /// display name differs from the current one.
        /// </summary>
        public ConversationViewModel()
        {
            this.messageList = new ObservableCollection<Message>();

            Sms.Instance.MessageAdded += new Sms.MessageAddedHandler(sms_MessageAdded);
            Sms.Instance.MessageSent += new Sms.MessageSentHandler(sms_MessageSent);
            Sms.Instance.MessageSendFailed += new Sms.MessageSendFailedHandler(sms_MessageSendFailed);
            Sms.Instance.MessageDeleted += new Sms.MessageDeletedHandler(sms_MessageDeleted);
            Sms.Instance.ConversationDeleted += new Sms.ConversationDeletedHandler(sms_ConversationDeleted);
        } // end ConversationViewModel()

        /// <summary>
        /// DisplayName becomes empty rather than null, so a later Update with an empty name takes
        /// the reselect branch, while any other name reloads.
        /// </summary>
        public void Clear()
        {
            this.Address = null;
            this.DisplayName = String.Empty;
            this.IsDeleteEnabled = false;

            this.MessageSelection = null;

            this.messageList.Clear();
        }

        /// <summary>
        /// A new display name reloads the list from the store and clears the draft text, while the
        /// same name only reselects within the current list. In both cases the message matching
        /// selectedId wins if present; otherwise the last message is selected, and with an empty
        /// list the selection stays null.
        /// </summary>
        public void Update(String displayname, long selectedId)
        {
            Message selectedMessage = null;

            if (displayname != this.DisplayName)
            {
                // Address is cleared before the loop so that GetBetterAddress starts from null and
                // the result reflects only this conversation's messages.
                this.Address = null;
                this.DisplayName = displayname;
                this.Text = String.Empty;
                this.IsDeleteEnabled = true;

                this.MessageSelection = null;
                this.messageList.Clear();

                var records = Sms.Instance.GetMessagesByDisplayName(displayname);

                foreach (var record in records)
                {
                    Message message = new Message(record);

                    this.messageList.Add(message);

                    this.Address = Sms.Instance.GetBetterAddress(this.Address, message.Address);

                    if (message.Id == selectedId)
                    {
                        selectedMessage = message;
                    }
                }

                Sms.Instance.MarkAllMessagesAsRead(displayname);
                if (selectedMessage != null)
                {
                    this.MessageSelection = selectedMessage;
                }
                else
                {
                    if (this.messageList.Count > 0)
                    {
                        this.MessageSelection = this.messageList[this.messageList.Count - 1];
                    }
                }
            }
            else
            {
                foreach (Message message in this.messageList)
                {
                    if (message.Id == selectedId)
                    {
                        selectedMessage = message;
                    }
                }

                Sms.Instance.MarkAllMessagesAsRead(displayname);
                if (selectedMessage != null)
                {
                    this.MessageSelection = selectedMessage;
                }
                else
                {
                    if (this.messageList.Count > 0)
                    {
                        this.MessageSelection = this.messageList[this.messageList.Count - 1];
                    }
                }
            }
        } // end Update

        /// <summary>
        /// Deletion goes to the store only; the list here changes only through the store events
        /// handled below.
        /// </summary>
        public void DeleteConversation(bool deleteUnsent)
        {
            if (String.IsNullOrEmpty(this.DisplayName) == false)
            {
                Sms.Instance.DeleteAllMessages(this.DisplayName, deleteUnsent);
            }
        }

        /// <summary>
        /// Any entry with the same Id is removed before the add, so a record the store reports
        /// again replaces the old copy instead of duplicating it. A message for the open
        /// conversation is marked read at once and becomes the selection.
        /// </summary>
        void sms_MessageAdded(Data.SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                Message message = new Message(smsRecord);

                RemoveMessage(message.Id, message.DisplayName);
                AddMessage(message);

                if (message.DisplayName == this.DisplayName)
                {
                    Sms.Instance.MarkMessageAsRead(message.Id);
                }
            }));
        }

        void sms_MessageSent(Data.SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                MessageSent(new Message(smsRecord));
            }));
        }

        void sms_MessageSendFailed(Data.SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                MessageSendFailed(new Message(smsRecord));
            }));
        }

        void sms_MessageDeleted(long id, String displayName)
        {
            ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                RemoveMessage(id, displayName);
            }));
        }

        void sms_ConversationDeleted(String displayName)
        {
            ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
            {
                ConversationDeleted(displayName);
            }));
        }

        /// <summary>
        /// Keeps the list ordered by ascending Id by inserting the message before the first entry
        /// with a larger Id, after any equal ones. With Ids 3, 5, 9, a new Id 7 gets position 2 and
        /// gives 3, 5, 7, 9; an Id of 12 finds no larger entry and goes to the end.
        /// </summary>
        void AddMessage(Message message)
        {
            if (message.DisplayName == this.DisplayName)
            {
                int count = this.messageList.Count;

                int position = 0;

                for (position = 0; position < count; ++position)
                {
                    if (this.messageList[position].Id > message.Id)
                    {
                        break;
                    }
                }

                this.messageList.Insert(position, message);

                // Every added message takes the selection, even if another message was selected.
                this.MessageSelection = message;

                this.Address = Sms.Instance.GetBetterAddress(this.Address, message.Address);
            }
        } // end AddMessage

        /// <summary>
        /// Removing and re-adding swaps in a Message built from the updated record, so its new
        /// folder and status show in the list; MessageSendFailed does the same.
        /// </summary>
        void MessageSent(Message message)
        {
            if (message.DisplayName == this.DisplayName)
            {
                RemoveMessage(message.Id, message.DisplayName);

                AddMessage(message);
            }
        } // end MessageSent()

        void MessageSendFailed(Message message)
        {
            if (message.DisplayName == this.DisplayName)
            {
                RemoveMessage(message.Id, message.DisplayName);

                AddMessage(message);
            }
        } // end MessageSendFailed

        void RemoveMessage(long id, String displayName)
        {
            if (displayName == this.DisplayName)
            {
                foreach (Message message in this.messageList)
                {
                    if (id == message.Id)
                    {
                        this.messageList.Remove(message);
                        // Leaving the loop right after Remove is required, because continuing a
                        // foreach over a collection that was just modified throws
                        // InvalidOperationException.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reloads from the store rather than just clearing, so any messages the store still
        /// returns for this name stay listed, and the prior selection is kept when its Id is still
        /// among them.
        /// </summary>
        void ConversationDeleted(String displayName)
        {
            if (displayName == this.DisplayName)
            {
                Message selectedMessage = null;
                // Zero stands for no prior selection, so unless a record has Id 0, the code falls
                // back to selecting the last message.
                long selectedId = 0;

                if (this.MessageSelection != null)
                {
                    selectedId = this.MessageSelection.Id;
                }

                this.MessageSelection = null;
                this.Address = null;
                this.messageList.Clear();

                var records = Sms.Instance.GetMessagesByDisplayName(displayName);

                foreach (var record in records)
                {
                    Message message = new Message(record);

                    this.messageList.Add(message);

                    this.Address = Sms.Instance.GetBetterAddress(this.Address, message.Address);

                    if (message.Id == selectedId)
                    {
                        selectedMessage = message;
                    }
                }

                if (selectedMessage != null)
                {
                    this.MessageSelection = selectedMessage;
                }
                else
                {
                    if (this.messageList.Count > 0)
                    {
                        this.MessageSelection = this.messageList[this.messageList.Count - 1];
                    }
                }
            }
        } // end ConversationDeleted


    } // end class ConversationViewModel
} // end IXVEVO.Mobile.Messaging
