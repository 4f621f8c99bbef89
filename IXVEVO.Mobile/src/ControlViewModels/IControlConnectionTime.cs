/*
 * Pushes the connection time to a control as a string, not a TimeSpan.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlConnectionTime
	{
		void UpdateConnectionTime(string connectionTime);
	}
}
