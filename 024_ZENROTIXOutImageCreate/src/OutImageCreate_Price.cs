/*
 * Builds output images for price sheets and for media writes, and reports each outcome by
 * enqueuing an event on queBuffer. OutImageCreate_Price hands its request to CreatePriceSheetImg,
 * which dispatches on the request's exact type to PriceSheetIf. In EZSM mode it may then upscale
 * the resulting file to a configured resolution before reporting it. OutImageCreate_Media corrects
 * each saved image of a media request through Collect, gathers a per-item result code and sends
 * one termination event holding all the codes. Both methods take the work item as object plus a
 * thread ID and return that ID when they finish normally.
 */
namespace ZENROTIX.OutImageCreate
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.TalmevexException;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.OutImageCreate.Price.PriceSheet;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;

    public partial class OutImageCreate
    {
        private static short PDF_CONV_ON;
        private static short PDF_CONV_OFF;
        private static int PDF_CONV_MAX;
        private bool EndFlag;
        /// <summary>
        /// Read at the start of each media iteration in OutImageCreate_Media; once it is set, that
        /// item and all later ones are reported with result 1 and the loop stops.
        /// </summary>
        private bool AbortFlag;
        /// <summary>
        /// Outgoing event queue; both worker methods here report their outcome only through
        /// EnqueueEvent on this buffer.
        /// </summary>
        protected ManageQueueBuffer queBuffer;
        public static string COM_QUE_SEMAPHO_NAME;
        private Semaphore semaphore;
        private Semaphore semaphoreThread;
        private Semaphore[] semaphoreMsg;
        private object[] ThreadMsg;
        private bool[] m_NumCpuParallelFlg;
        private bool[] EndThreadFlag;
        private PrinterQueueAdmin m_cPrinterQueueAdmin;
        private int m_iPrinterLen;
        private PDFPrint m_cPFDPrint;
        private string m_sPreInpAbortOrderID;
        private uint m_uiPreInpAbortAmountNum;
        private string m_IPAdress;
        private EventWaitHandle eventPause;
        private CompositeImage.LabelIndexFileInfo lblFileInfo;
        /// <summary>
        /// Handle passed unchanged to every Collect.ExecCorrectImageMedia call in the media path.
        /// </summary>
        public static IntPtr plgInHdl;
        public AutoResetEvent[] AutoResetEvents;
        private bool m_UseMuitiCPU;
        private PerformanceCounter m_pcAvaliableMByte;
        private PerformanceCounter m_pcPagesParSec;
        private PerformanceCounter m_pcDiskQueueLength;
        private System.Threading.Timer m_timer;
        private TimerCallback m_timerCallback;
        private uint m_sActiveFrameNo;
        public static RotateFlipType[] QRImageRotateFlipTypeTbl;

        /// <summary>
        /// Produces one price sheet image and enqueues a PRICE_SHEET event whether creation
        /// succeeded or not; failure is signalled only through the result code in that event.
        /// </summary>
        private int OutImageCreate_Price(object obj, int ThreadID)
        {
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PRICE IMAGE]出力画像作成開始 : ThreadID = {0}", ThreadID));
            MAKE_RESULT make_result = MAKE_RESULT.Success;
            string orderID = string.Empty;
            uint jobID = 0;
            int printID = 0;
            PriceSheetCmnDataDef.T_CALC_PRICE_INFO priceRes = new PriceSheetCmnDataDef.T_CALC_PRICE_INFO();
            // Target output resolution for EZSM mode; it starts at 0 and is set only inside the
            // EZSM branch.
            int num3 = 0;
            string createdImagePath = string.Empty;
            if (RunningMode.IsEZSMMode())
            {
                PriceSheetCmnDataDef.T_PriceSheetCommon eZSMSetting = new PriceSheetCmnDataDef.T_PriceSheetCommon();
                // Uses exact type comparison, so a subclass of these request types would not match
                // and the default empty setting would be kept. A request's own setting is used
                // only when its resolution list has at least one entry.
                if (obj.GetType() == typeof(T_PRICESHEET4ORDER_INFO))
                {
                    T_PRICESHEET4ORDER_INFO t_pricesheet4order_info = (T_PRICESHEET4ORDER_INFO) obj;
                    if (t_pricesheet4order_info.RequestInfo.CommonSetting.PapInfo.m_VSetResolusion.Count > 0)
                    {
                        eZSMSetting = t_pricesheet4order_info.RequestInfo.CommonSetting;
                    }
                }
                else if (obj.GetType() == typeof(T_PRICESHEET4MEDIACOPY_INFO))
                {
                    T_PRICESHEET4MEDIACOPY_INFO t_pricesheet4mediacopy_info = (T_PRICESHEET4MEDIACOPY_INFO) obj;
                    if (t_pricesheet4mediacopy_info.RequestInfo.CommonSetting.PapInfo.m_VSetResolusion.Count > 0)
                    {
                        eZSMSetting = t_pricesheet4mediacopy_info.RequestInfo.CommonSetting;
                    }
                }
                else if (obj.GetType() == typeof(T_PRICESHEET4FLURALMEDIAOUT_INFO))
                {
                    T_PRICESHEET4FLURALMEDIAOUT_INFO t_pricesheet4flurmediaout_info = (T_PRICESHEET4FLURALMEDIAOUT_INFO) obj;
                    if (t_pricesheet4flurmediaout_info.RequestInfo.CommonSetting.PapInfo.m_VSetResolusion.Count > 0)
                    {
                        eZSMSetting = t_pricesheet4flurmediaout_info.RequestInfo.CommonSetting;
                    }
                }
                // The first configured resolution is the default target; a paper-type specific
                // quality setting below can replace it.
                num3 = eZSMSetting.PapInfo.m_VSetResolusion[0];
                // The paper type is taken from the first pricing sheet print setting only.
                uint m_FPaper_Type_No = eZSMSetting.pchSetting.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No;
                if (eZSMSetting.pchSetting.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                {
                    // Scans the paper types of the first print-quality entry only, and with no
                    // break the last matching entry wins. Example: entries for paper 3 at 300 and
                    // paper 5 at 600, with paper type 5, give num3 = 600.
                    for (int i = 0; i < eZSMSetting.pchSetting.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; i++)
                    {
                        if (eZSMSetting.pchSetting.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FPaper_Type_No == m_FPaper_Type_No)
                        {
                            num3 = (int) eZSMSetting.pchSetting.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[i].m_FSetResolusion;
                        }
                    }
                }
                createdImagePath = eZSMSetting.CreatedImagePath;
            }
            PriceSheetCmnDataDef.T_OUTIMG_INFO outImgInfo = new PriceSheetCmnDataDef.T_OUTIMG_INFO();
            // Fills the IDs, price totals and output image info by reference; these are logged and
            // sent even when this returns false.
            if (this.CreatePriceSheetImg(obj, ref orderID, ref jobID, ref printID, ref priceRes, ref outImgInfo))
            {
                string message = "[成功]価格シートプリント作成OrderID:" + orderID + ",JobID;" + jobID.ToString() + ",PrintNo" + printID.ToString();
                CCommonLog.outimageCreateLog.LogToMemory(2, message);
            }
            else
            {
                make_result = MAKE_RESULT.Failure;
                string str2 = "[失敗]価格シートプリント作成OrderID:" + orderID + ",JobID:" + jobID.ToString() + ",PrintNo:" + printID.ToString();
                CCommonLog.outimageCreateLog.LogToMemory(0, str2);
            }
            // Upscales only when the configured resolution exceeds the one the price sheet was
            // rendered at; an equal or lower value leaves the file untouched.
            if (RunningMode.IsEZSMMode() && (num3 > outImgInfo.OutReso))
            {
                string directoryName = System.IO.Path.GetDirectoryName(createdImagePath);
                string fileName = System.IO.Path.GetFileName(createdImagePath);
                // A renamed copy with a leading underscore in the same folder becomes the
                // conversion source, so the result can be written back under the original path.
                string src = directoryName + @"\_" + fileName;
                string destFileName = createdImagePath;
                // The scale factor is an integer division taken before the multiply: num3 = 600,
                // OutReso = 300 and ImgWidth = 1200 give 2 * 1200 = 2400.
                uint num6 = (uint) ((num3 / outImgInfo.OutReso) * outImgInfo.ImgWidth);
                uint num7 = (uint) ((num3 / outImgInfo.OutReso) * outImgInfo.ImgHeight);
                // The move happens outside the try below, so an exception from it or from opening
                // the bitmap leaves this method before the event is enqueued.
                File.Move(createdImagePath, src);
                // The bitmap keeps the source file open for the whole conversion and is disposed
                // afterwards, whether or not the conversion threw.
                using (Bitmap bitmap = new Bitmap(src))
                {
                    try
                    {
                        int num8 = bitmap.Width;
                        int num9 = bitmap.Height;
                        // The pixel size to write comes from the actual bitmap dimensions, while
                        // the reported size is scaled from the size PriceSheetIf reported.
                        int outWidth = (int) ((num3 / outImgInfo.OutReso) * num8);
                        int outHeight = (int) ((num3 / outImgInfo.OutReso) * num9);
                        Collect.ChangeImageResulution(src, destFileName, num8, num9, outWidth, outHeight);
                        // Reported values are updated only after the conversion returns; on an
                        // exception the event carries the original resolution and size.
                        outImgInfo.OutReso = (uint) num3;
                        outImgInfo.ImgWidth = num6;
                        outImgInfo.ImgHeight = num7;
                    }
                    catch (Exception exception)
                    {
                        // The exception is logged, not rethrown: the PRICE_SHEET event is still
                        // sent and make_result is not changed.
                        CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("インデックス dpi拡大処理 Exception : {0} : {1}", exception.Message, exception.GetType().ToString()));
                        CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exception.StackTrace);
                    }
                }
            }
            // Single-print event: each array holds one element, and the result code is the numeric
            // MAKE_RESULT value.
            TEvent305A nkEvent = new TEvent305A();
            nkEvent.result = new uint[] { (uint) make_result };
            nkEvent.Print_No = new uint[1];
            nkEvent.MessageID = EvtMsg.PRICE_SHEET;
            nkEvent.Order_ID = orderID;
            nkEvent.Job_ID = jobID;
            nkEvent.Print_No[0] = (uint) printID;
            nkEvent.tax = priceRes.tax;
            nkEvent.taxwithoutMOut = priceRes.taxwithoutMOut;
            nkEvent.Resolusion = new uint[] { outImgInfo.OutReso };
            nkEvent.ImageSize = new Size[] { new Size((int) outImgInfo.ImgWidth, (int) outImgInfo.ImgHeight) };
            this.queBuffer.EnqueueEvent(nkEvent);
            CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PRICE IMAGE]出力画像作成完了 : ThreadID={0} : orderID={1}", ThreadID, orderID));
            return ThreadID;
        }

        /// <summary>
        /// Copies the IDs out of whichever of the three request types Request exactly is and asks
        /// PriceSheetIf to render it, returning its success flag. For any other type nothing is
        /// rendered, the IDs stay as passed in and false is returned.
        /// </summary>
        private bool CreatePriceSheetImg(object Request, ref string OrderID, ref uint JobID, ref int PrintID, ref PriceSheetCmnDataDef.T_CALC_PRICE_INFO PriceRes, ref PriceSheetCmnDataDef.T_OUTIMG_INFO OutImgInfo)
        {
            bool flag = false;
            PriceSheetIf @if = new PriceSheetIf();
            if (Request.GetType() == typeof(T_PRICESHEET4ORDER_INFO))
            {
                T_PRICESHEET4ORDER_INFO t_pricesheet4order_info = (T_PRICESHEET4ORDER_INFO) Request;
                OrderID = t_pricesheet4order_info.Order_ID;
                JobID = t_pricesheet4order_info.Job_ID;
                PrintID = t_pricesheet4order_info.Print_No;
                // The promo print flag is set only for the order request type; the other two types
                // leave PriceSheetIf's default.
                @if.m_PromoPrint = t_pricesheet4order_info.RequestInfo.CommonSetting.PromoPrint;
                flag = @if.CreatePrintImage(t_pricesheet4order_info.RequestInfo, OrderID, ref PriceRes);
            }
            else if (Request.GetType() == typeof(T_PRICESHEET4FLURALMEDIAOUT_INFO))
            {
                T_PRICESHEET4FLURALMEDIAOUT_INFO t_pricesheet4flurmediaout_info = (T_PRICESHEET4FLURALMEDIAOUT_INFO) Request;
                OrderID = t_pricesheet4flurmediaout_info.Order_ID;
                JobID = t_pricesheet4flurmediaout_info.Job_ID;
                PrintID = t_pricesheet4flurmediaout_info.Print_No;
                flag = @if.CreatePrintImage(t_pricesheet4flurmediaout_info.RequestInfo, OrderID, ref PriceRes);
            }
            else if (Request.GetType() == typeof(T_PRICESHEET4MEDIACOPY_INFO))
            {
                T_PRICESHEET4MEDIACOPY_INFO t_pricesheet4mediacopy_info = (T_PRICESHEET4MEDIACOPY_INFO) Request;
                OrderID = t_pricesheet4mediacopy_info.Order_ID;
                JobID = t_pricesheet4mediacopy_info.Job_ID;
                PrintID = t_pricesheet4mediacopy_info.Print_No;
                flag = @if.CreatePrintImage(t_pricesheet4mediacopy_info.RequestInfo, OrderID, ref PriceRes);
            }
            // Read on every path, including the unmatched-type case, so the caller always gets
            // PriceSheetIf's current output info.
            OutImgInfo = @if.GetOutInfo();
            return flag;
        }

        /// <summary>
        /// Corrects the images of one media output request item by item and enqueues one
        /// MEDIA_OUT_TERMINATION_TOPUB event with a media number and a result per item (0 for done
        /// or skipped, 1 for failed or aborted). Only talmevexCreateImageException is caught at
        /// this level, and it is logged and rethrown.
        /// </summary>
        private int OutImageCreate_Media(object obj, int ThreadID)
        {
            try
            {
                // The cast requires obj to be M_CREATEIMAGE_INFO. Media_No needs at least one
                // entry for the start log, and Media_No, PrintRept and pieceInfo need at least as
                // many entries as stSaveImgInf.
                M_CREATEIMAGE_INFO m_createimage_info = (M_CREATEIMAGE_INFO) obj;
                CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[MEDIA IMAGE][{1}]出力画像作成開始 : ThreadID={0} : OrderID={4} : JobID={2} : MediaNo={3}", new object[] { ThreadID, m_createimage_info.Order_No_Disp, m_createimage_info.Job_ID.ToString(), m_createimage_info.Media_No[0].ToString(), m_createimage_info.Order_ID }));
                // Parallel arrays indexed like stSaveImgInf: the media number and the result code
                // of each item.
                uint[] numArray = new uint[m_createimage_info.Media_No.Length];
                uint[] numArray2 = new uint[m_createimage_info.Media_No.Length];
                // Height and width from the last successful first-pass correction; both stay 0 if
                // none succeeded.
                int num2 = 0;
                int num3 = 0;
                // With no saved images the method returns before any termination event is
                // enqueued.
                if (m_createimage_info.stSaveImgInf.Length == 0)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[MEDIA IMAGE]出力画像作成完了 : ThreadID={0}", ThreadID));
                    return ThreadID;
                }
                for (int i = 0; i < m_createimage_info.stSaveImgInf.Length; i++)
                {
                    if (this.AbortFlag)
                    {
                        // The current and remaining items are all marked failed, so the
                        // termination event still reports every item.
                        for (int j = i; j < m_createimage_info.stSaveImgInf.Length; j++)
                        {
                            numArray[j] = (uint) m_createimage_info.Media_No[j];
                            numArray2[j] = 1;
                        }
                        CCommonLog.outimageCreateLog.LogToMemory(2, "AbortFlag On, 中止要求取得(Media)");
                        break;
                    }
                    bool flag = true;
                    // Items with a zero repeat count are not processed and are reported with
                    // result 0.
                    if (m_createimage_info.PrintRept[i] == 0)
                    {
                        flag = false;
                    }
                    if (flag)
                    {
                        SaveImage_Info stSaveImgInf = (SaveImage_Info) m_createimage_info.stSaveImgInf[i];
                        // If the first created image path equals its first frame's original source
                        // path, correction is skipped and the item counts as successful.
                        if (((stSaveImgInf.m_VCreated_Image.Count > 0) && (stSaveImgInf.m_VCreated_Image[0].m_VFrame_Info.Count > 0)) && (stSaveImgInf.m_VCreated_Image[0].m_FCreated_Image_Path == stSaveImgInf.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path))
                        {
                            flag = false;
                        }
                    }
                    if (!flag)
                    {
                        numArray[i] = (uint) m_createimage_info.Media_No[i];
                        numArray2[i] = 0;
                    }
                    else
                    {
                        byte[] buffer;
                        SaveImage_Info info2;
                        // info2 is rebuilt from the XML bytes of the request's entry, and the
                        // correction calls below work on info2 rather than on that entry.
                        XmlAccess.XMLStruct2Mem<SaveImage_Info>((SaveImage_Info) m_createimage_info.stSaveImgInf[i], out buffer);
                        XmlAccess.XMLMem2Struct<SaveImage_Info>(buffer, out info2);
                        int pnHt = 0;
                        int pnWd = 0;
                        Piece_Info pieceInfo = m_createimage_info.pieceInfo[i];
                        try
                        {
                            // The correction flag is on only when PictureCDVolume is exactly "1".
                            bool correct = m_createimage_info.PictureCDVolume == "1";
                            // The first call passes false as the fourth argument; the second call
                            // below passes true and is logged as thumbnail creation.
                            if (Collect.ExecCorrectImageMedia(m_createimage_info, info2, pieceInfo, false, out pnHt, out pnWd, plgInHdl, m_createimage_info.IsPictureCD, correct))
                            {
                                string str2;
                                numArray[i] = (uint) m_createimage_info.Media_No[i];
                                numArray2[i] = 0;
                                num2 = pnHt;
                                num3 = pnWd;
                                // The second call runs only when a thumbnail path exists, with the
                                // last two flags forced false. Its out size overwrites pnHt and
                                // pnWd but not num2 and num3.
                                if (((info2.m_VCreated_Image.Count != 0) && (info2.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count != 0)) && Collect.ExecCorrectImageMedia(m_createimage_info, info2, pieceInfo, true, out pnHt, out pnWd, plgInHdl, false, false))
                                {
                                    CCommonLog.outimageCreateLog.LogToMemory(2, "サムネイル画像作成(Media)");
                                    str2 = info2.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0];
                                    // The path stored in info2 is switched to the .thm extension
                                    // before the file is renamed to match it.
                                    info2.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0] = Path.ChangeExtension(str2, ".thm");
                                    try
                                    {
                                        File.Move(str2, info2.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0]);
                                    }
                                    catch (IOException)
                                    {
                                        // If the move fails with an IO error, an existing .thm
                                        // file is deleted and the move is retried once. A second
                                        // failure propagates out, and it is not caught by the
                                        // talmevexCreateImageException handlers.
                                        File.Delete(info2.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0]);
                                        File.Move(str2, info2.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0]);
                                    }
                                    numArray[i] = (uint) m_createimage_info.Media_No[i];
                                    numArray2[i] = 0;
                                }
                                if (i == m_createimage_info.stSaveImgInf.Length)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // The correction returned false: the item is marked failed and the
                                // loop moves on to the next item.
                                CCommonLog.outimageCreateLog.LogToMemory(0, "[MEDIA IMAGE]画像補正エラー(Media)");
                                numArray[i] = (uint) m_createimage_info.Media_No[i];
                                numArray2[i] = 1;
                            }
                        }
                        catch (talmevexCreateImageException exception)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(0, "------------------------------------------------------------");
                            CCommonLog.outimageCreateLog.LogToMemory(0, "ExecCorrectImageIf() Exception " + exception.Message + " : " + exception.GetType().ToString());
                            CCommonLog.outimageCreateLog.LogToMemory(0, "                     Order_ID=" + m_createimage_info.Order_ID.ToString());
                            CCommonLog.outimageCreateLog.LogToMemory(0, "                     Job_ID=" + m_createimage_info.Job_ID.ToString());
                            CCommonLog.outimageCreateLog.LogToMemory(0, "                     Print_No=" + numArray[i].ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exception.StackTrace);
                            CCommonLog.outimageCreateLog.LogToMemory(0, "------------------------------------------------------------");
                            CCommonLog.outimageCreateLog.FileOut();
                            // Any set abort-timeout flag selects the timeout attention; all the
                            // flags are cleared in either case.
                            bool flag2 = false;
                            for (int k = 0; k < this.m_bAbortTimeouted.Length; k++)
                            {
                                if (this.m_bAbortTimeouted[k])
                                {
                                    flag2 = true;
                                }
                                this.m_bAbortTimeouted[k] = false;
                            }
                            if (flag2)
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(0, "OutImageCreate_Media() TimeOut");
                                CCommonLog.outimageCreateLog.FileOut();
                                // A named semaphore with an initial count of 0 is placed in slot
                                // 13, and this thread waits on it after showing attention 13, so
                                // it blocks until that semaphore is released elsewhere.
                                commonGlobal.ErrAttn15010Semaphore[13] = new Semaphore(0, 10, "ErrAttn15010Semaphore_13");
                                CtrlCommon.DispErrorAttention(0x3aa2, 13);
                                commonGlobal.ErrAttn15010Semaphore[13].WaitOne();
                            }
                            else
                            {
                                // Otherwise attention 7 is shown, the waiter count is incremented
                                // under the shared lock, and the thread blocks on semaphore 7.
                                CtrlCommon.DispErrorAttention(0x3aa2, 7);
                                lock (commonGlobal.ErrAttn15010_0007)
                                {
                                    commonGlobal.ErrAttn15010_0007Count++;
                                }
                                commonGlobal.ErrAttn15010Semaphore[7].WaitOne();
                            }
                            // After the wait returns, the item is marked failed and processing
                            // continues with the next one.
                            numArray[i] = (uint) m_createimage_info.Media_No[i];
                            numArray2[i] = 1;
                            // A DEC_START event carrying the order ID is queued only when the
                            // order ID is non-empty.
                            if (m_createimage_info.Order_ID != string.Empty)
                            {
                                EventMessageOrderID nkEvent = new EventMessageOrderID();
                                nkEvent.MessageID = EvtMsg.DEC_START;
                                nkEvent.Order_ID = m_createimage_info.Order_ID;
                                this.queBuffer.EnqueueEvent(nkEvent);
                            }
                        }
                    }
                }
                TEvent30A8 nkEvent2 = new TEvent30A8 {
                    MessageID = EvtMsg.MEDIA_OUT_TERMINATION_TOPUB,
                    Order_ID = m_createimage_info.Order_ID,
                    Job_ID = m_createimage_info.Job_ID,
                    Media_No = new uint[m_createimage_info.Media_No.Length],
                    result = new uint[m_createimage_info.Media_No.Length],
                    OutImage_H = num2,
                    OutImage_W = num3
                };
                // Copies only stSaveImgInf.Length entries; if Media_No is longer, the remaining
                // event array slots stay 0.
                for (int m = 0; m < m_createimage_info.stSaveImgInf.Length; m++)
                {
                    nkEvent2.Media_No[m] = numArray[m];
                    nkEvent2.result[m] = numArray2[m];
                }
                this.queBuffer.EnqueueEvent(nkEvent2);
                CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[MEDIA IMAGE][{1}]出力画像作成完了 : ThreadID={0} : OrderID={4} : JobID={2} : MediaNo={3}", new object[] { ThreadID, m_createimage_info.Order_No_Disp, m_createimage_info.Job_ID.ToString(), m_createimage_info.Media_No[0].ToString(), m_createimage_info.Order_ID }));
            }
            catch (talmevexCreateImageException)
            {
                // Reached only by an exception raised outside the inner handler; it is logged and
                // rethrown, so no termination event is sent for this request.
                CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("画像作成スレッド例外{0}", ThreadID));
                throw;
            }
            return ThreadID;
        }
    }
}
