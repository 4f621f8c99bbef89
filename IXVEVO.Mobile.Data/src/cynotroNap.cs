/*
 * Maps two database tables to change-tracked entity classes and provides an object context over
 * them, with version bookkeeping on the version table. Every scalar property setter runs the same
 * five steps in the same order: a partial Changing hook, ReportPropertyChanging, storing the value
 * through SetValidValue, ReportPropertyChanged, then a partial Changed hook. The carrier entity
 * keeps its option and authentication bit sets in private nullable columns and exposes them as
 * flag enums, with helpers that test bits. Each context constructor attaches a SavingChanges
 * handler, so every save raises the data version on the version row with the highest recordindex,
 * which VersionDB, VersionData, VersionCM and GetDBUpgradeScripts read back.
 */
namespace IXVEVO.Mobile.Data {
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.Reflection;
    using System.IO;
    
    
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="cynotroCarrier")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class cynotroCarrier : EntityObject {
        /// <summary>
        /// Create a new cynotroCarrier object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static cynotroCarrier CreatehpqCarrier(global::System.Int64 recordindex) {
            // Only the key is set here; every other column keeps its field initializer. So
            // profileorder, networktech, ipaddresstech, ipheadercompression, datacompression and
            // the two private option columns start at 0, while the strings, countrycode, logoimage
            // and datapass start null.
            cynotroCarrier cynotroCarrier = new cynotroCarrier();
            cynotroCarrier.recordindex = recordindex;
            return cynotroCarrier;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 recordindex {
            get {
                return this._recordindex;
            }
            set {
                // Only the key setter compares first, so assigning the key it already holds raises
                // no events. Every other setter in this class reports a change on each assignment,
                // even of an equal value.
                if ((this._recordindex != value)) {
                    // The hook sees the incoming value while the old one is still in the field,
                    // and ReportPropertyChanging runs before the overwrite so the tracker can note
                    // the original value.
                    this.recordindexChanging(value);
                    this.ReportPropertyChanging("recordindex");
                    // The name string passed here and to both Report calls must match the model
                    // property name, since the tracker identifies the column by that string.
                    this._recordindex = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "recordindex");
                    this.ReportPropertyChanged("recordindex");
                    this.recordindexChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the entity key; it is 0 until set through CreatehpqCarrier or the
        /// setter.
        /// </summary>
        private global::System.Int64 _recordindex;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> countrycode {
            // Backed by a nullable field with no initializer, so a new carrier reads null here
            // until it is set.
            get {
                return this._countrycode;
            }
            set {
                this.countrycodeChanging(value);
                this.ReportPropertyChanging("countrycode");
                // The Nullable overload of SetValidValue accepts null, which clears the column.
                this._countrycode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "countrycode");
                this.ReportPropertyChanged("countrycode");
                this.countrycodeChanged();
            }
        }
        private Nullable<global::System.Int64> _countrycode;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String country {
            get {
                return this._country;
            }
            set {
                this.countryChanging(value);
                this.ReportPropertyChanging("country");
                // The true argument marks the string as nullable, so null is stored; with false,
                // SetValidValue raises an exception on null instead.
                this._country = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "country");
                this.ReportPropertyChanged("country");
                this.countryChanged();
            }
        }
        private global::System.String _country;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String companyname {
            get {
                return this._companyname;
            }
            set {
                // companynameChanging receives the new value before anything is reported to the
                // tracker. Like all hooks here it has no body in this part of the class.
                this.companynameChanging(value);
                this.ReportPropertyChanging("companyname");
                this._companyname = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "companyname");
                this.ReportPropertyChanged("companyname");
                this.companynameChanged();
            }
        }
        private global::System.String _companyname;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String providername {
            get {
                return this._providername;
            }
            set {
                this.providernameChanging(value);
                this.ReportPropertyChanging("providername");
                // Same nullable-string rule as country: null and empty strings are both accepted
                // and stored as given.
                this._providername = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "providername");
                this.ReportPropertyChanged("providername");
                this.providernameChanged();
            }
        }
        private global::System.String _providername;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String mno {
            get {
                return this._mno;
            }
            set {
                this.mnoChanging(value);
                this.ReportPropertyChanging("mno");
                // Passing true again, so a null mno is written to the column as a database null.
                this._mno = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "mno");
                this.ReportPropertyChanged("mno");
                this.mnoChanged();
            }
        }
        private global::System.String _mno;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> profileorder {
            get {
                return this._profileorder;
            }
            set {
                this.profileorderChanging(value);
                this.ReportPropertyChanging("profileorder");
                // The Nullable overload, so null may replace the default 0.
                this._profileorder = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "profileorder");
                this.ReportPropertyChanged("profileorder");
                this.profileorderChanged();
            }
        }
        /// <summary>
        /// Starts at 0, not null, so a new carrier saved without setting profileorder writes 0 to
        /// this column.
        /// </summary>
        private Nullable<global::System.Int64> _profileorder = new Nullable<long>(0);
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String operatorname {
            get {
                return this._operatorname;
            }
            set {
                this.operatornameChanging(value);
                this.ReportPropertyChanging("operatorname");
                // Same nullable-string storage as the other text columns: the value is kept as
                // given, with no trimming or validation in this class.
                this._operatorname = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "operatorname");
                this.ReportPropertyChanged("operatorname");
                this.operatornameChanged();
            }
        }
        private global::System.String _operatorname;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String apn {
            get {
                return this._apn;
            }
            set {
                this.apnChanging(value);
                this.ReportPropertyChanging("apn");
                // apn follows the same five-step order as the other setters, so any hook and the
                // tracker see the change in the same sequence.
                this._apn = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "apn");
                this.ReportPropertyChanged("apn");
                this.apnChanged();
            }
        }
        private global::System.String _apn;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String username {
            get {
                return this._username;
            }
            set {
                this.usernameChanging(value);
                this.ReportPropertyChanging("username");
                // username is stored unchanged; nothing in this class links it to the
                // PromptForUserNameAndPassword option bit.
                this._username = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "username");
                this.ReportPropertyChanged("username");
                this.usernameChanged();
            }
        }
        private global::System.String _username;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String password {
            get {
                return this._password;
            }
            set {
                this.passwordChanging(value);
                this.ReportPropertyChanging("password");
                // The value goes to the column exactly as assigned; nothing in this class
                // transforms it on write or read.
                this._password = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "password");
                this.ReportPropertyChanged("password");
                this.passwordChanged();
            }
        }
        private global::System.String _password;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String dns1 {
            get {
                return this._dns1;
            }
            set {
                this.dns1Changing(value);
                this.ReportPropertyChanging("dns1");
                // dns1 and dns2 are independent nullable strings; neither setter checks the other
                // or the address format.
                this._dns1 = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "dns1");
                this.ReportPropertyChanged("dns1");
                this.dns1Changed();
            }
        }
        private global::System.String _dns1;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String dns2 {
            get {
                return this._dns2;
            }
            set {
                this.dns2Changing(value);
                this.ReportPropertyChanging("dns2");
                this._dns2 = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "dns2");
                this.ReportPropertyChanged("dns2");
                this.dns2Changed();
            }
        }
        private global::System.String _dns2;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String mccmnc {
            get {
                return this._mccmnc;
            }
            set {
                this.mccmncChanging(value);
                this.ReportPropertyChanging("mccmnc");
                // mccmnc is kept as text, so any format checks must be done by callers.
                this._mccmnc = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "mccmnc");
                this.ReportPropertyChanged("mccmnc");
                this.mccmncChanged();
            }
        }
        private global::System.String _mccmnc;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> networktech {
            get {
                return this._networktech;
            }
            set {
                this.networktechChanging(value);
                this.ReportPropertyChanging("networktech");
                // The numeric technology columns go through the Nullable overload, so null is
                // accepted as well as any Int64.
                this._networktech = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "networktech");
                this.ReportPropertyChanged("networktech");
                this.networktechChanged();
            }
        }
        /// <summary>
        /// Starts at 0, like profileorder, rather than null.
        /// </summary>
        private Nullable<global::System.Int64> _networktech = new Nullable<long>(0);
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String firmware {
            get {
                return this._firmware;
            }
            set {
                this.firmwareChanging(value);
                this.ReportPropertyChanging("firmware");
                this._firmware = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "firmware");
                this.ReportPropertyChanged("firmware");
                this.firmwareChanged();
            }
        }
        private global::System.String _firmware;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> ipaddresstech {
            get {
                return this._ipaddresstech;
            }
            set {
                this.ipaddresstechChanging(value);
                this.ReportPropertyChanging("ipaddresstech");
                // Same Nullable handling as networktech; the stored number is not interpreted
                // anywhere in this class.
                this._ipaddresstech = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ipaddresstech");
                this.ReportPropertyChanged("ipaddresstech");
                this.ipaddresstechChanged();
            }
        }
        /// <summary>
        /// Starts at 0 for new carriers.
        /// </summary>
        private Nullable<global::System.Int64> _ipaddresstech = new Nullable<long>(0);
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ipaddress {
            get {
                return this._ipaddress;
            }
            set {
                this.ipaddressChanging(value);
                this.ReportPropertyChanging("ipaddress");
                // ipaddress, subnetmask and defaultgateway are separate text columns with no
                // cross-checking between them.
                this._ipaddress = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ipaddress");
                this.ReportPropertyChanged("ipaddress");
                this.ipaddressChanged();
            }
        }
        private global::System.String _ipaddress;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String subnetmask {
            get {
                return this._subnetmask;
            }
            set {
                this.subnetmaskChanging(value);
                this.ReportPropertyChanging("subnetmask");
                this._subnetmask = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "subnetmask");
                this.ReportPropertyChanged("subnetmask");
                this.subnetmaskChanged();
            }
        }
        private global::System.String _subnetmask;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String defaultgateway {
            get {
                return this._defaultgateway;
            }
            set {
                this.defaultgatewayChanging(value);
                this.ReportPropertyChanging("defaultgateway");
                // Stored as given through the nullable string overload.
                this._defaultgateway = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "defaultgateway");
                this.ReportPropertyChanged("defaultgateway");
                this.defaultgatewayChanged();
            }
        }
        private global::System.String _defaultgateway;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> ipheadercompression {
            get {
                return this._ipheadercompression;
            }
            set {
                this.ipheadercompressionChanging(value);
                this.ReportPropertyChanging("ipheadercompression");
                // Nullable Int64 column whose number is stored without interpretation.
                this._ipheadercompression = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ipheadercompression");
                this.ReportPropertyChanged("ipheadercompression");
                this.ipheadercompressionChanged();
            }
        }
        /// <summary>
        /// Starts at 0, like the other numeric settings.
        /// </summary>
        private Nullable<global::System.Int64> _ipheadercompression = new Nullable<long>(0);

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> datacompression {
            get {
                return this._datacompression;
            }
            set {
                this.datacompressionChanging(value);
                this.ReportPropertyChanging("datacompression");
                this._datacompression = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "datacompression");
                this.ReportPropertyChanged("datacompression");
                this.datacompressionChanged();
            }
        }
        /// <summary>
        /// Starts at 0 for new carriers.
        /// </summary>
        private Nullable<global::System.Int64> _datacompression = new Nullable<long>(0);

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        private Nullable<global::System.Int64> authenticationInternal {
            // This column is private, so outside code reads and writes it only through the
            // authentication enum property, which maps None to null.
            get {
                return this._authenticationInternal;
            }
            set {
                this.authenticationInternalChanging(value);
                this.ReportPropertyChanging("authenticationInternal");
                // The property name string is the private member's name, so the model column must
                // map to authenticationInternal.
                this._authenticationInternal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "authenticationInternal");
                this.ReportPropertyChanged("authenticationInternal");
                this.authenticationInternalChanged();
            }
        }
        /// <summary>
        /// Initialised to 0, while the authentication setter writes null for None; the getter reads
        /// both 0 and null back as None.
        /// </summary>
        private Nullable<global::System.Int64> _authenticationInternal = new Nullable<long>(0);
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public byte[] logoimage {
            get {
                // Unlike the other getters, this one reads through StructuralObject.GetValidValue,
                // the binary-column accessor, instead of returning the field directly.
                return StructuralObject.GetValidValue(this._logoimage);
            }
            set {
                this.logoimageChanging(value);
                this.ReportPropertyChanging("logoimage");
                // Binary values use the same nullable flag as strings, so assigning null clears
                // the image.
                this._logoimage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "logoimage");
                this.ReportPropertyChanged("logoimage");
                this.logoimageChanged();
            }
        }
        private byte[] _logoimage;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        private Nullable<global::System.Int64> carrieroptionsInternal {
            // Private for the same reason as authenticationInternal: access goes through the
            // carrieroptions enum property.
            get {
                return this._carrieroptionsInternal;
            }
            set {
                this.carrieroptionsInternalChanging(value);
                this.ReportPropertyChanging("carrieroptionsInternal");
                this._carrieroptionsInternal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "carrieroptionsInternal");
                this.ReportPropertyChanged("carrieroptionsInternal");
                this.carrieroptionsInternalChanged();
            }
        }
        /// <summary>
        /// Starts at 0, which carrieroptions reads as None, the same as null.
        /// </summary>
        private Nullable<global::System.Int64> _carrieroptionsInternal = new Nullable<long>(0);

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String overrides {
            get {
                return this._overrides;
            }
            set {
                this.overridesChanging(value);
                this.ReportPropertyChanging("overrides");
                // Nullable string, stored as given.
                this._overrides = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "overrides");
                this.ReportPropertyChanged("overrides");
                this.overridesChanged();
            }
        }
        private global::System.String _overrides;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String smsgateway {
            get {
                return this._smsgateway;
            }
            set {
                this.smsgatewayChanging(value);
                this.ReportPropertyChanging("smsgateway");
                // Nullable string, stored as given.
                this._smsgateway = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "smsgateway");
                this.ReportPropertyChanged("smsgateway");
                this.smsgatewayChanged();
            }
        }
        private global::System.String _smsgateway;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> datapass {
            get {
                return this._datapass;
            }
            set {
                this.datapassChanging(value);
                this.ReportPropertyChanging("datapass");
                // Nullable Int64 through the Nullable overload.
                this._datapass = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "datapass");
                this.ReportPropertyChanged("datapass");
                this.datapassChanged();
            }
        }
        /// <summary>
        /// No initializer, so unlike the other nullable numeric settings, datapass starts null.
        /// </summary>
        private Nullable<global::System.Int64> _datapass;

        /// <summary>
        /// A Changing and a Changed hook pair for each property. Under the language rules, a
        /// partial method with no implementing declaration turns its calls into no-ops and its
        /// arguments are not evaluated, so the setters run only the tracker steps until a hook body
        /// is written.
        /// </summary>
        partial void recordindexChanging(global::System.Int64 value);
        partial void recordindexChanged();
        partial void countrycodeChanging(Nullable<global::System.Int64> value);
        partial void countrycodeChanged();
        partial void countryChanging(global::System.String value);
        partial void countryChanged();
        partial void companynameChanging(global::System.String value);
        partial void companynameChanged();
        partial void providernameChanging(global::System.String value);
        partial void providernameChanged();
        partial void mnoChanging(global::System.String value);
        partial void mnoChanged();
        partial void profileorderChanging(Nullable<global::System.Int64> value);
        partial void profileorderChanged();
        partial void operatornameChanging(global::System.String value);
        partial void operatornameChanged();
        partial void apnChanging(global::System.String value);
        partial void apnChanged();
        partial void usernameChanging(global::System.String value);
        partial void usernameChanged();
        partial void passwordChanging(global::System.String value);
        partial void passwordChanged();
        partial void dns1Changing(global::System.String value);
        partial void dns1Changed();
        partial void dns2Changing(global::System.String value);
        partial void dns2Changed();
        partial void mccmncChanging(global::System.String value);
        partial void mccmncChanged();
        partial void networktechChanging(Nullable<global::System.Int64> value);
        partial void networktechChanged();
        partial void firmwareChanging(global::System.String value);
        partial void firmwareChanged();
        partial void ipaddresstechChanging(Nullable<global::System.Int64> value);
        partial void ipaddresstechChanged();
        partial void ipaddressChanging(global::System.String value);
        partial void ipaddressChanged();
        partial void subnetmaskChanging(global::System.String value);
        partial void subnetmaskChanged();
        partial void defaultgatewayChanging(global::System.String value);
        partial void defaultgatewayChanged();
        partial void ipheadercompressionChanging(Nullable<global::System.Int64> value);
        partial void ipheadercompressionChanged();
        partial void datacompressionChanging(Nullable<global::System.Int64> value);
        partial void datacompressionChanged();
        partial void authenticationInternalChanging(Nullable<global::System.Int64> value);
        partial void authenticationInternalChanged();
        partial void logoimageChanging(global::System.Byte[] value);
        partial void logoimageChanged();
        partial void carrieroptionsInternalChanging(Nullable<global::System.Int64> value);
        partial void carrieroptionsInternalChanged();
        partial void overridesChanging(global::System.String value);
        partial void overridesChanged();
        partial void smsgatewayChanging(global::System.String value);
        partial void smsgatewayChanged();
        partial void datapassChanging(Nullable<global::System.Int64> value);
        partial void datapassChanged();
    
        /// <summary>
        /// Each member is a distinct single bit from 0x1 to 0x200, so any subset combines by OR
        /// into one value. For example, SmsDisabled | PremiumCarrier is 0x11, stored as 17 in
        /// carrieroptionsInternal.
        /// </summary>
        [Flags()]
        public enum CarrierOptions
        {
            None = 0,
            SmsDisabled = 0x00000001,
            ManualNetworkSelectionDisabled = 0x00000002,
            PromptForUserNameAndPassword = 0x00000004,
            DefaultDomainDetached = 0x00000008,
            PremiumCarrier = 0x00000010,
            SmsAsciiOnly = 0x00000020,
            AutomaticProfileSelectionEnabled = 0x00000040,
            EnableFallbackToGenericFirmware = 0x00000080,
            MobileHotSpotDisabled = 0x00000100,
            NetworkTypeSelectionDisabled = 0x00000200
        }

        /// <summary>
        /// Two independent bits; PAP | CHAP is 3.
        /// </summary>
        [Flags()]
        public enum AuthenticationOptions
        {
            None = 0,
            PAP = 0x00000001,
            CHAP = 0x00000002
        }

        public CarrierOptions carrieroptions
        {
            get
            {
                // Null reads as None. Otherwise the stored long is cast to int and then to the
                // enum, so a stored 17 reads back as SmsDisabled | PremiumCarrier.
                if (carrieroptionsInternal != null)
                {
                    return (CarrierOptions)(int)carrieroptionsInternal;
                }
                else
                {
                    return CarrierOptions.None;
                }
            }
            set
            {
                // None is written as null rather than 0, which empties the column. Any other
                // combination is stored as its number; for example,
                // AutomaticProfileSelectionEnabled | NetworkTypeSelectionDisabled is 0x40 + 0x200
                // = 576.
                if (value == CarrierOptions.None)
                {
                    carrieroptionsInternal = null;
                }
                else
                {
                    carrieroptionsInternal = (long)value;
                }
            }
        }

        /// <summary>
        /// True when every bit of ao is set in carrieroptions. A plain mask test would always pass
        /// for None, since x &amp; 0 == 0, so None is handled separately and matches only when no
        /// option is set.
        /// </summary>
        public bool HasCarrierOption(CarrierOptions ao)
        {
            bool rv = false;

            if (ao == CarrierOptions.None)
            {
                if (carrieroptions == CarrierOptions.None)
                {
                    rv = true;
                }
            }
            else
            {
                // With carrieroptions = 0x11 and ao = SmsDisabled | SmsAsciiOnly (0x21), 0x11 &
                // 0x21 = 0x01, which is not 0x21, so the result is false. With ao = SmsDisabled,
                // 0x01 == 0x01 gives true.
                rv = ((carrieroptions & ao) == ao);
            }

            return rv;
        }

        public AuthenticationOptions authentication
        {
            get
            {
                // Same mapping as carrieroptions: null reads as None, and any other stored long is
                // cast through int to the enum.
                if (authenticationInternal != null)
                {
                    return (AuthenticationOptions)(int)authenticationInternal;
                }
                else
                {
                    return AuthenticationOptions.None;
                }
            }
            set
            {
                // Clearing authentication nulls the column; PAP | CHAP is stored as 3.
                if (value == AuthenticationOptions.None)
                {
                    authenticationInternal = null;
                }
                else
                {
                    authenticationInternal = (long)value;
                }
            }
        }

        /// <summary>
        /// Same rule as HasCarrierOption. With authentication = PAP (1), asking for PAP | CHAP
        /// computes 1 &amp; 3 = 1, which is not 3, so it returns false. None matches only when no
        /// bit is set.
        /// </summary>
        public bool HasAuthenticationOption(AuthenticationOptions ao)
        {
            bool rv = false;

            if (ao == AuthenticationOptions.None)
            {
                if (authentication == AuthenticationOptions.None)
                {
                    rv = true;
                }
            }
            else
            {
                rv = ((authentication & ao) == ao);
            }

            return rv;

        }


    }
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="IXVEVO.Mobile.Data", Name="apndbversion")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class apndbversion : EntityObject {
        /// <summary>
        /// Create a new apndbversion object.
        /// </summary>
        /// <param name="recordindex">Initial value of the recordindex property.</param>
        public static apndbversion Createapndbversion(global::System.Int64 recordindex) {
            // Only the key is set; the script, comment and dataversion columns start null.
            apndbversion apndbversion = new apndbversion();
            apndbversion.recordindex = recordindex;
            return apndbversion;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 recordindex {
            get {
                return this._recordindex;
            }
            set {
                // The same equal-value check as the carrier key, so reassigning the current key
                // raises no events.
                if ((this._recordindex != value)) {
                    this.recordindexChanging(value);
                    this.ReportPropertyChanging("recordindex");
                    this._recordindex = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "recordindex");
                    this.ReportPropertyChanged("recordindex");
                    this.recordindexChanged();
                }
            }
        }
        /// <summary>
        /// recordindex is both the key and the schema version. The context treats the row with the
        /// highest recordindex as current and returns it from VersionDB.
        /// </summary>
        private global::System.Int64 _recordindex;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String connectionmanagerversion {
            get {
                return this._connectionmanagerversion;
            }
            set {
                // VersionCM reads this value back from the latest row.
                this.connectionmanagerversionChanging(value);
                this.ReportPropertyChanging("connectionmanagerversion");
                this._connectionmanagerversion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "connectionmanagerversion");
                this.ReportPropertyChanged("connectionmanagerversion");
                this.connectionmanagerversionChanged();
            }
        }
        private global::System.String _connectionmanagerversion;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String schemaupgradescript {
            get {
                return this._schemaupgradescript;
            }
            set {
                // GetDBUpgradeScripts returns this value, paired with datamigrationscript, for
                // each row newer than the caller's version.
                this.schemaupgradescriptChanging(value);
                this.ReportPropertyChanging("schemaupgradescript");
                this._schemaupgradescript = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "schemaupgradescript");
                this.ReportPropertyChanged("schemaupgradescript");
                this.schemaupgradescriptChanged();
            }
        }
        private global::System.String _schemaupgradescript;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String datamigrationscript {
            get {
                return this._datamigrationscript;
            }
            set {
                // Returned with schemaupgradescript from the same row, so both scripts for one
                // version travel together.
                this.datamigrationscriptChanging(value);
                this.ReportPropertyChanging("datamigrationscript");
                this._datamigrationscript = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "datamigrationscript");
                this.ReportPropertyChanged("datamigrationscript");
                this.datamigrationscriptChanged();
            }
        }
        private global::System.String _datamigrationscript;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String comment {
            get {
                return this._comment;
            }
            set {
                // Free text; nothing in the context reads it.
                this.commentChanging(value);
                this.ReportPropertyChanging("comment");
                this._comment = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "comment");
                this.ReportPropertyChanged("comment");
                this.commentChanged();
            }
        }
        private global::System.String _comment;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> dataversion {
            get {
                return this._dataversion;
            }
            set {
                // A counter that APNDBSavingChanges raises by one on the latest row at each save.
                // That handler treats null as 1 before incrementing.
                this.dataversionChanging(value);
                this.ReportPropertyChanging("dataversion");
                this._dataversion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "dataversion");
                this.ReportPropertyChanged("dataversion");
                this.dataversionChanged();
            }
        }
        /// <summary>
        /// No initializer, so a new version row starts with a null dataversion.
        /// </summary>
        private Nullable<global::System.Int64> _dataversion;
        /// <summary>
        /// The same hook pattern as the carrier entity: with no implementing declaration, these
        /// calls do nothing.
        /// </summary>
        partial void recordindexChanging(global::System.Int64 value);
        partial void recordindexChanged();
        partial void connectionmanagerversionChanging(global::System.String value);
        partial void connectionmanagerversionChanged();
        partial void schemaupgradescriptChanging(global::System.String value);
        partial void schemaupgradescriptChanged();
        partial void datamigrationscriptChanging(global::System.String value);
        partial void datamigrationscriptChanged();
        partial void commentChanging(global::System.String value);
        partial void commentChanged();
        partial void dataversionChanging(Nullable<global::System.Int64> value);
        partial void dataversionChanged();
    }
    
    /// <summary>
    /// There are no comments for cynotroNapEntities in the schema.
    /// </summary>
    public class cynotroNapEntities : ObjectContext {
        #region Constructors
        
        /// <summary>
        /// Initializes a new cynotroNapEntities object using the connection string found in the 'cynotroNapEntities' section of the application configuration file.
        /// </summary>
        public cynotroNapEntities() : 
                base("name=cynotroNapEntities", "cynotroNapEntities") {
            // "name=cynotroNapEntities" makes the base class look up that named connection string
            // in the application configuration. The second argument sets the default container, so
            // entity set names can be used unqualified. Every constructor ends with
            // OnContextCreated, so the save handler is attached however the context is built.
            this.OnContextCreated();
        }
        /// <summary>
        /// Initialize a new cynotroNapEntities object.
        /// </summary>
        public cynotroNapEntities(string connectionString) : 
                base(connectionString, "cynotroNapEntities") {
            // The connection string is used as given instead of being looked up by name.
            this.OnContextCreated();
        }
        /// <summary>
        /// Initialize a new cynotroNapEntities object.
        /// </summary>
        public cynotroNapEntities(EntityConnection connection) : 
                base(connection, "cynotroNapEntities") {
            // Builds the context over an existing EntityConnection supplied by the caller.
            this.OnContextCreated();
        }
        #endregion
        #region ObjectSet Properties
        /// <summary>
        /// There are no comments for cynotroCarriers in the schema.
        /// </summary>
        public ObjectSet<cynotroCarrier> cynotroCarriers {
            get {
                // The set is created on first access and cached for the life of this context, so
                // repeated reads return the same ObjectSet.
                if ((this._cynotroCarriers == null)) {
                    // This string must match the entity set name in the model, the same name the
                    // AddTo method uses.
                    this._cynotroCarriers = base.CreateObjectSet<cynotroCarrier>("cynotroCarriers");
                }
                return this._cynotroCarriers;
            }
        }
        private ObjectSet<cynotroCarrier> _cynotroCarriers;
        /// <summary>
        /// There are no comments for apndbversions in the schema.
        /// </summary>
        public ObjectSet<apndbversion> apndbversions {
            get {
                // Lazily created and cached like cynotroCarriers; VersionDB, VersionData,
                // VersionCM, GetDBUpgradeScripts and APNDBSavingChanges all query through this one
                // set.
                if ((this._apndbversions == null)) {
                    this._apndbversions = base.CreateObjectSet<apndbversion>("apndbversions");
                }
                return this._apndbversions;
            }
        }
        private ObjectSet<apndbversion> _apndbversions;
        /// <summary>
        /// There are no comments for LookupFirmwares in the schema.
        /// </summary>
        public ObjectSet<LookupFirmware> LookupFirmwares {
            get {
                if ((this._LookupFirmwares == null)) {
                    // Created and cached the same way; the LookupFirmware type itself is declared
                    // outside this file.
                    this._LookupFirmwares = base.CreateObjectSet<LookupFirmware>("LookupFirmwares");
                }
                return this._LookupFirmwares;
            }
        }
        private ObjectSet<LookupFirmware> _LookupFirmwares;
        #endregion
        #region AddTo Methods
        /// <summary>
        /// Deprecated Method for adding a new object to the cynotroCarriers EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTohpqCarriers(cynotroCarrier cynotroCarrier) {
            // The entity set name must match the cynotroCarriers name in the model.
            base.AddObject("cynotroCarriers", cynotroCarrier);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the apndbversions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToapndbversions(apndbversion apndbversion) {
            // Uses the same set name string as the apndbversions ObjectSet; the object is added
            // and saved on the next SaveChanges.
            base.AddObject("apndbversions", apndbversion);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the LookupFirmwares EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToLookupFirmwares(LookupFirmware lookupFirmware) {
            // Same string as the LookupFirmwares ObjectSet, so both ways of adding reach the same
            // set.
            base.AddObject("LookupFirmwares", lookupFirmware);
        }
        #endregion

        #region NAP Utility

        public Int64 VersionDB
        {
            get
            {
                // Returns the highest recordindex, or 0 when the table has no rows; with rows 1, 2
                // and 3 it returns 3.
                long rv = 0;

                var dbvq = (from advq in apndbversions orderby advq.recordindex descending select advq.recordindex).Take(1);
                // Count() and First() each send a query to the store; Take(1) limits both to at
                // most one row.
                if (dbvq.Count() > 0)
                {
                    rv = dbvq.First();
                }

                return rv;
            }
        }

        public long VersionData
        {
            get
            {
                // Returns 1 when the table has no rows.
                long rv = 1;

                var dbvq = (from advq in apndbversions orderby advq.recordindex descending select advq).Take(1);

                if (dbvq.Count() > 0)
                {
                    apndbversion dbv = dbvq.First();
                    // Reads dataversion from the row with the highest recordindex, the same row
                    // that APNDBSavingChanges raises on each save.
                    rv = (long)dbv.dataversion;
                }

                return rv;
            }
        }

        public string VersionCM
        {
            get
            {
                // Returns the empty string when the table has no rows; otherwise the latest row's
                // connectionmanagerversion.
                string rv = string.Empty;

                var dbvq = (from advq in apndbversions orderby advq.recordindex descending select advq.connectionmanagerversion).Take(1);
                if (dbvq.Count() > 0)
                {
                    rv = dbvq.First();
                }

                return rv;
            }
        }

        public IEnumerable GetDBUpgradeScripts(Int64 oldVersion)
        {
            // The caller's version must satisfy 0 < oldVersion < VersionDB; anything else throws
            // ArgumentException before the script query is built.
            if (oldVersion <= 0)
            {
                throw new ArgumentException("oldVersion is less than or equal to zero");
            }
            // Reading VersionDB here sends a query to the store. With versions 1 to 5, oldVersion
            // 5 fails this check because there is nothing newer.
            if (oldVersion >= VersionDB)
            {
                throw new ArgumentException("oldVersion must be less than latest db version");
            }

            // Selects rows after oldVersion in ascending recordindex order, each projected to an
            // anonymous pair of its two script strings. With rows 1 to 5 and oldVersion 3, the
            // result holds row 4 then row 5. This is a deferred query: it runs once for Count
            // below and again each time the caller enumerates it, so the context must still be
            // open then.
            var dbvlq = from advq in apndbversions
                        where advq.recordindex > oldVersion
                        orderby advq.recordindex
                        select new { advq.schemaupgradescript, advq.datamigrationscript };

            // The check above already guarantees that the latest row qualifies, so this throws
            // only if the table changes between the two queries.
            if (dbvlq.Count() <= 0)
            {
                throw new APNException("Internal error: should get at least one upgrade script", null);
            }

            // Typed as non-generic IEnumerable over an anonymous type, so callers reach
            // schemaupgradescript and datamigrationscript through reflection or dynamic binding.
            return dbvlq;
        }

        public static bool IsDatabaseExists()
        {
            // Tests only that the file at NapDBFilePath exists; the file is not opened.
            return System.IO.File.Exists(NapDBFilePath);
        }

        public static bool IsReadOnly()
        {
            // Reads the read-only attribute of the same file NapDBFilePath names.
            System.IO.FileInfo fi = new System.IO.FileInfo(NapDBFilePath);
            return fi.IsReadOnly;
        }

        public static String NapDBFilePath
        {
            get
            {
                // Joins the directory of the assembly that contains this class to a fixed file
                // name with a literal backslash, so the database file is expected to sit beside
                // that assembly.
                return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\" + "hpqnap.ext";
            }
        }

        private void OnContextCreated()
        {
            // Attached once per context by each constructor, so every SaveChanges on this context
            // runs APNDBSavingChanges.
            this.SavingChanges += new EventHandler(this.APNDBSavingChanges);
        }

        public void APNDBSavingChanges(object sender, EventArgs e)
        {
            // Picks the row with the highest recordindex, the same row VersionDB and VersionData
            // read.
            var dbvq = (from advq in apndbversions orderby advq.recordindex descending select advq).Take(1);

            // Loading the row through this context makes it tracked, so the change below is picked
            // up like any other edit.
            apndbversion dbv = dbvq.First();
            long newdv = 1;

            // A null dataversion counts as 1, the same default VersionData returns for an empty
            // table.
            if (dbv.dataversion != null)
            {
                newdv = (long)dbv.dataversion;
            }

            // For example, 7 becomes 8, and null becomes 1 + 1 = 2.
            newdv = newdv + 1; // increment

            // The write goes through the property setter, so it is reported to the tracker.
            // Because SavingChanges fires before the context writes, the new number is stored in
            // the same save that triggered it.
            dbv.dataversion = newdv;
        }
        #endregion

    }
}
