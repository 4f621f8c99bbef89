/*
 * Pushes the network name to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlNetworkName
	{
		void UpdateNetworkName(string networkName);
	}
}
