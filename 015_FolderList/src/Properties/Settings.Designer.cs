namespace FolderList.Properties
{
    /// <summary>
    /// FolderList's application settings (FolderList.exe.config, from App.config).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The hand-over file for the input controller, relative to the folder of its exe: it
        /// holds the chosen folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FolderSelectPath.txt")]
        public string FolderSelectPathFile
        {
            get
            {
                return ((string)(this["FolderSelectPathFile"]));
            }
        }
    }
}
