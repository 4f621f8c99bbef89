using System.Collections.Generic;

namespace IXVEVO.Mobile.Devices
{
    public partial class Wwan
    {
        /// <summary>
        /// The mobile broadband module fitted; None when no module is present.
        /// </summary>
        public enum ModuleType
        {
            None,
            Unknown,
            Gobi1000,
            Gobi2000,
            Gobi3000,
            Gobi5000,
            GobiLTE,
            GobiLTE_VZW,
            EMP3307_850,
            EMP3307_900,
            EMP3607_850,
            EMP3607_900,
            EMP5321,
            EMP5521,
            HWME906E,
            HWME936,
            HWMU736,
            NA_1_S3,
            WW_1_S3
        }

        /// <summary>
        /// Radio technology of the module, as the service reports it; GsmCdma supports both.
        /// </summary>
        public enum TechnologyType : uint
        {
            Unknown = 0,
            Gsm = 1,
            Cdma = 2,
            GsmCdma = Gsm | Cdma,
            // The name the GSM profile dialog uses for a CDMA (1xEV-DO) module.
            Cdma1XEvdo = Cdma,
            // The names the activation dialog uses for the two radio families.
            WCDMA = Gsm,
            CDMA = Cdma
        }

        /// <summary>
        /// Kind of PIN the SIM or module asks for, as the Windows mobile broadband PIN types number
        /// them (Pin is PIN1).
        /// </summary>
        public enum PinType : uint
        {
            None,
            Custom,
            Pin,
            Pin2,
            DeviceSimPin,
            DeviceFirstSimPin,
            NetworkPin,
            NetworkSubsetPin,
            ServiceProviderPin,
            CorporatePin,
            SubsidyLock,
            // The names the PIN dialogs use: no PIN, the SIM PIN (PIN1), the operator lock
            // (network personalisation) and the network subset PIN.
            NONE = None,
            SIM = Pin,
            Sim = Pin,
            OperatorLock = NetworkPin,
            NET_SUB = NetworkSubsetPin
        }

        /// <summary>
        /// What the PIN asks for: nothing, the PIN, or the unblock code (PUK). Unknown stands for a
        /// state that could not be read.
        /// </summary>
        public enum PinState : uint
        {
            None,
            Enter,
            Unblock,
            Unknown,
            // The names the PIN dialogs use: no PIN to enter (unblocked; protection on or off), the
            // PIN to enter, the PUK to enter (PIN blocked).
            PIN_UNBLOCKED = None,
            Disabled = None,
            PinNeeded = Enter,
            PIN_BLOCKED = Enter,
            Enabled = Enter,
            Puk = Unblock,
            BlockedByPin2 = Unblock,
            BlockedRetryWithPuk = Unblock,
            PIN_BLOCKED_PERMANENTLY = Unblock
        }

        /// <summary>
        /// Result code of a PIN/PUK operation, as the service reports it: done, a wrong PIN, a wrong
        /// PUK, or not allowed (changing a PIN whose protection is off).
        /// </summary>
        public enum PinPukResult : uint
        {
            Ok,
            IncorrectPin,
            IncorrectPukOrPin,
            OPERATION_NOT_ALLOWED,
            // The names the other PIN dialogs use for the same results.
            PinOk = Ok,
            OK = Ok,
            Success = Ok,
            INCORRECT_PASSWORD = IncorrectPin,
            IncorrectCode = IncorrectPin,
            PukNotSucceeded = IncorrectPukOrPin
        }

        /// <summary>
        /// Progress of an activation session as the service reports it; the first values follow
        /// the module's OTASP activation states.
        /// </summary>
        public enum ActivationSessionState : uint
        {
            ServiceNotActivated,
            ServiceActivated,
            Connecting,
            Connected,
            Authenticated,
            NamDownloaded,
            MdnDownloaded,
            ImsiDownloaded,
            PrlDownloaded,
            SpcDownloaded,
            SettingsCommitted,
            ServiceActivatedNeedReset,
            AuthenticationFailed,
            DeviceNotInReadyState,
            NetworkNotInReadyState,
            NoAvailableSignal,
            NoNetworkFound,
            // The three codes that end an automatic (Verizon) activation or update well, under the
            // activation dialog's names.
            VERIZON_SUCCESS,
            VERIZON_PREVIOUSLY_ACTIVATED,
            VERIZON_ALREADY_ACTIVATED,
            // The names the activation and update dialogs use: 0, which the service sends when
            // the handler is registered and, for a manual activation, on completion without error;
            // the bit every error code carries; and the same three success codes (each dialog
            // accepts all three).
            NoState = 0,
            None = 0,
            NoError = 0,
            ERROR_BIT = 0x80000000,
            Verizon_UpdateSuccess = VERIZON_SUCCESS,
            Verizon_FileUpdateSuccess = VERIZON_PREVIOUSLY_ACTIVATED,
            Verizon_AlreadyUpdated = VERIZON_ALREADY_ACTIVATED,
            PostActivationSuccess = VERIZON_SUCCESS,
            PostActivationStepSuccessComplete = VERIZON_PREVIOUSLY_ACTIVATED,
            SpcUnsuppPreActivationSuccessComplete = VERIZON_ALREADY_ACTIVATED
        }

