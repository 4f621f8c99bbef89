using System;
using System.Data;
using System.Windows.Input;
using System.Xml;
using System.ComponentModel;
using System.IO;
using System.Text;

using System.Threading;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Locations
{
    public class Location : ViewModelBase
    {
        public const              int    NameLengthLimit            = 128;

        private const             bool   _defaultIsEnabled          = true;
        private const             string _defaultDefaultPrinter     = null;
        private const             string _defaultDefaultBrowser     = null;
        private const             ProxySettings _defaultProxySettings = null;
        private const             string _defaultWallpaperFile      = null;
        private const             Wallpaper.Style _defaultWallpaperStyle = Wallpaper.Style.Center;
        private const             LocationTrigger _defaultTrigger  = null;
        private const             VpnSettings _defaultVpnSettings  = null;

        private const             bool   _defaultIsDirty            = true;

        public const              string XmlNodeName               = "Location";
        private const             string _isEnabledNodeName        = "IsEnabled";
        private const             string _nameNodeName             = "Name";
        private const             string _defaultPrinterNodeName   = "DefaultPrinter";
        private const             string _defaultBrowserNodeName   = "DefaultBrowser";
        private const             string _wallpaperFileNodeName    = "WallpaperFile";
        private const             string _wallpaperStyleNodeName   = "WallpaperStyle";

        private const             string _isEnabledPropertyName    = "IsEnabled";
        private const             string _namePropertyName         = "Name";
        private const             string _defaultPrinterPropertyName = "DefaultPrinter";
        private const             string _defaultBrowserPropertyName = "DefaultBrowser";
        private const             string _proxySettingsPropertyName = "ProxySettings";
        private const             string _wallpaperFilePropertyName = "WallpaperFile";
        private const             string _wallpaperStylePropertyName = "WallpaperStyle";
        private const             string _triggerPropertyName      = "Trigger";
        private const             string _triggerDescriptionPropertyName = "TriggerDescription";
        private const             string _vpnSettingsPropertyName  = "VpnSettings";

        private const             string _attemptToSetReadOnlyProperty = "Attempt to set {0} property of read-only Location \"{1}\" to value \"{2}\"";
        private const             string _callToNonReadOnlyMethod = "Call to non-read-only method on Location \"{0}\"";

        public const              string FileExtension             = ".Location";
        public static readonly    string FileNamePattern           = System.Environment.ExpandEnvironmentVariables(@"%appdata%\IXVEVO\IXVEVO Connection Manager\Locations\*" + FileExtension);

        public static readonly    string DefaultNewName            = Strings.LocationDefaultNewName;
        public static readonly    string DefaultImportedName       = Strings.LocationDefaultImportedName;

        // Fields and their corresponding properties.

        private volatile          bool   _isEnabled                 = _defaultIsEnabled;

        private string             _defaultPrinter                   = _defaultDefaultPrinter;

        private string             _defaultBrowser                   = _defaultDefaultBrowser;

        private ProxySettings      _proxySettings                    = _defaultProxySettings;

        private string             _wallpaperFile                    = _defaultWallpaperFile;

        private Wallpaper.Style    _wallpaperStyle                   = _defaultWallpaperStyle;

        private LocationTrigger    _trigger                          = _defaultTrigger;

        private VpnSettings        _vpnSettings                      = _defaultVpnSettings;

        private string             _name                             = DefaultNewName;

        // Volatile fields and their corresponding properties.

        private volatile          bool   _isDirty                   = _defaultIsDirty;

        #region Properties

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_isEnabledPropertyName, value);
                    return;
                }

                if (value == _isEnabled)
                {
                    return; // no change
                }

                _isEnabled = value;
                IsDirty = true;
                OnPropertyChanged(_isEnabledPropertyName);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_namePropertyName, value);
                    return;
                }

                if (_name == value)
                {
                    return; // no change
                }

                if (!IsValidName(value))
                {
                    Global.Log.Error("\"{0}\" is an invalid Location name", StringHelper.NullProxy(value));
                    return;
                }

                if (IsNamed(value))
                {
                    _name = value;
                    IsDirty = true;
                    OnPropertyChanged(_namePropertyName);
                    return;
                }
                
                if (!Rename(value))
                {
                    Global.Log.Error("Attempt to rename location \"{0}\" to \"{1}\" failed", StringHelper.NullProxy(_name), StringHelper.NullProxy(value));
                }
            }
        }

        public ProxySettings ProxySettings
        {
            get
            {
                return _proxySettings;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_proxySettingsPropertyName, value);
                    return;
                }

                if (_proxySettings == value)
                {
                    return; // no change
                }

                _proxySettings = value;
                IsDirty = true;
                OnPropertyChanged(_proxySettingsPropertyName);
            }
        }

        public string DefaultPrinter
        {
            get
            {
                return _defaultPrinter;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_defaultPrinterPropertyName, value);
                    return;
                }

                if (_defaultPrinter == value)
                {
                    return; // no change
                }

                _defaultPrinter = value;
                IsDirty = true;
                OnPropertyChanged(_defaultPrinterPropertyName);
            }
        }
        
        public string DefaultBrowser
        {
            get
            {
                return _defaultBrowser;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_defaultBrowserPropertyName, value);
                    return;
                }

                if (_defaultBrowser == value)
                {
                    return; // no change
                }

                _defaultBrowser = value;
                IsDirty = true;
                OnPropertyChanged(_defaultBrowserPropertyName);
            }
        }

        public string WallpaperFile
        {
            get
            {
                return _wallpaperFile;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_wallpaperFilePropertyName, value);
                    return;
                }

                if (_wallpaperFile == value)
                {
                    return; // no change
                }

                _wallpaperFile = value;
                IsDirty = true;
                OnPropertyChanged(_wallpaperFilePropertyName);
            }
        }

        public Wallpaper.Style WallpaperStyle
        {
            get
            {
                return _wallpaperStyle;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_wallpaperStylePropertyName, value);
                    return;
                }

                if (_wallpaperStyle == value)
                {
                    return; // no change
                }

                _wallpaperStyle = value;
                IsDirty = true;
                OnPropertyChanged(_wallpaperStylePropertyName);
            }
        }

        public LocationTrigger Trigger
        {
            get
            {
                return _trigger;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_triggerPropertyName, value);
                    return;
                }

                if (_trigger == value)
                {
                    return; // no change
                }
                
                _trigger = value;
                IsDirty = true;
                OnPropertyChanged(_triggerPropertyName);
                OnPropertyChanged(_triggerDescriptionPropertyName);
            }
        }

        public string FileName
        {
            get
            {
                return GetFileName();
            }
        }

        public string TriggerDescription
        {
            get
            {
                if (_trigger != null)
                {
                    return _trigger.Description;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                OnPropertyChanged(_triggerDescriptionPropertyName);
            }
        }

        public VpnSettings VpnSettings
        {
            get
            {
                return _vpnSettings;
            }
            set
            {
                if (IsReadOnly)
                {
                    PropertyReadOnlyWarning(_vpnSettingsPropertyName, value);
                    return;
                }

                if (_vpnSettings == value)
                {
                    return; // no change
                }

                IsDirty = true;
                _vpnSettings = value;
                OnPropertyChanged(_vpnSettingsPropertyName);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                bool isReadOnly = false;

                string fileName = this.FileName;

                if (File.Exists(fileName))
                {
                    isReadOnly = new System.IO.FileInfo(fileName).IsReadOnly;
                }

                return isReadOnly;
            }
        }

        public bool IsDirty
        {
            get
            {
                bool isDirty = _isDirty;

                if (Trigger != null)
                {
                    isDirty |= Trigger.IsDirty;
                }

                if (this.ProxySettings != null)
                {
                    isDirty |= this.ProxySettings.IsDirty;
                }

                if (this.VpnSettings != null)
                {
                    isDirty |= this.VpnSettings.IsDirty;
                }

                return isDirty;
            }
            private set
            {
                if (IsDirty != value)
                {
                    _isDirty = value;
                }
                if (!value)
                {
                    if (Trigger != null)
                    {
                        Trigger.MarkDirty(value);
                    }
                    if (this.ProxySettings != null)
                    {
                        this.ProxySettings.MarkDirty(value);
                    }
                    if (this.VpnSettings != null)
                    {
                        this.VpnSettings.MarkDirty(value);
                    }
                }
            }
        }

        #endregion

        #region Constructors

        public Location(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (name == String.Empty) throw new ArgumentException("name cannot be empty");
            if (!IsValidName(name)) throw new ArgumentException("Invalid location name");

            _name = name;
            _proxySettings = new ProxySettings();
            _trigger = new LocationTrigger();
            _vpnSettings = new VpnSettings();

            IsDirty = true;
        }

        public Location(Location location)
        {
            if (location == null) throw new ArgumentNullException("location");

            _isEnabled = location._isEnabled;
            _name = location._name;
            _defaultPrinter = location._defaultPrinter;
            _defaultBrowser = location._defaultBrowser;
            _proxySettings = location._proxySettings == null? null: new ProxySettings(location._proxySettings);
            _wallpaperFile = location._wallpaperFile;
            _wallpaperStyle = location._wallpaperStyle;
            _trigger = location._trigger == null? null: new LocationTrigger(location._trigger);
            _vpnSettings = location._vpnSettings == null? null: new VpnSettings(location._vpnSettings);

            IsDirty = true;
        }

        #endregion

        #region CRUD (create, read, update, delete)

        public bool MarkDirty(bool dirty)
        {
            bool wasDirty = dirty == (this.IsDirty = dirty);
            return wasDirty;
        }

        public bool Equals(Location location)
        {
            bool isEqual = false;

            if (location != null)
            {
                if (ReferenceEquals(this, location))
                {
                    isEqual = true;
                }
                else if (_isEnabled == location._isEnabled &&
                    _name            == location._name &&
                    _defaultBrowser  == location._defaultBrowser &&
                    _defaultPrinter  == location._defaultPrinter &&
                    (_proxySettings == null) == (location._proxySettings==null) &&
                   ( _proxySettings == null || _proxySettings.Equals(location._proxySettings) ) &&
                    _wallpaperFile   == location._wallpaperFile &&
                    _wallpaperStyle   == location._wallpaperStyle && 
                    (_trigger == null) == (location._trigger==null) &&
                  ( _trigger == null || _trigger.Equals(location._trigger) ) &&
                    (_vpnSettings == null) == (location._vpnSettings==null) &&
                  (_vpnSettings == null || _vpnSettings.Equals(location._vpnSettings))
                    )
                {
                    isEqual = true;
                }
            }

            return isEqual;
        }

        public override string ToString()
        {
            return _name;
        }

        public override bool Equals(object obj)
        {
            bool isEqual = false;

            if (obj != null && obj is Location) 
            {
                isEqual = Equals(obj as Location);
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool Save()
        {
            bool success = true;

            if (!IsReadOnly && IsDirty)
            {
                if (success = Export(this.FileName))
                {
                    IsDirty = false;
                }
                else
                {
                    Global.Log.Error("Failed to save Location {0}", _name);
                }
            }

            return success;
        }

		public bool Export(string fileName)
		{
			bool success = false;

			if (fileName == null) throw new ArgumentNullException("fileName");

			try
			{
				string path = Path.GetDirectoryName(fileName);
				if (path != null && !Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				success = ToXmlFile(fileName);
			}
			catch (Exception ex)
			{
				Global.Log.Error("Exception: " + ex.Message);
			}

			return success;
		}

        public bool Reload()
        {
            bool success = false;
            XmlDocument xmlDocument = null;
            XmlNode root = null;

            if (File.Exists(this.FileName))
            {
                if ((xmlDocument = XmlHelper.LoadFile(FileName)) == null)
                {
                    Global.Log.Error("Failed to load file {0} as an XML document", FileName);
                }
                else if ((root = xmlDocument.DocumentElement) == null)
                {
                    Global.Log.Error("Failed to find XML document root node in file {0}", FileName);
                }
                else if (!FromXml(root))
                {
                    Global.Log.Error("Failed to load Location data from file {0}", FileName);
                }
                else
                {
                    success = true;
                }
            }
            else
            {
                Global.Log.Error("File {0} does not exist", FileName);
            }

            return success;
        }

        public static Location Load(string fileName)
        {
            Location location = null;

            if (fileName == null) throw new ArgumentNullException("fileName");
            
            if (!File.Exists(fileName))
            {
                Global.Log.Error("File {0} does not exist", fileName);
            }
            else if ((location = FromXmlFile(fileName)) == null)
            {
                Global.Log.Error("Unable to load file {0} as Location file", fileName);
            }
            else if (fileName.ToLowerInvariant() == GetFileName(location._name).ToLowerInvariant())
            {
                // file and location name match, treat as if loading from current profile
                location.IsDirty = false;
            }
            
            return location;
        }

        // Delete
        public bool Delete()
        {
            bool success = true;

            Dispose();

            if (IsReadOnly)
            {
                Global.Log.Warning(_callToNonReadOnlyMethod, StringHelper.NullProxy(this.Name));
            }
            else
            {
                try
                {
                    if (File.Exists(this.FileName))
                    {
                        File.Delete(this.FileName);
                        success = !File.Exists(this.FileName);
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Exception: " + ex.Message);
                    success = false;
                }
            }

            return success;
        }

        #endregion

        #region Methods
        
        public bool Activate()
        {
            bool success = true;

            if (!_isEnabled)
            {
                Global.Log.Warning("Attempt to activate disabled Location \"{0}\"", Name);
                success = false;
            }
            else
            {
                Cursor cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;

                // The below methods silently (and safely) do nothing if the associated setting is not present.
                if (!ActivateDefaultPrinter())
                {
                    Global.Log.Error("Failed to activate default printer \"{0}\" for location \"{1}\"", StringHelper.NullProxy(DefaultPrinter), StringHelper.NullProxy(Name));
                    success = false;
                }
                if (!ActivateDefaultBrowser())
                {
                    Global.Log.Error("Failed to activate default browser \"{0}\" for location \"{1}\"", StringHelper.NullProxy(DefaultBrowser), StringHelper.NullProxy(Name));
                    success = false;
                }
                if (!ActivateProxySettings())
                {
                    Global.Log.Error("Failed to activate proxy settings for location \"{0}\"", StringHelper.NullProxy(Name));
                    success = false;
                }
                if (!ActivateWallpaper())
                {
                    Global.Log.Error("Failed to activate wallpaper file \"{0}\" for location \"{1}\"", StringHelper.NullProxy(WallpaperFile), StringHelper.NullProxy(Name));
                    success = false;
                }
                if (!ActivateVpnSettings())
                {
                    Global.Log.Error("Failed to activate VPN settings for location \"{0}\"", StringHelper.NullProxy(Name));
                    success = false;
                }

                Mouse.OverrideCursor = cursor;
            }

            return success;
        }

        // XML serialization helper method
        private XmlDocument ToXmlDocument()
        {
            XmlDocument xmlDocument = null;

            try
            {
                XmlDocument newDocument = null;
                XmlNode root = null;
                // Save "environment" version of wallpaper file path, if any.
                string portablePath = ( WallpaperFile == null? null :  EnvironmentHelper.GetPortablePath(_wallpaperFile) );

                if ((newDocument = XmlHelper.NewDocument(true, "\r\n\tThis file was automatically generated by IXVEVO Connection Manager.\r\n\tIt is STRONGLY ADVISED that you do not edit it manually.\r\n", XmlNodeName)) == null)
                {
                    Global.Log.Error("Failed to create XML document for Location \"{0}\"", Name);
                }
                else if ((root = newDocument.DocumentElement) == null)
                {
                    Global.Log.Error("Failed to get XML root node for Locatiom \"{0}\"", Name);
                }
                else if (XmlHelper.AppendNode(root, _nameNodeName, _name) == null)
                {
                    Global.Log.Error("Failed to append XML node <{0}> for Location \"{1}\"", _nameNodeName, _name);
                }
                else if (XmlHelper.AppendNode(root, _isEnabledNodeName, _isEnabled) == null)
                {
                    Global.Log.Error("Failed to append XML node <{0}> for Location \"{1}\"", _isEnabledNodeName, _name);
                }
                else if (_defaultPrinter != null && XmlHelper.AppendNode(root, _defaultPrinterNodeName, _defaultPrinter) == null)
                {
                    Global.Log.Error("Failed to append XML node <{0}> for Location \"{1}\"", _defaultPrinterNodeName, _name);
                }
                else if (_defaultBrowser != null && XmlHelper.AppendNode(root, _defaultBrowserNodeName, _defaultBrowser) == null)
                {
                    Global.Log.Error("Failed to append XML node <{0}> for Location \"{1}\"", _defaultBrowserNodeName, _name);
                }
                else if (_proxySettings != null && _proxySettings.ToXml(root) == null)
                {
                    Global.Log.Error("Failed to generate XML for ProxySettings of Location {0}", _name);
                }
                else if (_wallpaperFile != null && XmlHelper.AppendNode(root, _wallpaperFileNodeName, portablePath) == null)
                {
                    Global.Log.Error("Failed to append XML node <{0}> for Location \"{1}\"", _wallpaperFileNodeName, _name);
                }
                else if (_wallpaperFile != null && XmlHelper.AppendNode(root, _wallpaperStyleNodeName, _wallpaperStyle.ToString()) == null)
                {
                    Global.Log.Error("Failed to append XML node <{0}> for Location \"{1}\"", _wallpaperStyleNodeName, _name);
                }
                else if (_trigger != null && _trigger.ToXml(root) == null)
                {
                    Global.Log.Error("Failed to generate XML for LocationTrigger of Location {0}", _name);
                }
                else if (_vpnSettings != null && _vpnSettings.ToXml(root) == null)
                {
                    Global.Log.Error("Failed to generate XML for VpnSettings of Location {0}", _name);
                }
                else
                {
                    xmlDocument = newDocument;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }

            return xmlDocument;
        }

        // XML serialization helper method
        string ToXmlString()
        {
            string xmlString = null;

            XmlDocument xmlDocument = ToXmlDocument();
            if (xmlDocument != null)
            {
                xmlString = xmlDocument.OuterXml;
            }

            return xmlString;
        }

		// XML serialization helper method
		bool ToXmlFile(string fileName)
		{
			bool success = false;

		    if (fileName == null) throw new ArgumentNullException("fileName");
		    if (fileName == String.Empty) throw new ArgumentException("fileName cannot be empty");

		    try
		    {
		        XmlDocument xmlDocument = ToXmlDocument();
		        if (xmlDocument != null)
		        {
		            xmlDocument.Save(fileName);
		            success = File.Exists(fileName);
		        }
		    }
		    catch (Exception ex)
		    {
		        Global.Log.Error("Exception: " + ex.Message);
		    }

			return success;
		}

        // Sets the Name property, trimming and checking will occur.
        public bool SetName(string name)
        {
            bool success = false;
            if (name != null)
            {
                name = name.Trim();
            }

            if (IsValidName(name))
            {
                _name = name;
                success = true;
                IsDirty = true;
            }

            return success;
        }

        #endregion

        #region Private Methods

        // XML de-serialization helper method
        static Location FromXmlFile(string fileName)
        {
            Location location = null;

            if (fileName == null) throw new ArgumentNullException("fileName");
            if (fileName == String.Empty) throw new ArgumentException("fileName cannot be empty");
            if (!File.Exists(fileName)) throw new ArgumentException("File named by fileName argument does not exist");

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                if (xmlDocument != null)
                {
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(fileName);
                    location = FromXml(xmlDocument);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }

            return location;
        }

        // XML de-serialization helper method
        static Location FromXml(XmlDocument xmlDocument)
        {
            Location location = null;

            if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

            try
            {
                string nameString = null;
                XmlNode root = xmlDocument.DocumentElement;

                if (root == null)
                {
                    Global.Log.Error("Missing XML document element");
                }
                else if ((nameString = GetTrimmedXmlString(root, _nameNodeName)) == null)
                {
                    Global.Log.Error("Location name missing from XML document");
                }
                else if (!IsValidName(nameString))
                {
                    Global.Log.Error("Location containing invalid name \"" + nameString + "\" ignored.");
                }
                else if ((location = new Location(nameString)) == null)
                {
                    Global.Log.Error("Failed to create Location object");
                }
                else if (!location.FromXml(root))
                {
                    location = null;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }

            return location;
        }

        // XML de-serialization helper method
        bool FromXml(XmlNode root)
        {
            bool success = false;
            if (root == null) throw new ArgumentNullException("root");

            _isEnabled = XmlHelper.GetBool(root, _isEnabledNodeName, _defaultIsEnabled);

            _defaultPrinter = GetTrimmedXmlString(root, _defaultPrinterNodeName);
            _defaultBrowser = GetTrimmedXmlString(root, _defaultBrowserNodeName);

            _proxySettings = IXVEVO.Mobile.Locations.ProxySettings.CreateFromXml(root);

            _wallpaperFile = GetTrimmedXmlString(root, _wallpaperFileNodeName);
            _wallpaperStyle = XmlHelper.GetEnum<Wallpaper.Style>(root, _wallpaperStyleNodeName, _defaultWallpaperStyle);
            // Resolve wallpaper file name.
            if (_wallpaperFile != null)
            {
                _wallpaperFile = EnvironmentHelper.GetLocalPath(_wallpaperFile);
            }

            _trigger = LocationTrigger.CreateFromXml(root);
            _vpnSettings = IXVEVO.Mobile.Locations.VpnSettings.CreateFromXml(root);

            success = true;

            return success;
        }

        static string GetTrimmedXmlString(XmlNode parent, string nodeName)
        {
            string xmlString = null;

            if (parent == null) throw new ArgumentNullException("parent");
            if (nodeName == null) throw new ArgumentNullException("nodeName");

            string nodeString = XmlHelper.GetString(parent, nodeName, null);
            string trimmedNodeString = StringHelper.NullIfTrimmedEmpty(nodeString);

            xmlString = trimmedNodeString;

            return xmlString;
        }

        // XML de-serialization helper method
        static Location FromXml(string xmlString)
        {
            Location location = null;

            if (xmlString == null) throw new ArgumentNullException("xmlString");
            if (xmlString == String.Empty) throw new ArgumentException("xmlString cannot be empty");

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmlString);
                location = FromXml(xmlDocument);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }

            return location;
        }
        #region Activate

        private bool ActivateDefaultPrinter()
        {
            bool success = true;

            if (_defaultPrinter != null)
            {
                success = PrinterHelper.SetDefaultPrinter(_defaultPrinter);
            }

            return success;
        }

        private bool ActivateDefaultBrowser()
        {
            bool success = true;

            if (_defaultBrowser != null && DefaultBrowser != BrowserHelper.DefaultBrowser)
            {
                string oldBrowser = _defaultBrowser;
                string newBrowser = _defaultBrowser;
                BrowserHelper.DefaultBrowser = newBrowser;
                success = (oldBrowser == newBrowser);
            }

            return success;
        }

        private bool ActivateWallpaper()
        {
            bool success = true;

            if (_wallpaperFile != null)
            {
                success = IXVEVO.Mobile.Helper.Wallpaper.Set(_wallpaperFile, _wallpaperStyle);
            }

            return success;
        }

        private bool ActivateProxySettings()
        {
            bool success = true;

            if (_proxySettings != null)
            {
                success = _proxySettings.Activate();
            }

            return success;
        }

        private bool PropertyReadOnlyWarning(string propertyName, object value)
        {
            bool success = true;

            if (propertyName == null) throw new ArgumentNullException("propertyName");

            Global.Log.Warning(_attemptToSetReadOnlyProperty, propertyName, StringHelper.NullProxy(Name), StringHelper.NullProxy((value == null)? null : value.ToString()));

            return success;
        }

        private bool ActivateVpnSettings()
        {
            bool success = true;

            if (VpnSettings != null)
            {
                success = VpnSettings.Activate();
            }

            return success;
        }

        private bool GetCurrentVpnSettings()
        {
            bool success = true;

            if (VpnSettings != null)
            {
                success = VpnSettings.GetCurrent();
            }

            return success;
        }

        #endregion Activate

        #endregion Private Methods

        #region Helpers

        static public bool IsValidName(string locationName)
        {
            bool isValid = false;

            if ( locationName != null && 
                !locationName.Equals(String.Empty) && 
                0 == CompareNames(locationName, locationName.Trim()) && 
                !FileHelper.HasInvalidFileOrPathNameCharacter(locationName))
            {
                isValid = true;
            }

            return isValid;
        }

        static public int CompareNames(string name1, string name2)
        {
            int result = 0;
            if (name1 == null)
            {
                result = (name2 == null)? 0: -1;
            }
            else if (name2 == null)
            {
                result = (name1 == null)? 0: 1;
            }
            else
            {
                result = String.Compare(name1, name2, true);
            }
            return result;
        }

        static public string GetFileName(string locationName)
        {
            string path = null;

            if (locationName == null) throw new ArgumentNullException("locationName");

            path = FileNamePattern.Replace("*", locationName);

            return path;
        }

        public int CompareNameTo(string locationName)
        {
            return Location.CompareNames(Name, locationName);
        }

        public bool IsNamed(string locationName)
        {
            return 0 == CompareNameTo(locationName);
        }

        public bool Rename(string newName)
        {
            bool success = false;

            if (IsReadOnly)
            {
                Global.Log.Warning(_callToNonReadOnlyMethod, StringHelper.NullProxy(this.Name));
                return success;
            }

            if (newName == null) throw new ArgumentNullException("newName");
            if (String.Empty == (newName = newName.Trim())) throw new ArgumentException("Location name cannot be empty");
            if (IsNamed(newName)) throw new ArgumentException("New location name must be different than the old name");
            if (!IsValidName(newName)) throw new ArgumentException("Invalid location name");

            try
            {
                string oldPath = this.FileName;
                string newPath = GetFileName(newName);

                if (File.Exists(newPath))
                {
                    Global.Log.Warning("File for new Location name \"{0}\" should not already exist.", newName);
                    File.Delete(newPath);
                }

                _name = newName;
                IsDirty = true;
                OnPropertyChanged(_namePropertyName);

                if (File.Exists(oldPath))
                {
                    if (File.Exists(newPath))
                    {
                        Global.Log.Warning("File for new Location name \"{0}\" should not exist.", newName);
                    }
                    else
                    {
                        File.Move(oldPath, newPath);
                    }
                }

                success = Save();
            }
            catch (IOException ioe)
            {
                Global.Log.Error("Exception: {0}", ioe.Message);
            }

            return success;
        }

        /// <summary>
        /// Creates a new Location based on the current state of the various settings.
        /// </summary>
        /// <param name="newLocationName">New Location will have this name.</param>
        /// <returns>The new Location.</returns>
        static public Location Current(string newLocationName)
        {
            bool success = false;

            Location newLocation = new Location(newLocationName);
            if (newLocation != null)
            {
                success = newLocation.GetCurrent();
            }

            return success? newLocation: null;
        }

        public bool Dispose()
        {
            bool success = true;

            return success;
        }

        /// <summary>
        /// Gets the current Location settings.
        /// This method will fail if "this" Location's IsReadOnly is true.
        /// </summary>
        public bool GetCurrent()
        {
            bool success = false;

            if (IsReadOnly)
            {
                Global.Log.Warning(_callToNonReadOnlyMethod, StringHelper.NullProxy(this.Name));
                return false;
            }
            else
            {
                success = true;

                _defaultPrinter = PrinterHelper.GetDefaultPrinter();

                _defaultBrowser = IXVEVO.Mobile.Helper.BrowserHelper.GetDefaultBrowser();

                if (this.ProxySettings != null && !this.ProxySettings.GetCurrent())
                {
                    success = false;
                }
                else if (this.ProxySettings == null)
                {
                    if ((this.ProxySettings = IXVEVO.Mobile.Locations.ProxySettings.Current()) == null)
                    {
                        success = false;
                    }
                }

                _wallpaperFile = IXVEVO.Mobile.Helper.Wallpaper.Get(out _wallpaperStyle);

                if (!GetCurrentVpnSettings())
                {
                    success = false;
                }

                if (this.Trigger != null && !this.Trigger.GetCurrent())
                {
                    success = false;
                }
                else if (this.Trigger == null)
                {
                    if ((this.Trigger = IXVEVO.Mobile.Locations.LocationTrigger.Current()) == null)
                    {
                        success = false;
                    }
                }

                IsDirty = true;
            }

            return success;
        }

        public string GetFileName()
        {
            return GetFileName(this._name);
        }

        #endregion Methods
    }
}
