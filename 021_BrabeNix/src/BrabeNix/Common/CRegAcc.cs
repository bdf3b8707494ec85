/*
 * Reads install folder paths as string values from one subkey of HKEY_LOCAL_MACHINE. Both methods
 * log and return an empty string when the subkey cannot be opened or read.
 */
using System;
using Microsoft.Win32;

namespace BrabeNix.Common
{
    public class CRegAcc
    {
        public static string getLogDataPath()
        {
            try
            {
                string moduleStr = 
                    "SOFTWARE\\Noritsukoki\\EZ Controller\\InstallInfo";
                string LogDataPathStr = "LogDataPath";

                // OpenSubKey returns null for a missing subkey, so GetValue on the next line
                // throws and control goes to the catch block.
                RegistryKey msubKey = Registry.LocalMachine.OpenSubKey(moduleStr);
                // GetValue returns null when the value name is absent, so the result can be null
                // as well as empty.
                string LogDataPath = (string)msubKey.GetValue(LogDataPathStr);
                msubKey.Close();
                return(LogDataPath);
            }
            catch (System.Exception ex)
            {
                CCommonLog.logger.Fatal(ex.Message);
                CCommonLog.putLogStackTrace(ex.StackTrace);
                return(string.Empty);
            }
        }
        public static string getLanguagePath()
        {
            try
            {
                string moduleStr = 
                    "SOFTWARE\\Noritsukoki\\EZ Controller\\InstallInfo";
                string LanguagePathStr = "LanguagePath";

                // Same null and empty rules as getLogDataPath.
                RegistryKey msubKey = Registry.LocalMachine.OpenSubKey(moduleStr);
                string LanguagePath = (string)msubKey.GetValue(LanguagePathStr);
                msubKey.Close();
                return(LanguagePath);
            }
            catch (System.Exception ex)
            {
                CCommonLog.logger.Fatal(ex.Message);
                CCommonLog.putLogStackTrace(ex.StackTrace);
                return(string.Empty);
            }
        }
    }
}
