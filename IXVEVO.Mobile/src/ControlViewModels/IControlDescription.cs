/*
 * Pushes a description string to a control through one update method.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlDescription
	{
		void UpdateDescription(string description);
	}
}
