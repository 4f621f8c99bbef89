/*
 * Reads platform data from the CASL COM component: each public member creates a fresh CaslCommand
 * instance from a fixed CLSID and calls Get with a dotted property name. The string getters return
 * the result's ToString or an empty string, and PlatformSkuNumber returns null when it has no
 * value; failures in Get are logged, not thrown. The SKU number and platform family are read from
 * CASL only until a value is stored, and after that they come from the persisted Properties.Cache
 * settings. GetDevices uses GetDeviceInfoXml to load the wireless XML with its default namespace
 * removed, wraps it in CaslDeviceManager and CaslDevice objects, and keeps network-class devices
 * keyed by friendly name.
 */
namespace IXVEVO.Mobile.Helper
{
    using IXVEVO.Mobile.Extensions;
    using hputilsLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Linq;

    public class CaslHelper
    {
        /// <summary>
        /// CurrentPlatformFamily compares the first space-separated token of Platform.Family
        /// against these constants, using exact, case-sensitive matching.
        /// </summary>
        private const string BusinessNotebookPlatformFamily = "103C_5336AN";
        private const string ConsumerNotebookPlatformFamily = "103C_5335KV";
        private const string BusinessDesktopPlatformFamily = "103C_53307F";
        private const string ConsumerDesktopPlatformFamily = "103C_53316J";
        private const string WorkstationsPlatformFamily = "103C_53335X";
        /// <summary>
        /// These element names carry no namespace, so GetDevices finds them only because
        /// GetDeviceInfoXml removes the document's default namespace first.
        /// </summary>
        private const string DEVICE_STRING = "Device";
        private const string DEVICE_MANAGER_STRING = "DeviceManager";
        /// <summary>
        /// GetDevices passes this CASL property name to GetDeviceInfoXml to fetch the device XML.
        /// </summary>
        public const string CASL_GLOBAL_WIRELESS_2 = "Wireless.GlobalChanged.2.0";

        /// <summary>
        /// Carries an optional enReturnCode alongside the message; constructors that take no code
        /// leave eRetCode at its default, e_OK.
        /// </summary>
        [Serializable]
        public class CaslException : ApplicationException
        {
            public enReturnCode eRetCode;

            public CaslException()
            {
            }

            public CaslException(string message)
                : base(message)
            {
            }

            public CaslException(string message, Exception inner)
                : base(message, inner)
            {
            }

            protected CaslException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }

            /// <summary>
            /// The code's enum name becomes the whole message.
            /// </summary>
            public CaslException(enReturnCode eRetCode)
                : base(eRetCode.ToString())
            {
                this.eRetCode = eRetCode;
            }

            /// <summary>
            /// Appends the code's enum name in parentheses, e.g. message "Get failed" with
            /// e_ACCESS_DENIED gives "Get failed (e_ACCESS_DENIED)".
            /// </summary>
            public CaslException(string message, enReturnCode eRetCode)
                : base(message + " (" + eRetCode + ")")
            {
                this.eRetCode = eRetCode;
            }

            public CaslException(string message, Exception inner, enReturnCode eRetCode)
                : base(message + " (" + eRetCode + ")", inner)
            {
                this.eRetCode = eRetCode;
            }
        }

        /// <summary>
        /// Unknown is the zero default, and CurrentPlatformFamily returns it for any value it
        /// cannot match.
        /// </summary>
        public enum PlatformFamily
        {
            Unknown,
            BusinessNotebook,
            ConsumerNotebook,
            BusinessDesktop,
            ConsumerDesktop,
            Workstations,
        }

