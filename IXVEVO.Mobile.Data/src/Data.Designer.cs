using System.Data.Objects.DataClasses;
using System;
using System.Data.EntityClient;
using System.Data.Metadata.Edm;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Data.Objects;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.Mobile.Data {
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="LookupFirmware")]
    public class LookupFirmware : EntityObject {
        /// <summary>
        /// Create a new LookupFirmware object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static LookupFirmware CreateLookupFirmware(long recordindex) {
            return new LookupFirmware() {
                recordindex = recordindex
            };
        }
        private long _recordindex;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long recordindex {
            get {
                return _recordindex;
            }
            set {
                if ((_recordindex != value)) {
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                }
            }
        }
        private Nullable<long> _firmware;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> firmware {
            get {
                return _firmware;
            }
            set {
                ReportPropertyChanging("firmware");
                _firmware = StructuralObject.SetValidValue(value, "firmware");
                ReportPropertyChanged("firmware");
            }
        }
        private string _carrier;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string carrier {
            get {
                return _carrier;
            }
            set {
                ReportPropertyChanging("carrier");
                _carrier = StructuralObject.SetValidValue(value, true, "carrier");
                ReportPropertyChanged("carrier");
            }
        }
    }
}
namespace IXVEVO.Mobile.Data
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class cynotroSessionLogEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new cynotroSessionLogEntities object using the connection string found in the 'cynotroSessionLogEntities' section of the application configuration file.
        /// </summary>
        public cynotroSessionLogEntities() : base("name=cynotroSessionLogEntities", "cynotroSessionLogEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new cynotroSessionLogEntities object.
        /// </summary>
        public cynotroSessionLogEntities(string connectionString) : base(connectionString, "cynotroSessionLogEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new cynotroSessionLogEntities object.
        /// </summary>
        public cynotroSessionLogEntities(EntityConnection connection) : base(connection, "cynotroSessionLogEntities")
        {
        }
        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<cynotroSessionLog> cynotroSessionLogs
        {
            get
            {
                if ((_cynotroSessionLogs == null))
                {
                    _cynotroSessionLogs = base.CreateObjectSet<cynotroSessionLog>("cynotroSessionLogs");
                }
                return _cynotroSessionLogs;
            }
        }
        private ObjectSet<cynotroSessionLog> _cynotroSessionLogs;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<sessionlogdbversion> sessionlogdbversions
        {
            get
            {
                if ((_sessionlogdbversions == null))
                {
                    _sessionlogdbversions = base.CreateObjectSet<sessionlogdbversion>("sessionlogdbversions");
                }
                return _sessionlogdbversions;
            }
        }
        private ObjectSet<sessionlogdbversion> _sessionlogdbversions;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<SessionCounter> SessionCounters
        {
            get
            {
                if ((_SessionCounters == null))
                {
                    _SessionCounters = base.CreateObjectSet<SessionCounter>("SessionCounters");
                }
                return _SessionCounters;
            }
        }
        private ObjectSet<SessionCounter> _SessionCounters;

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the cynotroSessionLogs EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTohpqSessionLogs(cynotroSessionLog cynotroSessionLog)
        {
            base.AddObject("cynotroSessionLogs", cynotroSessionLog);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the sessionlogdbversions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosessionlogdbversions(sessionlogdbversion sessionlogdbversion)
        {
            base.AddObject("sessionlogdbversions", sessionlogdbversion);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the SessionCounters EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToSessionCounters(SessionCounter sessionCounter)
        {
            base.AddObject("SessionCounters", sessionCounter);
        }

        #endregion

        #region version
        public Int64 VersionDB
        {
            get
            {
                Int64 dbVer = 0; //0 = not found
                var latestVersionRecordIndex = (from advq in sessionlogdbversions orderby advq.recordindex descending select advq.recordindex).Take(1);
                if (latestVersionRecordIndex.Count() > 0)  //Record found
                {
                    dbVer = latestVersionRecordIndex.First(); 
                }
                return dbVer;
            }
        }

        public string VersionCM
        {
            get
            {
                string cmVer = string.Empty;
                var latestVersionRecordIndex = (from advq in sessionlogdbversions orderby advq.recordindex descending select advq.connectionmanagerversion).Take(1);
                if (latestVersionRecordIndex.Count() > 0)  //Record found
                {
                    cmVer = latestVersionRecordIndex.First();
                }
                return cmVer;
            }
        }

        public System.Collections.IEnumerable GetDBUpgradeScripts(Int64 oldVersion)
        {
            if (oldVersion <= 0) { throw new ArgumentException("oldVersion is less than or equal to zero"); }
            if (oldVersion >= this.VersionDB) { throw new ArgumentException("oldVersion must be less than latest db version"); }
            var upgradeScriptList = (from advq in sessionlogdbversions where advq.recordindex > oldVersion orderby advq.recordindex select new { advq.schemaupgradescript, advq.datamigrationscript });
            if (upgradeScriptList.Count() <= 0) { throw new SessionLogException("Internal error: should get at least one upgrade script", null); }            
            return upgradeScriptList;
        }

        #endregion

        #region DbFile
        public static bool IsDatabaseExists()
        {
            return System.IO.File.Exists(SessionLogDBFilePath);
        }
        public static bool IsReadOnly()
        {
            System.IO.FileInfo sessionlogdb_mfi = new System.IO.FileInfo(SessionLogDBFilePath);
            return sessionlogdb_mfi.IsReadOnly;
        }
        public static string SessionLogDBFilePath
        {
            get
            {
                return Helper.AllUsersProfileHPFolder + "\\hpqsessionlog.db";
            }
        }
        #endregion
    }

    #endregion

    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="cynotroSessionLog")]
    public class cynotroSessionLog : EntityObject
    {
        /// <summary>
        /// Create a new cynotroSessionLog object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static cynotroSessionLog CreatehpqSessionLog(long recordindex)
        {
            return new cynotroSessionLog() {
                recordindex = recordindex
            };
        }
        private long _recordindex;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long recordindex
        {
            get
            {
                return _recordindex;
            }
            set
            {
                if (_recordindex != value)
                {
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                }
            }
        }
        private Nullable<long> _durationsecs;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> durationsecs
        {
            get
            {
                return _durationsecs;
            }
            set
            {
                ReportPropertyChanging("durationsecs");
                _durationsecs = StructuralObject.SetValidValue(value, "durationsecs");
                ReportPropertyChanged("durationsecs");
            }
        }
        private Nullable<byte> _roaming;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<byte> roaming
        {
            get
            {
                return _roaming;
            }
            set
            {
                ReportPropertyChanging("roaming");
                _roaming = StructuralObject.SetValidValue(value, "roaming");
                ReportPropertyChanged("roaming");
            }
        }
        private Nullable<global::System.DateTime> _datetime;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> datetime
        {
            get
            {
                return _datetime;
            }
            set
            {
                ReportPropertyChanging("datetime");
                _datetime = StructuralObject.SetValidValue(value, "datetime");
                ReportPropertyChanged("datetime");
            }
        }
        private string _ipaddress;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string ipaddress
        {
            get
            {
                return _ipaddress;
            }
            set
            {
                ReportPropertyChanging("ipaddress");
                _ipaddress = StructuralObject.SetValidValue(value, true, "ipaddress");
                ReportPropertyChanged("ipaddress");
            }
        }
        private Nullable<long> _datasentbytes;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> datasentbytes
        {
            get
            {
                return _datasentbytes;
            }
            set
            {
                ReportPropertyChanging("datasentbytes");
                _datasentbytes = StructuralObject.SetValidValue(value, "datasentbytes");
                ReportPropertyChanged("datasentbytes");
            }
        }
        private Nullable<long> _datareceivedbytes;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> datareceivedbytes
        {
            get
            {
                return _datareceivedbytes;
            }
            set
            {
                ReportPropertyChanging("datareceivedbytes");
                _datareceivedbytes = StructuralObject.SetValidValue(value, "datareceivedbytes");
                ReportPropertyChanged("datareceivedbytes");
            }
        }
        private Nullable<long> _datatotalbytes;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> datatotalbytes
        {
            get
            {
                return _datatotalbytes;
            }
            set
            {
                ReportPropertyChanging("datatotalbytes");
                _datatotalbytes = StructuralObject.SetValidValue(value, "datatotalbytes");
                ReportPropertyChanged("datatotalbytes");
            }
        }
    }

    #endregion

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="SessionCounter")]
    public class SessionCounter : EntityObject {
        /// <summary>
        /// Create a new SessionCounter object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static SessionCounter CreateSessionCounter(long recordindex) {
            return new SessionCounter() {
                recordindex = recordindex
            };
        }
        private long _recordindex;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long recordindex {
            get {
                return _recordindex;
            }
            set {
                if ((_recordindex != value)) {
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                }
            }
        }
        private Nullable<long> _sentbytes;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> sentbytes {
            get {
                return _sentbytes;
            }
            set {
                ReportPropertyChanging("sentbytes");
                _sentbytes = StructuralObject.SetValidValue(value, "sentbytes");
                ReportPropertyChanged("sentbytes");
            }
        }
        private Nullable<long> _receivedbytes;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<long> receivedbytes {
            get {
                return _receivedbytes;
            }
            set {
                ReportPropertyChanging("receivedbytes");
                _receivedbytes = StructuralObject.SetValidValue(value, "receivedbytes");
                ReportPropertyChanged("receivedbytes");
            }
        }
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="sessionlogdbversion")]
    public class sessionlogdbversion : EntityObject
    {
        /// <summary>
        /// Create a new sessionlogdbversion object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static sessionlogdbversion Createsessionlogdbversion(long recordindex)
        {
            return new sessionlogdbversion() {
                recordindex = recordindex
            };
        }
        private long _recordindex;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long recordindex
        {
            get
            {
                return _recordindex;
            }
            set
            {
                if (_recordindex != value)
                {
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                }
            }
        }
        private string _connectionmanagerversion;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string connectionmanagerversion
        {
            get
            {
                return _connectionmanagerversion;
            }
            set
            {
                ReportPropertyChanging("connectionmanagerversion");
                _connectionmanagerversion = StructuralObject.SetValidValue(value, true, "connectionmanagerversion");
                ReportPropertyChanged("connectionmanagerversion");
            }
        }
        private string _schemaupgradescript;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string schemaupgradescript
        {
            get
            {
                return _schemaupgradescript;
            }
            set
            {
                ReportPropertyChanging("schemaupgradescript");
                _schemaupgradescript = StructuralObject.SetValidValue(value, true, "schemaupgradescript");
                ReportPropertyChanged("schemaupgradescript");
            }
        }
        private string _datamigrationscript;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string datamigrationscript
        {
            get
            {
                return _datamigrationscript;
            }
            set
            {
                ReportPropertyChanging("datamigrationscript");
                _datamigrationscript = StructuralObject.SetValidValue(value, true, "datamigrationscript");
                ReportPropertyChanged("datamigrationscript");
            }
        }
        private string _comment;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string comment
        {
            get
            {
                return _comment;
            }
            set
            {
                ReportPropertyChanging("comment");
                _comment = StructuralObject.SetValidValue(value, true, "comment");
                ReportPropertyChanged("comment");
            }
        }
    }
}

