/*
 * Builds the Bluetooth rows for the diagnostics view once, when the object is constructed. The
 * constructor finds the first Bluetooth device in the present-device list. It then asks WMI for a
 * network adapter whose product name mentions Bluetooth. Data always gets exactly two rows, model
 * then state, and Visibility reports whether a Bluetooth device was found.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using System.Windows.Automation.Peers;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.Diagnostics
{
    public class BluetoothInfo : ViewModelBase
    {
        public string Model { get; set; }
        public string State { get; set; }
        public string CategoryName
        {
            get
            {
                return IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticsBlueTooth;
            }
        }
        /// <summary>
        /// Starts as Collapsed, but the getter overwrites it on each read, so bindings only ever
        /// see Visible or Hidden.
        /// </summary>
        private System.Windows.Visibility visibility = System.Windows.Visibility.Collapsed;

        private ObservableCollection<NameValuePair> data;
        /// <summary>
        /// Set in the constructor when a Bluetooth device is present; it gates both the WMI lookup
        /// and Visibility.
        /// </summary>
        private bool bExists;

        public BluetoothInfo()
        {
            // Both fields start as the not-available text and are replaced only together, further
            // down, when WMI yields a model name.
            Model = Strings.InformationNotAvailable;
            State = Strings.InformationNotAvailable;
            data = new ObservableCollection<NameValuePair>();
            string _model = "";
            string _state = "";

            // Only the first Bluetooth device counts; its state description is held back until a
            // model is known.
            foreach (IXVEVO.Mobile.Devices.Device _device in IXVEVO.Mobile.Devices.All.Instance.PresentDeviceList)
            {
                if (_device is IXVEVO.Mobile.Devices.Bluetooth)
                {
                    IXVEVO.Mobile.Devices.Bluetooth bten = _device as IXVEVO.Mobile.Devices.Bluetooth;
                    _state = bten.StateDescription;
                    bExists = true;
                    break;
                }
            }
            if (bExists)
            {
                try
                {
                    // The WMI query runs only when a device was found. A ManagementException is
                    // logged and leaves _model empty; other exception types are not caught here.
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_NetworkAdapter");

                    // The loop stops at the first adapter whose product name contains "Bluetooth".
                    // If none matches, _model stays empty, so Model keeps its default.
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        // The "as string" cast yields null when the property is missing; such
                        // adapters are skipped.
                        string productName = queryObj["ProductName"] as string;
                        if (productName != null && productName.Contains("Bluetooth"))
                        {
                            _model = productName;
                            break;
                        }
                    }
                }
                catch (ManagementException ex)
                {
                    Global.Log.Error(ex.Message);
                }
            }

            // The device state is shown only alongside a model: a present device with no matching
            // adapter still reports not-available in both rows.
            if (!string.IsNullOrEmpty(_model))
            {
                Model = _model;
                State = _state;
            }

            data.Add(new NameValuePair(Strings.InformationBluetoothModel, Model));
            data.Add(new NameValuePair(Strings.InformationBluetoothState, State));
        }

        public ObservableCollection<NameValuePair> Data
        {
            get
            {
                return data;
            }
        }

        public System.Windows.Visibility Visibility
        {
            get
            {
                // Recomputed from bExists on every read, so a value stored through the setter is
                // replaced the next time the property is read.
                if (bExists)
                {
                    visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    visibility = System.Windows.Visibility.Hidden;
                }
                return visibility;

            }
            set
            {
                if (value != visibility)
                {
                    visibility = value;
                    OnPropertyChanged("Visibility");
                }
            }
        }

    }
}
