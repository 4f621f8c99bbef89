/*
 * Holds the application's named settings and live device details on top of the base Policy class,
 * which is built from the Policies resource. The constructor runs UpdatePolicies, which calls the
 * base Refresh, and logs any failure so construction still completes. Each boolean preference
 * property pairs one name constant with PolicyWatcher.Instance: its getter reads in user scope and
 * yields false when the read throws, and its setter writes straight back. The ICCID property does
 * the same in machine scope with a string. The activation properties read identifiers live from
 * Wwan.Instance or LanInfo and return null on failure. mBBActivationCheckBillingInfo reads a
 * registry value through GetValue to fill mBBActivationBillingInfo.
 */
using System;
using System.Reflection;
using IXVEVO.Mobile.Shared;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Devices;
using System.Diagnostics.Eventing.Reader;
using Microsoft.Win32;
using IXVEVO.Mobile;

namespace IXVEVO.Mobile
{
    /// <summary>
    /// Policies for IXVEVO Connection Manager.
    /// </summary>
    /// <remarks>See common policy.</remarks>
    public class OBRANOPolicies : Policy
    {
        #region Constants

        /// <summary>
        /// Indicate return code from operating policy.
        /// </summary>
        public enum enOBRANOPolicyReturnCode : int
        {
            /// <summary>
            /// OK.
            /// </summary>
            e_OK = 0,

            /// <summary>
            /// General exception.
            /// </summary>
            e_GENERAL_EXCEPTION = 1,

            /// <summary>
            /// Invalid xml.
            /// </summary>
            e_INVALID_XML = 2,
        }

        /// <summary>
        /// Specify connection usage statistics nodes.
        /// </summary>
        public enum enConnectionUsageStatsNodeNames : int
        {
            /// <summary>
            /// Only the first member is numbered; the rest follow in steps of one, so StartDate is
            /// 1 and GrandTotalData is 7. Reordering the members changes those numbers.
            /// </summary>
            ConnectionUsageStatistics = 0,
            StartDate,
            EndDate,
            TotalDuration,
            TotalDataSent,
            TotalDataReceived,
            TotalRoamingData,
            GrandTotalData,
        }

        /// <summary>
        /// Represents name of DoNotShowAlreadyConnectedWarning policy.
        /// </summary>
        public const string DoNotShowAlreadyConnectedWarningName
                = "DoNotShowAlreadyConnectedWarning";

        /// <summary>
        /// Represents name of DoNotShowCustomizeProfilePrompt policy.
        /// </summary>
        public const string DoNotShowCustomizeProfilePromptName
                = "DoNotShowCustomizeProfilePrompt";

        /// <summary>
        /// Represents name of DoNotShowSmsDbFailureWarning policy.
        /// </summary>
        public const string DoNotShowSmsDbFailureWarningName
                = "DoNotShowSmsDbFailureWarning";

        /// <summary>
        /// Represents name of DoNotShowDeleteUnsentConversationConfirmation
        /// policy.
        /// </summary>
        public const string DoNotShowDeleteUnsentConversationConfirmationName
                = "DoNotShowDeleteUnsentConversationConfirmation";

        /// <summary>
        /// Represents name of DoNotShowSmsMessageCannotBeSentImmediately
        /// policy.
        /// </summary>
        public const string DoNotShowSmsMessageCannotBeSentImmediatelyName
                = "DoNotShowSmsMessageCannotBeSentImmediately";

        /// <summary>
        /// Represents name of DoNotShowSmsMultipleMessageWarning policy.
        /// </summary>
        public const string DoNotShowSmsMultipleMessageWarningName
                = "DoNotShowSmsMultipleMessageWarning";
        
        /// <summary>
        /// Represents name of DoNotShowShowRoamingWarning policy.
        /// </summary>
        public const string DoNotShowShowRoamingWarningName
                = "DoNotShowShowRoamingWarning";

