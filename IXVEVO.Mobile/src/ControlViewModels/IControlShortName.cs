/*
 * Pushes the short name to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlShortName
	{
		void UpdateShortName(string shortName);
	}
}
