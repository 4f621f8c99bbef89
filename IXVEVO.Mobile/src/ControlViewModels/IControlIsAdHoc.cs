/*
 * Pushes the ad hoc flag to a control through one method.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlIsAdHoc
	{
		void UpdateIsAdHoc(bool isAdHoc);
	}
}
