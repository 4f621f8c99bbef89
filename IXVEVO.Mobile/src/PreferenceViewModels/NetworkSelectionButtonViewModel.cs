using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The button that opens the network selection. Shown for GSM; usable while the device is
    /// registered or searching and not connected, unless the carrier disables manual selection or
    /// policy locks the mobile broadband preferences.
    /// </summary>
    public class NetworkSelectionButtonViewModel : MobileBroadbandButtonViewModel, IControlProviderProfile
    {
        private bool _manualNetworkSelectionDisabled;

        public void UpdateProviderProfile(ProviderProfile providerProfile)
        {
            _manualNetworkSelectionDisabled = providerProfile != null &&
                (providerProfile.CarrierOptions & CarrierOptionsFlags.ManualNetworkSelectionDisabled) != 0;
            UpdateProperties();
        }

        protected override string ButtonText
        {
            get { return Strings.PreferencesMobileBroadbandPageChangeButton; }
        }

        protected override Wwan.TechnologyType ButtonTechnology
        {
            get { return Wwan.TechnologyType.Gsm; }
        }

        protected override bool IsEnabledInState(DeviceState state)
        {
            return IsNetworkSelectionState(state) && !_manualNetworkSelectionDisabled;
        }

        /// <summary>
        /// The states in which the device offers network selection.
        /// </summary>
        internal static bool IsNetworkSelectionState(DeviceState state)
        {
            switch (state)
            {
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                case DeviceState.Searching:
                case DeviceState.NoService:
                case DeviceState.Ready:
                    return true;
            }
            return false;
        }
    }
}
