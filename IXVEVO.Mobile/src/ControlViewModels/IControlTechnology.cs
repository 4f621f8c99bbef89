/*
 * Pushes the Wwan TechnologyType, imported by using static, to a control.
 */
using static IXVEVO.Mobile.Devices.Wwan;

namespace IXVEVO.Mobile.ControlViewModels
{
	public interface IControlTechnology
	{
		void UpdateTechnology(TechnologyType technology);
	}
}
