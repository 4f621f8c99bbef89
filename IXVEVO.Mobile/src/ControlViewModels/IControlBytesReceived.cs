/*
 * Pushes the bytes-received value to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlBytesReceived
	{
		void UpdateBytesReceived(string bytesReceived);
	}
}
