/*
 * Contract telling a control whether the account offers a web dashboard.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlAccountHasWebDashboard
	{
		void UpdateAccountHasWebDashboard(bool accountHasWebDashboard);
	}
}