        /// <summary>
        /// Apart from e_OK, codes below e_INTERNAL_ERROR_BASE have BIOS-prefixed names, and codes
        /// from the base up are internal. Values are explicit and have gaps, so a new member needs
        /// its own value: one added without a value after e_BIOS_EC_TIMEOUT (0x41) would take 0x42,
        /// the same number as e_BIOS_RSE_KEY_NOT_EXIST.
        /// </summary>
        public enum enReturnCode
        {
            e_OK = 0,
            e_BIOS_DATA_PENDING = 1,
            e_BIOS_INVALID_SIGNATURE = 2,
            e_BIOS_INVALID_COMMAND_VALUE = 3,
            e_BIOS_INVALID_COMMAND_TYPE = 4,
            e_BIOS_INVALID_DATA_SIZE = 5,
            e_BIOS_INVALID_COMMAND_PARAM = 6,
            e_BIOS_SECURE_ENCRYPTED_REQUIRED = 7,
            e_BIOS_NO_SECURE_SESSION_ESTABLISHED = 8,
            e_BIOS_SECURE_SESSION_ALREADY_ESTABLISHED = 9,
            e_BIOS_SECURE_SESSION_FAILED = 10,
            e_BIOS_AUTH_FAILED = 0xB,
            e_BIOS_INVALID_USER_NAME = 0xC,
            e_BIOS_HARDWARE_ERROR = 0xD,
            e_BIOS_INVALID_ADMIN_PASSWORD = 0xE,
            e_BIOS_INVALID_NUMBER_BYTES_TO_OR_FROM_FLASH = 15,
            e_BIOS_FLASH_INVALID_OFFSET_READ_OR_WRITE = 0x10,
            e_BIOS_FLASH_INVALID_INTERFACE_VERSION = 0x11,
            e_BIOS_FLASH_INVALID_CHECKSUM = 0x12,
            e_BIOS_FLASH_IN_PROGRESS = 0x13,
            e_BIOS_FLASH_IN_PROGRESS_NOT_SET = 20,
            e_BIOS_OTHER_ERROR = 0x1C,
            e_BIOS_THEFT_RECOVERY_KEY_ACTIVATED = 0x20,
            e_BIOS_THEFT_RECOVERY_KEY_INVALID = 0x21,
            e_BIOS_THEFT_RECOVERY_RETRY_COUNT_EXCEEDED = 0x22,
            e_BIOS_THEFT_RECOVERY_KEY_DOES_NOT_MATCH = 0x23,
            e_BIOS_USER_EXIST = 0x24,
            e_BIOS_USER_NOT_PRESENT = 0x25,
            e_BIOS_AUTH_NEXT_DOMAIN_POLICY_NOT_SET = 0x26,
            e_BIOS_DOMAIN_NOT_ENABLED = 0x27,
            e_BIOS_ADMIN_PASSWORD_VIOLATES_POLICY = 40,
            e_BIOS_PASSWORD_NOT_VALID = 0x29,
            e_BIOS_AUTH_NEXT_TOKEN_POLICY_NOT_SET = 0x30,
            e_BIOS_HP_SPAREKEY_OVERRIDE_NOT_SET = 0x31,
            e_BIOS_USER_COUNT_EXCEEDED = 50,
            e_BIOS_KEYBOARD_LAYOUT_NOT_SUPPORTED = 0x33,
            e_BIOS_BATTERY_NOT_PRESENT = 0x34,
            e_BIOS_BATTERY_CONTROLLER_UNABLE_TO_PERFORM_COMMAND = 0x35,
            e_BIOS_BATTERY_CONTROLLER_OPERATION_IN_PROGRESS = 0x36,
            e_BIOS_BATTERY_NOT_COMMUNICATING = 0x37,
            e_BIOS_ADMIN_PASSWORD_NOT_SET = 0x38,
            e_BIOS_PEAK_POWER_PERIOD_OVERLAP = 0x39,
            e_BIOS_EC_ALREADY_ACTIVE = 0x40,
            e_BIOS_EC_TIMEOUT = 0x41,
            e_BIOS_RSE_KEY_NOT_EXIST = 0x42,
            e_BIOS_RSE_PERM_DISABLE = 0x43,
            e_BIOS_RSE_INFO_MISSING = 0x44,
            e_BIOS_RSE_LOG_NOT_EXIST = 0x45,
            e_BIOS_WMI_NOT_SUPPORTED = 0xfe,
            e_INTERNAL_ERROR_BASE = 0x1000,
            e_GENERAL_EXCEPTION = 0x1001,
            e_INVALID_COMMAND = 0x1002,
            e_INVALID_XML = 0x1003,
            e_INVALID_HP_SIGNATURE = 0x1005,
            e_INVALID_PARAMETER = 0x1006,
            e_NODE_NOT_FOUND = 0x1007,
            e_ACCESS_DENIED = 0x1008,
            e_VALUE_OUT_OF_RANGE = 0x1009,
            e_PROCESS_MUST_BE_ELEVATED = 0x100a,
            e_NULL_VALUE = 0x100b,
            e_MISSING_COMPONENT = 0x100c,
            e_EVENT_REGISTERED_AS_SHARED = 0x100d,
            e_EVENT_REGISTERED_AS_EXCLUSIVE = 0x100e,
            e_EVENT_ALREADY_REGISTERED = 0x100f,
            e_EVENT_NOT_REGISTERED = 0x1010,
            e_NOTIFICATION_FAILED = 0x1011,
            e_DATA_NOT_AVAILABLE = 0x1012,
            e_NOT_SUPPORTED = 0x1013,
            e_OUT_OF_MEMORY = 0x1014,
            e_CALLER_NOT_CASL = 0x1015,
            e_INSUFFICIENT_SPACE_FOR_HP_TOOLS = 0x1016,
            e_TOO_MANY_PARTITIONS_FOR_HP_TOOLS = 0x1017,
            e_ONLY_MBR_PARTITIONS_SUPPORTED_FOR_HP_TOOLS = 0x1018,
            e_MOUNT_SUCCESSFUL_BUT_NO_DRIVE_LETTER = 0x1019,
            e_NO_HP_TOOLS_PARTITION_EXISTS = 0x101a,
            e_UNKNOWN = 0x10ff
        }

