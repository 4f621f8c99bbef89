/*
 * Policy contract pushing the MBB profile to a control as a string.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IPolicyMbbProfile
	{
		void UpdateMbbProfile(string mbbProfile);
	}
}
