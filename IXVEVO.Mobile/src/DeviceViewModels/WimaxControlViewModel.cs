/*
 * Wraps the WiMAX device in a single shared view model holding one power button. The button is
 * added to the inherited control list, refreshed through UpdateControls and wired so each click
 * toggles the device's power. Device and policy change handlers are subscribed after setup but act
 * on no property name.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Policies;

namespace IXVEVO.Mobile.DeviceViewModels
{
    public class WimaxControlViewModel : DeviceControlViewModel
    {
        public static readonly WimaxControlViewModel Instance = new WimaxControlViewModel();

        public PowerButtonViewModel PowerButton { get; private set; }

        private WimaxControlViewModel() : base(Wimax.Instance)
        {
            // Setup comes before the event subscriptions, so the button is already listed when any
            // notification arrives.
            Initialize();

            Wimax.Instance.PropertyChanged += WimaxPropertyChanged;
            WimaxPolicies.Instance.PropertyChanged += WimaxPoliciesPropertyChanged;
        }

        private void Initialize()
        {
            PowerButton = new PowerButtonViewModel();

            PowerButton.ButtonClick += PowerButtonClicked;

            ControlViewModelList.Add((PowerButton));

            UpdateControls();
        }

        private void WimaxPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
            }
        }

        private void WimaxPoliciesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AllowWimax":
                    break;
            }
        }
        private void PowerButtonClicked()
        {
            Wimax.Instance.PowerToggle();
        }
        
    }
}
