/*
 * Singleton view model for the Bluetooth device. The base constructor builds the shared label
 * controls and hooks Bluetooth.Instance. This constructor then adds a power button whose click
 * toggles the radio, pushes the device's current values into every control, and subscribes to
 * Bluetooth and BluetoothPolicies property changes.
 */
using System.ComponentModel;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Policies;


namespace IXVEVO.Mobile.DeviceViewModels
{
    public class BluetoothControlViewModel : DeviceControlViewModel
    {
        public static readonly BluetoothControlViewModel Instance = new BluetoothControlViewModel();

        private BluetoothControlViewModel()
            : base(Bluetooth.Instance)
        {
            Initialize();

            Bluetooth.Instance.PropertyChanged += BluetoothPropertyChanged;
            BluetoothPolicies.Instance.PropertyChanged += BluetoothPoliciesPropertyChanged;

        }

        public PowerButtonViewModel PowerButton { get; private set; }

        private void Initialize()
        {
            this.PowerButton = new PowerButtonViewModel();
            this.PowerButton.ButtonClick += PowerButtonClicked;
            this.ControlViewModelList.Add(this.PowerButton);

            // The base constructor never pushes initial values, so this call is what first fills
            // the labels and the power button with the device's current name, state and presence.
            UpdateControls();

        }

        private void BluetoothPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void BluetoothPoliciesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AllowBluetooth":
                    break;
            }
        }

        private void PowerButtonClicked()
        {
            Bluetooth.Instance.PowerToggle();
        }
    }
}
