namespace IXVEVO.Mobile.Cubic.Sims {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Airtime_Add_Return : object, System.ComponentModel.INotifyPropertyChanged {
        
        private decimal dCurrentAirtimeField;
        
        private string resultMesageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public decimal dCurrentAirtime {
            get {
                return this.dCurrentAirtimeField;
            }
            set {
                this.dCurrentAirtimeField = value;
                this.RaisePropertyChanged("dCurrentAirtime");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ResultMesage {
            get {
                return this.resultMesageField;
            }
            set {
                this.resultMesageField = value;
                this.RaisePropertyChanged("ResultMesage");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
