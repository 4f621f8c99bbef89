namespace IXVEVO.Mobile.Cubic.Sims {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://api.maxroam.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CallRecord_Get_Return : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool isBundleField;
        
        private decimal bundleCostField;
        
        private decimal balanceField;
        
        private decimal bundleBalanceField;
        
        private System.DateTime dCallTimeField;
        
        private string sCallTypeField;
        
        private string sFromCountryField;
        
        private string sCLIBroadcastField;
        
        private string sToCountryField;
        
        private string sToNumberField;
        
        private string sLengthField;
        
        private decimal dCostField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool IsBundle {
            get {
                return this.isBundleField;
            }
            set {
                this.isBundleField = value;
                this.RaisePropertyChanged("IsBundle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal BundleCost {
            get {
                return this.bundleCostField;
            }
            set {
                this.bundleCostField = value;
                this.RaisePropertyChanged("BundleCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal Balance {
            get {
                return this.balanceField;
            }
            set {
                this.balanceField = value;
                this.RaisePropertyChanged("Balance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal BundleBalance {
            get {
                return this.bundleBalanceField;
            }
            set {
                this.bundleBalanceField = value;
                this.RaisePropertyChanged("BundleBalance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime dCallTime {
            get {
                return this.dCallTimeField;
            }
            set {
                this.dCallTimeField = value;
                this.RaisePropertyChanged("dCallTime");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string sCallType {
            get {
                return this.sCallTypeField;
            }
            set {
                this.sCallTypeField = value;
                this.RaisePropertyChanged("sCallType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string sFromCountry {
            get {
                return this.sFromCountryField;
            }
            set {
                this.sFromCountryField = value;
                this.RaisePropertyChanged("sFromCountry");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string sCLIBroadcast {
            get {
                return this.sCLIBroadcastField;
            }
            set {
                this.sCLIBroadcastField = value;
                this.RaisePropertyChanged("sCLIBroadcast");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string sToCountry {
            get {
                return this.sToCountryField;
            }
            set {
                this.sToCountryField = value;
                this.RaisePropertyChanged("sToCountry");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string sToNumber {
            get {
                return this.sToNumberField;
            }
            set {
                this.sToNumberField = value;
                this.RaisePropertyChanged("sToNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string sLength {
            get {
                return this.sLengthField;
            }
            set {
                this.sLengthField = value;
                this.RaisePropertyChanged("sLength");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public decimal dCost {
            get {
                return this.dCostField;
            }
            set {
                this.dCostField = value;
                this.RaisePropertyChanged("dCost");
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
