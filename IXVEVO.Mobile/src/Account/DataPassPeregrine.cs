using System;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Account
{
    /// <summary>
    /// The prepaid management web API (XML over HTTP): its transactions, its alert codes and the
    /// fetch of a reply, from the web or, when one is set, from the emulator.
    /// </summary>
    public static class DataPassPeregrine
    {
        /// <summary>
        /// Alert codes as the replies carry them in alerts/alert/code.
        /// </summary>
        public enum AlertCode : uint
        {
            ActionCodeNotFound  = 232001,
            AccountExpiring     = 232002,
            LowBalanceRemaining = 232003,
            AccountZeroBalance  = 232004
        }

        public enum TransactionType
        {
            AccountStatus,
            AccountUpdate,
            DeviceRegistered,
            FinalizeProvisioning,
            GetCode,
            ParameterList
        }

        /// <summary>
        /// When set, replies come from this emulator and the web is never contacted.
        /// </summary>
        public static DataPassPeregrineEmulator Emulator { get; set; }

        /// <summary>
        /// The page at the URL, or null when it could not be fetched.
        /// </summary>
        public static String GetWebPage(Uri url)
        {
            Global.Log.TraceIn("url={0}", url == null ? StringHelper.NullProxy(null) : url.ToString());
            String result = null;
            try
            {
                result = WebHelper.GetPage(url);
            }
            catch (Exception e)
            {
                Global.Log.Warning(e.Message);
            }
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(result));
            return result;
        }

        /// <summary>
        /// The program's own text for an alert code, or null for a code it has no text for.
        /// </summary>
        public static String GetLocalAlertText(AlertCode alertCode)
        {
            switch (alertCode)
            {
                case AlertCode.ActionCodeNotFound:  return Strings.AccountActionCodeNotFound;
                case AlertCode.AccountExpiring:     return Strings.AccountExpiring;
                case AlertCode.LowBalanceRemaining: return Strings.AccountLowBalanceRemaining;
                case AlertCode.AccountZeroBalance:  return Strings.AccountZeroBalance;
                default:                            return null;
            }
        }
    }
}
