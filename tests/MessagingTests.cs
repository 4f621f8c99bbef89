using System;
using System.IO;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The conversation rows of the SMS screens: the messages the store returns, grouped by the
    /// contact's display name. Sms and the SIM address book stand on the Wwan device, which Mono
    /// cannot build (its constructor's error path reaches WPF's MessageBoxImage), so the store and
    /// the device side are not run here.
    /// </summary>
    public class MessagingTests
    {
        static MessagingTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "messaging-tests"));
        }

        static Message Stored(long id, string displayName, Sms.FolderType folder, Sms.Status status)
        {
            SmsRecord smsRecord = SmsRecord.CreateSmsRecord(id);
            smsRecord.displayname = displayName;
            smsRecord.address = "+15550100";
            smsRecord.folder = (long)folder;
            smsRecord.status = (long)status;
            smsRecord.messagetext = "text " + id;
            smsRecord.datetimeclient = DateTime.UtcNow;
            return new Message(smsRecord);
        }

        [Fact]
        public void MessagesReachTheirContactsRowWhateverTheirOrder()
        {
            // The newest message (id 8) comes before an older unsent one; another contact's is left out.
            ContactItem ann = new ContactItem(Stored(5, "Ann", Sms.FolderType.Inbox, 0));
            ann.Add(Stored(8, "Ann", Sms.FolderType.Inbox, Sms.Status.Read));
            ann.Add(Stored(3, "Ann", Sms.FolderType.Outbox, 0));
            ann.Add(Stored(9, "Bob", Sms.FolderType.Inbox, 0));

            Assert.Equal(3, ann.MessageCount);
            Assert.Equal(1, ann.UnreadMessageCount);
            Assert.Equal(1, ann.UnsentMessageCount);
            Assert.Equal(8, ann.LastMessageId);
            Assert.Equal("text 8", ann.LastMessageText);
            Assert.Equal(string.Format(Strings.SmsMessageCount, 3) + "  " + string.Format(Strings.SmsMessageCountUnread, 1)
                + "  " + string.Format(Strings.SmsMessageCountUnsent, 1), ann.MessageInformation);
        }

        [Fact]
        public void SentMessagesCountNeitherUnreadNorUnsent()
        {
            ContactItem bob = new ContactItem(Stored(2, "Bob", Sms.FolderType.SentItems, 0));

            Assert.Equal(0, bob.UnreadMessageCount);
            Assert.Equal(0, bob.UnsentMessageCount);
            // one message: its own text, which takes no count
            Assert.Equal(Strings.SmsMessageCountOneMessage, bob.MessageInformation);
        }
    }
}
