using System;
using System.ServiceModel;
using IXVEVO.Mobile.Cubic.Billing;
using IXVEVO.Mobile.Cubic.Sims;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Account
{
    /// <summary>
    /// The Cubic data pass provider, through the operator's web services: the Sims service tells
    /// whether a SIM is one of its data pass SIMs, the Billing service whether the SIM's data pass
    /// is registered and what it has left, and takes a deactivation. The services' endpoints come from the
    /// application's configuration (contracts Cubic.Sims.SimsSoap and Cubic.Billing.BillingSoap).
    /// </summary>
    public static class DataPassCubic
    {
        /// <summary>
        /// True when the Sims service knows the ICCID as one of its SIMs. No ICCID, or no answer,
        /// is false.
        /// </summary>
        public static bool IsDataPassSim(string iccid)
        {
            Global.Log.TraceIn("iccid={0}", StringHelper.NullProxy(iccid));
            bool result = false;
            if (!string.IsNullOrEmpty(iccid))
            {
                SimsSoapClient client = null;
                try
                {
                    client = new SimsSoapClient();
                    API_IsSIMNumberValid_Return answer = client.IsSIMNumberValid(new RequestHeader(), new API_IsSIMNumberValid_Request { SIMNumber = iccid });
                    result = answer != null && answer.IsSIMNumberValid != null && answer.IsSIMNumberValid.IsValid;
                    client.Close();
                }
                catch (Exception e)
                {
                    Global.Log.Warning(e.Message);
                    if (client != null)
                    {
                        client.Abort();
                    }
                }
            }
            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Asks the Billing service whether the SIM's data pass is registered. Returns false when
        /// no answer came; isRegistered then stays false.
        /// </summary>
        public static bool IsRegistered(string iccid, out bool isRegistered)
        {
            Global.Log.TraceIn("iccid={0}", StringHelper.NullProxy(iccid));
            isRegistered = false;
            IsRegisteredResponse response = null;
            bool answered = CallBilling(billing => response = billing.IsRegistered(new IsRegisteredRequest { IccId = iccid })) && response != null;
            if (answered)
            {
                isRegistered = response.IsRegistered;
            }
            Global.Log.TraceOut("Returning: {0}, isRegistered={1}", answered, isRegistered);
            return answered;
        }

        /// <summary>
        /// Sends an account action to the Billing service: deactivating the device unregisters the
        /// SIM's data pass package. True only when the service took it; the service has no other
        /// account action.
        /// </summary>
        public static bool UpdateAccount(string iccid, ActionCode actionCode)
        {
            Global.Log.TraceIn("iccid={0}, actionCode={1}", StringHelper.NullProxy(iccid), actionCode);
            bool result = false;
            if (actionCode == ActionCode.DeactivateDevice)
            {
                UnregisterPackageResponse response = null;
                result = CallBilling(billing => response = billing.UnregisterPackage(new UnregisterPackageRequest { IccId = iccid }))
                    && response != null && response.Success;
            }
            else
            {
                Global.Log.Warning("No account action {0} for this provider", actionCode);
            }
            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Asks the Billing service how many bytes the SIM's data pass has left. Returns false
        /// when no answer came; bytesLeft then stays 0.
        /// </summary>
        public static bool GetDataBalance(string iccid, out ulong bytesLeft)
        {
            Global.Log.TraceIn("iccid={0}", StringHelper.NullProxy(iccid));
            bytesLeft = 0;
            GetDataBalanceResponse response = null;
            bool answered = CallBilling(billing => response = billing.GetDataBalance(new GetDataBalanceRequest { IccId = iccid })) && response != null;
            if (answered)
            {
                bytesLeft = response.BytesLeft;
            }
            Global.Log.TraceOut("Returning: {0}, bytesLeft={1}", answered, bytesLeft);
            return answered;
        }

        /// <summary>
        /// A data pass SIM signs up on the account's dashboard page (DataPass.DefaultDashboardUrl,
        /// from the policy store), for its ICCID; none without either.
        /// </summary>
        public static Uri GetSignupUrl(string iccid)
        {
            Uri dashboard;
            return !string.IsNullOrEmpty(iccid) && Uri.TryCreate(DataPass.DefaultDashboardUrl, UriKind.Absolute, out dashboard)
                ? new UriBuilder(dashboard) { Query = "iccid=" + Uri.EscapeDataString(iccid) }.Uri : null;
        }

        /// <summary>
        /// Runs one call on a channel to the Billing service; false when it could not be made.
        /// </summary>
        static bool CallBilling(Action<BillingSoap> call)
        {
            bool result = false;
            ChannelFactory<BillingSoap> factory = null;
            try
            {
                factory = new ChannelFactory<BillingSoap>("*");
                BillingSoap billing = factory.CreateChannel();
                call(billing);
                ((IClientChannel)billing).Close();
                factory.Close();
                result = true;
            }
            catch (Exception e)
            {
                Global.Log.Warning(e.Message);
                if (factory != null)
                {
                    factory.Abort();
                }
            }
            return result;
        }
    }
}
