/*
 * Contract telling a control whether the account has a balance limit.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlAccountHasBalanceLimit
	{
		void UpdateAccountHasBalanceLimit(bool accountHasBalanceLimit);
	}
}
