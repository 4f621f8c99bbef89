/*
 * Pushes the bytes-sent value to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlBytesSent
	{
		void UpdateBytesSent(string bytesSent);
	}
}
