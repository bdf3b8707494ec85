/*
 * Fills the output-fitting structure and the ICCS edit parameters for one frame when output images
 * are built, with special handling for index and label-index prints. Each of the two
 * SetOutFittingInfo overloads and the two SetICCSParam overloads works in two stages: the outer
 * one calls the inner one first, then chooses between full-scan and thumbnail image data using
 * IsIndexUseFullscanImage and whether a thumbnail path exists. The inner SetOutFittingInfo sets
 * paper fitting, through an index INI file or SetIndexPaperFitting. The inner SetICCSParam writes
 * source and destination paths, sizes, zoom and bpc, calls ResetSpCorrection, and may apply a
 * sharpness value from an INI file. Each method catches its own exceptions, writes them to the
 * memory log and returns false, so callers need only check the bool.
 */
using System;
using System.IO;
using System.Runtime;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.WIN32API;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;


namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 内装状態を取得して戻す処理
    /// </summary>
    public static partial class Collect
    {
        /// <summary>
        /// プリント回転角取得
        /// </summary>
        /// <param name="FrameInf">フレーム情報</param>
        /// <param name="OutFittingInf">内装情報</param>
        /// <returns></returns>
        public static bool GetRotAngle(Frame_Info FrameInf, ref T_OUTFITTING_INFO OutFittingInf)
        {
            // Chooses a counter-clockwise quarter-turn count from two things: whether the valid
            // image and the output differ in orientation, and whether m_Vrotate[0] is zero. For
            // example, with ValidSizeW 1000, ValidSizeH 1500, OutW 1800, OutH 1200 and
            // m_Vrotate[0] 0, a portrait image goes to landscape output, giving 270. The same
            // sizes with a nonzero m_Vrotate[0] give 90. When both have the same orientation, the
            // result is 0 or 180. Equal width and height counts as landscape.
            try
            {
                // 反時計回りの角度で指定(フルスキャン画像回転角用)
                if ((OutFittingInf.ValidSizeH > OutFittingInf.ValidSizeW) && (OutFittingInf.OutH <= OutFittingInf.OutW))
                {
                    if (0 == FrameInf.m_VGui_Info[0].m_Vrotate[0])
                    {
                        OutFittingInf.RotAngle = (int)(90 * 3.0);					// 270
                    }
                    else
                    {
                        OutFittingInf.RotAngle = (int)(90 * 1.0);					// 90
                    }
                }
                else if ((OutFittingInf.ValidSizeH <= OutFittingInf.ValidSizeW) && (OutFittingInf.OutH > OutFittingInf.OutW))
                {
                    if (0 == FrameInf.m_VGui_Info[0].m_Vrotate[0])
                    {
                        OutFittingInf.RotAngle = (int)(90 * 1.0);					// 90
                    }
                    else
                    {
                        OutFittingInf.RotAngle = (int)(90 * 3.0);					// 270
                    }
                }
                else
                {
                    if (0 == FrameInf.m_VGui_Info[0].m_Vrotate[0])
                    {
                        OutFittingInf.RotAngle = (int)(90 * 0.0);					// 0
                    }
                    else
                    {
                        OutFittingInf.RotAngle = (int)(90 * 2.0);					// 180
                    }
                }

                // RotAngle reaches the caller through the ref parameter; the return value only
                // reports whether an exception occurred.
                return true;
            }
            catch (Exception ep)
            {
                // An empty m_VGui_Info or m_Vrotate list makes the index access throw and lands
                // here; RotAngle then keeps its incoming value.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception GetRotAngle()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + ep.Message + " : " + ep.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ep.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// インデックス時にフルスキャン画像を使用するかどうか
        /// </summary>
        /// <param name="bIsLabel"></param>
        /// <param name="Config"></param>
        /// <returns></returns>
        private static bool IsIndexUseFullscanImage(bool bIsLabel, CONFIGXML Config)
        {
            // The high-quality switch counts as on only when the list has an entry and that first
            // entry equals 1. An empty list or any other value means off.
            bool hi_index_flg = true;
            if (Config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count == 0)
            {
                hi_index_flg = false;
            }
            else
            {
                // This flag only matters for non-label index prints, because label indexes return
                // false below whatever the flag is.
                hi_index_flg = Config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0] == 1 ? true : false;
            }
            // インデックス時でフルスキャン画像を使用する場合はフルスキャン画像を使用する
            if (!bIsLabel && hi_index_flg) return true;

            // A false result sends callers to the thumbnail (PJP) data whenever a thumbnail path
            // exists.
            return false;    // サムネイル画像を使用する
        }
        /// <summary>
        ///  OutFittingInfoのセット
        /// </summary>
        /// <param name="pieceInfo">プリント情報</param>
        /// <param name="IsEdit">Edit有無</param>
        /// <param name="ID"></param>
        /// <param name="structConfig">コンフィグ情報構造体</param>
        /// <param name="FrameInf">FrameInf</param>
        /// <param name="OutFittingInf">OutFittingInf</param>
        /// <returns>結果</returns>
        private static bool SetOutFittingInfo(XMLACC.Piece_Info pieceInfo, bool IsEdit, Frame_Info FrameInf
                                        , ref T_OUTFITTING_INFO OutFittingInf, ref int ID
                                        , ref CompositeImage.LabelIndexFileInfo strLblIdxFileInfo, ref XMLACC.CONFIGXML structConfig)
        {
            // Runs before the outer overload fills sizes and rotation, and gives OutFittingInf its
            // fixed defaults and PaperFit. PaperFit is 0 or the INI value, and is replaced by the
            // SetIndexPaperFitting result for chosen inputs.
            try
            {
                // ※ スプロケル単位で処理
                CCommonLog.outimageCreateLog.LogToMemory((int)CCommonLog.ELogLevel.LEVEL_TRACE, "    CALL SetOutFittingInfo()");

                // スピルオーバー値
                int i;
                // Clears exactly four slots in each array, so each array must have at least four
                // elements or the write throws and the method returns false.
                for (i = 0; i < 4; i++)
                {
                    OutFittingInf.SpilOverPix[i] = 0;			// 本機ではDGN値のみ
                    OutFittingInf.WBHanbaPix[i] = 0;
                    OutFittingInf.WBHanbaHoseiPix[i] = 0;
                }

                // インデックス番号DGNオプション(Scan画像の左右カットを防止)
                bool bIsLabelIndex = strLblIdxFileInfo.bIsLblIndex;

                // Only IDs 12001 to 13000 inclusive look up PAPERFITTING in the custom index INI.
                // The section name is the configured prefix with the ID appended, and 0 is passed
                // as the default value for the lookup. Every other ID starts with PaperFit 0.
                if ((ID > 12000) && (ID <= 13000))
                {
                    // Path.GetFullPath resolves the configured custom index path, which may be
                    // relative, to an absolute path before the INI lookup uses it.
                    string strFullIndexPath2 = Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
                    String strSection2 = String.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
                    string strID2 = strSection2 + ID.ToString();
                    // The unsigned result is cast straight to int for PaperFit.
                    uint ret = CTalmevexWin32API.PreGetPrivateProfileInt(strID2, CCommonCtrlConfig.contConfig.idxKey.IDX_PAPERFITTING, 0, strFullIndexPath2);
                    OutFittingInf.PaperFit = (int)ret;
                }
                else
                {
                    OutFittingInf.PaperFit = 0;
                }

                // インデックス対象(Scan Path)の判定
                if (1 <= structConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW.Count
                    && structConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW[0] == 1)
                {
                    // 通常(オリンパス27L,D142(next/プリンセス)、GPC)
                    if (pieceInfo.m_FInput_Src_ID == 8 ||   // Olympus27L
                        pieceInfo.m_FInput_Src_ID == 9 ||   // D142(next/プリンセス)
                        pieceInfo.m_FInput_Src_ID == 16 ||  // GPC
                        pieceInfo.m_FInput_Src_ID == 21 ||  // OUTPUT(JP)
                        pieceInfo.m_FInput_Src_ID == 28 ||  // OutPut（Util）
                        pieceInfo.m_FInput_Src_ID == 29 ||  // OutPut（Index）
                        pieceInfo.m_FInput_Src_ID == 38)    // OUTYPUSB高速
                    {
                        // For these direct input sources, this result replaces any value read from
                        // the INI above. That happens only when the fitting switch list is
                        // non-empty and its first entry is 1.
                        OutFittingInf.PaperFit = (int)SetIndexPaperFitting(ref pieceInfo, ref ID, ref strLblIdxFileInfo, ref bIsLabelIndex);
                    }
                    // MIX判定
                    else if (pieceInfo.m_FInput_Src_ID == 42 || // BUNDLE
                            pieceInfo.m_FInput_Src_ID == 43 ||  // T200	
                            pieceInfo.m_FInput_Src_ID == 44 ||  // C170
                            pieceInfo.m_FInput_Src_ID == 45 ||  // T72
                            pieceInfo.m_FInput_Src_ID == 46 ||  // T64
                            pieceInfo.m_FInput_Src_ID == 47 ||  // OS27L_T_B
                            pieceInfo.m_FInput_Src_ID == 48)    // OS28S_T_B
                    {
                        // フィルム種類で判断
                        if (pieceInfo.m_VScanning_Info.Count > 0)
                        {
                            // MIX sources reach SetIndexPaperFitting only when the first scanning
                            // entry has one of these film codes. With no scanning entry, or
                            // another code, PaperFit keeps the INI-derived value or 0.
                            if (pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 109 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 110 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 111 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 112 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 113 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 123 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 124 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 125 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 126 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 127 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 128 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 129 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 138 ||
                                pieceInfo.m_VScanning_Info[0].m_FFilm_Code == 139 )

                            {
                                // 内装状態の判定
                                OutFittingInf.PaperFit = (int)SetIndexPaperFitting(ref pieceInfo, ref ID, ref strLblIdxFileInfo, ref bIsLabelIndex);
                            }
                        }
                    }
                }

                // スケール値(1000<本値)
                OutFittingInf.SizeRate = (int)1000;

                // Lrfit・SpilOver(以下の値を参照)
                // 左右トリミング値
                OutFittingInf.LRTriming = 0;
                // 上下トリミング値
                OutFittingInf.UDTriming = 0;
                // 途中紙送りの規制
                OutFittingInf.LimitFeedFlg = (int)(0);
            }
            catch (Exception ep)
            {
                // Fields written before the exception stay in OutFittingInf; the false result
                // tells the outer overload to stop.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetOutFittingInfo()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + ep.Message + " : " + ep.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ep.StackTrace);
                return false;
            }
            // Reached only when the whole try block finished, so true means every default and
            // PaperFit was written.
            return true;
        }

        /// <summary>
        /// OutFittingInfoのセット
        /// </summary>
        /// <param name="pieceInfo"></param>
        /// <param name="IsEdit"></param>
        /// <param name="strLblIdxFileInfo"></param>
        /// <param name="structConfig"></param>
        /// <param name="FrameInf"></param>
        /// <param name="OutFittingInf"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        private static bool SetOutFittingInfo(XMLACC.Piece_Info pieceInfo, bool IsEdit, CompositeImage.LabelIndexFileInfo strLblIdxFileInfo, XMLACC.CONFIGXML structConfig, Frame_Info FrameInf, ref T_OUTFITTING_INFO OutFittingInf, ref int ID)
        {
            // Returns false at once if the inner overload failed, so no sizes or trim offsets are
            // written in that case.
            try
            {
                // インデックス番号DGNオプション(Scan画像の左右カットを防止)
                bool bIsLabelIndex = strLblIdxFileInfo.bIsLblIndex;

                // The inner overload receives its own copies of the label-index info and config,
                // passed by ref; bIsLabelIndex was read from the label-index info before this
                // call.
                if (false == SetOutFittingInfo(pieceInfo, IsEdit, FrameInf, ref OutFittingInf, ref ID, ref strLblIdxFileInfo, ref structConfig)) return false;

                // 入力のプリント回転角
                int iSrcPjpRot;

                // フルスキャン画像の取得(フルスキャン画像がなければサムネイル画像を取得)
                // サムネイル生成時に生成される回転角などの情報をOutFittingInfに取得する
                if ((false == (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count > 0)) || IsIndexUseFullscanImage(bIsLabelIndex, structConfig))
                {
                    // サムネイル画像（ワーク内に作成されたPJP画像）からではなく、フルスキャン画像から取得する
                    OutFittingInf.ValidSizeW = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
                    // Full-scan data is used when there is no thumbnail path, or when a non-label
                    // index has high-quality printing switched on. The valid size then comes from
                    // the full-scan valid-size entries.
                    OutFittingInf.ValidSizeH = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];

                    // 入力のトリミング
                    OutFittingInf.TrimOffsetW = (double)FrameInf.m_VGui_Info[0].m_VOffsetWidth[0] / (double)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                    // Trim offsets are stored as fractions of the source image size. For example,
                    // an offset of 300 on a 3000-pixel-wide full scan gives 0.1. Because this is
                    // double division, a zero size gives Infinity or NaN rather than an exception.
                    OutFittingInf.TrimOffsetH = (double)FrameInf.m_VGui_Info[0].m_VOffsetHeight[0] / (double)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];

                    // 入力のプリント回転角
                    iSrcPjpRot = Rotation_CalcAngle_Scan(FrameInf.m_VGui_Info[0].m_VOutPJPCoordRot[0],
                                                                (int)FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle[0],
                                                                (int)FrameInf.m_VGui_Info[0].m_Vrotate[0]
                                                                );

                    // RotAngle comes from ClacAngle, called with true as its last argument;
                    // iSrcPjpRot from Rotation_CalcAngle_Scan is used only for the width/height
                    // swap below.
                    OutFittingInf.RotAngle = ClacAngle(pieceInfo,FrameInf,OutFittingInf, IsEdit, true);

                    // Starts as an empty size and takes the full-scan dimensions on the next two
                    // lines.
                    Size szScanImageSize = new Size();

                    szScanImageSize.Height = (int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]);
                    // The full-scan Size_W and Size_H lists are read at index 0; an empty list
                    // throws and the method returns false.
                    szScanImageSize.Width = (int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]);

                    //90度回転されているJPG画像の場合には Height と Width の入れ替えを行う
                    if ((iSrcPjpRot % 180) != 0)
                    {
                        // Any odd multiple of 90 degrees swaps the sides. For example, 4000 x 3000
                        // with an angle of 90 or 270 becomes width 3000 and height 4000; 0 or 180
                        // leaves it unchanged.
                        int nTmp = szScanImageSize.Height;
                        szScanImageSize.Height = szScanImageSize.Width;
                        szScanImageSize.Width = nTmp;
                    }
                }
                else
                {
                    // サムネイル画像（ワーク内に作成されたPJP画像）から取得する
                    OutFittingInf.ValidSizeW = (int)FrameInf.m_FOriginal_Image_Source.m_VPJP_Size_L[0];
                    // In the thumbnail branch the valid size is the PJP size, the trim fractions
                    // use the thumbnail dimensions, and RotAngle is not set here, so it keeps the
                    // value OutFittingInf carried in.
                    OutFittingInf.ValidSizeH = (int)FrameInf.m_FOriginal_Image_Source.m_VPJP_Size_H[0];

                    // 入力のトリミング
                    OutFittingInf.TrimOffsetW = (double)FrameInf.m_VGui_Info[0].m_VOffsetWidth[0] / (double)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                    // Same fraction rule as the full-scan branch, but the denominator is the
                    // thumbnail height.
                    OutFittingInf.TrimOffsetH = (double)FrameInf.m_VGui_Info[0].m_VOffsetHeight[0] / (double)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                    // 入力のプリント回転角
                    OutFittingInf.InputRotAngle = 0;
                }

                return true;
            }
            catch (Exception ep)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetOutFittingInfo()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + ep.Message + " : " + ep.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ep.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// インデックス時の内装取得
        /// </summary>
        /// <param name="pieceInfo">プリント情報</param>
        /// <param name="ID">インデックス番号</param>
        /// <param name="strLblIdxFileInfo">ラベルインデックス情報構造体参照形式</param>
        /// <param name="bIsLabelIndex">True:ラベル Flase:インデックス</param>
        /// <returns></returns>
        private static int SetIndexPaperFitting(ref XMLACC.Piece_Info pieceInfo, ref int ID, ref CompositeImage.LabelIndexFileInfo strLblIdxFileInfo, ref bool bIsLabelIndex)
        {
            // Returns 1 for a custom layout and 0 otherwise. Nothing is caught here, so an empty
            // m_VPrint_Info list throws into the caller's catch, which makes SetOutFittingInfo
            // return false.
            int ret = 0;

            // Label indexes are judged by print kind and the form file name; other indexes are
            // judged by IndexPrint.IsCustom on the ID.
            if (bIsLabelIndex) // ラベルインデックス時
            {
                // 単色プリント以外の場合
                if (pieceInfo.m_VPrint_Info[0].m_FPrint_Kind != 3)
                {
                    //アドレスパスの終端がカスタムファイル名を含んでいる場合
                    int pos = strLblIdxFileInfo.stLblFilePath.LastIndexOf(m_sLblIdxCstmFileName);
                    // LastIndexOf finds the last occurrence of the custom file name; -1 means it
                    // does not appear, and the result stays 0.
                    if (pos >= 0)
                    {
                        // The name counts only if it ends the path. For example, a 20-character
                        // path with an 8-character name found at position 12 gives 12 + 8 = 20, so
                        // the result is 1. A match that ends earlier means a normal label-index
                        // form.
                        if ((pos + m_sLblIdxCstmFileName.Length) == strLblIdxFileInfo.stLblFilePath.Length)
                        {
                            ret = 1;
                        }
                        //else カスタムファイル名が含まれているが、終端に存在しない場合は
                        //       通常のラベルインデックスの登録帳票と判断する          
                    }
                }
            }
            else if (IndexPrint.IsCustom(ID))
            {
                // Label indexes never reach this check, even when the ID is a custom one.
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// ICCS情報（ソースパス系）のセット
        /// </summary>
        /// <param name="printInfo">出力側プリント情報</param>
        /// <param name="i">WorkID_SublabFileIDから特定した作成画像の構造体番号</param>
        /// <param name="FrameInf">フレーム情報</param>
        /// <param name="iccs">ICCS　（編集データ）</param>
        /// <param name="bIsLabelIndex">ラベルインデックスフラグ</param>
        /// <returns></returns>
        private static bool SetICCSParam(XMLACC.Print_Info printInfo, int i,
                                        XMLACC.Frame_Info FrameInf, XMLACC.Paper_Info paperInfo,
                                        ref XMLACC.ICCS iccs, ref CONFIGXML structConfig, ref bool bIsLabelIndex)
        {
            // Writes the base source data, preferring the thumbnail whenever a path for it exists.
            // The outer overload may later swap in the full-scan source.
            try
            {
                // インデックス番号DGNオプション(Scan画像の左右カットを防止)

                CCommonLog.outimageCreateLog.LogToMemory((int)CCommonLog.ELogLevel.LEVEL_TRACE, "    CALL SetICCSParam()");

                // フルスキャン画像の取得(フルスキャン画像がなければサムネイル画像を取得)
                // サムネイル生成時に生成される回転角などの情報をOutFittingInfに取得する
                if (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count > 0)
                {
                    // Path, width and height are added as a matched set at index 0 of their lists,
                    // and the m_VRalRct lines below read them back from there.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path[0]); // ソースイメージ
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)(FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0])); // ソースイメージ
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)(FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0])); // ソースイメージ
                }
                else
                {
                    // With no thumbnail, the full-scan entry at index 0 is used; an empty
                    // full-scan list throws and the method returns false.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]); // ソースイメージ
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0])); // ソースイメージ
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0])); // ソースイメージ
                }

                // The rectangle is stored as 0, 0, height, width, in that order. For a 1200 x 800
                // (W x H) thumbnail this gives 0, 0, 800, 1200.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)(0)); // ソースイメージ
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)(0)); // ソースイメージ
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add(iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei[(int)(0)]); // ソースイメージ
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add(iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid[(int)(0)]); // ソースイメージ
                // The destination is the created image at position i; an i outside that list
                // throws and the method returns false.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_FCreated_Image_Path); // デスティネーションイメージ

                // インデックス番号DGNオプション(Scan画像の左右カットを防止)
                // フルスキャン画像を使用しているなら、ScnCrgの初期値を0（左右カットを無効）にする
                if (!IsIndexUseFullscanImage(bIsLabelIndex, structConfig))
                {
                    // When the thumbnail is used, the cut value is set to 1, but only if an entry
                    // already exists; no entry is added. When the full scan is used, the existing
                    // value is left as it is.
                    if (iccs.m_VFramPara[0].m_VImgInf[0].m_VScnCrg.Count > 0)
                    {
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VScnCrg[0] = 1;
                    }
                }
                // The value is logged only when an entry exists, so an empty list produces no
                // trace line.
                if (iccs.m_VFramPara[0].m_VImgInf[0].m_VScnCrg.Count > 0)
                {
                    CCommonLog.outimageCreateLog.LogToMemory((int)CCommonLog.ELogLevel.LEVEL_TRACE, "インデックス画像のScnCrg値：" + iccs.m_VFramPara[0].m_VImgInf[0].m_VScnCrg[0].ToString());
                }

                //--- フレーム情報のデジタルズーム率設定 ---
                if (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_DigMag_W.Count > 0)
                {
                    // The thumbnail's horizontal (W) zoom goes to DigMagH and its vertical (H)
                    // zoom goes to DigMagV. Each list is cleared first so it holds exactly one
                    // value; an empty source list leaves the old value in place.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Add(FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_DigMag_W[0]);
                }
                if (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_DigMag_H.Count > 0)
                {
                    // Cleared in the same way, so only the thumbnail's vertical zoom value remains
                    // in DigMagV.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Add(FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_DigMag_H[0]);
                }

                //---------------------------
                // 画像補正のリセット
                //---------------------------
                if (!ResetSpCorrection(ref iccs)) return false;

                //---------------------------
                // ｼｬｰﾌﾟﾈｽの調整 GP5Kのみ
                //---------------------------
                // インデックス時のシャープネス補正
                string strPath;

                //ステートファイルのパスの処理
                strPath = GetIndexAsFilePath();

                //指定パスに存在しない場合の弾くように変更 #Bug6636対応
                if (File.Exists(strPath))
                {
                    // エイジングシャープネスフラグ
                    if ((FrameInf.m_VDataAttribFlg.Count > 0))
                    {
                        // 16進の文字列を取得し16進表記⇒10進表記に変換
                        string strAgingHex = FrameInf.m_VDataAttribFlg[0];
                        // Only a leading "0x" is removed; an "0x" found anywhere else leaves the
                        // string unchanged.
                        int p_str;
                        p_str = strAgingHex.IndexOf("0x");
                        if (p_str == 0)
                        {
                            strAgingHex = strAgingHex.Remove(0, 2);
                        }
                        // Parses the rest as hexadecimal. For example, "0x80" becomes "80", which
                        // is 128, so bit 7 is set. Text that is not valid hexadecimal throws
                        // FormatException, and the method returns false.
                        ulong ulAging = ulong.Parse(strAgingHex, System.Globalization.NumberStyles.HexNumber);

                        // Aging属性チェック
                        ulong ulDigiCameMediaFileAging = ulAging & 0x80; //bit7 : literal data : 0x80
                                                                         //Aging属性エンハンスの値を取得
                        if (ulDigiCameMediaFileAging == 0x80 && FrameInf.m_VDigiCameMediaFile[0] == 0)
                        {
                            // The INI sharpness applies only when the aging bit is set and the
                            // first m_VDigiCameMediaFile entry is 0. An existing nonzero AsVal
                            // counts as an individual setting and is kept.
                            if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VAsVal.Count > 0)
                            {
                                // 個別設定のない場合は、ファイル参照の値で上書きする
                                if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VAsVal[0] == 0)
                                {
                                    // The INI value is multiplied by 10 before it is stored; for
                                    // example, 3 becomes 30.
                                    int nAs = GetIniFileVal(strPath, INDEX_AS_SECTION_SHARPNESS, INDEX_AS_KEY_INDEXAS);
                                    iccs.m_VFramPara[0].m_VFrameInf[0].m_VAsVal[0] = nAs * 10;
                                }
                            }
                            else
                            {
                                // With no AsVal entry, the scaled INI value is added as the first
                                // entry instead of overwriting one.
                                int nAs = GetIniFileVal(strPath, INDEX_AS_SECTION_SHARPNESS, INDEX_AS_KEY_INDEXAS);
                                iccs.m_VFramPara[0].m_VFrameInf[0].m_VAsVal.Add(nAs * 10);
                            }
                        }
                    }
                }

                // 画像品位優先度設定
                AdjustPrnQTSetting(ref iccs, paperInfo.m_VSetResolusion[0]);


                // Bpc数の設定
                var createdImg = printInfo.m_VCreated_Image[0].m_VCreated_Image[i];
                // Bpc is replaced by the created image's first bpc value only when one exists;
                // otherwise the existing DstBpc entries stay.
                if (createdImg.m_VCreated_Image_Bpc.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add((int)createdImg.m_VCreated_Image_Bpc[0]);
                }

                return true;
            }
            catch (Exception ep)
            {
                // Any failure above, including one reported by ResetSpCorrection, leaves iccs
                // partly filled and returns false.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetICCSParam()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + ep.Message + " : " + ep.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ep.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// ICCS情報（ソースパス系）のセット
        /// </summary>
        /// <param name="printInfo">プリント情報</param>
        /// <param name="FrameInf">フレーム情報</param>
        /// <param name="iccs">ICCS　（編集データ）</param>
        /// <param name="bIsLabelIndex"></param>
        /// <param name="structConfig"></param>
        /// <returns></returns>
        private static bool SetICCSParam(XMLACC.Print_Info printInfo, int i,
                                        XMLACC.Frame_Info FrameInf, XMLACC.Paper_Info paperInfo,
                                        ref XMLACC.ICCS iccs, bool bIsLabelIndex, XMLACC.CONFIGXML structConfig)
        {
            // Calls the inner overload first, then switches the source to the full scan when the
            // full-scan condition holds.
            try
            {
                //フレームなど画像補正系リセットなど

                CCommonLog.outimageCreateLog.LogToMemory((int)CCommonLog.ELogLevel.LEVEL_TRACE, "    CALL SetICCSParam()");
                //編集情報ベース画像情報セット
                //ベース情報書き込み

                if (false == SetICCSParam(printInfo, i
                                        , FrameInf, paperInfo
                                        , ref iccs, ref structConfig, ref bIsLabelIndex)) return false;

                // インデックス番号DGNオプション(Scan画像の左右カットを防止)
                if ((false == (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count > 0)) || IsIndexUseFullscanImage(bIsLabelIndex, structConfig))
                {
                    //サムネイル画像情報をフルスキャン画像情報に変更する
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
                    // Only the source path and size lists are replaced. m_VRalRct, ScnCrg and the
                    // other values written by the inner call keep what it wrote.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Clear();

                    // Rewritten as one entry each, so SrcImg, SrcWid and SrcHei all describe the
                    // same full-scan image at index 0.
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);                      // ソースイメージ
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]));             // ソースイメージ
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]));             // ソースイメージ
                }
            }
            catch (Exception ep)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetICCSParam()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + ep.Message + " : " + ep.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ep.StackTrace);
                return false;
            }
            // True means both the inner parameters and any source replacement were written.
            return true;
        }

        /// <summary>
        /// 補正情報のリセット（赤目、コントラスト、鮮鋭度、スプリット）
        /// </summary>
        /// <param name="iccs">ICCS系構造体参照形式</param>
        /// <returns></returns>
        public static bool ResetSpCorrection(ref XMLACC.ICCS iccs)
        {
            // Resets red-eye, contrast, sharpness, split and mirror settings. These are later
            // calls, so they can rely on m_VFrameInf[0] existing afterwards.
            try
            {
                // フレーム情報
                if (iccs.m_VFramPara[0].m_VFrameInf.Count > 0)
                {
                    // When a frame entry already exists, each switch list is cleared and then
                    // receives a single 0 below, so it ends up with exactly one entry.
                    iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW.Clear(); //赤目設定
                    iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW.Clear(); //ｺﾝﾄﾗｽﾄ設定
                    iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW.Clear(); //鮮鋭度設定
                    iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW.Clear(); //子画面設定
                }
                else
                {
                    // Adds a frame entry so that the m_VFrameInf[0] accesses below and in
                    // SetICCSParam do not go out of range.
                    iccs.m_VFramPara[0].m_VFrameInf.Add(new XMLACC.FrameInf());
                }
                // The mirror flags are cleared in both cases; m_VImgInf must already have an
                // entry, or this throws and the method returns false.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Clear();
                iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Clear();

                iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW.Add((int)0);     // 赤目設定(0:不補正、1:補正)  ※カット部分に対する赤目補正はＯＦＦ
                iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Add((int)0);     // 垂直ミラー(0:しない、1:する)
                iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Add((int)0);     // 水平ミラー(0:しない、1:する)

                // コントラストのオフ
                iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW.Add(0);	// コントラスト調整(0:off、N:on 1〜19)
                // Sharpness is also forced to 0 here; SetICCSParam may set it again afterwards
                // from the INI file.
                iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW.Add(0);	// シャープネス調整(0:off、N:on 1〜19)
                iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW.Add(0);	// スプリット調整(0:off、N:on 1〜19)

                return true;
            }
            catch (Exception ep)
            {
                // Lists cleared before the exception may be left empty; callers stop on the false
                // result.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception ResetSpCorrection()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + ep.Message + " : " + ep.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ep.StackTrace);
                return false;
            }
        }

    }
}
