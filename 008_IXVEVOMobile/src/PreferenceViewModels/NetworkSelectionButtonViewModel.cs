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
    public class NetworkSelectionButtonViewModel : ButtonViewModel, IControlState, IControlTechnology, IControlProviderProfile, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile
    {
        private DeviceState _state;
        private Wwan.TechnologyType _technology;
        private bool _manualNetworkSelectionDisabled;
        private bool _allowMbbChangePreferences = true;
        private string _mbbProfile;

        public NetworkSelectionButtonViewModel()
        {
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        public void UpdateTechnology(Wwan.TechnologyType technology)
        {
            _technology = technology;
            UpdateProperties();
        }

        public void UpdateProviderProfile(ProviderProfile providerProfile)
        {
            _manualNetworkSelectionDisabled = providerProfile != null &&
                (providerProfile.CarrierOptions & CarrierOptionsFlags.ManualNetworkSelectionDisabled) != 0;
            UpdateProperties();
        }

        public void UpdateAllowMbbChangePreferences(bool allowMbbChangePreferences)
        {
            _allowMbbChangePreferences = allowMbbChangePreferences;
            UpdateProperties();
        }

        public void UpdateMbbProfile(string mbbProfile)
        {
            _mbbProfile = mbbProfile;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            bool isEnabled = false;
            string toolTip = null;

            // The states in which the device offers network selection.
            switch (_state)
            {
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                case DeviceState.Searching:
                case DeviceState.NoService:
                case DeviceState.Ready:
                    isEnabled = !_manualNetworkSelectionDisabled;
                    break;
            }

            if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile))
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            Text = Strings.PreferencesMobileBroadbandPageChangeButton;
            IsVisible = (_technology & Wwan.TechnologyType.Gsm) != 0;
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }
    }
}
