/*
 * Decides at startup whether the display software has to be launched and whether the controller
 * runs in simulation mode. SetBootMode scans SysParam.ini once and sets both static flags, which
 * the getters then return. CheckSimPrinterNG uses the simulation flag to refuse a print channel
 * whose printer group isn't on the local loopback address.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;

using ZENROTIX.IPC;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    #region DisplaySoftwareの起動前処理 共通クラス
    public class DisplaySoft
    {
        /// <summary>
        /// Defaults used until SetBootMode runs: launch needed, no simulation. The code shown never
        /// sets SimModeFlg back to false.
        /// </summary>
        private static bool BootModeFlg = true;
        private static bool SimModeFlg = false;

        public DisplaySoft()
        {
        }

        /// <summary>
        /// DisplaySoftware起動中判定
        /// </summary>
        public static bool GetBootMode()
        {
            return BootModeFlg;
        }

        /// <summary>
        /// SIM判定
        /// </summary>
        public static bool GetSimMode()
        {
            return SimModeFlg;
        }

        /// <summary>
        /// DisplaySoftware起動中判定
        /// </summary>
        public static bool SetBootMode()
        {

            //SysParam.iniのエンコードを取得
            Encoding EncodeCode = System.Text.Encoding.Default;

            try
            {
                if (File.Exists(CRegAcc.getSysParamIni()))
                {
                    String[] lines = File.ReadAllLines(CRegAcc.getSysParamIni(), EncodeCode);
                    if (lines.Length > 0)
                    {
                        for (int i = 0; i < lines.Length; i++)
                        {
                            // A line equal to the configured DisplaySoftware section name means no
                            // launch. The method returns at once, so a [simulate] line after it
                            // isn't seen.
                            if (lines[i].ToString() == CCommonCtrlConfig.contConfig.DisplaySoftware.SectionName)
                            {
                                BootModeFlg = false;
                                return BootModeFlg;
                            }
                            else if (lines[i].ToString() == "[simulate]")
                            {
                                // Simulation is switched on by an exact "[simulate]" line anywhere
                                // before the section line, and the scan goes on.
                                CCommonLog.ctrCommonLog.LogToMemory((int)eLogKind.INFO_LOG, string.Format("sim-mode"));
                                SimModeFlg = true;
                            }
                        }
                        // A missing file, an empty file, a file without the section line, or an
                        // exception all leave BootModeFlg true.
                        BootModeFlg = true;
                        return BootModeFlg;
                    }
                    else
                    {
                        BootModeFlg = true;
                        return BootModeFlg;
                    }
                }
                else
                {
                    BootModeFlg = true;
                    return BootModeFlg;
                }
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory((int)eLogKind.ERR_LOG, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                BootModeFlg = true;
                return BootModeFlg;
            }
        }

        public static bool CheckSimPrinterNG( PrintCH_Settings PrintCh )
        {
            // Outside simulation mode this always returns false. Inside it, the method returns
            // true (refuse) when the channel has no group name, or when any printer in its first
            // group has a first IP other than 127.0.0.1.
            if( GetSimMode( ) )
            {
                ALLPRNXML psPrinterSetting = ALLPRNXMLMan.get( );

                if( 0 >= PrintCh.m_FPaper_Setting.m_VGroup_Name.Count )
                {
                    return true;
                }

                // group name
                string group01 = PrintCh.m_FPaper_Setting.m_VGroup_Name[ 0 ];

                for( int i = 0; i < psPrinterSetting.m_VPrinters_Info.Count; ++i )
                {
                    Printers_Info psTemp = psPrinterSetting.m_VPrinters_Info[ i ];

                    // Only the first group name and the first IP of each printer are compared. The
                    // first mismatch shows the message box and ends the search.
                    if( psTemp.m_VGroupName[ 0 ].Equals( group01 )
                    &&  !psTemp.m_VIPAddress[ 0 ].Equals( "127.0.0.1" ) )
                    {
                        MessageBox.Show( "Output Printer is not simulator" );
                        return true;
                    }
                }

                return false;
            }

            return false;
        }        
    }
    #endregion
}
