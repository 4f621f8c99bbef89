// Stand-in for the operator's Billing web service (an outside service, not to be had here): only
// the operations IXVEVO.Mobile's data pass calls (IsRegistered, GetDataBalance, UnregisterPackage),
// with the actions and messages of its BillingSoap contract. It knows no subscriber: every SIM is
// unpaid (no bytes left) and not registered, so an unregistration is refused.
using System.ServiceModel;
using IXVEVO.Mobile.Cubic.Billing;

namespace IXVEVO.CubicServices
{
    [ServiceContract(Namespace = "https://proxyapi.maxroam.com", Name = "BillingSoap")]
    public interface IBillingStandIn
    {
        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/IsRegistered", ReplyAction = "*")]
        IsRegisteredResponse IsRegistered(IsRegisteredRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/GetDataBalance", ReplyAction = "*")]
        GetDataBalanceResponse GetDataBalance(GetDataBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/UnregisterPackage", ReplyAction = "*")]
        UnregisterPackageResponse UnregisterPackage(UnregisterPackageRequest request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class BillingStandIn : IBillingStandIn
    {
        public IsRegisteredResponse IsRegistered(IsRegisteredRequest request)
        {
            return new IsRegisteredResponse { IsRegistered = false };
        }

        public GetDataBalanceResponse GetDataBalance(GetDataBalanceRequest request)
        {
            return new GetDataBalanceResponse { BytesLeft = 0 };
        }

        public UnregisterPackageResponse UnregisterPackage(UnregisterPackageRequest request)
        {
            return new UnregisterPackageResponse { Success = false };
        }
    }
}
