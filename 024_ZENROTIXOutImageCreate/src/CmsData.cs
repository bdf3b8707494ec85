/*
 * Picks the color-management data file for a print job and converts single RGB values through it,
 * using functions from a native library. GetPrintCmsDataPath finds the profile entry whose unit
 * number matches the printer. For some NPS printers it first overwrites that entry's paper-type
 * CMS settings from the per-channel quality settings, then sends the job down the NPS route
 * (normal or custom) or the other-printer route. GetCmsAlgoType returns an algorithm value: 200 or
 * more generates a temporary data file with the native ICM call, and lower nonzero values look up
 * an existing file name. m_IsIcmAlgo records that generation was chosen, DelCmsDataFile removes
 * generated files, and GetCmsPathForEZKidsMode adjusts a path that has already been chosen.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    public class CmsData
    {
        /// <summary>
        /// Profile settings given at construction. Every lookup here walks them. ChangePrintChCMS
        /// writes into the paper-type setting lists reached through them, so its overwrites are
        /// still visible to later calls on this instance.
        /// </summary>
        private PRINTERPROFILEINFOXML m_printerProfileData;
        /// <summary>
        /// Becomes true when either NPS route picks an algorithm value of 200 or more. Nothing in
        /// this class sets it back to false, so once any request takes the generation route it
        /// stays true for the rest of the instance's life.
        /// </summary>
        private bool m_IsIcmAlgo;

        /// <summary>
        /// Stores the profile data. The flag starts false and changes only when a path request
        /// takes the file-generation route.
        /// </summary>
        public CmsData(PRINTERPROFILEINFOXML PProf)
        {
            m_printerProfileData = PProf;
            m_IsIcmAlgo = false;
        }

        /// <summary>
        /// CMSの状態
        /// 0:OFF
        /// 1:ON_NORMAL
        /// 2:ON_CUSTOM
        /// </summary>
        private enum CMSSW : int
        { 
            /// <summary>
            /// Besides the paper-type CMS setting, OFF (0) is also compared with the value returned
            /// by GetCmsAlgoType, where 0 means the algorithm lookup chose no conversion at all.
            /// </summary>
            OFF = 0,
            ON_NORMAL = 1,
            ON_CUSTOM = 2,
        };
        /// <summary>
        /// ワークスペース
        /// 0:adobeRGB
        /// 1:sRGB
        /// </summary>
        private enum WKSPACE : int
        {
            /// <summary>
            /// wkSpace arguments are compared with these values. GetCustomCmsPath treats any value
            /// other than AdobeRGB (0) as sRGB, so for example 5 would read the sRGB file path.
            /// </summary>
            AdobeRGB = 0,
            sRGB = 1,
        };
        /// <summary>
        /// 取得するCMSデータの種類 (GetPrintCmsDataPath の wkSpace)
        /// </summary>
        public enum CMSFILE_KIND : int
        {
            /// <summary>
            /// Aliases the sRGB working-space value, so passing PRINT as wkSpace selects sRGB,
            /// which is 1.
            /// </summary>
            PRINT = WKSPACE.sRGB,
        };
        /// <summary>
        /// CMS補正の出力チャンネル (Collect.DoCmsIf の BmpCh)
        /// </summary>
        /// <summary>
        /// ガンマデータの種類 (SetGammaTxtData の GammaType)
        /// FILE0:取得できなかった FILE1:標準値に戻す FILE2:ファイルの値に戻す
        /// </summary>
        public static class E_CMS_DATA_TYPE
        {
            /// <summary>
            /// Plain integer constants rather than an enum, so they pass straight to the int
            /// GammaType parameter of SetGammaTxtData without a cast.
            /// </summary>
            public const int E_CMS_FILE0 = 0;
            public const int E_CMS_FILE1 = 1;
            public const int E_CMS_FILE2 = 2;
        }
        public enum CORRECTION_LEVEL : int
        {
            Normal = 4,
        };
        #region CMS
        // プロファイルCDがインストールされているかどうか
        [DllImport("GFunction.dll")]
        private static extern bool IsInstallProfCD();
        // NPSプリンタのCMSファイル名を取得(普通紙・プログレッシブ)
        [DllImport("GFunction.dll")]
        private static extern bool GetPrintCmsNameIf(int ProfFlg,int CustomFlg, int PaperNo, int PrnCustomCode, string MachineTypeName,int UnitNo, string SerialNumber, StringBuilder pFileName);
        /// <summary>
        /// Fills the caller's StringBuilder with a file name. The callers here offer a capacity of
        /// 512 characters for the native side to write into.
        /// </summary>
        [DllImport("GFunction.dll")]
        private static extern bool GetWorkCmsNameIf(int ProfFlg, StringBuilder pFileName);
        /// <summary>
        /// Converts one 8-bit color in place through the data file at the given path. 0 means
        /// success; the other return codes are listed above ChangeRGBCms.
        /// </summary>
        [DllImport("GFunction.dll")]
        private static extern uint ChangeColorRGBDataIf(ref byte colorR, ref byte colorG, ref byte colorB, string CmsDataPath);
        [DllImport("GFunction.dll")]
        private static extern bool SetGammaTxtDataIf(int GammaType, string pFilename);
        [DllImport("GFunction.dll")]
        private static extern bool GetGammaTxtDataIf(string pGammaPath);

        /// <summary>
        /// Writes a CMS data file to pFileName and returns 0 on success. The callers here pass the
        /// algorithm value as the last argument (SetupType), or 0 for commercial printers.
        /// </summary>
        [DllImport("GFunction.dll")]
        private static extern int IcmChangeColorDataForPrintIf(int ProfFlg, int CustomFlg, int PaperNo, int PrnCustomCode, int PrinterEngineCode, string MachineTypeName,int UnitNo, string SerialNumber, string pFileName, int dmy1, int SetupType);

        /// <summary>
        /// Returns an algorithm version for a profile machine code, or 0xFFFF on failure.
        /// GetCmsAlgoType turns a valid version into an algorithm value by multiplying it by 100.
        /// </summary>
        [DllImport("GFunction.dll")]
        private static extern ushort GetCmsAlgoVerIf(int MachineCode);

        /// <summary>
        /// The 16-bit in/out variant of the color conversion, used by IcmChangeRGBCms on files
        /// built by the generation route.
        /// </summary>
        [DllImport("GFunction.dll")]
        private static extern uint IcmChangeColorRGBDataIf(ref ushort colorR, ref ushort colorG, ref ushort colorB, string CmsDataPath);

        /// <summary>
        /// Like GetPrintCmsNameIf but also takes the printer engine code. It is chosen when the
        /// printer has a profile machine type.
        /// </summary>
        [DllImport("GFunction.dll")]
        private static extern bool GetPrintCmsNameExIf(int ProfFlg, int CustomFlg, int PaperNo, int PrnCustomCode, int PrinterEngineCode, string MachineTypeName,int UnitNo, string SerialNumber, StringBuilder pFileName);

        //CMS実装
        // プリントチャンネルのCMSデータパスを取得する
        public string GetPrintCmsDataPath(Printers_Info printerInfo , Paper_Info papInfo , int wkSpace , PrintCH_Settings printChSettings , Frame_Info frameInfo)
        {
            // Stays empty unless a matching unit is found and a sub-lookup yields a path. Callers
            // get an empty string for "no conversion", including after an exception.
            string cmsPath = string.Empty;  // 返却値
            string ngCause = string.Empty;  // CMS取得失敗原因
            try
            {
                bool isPrintersMatch = false;  // rap_info.xml内のUnitNoとprinters_info.xml内のUnitNoが合致したか

                // Only the first profile entry whose first unit number equals the printer's first
                // unit number is handled, because every branch below breaks right after. Entries
                // with no unit numbers are skipped. The printer's own unit list is indexed without
                // a check, so if it is empty this throws into the catch below.
                for (int i = 0; i < m_printerProfileData.m_VPrinterProfileSetting_Info.Count; i++)
                {
                    // rap_info.xml内のUnitNoとprinters_info.xml内のUnitNoが合致したか
                    if (m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VUnitNo.Count != 0 && printerInfo.m_VUnitNo[0] == m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VUnitNo[0])
                    {
                        isPrintersMatch = true;
                        // Interface kind 1 is the NPS handling. Inside it, NPS kind 2 goes to the
                        // other-printer route, kind 0 applies the per-channel settings first, and
                        // other kinds go straight to the NPS lookup.
                        if (printerInfo.m_FIF_Kind == 1)
                        {
                            // 内部制御されているNPSのタイプを対象にCMSデータを取得する
                            if (printerInfo.m_VNPS_Kind.Count > 0)
                            {
                                if (printerInfo.m_VNPS_Kind[0] != 2)
                                {
                                    if (printerInfo.m_VNPS_Kind[0] == 0)
                                    {
                                        // NPSの場合は倍率を変更する
                                        ChangePrintChCMS(m_printerProfileData.m_VPrinterProfileSetting_Info[i], printerInfo, papInfo , wkSpace , printChSettings , frameInfo);
                                    }
                                    // Runs after ChangePrintChCMS because this lookup reads the
                                    // CMS switch and custom number that the channel settings may
                                    // just have overwritten in this same entry.
                                    cmsPath = GetNpsCmsPath(m_printerProfileData.m_VPrinterProfileSetting_Info[i], printerInfo, papInfo, wkSpace);
                                    break;
                                }
                                else
                                {
                                    // Kind 2 takes the route used for non-NPS printers. That route
                                    // reads only the first paper-type entry and ignores the paper
                                    // info.
                                    cmsPath = GetOtherCmsPath(m_printerProfileData.m_VPrinterProfileSetting_Info[i], wkSpace);
                                    break;
                                }
                            }
                            else
                            {
                                // NPS専用プリンタの場合も倍率を変更する
                                ChangePrintChCMS(m_printerProfileData.m_VPrinterProfileSetting_Info[i], printerInfo, papInfo, wkSpace, printChSettings, frameInfo);
                                // With no NPS kind recorded, the printer is handled like kind 0.
                                // The order matters here as well: the overwrite must come before
                                // the lookup that reads it.
                                cmsPath = GetNpsCmsPath(m_printerProfileData.m_VPrinterProfileSetting_Info[i], printerInfo, papInfo, wkSpace);
                                break;
                            }
                        }
                        else
                        {
                            // NPSではない場合
                            cmsPath = GetOtherCmsPath(m_printerProfileData.m_VPrinterProfileSetting_Info[i], wkSpace);
                            break;
                        }
                    }
                }
                // 合致するプリンタ情報が存在しない場合
                if (isPrintersMatch == false)
                {
                    ngCause = "プリンタ情報が見つからない UnitNo = " + printerInfo.m_VUnitNo[0].ToString();
                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an index past the end of a settings list, ends here. The
                // method then returns whatever path was set before the throw, which is normally
                // empty.
                CCommonLog.outimageCreateLog.LogToMemory( ErrLevel.ERR_LOW, "GetPrintCmsDataPath() 例外発生 CMS OFF Error = " + ex.Message + " : " + ex.GetType().ToString() );
            }

            return cmsPath;
        }

        /// <summary>
        /// プリントチャンネル別にプロファイルと解像度の切替を行う
        /// </summary>
        /// <param name="printerProfileSettingIngfo"></param>
        /// <param name="printerInfo"></param>
        /// <param name="paperInfo"></param>
        /// <param name="wkSpace"></param>
        private void ChangePrintChCMS( PrinterProfileSetting_Info printerProfileSettingIngfo, Printers_Info printerInfo, Paper_Info paperInfo , int wkSpace, PrintCH_Settings printChSettings, Frame_Info frameInfo)
        {
            // EZコントロールがオフの場合は切り替えを行わない
            if (CCommonConfigXml.configXml.m_FSystem_Settings.m_FPlan_Setting != 1)
            {
                return;
            }
            // The plan setting must be 1, and a first plan-B value of 1 also skips the switch. An
            // empty plan-B list does not block it.
            if (0 < CCommonConfigXml.configXml.m_FSystem_Settings.m_VPlanB_Setting.Count) {
                if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VPlanB_Setting[0] == 1) {
                    return;
                }
            }
            // A missing channel settings object leaves the profile entries untouched, and the
            // lookup then uses whatever they already hold.
            if (printChSettings == null)
            {
                return;
            }
            // The profile switch must exist and be nonzero, and at least one print-profile setting
            // must exist, before anything is overwritten. Only the first of those settings is
            // read.
            if (printChSettings.m_FImage_Quality_Setting.m_VProfileSW.Count <= 0 || printChSettings.m_FImage_Quality_Setting.m_VProfileSW[0] == 0)
            {
                return;
            }
            if(printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting.Count == 0)
            {
                return;
            }
            // Only the first GUI info and its first print size are read. The size chooses which
            // pair of lists supplies the values: 0 uses the C lists, 1 the P lists, 2 the H lists.
            uint printSize = frameInfo.m_VGui_Info[0].m_Vprintsize[0];

            // Both values default to 1 when the chosen list is empty, so ON_NORMAL and custom
            // number 1 are written. Example: size 1 with P list {2} and an empty P_Num list writes
            // setting 2 (ON_CUSTOM) with custom number 1.
            uint printChProfile = 1;
            uint printChProfileNum = 1;
            switch(printSize) {
                case 0:
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C.Count > 0) {
                        printChProfile = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C[0];
                    }
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C_Num.Count > 0)
                    {
                        printChProfileNum = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C_Num[0];
                    }
                    break;
                case 1:
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_P.Count > 0) {
                        printChProfile = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_P[0];
                    }
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_P_Num.Count > 0)
                    {
                        printChProfileNum = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_P_Num[0];
                    }
                    break;
                case 2:
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_H.Count > 0) {
                        printChProfile = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_H[0];
                    }
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_H_Num.Count > 0)
                    {
                        printChProfileNum = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_H_Num[0];
                    }
                    break;
                // Any other size, such as 3, reads the same C lists as size 0.
                default:
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C.Count > 0) {
                        printChProfile = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C[0];
                    }
                    if (printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C_Num.Count > 0)
                    {
                        printChProfileNum = printChSettings.m_FImage_Quality_Setting.m_VPrint_Profile_Setting[0].m_VProfile_Setting_C_Num[0];
                    }
                    break;
            }
            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("プリントチャンネル別プロファイル : {0} : {1}", printChProfile, printChProfileNum));
            
            // Every paper-type entry of the matched printer gets the same pair. Element 0 is
            // replaced, or added when the list is empty, so whichever paper type GetNpsCmsPath
            // later matches, it reads this channel's setting and number.
            foreach(QSSPaperTypeCMSSetting_Info QSSPapCMSInfo in printerProfileSettingIngfo.m_VQSSPaperTypeCMSSetting_Info ) {
                if(QSSPapCMSInfo.m_VQSSPaperTypeCMSSetting.Count == 0)
                {
                    QSSPapCMSInfo.m_VQSSPaperTypeCMSSetting.Add(printChProfile);
                }
                else
                {
                    QSSPapCMSInfo.m_VQSSPaperTypeCMSSetting[0] = printChProfile;
                }
                if(QSSPapCMSInfo.m_VQSSPaperTypeCMS_Num.Count == 0)
                {
                    QSSPapCMSInfo.m_VQSSPaperTypeCMS_Num.Add(printChProfileNum);
                }
                else
                {
                    QSSPapCMSInfo.m_VQSSPaperTypeCMS_Num[0] = printChProfileNum;
                }
            }
        }

        /// <summary>
        /// NPSのCMSのファイルパスを取得する
        /// </summary>
        /// <param name="ppSetting">PrinterProfileSetting_Info</param>
        /// <param name="prnInf">Printers_Info</param>
        /// <param name="papInfo">Paper_Info</param>
        /// <param name="wkSpace">ワークスペース</param>
        /// <returns>ファイルパス</returns>
        private string GetNpsCmsPath(PrinterProfileSetting_Info ppSetting, Printers_Info printerInfo, Paper_Info papInfo, int wkSpace)
        {
            string cmsPath = string.Empty;
            string ngCause = string.Empty;

            // Paper type code 0 means no conversion. Nothing is looked up, the event is logged at
            // high level, and the method returns empty.
            if (papInfo.m_FPaperTypeCode != 0)
            {
                QSSPaperTypeCMSSetting_Info matchInfo = null;
                // A nonzero paper type must equal the first type number of some entry. Type 0
                // falls back to the first entry, which must exist or the indexing throws.
                if (papInfo.m_FPaperType != 0)
                {
                    for (int i = 0; i < ppSetting.m_VQSSPaperTypeCMSSetting_Info.Count; i++)
                    {
                        // Each entry needs at least one type number, or this indexing throws
                        // before a match is found.
                        if (ppSetting.m_VQSSPaperTypeCMSSetting_Info[i].m_VQSSPaperType_Num[0] == papInfo.m_FPaperType)
                        {
                            matchInfo = ppSetting.m_VQSSPaperTypeCMSSetting_Info[i];
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[PRINT IMAGE]  ペーパータイプが見つかった  PaperType : {0}", papInfo.m_FPaperType));
                            break;
                        }
                    }
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, "[PRINT IMAGE]  ペーパータイプ該当なし 1番目のQSSPaperTypeCMSSetting_Infoを参照");
                    matchInfo = ppSetting.m_VQSSPaperTypeCMSSetting_Info[0];
                }

                if (matchInfo != null)
                {
                    // Only ON_NORMAL and ON_CUSTOM produce a path. OFF or any other stored value
                    // leaves the result empty without a log line.
                    uint cmsSetting = matchInfo.m_VQSSPaperTypeCMSSetting[0];

                    // The normal route builds the file from the paper type code and the printer
                    // identity. The custom route also passes the entry's first custom number,
                    // which ChangePrintChCMS may have just set.
                    if (cmsSetting == (uint)CMSSW.ON_NORMAL)
                    {
                        // ノーマル
                        cmsPath = GetNpsPrinterNormalCmsPath(printerInfo, papInfo, wkSpace);
                        // The IP address is added to the log only when one is recorded, so the
                        // message never indexes an empty list.
                        if (0 < printerInfo.m_VIPAddress.Count)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  ノーマルCMS CmsPath : {0}, IPAddress : {1}", cmsPath, printerInfo.m_VIPAddress[0]));
                        }
                        else
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  ノーマルCMS CmsPath : {0}", cmsPath));
                        }
                    }
                    else if (cmsSetting == (uint)CMSSW.ON_CUSTOM)
                    {
                        // カスタム
                        cmsPath = GetNpsPrinterCustomCmsPath(printerInfo, papInfo, matchInfo.m_VQSSPaperTypeCMS_Num[0], wkSpace);
                        if (0 < printerInfo.m_VIPAddress.Count)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  カスタムCMS CmsPath : {0}, IPAddress : {1}", cmsPath, printerInfo.m_VIPAddress[0]));
                        }
                        else
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  カスタムCMS CmsPath : {0}", cmsPath));
                        }
                    }
                }
                else
                {
                    ngCause = "PaperInfo ペーパータイプ = " + papInfo.m_FPaperType.ToString() + " がQSSPaperTypeCMSSetting_Info内に見つからない";
                }
            }
            else
            {
                CCommonLog.outimageCreateLog.LogToMemory( ErrLevel.ERR_HIGH , "ペーパータイプコード該当なし CMS変換を行わない" );
            }

            return cmsPath;
        }

        //NPSプリンタのCMSファイル作成
        private string GetNpsPrinterNormalCmsPath( Printers_Info prnInf, Paper_Info papInfo, int wkSpace )
        {
            // Receives the name from the lookup-only native calls. 512 is the buffer capacity they
            // may fill.
            StringBuilder retFileName = new StringBuilder(512);
            string retCmd = string.Empty;
            string ngCause = string.Empty;

            // Without the profile disc installed, nothing is attempted and the result stays empty,
            // with the cause logged at the end.
            if (IsInstallProfCD() == true)
            {
                // The algorithm value picks the route. 0 skips conversion, 200 or more generates a
                // temporary data file, and anything else, such as the default 100, asks the native
                // side for an existing file name.
                int cmsAlgo = GetCmsAlgoType(prnInf);
                if (cmsAlgo == (int)CMSSW.OFF)
                {
                    // CMSを使用しない場合
                    ngCause = "CMS OFF CMS変換を行わない";
                }
                else
                {
                    // モレラcmsの場合
                    if( cmsAlgo >= 200 )
                    {
                        // Set before creation is attempted, so the flag reads true even if both
                        // attempts fail or the machine type is missing.
                        m_IsIcmAlgo = true;
                        // Generation needs the profile machine type. Without it, only the cause is
                        // logged and the result stays empty.
                        if(prnInf.m_VMachinTypeForProfile.Count > 0 )
                        {
                            // A fresh random file name under the Tmp folder next to the startup
                            // folder. This call does not create the file.
                            string cmsPath = CreateTmpFilePath(".dat");
                            //デュプレックスのdpiに変換するためにSetupTypeを0固定で送る
                            if( IsCommercialPrinter(prnInf) == true)
                            {
                                // For commercial printers the setup type sent is 0 instead of 200.
                                // The route was already chosen above, so this changes only the
                                // native argument.
                                cmsAlgo = 0;
                            }

                            // CMSファイル作成に２回トライ
                            for (int i = 0; i < 2; i++)
                            {
                                // CMSファイル作成
                                int result = IcmChangeColorDataForPrintIf(wkSpace, 0, papInfo.m_FPaperTypeCode, 0, prnInf.m_VMachinTypeForProfile[0], prnInf.m_VMachineTypeName[0], 0, prnInf.m_VSerialNumber[0], cmsPath, 0, cmsAlgo);
                                
                                string logStr = "[PRINT IMAGE]CMSデータファイル作成 ProfFlg:" + wkSpace.ToString() +
                                         ", CustomFlg:0, PaperNo:" +
                                         papInfo.m_FPaperTypeCode.ToString() + ", PrnCustomCode:" + ((int)0).ToString() + ", PrinterEngineCode:" +
                                         prnInf.m_VMachinTypeForProfile[0].ToString() + ", MachineTypeName:" + prnInf.m_VMachineTypeName[0].ToString() + ", UnitNo:" + ((int)0).ToString() +
                                         ", SerialNumber:" + prnInf.m_VSerialNumber[0] + ", FileName:" + cmsPath + 
                                         ", MachineTyoeForProfile:0, SetupType:" + cmsAlgo.ToString();
                                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);

                                // Success needs both a zero result and a non-empty file. A
                                // zero-length file on the first attempt is retried. On the second
                                // attempt it is logged and handed to DelCmsDataFile, leaving the
                                // result empty. A nonzero result stops at once, with no retry and
                                // no deletion.
                                if (result == 0)
                                {
                                    // FileInfo.Length throws FileNotFoundException if no file
                                    // exists at the path. Here that escapes this method to the
                                    // caller, which in GetPrintCmsDataPath means its catch and an
                                    // empty result.
                                    FileInfo fInfo = new FileInfo(cmsPath);
                                    var fileSize = fInfo.Length;
                                    logStr = "[PRINT IMAGE]CMSデータファイルサイズ:" + fileSize.ToString() + "バイト";
                                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);

                                    if (fileSize != 0)
                                    {
                                        logStr = "[PRINT IMAGE]Nps Normal CMS Create OK FileName:" + cmsPath;
                                        CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);
                                        
                                        retCmd = cmsPath;
                                        break;
                                    }
                                    else
                                    {
                                        if (i == 1)
                                        {
                                            logStr = "[PRINT IMAGE]Nps Normal CMS Create NG FileName:" + cmsPath;
                                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);
                                            // Whether the file is really removed depends on the
                                            // debug delete switch and on the printer's recomputed
                                            // algorithm value; see DelCmsDataFile.
                                            DelCmsDataFile(prnInf, cmsPath);
                                        }
                                    }
                                }
                                else
                                {
                                    logStr = "[PRINT IMAGE]Nps Normal CMS Create NG result:" + result.ToString() + ", FileName:" + cmsPath;
                                    CCommonLog.outimageCreateLog.LogToMemory( ErrLevel.ERR_DIAGNO, logStr );
                                    break;
                                }
                            }
                        }
                        else
                        {
                            ngCause = "プロファイル用機種コードが存在しない";
                        }
                    }
                    else
                    {
                        // スピァCMSの場合
                        if( prnInf.m_VMachinTypeForProfile.Count > 0 )
                        {
                            // The lookup route: with a profile machine type, the engine-aware
                            // native lookup is used. Both lookups pass custom flag 0 and custom
                            // code 0, and the returned name is taken only when the call reports
                            // success.
                            bool result = GetPrintCmsNameExIf(wkSpace, 0, papInfo.m_FPaperTypeCode, 0, prnInf.m_VMachinTypeForProfile[0], prnInf.m_VMachineTypeName[0], 0, prnInf.m_VSerialNumber[0], retFileName);   // ペーパー情報より、CMS設定ファイルを取得する
                            if (result)
                            {
                                retCmd = retFileName.ToString();
                            }
                            else // 見つからない場合
                            {
                                ngCause = "[PRINT IMAGE]CMSデータファイル取得失敗 profFlg:" + wkSpace.ToString() + ", PaperTypeCode:" + papInfo.m_FPaperTypeCode.ToString() + ", PrinterEngineCode:" + prnInf.m_VMachinTypeForProfile[0].ToString() + ", MachineTypeName:" + prnInf.m_VMachineTypeName[0].ToString() + ", UnitNo:" + prnInf.m_VUnitNo[0].ToString() +
                                         ", SerialNo:" + prnInf.m_VSerialNumber[0] + ", PaperName:" + papInfo.m_FPaperName;
                            }
                        }
                        else
                        {
                            // Same lookup without the engine code, for printers that have no
                            // profile machine type.
                            bool result = GetPrintCmsNameIf(wkSpace, 0, papInfo.m_FPaperTypeCode, 0, prnInf.m_VMachineTypeName[0], 0, prnInf.m_VSerialNumber[0], retFileName);   // ペーパー情報より、CMS設定ファイルを取得する
                            if (result)
                            {
                                retCmd = retFileName.ToString();
                            }
                            else // 見つからない場合
                            {
                                ngCause = "[PRINT IMAGE]CMSデータファイル取得失敗 profFlg:" + wkSpace.ToString() + ", PaperTypeCode:" + papInfo.m_FPaperTypeCode.ToString() + ", MachineTypeName:" + prnInf.m_VMachineTypeName[0].ToString() + ", UnitNo:" + prnInf.m_VUnitNo[0].ToString() +
                                         ", SerialNo:" + prnInf.m_VSerialNumber[0] + ", PaperName:" + papInfo.m_FPaperName;
                            }
                        }
                    }
                }
            }
            else
            {
                ngCause = "プロファイルCDがインストールされていない";
            }

            // Causes gathered on any branch above are logged once here. An empty cause means
            // success or a silent empty result.
            if (ngCause != string.Empty)
            {
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
            }

            return retCmd;
        }

        /// <summary>
        /// Returns the AdobeRGB or sRGB file path of the first custom entry whose first number
        /// equals customNo, prefixed with the install path. With no match the result is empty.
        /// Every entry scanned must have a number, and the matched entry must have the chosen path,
        /// or the indexing throws.
        /// </summary>
        private string GetCustomCmsPath(uint customNo, int wkSpace)
        {
            string FilePath = string.Empty;

            for (int i = 0; i < m_printerProfileData.m_VPPCustomData_Info.Count; i++)
            {
                if (m_printerProfileData.m_VPPCustomData_Info [i].m_VPPC_Num[0] == customNo)
                {
                    if (wkSpace == (int)WKSPACE.AdobeRGB)
                    {
                        FilePath = m_printerProfileData.m_VPPCustomData_Info[i].m_VPPC_AdobeRGB_FileNamePath[0];
                    }
                    else
                    {
                        FilePath = m_printerProfileData.m_VPPCustomData_Info[i].m_VPPC_sRGB_FileNamePath[0];
                    }
                    break;
                }
            }
            // Only a non-empty stored path gets the install prefix, so "not found" stays empty
            // instead of turning into the bare install path.
            if (FilePath != string.Empty)
            {
                FilePath = MakeFullPath(FilePath);
            }
            return FilePath;
        }

        /// <summary>
        /// Uses only the printer's first paper-type entry, whatever the paper. Custom returns the
        /// user custom file. Otherwise AdobeRGB returns the working-space conversion file, and sRGB
        /// returns an empty path, meaning no conversion.
        /// </summary>
        private string GetOtherCmsPath(PrinterProfileSetting_Info ppSetting, int WkSpace)
        {
            string retCmsFilePath = string.Empty;
            string ngCause = string.Empty;

            // Throws if the printer has no paper-type entries, or if that entry's setting list is
            // empty.
            QSSPaperTypeCMSSetting_Info pPtCmsSetting = ppSetting.m_VQSSPaperTypeCMSSetting_Info[0];

            // Normalファイルが内容が無いので、デフォルトでモードCMSはCustomデータに対して演算
            uint cmssw = pPtCmsSetting.m_VQSSPaperTypeCMSSetting[0];
            // A custom setting reads the entry's first custom number, which must exist. For
            // example, custom number 3 with wkSpace 1 returns the sRGB path of custom entry 3.
            if (cmssw == (uint)CMSSW.ON_CUSTOM)
            {
                //  ユーザーカスタム
                retCmsFilePath = GetCustomCmsPath(pPtCmsSetting.m_VQSSPaperTypeCMS_Num[0], WkSpace);
            }
            else
            {
                //  ユーザーカスタム以外
                if (WkSpace == (int)WKSPACE.AdobeRGB)
                {
                    //  adobeRGB → sRGB
                    retCmsFilePath = GetWorkCmsName((int)CMSSW.OFF);

                    // An empty working-space name is logged. The caller still receives the empty
                    // path and does no conversion.
                    if (retCmsFilePath == string.Empty)
                    {
                        ngCause = "GetWorkCmsName(AdobeRGB ⇒ sRGB)失敗";
                        CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
                    }
                }
            }

            return retCmsFilePath;
        }

        // インストールパスを付加したフルパスを作成する
        private string MakeFullPath(string str)
        {
            // Plain string concatenation. No separator is inserted between the install path and
            // the stored relative path.
            return CRegAcc.getInstallPath() + str;
        }

        //CMSファイルパスの取得
        //adobeRGBワーキング ⇒ プリンターRGB
        //sRGBワーキング ⇒ プリンターRGB
        //戻り値      cmsファイルのフルパス
        //引数：Prfflg = 0:AdobeRGB・老眼用、1:AdobeRGB・遠近用
        //    2:sRGB・老眼用、3:sRGB・遠近用
        //ワーキング情報を取得する
        public static string GetWorkCmsName(int ProfFlg)
        {
            // Returns empty when the native lookup fails. In this class, the result is used as the
            // AdobeRGB-to-sRGB conversion file for non-custom printers.
            string retFileName = string.Empty;
            StringBuilder RetpFilename = new StringBuilder(512);   
            bool result = GetWorkCmsNameIf(0, RetpFilename);   // ペーパー情報より、CMS設定ファイルを取得する
 	        if(result)
            {
                retFileName = RetpFilename.ToString();
            }

            return retFileName;
        }

        //CMSファイルの作成

        //引数 1 IN/OUT  Input画像のR成分が返却される
        //引数 2 IN/OUT  Input画像のG成分が返却される
        //引数 3 IN/OUT  Input画像のB成分が返却される
        //戻り値 0 : 正常終了
        //1 : 読み取りエラー
        //2 : 書き込みエラー
        //3 : ファイルが見つからない
        //4 : CMSが不正
        //5 : メモリの確保に失敗
        //6 : バージョンが不正
        //7 : proto editに失敗
        public static void ChangeRGBCms( ref byte colorR , ref byte colorG , ref byte colorB , string CmsFilePath )
        {
            // An empty path means no conversion, so the three channels are left exactly as passed
            // in.
            if( CmsFilePath.Length == 0 )
            {
                return;
            }
            // On a nonzero code the channels hold whatever the native call left in them. The
            // failure is only logged and not reported to the caller, since the method returns
            // nothing.
            uint result = ChangeColorRGBDataIf(ref colorR, ref colorG, ref colorB, CmsFilePath);
            if (result != 0)
            {
                string errStr = "ChangeColorRGBDataIf()失敗 結果 = " + result.ToString() + "CMSデータファイルパス = " + CmsFilePath;
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, errStr);
            }
        }

        // pFileName: Gammaデータパスを含むファイル名
        public static bool SetGammaTxtData( int GammaType, string pFilename )
        {
            // Thin pass-throughs to the native gamma functions. Their boolean result is returned
            // unchanged.
            return ( SetGammaTxtDataIf( GammaType, pFilename ) );
        }

        public static bool GetGammaTxtData(string pGammaPath)
        {
            return (GetGammaTxtDataIf(pGammaPath));
        }

        /// <summary>
        /// プリンタのCMSフラグを取得
        /// </summary>
        /// <param name="ipAddr">ｉｐアドレス</param>
        public bool GetPrinterCmsFlag(string ipAddr)
        {
            // True only when the printer with this IP address has a matching profile entry,
            // qualifies by kind, and its first paper-type entry is ON_NORMAL. A missing match, a
            // disqualified printer or an exception all give false.
            bool cmsSt = false;

            try
            {
                // Searches the full printer list. Only the first printer with this IP address is
                // considered, because the outer loop breaks after it either way.
                ALLPRNXML allPrinter = ALLPRNXMLMan.get();

                for (int i = 0; i < allPrinter.m_VPrinters_Info.Count; i++)
                {
                    Printers_Info inf = allPrinter.m_VPrinters_Info[i];
                    if (inf.m_VIPAddress.Count != 0 && ipAddr == inf.m_VIPAddress[0])
                    {

                        bool isMatch = false;
                        for (int j = 0; j < m_printerProfileData.m_VPrinterProfileSetting_Info.Count; j++)
                        {
                            PrinterProfileSetting_Info ppSetting = m_printerProfileData.m_VPrinterProfileSetting_Info[j];
                            // Skips entries with no unit numbers and matches on the first element
                            // of both lists. The printer's unit list is indexed unchecked, so an
                            // empty one throws into the catch.
                            if (ppSetting.m_VUnitNo.Count != 0 && inf.m_VUnitNo[0] == ppSetting.m_VUnitNo[0])
                            {
                                // Non-NPS printers always qualify. NPS printers qualify only with
                                // a first kind of 2 and when OutImageCreate.IsImettoPrinter
                                // returns false. A printer that does not qualify ends the search
                                // with false.
                                if (inf.m_FIF_Kind == 1)
                                {
                                    // NPSの場合は種別2かつImettoプリンタ以外のみ対象
                                    if (inf.m_VNPS_Kind.Count > 0 && inf.m_VNPS_Kind[0] == 2 && OutImageCreate.IsImettoPrinter(inf)==false ) {
                                        isMatch = true;
                                    }
                                }
                                else
                                {
                                    isMatch = true;
                                }
                                if (isMatch == false)
                                {
                                    break;
                                }

                                // Like GetOtherCmsPath, only the first paper-type entry decides.
                                // ON_CUSTOM and OFF both leave the flag false.
                                QSSPaperTypeCMSSetting_Info pPtCmsSetting = ppSetting.m_VQSSPaperTypeCMSSetting_Info[0];

                                uint cmssw = pPtCmsSetting.m_VQSSPaperTypeCMSSetting[0];
                                if (cmssw == (uint)CMSSW.ON_NORMAL)
                                {
                                    cmsSt = true;
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_LOW, "GetPrinterCmsFlag() 例外発生 CMS OFF Error = " + ex.Message + " : " + ex.GetType().ToString());
            }

            return cmsSt;
        }
#endregion //CMS

        /// <summary>
        /// Gives the value that picks a CMS route: 200 for commercial printers; for machine type ID
        /// 0 or 2, the printer's setup algorithm; for ID 1, the native version times 100, or 0 on
        /// failure. Missing lists and other IDs keep the default 100, which is the lookup route.
        /// </summary>
        private static int GetCmsAlgoType(Printers_Info prnInfo) {
            int ret = 100;
            //業務用
            if(IsCommercialPrinter(prnInfo)==true) {
                ret = 200;   // モレラでパレット計算する。
            } else {
                if(prnInfo.m_VMachineTypeID.Count > 0) {
                    switch (prnInfo.m_VMachineTypeID[0]) {
                        case 0:
                        case 2:
                            if(prnInfo.m_VSetupAlgorithm.Count > 0) {
                                ret = (int)prnInfo.m_VSetupAlgorithm[0];
                            }
                            break;
                        case 1:
                        //Fhの場合
                        if (prnInfo.m_VMachinTypeForProfile.Count > 0)
                        {
                            ushort algoVer = GetCmsAlgoVerIf(prnInfo.m_VMachinTypeForProfile[0]);

                            if (algoVer == 0xFFFF)
                            {
                                ret = (int)CMSSW.OFF;
                                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, "GetCmsAlgoVer()失敗");
                            }
                            else
                            {
                                // Multiplying the ushort version by 100 is done in int and cannot
                                // overflow. Version 1 gives 100 and stays on the lookup route;
                                // version 2 gives 200 and switches to file generation.
                                ret = (int)(algoVer * 100);
                            }
                        }
                            break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Draws random names until one does not already exist. The existence check and the later
        /// creation by the native call are separate steps.
        /// </summary>
        private static string CreateTmpFilePath(string ExStr) {
            string ret = string.Empty;
            do {
                ret = Application.StartupPath + "\\..\\Tmp\\" + Path.GetRandomFileName() + ExStr;
            } while (File.Exists(ret));
            return ret;
        }
        /// <summary>
        /// Deletes nothing when the debug switch is exactly "Off" or the path is empty. Otherwise
        /// it recomputes the algorithm value and deletes only when it is 200 or more, so names
        /// returned by the lookup route are never removed here.
        /// </summary>
        public static void DelCmsDataFile(Printers_Info prnInfo ,string path) {
            if(CCommonCtrlConfig.contConfig.Debug.CMS_Data_File_Delete_SW != "Off" && path != string.Empty) {
                int cmsAlgo = CmsData.GetCmsAlgoType(prnInfo);
                if(cmsAlgo >= 200) {
                    Collect.DelTmpFile(path);
                }
            }
        }

        // 業務用プリンタか判別
        private static bool IsCommercialPrinter( Printers_Info prnInfo) {
            // True only for interface kind 1 whose first NPS kind is 1. An empty NPS kind list
            // counts as not commercial.
            bool res = false;
            if(prnInfo.m_FIF_Kind == 1) {
                if(prnInfo.m_VNPS_Kind.Count > 0) {
                    if(prnInfo.m_VNPS_Kind[0] == 1) {
                        res = true;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// NPSのカスタムCMSの n パスを取得
        /// </summary>
        /// <param name="papInfo"></param>
        /// <param name="customNo"></param>
        /// <param name="wkSpace"></param>
        /// <returns></returns>
        private string GetNpsPrinterCustomCmsPath(Printers_Info prnInf, Paper_Info papInfo, uint customNo, int wkSpace)
        {
            // Follows the normal route with custom flag 1 and the custom number as the printer
            // custom code. For algorithm values from 1 to 199 it does not call the native lookup;
            // it returns the user custom file from GetCustomCmsPath instead.
            string retCmsPath = string.Empty;
            string ngCause = string.Empty;

            int cmsAlgo = GetCmsAlgoType(prnInf);
            if (cmsAlgo == (int)CMSSW.OFF)
            {
                // CMSを使用しない場合はptnのまま返す。
                ngCause = "CMS OFF CMS変換を行わない";
            }
            else
            {
                if (cmsAlgo >= 200)
                {
                    // As in the normal route, this is set before generation, so it reads true even
                    // if creation then fails.
                    m_IsIcmAlgo = true;
                    if (prnInf.m_VMachinTypeForProfile.Count > 0)
                    {
                        //精度の良いCMS変換
                        string cmsPath = CreateTmpFilePath(".dat");
                        //デュプレックスのdpiに変換するためにSetupTypeを0固定
                        if (IsCommercialPrinter(prnInf) == true)
                        {
                            // Same substitution as the normal route: commercial printers get setup
                            // type 0, while the generation route itself is kept.
                            cmsAlgo = 0;
                        }

                        // CMSファイル作成に２回トライ
                        for (int i = 0; i < 2; i++)
                        {
                            // CMSファイル作成
                            int result = IcmChangeColorDataForPrintIf(wkSpace, 1, papInfo.m_FPaperTypeCode, (int)customNo, prnInf.m_VMachinTypeForProfile[0], prnInf.m_VMachineTypeName[0], 0, prnInf.m_VSerialNumber[0], cmsPath, 0, cmsAlgo);
                            
                            string logStr = "[PRINT IMAGE]CMSデータファイル作成 ProfFlg:" + wkSpace.ToString() +
                                      ", CustomFlg:1, PaperNo:" +
                                      papInfo.m_FPaperTypeCode.ToString() + ", PrnCustomCode:" + customNo.ToString() + ", PrinterEngineCode:" + prnInf.m_VMachinTypeForProfile[0].ToString() +
                                      ", MachineTypeName:" + prnInf.m_VMachineTypeName[0].ToString() + ", UnitNo:" + ((int)0).ToString() + ", SerialNumber:" + prnInf.m_VSerialNumber[0] + ", FileName:" +
                                      cmsPath + ", MachineTyoeForProfile:0, SetupType:" + cmsAlgo.ToString();
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);

                            // Same retry rule as the normal route. An empty file gets one more
                            // attempt and is deleted after the second one, while a nonzero result
                            // stops immediately.
                            if (result == 0)
                            {
                                FileInfo fInfo = new FileInfo(cmsPath);
                                var fileSize = fInfo.Length;

                                logStr = "[PRINT IMAGE]CMSデータファイルサイズ:" + fileSize.ToString() + "バイト";
                                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);

                                if (fileSize != 0)
                                {
                                    logStr = "[PRINT IMAGE]Nps Custom CMS Create OK FileName:" + cmsPath;
                                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);

                                    retCmsPath = cmsPath;
                                    break;
                                }
                                else
                                {
                                    if (i == 1)
                                    {
                                        logStr = "[PRINT IMAGE]Nps Custom CMS Create NG FileName:" + cmsPath;
                                        CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);

                                        // Only a file still empty after both attempts is handed
                                        // for deletion. A nonzero native result leaves any partial
                                        // file where it is.
                                        DelCmsDataFile( prnInf , cmsPath );
                                    }
                                }
                            }
                            else
                            {
                                logStr = "[PRINT IMAGE]Nps Custom CMS Create NG result:" + result.ToString() + ", FileName:" + cmsPath;
                                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, logStr);
                                break;
                            }
                        }
                    }
                    else
                    {
                        ngCause = "プロファイル用機種コードが存在しない";
                    }
                }
                else
                {
                    // ユーザーカスタム
                    retCmsPath = GetCustomCmsPath(customNo, wkSpace);
                }
            }
            if (ngCause != string.Empty)
            {
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
            }

            return retCmsPath;
        }
        /// <summary>
        /// Reports whether any earlier path request on this instance took the generation route, not
        /// necessarily the latest request.
        /// </summary>
        public bool IsIcmAlgo() {
            return m_IsIcmAlgo;
        }

        public static void IcmChangeRGBCms(ref byte colorR, ref byte colorG, ref byte colorB, string CmsFilePath)
        {
            // An empty path leaves the 8-bit channels unchanged, exactly as ChangeRGBCms does.
            if (CmsFilePath.Length == 0)
            {
                return;
            }
            // Widens each channel to 16 bits for the native call and narrows back afterwards by
            // truncation, so a returned 300 would become 44 (its low byte).
            ushort colorRget = (ushort)colorR;
            ushort colorGget = (ushort)colorG;
            ushort colorBget = (ushort)colorB;
            uint result = IcmChangeColorRGBDataIf(ref colorRget, ref colorGget, ref colorBget, CmsFilePath);
            if (result != 0)
            {
                string errStr = "IcmChangeColorRGBDataIf()失敗 結果 = " + result.ToString() + "CMSデータファイルパス = " + CmsFilePath;
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, errStr);
            }
            // Written back even when the native call failed, so the caller always receives
            // whatever values the native side left.
            colorR = (byte)colorRget;
            colorG = (byte)colorGget;
            colorB = (byte)colorBget;
        }

        /// <summary>
        /// Adjusts a path already chosen for a job. Pattern 1 replaces it with the sRGB
        /// other-printer path for NPS kind 2. Pattern 0 deletes and clears it when the paper's
        /// setting is ON_NORMAL on an NPS printer of a kind other than 2. Other patterns, or a
        /// failed profile or paper lookup, return false.
        /// </summary>
        public bool GetCmsPathForEZKidsMode( uint ProcPattern , Printers_Info printerInfo , Paper_Info paperInfo , ref string cmsFilePath )
        {
            bool ret = true;

            // Only a placeholder. A successful lookup replaces it with the stored entry, and on
            // failure it is never read.
            PrinterProfileSetting_Info profileInfo = new PrinterProfileSetting_Info();

            // PrinterProfileData.xmlの情報が見つからなかった場合は CMS をかける色域設定でのファイル名を取得しない
            if (this.GetPrinterProfileSetting_Info(printerInfo, ref profileInfo))
            {
                if (0 < printerInfo.m_VIPAddress.Count)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  GetCmsPathForEZKidsMode 動作パターン : {0}, IPAddress : {1}, CmsFilePath : {2}", ProcPattern, printerInfo.m_VIPAddress[0], cmsFilePath));
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  GetCmsPathForEZKidsMode 動作パターン : {0}, CmsFilePath : {1}", ProcPattern, cmsFilePath));
                }

                // The path is logged before any change, so the log shows the value as the caller
                // passed it in.
                if (1 == ProcPattern)
                {
                    // LPS-24PRO の場合は sRGBのプロダクションプルーフで演算する仕様としています
                    if (1 == printerInfo.m_FIF_Kind && 0 < printerInfo.m_VNPS_Kind.Count && (2 == printerInfo.m_VNPS_Kind[0]))
                    {
                        // Working space 1 is sRGB, so a non-custom setting gives an empty path and
                        // the image is made without conversion. A custom setting gives the sRGB
                        // custom file.
                        cmsFilePath = GetOtherCmsPath(profileInfo, 1);
                        CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  LPS-24PRO  sRGB で画像を作成  CMS File Path : {0}", cmsFilePath));
                    }
                }
                else if (0 == ProcPattern)
                {
                    QSSPaperTypeCMSSetting_Info QSSPapCMSInfo = new QSSPaperTypeCMSSetting_Info();
                    // Paper type code 0 skips the adjustment, keeping the caller's path and
                    // returning true.
                    if (paperInfo.m_FPaperTypeCode != 0)
                    {
                        if (this.GetQSSPaperTypeCMSSetting_Info(paperInfo, profileInfo, ref QSSPapCMSInfo))
                        {
                            // The printer must have an NPS kind other than 2. Printers without one
                            // keep their path unchanged.
                            if (0 < printerInfo.m_VNPS_Kind.Count && 2 != printerInfo.m_VNPS_Kind[0])
                            {
                                if (null != QSSPapCMSInfo)
                                {
                                    uint cmsCtrl = QSSPapCMSInfo.m_VQSSPaperTypeCMSSetting[0];
                                    if (cmsCtrl == (uint)CMSSW.ON_NORMAL)
                                    {
                                        // NPSに対して CMS がかかる指定（ノーマル）の場合
                                        // CMS 変換用のファイルを削除し、Path名も空にする
                                        // そうしないと Gamma 値も演算されてしまうため
                                        DelCmsDataFile(printerInfo, cmsFilePath);
                                        // Cleared after deletion so the caller no longer holds the
                                        // name of a file that may have just been removed.
                                        cmsFilePath = string.Empty;
                                        CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, string.Format("[EZC KIDS]  EZC-Kids 側では CMS を適用しない"));
                                    }
                                }
                            }
                        }
                        else
                        {
                            ret = false;
                            string ngCause = "GetCmsPathForEZKidsMode()  PrinterProfileSetting_Info 取得失敗";
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
                        }
                    }
                }
                else
                {
                    ret = false;
                    string ngCause = "GetCmsPathForEZKidsMode()  動作パターンが不正です  動作パターン : " + ProcPattern.ToString() + ", CMSデータファイルパス : " + cmsFilePath;
                    CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
                }
            }
            else
            {
                ret = false;
                string ngCause = "GetCmsPathForEZKidsMode()  PrinterProfileSetting_Info 取得失敗";
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, ngCause);
            }

            return ret;
        }

        // 用紙タイプにて該当する CMS設定情報 を特定する関数
        private bool GetQSSPaperTypeCMSSetting_Info(Paper_Info paperInfo, PrinterProfileSetting_Info profileInfo, ref QSSPaperTypeCMSSetting_Info PapCMSInfo)
        {
            // A nonzero paper type is searched in the paper-type entries of every printer in the
            // profile data, not only those of profileInfo. Every entry scanned needs at least one
            // type number.
            bool ret = false;

            if (paperInfo.m_FPaperType != 0)
            {
                for (int i = 0; i < m_printerProfileData.m_VPrinterProfileSetting_Info.Count; i++)
                {
                    for (int j = 0; j < m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VQSSPaperTypeCMSSetting_Info.Count; j++)
                    {
                        if (m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VQSSPaperTypeCMSSetting_Info[j].m_VQSSPaperType_Num[0] == paperInfo.m_FPaperType)
                        {
                            PapCMSInfo = m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VQSSPaperTypeCMSSetting_Info[j];
                            ret = true;
                            CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, "[EZC KIDS]  ペーパータイプが見つかった  PaperType : {0}", paperInfo.m_FPaperType);
                            break;
                        }
                    }
                }
            }
            else
            {
                CCommonLog.outimageCreateLog.LogToMemory(ErrLevel.ERR_DIAGNO, "[PRINT IMAGE]  ペーパータイプ該当なし 1番目のQSSPaperTypeCMSSetting_Infoを参照");
                // Paper type 0 takes profileInfo's first entry, and fails only when that printer
                // has no entries.
                if (0 < profileInfo.m_VQSSPaperTypeCMSSetting_Info.Count)
                {
                    PapCMSInfo = profileInfo.m_VQSSPaperTypeCMSSetting_Info[0];
                    ret = true;
                }
            }

            return ret;
        }

        // プリンタ情報を取得する関数
        private bool GetPrinterProfileSetting_Info(Printers_Info printerInfo, ref PrinterProfileSetting_Info profileInfo)
        {
            // Unlike GetPrintCmsDataPath, this also checks that the printer's unit list is
            // non-empty, so an empty list returns false instead of throwing. The first matching
            // entry wins.
            bool ret = false;

            for (int i = 0; i < m_printerProfileData.m_VPrinterProfileSetting_Info.Count; i++)
            {
                if (m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VUnitNo.Count != 0 && printerInfo.m_VUnitNo.Count != 0 && printerInfo.m_VUnitNo[0] == m_printerProfileData.m_VPrinterProfileSetting_Info[i].m_VUnitNo[0])
                {
                    ret = true;
                    profileInfo = m_printerProfileData.m_VPrinterProfileSetting_Info[i];
                    break;
                }
            }

            return ret;
        }
    }
}
