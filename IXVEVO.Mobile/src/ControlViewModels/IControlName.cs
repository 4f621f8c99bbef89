/*
 * Pushes a name string to a control through one update method.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlName
	{
		void UpdateName(string name);
	}
}
