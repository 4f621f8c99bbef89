/*
 * Tests IXVEVO.Mobile's device and view model rules in-process. TestRadio is a PowerDevice whose
 * state the test sets directly, standing in for states the service would report. Each test feeds
 * states, technologies, policies or signal values into a device or view model in a set order, then
 * checks the resulting power flags, texts, tooltips and visibility. The static state-text,
 * network-preference and scan-item helpers are called directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The device and control view model rules of IXVEVO.Mobile that run without the connection
    /// service: power flags per device state, the control view models' state-to-label/visibility/
    /// action rules, signal bars, network preferences and network scan items.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// A folder named for this class keeps its log apart from the one CybeVexTests points
        /// %appdata% at.
        /// </summary>
        static DeviceTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "device-tests"));
        }

        /// <summary>
        /// A power device the test builds itself, standing for a radio whose state the service
        /// reports; PowerToggle counts its calls.
        /// </summary>
        private class TestRadio : PowerDevice
        {
            /// <summary>
            /// The type is fixed at construction, and the WiGig test relies on Type deciding how
            /// NotReady maps to power.
            /// </summary>
            private readonly DeviceType _type;

            public TestRadio(DeviceType type)
            {
                _type = type;
            }

            public int Toggles { get; private set; }

            public override DeviceType Type
            {
                get { return _type; }
            }

            /// <summary>
            /// Report goes through the inherited State setter, which drives IsPowerEnabled, Power,
            /// StateDescription and StateChanged in the tests below.
            /// </summary>
            public void Report(DeviceState state)
            {
                State = state;
            }

            /// <summary>
            /// PowerToggle counts its calls, so the command test can check that PowerToggleCommand
            /// reaches this override exactly once.
            /// </summary>
            public override bool PowerToggle()
            {
                Toggles++;
                return true;
            }

            public override bool PowerOn() { return true; }

            public override bool PowerOff() { return true; }

            public override bool StateIsAllowableInAirplaneMode(DeviceState state) { return false; }
        }

        [Fact]
        public void PowerDeviceStateSetsPowerFlagsAndFiresStateChanged()
        {
            var radio = new TestRadio(DeviceType.Wlan);
            var changes = new List<Device>();
            // Each StateChanged notification is collected here: three reports should give three
            // entries, the first carrying the radio itself.
            radio.StateChanged += device => changes.Add(device);

            radio.Report(DeviceState.Off);
            // In Off the power switch is usable and Power reads false.
            Assert.True(radio.IsPowerEnabled);
            Assert.False(radio.Power);
            Assert.Equal(Strings.CommStateOff, radio.StateDescription);

            radio.Report(DeviceState.Connecting);
            // During Connecting the switch is disabled even though Power already reads true, and
            // it becomes usable again once Connected.
            Assert.False(radio.IsPowerEnabled);
            Assert.True(radio.Power);

            radio.Report(DeviceState.Connected);
            Assert.True(radio.IsPowerEnabled);
            Assert.True(radio.Power);

            Assert.Equal(3, changes.Count);
            Assert.Same(radio, changes[0]);
        }

        [Fact]
        public void WiGigTreatsNotReadyAsOffOthersAsOn()
        {
            var wigig = new TestRadio(DeviceType.WiGig);
            var wlan = new TestRadio(DeviceType.Wlan);

            // The same NotReady state gives Power false for WiGig but true for Wlan, and for Wlan
            // the switch stays disabled.
            wigig.Report(DeviceState.NotReady);
            wlan.Report(DeviceState.NotReady);

            Assert.False(wigig.Power);
            Assert.True(wlan.Power);
            Assert.False(wlan.IsPowerEnabled);
        }

        [Fact]
        public void PowerDeviceRejectsAStateWithoutPowerRule()
        {
            var radio = new TestRadio(DeviceType.Wlan);

            // Detected has no power rule, so reporting it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => radio.Report(DeviceState.Detected));
        }

        [Fact]
        public void PoweredOffIsHandledAsOff()
        {
            // The service's report that the modem was powered off: shown as Off, power switch
            // usable, and powering on to Ready connects again where auto connect is chosen.
            var modem = new TestRadio(DeviceType.Wwan);
            var autoConnect = new WwanAutoConnect();
            // A first Ready call is made before the power-off; after PoweredOff returns false, the
            // next Ready is expected to return true again.
            autoConnect.ShouldAutoConnect(DeviceState.Ready, true);

            modem.Report(DeviceState.PoweredOff);

            Assert.False(modem.Power);
            Assert.True(modem.IsPowerEnabled);
            Assert.Equal(Strings.CommStateOff, modem.StateDescription);
            Assert.False(autoConnect.ShouldAutoConnect(DeviceState.PoweredOff, true));
            Assert.True(autoConnect.ShouldAutoConnect(DeviceState.Ready, true));
        }

        [Fact]
        public void ProfileSwitchDeferredByAnErrorWaitsForReadyUnlessTheModemPowersOff()
        {
            const uint ProfileSwitchingError = 0xA3010C1B;
            var switching = new WwanAutoProfileSwitching();

            // An error while Searching gives false, which defers the switch, and the Ready that
            // follows then gives true.
            Assert.False(switching.ShouldTryAutoSelectNextProfileOnError(ProfileSwitchingError, DeviceState.Searching));
            Assert.True(switching.ShouldTryAutoSelectNextProfile(DeviceState.Ready));

            // The switch is deferred again, but this time Off comes before Ready, so the deferral
            // is dropped and Ready gives false.
            Assert.False(switching.ShouldTryAutoSelectNextProfileOnError(ProfileSwitchingError, DeviceState.Searching));
            Assert.False(switching.ShouldTryAutoSelectNextProfile(DeviceState.Off));
            Assert.False(switching.ShouldTryAutoSelectNextProfile(DeviceState.Ready));
        }

        [Fact]
        public void PowerToggleCommandTogglesTheDevice()
        {
            var radio = new TestRadio(DeviceType.Bluetooth);

            // Executing the command with a null parameter is expected to call PowerToggle once.
            radio.PowerToggleCommand.Execute(null);

            Assert.Equal(1, radio.Toggles);
        }

        [Fact]
        public void ProviderProfileSelectorShownForGsmAndLockedByPolicy()
        {
            var profiles = new System.Collections.ObjectModel.ObservableCollection<ProviderProfile> { new ProviderProfile { ProviderName = "Carrier" } };
            // Visibility depends on state, technology and the current profile together: Ready
            // alone keeps the selector hidden until the technology is Gsm.
            var selector = new ProviderProfileSelectorViewModel(profiles);

            selector.UpdateState(DeviceState.Ready);
            Assert.False(selector.IsVisible);

            selector.UpdateTechnology(Wwan.TechnologyType.Gsm);
            Assert.True(selector.IsVisible);
            Assert.True(selector.IsEnabled);

            // A policy that forbids switching providers disables the selector and uses the policy
            // message as its tooltip. Switching is allowed again before the next step, so that
            // later checks are not affected by the policy.
            selector.UpdateAllowSwitchMbbProvider(false);
            Assert.False(selector.IsEnabled);
            Assert.Equal(Strings.OBRANOPolicyMessage, selector.ToolTip);
            selector.UpdateAllowSwitchMbbProvider(true);

            // A current profile with automatic profile selection hides the selector.
            selector.UpdateCurrentProviderProfile(new ProviderProfile { CarrierOptions = CarrierOptionsFlags.AutomaticProfileSelectionEnabled });
            Assert.False(selector.IsVisible);

            selector.UpdateCurrentProviderProfile(profiles[0]);
            // Back on a plain profile, Connected shows the selector but disables it, with the
            // current profile as the selected value.
            selector.UpdateState(DeviceState.Connected);
            Assert.True(selector.IsVisible);
            Assert.False(selector.IsEnabled);
            Assert.Same(profiles[0], selector.SelectedValue);
        }

        [Fact]
        public void WaitIndicatorShownDuringTransitions()
        {
            var wait = new WaitIndicatorControlViewModel();

            // Connecting shows the indicator and Connected hides it again.
            wait.UpdateState(DeviceState.Connecting);
            Assert.True(wait.IsVisible);

            wait.UpdateState(DeviceState.Connected);
            Assert.False(wait.IsVisible);
        }

        [Fact]
        public void StateTextsOfTheDevices()
        {
            Assert.Equal(Strings.CommStatePinRequired, Device.CommStateToString(DeviceState.SimLocked));
            Assert.Equal(Strings.CommStateSimNetworkReject, Device.CommStateToString(DeviceState.ImsiSwitchingFailed));
            Assert.Equal(Strings.ShortCommStateNoSim, Device.DeviceStateToShortString(DeviceState.NoSim));
            // Unstable has no resource text here: the expected text is the enum name itself.
            Assert.Equal("Unstable", Device.CommStateToString(DeviceState.Unstable));
        }

        [Fact]
        public void WwanSignalBarsShowOnlyWhileRegistered()
        {
            var bars = new WwanSignalStrengthBarsViewModel();

            // Bars set before any registered state leave the control hidden but still set the
            // tooltip, and 4 gives the excellent text.
            bars.UpdateSignalStrengthBars(4);
            Assert.False(bars.IsVisible);
            Assert.Equal(Strings.SignalStrengthExcellent, bars.ToolTip);

            bars.UpdateState(DeviceState.Connected);
            Assert.True(bars.IsVisible);
            Assert.Equal(4u, bars.Bars);

            // A value of 7 is expected to give the no-signal tooltip.
            bars.UpdateSignalStrengthBars(7);
            Assert.Equal(Strings.SignalStrengthNoSignal, bars.ToolTip);

            // Searching hides the bars again.
            bars.UpdateState(DeviceState.Searching);
            Assert.False(bars.IsVisible);
        }

        [Fact]
        public void NetworkPreferencesOfferedPerModuleAndTechnology()
        {
            // Only the Type of each offered preference is compared, in order. Gobi3000 with Gsm
            // offers the GSM 2G and 3G types. GobiLTE with Cdma and GobiLTE_VZW with Gsm both
            // offer CDMA 3G and LTE, so for the VZW module the Gsm argument brings no GSM types.
            var gsm = NetworkPreference.GetSupportedNetworkPreferenceTypesList(Wwan.ModuleType.Gobi3000, Wwan.TechnologyType.Gsm).Select(p => p.Type).ToArray();
            var cdmaLte = NetworkPreference.GetSupportedNetworkPreferenceTypesList(Wwan.ModuleType.GobiLTE, Wwan.TechnologyType.Cdma).Select(p => p.Type).ToArray();
            var vzw = NetworkPreference.GetSupportedNetworkPreferenceTypesList(Wwan.ModuleType.GobiLTE_VZW, Wwan.TechnologyType.Gsm).Select(p => p.Type).ToArray();

            Assert.Equal(new[] { NetworkPreferenceTypes.Automatic, NetworkPreferenceTypes.Gsm2G, NetworkPreferenceTypes.Gsm3G }, gsm);
            Assert.Equal(new[] { NetworkPreferenceTypes.Automatic, NetworkPreferenceTypes.Cdma3G, NetworkPreferenceTypes.LTE }, cdmaLte);
            Assert.Equal(new[] { NetworkPreferenceTypes.Automatic, NetworkPreferenceTypes.Cdma3G, NetworkPreferenceTypes.LTE }, vzw);

            // Cdma3G falls in the ThirdGeneration class.
            Assert.Equal(NetworkPreferenceClass.ThirdGeneration, new NetworkPreference(NetworkPreferenceTypes.Cdma3G).Class);
            Assert.Equal(Strings.NetworkPreferenceTypeGsmSecondGeneration, new NetworkPreference(NetworkPreferenceTypes.Cdma2G).ToString());
        }

        [Fact]
        public void NetworkScanItemStateBitsAndDataClassGenerations()
        {
            // The state is a set of flags: an item without Home counts as roaming, and Registered
            // and Forbidden are each read from their own bit.
            var home = new NetworkSelectionScanItem("310410", "Home net", NetworkSelectionScanItemState.Home | NetworkSelectionScanItemState.Visible | NetworkSelectionScanItemState.Registered, DataClassType.Hsdpa);
            var roaming = new NetworkSelectionScanItem("23415", "Visited", NetworkSelectionScanItemState.Visible | NetworkSelectionScanItemState.Forbidden, DataClassType.Lte);

            Assert.False(home.IsRoaming);
            Assert.True(home.IsRegistered);
            Assert.True(roaming.IsRoaming);
            Assert.True(roaming.IsForbidden);

            // Is3G and Is4G classify data classes: Hsdpa counts as 3G, Lte as 4G, and Edge is not
            // 3G.
            Assert.True(NetworkSelectionScanItem.Is3G(DataClassType.Hsdpa));
            Assert.True(NetworkSelectionScanItem.Is4G(DataClassType.Lte));
            Assert.False(NetworkSelectionScanItem.Is3G(DataClassType.Edge));
        }
    }
}
