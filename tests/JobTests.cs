using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.HotSpot;
using IXVEVO.Mobile.Resource.Properties;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// One test for each job whose own code below the screens had none yet. Runs with the other
    /// tests that change shared state, one at a time: it replaces the APN database beside
    /// IXVEVO.Mobile.Data.dll (as FoundationTests does) and puts its own arp first on PATH.
    /// </summary>
    [Collection(nameof(PreferencesLocationsTests))]
    public class JobTests
    {
        static JobTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "job-tests"));
        }

        // J6 connections: a Wi-Fi network without a profile is connected by its security
        // (WindowManager.ConnectWlanNetwork): enterprise (RSNA) through the system's dialog, any
        // other through the password dialog, which asks no key of an open network.
        static Wlan.SecurityType Security(Dot11AuthAlgorithm authentication, Dot11CipherAlgorithm cipher)
        {
            return new WlanNetworkInformation { AuthenticationAlgorithm = authentication, CipherAlgorithm = cipher }.NetworkSecurityType;
        }

        [Fact]
        public void WlanConnectGoesByTheNetworksSecurity()
        {
            Assert.Equal(Wlan.SecurityType.Rsna, Security(Dot11AuthAlgorithm.RSNA, Dot11CipherAlgorithm.Aes));
            Assert.Equal(Wlan.SecurityType.None, Security(Dot11AuthAlgorithm.Ieee80211Open, Dot11CipherAlgorithm.None));
            Assert.Equal(Wlan.SecurityType.Wep, Security(Dot11AuthAlgorithm.Ieee80211Open, Dot11CipherAlgorithm.Wep));
            Assert.Equal(Wlan.SecurityType.Wep, Security(Dot11AuthAlgorithm.Ieee80211SharedKey, Dot11CipherAlgorithm.Wep));
            Assert.Equal(Wlan.SecurityType.RsnaPsk, Security(Dot11AuthAlgorithm.RsnaPsk, Dot11CipherAlgorithm.Aes));
        }

        // J7 mobile broadband: the details page's data usage, the bytes sent and received in the
        // session (Wwan.UpdateConnectionData), in steps of 1024 up to terabytes.
        [Fact]
        public void SessionDataUsageIsShownInUnitsOf1024()
        {
            Assert.Equal("1023 " + Strings.DataSizeSuffixBytes, ResourceHelper.DataString(1023));
            Assert.Equal(1.0.ToString("F2") + " " + Strings.DataSizeSuffixKilobytes, ResourceHelper.DataString(1024));
            Assert.Equal(2.5.ToString("F2") + " " + Strings.DataSizeSuffixGigabytes, ResourceHelper.DataString(5UL << 29));
            Assert.Equal(1024.0.ToString("F2") + " " + Strings.DataSizeSuffixTerabytes, ResourceHelper.DataString(1UL << 50));
        }

        // J8 SIM security: the PIN, PUK, change PIN and PIN protection dialogs take typed text
        // only when it is all digits.
        [Fact]
        public void PinDialogsTakeDigitsOnly()
        {
            Assert.True("0123".IsDigits());
            Assert.False("12a4".IsDigits());
            Assert.False("+1".IsDigits());
            Assert.False("".IsDigits());
        }

        // J11 hotspot: a station that joins is listed by its MAC address and the IP address that
        // the system's "arp -a" table gives that MAC (written there with dashes), or none.
        [Fact]
        public void HotSpotStationIsListedByItsMacAndTheIpTheArpTableGivesIt()
        {
            // An arp first on PATH answers with a table as Windows prints it; the machine's own
            // table is not read.
            string bin = Path.Combine(Path.GetTempPath(), "job-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "arp"), "#!/bin/sh\nprintf '%s\\r\\n' 'Interface: 127.0.0.1 --- 0xb'"
                + " '  Internet Address      Physical Address      Type' '  127.0.0.8   0a-1b-2c-3d-4e-06   dynamic'"
                + " '  127.0.0.7   0a-1b-2c-3d-4e-05   dynamic'\n");
            using (Process chmod = Process.Start("chmod", "+x " + Path.Combine(bin, "arp")))
            {
                chmod.WaitForExit();
            }
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            try
            {
                WlanHostedNetworkStationState state = new WlanHostedNetworkStationState();
                state.MacAddress = new Dot11MacAddress { one = 0x0A, two = 0x1B, three = 0x2C, four = 0x3D, five = 0x4E, six = 0x05 };
                HotSpotStation station = new HotSpotStation(state);

                Assert.Equal("0a:1b:2c:3d:4e:05", station.MacAddress);
                Assert.Equal("127.0.0.7", station.IpAddress);

                state.MacAddress.six = 0x07;
                Assert.Equal("", new HotSpotStation(state).IpAddress);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        // J15 help and about: the about page shows the APN database revision the program reads at
        // start (App.getAPNDBRevisionThread): the newest version row's index, then its data version.
        [Fact]
        public void AboutShowsTheNewestApnDatabaseRevisionAndItsDataRevision()
        {
            string nap = cynotroNapEntities.NapDBFilePath;
            File.Delete(nap);
            try
            {
                // On a thread of its own, as the program reads it.
                long revision = 0, dataRevision = 0;
                Task.Factory.StartNew(() =>
                {
                    ApnDatabase.Install();
                    ApnDatabase.Insert("INSERT INTO apndbversion (recordindex, dataversion) VALUES (@p0, @p1)", 2L, 5L);

                    ApnDatabaseQueries queries = new ApnDatabaseQueries();
                    revision = queries.GetApnDataBaseRevision();
                    dataRevision = queries.GetApnDataRevision();
                }, TaskCreationOptions.LongRunning).Wait();

                Assert.Equal(2, revision);
                Assert.Equal(5, dataRevision);
            }
            finally
            {
                File.Delete(nap);
            }
        }
    }
}
