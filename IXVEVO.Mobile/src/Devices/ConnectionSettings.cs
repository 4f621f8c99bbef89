/*
 * Converts a connection setup to and from hpSml key-value text. The setup is a provider profile, a
 * network preference, an optional manual network selection, an SMS center and an auto-connect
 * flag. Reading `Sml` rebuilds the text from the fields each time, and the string constructor
 * parses text into fresh fields. When writing, strings that are null or empty are left out, while
 * enum, numeric and boolean values are written as uint. When reading, every field is assigned, so
 * a key missing from the text still overwrites the field. The network selection is packed into a
 * single "plmn,name,dataClass" value.
 */
using System.Runtime.Serialization;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.ProviderProfiles;

namespace IXVEVO.Mobile.Devices
{
    [DataContract]
    internal class ConnectionSettings
    {
        /// <summary>
        /// Keys for the text form; changing any of them breaks reading text saved with the old key.
        /// </summary>
        private const string parameterCountry = "CT";
        private const string parameterCompanyName = "CN";
        private const string parameterProviderName = "PN";
        private const string parameterMno = "MN";
        private const string parameterProfileOrder = "PO";
        private const string parameterOperatorName = "ON";
        private const string parameterApn = "APN";
        private const string parameterUsername = "UN";
        private const string parameterPassword = "PW";
        private const string parameterPrimaryDns = "DN1";
        private const string parameterSecondaryDns = "DN2";
        private const string parameterMccMnc = "MCC";
        private const string parameterNetworkType = "NT";
        private const string parameterFirmware = "FW";
        private const string parameterIpAddressType = "IT";
        private const string parameterIpAddress = "IP";
        private const string parameterSubnetMask = "SM";
        private const string parameterDefaultGateway = "DG";
        private const string parameterIpHeaderCompression = "IH";
        private const string parameterDataCompression = "DC";
        private const string parameterAuthentication = "AU";
        private const string parameterCarrierOptions = "CO";
        private const string parameterOverrides = "OR";
        private const string parameterSmsGateway = "SMG";
        private const string parameterSmsCenter = "SMS";
        private const string parameterNetworkPreference = "NP";
        private const string parameterNetworkSelection = "NS";
        private const string parameterAutoConnect = "AC";
        private const string parameterCustomProfile = "CP";
        private const string parameterDataPass = "DP";

        /// <summary>
        /// Public fields rather than properties; `DataMember` serializes them the same way.
        /// </summary>
        [DataMember]
        public ProviderProfile ProviderProfile;

        [DataMember]
        public NetworkPreferenceClass NetworkPreference;

        /// <summary>
        /// Null means no manual network selection. It is written only when non-null and restored
        /// only from a well-formed three-part value.
        /// </summary>
        [DataMember]
        public NetworkSelectionScanItem NetworkSelection;

        [DataMember]
        public string SmsCenter;

        [DataMember]
        public bool AutoConnect;

        /// <summary>
        /// Rebuilt on each read; there is no cached copy.
        /// </summary>
        public string Sml
        {
            get
            {
                return ConvertToSml();
            }
        }

        public ConnectionSettings()
        {
        }

        /// <summary>
        /// Always creates a new `ProviderProfile`, so after this constructor the profile is
        /// non-null even for empty text.
        /// </summary>
        public ConnectionSettings(string connectionSettingsString)
        {
            ConvertFromSml(connectionSettingsString);
        }

