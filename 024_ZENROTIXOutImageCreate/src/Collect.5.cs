/*
 * Turns one print frame into its corrected output image. ExecCorrectImage reads the print, paper,
 * piece and printer data carried in its argument and computes where the scanned or PDF image lands
 * on the paper, with a separate path for duplex printing. It then fills the frame's first ICCS
 * parameter set with the source and destination, the border colour and the colour-management data,
 * and Revisionprocess renders from that set. QR-code prints (print kind 3) take two passes: first
 * into a temporary BMP with an alpha channel section, then through CMS into the created image.
 * Other kinds take one pass, with an optional extra composite-image run. Afterwards the ICCS set
 * is replaced by the copy read back from the path SetICCSNo6_7 returned, and a failed pass
 * surfaces as an exception at the very end.
 */
namespace ZENROTIX.OutImageCreate
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.TalmevexException;
    using ZENROTIX.Controller.Common.XMLACC;

    public static partial class Collect
    {
        /// <summary>
        /// 画像編集処理
        /// </summary>
        /// <param name="arg">
        /// <para>引数</para>
        /// </param>
        /// <returns>
        /// <para>戻り値</para>
        /// </returns>
        public static bool ExecCorrectImage(ExecCorrectImage_Arg arg)
        {
            Print_Info printInfo = arg.printInfo;
            Paper_Info paperInfo = arg.paperInfo;
            Piece_Info pieceInfo = arg.pieceInfo;
            Printers_Info printerInfo = arg.printerInfo;
            CONFIGXML configInfo = arg.configInfo;
            PRINTERPROFILEINFOXML printerProfile = arg.PProfile;
            int numberId = arg.number;
            PrintCH_Settings pchsetting = arg.pchSetting;
            bool hasDuplexPrint;
            int bDDirection, bDMargin;
            // GetDuplexPrintingInfo fills the duplex flag, binding direction and binding margin
            // from the channel settings. The direction may be turned by RotateBDDir further down,
            // and the margin is converted to pixels only in the duplex branch.
            GetDuplexPrintingInfo(pchsetting, out hasDuplexPrint, out bDDirection, out bDMargin);

            // For a QR-code print (kind 3) whose first edit flag is 1, the paper size is forced to
            // 1270 by 890 in whichever orientation applies. It is landscape when the width exceeds
            // the height or exceeds 1270: W=1500, H=1000 becomes W=1270, H=890, while W=800,
            // H=1000 becomes W=890, H=1270. The Count check keeps an empty flag list from being
            // indexed.
            if (printInfo.m_FPrint_Kind == 3 && printInfo.m_VIsEditQRCodePrint.Count > 0 && printInfo.m_VIsEditQRCodePrint[0] == 1)
            {
                if (printInfo.m_FPaper_Size_W > printInfo.m_FPaper_Size_H || printInfo.m_FPaper_Size_W > 1270)
                {
                    printInfo.m_FPaper_Size_H = 890;
                    printInfo.m_FPaper_Size_W = 1270;
                }
                else
                {
                    printInfo.m_FPaper_Size_H = 1270;
                    printInfo.m_FPaper_Size_W = 890;
                }
            }

            // Taken from the binding direction as returned, before any RotateBDDir call changes
            // it. For directions 0 and 2 the back-side image itself is turned 180 degrees; for any
            // other direction the binding direction is turned instead.
            bool rotateBackImage = ((bDDirection == 0) || (bDDirection == 2));

            // Input source 150 always takes the single-sided coordinate path, whatever the channel
            // settings say.
            if (pieceInfo.m_FInput_Src_ID == 150)
            {
                hasDuplexPrint = false;
            }

            // Kind 3 also keeps the film code at 0 and selects the two-pass render further down.
            bool qrCodePrint = false; //QRコードの印刷であるか
            if (printInfo.m_FPrint_Kind == 3)
            {
                qrCodePrint = true;
            }

            // 合焦点画像
            Created_Image created_Image = new Created_Image();
            Frame_Info frameInfo;

            // 合焦点画像
            if (printInfo.m_FPrint_Kind == 1)
            {
                // Test prints (kind 1) pick both the created image and the frame info by numberId
                // from the nested list, so numberId must be inside that list's range. Every other
                // kind uses the first created image and the frame from GetFrameInfo.
                created_Image = printInfo.m_VCreated_Image[0].m_VCreated_Image[(int)numberId];
                frameInfo = GetFrameInfoTestPrint(printInfo, (int)numberId);
            }
            else
            {
                created_Image = printInfo.m_VCreated_Image[0];
                frameInfo = GetFrameInfo(printInfo);
            }

            // The render angle combines the GUI output rotation, the source rotation angle and the
            // GUI rotate value. It is passed unchanged to every Revisionprocess call below,
            // separately from the RotAngle kept in the fitting data.
            int rotation = Rotation_CalcAngle_Scan((int)frameInfo.m_VGui_Info[0].m_VOutPJPCoordRot[0], (int)frameInfo.m_FOriginal_Image_Source.m_VRotation_Angle[0], (int)frameInfo.m_VGui_Info[0].m_Vrotate[0]);
            T_OUTFITTING_INFO OutFittingInf = new T_OUTFITTING_INFO();
            tagT_IMGFLTINF tagT_IMGFLTINF = new tagT_IMGFLTINF();

            // For a PDF source the full-scan size is derived from the PDF output size and the
            // output resolution, and the valid area is set to the whole image. Example: an output
            // width of 25400 at resolution 300 gives 25400 * 300 / 2540 = 3000 pixels. These
            // writes must come before the laser size and the ICCS source sizes read the same
            // fields.
            if (frameInfo.m_FOriginal_Image_Source.m_VPDF_Info.Count > 0)
            {
                PDF_Info pdf = frameInfo.m_FOriginal_Image_Source.m_VPDF_Info[0];
                frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0] = (pdf.m_FOutImageWidth * printInfo.m_FOutput_Resolution) / 2540;
                frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0] = (pdf.m_FOutImageHeight * printInfo.m_FOutput_Resolution) / 2540;
                frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0] = frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0] = frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
            }
            #region レーザ画像サイズx
            // The fitting calculation receives the full-scan size here, while the valid size is
            // written into OutFittingInf separately right after it.
            int nLaswerImageSizeX = (int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
            #endregion
            #region レーザ画像サイズy
            int nLaswerImageSizeY = (int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
            #endregion

            uint filmCode = 0;

            // The film code stays 0 for QR-code prints and for media without a film attribute;
            // otherwise it comes from the first scanning-info entry.
            if (!qrCodePrint && pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
            {
                filmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
            }

            // SetCalcCoordinate4PrintValu creates the fitting data, and the block below overwrites
            // several of its fields. These overwrites must happen before CalcCoordinate4Print or
            // CalcCoordinate4DuplexPrint reads OutFittingInf.
            SetCalcCoordinate4PrintValu(nLaswerImageSizeX, nLaswerImageSizeY, 0, printInfo, paperInfo, frameInfo, filmCode, out OutFittingInf);
            {
                // 有効な画像サイズ設定
                OutFittingInf.ValidSizeW = (int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
                OutFittingInf.ValidSizeH = (int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];

                // 回転方向設定
                OutFittingInf.RotAngle = ClacAngle(pieceInfo, frameInfo, OutFittingInf, qrCodePrint, false);

                // フレーム補正を適用（THUMBNAIL_ADJUSTMENTを適用）：サムネールとイメージのサイズ比でオフセットパラメータを調整する
                OutFittingInf.TrimOffsetW = (double)frameInfo.m_VGui_Info[0].m_VOffsetWidth[0] / (double)frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                // The offsets become fractions of the thumbnail size, so they scale to the full
                // image: a GUI offset of 20 on a 400-pixel thumbnail gives 0.05. A thumbnail size
                // of 0 gives infinity or NaN through double division rather than an exception.
                OutFittingInf.TrimOffsetH = (double)frameInfo.m_VGui_Info[0].m_VOffsetHeight[0] / (double)frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                // InputRotAngle first takes the source rotation. The next statement adds the
                // enlarge rotation and wraps the sum with % 360, so 270 + 180 = 450 becomes 90.
                OutFittingInf.InputRotAngle = (int)frameInfo.m_FOriginal_Image_Source.m_VRotation_Angle[0];

                OutFittingInf.InputRotAngle = (OutFittingInf.InputRotAngle + (int)GetEnlargeRotate(frameInfo.m_VGui_Info[0])) % 360;

                //有効画像部に分類エリアがかかっている場合、はみ出し禁止
                VarietyFit.CSize size;

                // LimitFeedFlg is 0 when ExecVarietyFitIF succeeds in mode 2 and 1 otherwise. The
                // size it returns is not used here.
                if (VarietyFit.ExecVarietyFitIF(printInfo, paperInfo, out size, 2))
                {
                    OutFittingInf.LimitFeedFlg = 0;
                }
                else
                {
                    OutFittingInf.LimitFeedFlg = 1;
                }
            }

            if (hasDuplexPrint)
            {
                // The binding direction is turned 90 degrees when the fitted output is taller than
                // it is wide. This happens before the side-dependent 180-degree adjustments below.
                if (OutFittingInf.OutH > OutFittingInf.OutW)
                {// y > x
                    bDDirection = RotateBDDir(bDDirection, 90);
                }

                // The printing side defaults to 0 when the GUI list is empty, and only a nonzero
                // side changes anything below.
                uint BDSideInfo = 0;
                if (frameInfo.m_VGui_Info[0].m_VDuplex_Printing_Side.Count > 0)
                    BDSideInfo = frameInfo.m_VGui_Info[0].m_VDuplex_Printing_Side[0];

                int BDImgRot180 = 0;
                // For directions 0 and 2 the back side's image angle is turned 180 degrees and
                // BD_ImgRot180 tells the duplex calculation so. Example: RotAngle 270 becomes (270
                // + 180) % 360 = 90. Otherwise the image angle is kept and the binding direction
                // is turned 180 degrees.
                if (rotateBackImage)
                {
                    if (BDSideInfo != 0)
                    {
                        OutFittingInf.RotAngle = (OutFittingInf.RotAngle + 180) % 360;
                        BDImgRot180 = 1;
                    }
                }
                else
                {
                    if (BDSideInfo != 0)
                    {
                        bDDirection = RotateBDDir(bDDirection, 180);
                    }
                }

                // The margin is converted to pixels at the paper's first resolution entry. The
                // duplex argument wraps the fitting data as it stands after all the adjustments
                // above.
                int BDMargin = ConverPixfromMm(bDMargin, paperInfo.m_VSetResolusion[0]);//片面分の余白サイズ
                T_IMGDPLXFIT_ARG duplexArg = new T_IMGDPLXFIT_ARG();
                duplexArg.baseArg = OutFittingInf;
                duplexArg.BD_Direction = bDDirection;
                duplexArg.BD_Margin = BDMargin;
                duplexArg.BD_ImgRot180 = BDImgRot180;
                CalcCoordinate4DuplexPrint(ref duplexArg, out tagT_IMGFLTINF);
            }
            else
            {
                // Both branches produce tagT_IMGFLTINF. Its trim rectangle and output size feed
                // the check below and SetICCSNo6_7.
                CalcCoordinate4Print(ref OutFittingInf, out tagT_IMGFLTINF);
            }

            #region 補正フィルタデータ生成
            
            // 長辺と短辺から算出した縦横比
            float aspectRatioBySideLength = 0;
            int longSide = 0;
            int shortSide = 0;
            try
            {
                // Indexes 0 and 2 bound the trim width and 1 and 3 its height. Both ratios are
                // taken as long side over short side, so orientation does not matter. Example: a
                // trim of 0,0,1500,1000 gives 1.5; an output of 1000 by 1520 gives 1.52, a
                // difference of 0.02, so the values are logged.
                int heiLength = tagT_IMGFLTINF.TrmRect[3] - tagT_IMGFLTINF.TrmRect[1];
                int widLength = tagT_IMGFLTINF.TrmRect[2] - tagT_IMGFLTINF.TrmRect[0];

                if (heiLength > widLength)
                {
                    longSide = heiLength;
                    shortSide = widLength;
                }
                else
                {
                    longSide = widLength;
                    shortSide = heiLength;
                }

                // This is float division, so a zero short side gives infinity or NaN instead of
                // throwing. An infinite ratio is logged by the comparison below, while NaN
                // compares false and is not.
                aspectRatioBySideLength = (float)longSide / (float)shortSide;

                int iHei;
                int iWid;
                float aspectRatioByCalc;

                // 出力イメージの縦横比
                if (tagT_IMGFLTINF.OutWid > tagT_IMGFLTINF.OutHei)
                {
                    iHei = tagT_IMGFLTINF.OutWid;
                    iWid = tagT_IMGFLTINF.OutHei;
                }
                else
                {
                    iHei = tagT_IMGFLTINF.OutHei;
                    iWid = tagT_IMGFLTINF.OutWid;
                }

                // 算出した出力領域の縦横比と、出力イメージの縦横比の誤差が1%以内ならOK
                // それ以上の誤差がある場合はエラーログのみ吐く
                aspectRatioByCalc =  (float)iHei / (float)iWid;
                // The test is an absolute difference of 0.01 between the two ratios, and it only
                // writes a log entry; the method continues either way.
                if (Math.Abs(aspectRatioByCalc - aspectRatioBySideLength) > 0.01)
                {
                    // LOG出力
                    CCommonLog.outimageCreateLog.LogToMemory(0, "◆◆◆◆◆  Image Aspect Ratio Error" +
                            "\t:  " + "TImgFltInf.TrmRect[0] = " + tagT_IMGFLTINF.TrmRect[0].ToString() +
                            ",  TImgFltInf.TrmRect[1] = " + tagT_IMGFLTINF.TrmRect[1].ToString() +
                            ",  TImgFltInf.TrmRect[2] = " + tagT_IMGFLTINF.TrmRect[2].ToString() +
                            ",  TImgFltInf.TrmRect[3] = " + tagT_IMGFLTINF.TrmRect[3].ToString() +
                            ",  TImgFltInf.OutWid = " + tagT_IMGFLTINF.OutWid.ToString() +
                            ",  TImgFltInf.OutHei = " + tagT_IMGFLTINF.OutHei.ToString());
                }
            }
            catch (Exception e)
            {
                // Any exception in the check is logged with its message and stack trace and then
                // swallowed, so the aspect check never stops image creation.
                CCommonLog.outimageCreateLog.LogToMemory(0, "クレーム対応");
                CCommonLog.outimageCreateLog.LogToMemory(0, "ErrorMsg   : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, "StackTrace : " + e.StackTrace);                
            }
            #endregion

            // ICCSファイルパスの取得
            #region ICCSファイルパス取得
            string fileName = SetICCSNo6_7(frameInfo,
                            pieceInfo.m_VInput_Media_Type.Count > 0 ? pieceInfo.m_VInput_Media_Type[0] : null, tagT_IMGFLTINF, false, false); //ICCSファイルパス

            #endregion
            // result is assigned on every path through the block below. It is checked only after
            // the ICCS reload, the file deletions and the JPEG conversion have run.
            bool result;
            #region ICCSファイル編集処理
            {
                // 再処理条件設定
                ICCS ICCS_workFileName = frameInfo.m_VGui_Info[0].m_VICCS[0];
                // The frame's first ICCS entry is the working parameter set. Values are appended
                // to its lists, so any entries already present stay ahead of them, and the [0]
                // reads below take the first entry, not necessarily the one just added.
                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);

                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]);
                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]);
                // The region list gets four values in this order: Y offset, X offset, source
                // height minus Y offset, and source width minus X offset. For a source 3000 high
                // and 2000 wide with offsets Y=100 and X=50, that is 100, 50, 2900, 1950.
                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)printInfo.m_FOffset_Position_Y);
                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)printInfo.m_FOffset_Position_X);
                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcHei[0] - printInfo.m_FOffset_Position_Y));
                ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcWid[0] - printInfo.m_FOffset_Position_X));
                // Without template info the created image path is the destination; with templates,
                // the path of the first nested created image is used.
                if (created_Image.m_VTemplete_Info.Count == 0)
                {
                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(created_Image.m_FCreated_Image_Path);
                }
                else
                {
                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(created_Image.m_VCreated_Image[0].m_FCreated_Image_Path);
                }

                // The border colour takes the space colour R, G, B. A list with at least three
                // entries has its first three overwritten, while a shorter list is cleared and
                // refilled with exactly three.
                if (ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Count >= 3)
                {
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[0] = (int)printInfo.m_VSpace_Color_R[0];
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[1] = (int)printInfo.m_VSpace_Color_G[0];
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[2] = (int)printInfo.m_VSpace_Color_B[0];
                }
                else
                {
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((int)printInfo.m_VSpace_Color_R[0]);
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((int)printInfo.m_VSpace_Color_G[0]);
                    ICCS_workFileName.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((int)printInfo.m_VSpace_Color_B[0]);
                }

                // AdjustPrnQTSetting receives the paper's first resolution entry. If the created
                // image carries a bit depth, that single value then replaces the destination
                // bit-depth list.
                AdjustPrnQTSetting(ref ICCS_workFileName, paperInfo.m_VSetResolusion[0]);
                if (created_Image.m_VCreated_Image_Bpc.Count > 0)
                {
                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add((int)created_Image.m_VCreated_Image_Bpc[0]);
                }

                // destFilePath stays empty unless the QR-code path renders to a temporary BMP in
                // place of a JPEG destination. A non-empty value triggers the BMP-to-JPEG save
                // after the ICCS reload.
                string tempJpgFileName = string.Empty;
                string destFilePath = string.Empty;
                // Holds the destination height and width read from the ICCS set before rendering;
                // afterwards it becomes the created image's target size.
                Size bitmapSizeFinalImage = new Size();

                if (qrCodePrint)
                {
                    string tempBMPFileName = string.Empty;
                    do
                    {
                        // A random name in the Tmp folder beside the application folder is retried
                        // until no file with that name exists. This gives the first pass its own
                        // BMP destination.
                        tempBMPFileName = Application.StartupPath + "\\..\\Tmp\\" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".bmp";
                    } while (File.Exists(tempBMPFileName));

                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(tempBMPFileName);
                    // The first pass runs as command 13 with the cache flag set to 0. The sections
                    // cleared below are left out of it; image and filter information are kept, and
                    // the alpha channel section is rebuilt with fixed values.
                    ICCS_workFileName.m_VCmdHD[0].m_FCmdID = 13; // セトリ
                    ICCS_workFileName.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
                    ICCS_workFileName.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);

                    // テンプレートの不要セクションをクリア
                    ICCS_workFileName.m_VFramPara[0].m_VCorType.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VFrameInf.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VCmsInf.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VMediaInf.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VToneCrv.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VSpotRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VSoftRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VCrsRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VREyeRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VMrgRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VAbrRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VDstRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VTpzRev.Clear();
                    ICCS_workFileName.m_VFramPara[0].m_VAlpChInf.Clear();
                    if (ICCS_workFileName.m_VFramPara[0].m_VCFName.Count > 0)
                    {
                        ICCS_workFileName.m_VFramPara[0].m_VCFName.Clear();
                    }

                    // アルファチャンネルセクションを追加
                    ICCS_workFileName.m_VFramPara[0].m_VAlpChInf.Add(new AlpChInf());
                    // The single alpha channel entry gets 0 for ElgType, TrnType and EgVol, and 3
                    // for EgSiz.
                    ICCS_workFileName.m_VFramPara[0].m_VAlpChInf[0].m_VElgType.Add(0);
                    ICCS_workFileName.m_VFramPara[0].m_VAlpChInf[0].m_VTrnType.Add(0);
                    ICCS_workFileName.m_VFramPara[0].m_VAlpChInf[0].m_VEgVol.Add(0);
                    ICCS_workFileName.m_VFramPara[0].m_VAlpChInf[0].m_VEgSiz.Add(3);

                    // The destination size is captured here, before the ImgInf list is rebuilt for
                    // the second pass.
                    bitmapSizeFinalImage.Height = ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstHei[0];
                    bitmapSizeFinalImage.Width = ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstWid[0];

                    // セトリ処理
                    if (Revisionprocess(ICCS_workFileName, rotation, frameInfo, printInfo))
                    {
                        // After a successful first pass, the second pass runs as command 14.
                        // ImgInf is replaced by a fresh entry whose source is the first pass's
                        // BMP, with DstCh 3. Both the filter and the alpha sections are removed.
                        ICCS_workFileName.m_VCmdHD[0].m_FCmdID = 14; // リビジョン
                        ICCS_workFileName.m_VFramPara[0].m_VCFName.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(tempBMPFileName);
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add(3);
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(created_Image.m_FCreated_Image_Path);

                        string fileExt = Path.GetExtension(created_Image.m_FCreated_Image_Path);
                        // Only the exact extensions .JPG and .jpg count as JPEG, because string
                        // equality is case-sensitive. For those, the pass writes another temporary
                        // BMP, and destFilePath keeps the real path for the later conversion. Any
                        // other extension, such as .Jpg, is written directly.
                        if (fileExt == ".JPG" || fileExt == ".jpg")
                        {
                            destFilePath = string.Copy(created_Image.m_FCreated_Image_Path);

                            do
                            {
                                tempJpgFileName = Application.StartupPath + "\\..\\Tmp\\" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".bmp";
                            } while (File.Exists(tempJpgFileName));
                            ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                            ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(tempJpgFileName);
                        }
                        else
                        {
                            ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
                            ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(created_Image.m_FCreated_Image_Path);
                        }
                        ICCS_workFileName.m_VFramPara[0].m_VImgFltInf.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VAlpChInf.Clear();

                        // The CMS data path is derived from the printer, the paper, the working
                        // colour space and the channel settings. In EZSM mode it may be replaced
                        // from the order data, and an empty result is logged as no CMS.
                        CmsData cms = new CmsData(printerProfile);
                        string cmsFilePath = cms.GetPrintCmsDataPath(printerInfo, paperInfo, GetWorkColorSpace(frameInfo.m_VWorkColorSpac[0]), pchsetting, frameInfo);

                        //EZSMでの色補正適用判定
                        if (RunningMode.IsEZSMMode())
                        {
                            UInt32 imgProc = 0;

                            Frame_Info frameInfoEzKidsMode = GetFrameInfo(printInfo);

                            // This QR-code lookup passes the default print style, whereas the
                            // other path uses TESTPRINT for kind 1. A failed lookup only logs,
                            // leaving the path from GetPrintCmsDataPath unchanged.
                            if (COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref imgProc
                                                                                    , arg.Order_ID
                                                                                    , default(ePrintStyle)
                                                                                    , pieceInfo.m_FPiece_ID
                                                                                    , frameInfoEzKidsMode.m_FFrame_No))
                            {
                                //画像処理動作パターンによりCMSQをするかを判断
                                cms.GetCmsPathForEZKidsMode(imgProc, printerInfo, paperInfo, ref cmsFilePath);

                                if (string.Empty == cmsFilePath)
                                {
                                    CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  ExecCorrectImage ( Print_Kind = 3 ) CMS は適用しない"));
                                }
                                else
                                {
                                    CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  ExecCorrectImage ( Print_Kind = 3 ) CMS を適用する FrameNo : {0}, CmaPath : {1}", frameInfoEzKidsMode.m_FFrame_No, cmsFilePath));
                                }
                            }
                            else
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(3, "EZSMでの画像処理動作パターン取得失敗");
                            }
                        }

                        // DoCms4Print fills the CMS section from the path. The second render runs
                        // only when the CMS switch list holds exactly one entry equal to 1;
                        // otherwise the BMP goes to DoExtChangeIfRemotePJP with the maximum
                        // quality constant.
                        DoCms4Print(ICCS_workFileName, cmsFilePath);
                        if (ICCS_workFileName.m_VFramPara[0].m_VCmsInf.Count != 0 &&
                           ICCS_workFileName.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Count != 0 &&
                            ICCS_workFileName.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Count == 1 &&
                            ICCS_workFileName.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW[0] == 1)
                        {
                            // fileExt comes from the created image path, not from the temporary
                            // destination. In remote PJP mode with BMP-to-JPEG on and a .JPG or
                            // .jpg extension, the first quality entry, if one exists, takes the
                            // remote quality.
                            if (RemotePJP.IsRemotePJPMode())
                            {
                                if (RemotePJP.BmpToJpeg)
                                {
                                    if (fileExt == ".JPG" || fileExt == ".jpg")
                                    {
                                        if (0 < ICCS_workFileName.m_VFramPara.Count &&
                                            0 < ICCS_workFileName.m_VFramPara[0].m_VImgInf.Count &&
                                            0 < ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VQlt.Count)
                                        {
                                            ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VQlt[0] = RemotePJP.JpegQuality;
                                            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("+-+-+-+-+- Remote PJP JPEG Quality {0} +-+-+-+-+-", ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VQlt[0].ToString()));
                                        }
                                    }
                                }
                            }
                            result = Revisionprocess(ICCS_workFileName, rotation, frameInfo, printInfo);
                        }
                        else // どの処理もしない場合は画像ファイルを取り込んで置くだけ
                        {
                            result = DoExtChangeIfRemotePJP(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VSrcImg[0]
                                                         , ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0]
                                                         , Collect.m_IMAGEQUALITY_MAX);
                        }

                        //　CMSファイルの削除
                        CmsData.DelCmsDataFile(printerInfo, cmsFilePath);
                    }
                    else
                    {
                        // A failed first pass skips the second pass, and no CMS data file has been
                        // fetched on this path.
                        result = false;
                    }

                    // The first pass's BMP is deleted whatever the outcome of either pass.
                    DelTmpFile(tempBMPFileName);
                }
                else
                {
                    // Other print kinds render in one pass straight to the destination set above.
                    // The CMS path is fetched and, in EZSM mode, may be replaced exactly as in the
                    // QR-code path.
                    CmsData cms = new CmsData(printerProfile);
                    string cmsFilePath = cms.GetPrintCmsDataPath(printerInfo, paperInfo, GetWorkColorSpace(frameInfo.m_VWorkColorSpac[0]), pchsetting, frameInfo);

                    if (RunningMode.IsEZSMMode())
                    {
                        UInt32 imgProc = 0;
                        Frame_Info frameInfoEzKidsMode = GetFrameInfo(printInfo);
                        ePrintStyle printStyle = default(ePrintStyle);

                        // Test prints (kind 1) query the EZSM order data with the TESTPRINT style;
                        // other kinds use the default style.
                        if (printInfo.m_FPrint_Kind == 1)
                        {
                            printStyle = ePrintStyle.TESTPRINT;
                        }

                        if (COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref imgProc
                                                                                , arg.Order_ID                   
                                                                                , printStyle
                                                                                , pieceInfo.m_FPiece_ID
                                                                                , frameInfoEzKidsMode.m_FFrame_No))
                        {
                            //画像処理動作パターンによりCMSQをするかを判断
                            cms.GetCmsPathForEZKidsMode(imgProc, printerInfo, paperInfo, ref cmsFilePath);

                            if (string.Empty == cmsFilePath)
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  ExecCorrectImage CMS は適用しない"));
                            }
                            else
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  ExecCorrectImage CMS を適用する FrameNo : {0}, CmaPath : {1}", frameInfoEzKidsMode.m_FFrame_No, cmsFilePath));
                            }
                        }
                        else
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(3, "EZSMでの画像処理動作パターン取得失敗");
                        }
                    }

                    DoCms4Print(ICCS_workFileName, cmsFilePath);

                    // Each digital magnification replaces the ICCS value only when the frame has
                    // one. The width value goes into DigMagH and the height value into DigMagV.
                    if (frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_W.Count > 0)
                    {
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_W[0]);
                    }
                    if (frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_H.Count > 0)
                    {
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Clear();
                        ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_H[0]);
                    }

                    bitmapSizeFinalImage.Height = ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstHei[0];
                    bitmapSizeFinalImage.Width = ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstWid[0];

                    string fileExt = Path.GetExtension(created_Image.m_FCreated_Image_Path);
                    if (RemotePJP.IsRemotePJPMode())
                    {
                        if (RemotePJP.BmpToJpeg)
                        {
                            if (fileExt == ".JPG" || fileExt == ".jpg")
                            {
                                if (0 < ICCS_workFileName.m_VFramPara.Count &&
                                    0 < ICCS_workFileName.m_VFramPara[0].m_VImgInf.Count &&
                                    0 < ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VQlt.Count)
                                {
                                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VQlt[0] = RemotePJP.JpegQuality;
                                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("+-+-+-+-+- Remote PJP JPEG Quality {0} +-+-+-+-+-", ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VQlt[0].ToString()));
                                }
                            }
                        }
                    }

                    // Read only when composite images are requested, from the frame of the first
                    // nested created image. It stays 0 when that list is empty, when the frame has
                    // no colour space, or when reading throws, and it decides which composite
                    // variant runs.
                    uint iWorkColorspace = 0;
                    if ((string)arg.SaveCompositeImage == "true")
                    {
                        try
                        {
                            if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                            {
                                if (printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VWorkColorSpac.Count > 0)
                                    iWorkColorspace = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VWorkColorSpac[0];
                            }
                            else
                            {
                                iWorkColorspace = 0;
                            }

                        }
                        catch(Exception ex)
                        {
                            CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, "StackTrace : " + ex.StackTrace);                            
                        }
                    }

                    // セトリ処理
                    result = Revisionprocess(ICCS_workFileName, rotation, frameInfo, printInfo);

                    // For a composite image, the ICCS set is serialised to memory and the
                    // destination gets a CompositeImage_ prefix in the same folder, so A.jpg
                    // becomes CompositeImage_A.jpg. Revisionprocess then runs again and the set is
                    // restored from the memory copy, leaving result with this extra run's outcome.
                    if ((string)arg.SaveCompositeImage == "true")
                    {
                        // Colour space 1 renders the composite with the working CMS from
                        // GetWorkCmsName(0) in place of the print CMS data. Any other value keeps
                        // the CMS data but sets the CMS switch to 0, guarding each list against
                        // being empty.
                        if (iWorkColorspace == 1)
                        {
                            string imgDir = Path.GetDirectoryName(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0]);
                            string addFileName = "CompositeImage_" + Path.GetFileName(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0]);
                            imgDir = Path.Combine(imgDir, addFileName); //作業用画像ファイルパス

                            //作業用CMSでTRGB画像を作成
                            byte[] iccsBackupArry;
                            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ICCS>(ICCS_workFileName, out iccsBackupArry);
                            ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0] = imgDir; //TRGB画像の作業用パス
                            string workCms = CmsData.GetWorkCmsName(0);
                            ICCS_workFileName.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat[0] = workCms;

                            result = Revisionprocess(ICCS_workFileName, rotation, frameInfo, printInfo);
                            
                            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ICCS>(iccsBackupArry, out ICCS_workFileName);
                        }
                        else
                        {
                            string imgDir = Path.GetDirectoryName(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0]);
                            string addFileName = "CompositeImage_" + Path.GetFileName(ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0]);
                            imgDir = Path.Combine(imgDir, addFileName); //作業用画像ファイルパス

                            //TRGB画像とCMS無しICCSファイルを作成
                            byte[] iccsBackupArry;
                            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ICCS>(ICCS_workFileName, out iccsBackupArry);
                            if (ICCS_workFileName.m_VFramPara.Count > 0)
                            {
                                if (ICCS_workFileName.m_VFramPara[0].m_VImgInf.Count > 0 && ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Count > 0)
                                {
                                    ICCS_workFileName.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0] = imgDir; //TRGB画像の作業用パス
                                }

                                if (ICCS_workFileName.m_VFramPara[0].m_VCmsInf.Count > 0 && ICCS_workFileName.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Count > 0)
                                {
                                    ICCS_workFileName.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW[0] = 0;
                                }
                            }

                            result = Revisionprocess(ICCS_workFileName, rotation, frameInfo, printInfo);

                            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ICCS>(iccsBackupArry, out ICCS_workFileName);
                        }
                    }

                    // The print CMS data file is deleted after this path's render, including any
                    // composite run.
                    CmsData.DelCmsDataFile(printerInfo, cmsFilePath);
                }

                // サイズ情報更新
                printInfo.m_VCreated_Image[0].m_FTarget_Size_H = (uint)bitmapSizeFinalImage.Height;
                printInfo.m_VCreated_Image[0].m_FTarget_Size_W = (uint)bitmapSizeFinalImage.Width;

                // ICCS設定の再読込
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ICCS>(fileName, out ICCS_workFileName);
                frameInfo.m_VGui_Info[0].m_VICCS.Clear();
                frameInfo.m_VGui_Info[0].m_VICCS.Add(ICCS_workFileName);

                File.Delete(fileName);

                // Only the QR-code JPEG case sets destFilePath. The temporary BMP from the second
                // pass is loaded, saved as JPEG at the created image path, and then deleted.
                if (destFilePath != string.Empty)
                {
                    Bitmap bitmap = new Bitmap(tempJpgFileName);
                    bitmap.Save(destFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    bitmap.Dispose();
                    DelTmpFile(tempJpgFileName);
                }
            }

            // A failed correction is reported by throwing, not by returning false, so this method
            // only ever returns true. Callers must catch talmevexCreateImageException to detect the
            // failure.
            if (!result)
            {
                // The failure is logged only once the reload, the deletions and the conversion
                // above have already happened.
                CCommonLog.outimageCreateLog.LogToMemory(0, "Correct Image Parameter Error");
                throw new talmevexCreateImageException("ExecCorrectImage()_1");
            }
            #endregion

            return true;
        }
    }
}
