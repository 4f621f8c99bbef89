/*
 * Tells a control whether a network is available, as a bool.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlIsNetworkAvailable
	{
		void UpdateIsNetworkAvailable(bool isNetworkAvailable);
	}
}
