/*
 * Drives the VPN device's controls from a single shared instance. It creates an IP address label,
 * an action button and a network name label, and registers them in the inherited control list. It
 * seeds them from the current VPN values, network availability and the VPN type preference. Change
 * notifications from those three sources are matched by property name. Each match goes to an
 * update method that pushes the new value to every listed control implementing the matching
 * interface. Pressing the action button connects or disconnects the VPN depending on its current
 * state.
 */
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Preferences;
using VPNPreferences = IXVEVO.Mobile.Preferences.VPNPreferences;

namespace IXVEVO.Mobile.DeviceViewModels
{
    public class VpnControlViewModel : DeviceControlViewModel
    {
        /// <summary>
        /// The private constructor makes this static field the only instance; it is built the first
        /// time the type is used.
        /// </summary>
        public static readonly VpnControlViewModel Instance = new VpnControlViewModel();

        public IPAddressLabelViewModel IPAddressLabel { get; private set; }
        public VpnActionButtonViewModel ActionButton { get; set; }
        public NetworkNameLabelViewModel NetworkNameLabel { get; private set; }
        public VPNPreferences.VpnTypes VpnType { get; private set; }

        private VpnControlViewModel() : base(Vpn.Instance)
        {
            // Controls are built and seeded before the handlers are attached, so the first
            // notification finds every control already in the list.
            Initialize();

            Vpn.Instance.PropertyChanged += VpnPropertyChanged;
            All.Instance.PropertyChanged += AllPropertyChanged;
            VPNPreferences.Instance.PropertyChanged += VpnPreferencesChanged;

        }

        private void Initialize()
        {
            IPAddressLabel = new IPAddressLabelViewModel();
            ActionButton = new VpnActionButtonViewModel();
            NetworkNameLabel = new NetworkNameLabelViewModel();

            ActionButton.ButtonClick += ActionButtonClicked;

            ControlViewModelList.Add(IPAddressLabel);
            ControlViewModelList.Add(ActionButton);
            ControlViewModelList.Add(NetworkNameLabel);

            UpdateControls();
            UpdateControlIPAddress(Vpn.Instance.IpAddress);
            UpdateControlNetworkName(Vpn.Instance.NetworkName);
            UpdateControlIsNetworkAvailable(All.Instance.IsNetworkAvailable);
            // The VPN type is read from preferences rather than from the device, and it goes only
            // to controls implementing IPreferenceVpnType.
            UpdatePreferenceVpnType(VPNPreferences.Instance.VpnType);
        }

        private void VpnPreferencesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a VpnType change is acted on; any other preference name matches no case and is
            // ignored.
            switch (e.PropertyName)
            {
                case "VpnType":
                    UpdatePreferenceVpnType(VPNPreferences.Instance.VpnType);
                    break;
            }
        }

        private void VpnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IpAddress":
                    UpdateControlIPAddress(Vpn.Instance.IpAddress);
                    break;
                case "NetworkName":
                    UpdateControlNetworkName(Vpn.Instance.NetworkName);
                    break;
            }
        }

        private void AllPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsNetworkAvailable":
                    UpdateControlIsNetworkAvailable(All.Instance.IsNetworkAvailable);
                    break;
            }
        }

        private void UpdateControlIPAddress(string ipAddress)
        {
            // OfType filters the list to controls that accept an address. A new control
            // implementing IControlIPAddress therefore gets updates just by being added in
            // Initialize.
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

        private void UpdatePreferenceVpnType(VPNPreferences.VpnTypes vpnType)
        {
            ControlViewModelList.OfType<IPreferenceVpnType>().
                                              ForEach(x => x.UpdateVpnType(vpnType));
        }

        private void ActionButtonClicked()
        {
            // Connected disconnects, and Disconnected or Ready connects. Any other state matches
            // no case, so the click does nothing.
            switch (Vpn.Instance.State)
            {
                case DeviceState.Connected:
                    Vpn.Instance.Disconnect();
                    break;

                case DeviceState.Disconnected:
                case DeviceState.Ready:
                    Vpn.Instance.Connect();
                    break;
            }
        }
    }
}
