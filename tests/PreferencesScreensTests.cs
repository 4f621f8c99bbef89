using System.Reflection;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.PreferenceViewModels;
using Microsoft.Win32;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// How the automatic connections the preference pages switch on are applied: the mobile
    /// broadband auto-connect of WwanManager and the VPN auto-connect/disconnect of VpnManager,
    /// both started with the program; the VPN page's auto-connect choice against the policy. Runs
    /// with the other registry tests, one at a time.
    /// </summary>
    [Collection(nameof(PreferencesLocationsTests))]
    public class PreferencesScreensTests
    {
        [Fact]
        public void MobileBroadbandAutoConnectsOnceEachTimeTheDeviceBecomesReady()
        {
            WwanAutoConnect autoConnect = new WwanAutoConnect();

            // At start a device already ready is connected once.
            Assert.True(autoConnect.ShouldAutoConnect(DeviceState.Ready, true));
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Ready, true));

            // Ready again after searching connects again; a connection lost does not re-arm.
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Searching, true));
            Assert.True(autoConnect.ShouldAutoConnect(DeviceState.Ready, true));
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Disconnected, true));
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Ready, true));

            // The preference turned off drops a pending connect.
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Searching, true));
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Searching, false));
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.Ready, true));
        }

        [Fact]
        public void VpnFollowsTheMobileBroadbandConnectionAsPreferenceOrPolicyAsk()
        {
            VpnAutoConnectDisconnect vpn = new VpnAutoConnectDisconnect();

            // No disconnect without a mobile broadband connection seen first.
            Assert.False(vpn.ShouldPerformAutoDisconnect(DeviceState.Disconnected, DeviceState.Connected));

            Assert.False(vpn.ShouldPerformAutoConnect(DeviceState.Connected, DeviceState.Disconnected, false, false));
            Assert.True(vpn.ShouldPerformAutoConnect(DeviceState.Connected, DeviceState.Disconnected, true, false));
            Assert.True(vpn.ShouldPerformAutoConnect(DeviceState.Connected, DeviceState.Disconnected, false, true));
            Assert.False(vpn.ShouldPerformAutoConnect(DeviceState.Connected, DeviceState.Connected, true, true));

            // Mobile broadband dropping takes the VPN down once.
            Assert.True(vpn.ShouldPerformAutoDisconnect(DeviceState.Disconnected, DeviceState.Connected));
            Assert.False(vpn.ShouldPerformAutoDisconnect(DeviceState.Disconnected, DeviceState.Connected));
        }

        [Fact]
        public void VpnAutoConnectIsTheUsersChoiceUnlessThePolicyEnforcesIt()
        {
            VpnAutoConnectCheckBoxViewModel checkBox = VPNPreferencesViewModel.Instance.AutoConnectCheckBox;
            try
            {
                checkBox.IsChecked = false;
                Assert.False(VpnPolicies.Instance.EnforceVPN);
                Assert.True(VpnPolicies.Instance.AllowVPN);
                Assert.False(checkBox.IsChecked);
                Assert.True(checkBox.IsEnabled);

                SetEnforceVpnPolicy(1);
                Assert.True(VpnPolicies.Instance.EnforceVPN);
                Assert.True(checkBox.IsChecked);
                Assert.False(checkBox.IsEnabled);
            }
            finally
            {
                SetEnforceVpnPolicy(null);
                TestRegistry.DeleteUserValues("VpnAutoConnect");
            }
        }

        /// <summary>
        /// Writes (or removes) the administrator's EnforceVPN and raises the policy key's change
        /// notification, the Windows API that Mono lacks.
        /// </summary>
        static void SetEnforceVpnPolicy(int? value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TestRegistry.MachineKey))
            {
                if (value.HasValue)
                {
                    key.SetValue("EnforceVPN", value.Value, RegistryValueKind.DWord);
                }
                else
                {
                    key.DeleteValue("EnforceVPN", false);
                }
            }
            object watcher = typeof(PolicyWatcher).GetField("_machineWatcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PolicyWatcher.Instance);
            ((System.Delegate)typeof(RegistryWatcher).GetField("RegistryChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(watcher)).DynamicInvoke();
        }
    }
}
