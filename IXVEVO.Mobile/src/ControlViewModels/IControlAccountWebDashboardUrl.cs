/*
 * Contract for pushing the account's web dashboard Uri into a control.
 */
using System;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlAccountWebDashboardUrl
	{
		void UpdateAccountWebDashboardUrl(Uri accountWebDashboardUrl);
	}
}
