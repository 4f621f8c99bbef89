/*
 * Describes an installed browser by name, path and icon, and maps a browser name to the Browser
 * enum. The constructor rejects null arguments and resolves Browser from the name through
 * GetBrowser. ToString returns the name, so lists can show it directly.
 */
using System;
using System.IO;

namespace IXVEVO.Mobile.Helper
{
    public class BrowserInfo
    {
        const string _internetExplorerKey = @"Software\Microsoft\Internet Explorer\Main";
        const string _internetExplorerValue = @"Start Page";
        /// <summary>
        /// The %appdata% placeholder must be expanded before this string can be used as a file
        /// path.
        /// </summary>
        private const string _safariPreferenceFile = @"%appdata%\Apple Computer\Preferences\com.apple.Safari.plist";
        const string _safariPreferenceValue = @"HomePage";

        //Google Chrome homepage file location and values
        private const string _chromePreferencesFile = @"%appdata%\..\Local\Google\Chrome\User Data\Default\Preferences";
        private const string _chromeHomePageValue = "homepage";
        private const string _chromeTabPageValue = @"homepage_is_newtabpage";

        public Browser Browser { get; private set; }
        public string Name { get; private set; }
        public string Path { get; private set; }
        public string Icon { get; private set; }

        public BrowserInfo(string name, string path, string icon)
        {
            // Each null check throws ArgumentException with the parameter name as its message, not
            // ArgumentNullException.
            if (name == null)
                throw new ArgumentException("name");
            if (path == null)
                throw new ArgumentException("path");
            if (icon == null)
                throw new ArgumentException("icon");

            Name = name;
            Path = path;
            Icon = icon;
            Browser = GetBrowser(name);
        }

        public override string ToString()
        {
            return Name;
        }

        public static Browser GetBrowser(string browserName)
        {
            var browser = Browser.Unknown;

            if (browserName == null)
                throw new ArgumentNullException("browserName");


            // An exact, case-sensitive enum member name is tried first: "Firefox" matches the
            // member directly, while "firefox" or "FIREFOX" falls through to the lower-cased alias
            // table.
            if (Enum.IsDefined(typeof(Browser), browserName))
                browser = (Browser)Enum.Parse(typeof(Browser), browserName);
            else
            {
                // Names are lower-cased with the invariant culture before matching executable and
                // display names. Anything not listed stays Browser.Unknown, so an unknown name
                // does not throw.
                switch (browserName.ToLowerInvariant())
                {
                    case "iexplore.exe":
                    case "internet explorer":
                        browser = Browser.InternetExplorer;
                        break;
                    case "firefox.exe":
                    case "mozilla firefox":
                    case "firefox":
                        browser = Browser.Firefox;
                        break;
                    case "safari.exe":
                    case "safari":
                        browser = Browser.Safari;
                        break;
                    case "opera.exe":
                    case "opera":
                        browser = Browser.Opera;
                        break;
                    case "chrome.exe":
                    case "chrome":
                    case "google chrome":
                        browser = Browser.Chrome;
                        break;
                }
            }
            return browser;
        }
    }
}