        /// <summary>
        /// Represents name of DoNotShowSMSMessagesHaveBeenMovedFromSIM
        /// policy.
        /// </summary>
        public const string DoNotShowSMSMessagesHaveBeenMovedFromSIMName
                = "DoNotShowSMSMessagesHaveBeenMovedFromSIM";

        /// <summary>
        /// Represents name of DoNotShowStillRunningNotification policy.
        /// </summary>
        public const string DoNotShowStillRunningNotificationName
                = "DoNotShowStillRunningNotification";

        /// <summary>
        /// Represents name of DoNotShowDeleteMessageConfirmation policy.
        /// </summary>
        public const string DoNotShowDeleteMessageConfirmationName
                = "DoNotShowDeleteMessageConfirmation";

        /// <summary>
        /// Represents name of DoNotShowDeleteConversationConfirmation
        /// policy.
        /// </summary>
        public const string DoNotShowDeleteConversationConfirmationName
                = "DoNotShowDeleteConversationConfirmation";

        /// <summary>
        /// Represents name of DoNotShowEnterPinSuccessfullyNotification
        /// policy.
        /// </summary>
        public const string DoNotShowEnterPinSuccessfullyNotificationName
                = "DoNotShowEnterPinSuccessfullyNotification";

        /// <summary>
        /// Represents name of DoNotShowAgainAutomaticProfileConfiguredMessage policy
        /// </summary>
        public const string DoNotShowAgainAutomaticProfileConfiguredMessageName
                = "DoNotShowAgainAutomaticProfileConfiguredMessage";

        /// <summary>
        /// Represents name of DoNotShowAgainConnectFailedRetryMsg policy.
        /// </summary>
        public const string DoNotShowAgainConnectFailedRetryMsgName
                = "DoNotShowAgainConnectFailedRetryMsg";

        /// <summary>
        /// Represents name of DoNotShowAgainDisconnectFailedRetryMsg policy.
        /// </summary>
        public const string DoNotShowAgainDisconnectFailedRetryMsgName
                = "DoNotShowAgainDisconnectFailedRetryMsg";

        /// <summary>
        /// Represents name of DoNotShowDataPassTeaser policy.
        /// </summary>
        public const string DoNotShowDataPassTeaserName
                = "DoNotShowDataPassTeaser";

        /// <summary>
        /// Represents name of DoNotShowAgainConnectFailedBecauseNetworkRetryMsg policy.
        /// </summary>
        public const string DoNotShowAgainConnectFailedBecauseNetworkRetryMsgName
                = "DoNotShowAgainConnectFailedBecauseNetworkRetryMsg";

        /// <summary>
        /// Represents name of DoNotShowAgainNetworkSelectionChangeToAutomaticMsg policy.
        /// </summary>
        public const string DoNotShowAgainNetworkSelectionChangeToAutomaticName
                = "DoNotShowAgainNetworkSelectionChangeToAutomaticMsg";

        /// <summary>
        /// Indicates the name of DoNotShowAgain RoamingWarning
        /// </summary>
        public const string DoNotShowAgainRoamingWarningName
                = "DoNotShowAgainRoamingWarning";

        /// <summary>
        /// Represents name of AirplaneMode policy.
        /// </summary>
        public const string AirplaneModeName
                = "AirplaneMode";

        /// <summary>
        /// Represents name of AccountExpirationDate policy.
        /// </summary>
        public const string AccountExpirationDateName
                = "AccountExpirationDate";

        /// <summary>
        /// Represents name of AccountBalanceBytesLeft policy.
        /// </summary>
        public const string AccountBalanceBytesLeftName
                = "AccountBalanceBytesLeft";

        /// <summary>
        /// Represents name of AccountWebDashboardUrl policy.
        /// </summary>
        public const string AccountWebDashboardUrlName
                = "AccountWebDashboardUrl";

        /// <summary>
        /// Represents name of AccountWebPingUrl policy.
        /// </summary>
        public const string AccountWebPingUrlName
                = "AccountWebPingUrl";

        /// <summary>
        /// Represents name of AccountWebRechargeUrl policy.
        /// </summary>
        public const string AccountWebRechargeUrlName
                = "AccountWebRechargeUrl";

