/*
 * Pushes the IP address to a control as a string, not an IPAddress.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlIPAddress
	{
		void UpdateIPAddress(string ipAddress);
	}
}