        /// <summary>
        /// The COM object is created outside the try, so a failure to create it reaches the caller;
        /// a failing Get is logged and gives an empty string, as does a null result.
        /// </summary>
        public static string GetMachineID()
        {
            CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
            string mstrMachineID = string.Empty;
            try
            {
                // Get assigns caslResult through its out parameter, so this starting object is
                // replaced before it is read.
                object caslResult = new object();
                casl.Get("Platform.MachineID", out caslResult);
                if (caslResult != null)
                {
                    mstrMachineID = caslResult.ToString();
                }
            }
            catch (Exception exc)
            {
                Global.Log.Error("Exception: {0}", exc.Message);
            }
            return mstrMachineID;
        }

        /// <summary>
        /// Follows the same pattern as GetMachineID: an error creating the object propagates, while
        /// Get errors and null results give an empty string.
        /// </summary>
        public static string GetModelName()
        {
            CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
            string mstrModelName = string.Empty;
            try
            {
                object caslResult = new object();
                casl.Get("Platform.ModelName", out caslResult);
                if (caslResult != null)
                {
                    mstrModelName = caslResult.ToString();
                }
            }
            catch (Exception exc)
            {
                Global.Log.Error("Exception: {0}", exc.Message);
            }
            return mstrModelName;
        }

        /// <summary>
        /// Unlike GetMachineID, this method creates the COM object inside the try, so any failure,
        /// including creation, is logged and returns an empty string.
        /// </summary>
        public static string GetCaslFileVersion()
        {
            string mstrCaslFileVersion = string.Empty;

            try
            {
                CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
                object caslResult = new object();
                casl.Get("Casl.FileVersion", out caslResult);
                if (caslResult != null)
                {
                    mstrCaslFileVersion = caslResult.ToString();
                }
            }
            catch (Exception exc)
            {
                Global.Log.Error("Exception: {0}", exc.Message);
            }
            return mstrCaslFileVersion;
        }

