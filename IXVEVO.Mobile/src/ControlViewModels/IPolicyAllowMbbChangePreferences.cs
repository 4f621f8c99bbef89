/*
 * Policy contract telling a control whether MBB preferences may change.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IPolicyAllowMbbChangePreferences
	{
		void UpdateAllowMbbChangePreferences(bool allowMbbChangePreferences);
	}
}
