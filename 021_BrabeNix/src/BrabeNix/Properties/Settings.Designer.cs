namespace BrabeNix.Properties {
    /// <summary>
    /// Application settings (Settings.settings, values in BrabeNix.exe.config): the controller's Config.xml that
    /// names the language, the number of preset buttons, and the folder where the input controller drops its
    /// "&lt;no&gt;.soc" completion files.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("..\\Data\\Config.xml")]
        public string ConfigXmlFile {
            get {
                return ((string)(this["ConfigXmlFile"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int TargetDpofNum {
            get {
                return ((int)(this["TargetDpofNum"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Talnovex\\BrabeNix\\Tmp")]
        public string DpofCompletionFolder {
            get {
                return ((string)(this["DpofCompletionFolder"]));
            }
        }
    }
}
