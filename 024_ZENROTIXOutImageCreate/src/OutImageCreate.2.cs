/*
 * Turns print and media image-creation requests into queue entries, and provides the helpers used
 * while those images are built. Execute and Execute_Media run under m_lockObject. Requests whose
 * order ID is on the cancel lists (deleteOrderIDs, and deleteMediaOrderIDs for media) are dropped.
 * Other requests go into the express or common queue of a printer unit, or into the media queue,
 * through m_cPrinterQueueAdmin, and one count is then released on semaphore. The common queues can
 * be re-sorted from UI-supplied order IDs and per-order flags, and an express order pulls its
 * already queued items into the express queue. The remaining members run the correction for one
 * print and record its result, choose a paper type number by print kind, build the composite
 * image, and patch a BMP header's resolution.
 */
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.COMMON.LOG;
using System.Threading;
using System.Collections.Generic;
using System.Drawing.Imaging;


namespace ZENROTIX.OutImageCreate
{
    public partial class OutImageCreate
    {
        /// <summary>
        /// プリント画像作成処理のサブ関数
        /// </summary>
        /// <param name="Execute_CreateImg"></param>
        /// <param name="ID"></param>
        /// <param name="RESULT"></param>
        /// <param name="i"></param>
        /// <param name="PrintInfo"></param>
        /// <param name="PrinterInf"></param>
        /// <param name="PaperInf"></param>
        /// <param name="pieceInfo"></param>
        /// <param name="structConfig"></param>
        /// <param name="PProfile"></param>
        /// <param name="isMicroRotate">マイクロローテートフラグ</param>
        /// <param name="pSaveCompositeImage"></param>
        /// <returns></returns>
        private T_CREATEIMAGE_INFO OutImageCreate_Print_Sub03(T_CREATEIMAGE_INFO Execute_CreateImg, uint[] ID, uint[] RESULT, int i, Print_Info PrintInfo, Printers_Info PrinterInf, Paper_Info PaperInf, Piece_Info pieceInfo, CONFIGXML structConfig, PRINTERPROFILEINFOXML PProfile, bool isMicroRotate, string pSaveCompositeImage)
        {
            // Only talmevexCreateImageException is caught here. Any other exception leaves without
            // touching ID[i] or RESULT[i].
            try
            {
                // Bundles the print, paper, piece, printer, config and profile data with the
                // request's channel settings and order ID into the single argument the correction
                // call takes.
                Collect.ExecCorrectImage_Arg arg = new Collect.ExecCorrectImage_Arg();
                arg.printInfo = PrintInfo;
                arg.paperInfo = PaperInf;
                arg.pieceInfo = pieceInfo;
                arg.printerInfo = PrinterInf;
                arg.configInfo = structConfig;
                arg.PProfile = PProfile;
                arg.pchSetting = Execute_CreateImg.printCH;
                arg.Order_ID = Execute_CreateImg.Order_ID;
                // ExecCorrectImageIf reports success as a bool. Both outcomes are logged and
                // written into the caller's parallel arrays at index i, so i must be valid for ID,
                // RESULT and Print_No.
                if (Collect.ExecCorrectImageIf(arg, Execute_CreateImg.ImageQuality, isMicroRotate, pSaveCompositeImage))
                {
                    CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                        string.Format("[PRINT IMAGE]成功：通常プリント : OrderID={0} : JobID={1} : PrintNo={2}",
                                        Execute_CreateImg.Order_ID,
                                        Execute_CreateImg.Job_ID.ToString(),
                                        Execute_CreateImg.Print_No[i].ToString()));

                    // ID[i] receives the print number on success and on failure, so the caller can
                    // always pair RESULT[i] with its print.
                    ID[i] = (uint)Execute_CreateImg.Print_No[i];
                    // 0 in RESULT marks success for this print.
                    RESULT[i] = 0;
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                        string.Format("[PRINT IMAGE]失敗：通常プリント : OrderID={0} : JobID={1} : PrintNo={2}",
                                        Execute_CreateImg.Order_ID,
                                        Execute_CreateImg.Job_ID.ToString(),
                                        Execute_CreateImg.Print_No[i].ToString()));

                    ID[i] = (uint)Execute_CreateImg.Print_No[i];
                    // 1 in RESULT marks failure for this print.
                    RESULT[i] = 1;
                }
            }
            catch (talmevexCreateImageException e)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "------------------------------------------------------------");
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "ExecCorrectImageIf() Exception " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "                     Order_ID=" + Execute_CreateImg.Order_ID);
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "                     Job_ID=" + Execute_CreateImg.Job_ID.ToString());
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "                     Print_No=" + ID[i].ToString());

                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);

                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "------------------------------------------------------------");
                // FileOut is called on this error path so the buffered error block is written out
                // before the exception is rethrown.
                CCommonLog.outimageCreateLog.FileOut();
                // The slot is marked failed before rethrowing, so a caller that catches the
                // exception still finds a filled ID/RESULT pair for index i.
                ID[i] = (uint)Execute_CreateImg.Print_No[i];
                RESULT[i] = 1;
                throw;
            }

            // Returns the request object that was passed in; this method does not reassign it.
            return Execute_CreateImg;
        }

        /// <summary>
        /// Virtual factory so a derived class can substitute its own CompositeImage. The base
        /// version forwards every argument to the constructor in the same order.
        /// </summary>
        protected virtual CompositeImage IntialCompositeClass(
            Print_Info prnInf, Paper_Info paperInf, CONFIGXML strConfig, Piece_Info pcInf,
            CompositeImage.PrintNum prntNum, CompositeImage.TitleStr str, CompositeImage.IndexDate date,
            CompositeImage.LabelIndexFileInfo lblFileInfo,
            Printers_Info printerInf, PRINTERPROFILEINFOXML PProfile, PrintCH_Settings printCHxml, string stLogoFilePath, APSFilm_Mag_Info apsInfo,
            int totalPrnNum, int printNum, List<Created_Image> totalCreateImage, T_CPIndexPieceInfo CPIndexPieceInfo, string OrderID)
        {
            return new CompositeImage(
                prnInf, paperInf, strConfig, pcInf, prntNum, str, date, lblFileInfo,
                printerInf, PProfile, printCHxml, stLogoFilePath, apsInfo, totalPrnNum, printNum, totalCreateImage, CPIndexPieceInfo, OrderID
            );
        }

        //選択できる用紙タイプNoを取得
        protected uint GetPaperType(Print_Info PrintInfo, Piece_Info pieceInfo, PrintCH_Settings PCH, bool bIsLblIdx)
        {
            // The frame info is read in the single-piece and exchange branches through
            // m_VGui_Info[0].m_Vprintsize[0], so it must hold at least one GUI entry with one
            // print size there.
            Frame_Info frameInfo = Collect.GetFrameInfo(PrintInfo);
            uint uiPaperType = 0;

            // Three cases. A single-piece print kind takes the normal paper type for its first
            // print size. An index type takes the index paper type from its media type and label
            // flag. Anything else is an exchange print, which uses the NTO3 paper type number when
            // present, or else the normal paper type.
            if (PrintInfo.m_FPrint_Kind == (uint)E_PrintKind_XML.ICHI_PIECE_ONE)
            {
                //指定したPSサイズの1380の用紙IDのリストを返す
                uiPaperType = Collect.GetNormalPrintPaperType(frameInfo.m_VGui_Info[0].m_Vprintsize[0], PCH);
            }
            else if (Collect.IsIndexType(PrintInfo))
            {
                //PrintInfoから使用メディアタイプを取得（フィルムタイプ or 次世代エンコードデータ）
                Collect.EInpMediaType isNTO5 = Collect.GetInpMediaType(pieceInfo);

                // bIsLblIdx affects only this index branch and is ignored for the other print
                // kinds.
                uiPaperType = Collect.GetIndexPaperType(isNTO5, bIsLblIdx, PCH);
            }
            else
            {
                //交換プリントのみ、NTO3オーダ対応
                if (IsNTO3Order(frameInfo))
                {
                    // Reached only when the first frame print size carries at least one paper type
                    // number, so the getter below normally returns that number rather than its
                    // default.
                    uiPaperType = GetNTO3OrderPrintPaperTypeNo(frameInfo);
                }
                else
                {
                    //指定したPSサイズの1380の用紙IDのリストを返す
                    uiPaperType = Collect.GetNormalPrintPaperType(frameInfo.m_VGui_Info[0].m_Vprintsize[0], PCH);
                }
            }

            return uiPaperType;
        }

        //NTO3オーダ判定
        private bool IsNTO3Order(Frame_Info frameInfo)
        {
            try
            {
                // An order counts as NTO3 only when both lists are non-empty. Any exception while
                // reading, such as an empty m_VGui_Info, is logged and treated as not NTO3.
                if ((0 < frameInfo.m_VGui_Info[0].m_VFrame_PrintSize.Count) && (0 < frameInfo.m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaper_Type_No.Count))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, string.Format("IsNTO3Order() Exception : {0} : {1}",e.Message,e.GetType().ToString()));
            }

            return false;
        }

        //NTO3オーダ時のプリント用紙タイプNo取得
        private uint GetNTO3OrderPrintPaperTypeNo(Frame_Info frameInfo)
        {
            // The value 1 is returned when the lists are empty or reading them throws. Otherwise
            // the first paper type number of the first frame print size is returned.
            uint paperTypeNo = 1;

            try
            {
                if ((0 < frameInfo.m_VGui_Info[0].m_VFrame_PrintSize.Count) && (0 < frameInfo.m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaper_Type_No.Count))
                {
                    paperTypeNo = frameInfo.m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaper_Type_No[0];
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, string.Format("GetNTO3OrderPrintPaperTypeNo() Exception : {0} : {1}",e.Message,e.GetType().ToString()));
            }

            return paperTypeNo;
        }

        //BMPファイルの解像度を設定
        private bool SetBmpResolution(string BmpPath,double Xdpi,double Ydpi)
        {
            // Writes the horizontal and vertical resolution into an existing BMP file in place. In
            // the standard BMP layout, offset 38 is the X pixels-per-metre field of the info
            // header, right after the 14-byte file header and 24 bytes of the info header, and the
            // Y field follows at 42.
            Byte[] bytesENB = new Byte[4];
            int ParamInt = 0;
            int FsPos = 0;

            //ファイルストリームを読み書きで開く
            using (FileStream fsRead =
                new FileStream(BmpPath, FileMode.Open, FileAccess.ReadWrite))
            {
                //解像度の位置に移動する
                fsRead.Seek(FsPos + 38, SeekOrigin.Begin);

                // Converts dots per inch to pixels per metre, adding 0.5 before truncation to
                // round. Example: 300 dpi gives 300*1000/25.4 = 11811.02, plus 0.5 is 11811.52,
                // truncated to 11811.
                ParamInt = (int)(Xdpi * 1000 / 25.4 + 0.5);
                // BitConverter uses the machine's byte order. BMP fields are little-endian, so the
                // bytes match the file format on little-endian hardware.
                bytesENB = BitConverter.GetBytes(ParamInt);

                // Write advances the stream position by 4, so the Y value written next lands at
                // offset 42 without another Seek.
                fsRead.Write(bytesENB, 0, 4);//X方向の解像度を書く

                ParamInt = (int)(Ydpi * 1000 / 25.4 + 0.5);
                bytesENB = BitConverter.GetBytes(ParamInt);

                fsRead.Write(bytesENB, 0, 4);//Y方向の解像度を書く
            }

            // Always returns true. A missing or locked file surfaces as an exception from
            // FileStream instead of a false result.
            return true;
        }

        /// <summary>
        /// 通常プリントで画像を作る
        /// </summary>
        /// <param name="imgInf"></param>
        /// <param name="uiErrCode"></param>
        /// <param name="express"></param>
        /// <param name="Order_IDs"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool Execute(
            object imgInf,
            out E_RET_ERR uiErrCode,
            bool express,
            List<string> Order_IDs,
            List<bool> state)
        {

            //===================== Lockここから =================================
            lock (m_lockObject)
            {
                // The whole method holds m_lockObject. CheckDeleteOrder takes the same lock again,
                // which is allowed because C# lock is re-entrant for the owning thread.
                bool deleteValidFlg= false;
                // When GetOrderInfo yields an empty string, the cancel-list check is skipped and
                // the request is treated as not cancelled.
                string inOrder_ID = string.Empty;

                //注文情報を取得
                inOrder_ID = this.GetOrderInfo(imgInf);

                //中止オーダIDリストにあるかを確認
                if (inOrder_ID != string.Empty)
                    deleteValidFlg = CheckDeleteOrder(deleteValidFlg, inOrder_ID);

                //中止オーダ対象外
                if (!deleteValidFlg)
                {
                    // OrderID is filled only on the express path. On the common path it stays
                    // null, and that null is what the cancel event below carries.
                    string OrderID = null;

                    // A unit number of -1 rejects the request, except for the string "End". For a
                    // non-string request, "as string" yields null, which is never equal to "End".
                    int qiUnitNo = GetUnitNo(imgInf);

                    if (-1 == qiUnitNo && imgInf as string != "End")
                    {
                        CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "[Execute] 画像作成要求失敗");
                        // This rejection path releases the semaphore and reports ERR_SUCCESS, but
                        // returns false.
                        this.semaphore.Release(1);
                        uiErrCode = E_RET_ERR.ERR_SUCCESS;
                        return false;
                    }
                    try
                    {
                        //超特急の場合
                        if (express)
                        {
                            //注文情報を取得
                            OrderID = string.Empty;
                            // The order ID is read again here for the express reload and for
                            // logging.
                            OrderID = GetOrderInfo(imgInf);

                            //P2(超特急), P1(通常)にクイン指示されたデータを入れ替え
                            if (OrderID != string.Empty)
                                this.ReloadQue4ExpressOrder(OrderID);

                            // The admin places the request in the express queue of unit qiUnitNo.
                            this.m_cPrinterQueueAdmin.EnqueExp(imgInf, qiUnitNo);
                            // The type checks below only choose a log format. T_CREATEIMAGE_INFO
                            // holds an array of print numbers and its first entry is logged, while
                            // the price-sheet types expose a single Print_No.
                            if (imgInf.GetType() == typeof(T_CREATEIMAGE_INFO))
                            {
                                T_CREATEIMAGE_INFO t_ci = (T_CREATEIMAGE_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[EXPRESS QUEUE] 超特急キューへエンキュー : UnitNo = " + qiUnitNo.ToString() + " ：OrderID= " + OrderID.ToString() + " : JobID =" + t_ci.Job_ID.ToString() + " : PrintNo = " + t_ci.Print_No[0].ToString());
                            }
                            else if (imgInf.GetType() == typeof(T_PRICESHEET4ORDER_INFO))
                            {
                                T_PRICESHEET4ORDER_INFO t_ps4o = (T_PRICESHEET4ORDER_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[EXPRESS QUEUE] 超特急キューへエンキュー : UnitNo = " + qiUnitNo.ToString() + " ：OrderID= " + OrderID.ToString() + " : JobID =" + t_ps4o.Job_ID.ToString() + " : PrintNo = " + t_ps4o.Print_No.ToString());
                            }
                            else if (imgInf.GetType() == typeof(T_PRICESHEET4MEDIACOPY_INFO))
                            {
                                T_PRICESHEET4MEDIACOPY_INFO t_ps4mc = (T_PRICESHEET4MEDIACOPY_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[EXPRESS QUEUE] 超特急キューへエンキュー : UnitNo = " + qiUnitNo.ToString() + " ：OrderID= " + OrderID.ToString() + " : JobID =" + t_ps4mc.Job_ID.ToString() + " : PrintNo = " + t_ps4mc.Print_No.ToString());
                            }
                            else if (imgInf.GetType() == typeof(T_PRICESHEET4FLURALMEDIAOUT_INFO))
                            {
                                T_PRICESHEET4FLURALMEDIAOUT_INFO t_ps4fmo = (T_PRICESHEET4FLURALMEDIAOUT_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[EXPRESS QUEUE] 超特急キューへエンキュー : UnitNo=" + qiUnitNo.ToString() + "  : OrderID=" + t_ps4fmo.Order_ID + " : JobID =" + t_ps4fmo.Job_ID.ToString() + " : PrintNo=" + t_ps4fmo.Print_No.ToString());
                            }
                        }
                        else
                        {
                            //プリント画像作成要求を入れるQUEにエンキューする
                            this.m_cPrinterQueueAdmin.EnqueCom(imgInf, qiUnitNo);
                            // Same type-dependent logging as the express branch, with order IDs
                            // taken from the request objects themselves.
                            if (imgInf.GetType() == typeof(T_CREATEIMAGE_INFO))
                            {
                                T_CREATEIMAGE_INFO t_ci = (T_CREATEIMAGE_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[COM QUEUE  ] 通常キューへエンキュー : UnitNo=" + qiUnitNo.ToString() + " : OrderID=" + t_ci.Order_ID + " : JobID=" + t_ci.Job_ID.ToString() + " : PrintNo=" + t_ci.Print_No[0].ToString());
                            }
                            else if (imgInf.GetType() == typeof(T_PRICESHEET4ORDER_INFO))
                            {
                                T_PRICESHEET4ORDER_INFO t_ps4o = (T_PRICESHEET4ORDER_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[COM QUEUE  ] 通常キューへエンキュー : UnitNo=" + qiUnitNo.ToString() + " : OrderID=" + t_ps4o.Order_ID + " : JobID=" + t_ps4o.Job_ID.ToString() + " : PrintNo=" + t_ps4o.Print_No.ToString());
                            }
                            else if (imgInf.GetType() == typeof(T_PRICESHEET4MEDIACOPY_INFO))
                            {
                                T_PRICESHEET4MEDIACOPY_INFO t_ps4mc = (T_PRICESHEET4MEDIACOPY_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[COM QUEUE  ] 通常キューへエンキュー : UnitNo=" + qiUnitNo.ToString() + " : OrderID=" + t_ps4mc.Order_ID + " : JobID=" + t_ps4mc.Job_ID.ToString() + " : PrintNo=" + t_ps4mc.Print_No.ToString());
                            }
                            else if (imgInf.GetType() == typeof(T_PRICESHEET4FLURALMEDIAOUT_INFO))
                            {
                                T_PRICESHEET4FLURALMEDIAOUT_INFO t_ps4fmo = (T_PRICESHEET4FLURALMEDIAOUT_INFO)imgInf;
                                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                    "[COM QUEUE  ] 通常キューへエンキュー : UnitNo=" + qiUnitNo.ToString() + " : OrderID=" + t_ps4fmo.Order_ID + " : JobID=" + t_ps4fmo.Job_ID.ToString() + " : PrintNo=" + t_ps4fmo.Print_No.ToString());
                            }
                        }

                        //クインしたプリンタのキューを入れ替え
                        if (!ChangePrintQueue_sub(qiUnitNo, Order_IDs, state) && imgInf as string != "End")
                        {
                            // Reached when no printer queue has unit qiUnitNo; an "End" request is
                            // exempt. The semaphore is released before throwing so the catch below
                            // does not release it again.
                            CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "[OTHER QUEUE] 画像作成要求失敗");
                            this.semaphore.Release(1);
                            throw new talmevexCreateImageException("Execute");
                        }
                    }
                    catch (talmevexCreateImageException)
                    {
                        //ＲＩＰ画像データの作成完了を、メインに通知する為にイベント積む
                        CtrlCommon.DispErrorAttention(15010u, 7u);  //オーダ削除にて画像作成処理が中断
                        // Cancel path: raises attention 15010/7, then counts it in a shared
                        // counter under that counter's own lock.
                        lock (ZENROTIX.Controller.Common.commonGlobal.ErrAttn15010_0007)
                        {
                            ZENROTIX.Controller.Common.commonGlobal.ErrAttn15010_0007Count++;
                        }
                        // Blocks this thread on slot 7 of the shared semaphore array while
                        // m_lockObject is still held, so other callers of this class's locked
                        // methods wait until the slot is signalled.
                        ZENROTIX.Controller.Common.commonGlobal.ErrAttn15010Semaphore[7].WaitOne();
                        // Queues an admin cancel request for the order. On the common path
                        // Order_ID is null here.
                        EventMessageOrderID Event = new EventMessageOrderID();
                        Event.MessageID = EvtMsg.EVT_PRINT_ADMIN_CANCEL_REQ;
                        Event.Order_ID = OrderID;
                        queBuffer.EnqueueEvent(Event);

                        // An exception thrown inside a catch clause is not handled by the sibling
                        // catch below. It leaves Execute to the caller, and the lock is released
                        // on the way out.
                        throw new Exception("Execute");
                    }
                    catch (Exception e)
                    {
                        // Any other failure while enqueueing, logging or re-sorting is logged. One
                        // semaphore count is released, and false is returned with ERR_SUCCESS.
                        CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR,
                                                    "Execute() : " + e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                        this.semaphore.Release(1);
                        uiErrCode = E_RET_ERR.ERR_SUCCESS;
                        return false;
                    }
                    try
                    {
                        // One semaphore count is released per accepted request. If the semaphore
                        // is already at its maximum, a SemaphoreFullException is caught below and
                        // only logged, and the request stays queued.
                        this.semaphore.Release(1);

                        // Logging only: print requests show their first print number, and media
                        // and other types get a generic line.
                        if (imgInf.GetType() == typeof(T_CREATEIMAGE_INFO))
                        {
                            T_CREATEIMAGE_INFO t_ci = (T_CREATEIMAGE_INFO)imgInf;
                            CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                "[PRINT QUEUE]出力画像作成要求 : OrderID=" + t_ci.Order_ID + " : JobID=" + t_ci.Job_ID + " : PrintNo=" + t_ci.Print_No[0]);
                        }
                        else if (imgInf.GetType() == typeof(M_CREATEIMAGE_INFO))
                        {
                            CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG, "[MEDIA QUEUE]出力画像作成要求");
                        }
                        else
                        {
                            CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG, "[OTHER QUEUE]出力画像作成要求");
                        }
                    }
                    catch (SemaphoreFullException semExp)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR,
                                                    "Semaphore Full(class OutImageCreate)" + semExp.Message + " : " + semExp.GetType().ToString());
                    }
                    catch (IOException win32Exp)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR,
                                                    "Win32 Error(class OutImageCreate)" + win32Exp.Message + " : " + win32Exp.GetType().ToString());
                    }
                }

                // Cancelled and successfully queued requests both end here with true. The caller
                // cannot tell them apart from the result.
                uiErrCode = E_RET_ERR.ERR_SUCCESS;
                return true;
            }
            //===================== Lockここまで =================================
        }

        /// <summary>
        /// 画像作成要求のオーダIDが中止オーダリストに存在するか確認
        /// </summary>
        /// <param name="deleteValidFlg"></param>
        /// <param name="checkOrderID"></param>
        /// <returns></returns>
        public bool CheckDeleteOrder(bool deleteValidFlg, string checkOrderID)
        {
            // The incoming flag is returned unchanged when no match is found, so passing true
            // always yields true. Any exception is logged and also yields true, treating the order
            // as cancelled.
            try
            {
                lock (m_lockObject)
                {
                    for (int j = 0; j < this.deleteOrderIDs.Count; j++)
                    {
                        // Plain string equality, which is case-sensitive and ordinal, against each
                        // cancelled order ID. The loop stops at the first match.
                        if (checkOrderID== this.deleteOrderIDs[j])
                        {
                            deleteValidFlg = true;
                            break;
                        }
                    }
                }
                return deleteValidFlg;

            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG, "CheckDeleteOrder() : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                CCommonLog.outimageCreateLog.FileOut();
                return true;
            }
        }

        /// <summary>
        /// 超特急オーダを画像作成キューのトップに入れる
        /// </summary>
        /// <param name="inOrder_ID"></param>
        public void ReloadQue4ExpressOrder(string inOrder_ID)
        {
            PrinterQueue cPrinterQueue;
            int         cnt, j;

            object who;

            try
            {
                // Holds m_lockObject. When called from Execute, the lock is re-entered on the same
                // thread.
                lock (m_lockObject)
                {
                    if (inOrder_ID != string.Empty)
                    {
                        // Every printer queue is scanned, not only the queue of the unit that
                        // received the request.
                        for (int i = 0; i < this.m_iPrinterLen; i++)
                        {
                            //ｉ番目のPrinter_Queueのアドレスを取得し、
                            cPrinterQueue = this.m_cPrinterQueueAdmin.GetPrinterQueue(i);

                            //通常キューの数分繰り返す
                            for (cnt = cPrinterQueue.GetComQueCnt(), j = 0; j < cnt; j++)
                            {
                                //通常キューからデータ取得
                                who = cPrinterQueue.DequeCom();

                                //オーダ情報取得して、同じオーダなら超特急キューへ入れなおす
                                string orderID = GetOrderInfo(who);
                                // The loop count is taken before the loop starts, so each original
                                // item is dequeued exactly once. Matches go to express and the
                                // others are re-added at the tail, which keeps the common queue's
                                // order. Example: common A1, B1, A2 with target A gives express
                                // +A1, A2 and common B1.
                                if (orderID == inOrder_ID)
                                {
                                    cPrinterQueue.EnqueExp(who);
                                }
                                else
                                {
                                    cPrinterQueue.EnqueCom(who);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and flushed but not rethrown, so Execute continues with its
                // own enqueue.
                CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG, "ReloadQue4ExpressOrder() : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                CCommonLog.outimageCreateLog.FileOut();
            }
        }

        /// <summary>
        /// メディア画像生成処理
        /// </summary>
        /// <param name="imgInf"></param>
        /// <param name="uiErrCode"></param>
        /// <param name="express"></param>
        /// <param name="Order_IDs"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool Execute_Media(
            object imgInf,
            out E_RET_ERR uiErrCode,
            bool express,
            List<string> Order_IDs,
            List<bool> state)
        {
            //=====================Lockここから=================================
            lock (m_lockObject)
            {
                // Media requests are checked against both cancel lists inline rather than through
                // CheckDeleteOrder. A match in either list drops the request.
                bool deleteValidFlg           = false;
                string inOrder_ID             = string.Empty;

                //注文情報を取得
                inOrder_ID = this.GetOrderInfo(imgInf);

                //中止オーダIDリストにあるかを確認
                if (inOrder_ID != string.Empty)
                {
                    for (int j = 0; j < this.deleteOrderIDs.Count; j++)
                    {
                        if (inOrder_ID == this.deleteOrderIDs[j])
                        {
                            deleteValidFlg = true;
                            break;
                        }
                    }
                    // The media cancel list is scanned even when the first loop already matched.
                    // The result is the same, because the flag only changes to true.
                    for (int j = 0; j < this.deleteMediaOrderIDs.Count; j++)
                    {
                        if (this.deleteMediaOrderIDs[j] == inOrder_ID)
                        {
                            deleteValidFlg = true;
                            break;
                        }
                    }
                }

                //中止オーダ対象外
                if (!deleteValidFlg)
                {
                    //メディア出力キューにエンキュー
                    this.m_cPrinterQueueAdmin.EnqueMedia(imgInf);

                    //印刷画像出力要求キューの状態をUIに通知
                    ChangeMediaQueue_sub(Order_IDs, state);

                    try
                    {
                        // Released after the media enqueue and the queue-state call. An exception
                        // from ChangeMediaQueue_sub is outside this try, so it leaves the method
                        // before any release.
                        this.semaphore.Release(1);
                        if (imgInf.GetType() == typeof(M_CREATEIMAGE_INFO))
                        {
                            M_CREATEIMAGE_INFO info = (M_CREATEIMAGE_INFO)imgInf;
                            // The format arguments are placed out of order: {3} is the order ID,
                            // {1} the job ID and {2} the first media number.
                            CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                string.Format("[MEDIA QUEUE][{0}]メディア出力画像作成要求 : OrderId={3} : JobID={1} : MediaNo={2}", info.Order_No_Disp, info.Job_ID.ToString(), info.Media_No[0].ToString(), info.Order_ID));
                        }
                        else if (imgInf.GetType() == typeof(M_CREATE_PRINTIMAGE_INFO))
                        {
                            M_CREATE_PRINTIMAGE_INFO info = (M_CREATE_PRINTIMAGE_INFO)imgInf;
                            CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_DEBUG,
                                string.Format("[MEDIA QUEUE][{0}]プリントイメージ出力画像作成要求 : OrderId={3} : JobID={1} : MediaNo={2}", info.Order_No_Disp, info.Job_ID.ToString(), info.Media_No[0].ToString(), info.Order_ID));
                        }
                    }
                    catch (SemaphoreFullException semExp)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR,
                                                    "Execute_Media: Semaphore Full(class OutImageCreate)" + semExp.Message + " : " + semExp.GetType().ToString());
                    }
                    catch (IOException win32Exp)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR,
                                                    "Execute_Media: Win32 Error(class OutImageCreate)" + win32Exp.Message + " : " + win32Exp.GetType().ToString());
                    }
                }

                // Returns true both for requests that were enqueued and for cancelled ones that
                // were dropped.
                uiErrCode = E_RET_ERR.ERR_SUCCESS;
                return true;
            }
            //=====================Lockここまで=================================
        }

        /// <summary>
        /// 選択的にプリント画像出力キューを操作
        /// </summary>
        /// <param name="Order_IDs"></param>
        /// <param name="state"></param>
        public void ChangePrintQueue(List<string> Order_IDs, List<bool> state)
        {
            //=====================Lockここから=================================
            lock (m_lockObject)
            {
                // Re-sorts the common queue of every printer from the given order list. Failures
                // are logged and not rethrown.
                try
                {
                    ChangePrintQueue_sub(Order_IDs, state);
                }
                catch (Exception e)
                {
                    CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "ChangePrintQueue() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                }
            }
            //=====================Lockここまで=================================
        }

        /// <summary>
        /// プリント予定数一覧を更新
        /// </summary>
        /// <param name="Order_IDs"></param>
        /// <param name="state"></param>
        public void ChangeMediaQueue(List<string> Order_IDs, List<bool> state)
        {
            //=====================Lockここから=================================
            lock (m_lockObject)
            {
                // Same wrapper pattern as ChangePrintQueue, for the media-side update.
                try
                {
                    ChangeMediaQueue_sub(Order_IDs, state);
                }
                catch (Exception e)
                {
                    CCommonLog.outimageCreateLog.LogToMemory((int)TalmevexLogLevelCommon.FB_LOG_ERROR, "ChangePrintQueue() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                }
            }
            //=====================Lockここまで=================================
        }

        //クインしたプリンタの通常キューをオーダ状態に従って並べ替える
        private bool ChangePrintQueue_sub2(List<string> Order_IDs, List<bool> state, PrinterQueue cPrtQue)
        {
            //i・・・Order_IDsのｉ番目

            ArrayList     queriveCom   = new ArrayList();
            // Items that are not T_CREATEIMAGE_INFO go to newList. Print items whose order is in
            // Order_IDs with state true go, with their list index, into queriveCom. Those with
            // state false go to waitstopQue, and those whose order is not listed go to notdelQue.
            // The queue is rebuilt in the order newList, sorted queriveCom, waitstopQue,
            // notdelQue.
            Queue<object> waitstopQue  = new Queue<object>();
            Queue<object> notdelQue    = new Queue<object>();
            Queue<object> newList      = new Queue<object>();
            SORTING_KOMA_INFO scomInfo;

            //通常キューが空になるまでデータ取得
            while (cPrtQue.GetComQueCnt() > 0)
            {
                scomInfo = new SORTING_KOMA_INFO();
                //通常キューからデータ取得
                object who = cPrtQue.DequeCom();
                if (who.GetType() == typeof(T_CREATEIMAGE_INFO))
                {
                    T_CREATEIMAGE_INFO t_ci_info = (T_CREATEIMAGE_INFO)who;

                    int i;
                    // The first matching index wins. state is indexed in parallel with Order_IDs,
                    // so it must be at least as long as Order_IDs.
                    for (i = 0; i < Order_IDs.Count; i++)
                    {
                        if (t_ci_info.Order_ID == Order_IDs[i])
                        {
                            if (state[i])
                            {
                                scomInfo.oKoma = who;
                                scomInfo.i_OrderNo = i;

                                //ここでNo.0を取得する
                                queriveCom.Add(scomInfo);
                                // A first print number of 0 with m_FPrintRept of 1 or more adds
                                // the order ID to m_No0List. Nothing here checks for duplicates,
                                // so each re-sort of the same item adds it again.
                                if (t_ci_info.Print_No[0] == 0)
                                {
                                    Print_Info prinf = (Print_Info)t_ci_info.structPrintInf[0];

                                    if (prinf.m_FPrintRept >= 1)
                                    {
                                        m_No0List.Add(t_ci_info.Order_ID);

                                    }

                                }
                            }
                            else
                            {
                                //waitStopのものためておく
                                waitstopQue.Enqueue(who);
                            }
                            // The break leaves i below Order_IDs.Count, which is how the check
                            // below tells a listed order from an unlisted one.
                            break;
                        }
                    }
                    //Order_IDs[i]になければ・・
                    if (i >= Order_IDs.Count)
                    {
                        //もともと入っている奴らが入っている
                        notdelQue.Enqueue(who);
                    }
                }
                else
                {
                    // Non-print items, such as price-sheet requests, skip the order matching and
                    // are re-queued first.
                    newList.Enqueue(who);
                }
            }

            //キューの内ソート対象のものから順に入れてゆく
            ComOrderComparer comparer = new ComOrderComparer();

            // ArrayList.Sort with a comparer is not a stable sort, so items that compare equal may
            // swap their relative order.
            queriveCom.Sort(comparer);

            //ソート対象外のデータを先にエンキューする
            while (newList.Count > 0)
            {
                // Every bucket except queriveCom is drained in FIFO order, so those items keep
                // their original relative order. Example: C (unlisted), P (price sheet), A
                // (listed, true), D (listed, false) becomes P, A, D, C.
                cPrtQue.EnqueCom(newList.Dequeue());
            }

            for (int j = 0; j < queriveCom.Count; j++)
            {
                SORTING_KOMA_INFO cimgInf = (SORTING_KOMA_INFO)queriveCom[j];
                cPrtQue.EnqueCom(cimgInf.oKoma);
            }
            while (waitstopQue.Count > 0)
            {
                T_CREATEIMAGE_INFO cimgInf = (T_CREATEIMAGE_INFO)waitstopQue.Dequeue();
                cPrtQue.EnqueCom(cimgInf);
            }
            while (notdelQue.Count > 0)
            {
                T_CREATEIMAGE_INFO cimgInf = (T_CREATEIMAGE_INFO)notdelQue.Dequeue();
                cPrtQue.EnqueCom(cimgInf);
            }

            // Always returns true. Callers relying on a false result get it only from the unit
            // lookup in ChangePrintQueue_sub.
            return true;
        }

        //クインしたプリンタのキューを入れ替え
        private bool ChangePrintQueue_sub(int qiUnitNo, List<string> Order_IDs, List<bool> state)
        {
            //i・・・ＰｒｉｎｔｅｒＱｕｅのｉ番目
            int i;
            // Searches the printer queues for the one whose unit number matches. If none matches,
            // false is returned and Execute treats that as a failed request.
            PrinterQueue    cPrtQue = null;

            //Printer_Queueはプリンター台数分存在するため、
            for (i = 0; i < m_iPrinterLen; i++)
            {
                //ｉ番目のPrinter_Queueのアドレスを取得し、
                cPrtQue = this.m_cPrinterQueueAdmin.GetPrinterQueue(i);
                if (qiUnitNo == cPrtQue.GetUnitNo())
                {
                    break;
                }
            }
            if (i >= m_iPrinterLen)
            {
                return false;
            }

            //「通常プリント要求キュー」が0でないとき
            if (cPrtQue.GetComQueCnt() != 0)
            {
                // Only the matched unit's common queue is re-sorted, and only when it holds items.
                // The result of ChangePrintQueue_sub2 is not used.
                ChangePrintQueue_sub2(Order_IDs, state, cPrtQue);
            }

            return true;
        }

        //クインしたプリンタのキューを入れ替え
        private bool ChangePrintQueue_sub(List<string> Order_IDs, List<bool> state)
        {
            //i・・・ＰｒｉｎｔｅｒＱｕｅのｉ番目
            int i;
            // Re-sorts every printer queue whose common queue holds items, and always returns
            // true.
            PrinterQueue cPrtQue = null;

            //Printer_Queueはプリンター台数分存在するため、
            for (i = 0; i < m_iPrinterLen; i++)
            {
                //ｉ番目のPrinter_Queueのアドレスを取得し、
                cPrtQue = this.m_cPrinterQueueAdmin.GetPrinterQueue(i);

                //「通常プリント要求キュー」が0でないとき
                if (cPrtQue.GetComQueCnt() != 0)
                {
                    ChangePrintQueue_sub2(Order_IDs, state, cPrtQue);
                }
            }

            return true;
        }

    }
}
