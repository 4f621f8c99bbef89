using static IXVEVO.Mobile.Devices.Wwan;

namespace IXVEVO.Mobile.ControlViewModels
{
	/// <summary>
	/// Takes ModuleType from IXVEVO.Mobile.Devices.Wwan, the same namespace as TechnologyType.
	/// </summary>
	public interface IControlModule
	{
		void UpdateModule(ModuleType module);
	}
}
