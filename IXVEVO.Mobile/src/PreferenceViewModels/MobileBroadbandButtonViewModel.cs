using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// What the mobile broadband page's buttons share: shown for the technology a button names,
    /// usable in the device states it allows, and disabled with the policy tooltip while policy
    /// locks the mobile broadband preferences.
    /// </summary>
    public abstract class MobileBroadbandButtonViewModel : ButtonViewModel, IControlState, IControlTechnology, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile
    {
        private DeviceState _state;
        private Wwan.TechnologyType _technology;
        private bool _allowMbbChangePreferences = true;
        private string _mbbProfile;

        protected MobileBroadbandButtonViewModel()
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

        protected abstract string ButtonText { get; }

        /// <summary>
        /// The technology the button is shown for.
        /// </summary>
        protected abstract Wwan.TechnologyType ButtonTechnology { get; }

        /// <summary>
        /// Whether the device state lets the button be used, policy aside.
        /// </summary>
        protected abstract bool IsEnabledInState(DeviceState state);

        protected virtual bool IsLockedByPolicy
        {
            get { return !_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile); }
        }

        protected void UpdateProperties()
        {
            bool isEnabled = IsEnabledInState(_state);
            string toolTip = null;

            if (IsLockedByPolicy)
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            Text = ButtonText;
            IsVisible = (_technology & ButtonTechnology) != 0;
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }
    }
}
