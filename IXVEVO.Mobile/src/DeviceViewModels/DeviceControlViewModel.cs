/*
 * Base view model that keeps a list of control view models in step with one Device. The
 * constructor creates five label controls, adds them to ControlViewModelList and then subscribes
 * to the device's PropertyChanged. Each change is routed by property name to an Update method,
 * which hands the new value to every control in the list that implements the matching interface.
 * Subclasses may append their own controls to the list and must call UpdateControls once to push
 * the initial values, because the constructor does not.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.DeviceViewModels
{
    public abstract class DeviceControlViewModel
    {
        private Device _device;

        /// <summary>
        /// A null device is stored without a check and then fails with a NullReferenceException at
        /// the subscription below.
        /// </summary>
        protected DeviceControlViewModel(Device device)
        {
            _device = device;

            // The list is filled before subscribing, so a change event arriving afterwards finds
            // all five labels in place.
            Initialize();

            _device.PropertyChanged += DevicePropertyChanged;
        }

        public NameLabelViewModel NameLabel { get; private set; }
        public ShortNameLabelViewModel ShortNameLabel { get; private set; }
        public StateLabelViewModel StateLabel { get; private set; }
        public DescriptionLabelViewModel DescriptionLabel { get; private set; }
        public IsPresentControlViewModel IsPresentControl { get; private set; }

        /// <summary>
        /// Controls are matched by interface, not by position. A control that implements several
        /// interfaces, for example IControlName and IControlState, receives each matching update.
        /// </summary>
        protected List<ControlViewModel> ControlViewModelList = new List<ControlViewModel>();

        /// <summary>
        /// Pushes all five device values at once. Controls added to the list after this call see
        /// values only on the next property change or the next UpdateControls.
        /// </summary>
        protected void UpdateControls()
        {
            UpdateControlName(_device.Name);
            UpdateControlShortName(_device.ShortName);
            UpdateControlStates(_device.State);
            UpdateControlDescription(_device.Description);
            UpdateControlIsPresent(_device.IsPresent);
        }

        private void Initialize()
        {
            this.NameLabel = new NameLabelViewModel();
            this.ShortNameLabel = new ShortNameLabelViewModel();
            this.StateLabel = new StateLabelViewModel();
            this.DescriptionLabel = new DescriptionLabelViewModel();
            this.IsPresentControl = new IsPresentControlViewModel();

            this.ControlViewModelList.Add(this.NameLabel);
            this.ControlViewModelList.Add(this.ShortNameLabel);
            this.ControlViewModelList.Add(this.StateLabel);
            this.ControlViewModelList.Add(this.DescriptionLabel);
            this.ControlViewModelList.Add(this.IsPresentControl);
        }

        private void DevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names without a case here are ignored, so a new Device property reaches the
            // controls only once a case is added for it.
            switch (e.PropertyName)
            {
                case Device.PropertyNames.PropertyName_Name:
                    UpdateControlName(_device.Name);
                    break;
                case Device.PropertyNames.PropertyName_ShortName:
                    UpdateControlShortName(_device.ShortName);
                    break;
                case Device.PropertyNames.PropertyName_State:
                    UpdateControlStates(_device.State);
                    break;
                case Device.PropertyNames.PropertyName_Description:
                    UpdateControlDescription(_device.Description);
                    break;
                case Device.PropertyNames.PropertyName_IsPresent:
                    UpdateControlIsPresent(_device.IsPresent);
                    break;
            }
        }

        private void UpdateControlName(string name)
        {
            this.ControlViewModelList.OfType<IControlName>()
                .ForEach(x => x.UpdateName(name));
        }

        private void UpdateControlShortName(string shortName)
        {
            this.ControlViewModelList.OfType<IControlShortName>()
                .ForEach(x => x.UpdateShortName(shortName));
        }

        private void UpdateControlStates(DeviceState state)
        {
            this.ControlViewModelList.OfType<IControlState>()
                .ForEach(x => x.UpdateState(state));
        }

        private void UpdateControlDescription(string description)
        {
            this.ControlViewModelList.OfType<IControlDescription>()
                .ForEach(x => x.UpdateDescription(description));
        }

        private void UpdateControlIsPresent(bool isPresent)
        {
            this.ControlViewModelList.OfType<IControlIsPresent>()
                .ForEach(x => x.UpdateIsPresent(isPresent));
        }
    }
}
