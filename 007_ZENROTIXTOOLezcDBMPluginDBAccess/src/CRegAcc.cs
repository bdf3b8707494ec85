/*
 * Reads the language directory from an install-info key under HKEY_LOCAL_MACHINE. A missing key or
 * any exception gives an empty string; a missing value gives null.
 */
using System;
using Microsoft.Win32;


namespace ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess
{
    public class CRegAcc
    {
        public static string getLanguagePath()
        {
            string LangPath;
            try
            {
                string keyPath = "SOFTWARE\\Talnovex\\EZ Controller\\InstallInfo";
                string paraName = "LanguagePath";
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyPath);
                LangPath = (string)regKey.GetValue(paraName);
                regKey.Close();
            }
            catch (Exception)
            {
                LangPath = String.Empty;
            }
            return LangPath;
        }
    }
}
