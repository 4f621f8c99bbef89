/*
 * Watches the state of Wwan, Wlan and Lan and the hotspot's shared device type, and reacts when a
 * faster connection is available than the one the hotspot is sharing. While the hotspot is
 * started, each event re-ranks the connected devices as Lan, then Wlan, then Wwan. When the best
 * one differs from the shared type, automatic mode restarts the hotspot on the device name that
 * `HotSpot` reports, and does so on the UI thread. Otherwise a notice is shown once per distinct
 * better device. `Start` subscribes to the events, and `Stop` unsubscribes and then runs one last
 * evaluation.
 */
using System.Threading;
using System.Windows;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices
{
    using General = IXVEVO.Mobile.Preferences.General;

    public class HotSpotManager
    {
        /// <summary>
        /// Single shared instance; the private constructor prevents others.
        /// </summary>
        public static readonly HotSpotManager Instance = new HotSpotManager();

        /// <summary>
        /// Makes `Start` and `Stop` idempotent so handlers are attached at most once.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// The better device a notice was last shown for. `Unknown` means none, so the next
        /// mismatch notifies again.
        /// </summary>
        private DeviceType _highestBandwidthConnectedDevice;

        private HotSpotManager()
        {
        }

        public void Start()
        {
            if (!_isEnabled)
            {
                Wwan.Instance.StateChanged += WwanStateChanged;
                Wlan.Instance.StateChanged += WlanStateChanged;
                Lan.Instance.StateChanged += LanStateChanged;
                HotSpot.Instance.PropertyChanged += HotSpotPropertyChangedHandler;

                _isEnabled = true;

                Global.Log.Verbose("HotSpotManager: Started");
            }
        }

        public void Stop()
        {
            if (_isEnabled)
            {
                Wwan.Instance.StateChanged -= WwanStateChanged;
                Wlan.Instance.StateChanged -= WlanStateChanged;
                Lan.Instance.StateChanged -= LanStateChanged;
                HotSpot.Instance.PropertyChanged -= HotSpotPropertyChangedHandler;

                _isEnabled = false;

                // Runs after unsubscribing, so this is the last evaluation until `Start` is called
                // again.
                ProcessAutoSelection();

                Global.Log.Verbose("HotSpotManager: Stopped");
            }
        }

        private void WwanStateChanged(Device device)
        {
            ProcessAutoSelection();
        }

        private void WlanStateChanged(Device device)
        {
            ProcessAutoSelection();
        }

        private void LanStateChanged(Device device)
        {
            ProcessAutoSelection();
        }

        /// <summary>
        /// Only `SharedDeviceType` changes trigger a re-evaluation; other hotspot properties are
        /// ignored.
        /// </summary>
        private void HotSpotPropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "SharedDeviceType":
                    ProcessAutoSelection();
                    break;
            }
        }

        private void ProcessAutoSelection()
        {
            Global.Log.TraceIn();

            // Serializes concurrent passes so the read and update of
            // `_highestBandwidthConnectedDevice` happen together.
            lock (this)
            {
                if (HotSpot.Instance.State == DeviceState.Started)
                {
                    // Starts from the current shared type, so if nothing is connected there is no
                    // mismatch and nothing happens.
                    DeviceType highestBandwidthConnectedDevice = HotSpot.Instance.SharedDeviceType;

                    // The first connected device in the order Lan, Wlan, Wwan wins. For example,
                    // with Lan disconnected and both Wlan and Wwan connected, the result is Wlan.
                    if (Lan.Instance.State == DeviceState.Connected)
                    {
                        highestBandwidthConnectedDevice = DeviceType.Lan;
                    }
                    else if (Wlan.Instance.State == DeviceState.Connected)
                    {
                        highestBandwidthConnectedDevice = DeviceType.Wlan;
                    }
                    else if (Wwan.Instance.State == DeviceState.Connected)
                    {
                        highestBandwidthConnectedDevice = DeviceType.Wwan;
                    }

                    if (highestBandwidthConnectedDevice != HotSpot.Instance.SharedDeviceType)
                    {
                        // Automatic mode is detected by comparing the stored preference to the
                        // localized option text.
                        if (General.Instance.HotSpotSharedDevice == Strings.AutomaticSharedDeviceSelectionOption)
                        {
                            ThreadStart deviceSwitch = null;

                            // The restart target comes from `GetSharingDeviceName`, not from the
                            // chosen type. A restart is scheduled only for a non-empty name that
                            // differs from the device currently shared.
                            string deviceName = HotSpot.Instance.GetSharingDeviceName();
                            if (!string.IsNullOrEmpty(deviceName) && deviceName != HotSpot.Instance.SharedDevice)
                            {
                                if (deviceSwitch == null)
                                {
                                    deviceSwitch = new ThreadStart(delegate
                                        {
                                            HotSpot.Instance.Restart(deviceName);
                                        });
                                }

                                // The restart is handed to the UI thread helper rather than being
                                // run here under the lock.
                                ProcessHelper.UiThreadTryInvoke(deviceSwitch);
                            }
                        }
                        else
                        {
                            // In manual mode a notice is due when Wwan is being shared and any
                            // better device is connected, or when Wlan is being shared while Lan
                            // is connected.
                            bool notify = false;
                            if (HotSpot.Instance.SharedDeviceType == DeviceType.Wwan)
                            {
                                notify = true;
                            }
                            else if (HotSpot.Instance.SharedDeviceType == DeviceType.Wlan && highestBandwidthConnectedDevice == DeviceType.Lan)
                            {
                                notify = true;
                            }

                            // Repeated events with the same better device stay silent until the
                            // state resets to `Unknown`.
                            if (notify && _highestBandwidthConnectedDevice != highestBandwidthConnectedDevice)
                            {
                                _highestBandwidthConnectedDevice = highestBandwidthConnectedDevice;
                                MessageNotification.TryShowEx(Strings.HotSpotHigherBandwidthConnectionSubtitle, Strings.HotSpotHigherBandwidthConnectionText, MessageBoxImage.Exclamation);
                            }
                        }
                    }
                    else
                    {
                        // No mismatch, so the stored device is reset and a later mismatch will
                        // notify again.
                        _highestBandwidthConnectedDevice = DeviceType.Unknown;
                    }
                }
                else
                {
                    _highestBandwidthConnectedDevice = DeviceType.Unknown;
                }
            }

            Global.Log.TraceOut();
        }
    }
}
