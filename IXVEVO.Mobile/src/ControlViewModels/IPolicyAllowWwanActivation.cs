/*
 * Policy contract telling a control whether WWAN activation is allowed.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IPolicyAllowWwanActivation
	{
		void UpdateAllowWwanActivation(bool allowWwanActivation);
	}
}
