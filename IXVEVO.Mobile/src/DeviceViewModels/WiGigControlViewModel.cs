/*
 * Exposes the WiGig device through a single shared instance with a power button, an action button
 * and a state label. All three are registered in the inherited control list and refreshed once
 * through UpdateControls. The power button toggles the device's power. The action button asks the
 * device to raise a prompt for launching the WiGig utility. Handlers for device and policy
 * property changes are attached but take no action for any property name.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Policies;

namespace IXVEVO.Mobile.DeviceViewModels
{
    public class WiGigControlViewModel : DeviceControlViewModel
    {
        public static readonly WiGigControlViewModel Instance = new WiGigControlViewModel();

        public WiGigPowerButtonViewModel PowerButton { get; private set; }
        public WiGigActionButtonViewModel ActionButton { get; private set; }
        public WiGigStateLabelViewModel WiGigStateLabel { get; private set; }

        private WiGigControlViewModel() : base(WiGig.Instance)
        {
            // Setup runs before the subscriptions, so all three controls are listed before any
            // notification can arrive.
            Initialize();

            WiGig.Instance.PropertyChanged += WiGigPropertyChanged;
            WiGigPolicies.Instance.PropertyChanged += WiGigPoliciesPropertyChanged;
        }

        private void Initialize()
        {
            PowerButton = new WiGigPowerButtonViewModel();
            ActionButton = new WiGigActionButtonViewModel();
            WiGigStateLabel = new WiGigStateLabelViewModel();

            PowerButton.ButtonClick += PowerButtonClicked;
            ActionButton.ButtonClick += ActionButtonClicked;

            ControlViewModelList.Add((PowerButton));
            ControlViewModelList.Add((ActionButton));
            ControlViewModelList.Add((WiGigStateLabel));

            UpdateControls();
        }

        private void WiGigPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
            }
        }

        private void WiGigPoliciesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AllowWiGig":
                    break;
            }
        }
        private void PowerButtonClicked()
        {
            WiGig.Instance.PowerToggle();
        }
        private void ActionButtonClicked()
        {
            // The request is handed to the device through FireUiPrompt with the LaunchWiGigUtility
            // type rather than acting on the UI here.
            WiGig.Instance.FireUiPrompt(WiGig.UiPromptType.LaunchWiGigUtility);
        }
    }
}
