using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The button that starts a device configuration update. Shown for CDMA; usable while the
    /// device is registered and not connected, unless policy locks the mobile broadband
    /// preferences.
    /// </summary>
    public class UpdateConfigButtonViewModel : MobileBroadbandButtonViewModel
    {
        protected override string ButtonText
        {
            get { return Strings.PreferencesMobileBroadbandPageUpdateConfigurationButton; }
        }

        protected override Wwan.TechnologyType ButtonTechnology
        {
            get { return Wwan.TechnologyType.Cdma; }
        }

        protected override bool IsEnabledInState(DeviceState state)
        {
            return state == DeviceState.Ready;
        }
    }
}
