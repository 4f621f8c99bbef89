/*
 * Pushes the is-present flag to a control as a bool.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlIsPresent
	{
		void UpdateIsPresent(bool isPresent);
	}
}
