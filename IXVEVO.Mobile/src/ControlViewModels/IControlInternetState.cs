/*
 * Pushes the shared internet state, a DeviceState, to a control.
 */
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlInternetState
	{
		void UpdateSharedInternetState(DeviceState internetState);
	}
}
