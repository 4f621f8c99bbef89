using System;
using System.IO;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;
using Microsoft.Win32;
using Xunit;
using SmsPreferences = IXVEVO.Mobile.Preferences.Sms;

namespace IXVEVO.Tests
{
    /// <summary>
    /// What the SMS screens show and open with: the time label of a row in the message list and
    /// in the conversation list, and the view the SMS window opens with as the preferences page
    /// stores it. The screens themselves are WPF. Runs with the other registry tests, one at a
    /// time; the stored view is removed from both scopes before and after each test.
    /// </summary>
    [Collection(nameof(PreferencesLocationsTests))]
    public class SmsScreensTests : IDisposable
    {
        static SmsScreensTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "sms-screens-tests"));
        }

        public SmsScreensTests()
        {
            Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        static void Clear()
        {
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(root == Registry.CurrentUser ? TestRegistry.UserKey : TestRegistry.MachineKey, true))
                {
                    if (key != null)
                    {
                        key.DeleteValue(SmsPreferences.DefaultViewName, false);
                    }
                }
            }
            IXVEVO.Mobile.Global.obranoPolicies.Refresh();
        }

        static Message Stored(long id, DateTime localTime)
        {
            SmsRecord smsRecord = SmsRecord.CreateSmsRecord(id);
            smsRecord.displayname = "Ann";
            smsRecord.folder = (long)Sms.FolderType.Inbox;
            smsRecord.status = 0;
            // stored as universal time, as the store keeps it
            smsRecord.datetimeclient = localTime.ToUniversalTime();
            return new Message(smsRecord);
        }

        [Fact]
        public void RowsShowTodaysTimeAndAnOlderDate()
        {
            DateTime today = DateTime.Today.AddMinutes(1);
            DateTime older = DateTime.Today.AddDays(-2).AddHours(12);
            Message todays = Stored(7, today);
            Message oldOne = Stored(4, older);

            Assert.Equal(today.ToShortTimeString(), todays.ShortClientTimeStamp);
            Assert.Equal(older.ToShortDateString(), oldOne.ShortClientTimeStamp);

            // The conversation list row shows its newest message's time.
            ContactItem ann = new ContactItem(oldOne);
            Assert.Equal(older.ToShortDateString(), ann.TimeString);
            ann.Add(todays);
            Assert.Equal(today.ToShortTimeString(), ann.TimeString);
        }

        [Fact]
        public void MessageViewChosenOnThePreferencesPageOpensTheSmsWindowInIt()
        {
            // nothing stored: the conversation view
            Assert.Equal(SmsPreferences.DefaultViewType.ConversationView, SmsPreferences.Instance.DefaultView);

            // the page stores the message view as DefaultView, the window asks for MessageView
            SmsPreferences.Instance.DefaultView = SmsPreferences.DefaultViewType.DefaultView;

            Assert.Equal(SmsPreferences.DefaultViewType.MessageView, SmsPreferences.Instance.DefaultView);
            Assert.True(SmsPreferences.Instance.IsDefaultViewEnabled);
            Assert.Null(SmsPreferences.Instance.DefaultViewToolTipText);
        }

        [Fact]
        public void DefaultViewSetByTheAdministratorCannotBeChanged()
        {
            // the user's choice is the message view, the administrator's the conversation view
            SmsPreferences.Instance.DefaultView = SmsPreferences.DefaultViewType.MessageView;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TestRegistry.MachineKey))
            {
                key.SetValue(SmsPreferences.DefaultViewName, (int)SmsPreferences.DefaultViewType.ConversationView, RegistryValueKind.DWord);
            }
            IXVEVO.Mobile.Global.obranoPolicies.Refresh();

            Assert.Equal(SmsPreferences.DefaultViewType.ConversationView, SmsPreferences.Instance.DefaultView);
            Assert.False(SmsPreferences.Instance.IsDefaultViewEnabled);
            Assert.Equal(Strings.OBRANOPolicyMessage, SmsPreferences.Instance.DefaultViewToolTipText);
        }
    }
}
