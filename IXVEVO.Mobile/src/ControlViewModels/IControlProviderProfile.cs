/*
 * Pushes a ProviderProfile object to a control through one update method.
 */
using IXVEVO.Mobile.ProviderProfiles;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlProviderProfile
	{
		void UpdateProviderProfile(ProviderProfile providerProfile);
	}
}