        /// <summary>
        /// Represents name of EnableHotSpot policy.
        /// </summary>
        public const string EnableHotSpotName
                = "EnableHotSpot";

        /// <summary>
        /// Represents name of HotSpotSharedDevice policy.
        /// </summary>
        public const string HotSpotSharedDeviceName
                = "HotSpotSharedDevice";

        /// <summary>
        /// Represents name of NormalBluetoothPower policy.
        /// </summary>
        public const string NormalBluetoothPowerName
                = "NormalBluetoothPower";

        /// <summary>
        /// Represents name of NormalWiGigPower policy.
        /// </summary>
        public const string NormalWiGigPowerName
                = "NormalWiGigPower";

        /// <summary>
        /// Represents name of NormalWlanPower policy.
        /// </summary>
        public const string NormalWlanPowerName
                = "NormalWlanPower";

        /// <summary>
        /// Represents name of NormalWwanPower policy.
        /// </summary>
        public const string NormalWwanPowerName
                = "NormalWwanPower";

        /// <summary>
        /// Represents name of NormalWiMAXPower policy.
        /// </summary>
        public const string NormalWimaxPowerName
                = "NormalWimaxPower";

        /// <summary>
        /// Represents name of PowerMode policy.
        /// </summary>
        public const string PowerModeName
                = "PowerMode";

       

        /// <summary>
        /// Indicates the name of DefaultBook policy
        /// </summary>
        public const string DefaultBookName
                = "DefaultBook";

        /// <summary>
        /// Indicates the Iccid number for the currently using sim card
        /// </summary>
        public const string CurrentSimIccIdNameForAppUsage = "CurrentSimIccIdForAppUsage";

        /// <summary>
        /// Indicates the name of the location indicator set on general page
        /// </summary>
        public const string ActiveLocationName = "ActiveLocation";

        /// <summary>
        /// This subkey path is used by mBBActivationCheckBillingInfo in two hives: it is tested for
        /// under HKEY_CURRENT_USER, and its ServicePlan value is read under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string RegistryKeyVerizon = @"Software\Smith Micro/QuickAccess";
        /// <summary>
        /// Name of the registry value whose number decides the billing method.
        /// </summary>
        public const string ServicePlan = @"ServicePlan";
        #endregion

        /// <summary>
        /// A ServicePlan value equal to this number marks the account as postpaid. Every other
        /// number counts as prepaid.
        /// </summary>
        public const int postpaidValue = 2;

        //store the Iccid into this field ignoring read errors
        private string m_CurrentSimIccId = "000000000"; 
        
        #region Constructor

        /// <summary>
        /// The base constructor receives the Policies resource. UpdatePolicies then runs inside a
        /// try, so a failing refresh is logged as an error and the object is still created.
        /// </summary>
        public OBRANOPolicies()
            : base(Properties.Resources.Policies)
        {
            Global.Log.TraceIn();
            try
            {
                UpdatePolicies();
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
            }
            Global.Log.TraceOut();
        }

        #endregion

        #region Common Policies Functions
        /// <summary>
        /// Indicates the Iccid number for the currently using sim card
        /// </summary>
        public string CurrentSimIccIdForAppUsage
        {
            get
            {
                string currentIccid = null;
                try
                {
                    // This property uses machine scope, unlike the preference flags below, which
                    // use user scope. The field is passed by ref, so whatever GetProperty leaves
                    // in it is both kept in the field and returned.
                    enPolicyType policyType = enPolicyType.e_PT_Machine;
                    PolicyWatcher.Instance.GetProperty(CurrentSimIccIdNameForAppUsage, ref m_CurrentSimIccId, ref policyType);
                    currentIccid = m_CurrentSimIccId;
                }
                catch (Exception ex)
                {
                    // On failure the getter returns null, not the field's current value.
                    Global.Log.Error("SimSwitchingMode failed :" + ex.Message);
                }
                return currentIccid;
            }
            set
            {
                // The store is written first. If SetProperty throws, the field keeps its old value
                // and the exception reaches the caller.
                PolicyWatcher.Instance.SetProperty(CurrentSimIccIdNameForAppUsage, value);
                m_CurrentSimIccId = value;
            }
        }
        #endregion

