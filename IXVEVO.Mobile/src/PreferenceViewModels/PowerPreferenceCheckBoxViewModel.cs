/*
 * A preference checkbox that hides itself while its device is NotPresent and stays visible in
 * every other device state.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class PowerPreferenceCheckBoxViewModel : PreferenceCheckBoxViewModel
    {
        public PowerPreferenceCheckBoxViewModel(BoolPreference boolPreference)
            : base(boolPreference)
        {
        }

        public void UpdateState(DeviceState state)
        {
            IsVisible = (state != DeviceState.NotPresent);
        }
    }
}
