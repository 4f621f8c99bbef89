/*
 * XML-serializable request and result types for a SIM web service. The XmlType attribute puts
 * every type in one XML namespace so that XmlSerializer matches them to the service's elements.
 * ReturnBase supplies change notification through INotifyPropertyChanged. Most request and result
 * classes have no members. Only the SIM number check carries data: SIMNumber is sent and IsValid
 * is read back.
 */
namespace IXVEVO.Mobile.Cubic.Sims {
    
    
    // Base of the API_*_Return types: they report each property change through RaisePropertyChanged.
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class ReturnBase : object, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Subscribers receive the sender and the name of the changed property.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected, so only derived types raise the event. It does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    // The SOAP header sent with every SimsSoap call, and the request and result types the
    // contract names. They carry only the members this program reads or sets.
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class RequestHeader {
    }
    
    /// <summary>
    /// Empty request types are written as elements with no children, so the call sends only the
    /// element itself.
    /// </summary>
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_GetExistingPACs_Request {
    }
    
    /// <summary>
    /// The SIM number travels as a string, so leading zeros are kept.
    /// </summary>
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_IsSIMNumberValid_Request {
        
        /// <summary>
        /// Order=0 puts SIMNumber first in the element's sequence. Once one member of a type has an
        /// Order, XmlSerializer requires an Order on every serialized member, so a new member needs
        /// its own value, such as 1. A null SIMNumber writes no element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string SIMNumber { get; set; }
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_RequestNewPAC_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_Sim_AddAirtime_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_Sim_CallRecord_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_Sim_Detail_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_SIM_GetLocation_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_SIM_GetStatus_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_Sim_Search_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_SIM_SetStatus_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_Subscriber_GetStatus_Request {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class API_Subscriber_SetStatus_Request {
    }
    
    /// <summary>
    /// Result types without members leave the response's child elements with nowhere to go, and
    /// XmlSerializer skips them when reading.
    /// </summary>
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class GetExistingPACs_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class IsSIMNumberValid_Return {
        
        /// <summary>
        /// If the response has no IsValid element, the property keeps its default of false, so the
        /// number reads as invalid.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool IsValid { get; set; }
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class RequestNewPAC_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class Sim_Detail_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class SIM_Location_Get_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class Sim_Provider_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class Sim_Search_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class SIM_Status_Get_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class SIM_Status_Set_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class Subscriber_Status_Get_Return {
    }
    
    [System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    public class Subscriber_Status_Set_Return {
    }
}
