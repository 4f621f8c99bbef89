using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The button that starts the device activation. Shown for CDMA; usable while the device is
    /// registered and not connected, unless policy locks the mobile broadband preferences or
    /// forbids activation.
    /// </summary>
    public class ActivateButtonViewModel : ButtonViewModel, IControlState, IControlTechnology, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile, IPolicyAllowWwanActivation
    {
        private DeviceState _state;
        private Wwan.TechnologyType _technology;
        private bool _allowMbbChangePreferences = true;
        private bool _allowWwanActivation = true;
        private string _mbbProfile;

        public ActivateButtonViewModel()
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

        public void UpdateAllowWwanActivation(bool allowWwanActivation)
        {
            _allowWwanActivation = allowWwanActivation;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            bool isEnabled = (_state == DeviceState.Ready || _state == DeviceState.NotActivated);
            string toolTip = null;

            if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowWwanActivation)
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            Text = Strings.PreferencesMobileBroadbandPageActivateButton;
            IsVisible = (_technology & Wwan.TechnologyType.Cdma) != 0;
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }
    }
}