        private string ConvertToSml()
        {
            hpSml hpsml = new hpSml();
            // With no profile, none of the profile keys are written, but network preference and
            // auto-connect still are.
            if (ProviderProfile != null)
            {
                // Strings are written only when non-empty, so null and "" both leave the key out
                // of the text.
                if (!string.IsNullOrEmpty(ProviderProfile.Country))
                {
                    hpsml.Set(parameterCountry, ProviderProfile.Country);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.CompanyName))
                {
                    hpsml.Set(parameterCompanyName, ProviderProfile.CompanyName);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.ProviderName))
                {
                    hpsml.Set(parameterProviderName, ProviderProfile.ProviderName);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.Mno))
                {
                    hpsml.Set(parameterMno, ProviderProfile.Mno);
                }
                // Non-string values are written unconditionally, even when they are zero.
                hpsml.Set(parameterProfileOrder, ProviderProfile.ProfileOrder);
                if (!string.IsNullOrEmpty(ProviderProfile.OperatorName))
                {
                    hpsml.Set(parameterOperatorName, ProviderProfile.OperatorName);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.Apn))
                {
                    hpsml.Set(parameterApn, ProviderProfile.Apn);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.Username))
                {
                    hpsml.Set(parameterUsername, ProviderProfile.Username);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.Password))
                {
                    hpsml.Set(parameterPassword, ProviderProfile.Password);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.PrimaryDns))
                {
                    hpsml.Set(parameterPrimaryDns, ProviderProfile.PrimaryDns);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.SecondaryDns))
                {
                    hpsml.Set(parameterSecondaryDns, ProviderProfile.SecondaryDns);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.MccMnc))
                {
                    hpsml.Set(parameterMccMnc, ProviderProfile.MccMnc);
                }

                // Enums are stored as their numeric value, so renumbering an enum changes the
                // meaning of text that is already saved.
                hpsml.Set(parameterNetworkType, (uint)ProviderProfile.Network);
                if (!string.IsNullOrEmpty(ProviderProfile.Firmware))
                {
                    hpsml.Set(parameterFirmware, ProviderProfile.Firmware);
                }

                hpsml.Set(parameterIpAddressType, (uint)ProviderProfile.IpAddressType);
                if (!string.IsNullOrEmpty(ProviderProfile.IpAddress))
                {
                    hpsml.Set(parameterIpAddress, ProviderProfile.IpAddress);
                }

                if (!string.IsNullOrEmpty(ProviderProfile.SubnetMask))
                {
                    hpsml.Set(parameterSubnetMask, ProviderProfile.SubnetMask);
                }
                if (!string.IsNullOrEmpty(ProviderProfile.DefaultGateway))
                {
                    hpsml.Set(parameterDefaultGateway, ProviderProfile.DefaultGateway);
                }

                hpsml.Set(parameterIpHeaderCompression, (uint)ProviderProfile.IpHeaderCompression);
                hpsml.Set(parameterDataCompression, (uint)ProviderProfile.DataCompression);
                hpsml.Set(parameterAuthentication, (uint)ProviderProfile.Authentication);
                hpsml.Set(parameterCarrierOptions, (uint)ProviderProfile.CarrierOptions);
                if (!string.IsNullOrEmpty(ProviderProfile.Overrides))
                {
                    hpsml.Set(parameterOverrides, ProviderProfile.Overrides);
                }

                if (!string.IsNullOrEmpty(ProviderProfile.SmsGateway))
                {
                    hpsml.Set(parameterSmsGateway, ProviderProfile.SmsGateway);
                }

                // The bool is stored as 1 or 0; reading treats any non-zero value as true.
                hpsml.Set(parameterCustomProfile, (uint)(ProviderProfile.CustomProfile ? 1 : 0));
                hpsml.Set(parameterDataPass, (uint)ProviderProfile.DataPass);
            }

            if (!string.IsNullOrEmpty(SmsCenter))
            {
                hpsml.Set(parameterSmsCenter, SmsCenter);
            }

            hpsml.Set(parameterNetworkPreference, (uint)NetworkPreference);

            if (NetworkSelection != null)
            {
                // For example, Plmn "12345", Name "Net" and a data class with value 4 give
                // "12345,Net,4". A name containing a comma produces more than three parts, so
                // reading logs a warning and drops the selection.
                string networkSelectionStr = NetworkSelection.Plmn + "," + NetworkSelection.Name + "," + (uint)NetworkSelection.DataClass;
                hpsml.Set(parameterNetworkSelection, networkSelectionStr);
            }

            hpsml.Set(parameterAutoConnect, (uint)(AutoConnect ? 1 : 0));

            return hpsml.GetSml();
        }

        private void ConvertFromSml(string connectionSettingsString)
        {
            hpSml hpsml = new hpSml(connectionSettingsString);

            // Every parse starts from a new profile, so nothing from an earlier profile object
            // carries over.
            ProviderProfile = new ProviderProfile();
            ProviderProfile.Country = hpsml.Get(parameterCountry);
            ProviderProfile.CompanyName = hpsml.Get(parameterCompanyName);
            ProviderProfile.ProviderName = hpsml.Get(parameterProviderName);
            ProviderProfile.Mno = hpsml.Get(parameterMno);
            ProviderProfile.ProfileOrder = hpsml.GetUint(parameterProfileOrder);
            ProviderProfile.OperatorName = hpsml.Get(parameterOperatorName);
            ProviderProfile.Apn = hpsml.Get(parameterApn);
            ProviderProfile.Username = hpsml.Get(parameterUsername);
            ProviderProfile.Password = hpsml.Get(parameterPassword);
            ProviderProfile.PrimaryDns = hpsml.Get(parameterPrimaryDns);
            ProviderProfile.SecondaryDns = hpsml.Get(parameterSecondaryDns);
            ProviderProfile.MccMnc = hpsml.Get(parameterMccMnc);
            // These casts do not check that the number is a defined member of the enum; any uint
            // is accepted as is.
            ProviderProfile.Network = (NetworkType)hpsml.GetUint(parameterNetworkType);
            ProviderProfile.Firmware = hpsml.Get(parameterFirmware);
            ProviderProfile.IpAddressType = (IpAddressType)hpsml.GetUint(parameterIpAddressType);
            ProviderProfile.IpAddress = hpsml.Get(parameterIpAddress);
            ProviderProfile.SubnetMask = hpsml.Get(parameterSubnetMask);
            ProviderProfile.DefaultGateway = hpsml.Get(parameterDefaultGateway);
            ProviderProfile.IpHeaderCompression = (IpHeaderCompressionType)hpsml.GetUint(parameterIpHeaderCompression);
            ProviderProfile.DataCompression = (DataCompressionType)hpsml.GetUint(parameterDataCompression);
            ProviderProfile.Authentication = (AuthenticationType)hpsml.GetUint(parameterAuthentication);
            ProviderProfile.CarrierOptions = (CarrierOptionsFlags)hpsml.GetUint(parameterCarrierOptions);
            ProviderProfile.Overrides = hpsml.Get(parameterOverrides);
            ProviderProfile.SmsGateway = hpsml.Get(parameterSmsGateway);
            ProviderProfile.CustomProfile = hpsml.GetUint(parameterCustomProfile) != 0;
            ProviderProfile.DataPass = (DataPassFlags)hpsml.GetUint(parameterDataPass);

            SmsCenter = hpsml.Get(parameterSmsCenter);

            NetworkPreference = (NetworkPreferenceClass)hpsml.GetUint(parameterNetworkPreference);

            string networkSelectionStr = hpsml.Get(parameterNetworkSelection);
            // Cleared first so that a missing, empty or malformed value leaves no selection.
            NetworkSelection = null;
            if (!string.IsNullOrEmpty(networkSelectionStr))
            {
                string[] split = networkSelectionStr.Split(',');
                // Exactly three comma-separated parts are required; any other count logs a warning
                // and leaves the selection null.
                if (split.Length == 3)
                {
                    string plmn = split[0];
                    string name = split[1];
                    DataClassType dataClass = DataClassType.None;
                    uint uintDataClass = 0;
                    // A data class that is not a number falls back to `DataClassType.None` instead
                    // of rejecting the whole selection. For example, "12345,Net,x" restores Plmn
                    // "12345" and Name "Net" with `None`.
                    if (uint.TryParse(split[2], out uintDataClass))
                    {
                        dataClass = (DataClassType)uintDataClass;
                    }

                    // The scan state is not stored in the text, so a restored selection always has
                    // state `None`.
                    NetworkSelection = new NetworkSelectionScanItem(plmn, name, NetworkSelectionScanItemState.None, dataClass);
                }
                else
                {
                    Global.Log.Warning("Unexpected network selection string: " + networkSelectionStr);
                }
            }

            // Any non-zero value counts as true, mirroring the 1/0 written by `ConvertToSml`.
            AutoConnect = hpsml.GetUint(parameterAutoConnect) != 0;
        }
    }
}
