/*
 * Preference contract pushing the VPNPreferences.VpnTypes value to a control.
 */
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IPreferenceVpnType
	{
		void UpdateVpnType(VPNPreferences.VpnTypes vpnType);
	}
}
