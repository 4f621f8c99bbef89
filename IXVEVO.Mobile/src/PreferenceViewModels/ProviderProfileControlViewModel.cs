/*
 * Decides the visibility, enablement and tooltip of the provider and profile controls from device
 * state, technology flags, the provider profile's carrier options and two policy values. Each
 * Update method stores its value and recomputes all three properties in UpdateProperties, so the
 * inputs may arrive in any order and the result always reflects the latest of each. Visibility and
 * enablement are computed independently, so the controls can be enabled but hidden, or visible but
 * disabled.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The provider and profile controls of the settings page. Shown for GSM unless the carrier
    /// selects the profile automatically; usable while a device is there and not connected or
    /// busy, unless policy locks the mobile broadband preferences.
    /// </summary>
    public class ProviderProfileControlViewModel : ControlViewModel, IControlState, IControlTechnology, IControlProviderProfile, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile
    {
        private DeviceState _state;
        private Wwan.TechnologyType _technology;
        private bool _isAutomaticProfileSelectionEnabled;
        private bool _allowMbbChangePreferences = true;
        private string _mbbProfile;

        public ProviderProfileControlViewModel()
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
            // A null profile gives false, so the controls show again for GSM.
            _isAutomaticProfileSelectionEnabled = providerProfile != null &&
                (providerProfile.CarrierOptions & CarrierOptionsFlags.AutomaticProfileSelectionEnabled) != 0;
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
            // Starts false, so any state not listed below leaves the controls disabled.
            bool isEnabled = false;
            string toolTip = null;

            // The states in which the device lets the provider be changed.
            switch (_state)
            {
                case DeviceState.Unknown:
                case DeviceState.NoSim:
                case DeviceState.GeneralSimException:
                case DeviceState.GeneralModuleException:
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                case DeviceState.PinRequired:
                case DeviceState.PukRequired:
                case DeviceState.SimLocked:
                case DeviceState.NotActivated:
                case DeviceState.NoConfiguration:
                case DeviceState.Searching:
                case DeviceState.NoService:
                case DeviceState.Ready:
                    isEnabled = true;
                    break;
            }

            // Policy overrides the state check: when preference changes are disallowed or a
            // profile name is set, the controls are disabled with the policy tooltip even in an
            // allowed state.
            if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile))
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            // Technology is a flag set, so any value with the Gsm bit shows the controls (for
            // example Gsm combined with Cdma). Neither state nor policy affects visibility.
            IsVisible = (_technology & Wwan.TechnologyType.Gsm) != 0 && !_isAutomaticProfileSelectionEnabled;
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }
    }
}
