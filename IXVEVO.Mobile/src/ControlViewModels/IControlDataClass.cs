/*
 * Pushes the data class to a control as a plain string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlDataClass
	{
		void UpdateDataClass(string dataClass);
	}
}
