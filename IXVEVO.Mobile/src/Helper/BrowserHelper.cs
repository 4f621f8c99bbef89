using System.Collections.Generic;
using Microsoft.Win32;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Lists the installed web browsers and reads or sets the default one, through the Start menu
    /// Internet clients in the registry. Browsers are known by their display names.
    /// </summary>
    public static class BrowserHelper
    {
        private const string _clientsKey = @"Software\Clients\StartMenuInternet";
        private const string _iconKey = "DefaultIcon";
        private const string _commandKey = @"shell\open\command";

        /// <summary>
        /// The name of the default browser, or null when none is set or it is not installed.
        /// Setting a name that is not installed changes nothing.
        /// </summary>
        public static string DefaultBrowser
        {
            get
            {
                return GetDefaultBrowser();
            }
            set
            {
                string clientName = null;
                foreach (KeyValuePair<string, BrowserInfo> browser in GetBrowsers())
                {
                    if (browser.Value.Name == value)
                    {
                        clientName = browser.Key;
                    }
                }

                if (clientName == null)
                {
                    Global.Log.Error("Browser \"{0}\" is not installed", StringHelper.NullProxy(value));
                }
                else
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_clientsKey))
                    {
                        key.SetValue(string.Empty, clientName);
                    }
                }
            }
        }

        /// <summary>
        /// The user's choice, else the machine's.
        /// </summary>
        public static string GetDefaultBrowser()
        {
            string clientName = GetDefaultValue(Registry.CurrentUser, _clientsKey) ?? GetDefaultValue(Registry.LocalMachine, _clientsKey);
            BrowserInfo browser;

            return clientName != null && GetBrowsers().TryGetValue(clientName, out browser) ? browser.Name : null;
        }

        public static List<BrowserInfo> GetInstalledBrowsers()
        {
            return new List<BrowserInfo>(GetBrowsers().Values);
        }

        /// <summary>
        /// The installed browsers by their client key names (for example "FIREFOX.EXE").
        /// </summary>
        private static Dictionary<string, BrowserInfo> GetBrowsers()
        {
            Dictionary<string, BrowserInfo> browsers = new Dictionary<string, BrowserInfo>(System.StringComparer.OrdinalIgnoreCase);

            using (RegistryKey clients = Registry.LocalMachine.OpenSubKey(_clientsKey))
            {
                if (clients != null)
                {
                    foreach (string clientName in clients.GetSubKeyNames())
                    {
                        string path = GetDefaultValue(clients, clientName + "\\" + _commandKey);
                        if (path != null)
                        {
                            string name = GetDefaultValue(clients, clientName) ?? clientName;
                            string icon = GetDefaultValue(clients, clientName + "\\" + _iconKey) ?? string.Empty;
                            // The command may quote the program and add arguments after it.
                            if (path.StartsWith("\"") && path.IndexOf('"', 1) > 0)
                            {
                                path = path.Substring(1, path.IndexOf('"', 1) - 1);
                            }
                            browsers[clientName] = new BrowserInfo(name, path, icon);
                        }
                    }
                }
            }

            return browsers;
        }

        private static string GetDefaultValue(RegistryKey root, string subKeyName)
        {
            using (RegistryKey key = root.OpenSubKey(subKeyName))
            {
                return key == null ? null : StringHelper.NullIfTrimmedEmpty(key.GetValue(string.Empty) as string);
            }
        }
    }
}
