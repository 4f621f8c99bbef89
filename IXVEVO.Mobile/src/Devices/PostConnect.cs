using System;
using System.Diagnostics;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// The check after a mobile broadband connection is made: a prepaid Verizon Wireless account
    /// (one with an expiration date) is checked for expiry, and an expired one is renewed on the
    /// carrier's account web page.
    /// </summary>
    public static class PostConnect
    {
        public static bool IsPostConnectRequired
        {
            get
            {
                return Wwan.Instance.ProviderName == WwanHelper.Verizon && Wwan.Instance.AccountHasExpirationDate;
            }
        }

        public static bool VerizonPrepaidAccountExpired()
        {
            return Wwan.Instance.AccountHasExpirationDate && Wwan.Instance.AccountExpirationDate < DateTime.Now;
        }

        /// <summary>
        /// Opens the account web page, where the prepaid plan is bought again.
        /// </summary>
        public static void RenewVerizonPrepaidAccount()
        {
            Global.Log.TraceIn();
            if (Wwan.Instance.AccountWebDashboardUrl != null)
            {
                Process.Start(new ProcessStartInfo(Wwan.Instance.AccountWebDashboardUrl.AbsoluteUri));
            }
            else
            {
                Global.Log.Error("Cannot renew the prepaid account - AccountWebDashboardUrl is null");
            }
            Global.Log.TraceOut();
        }
    }
}
