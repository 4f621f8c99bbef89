/*
 * Contract for pushing the account expiration DateTime into a control.
 */
using System;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlAccountExpirationDate
	{
		void UpdateAccountExpirationDate(DateTime accountExpirationDate);
	}
}
