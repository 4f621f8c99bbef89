namespace CybeVex.Properties {
    
    
    /// <summary>
    /// The program's user settings (window type and places, globe look), kept in the user's
    /// settings file beside the defaults in CybeVex.exe.config.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class General : global::System.Configuration.ApplicationSettingsBase {
        
        private static General defaultInstance = ((General)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new General())));
        
        public static General Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Large")]
        public global::CybeVex.WindowManager.WindowType MainWindowType {
            get {
                return ((global::CybeVex.WindowManager.WindowType)(this["MainWindowType"]));
            }
            set {
                this["MainWindowType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-10000,-10000")]
        public global::System.Windows.Point MainWindowLocation {
            get {
                return ((global::System.Windows.Point)(this["MainWindowLocation"]));
            }
            set {
                this["MainWindowLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-10000,-10000")]
        public global::System.Windows.Point SmsDialogLocation {
            get {
                return ((global::System.Windows.Point)(this["SmsDialogLocation"]));
            }
            set {
                this["SmsDialogLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NormalGlobe {
            get {
                return ((bool)(this["NormalGlobe"]));
            }
            set {
                this["NormalGlobe"] = value;
            }
        }
    }
}
