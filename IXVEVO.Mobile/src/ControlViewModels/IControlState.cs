/*
 * Pushes the device state, a DeviceState value, to a control.
 */
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlState
	{
		void UpdateState(DeviceState state);
	}
}
