/*
 * Contract telling a control whether the account has an expiration date.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlAccountHasExpirationDate
	{
		void UpdateAccountHasExpirationDate(bool accountHasExpirationDate);
	}
}