        /// <summary>
        /// Reads Platform.BIOSVersionLong with the same catch-all pattern as GetCaslFileVersion.
        /// </summary>
        public static string GetBiosVersion()
        {
            string mstrBiosVersion = string.Empty;

            try
            {
                CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
                object caslResult = new object();
                casl.Get("Platform.BIOSVersionLong", out caslResult);
                if (caslResult != null)
                {
                    mstrBiosVersion = caslResult.ToString();
                }
            }
            catch (Exception exc)
            {
                Global.Log.Error("Exception: {0}", exc.Message);
            }
            return mstrBiosVersion;
        }

        /// <summary>
        /// Get the Xml information from the casl command
        /// </summary>
        /// <param name="caslCommand"></param>
        /// <param name="xdocWirelessInfo"></param>
        /// <returns></returns>
        public static enReturnCode GetDeviceInfoXml(string caslCommand, ref XDocument xdocWirelessInfo)
        {
            // The object is created before the try and before TraceIn, so if the COM class cannot
            // be created the exception reaches the caller and no trace is written.
            CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
            Global.Log.TraceIn("caslCommand = {0}", StringHelper.NullProxy(caslCommand));
            enReturnCode eRetCode = enReturnCode.e_OK;
            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                object caslResult;

                caslResult = null;
                // caslCommand is passed to Get unchanged; GetDevices passes CASL_GLOBAL_WIRELESS_2
                // here.
                casl.Get(caslCommand, out caslResult);

                // Parse failures are caught in the inner try and turned into return codes; a null
                // result skips parsing and only writes a log entry.
                if (caslResult != null)
                {
                    try
                    {
                        //Remove default namespace so that queries with XLinq doesn't require
                        //fully qualified names
                        xmlDocument.LoadXml(caslResult as string);

                        // Example: a root <Root xmlns="urn:a"> is reloaded as <Root xmlns="">, and
                        // RemoveAllAttributes then removes that empty declaration along with every
                        // other attribute on the root. Replace works on plain text, so the URI
                        // string is removed wherever it appears in the document.
                        if (xmlDocument.DocumentElement != null && xmlDocument.DocumentElement.NamespaceURI != string.Empty)
                        {
                            xmlDocument.LoadXml(xmlDocument.OuterXml.Replace(xmlDocument.DocumentElement.NamespaceURI, ""));
                            if (xmlDocument.DocumentElement != null)
                                xmlDocument.DocumentElement.RemoveAllAttributes();
                        }
                        // The document is converted to an XDocument through OuterXml so callers
                        // can query it with LINQ to XML and unqualified names.
                        xdocWirelessInfo = XDocument.Parse(xmlDocument.OuterXml);
                    }
                    catch (InvalidCastException ex)
                    {
                        // Both failure paths set the output to null, so callers must check the
                        // return code before using the document; an InvalidCastException reports
                        // e_VALUE_OUT_OF_RANGE and any other exception reports e_UNKNOWN.
                        xdocWirelessInfo = null;
                        eRetCode = enReturnCode.e_VALUE_OUT_OF_RANGE;
                        Global.Log.Error("InvalidCastException has occurred.  error message = " + ex.Message);
                    }
                    catch (Exception ex)
                    {
                        eRetCode = enReturnCode.e_UNKNOWN;
                        xdocWirelessInfo = null;
                        Global.Log.Error("Exception has occurred.  error message = " + ex.Message);
                    }
                }

                else
                    Global.Log.Information("Command Get returns eRetCode = {0}", eRetCode);
            }
            catch (Exception caslEx)
            {
                Global.Log.Error(caslEx.Message);
            }

