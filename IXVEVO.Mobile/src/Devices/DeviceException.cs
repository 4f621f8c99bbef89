/*
 * Defines the exception type that device classes raise, tagged with the DeviceType it came from,
 * plus the HRESULT constants used to sort COM failures from the device layer. HandleBadDeviceError
 * is what callers use in their catch blocks. For a COMException it first asks
 * ShowErrorBasedOnErrorCode to turn the ErrorCode into a localized message, a Wwan UI prompt or a
 * silent log entry. Unmapped server or service codes and several non-COM exception types are
 * rethrown as fatal. When it returns false, callers such as Lan fall back to ShowError, which logs
 * a formatted message naming the device.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    ///  NativeProxy Specific COM Hresults
    /// </summary>
    public class DeviceException : Exception
    {
        /// <summary>
        /// Stores the device type alongside the message so handlers can tell which device failed;
        /// the type cannot change after construction.
        /// </summary>
        public DeviceException(DeviceType dt, string message)
            : base(message)
        {
            _deviceType = dt;
        }

        /// <summary>
        /// Same as the two-argument form but keeps the underlying exception, for example a
        /// COMException from the device service, as InnerException.
        /// </summary>
        public DeviceException(DeviceType dt, string message, Exception innerException)
            : base(message, innerException)
        {
            _deviceType = dt;
        }

        /// <summary>
        /// Read-only access to the device type given at construction.
        /// </summary>
        public DeviceType deviceType
        {
            get
            {
                return _deviceType;
            }
        }
        private DeviceType _deviceType;

        /// <summary>
        /// Fills the localized ErrorDeviceWithErrorMessage template with the device's display name
        /// and the exception's message, and writes the result to the error log; nothing is shown in
        /// a window here. Callers such as Lan invoke it only after HandleBadDeviceError returns
        /// false, and both arguments must be non-null.
        /// </summary>
        public static void ShowError(Device device, Exception ex)
        {
            string msg = string.Format(Resource.Properties.Strings.ErrorDeviceWithErrorMessage, device.Name, ex.Message);
            Global.Log.Error(msg);
        }

        #region Win32 Error Codes
        /// <summary>
        /// These HRESULTs are written as negative decimal ints because COMException.ErrorCode is a
        /// signed int; ShowErrorBasedOnErrorCode and HandleBadDeviceError compare against them
        /// directly.
        /// </summary>
        public const int E_SERVER_EXECUTION_ERROR = -2146959355;  // server threw an exception during method call
        /// <summary>
        /// Together with E_SERVICE_DISABLED and E_SERVER_EXECUTION_ERROR, this is one of the three
        /// codes HandleBadDeviceError rethrows; none of them has a message mapping.
        /// </summary>
        public const int E_RPC_SERVER_UNAVAILABLE = -2147023174;  // Can happen when WMI service is stopped.
        public const int E_SERVICE_DISABLED = -2147023838;  // caused by mis-configuration of DMwanCnn.dll
        public const int E_FAIL = -2147467259;  // Error occurred
        public const int E_PENDING = -2147483638;  // Beyond scope of documentation, but is attributed to WMI error.  
        /// <summary>
        /// Has no branch of its own: ShowErrorBasedOnErrorCode jumps from it to the incorrect-APN
        /// branch.
        /// </summary>
        public const int E_BAD_PROFILE = -2147023690;  // expected under certain conditions when dialing profile is undefined
        /// <summary>
        /// Mapped to the power-cycle message, the same as E_QC_UNABLE_TO_DETECT_WAN.
        /// </summary>
        public const int E_HANDLE = -2147024890; // (suspected) Microsoft email, Microsoft calendar, MozBar 2.6.0 toolbar for Firefox
        #endregion Win32 Error Codes

        #region Connection Manager Error Codes
        /// <summary>
        /// The hex literals exceed int.MaxValue, so unchecked casts are needed to store them as the
        /// negative ints that COMException.ErrorCode reports; a checked constant conversion would
        /// not compile.
        /// </summary>
        public const int E_CM_ERROR_BASE = unchecked((int)0xA3010000);
        /// <summary>
        /// Shares its value with E_CM_FAILURE; because switch case labels must be distinct, only
        /// one of the two names can ever appear as a case in ShowErrorBasedOnErrorCode.
        /// </summary>
        public const int E_WWAN_BASE = unchecked((int)0xA3010200);
        public const int E_CM_FAILURE = unchecked((int)0xA3010200);
        /// <summary>
        /// Ignored in ShowErrorBasedOnErrorCode: it is logged at verbose level and reported as
        /// handled, so no message appears.
        /// </summary>
        public const int E_CM_ACTIVE_CONNECTION = unchecked((int)0xA301020D);  // seen when attempting disconnect while disconnected, err_winerror says its not valid error anymore
        /// <summary>
        /// Grouped with the failed-selection, preference-set and automatic-selection codes and
        /// E_CM_PROVIDER_NOT_VISIBLE under the generic network-selection-failed message;
        /// E_CM_FUNCTION_TIMEDOUT, which sits between them, is ignored silently instead.
        /// </summary>
        public const int E_CM_MANUAL_NETWORK_SELECTION_TIMEDOUT = unchecked((int)0xA301021A);
        public const int E_CM_FUNCTION_TIMEDOUT = unchecked((int)0xA301021B);
        public const int E_CM_MANUAL_NETWORK_SELECTION_FAILED = unchecked((int)0xA301021C);
        public const int E_CM_NETWORK_PREFERENCE_SET_TIMEDOUT = unchecked((int)0xA301021D);
        public const int E_CM_AUTOMATIC_NETWORK_SELECTION_TIMEDOUT = unchecked((int)0xA301021E);

        // GSM

        public const int E_GSM_ERROR_BASE = unchecked((int)0xA3010C00);
        /// <summary>
        /// The GSM codes are E_GSM_ERROR_BASE plus an offset; reject code 01 leads to the
        /// non-active-device prompt and reject code 03 to the bad-signal message.
        /// </summary>
        public const int E_CM_GSM_REJECT_CODE_01 = unchecked((int)0xA3010C01);
        public const int E_CM_GSM_REJECT_CODE_03 = unchecked((int)0xA3010C03);
        /// <summary>
        /// The only code handled with MessageNotification.Show rather than TryShow; it shows the
        /// request-retry message.
        /// </summary>
        public const int E_CM_GSM_PLMN_NOT_ALLOWED = unchecked((int)0xA3010C0B);
        public const int E_CM_GSM_MISSING_OR_UNKNOWN_APN = unchecked((int)0xA3010C1B);
        /// <summary>
        /// Only this code maps to the incorrect username/password message;
        /// E_QC_USER_AUTHENTICATION_FAILED is grouped with the APN-style failures instead.
        /// </summary>
        public const int E_CM_GSM_USER_AUTH_FAILED = unchecked((int)0xA3010C1D);
        public const int E_CM_GSM_SERVICE_OPT_UNSUBSCRIBED = unchecked((int)0xA3010C21);
        /// <summary>
        /// Shows the incorrect-APN message, as does E_CM_GSM_SERVICE_OPT_UNSUBSCRIBED.
        /// </summary>
        public const int E_CM_GSM_NETWORK_FAILURE = unchecked((int)0xA3010C26);

        // CDMA

        public const int E_CDMA_ERROR_BASE = unchecked((int)0xA3010D00);
        /// <summary>
        /// The SMS-send codes have no case in ShowErrorBasedOnErrorCode, so it returns false for
        /// them and they fall to the caller's generic handling.
        /// </summary>
        public const int E_CM_CDMA_SMSSEND_ERROR_ADDRESS_INVALID = unchecked((int)0xA3010D01);
        public const int E_CM_CDMA_SMSSEND_ERROR_NETWORK_RESOURCE_LOW = unchecked((int)0xA3010D02);
        public const int E_CM_CDMA_SMSSEND_ERROR_OTHER = unchecked((int)0xA3010D05);

        /// <summary>
        /// Connect-error codes are this base plus a small offset: offsets 1 and 2 lead to the
        /// network-ended-call prompt, and offset 5 leads to the bad-signal message.
        /// </summary>
        public const int E_CM_CDMA_CONNECT_ERROR_BASE = unchecked((int)0xA3011000);
        public const int E_CM_CDMA_CONNECT_ERROR_OFFSET_1 = unchecked((int)0xA3011001);
        public const int E_CM_CDMA_CONNECT_ERROR_OFFSET_2 = unchecked((int)0xA3011002);
        public const int E_CM_CDMA_CONNECT_ERROR_OFFSET_5 = unchecked((int)0xA3011005);
        #endregion Connection Manager Error Codes

        #region DC1100 Error Codes
        // DC1100 Modem Qualcomm-specific error codes  

        public const int E_QC_ERROR_BASE = unchecked((int)0xA3012000);

        /// <summary>
        /// Equal to E_QC_ERROR_BASE, so the two names are interchangeable in comparisons.
        /// </summary>
        public const int E_QC_GENERAL_ERROR_BASE = unchecked((int)0xA3012000);

        /// <summary>
        /// Mapped to the power-cycle message.
        /// </summary>
        public const int E_QC_UNABLE_TO_DETECT_WAN = unchecked((int)0xA3012006);

        /// <summary>
        /// This code and the remaining general QC codes through E_QC_OP_NOT_SUPP_BY_NETWORK have no
        /// case in ShowErrorBasedOnErrorCode, so they are reported as not handled.
        /// </summary>
        public const int E_QC_QMI_RESPONSE_ERROR = unchecked((int)0xA301200D);

        public const int E_QC_NO_AVAILABLE_SIGNAL = unchecked((int)0xA301201D);

        public const int E_QC_NO_NETWORK_FOUND = unchecked((int)0xA30123F5);

        public const int E_QC_CALL_FAILED = unchecked((int)0xA30123F6);

        public const int E_QC_INFO_NOT_PROVISIONED = unchecked((int)0xA30123F8);

        public const int E_QC_OP_NOT_SUPP_BY_NETWORK = unchecked((int)0xA3012400);

        // E_QC_CALL_END_* 

        public const int E_QC_CALL_END_ERROR_BASE = unchecked((int)0xA3013000);

        /// <summary>
        /// Along with E_QC_CLIENT_ENDED_CALL, shows the plain connection-failed message.
        /// </summary>
        public const int E_QC_ERROR_REASON_UNSPECIFIED = unchecked((int)0xA3013001);

        public const int E_QC_CLIENT_ENDED_CALL = unchecked((int)0xA3013002);

        /// <summary>
        /// Treated as a bad-signal failure.
        /// </summary>
        public const int E_QC_RECEIVED_RELEASE_FROM_BASE_STATION = unchecked((int)0xA3013005);

        /// <summary>
        /// Shows the incorrect-APN message, not the username/password one.
        /// </summary>
        public const int E_QC_USER_AUTHENTICATION_FAILED = unchecked((int)0xA301300A);

        /// <summary>
        /// Treated as a bad-signal failure.
        /// </summary>
        public const int E_QC_CALL_ENDED_INTERNAL_ERROR = unchecked((int)0xA301300B);

        /// <summary>
        /// Leads to the non-active-device prompt, like GSM reject code 01 and
        /// E_CM_SERVICE_NOT_ACTIVATED.
        /// </summary>
        public const int E_QC_RECEIVED_REORDER_FROM_BASE_STATION = unchecked((int)0xA30131F6);

        /// <summary>
        /// Fires the network-ended-call retry prompt through Wwan instead of a message box.
        /// </summary>
        public const int E_QC_NETWORK_ENDED_THE_CALL = unchecked((int)0xA30133EB);

        /// <summary>
        /// From here through E_QC_APN_RESTRICTION_VALUE_INCOMP, every call-end code maps to the
        /// incorrect-APN message, either in the APN group itself or in the later group of service
        /// and authorization failures.
        /// </summary>
        public const int E_QC_OPERATOR_DETERMINED_BARRING = unchecked((int)0xA30133F4);

        public const int E_QC_MISSING_OR_UNKNOWN_APN = unchecked((int)0xA30133F5);

        public const int E_QC_UNKNOWN_PDP_ADDRESS_OR_TYPE = unchecked((int)0xA30133F6);

        public const int E_QC_ACTIVATION_REJECTED_BY_GGSN = unchecked((int)0xA30133F7);

        public const int E_QC_ACTIVATION_REJECTED = unchecked((int)0xA30133F8);

        public const int E_QC_SERVICE_OPTION_NOT_SUPPORTED = unchecked((int)0xA30133F9);

        public const int E_QC_SERVICE_OPTION_NOT_SUBSCRIBED = unchecked((int)0xA30133FA);

        public const int E_QC_APN_RESTRICTION_VALUE_INCOMP = unchecked((int)0xA301340A);

        /// <summary>
        /// The only code whose message depends on runtime state: ShowErrorBasedOnErrorCode checks
        /// whether the current Wwan provider name is a Data Pass provider and picks one of two
        /// billing/authentication messages.
        /// </summary>
        public const int E_QC_CONNECTION_DENIED_BILLING_OR_AUTHENTICATION = unchecked((int)0xA3013A43);

        // E_QC_CUST_* (corresponds to E_CUST errors within QWAN.cpp)

        public const int E_QC_CUSTOM_ERROR_BASE = unchecked((int)0xA3013900);

        /// <summary>
        /// Same value as E_QC_CUSTOM_ERROR_BASE and not mapped to any message, so
        /// ShowErrorBasedOnErrorCode returns false for it.
        /// </summary>
        public const int E_QC_GOBI_NEED_MORE_TIME = unchecked((int)0xA3013900);

        #endregion DC1100 Error Codes

        #region MBN Error Codes

        /************************************************************************/
        /* E_MBN_ERROR_BASE                                                     */
        /*                                                                      */
        /* Corresponds to errors within WWAN.cpp                                */
        /************************************************************************/
        public const int E_MBN_ERROR_BASE = unchecked((int)0xA3015000);

        /************************************************************************/
        /* E_CM_NO_PROFILE                                                      */
        /*                                                                      */
        /* The device is missing a profile.                                     */
        /************************************************************************/
        public const int E_CM_NO_PROFILE = unchecked((int)0xA3015000);

        /************************************************************************/
        /* E_CM_SERVICE_NOT_ACTIVATED                                           */
        /*                                                                      */
        /* Service has not been activated.                                      */
        /************************************************************************/
        public const int E_CM_SERVICE_NOT_ACTIVATED = unchecked((int)0xA3015002);

        /************************************************************************/
        /* E_CM_PROVIDER_NOT_VISIBLE                                            */
        /*                                                                      */
        /* Missing hidden SSID.                                                 */
        /************************************************************************/
        public const int E_CM_PROVIDER_NOT_VISIBLE = unchecked((int)0xA3015003);

        /************************************************************************/
        /* E_CM_INVALID_ACCESS_STRING                                           */
        /*                                                                      */
        /* Invalid APN.                                                         */
        /************************************************************************/
        public const int E_CM_INVALID_ACCESS_STRING = unchecked((int)0xA3015004);

        /************************************************************************/
        /* E_CM_RADIO_POWER_OFF                                                 */
        /*                                                                      */
        /* Device is in flight mode/Radio is off.                               */
        /*                                                                      */
        /* NOTE: Workaround is to wait for poll detecting.                      */
        /* http://support.sierrawireless.com/SWIVista/SW_ErrorCodes.htm         */
        /************************************************************************/
        public const int E_CM_RADIO_POWER_OFF = unchecked((int)0xA3015006);

        /************************************************************************/
        /* E_CM_INVALID_STATE                                                   */
        /*                                                                      */
        /* Network is not connected.                                            */
        /************************************************************************/
        public const int E_CM_INVALID_STATE = unchecked((int)0xA3015008);

        /************************************************************************/
        /* E_CM_DEVICE_NOT_REGISTERED                                           */
        /*                                                                      */
        /* Unable to detect NWs from the device.                                */
        /*                                                                      */
        /* http://support.sierrawireless.com/SWIVista/SW_ErrorCodes.htm         */
        /************************************************************************/
        public const int E_CM_DEVICE_NOT_REGISTERED = unchecked((int)0xA301500A);

        /************************************************************************/
        /* E_CM_CALL_FAILED                                                     */
        /************************************************************************/
        public const int E_CM_CALL_FAILED = unchecked((int)0xA301500B);

        #endregion /* MBN Error Codes */

        /// <summary>
        ///  Looks up the error code and displays an acutally helpful localized message to the user.
        /// </summary>
        /// <returns>Returns true if there is an error message for the error code.  False otherwise.</returns>
        public static bool ShowErrorBasedOnErrorCode(int errorCode)
        {
            // Starts true so every listed case counts as handled, and only the default branch
            // clears it. The ignored codes therefore also return true although nothing is
            // displayed, which keeps HandleBadDeviceError from going on to its fatal check.
            bool bShown = true;
            // Case labels must be distinct constants, so aliases with equal values, such as
            // E_WWAN_BASE beside E_CM_FAILURE and E_MBN_ERROR_BASE beside E_CM_NO_PROFILE, cannot
            // be added as extra cases.
            switch (errorCode)
            {
                // Treated as Generic Failures
                case E_CM_GSM_PLMN_NOT_ALLOWED:
                    IXVEVO.Mobile.Helper.MessageNotification.Show(Resource.Properties.Strings.ErrorDeviceRequestRetry, System.Windows.MessageBoxImage.Hand);
                    break;

                // Treated as Incorrect APN
                case E_CM_GSM_MISSING_OR_UNKNOWN_APN:
                case E_QC_MISSING_OR_UNKNOWN_APN:
                case E_CM_INVALID_ACCESS_STRING:
                case E_QC_ACTIVATION_REJECTED_BY_GGSN:
                case E_QC_ACTIVATION_REJECTED:
                case E_CM_NO_PROFILE:
                    IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorDeviceIncorrectApn, System.Windows.MessageBoxImage.Hand);
                    break;

                // Treated as incorrect username/password
                case E_CM_GSM_USER_AUTH_FAILED:
                    IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorDeviceIncorrectUsernamePassword, System.Windows.MessageBoxImage.Hand);
                    break;

                // Treated as Require Powercycle
                case E_QC_UNABLE_TO_DETECT_WAN:
                case E_HANDLE:
                    IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorDeviceRequestPowerCycle, System.Windows.MessageBoxImage.Hand);
                    break;

                // Final Catchall Failure Condition
                case E_CM_FAILURE:
                    // TryShowEx takes the subtitle and the body text as separate strings.
                    IXVEVO.Mobile.Helper.MessageNotification.TryShowEx(
                        Resource.Properties.Strings.ErrorGenericConnectionFailedSubtitle,
                        Resource.Properties.Strings.ErrorGenericConnectionFailedText,
                        System.Windows.MessageBoxImage.Hand);
                    break;

                case E_QC_ERROR_REASON_UNSPECIFIED:  // When terminating a connection in the middle.  (Temporary condition indication).  May not have been implemented for Sierra.
                case E_QC_CLIENT_ENDED_CALL:
                    IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorConnectionFailed, System.Windows.MessageBoxImage.Hand);
                    break;

                // Treated as Bad Signal
                case E_CM_DEVICE_NOT_REGISTERED:
                case E_QC_CALL_ENDED_INTERNAL_ERROR:
                case E_QC_RECEIVED_RELEASE_FROM_BASE_STATION:
                case E_CM_GSM_REJECT_CODE_03:
                case E_CM_CDMA_CONNECT_ERROR_OFFSET_5:
                    // Five codes from the connection-manager, GSM, CDMA and QC ranges all end up
                    // at this single bad-signal message.
                    IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ConnectionFailedBadSignal, System.Windows.MessageBoxImage.Hand);
                    break;

                // Network Ended The Call
                case E_CM_INVALID_STATE:
                case E_CM_CALL_FAILED:
                    // These codes raise a Wwan UI prompt instead of a message box; the prompt type
                    // chosen here is the generic connect-failed retry.
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.ConnectFailedRetry);
                    break;

                case E_CM_CDMA_CONNECT_ERROR_OFFSET_1:
                case E_CM_CDMA_CONNECT_ERROR_OFFSET_2:
                case E_QC_NETWORK_ENDED_THE_CALL:
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.ConnectFailedBecauseNetworkRetry);
                    break;

                case E_CM_GSM_REJECT_CODE_01:
                case E_QC_RECEIVED_REORDER_FROM_BASE_STATION:
                case E_CM_SERVICE_NOT_ACTIVATED:
                    Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.ConnectFailedBecauseNonActiveDevice);
                    break;

                case E_CM_MANUAL_NETWORK_SELECTION_TIMEDOUT:
                case E_CM_MANUAL_NETWORK_SELECTION_FAILED:
                case E_CM_NETWORK_PREFERENCE_SET_TIMEDOUT:
                case E_CM_AUTOMATIC_NETWORK_SELECTION_TIMEDOUT:
                case E_CM_PROVIDER_NOT_VISIBLE:
                    IXVEVO.Mobile.Helper.MessageNotification.TryShowEx(
                        Resource.Properties.Strings.ErrorGenericNetworkSelectionFailedSubtitle,
                        Resource.Properties.Strings.ErrorGenericNetworkSelectionFailedText,
                        System.Windows.MessageBoxImage.Hand);
                    break;

                // Shows the same incorrect-APN text as the APN group above.
                case E_CM_GSM_SERVICE_OPT_UNSUBSCRIBED:
                case E_CM_GSM_NETWORK_FAILURE:
                case E_QC_USER_AUTHENTICATION_FAILED:
                case E_QC_OPERATOR_DETERMINED_BARRING:
                case E_QC_UNKNOWN_PDP_ADDRESS_OR_TYPE:
                case E_QC_SERVICE_OPTION_NOT_SUPPORTED:
                case E_QC_SERVICE_OPTION_NOT_SUBSCRIBED:
                case E_QC_APN_RESTRICTION_VALUE_INCOMP:
                    IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorDeviceIncorrectApn, System.Windows.MessageBoxImage.Hand);
                    break;

                case E_QC_CONNECTION_DENIED_BILLING_OR_AUTHENTICATION:
                    // If the provider name is recognized as Data Pass, the Data Pass variant is
                    // shown; otherwise the general billing/authentication text is shown.
                    if (IXVEVO.Mobile.Helper.WwanHelper.IsDataPass(Wwan.Instance.ProviderName))
                    {
                        // Data Pass isn't a case where we initiated (so launching DataPass makes no sense).  
                        // Hence a different message. 
                        IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorConnectionFailedBillingOrAuthenticationDataPass, System.Windows.MessageBoxImage.Hand);
                    }
                    else
                    {
                        IXVEVO.Mobile.Helper.MessageNotification.TryShow(Resource.Properties.Strings.ErrorConnectionFailedBillingOrAuthentication, System.Windows.MessageBoxImage.Hand);
                    }
                    break;

                // Prompt UI for Input
                case E_BAD_PROFILE:
                    // Jumps into the APN group's branch, so E_BAD_PROFILE shows the incorrect-APN
                    // message and returns true.
                    goto case E_CM_GSM_MISSING_OR_UNKNOWN_APN;

                // Ignored without prompting the user.
                case E_CM_ACTIVE_CONNECTION:
                case E_CM_FUNCTION_TIMEDOUT:
                case E_CM_RADIO_POWER_OFF:
                    // Formats the code as eight upper-case hex digits; for example,
                    // E_CM_RADIO_POWER_OFF logs as 0xA3015006.
                    Global.Log.Verbose("Error code ignored:  0x{0:X8}", errorCode);
                    break;

                default:
                    // Unmapped codes return false so the caller decides what to do:
                    // HandleBadDeviceError may rethrow, and callers such as Lan log the error
                    // through ShowError.
                    bShown = false;
                    break;
            }

            return bShown;
        }

        /// <summary>
        ///  
        ///  Certain errors (such as file path, .NET bug, programming error, etc.) bypasses telling the user the real 
        ///  issue and force quit the application.
        ///  
        /// </summary>
        public static bool HandleBadDeviceError(Exception ex)
        {
            //  Exception Detection Section
            bool handled = false;
            // Only COM failures go through the code table, and handled can become true only on
            // this path, so every other exception type is either rethrown or returns false.
            if (ex is COMException)
            {
                COMException comEx = ex as COMException;
                // Any message or prompt is displayed inside this call before the result comes
                // back.
                handled = ShowErrorBasedOnErrorCode(comEx.ErrorCode);
                if ( handled == false)
                {
                    // Reached only for codes with no mapping; the three fatal codes below have
                    // none, so they always arrive here.
                    switch (comEx.ErrorCode)
                    {
                        // Rethrowing sends the same exception object out of the caller's catch
                        // block, so the caller stops at that point.
                        case E_RPC_SERVER_UNAVAILABLE:
                        case E_SERVICE_DISABLED:
                        case E_SERVER_EXECUTION_ERROR:
                            // Fatal Errors!
                            throw ex;

                        // Any other unmapped COM code returns false, leaving the caller to log it
                        // through ShowError.
                        default:
                            // Let Error ShowError process this message specifically!
                            break;
                    }
                }
            }
            else
            {
                if (ex is OutOfMemoryException)  // Always Fatal
                {
                    throw ex;
                }
                else if (ex is ArgumentException)  // Can be caused by Memory Exception (see below)
                {
                        // ArgumentException is rethrown like the out-of-memory case.
                        throw ex;
                }
                else if (ex is NotImplementedException)
                {
                    // Weird Failure Case.  Occurs with Sierra based modems.  
                    // Related to 0x80FFFF99
                    // Eventually resolves after a while of retry
                }
                else if (ex is InvalidCastException) // Java Error!
                {
                   throw ex;
                }
                else if (ex is NullReferenceException) // Java Error!
                {
                    throw ex;
                }
                else if (ex is UnauthorizedAccessException) // Java Error (64-bit app launched by 32-bit lib)
                {
                    throw ex;
                }
            }

            // Fall through case.
            // Show Error to the user!

            return handled;
        }
    }
}