        #region BulkMessaging

        #region BulkMessagingActivation

        /// <summary>
        /// Indicates the Activation Billing Information
        /// </summary>
        public string mBBActivationBillingInfo
        {
            // Holds null until mBBActivationCheckBillingInfo runs. After that it holds the name of
            // an enMBBBillingMethod member as text, for example "MBBBillingPrepaid".
            get;
            set;
        }

        /// <summary>
        /// Indicates the Activation Provider Name
        /// </summary>
        public string mBBActivationProviderName
        {
            get
            {
                string providerName = null;
                try
                {
                    // Read live on each access. Any exception yields null with an error-level log,
                    // whereas the other activation getters log at verbose level.
                    providerName = Wwan.Instance.ProviderName;
                }
                catch (Exception exception)
                {
                    Global.Log.Error("ProviderName failed :" + exception.Message);
                }
                return providerName;
            }
        }

        /// <summary>
        /// Indicates the Activation Carrier Module
        /// </summary>
        public string mBBActivationModule
        {
            get
            {
                string mobileBroadbandModule = null;
                try
                {
                    // The module value is turned into text with ToString. Any failure, including a
                    // null Module, gives null and a verbose log entry.
                    mobileBroadbandModule = Wwan.Instance.Module.ToString();
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationModule Failed " + exception.Message);
                }
                return mobileBroadbandModule;
            }
        }

        /// <summary>
        /// Indicates the Activation Device Model
        /// </summary>
        public string mBBActivationDeviceModel
        {
            get
            {
                string mobileBroadbandDeviceModel = null;
                try
                {
                    // The device's Description text is used as the model.
                    mobileBroadbandDeviceModel = Wwan.Instance.Description;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationDeviceModel Failed " + exception.Message);
                }
                return mobileBroadbandDeviceModel;
            }
        }
        /// <summary>
        /// Indicates the Activation IMSI Number
        /// </summary>
        public string mBBActivationIMSI
        {
            get
            {
                string mobileBroadbandIMSI = null;
                try
                {
                    // Nothing is cached: every read queries Wwan.Instance again, and a throwing
                    // read returns null.
                    mobileBroadbandIMSI = Wwan.Instance.Imsi;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationIMSI Failed " + exception.Message);
                }
                return mobileBroadbandIMSI;
            }
        }

        /// <summary>
        /// Indicates the Activation MEID Number
        /// </summary>
        public string mBBActivationMEID
        {
            get
            {
                string mobileBroadbandMEID = null;
                try
                {
                    // Reads the CDMA MEID from the device; failures give null.
                    mobileBroadbandMEID = Wwan.Instance.CdmaMeid;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationMEID Failed " + exception.Message);
                }
                return mobileBroadbandMEID;
            }
        }

        /// <summary>
        /// Indicates the Activation IMEI Number
        /// </summary>
        public string mBBActivationIMEI
        {
            get
            {
                string mobileBroadbandIMEI = null;
                try
                {
                    // Reads the GSM IMEI from the device; failures give null.
                    mobileBroadbandIMEI = Wwan.Instance.GsmImei;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationIMEI Failed " + exception.Message);
                }
                return mobileBroadbandIMEI;
            }
        }

        /// <summary>
        /// Indicates the Activation ICCID Number
        /// </summary>
        public string mBBActivationICCID
        {
            get
            {
                string mobileBroadbandICCID = null;
                try
                {
                    // Reads the GSM ICCID live from the device, separately from the stored
                    // CurrentSimIccIdForAppUsage value.
                    mobileBroadbandICCID = Wwan.Instance.GsmIccid;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationICCID Failed " + exception.Message);
                }
                return mobileBroadbandICCID;
            }
        }

