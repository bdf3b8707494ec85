/*
 * Builds output image files from scanned frames for a print job and for media output. The EZLab
 * path adds the source path, crop rectangle, destination path, background colour and quality to
 * the frame's existing ICCS structure. It then applies colour management and an optional revision
 * step, and finally replaces the frame's ICCS with one read back from a generated XML file. The
 * media path picks full-scan or thumbnail input and computes trimming geometry that is rounded
 * against size limits. It then creates the image, optionally turns portrait photo-book images
 * through 32-bit BMP steps, and hands user-extension outputs to a plug-in. Private helpers reset
 * ICCS sub-lists, copy trimming results into ICCS, choose input image data and pick command 6 or
 * 7.
 */
using System;
using System.IO;
using System.Drawing;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.TALMEVEXImgIFCs;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 画像成果物（通常系・画像メディア系）作成クラス表
    /// </summary>
    public static partial class Collect
    {
        #region EZLab専用の画像成果物（通常系）作成

        /// <summary>
        /// 画像成果物（通常系）作成
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="paperInfo"></param>
        /// <param name="pieceInfo"></param>
        /// <param name="printerInfo"></param>
        /// <param name="configInfo"></param>
        /// <param name="PProfile"></param>
        /// <param name="ImageQuality"></param>
        /// <param name="isMicroRotate">顕微画像用　回転フラグ</param>
        /// <param name="pchSettings"></param>
        /// <returns></returns>
        public static bool ExecCorrectImage_EZLab(Print_Info printInfo,Paper_Info paperInfo, Piece_Info pieceInfo, Printers_Info printerInfo,CONFIGXML configInfo,
            PRINTERPROFILEINFOXML PProfile, uint ImageQuality, bool isMicroRotate, PrintCH_Settings pchSettings)
        {
            //スキャン画像情報取得
            Created_Image createdImage = printInfo.m_VCreated_Image[0];

            //画像フレーム情報取得
            Frame_Info frameInfo = GetFrameInfo(printInfo);
            // The scan rotation is combined from the GUI output coordinate rotation, the original
            // source rotation and the GUI rotate value; in this method it is only consumed by
            // Revisionprocess further down.
            int imageInputRotAngle = Rotation_CalcAngle_Scan(frameInfo.m_VGui_Info[0].m_VOutPJPCoordRot[0],
                                       (int)frameInfo.m_FOriginal_Image_Source.m_VRotation_Angle[0],
                                       (int)frameInfo.m_VGui_Info[0].m_Vrotate[0]);

            //ICCS基準となる画像情報の作成。
            T_IMGFITINPTRIM_ARG InpTrimReqCreate = new T_IMGFITINPTRIM_ARG();
            // SetCoordinateCalcParam replaces InpTrimReqCreate through its out parameter, so the
            // instance created just above is not the one passed on; the input-trim-only
            // calculation then fills TImgFltInf from it.
            tagT_IMGFLTINF TImgFltInf = new tagT_IMGFLTINF();
            SetCoordinateCalcParam(frameInfo, out InpTrimReqCreate);
            CalcCoordinate4Print_InpTrimOnly(ref InpTrimReqCreate, out TImgFltInf);
            tagT_IMGFLTINF TImgFltInfR = new tagT_IMGFLTINF();
            // Size limits for the EZLab case are fetched without a path or bit depth, unlike the
            // media path, which derives them from the destination file.
            T_LIMITSIZE_INFO LimitInfo = GetLimitSizeICCS_EZLab();

            // Only the rounded copy TImgFltInfR is passed on to build the ICCS file; the raw
            // TImgFltInf is not used after this.
            RoundCalcCoordinate(ref TImgFltInf, out TImgFltInfR, LimitInfo, true);

            // Returns the path of an ICCS file that is read back and deleted at the end of this
            // method; the media type argument becomes null when the piece has no input media type
            // entries.
            string iccsCreateImgPath = SetICCSNo6_7(frameInfo,
                                        pieceInfo.m_VInput_Media_Type.Count > 0 ? pieceInfo.m_VInput_Media_Type[0] : null,
                                        TImgFltInfR, 
                                        false, false);

            //ICCSの設定(N11に固有の画像情報を追加)。
            //ICCSの取得確定
            ICCS tICCS = frameInfo.m_VGui_Info[0].m_VICCS[0];
            // These Add calls append to the lists of the frame's current ICCS; the height and
            // width read back with [0] for the crop rectangle are the first entries of those
            // lists.
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]);
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]);

            //切出し位置：　矩形 : 左上X/左上Y/右下X/右下Y
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)printInfo.m_FOffset_Position_Y);
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)printInfo.m_FOffset_Position_X);
            // The rectangle entries go in as offset Y, offset X, source height minus Y, source
            // width minus X, so the crop is inset equally on opposite sides; for example a 4000
            // wide, 3000 high source with X=100 and Y=50 gives 50, 100, 2950, 3900.
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)(tICCS.m_VFramPara[0].m_VImgInf[0].m_VSrcHei[0] - printInfo.m_FOffset_Position_Y));
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add((int)(tICCS.m_VFramPara[0].m_VImgInf[0].m_VSrcWid[0] - printInfo.m_FOffset_Position_X));

            //出力先の画像ファイルパス
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(createdImage.m_FCreated_Image_Path);

            //色矩形の色情報
            tICCS.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Clear();
            // The background colour list is cleared first so it holds exactly three values, red,
            // green and blue, taken from the first entry of each print colour list.
            tICCS.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((int)printInfo.m_VSpace_Color_R[0]);
            tICCS.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((int)printInfo.m_VSpace_Color_G[0]);
            tICCS.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add((int)printInfo.m_VSpace_Color_B[0]);

            // For the microscope rotation case the destination channel is forced to GRAY1, adding
            // the first entry when the list is empty and overwriting it otherwise.
            if (isMicroRotate)
            {
                // 顕微画像用
                if (tICCS.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Count == 0)
                {
                    tICCS.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add((int)IMGFORMAT_SAVE.GRAY1);
                }
                else
                {
                    tICCS.m_VFramPara[0].m_VImgInf[0].m_VDstCh[0] = (int)IMGFORMAT_SAVE.GRAY1;
                }
            }

            // bRet only becomes false when the revision step below runs and reports failure.
            bool bRet = true;

            // The CMS data file is chosen from the printer, paper and the frame's working colour
            // space; it is applied to tICCS next and deleted before the method ends.
            CmsData cmsData = new CmsData(PProfile);
            string cmsdataPath = cmsData.GetPrintCmsDataPath(printerInfo, paperInfo, GetWorkColorSpace(frameInfo.m_VWorkColorSpac[0]), null, null);


            // Colour management is applied with tICCS before the digital magnification and quality
            // fields below are changed.
            DoCms4Print(tICCS, cmsdataPath);

            //plug-inに渡す情報を作る
            if (frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_W.Count > 0)
            {
                // The horizontal magnification list takes the source's W value and the vertical
                // one takes the H value; each list is replaced only when the source provides a
                // value, otherwise its prior content stays.
                tICCS.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Clear();
                tICCS.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_W[0]);
            }

            if (frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_H.Count > 0)
            {
                tICCS.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Clear();
                tICCS.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Add(frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_DigMag_H[0]);
            }

            //CMSなし
            tICCS.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW[0] = 0;//03-01-10 SPEC-0001 メモリ参照対応

            // Quality is assigned through the indexer, so the first quality entry must already
            // exist in the ICCS.
            tICCS.m_VFramPara[0].m_VImgInf[0].m_VQlt[0] = (int)ImageQuality;

            //取得確定
            if (configInfo.m_VEZLab_Settings.Count > 0 && configInfo.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsApplySpPCB == 0)
            {
                // The revision step runs only when EZLab settings exist and the special PCB switch
                // is 0; in every other case bRet stays true.
                bRet = Revisionprocess(tICCS, imageInputRotAngle, frameInfo, printInfo);
            }

            //ICCSの作成：サムネイル、あるいは全画面スキャン
            ICCS iccsCreateImg;
            // The ICCS written by SetICCSNo6_7 is loaded here; after the next two lines the
            // frame's ICCS list holds only this loaded structure, and tICCS is no longer in it.
            XmlAccess.XMLFile2Struct<ICCS>(iccsCreateImgPath, out iccsCreateImg);
            
            //元々のICCSを上書きして修正をかける
            frameInfo.m_VGui_Info[0].m_VICCS.Clear();
            frameInfo.m_VGui_Info[0].m_VICCS.Add(iccsCreateImg);

            // Both temporary files, the ICCS file and the CMS data file, are removed before the
            // failure check, so they are cleaned up even when the revision step failed.
            File.Delete(iccsCreateImgPath);

            CmsData.DelCmsDataFile(printerInfo, cmsdataPath);

            if (!bRet)
            {
                //Log Create
                CCommonLog.outimageCreateLog.LogToMemory(LogLevel.INFO, "Correct Image Parameter Error");
                // Failure is reported by exception rather than by return value, so a normal return
                // is always true.
                throw new talmevexCreateImageException("ExecCorrectImage()_1");
            }

            return true;
        }

        /// <summary>
        /// センサー画像取得向きの計算
        /// </summary>
        /// <param name="R90_P2R"></param>
        /// <param name="TopBottom"></param>
        /// <param name="R90_1Koma"></param>
        /// <param name="R180_Pjp"></param>
        /// <returns></returns>
        public static int GetAngle4MediaOut_EZLab(int R90_P2R, int TopBottom, int R90_1Koma, int R180_Pjp)
        {
            // The angle is built as TOP orientation, plus frame rotation, plus optional 180, plus
            // the P2R view correction, then reduced modulo 360.
            int angle = 0;

            // TopBottom values 0 to 3 map to 0, 270, 180 and 90 degrees; any other value leaves
            // the angle at 0.
            switch (TopBottom)
            {
                case 0:
                    {
                        angle = 0;
                        break;
                    }
                case 1:
                    {
                        angle = 270;
                        break;
                    }
                case 2:
                    {
                        angle = 180;
                        break;
                    }
                case 3:
                    {
                        angle = 90;
                        break;
                    }
                default:
                    break;
            }

            //８１６コマからみて、上記で計算したTOP上を表す回転角度を求める
            angle += R90_1Koma;

            // Any non-zero R180_Pjp adds half a turn regardless of its actual value.
            if (R180_Pjp != 0) { angle += 180; }

            //コマをP2R側から見た回転角と同じになるよう、90値の反対側に回転させる。
            int angleP2RWiev = 360 - R90_P2R;
            // Adding 360 minus R90_P2R turns the angle the other way by R90_P2R; for example
            // TopBottom 1 (270), R90_1Koma 90, R180_Pjp 1 and R90_P2R 90 give 270+90+180+270 =
            // 810, and 810 % 360 = 90.
            angle += angleP2RWiev;

            // The result lies in 0 to 359 only while the sum is non-negative; a negative sum would
            // give a negative remainder.
            return angle % 360;
        }

        /// <summary>
        /// 座標計算DLLパラメーターを作る(印刷指定はあるがU2250-1はスルー)
        /// </summary>
        /// <param name="FrameInf"></param>
        /// <param name="InpTrmReq"></param>
        /// <returns></returns>
        public static bool SetCoordinateCalcParam( Frame_Info FrameInf, out T_IMGFITINPTRIM_ARG InpTrmReq )
        {
            // Returns false only if reading the frame data throws; the error is logged and not
            // rethrown.
            bool brtn = true;

            // The out parameter is assigned before the try block, so the caller always receives a
            // struct, partly filled if an exception stops the copying midway.
            InpTrmReq = new T_IMGFITINPTRIM_ARG();

            try
            {
                // Full and valid sizes come from the first full-scan entries; any missing entry
                // throws and takes the catch path.
                InpTrmReq.SrcSize_W = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                InpTrmReq.SrcSize_H = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];

                InpTrmReq.ValidSize_H = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
                InpTrmReq.ValidSize_W = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];

                //センサー画像の回転角度
                InpTrmReq.InputRotAngle = (int)FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle[0];

                // The enlarge rotation from the GUI info is added to the sensor rotation, and the
                // sum is reduced modulo 360; for example 270 plus 180 becomes 450 and then 90.
                InpTrmReq.InputRotAngle += (int)GetEnlargeRotate(FrameInf.m_VGui_Info[0]);

                InpTrmReq.InputRotAngle = InpTrmReq.InputRotAngle % 360;

                //出力画像と切り出し矩形の縦横比-->IccとUIのオフセット量の差
                InpTrmReq.TrimOffsetW = FrameInf.m_VGui_Info[0].m_VOffsetWidth[0] / (double)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                // Trim offsets are expressed as fractions of the thumbnail size; for example a GUI
                // offset width of 32 on a 640 pixel wide thumbnail gives 0.05.
                InpTrmReq.TrimOffsetH = FrameInf.m_VGui_Info[0].m_VOffsetHeight[0] / (double)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];

                // With no special adjustment file name the request gets null; otherwise the first
                // name is copied.
                if (FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName.Count == 0)
                {
                    InpTrmReq.SpAdjFileName = null;
                }
                else
                {
                    InpTrmReq.SpAdjFileName = string.Copy(FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                }
            }
            catch (Exception exp)
            {
                //03-01-06 SPEC-3289 デバッグ状態での、致命的なエラー流出時の保持対応
                CCommonLog.outimageCreateLog.LogToMemory(LogLevel.INFO, "Exception : SetCoordinateCalcParam()");
                CCommonLog.outimageCreateLog.LogToMemory(LogLevel.INFO, exp.Message + " : " + exp.GetType());
                //ログ出力
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exp.StackTrace);
                // Message, exception type and stack trace have already been logged at this point;
                // the caller sees only the false result.
                brtn = false;
            }

            return brtn;
        }


        /// <summary>
        /// N20に出力する形式で画像を作成する。
        /// </summary>
        /// <param name="Src32BmpPath">変更元の画像パス</param>
        /// <param name="DstImgPath">変更先の画像パス</param>
        /// <param name="BkColor">余白色</param>
        /// <param name="Quality">JPEGの品質（０～１００）</param>
        /// <param name="Request">切り出し要求情報</param>
        /// <returns>
        /// true : 成功 false : 失敗
        /// </returns>
        public static bool CreateOutImageInEZC(string Src32BmpPath, string DstImgPath, T_RGBQUAD BkColor, int Quality, ref T_IMGFCROP_ARG Request)
        {
            bool bRet = true;
            tagT_IMGFLTINF TImgFltInf = new tagT_IMGFLTINF();
            // Size limits are derived from the destination path with a fixed 8 bits per channel
            // before the crop coordinates are calculated against them.
            T_LIMITSIZE_INFO LimitInfo = GetLimitSizeICCS_Rev2(DstImgPath, 8u);

            //切り出し位置計算
            CalcCoordinate4PrintImageEZLab(ref Request, LimitInfo, out TImgFltInf);

            //一時ファイルパス作成
            string DstTempPath = CreateTmpFilePath(".bmp");

            //全情報設定
            ImgFltInf tImgFlt = new ImgFltInf();
            // Each of the three trimming rectangles has four values, copied in order into its own
            // list; zoom size, background RGB and rotation degree follow as single entries.
            for (int i = 0; i < 4; i++)
            {
                tImgFlt.m_VTrmRct1.Add(TImgFltInf.TrmRect[i]);
                tImgFlt.m_VTrmRct2.Add(TImgFltInf.TrmRect2[i]);
                tImgFlt.m_VTrmRct3.Add(TImgFltInf.TrmRect3[i]);
            }
            tImgFlt.m_VZmHei.Add(TImgFltInf.OutHei);
            tImgFlt.m_VZmWid.Add(TImgFltInf.OutWid);
            tImgFlt.m_VBlkCol.Add((int)BkColor.red);
            tImgFlt.m_VBlkCol.Add((int)BkColor.green);
            tImgFlt.m_VBlkCol.Add((int)BkColor.blue);
            tImgFlt.m_VDeg.Add(TImgFltInf.Deg);

            //BMPの切り出し処理
            bRet = Do32BmpEnlarge(Src32BmpPath, DstTempPath, tImgFlt);
            // The enlarge step writes into a temporary BMP; on failure the method returns at once
            // without the format conversion.
            if (bRet == false)
            {
                CCommonLog.outimageCreateLog.LogToMemory(LogLevel.INFO, "CreateOutImageInEZC() 32Bit Bmp Enlarge Failure");
                return false;
            }

            //一時ファイルに対して拡張子の変更処理
            bRet = DoExtChangeIf(DstTempPath, DstImgPath, Quality);
            // A failed format conversion is only logged here; the temporary file is still deleted
            // and false is returned.
            if (bRet == false)
            {
                CCommonLog.outimageCreateLog.LogToMemory(LogLevel.INFO, "CreateOutImageInEZC() Extention Change Failure");
            }

            //一時ファイルの後始末
            DelTmpFile(DstTempPath);

            return bRet;
        }

        #endregion 

        /// <summary>
        /// 画像成果物（画像メディア系）作成
        /// </summary>
        /// <param name="createImage_Info">メディア画像情報</param>
        /// <param name="saveImage"></param>
        /// <param name="pieceInfo"></param>
        /// <param name="thmJudge"></param>
        /// <param name="outImageH"></param>
        /// <param name="outImageW"></param>
        /// <param name="plgInIfHdl"></param>
        /// <param name="IsOutPicCD"></param>
        /// <param name="IsVol6AfterPicCD"></param>
        /// <returns></returns>
        public static bool ExecCorrectImageMedia(M_CREATEIMAGE_INFO createImage_Info, SaveImage_Info saveImage, Piece_Info pieceInfo, bool thmJudge, out int outImageH, out int outImageW, IntPtr plgInIfHdl, bool IsOutPicCD, bool IsVol6AfterPicCD)
        {
            //メディア出力の制作物の場合、trueをセットする。
            //ただしフィーチャー盤の場合のみ。
            bool isMicroRotate = false;
            // isMicroRotate is true only for the CHROMORINE media output print kind; it selects
            // the edit-creation branch below instead of the normal one.
            if (createImage_Info.PrintKind == (uint)NORMAL_ENLARGE_KIND.CHROMORINE_MEDIA_OUT)
            {
                isMicroRotate = true;
            }

            //サムネイルのみのとき、NULLは入らず、0になる。
            Frame_Info frameInfo_ForThumbnail;
            // When the first created image carries template info, the frame is taken from the
            // nested created image; otherwise it comes straight from the first created image.
            if (saveImage.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
            {
                frameInfo_ForThumbnail = saveImage.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            else
            {
                frameInfo_ForThumbnail = saveImage.m_VCreated_Image[0].m_VFrame_Info[0];
            }

            //スキャン回転
            //スキャン回転×GUI回転×Chroma回転
            int imageInputRotAngle = Rotation_CalcAngle_Scan(frameInfo_ForThumbnail.m_VGui_Info[0].m_VOutPJPCoordRot[0], 
                                       (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VRotation_Angle[0],
                                       (int)frameInfo_ForThumbnail.m_VGui_Info[0].m_Vrotate[0]);

            //パラメーター初期化
            T_OUTFITTING_INFO OutFitParam = new T_OUTFITTING_INFO();
            tagT_IMGFLTINF TImgFltInf = new tagT_IMGFLTINF();

            //入力画像情報設定
            int InputImage_H = 0;
            int InputImage_W = 0;
            string FullScanPath = string.Empty;

            // Full mode always reads the full scan; thumbnail mode reads the thumbnail when one is
            // listed and falls back to the full scan when it is not.
            if (thmJudge == false) //フルモード
            {
                InputImage_H = (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                InputImage_W = (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                FullScanPath = frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
            }
            else
            {
                if (frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count == 0)
                {
                    InputImage_H = (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]; //Vol5_3
                    InputImage_W = (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                    FullScanPath = frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                }
                else
                {
                    InputImage_H = (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                    InputImage_W = (int)frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                    FullScanPath = frameInfo_ForThumbnail.m_FOriginal_Image_Source.m_VThumbnail_Image_Path[0];
                }
            }

            // Fit parameters are built from the chosen input size and the requested output size,
            // with 0 passed as the third value.
            SetCalcCoordinateMediaValue(InputImage_W, InputImage_H, 0,createImage_Info.Size_W, createImage_Info.Size_H, frameInfo_ForThumbnail, out OutFitParam, thmJudge);

            // DoCalcCoodinate fills TImgFltInf from the fit parameters, rotation angle and
            // microscope flag; the result is rounded further down before use.
            DoCalcCoodinate(pieceInfo, thmJudge, isMicroRotate, frameInfo_ForThumbnail, imageInputRotAngle, ref OutFitParam, ref TImgFltInf);

            string webPath = string.Empty;
            // In thumbnail mode the thumbnail path's extension is forced to .jpg and written back
            // into saveImage, so callers see the changed path afterwards.
            if (thmJudge == false)
            {
                //フルモード
                webPath = saveImage.m_VCreated_Image[0].m_FCreated_Image_Path;
            }
            else
            {
                //03-01-06 SPEC-3360シェーディング補正仕様で実装した事項が影響
                saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0] = Path.ChangeExtension(saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0], ".jpg");
                webPath = saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0];
            }


            // Bit depth defaults to 8 unless the created image lists a bits-per-channel value.
            uint bitCnt = 8;
            if (saveImage.m_VCreated_Image[0].m_VCreated_Image_Bpc.Count > 0)
            {
                bitCnt = saveImage.m_VCreated_Image[0].m_VCreated_Image_Bpc[0];
            }

            ImgFltInf imgFltInf;
            tagT_IMGFLTINF TImgFltInfR = new tagT_IMGFLTINF();
            // Limits depend on the output path and bit depth; the rounded result is then turned
            // into the ImgFltInf list form used by the creation routines.
            var LimitInfo = GetLimitSizeICCS_MO_Rev2(webPath, bitCnt);
            RoundCalcCoordinate(ref TImgFltInf, out TImgFltInfR, LimitInfo, true);

            SetImgFltInf(ref TImgFltInfR, out imgFltInf);

            bool ret = true;

            string WorkFilePath = string.Empty;
            // A work CMS file is looked up only when the media output colour space setting is
            // PRNOUT_COLORSPACE2_ON and the frame's working colour space is AdobeRGB; otherwise
            // WorkFilePath stays empty.
            if (createImage_Info.structConfig.m_FImgProcParam_Settings.m_FColor_Management.m_FMediaOutColorSpaceSetting == (uint)COLORSPACEFLAG.PRNOUT_COLORSPACE2_ON
                && frameInfo_ForThumbnail.m_VWorkColorSpac[0] == (uint)SENSIN_COLORSPACEFLAG.AdobeRGB)
            {
                WorkFilePath = CmsData.GetWorkCmsName(0);
                // An empty name means no CMS file was found; creation continues without that
                // conversion and only a warning is logged.
                if (WorkFilePath == string.Empty)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(LogLevel.WARN, "CMSデータファイル(AdobeRGB ⇒ sRGB)が存在しない!!CMS変換は行わない");
                }
            }

            TALMEVEXImgIFCs.EKindExt webExt = TALMEVEXImgIFCs.GetImgExtKind(webPath);
            Size imgSize = new Size(InputImage_W, InputImage_H);
            // outImageW and outImageH are set from this size here; the photo-book rotation below
            // changes only dstSize, which is what the plug-in receives.
            Size dstSize = GetIccsDstSizeImgFlt(imgFltInf);
            outImageW = dstSize.Width; //Medium2 size_w
            outImageH = dstSize.Height; //Medium2 size_h
            bool extChange = false;
            // Thumbnails always use maximum quality; full images use the quality stored in
            // saveImage.
            uint ioutQlt = thmJudge ? (uint)m_IMAGEQUALITY_MAX : saveImage.m_FQuality;

            //NONCONVERフォーマットを小画面ではBMPとしてごまかしているため、以下の判定処理で、そのごまかしを修正する。
            uint JpgQuality = (uint)ioutQlt;

            string DstTempPathForNonConv = webPath;
            // In both branches a USER extension output is first written to a temporary BMP at
            // maximum quality and marked for plug-in conversion; other extensions are written
            // straight to webPath.
            if (!isMicroRotate)
            {
                if (webExt == TALMEVEXImgIFCs.EKindExt.USER)
                {
                    extChange = true;
                    DstTempPathForNonConv = CreateTmpFilePath(".bmp");
                    JpgQuality = (uint)m_IMAGEQUALITY_MAX;
                }
                //03-02-07 SPEC-3694デバッグ状態での、致命的なエラー流出時の保持対応
                ret = CreateMOImgNormal(pieceInfo, FullScanPath, DstTempPathForNonConv, imgSize, (int)bitCnt, (int)JpgQuality, createImage_Info.bFilmCorrect, WorkFilePath, frameInfo_ForThumbnail.m_VGui_Info[0].m_VICCS[0], imgFltInf, createImage_Info.IsPhotoBookCorrectOrder);
            }
            else
            {
                DstTempPathForNonConv = webPath;
                if (webExt == TALMEVEXImgIFCs.EKindExt.USER)
                {
                    extChange = true;
                    DstTempPathForNonConv = CreateTmpFilePath(".bmp");
                    JpgQuality = (uint)m_IMAGEQUALITY_MAX;
                }
                //03-02-07 SPEC-3694デバッグ状態での、致命的なエラー流出時の保持対応
                ret = CreateMOImgEdit(pieceInfo, FullScanPath, DstTempPathForNonConv, imgSize, (int)bitCnt, (int)JpgQuality, WorkFilePath, imgFltInf);
            }

            //フォトブック補正用オーダー
            if (createImage_Info.IsPhotoBookCorrectOrder && imgSize.Width < imgSize.Height){	
                // The photo-book step runs only for portrait input (width less than height) and
                // rewrites DstTempPathForNonConv in place, which is webPath itself when no
                // extension change is pending.
                string tmp32Bmp = CreateTmpFilePath(".bmp");

                //24bitBmp ⇒ 32bitBmp
                if (!DoBMP32ChangeIf(DstTempPathForNonConv, tmp32Bmp)){
                    CCommonLog.outimageCreateLog.LogToMemory(LogLevel.WARN, "[PHOTO BOOK] 画像補正用オーダー 画像フォーマット変更失敗 ( 24bitBmp ⇒ 32bitBmp )");
                }

                string tmp32Bmp2 = CreateTmpFilePath(".bmp");

                ImgFltInf imgFltInf2;
                InitImgInf(out imgFltInf2);//構造体の初期化
                // The rotation filter turns the image 90 degrees and sets the third trim
                // rectangle's height and width entries from the input height and width.
                imgFltInf2.m_VDeg[0] = (double)90; //回転角
                imgFltInf2.m_VTrmRct3[2] = imgSize.Height; //出力高さ
                imgFltInf2.m_VTrmRct3[3] = imgSize.Width; //出力幅

                // ret is overwritten by the rotation result, so a failed rotation skips the
                // plug-in step, while a failed 24 to 32 bit conversion before it is only logged.
                ret = Do32BmpEnlarge(tmp32Bmp, tmp32Bmp2, imgFltInf2);
                if (ret)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(LogLevel.WARN, "[PHOTO BOOK] 画像補正用オーダー 回転処理成功 ( 横長 ⇒ 縦長 )");

                    //フル画像サイズざっくり
                    dstSize.Height = imgSize.Height;
                    // After a successful rotation the size passed to the plug-in becomes the input
                    // image size.
                    dstSize.Width = imgSize.Width;

                    //32bitBmp ⇒ 24bitBmp
                    if (!DoExtChangeIf(tmp32Bmp2, DstTempPathForNonConv, m_IMAGEQUALITY_MAX))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(LogLevel.WARN, "[PHOTO BOOK] 画像補正用オーダー 画像フォーマット変更失敗 ( 32bitBmp ⇒ 24bitBmp )");
                    }
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(LogLevel.WARN, "[PHOTO BOOK] 画像補正用オーダー 回転処理失敗");
                }

                //一時ファイルの破棄
                DelTmpFile(tmp32Bmp2);
                // Both intermediate 32-bit BMP files are deleted whether or not the rotation
                // succeeded.
                DelTmpFile(tmp32Bmp);
            }

            // The plug-in converts the temporary BMP into webPath only when image creation
            // succeeded and an extension change was requested; that temporary BMP is then deleted.
            if (ret == true)
            {
                if (extChange == true)
                {
                    ret = CreateMOImgPlugIn(plgInIfHdl, pieceInfo, frameInfo_ForThumbnail, DstTempPathForNonConv, webPath, (uint)ioutQlt, IsOutPicCD, IsVol6AfterPicCD, thmJudge, dstSize, createImage_Info.structConfig.m_FImgProcParam_Settings.m_FColor_Management.m_FMediaOutColorSpaceSetting);
                    DelTmpFile(DstTempPathForNonConv);
                }
            }
            // When no extension change was needed, ret is the result of the creation or photo-book
            // step alone.
            return ret;
        }

        /// <summary>
        /// ICCS構造体の初期化
        /// </summary>
        /// <param name="iccs"></param>
        private static void InitializeICCS(ref ICCS iccs)
        {
            // One container entry is ensured at each level so the [0] indexing below cannot fail
            // on an empty ICCS.
            if (iccs.m_VCmdHD.Count == 0)
            {
                iccs.m_VCmdHD.Add(new CmdHD());
            }

            if (iccs.m_VFramPara.Count == 0)
            {
                iccs.m_VFramPara.Add(new FramPara());
            }

            if (iccs.m_VFramPara[0].m_VImgInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            }

            if (iccs.m_VFramPara[0].m_VFrameInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VFrameInf.Add(new FrameInf());
            }

            //RedEyeSWI(...)
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW.Clear();

            //VerMirSW(...)
            iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Clear();

            //HorMirSW(...)
            iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Clear();

            //CrsFilSW(...)
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW.Clear();

            //SftFilSW(...)
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW.Clear();

            //SptFilSW(...)
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW.Clear();

            // After the clears, each switch list holds a single 0: red eye, vertical and
            // horizontal mirror, cross, soft and spot filter, then the Abr and Dst switches.
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VRedEyeSW.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Add(0);
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VCrsFilSW.Add(0);
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VSftFilSW.Add(0);
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VSptFilSW.Add(0);

            iccs.m_VFramPara[0].m_VFrameInf[0].m_VAbrSW.Clear();
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VAbrSW.Add(0);

            //その他はICCでは特に行っていない。補正指定や、拡大出力時に利用
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VDstSW.Clear();
            iccs.m_VFramPara[0].m_VFrameInf[0].m_VDstSW.Add(0);
        }

        /// <summary>
        /// ICCS構造体の初期化（フォトブック補正用オーダー）
        /// </summary>
        /// <param name="iccs"></param>
        private static void InitializeICCSForPhotoBookCorrectOrder(ref ICCS iccs)
        {
            // Ensures the same containers as the general initializer but resets only the two
            // mirror flags; filter and other switches keep whatever they held.
            if (iccs.m_VCmdHD.Count == 0)
            {
                iccs.m_VCmdHD.Add(new CmdHD());
            }

            if (iccs.m_VFramPara.Count == 0)
            {
                iccs.m_VFramPara.Add(new FramPara());
            }

            if (iccs.m_VFramPara[0].m_VImgInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            }

            if (iccs.m_VFramPara[0].m_VFrameInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VFrameInf.Add(new FrameInf());
            }

            //VerMirSW(...)
            iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Clear();

            //HorMirSW(...)
            iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Clear();

            iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Add(0);
        }

        /// <summary>
        /// ICCSに設定する出力パラメーターのセット
        /// </summary>
        /// <param name="quality"></param>
        /// <param name="isThumbnail"></param>
        /// <param name="TImgFltInf"></param>
        /// <param name="iccs"></param>
        private static void SetICCSParam4Media(uint quality, bool isThumbnail, ref tagT_IMGFLTINF TImgFltInf, ICCS iccs)
        {
            // The destination offset list is reduced to a single 0; this indexes the first frame
            // parameter before its existence is checked below.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstOfst.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstOfst.Add(0);

            if (iccs.m_VFramPara.Count == 0)
            {
                iccs.m_VFramPara.Add(new FramPara());
                if (iccs.m_VFramPara[0].m_VImgInf.Count == 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
                }
            }
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Clear();
            // Destination width is TrmRect3[3] minus TrmRect3[1] and height is TrmRect3[2] minus
            // TrmRect3[0]; for example {0, 0, 1200, 1800} gives width 1800 and height 1200.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(TImgFltInf.TrmRect3[3] - TImgFltInf.TrmRect3[1]);

            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(TImgFltInf.TrmRect3[2] - TImgFltInf.TrmRect3[0]);

            // Full images store the given quality, adding or overwriting the first entry;
            // thumbnails replace the list with a single maximum-quality entry, so the quality
            // argument is ignored for them.
            if (isThumbnail == false)
            {
                if (iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Count == 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add((int)quality);
                }
                else
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt[0] = (int)quality;
                }
            }
            else
            {
                if (iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Count > 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Clear();
                }
                iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add(m_IMAGEQUALITY_MAX);
            }

            // An image filter entry is ensured, then each list is cleared and refilled so it holds
            // exactly four rectangle values or one zoom or degree value.
            if (iccs.m_VFramPara[0].m_VImgFltInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VImgFltInf.Add(new ImgFltInf());
            }
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[0]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[1]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[2]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[3]);

            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmWid.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmWid.Add(TImgFltInf.OutWid);

            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmHei.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmHei.Add(TImgFltInf.OutHei);

            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VDeg.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VDeg.Add(TImgFltInf.Deg);

            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[0]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[1]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[2]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[3]);

            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[0]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[1]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[2]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[3]);
        }

        /// <summary>
        /// 入力画像パスの取得
        /// </summary>
        /// <param name="isThumbnail"></param>
        /// <param name="FrameInf"></param>
        /// <param name="iccs"></param>
        private static void GetInputImageInfo(bool isThumbnail, Frame_Info FrameInf, ref ICCS iccs)
        {
            //入力画像情報設定
            if (isThumbnail == false) //フルモード
            {
                // Mirrors the input choice in ExecCorrectImageMedia: full scan in full mode,
                // thumbnail when one is listed, otherwise full scan; each list is cleared so it
                // holds one entry.
                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);

                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Clear();
                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]);

                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Clear();
                iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]);
            }
            else
            {
                if (FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count == 0)
                {
                    //No Thumbnail
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);

                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]);

                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]);
                }
                else
                {
                    //Vol5_3_20bit後継便向け対応
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Path[0]);

                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add((int)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0]);

                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Clear();
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add((int)FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0]);
                }
            }
        }

        /// <summary>
        /// コマンド6か7を取得する
        /// </summary>
        /// <param name="pieceInfo"></param>
        /// <returns></returns>
        private static int GetCommandID(Piece_Info pieceInfo)
        {
            // Command 7 is chosen only when the first input media type has at least one film
            // attribute; no media type or no attribute gives 6.
            int cID = 0;

            //normal type
            if (pieceInfo.m_VInput_Media_Type.Count > 0)
            {
                //Film attribute
                if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                {
                    cID = 7;
                }
                else
                {
                    cID = 6;
                }
            }
            else
            {
                cID = 6;
            }

            return cID;
        }
    }
}
