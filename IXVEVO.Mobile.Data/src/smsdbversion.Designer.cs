namespace IXVEVO.Mobile.Data {
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System;
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="smsdbversion")]
    public partial class smsdbversion : EntityObject {
        /// <summary>
        /// Create a new smsdbversion object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static smsdbversion Createsmsdbversion(long recordindex) {
            smsdbversion smsdbversion = new smsdbversion();
            smsdbversion.recordindex = recordindex;
            return smsdbversion;
        }
        private long _recordindex;
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long recordindex {
            get {
                return _recordindex;
            }
            set {
                if ((_recordindex != value)) {
                    OnrecordindexChanging(value);
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                    OnrecordindexChanged();
                }
            }
        }
        partial void OnrecordindexChanging(long value);
        partial void OnrecordindexChanged();
        private string _connectionmanagerversion;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string connectionmanagerversion {
            get {
                return _connectionmanagerversion;
            }
            set {
                OnconnectionmanagerversionChanging(value);
                ReportPropertyChanging("connectionmanagerversion");
                _connectionmanagerversion = StructuralObject.SetValidValue(value, true, "connectionmanagerversion");
                ReportPropertyChanged("connectionmanagerversion");
                OnconnectionmanagerversionChanged();
            }
        }
        partial void OnconnectionmanagerversionChanging(string value);
        partial void OnconnectionmanagerversionChanged();
        private string _schemaupgradescript;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string schemaupgradescript {
            get {
                return _schemaupgradescript;
            }
            set {
                OnschemaupgradescriptChanging(value);
                ReportPropertyChanging("schemaupgradescript");
                _schemaupgradescript = StructuralObject.SetValidValue(value, true, "schemaupgradescript");
                ReportPropertyChanged("schemaupgradescript");
                OnschemaupgradescriptChanged();
            }
        }
        partial void OnschemaupgradescriptChanging(string value);
        partial void OnschemaupgradescriptChanged();
        private string _datamigrationscript;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string datamigrationscript {
            get {
                return _datamigrationscript;
            }
            set {
                OndatamigrationscriptChanging(value);
                ReportPropertyChanging("datamigrationscript");
                _datamigrationscript = StructuralObject.SetValidValue(value, true, "datamigrationscript");
                ReportPropertyChanged("datamigrationscript");
                OndatamigrationscriptChanged();
            }
        }
        partial void OndatamigrationscriptChanging(string value);
        partial void OndatamigrationscriptChanged();
        private string _comment;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string comment {
            get {
                return _comment;
            }
            set {
                OncommentChanging(value);
                ReportPropertyChanging("comment");
                _comment = StructuralObject.SetValidValue(value, true, "comment");
                ReportPropertyChanged("comment");
                OncommentChanged();
            }
        }
        partial void OncommentChanging(string value);
        partial void OncommentChanged();
    }
}
