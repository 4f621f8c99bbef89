/*
 * Lists the action codes GetAccountUpdate takes and the provider identities IDataPassProvider
 * reports.
 */
namespace IXVEVO.Mobile.Account
{
    public enum ActionCode : uint
    {
        Unknown = 0,
        ConnectPrepaid = 1,
        DisconnectPrepaid = 2,
        DeactivateDevice = 3
    }

    public enum DataPassProviderId
    {
        Unknown,
        Cubic,
        Verizon
    }
}
