/*
 * Turns each print entry of an output job into its composited print image and reports every
 * entry's outcome in one completion event on the queue. OutImageCreate_Print walks the print
 * entries in order. It skips zero-repeat or blank entries, stops early on an abort request, and
 * sends each remaining entry to one of three paths: test print (Sub01), index or QR-code index
 * (Sub02, then the QR step), or ordinary print (Sub03). The helpers fill the shared ID and RESULT
 * arrays at the entry's position and write the built pixel size into the print info. The main loop
 * then copies that size and the dpi into its own arrays. Any of the three caught image-creation
 * exceptions replaces the completion event with a resend request for the order, alongside an error
 * attention.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using Common = ZENROTIX.Controller.Common;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 出力画像作成クラス
    /// </summary>
    public partial class OutImageCreate
    {
        /// <summary>
        /// 写真プリント出力画像作成
        /// </summary>
        /// <param name="obj">出力画像作成情報</param>
        /// <param name="ThreadID">スレッドID</param>
        /// <param name="NumCpuParallelFlg">複数CPU並列処理フラグ</param>
        /// <returns>スレッドID</returns>
        protected virtual int OutImageCreate_Print(object obj, int ThreadID, bool NumCpuParallelFlg)
        {
            // obj must be a T_CREATEIMAGE_INFO. The cast sits before the try, so a wrong type
            // fails here and none of the catch blocks below see it.
            T_CREATEIMAGE_INFO Execute_CreateImg = (T_CREATEIMAGE_INFO)obj;
            UInt32[] ID;
            UInt32[] RESULT;
            // Resolusion and stImgSize start null and are sized only once Print_No is known to be
            // non-empty.
            UInt32[] Resolusion = null;
            Size[] stImgSize = null;
            // Only the test-print path sets this to true. It picks the completion message once the
            // loop ends.
            bool IsTestPrintFlg = false;

            // The ternary guards Print_No[0], so the start log still works for an empty print
            // list.
            ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PRINT IMAGE]出力画像作成開始 : ThreadID={0} : OrderID={1} : JobID={2} : PrintNo={3}", ThreadID, Execute_CreateImg.Order_ID, Execute_CreateImg.Job_ID, (Execute_CreateImg.Print_No.Length > 0) ? (object)Execute_CreateImg.Print_No[0] : string.Empty));
            try
            {
                // An empty print list returns at once, and no completion event is enqueued.
                if (Execute_CreateImg.Print_No.Length == 0)
                {
                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PRINT IMAGE][{1}]出力画像作成完了 : ThreadID = {0}", ThreadID, Execute_CreateImg.Job_ID));
                    return ThreadID;
                }

                // All four result arrays are indexed by the loop position over structPrintInf.
                // structPrintInf must not have more entries than Print_No, and any positions past
                // structPrintInf's length stay zero.
                ID = new UInt32[Execute_CreateImg.Print_No.Length];
                RESULT = new UInt32[Execute_CreateImg.Print_No.Length];
                Resolusion = new UInt32[Execute_CreateImg.Print_No.Length];
                stImgSize = new Size[Execute_CreateImg.Print_No.Length];

                // SetRealPaperInfo fills this for each printed entry. Only the EZSM index
                // enlargement further down reads it.
                UInt32 Resolusion_Composite = 0;
                for (int i = 0; i < Execute_CreateImg.structPrintInf.Length; i++)
                {
                    XMLACC.Print_Info stPrintInfo = (XMLACC.Print_Info)Execute_CreateImg.structPrintInf[i];
                    UInt32 iIsBlankImage = 0;
                    // A print counts as blank when the first frame of its first created image
                    // carries a non-zero first IsBlankImage value. Missing frames or flags mean
                    // not blank, but m_VCreated_Image[0] itself must exist.
                    if (stPrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                        if (stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                            iIsBlankImage = stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];

                    //出力枚数が1以上かつ空白画像でない場合
                    if ((stPrintInfo.m_FPrintRept > 0) && (iIsBlankImage == 0))
                    {
                        //--------------------------中止-------------------------------
                        //クラス変数チェック
                        if (AbortFlag == true)
                        {
                            // On abort, every entry from the current one to the end is marked
                            // ERROR (1) with zero resolution and size, and the loop stops. The
                            // completion event therefore still covers the whole job.
                            for (int n = i; n < Execute_CreateImg.structPrintInf.Length; n++)
                            {
                                ID[n] = (UInt32)Execute_CreateImg.Print_No[n];      //プリント番号
                                RESULT[n] = 1;                                   //ERROR
                                Resolusion[n] = 0;                               //dpi
                                stImgSize[n].Width = stImgSize[n].Height = 0;       //画像サイズ
                            }
                            Common.CCommonLog.outimageCreateLog.LogToMemory(2, "AbortFlag On, 中止要求取得(Print)");
                            break;
                        }
                        //--------------------------------------------------------------
                        Byte[] byteTempPrintInfo;
                        Byte[] byteTempPieceInfo;

                        //Byte配列への一時退避
                        XMLACC.XmlAccess.XMLStruct2Mem<XMLACC.Print_Info>((XMLACC.Print_Info)Execute_CreateImg.structPrintInf[i], out byteTempPrintInfo);

                        // stPrintInfo is replaced with the struct read back from the bytes of
                        // structPrintInf[i]. The edits further down (trimming images for QR, the
                        // CPU count, target sizes) are made on this read-back value.
                        XMLACC.XmlAccess.XMLMem2Struct<XMLACC.Print_Info>(byteTempPrintInfo, out stPrintInfo);

                        XMLACC.ALLPRNXML stAllPrnInfo = (XMLACC.ALLPRNXML)Execute_CreateImg.structAllPrnInf[i];
                        // dec_PrinterInf[i] and dec_PaperInf[i] pick this entry's printer and
                        // paper within its own ALLPRNXML. stPaperInf is only a starting value,
                        // because SetRealPaperInfo replaces it.
                        XMLACC.Printers_Info stPrinterInf = stAllPrnInfo.m_VPrinters_Info[Execute_CreateImg.dec_PrinterInf[i]];
                        XMLACC.Paper_Info stPaperInf = stPrinterInf.m_VPaper_Info[Execute_CreateImg.dec_PaperInf[i]];

                        // Piece info goes through the same write-and-read-back step, giving a
                        // local pieceInfo for this entry.
                        XMLACC.XmlAccess.XMLStruct2Mem<XMLACC.Piece_Info>(Execute_CreateImg.pieceInfo[i], out byteTempPieceInfo);

                        Piece_Info pieceInfo;

                        XMLACC.XmlAccess.XMLMem2Struct<XMLACC.Piece_Info>(byteTempPieceInfo, out pieceInfo);

                        int numKomaFirstPrint = Execute_CreateImg.numKomaFirstPrint;
                        XMLACC.CONFIGXML structConfig = Execute_CreateImg.structConfig;

                        XMLACC.PRINTERPROFILEINFOXML PProfile = Execute_CreateImg.printerProfileData;
                        XMLACC.PrintCH_Settings PCH = Execute_CreateImg.printCH;

                        XMLACC.APSFilm_Mag_Info apsMagInfo = new XMLACC.APSFilm_Mag_Info();
                        int totalPrintNum = 0;
                        int printNum = 0;
                        List<XMLACC.Created_Image> TotalCreateImage = new List<Created_Image>();
                        T_CPIndexPieceInfo CPIndexPieceInfo = new T_CPIndexPieceInfo();

                        UInt32 PaperDpi;
                        // The paper type comes from the print, piece and channel settings plus the
                        // label-index flag, and it feeds SetRealPaperInfo next.
                        UInt32 paperType = GetPaperType(stPrintInfo, pieceInfo, PCH, Execute_CreateImg.bIsLblIdx);

                        // In EZLab mode, SetRealPaperInfo is asked for the EZLab output image type
                        // instead of the print type.
                        Collect.EOutImageType useType = Collect.EOutImageType.ePrint;
                        if (RunningMode.IsEZLabMode())
                            useType = Collect.EOutImageType.eEZLabOut;

                        // Returns the paper info actually used, its dpi (stored into Resolusion[i]
                        // later) and the composite resolution read by the EZSM index step.
                        Collect.SetRealPaperInfo(paperType, stPrintInfo, PCH, stPrinterInf, stPrinterInf.m_VPaper_Info[Execute_CreateImg.dec_PaperInf[i]], useType, out stPaperInf, out PaperDpi, out Resolusion_Composite);

                        //テストプリントの場合
                        if (stPrintInfo.m_FPrint_Kind == 1)
                        {
                            // Print kind 1 is the test print. It goes to Sub01, which also sets
                            // IsTestPrintFlg.
                            OutImageCreate_Print_Sub01(ref Execute_CreateImg, ID, RESULT, ref IsTestPrintFlg, i,
                                stPrintInfo, stPrinterInf, stPaperInf, pieceInfo,
                                structConfig, PProfile);
                        }
                        else
                        {
                            //インデックスの場合
                            if (stPrintInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                            {

                                if (Execute_CreateImg.isQRPrint)
                                {
                                    //ピクトのみを対象とする
                                    int iSize = stPrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count;
                                    // QR printing keeps only the first created image. With four
                                    // entries the loop removes indexes 3, 2 and 1, leaving index
                                    // 0. Removing from the end keeps the indexes still to be
                                    // visited unchanged.
                                    if (iSize > 1)
                                    {
                                        for (int iIdx = iSize - 1; iIdx > 0; iIdx--)
                                        {
                                            stPrintInfo.m_VCreated_Image[0].m_VCreated_Image.RemoveAt(iIdx);
                                        }
                                    }
                                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("QRコードプリント　サムネイル作成開始"));
                                    // Sub02 builds the thumbnail index first. Any APS, count,
                                    // image-list or contact-index values it writes into the ref
                                    // locals are then handed on to the QR step.
                                    OutImageCreate_Print_Sub02(ref Execute_CreateImg, ID, RESULT, i, stPrintInfo, stPrinterInf, stPaperInf, pieceInfo, numKomaFirstPrint,
                                        structConfig, PProfile, PCH, ref apsMagInfo, ref totalPrintNum, ref printNum, ref TotalCreateImage, ref CPIndexPieceInfo);

                                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("QRコードプリント　QRコードプリント作成開始"));
                                    OutImageCreate_Print_QRPrint(ref Execute_CreateImg, ID, RESULT, i, stPrintInfo, stPrinterInf, stPaperInf, pieceInfo, numKomaFirstPrint,
                                        structConfig, PProfile, PCH, ref apsMagInfo, ref totalPrintNum, ref printNum, ref TotalCreateImage, ref CPIndexPieceInfo,
                                        Execute_CreateImg.Order_No_Disp, Execute_CreateImg.ReorderCount);
                                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("QRコードプリント　QRコードプリント作成完了"));
                                }
                                else
                                {
                                    OutImageCreate_Print_Sub02(ref Execute_CreateImg, ID, RESULT, i, stPrintInfo, stPrinterInf, stPaperInf, pieceInfo, numKomaFirstPrint,
                                        structConfig, PProfile, PCH, ref apsMagInfo, ref totalPrintNum, ref printNum, ref TotalCreateImage, ref CPIndexPieceInfo);
                                }
                            }
                            else
                            {
                                //複数CPU並列処理数を強制変更する
                                if (NumCpuParallelFlg && stPrintInfo.m_VCreated_Image.Count > 0 &&
                                    stPrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0 &&
                                    stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info.Count > 0 &&
                                    stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS.Count > 0 &&
                                    stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS[0].m_VCmdHD.Count > 0)
                                {
                                    stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS[0].m_VCmdHD[0].m_VNumCpuParallel.Clear();
                                    stPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS[0].m_VCmdHD[0].m_VNumCpuParallel.Add(2);
                                }


                                //インデックス以外の場合
                                Execute_CreateImg = OutImageCreate_Print_Sub03(Execute_CreateImg, ID, RESULT, i, stPrintInfo,
                                    stPrinterInf, stPaperInf, pieceInfo,
                                    structConfig, PProfile,
                                    Execute_CreateImg.IsMicroRotate,
                                    Execute_CreateImg.SaveCompositeImage);
                            }
                        }

                        // For a printer that IsImettoPrinter accepts, the bitmap's resolution is
                        // set on both axes to the paper's first SetResolusion value (PaperDpi when
                        // there is none) divided by ten. For example, a stored 3000 becomes 300.0.
                        if (IsImettoPrinter(stPrinterInf))
                        {
                            double dpi = PaperDpi;
                            if (stPaperInf.m_VSetResolusion.Count > 0)
                            {
                                dpi = stPaperInf.m_VSetResolusion[0];
                            }
                            dpi = dpi / 10;

                            //画像ファイルの解像度情報を設定する
                            SetBmpResolution(stPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path, dpi, dpi);
                        }

                        // Without the EZSM enlargement, the event reports PaperDpi and the target
                        // size that the helper wrote into the first created image.
                        Resolusion[i] = PaperDpi;
                        stImgSize[i].Width = (int)stPrintInfo.m_VCreated_Image[0].m_FTarget_Size_W;
                        stImgSize[i].Height = (int)stPrintInfo.m_VCreated_Image[0].m_FTarget_Size_H;

                        // Applies only in EZSM mode to index-type prints whose composite
                        // resolution exceeds the paper dpi, for example 600 against 300.
                        if (RunningMode.IsEZSMMode() && (Collect.IsIndexType(stPrintInfo)) && (Resolusion_Composite > PaperDpi))
                        {
                            //一時ファイルへ移動し、合成解像度へ拡大して元のパスへ出力する
                            String sDir = Path.GetDirectoryName(stPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
                            String sFile = Path.GetFileName(stPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
                            // The image is moved into the same folder under its name with an
                            // underscore prefix, and the enlarged result is written back to the
                            // original path.
                            String sTmp = sDir + "\\_" + sFile;

                            String sOrgUri = stPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path;
                            // The scale is the unsigned integer quotient Resolusion_Composite /
                            // PaperDpi. For example, 600 over 300 gives 2, and a 1200 x 1800
                            // target is reported as 2400 x 3600.
                            int iW = (int)((Resolusion_Composite / PaperDpi) * stImgSize[i].Width);
                            int iH = (int)((Resolusion_Composite / PaperDpi) * stImgSize[i].Height);

                            File.Move(stPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path, sTmp);
                            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(sTmp))
                            {
                                try
                                {
                                    // The size passed to ChangeImageResulution is scaled from the
                                    // bitmap's actual dimensions, while the reported size (iW, iH)
                                    // is scaled from the target size.
                                    var i_width = (float)(bmp.Width);
                                    var i_height = (float)(bmp.Height);
                                    int o_width = (int)((Double)(Resolusion_Composite / PaperDpi) * i_width);
                                    int o_height = (int)((Double)(Resolusion_Composite / PaperDpi) * i_height);

                                    Collect.ChangeImageResulution(sTmp, sOrgUri, (int)i_width, (int)i_height, o_width, o_height);

                                    // Resolution and size change only after ChangeImageResulution
                                    // returns. On any exception the print keeps PaperDpi and the
                                    // unscaled size, and the error is only logged.
                                    PaperDpi = Resolusion_Composite;
                                    Resolusion[i] = PaperDpi;
                                    stImgSize[i].Width = iW;
                                    stImgSize[i].Height = iH;
                                }
                                catch (Exception ex)
                                {
                                    ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("インデックス dpi拡大処理 Exception : {0} : {1}", ex.Message, ex.GetType()));
                                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog, ex.StackTrace);
                                }
                            }
                        }

                    }
                    else
                    {
                        // A zero repeat count or a blank image counts as PASS (0) with zero dpi
                        // and size, and no image is built.
                        ID[i] = (UInt32)Execute_CreateImg.Print_No[i];      //プリント番号
                        RESULT[i] = 0;                                   //PASS
                        Resolusion[i] = 0;                               //dpi
                        stImgSize[i].Width = stImgSize[i].Height = 0;       //画像サイズ
                        Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PRINT IMAGE] PrintRept == 0  JobID : {0}", Execute_CreateImg.Job_ID));
                    }
                }

                //イベント作成
                ZENROTIX.Controller.ManageQueue.TEvent305A executeCompleteEvt = new TEvent305A();
                // The ordinary print-end message is used when neither the label-index nor the
                // test-print flag is set. Otherwise test print wins over label index, so a job
                // with both flags reports test-print completion.
                if (Execute_CreateImg.bIsLblIdx == false && IsTestPrintFlg == false)
                {
                    executeCompleteEvt.MessageID = EvtMsg.CREATEIMG_CREATE_PRINT_END;
                }
                else
                {
                    if (IsTestPrintFlg)
                    {
                        executeCompleteEvt.MessageID = EvtMsg.CREATEIMG_ORNERIMG_CREATE_COMPLETE;
                    }
                    else
                    {
                        executeCompleteEvt.MessageID = EvtMsg.CREATEIMG_INDEX_END;
                    }
                }
                executeCompleteEvt.Order_ID = Execute_CreateImg.Order_ID;
                executeCompleteEvt.Job_ID = Execute_CreateImg.Job_ID;
                executeCompleteEvt.Order_No_Disp = Execute_CreateImg.Order_No_Disp;
                // The event arrays take Print_No's length and are copied entry by entry over
                // structPrintInf's length, matching the arrays filled in the loop.
                executeCompleteEvt.Print_No = new UInt32[Execute_CreateImg.Print_No.Length];
                executeCompleteEvt.result = new UInt32[Execute_CreateImg.Print_No.Length];
                executeCompleteEvt.Resolusion = new UInt32[Execute_CreateImg.Print_No.Length];
                executeCompleteEvt.ImageSize = new Size[Execute_CreateImg.Print_No.Length];
                executeCompleteEvt.tax = 0;
                for (int i = 0; i < Execute_CreateImg.structPrintInf.Length; i++)
                {
                    //生成したJOB情報をイベントにセットしてQUEに置く。
                    executeCompleteEvt.Print_No[i] = ID[i];
                    executeCompleteEvt.result[i] = RESULT[i];
                    executeCompleteEvt.Resolusion[i] = Resolusion[i];
                    executeCompleteEvt.ImageSize[i].Width = stImgSize[i].Width;
                    executeCompleteEvt.ImageSize[i].Height = stImgSize[i].Height;
                }
                // One event carries the outcome of every print in the job. It is enqueued only
                // when none of the caught exceptions occurred.
                queBuffer.EnqueueEvent(executeCompleteEvt);

                Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PRINT IMAGE]出力画像作成完了 : ThreadID={0} : OrderID={1} : JobID={2} : PrintNo={3}", ThreadID, Execute_CreateImg.Order_ID, Execute_CreateImg.Job_ID, Execute_CreateImg.Print_No[0]));
            }
            catch (talmevexCreateImageException)
            {
                //ErrorAttention表示
                Common.CtrlCommon.DispErrorAttention((uint)15010, (uint)7);
                // The counter is raised under its lock object. This thread then blocks on
                // semaphore 7 until it is signalled, and only after that is the resend request for
                // the order queued.
                lock (Common.commonGlobal.ErrAttn15010_0007)
                {
                    Common.commonGlobal.ErrAttn15010_0007Count++;
                }
                Common.commonGlobal.ErrAttn15010Semaphore[7].WaitOne();

                // The resend event carries only the order ID. No completion event is sent for this
                // job, and the ID and RESULT values set so far are dropped.
                EventMessageOrderID retryEvt = new EventMessageOrderID();
                retryEvt.MessageID = EvtMsg.CREATEIMG_PRINT_IMG_CREATE_RESEND_EVENT;
                retryEvt.Order_ID = Execute_CreateImg.Order_ID;
                queBuffer.EnqueueEvent(retryEvt);
            }
            catch (talmevexImgCreateFileNotFondException ex)
            {
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("[PRINT IMAGE] ThreadID={1} : Exception={0}, ", ex.Message, ThreadID));

                // A missing-file failure queues the resend first and then shows attention 10005,
                // with no waiting.
                EventMessageOrderID retryEvt = new EventMessageOrderID();
                retryEvt.MessageID = EvtMsg.CREATEIMG_PRINT_IMG_CREATE_RESEND_EVENT;
                retryEvt.Order_ID = Execute_CreateImg.Order_ID;
                queBuffer.EnqueueEvent(retryEvt);

                Common.CtrlCommon.DispErrorAttention((uint)10005, 0);

            }
            catch (talmevexImgCreateLittleErrException ex)
            {
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("[PRINT IMAGE] Image Create Error ThreadID={1} : Exception={0}, ", ex.Message, ThreadID));

                // Same order as the missing-file case: resend first, then attention 10021, with no
                // semaphore wait.
                EventMessageOrderID retryEvt = new EventMessageOrderID();
                retryEvt.MessageID = EvtMsg.CREATEIMG_PRINT_IMG_CREATE_RESEND_EVENT;
                retryEvt.Order_ID = Execute_CreateImg.Order_ID;
                queBuffer.EnqueueEvent(retryEvt);

                Common.CtrlCommon.DispErrorAttention((uint)10021, 0);
            }
            // Every handled path returns the caller's ThreadID. Exceptions of other types leave
            // the method uncaught.
            return ThreadID;

        }

        /// <summary>
        /// Builds a test-print image with a plain CompositeImage and records PASS or ERROR for
        /// entry i in ID and RESULT. It then writes the built pixel size into the first created
        /// image for the caller's event. Being static, it reads and writes no instance state.
        /// </summary>
        private static void OutImageCreate_Print_Sub01(ref T_CREATEIMAGE_INFO Execute_CreateImg, UInt32[] ID, UInt32[] RESULT, 
            ref bool IsTestPrintFlg, int i, Print_Info PrintInfo, Printers_Info PrinterInf, Paper_Info PaperInf, Piece_Info pieceInfo,
            CONFIGXML structConfig, PRINTERPROFILEINFOXML PProfile)
        {
            // The flag is set before compositing, so the test-print completion message is chosen
            // even when ExecCompositeImage returns false.
            IsTestPrintFlg = true;

            Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PRINT IMAGE]Image composition processing start(test print) : OrderID={0} : JobID={1} : PrintNo={2}", Execute_CreateImg.Order_ID, Execute_CreateImg.Job_ID.ToString(), Execute_CreateImg.Print_No[i].ToString()));

            //合成クラス作成
            CompositeImage CompositeObj = new CompositeImage(
                PrintInfo,
                PaperInf,
                structConfig,
                pieceInfo,
                PrinterInf,
                PProfile,
                Execute_CreateImg.printCH,
                Execute_CreateImg.Order_ID,
                Execute_CreateImg.SaveCompositeImage);
                try
            {
                // A false return marks the entry ERROR (1) without throwing, so the job still ends
                // with a completion event.
                if (CompositeObj.ExecCompositeImage(Execute_CreateImg.Order_ID))
                {
                    //生成したファイルパスをイベントにセットしてQUEに置く。
                    ID[i] = (UInt32)Execute_CreateImg.Print_No[i];          //プリント番号
                    RESULT[i] = 0;                                      //PASS
                }
                else
                {
                    //生成したファイルパスをイベントにセットしてQUEに置く。
                    ID[i] = (UInt32)Execute_CreateImg.Print_No[i];          //プリント番号
                    RESULT[i] = 1;
                }
            }
            catch (talmevexCreateImageException ex)
            {
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "------------------------------------------------------------");
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "ExecCompositeImage() Exception " + ex.Message + " : " + ex.GetType().ToString());
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "                     Order_ID=" + Execute_CreateImg.Order_ID.ToString());
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "                     Job_ID=" + Execute_CreateImg.Job_ID.ToString());
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "                     Print_No=" + ID[i].ToString());
                Common.CCommonLog.putLogStackTrace(Common.CCommonLog.outimageCreateLog, ex.StackTrace);
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "------------------------------------------------------------");
                // FileOut is called before the rethrow, so this error block reaches the log file
                // even though the caller's handler then blocks on a semaphore.
                Common.CCommonLog.outimageCreateLog.FileOut();

                //生成したファイルパスをイベントにセットしてQUEに置く。
                ID[i] = (UInt32)Execute_CreateImg.Print_No[i];          //プリント番号
                RESULT[i] = 1;                                      //ERROR

                // Rethrowing hands control to the caller's talmevexCreateImageException handler,
                // which shows the attention and requests a resend. The target sizes below are then
                // not updated.
                throw;
            }
            //フレームで指定されているサイズ取得
            CompositeImage.T_CompOutInfo comptOutInfo = CompositeObj.GetCompOutInfo();

            //ファイルサイズの設定(H,W)
            PrintInfo.m_VCreated_Image[0].m_FTarget_Size_H = (UInt32)comptOutInfo.ImgPixel.Height;
            // OutImageCreate_Print copies these two values into the event's image size, unless the
            // EZSM enlargement replaces them.
            PrintInfo.m_VCreated_Image[0].m_FTarget_Size_W = (UInt32)comptOutInfo.ImgPixel.Width;
            Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PRINT IMAGE]Image composition processing end(test print) : OrderID={0} : JobID={1} : PrintNo={2}", Execute_CreateImg.Order_ID, Execute_CreateImg.Job_ID.ToString(), Execute_CreateImg.Print_No[i].ToString()));
        }

        /// <summary>
        /// Builds an index (template kind 4) or other templated image for entry i. For an index it
        /// first loads APS, contact-index, label, title, date and logo data. It then composites the
        /// image and records the result the same way as Sub01. The ref locals are shared with the
        /// QR step that may follow.
        /// </summary>
        private void OutImageCreate_Print_Sub02(ref T_CREATEIMAGE_INFO Execute_CreateImg, UInt32[] ID, UInt32[] RESULT, int i, Print_Info PrintInfo, Printers_Info PrinterInf, Paper_Info PaperInf, Piece_Info pieceInfo, int numKomaFirstPrint, 
            CONFIGXML structConfig, PRINTERPROFILEINFOXML PProfile, PrintCH_Settings PCH,
            ref APSFilm_Mag_Info apsMagInfo, ref int totalPrintNum, ref int printNum, ref List<Created_Image> TotalCreateImage, ref T_CPIndexPieceInfo CPIndexPieceInfo)
        {
            Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PRINT IMAGE]Image composition processing start : OrderID={0} : JobID={1} : PrintNo={2}", Execute_CreateImg.Order_ID, Execute_CreateImg.Job_ID.ToString(), Execute_CreateImg.Print_No[i].ToString()));

            //合成クラス作成
            CompositeImage CompositeObj;
            // Only template kind 4 takes the locked index set-up, and other kinds use the plain
            // constructor below. The caller reaches this only with a non-empty template list, and
            // the first template must hold at least one kind.
            if (PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 4)
            {
                Common.CCommonLog.outimageCreateLog.LogToMemory(3, "○インデックス用クリティカルセクション準備[インデックス]");
                // The lock covers building the composite object, including writes to the instance
                // field lblFileInfo, so threads locking syncObject cannot set up index composites
                // at the same time. ExecCompositeImage runs after the lock is released.
                lock (ZENROTIX.Controller.VelleBex.TALMEVEXImgCommon.syncObject)
                {
                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, "○インデックス用クリティカルセクション開始[インデックス]");
                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, "--------- インデックス画像作成開始 ---------");

                    //インデックス印刷の場合
                    if (!Execute_CreateImg.bIsLblIdx && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0) &&
                        (CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.APSFilm))
                    {
                        apsMagInfo = Execute_CreateImg.apsFilmMagInfo;
                        totalPrintNum = Execute_CreateImg.IndexTotalCount[0];
                        printNum = Execute_CreateImg.IndexCount[0];
                        TotalCreateImage = Execute_CreateImg.TotalCreateImage;
                    }

                    //フィルムコードの取得
                    if (PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID.Count != 0)
                    {
                        // The film code stays 0 when the piece has no film attribute. The template
                        // ID is then replaced with the index ID that GetIndexID derives from it,
                        // the first-print frame count and the config.
                        UInt32 filmCode = 0;
                        if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                        {
                            filmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                        }

                        //インデックスIDの取得
                        PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0] = IndexPrint.GetIndexID(PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0], numKomaFirstPrint, structConfig, filmCode, Common.CCommonLog.outimageCreateLog);

                        Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("インデックスID:{0}", PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0]));
                    }
                    else
                    {
                        Common.CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("インデックスID:なし"));
                    }

                    CompositeImage.PrintNum PrintNumData = new CompositeImage.PrintNum();
                    lblFileInfo = new CompositeImage.LabelIndexFileInfo();
                    // lblFileInfo is reset for every index build, and bIsLblIndex becomes true
                    // only on the label-index branch.
                    lblFileInfo.bIsLblIndex = false;

                    if (Execute_CreateImg.bIsLblIdx)
                    {
                        Common.CCommonLog.outimageCreateLog.LogToMemory(3, "----- ラベルインデックス作成開始 -----");
                        lblFileInfo.stLblFilePath = Execute_CreateImg.strLblFilePath;
                        lblFileInfo.stLblSecName = Execute_CreateImg.strLblSecName;
                        // One original file name is taken per created image, so strOrgFileName
                        // needs at least as many entries as m_VCreated_Image.
                        for (int j = 0; j < PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count; j++)
                        {
                            lblFileInfo.stOrgFileName.Add(Execute_CreateImg.strOrgFileName[j]);
                        }
                        lblFileInfo.bIsLblIndex = Execute_CreateImg.bIsLblIdx;
                    }
                    else if (IndexPrint.IsContactIndex(PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0]))
                    {
                        // Contact-index piece data is loaded only when this is not a label index
                        // and the rewritten template ID is a contact index.
                        CPIndexPieceInfo = Execute_CreateImg.CPIndexPieceInfo;
                    }
                    //--------------------------------------------------
                    CompositeImage.TitleStr UserAndSelectTitle = new CompositeImage.TitleStr();
                    // A null title, order number or host name becomes an empty string. A non-null
                    // one is passed as a new string from string.Copy.
                    if (Execute_CreateImg.userTitle == null)
                    {
                        UserAndSelectTitle.userTitle = string.Empty;
                    }
                    else
                    {
                        UserAndSelectTitle.userTitle = string.Copy(Execute_CreateImg.userTitle);
                    }

                    if (Execute_CreateImg.selectTitle == null)
                    {
                        UserAndSelectTitle.selectTitle = string.Empty;
                    }
                    else
                    {
                        UserAndSelectTitle.selectTitle = string.Copy(Execute_CreateImg.selectTitle);
                    }

                    if (Execute_CreateImg.Order_No_Disp == null)
                    {
                        UserAndSelectTitle.Order_No_Disp = string.Empty;
                    }
                    else
                    {
                        UserAndSelectTitle.Order_No_Disp = string.Copy(Execute_CreateImg.Order_No_Disp);
                    }

                    if (Execute_CreateImg.strSrcHostName == null)
                    {
                        UserAndSelectTitle.strSrcHostName = string.Empty;
                    }
                    else
                    {
                        UserAndSelectTitle.strSrcHostName = string.Copy(Execute_CreateImg.strSrcHostName);
                    }
                    UserAndSelectTitle.OrderType = Execute_CreateImg.OrderType;
                    UserAndSelectTitle.referenceNo = Execute_CreateImg.referenceNo;
                    //--------------------------------------------------
                    CompositeImage.IndexDate IndexDate = new CompositeImage.IndexDate();
                    IndexDate.indexYear = Execute_CreateImg.indexYear;
                    IndexDate.indexMonth = Execute_CreateImg.indexMonth;
                    IndexDate.indexDay = Execute_CreateImg.indexDay;
                    //--------------------------------------------------
                    String LogoFileName;
                    // The logo path also defaults to an empty string when none is set.
                    LogoFileName = String.Empty;
                    if (Execute_CreateImg.stLogoFilePath != null)
                        LogoFileName = String.Copy(Execute_CreateImg.stLogoFilePath);

                    // IntialCompositeClass receives all the index data gathered above, while
                    // PrintNumData is passed freshly constructed.
                    CompositeObj = IntialCompositeClass(PrintInfo, PaperInf, structConfig, pieceInfo, PrintNumData, UserAndSelectTitle, IndexDate, lblFileInfo, PrinterInf, PProfile, PCH,
                                                             LogoFileName, apsMagInfo, totalPrintNum, printNum, TotalCreateImage, CPIndexPieceInfo, Execute_CreateImg.Order_ID);

                    Common.CCommonLog.outimageCreateLog.LogToMemory(3, "○インデックス用クリティカルセクション開放[インデックス]");
                }
            }
            else
            {
                // Non-index templates get the same constructor as a test print, with no title,
                // date or label data.
                CompositeObj = new CompositeImage(
                    PrintInfo,
                    PaperInf,
                    structConfig,
                    pieceInfo,
                    PrinterInf,
                    PProfile,
                    PCH,
                    Execute_CreateImg.Order_ID,
                    Execute_CreateImg.SaveCompositeImage);
            }

            try
            {
                // Result recording, error logging, rethrow and size write-back below work as in
                // Sub01, so both paths report to the caller the same way.
                if (CompositeObj.ExecCompositeImage(Execute_CreateImg.Order_ID))
                {
                    //生成したファイルパスをイベントにセットしてQUEに置く。
                    ID[i] = (UInt32)Execute_CreateImg.Print_No[i];          //プリント番号
                    RESULT[i] = 0;                                      //PASS
                }
                else
                {
                    //生成したファイルパスをイベントにセットしてQUEに置く。
                    ID[i] = (UInt32)Execute_CreateImg.Print_No[i];          //プリント番号
                    RESULT[i] = 1;
                }
            }
            catch (talmevexCreateImageException ex)
            {
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "------------------------------------------------------------");
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "ExecCompositeImage() Exception " + ex.Message + " : " + ex.GetType().ToString());
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "                     Order_ID=" + Execute_CreateImg.Order_ID.ToString());
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "                     Job_ID=" + Execute_CreateImg.Job_ID.ToString());
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "                     Print_No=" + ID[i].ToString());
                Common.CCommonLog.putLogStackTrace(Common.CCommonLog.outimageCreateLog, ex.StackTrace);
                Common.CCommonLog.outimageCreateLog.LogToMemory(0, "------------------------------------------------------------");
                Common.CCommonLog.outimageCreateLog.FileOut();

                //生成したファイルパスをイベントにセットしてQUEに置く。
                ID[i] = (UInt32)Execute_CreateImg.Print_No[i];          //プリント番号
                RESULT[i] = 1;                                      //ERROR

                // The rethrow reaches the handler in OutImageCreate_Print. On the QR path,
                // OutImageCreate_Print_QRPrint is then skipped.
                throw;
            }
            //フレームで指定されているサイズ取得
            CompositeImage.T_CompOutInfo comptOutInfo = CompositeObj.GetCompOutInfo();

            //ファイルサイズの設定(H,W)
            PrintInfo.m_VCreated_Image[0].m_FTarget_Size_H = (UInt32)comptOutInfo.ImgPixel.Height;
            PrintInfo.m_VCreated_Image[0].m_FTarget_Size_W = (UInt32)comptOutInfo.ImgPixel.Width;
            Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PRINT IMAGE]Image composition processing end : OrderID={0} : JobID={1} : PrintNo={2}", Execute_CreateImg.Order_ID, Execute_CreateImg.Job_ID.ToString(), Execute_CreateImg.Print_No[i].ToString()));
        }

    }
}
