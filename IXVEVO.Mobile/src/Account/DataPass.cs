using System;
using System.Net;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Account
{
    /// <summary>
    /// The prepaid data pass of the mobile broadband device. Its state travels with the device's
    /// provider profile (the data pass flags of its connection settings).
    /// </summary>
    public class DataPass
    {
        public delegate void AlertEventHandler(Object sender, DataPassPeregrine.AlertCode alertCode);

        /// <summary>
        /// The data pass pages, as the policy store keeps them under OBRANOPolicies' names; null
        /// when none is set.
        /// </summary>
        public static string DefaultRechargeUrl  { get { return PolicyValue(OBRANOPolicies.AccountWebRechargeUrlName); } }
        public static string DefaultDashboardUrl { get { return PolicyValue(OBRANOPolicies.AccountWebDashboardUrlName); } }
        public static string DefaultPingUrl      { get { return PolicyValue(OBRANOPolicies.AccountWebPingUrlName); } }

        private static string PolicyValue(string policyName)
        {
            string value = null;
            enPolicyType policyType = enPolicyType.e_PT_Machine;
            IXVEVO.Mobile.Policies.PolicyWatcher.Instance.GetProperty(policyName, ref value, ref policyType);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// Values the service needs to finish provisioning a data pass account.
        /// </summary>
        public class FinalizeProvisioning
        {
            public IPAddress PrimaryHomeAgentIpAddress { get; set; }
            public IPAddress SecondaryHomeAgentIpAddress { get; set; }
            public string HomeAgentSharedSecret { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
        }

        public bool IsActive
        {
            get { return HasFlag(DataPassFlags.Active); }
        }

        public bool IsRegistered
        {
            get { return HasFlag(DataPassFlags.Registered); }
        }

        public bool IsProvisioned
        {
            get { return HasFlag(DataPassFlags.Provisioned); }
        }

        /// <summary>
        /// Cubic is the only data pass provider, so an active data pass is a Cubic one.
        /// </summary>
        public DataPassProviderId ProviderId
        {
            get { return IsActive ? DataPassProviderId.Cubic : DataPassProviderId.Unknown; }
        }

        /// <summary>
        /// The page where the data pass signs up; null until RefreshUrls found it.
        /// </summary>
        public Uri SignupUrl { get; private set; }

        public void RefreshUrls()
        {
            Global.Log.TraceIn();
            SignupUrl = ProviderId == DataPassProviderId.Cubic ? DataPassCubic.GetSignupUrl(IXVEVO.Mobile.Devices.Wwan.Instance.GsmIccid) : null;
            Global.Log.TraceOut("SignupUrl={0}", SignupUrl);
        }

        /// <summary>
        /// Asks the provider whether the data pass is registered and keeps the answer in the
        /// profile's flags. False when no answer came; the flags then stay as they were.
        /// </summary>
        public bool RefreshIsRegistered()
        {
            Global.Log.TraceIn();
            bool isRegistered = false;
            bool answered = ProviderId == DataPassProviderId.Cubic
                && DataPassCubic.IsRegistered(IXVEVO.Mobile.Devices.Wwan.Instance.GsmIccid, out isRegistered);
            ProviderProfile providerProfile = IXVEVO.Mobile.Devices.Wwan.Instance.ProviderProfile;
            if (answered && providerProfile != null)
            {
                providerProfile.DataPass = isRegistered
                    ? providerProfile.DataPass | DataPassFlags.Registered
                    : providerProfile.DataPass & ~DataPassFlags.Registered;
            }
            Global.Log.TraceOut("Returning: {0}, IsRegistered={1}", answered, IsRegistered);
            return answered;
        }

        /// <summary>
        /// Sends an account action to the provider; true when it took it.
        /// </summary>
        public bool UpdateAccount(ActionCode actionCode)
        {
            return ProviderId == DataPassProviderId.Cubic
                && DataPassCubic.UpdateAccount(IXVEVO.Mobile.Devices.Wwan.Instance.GsmIccid, actionCode);
        }

        /// <summary>
        /// Asks the provider how many bytes the data pass has left; false when no answer came.
        /// </summary>
        public bool RefreshBalance(out ulong bytesLeft)
        {
            bytesLeft = 0;
            return ProviderId == DataPassProviderId.Cubic
                && DataPassCubic.GetDataBalance(IXVEVO.Mobile.Devices.Wwan.Instance.GsmIccid, out bytesLeft);
        }

        public static bool IsValidActionCode(ActionCode actionCode)
        {
            return actionCode != ActionCode.Unknown && Enum.IsDefined(typeof(ActionCode), actionCode);
        }

        private static bool HasFlag(DataPassFlags flag)
        {
            ProviderProfile providerProfile = IXVEVO.Mobile.Devices.Wwan.Instance.ProviderProfile;
            return providerProfile != null && (providerProfile.DataPass & flag) != 0;
        }
    }
}
