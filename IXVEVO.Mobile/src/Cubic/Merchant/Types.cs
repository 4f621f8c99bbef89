/*
 * Declares the XML-serialized message classes of the merchant service. Each is bound to the same
 * XML namespace as the billing classes and takes its class name as the XML type name, so class
 * names are part of the wire format. Because the classes are empty, requests go out as bare
 * elements and replies are read into objects with nothing to inspect.
 */
using System;
using System.Xml.Serialization;

namespace IXVEVO.Mobile.Cubic.Merchant
{
    // Request and response types of the MerchantSoap contract. Every request derives from
    // RequestBase and every response from ResponseBase (the contract lists both as known types).
    // They carry no members: nothing in this program reads or sets any.

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class RequestBase
    {
    }

    /// <summary>
    /// Shares its name and XML namespace with ResponseBase in Cubic.Billing but is a separate CLR
    /// type, so a merchant response cannot be cast to the billing base.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class ResponseBase
    {
    }

    /// <summary>
    /// Mirrors the billing DefaultResponse and PingResponse in name only; the types are distinct.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class DefaultResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class PingResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddMerchantBalanceRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddMerchantChargeRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetAllMerchantBalanceRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetMerchantBalanceRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetMerchantByMsisdnRequest : RequestBase
    {
    }

    /// <summary>
    /// Written as an empty element like every request in this file.
    /// </summary>
    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class UpdateCreditNotificationRequest : RequestBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddMerchantBalanceResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class AddMerchantChargeResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetAllMerchantBalanceResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetMerchantBalanceResponse : ResponseBase
    {
    }

    [Serializable, XmlType(Namespace = "https://proxyapi.maxroam.com")]
    public class GetMerchantResponse : ResponseBase
    {
    }
}
