/*
 * Configures Windows Error Reporting to keep local crash dumps machine-wide by opening or creating
 * the LocalDumps key under HKEY_LOCAL_MACHINE and setting its dump count, folder and type.
 */
using System;
using Microsoft.Win32;

namespace WERCreateReg
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Registry64 selects the 64-bit view, so a 32-bit process writes this key itself
                // rather than a redirected WOW6432Node copy.
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey subKey = key.OpenSubKey(
                        @"SOFTWARE\Microsoft\Windows\Windows Error Reporting\LocalDumps",
                        RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (subKey == null)
                {
                	subKey = key.CreateSubKey(@"SOFTWARE\Microsoft\Windows\Windows Error Reporting\LocalDumps");
                }
                subKey.SetValue("DumpCount",  10, RegistryValueKind.DWord);
                subKey.SetValue("DumpFolder", @"C:\Talnovex\Common\LogData", RegistryValueKind.ExpandString);
                subKey.SetValue("DumpType",   2, RegistryValueKind.DWord);
                subKey.Close();
                key.Close();
            }
            catch(Exception)
            {
            }
        }
    }
}
