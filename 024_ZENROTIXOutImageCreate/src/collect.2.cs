/*
 * Places each created image of an index print into a slot rectangle read from an index definition
 * file through the PreGetPrivateProfile* calls, then prepares its correction parameters.
 * ExecCorrectIndex first picks the section and file (label, custom or fixed) and checks that there
 * are enough slots. For each image it reads the slot, and SetNormalParam or SetBetaParam
 * (contact-sheet layout) writes the output size into the fitting info and the composite position
 * into printInfo; for APS IDs, Set240Param then adjusts both. Rotation, coordinate, ICCS and CMS
 * or edit steps follow, and GetInputSize supplies the source size. For contact sheets, the first
 * stage stores the destination size and index-to-destination zoom in the caller's
 * CPIndexPieceInfo, which SetBetaParam reads. Any failure or exception stops the loop and returns
 * false, and positions already written for earlier images stay in printInfo.
 */
using System;
using System.Text;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    public static partial class Collect
    {
        /// <summary>
        /// 画像補正、インデックス設定情報作成(先頭以外のフレーム情報
        /// に対するインデックス設定情報)
        /// </summary>
        /// <param name="printInfo">印刷情報</param>
        /// <param name="ID">インデックスID</param>
        /// <param name="pieceInfo">コマ情報</param>
        /// <param name="printerInfo">プリンタ情報</param>
        /// <param name="structConfig">共通定義情報</param>
        /// <param name="PProfile">プリンタプロファイル情報</param>
        /// <returns>true:正常終了 false:異常終了</returns>
        public static bool ExecCorrectIndex(
            Print_Info printInfo, Paper_Info paperInfo, Piece_Info pieceInfo,
            Printers_Info printerInfo, int ID, CONFIGXML structConfig,
            PRINTERPROFILEINFOXML PProfile,
            CompositeImage.LabelIndexFileInfo strLblIdxFileInfo,
            CompositeImage.SpilOver strSpilOver,
            PrintCH_Settings PrintCHSettings,
            ref T_CPIndexPieceInfo CPIndexPieceInfo,
            string strOrderID)
        {
            // Stays false for label indexes, so they always take the slot-count check and the
            // SetNormalParam path.
            bool IsCPIndex = false;
            // Declared outside the loop, and GetInputSize only ever sets it to true. Once one
            // image has no thumbnail, every later image reaches SetOutFittingInfo with IsEdit
            // true.
            bool IsEdit = false;
            // Only the first created-image group is used; the loop index, the slot-count check and
            // every list access below refer to this group.
            int cnt = printInfo.m_VCreated_Image[0].m_VCreated_Image.Count;
            string section = null;

            if (false == strLblIdxFileInfo.bIsLblIndex)
            {
                IsCPIndex = IndexPrint.IsContactIndex(ID);

                // インデックスセクション取得
                section = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
                // The section name is the configured prefix followed by the decimal ID. The same
                // name is used for the custom file read just below and for whichever file is
                // chosen later.
                section += ID.ToString();
                // べた焼きインデックス設定要求の場合
                if (IsCPIndex)
                {
                    // The stored resolution is ten times the dpi, so a stored 3000 gives 300 dpi.
                    // The zoom below is output dpi over index dpi, and the index dpi falls back to
                    // 300 when the key is absent.
                    float outDpi = paperInfo.m_VSetResolusion[0] / 10.0f;
                    float idxDpi = CTalmevexWin32API.PreGetPrivateProfileInt(
                        section,
                        CCommonCtrlConfig.contConfig.idxKey.IDX_DPI,
                        300, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
                    float zoom = outDpi / idxDpi;
                    int idxW = (int)CTalmevexWin32API.PreGetPrivateProfileInt(
                        section,
                        CCommonCtrlConfig.contConfig.idxKey.IDX_WIDTH,
                        0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
                    int idxH = (int)CTalmevexWin32API.PreGetPrivateProfileInt(
                        section,
                        CCommonCtrlConfig.contConfig.idxKey.IDX_HEIGHT,
                        0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);

                    // Adding 0.5 before the int cast rounds positive sizes to nearest. With zoom
                    // 1.0, an index of 1000×800 gives 1000×800.
                    int wcnt = (int)((float)idxW * zoom + 0.5f);
                    int hcnt = (int)((float)idxH * zoom + 0.5f);
                    // Margins are added only when both the left and top spill are positive; the
                    // right and bottom spill are then added with them.
                    if ((0 < strSpilOver.spilLeft) && (0 < strSpilOver.spilTop))
                    {
                        wcnt = wcnt + strSpilOver.spilLeft + strSpilOver.spilRight;
                        hcnt = hcnt + strSpilOver.spilTop + strSpilOver.spilBottom;
                    }

                    int spillOver = (int)CTalmevexWin32API.PreGetPrivateProfileInt(
                        section,
                        CCommonCtrlConfig.contConfig.idxKey.IDX_SPILLOVER,
                        0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
                    // spillOver is a margin in index-file pixels on every side. Both the target
                    // box and the source box include margins before their ratio is taken.
                    idxW = idxW + (spillOver * 2);
                    idxH = idxH + (spillOver * 2);
                    
                    float zoomW = (float)wcnt / (float)idxW;
                    float zoomH = (float)hcnt / (float)idxH;

                    // The larger ratio wins and the other side is recomputed from it, so the
                    // scaled index reaches the target box in both directions. Trace: 1000×800 with
                    // spills of 10 gives 1020×820, and spillOver 5 gives 1010×810. That makes
                    // zoomW≈1.0099 and zoomH≈1.0123, so zoom≈1.0123 and the width becomes
                    // (int)(1010×1.0123+0.5)=1022, for a result of 1022×820.
                    if (zoomW >= zoomH)
                    {
                        zoom = zoomW;
                        hcnt = (int)((float)idxH * zoom + 0.5f);
                    }
                    else
                    {
                        zoom = zoomH;
                        wcnt = (int)((float)idxW * zoom + 0.5f);
                    }

                    // These values go back to the caller through the ref parameter. The struct is
                    // also passed to IsCPIndexTarget, GetCPIndexRectNo and SetBetaParam, and
                    // SetBetaParam scales every slot by Zoom_idx2dst.
                    CPIndexPieceInfo.dstW = wcnt;
                    CPIndexPieceInfo.dstH = hcnt;
                    CPIndexPieceInfo.Zoom_idx2dst = zoom;
                }
            }
            else
            {
                //ラベルインデックスセクション
                section = strLblIdxFileInfo.stLblSecName;
                // For label indexes, the section name and file come entirely from the label info;
                // ID does not shape them.
                CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("ラベルインデックスセクション情報取得:{0}", section));
            }

            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("インデックスID:{0}", ID));
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("イメージ数:{0}", cnt));
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("べた焼きインデックス ( IsCPIndex ) : {0}", IsCPIndex));

            // Zero-based slot number. Slot keys are built from rectNo + 1, so slot 0 reads the key
            // ending in "1".
            int rectNo = 0;

            //インデックスファイル作成
            string FileName;
            // Label indexes read their own file; other IDs read the custom or the fixed index
            // file, as IndexPrint.IsCustom decides.
            if (strLblIdxFileInfo.bIsLblIndex == false)
            {
                if (IndexPrint.IsCustom(ID))
                {
                    FileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
                }
                else
                {
                    FileName = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
                }
            }
            else
            {
                FileName = strLblIdxFileInfo.stLblFilePath;
            }

            //インデックス嵌め込み領域数チェック
            if (IsCPIndex == false)
            {
                // When the count key is missing it reads 0, so any non-empty image list fails.
                // Contact sheets skip this check because their slot comes from GetCPIndexRectNo
                // rather than from image order.
                int index_cnt = (int)CTalmevexWin32API.PreGetPrivateProfileInt(
                    section,
                    CCommonCtrlConfig.contConfig.idxKey.IDX_COUNT,
                    0, FileName);
                if (index_cnt < cnt)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(
                        3, "インデックス画像数>インデックス嵌め込み領域");
                    CCommonLog.outimageCreateLog.LogToMemory(
                        3, "インデックス画像数:" + cnt.ToString());
                    CCommonLog.outimageCreateLog.LogToMemory(
                        3, "インデックス嵌め込み領域数:" + index_cnt.ToString());

                    return false;
                }
            }

            // A false return anywhere inside stops the loop at once. Images after the failing one
            // are left as they were.
            for (int i = 0; i < cnt; i++)
            {
                // ↓修２５
                if (IsCPIndex)
                {
                    // Images this contact sheet does not select get their composite positions
                    // emptied and no other processing.
                    if (false == IndexPrint.IsCPIndexTarget(i, CPIndexPieceInfo))
                    {
                        printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Clear();
                        printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Clear();
                        continue;
                    }

                    // The slot number comes from the contact-sheet helper and can differ from i;
                    // otherwise slots follow image order one to one.
                    rectNo = IndexPrint.GetCPIndexRectNo(i, CPIndexPieceInfo);
                }
                else
                {
                    rectNo = i;
                }
                // ↑修２５

                try
                {
                    // Only the first frame of each created image is used by every step below.
                    Frame_Info FrameInf = printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0];
                    T_OUTFITTING_INFO OutFittingInf = new T_OUTFITTING_INFO();
                    tagT_IMGFLTINF TImgFltInf = new tagT_IMGFLTINF();
                    // The three margin arrays get four entries each before any helper fills them.
                    OutFittingInf.SpilOverPix = new int[4];
                    OutFittingInf.WBHanbaPix = new int[4];
                    OutFittingInf.WBHanbaHoseiPix = new int[4];

                    bool isLabel = strLblIdxFileInfo.bIsLblIndex;
                    // Fills InW/InH from the full-scan or thumbnail size; it can also set IsEdit,
                    // which stays set for later images.
                    if (false == GetInputSize(
                        isLabel, ref IsEdit, FrameInf, ref OutFittingInf, structConfig))
                    {
                        return false;
                    }

                    // ↓修２６
                    /* インデックス ファイルから 嵌め込み領域の座標を取得する */
                    string section_dpi = CCommonCtrlConfig.contConfig.idxKey.IDX_DPI;
                    float outDPI = paperInfo.m_VSetResolusion[0] / 10.0f;
                    // Maps index-file coordinates to output pixels. For example, a stored 6000
                    // (600 dpi) against a 300 dpi index gives zoom 2.0.
                    float idxDPI = CTalmevexWin32API.PreGetPrivateProfileInt(
                        section, section_dpi, 0, FileName);
                    float zoom = outDPI / idxDPI;

                    // Slot keys are one-based: the configured prefix plus rectNo + 1.
                    string section_rect =
                        CCommonCtrlConfig.contConfig.idxKey.IDX_RECT_PREFIX + (rectNo + 1).ToString();
                    StringBuilder ret = new StringBuilder(64);

                    // When the key is absent, the buffer receives "Err".
                    CTalmevexWin32API.PreGetPrivateProfileString(
                        section, section_rect, "Err", ret, 64, FileName);
                    string RectPos = ret.ToString();

                    // The read error is only logged. "Err" then splits into one element,
                    // float.Parse throws, and the catch returns false.
                    if (RectPos == "Err")
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
                        CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + FileName
                            + " Section:" + section + " key:" + section_rect);
                    }
                    //Center
                    string[] split = RectPos.Split(',', ' ');
                    // Each coordinate is scaled and then shifted by the left or top spill, so the
                    // rectangle moves without growing; the cast truncates. With "100,200,500,600",
                    // zoom 2 and spills of 10 and 20, the result is 210,420,1010,1220.
                    int rectLeft = (int)(float.Parse(split[0]) * zoom + strSpilOver.spilLeft);
                    int rectTop = (int)(float.Parse(split[1]) * zoom + strSpilOver.spilTop);
                    int rectRight = (int)(float.Parse(split[2]) * zoom + strSpilOver.spilLeft);
                    int rectBottom = (int)(float.Parse(split[3]) * zoom + strSpilOver.spilTop);

                    if (false == IsCPIndex)
                    {
                        // Sets OutW/OutH and one composite X/Y for image i from the zoomed
                        // rectangle.
                        if (false == SetNormalParam(
                            printInfo, pieceInfo, strLblIdxFileInfo, PrintCHSettings,
                            i, ref OutFittingInf,
                            rectLeft, rectTop, rectRight, rectBottom))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // SetBetaParam re-parses split with its own spillover and zoom,
                        // overwriting the four values by ref. Set240Param below receives those
                        // overwritten values.
                        if (false == SetBetaParam(
                            printInfo, CPIndexPieceInfo, section, rectNo, FileName, i,
                            FrameInf, ref OutFittingInf, split,
                            ref rectLeft, ref rectTop,
                            ref rectRight, ref rectBottom,
                            structConfig))
                        {
                            return false;
                        }
                    }
                    // ↑修２６

                    //240mm用特殊処理
                    if (IndexPrint.IsAPS(ID))
                    {
                        // Runs after the size helper because it rescales the OutW/OutH that helper
                        // set, and it may replace the composite position.
                        if (false == Set240Param(
                            printInfo, structConfig, section, FileName, i,
                            rectLeft, rectTop, rectRight, rectBottom,
                            ref OutFittingInf))
                        {
                            return false;
                        }
                    }

                    // コマの回転角度決定 (0度、90度、270度)
                    if (!GetRotAngle( FrameInf, ref OutFittingInf ))
                    {
                        return false;
                    }

                    // ID is passed by ref, so any change made there carries into the IsAPS check
                    // for later images.
                    if (false == SetOutFittingInfo(
                        pieceInfo, IsEdit, strLblIdxFileInfo, structConfig, FrameInf,
                        ref OutFittingInf, ref ID))
                    {
                        return false;
                    }

                    // Replaces the empty filter info created above with the one derived from the
                    // finished fitting info.
                    CalcCoordinate4Print(ref OutFittingInf, out TImgFltInf);

                    // The media type passed is the first entry, or null when the list is empty.
                    // The returned file is reloaded into the frame after correction and deleted at
                    // the end of this iteration.
                    string LocalFileName = SetICCSNo6_7(
                        FrameInf,
                        pieceInfo.m_VInput_Media_Type.Count > 0 ?
                            pieceInfo.m_VInput_Media_Type[0] : null,
                        TImgFltInf, strLblIdxFileInfo.bIsLblIndex, false);

                    // The frame's first ICCS entry, which SetICCSParam and then the CMS or edit
                    // step receive.
                    ICCS ICCSINF = FrameInf.m_VGui_Info[0].m_VICCS[0];

                    //ICCS
                    if (!SetICCSParam(
                        printInfo, i, FrameInf, paperInfo,
                        ref ICCSINF, isLabel, structConfig))
                    {
                        return false;
                    }


                    string HextoBmp = string.Empty;
                    string DestFileName = string.Empty;

                    // Guarantees a Print_Info at index 0 for the kind check. A replacement
                    // pieceInfo lives only in this method, but adding to an existing piece's empty
                    // list changes the caller's object. Kind 0 selects the CMS branch.
                    if (pieceInfo == null)
                    {
                        pieceInfo = new Piece_Info();
                        pieceInfo.m_VPrint_Info.Add(new Print_Info());
                        pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 0;
                    }
                    else if (pieceInfo.m_VPrint_Info.Count == 0)
                    {
                        pieceInfo.m_VPrint_Info.Add(new Print_Info());
                        pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 0;
                    }

                    bool result;
                    // Kind 3 goes to SetEditParam, which may fill HextoBmp and DestFileName. In
                    // the other branch both stay empty, and the bitmap step below is skipped.
                    if ( pieceInfo.m_VPrint_Info[0].m_FPrint_Kind == 3 )
                    {
                        result = SetEditParam( printInfo, paperInfo, printerInfo,
                                               PProfile, i, FrameInf,
                                               ref TImgFltInf, ICCSINF,
                                               ref HextoBmp, ref DestFileName,
                                               strOrderID, pieceInfo, strLblIdxFileInfo.bIsLblIndex,PrintCHSettings);
                    }
                    else
                    {
                        // Default CMS path built from the printer, the paper, the frame's first
                        // work colour space and the channel settings.
                        CmsData CD = new CmsData( PProfile );
                        String PathCms = CD.GetPrintCmsDataPath( printerInfo,
                                                                 paperInfo,
                                                                 GetWorkColorSpace( FrameInf.m_VWorkColorSpac[ 0 ] ),
                                                                 PrintCHSettings,
                                                                 FrameInf
                                                                 );

                        // EZSM モードの時は、EZSM の CMS を使用するのを優先する
                        if ( RunningMode.IsEZSMMode() )
                        {
                            ZENROTIX.Controller.Common.ePrintStyle enPrintStyle;
                            // The order-data lookup is keyed by label or normal index style as
                            // well as by order, piece and frame.
                            if ( strLblIdxFileInfo.bIsLblIndex )
                            {
                                enPrintStyle = ePrintStyle.LABELINDEX_PRINT;
                            }
                            else
                            {
                                enPrintStyle = ePrintStyle.INDEX_PRINT;
                            }

                            uint unOutPutFileFormat = 0;

                            // コマ情報をとるためのオブジェクトである GetFrameInfo()は、
                            // 2コマのインデックスの1コマ目と2コマ目（1プリント）では、どちらも0コマ目を引数にした 場合でも、
                            // null が戻り値になる場合がある。 ( 詳しい動作は、 GetFrameInfo の呼出しの付近を参照 ).
                            Frame_Info objInfo_Frame = GetFrameInfo(printInfo);

                            // On success, GetCmsPathForEZKidsMode may replace PathCms by ref for
                            // the returned output format, and an empty result means no CMS is
                            // applied. On failure, the default path from above is kept.
                            if ( COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(
                                                    ref unOutPutFileFormat, strOrderID, enPrintStyle,
                                                    pieceInfo.m_FPiece_ID, objInfo_Frame.m_FFrame_No ) )
                            {
                                CD.GetCmsPathForEZKidsMode( unOutPutFileFormat, printerInfo, paperInfo, ref PathCms );
                                if ( string.Empty == PathCms )
                                {
                                    CCommonLog.outimageCreateLog.LogToMemory( 2,
                                            string.Format("[EZC KIDS]  ExecCorrectIndex CMS は適用しない")
                                            );
                                }
                                else
                                {
                                    CCommonLog.outimageCreateLog.LogToMemory(2,
                                            string.Format("[EZC KIDS]  ExecCorrectIndex CMS を適用する FrameNo : {0}, CmaPath : {1}",
                                                            objInfo_Frame.m_FFrame_No, PathCms)
                                            );
                                }
                            }
                            else
                            {
                                CCommonLog.outimageCreateLog.LogToMemory( 3, "EZSMでの画像処理動作パターン取得失敗" );
                            }
                        }

                        // CMS is applied before the revision step. The CMS data file is deleted
                        // only in this branch, after both calls.
                        DoCms4Print(ICCSINF, PathCms);

				        // 修正済みのパラメータを印刷用の画像に反映させる旨を指示
				        result = Revisionprocess(ICCSINF, 0, FrameInf, printInfo);
				        CmsData.DelCmsDataFile( printerInfo, PathCms );
			        }
                    // After either branch, the ICCS read back from LocalFileName replaces the
                    // whole list. The frame ends with exactly that one entry, not the ICCSINF
                    // modified above.
                    XmlAccess.XMLFile2Struct(LocalFileName, out ICCSINF);

                    FrameInf.m_VGui_Info[0].m_VICCS.Clear();
                    FrameInf.m_VGui_Info[0].m_VICCS.Add(ICCSINF);

                    // Only set by the edit branch. The bitmap at HextoBmp is loaded and saved in
                    // BMP format under DestFileName.
                    if (DestFileName != string.Empty)
                    {
                        System.Drawing.Bitmap newHiresBmp = new System.Drawing.Bitmap(HextoBmp);

                        newHiresBmp.Save(DestFileName, System.Drawing.Imaging.ImageFormat.Bmp);
                        newHiresBmp.Dispose();
                    }

                    // The local file is removed before the result is checked, so a failed
                    // correction still removes it.
                    System.IO.File.Delete(LocalFileName);

                    // The result is checked only after the ICCS reload and cleanup have already
                    // run.
                    if (result == false)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(0, "Correct Image Parameter Error");
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Any exception from this image is logged with its type and stack trace, and
                    // the whole method returns false.
                    CCommonLog.outimageCreateLog.LogToMemory(0, "Parameter Error : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);

                    return false;
                }
            }
            // Reached only when every image in the group was either processed or skipped as a
            // non-target.
            return true;
        }

        /// <summary>
        /// Chooses the source size used for fitting. Full scan is used when the index is set to use
        /// it. Otherwise the thumbnail is used when a thumbnail path exists, and the full scan is
        /// used when it does not.
        /// </summary>
        public static bool GetInputSize(bool IsLabel, ref bool IsEdit, Frame_Info FrameInf, ref T_OUTFITTING_INFO OutFittingInf, CONFIGXML structConfig)
        {
            try
            {
                // インデックスの原稿サイズを取得する
                if (IsIndexUseFullscanImage(IsLabel, structConfig))
                {
                    // Reads entry 0 of the size lists. An empty list throws, and the catch turns
                    // that into false.
                    OutFittingInf.InW = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                    OutFittingInf.InH = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                }
                else
                {
                    // Whether a thumbnail path exists decides the source, and the size then comes
                    // from the thumbnail size lists.
                    if (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count != 0)
                    {
                        OutFittingInf.InW = (int)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                        OutFittingInf.InH = (int)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                    }
                    else
                    {
                        // Marks the image as edited when it falls back to full scan. The flag is
                        // only ever set to true here, never cleared.
                        IsEdit = true;
                        OutFittingInf.InW = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                        OutFittingInf.InH = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception GetInputSize()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                
                return false;
            }
            return true;
        }

        /// <summary>
        /// 通常インデックスの場合の領域設定を行います。
        /// </summary>
        /// <param name="printInfo">印刷情報</param>
        /// <param name="i"></param>
        /// <param name="OutFittingInf"></param>
        /// <param name="rectLeft"></param>
        /// <param name="rectTop"></param>
        /// <param name="rectRight"></param>
        /// <param name="rectBottom"></param>
        /// <returns></returns>
        private static bool SetNormalParam(
            Print_Info printInfo, Piece_Info pieceInfo,
            CompositeImage.LabelIndexFileInfo strLblIdxFileInfo,
            PrintCH_Settings PrintCHSettings,
            int i, ref T_OUTFITTING_INFO OutFittingInf,
            int rectLeft, int rectTop, int rectRight, int rectBottom)
        {
            try
            {
                // Both lists are cleared first, so each call leaves exactly one X and one Y for
                // image i.
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Clear();
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Clear();
                
                OutFittingInf.OutW = rectRight - rectLeft;
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(rectLeft);

                bool IsPanoIdx = false;
                // The panorama test runs only for non-label indexes whose first media type has
                // film attributes. Reading entry 0 of an empty media-type list throws and returns
                // false.
                if ((false == strLblIdxFileInfo.bIsLblIndex)
                    && (0 < pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count))
                {
                    // ポジフィルム＆パノラマフィルムの場合
                    IsPanoIdx = IsPanorama135IdxJudge(
                        CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code),
                        printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0],
                        PrintCHSettings);
                }

                if (IsPanoIdx)
                {
                    // wcnt holds the slot height here. The strip height is the width divided by
                    // 2.83, and h_spc centres it vertically. Slot 566 wide and 400 high gives hcnt
                    // 200, h_spc 100, OutH 200 and Y = top + 100.
                    int wcnt = rectBottom - rectTop;
                    int hcnt = (int)((double)OutFittingInf.OutW / 2.83d);
                    // If the strip is taller than the slot, h_spc is negative and Y moves above
                    // the slot top.
                    int h_spc = (int)(((double)wcnt - (double)hcnt) / 2.0d + 0.5d);

					OutFittingInf.OutH = hcnt;
					printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(rectTop + h_spc);
                }
                else
                {
					// Without panorama, the image fills the slot height from its top.
					OutFittingInf.OutH = rectBottom - rectTop;
					printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(rectTop);
                }
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetNormalParam()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// ベタ焼きインデックスの場合の領域パラメタを設定します。
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="section"></param>
        /// <param name="rectNo"></param>
        /// <param name="FileName"></param>
        /// <param name="i"></param>
        /// <param name="FrameInf"></param>
        /// <param name="OutFittingInf"></param>
        /// <param name="split"></param>
        /// <param name="rectLeft"></param>
        /// <param name="rectTop"></param>
        /// <param name="rectRight"></param>
        /// <param name="rectBottom"></param>
        /// <returns></returns>
        public static bool SetBetaParam(
            Print_Info printInfo, T_CPIndexPieceInfo CPIndexPieceInfo,
            string section, int rectNo, string FileName, int i,
            Frame_Info FrameInf,
            ref T_OUTFITTING_INFO OutFittingInf, string[] split,
            ref int rectLeft, ref int rectTop, ref int rectRight, ref int rectBottom,
            CONFIGXML structConfig)
        {
            try
            {
                CCommonLog.outimageCreateLog.LogToMemory(3, "\t\tSetBetaParam()");

                // Spillover comes from the same section and file as the slot, with 0 when the key
                // is absent.
                int spilloverPix = (int)CTalmevexWin32API.PreGetPrivateProfileInt(
                    section, CCommonCtrlConfig.contConfig.idxKey.IDX_SPILLOVER, 0, FileName);

                // int.Parse accepts only whole numbers, so a decimal coordinate throws and returns
                // false. The spillover shift matches the margins added to idxW/idxH in
                // ExecCorrectIndex.
                rectLeft = int.Parse(split[0]) + spilloverPix;
                rectTop = int.Parse(split[1]) + spilloverPix;
                rectRight = int.Parse(split[2]) + spilloverPix;
                rectBottom = int.Parse(split[3]) + spilloverPix;

                // Rounds to nearest. With spillover 5 and zoom≈1.0123, "100,50,300,200" becomes
                // 106,56,309,208.
                rectLeft = (int)((float)rectLeft * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);
                rectTop = (int)((float)rectTop * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);
                rectRight = (int)((float)rectRight * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);
                rectBottom = (int)((float)rectBottom * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);

                // A full panorama frame spans this slot and the next one.
                if (true == CPIndexPieceInfo.IsFullPanorama)
                {
                    // rectNo + 2 is the next slot's one-based key.
                    string section_rect =
                        CCommonCtrlConfig.contConfig.idxKey.IDX_RECT_PREFIX + (rectNo + 2).ToString();
                    StringBuilder ret = new StringBuilder(64);

                    CTalmevexWin32API.PreGetPrivateProfileString(
                        section, section_rect, "Err", ret, 64, FileName);
                    string RectPos2 = ret.ToString();

                    // The read error is only logged. "Err" fails int.Parse below, and the catch
                    // returns false.
                    if (RectPos2 == "Err")
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
                        CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + FileName
                            + " Section:" + section + " key:" + section_rect);
                    }
                    string[] split2 = RectPos2.Split(',', ' ');
                    int rectLeft2 = int.Parse(split2[0]) + spilloverPix;
                    int rectTop2 = int.Parse(split2[1]) + spilloverPix;
                    int rectRight2 = int.Parse(split2[2]) + spilloverPix;
                    int rectBottom2 = int.Parse(split2[3]) + spilloverPix;

                    rectLeft2 = (int)((float)rectLeft2 * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);
                    rectTop2 = (int)((float)rectTop2 * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);
                    rectRight2 = (int)((float)rectRight2 * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);
                    rectBottom2 = (int)((float)rectBottom2 * CPIndexPieceInfo.Zoom_idx2dst + 0.5f);

                    // The width runs from this slot's left to the next slot's right, and the
                    // height is this slot's own.
                    int w = rectRight2 - rectLeft;
                    int h = rectBottom - rectTop;
                    // If the next slot lies to the left, the width falls back to this slot alone.
                    if (w < 0)
                    {
                        w = rectRight - rectLeft;
                    }

                    int imgW, imgH;
                    // The full-scan choice is made as for a non-label index, whatever the caller's
                    // index type.
                    if (true == IsIndexUseFullscanImage(false, structConfig))
                    {
                        imgW = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                        imgH = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                    }
                    else
                    {
                        // The thumbnail width goes into imgH and the height into imgW. The ratios
                        // below therefore compare the slot with the thumbnail unrotated, but with
                        // the full scan rotated.
                        imgH = (int)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                        imgW = (int)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                    }
                    float zoomW = (float)w / (float)imgH;
                    float zoomH = (float)h / (float)imgW;

                    // When the height limits the fit, the width shrinks to the scaled image and is
                    // centred. With w=600, h=200, imgH=300 and imgW=150: zoomW=2 and zoomH≈1.33,
                    // so newW=400, left moves by 100 and w=400. Otherwise nothing shrinks.
                    if (zoomW >= zoomH)
                    {
                        int newW = (int)((float)imgH * zoomH + 0.5f);
                        int subW = w - newW;
                        rectLeft = rectLeft + (subW / 2);
                        w = w - subW;
                    }
                    //Printpos
                    OutFittingInf.OutW = w;
                    OutFittingInf.OutH = h;
                }
                else
                {
                    // A single slot's size is used unchanged.
                    OutFittingInf.OutW = rectRight - rectLeft;
                    OutFittingInf.OutH = rectBottom - rectTop;
                }

                // Positions are replaced, so exactly one X and one Y remain. The rectangle values
                // also return to the caller by ref.
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Clear();
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(rectLeft);
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Clear();
                printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(rectTop);

                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception SetBetaParam()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// 240mm用の領域パラメタを設定します。
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="structConfig"></param>
        /// <param name="section"></param>
        /// <param name="FileName"></param>
        /// <param name="i"></param>
        /// <param name="rectLeft"></param>
        /// <param name="rectTop"></param>
        /// <param name="rectRight"></param>
        /// <param name="rectBottom"></param>
        /// <param name="OutFittingInf"></param>
        /// <returns></returns>
        public static bool Set240Param(
            Print_Info printInfo, CONFIGXML structConfig,
            string section, string FileName, int i,
            int rectLeft, int rectTop, int rectRight, int rectBottom,
            ref T_OUTFITTING_INFO OutFittingInf)
        {
            try
            {
                // Only acts when the 240 frame print-type setting is 0; otherwise it returns true
                // and leaves sizes and positions as the caller set them.
                CCommonLog.outimageCreateLog.LogToMemory(3, "\t\tCALL Set240Param()");

                // コマのあき量を設定から取得
                if (structConfig.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240.m_FPrintType_Frame == 0)
                {
                    StringBuilder RectPiecepos = new StringBuilder(64);

                    string key = string.Empty;
                    // Print size 1 reads the "P" border key and size 0 reads the "C" border key.
                    if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] == 1)
                    {
                        CTalmevexWin32API.PreGetPrivateProfileString(
                            section, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_P,
                            "Err", RectPiecepos, 64, FileName);

                        key = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_P;
                    }
                    else if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] == 0)
                    {
                        CTalmevexWin32API.PreGetPrivateProfileString(
                            section, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_C,
                            "Err", RectPiecepos, 64, FileName);

                        key = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_C;
                    }

                    // Size 2 leaves everything unchanged. Any other value leaves the buffer empty,
                    // int.Parse("") throws, and the method returns false.
                    if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] != 2)
                    {
                        string RectPiecepos_temp = RectPiecepos.ToString();

                        // The read error is only logged. "Err" fails the parse below, and the
                        // catch returns false.
                        if (RectPiecepos_temp == "Err")
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
                            CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + FileName
                                + " Section:" + section + " key:" + key);
                        }
                        // Four border values are read as left, top, right and bottom. Each is a
                        // fraction expressed in units of m_IMAGEQUALITY_MAX.
                        string[] PiecesplitTmp = RectPiecepos_temp.Split(',', ' ');
                        int piece_left = int.Parse(PiecesplitTmp[0]);
                        int piece_top = int.Parse(PiecesplitTmp[1]);
                        int piece_right = int.Parse(PiecesplitTmp[2]);
                        int piece_bottom = int.Parse(PiecesplitTmp[3]);

                        // The size becomes the span between the two borders, with each term
                        // truncated separately by integer division. For OutW 800, left 0 and right
                        // at half of m_IMAGEQUALITY_MAX, the width becomes 400.
                        OutFittingInf.OutW =
                            OutFittingInf.OutW * int.Parse(PiecesplitTmp[2]) / m_IMAGEQUALITY_MAX -
                            OutFittingInf.OutW * int.Parse(PiecesplitTmp[0]) / m_IMAGEQUALITY_MAX;

                        OutFittingInf.OutH =
                            OutFittingInf.OutH * int.Parse(PiecesplitTmp[3]) / m_IMAGEQUALITY_MAX -
                            OutFittingInf.OutH * int.Parse(PiecesplitTmp[1]) / m_IMAGEQUALITY_MAX;

                        // Size 1 moves the image down only, by the top-border fraction of the slot
                        // height; X stays at the slot's left.
                        if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] == 1)
                        {
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Clear();
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(rectLeft);
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Clear();
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(rectTop + ((rectBottom - rectTop) * piece_top / m_IMAGEQUALITY_MAX));
                        }
                        else if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] == 0)
                        {
                            // Size 0 moves the image right only, by the left-border fraction of
                            // the slot width; Y stays at the slot's top.
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Clear();
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(rectLeft + ((rectRight - rectLeft) * piece_left / m_IMAGEQUALITY_MAX));
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Clear();
                            printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(rectTop);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any parse or list-access exception is logged and reported as false, which stops
                // ExecCorrectIndex.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception Set240Param()");
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                
                return false;
            }
        }
    }
}
