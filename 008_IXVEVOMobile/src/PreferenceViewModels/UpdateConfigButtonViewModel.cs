using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The button that starts a device configuration update. Shown for CDMA; usable while the
    /// device is registered and not connected, unless policy locks the mobile broadband
    /// preferences.
    /// </summary>
    public class UpdateConfigButtonViewModel : ButtonViewModel, IControlState, IControlTechnology, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile
    {
        private DeviceState _state;
        private Wwan.TechnologyType _technology;
        private bool _allowMbbChangePreferences = true;
        private string _mbbProfile;

        public UpdateConfigButtonViewModel()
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

        protected virtual string ButtonText
        {
            get { return Strings.PreferencesMobileBroadbandPageUpdateConfigurationButton; }
        }

        private void UpdateProperties()
        {
            bool isEnabled = (_state == DeviceState.Ready);
            string toolTip = null;

            if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile))
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            Text = ButtonText;
            IsVisible = (_technology & Wwan.TechnologyType.Cdma) != 0;
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }
    }
}
