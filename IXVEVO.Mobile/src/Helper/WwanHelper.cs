/*
 * Static helpers for wireless WAN modules. They map mobile country codes to two-letter country
 * codes and turn session states and data classes into localized display strings. For each module
 * type they also supply driver minimum versions, driver file paths, settings-based driver
 * locations and driver version checks. GetWwanDeviceDriver and CheckDrivers switch over ModuleType
 * and pass a driver path and a minimum version to CheckDriver, which reads the file's version,
 * compares it and reports the found version through a ref string. Driver paths are built once,
 * when the class initializes, from the Windows directory. CanQueryDevice and the WMI modem query
 * read state from a Wwan device object; the class keeps no state of its own between calls.
 */
namespace IXVEVO.Mobile.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Management;
    using System.Windows;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using IXVEVO.Mobile.Diagnostics;
    using IXVEVO.Mobile.Properties;
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Resource.Properties;

    using ModuleType = IXVEVO.Mobile.Devices.Wwan.ModuleType;
    using ActivationSessionState = IXVEVO.Mobile.Devices.Wwan.ActivationSessionState;
    using OmaDmSessionState = IXVEVO.Mobile.Devices.Wwan.OmaDmSessionState;

    /// <summary>
    /// Helper class for WWAN features.
    /// </summary>
    public static class WwanHelper
    {
        /// <summary>
        /// Constant for Verizon WWAN service provider.
        /// </summary>
        public const string Verizon = "Verizon Wireless";

        /// <summary>
        /// Constant for Sprint WWAN service provider.
        /// </summary>
        public const string Sprint = "Sprint";

        /// <summary>
        /// Constant for IXVEVO DataPass WWAN service provider.
        /// </summary>
        public const string DataPass = "IXVEVO DataPass";

        /// <summary>
        /// Constant for IXVEVO Mobile Connect WWAN service provider.
        /// </summary>
        public const string MobileConnect = "IXVEVO Mobile Connect";

        /// <summary>
        /// Constant for AT&amp;T WWAN service provider.
        /// </summary>
        public const string ATandT = "AT&T";

        /// <summary>
        /// Length of a International Subscriber Identity (called IMSI in 3GPP).
        /// </summary>
        public const int ImsiLength = 15;

        /// <summary>
        /// Length of an Integrated Circuit Card ID (called ICCID in 3GPP).
        /// </summary>
        public const int IccidLength = 19;

        /// <summary>
        /// Length of a Mobile Equipment ID (called MEID in 3GPP).
        /// </summary>
        public const int MeidLength = 14;

        /// <summary>
        /// Length of a International Mobile Equipment Identifier (called IMEI in 3GPP).
        /// </summary>
        public const int ImeiLength = 15;

        /// <summary>
        /// Length of a Electronic Serial Number of an Evolution-Data Optimized, EV-DO, device (called ESN or MIN2 in 3GPP2).
        /// </summary>
        public const int EsnLength = 8;

        /// <summary>
        /// Length of a Mobile Device Number (called MDN in 3GPP2).
        /// </summary>
        public const int MdnLength = 10;

        /// <summary>
        /// Length of a Mobile Subscriber ID Number (called MIN in 3GPP2).
        /// </summary>
        public const int MinLength = 10;

        /// <summary>
        /// Length of a Master Subsidy Lock (called MSL in 3GPP2).
        /// </summary>
        public const int MslLength = 6;

        /// <summary>
        /// Length of a Service Provider Code.
        /// </summary>
        public const int SpcLength = 6;

        /// <summary>
        /// GSM/UMTS PIN length min range
        /// </summary>
        public const int PinMinLength = 4;

        /// <summary>
        /// GSM/UMTS PIN length max range
        /// </summary>
        public const int PinMaxLength = 8;

        /// <summary>
        /// Registry Key to attempt to find Gobi1000 driver installed.
        /// </summary>
        public const string HKLMRegistryKeyToSearchIfGobi1000DriverIsInstalled = @"SOFTWARE\Classes\Installer\Products";

        /// <summary>
        /// Registry Attribute to check to see if Gobi1000 driver installed.
        /// </summary>
        public const string RegistryAttributeNameToCheckIfGobi1000DriverIsInstalled = "ProductName";

        /// <summary>
        /// Registr Attribute value to check to see if Gobi1000 driver installed.
        /// </summary>
        public const string RegistryAttributeValueExistsIfGobi1000DriverIsInstalled = "Qualcomm Gobi Driver Package for IXVEVO";

        /// <summary>
        /// Field initializers run in textual order, so dsc must stay declared above
        /// Gobi1000DriverPathAndFileName; if it were moved below, it would still hold '\0' when
        /// that path is concatenated.
        /// </summary>
        private static char dsc = Path.DirectorySeparatorChar;

        /// <summary>
        /// Each driver below has a file name, a minimum version string and a full path. CheckDriver
        /// parses the minimum version with System.Version, so it must stay two to four
        /// dot-separated numbers; otherwise the parse throws and the driver counts as missing.
        /// </summary>
        public static string EricssonMobileBroadbandDriverFileName = "EricssonMobileBroadband.dll";
        public static string EricssonMobileBroadbandDriverMinVersion = "6.1.24.4";
        /// <summary>
        /// This minimum is used only for EMP5321. The other module types that read the same file
        /// use the value above, so one file is held to two different thresholds depending on the
        /// module.
        /// </summary>
        public static string EricssonMobileBroadbandDriverMinVersion_5321 = "6.5.1.3";
        /// <summary>
        /// The path is computed once, when the class initializes, so assigning a new file name to
        /// the field above later does not change it. If WinDir is not defined,
        /// ExpandEnvironmentVariables leaves the text %WinDir% unchanged and the path becomes a
        /// relative one under a folder of that literal name.
        /// </summary>
        public static string EricssonMobileBroadbandDriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), EricssonMobileBroadbandDriverFileName);

        public static string Gobi1000DriverFileName = "CaldeRixBroadbandVersion.dll";
        /// <summary>
        /// CheckDriver checks this minimum against the file at Gobi1000DriverPathAndFileName.
        /// CheckDrivers also requires a matching registry product entry for this module type, while
        /// GetWwanDeviceDriver reads only the file.
        /// </summary>
        public static string Gobi1000DriverDriverminVersion = "2.0.0.6";
        /// <summary>
        /// Windows directory, then CYNOTRO, Multi-WWAN and Drivers. Gobi1000 is the only driver not
        /// placed directly in the Windows directory.
        /// </summary>
        public static string Gobi1000DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%") + dsc + @"CYNOTRO"
            + dsc + @"Multi-WWAN" + dsc + @"Drivers", Gobi1000DriverFileName);

        public static string HuaweiMU736DriverFileName = "HP_HSPA.dll";
        public static string HuaweiMU736DriverMinVersion = "1.0.0.15";
        /// <summary>
        /// Like every path except the one above, this sits directly in the Windows directory.
        /// </summary>
        public static string HuaweiMU736DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), HuaweiMU736DriverFileName);

        public static string HuaweiME936DriverFileName = "HP_lt4110.dll";
        /// <summary>
        /// This is a multi-digit, four-part minimum; comparison in CheckDriver is numeric per part,
        /// so 12.1803.7.10 passes it because 10 &gt; 4.
        /// </summary>
        public static string HuaweiME936DriverMinVersion = "12.1803.7.4";
        public static string HuaweiME936DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), HuaweiME936DriverFileName);

        public static string Gobi2000DriverFileName = "Gobi2000Version.dll";
        public static string Gobi2000DriverDriverminVersion = "1.1.170.0";
        public static string Gobi2000DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), Gobi2000DriverFileName);

        public static string Gobi3000DriverFileName = "HPun2430version.dll";
        public static string Gobi3000DriverDriverminVersion = "1.0.0.7";
        public static string Gobi3000DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), Gobi3000DriverFileName);

        public static string GobiLTEDriverFileName = "HP_Installer_Dll.dll";
        /// <summary>
        /// GobiLTE and GobiLTE_VZW share this value. Every switch in this class treats those two
        /// module types alike except GobiModemName, which gives each one its own name.
        /// </summary>
        public static string GobiLTEDriverDriverminVersion = "2.6.21.910";
        public static string GobiLTEDriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), GobiLTEDriverFileName);

        public static string HuaweiME906EDriverFileName = "HP_LTE.dll";
        public static string HuaweiME906EDriverDriverminVersion = "1.0.0.16";
        public static string HuaweiME906EDriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), HuaweiME906EDriverFileName);

        public static string Gobi5000DriverFileName = "HPlt4111Version.dll";
        public static string Gobi5000DriverDriverMinVersion = "2.20.1301.0";
        public static string Gobi5000DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), Gobi5000DriverFileName);

        public static string Gobi5002DriverFileName = "HP_lt4211.dll";
        /// <summary>
        /// NA_1_S3 uses this file and minimum, and WW_1_S3 uses the pair below; no other module
        /// type reads either.
        /// </summary>
        public static string Gobi5002DriverDriverMinVersion = "1.0.1.2";
        public static string Gobi5002DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), Gobi5002DriverFileName);

        public static string Gobi5003DriverFileName = "HP_lt4120.dll";
        public static string Gobi5003DriverDriverMinVersion = "1.0.1.4";
        public static string Gobi5003DriverPathAndFileName =
            Path.Combine(Environment.ExpandEnvironmentVariables("%WinDir%"), Gobi5003DriverFileName);

        /// <summary>
        /// Keys are three-digit mobile country codes held as strings, and values are ISO 3166-1
        /// alpha-2 country codes. Several keys map to one country; for example 310 through 316 all
        /// map to US. The default string comparer is ordinal and case-sensitive, so "310" finds US
        /// while " 310" or "0310" find nothing. A repeated key would make Add throw while the class
        /// initializes, so every key must stay unique.
        /// </summary>
        private static readonly Dictionary<string, string> _mccToIsoAlpha2Mapping = new Dictionary<string, string>
        {
            { "607", "GM" },
            { "746", "SR" },
            { "310", "US" },
            { "622", "TD" },
            { "421", "YE" },
            { "419", "KW" },
            { "218", "BA" },
            { "617", "MU" },
            { "350", "BM" },
            { "647", "RE" },
            { "621", "NG" },
            { "635", "RW" },
            { "650", "MW" },
            { "257", "BY" },
            { "535", "GU" },
            { "636", "ET" },
            { "338", "JM" },
            { "422", "OM" },
            { "426", "BH" },
            { "614", "NE" },
            { "282", "GE" },
            { "297", "ME" },
            { "710", "NI" },
            { "547", "PF" },
            { "432", "IR" },
            { "543", "WF" },
            { "514", "TL" },
            { "440", "JP" },
            { "624", "CM" },
            { "413", "LK" },
            { "225", "VA" },
            { "653", "SZ" },
            { "278", "MT" },
            { "633", "SC" },
            { "244", "FI" },
            { "441", "JP" },
            { "332", "VI" },
            { "402", "BT" },
            { "454", "HK" },
            { "288", "FO" },
            { "401", "KZ" },
            { "228", "CH" },
            { "528", "BN" },
            { "629", "CG" },
            { "603", "DZ" },
            { "368", "CU" },
            { "213", "AD" },
            { "714", "PA" },
            { "649", "NA" },
            { "330", "PR" },
            { "235", "GB" },
            { "208", "FR" },
            { "214", "ES" },
            { "418", "IQ" },
            { "436", "TJ" },
            { "272", "IE" },
            { "363", "AW" },
            { "537", "PG" },
            { "730", "CL" },
            { "520", "TH" },
            { "618", "LR" },
            { "534", "MP" },
            { "283", "AM" },
            { "452", "VN" },
            { "284", "BG" },
            { "609", "MR" },
            { "536", "NR" },
            { "276", "AL" },
            { "606", "LY" },
            { "605", "TN" },
            { "620", "GH" },
            { "222", "IT" },
            { "362", "CW" },
            { "438", "TM" },
            { "370", "DO" },
            { "206", "BE" },
            { "648", "ZW" },
            { "626", "ST" },
            { "270", "LU" },
            { "202", "GR" },
            { "530", "NZ" },
            { "470", "BD" },
            { "416", "JO" },
            { "346", "KY" },
            { "611", "GN" },
            { "460", "CN" },
            { "414", "MM" },
            { "313", "US" },
            { "657", "ER" },
            { "455", "MO" },
            { "549", "WS" },
            { "293", "SI" },
            { "280", "CY" },
            { "354", "MS" },
            { "642", "BI" },
            { "466", "TW" },
            { "550", "FM" },
            { "510", "ID" },
            { "651", "LS" },
            { "748", "UY" },
            { "420", "SA" },
            { "286", "TR" },
            { "552", "PW" },
            { "655", "ZA" },
            { "604", "MA" },
            { "456", "KH" },
            { "262", "DE" },
            { "643", "MZ" },
            { "545", "KI" },
            { "294", "MK" },
            { "290", "GL" },
            { "430", "AE" },
            { "372", "HT" },
            { "738", "GY" },
            { "240", "SE" },
            { "732", "CO" },
            { "260", "PL" },
            { "525", "SG" },
            { "639", "KE" },
            { "374", "TT" },
            { "314", "US" },
            { "628", "GA" },
            { "348", "VG" },
            { "740", "EC" },
            { "602", "EG" },
            { "406", "IN" },
            { "250", "RU" },
            { "246", "LT" },
            { "632", "GW" },
            { "546", "NC" },
            { "706", "SV" },
            { "302", "CA" },
            { "340", "MQ" },
            { "412", "AF" },
            { "616", "BJ" },
            { "248", "EE" },
            { "266", "GI" },
            { "608", "SN" },
            { "312", "US" },
            { "212", "MC" },
            { "742", "GF" },
            { "424", "AE" },
            { "551", "MH" },
            { "515", "PH" },
            { "429", "NP" },
            { "505", "AU" },
            { "308", "PM" },
            { "315", "US" },
            { "232", "AT" },
            { "405", "IN" },
            { "437", "KG" },
            { "259", "MD" },
            { "652", "BW" },
            { "226", "RO" },
            { "638", "DJ" },
            { "292", "SM" },
            { "627", "GQ" },
            { "702", "BZ" },
            { "541", "VU" },
            { "428", "MN" },
            { "610", "ML" },
            { "716", "PE" },
            { "247", "LV" },
            { "613", "BF" },
            { "646", "MG" },
            { "623", "CF" },
            { "434", "UZ" },
            { "255", "UA" },
            { "234", "GB" },
            { "619", "SL" },
            { "502", "MY" },
            { "708", "HN" },
            { "364", "BS" },
            { "734", "VE" },
            { "352", "GD" },
            { "634", "SD" },
            { "712", "CR" },
            { "230", "CZ" },
            { "704", "GT" },
            { "544", "AS" },
            { "450", "KR" },
            { "358", "LC" },
            { "268", "PT" },
            { "242", "NO" },
            { "630", "CD" },
            { "641", "UG" },
            { "311", "US" },
            { "415", "LB" },
            { "744", "PY" },
            { "360", "VC" },
            { "615", "TG" },
            { "376", "TC" },
            { "400", "AZ" },
            { "625", "CV" },
            { "645", "ZM" },
            { "425", "IL" },
            { "219", "HR" },
            { "366", "DM" },
            { "542", "FJ" },
            { "724", "BR" },
            { "274", "IS" },
            { "555", "NU" },
            { "637", "SO" },
            { "365", "AI" },
            { "612", "CI" },
            { "736", "BO" },
            { "640", "TZ" },
            { "539", "TO" },
            { "220", "RS" },
            { "356", "KN" },
            { "404", "IN" },
            { "417", "SY" },
            { "457", "LA" },
            { "467", "KP" },
            { "540", "SB" },
            { "316", "US" },
            { "427", "QA" },
            { "631", "AO" },
            { "750", "FK" },
            { "431", "AE" },
            { "722", "AR" },
            { "238", "DK" },
            { "295", "LI" },
            { "410", "PK" },
            { "342", "BB" },
            { "231", "SK" },
            { "654", "KM" },
            { "548", "CK" },
            { "472", "MV" },
            { "461", "CN" },
            { "204", "NL" },
            { "334", "MX" },
            { "216", "HU" },
            { "344", "AG" },
         };

        /// <summary>
        /// Finds the first TwoIsoissuerIdentifierNumber alpha number from a MCC value.
        /// </summary>
        /// <param name="mcc">Mobile country code contained in the IMSI.</param>
        /// <returns>A TwoIssuerIdentifierNumber value or null.</returns>
        public static string IsoAlpha2FromMcc(string mcc)
        {
            // NullProxy lets a null mcc be written to the trace before the argument check runs.
            Global.Log.TraceIn("mcc={0}", StringHelper.NullProxy(mcc));
            string isoAlpha2 = null;

            try
            {
                // A null mcc throws inside the try, and the catch below logs it and lets the
                // method return null. Callers therefore get null both for null input and for a
                // code missing from the table, and never an exception.
                if (null == mcc)
                {
                    throw new ArgumentNullException(@"mcc");
                }

                // ContainsKey guards the indexer, which would throw KeyNotFoundException for an
                // unknown key. For example, "999" is not a key, so isoAlpha2 stays null.
                if (_mccToIsoAlpha2Mapping.ContainsKey(mcc))
                {
                    isoAlpha2 = _mccToIsoAlpha2Mapping[mcc];
                }
            }
            catch (Exception e)
            {
                // Only the message is logged and the exception is not rethrown, so execution
                // continues to the trace and return below.
                Global.Log.Error("Exception: {0}", e.Message);
            }

            // The trace shows the same value that is returned, with NullProxy standing in for
            // null.
            Global.Log.TraceOut("Returning: {0}", StringHelper.NullProxy(isoAlpha2));
            return isoAlpha2;
        }

        /// <summary>
        /// Returns true if the provider name is Data Pass or Mobile Connect.
        /// </summary>
        /// <param name="str">A string.</param>
        /// <returns>True if the string matches provider name of IXVEVO DatPass or IXVEVO Mobile Connect.</returns>
        /// <remarks>
        /// IXVEVO DataPass = IXVEVO Mobile Connect
        /// </remarks>
        public static bool IsDataPass(string str)
        {
            // DataPass must match exactly, while Mobile Connect only has to be a prefix, so names
            // with suffixes after "IXVEVO Mobile Connect" also count. The comparisons are
            // case-sensitive and ordinal.
            return null != str && (DataPass == str || str.StartsWith(MobileConnect));
        }

        /// <summary>
        /// Return a localized string for the activation session state.
        /// </summary>
        /// <param name="activationSessionState">A WWAN Activation Session State.</param>
        /// <returns>The localized name for the given WWAN Activation Session State.</returns>
        public static string GetActivationSessionStateString(ActivationSessionState activationSessionState)
        {
            // Wwan.ActivationSessionStateString supplies the localized name; a null or empty
            // result is taken to mean that no name exists for this value.
            string localizedActivationSessionStateString = Wwan.ActivationSessionStateString(activationSessionState);

            if (string.IsNullOrEmpty(localizedActivationSessionStateString))
            {
                // The fallback formats the raw enum value as an unsigned number into a resource
                // template, passed as argument {0}, so an unnamed state still shows a
                // distinguishable number instead of nothing.
                localizedActivationSessionStateString = string.Format(
                    Resource.Properties.Strings.ActivationDialogUnknownActivationSessionState,
                    (uint)activationSessionState);
            }

            return localizedActivationSessionStateString;
        }

        /// <summary>
        /// Return a localized string for the OMA DM session state.
        /// </summary>
        /// <param name="omadmSessionState">A WWAN OMA DM activation state.</param>
        /// <returns>Returns the localized name for the given WWAN OMA DM activation state.</returns>
        public static string GetOmaDmSessionStateString(OmaDmSessionState omadmSessionState)
        {
            // Works like GetActivationSessionStateString: look up the name first, then fall back
            // to a resource template with the numeric value when the lookup gives null or empty.
            string localizedOmaDmSessionStateString = Wwan.OmaDmSessionStateString(omadmSessionState);

            if (string.IsNullOrEmpty(localizedOmaDmSessionStateString))
            {
                // The number goes into the template as argument {0}; for example, an unnamed state
                // with value 7 is shown through the template with 7 in place of {0}.
                localizedOmaDmSessionStateString = string.Format(
                    Resource.Properties.Strings.ActivationDialogUnknownOmadmSessionState,
                    (uint)omadmSessionState);
            }

            return localizedOmaDmSessionStateString;
        }

        /// <summary>
        /// This function is specifically implemented for the ModuleType to start with.
        /// </summary>
        /// <param name="moduleType">Module Type</param>
        /// <returns>Recommended minimum driver version required.</returns>
        public static string GetWwanDeviceDriverMinVersion(ModuleType moduleType)
        {
            // The initial empty string is never returned, because each case assigns a version and
            // any other module type throws.
            string driverVersion = "";
            // This switch must cover the same module types as GetWwanDeviceDriver,
            // GetDeviceDriverLocation and CheckDrivers. A module type added to ModuleType but not
            // here falls into default and throws.
            switch (moduleType)
            {
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    driverVersion = Gobi5003DriverDriverMinVersion;
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                    driverVersion = Gobi5002DriverDriverMinVersion;
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME936:
                    driverVersion = HuaweiME936DriverMinVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWMU736:
                    driverVersion = HuaweiMU736DriverMinVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                    driverVersion = HuaweiME906EDriverDriverminVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                    driverVersion = Gobi5000DriverDriverMinVersion;
                    break;
                // Two module types share one minimum here, matching how they share one driver file
                // in GetWwanDeviceDriver.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                    driverVersion = GobiLTEDriverDriverminVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                    driverVersion = Gobi1000DriverDriverminVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                    driverVersion = Gobi2000DriverDriverminVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                    driverVersion = Gobi3000DriverDriverminVersion;
                    break;
                // These module types share one driver file and one minimum. EMP5321 below reads
                // the same file but is held to a higher minimum.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5521:
                    driverVersion = EricssonMobileBroadbandDriverMinVersion;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5321:
                    driverVersion = EricssonMobileBroadbandDriverMinVersion_5321;
                    break;
                default:
                    // Nothing in this method catches the exception, so an unlisted module type
                    // reaches the caller as an ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(
                        string.Format("Unhandled module type {0} passed to GetWwanDeviceDriverMinVersion", moduleType.ToString()));
            }

            return driverVersion;
        }

        /// <summary>
        /// This function returns the Device Driver Currently installed in system.
        /// </summary>
        /// <param name="moduleType">module Type</param>
        /// <returns>a String with driver version or "0.0.0.0" if driver not found</returns>
        public static string GetWwanDeviceDriver(ModuleType moduleType)
        {
            // CheckDriver sets versionInfo through its ref parameter on every path: file found,
            // file missing or exception. This empty string is therefore replaced for every module
            // type the switch handles.
            string driverVersion = "";
            switch (moduleType)
            {
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    CheckDriver(Gobi5003DriverPathAndFileName, Gobi5003DriverDriverMinVersion, ref driverVersion);
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                    CheckDriver(Gobi5002DriverPathAndFileName, Gobi5002DriverDriverMinVersion, ref driverVersion);
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME936:
                    CheckDriver(HuaweiME936DriverPathAndFileName, HuaweiME936DriverMinVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWMU736:
                    CheckDriver(HuaweiMU736DriverPathAndFileName, HuaweiMU736DriverMinVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                    CheckDriver(HuaweiME906EDriverPathAndFileName, HuaweiME906EDriverDriverminVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                    CheckDriver(Gobi5000DriverPathAndFileName, Gobi5000DriverDriverMinVersion, ref driverVersion);
                    break;
                // Unlike CheckDrivers, no registry check is made for this module type here; only
                // the file's version is read.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                    CheckDriver(Gobi1000DriverPathAndFileName, Gobi1000DriverDriverminVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                    CheckDriver(Gobi2000DriverPathAndFileName, Gobi2000DriverDriverminVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                    CheckDriver(Gobi3000DriverPathAndFileName, Gobi3000DriverDriverminVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                    CheckDriver(GobiLTEDriverPathAndFileName, GobiLTEDriverDriverminVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5521:
                    CheckDriver(EricssonMobileBroadbandDriverPathAndFileName, EricssonMobileBroadbandDriverMinVersion, ref driverVersion);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5321:
                    CheckDriver(EricssonMobileBroadbandDriverPathAndFileName, EricssonMobileBroadbandDriverMinVersion_5321, ref driverVersion);
                    break;
                // An unlisted module type throws to the caller; no version string is produced.
                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format("Unhandled module type {0} passed to GetWwanDeviceDriver", moduleType.ToString()));
            }
            return driverVersion;
        }

        /// <summary>
        /// Validates if can query the device by checking device state.
        /// </summary>
        /// <param name="device">The current WWAN device.</param>
        /// <returns>True if can query device.</returns>
        public static bool CanQueryDevice(IXVEVO.Mobile.Devices.Wwan device)
        {
            // A device starts out as queryable. The switch can only clear this flag, and the power
            // check afterwards can only clear it further.
            bool canQuery = true;

            // device must not be null: reading State on a null reference throws
            // NullReferenceException, which this method does not catch.
            switch (device.State)
            {
                // Absent, disabled, powered-off, initializing and error states all block queries,
                // as do the transient states listed below them.
                case DeviceState.Unknown:
                case DeviceState.NotPresent:
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.DisabledByMobilityCenter:
                case DeviceState.SystemPowerDown:
                case DeviceState.Initializing:
                case DeviceState.GeneralModuleException:
                case IXVEVO.Mobile.Devices.DeviceState.GeneralSimException:

                // Internal / Transient states
                case DeviceState.FirmwareSwitching:
                case DeviceState.InternalActivation:
                    canQuery = false;
                    break;
                // These states, and any DeviceState value not named in the switch, leave canQuery
                // true. A new state added to the enum is therefore treated as queryable unless it
                // is listed above.
                case DeviceState.On:
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.Disconnected:
                case DeviceState.Connected:
                case DeviceState.SimNetworkReject:
                case DeviceState.NotActivated:
                case DeviceState.Activation:
                default:
                    break;
            }

            // Even an allowed state gives false when device.Power is false; for example, a
            // Connected device whose Power is false cannot be queried.
            if (canQuery && !device.Power)
            {
                canQuery = false;
            }

            return canQuery;
        }

        /// <summary>
        /// Get the device driver location
        /// </summary>
        /// <param name="deviceType">Type of the device: Gobi1000, Gobi2000, Gobi3000, Ericsson</param>
        /// <returns>path of the devices driver</returns>
        public static string GetDeviceDriverLocation(IXVEVO.Mobile.Devices.Wwan.ModuleType deviceType)
        {
            // string.Empty is never returned, because each case assigns a setting and default
            // throws.
            string location = string.Empty;

            switch(deviceType)
            {
                // Locations come from the application settings in Properties.General.Default and
                // are returned exactly as stored; this method does not check that the folder
                // exists.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                    location = Properties.General.Default.DeviceDriversLocation_Gobi1000;
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                    location = Properties.General.Default.DeviceDriversLocation_Gobi2000;
                    break;

                // All these module types share the single setting named for Gobi3000, unlike the
                // driver file checks, where each of them has its own file and minimum.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    location = Properties.General.Default.DeviceDriversLocation_Gobi3000;
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5521:
                    location = Properties.General.Default.DeviceDriversLocation_Ericsson;
                    break;
                // EMP5321 has its own location setting, in line with its separate minimum version.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5321:
                    location = Properties.General.Default.DeviceDriversLocation_Ericsson5321;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME936:
                    location = Properties.General.Default.DeviceDriversLocation_HWME936;
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWMU736:
                    location = Properties.General.Default.DeviceDriversLocation_HWMU736;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format("Unhandled module type {0} passed to GetDeviceDriverLocation", deviceType.ToString()));
            }

            return location;
        }

        /// <summary>
        /// Check if the driver is we need is available
        /// </summary>
        /// <param name="deviceType">Wwan device type</param>
        /// <param name="versionInfo">Version info</param>
        /// <returns>True if drivers exist with the expected versions; otherwise false.</returns>
        public static bool CheckDrivers(ModuleType deviceType, ref string versionInfo)
        {
            Global.Log.TraceIn();

            // There is no default case. An unlisted module type leaves validDriver false and
            // versionInfo unchanged, whereas the other per-module switches in this class throw.
            bool validDriver = false;
            switch (deviceType)
            {
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    validDriver = CheckDriver(Gobi5003DriverPathAndFileName, Gobi5003DriverDriverMinVersion, ref versionInfo);
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                    validDriver = CheckDriver(Gobi5002DriverPathAndFileName, Gobi5002DriverDriverMinVersion, ref versionInfo);
                    break;
                // For this module type a passing file version is not enough; the registry must
                // also hold a product entry whose ProductName equals the expected package name.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                    validDriver = CheckDriver(Gobi1000DriverPathAndFileName, Gobi1000DriverDriverminVersion, ref versionInfo);
                    Global.Log.Verbose("CheckDriver - significant file - return: " + validDriver.ToString());
                    // The registry search runs only when the file check passed, so validDriver
                    // ends true only if both pass. versionInfo keeps the file's version even when
                    // the registry check then fails.
                    if (validDriver)
                    {
                        // Searches the subkeys under the installer products key for a ProductName
                        // attribute holding the package name; how the subkeys are walked is up to
                        // RegistryHelper.
                        validDriver = RegistryHelper.SearchSubkeysForAttributeWithSpecificValue(HKLMRegistryKeyToSearchIfGobi1000DriverIsInstalled,
                            RegistryAttributeNameToCheckIfGobi1000DriverIsInstalled,
                            RegistryAttributeValueExistsIfGobi1000DriverIsInstalled);
                        Global.Log.Verbose("SearchSubkeysForAttributeWithSpecificValue - registry - return: " + validDriver.ToString());
                    }
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                    validDriver = CheckDriver(Gobi2000DriverPathAndFileName, Gobi2000DriverDriverminVersion, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                    validDriver = CheckDriver(Gobi3000DriverPathAndFileName, Gobi3000DriverDriverminVersion, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                    validDriver = CheckDriver(GobiLTEDriverPathAndFileName, GobiLTEDriverDriverminVersion, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                    validDriver = CheckDriver(HuaweiME906EDriverPathAndFileName, HuaweiME906EDriverDriverminVersion, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                    validDriver = CheckDriver(Gobi5000DriverPathAndFileName, Gobi5000DriverDriverMinVersion, ref versionInfo);
                    break;

                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3607_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_850:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP3307_900:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5521:
                    validDriver = CheckDriver(EricssonMobileBroadbandDriverPathAndFileName, EricssonMobileBroadbandDriverMinVersion, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.EMP5321:
                    validDriver = CheckDriver(EricssonMobileBroadbandDriverPathAndFileName, EricssonMobileBroadbandDriverMinVersion_5321, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME936:
                    validDriver = CheckDriver(HuaweiME936DriverPathAndFileName, HuaweiME936DriverMinVersion, ref versionInfo);
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWMU736:
                    validDriver = CheckDriver(HuaweiMU736DriverPathAndFileName, HuaweiMU736DriverMinVersion, ref versionInfo);
                    break;
            }

            // The trace reports only the pass or fail result; the found version is already in
            // versionInfo for the caller.
            Global.Log.TraceOut("isValid = " + validDriver.ToString());
            return validDriver;
        }

        /// <summary>
        /// Check if the driver is we need is available
        /// Using file properties to look for driver version.
        /// </summary>
        /// <param name="fileName">string name of the file to check.</param>
        /// <param name="minDriverVersion">minimum verion</param>
        /// <param name="versionInfo">version of the file</param>
        /// <returns>True if drive exists with expected version; otherwise false.</returns>
        public static bool CheckDriver(string fileName, string minDriverVersion, ref string versionInfo)
        {
            // validDriver starts false and becomes true only when the file exists, its version
            // parses and that version is at least minDriverVersion.
            bool validDriver = false;
            try
            {
                if (File.Exists(fileName))
                {
                    // FileInfo here is the Diagnostics helper, not System.IO.FileInfo. Its string
                    // must parse as a System.Version, that is two to four dot-separated
                    // non-negative numbers, or the constructor throws into the catch below.
                    Version tmpVersion = new Version(IXVEVO.Mobile.Diagnostics.FileInfo.GetVersion(fileName));
                    Version minVersion = new Version(minDriverVersion);

                    if (tmpVersion >= minVersion)
                    {
                        validDriver = true;
                    }

                    // The found version is reported whether or not it meets the minimum, so
                    // callers can show an outdated version. Parts the file version lacks print as
                    // -1; for example, a version of "2.0" is reported as "2.0.-1.-1".
                    versionInfo = tmpVersion.Major.ToString() + "." +
                            tmpVersion.Minor.ToString() + "." +
                            tmpVersion.Build.ToString() + "." +
                            tmpVersion.Revision.ToString();
                }
                else
                {
                    versionInfo = "0.0.0.0";
                }
            }
            catch(Exception e)
            {
                Global.Log.Error("System.IO.File.Exists(fileName) exception {0} for file name {1}", e.Message, fileName);
                versionInfo = "0.0.0.0";
            }

            return validDriver;
        }

        /// <summary>
        /// Maps a data class to a generation label from the resources: 2G, 2.5G, 3G or 4G. None,
        /// Custom and the Umb values give an empty string, while a value not named in any case
        /// gives null, so callers must treat null and empty differently. For example, Lte gives the
        /// 4G string.
        /// </summary>
        public static string GetBearerClassString(DataClassType dataClass)
        {
            // The value is traced both by name and as eight hex digits, so a value without a named
            // member can still be identified in the log.
            Global.Log.TraceIn("dataClass={0} (0x{1:x8})", dataClass.ToString(), (uint)dataClass);
            string bearerClass = null;
            switch (dataClass)
            {
                case DataClassType.None:
                case DataClassType.Custom:
                case DataClassType.Umb:
                case DataClassType.Umb_1:
                    bearerClass = string.Empty;
                    break;
                case DataClassType.Gsm:
                case DataClassType.Gprs:
                    bearerClass = Resource.Properties.Strings.BearerClass2G;
                    break;
                case DataClassType.Edge:
                case DataClassType.OneXRtt:
                case DataClassType.OneX3Rtt:
                case DataClassType.OneX3Rtt_1:
                    bearerClass = Resource.Properties.Strings.BearerClass2_5G;
                    break;
                case DataClassType.Umts:
                case DataClassType.Hsdpa:
                case DataClassType.Hsupa:
                case DataClassType.Hspa:
                case DataClassType.HspaPlus:
                case DataClassType.OneXEvdo:
                case DataClassType.OneXEvdo_1:
                case DataClassType.OneXEvdoRevA:
                case DataClassType.OneXEvdoRevA_1:
                case DataClassType.OneXEvdoRevB:
                case DataClassType.OneXEvdoRevB_1:
                case DataClassType.OneXEvdv:
                case DataClassType.OneXEvdv_1:
                    bearerClass = Resource.Properties.Strings.BearerClass3G;
                    break;
                case DataClassType.Lte:
                    bearerClass = Resource.Properties.Strings.BearerClass4G;
                    break;
            }
            Global.Log.TraceOut("Returning {0}", StringHelper.NullProxy(bearerClass));
            return bearerClass;
        }

        /// <summary>
        /// Returns a fixed identifier string for three older module types and null for all others.
        /// The module types in the empty case group return null silently, while any other value
        /// also returns null but logs an error.
        /// </summary>
        public static string GobiDllName(ModuleType moduleType)
        {
            Global.Log.TraceIn("moduleType = {0} (0x{1:x8})", moduleType.ToString(), (uint)moduleType);
            string gobiName = null;
            switch (moduleType)
            {
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                    gobiName = "WMCQU2";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                    gobiName = "WMCQG2";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                    gobiName = "WMCQG3";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    // These module types are valid here but have no identifier, so null is
                    // returned without an error entry.
                    break;
                default:
                    Global.Log.Error("Invalid Gobi module type {0} (0x{1:x8})", moduleType.ToString(), (uint)moduleType);
                    break;
            }

            Global.Log.TraceOut("Returning {0}", StringHelper.NullProxy(gobiName));
            return gobiName;
        }

        /// <summary>
        /// Returns a fixed modem display name for each module type that IsGobiModule accepts; any
        /// other value logs an error and returns null.
        /// </summary>
        public static string GobiModemName(ModuleType moduleType)
        {
            Global.Log.TraceIn("moduleType = {0} (0x{1:x8})", moduleType.ToString(), (uint)moduleType);
            string modemName = null;
            switch (moduleType)
            {
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    modemName = "IXVEVO lt4120 Gobi 4G Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                    modemName = "IXVEVO lt4211 LTE/EVDO/HSPA+ Gobi 4G Module Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                    modemName = "IXVEVO un2400 Mobile Broadband Module Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                    modemName = "IXVEVO un2420 Mobile Broadband Module Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                    modemName = "IXVEVO un2430 Mobile Broadband Module Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                    modemName = "IXVEVO lt2523 Mobile Broadband Module Modem";
                    break;
                // This is the one switch in the class that separates GobiLTE_VZW from GobiLTE,
                // giving each its own name.
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                    modemName = "IXVEVO lt2522 Mobile Broadband Module Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                    modemName = "IXVEVO lt4112 LTE/HSPA+ Gobi 4G Module Modem";
                    break;
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                    modemName = "IXVEVO lt4111 LTE_EV-DO_HSPA+ Mobile Broadband Module Modem";
                    break;
                default:
                    Global.Log.Error("Invalid Gobi module type {0} (0x{1:x8})", moduleType.ToString(), (uint)moduleType);
                    break;
            }

            Global.Log.TraceOut("Returning {0}", StringHelper.NullProxy(modemName));
            return modemName;
        }

        /// <summary>
        /// Accepts exactly the module types that GobiDllName and GobiModemName handle without
        /// logging an error, so all three switches must change together when a module type is
        /// added.
        /// </summary>
        public static bool IsGobiModule(ModuleType moduleType)
        {
            Global.Log.TraceIn("moduleType={0}", moduleType);
            bool result = false;
            switch (moduleType)
            {
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi1000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi2000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi3000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.Gobi5000:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.GobiLTE_VZW:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.HWME906E:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.NA_1_S3:
                case IXVEVO.Mobile.Devices.Wwan.ModuleType.WW_1_S3:
                    result = true;
                    break;
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Check if the firmware is supported on this laptop with Gobi 4G Module, only typical fw are checked
        /// </summary>
        /// <param name="firmwareVersion">firmware version that needs to be validated</param>
        /// <returns>True if given firmware is supported</returns>
        public static bool IsGobi4GSupportedFirmware(string firmwareVersion)
        {
            // Every failure returns false: null input, too few parts, a short third part or
            // non-numeric text all throw inside the try, and the catch swallows the exception.
            bool isSupported = false;
            try
            {
                // Expects at least three '-'-separated parts and reads the first four characters
                // of the third part as a number. For example, "AB-CD-1600XY" splits into "AB",
                // "CD" and "1600XY", giving 1600, which is at least 1580, so the result is true;
                // "AB-CD-1500XY" gives 1500 and false.
                string[] firmwareElements = firmwareVersion.Split(new char[] { '-' });
                // Split never returns null. Input with exactly two parts passes this test, but it
                // then ends in the catch and also returns false.
                if (firmwareElements != null && firmwareElements.Length >= 2)
                {
                    // Substring throws when the third part is shorter than four characters, and
                    // Convert.ToInt32 throws on non-numeric text such as "15A0"; both cases return
                    // false.
                    int externalVersion = Convert.ToInt32(firmwareElements[2].Substring(0, 4));
                    // The comparison is inclusive, so a value of exactly 1580 counts as supported.
                    if (externalVersion >= 1580)
                    {
                        isSupported = true;
                    }
                }
            }
            catch
            {
                //Ignore - returning false
            }

            return isSupported;   
        }


        /// <summary>
        /// Query WMI for the correct comm port with the correct PID/VID
        /// </summary>
        /// <param name="manufacturer">the device manufacturer</param>
        /// <param name="modemPort">the device modem port</param>
        public static void QueryWMIForManufacturerAndModemPortValues(ref string manufacturer, ref string modemPort)
        {
            // The USB product and vendor IDs come from the shared Wwan.Instance and become the
            // PID_ and VID_ fragments that appear inside a Windows device instance ID.
            string wmiDevicePID = "PID_" + Wwan.Instance.UsbPid;
            string wmiDeviceVIP = "VID_" + Wwan.Instance.UsbVid;
            string deviceID = "";
            try
            {
                // Queries WMI's Win32_POTSModem class in root\CIMV2, which returns one object per
                // modem that Windows knows about.
                ManagementObjectSearcher searcher =
                    new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_POTSModem");
                // The first modem whose DeviceID contains both fragments wins and the loop stops.
                // If none matches, manufacturer and modemPort keep whatever values the caller
                // passed in.
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    deviceID = queryObj["DeviceID"] as string;
                    // Contains is a case-sensitive ordinal match, so the fragments must use the
                    // same letter case that Windows uses in DeviceID.
                    if (deviceID.Contains(wmiDevicePID) && deviceID.Contains(wmiDeviceVIP))
                    {
                        // Both values are read with as string, so a property whose value is null
                        // comes back as null in the caller's variable.
                        manufacturer = queryObj["ProviderName"] as string;
                        modemPort = queryObj["AttachedTo"] as string;
                        break;
                    }
                }
            }
            catch (ManagementException e)
            {
                // Only ManagementException is caught and logged; any other exception from the
                // query or the loop reaches the caller.
                Global.Log.Error("exception in HardwareInfo(): " + e.Message);
            }
        }


    }
}
