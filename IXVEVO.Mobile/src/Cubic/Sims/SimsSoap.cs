/*
 * Declares the WCF client contract of the SIM service and its message classes. Each operation on
 * SimsSoap takes one request message class and returns one response class. The request classes
 * declared here put a RequestHeader into the SOAP header and their single argument inside a body
 * wrapper named after the operation. The response classes read one result field from a wrapper
 * named after the operation plus Response. All messages go through the XmlSerializer, so field
 * names become element names and renaming one changes the wire format.
 */
namespace IXVEVO.Mobile.Cubic.Sims {
    
    
    /// <summary>
    /// ConfigurationName is the contract name a client endpoint must give in configuration.
    /// Namespace sets the XML namespace of the contract and of its operations' messages.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://api.maxroam.com", ConfigurationName="Cubic.Sims.SimsSoap")]
    public interface SimsSoap {
        
        /// <summary>
        /// Action is the SOAPAction sent with the call and must match the service's. ReplyAction
        /// "*" accepts a reply carrying any action. SupportFaults=true makes SOAP faults go through
        /// the XmlSerializer as well.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/addAirtimeToSim", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        addAirtimeToSimResponse addAirtimeToSim(addAirtimeToSimRequest request);
        
        /// <summary>
        /// Like every operation here, its Action is the contract namespace followed by the
        /// operation name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetCallRecords", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCallRecordsResponse GetCallRecords(GetCallRecordsRequest request);
        
        /// <summary>
        /// Synchronous like all operations in the contract: the calling thread blocks until the
        /// reply or a fault arrives.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetSimDetails", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSimDetailsResponse GetSimDetails(GetSimDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetSimProviders", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSimProvidersResponse GetSimProviders(GetSimProvidersRequest request);
        
        /// <summary>
        /// Reads the card status; SetSimCardStatus below is its writing counterpart, with a
        /// different request type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetSimCardStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSimCardStatusResponse GetSimCardStatus(GetSimCardStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetSimCardLocation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSimCardLocationResponse GetSimCardLocation(GetSimCardLocationRequest request);
        
        /// <summary>
        /// Subscriber counterpart of GetSimCardStatus; its request field is also named
        /// StatusRequest.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetSubscriberStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSubscriberStatusResponse GetSubscriberStatus(GetSubscriberStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/SetSimCardStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetSimCardStatusResponse SetSimCardStatus(SetSimCardStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/SetSubscriberStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetSubscriberStatusResponse SetSubscriberStatus(SetSubscriberStatusRequest request);
        
        /// <summary>
        /// Search requests and results use the API_Sim_Search types in the SearchSimCards wrapper.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/SearchSimCards", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SearchSimCardsResponse SearchSimCards(SearchSimCardsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/RequestNewPAC", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RequestNewPACResponse RequestNewPAC(RequestNewPACRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/GetExistingPACs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetExistingPACsResponse GetExistingPACs(GetExistingPACsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/IsSIMNumberValid", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IsSIMNumberValidResponse IsSIMNumberValid(IsSIMNumberValidRequest request);
        
        /// <summary>
        /// Returns only a bool, so the caller learns nothing beyond that flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://api.maxroam.com/PingService", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PingServiceResponse PingService(PingServiceRequest request);
    }
    
    /// <summary>
    /// Wrapped: the reply body must be an addAirtimeToSimResponse element, and
    /// addAirtimeToSimResult is the child element read from it.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="addAirtimeToSimResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class addAirtimeToSimResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Sim_AddAirtime_Return addAirtimeToSimResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimDetails", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimDetailsRequest {
        
        /// <summary>
        /// Sent as a SOAP header element named RequestHeader, not in the body. The same header
        /// field appears on every request class in this file.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// The field name request becomes the body element name inside the GetSimDetails wrapper.
        /// Order only ranks body members, and there is one.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Sim_Detail_Request request;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimDetailsResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimDetailsResponse {
        
        /// <summary>
        /// GetSimDetailsResult is the child element the reply must contain; if it is absent, the
        /// field is left null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Sim_Detail_Return GetSimDetailsResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimProviders", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimProvidersRequest {
        
        /// <summary>
        /// With only a header member, the body is an empty GetSimProviders wrapper element.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimProvidersResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimProvidersResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Sim_Providers_Return GetSimProvidersResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimCardStatus", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimCardStatusRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// Named StatusRequest, so that is the element the service sees inside the GetSimCardStatus
        /// wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_SIM_GetStatus_Request StatusRequest;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimCardStatusResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimCardStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_SIM_GetStatus_Return GetSimCardStatusResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimCardLocation", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimCardLocationRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// LocationRequest is the body element name inside the GetSimCardLocation wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_SIM_GetLocation_Request LocationRequest;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSimCardLocationResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSimCardLocationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_SIM_GetLocation_Return GetSimCardLocationResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSubscriberStatus", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSubscriberStatusRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// Same field name as in GetSimCardStatusRequest but of a subscriber type, so the two
        /// wrappers differ only in their wrapper name and content type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Subscriber_GetStatus_Request StatusRequest;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSubscriberStatusResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetSubscriberStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Subscriber_GetStatus_Return GetSubscriberStatusResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSimCardStatus", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class SetSimCardStatusRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// Named request, like the field in GetSimDetailsRequest, but it carries an
        /// API_SIM_SetStatus_Request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_SIM_SetStatus_Request request;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSimCardStatusResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class SetSimCardStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_SIM_SetStatus_Return SetSimCardStatusResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSubscriberStatus", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class SetSubscriberStatusRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// Also named request; the SetSubscriberStatus wrapper tells the service which kind of
        /// status change it is.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Subscriber_SetStatus_Request request;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSubscriberStatusResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class SetSubscriberStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Subscriber_SetStatus_Return SetSubscriberStatusResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchSimCards", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class SearchSimCardsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// oRequest is the body element name here, and also in the RequestNewPAC and
        /// IsSIMNumberValid requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Sim_Search_Request oRequest;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchSimCardsResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class SearchSimCardsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_Sim_Search_Return SearchSimCardsResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestNewPAC", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class RequestNewPACRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// Carries the API_RequestNewPAC_Request inside the RequestNewPAC wrapper; the reply is
        /// read from RequestNewPACResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_RequestNewPAC_Request oRequest;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestNewPACResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class RequestNewPACResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_RequestNewPAC_Return RequestNewPACResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetExistingPACsResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetExistingPACsResponse {
        
        /// <summary>
        /// GetExistingPACsResult is the only element read from the GetExistingPACsResponse wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_GetExistingPACs_Return GetExistingPACsResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsSIMNumberValid", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class IsSIMNumberValidRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        /// <summary>
        /// Wrapped in IsSIMNumberValid; the answer comes back in IsSIMNumberValidResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_IsSIMNumberValid_Request oRequest;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsSIMNumberValidResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class IsSIMNumberValidResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_IsSIMNumberValid_Return IsSIMNumberValidResult;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="PingService", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class PingServiceRequest {
        
        /// <summary>
        /// Only a header member, so the PingService body wrapper goes out empty.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="PingServiceResponse", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class PingServiceResponse {
        
        /// <summary>
        /// An absent result element leaves false, so such a reply looks the same as an explicit
        /// false answer.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public bool PingServiceResult;
    }
}
