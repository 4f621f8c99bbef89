/*
 * Keeps the conversation list for the messaging view: one ContactItem per display name, with the
 * selected item driving the Conversation detail view model. The single Instance fills the list
 * from the SMS database when it is constructed. It then follows Sms events (added, sent, read,
 * deleted) and WWAN state changes, running most handlers on the UI thread and re-sorting the list
 * afterwards. The view sorts items by LastMessageId, newest first. Callers pair Exit and Enter so
 * that leaving and re-entering the view restores the previous selection.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.ComponentModel;

using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Devices.ViewModel;

namespace IXVEVO.Mobile.Messaging
{
    public class ConversationViewViewModel : ViewModelBase
    {
        /// <summary>
        /// Built once for the whole process, and its constructor subscribes to the Sms and Wwan
        /// singletons for the lifetime of the program.
        /// </summary>
        public static readonly ConversationViewViewModel Instance = new ConversationViewViewModel();

        private ContactItem contactItemPreviousSelection;
        private ContactItem contactItemSelection;

        public ConversationViewModel Conversation { get; private set; }
        /// <summary>
        /// Follows only whether sending is supported; wwan_StateChanged re-raises it so bindings
        /// re-read the value.
        /// </summary>
        public bool IsNewEnabled
        {
            get
            {
                bool enabled = true;
                if (!Messages.Instance.IsSendingSupported)
                {
                    enabled = false;
                }
                return enabled;
            }
        }

        #region ContactItemSelection

        /// <summary>
        /// Setting null empties the Conversation, and any other item loads that contact's
        /// conversation with message id 0. Assigning the same item again does nothing, including no
        /// reload.
        /// </summary>
        public ContactItem ContactItemSelection
        {
            get { return contactItemSelection; }
            set
            {
                if (contactItemSelection != value)
                {
                    contactItemSelection = value;
                    if (contactItemSelection == null)
                    {
                        Conversation.Clear();
                    }
                    else
                    {
                        Conversation.Update(contactItemSelection.DisplayName, 0);
                    }
                    OnPropertyChanged("ContactItemSelection");
                }
            }
        }
        #endregion

        #region ContactItemList

        private ObservableCollection<ContactItem> contactItemList;
        /// <summary>
        /// Bindings use this view, which carries the sort, while code works on contactItemList
        /// directly, whose order is insertion order rather than sorted order.
        /// </summary>
        public CollectionViewSource ContactItemList { get; private set; }
        #endregion

        private ConversationViewViewModel()
        {
            Conversation = new ConversationViewModel();
            InitContactItemList();
            Sms.Instance.MessageAdded += new Sms.MessageAddedHandler(sms_MessageAdded);
            Sms.Instance.MessageSent += new Sms.MessageSentHandler(sms_MessageSent);
            Sms.Instance.MessageRead += new Sms.MessageReadHandler(sms_MessageRead);
            Sms.Instance.ConversationRead += new Sms.ConversationReadHandler(sms_ConversationRead);
            Sms.Instance.MessageDeleted += new Sms.MessageDeletedHandler(sms_MessageDeleted);
            Sms.Instance.ConversationDeleted += new Sms.ConversationDeletedHandler(sms_ConversationDeleted);
            Wwan.Instance.StateChanged += new Device.StateChangedHandler(wwan_StateChanged);
        }

        /// <summary>
        /// The description is replaced rather than added, so only one sort key ever exists.
        /// Re-applying it makes the view re-sort after item values change.
        /// </summary>
        private void SortContactItemList()
        {
            ContactItemList.SortDescriptions.Clear();
            ContactItemList.SortDescriptions.Add(new SortDescription("LastMessageId", ListSortDirection.Descending));
        }

        /// <summary>
        /// Records recognised as account usage messages are left out. With no database, the list
        /// stays empty.
        /// </summary>
        private void InitContactItemList()
        {
            contactItemList = new ObservableCollection<ContactItem>();
            ContactItemList = new CollectionViewSource
                                  {
                                      Source = contactItemList
                                  };
            contactItemList.Clear();
            if (Sms.Instance.Database != null)
            {
                foreach (var smsRecord in Sms.Instance.Database.SmsRecords)
                {
                    if (!UsageAppViewModel.Instance.IsAccountUsageMessage(smsRecord))
                    {
                        Message message = new Message(smsRecord);
                        AddMessage(message);
                    }
                }
                SortContactItemList();
            }
        }

        public void Enter()
        {
            ContactItemSelection = contactItemPreviousSelection;
        }

        /// <summary>
        /// A msgid of 0 selects the first item of the underlying collection. Otherwise every
        /// contact's records are scanned for a matching recordindex. Conversation.Update is called
        /// again with msgid because the selection setter loads with id 0 and skips the load
        /// entirely when the item is already selected. If nothing matches, the first item is
        /// selected. An empty list leaves the selection unchanged.
        /// </summary>
        public void SelectMessage(bool received, long msgid)
        {
            if (msgid == 0)
            {
                if (contactItemList != null &&
                    contactItemList.Count > 0)
                {
                    ContactItemSelection = contactItemList[0];
                    return;
                }
            }
            else
            {
                if (contactItemList != null &&
                    contactItemList.Count > 0)
                {
                    bool found = false;
                    foreach (var contactItem in contactItemList)
                    {
                        var smsRecordList = Sms.Instance.GetMessagesByDisplayName(contactItem.DisplayName);
                        foreach (var smsRecord in smsRecordList)
                        {
                            if (smsRecord.recordindex == msgid)
                            {
                                ContactItemSelection = contactItem;
                                Conversation.Update(contactItem.DisplayName,msgid);
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    if (!found)
                    {
                        ContactItemSelection = contactItemList[0];
                    }
                }
            }
        }
        public void Exit()
        {
            contactItemPreviousSelection = ContactItemSelection;
            ContactItemSelection = null;
        }

        private void sms_MessageAdded(SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                AddMessage(new Message(smsRecord));
                SortContactItemList();
            }
            );
        }

        /// <summary>
        /// Display names are matched exactly. A name not seen before creates a new item, and a
        /// known name extends the existing item.
        /// </summary>
        private void AddMessage(Message message)
        {
            ContactItem contactItem = null;
            foreach (var ci in contactItemList)
            {
                if (ci.DisplayName == message.DisplayName)
                {
                    contactItem = ci;
                    break;
                }
            }
            if (contactItem == null)
            {
                contactItem = new ContactItem(message);
                AddContactItem(contactItem);
            }
            else
            {
                contactItem.Add(message);
            }
        }

        private void sms_MessageSent(SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(() => MessageSent(new Message(smsRecord))
            );
        }

        /// <summary>
        /// The unsent count is re-read from the store rather than decremented, so it stays correct
        /// even if events repeat.
        /// </summary>
        private void MessageSent(Message message)
        {
            foreach (var contactItem in contactItemList)
            {
                if (contactItem.DisplayName == message.DisplayName)
                {
                    contactItem.UnsentMessageCount = Sms.Instance.UnsentCount(contactItem.DisplayName);
                    break;
                }
            }
        }

        private void sms_MessageRead(long id, string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() => MarkMessageAsRead(id, displayName)
            );
        }

        /// <summary>
        /// Unlike the other lookups, this does not stop at the first match, so every item with the
        /// name is recounted.
        /// </summary>
        private void MarkMessageAsRead(long id, string displayName)
        {
            foreach (var contactItem in contactItemList)
            {
                if (contactItem.DisplayName == displayName)
                {
                    contactItem.UnreadMessageCount = Sms.Instance.UnreadCount(displayName);
                }
            }

        }

        /// <summary>
        /// This runs on the calling thread and sets the count to zero directly without querying the
        /// store.
        /// </summary>
        private void sms_ConversationRead(string displayname)
        {
            foreach (var contactItem in contactItemList)
            {
                if (contactItem.DisplayName == displayname)
                {
                    contactItem.UnreadMessageCount = 0;
                    break;
                }
            }
        }

        private void sms_MessageDeleted(long id, string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                RemoveMessage(id, displayName);
                SortContactItemList();
            }
            );
        }

        private void sms_ConversationDeleted(string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                UpdateContactItem(displayName);
                SortContactItemList();
            }
            );
        }

        /// <summary>
        /// Three cases follow. If the contact's only message is deleted, its row is dropped. If the
        /// deleted message is the last message, the item is rebuilt, because ContactItem.Remove
        /// throws for that id. Any other deletion just recounts. A name with no item is ignored.
        /// </summary>
        private void RemoveMessage(long id, string displayName)
        {
            ContactItem contactItem = null;
            foreach (var ci in contactItemList)
            {
                if (ci.DisplayName == displayName)
                {
                    contactItem = ci;
                    break;
                }
            }
            if (contactItem != null)
            {
                if (contactItem.MessageCount == 1)
                {
                    contactItemList.Remove(contactItem);
                }
                else
                {
                    if (contactItem.LastMessageId != id)
                    {
                        contactItem.Remove(id, displayName);
                    }
                    else
                    {
                        UpdateContactItem(displayName);
                    }
                }
            }
        }

        private void AddContactItem(ContactItem contactItem)
        {
            contactItemList.Add(contactItem);
        }

        private void RemoveContactItem(string displayName)
        {
            foreach (var contactItem in contactItemList)
            {
                if (contactItem.DisplayName == displayName)
                {
                    contactItemList.Remove(contactItem);
                    break;
                }
            }
        }

        /// <summary>
        /// The item is rebuilt from the store. No remaining records removes the row. Otherwise the
        /// item is created or cleared, and every record is re-added, so MessageCount equals the
        /// record count and the highest id becomes the last message.
        /// </summary>
        private void UpdateContactItem(string displayName)
        {
            IQueryable<SmsRecord> smsRecordList = Sms.Instance.GetMessagesByDisplayName(displayName);
            if (smsRecordList == null || smsRecordList.Count() == 0)
            {
                RemoveContactItem(displayName);
                return;
            }
            ContactItem contactItem = null;
            foreach (var ci in contactItemList)
            {
                if (ci.DisplayName == displayName)
                {
                    contactItem = ci;
                    break;
                }
            }
            if (contactItem == null)
            {
                contactItem = new ContactItem(displayName);
                AddContactItem(contactItem);
            }
            else
            {
                contactItem.Clear();
            }
            foreach (var smsRecord in smsRecordList)
            {
                contactItem.Add(new Message(smsRecord));
            }
        }

        /// <summary>
        /// Device events are marshalled to the UI thread before notifying, as the other handlers
        /// do.
        /// </summary>
        private void wwan_StateChanged(Device device)
        {
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                OnPropertyChanged("IsNewEnabled");
            }
            );
        }
    }
}