namespace IXVEVO.Mobile.Data
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class cynotroSmsEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new cynotroSmsEntities object using the connection string found in the 'cynotroSmsEntities' section of the application configuration file.
        /// </summary>
        public cynotroSmsEntities() : base("name=cynotroSmsEntities", "cynotroSmsEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new cynotroSmsEntities object.
        /// </summary>
        public cynotroSmsEntities(string connectionString) : base(connectionString, "cynotroSmsEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new cynotroSmsEntities object.
        /// </summary>
        public cynotroSmsEntities(EntityConnection connection) : base(connection, "cynotroSmsEntities")
        {
        }
        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<SmsRecord> SmsRecords
        {
            get
            {
                if ((_SmsRecords == null))
                {
                    _SmsRecords = base.CreateObjectSet<SmsRecord>("SmsRecords");
                }
                return _SmsRecords;
            }
        }
        private ObjectSet<SmsRecord> _SmsRecords;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<TempInbox> TempInboxes
        {
            get
            {
                if ((_TempInboxes == null))
                {
                    _TempInboxes = base.CreateObjectSet<TempInbox>("TempInboxes");
                }
                return _TempInboxes;
            }
        }
        private ObjectSet<TempInbox> _TempInboxes;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<TempOutbox> TempOutboxes
        {
            get
            {
                if ((_TempOutboxes == null))
                {
                    _TempOutboxes = base.CreateObjectSet<TempOutbox>("TempOutboxes");
                }
                return _TempOutboxes;
            }
        }
        private ObjectSet<TempOutbox> _TempOutboxes;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<smsdbversion> smsdbversions
        {
            get
            {
                if ((_smsdbversions == null))
                {
                    _smsdbversions = base.CreateObjectSet<smsdbversion>("smsdbversions");
                }
                return _smsdbversions;
            }
        }
        private ObjectSet<smsdbversion> _smsdbversions;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<SmsCounter> SmsCounters
        {
            get
            {
                if ((_SmsCounters == null))
                {
                    _SmsCounters = base.CreateObjectSet<SmsCounter>("SmsCounters");
                }
                return _SmsCounters;
            }
        }
        private ObjectSet<SmsCounter> _SmsCounters;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<SmsLog> SmsLogs
        {
            get
            {
                if ((_SmsLogs == null))
                {
                    _SmsLogs = base.CreateObjectSet<SmsLog>("SmsLogs");
                }
                return _SmsLogs;
            }
        }
        private ObjectSet<SmsLog> _SmsLogs;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<simcontact> simcontacts
        {
            get
            {
                if ((_simcontacts == null))
                {
                    _simcontacts = base.CreateObjectSet<simcontact>("simcontacts");
                }
                return _simcontacts;
            }
        }
        private ObjectSet<simcontact> _simcontacts;
        #endregion

        #region AddTo Methods

        /// <summary>
        /// Deprecated Method for adding a new object to the SmsRecords EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToSmsRecords(SmsRecord smsRecord)
        {
            base.AddObject("SmsRecords", smsRecord);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the TempInboxes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToTempInboxes(TempInbox tempInbox)
        {
            base.AddObject("TempInboxes", tempInbox);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the TempOutboxes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToTempOutboxes(TempOutbox tempOutbox)
        {
            base.AddObject("TempOutboxes", tempOutbox);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the smsdbversions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosmsdbversions(smsdbversion smsdbversion)
        {
            base.AddObject("smsdbversions", smsdbversion);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the SmsCounters EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToSmsCounters(SmsCounter smsCounter)
        {
            base.AddObject("SmsCounters", smsCounter);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the SmsLogs EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToSmsLogs(SmsLog smsLog)
        {
            base.AddObject("SmsLogs", smsLog);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the simcontacts EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosimcontacts(simcontact simcontact)
        {
            base.AddObject("simcontacts", simcontact);
        }

        #endregion

        #region Version
        public Int64 VersionDB
        {
            get
            {
                Int64 dbVer = 0; //0 = not found
                var latestVersionRecordIndex = (from advq in smsdbversions orderby advq.recordindex descending select advq.recordindex).Take(1);
                if (latestVersionRecordIndex.Count() > 0)  //Record found
                {
                    dbVer = latestVersionRecordIndex.First();
                }
                return dbVer;
            }
        }

        public string VersionCM
        {
            get
            {
                string cmVer = string.Empty;
                var latestVersionRecordIndex = (from advq in smsdbversions orderby advq.recordindex descending select advq.connectionmanagerversion).Take(1);
                if (latestVersionRecordIndex.Count() > 0)  //Record found
                {
                    cmVer = latestVersionRecordIndex.First();
                }
                return cmVer;
            }
        }

        public System.Collections.IEnumerable GetDBUpgradeScripts(Int64 oldVersion)
        {
            if (oldVersion <= 0) { throw new ArgumentException("oldVersion is less than or equal to zero"); }
            if (oldVersion >= this.VersionDB) { throw new ArgumentException("oldVersion must be less than latest db version"); }
            var upgradeScriptList = (from advq in smsdbversions where advq.recordindex > oldVersion orderby advq.recordindex select new { advq.schemaupgradescript, advq.datamigrationscript });
            if (upgradeScriptList.Count() <= 0) { throw new SMSException("Internal error: should get at least one upgrade script", null); }
            return upgradeScriptList;
        }
        #endregion

        #region DbFile
        public static bool IsDatabaseExists()
        {
            return System.IO.File.Exists(SmsDBFilePath);
        }
        public static bool IsReadOnly()
        {
            System.IO.FileInfo smsdb_mfi = new System.IO.FileInfo(SmsDBFilePath);
            return smsdb_mfi.IsReadOnly;
        }
        public static string SmsDBFilePath
        {
            get
            {
                return Helper.AllUsersProfileHPFolder + "\\hpqsms.db";
            }
        }
        #endregion
    }

    #endregion

    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="simcontact")]
    public class simcontact : EntityObject
    {
        /// <summary>
        /// Create a new simcontact object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static simcontact Createsimcontact(global::System.Int64 recordindex)
        {
            global::IXVEVO.Mobile.Data.simcontact simcontact = new global::IXVEVO.Mobile.Data.simcontact();
            simcontact.recordindex = recordindex;
            return simcontact;
        }
        private long _recordindex;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long recordindex
        {
            get
            {
                return _recordindex;
            }
            set
            {
                if (_recordindex != value)
                {
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                }
            }
        }
        private string _name;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                ReportPropertyChanging("name");
                _name = StructuralObject.SetValidValue(value, true, "name");
                ReportPropertyChanged("name");
            }
        }
        private string _phone;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string phone
        {
            get
            {
                return _phone;
            }
            set
            {
                ReportPropertyChanging("phone");
                _phone = StructuralObject.SetValidValue(value, true, "phone");
                ReportPropertyChanged("phone");
            }
        }
    }

    #endregion

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="SmsCounter")]
    public class SmsCounter : EntityObject
    {
        /// <summary>
        /// Create a new SmsCounter object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        /// <param name="smssent">Initial value of the smssent property.</param>
        /// <param name="smsreceived">Initial value of the smsreceived property.</param>
        public static SmsCounter CreateSmsCounter(long recordindex, long smssent, long smsreceived)
        {
            return new SmsCounter() {
                recordindex = recordindex,
                smssent = smssent,
                smsreceived = smsreceived
            };
        }
        private long _recordindex;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public long recordindex
        {
            get
            {
                return _recordindex;
            }
            set
            {
                if (_recordindex != value)
                {
                    ReportPropertyChanging("recordindex");
                    _recordindex = StructuralObject.SetValidValue(value, "recordindex");
                    ReportPropertyChanged("recordindex");
                }
            }
        }
        private long _smssent;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long smssent
        {
            get
            {
                return _smssent;
            }
            set
            {
                ReportPropertyChanging("smssent");
                _smssent = StructuralObject.SetValidValue(value, "smssent");
                ReportPropertyChanged("smssent");
            }
        }
        private long _smsreceived;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public long smsreceived
        {
            get
            {
                return _smsreceived;
            }
            set
            {
                ReportPropertyChanging("smsreceived");
                _smsreceived = StructuralObject.SetValidValue(value, "smsreceived");
                ReportPropertyChanged("smsreceived");
            }
        }
    }
}
