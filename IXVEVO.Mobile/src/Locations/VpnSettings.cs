/*
 * Holds one set of VPN choices (an auto-connect flag, a VPN type, a Microsoft VPN entry and a
 * custom VPN path), moves it between an XML element and the global VPNPreferences, and tracks
 * whether it has changed. Each property setter sets IsDirty only when the value actually changes,
 * so the constructors, FromXml and GetCurrent can all leave a new object dirty. ToXml writes a
 * <VpnSettings> child under a given parent and CreateFromXml reads it back. The custom path is
 * turned into portable form on write and into local form on read. Activate pushes the values into
 * VPNPreferences and refreshes the VPN, while GetCurrent and Current read them back out.
 */
using System;
using System.Xml;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.Locations
{
    public class VpnSettings
    {
        /// <summary>
        /// Initialize applies these defaults, and FromXml passes them as fall-backs when reading
        /// XML; both strings are null, so ToXml leaves their elements out for a fresh object.
        /// </summary>
        private const bool _defaultAutoConnect   = false;
        private const VPNPreferences.VpnTypes _defaultVpnType = VPNPreferences.VpnTypes.None;
        private const string _defaultMicrosoftVpn = null;
        private const string _defaultCustomVpn    = null;
        
        /// <summary>
        /// XmlNodeName is public, and CreateFromXml selects the child element by this name; the
        /// other names are the child elements that ToXml writes and FromXml reads.
        /// </summary>
        public  const string XmlNodeName         = "VpnSettings";
        private const string _autoConnectNodeName = "AutoConnect";
        private const string _vpnTypeNodeName    = "VpnType";
        private const string _microsoftVpnNodeName = "MicrosoftVpn";
        private const string _customVpnNodeName    = "CustomVpn";

        private const string _autoConnectPropertyName  = "AutoConnect";
        private const string _vpnTypePropertyName      = "VpnType";
        private const string _microsoftVpnPropertyName = "MicrosoftVpn";
        private const string _customVpnPropertyName    = "CustomVpn";

        /// <summary>
        /// The flag and the type are volatile, so a read on another thread sees the latest write;
        /// the two strings are not volatile.
        /// </summary>
        private volatile bool _autoConnect;
        private volatile VPNPreferences.VpnTypes _vpnType;
        private string _microsoftVpn;
        private string _customVpn;
        private bool _isDirty = false;

        public bool IsDirty {
            get { return _isDirty; }
            // The setter is private, so only the property setters and MarkDirty change the flag,
            // and within this class only MarkDirty(false) clears it.
            private set { 
                if (_isDirty != value)
                {
                    _isDirty = value;
                }
            }
        }

        public bool AutoConnect {
            get { return _autoConnect; }
            // Every public setter follows the same pattern: assigning an equal value leaves
            // IsDirty untouched, any different value sets it, and it stays set until
            // MarkDirty(false).
            set {
                if (_autoConnect != value)
                {
                    _autoConnect = value;
                    IsDirty = true;
                }
            }
        }

        public VPNPreferences.VpnTypes VpnType {
            get { return _vpnType; }
            set {
                if (_vpnType != value)
                {
                    _vpnType = value;
                    IsDirty = true;
                }
            }
        }

        public string MicrosoftVpn {
            get { return _microsoftVpn; }
            set {
                // String != compares content, so assigning an equal copy of the text does not mark
                // the object dirty.
                if (_microsoftVpn != value)
                {
                    _microsoftVpn = value;
                    IsDirty = true;
                }
            }
        }

        public string CustomVpn {
            get { return _customVpn; }
            set {
                if (_customVpn != value)
                {
                    _customVpn = value;
                    IsDirty = true;
                }
            }
        }

        public VpnSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Copies through the public setters, so the copy starts dirty whenever a source value
        /// differs from a zero-initialized field; for example, a source with AutoConnect true gives
        /// a copy with IsDirty true. The source's own IsDirty is not copied.
        /// </summary>
        public VpnSettings(VpnSettings vpnSettings)
        {
            if (vpnSettings == null)
            {
                throw new ArgumentNullException("vpnSettings");
            }

            AutoConnect  = vpnSettings.AutoConnect;
            VpnType      = vpnSettings.VpnType;
            MicrosoftVpn = vpnSettings.MicrosoftVpn;
            CustomVpn    = vpnSettings.CustomVpn;
        }

        /// <summary>
        /// Resets all four values to the defaults through the setters, so a reset marks the object
        /// dirty only if some value was different; it always returns true.
        /// </summary>
        private bool Initialize()
        {
            bool initialized = true;

            AutoConnect  = _defaultAutoConnect;
            VpnType      = _defaultVpnType;
            MicrosoftVpn = _defaultMicrosoftVpn;
            CustomVpn    = _defaultCustomVpn;

            return initialized;
        }

        public bool MarkDirty(bool dirty)
        {
            // An assignment expression yields the assigned value, so the comparison is dirty ==
            // dirty and the method returns true for both inputs.
            bool isDirty = (dirty == (IsDirty = dirty));

            return isDirty;
        }

        /// <summary>
        /// Null gives false and the same reference gives true; otherwise all four values must
        /// match, with the strings compared by content and IsDirty ignored.
        /// </summary>
        public bool Equals(VpnSettings vpnSettings)
        {
            bool equal = false;

            if (vpnSettings != null)
            {
                if (ReferenceEquals(this, vpnSettings) == true)
                {
                    equal = true;
                }
                else
                {
                    if ((AutoConnect  == vpnSettings.AutoConnect) &&
                        (VpnType      == vpnSettings.VpnType) &&
                        (MicrosoftVpn == vpnSettings.MicrosoftVpn) &&
                        (CustomVpn    == vpnSettings.CustomVpn))
                    {
                        equal = true;
                    }
                }
            }

            return equal;
        }

        /// <summary>
        /// Any object that is not a VpnSettings, including null, gives false; otherwise the call
        /// defers to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equal = false;

            if ((obj != null) &&
                (obj is VpnSettings))
            {
                equal = Equals(obj as VpnSettings);
            }

            return equal;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode ();
        }

        /// <summary>
        /// Throws on a null parent. Appends &lt;VpnSettings&gt; with AutoConnect and VpnType (as
        /// the enum name), then MicrosoftVpn and CustomVpn only when they are not null, storing
        /// CustomVpn through GetPortablePath. Returns the new element, or null after logging when
        /// any append fails or throws. IsDirty is not changed.
        /// </summary>
        public XmlNode ToXml(XmlNode parent)
        {
            XmlNode vpnNode = null;

            if (parent == null)
            {
                throw new ArgumentNullException ("parent");
            }            

            try
            {
                XmlNode node = null;

                if ((node = XmlHelper.AppendNode(parent, XmlNodeName)) == null)
                {
                    Global.Log.Error("Failed to append <{0}> XML node", XmlNodeName);
                }
                else if (XmlHelper.AppendNode(node, _autoConnectNodeName, AutoConnect) == null)
                {
                    Global.Log.Error("Failed to append <{0}> XML node", _autoConnectNodeName);
                }
                else if (XmlHelper.AppendNode(node, _vpnTypeNodeName, VpnType.ToString()) == null)
                {
                    Global.Log.Error("Failed to append <{0}> XML node", _vpnTypeNodeName);
                }
                else if ((MicrosoftVpn != null) && (XmlHelper.AppendNode(node, _microsoftVpnNodeName, MicrosoftVpn) == null))
                {
                    Global.Log.Error("Failed to append <{0}> XML node", _microsoftVpnNodeName);
                }
                else if ((CustomVpn != null) && (XmlHelper.AppendNode(node, _customVpnNodeName, EnvironmentHelper.GetPortablePath(CustomVpn)) == null))
                {
                    Global.Log.Error("Failed to append <{0}> XML node", _customVpnNodeName);
                }
                else
                {
                    vpnNode = node;
                }
            }
            catch (Exception exception)
            {
                Global.Log.Error("Exception: " + exception.Message);
            }

            return vpnNode;
        }

        /// <summary>
        /// Looks up the &lt;VpnSettings&gt; child with SelectSingleNode and returns null when there
        /// is none. Because FromXml sets values through the setters, the returned object is dirty
        /// when a stored value differs from its default, for example an &lt;AutoConnect&gt; of
        /// true.
        /// </summary>
        public static VpnSettings CreateFromXml(XmlNode parent)
        {
            VpnSettings vpnSettings = null;
            XmlNode     vpnNode     = null;

            if (parent == null)
            {
                throw new ArgumentException ("parent");
            }

            if ((vpnNode = parent.SelectSingleNode(XmlNodeName)) != null)
            {
                if ((vpnSettings = new VpnSettings()) == null)
                {
                    Global.Log.Error("Failed to create VpnSettings object");
                }
                else if (!vpnSettings.FromXml(vpnNode))
                {
                    Global.Log.Error("Failed to obtain VpnSettings object data from XML");
                    vpnSettings = null;
                }
            }

            return vpnSettings;
        }

        /// <summary>
        /// Writes AutoConnect first, then only the detail that belongs to the chosen type, so the
        /// other type's stored entry or path is left as it was, and each detail goes in before the
        /// type. An unknown type logs an error, returns false and leaves the stored type unchanged,
        /// but AutoConnect has already been written and the refresh still runs.
        /// </summary>
        public bool Activate()
        {
            bool activated = true;

            VPNPreferences.Instance.AutoConnect.Value = AutoConnect;
            switch (VpnType)
            {
                case VPNPreferences.VpnTypes.CustomVpn:
                    VPNPreferences.Instance.VpnCustomExePath.Value = CustomVpn;
                    VPNPreferences.Instance.VpnType = VpnType;
                    break;

                case VPNPreferences.VpnTypes.MicrosoftVpn:
                    VPNPreferences.Instance.MicrosoftVpnEntry.Value = MicrosoftVpn;
                    VPNPreferences.Instance.VpnType = VpnType;
                    break;

                case VPNPreferences.VpnTypes.None:
                    VPNPreferences.Instance.VpnType = VpnType;
                    break;

                default:
                    activated = false;
                    Global.Log.Error("Invalid VPN type {0}", VpnType.ToString());
                    break;
            }

            //
            // Refresh VPN parameters
            //
            Vpn.Instance.RefreshVpn();

            return activated;
        }

        /// <summary>
        /// Loads all four values from VPNPreferences through the setters, so any value that differs
        /// from the current one marks the object dirty; it always returns true.
        /// </summary>
        public bool GetCurrent()
        {
            bool current = true;

            AutoConnect  = VPNPreferences.Instance.AutoConnect.Value;
            VpnType      = VPNPreferences.Instance.VpnType;
            MicrosoftVpn = VPNPreferences.Instance.MicrosoftVpnEntry.Value;
            CustomVpn    = VPNPreferences.Instance.VpnCustomExePath.Value;

            return current;
        }

        /// <summary>
        /// Builds a fresh object from the values held in VPNPreferences; as with GetCurrent, the
        /// result may already have IsDirty set.
        /// </summary>
        public static VpnSettings Current()
        {
            VpnSettings vpnSettings = new VpnSettings();

            if (vpnSettings == null)
            {
                Global.Log.Error("Failed to create new VpnSettings object");
            }
            else if (!vpnSettings.GetCurrent())
            {
                vpnSettings = null;
            }

            return vpnSettings;
        }

        /// <summary>
        /// Resets to the defaults first, then reads each element with its default as the fall-back;
        /// VpnType goes through GetVpnType, so an unknown name falls back to None. A stored
        /// CustomVpn path is converted with GetLocalPath, the reverse of ToXml. Returns
        /// Initialize's result.
        /// </summary>
        private bool FromXml(XmlNode vpnNode)
        {
            bool elementValid = false;

            if (vpnNode ==  null)
            {
                throw new ArgumentException("vpn");
            }

            elementValid = Initialize();

            AutoConnect  = XmlHelper.GetBool(vpnNode, _autoConnectNodeName, _defaultAutoConnect);
            VpnType      = GetVpnType(vpnNode, _vpnTypeNodeName, _defaultVpnType);
            MicrosoftVpn = XmlHelper.GetString(vpnNode, _microsoftVpnNodeName, _defaultMicrosoftVpn);

            string customVpn = null;

            if ((customVpn = XmlHelper.GetString(vpnNode, _customVpnNodeName, _defaultCustomVpn)) != null)
            {
                customVpn = EnvironmentHelper.GetLocalPath(customVpn);
            }

            CustomVpn = customVpn;

            return elementValid;
        }

        /// <summary>
        /// Passes the default's enum name to XmlHelper as the fall-back and accepts the text only
        /// if it matches a defined name exactly. Enum.IsDefined with a string checks names
        /// case-sensitively, so "CustomVpn" parses, while "customvpn" or a numeric string logs an
        /// error and yields defaultValue.
        /// </summary>
        private static VPNPreferences.VpnTypes GetVpnType(XmlNode parent, string nodeName, VPNPreferences.VpnTypes defaultValue)
        {
            VPNPreferences.VpnTypes vpnType = defaultValue;
            string vpnTypeStr               = null;

            if (parent == null)
            {
                throw new ArgumentNullException ("parent");
            }

            if (nodeName == null)
            {
                throw new ArgumentNullException ("nodeName");
            }

            if ((vpnTypeStr = XmlHelper.GetString(parent, nodeName, defaultValue.ToString())) == null)
            {
                Global.Log.Error("Failed to object VPN type from XML");
            }
            else if (!Enum.IsDefined(typeof(VPNPreferences.VpnTypes), vpnTypeStr))
            {
                Global.Log.Error("{0} is an invalid VPN type", vpnTypeStr);
            }
            else
            {
                vpnType = (VPNPreferences.VpnTypes) Enum.Parse(typeof(VPNPreferences.VpnTypes), vpnTypeStr);
            }

            return vpnType;
        }

		/// <summary>
		/// Performs the same lookup with None as the fall-back value.
		/// </summary>
		private static VPNPreferences.VpnTypes GetVpnType(XmlNode parent, string nodeName)
		{
			VPNPreferences.VpnTypes vpnType = GetVpnType(parent, nodeName, VPNPreferences.VpnTypes.None);

			return vpnType;
		}
    }
}
