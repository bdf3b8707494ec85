/*
 * Writes a maintenance ini into the temp folder and returns its full path. What it writes depends
 * on whether a name is given.
 */
using System;
using System.IO;

using ZENROTIX.WIN32API;

namespace ZENROTIX.Controller.Common
{
/// <summary>
/// メンテナンスデータを管理するクラス
/// </summary>
public class MaintenanceMan
{
    /// <summary>
    /// Name null: the name comes from the item, and the serial number, date "0", language and MAC
    /// address are written. Name given: only T15OPTION, date and language are written.
    /// </summary>
    static public string makeMaintenanceIni(uint bootType, OpeScreenPrinter_Item item, string Name)
    {
        string typeName = null;
        if (Name == null)
        {
            typeName = item.Custom_MachineTypeName;
        }
        else
        {
            typeName = Name;
        }
        char[] typeChar = typeName.ToCharArray();
        bool check = false;
        for (int i = 0; i < typeName.Length; i++)
        {
            // Both ASCII and full-width spaces become underscores. Each Replace changes every
            // occurrence at once, so repeating it for later spaces changes nothing more.
            if (typeChar[i] == ' ')
            {
                // permitted to use "_".
                typeName = typeName.Replace(" ", "_");
                check = true;
            }
            else if (typeChar[i] == '　')
            {
                // permitted to use "_".
                typeName = typeName.Replace("　", "_");
                check = true;
            }
        }

        // A random suffix is added only when a space was replaced. For example, "AB 1" with
        // bootType 2 gives MAINTENANCE_AB_1_<random>_2.ini, while "AB1" gives
        // MAINTENANCE_AB1_2.ini.
        if (check)
        {
            string tempStr = Path.GetRandomFileName();
            typeName = typeName + "_" + tempStr;
        }

        // Maintenance.iniパス作成
        string strPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + "\\MAINTENANCE_" + typeName + "_" + bootType + ".ini";

        if (Name == null)
        {
            CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "SERIALNO", item.SerialNumber, strPath);
            CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "DATE", "0", strPath);
            CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "LANGUAGE", CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0], strPath);   // 言語ファイル (JAPANESE -> .ini:ja_JP UTF8) 使用言語ファイルを設定
            CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "MAC_ADDRESS", item.MacAddress, strPath);
        }
        else
        {
            //--T-15のオプション使用の有無を記録
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II.Count > 0)
            {
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass.Count > 0)
                {
                    if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass[0] == 1)
                    {
                        CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "T15OPTION", "1", strPath);
                    }
                    else
                    {
                        CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "T15OPTION", "0", strPath);
                    }
                }
                else
                {
                    CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "T15OPTION", "0", strPath);
                }
            }
            else
            {
                CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "T15OPTION", "0", strPath);
            }

            CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "DATE", "0", strPath);
            CTalmevexWin32API.WritePrivateProfileString("MAINTENANCE", "LANGUAGE", CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0], strPath);   // 言語ファイル (JAPANESE -> .ini:ja_JP UTF8) 使用言語ファイルを設定

        }
        // The ini is built from configured paths that may be relative, so the returned path is
        // made absolute.
        return Path.GetFullPath(strPath);

    }
}

}
