using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using Microsoft.Win32;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The foundations of IXVEVO.Mobile: policies in the (Mono-emulated) registry,
    /// the APN database queries, phone number formatting. Each test removes the values it uses
    /// before and after, so no earlier run's state counts.
    /// </summary>
    public class FoundationTests : IDisposable
    {
        static readonly string[] Values = { "AllowAppGUI", "LoggingType", "AllowHotSpot", "AllowLocationProfiles", "DoNotShowAgainRoamingWarning" };

        static FoundationTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "foundation-tests"));
        }

        public FoundationTests()
        {
            Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        static void Clear()
        {
            TestRegistry.DeleteUserValues(Values);
        }

        [Fact]
        public void PolicyAbsentKeepsItsDefaultAndASetPolicyIsRead()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestRegistry.UserKey))
            {
                key.SetValue("AllowAppGUI", 0, RegistryValueKind.DWord);
                key.SetValue("LoggingType", "EventLog", RegistryValueKind.String);
            }

            AssertPolicies();
        }

        // The policy singletons read the store when first used; kept apart so that Mono does not
        // build them when it compiles the test, before the values are written.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void AssertPolicies()
        {
            Assert.False(GeneralPolicies.Instance.AllowAppGUI);
            Assert.Equal("EventLog", GeneralPolicies.Instance.LoggingType);
            Assert.True(GeneralPolicies.Instance.AllowLocationProfiles);
            Assert.True(HotSpotPolicies.Instance.AllowHotSpot);
        }

        [Fact]
        public void DoNotShowAgainFlagIsUnsetUntilStored()
        {
            Assert.False(IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning);

            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning = true;

            Assert.True(IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning);
        }

        [Fact]
        public void ApnQueriesReadTheDatabaseDBUpdateInstalled()
        {
            // DBUpdate puts the APN database beside IXVEVO.Mobile.Data.dll, where the queries read
            // it. Its template holds no carriers, so two are added to it first.
            string nap = cynotroNapEntities.NapDBFilePath;
            File.Delete(nap);
            try
            {
                ApnDatabase.Install();
                foreach (long index in new long[] { 7, 3 })
                {
                    ApnDatabase.Insert("INSERT INTO cynotroCarrier (recordindex, providername) VALUES (@p0, @p1)", index, "Provider " + index);
                }

                ApnDatabaseQueries queries = new ApnDatabaseQueries();

                Assert.Equal(new[] { "Provider 3", "Provider 7" }, queries.GetRecords().Select(c => c.providername));
            }
            finally
            {
                File.Delete(nap);
            }
        }

        [Fact]
        public void PhoneNumbersAreFormattedByCountryAndByTheirDiallingCode()
        {
            // Home country layout, then the code after the plus when no country matches.
            Assert.Equal("93 70 123 4567", PhoneNumber.Format(CountryCodes.Afghanistan, CountryCodes.Unknown, "93701234567"));
            Assert.Equal("+93 70 123 4567", PhoneNumber.Format(CountryCodes.Unknown, CountryCodes.Unknown, "+93701234567"));
            // The current country is tried when the home country has no layout for the number.
            Assert.Equal("93 70 123 4567", PhoneNumber.Format(CountryCodes.Unknown, CountryCodes.Afghanistan, "93701234567"));
            // Anything but digits with an optional plus, or a number no layout fits, is left as it is.
            Assert.Equal("070-123", PhoneNumber.Format(CountryCodes.Afghanistan, CountryCodes.Unknown, "070-123"));
            Assert.Equal("93701234567", PhoneNumber.Format(CountryCodes.Unknown, CountryCodes.Unknown, "93701234567"));
        }
    }
}
