/*
 * Pushes the signal strength bar count, unsigned, to a control.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlSignalStrengthBars
	{
		void UpdateSignalStrengthBars(uint signalStrengthBars);
	}
}
