using System;
using Microsoft.Win32;
using ZENROTIX.COMMON.LOG;

namespace FolderList.Common
{
    /// <summary>
    /// The registry values FolderList reads, under the same HKEY_LOCAL_MACHINE keys as 003's
    /// CRegAcc (getSettingsPath, getLanguagePath, getExeName(INP_C)), which cannot be linked here:
    /// its other members pull in the controller. Failures give an empty string.
    /// </summary>
    public static class CRegAcc
    {
        private const string EZ_KEY = @"SOFTWARE\Talnovex\EZ Controller";

        /// <summary>
        /// The folder of Config.xml (InstallInfo SettingPath).
        /// </summary>
        public static string getSettingsPath()
        {
            return getValue(EZ_KEY + @"\InstallInfo", "SettingPath", true);
        }

        /// <summary>
        /// The folder of the MSG_&lt;language&gt;.ini files (InstallInfo LanguagePath).
        /// </summary>
        public static string getLanguagePath()
        {
            return getValue(EZ_KEY + @"\InstallInfo", "LanguagePath", true);
        }

        /// <summary>
        /// The input controller's exe path (InputController\InstallInfo InstallPath); a missing key
        /// gives an empty string without a log line, as 003's getExeName does.
        /// </summary>
        public static string getInputControllerInstallPath()
        {
            return getValue(EZ_KEY + @"\InputController\InstallInfo", "InstallPath", false);
        }

        private static string getValue(string subKey, string name, bool logMissingKey)
        {
            string ret;
            try
            {
                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(subKey);
                ret = (string)rKey.GetValue(name);
                rKey.Close();
            }
            catch (NullReferenceException) when (!logMissingKey)
            {
                ret = String.Empty;
            }
            catch (Exception eX)
            {
                ret = String.Empty;
                CCommonLog.FolderListLog.LogToMemory(CTalmevexLogCommonBase.LOG_FATAL, eX.Message + " : " + eX.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, eX.StackTrace);
            }
            return ret;
        }
    }
}
