/*
 * Pushes the operator name to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlOperatorName
	{
		void UpdateOperatorName(string operatorName);
	}
}
