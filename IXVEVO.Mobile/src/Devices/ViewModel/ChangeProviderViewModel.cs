using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Threading;

using IXVEVO.Mobile;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices.ViewModel
{
    /// <summary>
    /// View model for the change-provider dialog. It builds the provider list, tracks the selection
    /// and reports the outcome through FirmwareChangeCompleted, either at once or after a firmware
    /// switch or timeout.
    /// </summary>
    public class ChangeProviderViewModel : ViewModelBase
    {
        public delegate void FirmwareChangeCompletedHandler(FirmwareChangeResult firmwareChangeResult);

        /// <summary>
        /// Applies only until the device first reports FirmwareSwitching. After that the timer is
        /// stopped and no timeout is raised.
        /// </summary>
        private const int timeoutSeconds = 30;

        private bool _areControlsEnabled = true;
        private bool _isOkEnabled = true;

        private bool? _isCdmaProviderChecked = false;
        private string _statusMessage = string.Empty;
        private Visibility _progressIndicatorVisibility = Visibility.Collapsed;

        /// <summary>
        /// Firmware id compared against FirmwareList and carrier records. It must match the string
        /// form used in the apn database exactly.
        /// </summary>
        private readonly string _genericFirmware = "1";
        private string[] _firmwareList;
        private ApnDatabaseQueries apnDatabase;

        List<string> _providerList;

        /// <summary>
        /// List of provider settings that match the provider list returned to us.
        /// </summary>
        /// <remarks>
        /// For CDMA, there is only one provider.  For GSM, the 
        /// _connectionSettingList is a 1:1 map to _providerList.  For 
        /// example, the provider list contains duplicates because the 
        /// carriers have profiles for different firmware.  This is
        /// because the apn database contains entries for multiple 
        /// carriers.  A user can't decide which profile to use,
        /// because the App determines the firmware for the selected
        /// provider.  Now, after the provider is selected, we
        /// need to know the exact settings used to mimic the 
        /// selection.
        /// </remarks>
        List<ProviderProfile> _connectionSettingList;
        FirmwareChangeCompletedHandler _firmwareChangeCompleted;

        private DispatcherTimer timeOutTimer;
        private DeviceState previousState;

        /// <summary>
        /// Captured after InitProviderSelection so SettingsChanged compares against the selection
        /// shown when the dialog opened.
        /// </summary>
        int initialProviderSelection = -1;

        public bool AreControlsEnabled
        {
            get
            {
                return _areControlsEnabled;
            }
            set
            {
                if (value != _areControlsEnabled)
                {
                    _areControlsEnabled = value;
                    OnPropertyChanged("AreControlsEnabled");
                }
            }
        }

        public bool IsOkEnabled
        {
            get
            {
                return _isOkEnabled;
            }
            set
            {
                if (value != _isOkEnabled)
                {
                    _isOkEnabled = value;
                    OnPropertyChanged("IsOkEnabled");
                }
            }
        }

        /// <summary>
        /// The user needs to indicate that they have read and agree to the
        /// EULA so they can change providers.
        /// </summary>
        public bool? IsCdmaProviderChecked
        {
            get
            {
                return _isCdmaProviderChecked;
            }
            set
            {
                if (value != _isCdmaProviderChecked)
                {
                    _isCdmaProviderChecked = value;

                    UpdateOkButton();

                    OnPropertyChanged("IsCdmaProviderChecked");
                }
            }
        }

        public string StatusMessage
        {
            get
            {
                return _statusMessage;
            }
            set
            {
                if (value != _statusMessage)
                {
                    _statusMessage = value;
                    OnPropertyChanged("StatusMessage");
                }
            }
        }

        public Visibility ProgressIndicatorVisibility
        {
            get
            {
                return _progressIndicatorVisibility;
            }
            set
            {
                if (value != _progressIndicatorVisibility)
                {
                    _progressIndicatorVisibility = value;
                    OnPropertyChanged("ProgressIndicatorVisibility");
                }
            }
        }

        public List<string> ProviderList
        {
            get
            {
                return _providerList;
            }
        }

        private int _providerSelection = -1;
        public int ProviderSelection
        {
            get
            {
                return _providerSelection;
            }
            set
            {
                if (value != _providerSelection)
                {
                    _providerSelection = value;
                    UpdateOkButton();
                    OnPropertyChanged("ProviderSelection");
                }
            }
        }

        /// <summary>
        /// True only when the user moved off the starting selection. Outside GSM this is what
        /// enables OK.
        /// </summary>
        public bool SettingsChanged
        {
             get
             {
                 return initialProviderSelection != ProviderSelection;
             }
        }

        public event FirmwareChangeCompletedHandler FirmwareChangeCompleted
        {
            // Delegate.Combine and Remove keep multicast semantics. Each completion path invokes
            // every subscriber once.
            add { _firmwareChangeCompleted = (FirmwareChangeCompletedHandler)Delegate.Combine(_firmwareChangeCompleted, value); }
            remove { _firmwareChangeCompleted = (FirmwareChangeCompletedHandler)Delegate.Remove(_firmwareChangeCompleted, value); }
        }

        public ChangeProviderViewModel()
        {
            _firmwareList = Wwan.Instance.FirmwareList;

            // If the database fails to open, apnDatabase stays null and InitProviderList will
            // throw on GetRecords. The log only records the message.
            try
            {
                apnDatabase = new ApnDatabaseQueries();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }

            // Update controls needs this list initialized before 
            // it's called.
            InitProviderList();

            // This runs before initialProviderSelection is captured, so the default selection of 0
            // for GSM does not count as a change.
            InitProviderSelection();
            initialProviderSelection = ProviderSelection;

            UpdateOkButton();
        }

        /// <summary>
        /// Entry point for OK. An index of -1 reports NoChange. Otherwise the profile is applied
        /// either directly or through an asynchronous firmware switch that completes on a device
        /// state event or the timer.
        /// </summary>
        public void Select()
        {
            // The user selected one.
            if (ProviderSelection != -1)
            {
                if (NeedToSwitchFirmwareForNewProvider)
                {
                    // UI state, the state subscription and the timer must be set up before the
                    // switch starts. Otherwise an early StateChanged could reach a null
                    // timeOutTimer.
                    FirmwareSwitchingStart();

                    // Asynchronous delegate invocation runs ChangeProvider on a thread-pool thread
                    // so the dispatcher keeps pumping the timer and progress UI.
                    Action a = StartFirmwareSwitching;
                    a.BeginInvoke(null, null);
                }
                else // No firmware change, just reset the settings.
                {
                    // No firmware change here, so ChangeProvider runs synchronously on the
                    // caller's thread before Success is reported.
                    Wwan.Instance.ChangeProvider(_connectionSettingList[ProviderSelection]);
                    if (_firmwareChangeCompleted != null)
                    {
                        _firmwareChangeCompleted(FirmwareChangeResult.Success);
                    }
                }
                
            }
            // The user cancelled.
            else
            {
                if (_firmwareChangeCompleted != null)
                {
                    _firmwareChangeCompleted(FirmwareChangeResult.NoChange);
                }
            }
        }

        /// <summary>
        /// A missing current profile counts as needing a switch. Otherwise a switch is needed only
        /// when the firmware ids differ.
        /// </summary>
        private bool NeedToSwitchFirmwareForNewProvider
        {
            get
            {
                bool needToSwitchFirmware = true;

                // If there is no ProviderProfile (== null), we are expecting
                // there is no profile loaded and we need a firmware change
                if (Wwan.Instance.ProviderProfile != null)
                {
                    needToSwitchFirmware = 
                        _connectionSettingList[ProviderSelection].Firmware 
                            != Wwan.Instance.ProviderProfile.Firmware;
                }

                return needToSwitchFirmware;
            }
        }

        private void StartFirmwareSwitching()
        {
            Wwan.Instance.ChangeProvider(_connectionSettingList[ProviderSelection]);
        }
        
        private void FirmwareSwitchingStart()
        {
            previousState = Wwan.Instance.State;
            Wwan.Instance.StateChanged += Wwan_StateChanged;

            AreControlsEnabled = false;
            IsOkEnabled = false;
            ProgressIndicatorVisibility = Visibility.Visible;
            StatusMessage = Strings.ChangeProviderStatusMessagePleaseWait;

            timeOutTimer = new DispatcherTimer();
            timeOutTimer.Interval = new TimeSpan(0, 0, timeoutSeconds);
            timeOutTimer.Tick += new EventHandler(TimeOutTimer_Tick);
            timeOutTimer.Start();
        }

        /// <summary>
        /// Fires only if no FirmwareSwitching state arrived within timeoutSeconds. It unhooks the
        /// state handler so a late state change cannot call FirmwareSwitchingEnd on a null timer.
        /// </summary>
        private void TimeOutTimer_Tick(object sender, EventArgs e)
        {
            Wwan.Instance.StateChanged -= Wwan_StateChanged;

            AreControlsEnabled = true;
            ProgressIndicatorVisibility = Visibility.Collapsed;
            StatusMessage = Strings.ChangeProviderStatusMessageTimedOut;

            timeOutTimer.Stop();
            timeOutTimer.Tick -= new EventHandler(TimeOutTimer_Tick);
            timeOutTimer = null;

            if (_firmwareChangeCompleted != null)
            {
                _firmwareChangeCompleted(FirmwareChangeResult.TimeOut);
            }
        }

        /// <summary>
        /// Called on the first state change after the device left FirmwareSwitching. It restores
        /// the controls, disposes the timer and reports Success.
        /// </summary>
        private void FirmwareSwitchingEnd()
        {
            Wwan.Instance.StateChanged -= Wwan_StateChanged;

            AreControlsEnabled = true;
            IsOkEnabled = true;
            ProgressIndicatorVisibility = Visibility.Collapsed;
            StatusMessage = string.Empty;

            timeOutTimer.Stop();
            timeOutTimer.Tick -= new EventHandler(TimeOutTimer_Tick);
            timeOutTimer = null;

            if (_firmwareChangeCompleted != null)
            {
                _firmwareChangeCompleted(FirmwareChangeResult.Success);
            }
        }

        /// <summary>
        /// Two phases. Entering FirmwareSwitching stops the timeout and shows the update message.
        /// The next transition out of that state ends the switch. The end branch is checked first,
        /// against the remembered previousState.
        /// </summary>
        private void Wwan_StateChanged(Device device)
        {
            if (previousState == DeviceState.FirmwareSwitching)
            {
                FirmwareSwitchingEnd();
            }
            else if (device.State == DeviceState.FirmwareSwitching)
            {
                StatusMessage = Strings.ChangeProviderStatusMessageFirmwareUpdate;

                timeOutTimer.Stop();
            }
                
            // This is the only place previousState advances, so each call compares against the
            // state seen on the previous event.
            previousState = device.State;
        }

        /// <summary>
        /// Find a provider that has the generic firmware
        /// </summary>
        /// <returns>
        /// A provider that supports the 1 (generic) firmware, or, null
        /// if none exists.
        /// </returns>
        /// <remarks>
        /// For a device that does not have firmware installed, we 
        /// allow the user to hack in any firmware / data settings they
        /// want.  BarMod will install the generic firmware if required.
        /// </remarks>
        private cynotroCarrier FindFirstProviderWithGenericFirmware()
        {
            cynotroCarrier carrier = null;
            List<cynotroCarrier> records = this.apnDatabase.GetRecords();

            // Go through each provider on all of the supported cellular
            // deployments.  Add that provider to the list for the user
            // to switch to.
            foreach (cynotroCarrier carrierRecord in records)
            {
                if (this.BelongToList(carrierRecord))
                {
                    if (carrierRecord.firmware == _genericFirmware)
                    {
                        carrier = carrierRecord;
                        break;
                    } // if generic firmware available
                } // if carrier belongs to a list
            } // for each carrier

            return carrier;
        }

        /// <summary>
        /// A carrier qualifies only when option bit 16 is set. Beyond that, its firmware must be
        /// installed already, or bit 128 must be set with the generic firmware present and
        /// networktech equal to 0.
        /// </summary>
        private bool BelongToList(cynotroCarrier carrier)
        {
            bool belongToList = false;

            // If listed in the telephone carrier list
            if (((int)carrier.carrieroptions & 16) != 0)
            {
                // If the firmware is already installed, such as built-in data
                if (_firmwareList.Contains(carrier.firmware))
                {
                    belongToList = true;
                }
                else
                {
                    // If this profile supports an upgraded firmware (not yet installed)
                    // and if we can upgrade the firmware
                    // then show it as a choice
                    if (((int)carrier.carrieroptions & 128) != 0 && _firmwareList.Contains(_genericFirmware))
                    {
                        // Only when the network tech is 0
                        if (carrier.networktech == 0)
                        {
                            belongToList = true;
                        }
                    }
                }
            } // If listed in telephone carrier list

            return belongToList;
        }

        /// <summary>
        /// Builds _providerList and _connectionSettingList in lockstep. Index i in one always
        /// corresponds to index i in the other, and ProviderSelection indexes both.
        /// </summary>
        void InitProviderList()
        {
            _providerList = new List<string>();
            _connectionSettingList = new List<ProviderProfile>();

            Wwan.TechnologyType carrierTechnology = Wwan.Instance.TechnologyTypeSupported;

            // In GSM mode the list is filled only on GsmCdma cards. A GSM-only card ends up with
            // an empty list, and InitProviderSelection then leaves the selection at -1.
            if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
            {
                // If you have a CDMA+GSM card and you are in GSM mode 
                // it doesn't make sense to switch to provider.  There is only
                // one provider--the GSM provider.
                if (carrierTechnology == Wwan.TechnologyType.GsmCdma)
                {
                    List<cynotroCarrier> records = this.apnDatabase.GetRecords();
  
                    foreach (cynotroCarrier carrier in records)
                    {
                        // Only networktech 1 records are taken. The first record per provider name
                        // wins, and order follows the database.
                        if (carrier.networktech == 1
                            && BelongToList(carrier) && !_providerList.Contains(carrier.providername))
                        {
                            ProviderProfile carrierProfile = new ProviderProfile(carrier);

                            _providerList.Add(carrier.providername);
                            _connectionSettingList.Add(carrierProfile);
                        }
                    } 
                } // GSM / CDMA section
            } // if GSM
            else
            {
                #region Create the list of unique carriers we support/belong in
                // This list is unique only on the carrier name.
                List<cynotroCarrier> records = this.apnDatabase.GetRecords();
                foreach (cynotroCarrier carrier in records)
                {
                    if (BelongToList(carrier) && !_providerList.Contains(carrier.providername))
                    {
                        // Add these in alphabetical order
                        int offset = 0;

                        // Insertion sort by case-insensitive name. The new name goes before the
                        // first entry that compares greater, so equal names keep database order.
                        for (offset = 0; offset < _providerList.Count; offset++)
                        {
                            if (String.Compare(_providerList[offset], carrier.providername, true) > 0)
                            {
                                break;
                            }
                        }

                        _providerList.Insert(offset, carrier.providername);
                        
                        ProviderProfile carrierProfile = new ProviderProfile(carrier);

                        // The same offset is used for both lists to keep the index mapping intact.
                        _connectionSettingList.Insert(offset, carrierProfile);
                    }
                }
                #endregion

                #region Generic Provider
                // Whatever the selected firmware is, if it contains the
                // 1 firmware, then at least one provider in the apn db is
                // capable of switching to from the 1 firmware.
                // See if we're capable of changing firmware to our DB firmware
                if (_firmwareList.Contains(_genericFirmware))
                {
                    // Appended after sorting, so "other provider" always stays last.
                    _providerList.Add(Strings.CarrierConfigOtherProvider);
                    _connectionSettingList.Add(new ProviderProfile(FindFirstProviderWithGenericFirmware()));
                }
                #endregion
            }
        }

        void InitProviderSelection()
        {
            string providerName = null;

            if (Wwan.Instance.ProviderProfile != null)
            {
                providerName = Wwan.Instance.ProviderProfile.ProviderName;
            }
         
            if (string.IsNullOrEmpty(providerName) == false)
            {
                foreach (string item in _providerList)
                {
                    if (item == providerName)
                    {
                        // Exact, case-sensitive match against the current profile name. With no
                        // match the selection stays -1.
                        ProviderSelection = _providerList.IndexOf(item);
                        break;
                    }
                }
            }
            
            // When you try to flash the device and the driver is installed
            // with no firmware (i.e. uninstalled), you need to select the
            // first in the firmware list, and BarMod will flash the "1" firmware.
            if (ProviderSelection == -1
                && Wwan.Instance.Technology == Wwan.TechnologyType.Gsm
                && _providerList.Count > 0)
            {
                // GSM falls back to the first entry when nothing matched. An empty list leaves
                // the selection at -1.
                ProviderSelection = 0;
            }
        }
    
        /// <summary>
        /// In GSM, OK depends only on the acknowledgement checkbox. Otherwise it depends only on
        /// the selection having changed.
        /// </summary>
        void UpdateOkButton()
        {
            bool newValue = false;

            // If GSM
            if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
            {
                // Only enable OK when the user checks the box
                // acknowledging the license agreement
                if (IsCdmaProviderChecked == true)
                {
                    newValue = true;
                }
            } // GSM OK
            else
            {
                if (SettingsChanged == true)
                {
                    newValue = true;
                }
            }
            
            IsOkEnabled = newValue;
        }

        public enum FirmwareChangeResult
        {
            Success = 0,

            /// <remarks>
            /// Error Source: Overall
            /// Error Condition: Time Out
            /// Exit Arguments: None
            /// Error Method: Timer
            /// Test: Select carrier that needs firmware update and the first update status doesn't come
            /// Resolve: Display communications
            /// </remarks>
            TimeOut = 1,

            /// <remarks>
            /// The selection was empty
            /// </remarks>
            NoChange = 2
        }

    } // ChangeProviderViewModel
}
