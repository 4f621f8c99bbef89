using System.Net;
using IXVEVO.Mobile.ProviderProfiles;

namespace IXVEVO.Mobile.Account
{
    /// <summary>
    /// The prepaid data pass of the mobile broadband device. Its state travels with the device's
    /// provider profile (the data pass flags of its connection settings).
    /// </summary>
    public class DataPass
    {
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

        private static bool HasFlag(DataPassFlags flag)
        {
            ProviderProfile providerProfile = IXVEVO.Mobile.Devices.Wwan.Instance.ProviderProfile;
            return providerProfile != null && (providerProfile.DataPass & flag) != 0;
        }
    }
}
