using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
namespace IXVEVO.Mobile.Cubic.Sims
{
    [Serializable, DebuggerStepThrough, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_IsSIMNumberValid_Return : ReturnBase
    {

        private IsSIMNumberValid_Return isSIMNumberValidField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public IsSIMNumberValid_Return IsSIMNumberValid
        {
            get
            {
                return this.isSIMNumberValidField;
            }
            set
            {
                this.isSIMNumberValidField = value;
                this.RaisePropertyChanged("IsSIMNumberValid");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_GetExistingPACs_Return : ReturnBase
    {

        private GetExistingPACs_Return[] existingPACsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        public GetExistingPACs_Return[] ExistingPACs
        {
            get
            {
                return this.existingPACsField;
            }
            set
            {
                this.existingPACsField = value;
                this.RaisePropertyChanged("ExistingPACs");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_RequestNewPAC_Return : ReturnBase
    {

        private RequestNewPAC_Return newPACInfoField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public RequestNewPAC_Return NewPACInfo
        {
            get
            {
                return this.newPACInfoField;
            }
            set
            {
                this.newPACInfoField = value;
                this.RaisePropertyChanged("NewPACInfo");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Sim_Search_Return : ReturnBase
    {

        private Sim_Search_Return[] searchResultsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        public Sim_Search_Return[] SearchResults
        {
            get
            {
                return this.searchResultsField;
            }
            set
            {
                this.searchResultsField = value;
                this.RaisePropertyChanged("SearchResults");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Subscriber_SetStatus_Return : ReturnBase
    {

        private Subscriber_Status_Set_Return subscriberReturnField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public Subscriber_Status_Set_Return SubscriberReturn
        {
            get
            {
                return this.subscriberReturnField;
            }
            set
            {
                this.subscriberReturnField = value;
                this.RaisePropertyChanged("SubscriberReturn");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_SIM_SetStatus_Return : ReturnBase
    {

        private SIM_Status_Set_Return simReturnField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public SIM_Status_Set_Return SimReturn
        {
            get
            {
                return this.simReturnField;
            }
            set
            {
                this.simReturnField = value;
                this.RaisePropertyChanged("SimReturn");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Subscriber_GetStatus_Return : ReturnBase
    {

        private Subscriber_Status_Get_Return subscriberResultField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public Subscriber_Status_Get_Return SubscriberResult
        {
            get
            {
                return this.subscriberResultField;
            }
            set
            {
                this.subscriberResultField = value;
                this.RaisePropertyChanged("SubscriberResult");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_SIM_GetLocation_Return : ReturnBase
    {

        private SIM_Location_Get_Return simResultField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public SIM_Location_Get_Return SimResult
        {
            get
            {
                return this.simResultField;
            }
            set
            {
                this.simResultField = value;
                this.RaisePropertyChanged("SimResult");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_SIM_GetStatus_Return : ReturnBase
    {

        private SIM_Status_Get_Return simResultField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public SIM_Status_Get_Return SimResult
        {
            get
            {
                return this.simResultField;
            }
            set
            {
                this.simResultField = value;
                this.RaisePropertyChanged("SimResult");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Sim_Providers_Return : ReturnBase
    {

        private Sim_Provider_Return[] providersField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        public Sim_Provider_Return[] Providers
        {
            get
            {
                return this.providersField;
            }
            set
            {
                this.providersField = value;
                this.RaisePropertyChanged("Providers");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Sim_Detail_Return : ReturnBase
    {

        private Sim_Detail_Return simDetailField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public Sim_Detail_Return SimDetail
        {
            get
            {
                return this.simDetailField;
            }
            set
            {
                this.simDetailField = value;
                this.RaisePropertyChanged("SimDetail");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Sim_CallRecord_Return : ReturnBase
    {

        private CallRecord_Get_Return[] recordsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        public CallRecord_Get_Return[] Records
        {
            get
            {
                return this.recordsField;
            }
            set
            {
                this.recordsField = value;
                this.RaisePropertyChanged("Records");
            }
        }
    }

    [Serializable, System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408"), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://api.maxroam.com")]
    public class API_Sim_AddAirtime_Return : ReturnBase
    {

        private Airtime_Add_Return airtimeReturnField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public Airtime_Add_Return AirtimeReturn
        {
            get
            {
                return this.airtimeReturnField;
            }
            set
            {
                this.airtimeReturnField = value;
                this.RaisePropertyChanged("AirtimeReturn");
            }
        }
    }


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetCallRecords", WrapperNamespace = "http://api.maxroam.com", IsWrapped = true)]
    public class GetCallRecordsRequest
    {

        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://api.maxroam.com")]
        public RequestHeader RequestHeader;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://api.maxroam.com", Order = 0)]
        public API_Sim_CallRecord_Request oRequest;

        public GetCallRecordsRequest()
        {
        }

        public GetCallRecordsRequest(RequestHeader RequestHeader, API_Sim_CallRecord_Request oRequest)
        {
            this.RequestHeader = RequestHeader;
            this.oRequest = oRequest;
        }
    }
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetCallRecordsResponse", WrapperNamespace = "http://api.maxroam.com", IsWrapped = true)]
    public class GetCallRecordsResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://api.maxroam.com", Order = 0)]
        public API_Sim_CallRecord_Return GetCallRecordsResult;

        public GetCallRecordsResponse()
        {
        }

        public GetCallRecordsResponse(API_Sim_CallRecord_Return GetCallRecordsResult)
        {
            this.GetCallRecordsResult = GetCallRecordsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "addAirtimeToSim", WrapperNamespace = "http://api.maxroam.com", IsWrapped = true)]
    public class addAirtimeToSimRequest
    {

        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://api.maxroam.com")]
        public RequestHeader RequestHeader;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://api.maxroam.com", Order = 0)]
        public API_Sim_AddAirtime_Request oRequest;

        public addAirtimeToSimRequest()
        {
        }

        public addAirtimeToSimRequest(RequestHeader RequestHeader, API_Sim_AddAirtime_Request oRequest)
        {
            this.RequestHeader = RequestHeader;
            this.oRequest = oRequest;
        }
    }
}
