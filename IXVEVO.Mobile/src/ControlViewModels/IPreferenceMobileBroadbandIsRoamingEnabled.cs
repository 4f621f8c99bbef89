/*
 * Preference contract handing a control the roaming-enabled BoolPreference object rather than a
 * bool.
 */
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IPreferenceMobileBroadbandIsRoamingEnabled
	{
		void SetIsRoamingEnabled(BoolPreference isRoamingEnabledPreference);
	}
}
