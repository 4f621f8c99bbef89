namespace IXVEVO.Mobile.Properties {
    
    /// <summary>
    /// Application settings of the library: where each mobile broadband module's driver is
    /// installed (read by WwanHelper.GetDeviceDriverLocation); the values come from the
    /// application's configuration file.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    public sealed partial class General : global::System.Configuration.ApplicationSettingsBase {
        
        private static General defaultInstance = ((General)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new General())));
        
        public static General Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_Gobi1000 {
            get {
                return ((string)(this["DeviceDriversLocation_Gobi1000"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_Gobi2000 {
            get {
                return ((string)(this["DeviceDriversLocation_Gobi2000"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_Gobi3000 {
            get {
                return ((string)(this["DeviceDriversLocation_Gobi3000"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_Ericsson {
            get {
                return ((string)(this["DeviceDriversLocation_Ericsson"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_Ericsson5321 {
            get {
                return ((string)(this["DeviceDriversLocation_Ericsson5321"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_HWME936 {
            get {
                return ((string)(this["DeviceDriversLocation_HWME936"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DeviceDriversLocation_HWMU736 {
            get {
                return ((string)(this["DeviceDriversLocation_HWMU736"]));
            }
        }
    }
}