        /// <summary>
        /// Indicates the Activation ESN Number
        /// </summary>
        public string mBBActivationESN
        {
            get
            {
                string mobileBroadbandESN = null;
                try
                {
                    // Reads the CDMA ESN from the device; failures give null.
                    mobileBroadbandESN = Wwan.Instance.CdmaEsn;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationESN Failed " + exception.Message);
                }
                return mobileBroadbandESN;
            }
        }

        /// <summary>
        /// Indicates the Activation LAN MAC Address
        /// </summary>
        public string mBBActivationMACAddress
        {
            get
            {
                string macAddress = null;
                try
                {
                    // A new LanInfo is built on each read and its MacAddress is returned. An
                    // exception from construction or from the property gives null.
                    IXVEVO.Mobile.Diagnostics.LanInfo lanInfo = new IXVEVO.Mobile.Diagnostics.LanInfo();
                    if (lanInfo != null)
                    {
                        macAddress = lanInfo.MacAddress;
                    }
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose("MBBActivationMACAddress Failed " + exception.Message);
                }
                return macAddress;
            }
        }

        /// <summary>
        /// Mobile Broadband Activation Billing Pre-Paid or Post-Paid Verizon
        /// </summary>
        public void mBBActivationCheckBillingInfo()
        {
            string value = null;
            try
            {
                // Only one fixed provider name can get a prepaid or postpaid result. Every other
                // provider, including a null name when the provider read failed, is set to
                // MBBBillingNA.
                if (this.mBBActivationProviderName == "Verizon Wireless")
                {
                    // Presence is tested under the current-user hive, but the value is then read
                    // from the local-machine hive. The read goes through the global
                    // Global.obranoPolicies instance rather than this one.
                    if (Registry.CurrentUser.OpenSubKey(RegistryKeyVerizon) != null)
                    {
                        value = Global.obranoPolicies.GetValue(Registry.LocalMachine, RegistryKeyVerizon, ServicePlan);
                        // GetValue returns empty text when the subkey or value is missing;
                        // Convert.ToInt32 throws on that, the catch below logs it, and
                        // mBBActivationBillingInfo keeps its previous value. For example, a stored
                        // 2 gives MBBBillingPostpaid, while a stored 1 gives MBBBillingPrepaid.
                        if (Convert.ToInt32(value) == postpaidValue)
                        {
                            mBBActivationBillingInfo = Convert.ToString(enMBBBillingMethod.MBBBillingPostpaid);
                        }
                        else
                        {
                            mBBActivationBillingInfo = Convert.ToString(enMBBBillingMethod.MBBBillingPrepaid);
                        }
                    }
                    else
                    {
                        // With no subkey under the current user, the account is treated as prepaid
                        // without reading any value.
                        mBBActivationBillingInfo = Convert.ToString(enMBBBillingMethod.MBBBillingPrepaid);
                    }
                }
                else
                {
                    mBBActivationBillingInfo = Convert.ToString(enMBBBillingMethod.MBBBillingNA);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Indicates if warning message Already Connected Warning should be displayed or not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning
        {
            // Both locals start false, so a read that throws returns false. The scope is user, and
            // the scope variable passed by ref is not read after the call.
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAlreadyConnectedWarningName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                // Writes go straight to PolicyWatcher. Unlike the getter, any exception from
                // SetProperty reaches the caller.
                PolicyWatcher.Instance.SetProperty(DoNotShowAlreadyConnectedWarningName, value);
            }
        }

        /// <summary>
        /// Indicates if warning message DoNotShowCustomizeProfilePrompt should
        /// be displayed or not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowCustomizeProfilePrompt
        {
            // Follows the same read pattern as the other preference flags, keyed by
            // DoNotShowCustomizeProfilePromptName. The result is false both when the stored flag
            // is false and when the read fails.
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowCustomizeProfilePromptName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                // Stores under DoNotShowCustomizeProfilePromptName, the same name the getter reads
                // back.
                PolicyWatcher.Instance.SetProperty(DoNotShowCustomizeProfilePromptName, value);
            }
        }

        /// <summary>
        /// Indicates if warning message DoNotShowSmsDbFailureWarning should be
        /// displayed or not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowSmsDbFailureWarning
        {
            // Keyed by DoNotShowSmsDbFailureWarningName in user scope. A read failure is logged as
            // an error and gives false.
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowSmsDbFailureWarningName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                // Any exception here is not caught, so a failed write reaches the caller.
                PolicyWatcher.Instance.SetProperty(DoNotShowSmsDbFailureWarningName, value);
            }
        }

