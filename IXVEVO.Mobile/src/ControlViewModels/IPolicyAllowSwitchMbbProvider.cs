/*
 * Policy contract telling a control whether switching MBB provider is allowed.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IPolicyAllowSwitchMbbProvider
	{
		void UpdateAllowSwitchMbbProvider(bool allowSwitchMbbProvider);
	}
}
