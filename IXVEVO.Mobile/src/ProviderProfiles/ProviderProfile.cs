/*
 * Carries one provider profile's settings as plain mutable properties. A profile can be built
 * empty, from a carrier record of the APN database, or as a copy of another profile.
 * IsEqualExcludingUnsaved compares every setting except the Unsaved flag, so a copy can still
 * match its source after only that flag changes. ToString picks the name that lists display.
 */
using IXVEVO.Mobile.Data;

namespace IXVEVO.Mobile.ProviderProfiles
{
    /// <summary>
    /// The connection settings of one mobile broadband provider profile: built from an APN
    /// database carrier record, copied, or filled in by the user (CustomProfile).
    /// </summary>
    public class ProviderProfile
    {
        public string Country { get; set; }
        public string CompanyName { get; set; }
        public string ProviderName { get; set; }
        public string Mno { get; set; }
        public uint ProfileOrder { get; set; }
        public string OperatorName { get; set; }
        public string Apn { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string PrimaryDns { get; set; }
        public string SecondaryDns { get; set; }
        public string MccMnc { get; set; }
        public NetworkType Network { get; set; }
        public string Firmware { get; set; }
        public IpAddressType IpAddressType { get; set; }
        public string IpAddress { get; set; }
        public string SubnetMask { get; set; }
        public string DefaultGateway { get; set; }
        public IpHeaderCompressionType IpHeaderCompression { get; set; }
        public DataCompressionType DataCompression { get; set; }
        public AuthenticationType Authentication { get; set; }
        public CarrierOptionsFlags CarrierOptions { get; set; }
        public string Overrides { get; set; }
        public string SmsGateway { get; set; }
        public DataPassFlags DataPass { get; set; }
        public bool CustomProfile { get; set; }

        /// <summary>
        /// True while the user's changes to the profile are not saved.
        /// </summary>
        public bool Unsaved { get; set; }

        /// <summary>
        /// Strings start as null and both flags as false. Enums start at their zero value: Gsm,
        /// Automatic, None or Disabled.
        /// </summary>
        public ProviderProfile()
        {
        }

        /// <summary>
        /// A profile holding the carrier record's settings; a missing number reads as 0.
        /// </summary>
        public ProviderProfile(cynotroCarrier carrier)
        {
            // The carrier record must not be null. Its strings are taken as they are, so a missing
            // string stays null.
            Country = carrier.country;
            CompanyName = carrier.companyname;
            ProviderName = carrier.providername;
            Mno = carrier.mno;
            ProfileOrder = (uint)carrier.profileorder.GetValueOrDefault();
            OperatorName = carrier.operatorname;
            Apn = carrier.apn;
            Username = carrier.username;
            Password = carrier.password;
            PrimaryDns = carrier.dns1;
            SecondaryDns = carrier.dns2;
            MccMnc = carrier.mccmnc;
            // A missing number falls back to 0, which casts to Gsm here. Enum casts are not
            // checked, so a number outside the enum is kept as an unnamed value.
            Network = (NetworkType)carrier.networktech.GetValueOrDefault();
            Firmware = carrier.firmware;
            IpAddressType = (IpAddressType)carrier.ipaddresstech.GetValueOrDefault();
            IpAddress = carrier.ipaddress;
            SubnetMask = carrier.subnetmask;
            DefaultGateway = carrier.defaultgateway;
            IpHeaderCompression = (IpHeaderCompressionType)carrier.ipheadercompression.GetValueOrDefault();
            DataCompression = (DataCompressionType)carrier.datacompression.GetValueOrDefault();
            Authentication = (AuthenticationType)carrier.authentication;
            CarrierOptions = (CarrierOptionsFlags)carrier.carrieroptions;
            Overrides = carrier.overrides;
            SmsGateway = carrier.smsgateway;
            // The stored number is read as bits; for example, 3 becomes Active | Registered.
            DataPass = (DataPassFlags)carrier.datapass.GetValueOrDefault();
        }

        /// <summary>
        /// Copies every property, including CustomProfile and Unsaved, which the carrier
        /// constructor never sets. Strings are immutable, so editing the copy's strings never
        /// changes the source.
        /// </summary>
        public ProviderProfile(ProviderProfile profile)
        {
            Country = profile.Country;
            CompanyName = profile.CompanyName;
            ProviderName = profile.ProviderName;
            Mno = profile.Mno;
            ProfileOrder = profile.ProfileOrder;
            OperatorName = profile.OperatorName;
            Apn = profile.Apn;
            Username = profile.Username;
            Password = profile.Password;
            PrimaryDns = profile.PrimaryDns;
            SecondaryDns = profile.SecondaryDns;
            MccMnc = profile.MccMnc;
            Network = profile.Network;
            Firmware = profile.Firmware;
            IpAddressType = profile.IpAddressType;
            IpAddress = profile.IpAddress;
            SubnetMask = profile.SubnetMask;
            DefaultGateway = profile.DefaultGateway;
            IpHeaderCompression = profile.IpHeaderCompression;
            DataCompression = profile.DataCompression;
            Authentication = profile.Authentication;
            CarrierOptions = profile.CarrierOptions;
            Overrides = profile.Overrides;
            SmsGateway = profile.SmsGateway;
            DataPass = profile.DataPass;
            CustomProfile = profile.CustomProfile;
            Unsaved = profile.Unsaved;
        }

        /// <summary>
        /// True when both are null, or when every setting but Unsaved is the same.
        /// </summary>
        public static bool IsEqualExcludingUnsaved(ProviderProfile a, ProviderProfile b)
        {
            // When either side is null the other decides: both null gives true, and exactly one
            // null gives false.
            if (a == null || b == null)
            {
                return a == b;
            }
            // Strings compare by value, and null differs from an empty string. A property added to
            // the class must be added here too, or differences in it will go unnoticed.
            return a.Country == b.Country && a.CompanyName == b.CompanyName && a.ProviderName == b.ProviderName &&
                a.Mno == b.Mno && a.ProfileOrder == b.ProfileOrder && a.OperatorName == b.OperatorName &&
                a.Apn == b.Apn && a.Username == b.Username && a.Password == b.Password &&
                a.PrimaryDns == b.PrimaryDns && a.SecondaryDns == b.SecondaryDns && a.MccMnc == b.MccMnc &&
                a.Network == b.Network && a.Firmware == b.Firmware && a.IpAddressType == b.IpAddressType &&
                a.IpAddress == b.IpAddress && a.SubnetMask == b.SubnetMask && a.DefaultGateway == b.DefaultGateway &&
                a.IpHeaderCompression == b.IpHeaderCompression && a.DataCompression == b.DataCompression &&
                a.Authentication == b.Authentication && a.CarrierOptions == b.CarrierOptions &&
                a.Overrides == b.Overrides && a.SmsGateway == b.SmsGateway && a.DataPass == b.DataPass &&
                a.CustomProfile == b.CustomProfile;
        }

        /// <summary>
        /// The profile's name as lists show it: the operator name, or the provider name when the
        /// profile has none.
        /// </summary>
        public override string ToString()
        {
            // An empty operator name counts as missing, so "" falls back to ProviderName, which
            // may itself be null or empty.
            return string.IsNullOrEmpty(OperatorName) ? ProviderName : OperatorName;
        }
    }
}
