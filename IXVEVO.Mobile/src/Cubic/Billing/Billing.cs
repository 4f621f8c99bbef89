using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace IXVEVO.Mobile.Cubic.Billing
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "https://proxyapi.maxroam.com", ConfigurationName = "Cubic.Billing.BillingSoap")]
    public interface BillingSoap
    {
        #region Billing

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/AddSubscriberBalance", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse AddSubscriberBalance(AddSubscriberBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/SetWalletPromotion", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        SetWalletPromotionResponse SetWalletPromotion(SetWalletPromotionRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/AddSubMsisdn", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse AddSubMsisdn(AddSubMsisdnRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/AddSubscriber", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse AddSubscriber(AddSubscriberRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetBalance", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetBalanceResponse GetBalance(GetBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetDataBalance", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetDataBalanceResponse GetDataBalance(GetDataBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetCallRecords", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetCallRecordsResponse GetCallRecords(GetCallRecordsRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetWallet", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetWalletResponse GetWallet(GetWalletRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetWalletDetails", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetWalletDetailsResponse GetWalletDetails(GetWalletDetailsRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetWalletDetailsByIccId", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetWalletDetailsByIccIdResponse GetWalletDetailsByIccId(GetWalletDetailsByIccIdRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetWalletSegments", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetWalletSegmentsResponse GetWalletSegments(GetWalletSegmentsRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/IsRegistered", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        IsRegisteredResponse IsRegistered(IsRegisteredRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/RegisterPackage", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        RegisterPackageResponse RegisterPackage(RegisterPackageRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/RegisterPackageByIccId", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        RegisterPackageByIccIdResponse RegisterPackageByIccId(RegisterPackageByIccIdRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/RemoveSubscriberBalance", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse RemoveSubscriberBalance(RemoveSubscriberBalanceRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/RemoveSubMsisdn", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse RemoveSubMsisdn(RemoveSubMsisdnRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/SetCLI", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse SetCLI(SetCLIRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/UnregisterPackage", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        UnregisterPackageResponse UnregisterPackage(UnregisterPackageRequest request);

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/UpdatePackage", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        UpdatePackageResponse UpdatePackage(UpdatePackageRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/UpdateSubscriber", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse UpdateSubscriber(UpdateSubscriberRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/AddProductTypeSwap", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        CreateProductTypeSwapResponse AddProductTypeSwap(CreateProductTypeSwapRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/UpdateProductTypeSwap", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        UpdateProductTypeSwapResponse UpdateProductTypeSwap(UpdateProductTypeSwapRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/getSubscriberProductTypeSwap", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        getSubscriberProductTypeSwapResponse getSubscriberProductTypeSwap(getSubscriberProductTypeSwapRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/getWalletProductTypeSwap", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        getWalletProductTypeSwapResponse getWalletProductTypeSwap(getWalletProductTypeSwapRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/CreateProductSwapRules", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        CreateProductSwapRulesResponse CreateProductSwapRules(CreateProductSwapRulesRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/UpdateProductSwapRules", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        UpdateProductSwapRulesResponse UpdateProductSwapRules(UpdateProductSwapRulesRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetProductSwapRules", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetProductSwapRulesResponse GetProductSwapRules(GetProductSwapRulesRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/ChangeSubscriberProduct", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        ChangeSubscriberProductResponse ChangeSubscriberProduct(ChangeSubscriberProductRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetSubscriberProduct", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetSubscriberINProductResponse GetSubscriberProduct(GetSubscriberINProductRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetAvailbleProducts", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetAvailableProductsResponse GetAvailbleProducts(GetAvailableProductsRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetSubscriberNumbersForRatesOverPeriod", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetSubscriberNumbersForPeriodResponse GetSubscriberNumbersForRatesOverPeriod(GetSubscriberNumbersForPeriodRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/TakeMonthlyFeesAndAddBundles", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        TakeMonthlyFeesAndAddBundlesResponse TakeMonthlyFeesAndAddBundles(TakeMonthlyFeesAndAddBundlesRequest oRequest);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/AddAutoTopUpAirtime", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        DefaultResponse AddAutoTopUpAirtime(AddAutoTopUpAirtimeRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetBalanceDetailsByCountryCode", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetBalanceDetailsByCountryCodeResponse GetBalanceDetailsByCountryCode(GetBalanceDetailsByCountryCodeRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/ChangeSubscriberMsisdn", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        ChangeSubscriberMsisdnResponse ChangeSubscriberMsisdn(ChangeSubscriberMsisdnRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/GetRecharges", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        GetRechargesResponse GetRecharges(GetRechargesRequest request);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "https://proxyapi.maxroam.com/ClearWallet", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        ClearWalletResponse ClearWallet(ClearWalletRequest request);

        #endregion

        #region Other

        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "https://proxyapi.maxroam.com/PingService", ReplyAction = "*"), ServiceKnownType(typeof(RequestBase)), ServiceKnownType(typeof(ResponseBase))]
        PingResponse PingService();

        #endregion

    }

    #region Requests

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum ValidityTimeUnit
    {
        Second,

        Minute,

        Hour,

        Day,

        Week,

        Month,

        Year,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum WalletStatusEnum
    {
        None,

        Active,

        Dormant,

        Frozen,

        PreUse,

        Suspended,

        Terminated,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    [Flags]
    public enum CLIService
    {
        Voice = 1,
        SMS = 2,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum CallTypeEnum
    {
        IncomingCall,

        OutgoingCall,

        IncomingSms,

        OutgoingSms,

        VoiceMail,

        Data,

        WebSms,

        ConnectionCharge,

        SetupFee,

        SetupFeeRefund,

        Unknown,

        TopUp,

        BundleTopUp,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum SegmentTypeEnum
    {
        General_Cash,

        Promotional_Cash,

        BadPin,

        Monthly_Expiry,

        Yearly_Expiry,

        Free_Sms,

        Airtime,

        Data,

        Bundle_Cash,

        Promotional_Data,

        Promotional_Sms,

        Test,

        Euro_Data,

        Mobee_Data,

        None,

        Total,

        Daily,

        Weekly,

        Monthly,

        All,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum WalletStatus
    {
        Active,

        Dormant,

        Frozen,

        PreUse,

        Suspended,

        Terminated,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    [XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public enum SubscriberStatusEnum
    {
        None,

        Active,

        Suspended,

        Terminated,

        Dormant,

        Frozen,

        PreUse
    }

    #endregion
}
