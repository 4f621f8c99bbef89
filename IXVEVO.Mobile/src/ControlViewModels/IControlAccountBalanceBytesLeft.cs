/*
 * Contract for pushing the remaining account byte balance into a control.
 */
using System;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlAccountBalanceBytesLeft
	{
		void UpdateAccountBalanceBytesLeft(UInt64 accountBalanceBytesLeft);
	}
}
