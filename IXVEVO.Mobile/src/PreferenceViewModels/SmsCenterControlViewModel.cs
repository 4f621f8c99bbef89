using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The SMS center number controls: shown while a GSM module is fitted, since only GSM networks
    /// route messages through an SMS center.
    /// </summary>
    public class SmsCenterControlViewModel : ControlViewModel, IControlModule, IControlTechnology
    {
        private Wwan.ModuleType _module;
        private Wwan.TechnologyType _technology;

        public SmsCenterControlViewModel()
        {
            UpdateProperties();
        }

        public void UpdateModule(Wwan.ModuleType module)
        {
            _module = module;
            UpdateProperties();
        }

        public void UpdateTechnology(Wwan.TechnologyType technology)
        {
            _technology = technology;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            IsVisible = _module != Wwan.ModuleType.None && (_technology & Wwan.TechnologyType.Gsm) != 0;
        }
    }
}
