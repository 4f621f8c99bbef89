using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IXVEVO.Mobile.Cubic.Merchant
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0"), ServiceContract(Namespace = "https://proxyapi.maxroam.com", ConfigurationName = "Cubic.Merchant.MerchantSoap")]
    public interface MerchantSoap
    {
        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/GetMerchantBalance", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetMerchantBalanceResponse GetMerchantBalance(GetMerchantBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/GetAllMerchantBalances", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetAllMerchantBalanceResponse GetAllMerchantBalances(GetAllMerchantBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/GetMerchantByMsisdn", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetMerchantResponse GetMerchantByMsisdn(GetMerchantByMsisdnRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/AddMerchantBalance", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        AddMerchantBalanceResponse AddMerchantBalance(AddMerchantBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/AddMerchantCharge", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        AddMerchantChargeResponse AddMerchantCharge(AddMerchantChargeRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/AddMerchantDidCharge", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        AddMerchantChargeResponse AddMerchantDidCharge(AddMerchantChargeRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/UpdateMerchantLowBalanceNotification", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse UpdateMerchantLowBalanceNotification(UpdateCreditNotificationRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/PingService", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        PingResponse PingService();
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum BalanceTypeEnum
    {
        Unknown,

        CashBalance,

        PromotionalData,

        PromotionalMinutes,

        PromotionalSMS,

        DidCashBalance,

        MobeeData,

        PromotionalDataUK,

        GoogZ1Quota,

        GoogZ2Quota,

        GoogZ3Quota,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum CreditTypeEnum
    {
        Unknown,

        Cash,

        SMS,

        Data,

        Minutes,
    }
}
