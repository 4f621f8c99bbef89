namespace IXVEVO.Mobile.Resource.Properties
{
    using System;

    public partial class Strings
    {
        public static string DiagsTestPingAddress
        {
            get
            {
                return ResourceManager.GetString("DiagsTestPingAddress", resourceCulture);
            }
        }

        public static string DiagsTestRoundTrip
        {
            get
            {
                return ResourceManager.GetString("DiagsTestRoundTrip", resourceCulture);
            }
        }

        public static string DiagsTestSystemTestOBRANORegistered
        {
            get
            {
                return ResourceManager.GetString("DiagsTestSystemTestOBRANORegistered", resourceCulture);
            }
        }

        public static string DiagsTestSystemTestOBRANORunning
        {
            get
            {
                return ResourceManager.GetString("DiagsTestSystemTestOBRANORunning", resourceCulture);
            }
        }

        public static string DiagsTestWarningsDisconnectEthernetBeforeProceeding
        {
            get
            {
                return ResourceManager.GetString("DiagsTestWarningsDisconnectEthernetBeforeProceeding", resourceCulture);
            }
        }

        public static string DiagsTestWarningsDisconnectWifiBeforeProceeding
        {
            get
            {
                return ResourceManager.GetString("DiagsTestWarningsDisconnectWifiBeforeProceeding", resourceCulture);
            }
        }

        public static string DiagsTestWarningsMobileBroadbandDeviceMustBeConnected
        {
            get
            {
                return ResourceManager.GetString("DiagsTestWarningsMobileBroadbandDeviceMustBeConnected", resourceCulture);
            }
        }

        public static string DiagsTestWarningsMobileBroadbandDeviceMustHavePower
        {
            get
            {
                return ResourceManager.GetString("DiagsTestWarningsMobileBroadbandDeviceMustHavePower", resourceCulture);
            }
        }

        public static string DiagsTestWarningsMobileBroadbandDeviceNotPresent
        {
            get
            {
                return ResourceManager.GetString("DiagsTestWarningsMobileBroadbandDeviceNotPresent", resourceCulture);
            }
        }

        public static string DisabledHotSpotbyAdmin
        {
            get
            {
                return ResourceManager.GetString("DisabledHotSpotbyAdmin", resourceCulture);
            }
        }

        public static string DisabledString
        {
            get
            {
                return ResourceManager.GetString("DisabledString", resourceCulture);
            }
        }

        public static string Disconnect
        {
            get
            {
                return ResourceManager.GetString("Disconnect", resourceCulture);
            }
        }

        public static string DnsIPAddressTest
        {
            get
            {
                return ResourceManager.GetString("DnsIPAddressTest", resourceCulture);
            }
        }

        public static string DnsIPAdressTest
        {
            get
            {
                return ResourceManager.GetString("DnsIPAdressTest", resourceCulture);
            }
        }

        public static string Done
        {
            get
            {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        public static string DoneString
        {
            get
            {
                return ResourceManager.GetString("DoneString", resourceCulture);
            }
        }

        public static string DoNotShowAgain
        {
            get
            {
                return ResourceManager.GetString("DoNotShowAgain", resourceCulture);
            }
        }

        public static string DriverDownloadSubtitle
        {
            get
            {
                return ResourceManager.GetString("DriverDownloadSubtitle", resourceCulture);
            }
        }

        public static string DriverInstallerHyperLinkText
        {
            get
            {
                return ResourceManager.GetString("DriverInstallerHyperLinkText", resourceCulture);
            }
        }

        public static string DriverInstallerNoConnectText
        {
            get
            {
                return ResourceManager.GetString("DriverInstallerNoConnectText", resourceCulture);
            }
        }

        public static string DriverNotSupported
        {
            get
            {
                return ResourceManager.GetString("DriverNotSupported", resourceCulture);
            }
        }

        public static string Edit
        {
            get
            {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        public static string EnabledString
        {
            get
            {
                return ResourceManager.GetString("EnabledString", resourceCulture);
            }
        }

        public static string EnableHotSpot
        {
            get
            {
                return ResourceManager.GetString("EnableHotSpot", resourceCulture);
            }
        }

        public static string EnableHotSpotOption
        {
            get
            {
                return ResourceManager.GetString("EnableHotSpotOption", resourceCulture);
            }
        }

        public static string EnableHotSpotToolTip
        {
            get
            {
                return ResourceManager.GetString("EnableHotSpotToolTip", resourceCulture);
            }
        }

        public static string Error
        {
            get
            {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ErrorConnectionFailed
        {
            get
            {
                return ResourceManager.GetString("ErrorConnectionFailed", resourceCulture);
            }
        }

        public static string ErrorConnectionFailedBillingOrAuthentication
        {
            get
            {
                return ResourceManager.GetString("ErrorConnectionFailedBillingOrAuthentication", resourceCulture);
            }
        }

        public static string ErrorConnectionFailedBillingOrAuthenticationDataPass
        {
            get
            {
                return ResourceManager.GetString("ErrorConnectionFailedBillingOrAuthenticationDataPass", resourceCulture);
            }
        }

        public static string ErrorDeviceConnectionRejected
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceConnectionRejected", resourceCulture);
            }
        }

        public static string ErrorDeviceIncorrectApn
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceIncorrectApn", resourceCulture);
            }
        }

        public static string ErrorDeviceIncorrectUsernamePassword
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceIncorrectUsernamePassword", resourceCulture);
            }
        }

        public static string ErrorDeviceNoNetworkTryAgainLater
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceNoNetworkTryAgainLater", resourceCulture);
            }
        }

        public static string ErrorDeviceNoSignalTryAgainLater
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceNoSignalTryAgainLater", resourceCulture);
            }
        }

        public static string ErrorDeviceRequestPowerCycle
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceRequestPowerCycle", resourceCulture);
            }
        }

        public static string ErrorDeviceRequestRetry
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceRequestRetry", resourceCulture);
            }
        }

        public static string ErrorDeviceUnableToConnectSubtitle
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceUnableToConnectSubtitle", resourceCulture);
            }
        }

        public static string ErrorDeviceUnableToConnectText
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceUnableToConnectText", resourceCulture);
            }
        }

        public static string ErrorDeviceWithCode
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceWithCode", resourceCulture);
            }
        }

        public static string ErrorDeviceWithErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ErrorDeviceWithErrorMessage", resourceCulture);
            }
        }

        public static string ErrorGenericConnectionFailedSubtitle
        {
            get
            {
                return ResourceManager.GetString("ErrorGenericConnectionFailedSubtitle", resourceCulture);
            }
        }

        public static string ErrorGenericConnectionFailedText
        {
            get
            {
                return ResourceManager.GetString("ErrorGenericConnectionFailedText", resourceCulture);
            }
        }

        public static string ErrorGenericNetworkSelectionFailedSubtitle
        {
            get
            {
                return ResourceManager.GetString("ErrorGenericNetworkSelectionFailedSubtitle", resourceCulture);
            }
        }

        public static string ErrorGenericNetworkSelectionFailedText
        {
            get
            {
                return ResourceManager.GetString("ErrorGenericNetworkSelectionFailedText", resourceCulture);
            }
        }

        public static string ErrorMessageUnableToSendEmail
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageUnableToSendEmail", resourceCulture);
            }
        }

        public static string ErrorMessageUserSettingCorrupted
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageUserSettingCorrupted", resourceCulture);
            }
        }

        public static string ErrorNetworkScanNotCompleteSubtitle
        {
            get
            {
                return ResourceManager.GetString("ErrorNetworkScanNotCompleteSubtitle", resourceCulture);
            }
        }

        public static string ErrorNetworkScanNotCompleteText
        {
            get
            {
                return ResourceManager.GetString("ErrorNetworkScanNotCompleteText", resourceCulture);
            }
        }

        public static string ErrorServiceHasStoppedResponding
        {
            get
            {
                return ResourceManager.GetString("ErrorServiceHasStoppedResponding", resourceCulture);
            }
        }

        public static string ErrorServiceNotActiveSubtitle
        {
            get
            {
                return ResourceManager.GetString("ErrorServiceNotActiveSubtitle", resourceCulture);
            }
        }

        public static string ErrorServiceNotActiveText
        {
            get
            {
                return ResourceManager.GetString("ErrorServiceNotActiveText", resourceCulture);
            }
        }

        public static string Exception
        {
            get
            {
                return ResourceManager.GetString("Exception", resourceCulture);
            }
        }

        public static string Export
        {
            get
            {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }

        public static string ExportTestResults
        {
            get
            {
                return ResourceManager.GetString("ExportTestResults", resourceCulture);
            }
        }

        public static string FailedToConnectTryLater
        {
            get
            {
                return ResourceManager.GetString("FailedToConnectTryLater", resourceCulture);
            }
        }

        public static string FaqHyperlink
        {
            get
            {
                return ResourceManager.GetString("FaqHyperlink", resourceCulture);
            }
        }

        public static string FatalError
        {
            get
            {
                return ResourceManager.GetString("FatalError", resourceCulture);
            }
        }

        public static string FileMissingStr
        {
            get
            {
                return ResourceManager.GetString("FileMissingStr", resourceCulture);
            }
        }

        public static string FolderTypeInbox
        {
            get
            {
                return ResourceManager.GetString("FolderTypeInbox", resourceCulture);
            }
        }

        public static string FolderTypeOutbox
        {
            get
            {
                return ResourceManager.GetString("FolderTypeOutbox", resourceCulture);
            }
        }

        public static string FolderTypeSentItems
        {
            get
            {
                return ResourceManager.GetString("FolderTypeSentItems", resourceCulture);
            }
        }

        public static string From
        {
            get
            {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }

        public static string GatewayIPAddressTest
        {
            get
            {
                return ResourceManager.GetString("GatewayIPAddressTest", resourceCulture);
            }
        }

        public static string GenericOperationFailedError
        {
            get
            {
                return ResourceManager.GetString("GenericOperationFailedError", resourceCulture);
            }
        }

        public static string HelpAndSupportClickTheButtonForCIP
        {
            get
            {
                return ResourceManager.GetString("HelpAndSupportClickTheButtonForCIP", resourceCulture);
            }
        }

        public static string HelpAndSupportClickTheButtonForHelp
        {
            get
            {
                return ResourceManager.GetString("HelpAndSupportClickTheButtonForHelp", resourceCulture);
            }
        }

        public static string HelpAndSupportClickTheLinkForFaq
        {
            get
            {
                return ResourceManager.GetString("HelpAndSupportClickTheLinkForFaq", resourceCulture);
            }
        }

        public static string HelpAndSupportCustomerFeedback
        {
            get
            {
                return ResourceManager.GetString("HelpAndSupportCustomerFeedback", resourceCulture);
            }
        }

        public static string HelpAndSupportLaunchHelp
        {
            get
            {
                return ResourceManager.GetString("HelpAndSupportLaunchHelp", resourceCulture);
            }
        }

        public static string HelpAndSupportPopCIP
        {
            get
            {
                return ResourceManager.GetString("HelpAndSupportPopCIP", resourceCulture);
            }
        }

        public static string HideCharacters
        {
            get
            {
                return ResourceManager.GetString("HideCharacters", resourceCulture);
            }
        }

        public static string HotSpotAccessInternetState
        {
            get
            {
                return ResourceManager.GetString("HotSpotAccessInternetState", resourceCulture);
            }
        }

        public static string HotSpotClientConnected
        {
            get
            {
                return ResourceManager.GetString("HotSpotClientConnected", resourceCulture);
            }
        }

        public static string HotSpotClients
        {
            get
            {
                return ResourceManager.GetString("HotSpotClients", resourceCulture);
            }
        }

        public static string HotSpotClientsConnected
        {
            get
            {
                return ResourceManager.GetString("HotSpotClientsConnected", resourceCulture);
            }
        }

        public static string HotSpotConnectedClientsCaption
        {
            get
            {
                return ResourceManager.GetString("HotSpotConnectedClientsCaption", resourceCulture);
            }
        }

        public static string HotSpotDeviceTitle
        {
            get
            {
                return ResourceManager.GetString("HotSpotDeviceTitle", resourceCulture);
            }
        }

        public static string HotSpotDisabled
        {
            get
            {
                return ResourceManager.GetString("HotSpotDisabled", resourceCulture);
            }
        }

        public static string HotSpotEncryptionTypeLabel
        {
            get
            {
                return ResourceManager.GetString("HotSpotEncryptionTypeLabel", resourceCulture);
            }
        }

        public static string HotSpotHigherBandwidthConnectionSubtitle
        {
            get
            {
                return ResourceManager.GetString("HotSpotHigherBandwidthConnectionSubtitle", resourceCulture);
            }
        }

        public static string HotSpotHigherBandwidthConnectionText
        {
            get
            {
                return ResourceManager.GetString("HotSpotHigherBandwidthConnectionText", resourceCulture);
            }
        }

        public static string HotSpotInternetTitle
        {
            get
            {
                return ResourceManager.GetString("HotSpotInternetTitle", resourceCulture);
            }
        }

        public static string HotSpotNetworkNameLabel
        {
            get
            {
                return ResourceManager.GetString("HotSpotNetworkNameLabel", resourceCulture);
            }
        }

        public static string HotSpotNetworkSSIDCaption
        {
            get
            {
                return ResourceManager.GetString("HotSpotNetworkSSIDCaption", resourceCulture);
            }
        }

        public static string HotSpotNoAccessInternetState
        {
            get
            {
                return ResourceManager.GetString("HotSpotNoAccessInternetState", resourceCulture);
            }
        }

        public static string HotSpotNoClientsConnected
        {
            get
            {
                return ResourceManager.GetString("HotSpotNoClientsConnected", resourceCulture);
            }
        }

        public static string HotSpotOpenNetworkConnectionToolTip
        {
            get
            {
                return ResourceManager.GetString("HotSpotOpenNetworkConnectionToolTip", resourceCulture);
            }
        }

        public static string HotSpotPasswordLabel
        {
            get
            {
                return ResourceManager.GetString("HotSpotPasswordLabel", resourceCulture);
            }
        }

        public static string HotSpotSecurityTypeLabel
        {
            get
            {
                return ResourceManager.GetString("HotSpotSecurityTypeLabel", resourceCulture);
            }
        }

        public static string HotSpotShareLable
        {
            get
            {
                return ResourceManager.GetString("HotSpotShareLable", resourceCulture);
            }
        }

        public static string HotSpotStart
        {
            get
            {
                return ResourceManager.GetString("HotSpotStart", resourceCulture);
            }
        }

        public static string HotSpotStatusCaption
        {
            get
            {
                return ResourceManager.GetString("HotSpotStatusCaption", resourceCulture);
            }
        }

        public static string HotSpotStop
        {
            get
            {
                return ResourceManager.GetString("HotSpotStop", resourceCulture);
            }
        }

        public static string HotSpotStopPreferenceCaption
        {
            get
            {
                return ResourceManager.GetString("HotSpotStopPreferenceCaption", resourceCulture);
            }
        }

        public static string HotSpotTabTitle
        {
            get
            {
                return ResourceManager.GetString("HotSpotTabTitle", resourceCulture);
            }
        }

        public static string HotSpotVirtualAdapterNotInstalledMsg
        {
            get
            {
                return ResourceManager.GetString("HotSpotVirtualAdapterNotInstalledMsg", resourceCulture);
            }
        }

        public static string OBRANOAutoConnectCheckBoxLabel
        {
            get
            {
                return ResourceManager.GetString("OBRANOAutoConnectCheckBoxLabel", resourceCulture);
            }
        }

        public static string OBRANOAutoConnectWarningMessage
        {
            get
            {
                return ResourceManager.GetString("OBRANOAutoConnectWarningMessage", resourceCulture);
            }
        }

        public static string OBRANOPolicyMessage
        {
            get
            {
                return ResourceManager.GetString("OBRANOPolicyMessage", resourceCulture);
            }
        }

        public static string HPDataPass
        {
            get
            {
                return ResourceManager.GetString("HPDataPass", resourceCulture);
            }
        }

        public static string HPDataPassRegistrationTitle
        {
            get
            {
                return ResourceManager.GetString("HPDataPassRegistrationTitle", resourceCulture);
            }
        }

        public static string CaldeRixConnectReminderMessage
        {
            get
            {
                return ResourceManager.GetString("CaldeRixConnectReminderMessage", resourceCulture);
            }
        }

        public static string CaldeRixHotSpotDeviceNotAvailableMsg
        {
            get
            {
                return ResourceManager.GetString("CaldeRixHotSpotDeviceNotAvailableMsg", resourceCulture);
            }
        }

        public static string Import
        {
            get
            {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }

        public static string IndicatorRoaming
        {
            get
            {
                return ResourceManager.GetString("IndicatorRoaming", resourceCulture);
            }
        }

        public static string Information
        {
            get
            {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }

        public static string InformationActivated
        {
            get
            {
                return ResourceManager.GetString("InformationActivated", resourceCulture);
            }
        }

        public static string InformationActivationState
        {
            get
            {
                return ResourceManager.GetString("InformationActivationState", resourceCulture);
            }
        }

        public static string InformationAdvancedBitErrorRate
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedBitErrorRate", resourceCulture);
            }
        }

        public static string InformationAdvancedCarrierPartitionVersion
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedCarrierPartitionVersion", resourceCulture);
            }
        }

        public static string InformationAdvancedCellID
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedCellID", resourceCulture);
            }
        }

        public static string InformationAdvancedDNSServer
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedDNSServer", resourceCulture);
            }
        }

        public static string InformationAdvancedIPAddress
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedIPAddress", resourceCulture);
            }
        }

        public static string InformationAdvancedLAC
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedLAC", resourceCulture);
            }
        }

        public static string InformationAdvancedMobileOperator
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedMobileOperator", resourceCulture);
            }
        }

        public static string InformationAdvancedNotebookModel
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedNotebookModel", resourceCulture);
            }
        }

        public static string InformationAdvancedPhoneNumber
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedPhoneNumber", resourceCulture);
            }
        }

        public static string InformationAdvancedRadioFileSystem
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedRadioFileSystem", resourceCulture);
            }
        }

        public static string InformationAdvancedRadioPresent
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedRadioPresent", resourceCulture);
            }
        }

        public static string InformationAdvancedRadioProtocolStackVersion
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedRadioProtocolStackVersion", resourceCulture);
            }
        }

        public static string InformationAdvancedRadioStatus
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedRadioStatus", resourceCulture);
            }
        }

        public static string InformationAdvancedRegistrationStatus
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedRegistrationStatus", resourceCulture);
            }
        }

        public static string InformationAdvancedRoamingStatus
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedRoamingStatus", resourceCulture);
            }
        }

        public static string InformationAdvancedShortMessagingService
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedShortMessagingService", resourceCulture);
            }
        }

        public static string InformationAdvancedSIMStatus
        {
            get
            {
                return ResourceManager.GetString("InformationAdvancedSIMStatus", resourceCulture);
            }
        }

        public static string InformationBluetoothModel
        {
            get
            {
                return ResourceManager.GetString("InformationBluetoothModel", resourceCulture);
            }
        }

        public static string InformationBluetoothState
        {
            get
            {
                return ResourceManager.GetString("InformationBluetoothState", resourceCulture);
            }
        }

        public static string InformationDeviceActiveFrequencyBand
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceActiveFrequencyBand", resourceCulture);
            }
        }

        public static string InformationDeviceEsn
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceEsn", resourceCulture);
            }
        }

        public static string InformationDeviceHomesid
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceHomesid", resourceCulture);
            }
        }

        public static string InformationDeviceIccid
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceIccid", resourceCulture);
            }
        }

        public static string InformationDeviceImei
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceImei", resourceCulture);
            }
        }

        public static string InformationDeviceImsi
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceImsi", resourceCulture);
            }
        }

        public static string InformationDeviceMdn
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceMdn", resourceCulture);
            }
        }

        public static string InformationDeviceMeid
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceMeid", resourceCulture);
            }
        }

        public static string InformationDeviceMin
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceMin", resourceCulture);
            }
        }

        public static string InformationDeviceMsid
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceMsid", resourceCulture);
            }
        }

        public static string InformationDeviceNai
        {
            get
            {
                return ResourceManager.GetString("InformationDeviceNai", resourceCulture);
            }
        }

        public static string InformationDevicePhoneNumber
        {
            get
            {
                return ResourceManager.GetString("InformationDevicePhoneNumber", resourceCulture);
            }
        }

        public static string InformationDriverPackageRevision
        {
            get
            {
                return ResourceManager.GetString("InformationDriverPackageRevision", resourceCulture);
            }
        }

        public static string InformationHardwareCarrierPartitionVersion
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareCarrierPartitionVersion", resourceCulture);
            }
        }

        public static string InformationHardwareDeviceDriver
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareDeviceDriver", resourceCulture);
            }
        }

        public static string InformationHardwareFirmwareRevision
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareFirmwareRevision", resourceCulture);
            }
        }

        public static string InformationHardwareManufacturer
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareManufacturer", resourceCulture);
            }
        }

        public static string InformationHardwareModemModel
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareModemModel", resourceCulture);
            }
        }

        public static string InformationHardwareModuleType
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareModuleType", resourceCulture);
            }
        }

        public static string InformationHardwarePort
        {
            get
            {
                return ResourceManager.GetString("InformationHardwarePort", resourceCulture);
            }
        }

        public static string InformationHardwareRadioBootLoader
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareRadioBootLoader", resourceCulture);
            }
        }

        public static string InformationHardwareRadioFileSystem
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareRadioFileSystem", resourceCulture);
            }
        }

        public static string InformationHardwareRadioProtocolStackVersion
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareRadioProtocolStackVersion", resourceCulture);
            }
        }

        public static string InformationHardwareSerialNumber
        {
            get
            {
                return ResourceManager.GetString("InformationHardwareSerialNumber", resourceCulture);
            }
        }

        public static string InformationLanMACAddress
        {
            get
            {
                return ResourceManager.GetString("InformationLanMACAddress", resourceCulture);
            }
        }

        public static string InformationLanModel
        {
            get
            {
                return ResourceManager.GetString("InformationLanModel", resourceCulture);
            }
        }

        public static string InformationLanState
        {
            get
            {
                return ResourceManager.GetString("InformationLanState", resourceCulture);
            }
        }

        public static string InformationModuleHardwareRevision
        {
            get
            {
                return ResourceManager.GetString("InformationModuleHardwareRevision", resourceCulture);
            }
        }

        public static string InformationNetworkAPNName
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkAPNName", resourceCulture);
            }
        }

        public static string InformationNetworkConnectionStatus
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkConnectionStatus", resourceCulture);
            }
        }

        public static string InformationNetworkCountry
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkCountry", resourceCulture);
            }
        }

        public static string InformationNetworkDL
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkDL", resourceCulture);
            }
        }

        public static string InformationNetworkMobileOperatorName
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkMobileOperatorName", resourceCulture);
            }
        }

        public static string InformationNetworkMobileProviderName
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkMobileProviderName", resourceCulture);
            }
        }

        public static string InformationNetworkNetworkType
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkNetworkType", resourceCulture);
            }
        }

        public static string InformationNetworkPLMN
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkPLMN", resourceCulture);
            }
        }

        public static string InformationNetworkPRL
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkPRL", resourceCulture);
            }
        }

        public static string InformationNetworkSignalStrenghtPercent
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkSignalStrenghtPercent", resourceCulture);
            }
        }

        public static string InformationNetworkSignalStrengthDBM
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkSignalStrengthDBM", resourceCulture);
            }
        }

        public static string InformationNetworkUL
        {
            get
            {
                return ResourceManager.GetString("InformationNetworkUL", resourceCulture);
            }
        }

        public static string InformationNotActivated
        {
            get
            {
                return ResourceManager.GetString("InformationNotActivated", resourceCulture);
            }
        }

        public static string InformationNotAvailable
        {
            get
            {
                return ResourceManager.GetString("InformationNotAvailable", resourceCulture);
            }
        }

        public static string InformationNotebookHardwareBiosRevision
        {
            get
            {
                return ResourceManager.GetString("InformationNotebookHardwareBiosRevision", resourceCulture);
            }
        }

        public static string InformationNotebookHardwareNotebookModel
        {
            get
            {
                return ResourceManager.GetString("InformationNotebookHardwareNotebookModel", resourceCulture);
            }
        }

        public static string InformationSMSServiceCenterNumber
        {
            get
            {
                return ResourceManager.GetString("InformationSMSServiceCenterNumber", resourceCulture);
            }
        }

        public static string InformationSoftwareAPNDBVersion
        {
            get
            {
                return ResourceManager.GetString("InformationSoftwareAPNDBVersion", resourceCulture);
            }
        }

        public static string InformationSoftwareCaslMachineID
        {
            get
            {
                return ResourceManager.GetString("InformationSoftwareCaslMachineID", resourceCulture);
            }
        }

        public static string InformationSoftwareCaslVersion
        {
            get
            {
                return ResourceManager.GetString("InformationSoftwareCaslVersion", resourceCulture);
            }
        }

        public static string InformationSoftwareCMInstallPath
        {
            get
            {
                return ResourceManager.GetString("InformationSoftwareCMInstallPath", resourceCulture);
            }
        }

        public static string InformationSoftwareCMVersion
        {
            get
            {
                return ResourceManager.GetString("InformationSoftwareCMVersion", resourceCulture);
            }
        }

        public static string InformationSoftwareOS
        {
            get
            {
                return ResourceManager.GetString("InformationSoftwareOS", resourceCulture);
            }
        }

        public static string InformationVPNName
        {
            get
            {
                return ResourceManager.GetString("InformationVPNName", resourceCulture);
            }
        }

        public static string InformationVPNState
        {
            get
            {
                return ResourceManager.GetString("InformationVPNState", resourceCulture);
            }
        }

        public static string InformationWLanMacAddress
        {
            get
            {
                return ResourceManager.GetString("InformationWLanMacAddress", resourceCulture);
            }
        }

        public static string InformationWLanModel
        {
            get
            {
                return ResourceManager.GetString("InformationWLanModel", resourceCulture);
            }
        }

        public static string InformationWLanState
        {
            get
            {
                return ResourceManager.GetString("InformationWLanState", resourceCulture);
            }
        }

        public static string InfrastructureNetworkType
        {
            get
            {
                return ResourceManager.GetString("InfrastructureNetworkType", resourceCulture);
            }
        }

        public static string JumpListConnectDevice
        {
            get
            {
                return ResourceManager.GetString("JumpListConnectDevice", resourceCulture);
            }
        }

        public static string JumpListDisconnectDevice
        {
            get
            {
                return ResourceManager.GetString("JumpListDisconnectDevice", resourceCulture);
            }
        }

        public static string JumpListOpenMainWindow
        {
            get
            {
                return ResourceManager.GetString("JumpListOpenMainWindow", resourceCulture);
            }
        }

        public static string JumpListOpenMessageWindow
        {
            get
            {
                return ResourceManager.GetString("JumpListOpenMessageWindow", resourceCulture);
            }
        }

        public static string JumpListPowerOffDevice
        {
            get
            {
                return ResourceManager.GetString("JumpListPowerOffDevice", resourceCulture);
            }
        }

        public static string JumpListPowerOnDevice
        {
            get
            {
                return ResourceManager.GetString("JumpListPowerOnDevice", resourceCulture);
            }
        }

        public static string JumpListStartDevice
        {
            get
            {
                return ResourceManager.GetString("JumpListStartDevice", resourceCulture);
            }
        }

        public static string JumpListStopDevice
        {
            get
            {
                return ResourceManager.GetString("JumpListStopDevice", resourceCulture);
            }
        }

        public static string LabelAirplaneMode
        {
            get
            {
                return ResourceManager.GetString("LabelAirplaneMode", resourceCulture);
            }
        }

        public static string LabelAttachedNetwork
        {
            get
            {
                return ResourceManager.GetString("LabelAttachedNetwork", resourceCulture);
            }
        }

        public static string LabelAttachedNetworkPLMN
        {
            get
            {
                return ResourceManager.GetString("LabelAttachedNetworkPLMN", resourceCulture);
            }
        }

        public static string LabelBearerClass
        {
            get
            {
                return ResourceManager.GetString("LabelBearerClass", resourceCulture);
            }
        }

        public static string LabelBeta
        {
            get
            {
                return ResourceManager.GetString("LabelBeta", resourceCulture);
            }
        }

        public static string LabelConfiguredAPN
        {
            get
            {
                return ResourceManager.GetString("LabelConfiguredAPN", resourceCulture);
            }
        }

        public static string LabelConnectionTime
        {
            get
            {
                return ResourceManager.GetString("LabelConnectionTime", resourceCulture);
            }
        }

        public static string LabelDataClass
        {
            get
            {
                return ResourceManager.GetString("LabelDataClass", resourceCulture);
            }
        }

        public static string LabelDataIn
        {
            get
            {
                return ResourceManager.GetString("LabelDataIn", resourceCulture);
            }
        }

        public static string LabelDataOut
        {
            get
            {
                return ResourceManager.GetString("LabelDataOut", resourceCulture);
            }
        }

        public static string LabelImei
        {
            get
            {
                return ResourceManager.GetString("LabelImei", resourceCulture);
            }
        }

        public static string LabelNetworkSelectionMode
        {
            get
            {
                return ResourceManager.GetString("LabelNetworkSelectionMode", resourceCulture);
            }
        }

        public static string LabelPhoneNumber
        {
            get
            {
                return ResourceManager.GetString("LabelPhoneNumber", resourceCulture);
            }
        }

        public static string LabelProvider
        {
            get
            {
                return ResourceManager.GetString("LabelProvider", resourceCulture);
            }
        }

        public static string LabelRoaming
        {
            get
            {
                return ResourceManager.GetString("LabelRoaming", resourceCulture);
            }
        }
    }
}
