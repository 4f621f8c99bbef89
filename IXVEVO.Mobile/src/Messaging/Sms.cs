using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Text.RegularExpressions;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Devices.ViewModel;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// The text messages of the mobile broadband device, kept in the SMS database that DBUpdate
    /// installs and that the device service shares. A message to send is filed in the Outbox and its
    /// record handed to the service, which sends it and files it under Sent Items; the service
    /// writes received messages itself. Each change, made here or announced by the service through
    /// Wwan, is passed on as one of the events below.
    /// </summary>
    public class Sms
    {
        #region Types
        /// <summary>
        /// A record's folder, as stored in its folder column.
        /// </summary>
        public enum FolderType
        {
            Inbox,
            Outbox,
            SentItems
        }

        /// <summary>
        /// A record's status column, as bits.
        /// </summary>
        [Flags]
        public enum Status
        {
            Read = 0x1,
            Partial = 0x2,
            Fail = 0x4
        }

        public enum AddressType
        {
            Unknown,
            PhoneNumber,
            Email
        }

        public delegate void MessageAddedHandler(SmsRecord smsRecord);
        public delegate void MessageSentHandler(SmsRecord smsRecord);
        public delegate void MessageSendFailedHandler(SmsRecord smsRecord);
        public delegate void MessageReadHandler(long id, string displayName);
        public delegate void ConversationReadHandler(string displayName);
        public delegate void MessageDeletedHandler(long id, string displayName);
        public delegate void ConversationDeletedHandler(string displayName);
        public delegate void AccountUsageMessageReceivedHandler(string message);
        #endregion

        #region Fields
        public static readonly Sms Instance = new Sms();

        /// <summary>
        /// Separate the recipients written in one address field.
        /// </summary>
        public static readonly char[] AddressSeparators = { ';', ',' };

        /// <summary>
        /// A phone number: digits with an optional leading plus, written with or without spaces,
        /// dashes, dots or brackets between them; at most 20 digits, as an SMS address holds.
        /// </summary>
        private static readonly Regex phoneNumber = new Regex(@"^\+?[ ().-]*([0-9][ ().-]*){1,20}$");
        private static readonly Regex phoneNumberSeparators = new Regex(@"[ ().-]");
        private static readonly Regex email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        private readonly object databaseLock = new object();
        #endregion

        #region Events
        public event MessageAddedHandler MessageAdded = delegate { };
        public event MessageSentHandler MessageSent = delegate { };
        public event MessageSendFailedHandler MessageSendFailed = delegate { };
        public event MessageReadHandler MessageRead = delegate { };
        public event ConversationReadHandler ConversationRead = delegate { };
        public event MessageDeletedHandler MessageDeleted = delegate { };
        public event ConversationDeletedHandler ConversationDeleted = delegate { };

        /// <summary>
        /// Raised with the text of every message the device receives, so the account usage dialog
        /// can take the reply to its request.
        /// </summary>
        public event AccountUsageMessageReceivedHandler AccountUsageMessageReceived = delegate { };
        #endregion

        #region Properties
        /// <summary>
        /// Null while the SMS database is missing or unreadable.
        /// </summary>
        public cynotroSmsEntities Database { get; private set; }

        public bool IsSupported
        {
            get { return Database != null; }
        }

        public long TotalCount
        {
            get { return Query(() => (long)Database.SmsRecords.Count()); }
        }

        public long TotalUnreadCount
        {
            get { return Query(() => (long)Unread(Database.SmsRecords).Count()); }
        }

        public long TotalUnsentCount
        {
            get { return Query(() => (long)Unsent(Database.SmsRecords).Count()); }
        }
        #endregion

        #region Constructor
        private Sms()
        {
            Open();

            Wwan.Instance.SmsReceived += wwan_SmsReceived;
            Wwan.Instance.SmsAdded += wwan_SmsAdded;
            Wwan.Instance.SmsSendEvent += wwan_SmsSendEvent;
            Wwan.Instance.SmsRead += (recordIndex, displayName) => MessageRead(recordIndex, displayName);
            Wwan.Instance.SmsDeleted += (recordIndex, displayName) => MessageDeleted(recordIndex, displayName);
            Wwan.Instance.SmsConversationRead += displayName => ConversationRead(displayName);
            Wwan.Instance.SmsConversationDeleted += displayName => ConversationDeleted(displayName);
        }

        /// <summary>
        /// Opens the database if it is there (opening a missing file would create an empty one)
        /// and holds a version; the service changes records too, so each query reads them afresh.
        /// </summary>
        private void Open()
        {
            Database = null;

            if (!cynotroSmsEntities.IsDatabaseExists())
            {
                Global.Log.Error("SMS database not found: " + cynotroSmsEntities.SmsDBFilePath);
                return;
            }

            try
            {
                cynotroSmsEntities database = new cynotroSmsEntities(Data.Helper.SmsDBConn);
                if (database.VersionDB > 0)
                {
                    database.SmsRecords.MergeOption = MergeOption.OverwriteChanges;
                    Database = database;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("SMS database cannot be read: " + ex.Message);
            }
        }
        #endregion

        #region Queries
        public long Count(string displayName)
        {
            return Query(() => (long)GetMessagesByDisplayName(displayName).Count());
        }

        public long UnreadCount(string displayName)
        {
            return Query(() => (long)Unread(GetMessagesByDisplayName(displayName)).Count());
        }

        public long UnsentCount(string displayName)
        {
            return Query(() => (long)Unsent(GetMessagesByDisplayName(displayName)).Count());
        }

        /// <summary>
        /// The messages of one conversation, oldest first.
        /// </summary>
        public IQueryable<SmsRecord> GetMessagesByDisplayName(string displayName)
        {
            return Database.SmsRecords.Where(r => r.displayname == displayName).OrderBy(r => r.recordindex);
        }

        public IQueryable<SmsRecord> GetMessagesByFolderType(FolderType folder)
        {
            long folderValue = (long)folder;
            return Database.SmsRecords.Where(r => r.folder == folderValue);
        }

        public bool MessageExists(long id)
        {
            return Query(() => Database.SmsRecords.Any(r => r.recordindex == id));
        }

        public AddressType GetAddressType(string address)
        {
            AddressType type = AddressType.Unknown;

            if (!String.IsNullOrEmpty(address))
            {
                if (phoneNumber.IsMatch(address))
                {
                    type = AddressType.PhoneNumber;
                }
                else if (email.IsMatch(address))
                {
                    type = AddressType.Email;
                }
            }

            return type;
        }

        /// <summary>
        /// Of two addresses of one conversation, the one to answer to: any address over none, and
        /// the longer over the shorter, e.g. a number with its country code over its national form.
        /// </summary>
        public string GetBetterAddress(string address, string otherAddress)
        {
            if (String.IsNullOrEmpty(otherAddress))
            {
                return address;
            }
            if (String.IsNullOrEmpty(address) || otherAddress.Length > address.Length)
            {
                return otherAddress;
            }
            return address;
        }
        #endregion

        #region Operations
        /// <summary>
        /// Files the message in the Outbox under the recipient's address and hands it to the
        /// service to send; the lists are told of it unless it is the account usage request. False
        /// when the database is unavailable or the address is neither a phone number nor an email
        /// address.
        /// </summary>
        public bool SendMessage(string address, string text)
        {
            AddressType type = GetAddressType(address);
            if (!IsSupported || type == AddressType.Unknown)
            {
                Global.Log.Error("SMS not stored for sending to " + address);
                return false;
            }
            if (type == AddressType.PhoneNumber)
            {
                address = phoneNumberSeparators.Replace(address, String.Empty);
            }

            DateTime now = DateTime.UtcNow;
            SmsRecord smsRecord = new SmsRecord();
            smsRecord.datetimeclient = now;
            smsRecord.datetimeserver = now;
            smsRecord.folder = (long)FolderType.Outbox;
            smsRecord.status = 0;
            smsRecord.address = address;
            smsRecord.displayname = address;
            smsRecord.messagetext = text;
            Query(() =>
            {
                Database.SmsRecords.AddObject(smsRecord);
                return Database.SaveChanges();
            });

            if (!UsageAppViewModel.Instance.IsAccountUsageMessage(smsRecord))
            {
                MessageAdded(smsRecord);
            }
            Wwan.Instance.NotifyServiceAboutNewSmsInOutbox((uint)smsRecord.recordindex);
            return true;
        }

        public void SendMessageToMultipleRecipients(string addresses, string text)
        {
            foreach (string address in addresses.Split(AddressSeparators))
            {
                if (address.Trim().Length > 0)
                {
                    SendMessage(address.Trim(), text);
                }
            }
        }

        public void MarkMessageAsRead(long id)
        {
            SmsRecord smsRecord = Find(id);
            if (smsRecord != null && (smsRecord.status.GetValueOrDefault() & (long)Status.Read) == 0)
            {
                Query(() =>
                {
                    smsRecord.status = smsRecord.status.GetValueOrDefault() | (long)Status.Read;
                    return Database.SaveChanges();
                });
                Wwan.Instance.NotifyServiceAboutReadSms((uint)id, smsRecord.displayname);
                MessageRead(id, smsRecord.displayname);
            }
        }

        public void MarkAllMessagesAsRead(string displayName)
        {
            List<SmsRecord> unread = Query(() => Unread(GetMessagesByDisplayName(displayName)).ToList());
            if (unread.Count > 0)
            {
                Query(() =>
                {
                    foreach (SmsRecord smsRecord in unread)
                    {
                        smsRecord.status = smsRecord.status.GetValueOrDefault() | (long)Status.Read;
                    }
                    return Database.SaveChanges();
                });
                Wwan.Instance.NotifyServiceAboutReadSmsConversation(displayName);
                ConversationRead(displayName);
            }
        }

        public bool DeleteMessage(long id)
        {
            SmsRecord smsRecord = Find(id);
            if (smsRecord == null)
            {
                return false;
            }

            string displayName = smsRecord.displayname;
            Query(() =>
            {
                Database.SmsRecords.DeleteObject(smsRecord);
                return Database.SaveChanges();
            });
            Wwan.Instance.NotifyServiceAboutDeletedSms((uint)id, displayName);
            MessageDeleted(id, displayName);
            return true;
        }

        /// <summary>
        /// Deletes the conversation; messages still in the Outbox only when deleteUnsent is set.
        /// </summary>
        public void DeleteAllMessages(string displayName, bool deleteUnsent)
        {
            long outbox = (long)FolderType.Outbox;
            IQueryable<SmsRecord> records = GetMessagesByDisplayName(displayName);
            if (!deleteUnsent)
            {
                records = records.Where(r => r.folder != outbox);
            }

            Query(() =>
            {
                foreach (SmsRecord smsRecord in records.ToList())
                {
                    Database.SmsRecords.DeleteObject(smsRecord);
                }
                return Database.SaveChanges();
            });
            Wwan.Instance.NotifyServiceAboutDeletedSmsConversation(displayName);
            ConversationDeleted(displayName);
        }

        /// <summary>
        /// Has DBUpdate reset the databases and opens the SMS database again.
        /// </summary>
        public void ResetSmsDb()
        {
            if (Database != null)
            {
                Database.Dispose();
                Database = null;
            }

            int exitCode;
            try
            {
                exitCode = DBHelper.CallDBUpdateWithReset();
            }
            catch (InvalidProgramException ex)
            {
                throw new SMSException("IXVEVO.Mobile.Messaging: The SMS database could not be reset", ex);
            }

            // DBUpdate sets one bit per database; 16 is the SMS database's reset failure.
            Open();
            if ((exitCode & 16) != 0 || Database == null)
            {
                throw new SMSException("IXVEVO.Mobile.Messaging: The SMS database could not be reset (" + exitCode + ")", null);
            }
        }
        #endregion

        #region Device events
        /// <summary>
        /// The service stored a received message. Account usage replies stay out of the lists.
        /// </summary>
        private void wwan_SmsReceived(uint recordIndex)
        {
            SmsRecord smsRecord = Find(recordIndex);
            if (smsRecord != null)
            {
                AccountUsageMessageReceived(smsRecord.messagetext);
                if (!UsageAppViewModel.Instance.IsAccountUsageMessage(smsRecord))
                {
                    MessageAdded(smsRecord);
                }
            }
        }

        private void wwan_SmsAdded(uint recordIndex)
        {
            SmsRecord smsRecord = Find(recordIndex);
            if (smsRecord != null)
            {
                MessageAdded(smsRecord);
            }
        }

        /// <summary>
        /// The service is done with a message from the Outbox: sent when it filed it under Sent
        /// Items, failed otherwise. The account usage request is kept out, as it is from the lists.
        /// </summary>
        private void wwan_SmsSendEvent(uint recordIndex)
        {
            SmsRecord smsRecord = Find(recordIndex);
            if (smsRecord != null && !UsageAppViewModel.Instance.IsAccountUsageMessage(smsRecord))
            {
                if (smsRecord.folder == (long)FolderType.SentItems)
                {
                    MessageSent(smsRecord);
                }
                else
                {
                    MessageSendFailed(smsRecord);
                }
            }
        }
        #endregion

        #region Helpers
        private SmsRecord Find(long id)
        {
            return Query(() => Database.SmsRecords.FirstOrDefault(r => r.recordindex == id));
        }

        private static IQueryable<SmsRecord> Unread(IQueryable<SmsRecord> records)
        {
            return records.Where(r => r.folder == (long)FolderType.Inbox && (r.status & (long)Status.Read) == 0);
        }

        private static IQueryable<SmsRecord> Unsent(IQueryable<SmsRecord> records)
        {
            return records.Where(r => r.folder == (long)FolderType.Outbox);
        }

        /// <summary>
        /// Runs one database step at a time; a failure reaches the caller as SMSException.
        /// </summary>
        private T Query<T>(Func<T> query)
        {
            lock (databaseLock)
            {
                try
                {
                    return query();
                }
                catch (Exception ex)
                {
                    throw new SMSException("IXVEVO.Mobile.Messaging: SMS database error", ex);
                }
            }
        }
        #endregion
    }
}
