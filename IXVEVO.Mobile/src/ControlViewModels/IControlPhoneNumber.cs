/*
 * Pushes the phone number to a control as a plain string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlPhoneNumber
	{
		void UpdatePhoneNumber(string phoneNumber);
	}
}