            Global.Log.TraceOut("[eRetCode = {0}]", eRetCode);
            return eRetCode;
        }

        /// <summary>
        /// Get the platform's SKU number
        /// </summary>
        public static string PlatformSkuNumber
        {
            get
            {
                // The object is created on every read, before the cache check, so a creation
                // failure reaches the caller even when a cached value exists.
                CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
                string platformSkuNumber = null;

                try
                {
                    object caslResult = null;
                    enReturnCode eRetCode = enReturnCode.e_OK;

                    // The first non-empty SKU is saved to the persisted Cache settings, and after
                    // that CASL is not queried again; setting Platform_SkuNumber back to empty
                    // makes the next read query CASL.
                    if (!string.IsNullOrEmpty(IXVEVO.Mobile.Properties.Cache.Default.Platform_SkuNumber))
                    {
                        platformSkuNumber = IXVEVO.Mobile.Properties.Cache.Default.Platform_SkuNumber;
                    }
                    else
                    {
                        casl.Get("Platform.SKUNumber", out caslResult);
                        if (caslResult != null)
                        {
                            platformSkuNumber = caslResult.ToString();
                            IXVEVO.Mobile.Properties.Cache.Default.Platform_SkuNumber = platformSkuNumber;
                            IXVEVO.Mobile.Properties.Cache.Default.Save();
                        }
                        else
                        {
                            Global.Log.Error("Command Get returns eRetCode = {0}", eRetCode);
                        }
                    }
                    // When the value is null, string concatenation treats it as empty, so the
                    // logged message ends after the colon.
                    Global.Log.Verbose("Platform SKU number: " + platformSkuNumber);
                }
                catch (Exception caslEx)
                {
                    Global.Log.Error(caslEx.Message);
                }

                // The result is null when nothing is cached and CASL either returns null or
                // throws.
                return platformSkuNumber;
            }
        }

        /// <summary>
        /// Get the platform's family
        /// </summary>
        public static PlatformFamily CurrentPlatformFamily
        {
            get
            {
                CaslCommand casl = (CaslCommand)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("931CEBEA-D6CC-437B-A514-393DC314B9B5")));
                Global.Log.TraceIn();

                PlatformFamily platformFamily = PlatformFamily.Unknown;

			    try
			    {
                    object caslResult = new Object();
				    enReturnCode eRetCode = enReturnCode.e_OK;
                    string platformFamilyId = string.Empty;

                    // The family is cached in the Platform_Family setting the same way
                    // PlatformSkuNumber is cached, so CASL is queried only until a value is
                    // stored.
                    if (!string.IsNullOrEmpty(IXVEVO.Mobile.Properties.Cache.Default.Platform_Family))
                    {
                        platformFamilyId = IXVEVO.Mobile.Properties.Cache.Default.Platform_Family;
                    }
                    else
                    {
                        casl.Get("Platform.Family", out caslResult);
                        if (null != caslResult)
                        {
                            platformFamilyId = caslResult.ToString();
                            IXVEVO.Mobile.Properties.Cache.Default.Platform_Family = platformFamilyId;
                            IXVEVO.Mobile.Properties.Cache.Default.Save();
                        }
                        else
                        {
                            Global.Log.Error("Command Get returns eRetCode = {0}", eRetCode);
                        }
                    }

                    Global.Log.Verbose("Platform family: " + platformFamilyId);

                    // An empty id, which occurs when the cache is unset and CASL returns null or
                    // throws, leaves the result at Unknown.
                    if (!string.IsNullOrEmpty(platformFamilyId))
                    {
                        // Only the first space-separated token is matched. Example:
                        // WorkstationsPlatformFamily followed by a space and more text yields
                        // Workstations, while a value with a leading space has an empty first
                        // token and yields Unknown. Split always returns at least one element, so
                        // args[0] exists.
                        string[] args = platformFamilyId.Split(' ');
                        if (args.Length > 0)
                        {
                            // Each case is an exact, case-sensitive match, so any other token,
                            // including one that differs only in letter case, maps to Unknown.
                            switch (args[0])
                            {
                                case BusinessNotebookPlatformFamily:
                                    platformFamily = PlatformFamily.BusinessNotebook;
                                    break;
                                case ConsumerNotebookPlatformFamily:
                                    platformFamily = PlatformFamily.ConsumerNotebook;
                                    break;
                                case BusinessDesktopPlatformFamily:
                                    platformFamily = PlatformFamily.BusinessDesktop;
                                    break;
                                case ConsumerDesktopPlatformFamily:
                                    platformFamily = PlatformFamily.ConsumerDesktop;
                                    break;
                                case WorkstationsPlatformFamily:
                                    platformFamily = PlatformFamily.Workstations;
                                    break;
                                default:
                                    platformFamily = PlatformFamily.Unknown;
                                    break;
                            }
                        }
                    }
                }
			    catch (Exception caslEx)
			    {
				    Global.Log.Error(caslEx.Message);
			    }

                Global.Log.TraceOut();
                return platformFamily;
            }
        }

        /// <summary>
        /// Returns an empty dictionary, never null, when GetDeviceInfoXml reports an error or the
        /// XML has no matching nodes.
        /// </summary>
        public static Dictionary<string, CaslDevice> GetDevices()
        {
            Global.Log.TraceIn();
            Dictionary<string, CaslDevice> devices = new Dictionary<string, CaslDevice>();
            // The document starts empty; if Get returns null, GetDeviceInfoXml returns e_OK
            // without replacing it, and the queries below find nothing.
            XDocument casl = new XDocument();
            enReturnCode rcode = GetDeviceInfoXml(CASL_GLOBAL_WIRELESS_2, ref casl);

            // Any other code leaves devices empty, and GetDeviceInfoXml has already logged the
            // failure.
            if (rcode == enReturnCode.e_OK)
            {
                //Get Device Manager nodes
                IEnumerable<CaslDeviceManager> deviceManagers =
                    from deviceManager in casl.Descendants(DEVICE_MANAGER_STRING)
                    select new CaslDeviceManager(deviceManager);

                // Descendants searches at every depth, so DeviceManager nodes anywhere in the
                // document are visited, along with the Device nodes at any depth below each one.
                foreach (CaslDeviceManager deviceManager in deviceManagers)
                {
                    IEnumerable<CaslDevice> casldevices =
                        from deviceElement in deviceManager.CaslDevices.Descendants(DEVICE_STRING)
                        select new CaslDevice(deviceElement);

                    foreach (CaslDevice device in casldevices)
                    {
                        // DeviceClass is never null because CaslDevice defaults it to an empty
                        // string; the comparison is ordinal and case-sensitive, so only an exact
                        // "Net" is kept.
                        if (device.DeviceClass.Equals("Net"))
                        {
                            // The key is the friendly name. With two devices of the same name, or two
                            // without one (both keyed ""), the later device replaces the earlier
                            // one.
                            devices[device.FriendlyName] = device;
                            Global.Log.Verbose("CaslDevice: " + device.FriendlyName);
                        }
                    }
                }
            }

            Global.Log.TraceOut();
            return devices;
        }
    }

    /// <summary>
    /// Wraps one DeviceManager element; CaslDevices holds that element itself, and GetDevices
    /// searches it for Device descendants.
    /// </summary>
    public class CaslDeviceManager
    {
        public CaslDeviceManager(XElement caslDeviceManager)
        {
            CaslDevices = caslDeviceManager;
        }

        public XElement CaslDevices { get; set; }
    }

    /// <summary>
    /// Turns one Device element into three strings; a missing child element, or a null element
    /// passed in, leaves the matching property as an empty string rather than null.
    /// </summary>
    public class CaslDevice
    {
        public CaslDevice()
        {
            DeviceClass = string.Empty;
            FriendlyName = string.Empty;
            TechnologyType = string.Empty;
        }

        public CaslDevice(XElement device)
            : this()
        {
            if(device != null)
            {
                XElement element;

                // Element returns only the first direct child with this unqualified name, so
                // nested or repeated children are ignored.
                element = device.Element("DeviceClass");
                if(element != null)
                {
                    DeviceClass = element.Value;
                }

                element = device.Element("FriendlyName");
                if(element != null)
                {
                    FriendlyName = element.Value;
                }

                element = device.Element("TechnologyType");
                if(element != null)
                {
                    TechnologyType = element.Value;
                }
            }
        }

        public string DeviceClass { get; set; }
        public string FriendlyName { get; set; }
        public string TechnologyType { get; set; }
    }
}
