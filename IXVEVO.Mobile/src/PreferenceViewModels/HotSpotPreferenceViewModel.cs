/*
 * Builds a checkbox for the ShutdownStopHotSpot preference that is disabled whenever the hotspot
 * device reports NotPresent. A singleton owner pushes the device's current state once at start-up.
 * It then listens to the device's PropertyChanged event and forwards each later State change to
 * every control in its list that implements IControlState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Resource.Properties;
using System.Linq;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class HotSpotPreferenceCheckBoxViewModel: PreferenceCheckBoxViewModel, IControlState 
    {
        /// <summary>
        /// Until UpdateState is called, this value treats the hotspot as absent.
        /// </summary>
        private DeviceState _hotSpotState = DeviceState.NotPresent;

        public HotSpotPreferenceCheckBoxViewModel(BoolPreference boolPreference)
            : base(boolPreference)
        {
        }

        protected override void UpdateProperties()
        {
            // The base update runs first, so the IsEnabled value computed here is assigned after
            // anything the base sets. Any device state other than NotPresent enables the checkbox.
            base.UpdateProperties();

            Boolean isEnabled = true;

            if(_hotSpotState == DeviceState.NotPresent)
            {
                isEnabled = false;
            }

            IsEnabled = isEnabled;
        }

        #region IControlState Members

        public void UpdateState(DeviceState state)
        {
            _hotSpotState = state;
            UpdateProperties();
        }

        #endregion
    }

    public class HotSpotPreferenceViewModel
    {
        public static readonly HotSpotPreferenceViewModel Instance = new HotSpotPreferenceViewModel();

        public HotSpotPreferenceCheckBoxViewModel HotSpotPreferenceCheckBox { get; private set; }

        /// <summary>
        /// Only entries that implement IControlState receive state updates, because
        /// UpdateControlStates filters with OfType.
        /// </summary>
        private List<ControlViewModel> _controlViewModelList = new List<ControlViewModel>();

        private HotSpotPreferenceViewModel()
        {
            Initialize();
            // Subscribing after Initialize means the list is already filled and the checkbox
            // already holds the current state when the first event arrives.
            Devices.HotSpot.Instance.PropertyChanged += HotSpotPropertyChanged;
        }

        private void Initialize()
        {
            HotSpotPreferenceCheckBox = new HotSpotPreferenceCheckBoxViewModel(HotSpotPreferences.Instance.ShutdownStopHotSpot);
            _controlViewModelList.Add(HotSpotPreferenceCheckBox);

            UpdateControlStates(Devices.HotSpot.Instance.State);
        }

        private void HotSpotPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Events for other properties are ignored, and the state is read again from the device
            // instance rather than taken from the event.
            switch(e.PropertyName)
            {
                case "State":
                    UpdateControlStates(Devices.HotSpot.Instance.State);
                    break;

                default:
                    break;
            }
        }

        private void UpdateControlStates(DeviceState state)
        {
            _controlViewModelList.OfType<IControlState>().ForEach(x => x.UpdateState(state));
        }
    }
}
