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
    public class ActivateButtonViewModel : MobileBroadbandButtonViewModel, IPolicyAllowWwanActivation
    {
        private bool _allowWwanActivation = true;

        public void UpdateAllowWwanActivation(bool allowWwanActivation)
        {
            _allowWwanActivation = allowWwanActivation;
            UpdateProperties();
        }

        protected override string ButtonText
        {
            get { return Strings.PreferencesMobileBroadbandPageActivateButton; }
        }

        protected override Wwan.TechnologyType ButtonTechnology
        {
            get { return Wwan.TechnologyType.Cdma; }
        }

        protected override bool IsEnabledInState(DeviceState state)
        {
            return state == DeviceState.Ready || state == DeviceState.NotActivated;
        }

        protected override bool IsLockedByPolicy
        {
            get { return base.IsLockedByPolicy || !_allowWwanActivation; }
        }
    }
}
