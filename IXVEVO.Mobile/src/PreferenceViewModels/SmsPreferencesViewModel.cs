/*
 * Keeps the SMS center control view model aligned with the WWAN device. A singleton creates the
 * control and pushes the device's current technology and module to it. It then subscribes to the
 * device's PropertyChanged event and forwards each later Module or Technology change to the listed
 * controls that implement IControlModule or IControlTechnology.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class SmsPreferencesViewModel
    {
        public static readonly SmsPreferencesViewModel Instance = new SmsPreferencesViewModel();

        public SmsCenterControlViewModel SmsCenterControl { get; private set; }

        private List<ControlViewModel> _controlViewModelList = new List<ControlViewModel>();

        private SmsPreferencesViewModel()
        {
            Initialize();
            // Subscribing after Initialize means the control already holds the initial values when
            // the first event arrives.
            Wwan.Instance.PropertyChanged += WwanPropertyChanged;
        }

        private void Initialize()
        {
            SmsCenterControl = new SmsCenterControlViewModel();
            _controlViewModelList.Add(SmsCenterControl);

            // At start-up technology is pushed before module; later, events deliver each value on
            // its own, in whatever order the device raises them.
            UpdateControlTechnology(Wwan.Instance.Technology);
            UpdateControlModule(Wwan.Instance.Module);
        }

        private void WwanPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "Module":
                    UpdateControlModule(Wwan.Instance.Module);
                    break;

                case "Technology":
                    UpdateControlTechnology(Wwan.Instance.Technology);
                    break;

                default:
                    break;
            }
        }

        private void UpdateControlModule(Wwan.ModuleType module)
        {
            // OfType filters the list, so a control without the interface is skipped rather than
            // causing a cast failure.
            _controlViewModelList.OfType<IControlModule>().ForEach(x => x.UpdateModule(module));
        }

        private void UpdateControlTechnology(Wwan.TechnologyType technology)
        {
            _controlViewModelList.OfType<IControlTechnology>().ForEach(x => x.UpdateTechnology(technology));
        }
    }
}
