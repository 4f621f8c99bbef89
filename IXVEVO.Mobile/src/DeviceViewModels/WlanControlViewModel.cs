/*
 * Binds the WLAN device to six controls held in the inherited control list of a single shared
 * instance: IP address, power button, action button, network name, ad hoc indicator and signal
 * bars. Initialize creates and registers them, then seeds each from the current WLAN values and
 * the network availability flag before any handler is attached. Later WLAN and availability
 * notifications are matched by property name. Each one is pushed through a small update method to
 * every listed control implementing the matching interface. Button clicks toggle power, or connect
 * and disconnect according to the device state.
 */
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Policies;

namespace IXVEVO.Mobile.DeviceViewModels
{
    public class WlanControlViewModel : DeviceControlViewModel
    {
        /// <summary>
        /// The static initializer builds this once, and the private constructor stops other code
        /// from creating a second copy with its own subscriptions.
        /// </summary>
        public static readonly WlanControlViewModel Instance = new WlanControlViewModel();

        public IPAddressLabelViewModel IPAddressLabel { get; private set; }
        public PowerButtonViewModel PowerButton { get; private set; }
        public WlanActionButtonViewModel ActionButton { get; private set; }
        public NetworkNameLabelViewModel NetworkNameLabel { get; private set; }
        public IsAdHocControlViewModel IsAdHoc { get; private set; }
        public WlanSignalStrengthBarsViewModel SignalStrengthBars { get; private set; }

        private WlanControlViewModel() : base(Wlan.Instance)
        {
            // Seeding before subscribing means the handlers only ever deliver changes on top of a
            // control list that is already populated.
            Initialize();

            Wlan.Instance.PropertyChanged += WlanPropertyChanged;
            All.Instance.PropertyChanged += AllPropertyChanged;
            WlanPolicies.Instance.PropertyChanged += WlanPoliciesPropertyChanged;
        }

        private void Initialize()
        {
            IPAddressLabel = new IPAddressLabelViewModel();
            PowerButton = new PowerButtonViewModel();
            ActionButton = new WlanActionButtonViewModel();
            NetworkNameLabel = new NetworkNameLabelViewModel();
            IsAdHoc = new IsAdHocControlViewModel();
            SignalStrengthBars = new WlanSignalStrengthBarsViewModel();

            PowerButton.ButtonClick += PowerButtonClicked;
            ActionButton.ButtonClick += ActionButtonClicked;

            ControlViewModelList.Add(IPAddressLabel);
            ControlViewModelList.Add(PowerButton);
            ControlViewModelList.Add(ActionButton);
            ControlViewModelList.Add(NetworkNameLabel);
            ControlViewModelList.Add(IsAdHoc);
            ControlViewModelList.Add(SignalStrengthBars);

            UpdateControls();
            UpdateControlIPAddress(Wlan.Instance.IpAddress);
            UpdateControlNetworkName(Wlan.Instance.NetworkName);
            // Controls receive a boolean, not the BSS type. An Independent basic service set, the
            // 802.11 term for an ad hoc network, gives true, and any other type gives false.
            UpdateControlIsAdHoc(Wlan.Instance.NetworkType == Wlan.Dot11BssType.Independent);
            UpdateControlSignalStrength(Wlan.Instance.SignalStrengthBars);
            UpdateControlIsNetworkAvailable(All.Instance.IsNetworkAvailable);
        }

        private void WlanPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IpAddress":
                    UpdateControlIPAddress(Wlan.Instance.IpAddress);
                    break;
                case "NetworkName":
                    UpdateControlNetworkName(Wlan.Instance.NetworkName);
                    break;
                // A NetworkType change is reduced to the same ad hoc flag as in Initialize, so
                // both paths must keep the same comparison.
                case "NetworkType":
                    UpdateControlIsAdHoc(Wlan.Instance.NetworkType == Wlan.Dot11BssType.Independent);
                    break;
                case "SignalStrengthBars":
                    UpdateControlSignalStrength(Wlan.Instance.SignalStrengthBars);
                    break;
            }
        }

        /// <summary>
        /// Network availability comes from the shared All instance rather than from the WLAN
        /// device, so this handler refreshes it independently of WLAN property changes.
        /// </summary>
        private void AllPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsNetworkAvailable":
                    UpdateControlIsNetworkAvailable(All.Instance.IsNetworkAvailable);
                    break;
            }
        }

        private void WlanPoliciesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AllowWLAN":
                    break;
            }
        }

        private void UpdateControlIPAddress(string ipAddress)
        {
            // Each update method has the same shape: OfType picks the controls implementing one
            // interface, and the ForEach extension calls that interface's update method. A control
            // implementing several interfaces therefore receives each value.
            ControlViewModelList.OfType<IControlIPAddress>().
                                 ForEach(x => x.UpdateIPAddress(ipAddress));
        }

        private void UpdateControlIsNetworkAvailable(bool isNetworkAvailable)
        {
            ControlViewModelList.OfType<IControlIsNetworkAvailable>().
                                 ForEach(x => x.UpdateIsNetworkAvailable(isNetworkAvailable));
        }

        private void UpdateControlNetworkName(string networkName)
        {
            ControlViewModelList.OfType<IControlNetworkName>().
                                 ForEach(x => x.UpdateNetworkName(networkName));
        }

        private void UpdateControlIsAdHoc(bool isAdHoc)
        {
            ControlViewModelList.OfType<IControlIsAdHoc>().
                                 ForEach(x => x.UpdateIsAdHoc(isAdHoc));
        }

        private void UpdateControlSignalStrength(uint signalStrengthBars)
        {
            ControlViewModelList.OfType<IControlSignalStrengthBars>().
                                 ForEach(x => x.UpdateSignalStrengthBars(signalStrengthBars));
        }
        private void PowerButtonClicked()
        {
            Wlan.Instance.PowerToggle();
        }

        private void ActionButtonClicked()
        {
            // Connected, Discovering and AdhocFormed disconnect, while Disconnected and Ready
            // connect. Authenticating is listed with no action, as is any unlisted state, so a
            // click during authentication has no effect.
            switch (Wlan.Instance.State)
            {
                case DeviceState.Connected:
                case DeviceState.Discovering:
                case DeviceState.AdhocFormed:
                    Wlan.Instance.Disconnect();
                    break;

                case DeviceState.Disconnected:
                case DeviceState.Ready:
                    Wlan.Instance.Connect();
                    break;

                case DeviceState.Authenticating:
                    break;
            }
        }

    }
}
