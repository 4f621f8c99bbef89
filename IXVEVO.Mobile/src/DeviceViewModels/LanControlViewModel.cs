/*
 * Keeps the LAN device's controls in step with the device. A single shared instance builds an IP
 * address label and adds it to the inherited control list. It seeds the label with the current
 * address, then passes each later IpAddress change to every listed control that accepts an
 * address.
 */
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Policies;

namespace IXVEVO.Mobile.DeviceViewModels
{
    public class LanControlViewModel : DeviceControlViewModel
    {
        /// <summary>
        /// The static initializer creates this once, and the private constructor makes it the only
        /// instance, so all callers share it and its event subscriptions.
        /// </summary>
        public static readonly LanControlViewModel Instance = new LanControlViewModel();

        public IPAddressLabelViewModel IPAddressLabel { get; private set; }

        private LanControlViewModel() : base(Lan.Instance)
        {
            // Initialize runs before the handlers are attached, so the label already shows the
            // current address when change notifications start arriving.
            Initialize();
            Lan.Instance.PropertyChanged += LanPropertyChanged;
            LanPolicies.Instance.PropertyChanged += LanPoliciesPropertyChanged;
        }

        private void Initialize()
        {
            IPAddressLabel = new IPAddressLabelViewModel();
            ControlViewModelList.Add(IPAddressLabel);
            UpdateControls();
            UpdateControlIPAddress(Lan.Instance.IpAddress);
        }

        private void LanPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IpAddress":
                    UpdateControlIPAddress(Lan.Instance.IpAddress);
                    break;
            }
        }

        private void LanPoliciesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AllowLAN":
                    break;
            }
        }

        private void UpdateControlIPAddress(string ipAddress)
        {
            ControlViewModelList.OfType<IControlIPAddress>().
                                              ForEach(x => x.UpdateIPAddress(ipAddress));
        }
    }
}
