/*
 * Runs one background worker that takes order-management requests from two in-memory queues and
 * handles them one at a time: deleting an order's database rows or image folders, measuring folder
 * sizes, creating full-scan images, removing a folder, and copying photo-book images. The
 * constructor starts AsyncManageOrderProc through an asynchronous delegate call. EnqueueEvent puts
 * an object on the fast or normal queue and releases a named counting semaphore once; the worker
 * waits on that semaphore, takes from the fast queue before the normal one, and dispatches by
 * exact runtime type. Results and errors go back as event messages through the shared
 * ManageQueueBuffer. AbortCreateFullImg removes pending full-scan requests for one order and
 * blocks until the worker reaches its abort marker. StopThread clears m_EndFlag and queues a
 * marker so the loop wakes and ends.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.ServiceProcess;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.DB.manageOrder;
using static manageOrder.ManageOrderProc.CreateFullScanImage;

namespace ZENROTIX.Controller.ManageOrder
{
    //概要
    //　注文の個数、削除等、注文制御に関わる状態を管理し、他のクラスに提供する。
    public partial class ManageOrderProc
    {
        //プロセス間でのセマフォ名
        private const string TALMEVEX_MANAGE_ORDER_PROC_SEMAPHO_NAME = "semaphore_manageOrderProc";
        //プロセス間でのセマフォ
        private static System.Threading.Semaphore m_Semaphore;
        //イベントキュー
        private ManageQueueBuffer m_queBuffer;
        /// <summary>
        /// Database access object that AsyncManageOrderProc creates on the worker thread and closes
        /// when its loop ends. It is used for table deletions and for reading an order's config
        /// XML, so it is only usable while the worker runs.
        /// </summary>
        private manageOrderData m_deleteDB;

        /// <summary>
        /// StartPlugIn returns a handle. The handle is passed to OutImageReadByPlugIn and then to
        /// EndPlugIn, in that order, within one request.
        /// </summary>
        [DllImport("GFunction.dll")]    // アセンブリがGFunction.dll
        private static extern IntPtr StartPlugIn();
        /// <summary>
        /// CreateFullScanImage treats a return value of 0 as success. Any other value makes it
        /// delete the partial output and fall back to the correction interface.
        /// </summary>
        [DllImport("GFunction.dll")]    // アセンブリがGFunction.dll
        private static extern int OutImageReadByPlugIn(IntPtr hdl, string pszInFilePath, string pszOutFilePath);
        /// <summary>
        /// Releases the plug-in handle. It is called straight after the conversion, whatever the
        /// conversion returned.
        /// </summary>
        [DllImport("GFunction.dll")]    // アセンブリがGFunction.dll
        private static extern void EndPlugIn(IntPtr hdl);

        //イベントハンドラ
        // NhfPlusImageSize
        private void NhfPlusImageSize(object evtObj)
        {
            CNhfPlusImageSize mes = (CNhfPlusImageSize)evtObj;
            // Stays 0 if the size lookup throws, so a failed measurement still posts an event,
            // with size 0.
            long summaed = 0;

            // Holds the shared disk-management lock so this measurement does not overlap other
            // code that uses the same lock object.
            lock (CDiskManagement.m_CDiskManagementLockObject)
            {
                try
                {
                    UInt32 uiClusterSize4K = 0;
                    UInt32 uiClusterSize = 0;
                    // Cluster sizes are read for the order's folder under the image folder path,
                    // given with a trailing separator. Both values are passed into the size
                    // calculation on the next line.
                    CDiskManagement.GetClusterInfo(CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + mes.Order_ID + @"" + Path.DirectorySeparatorChar, ref uiClusterSize4K, ref uiClusterSize);
                    summaed = CDiskManagement.GetDirectoryFileSize(CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + mes.Order_ID, uiClusterSize4K, uiClusterSize);
                }
                catch (Exception ex)
                {
                    // The failure is only logged; execution goes on to post the event with
                    // whatever summaed holds.
                    CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, string.Format("[{0}]]NhfPlusImageSize() : {1} : {2}", mes.Order_No_Disp, ex.Message, ex.GetType()));
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                }
            }

            // The result event is posted to the shared queue buffer whether or not the measurement
            // succeeded.
            EventMessageNhfPlusImageSize q_mes = new EventMessageNhfPlusImageSize();
            q_mes.MessageID = EvtMsg.NHFPLUS_IMAGE_SIZE;
            q_mes.Order_ID = mes.Order_ID;
            q_mes.imageSize = summaed;

            m_queBuffer.EnqueueEvent(q_mes);

            // The size is logged in MB using integer division. For example, 5,500,000 bytes / 1024
            // = 5371, then / 1024 = 5 MB.
            CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, string.Format("[{0}]]NhfPlusImageSize() : トータル画像サイズ = {1}MByte", mes.Order_No_Disp, (summaed / 1024 / 1024)));
        }

        // CreateFullScanImage
        private void CreateFullScanImage(object evtObj)
        {
            CreateFullScan mes = (CreateFullScan)evtObj;

            // Only film media with no existing full-scan file and no invalid-image flag get an
            // image created. Every other request goes straight to CompleteReorder, so whoever
            // waits on it is still signalled.
            if ((mes.media == eAcquireItemMedia.ACQUIRE_ITEM_MEDIA_FILM)
             && (!File.Exists(mes.FullScanPath))
             && (mes.invalidImageFlg == false))
            {
                // WG関連
                if (mes.WGMediaOrder)
                {
                    // Exceptions from the plug-in are logged, and execution then falls through to
                    // the correction-interface path below.
                    try
                    {
                        IntPtr pHdl = StartPlugIn();
                        int iRet = OutImageReadByPlugIn(pHdl, mes.OriginalPath, mes.FullScanPath);
                        EndPlugIn(pHdl);
                        // On plug-in success the request is completed here, and the return skips
                        // the XML request entirely.
                        if (iRet == 0)
                        {
                            CompleteReorder(mes);

                            return;
                        }

                        // On a non-zero result the partial output is removed, so the fallback
                        // writes a fresh file and later File.Exists checks do not treat it as
                        // finished.
                        if (File.Exists(mes.FullScanPath))
                            File.Delete(mes.FullScanPath);
                    }
                    catch (Exception Ex)
                    {
                        CCommonLog.opeLog.LogToMemory(LogLevelEnum.EXCEPTION, String.Format("CreateFullScanImage() Exception : {0} : {1}", Ex.Message, Ex.GetType()));
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, Ex.StackTrace);
                    }
                }

                ICCS xml_struct = new ICCS();
                // RAW input uses command ID 17 with a file-info request that writes directly to
                // FullScanPath, so no trimming step follows on this branch.
                if (mes.DigicameRawFile == (int)eDigicameRawFile.ON)
                {
                    CreateICCSCmdHD(ref xml_struct.m_VCmdHD, 17);
                    xml_struct.m_VImgFileInfReq.Add(new ImgFileInfReq());
                    xml_struct.m_VImgFileInfReq[0].m_VFileName.Add(mes.OriginalPath);
                    xml_struct.m_VImgFileInfReq[0].m_VTalmevexDCRawOutFileName.Add(mes.FullScanPath);

                    // デジカメRAWファイルを現像できるように対応
                    xml_struct.m_VImgFileInfReq[0].m_VAdobeDNGConvDir.Add(Path.GetFullPath(@"..\..\..\Common\DNGConverter"));
                }
                else
                {
                    // Other input uses command ID 1 and writes to FullScanPath plus ".bmp". That
                    // temporary file is turned into FullScanPath by TrimImage after a successful
                    // correction.
                    CreateICCSCmdHD(ref xml_struct.m_VCmdHD, 1);
                    xml_struct.m_VFramPara.Add(new FramPara());
                    xml_struct.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
                    xml_struct.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(mes.OriginalPath);
                    xml_struct.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(mes.FullScanPath + ".bmp");

                    CONFIGXML config_xml;
                    // The order's config XML is read from the database and passed with the frame's
                    // in-order number to SetCMS, which fills the colour-management part of the
                    // request.
                    m_deleteDB.selectConfigXmlToStruct(mes.Order_ID, out config_xml);

                    SetCMS(ref xml_struct, mes.Order_ID, mes.Frame_No_InOrder, config_xml);
                }

                // XML_文章版
                TALMEVEXImgIFCs.TALMEVEXImgIFCs objICAPI_XML_Access = new ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs();
                byte[] pszBuf;
                // The request structure is serialized to bytes and then to a string, because
                // CorrectImg takes the XML text.
                XmlAccess.XMLStruct2Mem<ICCS>(xml_struct, out pszBuf);
                String strXML = XmlAccess.XMLMem2String(pszBuf);

                // 異常時にオペレーション画面にレポートを送る
                if (objICAPI_XML_Access.CorrectImg(strXML) == false)
                {

                    EventMessageOrderID evtMes;

                    evtMes = new EventMessageOrderID();
                    // On failure an error event for the order goes to the queue buffer, and
                    // CompleteReorder is not called on this path.
                    evtMes.MessageID = EvtMsg.IMAGE_CORRECT_IF_ERROR;
                    evtMes.Order_ID = mes.Order_ID;
                    m_queBuffer.EnqueueEvent(evtMes);

                    // The interface's last error code is passed as the detail value of the error
                    // attention.
                    System.Int32 error = objICAPI_XML_Access.GetLastError();
                    CtrlCommon.DispErrorAttention((uint)SrmCtrlErrCode.EIW_E_IMAGE_CREATE_FAILED, 0, (uint)error);
                    // Blocks the worker thread until ErrAttn6831Semaphore is released elsewhere.
                    // No other queued request is processed in the meantime.
                    commonGlobal.ErrAttn6831Semaphore.WaitOne();
                }
                else
                {
                    if (mes.DigicameRawFile == (int)eDigicameRawFile.ON)
                    {
                        // RAW output was written straight to FullScanPath, so the request
                        // completes without trimming.
                        CompleteReorder(mes);
                    }
                    else
                    {
                        // Turns the temporary .bmp into the final FullScanPath, either cropped to
                        // trimRect or moved unchanged when trimRect is empty.
                        TrimImage(mes.FullScanPath + ".bmp", mes.FullScanPath, mes.trimRect);

                        // In CLASSIC mode a failure while making the auto-correction images skips
                        // CompleteReorder. The error event and error dialog are issued inside
                        // CreateRenveriaImages.
                        if (CRegAcc.System == SYSTEM_MODE.CLASSIC && CreateRenveriaImages(mes) == false)
                        {
                            return;
                        }

                        CompleteReorder(mes);
                    }
                }
            }
            else
            {
                CompleteReorder(mes);
            }
        }

        /// <summary>
        /// The header is added and then configured through index 0, so callers pass a list that is
        /// still empty; both callers use a freshly created ICCS.
        /// </summary>
        private void CreateICCSCmdHD(ref List<CmdHD> VCmdHD, int cmdID)
        {
            VCmdHD.Add(new CmdHD());
            VCmdHD[0].m_VModuleID.Add("TALMEVEX-ICCS");
            VCmdHD[0].m_FCmdID = cmdID;
            VCmdHD[0].m_VInfo.Add("Main");

            // The destination cache is enabled only for command IDs 1 and 16, so the RAW request
            // with ID 17 gets no cache setting.
            if ((cmdID == 1) || (cmdID == 16))
            {
                VCmdHD[0].m_VDstCacheEnable.Add((int)eCacheEnable.ICCS_CACHE);
            }
        }

        private void CompleteReorder(CreateFullScan mes)
        {
            // タイプは１なら入力１　２なら入力２　０はその他
            if (mes.returnType == Ctrl.CTRL_RETURN_TYPE1)
            {
                // Return types 1 and 2 each release one count of their own input semaphore. No
                // COMPLETE_FULLSCAN event is sent for these types.
                CCommonLog.outimagelog.LogToMemory(LogLevelEnum.OPERATION, "commonGlobal.InpTmpCreateSemaphore1.Release(1)");

                commonGlobal.InpTmpCreateSemaphore1.Release(1);
            }
            else if (mes.returnType == Ctrl.CTRL_RETURN_TYPE2)
            {
                CCommonLog.outimagelog.LogToMemory(LogLevelEnum.OPERATION, "commonGlobal.InpTmpCreateSemaphore2.Release(1)");

                commonGlobal.InpTmpCreateSemaphore2.Release(1);
            }
            else
            {
                ///////////////////////
                //作り終わったイベントキューに送信
                EventMessageReorder mesCompl;
                // Any other return type posts COMPLETE_FULLSCAN with the order, piece and frame
                // identifiers copied from the request.
                mesCompl = new EventMessageReorder();

                mesCompl.MessageID = EvtMsg.COMPLETE_FULLSCAN;
                mesCompl.Order_ID = mes.Order_ID;
                mesCompl.Piece_ID = mes.Piece_ID;
                mesCompl.Frame_No = mes.Frame_No;

                m_queBuffer.EnqueueEvent(mesCompl);
            }
        }

        #region TrimImage
        /// <summary>
        /// Writes the region rect of the source bitmap to strDstPath as a BMP, then deletes the
        /// source. An all-zero rect means no trimming.
        /// </summary>
        private void TrimImage(string strSrcPath, string strDstPath, System.Drawing.Rectangle rect)
        {
            // トリミングしない場合にはRectが0,0,0,0となってるのでそのままコピー
            if (rect.Equals(new System.Drawing.Rectangle(0,0,0,0)))
            {
                // The source is renamed to the destination. File.Move throws if the destination
                // already exists.
                File.Move( strSrcPath, strDstPath );
                return;
            }

            // Image.FromFile keeps the source file locked until the bitmap is disposed, which is
            // why the dispose comes before the File.Delete at the end.
            Bitmap bmp = (Bitmap)Image.FromFile(strSrcPath);
            // The output has exactly the rect's size, in 24-bit RGB.
            Bitmap dstBmp = new Bitmap( rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb );
            Graphics dstGrp = Graphics.FromImage( dstBmp );

            System.Drawing.SolidBrush sbrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(255,255,255) );
            // A white fill first means any part of rect outside the source stays white. For
            // example, a 100-wide rect at x=950 on a 1000-wide image leaves output columns 50 to
            // 99 white.
            dstGrp.FillRectangle( sbrush, 0, 0, rect.Width, rect.Height );
            sbrush.Dispose();
            
            // This overload copies the source area given by rect, in pixels, to the output's
            // top-left corner at the same size.
            dstGrp.DrawImage( bmp, 0, 0, rect, System.Drawing.GraphicsUnit.Pixel ) ;
            dstBmp.Save( strDstPath, System.Drawing.Imaging.ImageFormat.Bmp );

            bmp.Dispose();
            dstBmp.Dispose();

            // The temporary source is deleted only after both bitmaps are disposed.
            File.Delete( strSrcPath );
        }
        #endregion

        #region CreateRenveriaImages
        /// <summary>
        /// Returns true when auto colour balance is off or when the corrected full image and
        /// rotated thumbnail are both created. Any exception is reported through an error event and
        /// an error attention, and false is returned.
        /// </summary>
        private bool CreateRenveriaImages(CreateFullScan mes)
        {
            try
            {
                // オートカラーバランス
                if(mes.autoCorrSW != eOnOff.On)
                {
                    return true;
                }

                // A failed Initialize or GetImage is turned into ApplicationException. It lands in
                // the outer catch and is reported as an unexpected error, without a code.
                FWWrapper.CFWWrapperCtrl fwwCtrl = new FWWrapper.CFWWrapperCtrl();
                try
                {
                    if(fwwCtrl.Initialize() != FWWrapper.CFWWrapperCtrl.FWW_ERROR.FWW_RTC_SUCCESS)
                    {
                        throw new ApplicationException();
                    }
                    // The output folder must exist before the wrapper writes the APF full-scan
                    // image.
                    Directory.CreateDirectory(Path.GetDirectoryName(mes.APF_FullScan_Image_Path));
                    FWWrapper.CFWWrapperCtrl.FWW_REQUEST WReq = new FWWrapper.CFWWrapperCtrl.FWW_REQUEST();
                    // Any colour space other than sRGB is sent as Adobe.
                    WReq.inputColorSpace = (mes.colorSpace == eColorSpace.sRGB) ? FWWrapper.CFWWrapperCtrl.InputColorSpace.FWW_INPUT_COLOR_SPACE_sRGB : FWWrapper.CFWWrapperCtrl.InputColorSpace.FWW_INPUT_COLOR_SPACE_Adobe;
                    if(fwwCtrl.GetImage(mes.FullScanPath, mes.APF_FullScan_Image_Path, WReq)
                        != FWWrapper.CFWWrapperCtrl.FWW_ERROR.FWW_RTC_SUCCESS)
                    {
                        throw new ApplicationException();
                    }
                }
                finally
                {
                    // The finally block disposes the wrapper on success and on every failure path.
                    if(fwwCtrl != null)
                    {
                        fwwCtrl.Dispose();
                    }
                }

                // 指定回転画像を生成
                Size sizeRotated = (mes.Rotation_Angle == 0 || mes.Rotation_Angle == 180) ? new Size((int)mes.Thumbnail_Image_Size_W, (int)mes.Thumbnail_Image_Size_H) : new Size((int)mes.Thumbnail_Image_Size_H, (int)mes.Thumbnail_Image_Size_W);
                // For 0 or 180 degrees the thumbnail keeps W×H; for 90 or 270 it is made H×W. For
                // example, a 160×120 thumbnail at 90 degrees is created as 120×160, and the
                // rotation that follows turns it back into 160×120.
                CorrectImage(mes.APF_FullScan_Image_Path, mes.APF_Thumbnail_Image_Path, sizeRotated, "");
                // Rotates the thumbnail file in place; angles other than 90, 180 and 270 leave it
                // unchanged.
                RotateImage(mes.APF_Thumbnail_Image_Path, mes.Rotation_Angle);
            }
            catch(Exception e)
            {
                // Every exception, wherever it was thrown in this method, first posts
                // IMAGE_CORRECT_IF_ERROR for the order.
                EventMessageOrderID mesErr = new EventMessageOrderID();
                mesErr.MessageID = EvtMsg.IMAGE_CORRECT_IF_ERROR;
                mesErr.Order_ID = mes.Order_ID;
                m_queBuffer.EnqueueEvent(mesErr);

                // Only the interface exception carries an error code, and only that case waits on
                // ErrAttn6831Semaphore. Other exceptions show an unexpected-error attention and
                // return at once.
                talmevexRenveriaImgIFCException ex = e as talmevexRenveriaImgIFCException;
                if(ex != null)
                {
                    CtrlCommon.DispErrorAttention((UInt32)(SrmCtrlErrCode.EIW_E_IMAGE_CREATE_FAILED), 0, (uint)ex.ErrorCode);
                    commonGlobal.ErrAttn6831Semaphore.WaitOne();
                }
                else
                {
                    CtrlCommon.DispErrorAttention((UInt32)(SrmCtrlErrCode.EIW_E_UNEXPECTED_ERROR), 0);
                }
                return false;
            }
            return true;
        }
        #endregion

        #region CorrectImage
        /// <summary>
        /// Builds a command ID 1 request that resizes strSrcPath to dstSize and writes it to
        /// strDstPath. Colour management is switched on only for a non-empty LUT path, so the empty
        /// string from CreateRenveriaImages turns it off. A failure is thrown as the interface
        /// exception with its last error code.
        /// </summary>
        private void CorrectImage(string strSrcPath, string strDstPath, Size dstSize, string strLUTPath)
        {
            // The destination folder is created first, so the correction interface can write into
            // it.
            Directory.CreateDirectory(Path.GetDirectoryName(strDstPath));

            ICCS xml_struct = new ICCS();
            CreateICCSCmdHD(ref xml_struct.m_VCmdHD, 1);
            xml_struct.m_VFramPara.Add(new FramPara());
            xml_struct.m_VFramPara[0].m_VCmsInf.Add(new CmsInf());
            xml_struct.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Add(string.IsNullOrEmpty(strLUTPath) ? (int)eCmsSw.OFF : (int)eCmsSw.ON);
            xml_struct.m_VFramPara[0].m_VCmsInf[0].m_VCmsDatFlg.Add((int)eCmsDatFlg.OFF);
            xml_struct.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Add(strLUTPath);
            xml_struct.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            xml_struct.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(strSrcPath);
            xml_struct.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(strDstPath);
            xml_struct.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(dstSize.Width);
            xml_struct.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(dstSize.Height);

            TALMEVEXImgIFCs.TALMEVEXImgIFCs objICAPI_XML_Access = new ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs();
            byte[] pszBuf;
            XmlAccess.XMLStruct2Mem<ICCS>(xml_struct, out pszBuf);
            String strXML = XmlAccess.XMLMem2String(pszBuf);
            if(objICAPI_XML_Access.CorrectImg(strXML) == false)
            {
                throw new talmevexRenveriaImgIFCException(objICAPI_XML_Access.GetLastError());
            }
        }
        #endregion

        #region RotateImage
        /// <summary>
        /// The angle is handled as counter-clockwise while RotateFlipType rotates clockwise, so 90
        /// maps to Rotate270 and 270 maps to Rotate90.
        /// </summary>
        private void RotateImage(string strPath, uint uiAngle)
        {
            switch(uiAngle)
            {
            case 90:
            case 180:
            case 270:
                System.Drawing.RotateFlipType rotatet = System.Drawing.RotateFlipType.RotateNoneFlipNone; // 画像の回転関係
                if(uiAngle == 90)
                {
                    rotatet = RotateFlipType.Rotate270FlipNone;
                }
                else if(uiAngle == 180)
                {
                    rotatet = RotateFlipType.Rotate180FlipNone;
                }
                else if(uiAngle == 270)
                {
                    rotatet = RotateFlipType.Rotate90FlipNone;
                }
                // The bitmap is loaded, rotated and saved back under the same path as a BMP.
                Bitmap buffer_bm = (Bitmap)Image.FromFile(strPath);
                buffer_bm.RotateFlip(rotatet);
                buffer_bm.Save(strPath, System.Drawing.Imaging.ImageFormat.Bmp);
                buffer_bm.Dispose();
                break;
            }
            return;
        }
        #endregion

        /// <summary>
        /// ディレクトリサイズを取得
        /// </summary>
        /// <param name="stDirPath">ディレクトリパス</param>
        /// <returns>ディレクトリサイズ</returns>
        public static long GetDirectoryFileSize(string stDirPath)
        {
            // Wraps the path in a DirectoryInfo and delegates to the recursive overload.
            DirectoryInfo hDirectoryInfo = new DirectoryInfo(stDirPath);
            return GetDirectoryFileSize(hDirectoryInfo);
        }

        /// <summary>
        /// ディレクトリサイズを取得
        /// </summary>
        /// <param name="hDirectoryInfo">ディレクトリパス情報</param>
        /// <returns>ディレクトリサイズ</returns>
        public static long GetDirectoryFileSize(DirectoryInfo hDirectoryInfo)
        {
            //ディレクトリ配下下のファイルサイズを取得
            long lFileSize = 0;
            // Adds up the byte lengths of the files here and, through recursion, in every
            // subfolder. An empty tree gives 0.
            foreach (FileInfo objFileInfo in hDirectoryInfo.GetFiles())
            {
                lFileSize += objFileInfo.Length;
            }

            //ディレクトリ配下のディレクトリサイズを取得
            foreach (DirectoryInfo objDirectoryInfo in hDirectoryInfo.GetDirectories())
            {
                lFileSize += GetDirectoryFileSize(objDirectoryInfo);
            }

            return lFileSize;
        }

        /// <summary>
        /// Deletes the order's rows table by table, plus the order data and the counter. There is
        /// no catch here, so an exception stops the remaining deletions and is logged by the worker
        /// loop's handler.
        /// </summary>
        private void DeleteOrderDB(string Order_ID)
        {
            m_deleteDB.deleteTable(Order_ID, "tbl_APSFilm_Mag_Info");
            m_deleteDB.deleteTable(Order_ID, "tbl_configxml");
            m_deleteDB.deleteTable(Order_ID, "tbl_customer_Info");
            m_deleteDB.deleteTable(Order_ID, "tbl_dpof_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_frame_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_ics");
            m_deleteDB.deleteTable(Order_ID, "tbl_order_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_order_info_wgpos");
            OrderDataAcc.DeleteOrderData(Order_ID);
            m_deleteDB.deleteTable(Order_ID, "tbl_piece_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_pricelist_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_print_ch_settings");
            m_deleteDB.deleteTable(Order_ID, "tbl_print_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_print_outimage_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info_disp");
            m_deleteDB.deleteTable(Order_ID, "tbl_saveimage_outimage_info");
            m_deleteDB.deleteTable(Order_ID, "tbl_scanning_info");
            m_deleteDB.deleteCounter(Order_ID);
        }

        private void DeleteOrderFolder(string Order_ID)
        {
            try
            {
                // パス長超過の原因になるので削除処理はなるべく内部から
                if (Directory.Exists(@"" + CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID))
                {
                    // Only IOException is retried. A first failure sets the count to 1, and the
                    // eleventh failure makes it 11, which ends the loop. That gives 11 attempts
                    // with 10 waits of 500 ms, about 5 seconds.
                    int retryCount = 0;
                    bool continueFlg = true;

                    while (continueFlg)
                    {
                        try
                        {
                            Directory.Delete(@"" + CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID, true);
                            continueFlg = false;
                        }
                        catch (IOException ex)
                        {
                            // 例外が発生した場合はRetry
                            retryCount++;

                            // After the last retry fails, the loop breaks and the method continues
                            // without an exception, so the size refresh and the full-scan folder
                            // deletion still run.
                            if (10 < retryCount)
                            {
                                CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, "DeleteOrderFolder() 1  Exception  MESSAGE : " + ex.Message + ", TYPE : " + ex.GetType().ToString());                                
                                CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, "DeleteOrderFolder() 1  Exception  PATH : " + CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID);
                                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                                break;
                            }

                            CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, "DeleteOrderFolder() 1  Retry  PATH : " + CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID + ", Retry Count : " + retryCount.ToString());
                            Thread.Sleep(500);
                        }
                    }
                }

                // The disk total is refreshed from the order-data image sum whether the image
                // folder was deleted, missing, or left in place after the retries.
                CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

                if (Directory.Exists(@"" + CCommonConfigXml.getFullScanImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID))
                {
                    // The full-scan folder uses the same retry scheme: up to 11 attempts, 500 ms
                    // apart.
                    int retryCount = 0;
                    bool continueFlg = true;

                    while (continueFlg)
                    {
                        try
                        {
                            Directory.Delete(@"" + CCommonConfigXml.getFullScanImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID, true);
                            continueFlg = false;
                        }
                        catch (IOException ex)
                        {
                            // 例外が発生した場合はRetry
                            retryCount++;

                            if (10 < retryCount)
                            {
                                CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, "DeleteOrderFolder() 2  Exception  MESSAGE : " + ex.Message + ", TYPE : " + ex.GetType().ToString());                                
                                CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, "DeleteOrderFolder() 2  Exception  PATH : " + CCommonConfigXml.getFullScanImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID);
                                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                                break;
                            }

                            CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, "DeleteOrderFolder() 2  Retry  PATH : " + CCommonConfigXml.getFullScanImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID + ", Retry Count : " + retryCount.ToString());
                            Thread.Sleep(500);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions other than IOException end up here and skip whatever steps remain.
                // The log names the image folder path even when the full-scan step failed, and it
                // is then flushed to file.
                CCommonLog.opeLog.LogToMemory(LogLevelEnum.EXCEPTION, "DeleteOrderFolder() : folder=" + CCommonConfigXml.getImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID + " : " + ex.Message + " : " + ex.GetType());

                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }

        /// <summary>
        /// The worker loop runs while this is true; StopThread sets it to false.
        /// </summary>
        public bool m_EndFlag = true;
        /// <summary>
        /// Both queues are static, and every access to them in this class happens under
        /// m_lockObject.
        /// </summary>
        private static Queue<object> m_FastQue = new Queue<object>();
        private static Queue<object> m_NormalQue = new Queue<object>();
        private readonly object m_lockObject = new object();
        /// <summary>
        /// The worker sets this event when it dequeues an AbortFullScan; AbortCreateFullImg waits
        /// on it.
        /// </summary>
        public AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);

        //コンストラクタ
        public ManageOrderProc(ManageQueueBuffer QueueBuffer, System.AsyncCallback acb)
        {
            m_queBuffer = QueueBuffer;
            
            // The delegate's BeginInvoke runs AsyncManageOrderProc on a pool thread, and the
            // callback passed in is invoked when that method returns.
            DelegateAsync da = new DelegateAsync(AsyncManageOrderProc);
            // The semaphore must be assigned before BeginInvoke, because the worker waits on it at
            // once. Because it is named, an existing system semaphore with this name is opened
            // instead, and its current count is kept.
            m_Semaphore = new Semaphore(0, 30000, TALMEVEX_MANAGE_ORDER_PROC_SEMAPHO_NAME);

            System.AsyncCallback callback = acb;
            da.BeginInvoke(callback, null);
        }
        
        //デリゲート
        public delegate void DelegateAsync();

        #region EnqueueEvent
        //イベントの発生メソッド
        public bool EnqueueEvent(object evt, bool fastFlg)
        {
            bool ret = true;

            lock (m_lockObject)
            {
                try
                {
                    // 先頭へ入れる場合はキューの入り口側に入れる
                    if (fastFlg)
                    {
                        // The worker always empties the fast queue before it takes anything from
                        // the normal queue.
                        m_FastQue.Enqueue(evt);
                    }
                    else
                    {
                        m_NormalQue.Enqueue(evt);
                    }

                    // One release per queued object keeps the semaphore count equal to the number
                    // of queued items. If Release throws, for example when the count would pass
                    // 30000, the object stays queued without a matching count and false is
                    // returned.
                    m_Semaphore.Release(1);
                }
                catch(Exception ex)
                {
                    CCommonLog.opeLog.LogToMemory(LogLevelEnum.EXCEPTION, "EnqueueEvent2() : " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    CCommonLog.opeLog.FileOut();

                    ret = false;
                }
            }

            return ret;
        }
        #endregion

        #region StopThread
        /// <summary>
        /// スレッドの終了を通達
        /// </summary>
        public void StopThread()
        {
            // The flag is cleared first. A plain object on the fast queue then wakes the worker;
            // it matches no handler, so the loop checks the flag and ends, leaving any remaining
            // items unprocessed.
            m_EndFlag = false;
            object mes = new object();
            EnqueueEvent(mes, true);
        }
        #endregion

        #region AbortCreateFullImg
        /// <summary>
        /// 指定されたイメージ生成の中止
        /// </summary>
        /// <param name="Order_ID">Order_ID</param>
        public void AbortCreateFullImg(string Order_ID, string Order_No_Disp)
        {
            CCommonLog.outimageCreateLog.LogToMemory(LogLevelEnum.NOTICE, string.Format("[ETC        ][{0}]イメージ作成中止要求受信", Order_No_Disp));

            // Filtered copies are built and then swapped in, so the static queues never hold a
            // partly filtered state while the lock is held.
            Queue<object> queueNormal = new Queue<object>();
            Queue<object> queueFast = new Queue<object>();

            // とりあえずキューをはきだす（作成中でなければ、処理の効率化のために先に上位でチェック）
            lock (m_lockObject)
            {
                // The count is taken up front so the loop dequeues exactly the items present when
                // filtering started.
                int cnt = m_FastQue.Count;

                try
                {
                    for (int textCnt = 0; textCnt < cnt; textCnt++)
                    {
                        object evt = m_FastQue.Dequeue();
                        // Only objects whose exact type is CreateFullScan and whose Order_ID
                        // matches are dropped; everything else is kept in its original order.
                        if (evt.GetType() == typeof(CreateFullScan))
                        {
                            CreateFullScan mes = (CreateFullScan)evt;

                            if (mes.Order_ID != Order_ID)
                            {
                                queueFast.Enqueue(evt);
                            }
                        }
                        else
                        {
                            queueFast.Enqueue(evt);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(LogLevelEnum.EXCEPTION, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                }

                m_FastQue.Clear();
                // Semaphore counts for the dropped entries are not taken back. When the worker
                // later wakes with both queues empty, Dequeue throws InvalidOperationException,
                // which its inner catch logs before it goes back to waiting.
                m_FastQue = queueFast;
            }

            lock (m_lockObject)
            {
                int cnt = m_NormalQue.Count;

                try
                {
                    for (int textCnt = 0; textCnt < cnt; textCnt++)
                    {
                        object evt = m_NormalQue.Dequeue();
                        if (evt.GetType() == typeof(CreateFullScan))
                        {
                            CreateFullScan mes = (CreateFullScan)evt;

                            if (mes.Order_ID != Order_ID)
                            {
                                queueNormal.Enqueue(evt);
                            }
                        }
                        else
                        {
                            queueNormal.Enqueue(evt);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(LogLevelEnum.EXCEPTION, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                }

                m_NormalQue.Clear();
                m_NormalQue = queueNormal;
            }

            // イメージ中止指示が実行される前に実行中の場合は中止イベントをキューイングして終了
            AbortFullScan abort = new AbortFullScan();
            // The marker carries the order's full-scan folder path; the worker's AbortFullScan
            // branch only sets the event.
            abort.FullScanPath = CCommonConfigXml.getFullScanImageFolderPath() + @"" + Path.DirectorySeparatorChar + @"" + Order_ID;

            // The marker goes on the fast queue. Because the worker handles one item at a time, by
            // the time it reaches the marker any full-scan creation it had already started has
            // finished.
            EnqueueEvent(abort, true);
            // Blocks the caller until the worker dequeues the abort marker and sets the event.
            m_autoResetEvent.WaitOne();
        }
        #endregion

        //ManageOrderのスレッド
        public void AsyncManageOrderProc()
        {
            // Names the pool thread only if it has no name yet.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "ManageOrderSubThread";
            }

            // The database object is created here, so the handlers that use it work only on this
            // thread.
            m_deleteDB = new manageOrderData();

            while (m_EndFlag)
            {
                try
                {
                    bool retQueue = true;
                    object mes = new object();

                    // キューにイベントが入るまで待つ
                    m_Semaphore.WaitOne();

                    lock (m_lockObject)
                    {
                        try
                        {
                            // The fast queue is checked first; if both queues are empty, the
                            // normal-queue Dequeue throws and is caught below.
                            if (m_FastQue.Count > 0)
                            { 
                                mes = m_FastQue.Dequeue(); 
                            }
                            else
                            { 
                                mes = m_NormalQue.Dequeue();
                            }
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(LogLevelEnum.EXCEPTION, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);

                            retQueue = false;
                        }
                    }

                    // A failed dequeue skips dispatch and goes back to waiting.
                    if (retQueue == false) continue;

                    // Dispatch compares exact types. Objects of any other type, such as
                    // StopThread's plain object, fall through and are dropped.
                    if (mes.GetType() == typeof(COrderProcDeleteOrderDB))
                    {
                        COrderProcDeleteOrderDB mes2 = (COrderProcDeleteOrderDB)mes;
                        DeleteOrderDB(mes2.Order_ID);
                    }
                    else if (mes.GetType() == typeof(COrderProceDeleteOrder))
                    {
                        COrderProceDeleteOrder mes2 = (COrderProceDeleteOrder)mes;
                        DeleteOrderFolder(mes2.Order_ID);
                    }
                    else if (mes.GetType() == typeof(COrderProceEZControllerOrdersFree))
                    {
                        COrderProceEZControllerOrdersFree mes2 = (COrderProceEZControllerOrdersFree)mes;
                        // The folder's total byte size is computed here.
                        GetDirectoryFileSize(mes2.EZController_OrdersPath);
                    }
                    else if (mes.GetType() == typeof(AbortFullScan))
                    {
                        // Releases the thread blocked in AbortCreateFullImg.
                        m_autoResetEvent.Set();
                    }
                    else if (mes.GetType() == typeof(CreateFullScan))
                    {
                        CreateFullScanImage(mes);
                    }
                    else if (mes.GetType() == typeof(CDeleteNhfPlusFolder))
                    {
                        try
                        {
                            CDeleteNhfPlusFolder delNhfPlusFolder = (CDeleteNhfPlusFolder)mes;
                            // The parent directory of the given path is deleted with all its
                            // contents, not the path itself. For example, a path of A\B\C removes
                            // A\B.
                            string parentDirName = Path.GetDirectoryName(delNhfPlusFolder.NhfPlusFolderPath);
                            CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, string.Format("NHF+フォルダー削除開始"));
                            Directory.Delete(parentDirName, true);
                            CCommonLog.opeLog.LogToMemory(LogLevelEnum.OPERATION, string.Format("NHF+フォルダー削除完了"));
                        }
                        catch (Exception ex)
                        {
                            CCommonLog.opeLog.LogToMemory(LogLevelEnum.EXCEPTION, "AsyncManageOrderProc(CDeleteNhfPlusFolder) : " + ex.Message + " : " + ex.GetType());
                            CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                        }
                    }
                    else if (mes.GetType() == typeof(CNhfPlusImageSize))
                    {
                        NhfPlusImageSize(mes);
                    }
                    else if (mes.GetType() == typeof(ProcPhotoBookCorrectImageCopy))
                    {
                        // Execute's result selects between the completion event and the error
                        // path. On failure the message is logged, a disk-space attention naming
                        // the order folder is shown, and IMAGE_CORRECT_IF_ERROR is posted.
                        if (((ProcPhotoBookCorrectImageCopy)mes).Execute())
                        {
                            EventMessageOrderID evtMes;
                            evtMes = new EventMessageOrderID();
                            evtMes.MessageID = EvtMsg.PHOTO_BOOK_CORRECT_IMAGECOPY_COMPLETED;
                            evtMes.Order_ID = ((ProcPhotoBookCorrectImageCopy)mes).m_Order_ID;

                            m_queBuffer.EnqueueEvent(evtMes);
                        }
                        else
                        {
                            CCommonLog.opeLog.LogToMemory(LogLevelEnum.EXCEPTION, "ProcPhotoBookCorrectImageCopy ERROR:" + ((ProcPhotoBookCorrectImageCopy)mes).m_ErrorMessage);
                            List<string> lErrMsg = new List<string>();
                            // フォルダ名
                            lErrMsg.Add(((ProcPhotoBookCorrectImageCopy)mes).m_CT_Order_Folder);
                            // エラーダイアログ表示
                            CtrlCommon.DispErrorAttention((UInt32)(SrmCtrlErrCode.EIW_E_DIS_INSUFFICIEN_SPACE), 0, lErrMsg);

                            // イメージ受信要求(受信失敗)
                            EventMessageOrderID evtMes;
                            evtMes = new EventMessageOrderID();
                            evtMes.MessageID = EvtMsg.IMAGE_CORRECT_IF_ERROR;
                            evtMes.Order_ID = ((ProcPhotoBookCorrectImageCopy)mes).m_Order_ID;

                            m_queBuffer.EnqueueEvent(evtMes);
                        }
                    }

                    mes = null;
                }
                catch (Exception ex)
                {
                    // Any exception a handler lets out is logged and flushed to file, and the loop
                    // goes on with the next item.
                    CCommonLog.opeLog.LogToMemory(LogLevelEnum.EXCEPTION, "AsyncManageOrderProc() : " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    CCommonLog.opeLog.FileOut();
                }
            }

            // Runs once the flag is cleared; after it returns, the constructor's callback is
            // invoked.
            m_deleteDB.closeDB();
        }
    }
}
