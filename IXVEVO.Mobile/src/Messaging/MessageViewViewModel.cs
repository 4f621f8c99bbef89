/*
 * Keeps the list of SMS messages shown for one folder, sorted by a chosen column, and keeps it in
 * step with the events raised by the Sms singleton. The single shared instance wraps an
 * ObservableCollection in a CollectionViewSource, so sorting happens in the view and the
 * underlying list stays in insertion order. Picking a folder clears and reloads the list. Each Sms
 * event is passed to ProcessHelper.UiThreadTryInvoke and then adds, removes or marks entries, but
 * only while a folder is selected. Enter and Exit save and restore the selection, and the header
 * commands switch the sort column and direction and then reapply the sort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Windows.Data;
using System.Windows.Input;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Devices.ViewModel;

namespace IXVEVO.Mobile.Messaging
{
    public class MessageViewViewModel : ViewModelBase
	{
		#region Enums

		/// <summary>
		/// Each value pairs a column with a direction; UpdateSort maps it to a Message property
		/// name and a ListSortDirection.
		/// </summary>
		public enum SortByType
		{
			StatusAscending, StatusDescending,
			TimeStampAscending, TimeStampDescending,
			AddressAscending, AddressDescending,
			TextAscending, TextDescending
		}

		#endregion

		#region Fields

		/// <summary>
		/// The constructor is private, so this is the only instance; building it subscribes to the
		/// Sms and Wwan events.
		/// </summary>
		public static readonly MessageViewViewModel Instance = new MessageViewViewModel();
        private ObservableCollection<Message> messageList;
        /// <summary>
        /// Starts as newest-first, because the constructor's UpdateSort call turns this into a
        /// descending sort on ClientTimeStamp.
        /// </summary>
        private SortByType _sortBy = SortByType.TimeStampDescending;
        /// <summary>
        /// Written by Exit and read back by Enter, so a selection survives leaving and re-entering
        /// the view.
        /// </summary>
        private Message messagePreviousSelection;
		private Message messageSelection;
		/// <summary>
		/// Affects only reply and forward, which need exactly one message; delete ignores it.
		/// </summary>
		private bool _multipleMessagesSelected;
        private FolderItem folderItemSelection;
		private List<FolderItem> folderItemList;
		private string timeStampHeader;
		private string addressHeader;
		private RelayCommand headerStatusCommand;
		private RelayCommand headerTimeStampCommand;
		private RelayCommand headerAddressCommand;
		private RelayCommand headerTextCommand;
        #endregion

        #region Constructors and Initializers

        private MessageViewViewModel()
		{
			messageList = new ObservableCollection<Message>();
			// The view sorts messageList without reordering it, so indexes into messageList follow
			// insertion order, not display order.
			MessageList = new CollectionViewSource();
			MessageList.Source = messageList;
			// Must come after MessageList is assigned, because UpdateSort writes to
			// MessageList.SortDescriptions.
			UpdateSort();
            // Builds folderItemList before any folder can be selected; SelectFolder iterates it.
            InitFolderItemList();

            Sms.Instance.MessageAdded += sms_MessageAdded;
            Sms.Instance.MessageRead += sms_MessageRead;
            Sms.Instance.ConversationRead += sms_ConversationRead;
            Sms.Instance.MessageSent += sms_MessageSent;
            Sms.Instance.ConversationDeleted += sms_ConversationDeleted;
            Sms.Instance.MessageDeleted += sms_MessageDeleted;

			Wwan.Instance.StateChanged += wwan_StateChanged;
		}
      
        #endregion

        #region Properties

        public CollectionViewSource MessageList
        {
            get;
			private set;
        }

		public Message MessageSelection
		{
			get { return messageSelection; }
			set
			{
				if (messageSelection != value)
				{
					messageSelection = value;

                    if (messageSelection != null)
                    {
                        // Selecting a message counts as opening it, so the store marks it read by
                        // Id; clearing the selection (null) marks nothing.
                        Sms.Instance.MarkMessageAsRead(messageSelection.Id);
                    }

					// Reply, forward and delete availability all depend on the selection, so their
					// change notifications are raised here too.
					OnPropertyChanged("MessageSelection");
					OnPropertyChanged("IsReplyEnabled");
					OnPropertyChanged("IsForwardEnabled");
					OnPropertyChanged("IsDeleteEnabled");
				}
			}
		}

		public bool IsMessageSelected
		{
			get { return MessageSelection != null; }
		}

		public bool MultipleMessagesSelected
		{
			get { return _multipleMessagesSelected; }
			set
			{
				if (_multipleMessagesSelected != value)
				{
					_multipleMessagesSelected = value;
					OnPropertyChanged("IsReplyEnabled");
					OnPropertyChanged("IsForwardEnabled");
				}
			}
		}

		/// <summary>
		/// Depends only on Messages.IsSendingSupported, which reads the current radio state;
		/// wwan_StateChanged raises the change notification.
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

		/// <summary>
		/// Needs exactly one selected message and a usable SIM; for example, with two messages
		/// selected this is false even if sending works.
		/// </summary>
		public bool IsReplyEnabled
		{
			get
			{
				bool enabled = true;
				if (!IsMessageSelected)
				{
					enabled = false;
				}
				else if (MultipleMessagesSelected)
				{
					enabled = false;
				}
				else if (!Messages.Instance.IsSendingSupported)
				{
					enabled = false;
				}
				return enabled;
			}
		}

		public bool IsForwardEnabled
		{
			get
			{
				bool enabled = true;
				if (!IsMessageSelected)
				{
					enabled = false;
				}
				else if (MultipleMessagesSelected)
				{
					enabled = false;
				}
				else if (!Messages.Instance.IsSendingSupported)
				{
					enabled = false;
				}
				return enabled;
			}
		}

		/// <summary>
		/// Needs only a selection, so deleting stays possible with several messages selected or
		/// with no SIM.
		/// </summary>
		public bool IsDeleteEnabled
		{
			get
			{
				bool enabled = true;
				if (!IsMessageSelected)
				{
					enabled = false;
				}
				return enabled;
			}
		}

        /// <summary>
        /// Every assignment reloads the folder and raises the notification, even when the same item
        /// is set again; null just empties the list.
        /// </summary>
        public FolderItem FolderItemSelection
        {
            get { return folderItemSelection; }
            set
            {
                folderItemSelection = value;

                if (folderItemSelection != null)
                {
                    ChangeFolder(folderItemSelection.Type);
                }
                else
                {
					messageList.Clear();
				}

                OnPropertyChanged("FolderItemSelection");
            }
        }

        public List<FolderItem> FolderItemList
        {
            get { return folderItemList; }
        }

        /// <summary>
        /// Changing this does not re-sort by itself; callers must follow it with UpdateSort, as the
        /// header click handlers do.
        /// </summary>
        public SortByType SortBy
        {
            get { return _sortBy; }
            set
            {
                if (_sortBy != value)
                {
                    _sortBy = value;
                    OnPropertyChanged("SortBy");
                }
            }
        }

		public string TimeStampHeader
		{
			get { return timeStampHeader; }
			private set
			{
				if (timeStampHeader != value)
				{
					timeStampHeader = value;
					OnPropertyChanged("TimeStampHeader");
				}
			}
		}

		public string AddressHeader
		{
			get { return addressHeader; }
			private set
			{
				if (addressHeader != value)
				{
					addressHeader = value;
					OnPropertyChanged("AddressHeader");
				}
			}
		}

		public string TextHeader
		{
			get { return Strings.SmsTextHeader; }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Created once on first access and then reused; the command parameter is ignored.
        /// </summary>
        public ICommand HeaderStatusCommand
        {
            get
            {
                if (headerStatusCommand == null)
                {
                    headerStatusCommand = new RelayCommand((param) => HeaderStatus_Click());
                }
                return headerStatusCommand;
            }
        }

        public ICommand HeaderTimeStampCommand
        {
            get
            {
                if (headerTimeStampCommand == null)
                {
                    headerTimeStampCommand = new RelayCommand((param) => HeaderTimeStamp_Click());
                }
                return headerTimeStampCommand;
            }
        }

        public ICommand HeaderAddressCommand
        {
            get
            {
                if (headerAddressCommand == null)
                {
                    headerAddressCommand = new RelayCommand((param) => HeaderAddress_Click());
                }
                return headerAddressCommand;
            }
        }

        public ICommand HeaderTextCommand
        {
            get
            {
                if (headerTextCommand == null)
                {
                    headerTextCommand = new RelayCommand((param) => HeaderText_Click());
                }
                return headerTextCommand;
            }
        }
        #endregion

        #region Event Handlers

        private void sms_MessageAdded(SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(() => AddMessage(new Message(smsRecord)));
        }

        private void sms_MessageRead(long id, string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() => MarkMessageAsRead(id, displayName));
        }

        private void sms_ConversationRead(string displayname)
        {
            ProcessHelper.UiThreadTryInvoke(() => MarkConversationAsRead(displayname));
        }

        private void sms_MessageSent(SmsRecord smsRecord)
        {
            ProcessHelper.UiThreadTryInvoke(() => MessageSent(new Message(smsRecord)));
        }
		/// <summary>
		/// Removing and re-adding moves the record to its new folder. For example, while Outbox is
		/// shown, a sent record whose Folder is SentItems is removed and not added back, because
		/// AddMessage drops it.
		/// </summary>
		private void MessageSent(Message message)
        {
            RemoveMessage(message.Id, message.DisplayName);
            AddMessage(message);
        }

        private void sms_ConversationDeleted(string displayname)
        {
            ProcessHelper.UiThreadTryInvoke(() => ConversationDeleted(displayname));
        }

        private void sms_MessageDeleted(long id, string displayName)
        {
            ProcessHelper.UiThreadTryInvoke(() => RemoveMessage(id, displayName));
        }
		/// <summary>
		/// Only the flags that read IsSendingSupported are refreshed; delete availability does not
		/// depend on radio state.
		/// </summary>
		private void wwan_StateChanged(Device device)
		{
			ProcessHelper.UiThreadTryInvoke(() =>
			{
				RaisePropertyChanged("IsNewEnabled");
				RaisePropertyChanged("IsReplyEnabled");
                RaisePropertyChanged("IsForwardEnabled");
			});
		}

		#endregion

		#region Functions

		/// <summary>
		/// Restores the saved selection only if the store still has that message, so one deleted
		/// while away is not reselected; with nothing saved, the selection is set to null.
		/// </summary>
		public void Enter()
        {
			if (messagePreviousSelection != null)
			{
				// make sure selection still exists
				if (Sms.Instance.MessageExists(messagePreviousSelection.Id))
				{
					MessageSelection = messagePreviousSelection;
				}
			}
			else
			{
				MessageSelection = messagePreviousSelection;
			}
		}

        /// <summary>
        /// A msgid of 0 selects the last item in collection order, not in sort order. On an empty
        /// folder nothing is selected. Any other id falls back to the
        /// last item when it is not found.
        /// </summary>
        public void SelectMessage(bool received, long msgid)
        {
            // Choosing the folder reloads messageList through FolderItemSelection, so the search
            // below runs over that folder's fresh contents.
            SelectFolder(received ? Sms.FolderType.Inbox : Sms.FolderType.SentItems);

            // A msgid of 0 means "latest added": the last index in insertion order, for example
            // index 4 of 5 messages.
            if (msgid == 0 && messageList.Count > 0)
            {
                MessageSelection = messageList[messageList.Count - 1];
            }
            else
            {

                // On an empty list nothing is selected and any current selection is left as it is.
                if (messageList != null && messageList.Count > 0)
                {
                    bool found = false;
                    foreach (Message m in messageList)
                    {
                        if (m.Id == msgid)
                        {
                            MessageSelection = m;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        MessageSelection = messageList[messageList.Count - 1];
                    }
                }
            }

        }

        /// <summary>
        /// Takes the first FolderItem whose Type matches; if none matches, the current folder and
        /// list stay unchanged.
        /// </summary>
        private void SelectFolder(Sms.FolderType folderType)
        {

            foreach (FolderItem f in FolderItemList)
            {
                
                if (f.Type == folderType)
                {
                    FolderItemSelection = f;
                    break;
                }

            }
        }

		/// <summary>
		/// Clearing the selection also raises the reply, forward and delete notifications, so the
		/// buttons disable while the view is away.
		/// </summary>
		public void Exit()
		{
			messagePreviousSelection = MessageSelection;
			MessageSelection = null;
		}

        private void InitFolderItemList()
        {
            // Exactly three folders, in the order Inbox, Outbox, SentItems; any other folder type
            // cannot be selected through SelectFolder.
            folderItemList = new List<FolderItem>();

            folderItemList.Add(new FolderItem(Sms.FolderType.Inbox));
            folderItemList.Add(new FolderItem(Sms.FolderType.Outbox));
            folderItemList.Add(new FolderItem(Sms.FolderType.SentItems));
        }

        /// <summary>
        /// Runs from the FolderItemSelection setter after the field is set, so AddMessage's folder
        /// check keeps the records of this folder.
        /// </summary>
        private void ChangeFolder(Sms.FolderType folder)
        {
            messageList.Clear();
            var messages = Sms.Instance.GetMessagesByFolderType(folder);

            foreach (SmsRecord sms in messages)
            {
                // Records that UsageAppViewModel classifies as account-usage messages are left out
                // of the list.
                if (UsageAppViewModel.Instance.IsAccountUsageMessage(sms) == false)
                {
                    AddMessage(new Message(sms));
                }

            }

            // Inbox headers read From/Received and Outbox and SentItems headers read To/Sent; any
            // other folder type leaves the previous headers in place.
            switch (folder)
            {
                case Sms.FolderType.Inbox:
                    AddressHeader = Strings.SmsAddressHeaderFrom;
					TimeStampHeader = Strings.SmsTimeStampHeaderReceived;
					break;
				case Sms.FolderType.Outbox:
				case Sms.FolderType.SentItems:
					AddressHeader = Strings.SmsAddressHeaderTo;
					TimeStampHeader = Strings.SmsTimeStampHeaderSent;
					break;
			}
		}

		/// <summary>
		/// A message is kept only if a folder is selected and its Folder equals that folder's Type;
		/// otherwise it is silently dropped.
		/// </summary>
		private void AddMessage(Message message)
        {
            if (FolderItemSelection != null)
            {
                if (message.Folder == FolderItemSelection.Type)
                {
                    messageList.Add(message);
                }
            }
        }

        private void MarkMessageAsRead(long id, string displayName)
        {
            if (FolderItemSelection != null)
            {
                foreach (Message m in messageList)
                {
                    if (id == m.Id)
                    {
                        // Sets the Read bit with OR so the other status bits stay; every entry
                        // with a matching Id is updated.
                        m.Status |= Sms.Status.Read;
                    }
                }
            }
        }

        private void MarkConversationAsRead(string displayname)
        {
            if (FolderItemSelection != null)
            {
                foreach (Message m in messageList)
                {
                    // A conversation is every entry whose DisplayName is exactly equal to the
                    // given name, using ordinal string equality.
                    if (displayname == m.DisplayName)
                    {
						m.Status |= Sms.Status.Read;
					}
                }
            }
        }

        private void ConversationDeleted(string displayName)
        {
            if (FolderItemSelection != null)
            {
                // Ids are collected first because removing from messageList inside the foreach
                // would break the enumeration.
                List<long> ids = new List<long>();
                foreach (Message m in messageList)
                {
					// Only entries that the store reports as gone are removed, so messages of that
					// name that still exist stay listed.
					if (displayName == m.DisplayName && !Sms.Instance.MessageExists(m.Id))
					{
						ids.Add(m.Id);
					}
                }

                foreach (long id in ids)
                {
                    RemoveMessage(id, displayName);
                }
            }
        }

        private void RemoveMessage(long id, string displayName)
        {
            if (FolderItemSelection != null)
            {
                foreach (Message m in messageList)
                {
                    // Matching is by Id alone; displayName does not affect which entry is removed.
                    if (id == m.Id)
                    {
                        messageList.Remove(m);
                        // The break ends the loop right after Remove, before the modified
                        // collection is enumerated again; only the first match is removed.
                        break;
                    }
                }
            }
        }

        private void UpdateSort()
        {
            string field = string.Empty;
            ListSortDirection dir = ListSortDirection.Ascending;

            switch (SortBy)
			{
				case SortByType.StatusAscending:
					field = "Status";
					dir = ListSortDirection.Ascending;
					break;

				case SortByType.StatusDescending:
					field = "Status";
					dir = ListSortDirection.Descending;
					break;

				case SortByType.AddressAscending:
					field = "Address";
					dir = ListSortDirection.Ascending;
					break;

				case SortByType.AddressDescending:
					field = "Address";
					dir = ListSortDirection.Descending;
					break;

				case SortByType.TimeStampAscending:
					field = "ClientTimeStamp";
					dir = ListSortDirection.Ascending;
					break;

				case SortByType.TimeStampDescending:
					field = "ClientTimeStamp";
					dir = ListSortDirection.Descending;
					break;

				case SortByType.TextAscending:
					field = "Text";
					dir = ListSortDirection.Ascending;
					break;

				case SortByType.TextDescending:
					field = "Text";
					dir = ListSortDirection.Descending;
					break;

				default: 
					// Reached only for a SortBy value outside the enum, such as an integer cast to
					// SortByType.
					throw new ArgumentException("Unexpected value: " + SortBy);
			}

			// Clearing first keeps exactly one sort key, so the previous column does not act as a
			// secondary sort.
			MessageList.SortDescriptions.Clear();
			SortDescription sd = new SortDescription(field, dir);
			MessageList.SortDescriptions.Add(sd);
		}

		private void HeaderStatus_Click()
        {
			Global.Log.TraceIn();

            // Clicking the column already sorted ascending switches it to descending; otherwise it
            // sorts ascending. For example, from TimeStampDescending one Status click gives
            // StatusAscending and a second click gives StatusDescending.
            if (SortBy == SortByType.StatusAscending)
            {
                SortBy = SortByType.StatusDescending;
            }
            else
            {
                SortBy = SortByType.StatusAscending;
            }

			UpdateSort();

			Global.Log.TraceOut();
		}

		private void HeaderTimeStamp_Click()
        {
			Global.Log.TraceIn();

            // Because the default is TimeStampDescending, the first click on this header switches
            // to oldest-first.
            if (SortBy == SortByType.TimeStampAscending)
            {
                SortBy = SortByType.TimeStampDescending;
            }
            else
            {
                SortBy = SortByType.TimeStampAscending;
            }

			UpdateSort();

			Global.Log.TraceOut();
		}

		private void HeaderAddress_Click()
        {
			Global.Log.TraceIn();

            if (SortBy == SortByType.AddressAscending)
            {
                SortBy = SortByType.AddressDescending;
            }
            else
            {
                SortBy = SortByType.AddressAscending;
            }

			UpdateSort();

			Global.Log.TraceOut();
		}

		private void HeaderText_Click()
        {
			Global.Log.TraceIn();

            if (SortBy == SortByType.TextAscending)
            {
                SortBy = SortByType.TextDescending;
            }
            else
            {
                SortBy = SortByType.TextAscending;
            }

			UpdateSort();

			Global.Log.TraceOut();
        }
        #endregion

        /// <summary>
        /// Forwards to OnPropertyChanged; the Wwan handler uses it inside its UI-thread callback.
        /// </summary>
        void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
