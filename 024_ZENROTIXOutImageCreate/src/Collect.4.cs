/*
 * Builds image-editing commands on a shared iccs parameter object and runs them in two passes,
 * reads a string from the registry and an integer from an ini file, and sends an image-correction
 * request down one of three correction paths. SetEditParam points the first pass at a fresh temp
 * BMP and resets the frame's setting lists, then reuses that BMP as the source of a second pass
 * that applies the print CMS data and writes the created image. ExecCorrectImageIf picks the path
 * from the plan setting, the print kind and the front-print switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.WIN32API;

namespace ZENROTIX.OutImageCreate
{
    public static partial class Collect
    {
        #region 編集パラメータ設定
        /// <summary>
        /// Returns true only when the first Revisionprocess pass succeeds and then either the
        /// second pass or DoExtChangeIfRemotePJP succeeds; any exception yields false. i selects
        /// the created-image entry to write, and BMPPath and orgJPEGPath are set only when that
        /// entry's path ends in ".JPG" or ".jpg".
        /// </summary>
        public static bool SetEditParam(
            Print_Info printInfo,
            Paper_Info paperInfo,
            Printers_Info printerInfo,
            PRINTERPROFILEINFOXML PProfile,
            int i,
            Frame_Info FrameInf,
            ref tagT_IMGFLTINF TImgFltInf,
            ICCS iccs,
            ref string BMPPath,
            ref string orgJPEGPath,
            string strOrderID,
            Piece_Info pieceInfo,
            bool bIsLblIndex,
            PrintCH_Settings PrintCHSettings)
        {
            bool fRtn = false;
            try
            {
                // Collects every temp BMP made here so they can be deleted once both passes have
                // run.
                List<string> tmpFiles = new List<string>();

                CCommonLog.outimageCreateLog.LogToMemory(3, "\t\tCALL SetEditParam()");

                TImgFltInf.TrmRect[0] = 0;  // 画像編集のスムージングマスクの処理を行わない。(マスク範囲が小さすぎて、次の処理がのらないため)

                #region 画像編集前のリビジョンをまとめる
                // 標準の画像編集前のリビジョン
                string str = string.Empty;
                // Draws random names until one does not exist in the Tmp folder; the random
                // extension is dropped and ".bmp" is added.
                do
                {
                    str = Application.StartupPath + "\\..\\Tmp\\" + System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".bmp";
                } while (File.Exists(str));

                // The first pass writes its result to this temp BMP, which becomes the second
                // pass's source.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear(); //[*01] 出力先を指定
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(str);
                tmpFiles.Add(str);

                /* Rev1の出力形式(コマンドID[4Byte]+ビットデップス[1Byte]+BMP) */
                iccs.m_VCmdHD[0].m_FCmdID = (int)ICCSDataID.TMP_IMGEDT_WRITE;
                // The cache list is reset to exactly one entry of 0.
                iccs.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
                iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);

                // Empties the frame's setting lists so that entries left in iccs from an earlier
                // use do not reach the first pass.
                iccs.m_VFramPara[0].m_VCorType.Clear();
                iccs.m_VFramPara[0].m_VFrameInf.Clear();
                iccs.m_VFramPara[0].m_VCmsInf.Clear();
                iccs.m_VFramPara[0].m_VMediaInf.Clear();
                iccs.m_VFramPara[0].m_VToneCrv.Clear();
                iccs.m_VFramPara[0].m_VSpotRev.Clear();
                iccs.m_VFramPara[0].m_VSoftRev.Clear();
                iccs.m_VFramPara[0].m_VCrsRev.Clear();
                iccs.m_VFramPara[0].m_VREyeRev.Clear();
                iccs.m_VFramPara[0].m_VMrgRev.Clear();
                iccs.m_VFramPara[0].m_VAbrRev.Clear();
                iccs.m_VFramPara[0].m_VDstRev.Clear();
                iccs.m_VFramPara[0].m_VTpzRev.Clear();
                iccs.m_VFramPara[0].m_VAlpChInf.Clear();
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Clear();
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Clear();
                /* 基本の画質調整1回目終了 */
                if (iccs.m_VFramPara[0].m_VCFName.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VCFName.Clear(); //ICCS I/Fに合わせて追加
                }
                /* PrtImgにてDestEncodingは初期化したが、 */
                /* 他の経路で初期化しているとは限らないので */
                /* ここでも初期化を行う */
                iccs.m_VFramPara[0].m_VAlpChInf.Add(new AlpChInf());
                // Adds a single alpha-channel entry with the values 0, 0, 0 and 3.
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VElgType.Add(0);
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VTrnType.Add(0);
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgVol.Add(0);
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgSiz.Add(3);
                #endregion 画像編集前のリビジョンをまとめる

                #region 画像編集後のリビジョンをまとめる
                // Runs the first pass; if it returns false, the second pass is skipped and the
                // method returns false.
                if (Revisionprocess(iccs, 0, FrameInf, printInfo, true))
                {
                    // Switches the shared command to the second-pass conversion.
                    iccs.m_VCmdHD[0].m_FCmdID = (int)ICCSDataID.TMPREV_CNV;

                    iccs.m_VFramPara[0].m_VCFName.Clear(); //ICCS I/Fに合わせて追加
                    // Rebuilds the image info with one fresh entry, so settings from the first
                    // pass do not carry over; its source is the first-pass BMP.
                    iccs.m_VFramPara[0].m_VImgInf.Clear();
                    iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(str);
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add((int)ChannelInfo.BGR24);
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                    // The created image path is the default destination; it is replaced just below
                    // in both branches, with a temp BMP for JPEG targets.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_FCreated_Image_Path);

                    string ext = System.IO.Path.GetExtension(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_FCreated_Image_Path);
                    // The check is case-sensitive and covers only two spellings, so ".Jpg" or
                    // ".jpeg" takes the else branch.
                    if (ext == ".JPG" || ext == ".jpg")
                    {

                        // Hands the JPEG target back to the caller through orgJPEGPath, while the
                        // second pass writes to a new temp BMP instead.
                        orgJPEGPath = string.Copy(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_FCreated_Image_Path);
                        do
                        {
                            BMPPath = Application.StartupPath + "\\..\\Tmp\\" + System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".bmp";
                        } while (File.Exists(BMPPath));

                        iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(BMPPath);
                        tmpFiles.Add(BMPPath);
                    }
                    else
                    {
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_FCreated_Image_Path);
                    }

                    //Rev2の出力形式
                    iccs.m_VFramPara[0].m_VImgFltInf.Clear();
                    // Filter and alpha settings from the first pass are cleared before the second
                    // pass.
                    iccs.m_VFramPara[0].m_VAlpChInf.Clear();

                    // CMSデータファイルパスを取得
                    CmsData cms = new CmsData(PProfile);
                    // The working colour space comes from the first entry of the frame's list, so
                    // that list must not be empty.
                    string PrintCmsDataPath = cms.GetPrintCmsDataPath(printerInfo, paperInfo, GetWorkColorSpace(FrameInf.m_VWorkColorSpac[0]), PrintCHSettings, FrameInf);

                    //EZSMのEZ子供モードならば、編集パラメータに応じてCmsDataパスを取得
                    if (RunningMode.IsEZSMMode())
                    {
                        // Filled by the EZSM lookup below and used only when that lookup succeeds.
                        uint editParaNo = 0;
                        Frame_Info frameInfo = GetFrameInfo(printInfo);
                        ePrintStyle printStyle = ePrintStyle.NORMAL_PRINT;
                        // Index-label prints are looked up under INDEX_PRINT; all others use
                        // NORMAL_PRINT.
                        if (bIsLblIndex == true)
                        {
                            printStyle = ePrintStyle.INDEX_PRINT;
                        }
                        // When the lookup succeeds, GetCmsPathForEZKidsMode may replace
                        // PrintCmsDataPath; an empty result is logged as CMS not being applied.
                        if (COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref editParaNo, strOrderID, printStyle, pieceInfo.m_FPiece_ID, frameInfo.m_FFrame_No) == true)
                        {
                            cms.GetCmsPathForEZKidsMode(editParaNo, printerInfo, paperInfo, ref PrintCmsDataPath);

                            if (string.Empty == PrintCmsDataPath)
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  SetEditParam CMS は適用しない"));
                            }
                            else
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  SetEditParam CMS を適用する FrameNo : {0}, CmaPath : {1}", frameInfo.m_FFrame_No, PrintCmsDataPath));
                            }
                        }
                        else
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(3, "EZSMでの画像処理動作パターン取得失敗");
                        }
                    }

                    // Loads the CMS settings for the chosen path into iccs; the test below reads
                    // what it puts in m_VCmsInf.
                    DoCms4Print(iccs, PrintCmsDataPath);

                    // Runs the second Revisionprocess pass only when there is exactly one CMS
                    // switch and it equals 1; otherwise the first-pass BMP is passed straight to
                    // DoExtChangeIfRemotePJP at m_IMAGEQUALITY_MAX.
                    if (iccs.m_VFramPara[0].m_VCmsInf.Count != 0 && iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Count != 0 && iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Count == 1 && iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW[0] == 1)
                    {

                        // In RemotePJP mode with BmpToJpeg set, the first quality entry of a JPEG
                        // target is overwritten with RemotePJP.JpegQuality; nothing changes if the
                        // quality list is empty.
                        if (RemotePJP.IsRemotePJPMode() && RemotePJP.BmpToJpeg)
                        {
                            if (ext == ".JPG" || ext == ".jpg")
                            {
                                if (0 < iccs.m_VFramPara.Count && 0 < iccs.m_VFramPara[0].m_VImgInf.Count && 0 < iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Count)
                                {
                                    iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt[0] = (int)RemotePJP.JpegQuality;
                                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format(
                                        "+-+-+-+-+- Remote PJP JPEG Quality {0} +-+-+-+-+-",
                                        iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt[0].ToString())
                                    );
                                }
                            }
                        }

                        fRtn = Revisionprocess(iccs, 0, FrameInf, printInfo);
                    }
                    else
                    {
                        fRtn = DoExtChangeIfRemotePJP(iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg[0], iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0], m_IMAGEQUALITY_MAX);
                    }
                    // The CMS data file is removed after either branch, whether or not that branch
                    // succeeded.
                    CmsData.DelCmsDataFile(printerInfo, PrintCmsDataPath);
                }
                #endregion 画像編集後のリビジョンをまとめる
                else
                {
                    fRtn = false;
                }

                // Deletes the first-pass BMP and, for JPEG targets, the BMPPath file as well.
                for (int s = 0; s < tmpFiles.Count; s++)
                {
                    DelTmpFile(tmpFiles[s]);
                }
            }
            catch (Exception e)
            {
                // Logs the message, the exception type and the stack trace, then reports failure.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetEditParam()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + e.Message
                                                                      + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                fRtn = false;
            }
            return fRtn;
        }
        #endregion 編集パラメータ設定

        

        /// <summary>
        /// Joins the directory part of the InstallPath registry value with INDEX_AS_FILE by plain
        /// concatenation, with no separator added. For example, "C:\App\bin" gives "C:\App"
        /// followed by INDEX_AS_FILE. Returns null when the value cannot be read.
        /// </summary>
        static string GetIndexAsFilePath()
        {
            String sRegPath = GetRegVal("SOFTWARE\\Talnovex\\EZ Controller\\Controller\\InstallInfo", "InstallPath");
            if (sRegPath == null)
            {
                return null;
            }

            String sDirPath = System.IO.Path.GetDirectoryName(sRegPath);
            String rv = null;
            rv = sDirPath + INDEX_AS_FILE;
            return rv;
        }
        /***********************************************************************
        [機能]レジストリから指定のキー・名前の値を取得する
        [引数]qsKey      キーの文字列
              qsGetValName   名前の文字列
        [戻値]値の文字列
        ***********************************************************************/
        static String GetRegVal(string qsKey, string qsGetValName)
        {
            // Looks only under HKEY_LOCAL_MACHINE and returns null when the key or value is
            // missing, or when anything throws, including a value that is not a string and so
            // fails the cast.
            try
            {
                //レジストリオープン
                RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(qsKey);

                String RetStr = null;
                if (RegKey != null)
                {
                    RetStr = (String)RegKey.GetValue(qsGetValName);
                    RegKey.Close();	//レジストリクローズ
                }

                return RetStr;
            }
            catch
            {
                return null;
            }
        }
        /***********************************************************************
        [機能]ｉｎｉファイルから指定のセクション・キーの整数値を取得する
        [引数]qsFilepath   ｉｎｉファイル名（フルパス）
              qsSection       セクション名
              qsKey           キー名
        [戻値]値
        ***********************************************************************/
        static int GetIniFileVal(String qsFilepath, String qsSection, String qsKey)
        {
            // Uses "0" as the default and a 16-character buffer. Any text that int.Parse rejects,
            // such as "12abc", is caught and gives 0, so a missing key and a bad value cannot be
            // told apart.
            try
            {
                StringBuilder SB = new StringBuilder(16);

                CTalmevexWin32API.PreGetPrivateProfileString(qsSection, qsKey, "0", SB, 16, qsFilepath);

                String Num = null;
                Num = SB.ToString();	//パフォーマンス向上のため、中身は型チェックしないで変換のみ行う

                return int.Parse(Num);	//intに変換して返す
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 画像補正を実行　画像合成時割り込み実装用
        /// </summary>
        /// <param name="exeArg"></param>
        /// <param name="ImageQuality"></param>
        /// <param name="isMicroRotate"></param>
        /// <param name="pSaveCompositeImage"></param>
        /// <returns>処理結果</returns>
        public static bool ExecCorrectImageIf(
            ExecCorrectImage_Arg exeArg,
            uint ImageQuality,
            bool isMicroRotate,
            string pSaveCompositeImage
            )
        {
            // Dispatches to a correction path and passes its result straight back.
            Print_Info printInfo = exeArg.printInfo;

            bool retc;
            // With plan setting 0, print kind 3 goes to ExecCorrectImage and every other kind goes
            // to ExecCorrectImage_EZLab.
            if (CCommonConfigXml.configXml.m_FSystem_Settings.m_FPlan_Setting == 0)
            {
                if (printInfo.m_FPrint_Kind != 3)
                {
                    retc = ExecCorrectImage_EZLab(exeArg.printInfo,
                        exeArg.paperInfo,
                        exeArg.pieceInfo,
                        exeArg.printerInfo,
                        exeArg.configInfo,
                        exeArg.PProfile,
                        ImageQuality,
                        isMicroRotate,
                        exeArg.pchSetting);
                }
                else
                {
                    retc = ExecCorrectImage(exeArg);
                }
            }
            else
            {
                // FORD合成対象分岐追加

                // 両面ＦＯＲＤ焼き付けならば、合成する
                if (printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrontPrintSW[0] > 0)
                {
                    CompositeImage c = new CompositeImage(exeArg.printInfo,
                        exeArg.paperInfo,
                        exeArg.configInfo,
                        exeArg.pieceInfo,
                        exeArg.printerInfo,
                        exeArg.PProfile,
                        exeArg.pchSetting,
                        exeArg.Order_ID,
                        pSaveCompositeImage
                    );

                    retc = c.CompositeFrontPrint();

                    // The target height and width are taken from the composite output whatever
                    // CompositeFrontPrint returned.
                    CompositeImage.T_CompOutInfo compoutinfo = c.GetCompOutInfo();

                    printInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)compoutinfo.ImgPixel.Height;
                    printInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)compoutinfo.ImgPixel.Width;
                }
                else
                {
                    retc = ExecCorrectImage(exeArg);
                }
            }

            return retc;
        }

    }
}
