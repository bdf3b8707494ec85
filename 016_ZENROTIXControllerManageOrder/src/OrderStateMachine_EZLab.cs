/*
 * Computes EZLab cropping data and prepares the image files that go with it.
 * CroppingCoordinateCalc copies the paper info and may override its resolution from the order's
 * print quality settings. It builds the crop request and hands off to one of two methods.
 * DoMicroRotateCropping does no coordinate calculation and writes print and media images from the
 * existing created image. DoNormalCropping calculates the crop and may swap it for the full bitmap
 * size. GetOutMediaFileName4EZLab adds the created-image entry that receives the media copy. On
 * the paths that skip calculation, CropInfo gets origin 0, 0 plus the bitmap's height and width.
 */
using System;
using System.IO;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutImageCreate;
using System.Drawing.Imaging;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
        /// <summary>
        /// 目的：切出し座標値計算処理。ステートマシンとEZLabへの送信処理分離したバージョン
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="pieceInfo"></param>
        /// <param name="paperInfo"></param>
        /// <param name="CropInfo"></param>
        /// <param name="cdRot"></param>
        /// <param name="orderData"></param>
        /// <param name="strParam"></param>
        /// <returns></returns>

        public bool CroppingCoordinateCalc(
            ref Print_Info printInfo,
            Piece_Info pieceInfo,
            Paper_Info paperInfo,
            out Collect.T_CROP_INFO CropInfo,
            out int cdRot ,
            ref tOrderData orderData , 
            CroppingCoordinateCalcParam strParam)
        {
            // The out values are set first, so callers get zero rotation and an empty crop info
            // even when an exception is caught below.
            cdRot = 0;
            CropInfo = new Collect.T_CROP_INFO();
            m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "[" + orderData.dispData.Order_No_Disp + "]" + "[EZLab]CALL CroppingCoordinateCalc()");

            try
            {
                //画像情報
                Frame_Info frmone = Collect.GetFrameInfo(printInfo);

                //切出し計算受渡し書式作成
                Collect.T_IMGFITINPTRIM_ARG CropReqInfoIn;
                Collect.SetCoordinateCalcParam(frmone, out CropReqInfoIn);

                //ディープコピー
                Collect.T_IMGFCROP_ARG CropReqInf;
                Paper_Info PaperCopy;
                byte[] bytePaperInfo;
                // The round trip through XML memory yields a separate Paper_Info, so the
                // resolution written below changes only this copy and not the object the caller
                // passed in.
                XmlAccess.XMLStruct2Mem(paperInfo, out bytePaperInfo);
                XmlAccess.XMLMem2Struct(bytePaperInfo, out PaperCopy);
                paperInfo = PaperCopy;

                //EZCハイ解像度の取得
                PrintCH_Settings xmlPrintChSettingsF = new PrintCH_Settings();
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref xmlPrintChSettingsF);
                // ptype stays 0 when the order has no print quality settings; a 0 result from the
                // lookup also means no override, keeping the paper's own resolution.
                uint ptype = 0;

                Frame_Info frmone2 = Collect.GetFrameInfo(printInfo);
                if (xmlPrintChSettingsF.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                {
                    // The paper type is taken from the first print size of the frame's first GUI
                    // info, so both lists must be non-empty here.
                    uint pQuotation = Collect.GetNormalPrintPaperType(frmone2.m_VGui_Info[0].m_Vprintsize[0], xmlPrintChSettingsF);
                    ptype = Collect.SearchQTRealResol(pQuotation, xmlPrintChSettingsF.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0]);

                    if (ptype != 0)
                    {
                        // Only the first resolution entry of the copied paper info is replaced.
                        paperInfo.m_VSetResolusion[0] = (int)ptype;
                    }
                }

                //切出し計算受渡し書式作成
                GetCropParam(printInfo, pieceInfo, paperInfo, frmone, out CropReqInf);

                //切出し座標値計算処理
                if (strParam.IsMicroRotate)
                {
                    // The micro-rotate path moves and rewrites image files and changes printInfo
                    // and orderData by ref; the normal path only fills CropInfo.
                    DoMicroRotateCropping(ref printInfo, ref CropInfo, ref orderData, strParam, ref CropReqInf);
                }
                else
                {
                    DoNormalCropping(printInfo, ref CropInfo, strParam, ref CropReqInf);
                }

                //CDメディア出力時の90度回転設定処理
                if (orderData.orderData.EzLabOutMediaSW == 1)
                {
                    // The rotation for CD media output is computed only when media output is on;
                    // otherwise cdRot stays 0.
                    GetRotate4Media(printInfo, CropReqInf.SpAdjFileName, ref cdRot, pieceInfo);
                }

                // Exceptions inside DoMicroRotateCropping or DoNormalCropping are caught and
                // logged there, so they do not make this method return false.
                return true;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Exception : CroppingCoordinateCalc()");
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Message : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// 目的：微回転時の切出し調整
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="CropInfo"></param>
        /// <param name="orderData"></param>
        /// <param name="strParam"></param>
        /// <param name="CropReqInf"></param>
        public void DoMicroRotateCropping(
            ref Print_Info printInfo,
            ref Collect.T_CROP_INFO CropInfo,
            ref tOrderData orderData,
            CroppingCoordinateCalcParam strParam,
            ref Collect.T_IMGFCROP_ARG CropReqInf)
        {
            // The first created image is moved into a buffer file and written back as a print
            // image, a media image or both, depending on EzLabOutMediaSW and EzLabOutPrintSW.
            // CropInfo is then set to the full size of the resulting first image.
            try
            {
                //＜備考＞
                //  EZlabは微回転のみ常に90°か180°固定なので、切出し座標値を計算しない
                //  但し、0°や90°,180°,270°以外の回転は現時点では保留なので、対応予定

                string exCdFrmExt = string.Empty;
                int imgidx = 0;

                // EZLab用の出力画像拡張子を取得する
                GetOutImageExt4EZLab(ref orderData, strParam.Piece_ID, ref exCdFrmExt, ref imgidx);

                // White is the background color handed to CreateOutImageInEZC when the print image
                // is written.
                Collect.T_RGBQUAD white;
                white = new Collect.T_RGBQUAD();
                white.red = 255;
                white.green = 255;
                white.blue = 255;

                //メディア出力用バッファフォルダパス+ファイル名の作成
                string OutMediaBufFolder = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + "\\inp_" + orderData.JobID.ToString() + "_Image";
                if (!Directory.Exists(OutMediaBufFolder))
                {
                    Directory.CreateDirectory(OutMediaBufFolder);
                }
                string MediaBufFilePath = Path.GetFullPath(OutMediaBufFolder) + Path.DirectorySeparatorChar + strParam.PrintNo.ToString() + ".bmp";

                //切出し座標値を計算しないので、微回転して出力したファイルパスを取得して切り出し画像として利用する
                File.Move(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path, MediaBufFilePath);

                //出カメディアと出力プリントがあり、切出し画像が1件の場合、出カメディア用の画像を作成する
                if (orderData.orderData.EzLabOutMediaSW == 1 && orderData.orderData.EzLabOutPrintSW == 1 && printInfo.m_VCreated_Image.Count == 1)
                {
                    // This block runs only when media and print output are both on and there is a
                    // single created image. It adds a second created-image entry for the media
                    // copy. The print image is still written by the else branch below, because
                    // this block stands apart from the if/else that follows.
                    int outmediaidx = 0;

                    //出カメディア画像保存用のFormatを切り出し画像に追加する
                    GetOutMediaFileName4EZLab(ref orderData, ref printInfo, strParam, ref outmediaidx);

                    //メディア出力用画像作成
                    outmediaidx = printInfo.m_VCreated_Image.Count - 1;

                    //拡張子に応じた保存ファイルのパスを取得して、切り出し画像に格納する
                    string strExtMediaChange = System.IO.Path.ChangeExtension(printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path, exCdFrmExt);
                    // The media entry takes the output extension; DoExtChangeIf then writes the
                    // buffer image to that path, using the image quality of the first acquire
                    // table entry.
                    printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path = strExtMediaChange;

                    Collect.DoExtChangeIf(MediaBufFilePath, printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path, (int)orderData.acquireTbl[0].ImageQuality);

                    // Each media file path is appended to EzLabMediaOutPath.
                    orderData.orderData.EzLabMediaOutPath.Add(printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path);

                    //メディア出力用バッファは最後に削除する
                }
                // Media only: the first created image itself becomes the media file, and no print
                // image is written.
                if (orderData.orderData.EzLabOutMediaSW == 1 && orderData.orderData.EzLabOutPrintSW == 0)
                {
                    int outmediaidx = 0;

                    //拡張子に応じた保存ファイルのパスを取得して、切り出し画像に格納する
                    string strExtMediaChange = System.IO.Path.ChangeExtension(printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path, exCdFrmExt);
                    printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path = strExtMediaChange;

                    Collect.DoExtChangeIf(MediaBufFilePath, printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path, (int)orderData.acquireTbl[0].ImageQuality);

                    orderData.orderData.EzLabMediaOutPath.Add(printInfo.m_VCreated_Image[outmediaidx].m_FCreated_Image_Path);
                }
                else
                {
                    //切り出し画像ファイル保存、創られたファイルのフォーマットに応じたパスを切り出し画像のm_FCreated_Image_Pathに格納する
                    string strFilePath = Path.ChangeExtension(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path, exCdFrmExt);
                    printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = strFilePath;

                    // Writes the print image from the buffer using the white background, the image
                    // quality and the crop request; this covers print-only output and the print
                    // half of media plus print.
                    Collect.CreateOutImageInEZC(MediaBufFilePath, printInfo.m_VCreated_Image[0].m_FCreated_Image_Path, white, (int)orderData.acquireTbl[0].ImageQuality, ref CropReqInf);
                }
                // EZLabメディア出力用バッファは削除する
                File.Delete(MediaBufFilePath);
                // Directory.Delete without the recursive flag needs an empty folder, so the buffer
                // file is deleted first.
                Directory.Delete(OutMediaBufFolder);


                //切出し座標とサイズの作成
                if (CropInfo.CropRect == null)
                {
                    // CropRect is allocated only when missing; an existing array is reused and
                    // overwritten.
                    CropInfo.CropRect = new int[4];
                }

                //切り出し座標値が0になっているが、サイズ情報がないので、切り出し画像のサイズを取得する
                OutImageCreate.OutImageCreate.BitmapInfoStruct bis;
                // A failed size read is only logged; the rectangle is still filled from bis.
                if (false == OutImageCreate.OutImageCreate.GetBitmapImgSize(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path, out bis))
                {
                    m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab] DoMicroRotateCropping()  GetBitmapImgSize() Return value : false");
                }

                // Layout used here: indexes 0 and 1 hold the origin, 2 the bitmap height and 3 the
                // width. A result 1200 pixels wide and 1800 high gives 0, 0, 1800, 1200.
                CropInfo.CropRect[0] = 0;
                //切り出し座標値は常に０なので、切り出し画像の残りの値に切り出し画像のサイズを設定する
                CropInfo.CropRect[1] = 0;
                CropInfo.CropRect[2] = bis.bmpHeight;
                CropInfo.CropRect[3] = bis.bmpWidth;
                CropInfo.Tilt = 0;

                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "          [EZLab]Do Not CroppingCoordinate Calculation");
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Exception : ProcMicroRotate4EZLab()");
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Message : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 目的：通常回転時の切出し調整
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="CropInfo"></param>
        /// <param name="strParam"></param>
        /// <param name="CropReqInf"></param>
        public void DoNormalCropping(
            Print_Info printInfo,
            ref Collect.T_CROP_INFO CropInfo,
            CroppingCoordinateCalcParam strParam,
            ref Collect.T_IMGFCROP_ARG CropReqInf)
        {
            // CropInfo is replaced by the out value of CalcCoordinate4Cropping. The branch below
            // discards that rectangle for the full bitmap when the print kind is non-zero, when
            // kind 0 is not normal print, or when the first image has templates.
            try
            {
                CropInfo.Tilt = 0;
                //切出し座標とサイズの作成
                Collect.CalcCoordinate4Cropping(ref CropReqInf, out CropInfo);

                //CalcCoordinate4Cropping で切出し原点が0,0になる場合の対応
                if (printInfo.m_FPrint_Kind != 0 ||
                    (printInfo.m_FPrint_Kind == 0 && !strParam.IsNormalPrt) ||
                    printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                {
                    // Example: kind 0 with IsNormalPrt true and no template keeps the calculated
                    // crop and tilt; kind 1 with the same flags gets the full-image rectangle and
                    // tilt 0.
                    CropInfo.Tilt = 0;

                    if (CropInfo.CropRect == null)
                    {
                        CropInfo.CropRect = new int[4];
                    }
                    OutImageCreate.OutImageCreate.BitmapInfoStruct bis;
                    // As on the micro-rotate path, a failed size read is only logged and the
                    // rectangle is still filled from bis.
                    if (false == OutImageCreate.OutImageCreate.GetBitmapImgSize(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path, out bis))
                    {
                        m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]DoNormalCropping()  GetBitmapImgSize() Return value : false");
                    }
                    CropInfo.CropRect[0] = 0;
                    CropInfo.CropRect[1] = 0;
                    CropInfo.CropRect[2] = bis.bmpHeight;
                    CropInfo.CropRect[3] = bis.bmpWidth;
                    m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "          [EZLab]Do Not CroppingCoordinate Calculation");
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Exception : DoNormalCropping()");
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Message : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// ［EZLab］出力メディア用画像パス取得処理
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="idx"></param>
        public void GetOutMediaFileName4EZLab(
            ref tOrderData orderData,
            ref Print_Info printInfo,
            CroppingCoordinateCalcParam strParam,
            ref int idx)
        {
            try
            {
                // Appends a new created-image entry and returns its index in idx. It points the
                // entry at a folder built from the temp path, the order ID and
                // job_<JobID>_MediaOutimage, with the print number as a .bmp file name, and
                // creates the folder when missing.
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "          [EZLab]CALL GetOutMediaFileName4EZLab()");

                printInfo.m_VCreated_Image.Add(new Created_Image());
                idx = printInfo.m_VCreated_Image.Count - 1;

                string folderName;
                folderName = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + "\\job_" + orderData.JobID.ToString() + "_MediaOutimage";
                if (!Directory.Exists(folderName))
                {
                    Directory.CreateDirectory(folderName);
                }
                // Only the path is set here; DoMicroRotateCropping changes its .bmp extension to
                // the output extension before writing the file.
                printInfo.m_VCreated_Image[idx].m_FCreated_Image_Path = Path.GetFullPath(folderName) + Path.DirectorySeparatorChar + strParam.PrintNo.ToString() + ".bmp";
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Exception : GetOutMediaFileName4EZLab()");
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_ERR, "          [EZLab]Message : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }
    } // class OrderStateMachine
} // namespace ZENROTIX.Controller.ManageOrder
