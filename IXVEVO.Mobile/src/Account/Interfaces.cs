/*
 * Declares the contracts for a data-pass provider and the replies it hands back. IDataPassProvider
 * is the hub: its Get methods return the status, registration, parameter list, provisioning and
 * update replies declared here. Its Expired, Expiring, ZeroBalance and LowBalance flags and its
 * AlertEvent sit beside those methods. No data or logic lives here; implementations decide how
 * each reply is obtained.
 */
using System;
using System.Net;

namespace IXVEVO.Mobile.Account
{
    public interface IAccountStatus
    {
        ulong BalanceTotalBytes { get; }
        Boolean Unlimited { get; }
        /// <summary>
        /// Read ExpiryDate together with HasExpiryDate, because a DateTime cannot be null and
        /// always carries some value.
        /// </summary>
        DateTime ExpiryDate { get; }
        Boolean HasExpiryDate { get; }
        Boolean MultipleExpiryDates { get; }

        Boolean StatusReceived { get; }
    }

    public interface IDataPassProvider
    {
        DataPassProviderId ProviderId { get; }

        IAccountStatus GetAccountStatus();
        IDeviceRegistered GetDeviceRegistered();
        IParameterList GetParameterList();
        IFinalizeProvisioning GetFinalizeProvisioning();
        /// <summary>
        /// The ActionCode chooses which update is requested; Unknown is that enum's zero default.
        /// </summary>
        IAccountUpdate GetAccountUpdate(ActionCode actionCode);

        bool InitialPingSequence(Int32 maxTries, Int32 sleepTime);
        void Initialize();

        event DataPass.AlertEventHandler AlertEvent;

        bool Expired { get; }
        bool Expiring { get; }
        bool ZeroBalance { get; }
        bool LowBalance { get; }
    }

    /// <summary>
    /// The reply to an account update (IDataPassProvider.GetAccountUpdate).
    /// </summary>
    public interface IAccountUpdate
    {
    }

    public interface IDeviceRegistered
    {
        Boolean IsRegistered { get; }

        Boolean StatusReceived { get; }
    }

    public interface IFinalizeProvisioning
    {
        String Carrier { get; }

        IPAddress PrimaryHomeAgentIpAddress { get; }
        IPAddress SecondaryHomeAgentIpAddress { get; }
        String HomeAgentSharedSecret { get; }
        String Username { get; }
        String Password { get; }
    }

    public interface IParameterList
    {
        Uri PrepaidManagementApiUrl { get; }
        String CustomerServicePhoneNumber { get; }
        Uri DashboardUrl { get; }

        Uri RechargeUrl { get; }
        Uri SoftwareUpdateUrl { get; }
        /// <summary>
        /// The intervals are unsigned whole seconds, so zero is the smallest value a reply can
        /// carry.
        /// </summary>
        UInt32 RequestRateSeconds { get; }
        UInt32 RetryRateSeconds { get; }
        Uri PingUrl { get; }

        Uri SignupUrl { get; }
        Uri HomePageUrl { get; }
        UInt32 LowBalanceRequestRateSeconds { get; }

        Boolean DisplayFeedback { get; }
    }
}
