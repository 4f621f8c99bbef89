namespace IXVEVO.Mobile.Resource.Properties {
    using System;
    
    
    public partial class Strings {
        
        public static string TrayMenuOpenNetworkAndSharing {
            get {
                return ResourceManager.GetString("TrayMenuOpenNetworkAndSharing", resourceCulture);
            }
        }
        
        public static string TypeSecurityKeyMessage {
            get {
                return ResourceManager.GetString("TypeSecurityKeyMessage", resourceCulture);
            }
        }
        
        public static string UnhandledError {
            get {
                return ResourceManager.GetString("UnhandledError", resourceCulture);
            }
        }
        
        public static string UnhandledPinState {
            get {
                return ResourceManager.GetString("UnhandledPinState", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnSecuredNetwork {
            get {
                return ResourceManager.GetString("UnSecuredNetwork", resourceCulture);
            }
        }
        
        public static string UnsupportedProvider {
            get {
                return ResourceManager.GetString("UnsupportedProvider", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogOperationTimedOut {
            get {
                return ResourceManager.GetString("UpdateConfigDialogOperationTimedOut", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogTitle {
            get {
                return ResourceManager.GetString("UpdateConfigDialogTitle", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogUpdateCompleteCaption {
            get {
                return ResourceManager.GetString("UpdateConfigDialogUpdateCompleteCaption", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogUpdateCompleteErrorText {
            get {
                return ResourceManager.GetString("UpdateConfigDialogUpdateCompleteErrorText", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogUpdateCompleteText {
            get {
                return ResourceManager.GetString("UpdateConfigDialogUpdateCompleteText", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogUpdateCompleteUnknownErrorText {
            get {
                return ResourceManager.GetString("UpdateConfigDialogUpdateCompleteUnknownErrorText", resourceCulture);
            }
        }
        
        public static string UpdateConfigDialogUpdateRequestFailed {
            get {
                return ResourceManager.GetString("UpdateConfigDialogUpdateRequestFailed", resourceCulture);
            }
        }
        
        public static string UpdateDriver {
            get {
                return ResourceManager.GetString("UpdateDriver", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogOperationTimedOut {
            get {
                return ResourceManager.GetString("UpdatePrlDialogOperationTimedOut", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogTitle {
            get {
                return ResourceManager.GetString("UpdatePrlDialogTitle", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogUpdateCompleteCaption {
            get {
                return ResourceManager.GetString("UpdatePrlDialogUpdateCompleteCaption", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogUpdateCompleteErrorText {
            get {
                return ResourceManager.GetString("UpdatePrlDialogUpdateCompleteErrorText", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogUpdateCompleteText {
            get {
                return ResourceManager.GetString("UpdatePrlDialogUpdateCompleteText", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogUpdateCompleteUnknownErrorText {
            get {
                return ResourceManager.GetString("UpdatePrlDialogUpdateCompleteUnknownErrorText", resourceCulture);
            }
        }
        
        public static string UpdatePrlDialogUpdateRequestFailed {
            get {
                return ResourceManager.GetString("UpdatePrlDialogUpdateRequestFailed", resourceCulture);
            }
        }
        
        public static string UsageHistoryCannotExport {
            get {
                return ResourceManager.GetString("UsageHistoryCannotExport", resourceCulture);
            }
        }
        
        public static string UsageHistoryClear {
            get {
                return ResourceManager.GetString("UsageHistoryClear", resourceCulture);
            }
        }
        
        public static string UsageHistoryClose {
            get {
                return ResourceManager.GetString("UsageHistoryClose", resourceCulture);
            }
        }
        
        public static string UsageHistoryConfirmClear {
            get {
                return ResourceManager.GetString("UsageHistoryConfirmClear", resourceCulture);
            }
        }
        
        public static string UsageHistoryCorruptedData {
            get {
                return ResourceManager.GetString("UsageHistoryCorruptedData", resourceCulture);
            }
        }
        
        public static string UsageHistoryDataReceived {
            get {
                return ResourceManager.GetString("UsageHistoryDataReceived", resourceCulture);
            }
        }
        
        public static string UsageHistoryDataSent {
            get {
                return ResourceManager.GetString("UsageHistoryDataSent", resourceCulture);
            }
        }
        
        public static string UsageHistoryDate {
            get {
                return ResourceManager.GetString("UsageHistoryDate", resourceCulture);
            }
        }
        
        public static string UsageHistoryDateFrom {
            get {
                return ResourceManager.GetString("UsageHistoryDateFrom", resourceCulture);
            }
        }
        
        public static string UsageHistoryDateTo {
            get {
                return ResourceManager.GetString("UsageHistoryDateTo", resourceCulture);
            }
        }
        
        public static string UsageHistoryDuration {
            get {
                return ResourceManager.GetString("UsageHistoryDuration", resourceCulture);
            }
        }
        
        public static string UsageHistoryExport {
            get {
                return ResourceManager.GetString("UsageHistoryExport", resourceCulture);
            }
        }
        
        public static string UsageHistoryExportFileType {
            get {
                return ResourceManager.GetString("UsageHistoryExportFileType", resourceCulture);
            }
        }
        
        public static string UsageHistoryFailedToExport {
            get {
                return ResourceManager.GetString("UsageHistoryFailedToExport", resourceCulture);
            }
        }
        
        public static string UsageHistoryInvalidFileName {
            get {
                return ResourceManager.GetString("UsageHistoryInvalidFileName", resourceCulture);
            }
        }
        
        public static string UsageHistoryIP {
            get {
                return ResourceManager.GetString("UsageHistoryIP", resourceCulture);
            }
        }
        
        public static string UsageHistoryMissingDB {
            get {
                return ResourceManager.GetString("UsageHistoryMissingDB", resourceCulture);
            }
        }
        
        public static string UsageHistoryRoaming {
            get {
                return ResourceManager.GetString("UsageHistoryRoaming", resourceCulture);
            }
        }
        
        public static string UsageHistorySession {
            get {
                return ResourceManager.GetString("UsageHistorySession", resourceCulture);
            }
        }
        
        public static string UsageHistoryTime {
            get {
                return ResourceManager.GetString("UsageHistoryTime", resourceCulture);
            }
        }
        
        public static string UsageHistoryTitle {
            get {
                return ResourceManager.GetString("UsageHistoryTitle", resourceCulture);
            }
        }
        
        public static string UsageHistoryTotal {
            get {
                return ResourceManager.GetString("UsageHistoryTotal", resourceCulture);
            }
        }
        
        public static string UsageHistoryTotalData {
            get {
                return ResourceManager.GetString("UsageHistoryTotalData", resourceCulture);
            }
        }
        
        public static string UsageHistoryWarning {
            get {
                return ResourceManager.GetString("UsageHistoryWarning", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string VpnAutoConnect {
            get {
                return ResourceManager.GetString("VpnAutoConnect", resourceCulture);
            }
        }
        
        public static string VpnConnectionNoPreference {
            get {
                return ResourceManager.GetString("VpnConnectionNoPreference", resourceCulture);
            }
        }
        
        public static string VpnConnectionPriority {
            get {
                return ResourceManager.GetString("VpnConnectionPriority", resourceCulture);
            }
        }
        
        public static string VpnCustomize {
            get {
                return ResourceManager.GetString("VpnCustomize", resourceCulture);
            }
        }
        
        public static string VpnCustomizeFileType {
            get {
                return ResourceManager.GetString("VpnCustomizeFileType", resourceCulture);
            }
        }
        
        public static string VpnExeInvalid {
            get {
                return ResourceManager.GetString("VpnExeInvalid", resourceCulture);
            }
        }
        
        public static string VpnLaunch {
            get {
                return ResourceManager.GetString("VpnLaunch", resourceCulture);
            }
        }
        
        public static string VpnMicrosoft {
            get {
                return ResourceManager.GetString("VpnMicrosoft", resourceCulture);
            }
        }
        
        public static string VpnMicrosoftInvalid {
            get {
                return ResourceManager.GetString("VpnMicrosoftInvalid", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogAbandonChanges {
            get {
                return ResourceManager.GetString("VpnSettingsDialogAbandonChanges", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogAreYouSureYouWantToCancel {
            get {
                return ResourceManager.GetString("VpnSettingsDialogAreYouSureYouWantToCancel", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogBatchFiles {
            get {
                return ResourceManager.GetString("VpnSettingsDialogBatchFiles", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogCustomVpnCannotBeEmpty {
            get {
                return ResourceManager.GetString("VpnSettingsDialogCustomVpnCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogCustomVpnFileDoesNotExist {
            get {
                return ResourceManager.GetString("VpnSettingsDialogCustomVpnFileDoesNotExist", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogErrorSavingSettings {
            get {
                return ResourceManager.GetString("VpnSettingsDialogErrorSavingSettings", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogExecutableFiles {
            get {
                return ResourceManager.GetString("VpnSettingsDialogExecutableFiles", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogInvalidVpnSelection {
            get {
                return ResourceManager.GetString("VpnSettingsDialogInvalidVpnSelection", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogNoVpnSelected {
            get {
                return ResourceManager.GetString("VpnSettingsDialogNoVpnSelected", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogSelectVpnFile {
            get {
                return ResourceManager.GetString("VpnSettingsDialogSelectVpnFile", resourceCulture);
            }
        }
        
        public static string VpnSettingsDialogTitle {
            get {
                return ResourceManager.GetString("VpnSettingsDialogTitle", resourceCulture);
            }
        }
        
        public static string WallpaperStyleCenter {
            get {
                return ResourceManager.GetString("WallpaperStyleCenter", resourceCulture);
            }
        }
        
        public static string WallpaperStyleFill {
            get {
                return ResourceManager.GetString("WallpaperStyleFill", resourceCulture);
            }
        }
        
        public static string WallpaperStyleFit {
            get {
                return ResourceManager.GetString("WallpaperStyleFit", resourceCulture);
            }
        }
        
        public static string WallpaperStyleStretch {
            get {
                return ResourceManager.GetString("WallpaperStyleStretch", resourceCulture);
            }
        }
        
        public static string WallpaperStyleTile {
            get {
                return ResourceManager.GetString("WallpaperStyleTile", resourceCulture);
            }
        }
        
        public static string WapAPNProfileNotSupported {
            get {
                return ResourceManager.GetString("WapAPNProfileNotSupported", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WebsiteDomainPingTest {
            get {
                return ResourceManager.GetString("WebsiteDomainPingTest", resourceCulture);
            }
        }
        
        public static string WepSecurityType {
            get {
                return ResourceManager.GetString("WepSecurityType", resourceCulture);
            }
        }
        
        public static string WiFiIPCaption {
            get {
                return ResourceManager.GetString("WiFiIPCaption", resourceCulture);
            }
        }
        
        public static string WiFiNameCaption {
            get {
                return ResourceManager.GetString("WiFiNameCaption", resourceCulture);
            }
        }
        
        public static string WiGigWarningMessageForWiFiOff {
            get {
                return ResourceManager.GetString("WiGigWarningMessageForWiFiOff", resourceCulture);
            }
        }
        
        public static string WirelessNetworks {
            get {
                return ResourceManager.GetString("WirelessNetworks", resourceCulture);
            }
        }
        
        public static string WlanConnectAutomaticCaption {
            get {
                return ResourceManager.GetString("WlanConnectAutomaticCaption", resourceCulture);
            }
        }
        
        public static string WlanConnectingMessage {
            get {
                return ResourceManager.GetString("WlanConnectingMessage", resourceCulture);
            }
        }
        
        public static string WlanConnectingUnsecuredNetwork {
            get {
                return ResourceManager.GetString("WlanConnectingUnsecuredNetwork", resourceCulture);
            }
        }
        
        public static string WlanConnectionFailedMessage {
            get {
                return ResourceManager.GetString("WlanConnectionFailedMessage", resourceCulture);
            }
        }
        
        public static string WlanInformationVisibleMessage {
            get {
                return ResourceManager.GetString("WlanInformationVisibleMessage", resourceCulture);
            }
        }
        
        public static string Wpa2EnterpriseSecurityType {
            get {
                return ResourceManager.GetString("Wpa2EnterpriseSecurityType", resourceCulture);
            }
        }
        
        public static string Wpa2PersonalSecurityType {
            get {
                return ResourceManager.GetString("Wpa2PersonalSecurityType", resourceCulture);
            }
        }
        
        public static string WpaEnterpriseSecurityType {
            get {
                return ResourceManager.GetString("WpaEnterpriseSecurityType", resourceCulture);
            }
        }
        
        public static string WpaPersonalSecurityType {
            get {
                return ResourceManager.GetString("WpaPersonalSecurityType", resourceCulture);
            }
        }
        
        public static string WpaPskSecurityType {
            get {
                return ResourceManager.GetString("WpaPskSecurityType", resourceCulture);
            }
        }
        
        public static string WpaSecurityType {
            get {
                return ResourceManager.GetString("WpaSecurityType", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