        /// <summary>
        /// Client-initiated OMA DM session kinds.
        /// </summary>
        public enum OmaDmSessionType : uint
        {
            DeviceConfigure,
            PrlUpdate,
            HandsFreeActivation,
            // The names the activation and PRL dialogs use for the same sessions.
            DeviceConfig = DeviceConfigure,
            Configuration = DeviceConfigure,
            DeviceConfigurationSession = DeviceConfigure,
            PrlUpdateSession = PrlUpdate
        }

        /// <summary>
        /// Progress of an OMA DM session as the service reports it; the first values follow the
        /// module's OMA DM session states.
        /// </summary>
        public enum OmaDmSessionState : uint
        {
            CompleteInfoUpdated,
            CompleteInfoUnavailable,
            ErrorBase,
            Retrying,
            Connecting,
            Connected,
            Authenticated,
            MdnDownloaded,
            MsidDownloaded,
            PrlDownloaded,
            MipDownloaded,
            AuthenticationFailed,
            IotaBeingProvisioned,
            IotaFailedButProvisioned,
            IotaProvisioned,
            IotaProvisioningStarted,
            MaxRetryExceeded,
            NetworkInitiatedDeviceConfig,
            NetworkInitiatedPrlUpdate,
            NetworkUnavailable,
            ServerUnavailable,
            ServiceActivated,
            ServiceNotActivated,
            SessionCancelled,
            StatusBase,
            ErrorQcBase,
            Unknown
        }

        /// <summary>
        /// Prompts the device asks the user interface to show; see FireUiPrompt.
        /// </summary>
        public enum UiPromptType
        {
            AlreadyConnectedWarning,
            ChangeProfile,
            ConnectFailedBecauseNetworkRetry,
            ConnectFailedBecauseNonActiveDevice,
            ConnectFailedRetry,
            ConnectRoamingWarning,
            ConnectUsernamePassword,
            CustomizeProfile,
            CustomizeProfilePrompt,
            DisconnectFailedRetry,
            EnterPin,
            EnterPuk,
            LaunchAccountWebDashboard,
            NetworkScanFailedRetry,
            PostConnect,
            ProfileAutomaticallyConfigured,
            RegisterGsmDataPass,
            SelectDefaultProfile,
            SelectProfile,
            SmsMovedFromSimCardToComputer,
            StartActivation,
            UnableToConnect,
            UpdateDriver,
            // The names WindowManager and the pipe commands use: the same prompts as above, and the
            // prompts only they name.
            ConnectionWarningAlreadyConnected = AlreadyConnectedWarning,
            RoamingWarning = ConnectRoamingWarning,
            ConnectUsernamePasswordWarning = ConnectUsernamePassword,
            Activation = StartActivation,
            MultipleSimCardDetected = SelectProfile,
            WarningNotDefaultProfile = SelectDefaultProfile,
            UnknownSimCardWarning = CustomizeProfilePrompt,
            WarningSmsMovedFromSim = SmsMovedFromSimCardToComputer,
            DataPassServiceIsNotActiveOnDevice = ConnectFailedBecauseNonActiveDevice,
            DataPassNotConfiguredCubic = ProfileAutomaticallyConfigured,
            ConnectDisconnectFailedWarning = ConnectFailedRetry,
            DisconnectTimeExceeded = DisconnectFailedRetry,
            ConnectNetworkRegistrationFailedTemporarilyRetry = ConnectFailedBecauseNetworkRetry,
            DataPassServiceNotActiveOnLine = UnableToConnect,
            DataPassDriverNotSupported = UpdateDriver,
            WarningNetworkScanNotComplete = NetworkScanFailedRetry,
            ShowAccountDetailsOnWebBrowser = LaunchAccountWebDashboard,
            DataPassRegisterGsmDataPass = RegisterGsmDataPass,
            // The data pass teaser's name for the same registration prompt.
            DataPassRegistration = RegisterGsmDataPass,
            LaunchUsageApp = UpdateDriver + 1,
            DataPassWaitingDisconnectedTimer,
            DataPassDataUsageLow,
            DataPassDataUsageZero,
            DataPassTimeExpiring,
            DataPassExpired,
            DataPassShowTeaser,
            DataPassUsageExceedThreshold,
            MobileConnectIntroduction,
            MobileConnectReminder,
            UnableToActivateMobileConnect,
            MobileConnectActivation,
            // The mobile broadband preferences page's name for the data pass offer its Activate
            // button shows for a data pass provider.
            NonDataServiceDataPassService = DataPassShowTeaser
        }

        public delegate bool UiPromptHandler(UiPromptType type);

        /// <summary>
        /// Subscribers of the Notifications event; nothing raises it yet.
        /// </summary>
        public delegate void NotificationHandler();

        public delegate void PinPukCompletedHandler(uint triesLeft, PinPukResult pinPukResult);

        public delegate void ActivationSessionStateChangedHandler(ActivationSessionState activationSessionState);

        public delegate void OmaDmSessionStateChangedHandler(OmaDmSessionState omaDmSessionState);

        public delegate void NetworkSelectionScanResultHandler(uint networkSelectionScanResult, List<NetworkSelectionScanItem> networkList);

        /// <summary>
        /// Handles an error code the service reports; returns true when the error was acted on.
        /// </summary>
        public delegate bool ErrorEventHandler(uint errorCode);

        public delegate void SmsEventHandler(uint smsRecordIndex);

        public delegate void DetailedSmsEventHandler(uint smsRecordIndex, string displayName);

        public delegate void SmsConversationEventHandler(string displayName);
    }
}
