/*
 * Builds image-correction command parameter sets (ICCS) and passes them to the image-correction
 * interface to produce template images and media print images. CreateTemplateImage starts a fresh
 * ICCS: it either scales the template to cover the print pixel area or runs the fitting-coordinate
 * calculation. It then serializes the ICCS to XML and calls CorrectImg. ExecCorrectPrintImageMedia
 * instead edits the ICCS stored in the frame's GUI info, computes the fitting coordinates and runs
 * the colour and revision helpers. It then reloads the ICCS from the file SetICCSNo6_7 wrote and,
 * when the destination is BMP, routes the output through a temporary file and an output plug-in.
 * The template path reports failure by returning false; the media path throws.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.TALMEVEXImgIFCs;

using TalmevexException = ZENROTIX.Controller.Common.TalmevexException;

namespace ZENROTIX.OutImageCreate
{
    public static partial class Collect
    {
        #region テンプレート用画像生成処理
        /// <summary>
        /// テンプレート用画像生成処理
        /// </summary>
        public static bool CreateTemplateImage(Print_Info printInfo, Paper_Info paperInfo, bool onlyChgSize, bool onlyRotate, out ICCS iccs)
        {
            // FileNotFoundException and DirectoryNotFoundException are rethrown as the
            // image-create file-not-found exception; any other exception is logged and returns
            // false with an empty ICCS, so callers must check both the return value and
            // exceptions.
            try
            {
                // frameInfo is fetched but not read again in this method.
                Frame_Info frameInfo = GetFrameInfo(printInfo);
                T_OUTFITTING_INFO outFittingInf = new T_OUTFITTING_INFO();
                tagT_IMGFLTINF TImgFltInf = new tagT_IMGFLTINF();
                OutImageCreate.BitmapInfoStruct BitmapInfo;

                string strInFile = string.Empty;
                string FilePath;
                // Generates random names under the Tmp folder beside the startup path until one
                // does not exist, so the move below never collides with an existing file.
                do
                {
                    FilePath = Application.StartupPath + @"\..\Tmp\" + Path.GetRandomFileName() + ".BMP";
                }
                while (File.Exists(FilePath));

                // When only rotating, the already-created template is both the input and the
                // output path, so it is moved to the temp name first and the correction reads from
                // there and writes back to the created path.
                if (!onlyRotate)
                {
                    // Outside rotate-only mode the source is the original template file, and the
                    // temp name generated above is replaced by it.
                    FilePath = printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_File_Path[0];
                    if (!OutImageCreate.GetBitmapImgSize(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_File_Path[0], out BitmapInfo))
                    {
                        // Without a readable bitmap size there is nothing to scale, so the method
                        // stops here and returns an empty ICCS.
                        CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "CreateTemplateImage()  GetBitmapImgSize() Returen value : false   onlyRotate : false");
                        iccs = new ICCS();
                        return false;
                    }
                }
                else
                {
                    File.Move(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0], FilePath);
                    // Recorded so the moved temp copy can be deleted after CorrectImg, whether or
                    // not the correction succeeded.
                    strInFile = FilePath;   // 入力側画像テンプレートのTMPファイルパスを記録しておく
                    if (!OutImageCreate.GetBitmapImgSize(FilePath, out BitmapInfo))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "CreateTemplateImage()  GetBitmapImgSize() Returen value : false   onlyRotate : true");
                        iccs = new ICCS();
                        return false;
                    }
                }
                // image_H and image_W are the source template size and go into the ICCS source
                // width, height and crop rectangle below.
                Int32 image_H = BitmapInfo.bmpHeight;
                Int32 image_W = BitmapInfo.bmpWidth;
                ImgFltInf imgFltInf;
                // Resize-only mode scales the template to cover the print pixel area; otherwise
                // full fitting coordinates are computed with a fixed size rate and a computed
                // rotation.
                if (onlyChgSize)
                {
                    Allocation_Info allocationInfo = GetAllocationInfo(printInfo.m_FPaper_Size_H, paperInfo);
                    // Margins are passed in top, left, bottom, right order; only the left and
                    // right white-border adjustments are non-zero.
                    Int32[] mgn = new Int32[4] { allocationInfo.m_FTop, allocationInfo.m_FLeft, allocationInfo.m_FBottom, allocationInfo.m_FRight };
                    Int32[] adj = new Int32[4] { 0, paperInfo.m_FWBAdjustLeft, 0, paperInfo.m_FWBAdjustRight };
                    // The virtual paper width is used when one is present; otherwise the real
                    // paper width is used for both width arguments.
                    Size printpixelsize = GetPrintPixelSizeIf((Int32)printInfo.m_FPaper_Size_W, (Int32)(printInfo.m_VVirtual_Paper_Size_W.Count > 0 ? printInfo.m_VVirtual_Paper_Size_W[0] : printInfo.m_FPaper_Size_W), (Int32)printInfo.m_FPaper_Size_H, paperInfo.m_VSetResolusion[0], mgn, adj);
                    // The long side of the print is compared with the long side of the image, and
                    // the short side with the short side. The larger ratio wins so the image
                    // covers both print dimensions. Example: print 1800x1200 and image 1000x1000
                    // give 1.8 and 1.2, so roundRate is 1.8 and the target is 1800x1800.
                    Single resolutionJudgeLarge = (Single)Math.Max(printpixelsize.Width, printpixelsize.Height) / Math.Max(image_W, image_H);
                    Single resolutionJudgeSmall = (Single)Math.Min(printpixelsize.Width, printpixelsize.Height) / Math.Min(image_W, image_H);
                    Single roundRate = Math.Max(resolutionJudgeLarge, resolutionJudgeSmall);
                    Size roundRateSize = new Size();
                    roundRateSize.Height = (Int32)(image_H * roundRate);
                    roundRateSize.Width = (Int32)(image_W * roundRate);
                    // Queries the size limits for the created-template path with a fixed 8u
                    // argument; the returned limits cap the scaled size below.
                    TALMEVEXImgIFCs.T_NKCIMG_LIMITSIZE_INFO LimitSize = TALMEVEXImgIFCs.GetLimitImgSizeInfo(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0], 8u);
                    Double Rate = CalcRoundRateMaxSizeIf(roundRateSize.Width, roundRateSize.Height, LimitSize.MaxWidth, LimitSize.MaxHeight);
                    // A rate below 1.0 shrinks both sides by the same factor, keeping the aspect
                    // ratio. For example, 1800x1800 with a rate of 0.5 becomes 900x900. A rate of
                    // 1.0 or more leaves the size unchanged.
                    if (Rate < 1.0)
                    {
                        roundRateSize.Width = (Int32)(roundRateSize.Width * Rate);
                        roundRateSize.Height = (Int32)(roundRateSize.Height * Rate);
                    }

                    // The filter info starts from initial values, and only the first zoom width
                    // and height are set from the scaled size.
                    InitImgInf(out imgFltInf);
                    imgFltInf.m_VZmWid[0] = roundRateSize.Width;
                    imgFltInf.m_VZmHei[0] = roundRateSize.Height;
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Middle_Level, "onlyChgSize = false");
                    // Null frame info and a zero film code are passed because a template has no
                    // scanned frame behind it.
                    SetCalcCoordinate4PrintValu(image_W, image_H, 0, printInfo, paperInfo, null, 0, out outFittingInf);
                    // A size rate of 1000 and a paper fit of 0 are fixed here before the rotation
                    // and offsets are set.
                    outFittingInf.SizeRate = 1000;
                    outFittingInf.PaperFit = 0;
                    // プリント用紙の縦横寸法と画像寸法の縦横寸法から回転角度を決定する。
                    if ((outFittingInf.InH > outFittingInf.InW && outFittingInf.OutH <= outFittingInf.OutW) || (outFittingInf.InH <= outFittingInf.InW && outFittingInf.OutH > outFittingInf.OutW))
                    {
                        outFittingInf.RotAngle = 90;
                    }
                    else
                    {
                        outFittingInf.RotAngle = 0;
                    }
                    outFittingInf.WBHanbaPix[0] = outFittingInf.WBHanbaPix[1] = outFittingInf.WBHanbaPix[2] = outFittingInf.WBHanbaPix[3] = 0;      // ワイドマージン補正値
                    // The whole input is treated as valid, with no trimming offset, no input
                    // rotation and no feed limit, so the coordinates depend only on sizes and
                    // rotation.
                    outFittingInf.ValidSizeH = outFittingInf.InH;
                    outFittingInf.ValidSizeW = outFittingInf.InW;
                    outFittingInf.TrimOffsetH = 0.0F;   // トリミング移動量
                    outFittingInf.TrimOffsetW = 0.0F;   // トリミング移動量
                    outFittingInf.InputRotAngle = 0;
                    outFittingInf.LimitFeedFlg = 0;    // 画像取込制限

                    // The coordinate calculation fills the native filter structure, which is then
                    // converted into the ICCS filter info form.
                    CalcCoordinate4Print(ref outFittingInf, out TImgFltInf);
                    SetImgFltInf(ref TImgFltInf, out imgFltInf);
                }
                // A new ICCS is built with one command header (command ID 13), one frame
                // parameter, one system-command entry, one image info and one alpha-channel info.
                // Each is added before it is indexed at [0] below.
                iccs = new ICCS();
                iccs.m_VCmdHD.Add(new ZENROTIX.Controller.Common.XMLACC.CmdHD());
                iccs.m_VCmdHD[0].m_FCmdID = 13;
                iccs.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
                iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);
                iccs.m_VFramPara.Add(new FramPara());
                iccs.m_VFramPara[0].m_VSysCom.Add(new SysCom());
                iccs.m_VFramPara[0].m_VSysCom[0].m_VPasLevel.Add(0);  // パスワードレベル
                iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
                iccs.m_VFramPara[0].m_VAlpChInf.Add(new AlpChInf());

                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FilePath);   // 入力側テンプレートパス
                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add(image_W);  // 入力側テンプレート画像幅
                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add(image_H);  // 入力側テンプレート画像高さ
                // The crop rectangle is added in top, left, bottom, right order, derived from the
                // print offsets. Example: a 600-high, 400-wide template with offsets Y=10 and X=20
                // gives 10, 20, 590, 380.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)printInfo.m_FOffset_Position_Y);
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)printInfo.m_FOffset_Position_X);
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)(image_H - printInfo.m_FOffset_Position_Y));
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)(image_W - printInfo.m_FOffset_Position_X));

                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add(4);   // 出力画像ファイル形式の設定(BMP)
                // The output always goes to the created-template path, including in rotate-only
                // mode where the input is its moved temp copy.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0]);   // 変換済み画像パス
                iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add(m_IMAGEQUALITY_MAX);

                String strCFName = "";
                // Any CFName entry is taken out before serialization and put back after
                // CorrectImg, so it is not part of the XML sent to the corrector.
                if (iccs.m_VFramPara[0].m_VCFName.Count > 0)//アライメント用のCFNameの退避
                {
                    strCFName = iccs.m_VFramPara[0].m_VCFName[0];
                    iccs.m_VFramPara[0].m_VCFName.Clear();
                }
                //flt
                Size DstSizeImgFlt = GetIccsDstSizeImgFlt(imgFltInf);
                // Destination width and height come from the filter info chosen above, so they
                // reflect either the scaled size or the computed fitting.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(DstSizeImgFlt.Width);  // 変換済み画像幅
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(DstSizeImgFlt.Height);

                iccs.m_VFramPara[0].m_VImgFltInf.Add(imgFltInf);

                // Edge enhancement and sharpness are disabled (type 0, volume 0) with an edge size
                // of 3 for template output.
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VElgType.Add(0);    // エッジ強調の加減
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VTrnType.Add(0);    // 鮮鋭度エッジの加減
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgVol.Add(0);      // 鮮鋭度エッジの量
                iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgSiz.Add(3);      // 鮮鋭度エッジのサイズ
                #region media変更
                TALMEVEXImgIFCs TALMEVEXInstance = new TALMEVEXImgIFCs();
                Byte[] xmlb;
                String xml;
                // CorrectImg takes the ICCS as an XML string, so the structure is serialized to
                // memory and converted to a string first.
                XmlAccess.XMLStruct2Mem<ICCS>(iccs, out xmlb);
                xml = XmlAccess.XMLMem2String(xmlb);
                bool bool_rtn = TALMEVEXInstance.CorrectImg(xml);
                if (strCFName != "")//アライメント用のCFNameを戻す
                {
                    iccs.m_VFramPara[0].m_VCFName.Add(strCFName);
                }
                // Only rotate-only mode sets strInFile, so only that mode deletes its moved temp
                // copy; this runs before the result is checked.
                if (strInFile != string.Empty)
                {
                    DelTmpFile(strInFile);
                }
                if (bool_rtn == false)
                {
                    // On failure the corrector's last error code is shown as attention 6831. The
                    // method then waits on the shared 6831 semaphore before returning false.
                    Int32 errorCode = TALMEVEXInstance.GetLastError();
                    CtrlCommon.DispErrorAttention(6831u, (UInt32)0, (UInt32)errorCode);
                    commonGlobal.ErrAttn6831Semaphore.WaitOne();
                    return false;
                }
                else
                {
                    return true;
                }
                #endregion

            }
            catch (FileNotFoundException ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "FileNotFoundException : CreateTemplateImage()");
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                // 作業情報フォルダが見つかりません。
                throw new TalmevexException.talmevexImgCreateFileNotFondException();

            }
            catch (DirectoryNotFoundException ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "DirectoryNotFoundException : CreateTemplateImage()");
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                // 作業情報フォルダが見つかりません。
                throw new TalmevexException.talmevexImgCreateFileNotFondException();
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "Exception : CreateTemplateImage()");
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                iccs = new ICCS();
                return false;
            }
        }
        #endregion


        #region フィルム画像補正(メディアプリント)
        /// <summary>
        /// フィルム画像補正(メディアプリント)
        /// </summary>
        /// <param name="mPrintImg">メディアプリント画像作成パラメーター</param>
        /// <param name="printInfo">プリント回数画像パラメーター情報</param>
        /// <param name="pieceInfo">コマ情報情報</param>
        /// <param name="paperInfo">用紙サイズ情報</param>
        /// <param name="config">環境情報</param>
        /// <param name="PProfile">プリンタプロファイル情報</param>
        /// <param name="IsThumbnail">true 入力画像はサムネイルです、false 入力画像はサムネイルではありません。</param>
        /// <param name="image_H">メディア画像高さ</param>
        /// <param name="image_W">メディア画像幅</param>
        /// <param name="plgInHdl">PlugInハンドル</param>
        /// <param name="IsPictureCD">true PictureCD、false 印刷</param>
        /// <param name="IsVol6">true Vol6、false Vol6以下</param>
        /// <returns>true：成功 / false：失敗​</returns>
        public static bool ExecCorrectPrintImageMedia(M_CREATE_PRINTIMAGE_INFO mPrintImg, Print_Info printInfo, Piece_Info pieceInfo, Paper_Info paperInfo, CONFIGXML config, PRINTERPROFILEINFOXML PProfile, bool IsThumbnail,
                                                      out Int32 image_H, out Int32 image_W, IntPtr plgInHdl, bool IsPictureCD, bool IsVol6)
        {
            // Outputs are zeroed first so every return and throw path leaves defined sizes.
            image_H = 0;
            image_W = 0;
            Frame_Info frameInfo = GetFrameInfo(printInfo);
            Created_Image crt_Img = new Created_Image();
            // crt_Img refers to the first created image; the thumbnail path edit below is made
            // through it.
            crt_Img = printInfo.m_VCreated_Image[0];
            T_OUTFITTING_INFO outFittingInf = new T_OUTFITTING_INFO();
            tagT_IMGFLTINF TImgFltInf = new tagT_IMGFLTINF();

            // strOutFile and strOutFileForJpgConvert stay empty unless the destination is BMP. A
            // non-empty strOutFileForJpgConvert later switches on the JPEG save and the plug-in
            // write.
            string strOutFile = string.Empty;        //JPEG変換(NKCIFs TalmevexCorrectImg)出力画像パス
            string strOutFileForJpgConvert = string.Empty;
            string dstImagePath = string.Empty; //ICCSへのXMLハンド用出力先画像ファイル。

            // A frame with entries in the first frame's m_VWG_None_Image_Info list is not
            // processed. The method returns true with the full-scan size as the output size.
            if (printInfo.m_VCreated_Image.Count > 0)
            {
                if (printInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    if (printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VWG_None_Image_Info.Count > 0)
                    {
                        image_H = (Int32)printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                        image_W = (Int32)printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                        CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Middle_Level, "[PRINT IMAGE MEDIA]  非静止画コマのため画像作成は行いません");
                        return true;
                    }
                }
            }

            //スキャニング情報より回転角度の算出
            Int32 rotAngle = Rotation_CalcAngle_Scan(frameInfo.m_VGui_Info[0].m_VOutPJPCoordRot[0],
                                                     (Int32)frameInfo.m_FOriginal_Image_Source.m_VRotation_Angle[0],
                                                     (Int32)frameInfo.m_VGui_Info[0].m_Vrotate[0]);
            // Any exception from the coordinate calculation is logged and rethrown as the
            // create-image exception, so nothing past this block runs with partial fitting data.
            try
            {//座標計算処理
                // The input size is the full-scan size for film prints. For thumbnail prints it is
                // the thumbnail size, or the full-scan size when there is no thumbnail path.
                Int32 image_H_Org = 0;
                Int32 image_W_Org = 0;
                if (IsThumbnail == false)   // フィルムプリント
                {
                    image_H_Org = (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                    image_W_Org = (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                }
                else  // サムネイルプリント
                {
                    if (frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count == 0)
                    {   
                        // サムネイルが無い場合はフルスキャンで任意倍率をかけて作成する
                        image_H_Org = (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                        image_W_Org = (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                    }
                    else
                    {
                        image_H_Org = (Int32)frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                        image_W_Org = (Int32)frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                    }
                }
                // The scanned film code is used only when the input media has a film attribute;
                // otherwise 0 is passed.
                UInt32 imFlmCode = 0;   // COMPファイルのDX検出結果 
                if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                {
                    imFlmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                }

                if (IsThumbnail == false)
                {
                    // Full-scan input uses the print-image preset with the requested print size.
                    // The valid area, rotation, trimming, input rotation and feed limit are then
                    // overwritten from the frame before the coordinates are computed.
                    SetCalcCoordinate4PrintImgValue(image_W_Org, image_H_Org, (int)PJPComm.CCD.FALSE, printInfo, paperInfo, frameInfo, imFlmCode, out outFittingInf, mPrintImg.PrnSize_W, mPrintImg.PrnSize_H);

                    outFittingInf.ValidSizeW = (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];      //入力画像有効サイズ幅 ：[フルスキャン画像]有効領域画素数（幅）
                    outFittingInf.ValidSizeH = (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];      //入力画像有効サイズ高さ ：[フルスキャン画像]有効領域画素数（高さ）

                    outFittingInf.RotAngle = ClacAngle(pieceInfo, frameInfo, outFittingInf, false, false);	// 回転角度

                    // Trim offsets are stored as fractions of the thumbnail size, even for
                    // full-scan input. Example: an offset width of 30 on a 300-wide thumbnail
                    // gives 0.1.
                    outFittingInf.TrimOffsetW = (Double)frameInfo.m_VGui_Info[0].m_VOffsetWidth[0] /
                                                (Double)frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];   //トリミング移動量（横方向）
                    outFittingInf.TrimOffsetH = (Double)frameInfo.m_VGui_Info[0].m_VOffsetHeight[0] /
                                                (Double)frameInfo.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];	//トリミング移動量（縦方向）
                    outFittingInf.InputRotAngle = (Int32)frameInfo.m_FOriginal_Image_Source.m_VRotation_Angle[0];			  //入力画像回転角度
                    // The enlarge rotation from the GUI info is added to the source rotation and
                    // wrapped to 0..359. Example: 270 + 180 = 450 gives 90.
                    outFittingInf.InputRotAngle = (outFittingInf.InputRotAngle + (Int32)GetEnlargeRotate(frameInfo.m_VGui_Info[0])) % 360;
                    VarietyFit.CSize outsize;
                    // When the fit scale calculation for the paper area fails, the feed limit flag
                    // is turned on; success turns it off.
                    if (VarietyFit.ExecVarietyFitIF(printInfo, paperInfo, out outsize, (Int32)VarietyFit.enumOutputArea.OUTPUT_PAPER) == true)
                    {
                        // フィット変倍率計算OK
                        outFittingInf.LimitFeedFlg = (Int32)VarietyFit.enumFlags.OFF;               // 画像取込制限 0000 over 65535, x>10000 
                    }
                    else
                    {
                        // フィット変倍率の計算NG(フィット無し⇒等倍とするため取込制限)
                        outFittingInf.LimitFeedFlg = (Int32)VarietyFit.enumFlags.ON;               // 画像取込制限0000 over 65535 
                    }

                    DoCalcCoodinate(pieceInfo, IsThumbnail, false, frameInfo, rotAngle, ref outFittingInf, ref TImgFltInf);
                }
                else
                {
                    // Thumbnail input takes the media preset path with the print size and no extra
                    // overrides before the same coordinate calculation.
                    SetCalcCoordinateMediaValue(image_W_Org, image_H_Org, (int)PJPComm.CCD.FALSE, mPrintImg.PrnSize_W, mPrintImg.PrnSize_H,
                                                           frameInfo, out outFittingInf, IsThumbnail);

                    DoCalcCoodinate(pieceInfo, IsThumbnail, false, frameInfo, rotAngle, ref outFittingInf, ref TImgFltInf);
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "[PRINT IMAGE MEDIA]  Exception : ExecCorrectPrintImageMedia()  CalcCoodinate");
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);

                throw new TalmevexException.talmevexCreateImageException("[PRINT IMAGE MEDIA]  ExecCorrectImage()_1");
            }

            //画角取り込み(ICCSXML入力側)
            try
            {
                // ICCSのNo6～7の設定
                string iccsPath = System.IO.Path.GetFullPath(SetICCSNo6_7(frameInfo, (pieceInfo.m_VInput_Media_Type.Count > 0 ? pieceInfo.m_VInput_Media_Type[0] : null), TImgFltInf, false, false));
                // 画角取り込み(ICCSXML入力側)
                ICCS iccs = frameInfo.m_VGui_Info[0].m_VICCS[0];
                // The frame's stored ICCS is taken and filled with the input image info.
                // SetICCSNo6_7 has already written a file from the filter info, and that file is
                // reloaded into the frame after Revisionprocess.
                GetInputImageInfo(IsThumbnail, frameInfo, ref iccs);

                // The crop rectangle uses the source height and width already in the ICCS. The
                // values go in top, left, bottom, right order, with the bottom and right sides
                // being size minus offset.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)printInfo.m_FOffset_Position_Y);	// 元画像切り出し情報：上辺
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)printInfo.m_FOffset_Position_X);	// 元画像切り出し情報：左辺
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)(iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei[0] - printInfo.m_FOffset_Position_Y));
                iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((Int32)(iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid[0] - printInfo.m_FOffset_Position_X));

                if (IsThumbnail == false)
                {
                    dstImagePath = crt_Img.m_FCreated_Image_Path;
                }
                else
                {
                    // The thumbnail destination at index 1 is renamed to a .jpg extension and
                    // written back to the created image, so callers see the new path.
                    crt_Img.m_VCreated_Thumbnail_Path[1] = Path.ChangeExtension(crt_Img.m_VCreated_Thumbnail_Path[1], ".jpg");
                    dstImagePath = crt_Img.m_VCreated_Thumbnail_Path[1];
                }



                TALMEVEXImgIFCs.EKindExt ImageExt = TALMEVEXImgIFCs.GetImgExtKind(dstImagePath);
                // For a BMP destination the corrector writes to a temporary file instead. The
                // original BMP path is kept in strOutFile as the final target for the save and
                // plug-in steps after correction.
                if (ImageExt == TALMEVEXImgIFCs.EKindExt.EK_BMP)
                {
                    strOutFile = string.Copy(dstImagePath);
                    strOutFileForJpgConvert = Path.GetFullPath(CreateTmpFilePath(".bmp"));//bmp
                    Path.ChangeExtension(strOutFileForJpgConvert, ".jpg");
                    dstImagePath = strOutFileForJpgConvert;
                }

                // The destination is added as a full path; the ICCS is assumed not to already hold
                // a destination entry.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(Path.GetFullPath(dstImagePath));

                // Each switch is set to 0 in place when an entry exists and added otherwise, so
                // every flag ends with a first entry of 0.
                if (IsThumbnail) //サムネイルはフルスキャンを拡大してるので、再度赤目 MF CFを行わない
                {
                    if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW.Count > 0)
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW[0] = (Int32)0;
                    else
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW.Add((Int32)0);

                    if (iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Count > 0)
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg[0] = (Int32)0;
                    else
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Add((Int32)0);

                    if (iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Count > 0)
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg[0] = (Int32)0;
                    else
                        iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Add((Int32)0);

                    if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW.Count > 0)
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW[0] = (Int32)0;
                    else
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW.Add((Int32)0);

                    if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW.Count > 0)
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW[0] = (Int32)0;
                    else
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW.Add((Int32)0);

                    if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW.Count > 0)
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW[0] = (Int32)0;
                    else
                        iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW.Add((Int32)0);

                }
                #region 余白補正(メディア)
                // The blank colour must hold R, G, B. With three or more entries the first three
                // are overwritten and any extras stay; with fewer the list is rebuilt with exactly
                // three.
                if (iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Count >= 3)
                {
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[0] = (Int32)printInfo.m_VSpace_Color_R[0];
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[1] = (Int32)printInfo.m_VSpace_Color_G[0];
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[2] = (Int32)printInfo.m_VSpace_Color_B[0];
                }
                else
                {
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Clear();
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((Int32)printInfo.m_VSpace_Color_R[0]);
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((Int32)printInfo.m_VSpace_Color_G[0]);
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((Int32)printInfo.m_VSpace_Color_B[0]);
                }
                #endregion 余白補正(メディア)

                // 座標出力座標
                Int32 image_W_Crt = iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid[0];    //メディア画像幅
                // The output sizes are read from the ICCS destination size before colour
                // processing and passed out through image_H and image_W.
                Int32 image_H_Crt = iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei[0];    //メディア画像高さ

                //メディア画像サイズの保存
                image_H = image_H_Crt;
                image_W = image_W_Crt;


                #region 色処理実行(メディア)
                // sCmsName stays empty unless the media output colour space is fixed (1) and the
                // working space is AdobeRGB. An empty name is passed to DoCms4Print as-is.
                string sCmsName = string.Empty; // Media出力が固定かつAdobeRGB作業色空間の場合にAdobe→sRGB用CmsDataファイル名を取る

                if (mPrintImg.ConfigStruct.m_FImgProcParam_Settings.m_FColor_Management.m_FMediaOutColorSpaceSetting == (UInt32)1 &&  // Media出力色空間=1:固定
                    frameInfo.m_VWorkColorSpac[0] == (UInt32)NKCIMGComm.TALMEVEX_MEDIA_COL_SPACEN.TALMEVEX_MEDIA_COL_SPACEN_ADOBE_RGB) // CMS有り
                {
                    // AdobeRGB→sRGB
                    sCmsName = CmsData.GetWorkCmsName(0);
                    // A missing CMS data file is only logged; processing continues without the
                    // lookup.
                    if (sCmsName == string.Empty) // CMSデータファイルが見つからない
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Middle_Level, "[PRINT IMAGE MEDIA]  CMSデータファイル(AdobeRGB ⇒ sRGB)が存在しない!!CMS変換は行わない");
                    }
                }

                DoCms4Print(iccs, sCmsName);
                #endregion 色処理実行(メディア)

                #region 画像倍率設定(メディア)
                // The full-scan width magnification goes to DigMagH and the height magnification
                // to DigMagV. Each replaces any existing value only when the source has one.
                if (frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_W.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_W[0]);
                }
                if (frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_H.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_H[0]);
                }
                #endregion 画像倍率設定(メディア)

                #region 画像 bpc 設定(メディア)
                // The destination bit depth is replaced only when the created image specifies one;
                // otherwise the ICCS value is left as it is.
                if (crt_Img.m_VCreated_Image_Bpc.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add((Int32)crt_Img.m_VCreated_Image_Bpc[0]);
                }

                #endregion 画像 bpc 設定(メディア)

                // 最終的に処理したICCSパラメータをframe構造体に戻す
                Boolean Func_Result = Revisionprocess(iccs, rotAngle, frameInfo, printInfo);
                // The ICCS is reloaded from the file written by SetICCSNo6_7 and replaces the
                // frame's ICCS list. The file is then deleted, so it exists only for the duration
                // of this call.
                XmlAccess.XMLFile2Struct<ICCS>(iccsPath, out iccs);
                frameInfo.m_VGui_Info[0].m_VICCS.Clear();
                frameInfo.m_VGui_Info[0].m_VICCS.Add(iccs);
                System.IO.File.Delete(iccsPath);

                // For BMP destinations the temporary output is loaded and saved to the original
                // destination in JPEG format; the plug-in write below targets the same path.
                if (strOutFileForJpgConvert != string.Empty)
                {
                    Bitmap BU = new Bitmap(strOutFileForJpgConvert);
                    BU.Save(strOutFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                    BU.Dispose();
                }
                // The revision result is checked only after the ICCS reload and the JPEG save. A
                // false result throws, and the catch below logs it and throws again with the same
                // message.
                if (Func_Result == false)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level,"[PRINT IMAGE MEDIA]  Correct Image Parameter Error");
                	throw new TalmevexException.talmevexCreateImageException("[PRINT IMAGE MEDIA]  ExecCorrectImage()_1");
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "[PRINT IMAGE MEDIA]  Exception : ExecCorrectPrintImageMedia()");
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);

                throw new TalmevexException.talmevexCreateImageException("[PRINT IMAGE MEDIA]  ExecCorrectImage()_1");
            }

            //Jpeg変換(ccdをtif,jpgなどに変換)
            try
            {
                // This block only runs for BMP destinations; other destinations return true
                // directly.
                if (strOutFileForJpgConvert != string.Empty)
                {
                    OutImagePlugIn OutApiPlug = new OutImagePlugIn();
                    T_PLUGIN_WRITE_ARG Arg = new T_PLUGIN_WRITE_ARG();
                    Arg.Hdl = plgInHdl;
                    Arg.InImgPath = dstImagePath;
                    Arg.OutImgPath = strOutFile;
                    // Thumbnails always use the maximum image quality; full images use the quality
                    // requested in the print parameters.
                    if (IsThumbnail)
                    {
                        Arg.Quality = (UInt32)m_IMAGEQUALITY_MAX;
                    }
                    else
                    {
                        Arg.Quality = (UInt32)mPrintImg.Quality;
                    }
                    // The first EXIF record of the source is passed when one exists; otherwise
                    // null is passed.
                    if (frameInfo.m_FOriginal_Image_Source.m_VEXIF_Info.Count > 0)
                    {
                        Arg.ExifInf.ExifInfo = frameInfo.m_FOriginal_Image_Source.m_VEXIF_Info[0];
                    }
                    else
                    {
                        Arg.ExifInf.ExifInfo = null;
                    }
                    Arg.ExifInf.FilmCM = GetFilmCM(pieceInfo, (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0], (Int32)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0]);
                    Arg.ExifInf.FilmSize = GetFilmSize(pieceInfo);
                    Arg.ExifInf.IsPictureCD = IsPictureCD;
                    Arg.ExifInf.IsPictureCDAfter6 = IsVol6;
                    Arg.ExifInf.IsThumb = IsThumbnail;
                    Arg.ExifInf.KomaNo = (UInt16)frameInfo.m_VFrame_No_InOrder[0];
                    Arg.ExifInf.Orientation = (Int32)frameInfo.m_VGui_Info[0].m_VTopBottomInf[0];
                    Arg.ExifInf.OutSize.Width = image_W;
                    Arg.ExifInf.OutSize.Height = image_H;
                    // The EXIF colour space is 1 only when the media output is fixed to sRGB
                    // (setting 0) and the working space is AdobeRGB. Otherwise 0 is written.
                    if (mPrintImg.ConfigStruct.m_FImgProcParam_Settings.m_FColor_Management.m_FMediaOutColorSpaceSetting == (UInt32)0 && //sRGB固定
                        frameInfo.m_VWorkColorSpac[0] == (UInt32)NKCIMGComm.TALMEVEX_MEDIA_COL_SPACEN.TALMEVEX_MEDIA_COL_SPACEN_ADOBE_RGB)
                    {
                        Arg.ExifInf.ColorSpace = 1; //Exif情報に記録するのは規格から機種と生成した処理系に依存する情報で色空間」は1 = sRGB、65535 = Uncalibrated
                    }
                    else
                    {
                        Arg.ExifInf.ColorSpace = 0;
                    }
                    string ErrorMsg;
                    Int32 ret = OutApiPlug.WriteImage(ref Arg);
                    // The temporary input is deleted right after the write, before the return code
                    // is checked, so it is gone even on failure.
                    DelTmpFile(dstImagePath);

                    // Any return other than no-error logs both paths and which files are missing,
                    // then throws. The catch below turns it into the general create-image
                    // exception.
                    if (ret != (Int32)COLLECT_PLGRtn.PLGRTN_NOERR)
                    {
                        ErrorMsg = "PlugInによる画像出力(BMP⇒JPEG失敗) ErrorCode = " + ret;
                        CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ErrorMsg);
                        ErrorMsg = "In画像Path=" + Arg.InImgPath + ",Out画像Path=" + Arg.OutImgPath;
                        CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ErrorMsg);
                        if (!File.Exists(Arg.InImgPath))
                        {
                            ErrorMsg = "In画像が存在しない Path=" + Arg.InImgPath;
                            CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ErrorMsg);
                        }
                        if (!File.Exists(Arg.OutImgPath))
                        {
                            ErrorMsg = "Out画像が存在しない Path=" + Arg.OutImgPath;
                            CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ErrorMsg);
                        }
                        throw new TalmevexException.talmevexCreateImageException("[PRINT IMAGE MEDIA]  ExecCorrectImageMedia()_3");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, "[PRINT IMAGE MEDIA]  Exception : ExecCorrectPrintImageMedia()  JPEG Transformation");
                CCommonLog.outimageCreateLog.LogToMemory(DebugLevel.Min_Level, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);

                throw new TalmevexException.talmevexCreateImageException("[PRINT IMAGE MEDIA]  ExecCorrectImage()_1");
            }
        }
        #endregion フィルム画像補正(メディアプリント)

    }
}
