/*
 * Holds the mobile broadband singleton's state and its bridge to the service object. Most
 * properties are private-set fields that raise PropertyChanged under their literal name only when
 * the value actually changes. Checks on the device state decide whether the SIM or the network can
 * be reached, and state changes choose which prompt to raise and when the data pass account is
 * refreshed. Prompts go through one registered callback under a lock. SubscribeEvents and
 * UnsubscribeEvents pair every service event with an internal handler, and each handler either
 * forwards directly or hands its work to the UI thread helper.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Members of the mobile broadband device that its other pieces (Wwan.cs, Wwan.Commands.cs,
    /// Wwan.Internals.cs, Wwan.Common.cs) use and none of them declares: the service object and the
    /// wiring of its events, the backing fields of the events and prompts, and the properties the
    /// pieces set.
    /// </summary>
    public partial class Wwan
    {
        /// <summary>
        /// The provider of the current profile's data pass.
        /// </summary>
        public IXVEVO.Mobile.Account.DataPassProviderId DataPassProviderId
        {
            // Read from DataPassPrepaid rather than from _dataPass, so it does not depend on
            // whether a data pass object is currently held.
            get { return DataPassPrepaid.ProviderId; }
        }

        /// <summary>
        /// Created once, when the type is initialized; every caller shares this one object.
        /// </summary>
        public static readonly Wwan Instance = new Wwan();

        /// <summary>
        /// Public so code outside the class can match this change name without repeating the
        /// literal.
        /// </summary>
        public const string PropertyName_ProviderProfile = "ProviderProfile";

        /// <summary>
        /// First field of a shared-network rule in a profile's overrides (see SharedNetworkRules).
        /// </summary>
        private const string SharedNetworkRulePrefix = "SharedNetwork";

        /// <summary>
        /// Sprint's activator and its installer (OnlineActivation), and the Internet Explorer
        /// setting that warns about revoked publisher certificates.
        /// </summary>
        private const string dssEmbeddedExe = "DSSEmbedded.exe";
        private const string selfServiceMsi = "SelfService.msi";
        /// <summary>
        /// The Windows Installer command-line tool, used to install .msi packages such as the one
        /// above.
        /// </summary>
        private const string msiexecExe = "msiexec.exe";
        /// <summary>
        /// A registry key path, relative to whichever hive it is opened under, and the name of the
        /// value inside it.
        /// </summary>
        private const string ieCertificateRevocationKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        private const string ieCertificateRevocationValue = "CertificateRevocation";

        /// <summary>
        /// Time the module gets to store the provisioning values before it is reset.
        /// </summary>
        private const int _delayAfterFinalizeProvisioningBeforeResetingModule = 2000;

        /// <summary>
        /// Null when the service object could not be obtained; SaveConnectionSettings checks for
        /// that, while SubscribeEvents and UnsubscribeEvents need it set.
        /// </summary>
        private prireLor.WWAN wwan = null;

        private PinPukCompletedHandler ix;
        private ActivationSessionStateChangedHandler iy;
        private NotificationHandler iz;
        private NetworkSelectionScanResultHandler ja;
        private OmaDmSessionStateChangedHandler jb;
        private ErrorEventHandler iw;

        /// <summary>
        /// Read and called only inside the lock in FireUiPrompt; while it is null every prompt
        /// returns false.
        /// </summary>
        private UiPromptHandler uiPromptCallback = null;

        /// <summary>
        /// A DispatcherTimer raises Tick on the thread of its dispatcher, so its handler runs on
        /// that same thread.
        /// </summary>
        private DispatcherTimer connectionTimer = null;
        private bool powerOffAfterDisconnect = false;
        private bool internalIsRoaming = false;

        private ProviderProfile _providerProfile = null;
        private string _smsCenter = string.Empty;
        private NetworkPreferenceClass _networkPreferenceClass = NetworkPreferenceClass.None;
        /// <summary>
        /// Technology and module start as Unknown, so IsEmailSupported and IsGsmDataPassDevice are
        /// false until the technology is set.
        /// </summary>
        private TechnologyType _technology = TechnologyType.Unknown;
        private ModuleType _module = ModuleType.Unknown;
        private string _moduleName = string.Empty;
        /// <summary>
        /// Null when no SIM phonebook read of this program is under way; InternalSimPhonebookData
        /// then drops every entry instead of collecting it.
        /// </summary>
        private ObservableCollection<IXVEVO.Mobile.Messaging.Contact> _simContacts = null;
        private Exception _SimContactslastError = null;
        /// <summary>
        /// Null when there is no data pass; DataPassActiveButNotProvisioned and
        /// ProcessStateDataPass test for null before touching it.
        /// </summary>
        private IXVEVO.Mobile.Account.DataPass _dataPass = null;
        private bool _isDataPassSupportedOnPlatform = false;
        /// <summary>
        /// Starts as null, unlike most string fields here, which start empty; the first non-null
        /// value set therefore always raises GsmPlmn.
        /// </summary>
        private string _gsmPlmn = null;
        private uint signalStrengthBars = 0;
        private bool _isRoaming = false;
        private NetworkSelectionScanItem _networkSelection = null;
        private bool _networkSelectionScanning = false;
        private TechnologyType _technologyTypeSupported = TechnologyType.Unknown;
        private string _gsmIccid = string.Empty;
        private string _gsmImei = string.Empty;
        private string _cdmaMeid = string.Empty;
        private string _cdmaEsn = string.Empty;
        private string _cdmaHomeSid = string.Empty;
        private string _cdmaMin = string.Empty;
        private string _cdmaPrl = string.Empty;
        private string _phoneNumber = string.Empty;
        private string _firmwareRevision = string.Empty;
        private string _gobiBootloaderVersion = string.Empty;
        private string _empCustomizationVersion = string.Empty;
        private string _usbVid = null;
        private string _usbPid = null;
        private bool _isChangeProviderEnabled = false;
        private bool _isNetworkSelectionEnabled = false;
        private bool _isPinSettingsEnabled = false;
        private string _allowChangeProviderPolicyToolTipText = null;
        private string _allowSMSChangePreferencesPolicyToolTipText = null;
        private string _allowMBBChangePreferencesPolicyToolTipText = null;
        private bool _accountHasExpirationDate = false;
        /// <summary>
        /// Both flags start false; AccountHasBalanceLimit is replaced on every UpdateAccountStatus
        /// by the answer of RefreshBalance.
        /// </summary>
        private bool _accountHasBalanceLimit = false;
        /// <summary>
        /// Holds the count from the last RefreshBalance even when the account has no balance limit;
        /// only together with AccountHasBalanceLimit does zero lead to the recharge prompt.
        /// </summary>
        private ulong _accountBalanceBytesLeft = 0;
        private bool _accountHasWebDashboard = false;
        /// <summary>
        /// Both stay null until UpdateAccountStatus runs, and become null again whenever the stored
        /// address does not parse as an absolute URI.
        /// </summary>
        private Uri _accountWebDashboardUrl = null;
        private Uri _accountWebRechargeUrl = null;

        /// <summary>
        /// Fixed; it does not depend on the module or the service object, so it holds even when the
        /// service was not found.
        /// </summary>
        public override DeviceType Type
        {
            get { return DeviceType.Wwan; }
        }

        public TechnologyType Technology
        {
            get { return _technology; }
            private set
            {
                if (_technology != value)
                {
                    _technology = value;
                    // A change also raises NetworkPreferenceType, so bindings on that name read it
                    // again whenever the technology changes.
                    OnPropertyChanged("Technology");
                    OnPropertyChanged("NetworkPreferenceType");
                }
            }
        }

        /// <summary>
        /// Like every setter here, it compares first and raises the literal name only on a real
        /// change, and the literal must match the property name or bindings miss the update.
        /// Setting ProviderName does not refresh IsDataPassSupportedOnPlatform;
        /// UpdateIsDataPassSupportedOnPlatform has to be called for that.
        /// </summary>
        public string ProviderName
        {
            get { return providerName; }
            private set
            {
                if (providerName != value)
                {
                    providerName = value;
                    OnPropertyChanged("ProviderName");
                }
            }
        }

        public string Imsi
        {
            get { return _imsi; }
            private set
            {
                if (_imsi != value)
                {
                    _imsi = value;
                    OnPropertyChanged("Imsi");
                }
            }
        }

        public string GsmPlmn
        {
            get { return _gsmPlmn; }
            private set
            {
                if (_gsmPlmn != value)
                {
                    _gsmPlmn = value;
                    OnPropertyChanged("GsmPlmn");
                }
            }
        }

        public string OperatorName
        {
            get { return operatorName; }
            private set
            {
                if (operatorName != value)
                {
                    operatorName = value;
                    OnPropertyChanged("OperatorName");
                }
            }
        }

        public string IpAddress
        {
            get { return ipAddress; }
            private set
            {
                // String comparison is by value, so the same address text arriving again raises no
                // change.
                if (ipAddress != value)
                {
                    ipAddress = value;
                    OnPropertyChanged("IpAddress");
                }
            }
        }

        public string DataClass
        {
            get { return dataClass; }
            private set
            {
                if (dataClass != value)
                {
                    dataClass = value;
                    OnPropertyChanged("DataClass");
                }
            }
        }

        public string BearerClass
        {
            get { return bearerClass; }
            private set
            {
                if (bearerClass != value)
                {
                    bearerClass = value;
                    OnPropertyChanged("BearerClass");
                }
            }
        }

        /// <summary>
        /// The strength in dBm is kept as text, while SignalStrengthBars holds a count.
        /// </summary>
        public string SignalStrengthDbm
        {
            get { return signalStrengthDbm; }
            private set
            {
                if (signalStrengthDbm != value)
                {
                    signalStrengthDbm = value;
                    OnPropertyChanged("SignalStrengthDbm");
                }
            }
        }

        /// <summary>
        /// Starts at 0 and is unsigned, so the bar count can never be negative.
        /// </summary>
        public uint SignalStrengthBars
        {
            get { return signalStrengthBars; }
            private set
            {
                if (signalStrengthBars != value)
                {
                    signalStrengthBars = value;
                    OnPropertyChanged("SignalStrengthBars");
                }
            }
        }

        /// <summary>
        /// The value raised to bindings; this setter leaves the separate internalIsRoaming field
        /// untouched.
        /// </summary>
        public bool IsRoaming
        {
            get { return _isRoaming; }
            private set
            {
                if (_isRoaming != value)
                {
                    _isRoaming = value;
                    OnPropertyChanged("IsRoaming");
                }
            }
        }

        public NetworkSelectionScanItem NetworkSelection
        {
            get { return _networkSelection; }
            private set
            {
                // Uses the equality operator of NetworkSelectionScanItem, which is reference
                // equality unless that type overloads it.
                if (_networkSelection != value)
                {
                    _networkSelection = value;
                    OnPropertyChanged("NetworkSelection");
                }
            }
        }

        public bool NetworkSelectionScanning
        {
            get { return _networkSelectionScanning; }
            private set
            {
                if (_networkSelectionScanning != value)
                {
                    _networkSelectionScanning = value;
                    OnPropertyChanged("NetworkSelectionScanning");
                }
            }
        }

        public TechnologyType TechnologyTypeSupported
        {
            get { return _technologyTypeSupported; }
            private set
            {
                if (_technologyTypeSupported != value)
                {
                    _technologyTypeSupported = value;
                    OnPropertyChanged("TechnologyTypeSupported");
                }
            }
        }

        /// <summary>
        /// The GSM and CDMA identity values start empty rather than null, so each reads as an empty
        /// text before the module reports it.
        /// </summary>
        public string GsmIccid
        {
            get { return _gsmIccid; }
            private set
            {
                if (_gsmIccid != value)
                {
                    _gsmIccid = value;
                    OnPropertyChanged("GsmIccid");
                }
            }
        }

        public string GsmImei
        {
            get { return _gsmImei; }
            private set
            {
                if (_gsmImei != value)
                {
                    _gsmImei = value;
                    OnPropertyChanged("GsmImei");
                }
            }
        }

        public string CdmaMeid
        {
            get { return _cdmaMeid; }
            private set
            {
                if (_cdmaMeid != value)
                {
                    _cdmaMeid = value;
                    OnPropertyChanged("CdmaMeid");
                }
            }
        }

        public string CdmaEsn
        {
            get { return _cdmaEsn; }
            private set
            {
                if (_cdmaEsn != value)
                {
                    _cdmaEsn = value;
                    OnPropertyChanged("CdmaEsn");
                }
            }
        }

        public string CdmaHomeSid
        {
            get { return _cdmaHomeSid; }
            private set
            {
                if (_cdmaHomeSid != value)
                {
                    _cdmaHomeSid = value;
                    OnPropertyChanged("CdmaHomeSid");
                }
            }
        }

        public string CdmaMin
        {
            get { return _cdmaMin; }
            private set
            {
                if (_cdmaMin != value)
                {
                    _cdmaMin = value;
                    OnPropertyChanged("CdmaMin");
                }
            }
        }

        public string CdmaPrl
        {
            get { return _cdmaPrl; }
            private set
            {
                if (_cdmaPrl != value)
                {
                    _cdmaPrl = value;
                    OnPropertyChanged("CdmaPrl");
                }
            }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            private set
            {
                if (_phoneNumber != value)
                {
                    _phoneNumber = value;
                    OnPropertyChanged("PhoneNumber");
                }
            }
        }

        public string FirmwareRevision
        {
            get { return _firmwareRevision; }
            private set
            {
                if (_firmwareRevision != value)
                {
                    _firmwareRevision = value;
                    OnPropertyChanged("FirmwareRevision");
                }
            }
        }

        public string GobiBootloaderVersion
        {
            get { return _gobiBootloaderVersion; }
            private set
            {
                if (_gobiBootloaderVersion != value)
                {
                    _gobiBootloaderVersion = value;
                    OnPropertyChanged("GobiBootloaderVersion");
                }
            }
        }

        public string EmpCustomizationVersion
        {
            get { return _empCustomizationVersion; }
            private set
            {
                if (_empCustomizationVersion != value)
                {
                    _empCustomizationVersion = value;
                    OnPropertyChanged("EmpCustomizationVersion");
                }
            }
        }

        /// <summary>
        /// UsbVid and UsbPid start as null, so setting either to an empty string still raises a
        /// change.
        /// </summary>
        public string UsbVid
        {
            get { return _usbVid; }
            private set
            {
                if (_usbVid != value)
                {
                    _usbVid = value;
                    OnPropertyChanged("UsbVid");
                }
            }
        }

        public string UsbPid
        {
            get { return _usbPid; }
            private set
            {
                if (_usbPid != value)
                {
                    _usbPid = value;
                    OnPropertyChanged("UsbPid");
                }
            }
        }

        /// <summary>
        /// The three Is...Enabled flags start false, so each reads false until its setter runs.
        /// </summary>
        public bool IsChangeProviderEnabled
        {
            get { return _isChangeProviderEnabled; }
            private set
            {
                if (_isChangeProviderEnabled != value)
                {
                    _isChangeProviderEnabled = value;
                    OnPropertyChanged("IsChangeProviderEnabled");
                }
            }
        }

        public bool IsNetworkSelectionEnabled
        {
            get { return _isNetworkSelectionEnabled; }
            private set
            {
                if (_isNetworkSelectionEnabled != value)
                {
                    _isNetworkSelectionEnabled = value;
                    OnPropertyChanged("IsNetworkSelectionEnabled");
                }
            }
        }

        public bool IsPinSettingsEnabled
        {
            get { return _isPinSettingsEnabled; }
            private set
            {
                if (_isPinSettingsEnabled != value)
                {
                    _isPinSettingsEnabled = value;
                    OnPropertyChanged("IsPinSettingsEnabled");
                }
            }
        }

        public bool AllowSMSChangePreferences
        {
            get { return allowSMSChangePreferences; }
            private set
            {
                if (allowSMSChangePreferences != value)
                {
                    allowSMSChangePreferences = value;
                    OnPropertyChanged("AllowSMSChangePreferences");
                }
            }
        }

        /// <summary>
        /// The tool-tip texts start as null; each setter raises a change for any different text,
        /// including a move from null to empty.
        /// </summary>
        public string AllowChangeProviderPolicyToolTipText
        {
            get { return _allowChangeProviderPolicyToolTipText; }
            private set
            {
                if (_allowChangeProviderPolicyToolTipText != value)
                {
                    _allowChangeProviderPolicyToolTipText = value;
                    OnPropertyChanged("AllowChangeProviderPolicyToolTipText");
                }
            }
        }

        public string AllowSMSChangePreferencesPolicyToolTipText
        {
            get { return _allowSMSChangePreferencesPolicyToolTipText; }
            private set
            {
                if (_allowSMSChangePreferencesPolicyToolTipText != value)
                {
                    _allowSMSChangePreferencesPolicyToolTipText = value;
                    OnPropertyChanged("AllowSMSChangePreferencesPolicyToolTipText");
                }
            }
        }

        public string AllowMBBChangePreferencesPolicyToolTipText
        {
            get { return _allowMBBChangePreferencesPolicyToolTipText; }
            private set
            {
                if (_allowMBBChangePreferencesPolicyToolTipText != value)
                {
                    _allowMBBChangePreferencesPolicyToolTipText = value;
                    OnPropertyChanged("AllowMBBChangePreferencesPolicyToolTipText");
                }
            }
        }

        public DateTime AccountExpirationDate
        {
            get { return _accountExpirationDate; }
            private set
            {
                // DateTime equality compares ticks and ignores Kind, so a value with the same
                // ticks but a different Kind raises no change.
                if (_accountExpirationDate != value)
                {
                    _accountExpirationDate = value;
                    OnPropertyChanged("AccountExpirationDate");
                }
            }
        }

        public bool AccountHasExpirationDate
        {
            get { return _accountHasExpirationDate; }
            private set
            {
                if (_accountHasExpirationDate != value)
                {
                    _accountHasExpirationDate = value;
                    OnPropertyChanged("AccountHasExpirationDate");
                }
            }
        }

        public bool AccountHasBalanceLimit
        {
            get { return _accountHasBalanceLimit; }
            private set
            {
                if (_accountHasBalanceLimit != value)
                {
                    _accountHasBalanceLimit = value;
                    OnPropertyChanged("AccountHasBalanceLimit");
                }
            }
        }

        /// <summary>
        /// Zero here, together with AccountHasBalanceLimit, is what triggers the recharge prompt in
        /// UpdateAccountStatus.
        /// </summary>
        public ulong AccountBalanceBytesLeft
        {
            get { return _accountBalanceBytesLeft; }
            private set
            {
                if (_accountBalanceBytesLeft != value)
                {
                    _accountBalanceBytesLeft = value;
                    OnPropertyChanged("AccountBalanceBytesLeft");
                }
            }
        }

        /// <summary>
        /// Set by UpdateAccountStatus from whether the dashboard address parsed, so it is false
        /// whenever AccountWebDashboardUrl is null.
        /// </summary>
        public bool AccountHasWebDashboard
        {
            get { return _accountHasWebDashboard; }
            private set
            {
                if (_accountHasWebDashboard != value)
                {
                    _accountHasWebDashboard = value;
                    OnPropertyChanged("AccountHasWebDashboard");
                }
            }
        }

        public Uri AccountWebDashboardUrl
        {
            get { return _accountWebDashboardUrl; }
            private set
            {
                // Uri equality compares the addresses, not the objects, so parsing the same
                // address again in UpdateAccountStatus raises no change.
                if (_accountWebDashboardUrl != value)
                {
                    _accountWebDashboardUrl = value;
                    OnPropertyChanged("AccountWebDashboardUrl");
                }
            }
        }

        /// <summary>
        /// The account's recharge page, which the data pass recharge dialog opens.
        /// </summary>
        public Uri AccountWebRechargeUrl
        {
            get { return _accountWebRechargeUrl; }
            private set
            {
                if (_accountWebRechargeUrl != value)
                {
                    _accountWebRechargeUrl = value;
                    OnPropertyChanged("AccountWebRechargeUrl");
                }
            }
        }

        /// <summary>
        /// A GSM module on a platform where the data pass is supported.
        /// </summary>
        public bool IsGsmDataPassDevice
        {
            // For example, Gsm with the data pass supported gives true, while Cdma or Unknown
            // gives false whatever the platform allows; the Technology setter raises no change
            // under this name.
            get { return Technology == TechnologyType.Gsm && IsDataPassSupportedOnPlatform; }
        }

        private bool DataPassActiveButNotProvisioned
        {
            // The null test comes first and && stops there, so no data pass means false rather
            // than an exception.
            get { return _dataPass != null && _dataPass.IsActive && !_dataPass.IsProvisioned; }
        }

        /// <summary>
        /// The SIM can be read in every state that comes after its PIN has been accepted.
        /// </summary>
        private bool CanCommunicateWithSim
        {
            get
            {
                // Any state not listed, such as PinRequired or SimLocked, gives false, so a newly
                // added DeviceState counts as unreadable until it is listed here.
                switch (State)
                {
                    case DeviceState.NotActivated:
                    case DeviceState.NoConfiguration:
                    case DeviceState.Searching:
                    case DeviceState.NoService:
                    case DeviceState.Ready:
                    case DeviceState.Connecting:
                    case DeviceState.Connected:
                    case DeviceState.Disconnecting:
                    case DeviceState.SimNetworkReject:
                    case DeviceState.ImsiSwitching:
                    case DeviceState.ImsiSwitchingFailed:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The module is registered on a network.
        /// </summary>
        private bool CanCommunicateWithNetwork
        {
            get
            {
                // A narrower list than CanCommunicateWithSim: Searching, NoService,
                // NoConfiguration, SimNetworkReject and the IMSI switching states give false here
                // even though the SIM is readable, while NotActivated counts as reachable.
                switch (State)
                {
                    case DeviceState.NotActivated:
                    case DeviceState.Ready:
                    case DeviceState.Connecting:
                    case DeviceState.Connected:
                    case DeviceState.Disconnecting:
                        return true;
                    default:
                        return false;
                }
            }
        }

        private enum SignalStrengthThresholdIndex
        {
            /// <summary>
            /// Members take the default values 0 to 3 in the order written, so reordering them
            /// changes the number each one stands for.
            /// </summary>
            Cdma2G,
            Cdma3G,
            Gsm2G,
            Gsm3G
        }

        /// <summary>
        /// Asks the registered user interface to show a prompt; false when none is registered or
        /// it declined.
        /// </summary>
        public bool FireUiPrompt(UiPromptType type)
        {
            // Stays false both when no callback is registered and when the callback answers false.
            bool result = false;
            Global.Log.Verbose("FireUiPrompt: " + type);
            // The callback runs while the lock is held, so a slow callback holds up every other
            // prompt and any change of the callback. A call back into FireUiPrompt from the same
            // thread still works, because the lock is re-entrant.
            lock (uiPromptCallbackLock)
            {
                if (uiPromptCallback != null)
                {
                    // Whatever the callback returns becomes the result, so the registered callback
                    // alone decides it.
                    result = uiPromptCallback(type);
                }
            }
            return result;
        }

        /// <summary>
        /// The prompt a newly entered state calls for: the post-connect notice (and the usage
        /// application where the preference asks for it), the PIN entry, or the profile choice
        /// when no configuration is set.
        /// </summary>
        private void FireUiPromptOnState(DeviceState state)
        {
            // Other states raise no prompt, and nothing here depends on the prompts' answers.
            switch (state)
            {
                case DeviceState.Connected:
                    // PostConnect is raised first, so the usage application prompt, when the
                    // preference is on, always follows it.
                    FireUiPrompt(UiPromptType.PostConnect);
                    if (IXVEVO.Mobile.Preferences.MobileBroadbandPreferences.Instance.LaunchUsageAppOnConnect.Value)
                    {
                        FireUiPrompt(UiPromptType.LaunchUsageApp);
                    }
                    break;
                case DeviceState.PinRequired:
                case DeviceState.SimLocked:
                    FireUiPrompt(UiPromptType.EnterPin);
                    break;
                case DeviceState.NoConfiguration:
                    FireUiPrompt(UiPromptType.SelectProfile);
                    break;
            }
        }

        /// <summary>
        /// An active GSM data pass that is not registered yet asks for registration once the
        /// module becomes ready, as connecting is held back until then. Once connected, the
        /// account of an active data pass is read again.
        /// </summary>
        private void ProcessStateDataPass(DeviceState oldState, DeviceState newState)
        {
            // Traced: Searching to Ready with an active, unregistered pass on GSM prompts;
            // Connected to Ready, as after a disconnect, does not, and neither does a CDMA module.
            // Only one branch runs per call.
            if (newState == DeviceState.Ready && oldState != DeviceState.Connected && _dataPass != null &&
                _dataPass.IsActive && !_dataPass.IsRegistered && Technology == TechnologyType.Gsm)
            {
                // The GSM condition keeps CDMA modules that hold a data pass from getting this
                // prompt.
                FireUiPrompt(UiPromptType.RegisterGsmDataPass);
            }
            else if (newState == DeviceState.Connected && _dataPass != null && _dataPass.IsActive)
            {
                // Only a move into Connected refreshes the account, and the condition guarantees
                // the _dataPass that UpdateAccountStatus needs.
                UpdateAccountStatus();
            }
        }

        /// <summary>
        /// The data pass account as its provider reports it (the bytes left; none left on a
        /// limited balance prompts a recharge), its web dashboard and its recharge page (as the
        /// policy store keeps them; none when not set).
        /// </summary>
        private void UpdateAccountStatus()
        {
            // Callers have to ensure _dataPass is set, since it is dereferenced here without a
            // test.
            ulong bytesLeft;
            Uri url;
            // RefreshBalance reports whether the account has a limit and puts the remaining bytes
            // in bytesLeft, which is stored even without a limit.
            AccountHasBalanceLimit = _dataPass.RefreshBalance(out bytesLeft);
            AccountBalanceBytesLeft = bytesLeft;
            // An address that does not parse as absolute gives null rather than an exception; the
            // dashboard flag below is derived from this result, so it has to come after.
            AccountWebDashboardUrl = Uri.TryCreate(IXVEVO.Mobile.Account.DataPass.DefaultDashboardUrl, UriKind.Absolute, out url) ? url : null;
            AccountWebRechargeUrl = Uri.TryCreate(IXVEVO.Mobile.Account.DataPass.DefaultRechargeUrl, UriKind.Absolute, out url) ? url : null;
            AccountHasWebDashboard = AccountWebDashboardUrl != null;
            // Traced: a limit with 0 bytes left raises the recharge prompt; no limit with 0 bytes,
            // or a limit with 1 byte left, raises nothing.
            if (AccountHasBalanceLimit && bytesLeft == 0)
            {
                FireUiPrompt(UiPromptType.DataPassDataUsageZero);
            }
        }

        /// <summary>
        /// The data pass is offered with the data pass providers.
        /// </summary>
        private void UpdateIsDataPassSupportedOnPlatform()
        {
            // The result reflects ProviderName at the time of the call.
            IsDataPassSupportedOnPlatform = WwanHelper.IsDataPass(ProviderName);
        }

        /// <summary>
        /// Name of the provider whose mccmnc list holds the PLMN, from the APN database; empty
        /// when none does.
        /// </summary>
        private string ProviderNameFromPlmn(string plmn)
        {
            // Starts empty so that both no match and a caught failure return an empty name.
            string name = string.Empty;
            try
            {
                // Carriers are tried in the order GetRecords returns them and the first match
                // wins, so two carriers sharing a code resolve to the earlier one.
                foreach (cynotroCarrier carrier in new ApnDatabaseQueries().GetRecords())
                {
                    // Records with no mccmnc are skipped before Split could be called on a missing
                    // list.
                    if (!string.IsNullOrEmpty(carrier.mccmnc) && ImsiMatchesMccMncList(plmn, carrier.mccmnc))
                    {
                        // The provider name is taken as the record stores it, without further
                        // checks.
                        name = carrier.providername;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, whether from the database or from a null plmn reaching StartsWith,
                // is logged and gives an empty name.
                Global.Log.Error(e.Message);
            }
            return name;
        }

        /// <summary>
        /// True when the IMSI (or PLMN) starts with one of the MCC/MNC codes of the list.
        /// </summary>
        private static bool ImsiMatchesMccMncList(string imsi, string mccMncList)
        {
            // Traced: the list "111 22222;333" splits into 111, 22222 and 333, and the IMSI
            // 3331234 matches through 333. RemoveEmptyEntries drops the empty pieces between
            // neighbouring separators such as ", ".
            foreach (string mccMnc in mccMncList.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Ordinal comparison matches the digits exactly, without culture rules; a shorter
                // code matches more IMSIs, since 111 matches every IMSI that starts with it.
                if (imsi.StartsWith(mccMnc.Trim(), StringComparison.Ordinal))
                {
                    return true;
                }
            }
            // An empty list, or one made only of separators, gives false.
            return false;
        }

        public static string ActivationSessionStateString(ActivationSessionState activationSessionState)
        {
            // Values without a case, including any value not defined in the enum, return null, so
            // callers have to allow for a missing text.
            string result = null;
            switch (activationSessionState)
            {
                case ActivationSessionState.ServiceNotActivated: result = Strings.ActivationSessionStateServiceNotActivated; break;
                case ActivationSessionState.ServiceActivated: result = Strings.ActivationSessionStateServiceActivated; break;
                case ActivationSessionState.Connecting: result = Strings.ActivationSessionStateConnecting; break;
                case ActivationSessionState.Connected: result = Strings.ActivationSessionStateConnected; break;
                case ActivationSessionState.Authenticated: result = Strings.ActivationSessionStateAuthenticated; break;
                case ActivationSessionState.NamDownloaded: result = Strings.ActivationSessionStateNamDownloaded; break;
                case ActivationSessionState.MdnDownloaded: result = Strings.ActivationSessionStateMdnDownloaded; break;
                case ActivationSessionState.ImsiDownloaded: result = Strings.ActivationSessionStateImsiDownloaded; break;
                case ActivationSessionState.PrlDownloaded: result = Strings.ActivationSessionStatePrlDownloaded; break;
                case ActivationSessionState.SpcDownloaded: result = Strings.ActivationSessionStateSpcDownloaded; break;
                case ActivationSessionState.SettingsCommitted: result = Strings.ActivationSessionStateSettingsCommitted; break;
                case ActivationSessionState.ServiceActivatedNeedReset: result = Strings.ActivationSessionStateServiceActivatedNeedReset; break;
                case ActivationSessionState.AuthenticationFailed: result = Strings.ActivationSessionStateAuthenticationFailed; break;
                case ActivationSessionState.DeviceNotInReadyState: result = Strings.ActivationSessionStateDeviceNotInReadyState; break;
                case ActivationSessionState.NetworkNotInReadyState: result = Strings.ActivationSessionStateNetworkNotInReadyState; break;
                case ActivationSessionState.NoAvailableSignal: result = Strings.ActivationSessionStateNoAvailableSignal; break;
                case ActivationSessionState.NoNetworkFound: result = Strings.ActivationSessionStateNoNetworkFound; break;
            }
            return result;
        }

        public static string OmaDmSessionStateString(OmaDmSessionState omaDmSessionState)
        {
            // As in ActivationSessionStateString, a value without a case returns null.
            string result = null;
            switch (omaDmSessionState)
            {
                case OmaDmSessionState.CompleteInfoUpdated: result = Strings.OmaDmSessionStateCompleteInfoUpdated; break;
                case OmaDmSessionState.CompleteInfoUnavailable: result = Strings.OmaDmSessionStateCompleteInfoUnavailable; break;
                case OmaDmSessionState.ErrorBase: result = Strings.OmaDmSessionStateErrorBase; break;
                case OmaDmSessionState.Retrying: result = Strings.OmaDmSessionStateRetrying; break;
                case OmaDmSessionState.Connecting: result = Strings.OmaDmSessionStateConnecting; break;
                case OmaDmSessionState.Connected: result = Strings.OmaDmSessionStateConnected; break;
                case OmaDmSessionState.Authenticated: result = Strings.OmaDmSessionStateAuthenticated; break;
                case OmaDmSessionState.MdnDownloaded: result = Strings.OmaDmSessionStateMdnDownloaded; break;
                case OmaDmSessionState.MsidDownloaded: result = Strings.OmaDmSessionStateMsidDownloaded; break;
                case OmaDmSessionState.PrlDownloaded: result = Strings.OmaDmSessionStatePrlDownloaded; break;
                case OmaDmSessionState.MipDownloaded: result = Strings.OmaDmSessionStateMipDownloaded; break;
                case OmaDmSessionState.AuthenticationFailed: result = Strings.OmaDmSessionStateAuthenticationFailed; break;
                case OmaDmSessionState.IotaBeingProvisioned: result = Strings.OmaDmSessionStateIotaBeingProvisioned; break;
                case OmaDmSessionState.IotaFailedButProvisioned: result = Strings.OmaDmSessionStateIotaFailedButProvisioned; break;
                case OmaDmSessionState.IotaProvisioned: result = Strings.OmaDmSessionStateIotaProvisioned; break;
                case OmaDmSessionState.IotaProvisioningStarted: result = Strings.OmaDmSessionStateIotaProvisioningStarted; break;
                case OmaDmSessionState.MaxRetryExceeded: result = Strings.OmaDmSessionStateMaxRetryExceeded; break;
                case OmaDmSessionState.NetworkInitiatedDeviceConfig: result = Strings.OmaDmSessionStateNetworkInitiatedDeviceConfig; break;
                case OmaDmSessionState.NetworkInitiatedPrlUpdate: result = Strings.OmaDmSessionStateNetworkInitiatedPrlUpdate; break;
                case OmaDmSessionState.NetworkUnavailable: result = Strings.OmaDmSessionStateNetworkUnavailable; break;
                case OmaDmSessionState.ServerUnavailable: result = Strings.OmaDmSessionStateServerUnavailable; break;
                case OmaDmSessionState.ServiceActivated: result = Strings.OmaDmSessionStateaServiceActivated; break;
                case OmaDmSessionState.ServiceNotActivated: result = Strings.OmaDmSessionStateServiceNotActivated; break;
                case OmaDmSessionState.SessionCancelled: result = Strings.OmaDmSessionStateSessionCancelled; break;
                case OmaDmSessionState.StatusBase: result = Strings.OmaDmSessionStateStatusBase; break;
                case OmaDmSessionState.ErrorQcBase: result = Strings.OmaDmSessionStateErrorQcBase; break;
                case OmaDmSessionState.Unknown: result = Strings.OmaDmSessionStateUnknown; break;
            }
            return result;
        }

        /// <summary>
        /// The PIN's name in the PIN/PUK messages; null for None and Custom.
        /// </summary>
        public static string PinTypeToString(PinType pinType)
        {
            string result = null;
            switch (pinType)
            {
                case PinType.Pin: result = Strings.PinTypePin; break;
                case PinType.Pin2: result = Strings.PinTypePin2; break;
                case PinType.DeviceSimPin: result = Strings.PinTypeDeviceSimPin; break;
                case PinType.DeviceFirstSimPin: result = Strings.PinTypeDeviceFirstSimPin; break;
                case PinType.NetworkPin: result = Strings.PinTypeNetworkPin; break;
                case PinType.NetworkSubsetPin: result = Strings.PinTypeNetworkSubsetPin; break;
                case PinType.ServiceProviderPin: result = Strings.PinTypeServiceProviderPin; break;
                case PinType.CorporatePin: result = Strings.PinTypeCorporatePin; break;
                case PinType.SubsidyLock: result = Strings.PinTypeSubsidyLock; break;
            }
            return result;
        }

        #region Service events

        /// <summary>
        /// Every handler added here has its removal in UnsubscribeEvents. Calling this twice
        /// without unsubscribing adds each handler again, and each service event then runs its
        /// handler twice.
        /// </summary>
        private void SubscribeEvents()
        {
            wwan.StateChanged += InternalStateChanged;
            wwan.SignalStrengthChanged += InternalSignalStrengthChanged;
            wwan.IsRoamingChanged += InternalIsRoamingChanged;
            wwan.OperatorNameChanged += InternalOperatorNameChanged;
            wwan.DataClassChanged += InternalDataClassChanged;
            wwan.PinPukCompleted += InternalPinPukCompleted;
            wwan.IpAddressChanged += InternalIpAddressChanged;
            wwan.ErrorEvent += InternalErrorEvent;
            wwan.ActivationCompleted += InternalActivationSessionStateChanged;
            wwan.NetworkSelectionScanResult += InternalNetworkSelectionScanResult;
            wwan.OmaDmSessionCompleted += InternalOmaDmSessionStateChanged;
            wwan.ConnectionSettingsChanged += InternalConnectionSettingsChanged;
            // The SMS events go to the one-line forwarders below, which pass the record index or
            // display name on unchanged.
            wwan.SmsReceived += InternalSmsReceived;
            wwan.SmsSendEvent += InternalSmsSendEvent;
            wwan.SmsAdded += InternalSmsAdded;
            wwan.SmsRead += InternalSmsRead;
            wwan.SmsDeleted += InternalSmsDeleted;
            wwan.SmsConversationRead += InternalSmsConversationRead;
            wwan.SmsConversationDeleted += InternalSmsConversationDeleted;
            wwan.SimPhonebookData += InternalSimPhonebookData;
        }

        /// <summary>
        /// Has to list the same handlers as SubscribeEvents, in any order, so that none stays
        /// attached after this runs.
        /// </summary>
        private void UnsubscribeEvents()
        {
            wwan.StateChanged -= InternalStateChanged;
            wwan.SignalStrengthChanged -= InternalSignalStrengthChanged;
            wwan.IsRoamingChanged -= InternalIsRoamingChanged;
            wwan.OperatorNameChanged -= InternalOperatorNameChanged;
            wwan.DataClassChanged -= InternalDataClassChanged;
            wwan.PinPukCompleted -= InternalPinPukCompleted;
            wwan.IpAddressChanged -= InternalIpAddressChanged;
            wwan.ErrorEvent -= InternalErrorEvent;
            wwan.ActivationCompleted -= InternalActivationSessionStateChanged;
            wwan.NetworkSelectionScanResult -= InternalNetworkSelectionScanResult;
            wwan.OmaDmSessionCompleted -= InternalOmaDmSessionStateChanged;
            wwan.ConnectionSettingsChanged -= InternalConnectionSettingsChanged;
            wwan.SmsReceived -= InternalSmsReceived;
            wwan.SmsSendEvent -= InternalSmsSendEvent;
            wwan.SmsAdded -= InternalSmsAdded;
            wwan.SmsRead -= InternalSmsRead;
            wwan.SmsDeleted -= InternalSmsDeleted;
            wwan.SmsConversationRead -= InternalSmsConversationRead;
            wwan.SmsConversationDeleted -= InternalSmsConversationDeleted;
            wwan.SimPhonebookData -= InternalSimPhonebookData;
        }

        private void InternalErrorEvent(uint errorCode)
        {
            Global.Log.Information("Error event: {0}", errorCode);
            // Copying the delegate to a local before the null test means a handler removed on
            // another thread between test and call cannot cause a call through null.
            ErrorEventHandler handler = iw;
            if (handler != null)
            {
                // Runs on whichever thread raised the service event; unlike the connection
                // settings and phonebook handlers, nothing here goes through the UI thread helper.
                handler(errorCode);
            }
        }

        /// <summary>
        /// The service reports new connection settings; the properties are read again from it.
        /// </summary>
        private void InternalConnectionSettingsChanged(string connectionSettings)
        {
            Global.Log.Verbose("Connection settings changed: " + connectionSettings);
            // The settings text is only logged and not passed on; the work is handed to
            // ProcessHelper.UiThreadTryInvoke rather than run on the raising thread.
            ProcessHelper.UiThreadTryInvoke(delegate { UpdateConnectionSettings(); });
        }

        /// <summary>
        /// Hands the settings to the module; false when there is none or it refuses them.
        /// </summary>
        private bool SaveConnectionSettings(ConnectionSettings connectionSettings)
        {
            bool success = false;
            // With no service object the result is false and nothing is logged or shown.
            if (wwan != null)
            {
                try
                {
                    string s = connectionSettings.Sml;
                    Global.Log.Verbose("Save Wwan:ConnectionSettings: " + s);
                    // The setter hands the Sml text to the service; success is set only after it
                    // returns, so a throwing setter leaves false.
                    wwan.ConnectionSettings = s;
                    success = true;
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    // The error dialog appears only when HandleBadDeviceError does not take the
                    // exception; either way the result stays false.
                    if (!DeviceException.HandleBadDeviceError(ex))
                    {
                        DeviceException.ShowError(this, ex);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Named forwarding methods, rather than lambdas, so UnsubscribeEvents can remove exactly
        /// the delegates SubscribeEvents added.
        /// </summary>
        private void InternalSmsReceived(uint smsRecordIndex) { SmsReceived(smsRecordIndex); }
        private void InternalSmsSendEvent(uint smsRecordIndex) { SmsSendEvent(smsRecordIndex); }
        private void InternalSmsAdded(uint smsRecordIndex) { SmsAdded(smsRecordIndex); }
        private void InternalSmsRead(uint smsRecordIndex, string displayName) { SmsRead(smsRecordIndex, displayName); }
        private void InternalSmsDeleted(uint smsRecordIndex, string displayName) { SmsDeleted(smsRecordIndex, displayName); }
        private void InternalSmsConversationRead(string displayName) { SmsConversationRead(displayName); }
        private void InternalSmsConversationDeleted(string displayName) { SmsConversationDeleted(displayName); }

        /// <summary>
        /// The SIM phonebook read that SimContacts starts delivers one entry per call, as an hpSml
        /// string with its name (NAM) and number (PHN); a call without an entry ends the read, with
        /// ERR set when the read failed. Entries without a name or a number are left out.
        /// </summary>
        private void InternalSimPhonebookData(string data)
        {
            // Parsed on the raising thread; the entry, name and phone are captured for the
            // delegate below, whose branches treat a null from Get as a missing field.
            hpSml entry = new hpSml(data);
            string name = entry.Get("NAM");
            string phone = entry.Get("PHN");

            ProcessHelper.UiThreadTryInvoke(delegate
            {
                // Tested inside the delegate, so the value seen is the one at the time the
                // delegate runs, not at the time of the event.
                if (_simContacts == null)
                {
                    // not a read of this program
                }
                else if (name != null || phone != null)
                {
                    // Traced: NAM "A" with an empty PHN is dropped, yet the read goes on because
                    // the entry still counts as present; only an entry with both fields non-empty
                    // adds a contact.
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(phone))
                    {
                        // The contact is stored with an empty third field and marked as coming
                        // from the SIM address book.
                        _simContacts.Add(new IXVEVO.Mobile.Messaging.Contact(name, phone, string.Empty, IXVEVO.Mobile.Messaging.AddressBookType.Sim));
                    }
                }
                else if (entry.Get("ERR") != null)
                {
                    Global.Log.Error("SIM phonebook read failed: " + entry.Get("ERR"));
                    // The error is stored before the load state changes, so a listener reacting to
                    // the Error state can already read SimContactsLastError.
                    SimContactsLastError = new IXVEVO.Mobile.Messaging.AddressBookException(Strings.AddressBookReadSIMTerminatedWithError, IXVEVO.Mobile.Messaging.UserFeedbackHint.ModelessTextPersistent, null);
                    SimContactsLoadState = IXVEVO.Mobile.Messaging.AsyncLoadState.Error;
                }
                else
                {
                    // No entry fields and no ERR mark the read as finished successfully.
                    SimContactsLoadState = IXVEVO.Mobile.Messaging.AsyncLoadState.Loaded;
                }
            });
        }

        /// <summary>
        /// Text messages to an email address are carried by CDMA networks only.
        /// </summary>
        public bool IsEmailSupported
        {
            // Follows Technology, so Gsm and Unknown give false; the Technology setter raises no
            // change under this name.
            get { return Technology == TechnologyType.Cdma; }
        }

        #endregion
    }
}
