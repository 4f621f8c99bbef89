using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Locations
{
    /// <summary>
    /// Per-location Internet proxy settings: automatic detection, an automatic configuration
    /// script, and the proxy servers with their exceptions. Activate writes them to the system's
    /// (WinINet) settings of the LAN connection; GetCurrent reads them from there. Setters raise
    /// IsDirty only when a value really changes; MarkDirty is the only way to clear it.
    /// </summary>
    public class ProxySettings
    {
        /// <summary>
        /// Port for a fresh object and for a port missing from XML or from a system "host" entry.
        /// It is also the fallback given to ParseInt.
        /// </summary>
        private const int    _defaultPort             = 80;
        /// <summary>
        /// Bypass-list token for local addresses. It is kept out of ProxyOverrideString and added
        /// back only in Activate.
        /// </summary>
        private const string _localAddresses          = "<local>";

        public  const string XmlNodeName              = "ProxySettings";
        /// <summary>
        /// These element names are the stored format. Renaming one makes saved locations load that
        /// value as its default.
        /// </summary>
        private const string _autoDetectNodeName      = "AutoDetectSettings";
        private const string _autoConfigNodeName      = "AutoConfigScript";
        private const string _proxyEnabledNodeName    = "ProxyEnabled";
        private const string _httpAddressNodeName     = "HttpProxyServerAddress";
        private const string _httpPortNodeName        = "HttpProxyServerPort";
        private const string _httpsAddressNodeName    = "HttpsProxyServerAddress";
        private const string _httpsPortNodeName       = "HttpsProxyServerPort";
        private const string _ftpAddressNodeName      = "FtpProxyServerAddress";
        private const string _ftpPortNodeName         = "FtpProxyServerPort";
        private const string _socksAddressNodeName    = "SocksProxyServerAddress";
        private const string _socksPortNodeName       = "SocksProxyServerPort";
        private const string _sameForAllNodeName      = "UseHttpProxyServerForAllProtocols";
        private const string _overrideNodeName        = "ProxyOverride";
        private const string _bypassLocalNodeName     = "BypassProxyForLocalAddresses";

        private bool   _autoDetectSettings;
        private Uri    _autoConfigScript;
        private bool   _proxyEnabled;
        private string _httpProxyServerAddress;
        private int    _httpProxyServerPort  = _defaultPort;
        private string _httpsProxyServerAddress;
        private int    _httpsProxyServerPort = _defaultPort;
        private string _ftpProxyServerAddress;
        private int    _ftpProxyServerPort   = _defaultPort;
        private string _socksProxyServerAddress;
        private int    _socksProxyServerPort = _defaultPort;
        private bool   _useHttpProxyServerForAllProtocols;
        private string _proxyOverrideString;
        private bool   _bypassProxyForLocalAddresses;
        /// <summary>
        /// A new object starts clean. Only a setter that changes a value, or MarkDirty, sets this.
        /// </summary>
        private bool   _isDirty = false;

        public bool IsDirty
        {
            get { return _isDirty; }
            private set { _isDirty = value; }
        }

        public bool AutoDetectSettings
        {
            get { return _autoDetectSettings; }
            set { if (_autoDetectSettings != value) { _autoDetectSettings = value; IsDirty = true; } }
        }

        public Uri AutoConfigScript
        {
            get { return _autoConfigScript; }
            // Uri's != compares by value, so an equal Uri in a new instance does not mark the
            // object dirty.
            set { if (_autoConfigScript != value) { _autoConfigScript = value; IsDirty = true; } }
        }

        public bool ProxyEnabled
        {
            get { return _proxyEnabled; }
            set { if (_proxyEnabled != value) { _proxyEnabled = value; IsDirty = true; } }
        }

        public string HttpProxyServerAddress
        {
            get { return _httpProxyServerAddress; }
            // String comparison is ordinal and case-sensitive, so changing only the case of a host
            // marks the object dirty.
            set { if (_httpProxyServerAddress != value) { _httpProxyServerAddress = value; IsDirty = true; } }
        }

        public int HttpProxyServerPort
        {
            get { return _httpProxyServerPort; }
            set { if (_httpProxyServerPort != value) { _httpProxyServerPort = value; IsDirty = true; } }
        }

        public string HttpsProxyServerAddress
        {
            get { return _httpsProxyServerAddress; }
            set { if (_httpsProxyServerAddress != value) { _httpsProxyServerAddress = value; IsDirty = true; } }
        }

        public int HttpsProxyServerPort
        {
            get { return _httpsProxyServerPort; }
            set { if (_httpsProxyServerPort != value) { _httpsProxyServerPort = value; IsDirty = true; } }
        }

        public string FtpProxyServerAddress
        {
            get { return _ftpProxyServerAddress; }
            set { if (_ftpProxyServerAddress != value) { _ftpProxyServerAddress = value; IsDirty = true; } }
        }

        public int FtpProxyServerPort
        {
            get { return _ftpProxyServerPort; }
            set { if (_ftpProxyServerPort != value) { _ftpProxyServerPort = value; IsDirty = true; } }
        }

        public string SocksProxyServerAddress
        {
            get { return _socksProxyServerAddress; }
            set { if (_socksProxyServerAddress != value) { _socksProxyServerAddress = value; IsDirty = true; } }
        }

        public int SocksProxyServerPort
        {
            get { return _socksProxyServerPort; }
            set { if (_socksProxyServerPort != value) { _socksProxyServerPort = value; IsDirty = true; } }
        }

        public bool UseHttpProxyServerForAllProtocols
        {
            get { return _useHttpProxyServerForAllProtocols; }
            set { if (_useHttpProxyServerForAllProtocols != value) { _useHttpProxyServerForAllProtocols = value; IsDirty = true; } }
        }

        /// <summary>
        /// The addresses that bypass the proxy, separated by semicolons; the local-addresses entry
        /// is kept apart in BypassProxyForLocalAddresses.
        /// </summary>
        public string ProxyOverrideString
        {
            get { return _proxyOverrideString; }
            set { if (_proxyOverrideString != value) { _proxyOverrideString = value; IsDirty = true; } }
        }

        public bool BypassProxyForLocalAddresses
        {
            get { return _bypassProxyForLocalAddresses; }
            set { if (_bypassProxyForLocalAddresses != value) { _bypassProxyForLocalAddresses = value; IsDirty = true; } }
        }

        public ProxySettings()
        {
        }

        /// <summary>
        /// Copy constructor; the copy is dirty when any value differs from the defaults.
        /// </summary>
        public ProxySettings(ProxySettings proxySettings)
        {
            if (proxySettings == null)
            {
                throw new ArgumentNullException("proxySettings");
            }

            AutoDetectSettings                = proxySettings.AutoDetectSettings;
            AutoConfigScript                  = proxySettings.AutoConfigScript;
            ProxyEnabled                      = proxySettings.ProxyEnabled;
            HttpProxyServerAddress            = proxySettings.HttpProxyServerAddress;
            HttpProxyServerPort               = proxySettings.HttpProxyServerPort;
            HttpsProxyServerAddress           = proxySettings.HttpsProxyServerAddress;
            HttpsProxyServerPort              = proxySettings.HttpsProxyServerPort;
            FtpProxyServerAddress             = proxySettings.FtpProxyServerAddress;
            FtpProxyServerPort                = proxySettings.FtpProxyServerPort;
            SocksProxyServerAddress           = proxySettings.SocksProxyServerAddress;
            SocksProxyServerPort              = proxySettings.SocksProxyServerPort;
            UseHttpProxyServerForAllProtocols = proxySettings.UseHttpProxyServerForAllProtocols;
            ProxyOverrideString               = proxySettings.ProxyOverrideString;
            BypassProxyForLocalAddresses      = proxySettings.BypassProxyForLocalAddresses;
        }

        /// <summary>
        /// Sets IsDirty directly, whether or not any value differs.
        /// </summary>
        public bool MarkDirty(bool dirty)
        {
            bool isDirty = (dirty == (IsDirty = dirty));

            return isDirty;
        }

        public bool Equals(ProxySettings proxySettings)
        {
            bool equal = false;

            if (proxySettings != null)
            {
                // Uris compare by value and strings ordinally with case, and null equals only
                // null. IsDirty takes no part in equality.
                equal = ReferenceEquals(this, proxySettings) ||
                    (AutoDetectSettings                == proxySettings.AutoDetectSettings &&
                     AutoConfigScript                  == proxySettings.AutoConfigScript &&
                     ProxyEnabled                      == proxySettings.ProxyEnabled &&
                     HttpProxyServerAddress            == proxySettings.HttpProxyServerAddress &&
                     HttpProxyServerPort               == proxySettings.HttpProxyServerPort &&
                     HttpsProxyServerAddress           == proxySettings.HttpsProxyServerAddress &&
                     HttpsProxyServerPort              == proxySettings.HttpsProxyServerPort &&
                     FtpProxyServerAddress             == proxySettings.FtpProxyServerAddress &&
                     FtpProxyServerPort                == proxySettings.FtpProxyServerPort &&
                     SocksProxyServerAddress           == proxySettings.SocksProxyServerAddress &&
                     SocksProxyServerPort              == proxySettings.SocksProxyServerPort &&
                     UseHttpProxyServerForAllProtocols == proxySettings.UseHttpProxyServerForAllProtocols &&
                     ProxyOverrideString               == proxySettings.ProxyOverrideString &&
                     BypassProxyForLocalAddresses      == proxySettings.BypassProxyForLocalAddresses);
            }

            return equal;
        }

        public override bool Equals(object obj)
        {
            // Any obj that is not a ProxySettings, null included, compares unequal.
            return Equals(obj as ProxySettings);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Appends a &lt;ProxySettings&gt; element to parent and returns it, or null after logging
        /// if an append fails. Null strings are left out.
        /// </summary>
        public XmlNode ToXml(XmlNode parent)
        {
            XmlNode proxyNode = null;

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            try
            {
                // The element is attached to parent at once. If a later append fails, it stays
                // there partly filled, and only the return value is null.
                XmlNode node = XmlHelper.AppendNode(parent, XmlNodeName);

                // The || chain stops at the first failed append, so later children are not
                // written. A null address, script or override is left out, and CreateFromXml reads
                // it back as null. Ports and flags are always written.
                if (node == null ||
                    XmlHelper.AppendNode(node, _autoDetectNodeName, AutoDetectSettings) == null ||
                    (AutoConfigScript != null && XmlHelper.AppendNode(node, _autoConfigNodeName, AutoConfigScript) == null) ||
                    XmlHelper.AppendNode(node, _proxyEnabledNodeName, ProxyEnabled) == null ||
                    (HttpProxyServerAddress != null && XmlHelper.AppendNode(node, _httpAddressNodeName, HttpProxyServerAddress) == null) ||
                    XmlHelper.AppendNode(node, _httpPortNodeName, HttpProxyServerPort) == null ||
                    (HttpsProxyServerAddress != null && XmlHelper.AppendNode(node, _httpsAddressNodeName, HttpsProxyServerAddress) == null) ||
                    XmlHelper.AppendNode(node, _httpsPortNodeName, HttpsProxyServerPort) == null ||
                    (FtpProxyServerAddress != null && XmlHelper.AppendNode(node, _ftpAddressNodeName, FtpProxyServerAddress) == null) ||
                    XmlHelper.AppendNode(node, _ftpPortNodeName, FtpProxyServerPort) == null ||
                    (SocksProxyServerAddress != null && XmlHelper.AppendNode(node, _socksAddressNodeName, SocksProxyServerAddress) == null) ||
                    XmlHelper.AppendNode(node, _socksPortNodeName, SocksProxyServerPort) == null ||
                    XmlHelper.AppendNode(node, _sameForAllNodeName, UseHttpProxyServerForAllProtocols) == null ||
                    (ProxyOverrideString != null && XmlHelper.AppendNode(node, _overrideNodeName, ProxyOverrideString) == null) ||
                    XmlHelper.AppendNode(node, _bypassLocalNodeName, BypassProxyForLocalAddresses) == null)
                {
                    Global.Log.Error("Failed to append <{0}> XML node", XmlNodeName);
                }
                else
                {
                    proxyNode = node;
                }
            }
            catch (Exception exception)
            {
                Global.Log.Error("Exception: " + exception.Message);
            }

            return proxyNode;
        }

        /// <summary>
        /// Returns null when parent has no &lt;ProxySettings&gt; child: the location then leaves
        /// the proxy settings alone.
        /// </summary>
        public static ProxySettings CreateFromXml(XmlNode parent)
        {
            ProxySettings proxySettings = null;
            XmlNode proxyNode = null;

            if (parent == null)
            {
                throw new ArgumentException("parent");
            }

            // SelectSingleNode takes XmlNodeName as an XPath, so only a direct child element of
            // that name is found, the first one if there are several.
            if ((proxyNode = parent.SelectSingleNode(XmlNodeName)) != null)
            {
                // Values go through the setters of a default object, so the result is dirty
                // whenever the XML holds anything other than defaults.
                proxySettings = new ProxySettings();
                proxySettings.AutoDetectSettings                = XmlHelper.GetBool(proxyNode, _autoDetectNodeName, false);
                proxySettings.AutoConfigScript                  = XmlHelper.GetUri(proxyNode, _autoConfigNodeName, null);
                proxySettings.ProxyEnabled                      = XmlHelper.GetBool(proxyNode, _proxyEnabledNodeName, false);
                proxySettings.HttpProxyServerAddress            = XmlHelper.GetString(proxyNode, _httpAddressNodeName, null);
                proxySettings.HttpProxyServerPort               = XmlHelper.GetInt(proxyNode, _httpPortNodeName, _defaultPort);
                proxySettings.HttpsProxyServerAddress           = XmlHelper.GetString(proxyNode, _httpsAddressNodeName, null);
                proxySettings.HttpsProxyServerPort              = XmlHelper.GetInt(proxyNode, _httpsPortNodeName, _defaultPort);
                proxySettings.FtpProxyServerAddress             = XmlHelper.GetString(proxyNode, _ftpAddressNodeName, null);
                proxySettings.FtpProxyServerPort                = XmlHelper.GetInt(proxyNode, _ftpPortNodeName, _defaultPort);
                proxySettings.SocksProxyServerAddress           = XmlHelper.GetString(proxyNode, _socksAddressNodeName, null);
                proxySettings.SocksProxyServerPort              = XmlHelper.GetInt(proxyNode, _socksPortNodeName, _defaultPort);
                proxySettings.UseHttpProxyServerForAllProtocols = XmlHelper.GetBool(proxyNode, _sameForAllNodeName, false);
                proxySettings.ProxyOverrideString               = XmlHelper.GetString(proxyNode, _overrideNodeName, null);
                proxySettings.BypassProxyForLocalAddresses      = XmlHelper.GetBool(proxyNode, _bypassLocalNodeName, false);
            }

            return proxySettings;
        }

        /// <summary>
        /// Makes these settings the system's proxy settings and tells running programs that they
        /// changed.
        /// </summary>
        public bool Activate()
        {
            bool activated = false;

            // Direct access is always included, alongside a proxy, script or detection when those
            // are on. With all of them off, the connection is direct only.
            int flags = NativeMethods.PROXY_TYPE_DIRECT;
            if (ProxyEnabled)        flags |= NativeMethods.PROXY_TYPE_PROXY;
            if (AutoConfigScript != null) flags |= NativeMethods.PROXY_TYPE_AUTO_PROXY_URL;
            if (AutoDetectSettings)  flags |= NativeMethods.PROXY_TYPE_AUTO_DETECT;

            // Servers and the bypass list are written even when ProxyEnabled is false, so they
            // stay stored while the proxy is off.
            string bypass = ProxyOverrideString;
            if (BypassProxyForLocalAddresses)
            {
                // For example, "*.corp;10.*" becomes "*.corp;10.*;<local>", and a null or empty
                // list becomes just "<local>". SetBypassString removes the token again when
                // reading.
                bypass = string.IsNullOrEmpty(bypass) ? _localAddresses : bypass + ";" + _localAddresses;
            }

            try
            {
                // OriginalString passes the script URL as it was given, not in Uri's normalized
                // form. An exception is logged and reported as false.
                activated = NativeMethods.SetOptions(flags, GetProxyServerString(), bypass, AutoConfigScript == null ? null : AutoConfigScript.OriginalString);
            }
            catch (Exception exception)
            {
                Global.Log.Error("Exception: " + exception.Message);
            }

            return activated;
        }

        /// <summary>
        /// Reads the system's current proxy settings into this object.
        /// </summary>
        public bool GetCurrent()
        {
            bool current = false;

            try
            {
                int flags;
                string server;
                string bypass;
                string autoConfigUrl;

                // When the query fails nothing is assigned, so the object keeps its previous
                // values.
                if (NativeMethods.QueryOptions(out flags, out server, out bypass, out autoConfigUrl))
                {
                    // The direct-access flag is ignored when reading, because Activate sets it in
                    // every case.
                    ProxyEnabled       = (flags & NativeMethods.PROXY_TYPE_PROXY) != 0;
                    AutoDetectSettings = (flags & NativeMethods.PROXY_TYPE_AUTO_DETECT) != 0;
                    AutoConfigScript   = StringHelper.ParseUri(StringHelper.NullIfTrimmedEmpty(autoConfigUrl), null);
                    // These go through the setters too, so any system value that differs from what
                    // the object held marks it dirty.
                    SetProxyServerString(server);
                    SetBypassString(bypass);
                    current = true;
                }
            }
            catch (Exception exception)
            {
                Global.Log.Error("Exception: " + exception.Message);
            }

            return current;
        }

        /// <summary>
        /// Returns null, after logging, when the system settings cannot be read.
        /// </summary>
        public static ProxySettings Current()
        {
            ProxySettings proxySettings = new ProxySettings();

            if (!proxySettings.GetCurrent())
            {
                Global.Log.Error("Failed to obtain the current proxy settings");
                proxySettings = null;
            }

            return proxySettings;
        }

        /// <summary>
        /// "host:port" for one server for all protocols, else "http=host:port;https=...", listing
        /// only the protocols that have an address.
        /// </summary>
        private string GetProxyServerString()
        {
            // With one server for all protocols, only the HTTP address and port reach the system.
            // A null HTTP address gives null, meaning no server string.
            if (UseHttpProxyServerForAllProtocols)
            {
                return HttpProxyServerAddress == null ? null : HttpProxyServerAddress + ":" + HttpProxyServerPort;
            }

            // Example: HTTP p:8080 and FTP f:21, with no HTTPS or SOCKS address, give
            // "http=p:8080;ftp=f:21". With no address at all the result is null, not an empty
            // string.
            List<string> servers = new List<string>();
            AddProxyServer(servers, "http", HttpProxyServerAddress, HttpProxyServerPort);
            AddProxyServer(servers, "https", HttpsProxyServerAddress, HttpsProxyServerPort);
            AddProxyServer(servers, "ftp", FtpProxyServerAddress, FtpProxyServerPort);
            AddProxyServer(servers, "socks", SocksProxyServerAddress, SocksProxyServerPort);
            return servers.Count == 0 ? null : string.Join(";", servers.ToArray());
        }

        private static void AddProxyServer(List<string> servers, string protocol, string address, int port)
        {
            if (address != null)
            {
                servers.Add(protocol + "=" + address + ":" + port);
            }
        }

        private void SetProxyServerString(string server)
        {
            server = StringHelper.NullIfTrimmedEmpty(server);
            // A string without '=' is one server for every protocol, the form GetProxyServerString
            // writes. A null server takes the per-protocol branch, which clears every address.
            UseHttpProxyServerForAllProtocols = server != null && server.IndexOf('=') < 0;

            if (UseHttpProxyServerForAllProtocols)
            {
                // The one server is copied into every protocol, so turning off
                // UseHttpProxyServerForAllProtocols later keeps the same host for each.
                SetProxyServer("http", server);
                SetProxyServer("https", server);
                SetProxyServer("ftp", server);
                SetProxyServer("socks", server);
            }
            else
            {
                // All four are cleared first, so a protocol absent from the string ends up null
                // instead of keeping an older value.
                foreach (string protocol in new[] { "http", "https", "ftp", "socks" })
                {
                    SetProxyServer(protocol, null);
                }
                foreach (string entry in (server ?? string.Empty).TrimmedSplit(';'))
                {
                    int equals = entry.IndexOf('=');
                    // equals > 0 skips entries with no '=' or an empty protocol name. Names are
                    // lower-cased so "HTTP=" matches, and names other than the four fall through
                    // SetProxyServer's switch. Example: "http=p:8080;https=q" gives http p/8080,
                    // https q/80, and null ftp and socks.
                    if (equals > 0)
                    {
                        SetProxyServer(entry.Substring(0, equals).Trim().ToLowerInvariant(), entry.Substring(equals + 1).Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Splits "host:port" into the protocol's address and port; a missing port stays at 80.
        /// </summary>
        private void SetProxyServer(string protocol, string server)
        {
            string address = StringHelper.NullIfTrimmedEmpty(server);
            int port = _defaultPort;

            // The last colon is taken so a bracketed IPv6 host keeps its own colons. "[::1]:8080"
            // splits into "[::1]" and 8080, while "[::1]" alone has its last colon before the ']'
            // and keeps port 80. A colon at position 0 is not taken as a separator.
            int colon = address == null ? -1 : address.LastIndexOf(':');
            if (colon > 0 && address.IndexOf(']', colon) < 0)
            {
                port = StringHelper.ParseInt(address.Substring(colon + 1), _defaultPort);
                address = address.Substring(0, colon);
            }

            // An unknown protocol changes nothing.
            switch (protocol)
            {
                case "http":  HttpProxyServerAddress  = address; HttpProxyServerPort  = port; break;
                case "https": HttpsProxyServerAddress = address; HttpsProxyServerPort = port; break;
                case "ftp":   FtpProxyServerAddress   = address; FtpProxyServerPort   = port; break;
                case "socks": SocksProxyServerAddress = address; SocksProxyServerPort = port; break;
            }
        }

        private void SetBypassString(string bypass)
        {
            // Empty entries are dropped. Then every "<local>" entry, in any letter case, is
            // removed and recorded in BypassProxyForLocalAddresses. Example: "a;<LOCAL>;;b" gives
            // true and "a;b".
            List<string> entries = new List<string>((bypass ?? string.Empty).TrimmedSplit(';'));
            entries.RemoveAll(string.IsNullOrEmpty);

            BypassProxyForLocalAddresses = entries.RemoveAll(x => string.Compare(x, _localAddresses, true) == 0) > 0;
            // An empty remainder is stored as null, matching a fresh object.
            ProxyOverrideString = entries.Count == 0 ? null : string.Join(";", entries.ToArray());
        }

        /// <summary>
        /// The WinINet per-connection options of the LAN connection.
        /// </summary>
        private static class NativeMethods
        {
            public const int PROXY_TYPE_DIRECT         = 0x01;
            public const int PROXY_TYPE_PROXY          = 0x02;
            public const int PROXY_TYPE_AUTO_PROXY_URL = 0x04;
            public const int PROXY_TYPE_AUTO_DETECT    = 0x08;

            private const int INTERNET_PER_CONN_FLAGS          = 1;
            private const int INTERNET_PER_CONN_PROXY_SERVER   = 2;
            private const int INTERNET_PER_CONN_PROXY_BYPASS   = 3;
            private const int INTERNET_PER_CONN_AUTOCONFIG_URL = 4;

            private const int INTERNET_OPTION_REFRESH                = 37;
            private const int INTERNET_OPTION_SETTINGS_CHANGED       = 39;
            private const int INTERNET_OPTION_PER_CONNECTION_OPTION  = 75;

            /// <summary>
            /// The three fields overlap at offset 0, as in the native union. The value slot is
            /// therefore as large as its largest member and holds one of them at a time.
            /// </summary>
            [StructLayout(LayoutKind.Explicit)]
            private struct OptionValue
            {
                [FieldOffset(0)] public int dwValue;
                [FieldOffset(0)] public IntPtr pszValue;
                [FieldOffset(0)] public System.Runtime.InteropServices.ComTypes.FILETIME ftValue;
            }

            [StructLayout(LayoutKind.Sequential)]
            private struct INTERNET_PER_CONN_OPTION
            {
                public int dwOption;
                public OptionValue Value;
            }

            [StructLayout(LayoutKind.Sequential)]
            private struct INTERNET_PER_CONN_OPTION_LIST
            {
                public int dwSize;
                public IntPtr pszConnection;
                public int dwOptionCount;
                public int dwOptionError;
                public IntPtr pOptions;
            }

            [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);

            [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern bool InternetQueryOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, ref int lpdwBufferLength);

            /// <summary>
            /// This order fixes the indices used elsewhere: 0 flags, 1 server, 2 bypass, 3 script
            /// URL. It must match the strings array in SetOptions and the reads in QueryOptions.
            /// </summary>
            private static readonly int[] _optionIds = { INTERNET_PER_CONN_FLAGS, INTERNET_PER_CONN_PROXY_SERVER, INTERNET_PER_CONN_PROXY_BYPASS, INTERNET_PER_CONN_AUTOCONFIG_URL };

            public static bool SetOptions(int flags, string server, string bypass, string autoConfigUrl)
            {
                // Slot 0 carries the flags value, so it gets no string. StringToHGlobalUni returns
                // IntPtr.Zero for null, so a null value is passed as a null pointer.
                IntPtr[] strings = { IntPtr.Zero, Marshal.StringToHGlobalUni(server), Marshal.StringToHGlobalUni(bypass), Marshal.StringToHGlobalUni(autoConfigUrl) };
                INTERNET_PER_CONN_OPTION[] options = new INTERNET_PER_CONN_OPTION[_optionIds.Length];
                for (int i = 0; i < options.Length; i++)
                {
                    options[i].dwOption = _optionIds[i];
                    options[i].Value.pszValue = strings[i];
                }
                // This is written after the loop because dwValue shares storage with pszValue.
                // Written earlier, the loop's zero pointer would overwrite the flags.
                options[0].Value.dwValue = flags;

                try
                {
                    // The store must succeed before the change notice and refresh are sent. The
                    // result is true only when all three calls succeed.
                    return Call(options, (list, size) => InternetSetOption(IntPtr.Zero, INTERNET_OPTION_PER_CONNECTION_OPTION, list, size)) != null &&
                           InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SETTINGS_CHANGED, IntPtr.Zero, 0) &&
                           InternetSetOption(IntPtr.Zero, INTERNET_OPTION_REFRESH, IntPtr.Zero, 0);
                }
                finally
                {
                    // The strings are freed only after all calls have returned. FreeHGlobal does
                    // nothing for the IntPtr.Zero entries.
                    foreach (IntPtr s in strings)
                    {
                        Marshal.FreeHGlobal(s);
                    }
                }
            }

            public static bool QueryOptions(out int flags, out string server, out string bypass, out string autoConfigUrl)
            {
                INTERNET_PER_CONN_OPTION[] options = new INTERNET_PER_CONN_OPTION[_optionIds.Length];
                for (int i = 0; i < options.Length; i++)
                {
                    options[i].dwOption = _optionIds[i];
                }

                // WinINet writes the values into the buffer Call passes, and Call reads them back
                // into a new array.
                options = Call(options, (list, size) => InternetQueryOption(IntPtr.Zero, INTERNET_OPTION_PER_CONNECTION_OPTION, list, ref size));

                // On failure the out parameters still need values, so they get 0 and nulls.
                flags = options == null ? 0 : options[0].Value.dwValue;
                // Only slots 1 to 3 hold strings. Slot 0 is the flags value and is never freed.
                server = options == null ? null : TakeString(options[1].Value.pszValue);
                bypass = options == null ? null : TakeString(options[2].Value.pszValue);
                autoConfigUrl = options == null ? null : TakeString(options[3].Value.pszValue);
                return options != null;
            }

            /// <summary>
            /// Strings WinINet returns are the caller's to free with GlobalFree.
            /// </summary>
            private static string TakeString(IntPtr value)
            {
                string s = value == IntPtr.Zero ? null : Marshal.PtrToStringUni(value);
                // The string is copied out before the buffer is freed.
                Marshal.FreeHGlobal(value);
                return s;
            }

            /// <summary>
            /// Passes the options as an option list (connection null: the LAN connection) and
            /// returns them as the call left them, or null when it failed.
            /// </summary>
            private static INTERNET_PER_CONN_OPTION[] Call(INTERNET_PER_CONN_OPTION[] options, Func<IntPtr, int, bool> call)
            {
                // Marshal.SizeOf includes any padding between dwOption and the value, so it is the
                // stride through the buffer.
                int optionSize = Marshal.SizeOf(typeof(INTERNET_PER_CONN_OPTION));
                int listSize = Marshal.SizeOf(typeof(INTERNET_PER_CONN_OPTION_LIST));
                IntPtr optionBuffer = Marshal.AllocCoTaskMem(optionSize * options.Length);
                IntPtr listBuffer = Marshal.AllocCoTaskMem(listSize);

                try
                {
                    for (int i = 0; i < options.Length; i++)
                    {
                        // ToInt64 keeps the offset arithmetic right for 32-bit and 64-bit
                        // pointers. false is passed because the fresh buffer holds no old
                        // structures to release.
                        Marshal.StructureToPtr(options[i], new IntPtr(optionBuffer.ToInt64() + i * optionSize), false);
                    }

                    INTERNET_PER_CONN_OPTION_LIST list = new INTERNET_PER_CONN_OPTION_LIST();
                    // dwSize must be the size of this list structure. pszConnection stays zero.
                    list.dwSize = listSize;
                    list.dwOptionCount = options.Length;
                    list.pOptions = optionBuffer;
                    Marshal.StructureToPtr(list, listBuffer, false);

                    // The last Win32 error is read right after the failing call, which
                    // SetLastError on the imports allows. For a query, any size written back
                    // through ref reaches only the lambda's parameter and is not used.
                    if (!call(listBuffer, listSize))
                    {
                        Global.Log.Error("WinINet per-connection options failed, error {0}", Marshal.GetLastWin32Error());
                        return null;
                    }

                    // Reading back from the buffer is what brings a query's results to the caller.
                    INTERNET_PER_CONN_OPTION[] result = new INTERNET_PER_CONN_OPTION[options.Length];
                    for (int i = 0; i < options.Length; i++)
                    {
                        result[i] = (INTERNET_PER_CONN_OPTION)Marshal.PtrToStructure(new IntPtr(optionBuffer.ToInt64() + i * optionSize), typeof(INTERNET_PER_CONN_OPTION));
                    }
                    return result;
                }
                finally
                {
                    // Freed whether or not the call succeeded. The strings the options point to
                    // belong to the caller.
                    Marshal.FreeCoTaskMem(optionBuffer);
                    Marshal.FreeCoTaskMem(listBuffer);
                }
            }
        }
    }
}
