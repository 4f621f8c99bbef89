/*
 * Pushes the roaming flag to a control as a bool.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlIsRoaming
	{
		void UpdateIsRoaming(bool isRoaming);
	}
}
