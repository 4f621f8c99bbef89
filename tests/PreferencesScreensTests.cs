using IXVEVO.Mobile.Devices;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// How the automatic connections the preference pages switch on are applied: the mobile
    /// broadband auto-connect of WwanManager and the VPN auto-connect/disconnect of VpnManager,
    /// both started with the program.
    /// </summary>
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
    }
}
