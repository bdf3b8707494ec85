/*
 * Launches a maintenance application once for each printer listed in the all-printer XML file. A
 * printer qualifies only when it is flagged as present and its first software entry is non-empty.
 * For each such printer, the executable path is read from HKEY_LOCAL_MACHINE, under the configured
 * registry base joined with that software name. The program starts with fixed arguments plus, when
 * known, the printer's IPv4 address packed into one number. An error for one printer is logged and
 * written out, and the loop moves on to the next printer.
 */
using Microsoft.Win32;
using ZENROTIX.Controller.Common.XMLACC;
using System;
using System.Diagnostics;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// StartingCheck.exeの該当プリンタ分のアプリケーションを起動します。
    /// </summary>
    public class StartingCheck
    {
        /// <summary>
        /// StartCheck
        /// </summary>
        public static void StartCheck()
        {
            string strPath = null;
            string strLocal = null;
            string strLanguage = null;
            // AllPrinterInfoXMLファイルを読み込む
            ALLPRNXML objOldAllPrinterInfo = null;
            // The XML path comes from the registry helper, and its read result is not checked
            // before the printer list is used.
            string strPathToRead = CRegAcc.getAllPrinterInfoPath();
            XmlAccess.XMLFile2Struct<ALLPRNXML>(strPathToRead, out objOldAllPrinterInfo);

            for (int i = 0; i < objOldAllPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                String strSoftWare = null;
                String strIPAddress = null;

                // プリンタソフト情報取得OK
                if (objOldAllPrinterInfo.m_VPrinters_Info[i].m_FIsExist == 1 &&
                                            objOldAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info.Count != 0 &&
                                            objOldAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info[0] != System.String.Empty)
                {
                    strSoftWare = objOldAllPrinterInfo.m_VPrinters_Info[i].m_VSoft_Info[0].ToString();
                    // The key path is the configured registry base concatenated with the software
                    // name. The value name read from that key is fixed in configuration.
                    string strPath1 = CCommonCtrlConfig.contConfig.MaintenanceAppli.Registry + strSoftWare;
                    string strPath2 = CCommonCtrlConfig.contConfig.MaintenanceAppli.RegistryKeyName;

                    try
                    {
                        // レジストリからソフトを起動させる
                        // R490 対応		HKEY_CURRENT_USER → HKEY_LOCAL_MACHINE に変更
                        RegistryKey objRegKey = Registry.LocalMachine.OpenSubKey(strPath1);
                        // The value read is the executable path passed to Process.Start. If the
                        // key is missing, the failure lands in the catch for this printer only.
                        strPath = (string)objRegKey.GetValue(strPath2);

                        objRegKey.Close();

                        // IPアドレス取得（６４ビット整数に変換=strIPAddress）
                        if (objOldAllPrinterInfo.m_VPrinters_Info[i].m_VIPAddress.Count != 0)
                        {
                            // Only the first listed address is used.
                            strIPAddress = objOldAllPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0].ToString();
                        }
                        else
                        {
                            strIPAddress = null;
                        }

                        strLocal = "1";
                        strLanguage = "129";

                        string strArgs;
                        if (strIPAddress != null)
                        {
                            string[] strOctet;
                            string stringWk;
                            ulong ul64;
                            stringWk = strIPAddress;
                            strOctet = stringWk.Split('.');
                            ul64 = ((ulong.Parse(strOctet[3]) << 8 * 3) |
                                    (ulong.Parse(strOctet[2]) << 8 * 2) |
                                    (ulong.Parse(strOctet[1]) << 8 * 1) |
                                    (ulong.Parse(strOctet[0]) << 8 * 0));
                            // The arguments become " 1 129 <packed address>", or just " 1 129"
                            // when the printer has no address.
                            strArgs = " " + strLocal + " " + strLanguage + " " + ul64.ToString();
                        }
                        else
                        {
                            strArgs = " " + strLocal + " " + strLanguage;
                        }
                        Process.Start(strPath, strArgs);
                        CCommonLog.ctrCommonLog.LogToMemory(3, "MentenanceApp Start");
                    }
                    catch (System.Exception e)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(0, e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                        CCommonLog.ctrCommonLog.FileOut();
                    }
                }
            }
        }
    }
}
