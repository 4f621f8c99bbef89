/*
 * Pushes the shared network name to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlSharedNetworkName
	{
		void UpdateSharedNetworkName(string networkName);
	}
}
