namespace IXVEVO.Mobile.Cubic.Sims {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetExistingPACs", WrapperNamespace="http://api.maxroam.com", IsWrapped=true)]
    public class GetExistingPACsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://api.maxroam.com")]
        public RequestHeader RequestHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://api.maxroam.com", Order=0)]
        public API_GetExistingPACs_Request oRequest;
        
        public GetExistingPACsRequest() {
        }
        
        public GetExistingPACsRequest(RequestHeader RequestHeader, API_GetExistingPACs_Request oRequest) {
            this.RequestHeader = RequestHeader;
            this.oRequest = oRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SimsSoapClient : System.ServiceModel.ClientBase<SimsSoap>, SimsSoap {
        
        public SimsSoapClient() {
        }
        
        public SimsSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SimsSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SimsSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SimsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        addAirtimeToSimResponse SimsSoap.addAirtimeToSim(addAirtimeToSimRequest request) {
            return base.Channel.addAirtimeToSim(request);
        }
        
        public API_Sim_AddAirtime_Return addAirtimeToSim(RequestHeader RequestHeader, API_Sim_AddAirtime_Request oRequest) {
            addAirtimeToSimRequest inValue = new addAirtimeToSimRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.oRequest = oRequest;
            addAirtimeToSimResponse retVal = ((SimsSoap)(this)).addAirtimeToSim(inValue);
            return retVal.addAirtimeToSimResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCallRecordsResponse SimsSoap.GetCallRecords(GetCallRecordsRequest request) {
            return base.Channel.GetCallRecords(request);
        }
        
        public API_Sim_CallRecord_Return GetCallRecords(RequestHeader RequestHeader, API_Sim_CallRecord_Request oRequest) {
            GetCallRecordsRequest inValue = new GetCallRecordsRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.oRequest = oRequest;
            GetCallRecordsResponse retVal = ((SimsSoap)(this)).GetCallRecords(inValue);
            return retVal.GetCallRecordsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSimDetailsResponse SimsSoap.GetSimDetails(GetSimDetailsRequest request) {
            return base.Channel.GetSimDetails(request);
        }
        
        public API_Sim_Detail_Return GetSimDetails(RequestHeader RequestHeader, API_Sim_Detail_Request request) {
            GetSimDetailsRequest inValue = new GetSimDetailsRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.request = request;
            GetSimDetailsResponse retVal = ((SimsSoap)(this)).GetSimDetails(inValue);
            return retVal.GetSimDetailsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSimProvidersResponse SimsSoap.GetSimProviders(GetSimProvidersRequest request) {
            return base.Channel.GetSimProviders(request);
        }
        
        public API_Sim_Providers_Return GetSimProviders(RequestHeader RequestHeader) {
            GetSimProvidersRequest inValue = new GetSimProvidersRequest();
            inValue.RequestHeader = RequestHeader;
            GetSimProvidersResponse retVal = ((SimsSoap)(this)).GetSimProviders(inValue);
            return retVal.GetSimProvidersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSimCardStatusResponse SimsSoap.GetSimCardStatus(GetSimCardStatusRequest request) {
            return base.Channel.GetSimCardStatus(request);
        }
        
        public API_SIM_GetStatus_Return GetSimCardStatus(RequestHeader RequestHeader, API_SIM_GetStatus_Request StatusRequest) {
            GetSimCardStatusRequest inValue = new GetSimCardStatusRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.StatusRequest = StatusRequest;
            GetSimCardStatusResponse retVal = ((SimsSoap)(this)).GetSimCardStatus(inValue);
            return retVal.GetSimCardStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSimCardLocationResponse SimsSoap.GetSimCardLocation(GetSimCardLocationRequest request) {
            return base.Channel.GetSimCardLocation(request);
        }
        
        public API_SIM_GetLocation_Return GetSimCardLocation(RequestHeader RequestHeader, API_SIM_GetLocation_Request LocationRequest) {
            GetSimCardLocationRequest inValue = new GetSimCardLocationRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.LocationRequest = LocationRequest;
            GetSimCardLocationResponse retVal = ((SimsSoap)(this)).GetSimCardLocation(inValue);
            return retVal.GetSimCardLocationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSubscriberStatusResponse SimsSoap.GetSubscriberStatus(GetSubscriberStatusRequest request) {
            return base.Channel.GetSubscriberStatus(request);
        }
        
        public API_Subscriber_GetStatus_Return GetSubscriberStatus(RequestHeader RequestHeader, API_Subscriber_GetStatus_Request StatusRequest) {
            GetSubscriberStatusRequest inValue = new GetSubscriberStatusRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.StatusRequest = StatusRequest;
            GetSubscriberStatusResponse retVal = ((SimsSoap)(this)).GetSubscriberStatus(inValue);
            return retVal.GetSubscriberStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSimCardStatusResponse SimsSoap.SetSimCardStatus(SetSimCardStatusRequest request) {
            return base.Channel.SetSimCardStatus(request);
        }
        
        public API_SIM_SetStatus_Return SetSimCardStatus(RequestHeader RequestHeader, API_SIM_SetStatus_Request request) {
            SetSimCardStatusRequest inValue = new SetSimCardStatusRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.request = request;
            SetSimCardStatusResponse retVal = ((SimsSoap)(this)).SetSimCardStatus(inValue);
            return retVal.SetSimCardStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSubscriberStatusResponse SimsSoap.SetSubscriberStatus(SetSubscriberStatusRequest request) {
            return base.Channel.SetSubscriberStatus(request);
        }
        
        public API_Subscriber_SetStatus_Return SetSubscriberStatus(RequestHeader RequestHeader, API_Subscriber_SetStatus_Request request) {
            SetSubscriberStatusRequest inValue = new SetSubscriberStatusRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.request = request;
            SetSubscriberStatusResponse retVal = ((SimsSoap)(this)).SetSubscriberStatus(inValue);
            return retVal.SetSubscriberStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchSimCardsResponse SimsSoap.SearchSimCards(SearchSimCardsRequest request) {
            return base.Channel.SearchSimCards(request);
        }
        
        public API_Sim_Search_Return SearchSimCards(RequestHeader RequestHeader, API_Sim_Search_Request oRequest) {
            SearchSimCardsRequest inValue = new SearchSimCardsRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.oRequest = oRequest;
            SearchSimCardsResponse retVal = ((SimsSoap)(this)).SearchSimCards(inValue);
            return retVal.SearchSimCardsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RequestNewPACResponse SimsSoap.RequestNewPAC(RequestNewPACRequest request) {
            return base.Channel.RequestNewPAC(request);
        }
        
        public API_RequestNewPAC_Return RequestNewPAC(RequestHeader RequestHeader, API_RequestNewPAC_Request oRequest) {
            RequestNewPACRequest inValue = new RequestNewPACRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.oRequest = oRequest;
            RequestNewPACResponse retVal = ((SimsSoap)(this)).RequestNewPAC(inValue);
            return retVal.RequestNewPACResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExistingPACsResponse SimsSoap.GetExistingPACs(GetExistingPACsRequest request) {
            return base.Channel.GetExistingPACs(request);
        }
        
        public API_GetExistingPACs_Return GetExistingPACs(RequestHeader RequestHeader, API_GetExistingPACs_Request oRequest) {
            GetExistingPACsRequest inValue = new GetExistingPACsRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.oRequest = oRequest;
            GetExistingPACsResponse retVal = ((SimsSoap)(this)).GetExistingPACs(inValue);
            return retVal.GetExistingPACsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsSIMNumberValidResponse SimsSoap.IsSIMNumberValid(IsSIMNumberValidRequest request) {
            return base.Channel.IsSIMNumberValid(request);
        }
        
        public API_IsSIMNumberValid_Return IsSIMNumberValid(RequestHeader RequestHeader, API_IsSIMNumberValid_Request oRequest) {
            IsSIMNumberValidRequest inValue = new IsSIMNumberValidRequest();
            inValue.RequestHeader = RequestHeader;
            inValue.oRequest = oRequest;
            IsSIMNumberValidResponse retVal = ((SimsSoap)(this)).IsSIMNumberValid(inValue);
            return retVal.IsSIMNumberValidResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PingServiceResponse SimsSoap.PingService(PingServiceRequest request) {
            return base.Channel.PingService(request);
        }
        
        public bool PingService(RequestHeader RequestHeader) {
            PingServiceRequest inValue = new PingServiceRequest();
            inValue.RequestHeader = RequestHeader;
            PingServiceResponse retVal = ((SimsSoap)(this)).PingService(inValue);
            return retVal.PingServiceResult;
        }
    }
}
