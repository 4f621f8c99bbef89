using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.PreferenceViewModels;
using IXVEVO.Mobile.Preferences;
using Microsoft.Win32;
using Xunit;

namespace IXVEVO.Tests
{
    // Mono's emulated registry does not bear other tests writing the same key at the same time:
    // this class runs alone, after the others.
    [CollectionDefinition(nameof(PreferencesLocationsTests), DisableParallelization = true)]
    public class PreferencesLocationsCollection
    {
    }

    /// <summary>
    /// Preference pages and locations: a page's check box writing its preference to the
    /// (Mono-emulated) registry, a location kept in its file, and the automatic location choice.
    /// The registry values used are removed before and after each test, and the locations folder
    /// is emptied before the location manager first loads it.
    /// </summary>
    [Collection(nameof(PreferencesLocationsTests))]
    public class PreferencesLocationsTests : IDisposable
    {
        static readonly string[] Values = { "ShowTrayIcon", OBRANOPolicies.ActiveLocationName };

        static PreferencesLocationsTests()
        {
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "preferences-locations-tests"));
            Prepare();
        }

        // Location's folder comes from %appdata% when the type is first used; kept apart so that
        // Mono does not set it up when it compiles the constructor, before %appdata% is set.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Prepare()
        {
            string directory = Path.GetDirectoryName(Location.FileNamePattern);
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }

            // A user's first run captures the machine's settings (printer through WMI, proxy
            // through WinINet, the devices) as a location, which Mono cannot read: the tests run
            // as a later run.
            string appRan = Path.Combine(Path.GetTempPath(), "preferences-locations-tests.AppRan");
            File.WriteAllText(appRan, string.Empty);
            typeof(Global).GetProperty("FirstUserRun").SetValue(null, new AppFirstRun(appRan));
        }

        public PreferencesLocationsTests()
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
        public void PreferenceCheckBoxFollowsAndWritesTheStoredPreference()
        {
            PreferenceCheckBoxViewModel checkBox = GeneralPreferencesViewModel.Instance.ShowTrayIconCheckBox;
            List<string> changed = new List<string>();
            checkBox.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            Assert.True(checkBox.IsChecked);

            // A change made elsewhere shows in the check box.
            GeneralPreferences.Instance.ShowTrayIcon.Value = false;
            Assert.Contains("IsChecked", changed);
            Assert.False(checkBox.IsChecked);

            checkBox.IsChecked = true;

            Assert.True(GeneralPreferences.Instance.ShowTrayIcon.Value);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(TestRegistry.UserKey))
            {
                Assert.Equal(1, key.GetValue("ShowTrayIcon"));
            }
        }

        [Fact]
        public void LocationIsAddedRenamedSavedAndLoadedAgain()
        {
            LocationManager manager = LocationManager.Instance;
            Location location = new Location("Home");
            location.Trigger.WlanEnabled = true;
            location.Trigger.WlanSsid = "HomeNet";
            location.ProxySettings.ProxyEnabled = true;
            location.ProxySettings.HttpProxyServerAddress = "proxy.home.test";

            Assert.True(manager.AddLocation(location));
            Assert.True(manager.RenameLocation("Home", "Office"));
            Assert.True(manager.Load());

            Location loaded = manager.GetLocation("Office");
            Assert.NotNull(loaded);
            Assert.NotSame(location, loaded);
            Assert.Null(manager.GetLocation("Home"));
            Assert.False(File.Exists(Location.GetFileName("Home")));
            Assert.Equal("HomeNet", loaded.Trigger.WlanSsid);
            Assert.True(loaded.ProxySettings.ProxyEnabled);
            Assert.Equal("proxy.home.test", loaded.ProxySettings.HttpProxyServerAddress);

            // A change of letter case only is a rename too.
            loaded.Name = "OFFICE";
            Assert.Equal("OFFICE", loaded.Name);

            // A location dragged to another place keeps that place once saved and loaded again.
            Assert.True(manager.AddLocation(new Location("Garden")));
            Assert.True(manager.MoveLocation(manager.GetLocationIndex("Garden"), manager.GetLocationIndex("Office")));
            Assert.True(manager.Load());
            Assert.True(manager.GetLocationIndex("Garden") < manager.GetLocationIndex("Office"));
        }

        [Fact]
        public void AutomaticSelectorChoosesTheLocationWhoseTriggerMatches()
        {
            Location lab = new Location("Lab");
            lab.Trigger.WlanEnabled = true;
            lab.Trigger.WlanSsid = "LabNet";
            Assert.True(LocationManager.Instance.AddLocation(lab));

            Assert.Same(lab, SelectLocation("labnet"));
            Assert.Null(SelectLocation("CoffeeShop"));
        }

        /// <summary>
        /// What the started selector picks with the WLAN connected to the named network and the LAN
        /// and mobile broadband not connected, as its device handlers record them.
        /// </summary>
        static Location SelectLocation(string wlanNetworkName)
        {
            AutomaticLocationSelector selector = AutomaticLocationSelector.Instance;
            SetField(selector, "_lanState", DeviceState.Disconnected);
            SetField(selector, "_wwanState", DeviceState.Disconnected);
            SetField(selector, "_wlanState", DeviceState.Connected);
            SetField(selector, "_wlanNetworkName", wlanNetworkName);
            SetField(selector, "_isEnabled", true);
            try
            {
                return (Location)typeof(AutomaticLocationSelector).GetMethod("SelectLocation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(selector, null);
            }
            finally
            {
                SetField(selector, "_isEnabled", false);
            }
        }

        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
