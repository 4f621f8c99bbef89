namespace IXVEVO.Mobile.Resource.Properties {
    using System;
    
    
    public partial class Strings {
        
        /// <summary>
        ///   Looks up a localized string similar to Error: You need to supply a Proxy Server IP Address if Use Proxy Server is checked.
        /// </summary>
        public static string ProxySettingsDialogUnspecifiedProxyServerAddress {
            get {
                return ResourceManager.GetString("ProxySettingsDialogUnspecifiedProxyServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: You need to supply a Proxy Server Port if Use Proxy Server is checked.
        /// </summary>
        public static string ProxySettingsDialogUnspecifiedProxyServerPort {
            get {
                return ResourceManager.GetString("ProxySettingsDialogUnspecifiedProxyServerPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use &amp;Proxy Server.
        /// </summary>
        public static string ProxySettingsDialogUseProxyServer {
            get {
                return ResourceManager.GetString("ProxySettingsDialogUseProxyServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Use the same proxy settings for all these protocols.
        /// </summary>
        public static string ProxySettingsDialogUseSameProxyForAllProtocols {
            get {
                return ResourceManager.GetString("ProxySettingsDialogUseSameProxyForAllProtocols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use semicolons (;) to separate entries.
        /// </summary>
        public static string ProxySettingsDialogUseSemicolonsToSeparateEntries {
            get {
                return ResourceManager.GetString("ProxySettingsDialogUseSemicolonsToSeparateEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Networks List.
        /// </summary>
        public static string RefreshNetworksList {
            get {
                return ResourceManager.GetString("RefreshNetworksList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to cancel the renaming of the &apos;{0}&apos; location?.
        /// </summary>
        public static string RenameLocationDialogAreYouSureYouWantToCancel {
            get {
                return ResourceManager.GetString("RenameLocationDialogAreYouSureYouWantToCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Cancellation.
        /// </summary>
        public static string RenameLocationDialogConfirmCancellation {
            get {
                return ResourceManager.GetString("RenameLocationDialogConfirmCancellation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Name.
        /// </summary>
        public static string RenameLocationDialogCurrentName {
            get {
                return ResourceManager.GetString("RenameLocationDialogCurrentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: The name &apos;{0}&apos; is already in use by a location.
        ///Please try another name..
        /// </summary>
        public static string RenameLocationDialogDuplicateLocationName {
            get {
                return ResourceManager.GetString("RenameLocationDialogDuplicateLocationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: &apos;{0}&apos; is an invalid value for a location name.
        ///Please try another name..
        /// </summary>
        public static string RenameLocationDialogInvalidLocationName {
            get {
                return ResourceManager.GetString("RenameLocationDialogInvalidLocationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: You have not changed the name of the &apos;{0}&apos; location..
        /// </summary>
        public static string RenameLocationDialogLocationNameNotChanged {
            get {
                return ResourceManager.GetString("RenameLocationDialogLocationNameNotChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Name.
        /// </summary>
        public static string RenameLocationDialogNewName {
            get {
                return ResourceManager.GetString("RenameLocationDialogNewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Location.
        /// </summary>
        public static string RenameLocationDialogTitle {
            get {
                return ResourceManager.GetString("RenameLocationDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Unable to rename the &apos;{0}&apos; location..
        /// </summary>
        public static string RenameLocationDialogUnableToRenameLocation {
            get {
                return ResourceManager.GetString("RenameLocationDialogUnableToRenameLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device failed to respond to the command..
        /// </summary>
        public static string ResetDeviceStatusPoweringOff {
            get {
                return ResourceManager.GetString("ResetDeviceStatusPoweringOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device is powering on..
        /// </summary>
        public static string ResetDeviceStatusPoweringOn {
            get {
                return ResourceManager.GetString("ResetDeviceStatusPoweringOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resetting the Device....
        /// </summary>
        public static string ResetDeviceStatusResettingDevice {
            get {
                return ResourceManager.GetString("ResetDeviceStatusResettingDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for the device to powerdown....
        /// </summary>
        public static string ResetDeviceStatusWaiting {
            get {
                return ResourceManager.GetString("ResetDeviceStatusWaiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The wireless device did not reinsert itself.  Please wait one minute and plug-in the wireless device manually and run OBRANO to check the signal strength..
        /// </summary>
        public static string ResetDeviceTimeoutMessage {
            get {
                return ResourceManager.GetString("ResetDeviceTimeoutMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resetting the Device.
        /// </summary>
        public static string ResettingDevice {
            get {
                return ResourceManager.GetString("ResettingDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore &amp;Defaults.
        /// </summary>
        public static string RestoreDefaults {
            get {
                return ResourceManager.GetString("RestoreDefaults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ret&amp;ry.
        /// </summary>
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Do not show this message again.
        /// </summary>
        public static string RoamingDoNotShowAgainCheckBox {
            get {
                return ResourceManager.GetString("RoamingDoNotShowAgainCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roaming Warning.
        /// </summary>
        public static string RoamingWarningText {
            get {
                return ResourceManager.GetString("RoamingWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you wish to continue?.
        /// </summary>
        public static string RoamingWarningTextSubtitle {
            get {
                return ResourceManager.GetString("RoamingWarningTextSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are connecting to a network outside your service provider&apos;s service area.  You may be charged a fee for connecting to this network..
        /// </summary>
        public static string RoamingWarningTextText {
            get {
                return ResourceManager.GetString("RoamingWarningTextText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roaming Warning.
        /// </summary>
        public static string RoamingWarningTitle {
            get {
                return ResourceManager.GetString("RoamingWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HA.AE.
        /// </summary>
        public static string RsnaPskSecurityType {
            get {
                return ResourceManager.GetString("RsnaPskSecurityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HA.AI.MD5-1.keyid(0).V:0/0/0.
        /// </summary>
        public static string RsnaSecurityType {
            get {
                return ResourceManager.GetString("RsnaSecurityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXVEVO Connection Manager is preparing for use .  Please be Patient. It may take up to 30 seconds to respond since this is the first time you are launching this application..
        /// </summary>
        public static string RunWizardDialogPleaseBePatient {
            get {
                return ResourceManager.GetString("RunWizardDialogPleaseBePatient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXVEVO Connection Manager.
        /// </summary>
        public static string RunWizardDialogTitle {
            get {
                return ResourceManager.GetString("RunWizardDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secured Network.
        /// </summary>
        public static string SecuredNetwork {
            get {
                return ResourceManager.GetString("SecuredNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign-In:.
        /// </summary>
        public static string SecurityKeyLabel {
            get {
                return ResourceManager.GetString("SecurityKeyLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select &amp;Profile.
        /// </summary>
        public static string SelectProfileLabel {
            get {
                return ResourceManager.GetString("SelectProfileLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Profile.
        /// </summary>
        public static string SelectProfileTitle {
            get {
                return ResourceManager.GetString("SelectProfileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send to...
        /// </summary>
        public static string SendToTooltip {
            get {
                return ResourceManager.GetString("SendToTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application: Service Not Installed.
        /// </summary>
        public static string ServiceNotInstalledCaption {
            get {
                return ResourceManager.GetString("ServiceNotInstalledCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application is unable to run because the service is not installed. Re-install OBRANO to correct this problem..
        /// </summary>
        public static string ServiceNotInstalledText {
            get {
                return ResourceManager.GetString("ServiceNotInstalledText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre shared key.
        /// </summary>
        public static string SharedSecurityType {
            get {
                return ResourceManager.GetString("SharedSecurityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation.
        /// </summary>
        public static string ShortCommStateActivation {
            get {
                return ResourceManager.GetString("ShortCommStateActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AdHoc Formed.
        /// </summary>
        public static string ShortCommStateAdhocFormed {
            get {
                return ResourceManager.GetString("ShortCommStateAdhocFormed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associating.
        /// </summary>
        public static string ShortCommStateAssociating {
            get {
                return ResourceManager.GetString("ShortCommStateAssociating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authenticating.
        /// </summary>
        public static string ShortCommStateAuthenticating {
            get {
                return ResourceManager.GetString("ShortCommStateAuthenticating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string ShortCommStateConnected {
            get {
                return ResourceManager.GetString("ShortCommStateConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting.
        /// </summary>
        public static string ShortCommStateConnecting {
            get {
                return ResourceManager.GetString("ShortCommStateConnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string ShortCommStateDisabled {
            get {
                return ResourceManager.GetString("ShortCommStateDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled by BIOS.
        /// </summary>
        public static string ShortCommStateDisabledByBios {
            get {
                return ResourceManager.GetString("ShortCommStateDisabledByBios", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled by Device Manager.
        /// </summary>
        public static string ShortCommStateDisabledByDeviceManager {
            get {
                return ResourceManager.GetString("ShortCommStateDisabledByDeviceManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled by LAN/WAN Device Switching.
        /// </summary>
        public static string ShortCommStateDisabledByLanWanSwitching {
            get {
                return ResourceManager.GetString("ShortCommStateDisabledByLanWanSwitching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled by Mobility Center.
        /// </summary>
        public static string ShortCommStateDisabledByMobilityCenter {
            get {
                return ResourceManager.GetString("ShortCommStateDisabledByMobilityCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled by SIM Card Access.
        /// </summary>
        public static string ShortCommStateDisabledBySimCardAccess {
            get {
                return ResourceManager.GetString("ShortCommStateDisabledBySimCardAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled by Wireless Button.
        /// </summary>
        public static string ShortCommStateDisabledByWirelessButton {
            get {
                return ResourceManager.GetString("ShortCommStateDisabledByWirelessButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnected.
        /// </summary>
        public static string ShortCommStateDisconnected {
            get {
                return ResourceManager.GetString("ShortCommStateDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnecting.
        /// </summary>
        public static string ShortCommStateDisconnecting {
            get {
                return ResourceManager.GetString("ShortCommStateDisconnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discovering.
        /// </summary>
        public static string ShortCommStateDiscovering {
            get {
                return ResourceManager.GetString("ShortCommStateDiscovering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Switching.
        /// </summary>
        public static string ShortCommStateFirmwareSwitching {
            get {
                return ResourceManager.GetString("ShortCommStateFirmwareSwitching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Module Exception.
        /// </summary>
        public static string ShortCommStateGeneralModuleException {
            get {
                return ResourceManager.GetString("ShortCommStateGeneralModuleException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Sim Exception.
        /// </summary>
        public static string ShortCommStateGeneralSimException {
            get {
                return ResourceManager.GetString("ShortCommStateGeneralSimException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializing.
        /// </summary>
        public static string ShortCommStateInitializing {
            get {
                return ResourceManager.GetString("ShortCommStateInitializing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Activation.
        /// </summary>
        public static string ShortCommStateInternalActivation {
            get {
                return ResourceManager.GetString("ShortCommStateInternalActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Driver.
        /// </summary>
        public static string ShortCommStateInvalidDriver {
            get {
                return ResourceManager.GetString("ShortCommStateInvalidDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Configuration.
        /// </summary>
        public static string ShortCommStateNoConfiguration {
            get {
                return ResourceManager.GetString("ShortCommStateNoConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Service.
        /// </summary>
        public static string ShortCommStateNoService {
            get {
                return ResourceManager.GetString("ShortCommStateNoService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No SIM.
        /// </summary>
        public static string ShortCommStateNoSim {
            get {
                return ResourceManager.GetString("ShortCommStateNoSim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Activated.
        /// </summary>
        public static string ShortCommStateNotActivated {
            get {
                return ResourceManager.GetString("ShortCommStateNotActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Present.
        /// </summary>
        public static string ShortCommStateNotPresent {
            get {
                return ResourceManager.GetString("ShortCommStateNotPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string ShortCommStateOff {
            get {
                return ResourceManager.GetString("ShortCommStateOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OMA-DM Device Configure.
        /// </summary>
        public static string ShortCommStateOmaDmDeviceConfigure {
            get {
                return ResourceManager.GetString("ShortCommStateOmaDmDeviceConfigure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OMA-DM Hands-Free Activation.
        /// </summary>
        public static string ShortCommStateOmaDmHandsFreeActivation {
            get {
                return ResourceManager.GetString("ShortCommStateOmaDmHandsFreeActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OMA-DM PRL Update.
        /// </summary>
        public static string ShortCommStateOmaDmPrlUpdate {
            get {
                return ResourceManager.GetString("ShortCommStateOmaDmPrlUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        public static string ShortCommStateOn {
            get {
                return ResourceManager.GetString("ShortCommStateOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PIN Required.
        /// </summary>
        public static string ShortCommStatePinRequired {
            get {
                return ResourceManager.GetString("ShortCommStatePinRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Powering down.
        /// </summary>
        public static string ShortCommStatePoweringOff {
            get {
                return ResourceManager.GetString("ShortCommStatePoweringOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Powering on.
        /// </summary>
        public static string ShortCommStatePoweringOn {
            get {
                return ResourceManager.GetString("ShortCommStatePoweringOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PUK Required.
        /// </summary>
        public static string ShortCommStatePukRequired {
            get {
                return ResourceManager.GetString("ShortCommStatePukRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        public static string ShortCommStateReady {
            get {
                return ResourceManager.GetString("ShortCommStateReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching.
        /// </summary>
        public static string ShortCommStateSearching {
            get {
                return ResourceManager.GetString("ShortCommStateSearching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SIM Network Reject.
        /// </summary>
        public static string ShortCommStateSimNetworkReject {
            get {
                return ResourceManager.GetString("ShortCommStateSimNetworkReject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        public static string ShortCommStateStarted {
            get {
                return ResourceManager.GetString("ShortCommStateStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting.
        /// </summary>
        public static string ShortCommStateStarting {
            get {
                return ResourceManager.GetString("ShortCommStateStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopped.
        /// </summary>
        public static string ShortCommStateStopped {
            get {
                return ResourceManager.GetString("ShortCommStateStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopping.
        /// </summary>
        public static string ShortCommStateStopping {
            get {
                return ResourceManager.GetString("ShortCommStateStopping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Power Down.
        /// </summary>
        public static string ShortCommStateSystemPowerDown {
            get {
                return ResourceManager.GetString("ShortCommStateSystemPowerDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State Unknown.
        /// </summary>
        public static string ShortCommStateUnknown {
            get {
                return ResourceManager.GetString("ShortCommStateUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string ShortDeviceNameAll {
            get {
                return ResourceManager.GetString("ShortDeviceNameAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT.
        /// </summary>
        public static string ShortDeviceNameBluetooth {
            get {
                return ResourceManager.GetString("ShortDeviceNameBluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GPS.
        /// </summary>
        public static string ShortDeviceNameGps {
            get {
                return ResourceManager.GetString("ShortDeviceNameGps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOT.
        /// </summary>
        public static string ShortDeviceNameHotSpot {
            get {
                return ResourceManager.GetString("ShortDeviceNameHotSpot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAN.
        /// </summary>
        public static string ShortDeviceNameLan {
            get {
                return ResourceManager.GetString("ShortDeviceNameLan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VPN.
        /// </summary>
        public static string ShortDeviceNameVpn {
            get {
                return ResourceManager.GetString("ShortDeviceNameVpn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WIGIG.
        /// </summary>
        public static string ShortDeviceNameWiGig {
            get {
                return ResourceManager.GetString("ShortDeviceNameWiGig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MAN.
        /// </summary>
        public static string ShortDeviceNameWimax {
            get {
                return ResourceManager.GetString("ShortDeviceNameWimax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WiFi.
        /// </summary>
        public static string ShortDeviceNameWlan {
            get {
                return ResourceManager.GetString("ShortDeviceNameWlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wwan.
        /// </summary>
        public static string ShortDeviceNameWwan {
            get {
                return ResourceManager.GetString("ShortDeviceNameWwan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show IXVEVO Mobile Connect service on-demand notification when roaming.
        /// </summary>
        public static string ShowCaldeRixConnectServiceReminderNotificationCheckBoxLabel {
            get {
                return ResourceManager.GetString("ShowCaldeRixConnectServiceReminderNotificationCheckBoxLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signal strength test.
        /// </summary>
        public static string SignalStrenghtTest {
            get {
                return ResourceManager.GetString("SignalStrenghtTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Average.
        /// </summary>
        public static string SignalStrengthAverage {
            get {
                return ResourceManager.GetString("SignalStrengthAverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dBm.
        /// </summary>
        public static string SignalStrengthDbm {
            get {
                return ResourceManager.GetString("SignalStrengthDbm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excellent.
        /// </summary>
        public static string SignalStrengthExcellent {
            get {
                return ResourceManager.GetString("SignalStrengthExcellent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Good.
        /// </summary>
        public static string SignalStrengthGood {
            get {
                return ResourceManager.GetString("SignalStrengthGood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Coverage.
        /// </summary>
        public static string SignalStrengthNoCoverage {
            get {
                return ResourceManager.GetString("SignalStrengthNoCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Signal.
        /// </summary>
        public static string SignalStrengthNoSignal {
            get {
                return ResourceManager.GetString("SignalStrengthNoSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signal Strength: N/A.
        /// </summary>
        public static string SignalStrengthNotApplicable {
            get {
                return ResourceManager.GetString("SignalStrengthNotApplicable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poor.
        /// </summary>
        public static string SignalStrengthPoor {
            get {
                return ResourceManager.GetString("SignalStrengthPoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Good.
        /// </summary>
        public static string SignalStrengthVeryGood {
            get {
                return ResourceManager.GetString("SignalStrengthVeryGood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Weak.
        /// </summary>
        public static string SignalStrengthVeryWeak {
            get {
                return ResourceManager.GetString("SignalStrengthVeryWeak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SIM present test.
        /// </summary>
        public static string SimPresentTest {
            get {
                return ResourceManager.GetString("SimPresentTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SIM read test11.
        /// </summary>
        public static string SimReadTest {
            get {
                return ResourceManager.GetString("SimReadTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string SmsAddressHeaderFrom {
            get {
                return ResourceManager.GetString("SmsAddressHeaderFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string SmsAddressHeaderTo {
            get {
                return ResourceManager.GetString("SmsAddressHeaderTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to is not supported by all sim cards. If you send this.
        ///message to a recipient, the underscore may be replaced by a space.
        /// </summary>
        public static string SmsAsciiOnly {
            get {
                return ResourceManager.GetString("SmsAsciiOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Conversation.
        /// </summary>
        public static string SmsConversationDeleteConfirmation {
            get {
                return ResourceManager.GetString("SmsConversationDeleteConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the following conversation?.
        /// </summary>
        public static string SmsConversationDeleteConfirmationSubtitle {
            get {
                return ResourceManager.GetString("SmsConversationDeleteConfirmationSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number:.
        /// </summary>
        public static string SmsConversationDeleteConfirmationText {
            get {
                return ResourceManager.GetString("SmsConversationDeleteConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete unsent messages.
        /// </summary>
        public static string SmsConversationDeleteUnsentConfirmationSubtitle {
            get {
                return ResourceManager.GetString("SmsConversationDeleteUnsentConfirmationSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsent messages were found in this conversation. Do you want to delete them?.
        /// </summary>
        public static string SmsConversationDeleteUnsentConfirmationText {
            get {
                return ResourceManager.GetString("SmsConversationDeleteUnsentConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMS Conversations.
        /// </summary>
        public static string SMSConversations {
            get {
                return ResourceManager.GetString("SMSConversations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string SmsConversationViewButton {
            get {
                return ResourceManager.GetString("SmsConversationViewButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMS Database Error.
        /// </summary>
        public static string SmsDbFailure {
            get {
                return ResourceManager.GetString("SmsDbFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A severe SMS database error has occurred..
        /// </summary>
        public static string SmsDbFailureSubtitle {
            get {
                return ResourceManager.GetString("SmsDbFailureSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the &quot;Reset SMS Database&quot; button on the Help and Support tab to correct this problem..
        /// </summary>
        public static string SmsDbFailureText {
            get {
                return ResourceManager.GetString("SmsDbFailureText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset SMS Database Error.
        /// </summary>
        public static string SmsDbResetFailure {
            get {
                return ResourceManager.GetString("SmsDbResetFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string SmsDeleteButton {
            get {
                return ResourceManager.GetString("SmsDeleteButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Conversation.
        /// </summary>
        public static string SmsDeleteConversationToolTip {
            get {
                return ResourceManager.GetString("SmsDeleteConversationToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the selected message.
        /// </summary>
        public static string SmsDeleteMessageToolTip {
            get {
                return ResourceManager.GetString("SmsDeleteMessageToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forward.
        /// </summary>
        public static string SmsForwardButton {
            get {
                return ResourceManager.GetString("SmsForwardButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forward the selected message.
        /// </summary>
        public static string SmsForwardMessageToolTip {
            get {
                return ResourceManager.GetString("SmsForwardMessageToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messages cannot be sent immediately..
        /// </summary>
        public static string SmsMessageCannotBeSentImmediatelySubtitle {
            get {
                return ResourceManager.GetString("SmsMessageCannotBeSentImmediatelySubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message was placed in the Unsent folder. It will be sent when you log on to an authorized network or move to the service&apos;s coverage area..
        /// </summary>
        public static string SmsMessageCannotBeSentImmediatelyText {
            get {
                return ResourceManager.GetString("SmsMessageCannotBeSentImmediatelyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ({0}).
        /// </summary>
        public static string SmsMessageCount {
            get {
                return ResourceManager.GetString("SmsMessageCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This message requires {0} parts to send.
        ///Any message with more than {1} parts will not be sent..
        /// </summary>
        public static string SmsMessageCountMultiMessage {
            get {
                return ResourceManager.GetString("SmsMessageCountMultiMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This message has {0} parts and will be sent as a concatenated message. Email addresses are not permitted in concatenated messages..
        /// </summary>
        public static string SmsMessageCountMultiMessageHasEmail {
            get {
                return ResourceManager.GetString("SmsMessageCountMultiMessageHasEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message Length: 1 message.
        /// </summary>
        public static string SmsMessageCountOneMessage {
            get {
                return ResourceManager.GetString("SmsMessageCountOneMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message Length: {0} of {1} Characters.
        /// </summary>
        public static string SmsMessageCountSingle {
            get {
                return ResourceManager.GetString("SmsMessageCountSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Unread.
        /// </summary>
        public static string SmsMessageCountUnread {
            get {
                return ResourceManager.GetString("SmsMessageCountUnread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , {0} Unsent.
        /// </summary>
        public static string SmsMessageCountUnsent {
            get {
                return ResourceManager.GetString("SmsMessageCountUnsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Message.
        /// </summary>
        public static string SmsMessageDeleteConfirmation {
            get {
                return ResourceManager.GetString("SmsMessageDeleteConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the following SMS message?.
        /// </summary>
        public static string SmsMessageDeleteConfirmationSubtitle {
            get {
                return ResourceManager.GetString("SmsMessageDeleteConfirmationSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Mail:.
        /// </summary>
        public static string SmsMessageDeleteConfirmationText {
            get {
                return ResourceManager.GetString("SmsMessageDeleteConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The message was not sent because email addresses are not supported..
        /// </summary>
        public static string SmsMessageEmailNotSupported {
            get {
                return ResourceManager.GetString("SmsMessageEmailNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message has not been sent.
        /// </summary>
        public static string SmsMessageHasNotBeenSent {
            get {
                return ResourceManager.GetString("SmsMessageHasNotBeenSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The message was not sent because multipart messages are not supported for Email addresses..
        /// </summary>
        public static string SmsMessageMultiPartNotSupportedForEmail {
            get {
                return ResourceManager.GetString("SmsMessageMultiPartNotSupportedForEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some messages were not sent because email address are not supported..
        /// </summary>
        public static string SmsMessagePartiallySentMessage {
            get {
                return ResourceManager.GetString("SmsMessagePartiallySentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You sent a multipart message but not all parts of the message were sent..
        /// </summary>
        public static string SmsMessagePartialMessage {
            get {
                return ResourceManager.GetString("SmsMessagePartialMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received.
        /// </summary>
        public static string SmsMessageReceived {
            get {
                return ResourceManager.GetString("SmsMessageReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message was not sent.
        /// </summary>
        public static string SmsMessageSendFailed {
            get {
                return ResourceManager.GetString("SmsMessageSendFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message has been sent.
        /// </summary>
        public static string SmsMessageSent {
            get {
                return ResourceManager.GetString("SmsMessageSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messages deleted/moved from SIM card.
        /// </summary>
        public static string SmsMessagesHaveBeenMovedFromSimCard {
            get {
                return ResourceManager.GetString("SmsMessagesHaveBeenMovedFromSimCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMS messages have been deleted/moved from the SIM card..
        /// </summary>
        public static string SmsMessagesHaveBeenMovedFromSimCardSubtitle {
            get {
                return ResourceManager.GetString("SmsMessagesHaveBeenMovedFromSimCardSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any messages from the previous SIM card were cleared or moved to the SMS database.  You may use all free SMS plans with this device..
        /// </summary>
        public static string SmsMessagesHaveBeenMovedFromSimCardText {
            get {
                return ResourceManager.GetString("SmsMessagesHaveBeenMovedFromSimCardText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string SmsMessageViewButton {
            get {
                return ResourceManager.GetString("SmsMessageViewButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ending your message now wont prevent the notice that it has more than one part. Email addresses are not permitted in concatenated messages..
        /// </summary>
        public static string SmsMultipleMessageWarningSubtitle {
            get {
                return ResourceManager.GetString("SmsMultipleMessageWarningSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you continue after reaching 155 using a multi-part message and send to an email address, the email address will not receive the message..
        /// </summary>
        public static string SmsMultipleMessageWarningText {
            get {
                return ResourceManager.GetString("SmsMultipleMessageWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string SmsNewButton {
            get {
                return ResourceManager.GetString("SmsNewButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send a new message.
        /// </summary>
        public static string SmsNewMessageToolTip {
            get {
                return ResourceManager.GetString("SmsNewMessageToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to read.
        /// </summary>
        public static string SmsRead {
            get {
                return ResourceManager.GetString("SmsRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received.
        /// </summary>
        public static string SmsReceivedLabel {
            get {
                return ResourceManager.GetString("SmsReceivedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reply.
        /// </summary>
        public static string SmsReplyButton {
            get {
                return ResourceManager.GetString("SmsReplyButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reply to the selected message.
        /// </summary>
        public static string SmsReplyMessageToolTip {
            get {
                return ResourceManager.GetString("SmsReplyMessageToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send.
        /// </summary>
        public static string SmsSendMessageSendButton {
            get {
                return ResourceManager.GetString("SmsSendMessageSendButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send SMS Message.
        /// </summary>
        public static string SmsSendMessageTitle {
            get {
                return ResourceManager.GetString("SmsSendMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sent.
        /// </summary>
        public static string SmsSent {
            get {
                return ResourceManager.GetString("SmsSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sent.
        /// </summary>
        public static string SmsSentLabel {
            get {
                return ResourceManager.GetString("SmsSentLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMS Message Center:.
        /// </summary>
        public static string SmsSmsMessageCenterTitle {
            get {
                return ResourceManager.GetString("SmsSmsMessageCenterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speak.
        /// </summary>
        public static string SmsSpeakButton {
            get {
                return ResourceManager.GetString("SmsSpeakButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speak the Selected Message Using Screen Reader.
        /// </summary>
        public static string SmsSpeakMessageToolTip {
            get {
                return ResourceManager.GetString("SmsSpeakMessageToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status:.
        /// </summary>
        public static string SmsStatus {
            get {
                return ResourceManager.GetString("SmsStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string SmsTextHeader {
            get {
                return ResourceManager.GetString("SmsTextHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Received.
        /// </summary>
        public static string SmsTimeStampHeaderReceived {
            get {
                return ResourceManager.GetString("SmsTimeStampHeaderReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Sent.
        /// </summary>
        public static string SmsTimeStampHeaderSent {
            get {
                return ResourceManager.GetString("SmsTimeStampHeaderSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string SmsTotal {
            get {
                return ResourceManager.GetString("SmsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to unread.
        /// </summary>
        public static string SmsUnread {
            get {
                return ResourceManager.GetString("SmsUnread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to unsent.
        /// </summary>
        public static string SmsUnsent {
            get {
                return ResourceManager.GetString("SmsUnsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provisioning for the selected service is complete..
        /// </summary>
        public static string SprintPreactivationStateComplete {
            get {
                return ResourceManager.GetString("SprintPreactivationStateComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have chosen to provision {0}.  Verification that the service is enabled will take up to a minute..
        /// </summary>
        public static string SprintPreactivationStateConfirmation {
            get {
                return ResourceManager.GetString("SprintPreactivationStateConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your wireless network is not available and an internet connection is needed to start service. Please connect to a WLAN network and try again..
        /// </summary>
        public static string SprintPreactivationStateNeedInternet {
            get {
                return ResourceManager.GetString("SprintPreactivationStateNeedInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your wireless device must be activated on its current connection before provisioning the service on another technology..
        /// </summary>
        public static string SprintPreactivationStateProblemDeactivatingOnline {
            get {
                return ResourceManager.GetString("SprintPreactivationStateProblemDeactivatingOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXVEVO Mobile Broadband.
        /// </summary>
        public static string SprintPreactivationTitle {
            get {
                return ResourceManager.GetString("SprintPreactivationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System test.
        /// </summary>
        public static string SystemTest {
            get {
                return ResourceManager.GetString("SystemTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A&amp;bout.
        /// </summary>
        public static string TabAbout {
            get {
                return ResourceManager.GetString("TabAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conne&amp;ctions.
        /// </summary>
        public static string TabConnections {
            get {
                return ResourceManager.GetString("TabConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data&amp;Pass.
        /// </summary>
        public static string TabDataPass {
            get {
                return ResourceManager.GetString("TabDataPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagno&amp;stics.
        /// </summary>
        public static string TabDiagnostics {
            get {
                return ResourceManager.GetString("TabDiagnostics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Help.
        /// </summary>
        public static string TabHelp {
            get {
                return ResourceManager.GetString("TabHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help and &amp;Support.
        /// </summary>
        public static string TabHelpAndSupport {
            get {
                return ResourceManager.GetString("TabHelpAndSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Locations.
        /// </summary>
        public static string TabLocations {
            get {
                return ResourceManager.GetString("TabLocations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mobile Bro&amp;adband.
        /// </summary>
        public static string TabMobileBroadband {
            get {
                return ResourceManager.GetString("TabMobileBroadband", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to failed.
        /// </summary>
        public static string TestFailed {
            get {
                return ResourceManager.GetString("TestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not run.
        /// </summary>
        public static string TestNotRun {
            get {
                return ResourceManager.GetString("TestNotRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to passed.
        /// </summary>
        public static string TestPassed {
            get {
                return ResourceManager.GetString("TestPassed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to running.
        /// </summary>
        public static string TestRunning {
            get {
                return ResourceManager.GetString("TestRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection timeout.  Please retry..
        /// </summary>
        public static string TimeOutConnecting {
            get {
                return ResourceManager.GetString("TimeOutConnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect Timeout: Resetting..
        /// </summary>
        public static string TimeOutDisconnecting {
            get {
                return ResourceManager.GetString("TimeOutDisconnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequently Asked Questions.
        /// </summary>
        public static string TitleFrequentlyAskedQuestions {
            get {
                return ResourceManager.GetString("TitleFrequentlyAskedQuestions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXVEVO Client Insights Program.
        /// </summary>
        public static string TitleCybeVexCIP {
            get {
                return ResourceManager.GetString("TitleCybeVexCIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXVEVO Connection Manager Diagnostics.
        /// </summary>
        public static string TitleCybeVexDiagnostics {
            get {
                return ResourceManager.GetString("TitleCybeVexDiagnostics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXVEVO Connection Manager Help.
        /// </summary>
        public static string TitleCybeVexHelp {
            get {
                return ResourceManager.GetString("TitleCybeVexHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TKIP-MIC.
        /// </summary>
        public static string TkipEncryptionType {
            get {
                return ResourceManager.GetString("TkipEncryptionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To:.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected for {0}.
        /// </summary>
        public static string ToolTipConnectionTime {
            get {
                return ResourceManager.GetString("ToolTipConnectionTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received session {1} {0}.
        /// </summary>
        public static string ToolTipDataReceived {
            get {
                return ResourceManager.GetString("ToolTipDataReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transmitted session {1} {0}.
        /// </summary>
        public static string ToolTipDataSent {
            get {
                return ResourceManager.GetString("ToolTipDataSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feedback.
        /// </summary>
        public static string TooltipFeedback {
            get {
                return ResourceManager.GetString("TooltipFeedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to {0}.
        /// </summary>
        public static string ToolTipWwanNetwork {
            get {
                return ResourceManager.GetString("ToolTipWwanNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signal strength {0}.
        /// </summary>
        public static string ToolTipWwanSignal {
            get {
                return ResourceManager.GetString("ToolTipWwanSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit IXVEVO Connection Manager.
        /// </summary>
        public static string TrayMenuExitOBRANO {
            get {
                return ResourceManager.GetString("TrayMenuExitOBRANO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open IXVEVO Connection Manager.
        /// </summary>
        public static string TrayMenuOpenOBRANO {
            get {
                return ResourceManager.GetString("TrayMenuOpenOBRANO", resourceCulture);
            }
        }
    }
}
