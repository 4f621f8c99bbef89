using System;
using System.IO;
using IXVEVO.Mobile.DebugViewModels;
using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Resource.Properties;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// What of diagnostics and debug info runs without the connection service and WPF: a
    /// diagnostic test's verdict, the data profile and global settings read from the modem's
    /// key/value string and compared before a save, the file version and latest-file helpers.
    /// No test here pings anything.
    /// </summary>
    public class DiagnosticsTests
    {
        const char Sep = '\u0006';

        static DiagnosticsTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "diagnostics-tests"));
        }

        [Fact]
        public void SystemTestFailsWhenTheServiceListCannotBeRead()
        {
            // Mono has no service manager here: the check throws inside Run, which ends Failed
            // with the verdict line instead of throwing out of the run.
            var test = new SystemTest();

            test.Run();

            Assert.Equal(Test.TestState.Failed, test.State);
            Assert.Equal(Strings.TestFailed, test.StateDescription);
            string report = test.TestResults.ToString();
            Assert.DoesNotContain(Strings.DiagsTestSystemTestOBRANORegistered, report);
            Assert.EndsWith(Strings.DiagsTest + " " + Strings.SystemTest + " " + Strings.DiagsTestFailed, report);
        }

        [Fact]
        public void DataProfileFromTheModemNamesEmptyAndBroadcastAddresses()
        {
            var profile = new DataProfileInfo("NAI=user@realm" + Sep + "HIA=0" + Sep + "PHA=-1" + Sep + "SHA=127.0.0.1" + Sep + "MIP=1");

            Assert.Equal("user@realm", profile.NAI);
            Assert.Equal("0.0.0.0", profile.HIA);
            Assert.Equal("255.255.255.255", profile.PHA);
            Assert.Equal("127.0.0.1", profile.SHA);

            // A save sends only what differs from the card: a profile read back from its own text
            // is equal, a changed one is not.
            Assert.True(new DataProfileInfo(profile.Sml).IsEqual(profile));
            var changed = new DataProfileInfo(profile.Sml) { MIP = "0" };
            Assert.False(changed.IsEqual(profile));
        }

        [Fact]
        public void DataGlobalInfoComparesSettingsNotIdentifiers()
        {
            string text = "MIM=1" + Sep + "MRI=3" + Sep + "CRZ=0" + Sep + "MCC=310" + Sep + "MIN=555";
            var card = new DataGlobalInfo(text);
            var otherIdentity = new DataGlobalInfo(text.Replace("MIN=555", "MIN=777"));
            var otherSetting = new DataGlobalInfo(text.Replace("MRI=3", "MRI=4"));

            Assert.True(otherIdentity.IsEqual(card));
            Assert.False(otherSetting.IsEqual(card));
            Assert.False(new DataGlobalInfo(text + Sep + "CBS=1").IsEqual(card));

            // The read-only identifiers travel through the text it writes.
            var copy = new DataGlobalInfo(card.Sml);
            Assert.Equal("310", copy.SettingsIdMCC);
            Assert.Equal("555", copy.SettingsIdMIN);
        }

        [Fact]
        public void FileVersionsAndTheLatestFile()
        {
            string library = typeof(NameValuePair).Assembly.Location;
            Version version = typeof(NameValuePair).Assembly.GetName().Version;
            Assert.Equal(version.ToString(4), IXVEVO.Mobile.Diagnostics.FileInfo.GetVersion(library));
            Assert.Equal("", IXVEVO.Mobile.Diagnostics.FileInfo.GetVersion(library + ".missing"));

            string dir = Path.Combine(Path.GetTempPath(), "diagnostics-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string older = Path.Combine(dir, "older.txt");
                string newer = Path.Combine(dir, "newer.txt");
                File.WriteAllText(older, "");
                File.WriteAllText(newer, "");
                File.SetLastWriteTime(older, new DateTime(2010, 1, 1));
                File.SetLastWriteTime(newer, new DateTime(2012, 1, 1));

                Assert.Equal(newer, IXVEVO.Mobile.Diagnostics.FileInfo.FindLatestFile(new[] { newer, older }));
                Assert.Equal(newer, IXVEVO.Mobile.Diagnostics.FileInfo.FindLatestFile(new[] { older, newer }));
                Assert.Equal("", IXVEVO.Mobile.Diagnostics.FileInfo.FindLatestFile(new string[0]));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
