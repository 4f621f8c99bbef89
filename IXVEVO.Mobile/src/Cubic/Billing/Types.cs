/*
 * Declares the XML-serialized message classes exchanged with the billing service. XmlSerializer
 * uses each class name as the XML type name and each public property as a child element of the
 * same name, all in one shared XML namespace. Renaming a class or a property therefore changes
 * what goes over the wire. A class with no members is written as an empty element, and when
 * reading one the serializer skips whatever elements the service sends, because unknown elements
 * are ignored by default. Each class keeps the implicit public parameterless constructor that
 * XmlSerializer needs in order to create it.
 */
using System;
using System.Xml.Serialization;

namespace IXVEVO.Mobile.Cubic.Billing
{
    // Request and response types of the BillingSoap contract. Every request derives from
    // RequestBase and every response from ResponseBase (the contract lists both as known types).
    // They carry only the members this program reads or sets.

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RequestBase
    {
    }

    /// <summary>
    /// Holds no data, so code that has only a ResponseBase must cast to the concrete response to
    /// read a result such as BytesLeft or IsRegistered.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ResponseBase
    {
    }

    /// <summary>
    /// Has nothing of its own to read; only its type tells the caller anything.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class DefaultResponse : ResponseBase
    {
    }

    /// <summary>
    /// Empty as well, so a ping reply deserializes to an object with nothing to inspect.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class PingResponse : ResponseBase
    {
    }

    /// <summary>
    /// An empty request type like this one is written as an element with no children, so no
    /// argument reaches the service through it.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddAutoTopUpAirtimeRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddSubMsisdnRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddSubscriberBalanceRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddSubscriberRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ChangeSubscriberMsisdnRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ChangeSubscriberProductRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ClearWalletRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class CreateProductSwapRulesRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class CreateProductTypeSwapRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetAvailableProductsRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetBalanceDetailsByCountryCodeRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetBalanceRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetCallRecordsRequest : RequestBase
    {
    }

    /// <summary>
    /// One of the three requests here that carry data, each of them an IccId.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetDataBalanceRequest : RequestBase
    {
        /// <summary>
        /// Written as an IccId child element. A null value leaves the element out of the XML
        /// entirely, while an empty string is sent as an empty element.
        /// </summary>
        public string IccId { get; set; }
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetProductSwapRulesRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetRechargesRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetSubscriberINProductRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetSubscriberNumbersForPeriodRequest : RequestBase
    {
    }

    /// <summary>
    /// The lower-case first letter is part of the XML type name, so it must match the service's
    /// name and cannot be recased without changing the wire format.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class getSubscriberProductTypeSwapRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletDetailsByIccIdRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletDetailsRequest : RequestBase
    {
    }

    /// <summary>
    /// The same naming rule applies: the class name, lower-case start included, is the XML type
    /// name.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class getWalletProductTypeSwapRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletSegmentsRequest : RequestBase
    {
    }

    /// <summary>
    /// Its answer comes back in IsRegisteredResponse, whose single member is the IsRegistered flag.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class IsRegisteredRequest : RequestBase
    {
        /// <summary>
        /// Serialized like GetDataBalanceRequest.IccId: null omits the element and an empty string
        /// sends an empty one.
        /// </summary>
        public string IccId { get; set; }
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RegisterPackageByIccIdRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RegisterPackageRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RemoveSubMsisdnRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RemoveSubscriberBalanceRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class SetCLIRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class SetWalletPromotionRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class TakeMonthlyFeesAndAddBundlesRequest : RequestBase
    {
    }

    /// <summary>
    /// Pairs in name with UnregisterPackageResponse, whose only member is the Success flag.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UnregisterPackageRequest : RequestBase
    {
        /// <summary>
        /// Same element rules as the other IccId properties in this file.
        /// </summary>
        public string IccId { get; set; }
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdatePackageRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdateProductSwapRulesRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdateProductTypeSwapRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdateSubscriberRequest : RequestBase
    {
    }

    /// <summary>
    /// Empty like most responses here, so the reply's content is skipped and only the object's type
    /// remains.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ChangeSubscriberMsisdnResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ChangeSubscriberProductResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ClearWalletResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class CreateProductSwapRulesResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class CreateProductTypeSwapResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetAvailableProductsResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetBalanceDetailsByCountryCodeResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetBalanceResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetCallRecordsResponse : ResponseBase
    {
    }

    /// <summary>
    /// The only response here with a number to read.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetDataBalanceResponse : ResponseBase
    {
        /// <summary>
        /// Unsigned, so a negative or non-numeric value in the reply makes deserialization fail
        /// instead of giving a number. A missing element leaves the default 0, which looks the same
        /// as a real zero balance. A value of 1073741824 reads as 1073741824 bytes, which is 1024
        /// MiB.
        /// </summary>
        public ulong BytesLeft { get; set; }
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetProductSwapRulesResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetRechargesResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetSubscriberINProductResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetSubscriberNumbersForPeriodResponse : ResponseBase
    {
    }

    /// <summary>
    /// Lower-case start kept for the same reason as its request: it is the XML type name.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class getSubscriberProductTypeSwapResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletDetailsByIccIdResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletDetailsResponse : ResponseBase
    {
    }

    /// <summary>
    /// The XML type name follows the class name exactly here too.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class getWalletProductTypeSwapResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetWalletSegmentsResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class IsRegisteredResponse : ResponseBase
    {
        /// <summary>
        /// Accepts the XML Schema boolean forms true, false, 1 and 0. When the element is absent
        /// the property stays false, so a missing answer reads as not registered.
        /// </summary>
        public bool IsRegistered { get; set; }
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RegisterPackageByIccIdResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RegisterPackageResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class SetWalletPromotionResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class TakeMonthlyFeesAndAddBundlesResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UnregisterPackageResponse : ResponseBase
    {
        /// <summary>
        /// As with IsRegistered, a missing Success element leaves false, so a reply without it
        /// counts the same as a failure.
        /// </summary>
        public bool Success { get; set; }
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdatePackageResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdateProductSwapRulesResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdateProductTypeSwapResponse : ResponseBase
    {
    }
}
