/*
 * Backs a network selection dialog. The device's current selection is mirrored into an
 * Automatic/Manual index, the user can start a scan, and scan results are filtered by the stored
 * network preference into an observable list. The chosen network is then either committed to the
 * device (SelectNetwork) or only recorded in NetworkSelection (SelectNetworkWithoutCommit). The
 * constructor subscribes to the Wwan singleton's scan-result and property-change events, and
 * Dispose removes them. UpdateControls is the shared refresh step: it reads the scanning flag from
 * the device, then recomputes the scan button, control enable and OK button states.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Threading;


using System.Collections.ObjectModel;
using System.ComponentModel;

using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices.ViewModel
{
    /// <remarks>
    /// Setting the ListView index != -1 will fire off a PropertyChanged event.
    /// Knowing this and causing synchronization problems, code needs to pay
    /// careful attention when setting both Is.. and the index.
    /// </remarks>
    public class NetworkSelectionViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// These values are compared as ints against NetworkSelectionIndex: Automatic is 0 and
        /// Manual is 1. None equals the -1 starting value of that index.
        /// </summary>
        public enum NetworkSelectionType
        {
            None = -1,
            Automatic = 0,
            Manual = 1
        }

        /// <summary>
        /// Starts at -1. The constructor moves it to 0 or 1 through UpdateNetworkSelection, so it
        /// is never -1 after construction.
        /// </summary>
        private int _networkSelectionIndex = -1;
        /// <summary>
        /// Null means automatic selection. A non-null item is a specific network, either read from
        /// the device or recorded by SelectNetworkWithoutCommit.
        /// </summary>
        private NetworkSelectionScanItem _networkSelection;
        private bool _isScanning = false;
        private bool _isScanEnabled = false;
        private bool _isOkEnabled = false;
        private bool _isControlEnabled = false;

        private string _scanButtonText = string.Empty;

        /// <summary>
        /// Index into _networkScanList. While it is -1, UpdateOkButton keeps OK disabled in manual
        /// mode.
        /// </summary>
        private int _networkScanSelectedIndex = -1;
        private ObservableCollection<NetworkSelectionScanItem> _networkScanList = null;

        /// <summary>
        /// Preference
        /// </summary>
        /// <remarks>
        /// This filter will restrict what the user selects and does
        /// not affect what is directly requested from WWAN Service.
        /// </remarks>
        public IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass NetworkPreference
        {
            get;
            set;
        }

        public int NetworkSelectionIndex
        {
            get
            {
                return _networkSelectionIndex;
            }
            set
            {
                // UpdateControls runs before the change notification, so enable states are already
                // recomputed when bound controls react to the new index.
                if (value != _networkSelectionIndex)
                {
                    _networkSelectionIndex = value;

                    UpdateControls();

                    // Since this change triggers stuff below.
                    OnPropertyChanged("NetworkSelectionIndex");
                }
            }
        }

        public NetworkSelectionScanItem NetworkSelection
        {
            get
            {
                return _networkSelection;
            }
            set
            {
                // Setting this also forces the mode: null switches the index to Automatic and
                // anything else to Manual, then the controls are refreshed.
                UpdateNetworkSelection(value);
            }
        }

        #region IsScanning
        public bool IsScanning
        {
            get
            {
                return _isScanning;
            }
            set
            {
                if (_isScanning != value)
                {
                    _isScanning = value;

                    OnPropertyChanged("IsScanning");
                }
            }
        }
        #endregion

        #region IsScanEnabled
        public bool IsScanEnabled
        {
            get
            {
                return _isScanEnabled;
            }
            private set
            {
                if (value != _isScanEnabled)
                {
                    _isScanEnabled = value;
                    OnPropertyChanged("IsScanEnabled");
                }
            }
        }
        #endregion

        #region IsOkEnabled
        public bool IsOkEnabled
        {
            get
            {
                return _isOkEnabled;
            }
            private set
            {
                if (value != _isOkEnabled)
                {
                    _isOkEnabled = value;
                    OnPropertyChanged("IsOkEnabled");
                }
            }
        }
        #endregion

        #region IsControlEnabled
        public bool IsControlEnabled
        {
            get
            {
                return _isControlEnabled;
            }
            private set
            {
                if (value != _isControlEnabled)
                {
                    _isControlEnabled = value;
                    OnPropertyChanged("IsControlEnabled");
                }
            }
        }
        #endregion

        public string ScanButtonText
        {
            get
            {
                return _scanButtonText;
            }
            private set
            {
                if (value != _scanButtonText)
                {
                    _scanButtonText = value;
                    OnPropertyChanged("ScanButtonText");
                }
            }
        }

        public int NetworkScanSelectedIndex
        {
            get
            {
                return _networkScanSelectedIndex;
            }
            set
            {
                if (value != _networkScanSelectedIndex)
                {
                    _networkScanSelectedIndex = value;
                    OnPropertyChanged("NetworkScanSelectedIndex");
                }
            }
        }

        public ObservableCollection<NetworkSelectionScanItem> NetworkScanList
        {
            get
            {
                return _networkScanList;
            }
        }

        #region StartScanCommand
        private RelayCommand startScanCommand;
        public ICommand StartScanCommand
        {
            get
            {
                // Created on first access and cached for later bindings.
                return startScanCommand ??
                    (startScanCommand = new RelayCommand(param => StartScan()));
            }
        }

        public void StartScan()
        {
            // Ignores a request while a scan is running. UpdateControls then reloads IsScanning
            // from Wwan.Instance.NetworkSelectionScanning.
            if (IsScanning == false)
            {
                IsScanning = true;
                UpdateControls();
                Wwan.Instance.NetworkSelectionStartScan();
            }
        }
        #endregion

        #region ApplyCommand
        private RelayCommand selectNetworkCommand;
        public ICommand SelectNetworkCommand
        {
            get
            {
                return selectNetworkCommand ??
                    (selectNetworkCommand = new RelayCommand(param => SelectNetwork()));
            }
        }

        public bool SelectNetwork()
        {
            bool retval = false;

            // Automatic mode sends null PLMN and name with DataClassType.None. In manual mode with
            // no row selected, nothing is sent to the device and the method returns false.
            if (NetworkSelectionIndex == (int)NetworkSelectionType.Automatic)
            {
                retval = Wwan.Instance.NetworkSelectionSet(true, null, null, DataClassType.None);
            }
            else if (NetworkScanSelectedIndex != -1)
            {
                // Set to the selected network
                retval = Wwan.Instance.NetworkSelectionSet(false, NetworkScanList[NetworkScanSelectedIndex].Plmn, NetworkScanList[_networkScanSelectedIndex].Name, NetworkScanList[_networkScanSelectedIndex].DataClass);
            }

            return retval;
        }

        public bool SelectNetworkWithoutCommit()
        {
            bool retval = false;

            // Same decision as SelectNetwork, but the result is only stored in NetworkSelection.
            // The manual branch builds a new item, so clearing the scan list later does not affect
            // the stored choice.
            if (NetworkSelectionIndex == (int)NetworkSelectionType.Automatic)
            {
                NetworkSelection = null;
                retval = true;
            }
            else if (NetworkScanSelectedIndex != -1)
            {
                NetworkSelection = new NetworkSelectionScanItem(NetworkScanList[_networkScanSelectedIndex].Plmn, 
                    NetworkScanList[_networkScanSelectedIndex].Name, NetworkScanList[_networkScanSelectedIndex].State,
                    NetworkScanList[_networkScanSelectedIndex].DataClass);

                retval = true;
            }

            return retval;
        }
        #endregion

        public NetworkSelectionViewModel() : base()
        {
            // The list must exist before UpdateNetworkSelection runs, because UpdateControls reads
            // its Count and may clear it.
            _networkScanList = new ObservableCollection<NetworkSelectionScanItem>();

            // Seeds the mode from the device: a null current selection yields Automatic, any other
            // value yields Manual.
            UpdateNetworkSelection(Wwan.Instance.NetworkSelection);

            this.NetworkPreference = Wwan.Instance.NetworkPreferenceClass;

            Wwan.Instance.NetworkSelectionScanResult += new Wwan.NetworkSelectionScanResultHandler(NetworkSelectionScanResult);
            Wwan.Instance.PropertyChanged += new PropertyChangedEventHandler(Wwan_PropertyChanged);
        }

        public void Dispose()
        {
            if (Wwan.Instance != null)
            {
                // Removing with a freshly built delegate works because delegate equality compares
                // target and method, not instance identity.
                Wwan.Instance.NetworkSelectionScanResult -= new Wwan.NetworkSelectionScanResultHandler(NetworkSelectionScanResult);
                Wwan.Instance.PropertyChanged -= new PropertyChangedEventHandler(Wwan_PropertyChanged);
            }
        }

        void UpdateNetworkSelection(NetworkSelectionScanItem networkSelection)
        {
            // Written to the field rather than through the NetworkSelection setter, because that
            // setter calls back into this method.
            _networkSelection = networkSelection;

            if (networkSelection == null)
            {
                NetworkSelectionIndex = (int)NetworkSelectionType.Automatic;
            }
            else
            {
                NetworkSelectionIndex = (int)NetworkSelectionType.Manual;
            }

            UpdateControls();
        }

        void UpdateControls()
        {
            UpdateScanControls();
            UpdateOkButton();
        }

        void UpdateScanControls()
        {
            // The device's flag overrides any local value, including the true just set by
            // StartScan.
            IsScanning = Wwan.Instance.NetworkSelectionScanning;

            if (IsScanning)
            {
                IsScanEnabled = false;
                IsControlEnabled = false;
                ScanButtonText = Strings.NetworkSelectionScanning;
            }
            else
            {
                // The scan is allowed only in Manual mode while the device reports network
                // selection enabled. When manual selection is unsupported, the list is also
                // cleared so old results cannot be chosen.
                bool enableScan = true;

                IsControlEnabled = true;
                ScanButtonText = Strings.NetworkSelectionScanForNetworks;

                // Only enable the scan button if manual mode selected
                enableScan = NetworkSelectionIndex == (int)NetworkSelectionType.Manual;

                // Also disable the scan if manual mode is not supported
                if (enableScan == true && Wwan.Instance.IsNetworkSelectionEnabled == false)
                {
                    enableScan = false;
                    _networkScanList.Clear();
                }

                // Done
                IsScanEnabled = enableScan;
            }
        }

        void UpdateOkButton()
        {
            // Example: in manual mode with three scanned networks but no row chosen, OK is
            // disabled. In automatic mode while NetworkSelection is non-null, OK is enabled, since
            // choosing automatic would be a change.
            bool update = true;

            // If automatic is selected, and the network selection mode of the
            // device is automatic, then set ok button to disable (false).  Same
            // works for manual and list count == 0
            if (NetworkSelection == null && NetworkSelectionIndex == (int)NetworkSelectionType.Automatic)
            {
                update = false;
            }

            if (NetworkSelectionIndex == (int)NetworkSelectionType.Manual)
            {
                if (NetworkScanSelectedIndex == -1 || NetworkScanList.Count == 0)
                {
                    update = false;
                }
            }

            IsOkEnabled = update;
        }

        /// <summary>
        /// Adds the network to the scan list if it passes the filter
        /// </summary>
        void FilterAndAddNetwork(NetworkSelectionScanItem network)
        {
            // Preference rules: a network with no data class, or no preference set (0), is always
            // added. Otherwise it must match the preferred generation.
            bool addNetwork = false;

            // If the network reports no data class, add it
            if (network.DataClass == DataClassType.None)
            {
                addNetwork = true;
            }
            // If no filters, then add it
            else if (this.NetworkPreference == 0)
            {
                addNetwork = true;
            }
            // 2G
            else if (this.NetworkPreference == IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.SecondGeneration)
            {
                // Example: a network reporting Edge and Umts under a 2G preference is kept if Is2G
                // accepts it, and its DataClass is reduced to Edge. The mask changes the item
                // passed in, not a copy.
                if (NetworkSelectionScanItem.Is2G(network.DataClass))
                {
                    addNetwork = true;

                    // Keep only the 2G capabilities so we show the
                    // users it does not have higher speed.
                    network.DataClass &= DataClassType.Gprs | DataClassType.Edge | DataClassType.OneXRtt | DataClassType.OneX3Rtt | DataClassType.Gsm;
                }
            }
            // 3G
            else if (this.NetworkPreference == IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.ThirdGeneration)
            {
                // Same pattern for 3G: only the listed UMTS/HSPA/EVDO bits survive the mask.
                if (NetworkSelectionScanItem.Is3G(network.DataClass))
                {
                    // Allow 3G networks only
                    addNetwork = true;

                    // Keep only the 3G capabilities
                    network.DataClass &= DataClassType.Umts | DataClassType.Hsdpa | DataClassType.Hsupa | DataClassType.OneXEvdo | DataClassType.OneXEvdoRevA | DataClassType.OneXEvdv | DataClassType.OneXEvdoRevB | DataClassType.HspaPlus;
                }
            }
            // 4G
            else if (this.NetworkPreference == IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.FourthGeneration)
            {
                // Under a 4G preference only the Lte bit is kept.
                if (NetworkSelectionScanItem.Is4G(network.DataClass))
                {
                    addNetwork = true;

                    // Keep only the 4G capabilities
                    network.DataClass &= DataClassType.Lte;
                }
            }

            // Only add the network if it passed the filter
            if (addNetwork)
            {
                _networkScanList.Add(network);
            }
        }

        void NetworkSelectionScanResult(uint networkSelectionScanResult, System.Collections.Generic.List<NetworkSelectionScanItem> networkList)
        {
            // Each result replaces the whole list rather than merging with earlier scans.
            _networkScanList.Clear();

            foreach (NetworkSelectionScanItem item in networkList)
            {
                FilterAndAddNetwork(item);
            }

            // Select the first one if we can
            if (_networkScanList.Count > 0)
            {
                // Preselects the first row so OK can become enabled in manual mode without a
                // click. An empty result leaves the index untouched.
                NetworkScanSelectedIndex = 0;
            }

            // Refreshes after the list is rebuilt, so the OK state reflects the new Count and
            // index.
            UpdateControls();

            // Show a retry dialog if the scan failed, and rescan if the user asks to
            if (Win32Api.HresultSucceeded(networkSelectionScanResult) == false)
            {
                // A true answer from the retry prompt starts a new scan through StartScan, which
                // does nothing if IsScanning is still true at that point.
                if (Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.NetworkScanFailedRetry))
                {
                    StartScan();
                }
            }
        }

        void Wwan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only these two device properties affect the scan and OK controls; any other
                // property is ignored.
                case "IsNetworkSelectionEnabled":
                case "NetworkSelectionScanning":

                    // Runs through ProcessHelper.UiThreadTryInvoke because UpdateControls sets
                    // bound properties and may clear the ObservableCollection.
                    ProcessHelper.UiThreadTryInvoke(new ThreadStart(() =>
                    {
                        UpdateControls();
                    }));

                    break;

                default:
                    break;
            }
        }
    } // NetworkSelectionViewModel
}