        /// <summary>
        /// Indicates if warning message
        /// DoNotShowDeleteUnsentConversationConfirmation should be displayed or
        /// not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowDeleteUnsentConversationConfirmation
        {
            // Keyed by DoNotShowDeleteUnsentConversationConfirmationName in user scope. A read
            // failure gives false.
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowDeleteUnsentConversationConfirmationName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowDeleteUnsentConversationConfirmationName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowSmsMessageCannotBeSentImmediatelyName in user scope. It reads as false
        /// if the lookup throws.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowSmsMessageCannotBeSentImmediately
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowSmsMessageCannotBeSentImmediatelyName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowSmsMessageCannotBeSentImmediatelyName, value);
            }
        }

        /// <summary>
        /// Indicates if warning message DoNotShowSmsMultipleMessageWarning
        /// should be displayed or not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowSmsMultipleMessageWarning
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowSmsMultipleMessageWarningName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowSmsMultipleMessageWarningName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowAgainNetworkSelectionChangeToAutomaticName, whose stored text ends in
        /// "Msg" even though the constant's own name does not. Persisted data therefore lives under
        /// the text value, not the constant's name.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowNetworkSelectionChangeToAutomatic
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAgainNetworkSelectionChangeToAutomaticName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowAgainNetworkSelectionChangeToAutomaticName, value);
            }
        }

        /// <summary>
        /// Indicates if warning message DoNotShowSMSMessagesHaveBeenMovedFromSIM
        /// should be displayed or not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowSMSMessagesHaveBeenMovedFromSIM
        {
            // Keyed by DoNotShowSMSMessagesHaveBeenMovedFromSIMName in user scope. A read failure
            // gives false.
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowSMSMessagesHaveBeenMovedFromSIMName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowSMSMessagesHaveBeenMovedFromSIMName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowStillRunningNotificationName in user scope. A read failure gives
        /// false.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowStillRunningNotification
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowStillRunningNotificationName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                // Writes are not wrapped in a try, so a failed write reaches the caller.
                PolicyWatcher.Instance.SetProperty(DoNotShowStillRunningNotificationName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowDeleteMessageConfirmationName, which is separate from the
        /// conversation-level flag below.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowDeleteMessageConfirmation
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowDeleteMessageConfirmationName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowDeleteMessageConfirmationName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowDeleteConversationConfirmationName, which is separate from the
        /// unsent-conversation flag above.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowDeleteConversationConfirmation
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowDeleteConversationConfirmationName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowDeleteConversationConfirmationName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowEnterPinSuccessfullyNotificationName in user scope. A read failure
        /// gives false.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowEnterPinSuccessfullyNotification
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowEnterPinSuccessfullyNotificationName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowEnterPinSuccessfullyNotificationName, value);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this property's name has no Preferences prefix, but it follows
        /// the same read and write pattern. It is keyed by
        /// DoNotShowAgainAutomaticProfileConfiguredMessageName.
        /// </summary>
        public bool DoNotShowAgainAutomaticProfileConfiguredMessage
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAgainAutomaticProfileConfiguredMessageName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowAgainAutomaticProfileConfiguredMessageName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowAgainConnectFailedRetryMsgName, which is separate from the
        /// network-specific connect failure flag further down.
        /// </summary>
        public bool PreferencesWarningMessageDoNotShowConnectFailedRetry
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAgainConnectFailedRetryMsgName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowAgainConnectFailedRetryMsgName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowAgainDisconnectFailedRetryMsgName in user scope. A read failure gives
        /// false.
        /// </summary>
        public bool PreferencesWarningMessageDoNotShowDisconnectFailedRetry
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAgainDisconnectFailedRetryMsgName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowAgainDisconnectFailedRetryMsgName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowDataPassTeaserName in user scope. A read failure gives false.
        /// </summary>
        public bool PreferencesDoNotShowDataPassTeaser
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowDataPassTeaserName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowDataPassTeaserName, value);
            }
        }

        /// <summary>
        /// Keyed by DoNotShowAgainConnectFailedBecauseNetworkRetryMsgName, which is separate from
        /// the general connect failure flag.
        /// </summary>
        public bool PreferencesWarningMessageDoNotShowConnectFailedBecauseNetworkRetry
        {
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAgainConnectFailedBecauseNetworkRetryMsgName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                PolicyWatcher.Instance.SetProperty(DoNotShowAgainConnectFailedBecauseNetworkRetryMsgName, value);
            }
        }

        /// <summary>
        /// Indicates if warning message Roaming Warning should be
        /// displayed or not.
        /// </summary>
        public bool PreferencesWarningMessagesDoNotShowRoamingWarning
        {
            // Reads DoNotShowAgainRoamingWarningName. The separate DoNotShowShowRoamingWarningName
            // constant is not used by this property.
            get
            {
                bool retValue = false;
                bool currentValue = false;
                try
                {
                    enPolicyType policyType = enPolicyType.e_PT_User;
                    PolicyWatcher.Instance.GetProperty(DoNotShowAgainRoamingWarningName, ref currentValue, ref policyType);
                    retValue = currentValue;
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Could not read from the Registry" + ex.Message);
                }
                return retValue;
            }
            set
            {
                // Stores under DoNotShowAgainRoamingWarningName, the same key the getter reads.
                PolicyWatcher.Instance.SetProperty(DoNotShowAgainRoamingWarningName, value);
            }
        }
        #endregion
        #region Policy Access Functions

        /// <summary>
        /// Read a value from the given registry subkey.
        /// </summary>
        /// <returns>The value data as a string, or empty if it could not be read.</returns>
        public string GetValue(RegistryKey rootKey, string subKeyName, string valueName)
        {
            // Starts empty, so every failure path, including the argument checks below, returns
            // string.Empty.
            string valueData = string.Empty;
            RegistryKey subKey = null;
            try
            {
                if (rootKey == null)
                {
                    Global.Log.Error("rootKey argument cannot be null");
                    // The argument exceptions are thrown inside the try and caught by its own
                    // catch, so callers never see them. Callers get only empty text and two error
                    // log entries.
                    throw new ArgumentNullException("rootKey");
                }

                if (subKeyName == null)
                {
                    Global.Log.Error("subKeyName argument cannot be null");
                    throw new ArgumentNullException("subKeyName");
                }

                // An empty subkey name is rejected as out of range, as a separate case from null.
                if (subKeyName == string.Empty)
                {
                    Global.Log.Error("subKeyName argument cannot be empty");
                    throw new ArgumentOutOfRangeException("subKeyName");
                }

                //Open the specific subkey under the root key.
                subKey = rootKey.OpenSubKey(subKeyName);
                // A missing subkey gives empty text without any log entry.
                if (subKey != null)
                {
                    // Convert.ToString turns a missing value (null) into empty text and a numeric
                    // value into its digits; for example, a DWORD of 2 becomes "2". A null
                    // valueName reads the key's default value.
                    valueData = Convert.ToString(subKey.GetValue(valueName));
                }
            }
            catch (Exception exception)
            {
                Global.Log.Error("Exception: " + exception.Message);
            }
            return valueData;
        }

        /// <summary>
        /// Update policies
        /// </summary>
        public void UpdatePolicies()
        {
            // Refresh comes from the base Policy class. The constructor reaches it through this
            // method.
            Refresh();
        }

        #endregion
    }
}
