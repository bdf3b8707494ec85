/*
 * Prepares and sends the judging and print data for an order as replies and events reach its state
 * machine. The most recent 0x4302 reply is held in m_data4302, which several methods here read and
 * also change in place. ValidIPC4302 may set its composite flag, CopyFullScanImage_TestPrint
 * repoints its full-scan path, and makeAlbumPrintInfo and makeTestPrintInfo deep-copy its print
 * info into rows that m_ManageOrderData inserts or updates. Film-image frames that are not yet
 * received are parked in FilmImageWait by send3405Proc and released later by sendWaitFilmImage.
 * Follow-up work goes through m_Queue events, and outgoing messages go through sendDataToPRM.
 */
namespace ZENROTIX.Controller.ManageOrder
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.DB.manageOrder;
    using ZENROTIX.OutImageCreate;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public partial class OrderStateMachine
    {
        /// <summary>
        /// Sends the 0x3406 data to PRM at most once per order, because judgeOrderFixSendFlg is set
        /// after the send and checked before it. The send happens only once acquisition is
        /// complete, the judge type is FIXED_PRINT and the stored order info qualifies.
        /// </summary>
        private void JudgeOrderFixSend2(ref tOrderData orderData)
        {
            // All three tests must hold. While the acquire table is still open, or the judge type
            // is anything other than FIXED_PRINT, nothing is read from the database.
            if ((!orderData.judgeOrderFixSendFlg && (orderData.acquireTblEndMark == eEndMark.COMPLETION)) && (this.chekcJudgeType2(orderData) == eAcquireItemJudgeMode.FIXED_PRINT))
            {
                Order_Info orderInfo;
                this.m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);
                // The first re-order count must exist and be positive, and every acquire entry
                // must have a judge entry. For example, with 3 acquire entries and 2 judge entries
                // the send waits for a later call.
                if (((orderInfo.m_VReOrder_Count.Count > 0) && (orderInfo.m_VReOrder_Count[0] > 0)) && (orderData.acquireTbl.Count == orderData.judgeTbl.Count))
                {
                    string str = this.m_ManageOrderData.Make3406Data(orderData.orderData.Order_ID);
                    this.sendDataToPRM(str, 0x3406, orderData.orderData.Order_No_Disp);
                    // Setting the flag only after the send means a call that fails its conditions
                    // can still send on a later call.
                    orderData.judgeOrderFixSendFlg = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the first frame of the current 0x4302 reply names a thumbnail or a
        /// full-scan image. It requires m_VCreated_Image[0] to exist. If the result is false and
        /// the print type is 4, it also sets the shared reply's m_FUse_Composite to 1 as a side
        /// effect.
        /// </summary>
        private bool ValidIPC4302(tOrderData orderData)
        {
            bool flag;
            // When the first created image has no frames of its own, the check falls back to the
            // first frame of its first nested created image. Either the thumbnail or the full-scan
            // value being non-zero is enough for true.
            if (this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
            {
                if (this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FThumbnailImage == 0)
                {
                    if (this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFullScanImage == 0)
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
            }
            else if (this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FThumbnailImage == 0)
            {
                if (this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFullScanImage == 0)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            else
            {
                flag = true;
            }
            // Print types 0 to 3 and any unlisted type leave the reply untouched. Only type 4
            // switches it to composite output when no image is referenced.
            if (!flag)
            {
                switch (orderData.orderData.Printtype)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    {
                        break;
                    }
                    case 4:
                    {
                        this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_FUse_Composite = 1;
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Handles PRM's reply to an interruption request while in the judge-error state. It closes
        /// the judge window and records PRM's deletion as abort-completed. The order is shown as
        /// interrupted only when the POM and Publisher deletions have also completed.
        /// </summary>
        private List<object> stateJUDGE_JUDGE_ERROR__PRM_INTERRUPTION_DEMAND_RESPONSE(List<object> screenEvent, tOrderData orderData)
        {
            orderData.OpenJudgeWindow = false;
            orderData.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;
            // Whichever of the three deletions finishes last performs the screen update, so the
            // interruption message and status are queued exactly once, after all three have
            // finished.
            if ((orderData.waitDeletePOM == eDeleteResult.ABORT_COMPLETION) && (orderData.waitDeletePublisher == eDeleteResult.ABORT_COMPLETION))
            {
                OpeScreenOrderID item = new OpeScreenOrderID {
                    Order_ID = orderData.evtData.Order_ID,
                    messageID = eOpeScrnMessage.ORDER_INTERRUPTION
                };
                screenEvent.Add(item);
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.sINTERRUPTION;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.sINTERRUPTION;
                orderData.dispData.operationEnable = true;
                this.disp_0x0010(orderData, ref screenEvent, true);
            }
            // The whole-data state moves to RETRY_CONDITION_0x0C even when the other deletions are
            // still pending.
            this.changeWholeState(EvtMsg.PRM_JUDGE_ERROR__PRM_INTERRUPTION_DEMAND_RESPONSE, orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.RETRY_CONDITION_0x0C);
            return screenEvent;
        }

        /// <summary>
        /// Adds the current reply's frame to an album print, one frame per nested created image. A
        /// new album row is started when none exists yet or the last one already holds areaNum
        /// frames. Once a row reaches areaNum frames, the judge item is added to judgeTbl[0]. Any
        /// failure is logged, the 0x4302 data is dumped to a temp file, a TIMER_MINUTE event is
        /// queued and an error attention is shown.
        /// </summary>
        private void makeAlbumPrintInfo(ref tOrderData orderData, int maxJudgeNo, tOrderDataJudge_Item item, bool isMiniPrintSw, uint num)
        {
            bool updateFlag = false;
            Print_Info PrintInfo = new Print_Info();
            // maxJudgeNo counts album rows, so the last existing row is maxJudgeNo - 1. A value of
            // 0 gives -1, which means no row exists yet.
            int lastJudgeNo = maxJudgeNo - 1;
            try
            {
                string templeteInfoFile = this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Info_File[0];
                // areaNum is the number of frame slots read from the reply's first template file.
                // It is the capacity of one album page.
                int areaNum = Collect.GetAreaNum(templeteInfoFile, 0);
                // When there is no previous row, the new print info is built from the reply and
                // later inserted as judge number 0.
                if (lastJudgeNo == -1)
                {
                    this.CreateNewAlbumPrintInfo(orderData, ref PrintInfo, this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info, lastJudgeNo);
                    updateFlag = true;
                }
                else if (this.m_ManageOrderData.selectPrintInfoToStruct(orderData.evtData.Order_ID, 1, lastJudgeNo, 1, 1, ref PrintInfo))
                {
                    // A full page (count >= areaNum) starts a fresh print info. Otherwise the
                    // loaded row keeps growing and is later updated in place.
                    if (PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count >= areaNum)
                    {
                        this.CreateNewAlbumPrintInfo(orderData, ref PrintInfo, this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info, lastJudgeNo);
                        updateFlag = true;
                    }
                }
                else
                {
                    string[] textArray1 = new string[] { "PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count = 0 : Order_ID=", orderData.evtData.Order_ID, " : Piece_ID=", orderData.judgeProcessingPieceID.ToString(), " : Judge_No=", lastJudgeNo.ToString() };
                    // A missing stored row is treated as an error. The throw jumps to the catch
                    // below, so nothing is appended or saved.
                    throw new Exception(string.Concat(textArray1));
                }
                Created_Image destination = null;
                byte[] buffer = null;
                // Serializing to XML and back produces a separate Created_Image. Later edits to
                // the path and templates therefore do not touch m_data4302.
                XmlAccess.XMLStruct2Mem<Created_Image>(this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0], out buffer);
                XmlAccess.XMLMem2Struct<Created_Image>(buffer, out destination);
                string outImageFolder = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.dispData.Order_ID + @"\Album_Outimage";
                Directory.CreateDirectory(outImageFolder);
                string outImageDir;
                // Mini prints add the num suffix to the bitmap name, so several outputs of the
                // same piece and frame get distinct files. Otherwise the name is
                // pieceID_frameNo.bmp under the order's Album_Outimage folder.
                if (isMiniPrintSw)
                {
                    outImageDir = Path.GetFullPath(outImageFolder + Path.DirectorySeparatorChar + orderData.judgeProcessingPieceID.ToString() + "_" + this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No.ToString() + "_" + num.ToString() + ".bmp");
                }
                else
                {
                    outImageDir = outImageFolder + Path.DirectorySeparatorChar + orderData.judgeProcessingPieceID.ToString() + "_" + this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No.ToString() + ".bmp";
                }
                destination.m_FCreated_Image_Path = Path.GetFullPath(outImageDir);
                destination.m_VTemplete_Info.Clear();
                PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Add(destination);
                // For mini prints, the full-scan source of the frame just appended is copied under
                // a random file name. That entry is then pointed at the copy.
                if (isMiniPrintSw)
                {
                    string sourcePath = PrintInfo.m_VCreated_Image[0].m_VCreated_Image[PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count - 1].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                    // This path is relative, so Path.GetFullPath resolves it against the process's
                    // current directory rather than the configured temp path.
                    string destinationFolder = Path.GetFullPath(@"..\tmp\" + orderData.orderData.Order_ID + @"\destFullScanPath");
                    string destinationPath = Path.Combine(destinationFolder, Path.GetRandomFileName() + ".bmp");
                    Directory.CreateDirectory(destinationFolder);
                    File.Copy(sourcePath, destinationPath);
                    PrintInfo.m_VCreated_Image[0].m_VCreated_Image[PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count - 1].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0] = destinationPath;
                }
                // Only diagnostic logging: an empty or null output path is recorded, together with
                // the folder and file name it was built from.
                if ((string.Empty == destination.m_FCreated_Image_Path) || (null == destination.m_FCreated_Image_Path))
                {
                    this.m_OrderLog.LogToMemory(0, "[問題点05196解析のためログの強化] m_VCreated_Image[0].m_FCreated_Image_Path=null");
                    this.m_OrderLog.LogToMemory(0, "[問題点05196解析のためログの強化] outImageFolder=" + outImageFolder + "outImageDir=" + outImageDir);
                }
                // An existing row is updated under lastJudgeNo, and a new one is inserted as
                // lastJudgeNo + 1. maxJudgeNo is reused to hold the judge number of the row just
                // written.
                if (!updateFlag)
                {
                    this.m_ManageOrderData.UpdatePrint_Info(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, 1, lastJudgeNo, 1, 1, PrintInfo);
                    maxJudgeNo = lastJudgeNo;
                }
                else
                {
                    this.m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, 1, lastJudgeNo + 1, 1, 1, PrintInfo);
                    maxJudgeNo = lastJudgeNo + 1;
                }
                // For example, with areaNum 4 and a stored row at judge 2 holding 3 frames, the
                // append makes 4. Row 2 is updated and the item is added with Judge_No 2. A page
                // below capacity adds no item yet.
                if (PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count >= areaNum)
                {
                    item.albumPrintRep = PrintInfo.m_FPrintRept;
                    item.Judge_No = maxJudgeNo;
                    orderData.judgeTbl[0].item.Add(item);
                }
            }
            catch (Exception exception)
            {
                // The error path does not rethrow. The caller continues, and the queued
                // TIMER_MINUTE event is the only follow-up.
                this.m_OrderLog.LogToMemory(0, string.Concat(new object[] { "makeAlbumPrintInfo() : ", exception.Message, " : ", exception.GetType() }));
                CCommonLog.putLogStackTrace(this.m_OrderLog, exception.StackTrace);
                string path = Path.GetTempFileName();
                XmlAccess.XMLStruct2File<IPC_4302>(this.m_data4302, path);
                this.m_OrderLog.LogToMemory(0, "makeAlbumPrintInfo() Error : 4302.xml file = " + path);
                EventMessageOrderID buffOrderID = new EventMessageOrderID {
                    MessageID = EvtMsg.TIMER_MINUTE,
                    Order_ID = orderData.orderData.Order_ID
                };
                this.m_Queue.EnqueueEvent(buffOrderID);
                CtrlCommon.DispErrorAttention(0x1b14, 0);
            }
        }

        /// <summary>
        /// Builds a fresh album print info as an XML deep copy of PrintInfoOne, set up as a
        /// composite page. Its frame list is emptied, and one white spacing colour and one template
        /// entry are appended. It requires m_VCreated_Image[0] and its m_VTemplete_Info[0] to
        /// exist.
        /// </summary>
        private void CreateNewAlbumPrintInfo(tOrderData orderData, ref Print_Info PrintInfo, Print_Info PrintInfoOne, int JudgeNo)
        {
            byte[] buffer = null;
            // The round trip replaces the caller's PrintInfo object entirely, so anything the
            // caller had loaded into it is discarded.
            XmlAccess.XMLStruct2Mem<Print_Info>(PrintInfoOne, out buffer);
            XmlAccess.XMLMem2Struct<Print_Info>(buffer, out PrintInfo);
            string outImageFolder = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + @"\Album_Outimage";
            Directory.CreateDirectory(outImageFolder);
            // The composite image is named after the JudgeNo argument. makeAlbumPrintInfo passes
            // lastJudgeNo here, so the first page gets -1.bmp.
            PrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(outImageFolder) + Path.DirectorySeparatorChar + JudgeNo.ToString() + ".bmp";
            PrintInfo.m_VCreated_Image[0].m_FUse_Composite = 1;
            // The frames are cleared because each frame is carried as a nested created image that
            // makeAlbumPrintInfo appends afterwards.
            PrintInfo.m_VCreated_Image[0].m_VFrame_Info.Clear();
            PrintInfo.m_VSpace_Color_R.Add(0xff);
            PrintInfo.m_VSpace_Color_G.Add(0xff);
            PrintInfo.m_VSpace_Color_B.Add(0xff);
            // Makes sure index 0 exists before it is overwritten with template kind 2.
            if (PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count == 0)
            {
                PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Add(0);
            }
            PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] = 2;
            PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_IsCreated.Add(0);
            PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID.Add(0);
            string path = outImageFolder + @"\_Templete_Created_Path_" + JudgeNo.ToString() + ".bmp";
            PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path.Add(Path.GetFullPath(path));
        }

        /// <summary>
        /// Turns one 0x4302 reply into a test-print row. A test print can arrive as several
        /// replies, numbered m_FReplyNum of m_FReplyAllNum, which share one GUID folder. The row is
        /// inserted under judge number maxJudgeNo. On the last reply, the test-print judge state is
        /// saved and a TIMER_MINUTE_TESTPRINT event is queued.
        /// </summary>
        private void makeTestPrintInfo(TEventIPC ipcData, ref tOrderData orderData, int maxJudgeNo, int itemPos, tOrderDataJudge_Item item)
        {
            Print_Info PrintInfo = new Print_Info();
            int lastJudgeNo = maxJudgeNo - 1;
            int nowJudgeNo = lastJudgeNo + 1;
            int frameNumAll = this.m_data4302.m_FIPC_Body_4302.m_FReplyAllNum;
            int frameNum = this.m_data4302.m_FIPC_Body_4302.m_FReplyNum;
            string testprintGUID = string.Empty;
            // Later replies (number above 1) look up the GUID already stored for this judge
            // number. The first reply, or a lookup that finds nothing, creates a new GUID and
            // records it under maxJudgeNo.
            if (this.m_data4302.m_FIPC_Body_4302.m_FReplyNum > 1)
            {
                for (int i = 0; i < orderData.testPrntJudge.testprintGUID.Count; i++)
                {
                    if (maxJudgeNo == orderData.testPrntJudge.testprintGUID[i].Judge_No)
                    {
                        testprintGUID = orderData.testPrntJudge.testprintGUID[i].GUID;
                        break;
                    }
                }
            }
            if (testprintGUID == string.Empty)
            {
                Guid guid = Guid.NewGuid();
                testprintGUID = guid.ToString();
                tTestPrintGUID buff = new tTestPrintGUID();
                buff.Judge_No = (uint) maxJudgeNo;
                buff.GUID = testprintGUID;
                orderData.testPrntJudge.testprintGUID.Add(buff);
            }
            eAcquireItemMedia pieceAcquireTblMedia = eAcquireItemMedia.FILM;
            // If no acquire entry matches the piece, the media stays FILM. If several match, the
            // last one decides.
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.judgeProcessingPieceID == orderData.acquireTbl[i].Piece_ID)
                {
                    pieceAcquireTblMedia = orderData.acquireTbl[i].media;
                }
            }
            // Film pieces get their full-scan image copied into the GUID folder before the print
            // info is copied, so the copy already points at the new location.
            if (pieceAcquireTblMedia == eAcquireItemMedia.FILM)
            {
                this.CopyFullScanImage_TestPrint(ref this.m_data4302.m_FIPC_Body_4302, orderData, testprintGUID);
            }
            // PrintInfo is rebuilt from the reply here. The frameNum argument decides whether the
            // composite output path is set.
            this.CreateNewTestPrintInfo(orderData, ref PrintInfo, this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info, lastJudgeNo, frameNum, testprintGUID);
            Created_Image destination = null;
            byte[] buffer = null;
            // XML deep copy of the reply's first created image, so that changing its path does not
            // alter m_data4302.
            XmlAccess.XMLStruct2Mem<Created_Image>(this.m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0], out buffer);
            XmlAccess.XMLMem2Struct<Created_Image>(buffer, out destination);
            // The temporary bitmap for each reply is named after the reply number inside
            // TestPrint_{lastJudgeNo}_Temp. For example, reply 2 with maxJudgeNo 3 writes
            // TestPrint_2_Temp\2.bmp.
            string testPrintImgFolder = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + testprintGUID + @"\TestPrint\TestPrint_" + lastJudgeNo.ToString() + "_Temp";
            Directory.CreateDirectory(testPrintImgFolder);
            string testPrintDir = testPrintImgFolder + Path.DirectorySeparatorChar + this.m_data4302.m_FIPC_Body_4302.m_FReplyNum.ToString() + ".bmp";
            destination.m_FCreated_Image_Path = Path.GetFullPath(testPrintDir);
            destination.m_VTemplete_Info.Clear();
            // Each inserted row carries exactly one nested image, either added to an empty list or
            // written over index 0.
            if (PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count == 0)
            {
                // 新規追加
                PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Add(destination);
            }
            else
            {
                // 先頭を更新
                PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0] = destination;
            }
            
            if ((string.Empty == destination.m_FCreated_Image_Path) || (null == destination.m_FCreated_Image_Path))
            {
                this.m_OrderLog.LogToMemory(0, "[問題点05196解析のためログの強化] m_VCreated_Image[0].m_FCreated_Image_Path=null");
                this.m_OrderLog.LogToMemory(0, "[問題点05196解析のためログの強化] outImageFolder=" + testPrintImgFolder + "outImageDir=" + testPrintDir);
            }
            // Every reply inserts a new row under lastJudgeNo + 1, which equals maxJudgeNo, keyed
            // by the piece being judged.
            this.m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.judgeProcessingPieceID, lastJudgeNo + 1, 1, 1, PrintInfo);
            this.m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT][{0}]  問題点 04505  InsertPrint_Info  judgeProcessingPieceID : {1}  JudgeNo : {2},  pieceNum : {3},  allNum : {4}", new object[] { orderData.orderData.Order_No_Disp, orderData.judgeProcessingPieceID, lastJudgeNo + 1, frameNum, frameNumAll }));
            nowJudgeNo = lastJudgeNo + 1;
            // Only the final reply triggers the print. For example, with maxJudgeNo 3 on reply 3
            // of 3, TstPrntJudge_No becomes 4 and the queued event carries Judge_No 3. Replies 1
            // and 2 only insert rows.
            if (frameNum >= frameNumAll)
            { 
                EventMessageTestPrint sndMessage = new EventMessageTestPrint();
                orderData.testPrntJudge.TstPrntJudge_No = (uint) nowJudgeNo;
                orderData.testPrntJudge.TotalPrintNum = 1;
                // TstPrntJudge_No is left one past the judge number just used. The event subtracts
                // 1 to get it back.
                orderData.testPrntJudge.TstPrntJudge_No++;
                orderData.testPrntJudge.state = eWholeDataState.RETRY_CONDITION_0x0F;
                byte[] data = null;
                XmlAccess.XMLStruct2Mem<tOrderData>(orderData, out data);
                if (orderData.testPrntJudge.TotalPrintNum == 0)
                {
                    orderData.testPrntJudge.TotalPrintNum = 1;
                }
                // The order data is written with the 0x0F retry state and TotalPrintNum 1 before
                // the event is queued.
                OrderDataAcc.UpdateOrderData(orderData.evtData.Order_ID, orderData);
                sndMessage.MessageID = EvtMsg.TIMER_MINUTE_TESTPRINT;
                sndMessage.Order_ID = orderData.evtData.Order_ID;
                sndMessage.Piece_ID = orderData.evtData.Piece_ID;
                sndMessage.Order_No_Disp = orderData.orderData.Order_No_Disp;
                sndMessage.Judge_No = orderData.testPrntJudge.TstPrntJudge_No - 1;
                sndMessage.priority = eWholeDataPriority.HIGH;
                sndMessage.status = eWholeDataState.RETRY_CONDITION_0x0F;
                sndMessage.TotalPrintNum = orderData.testPrntJudge.TotalPrintNum;
                this.m_Queue.EnqueueEvent(sndMessage);
                // TestPrintSw is switched on after the UpdateOrderData call, on the order data
                // passed by ref.
                orderData.orderData.TestPrintSw = eOnOff.ON;
                this.m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT]  TotalPrintNum : {0}  JudgeNo : {1}", sndMessage.TotalPrintNum, sndMessage.Judge_No));
            }
        }

        /// <summary>
        /// Builds a fresh test print info as an XML deep copy of PrintInfoOne, set as a composite
        /// print with kind 1. The frame list is emptied and one white spacing colour is appended.
        /// It makes sure one nested created image and one template info exist.
        /// </summary>
        private void CreateNewTestPrintInfo(tOrderData orderData, ref Print_Info PrintInfo, Print_Info PrintInfoOne, int JudgeNo, int PieceNum, string testprintGUID)
        {
            byte[] buffer = null;
            XmlAccess.XMLStruct2Mem<Print_Info>(PrintInfoOne, out buffer);
            XmlAccess.XMLMem2Struct<Print_Info>(buffer, out PrintInfo);
            string outImageFolder = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + testprintGUID;
            outImageFolder = outImageFolder + @"\TestPrint\TestPrint_" + JudgeNo.ToString() + "_Outimage";
            Directory.CreateDirectory(outImageFolder);
            if (PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count == 0)
            {
                PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Add(new Created_Image());
            }
            // The output path is set only for the first reply. Later replies keep whatever
            // composite path the copied reply already holds.
            if (PieceNum == 1)
            {
                PrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(outImageFolder) + Path.DirectorySeparatorChar + JudgeNo.ToString() + ".bmp";
            }
            PrintInfo.m_VCreated_Image[0].m_FUse_Composite = 1;
            PrintInfo.m_VCreated_Image[0].m_VFrame_Info.Clear();
            PrintInfo.m_VSpace_Color_R.Add(0xff);
            PrintInfo.m_VSpace_Color_G.Add(0xff);
            PrintInfo.m_VSpace_Color_B.Add(0xff);
            PrintInfo.m_FPrint_Kind = 1;
            // An empty template list gets a default entry so that the IsCreated append below has
            // an index 0 to use.
            if (PrintInfo.m_VCreated_Image[0].m_VTemplete_Info.Count == 0)
            {
                PrintInfo.m_VCreated_Image[0].m_VTemplete_Info.Add(new Templete_Info());
            }
            PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_IsCreated.Add(0);
        }

        /// <summary>
        /// Copies the reply's first full-scan image into FullScanFolder\GUID\pieceID\FullScan and
        /// points the reply at the copy. It returns false only when the reply has no source path. A
        /// copy error is logged and still returns true, leaving the path unchanged.
        /// </summary>
        private bool CopyFullScanImage_TestPrint(ref IPC_Body_4302 Body_4302, tOrderData orderData, string testprintGUID)
        {
            string srcFullScanPath = string.Empty;
            if (((Body_4302.m_FPrint_Info.m_VCreated_Image.Count > 0) && (Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)) && (Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Count > 0))
            {
                srcFullScanPath = Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
            }
            if (srcFullScanPath != string.Empty)
            {
                try
                {
                    string dstFullScanPath = string.Empty;
                    string imageFileName = Path.GetFileName(srcFullScanPath);
                    // Each index is checked first, so a reply lacking created images, frames or
                    // full-scan paths ends in the else branch instead of throwing.
                    string dstFolderPath = CCommonConfigXml.getFullScanImageFolderPath() + Path.DirectorySeparatorChar + testprintGUID + Path.DirectorySeparatorChar + orderData.judgeProcessingPieceID.ToString() + Path.DirectorySeparatorChar + "FullScan";
                    dstFullScanPath = dstFolderPath + Path.DirectorySeparatorChar + imageFileName;
                    // A file already present is reused rather than copied again, because File.Copy
                    // without overwrite would throw on it. This matters for several replies that
                    // share the same GUID and image.
                    if (!File.Exists(dstFullScanPath))
                    {
                        Directory.CreateDirectory(dstFolderPath);
                        File.Copy(srcFullScanPath, dstFullScanPath);
                        this.m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT] COPY FullScanImage({0})", dstFullScanPath));
                    }
                    // The path is repointed whether the copy just happened or the file already
                    // existed.
                    Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0] = dstFullScanPath;
                }
                catch (Exception exception)
                {
                    this.m_OrderLog.LogToMemory(0, string.Concat(new object[] { "[TESTPRINT] CopyFullScanImage_TestPrint(): ", exception.Message, " : ", exception.GetType() }));
                    CCommonLog.putLogStackTrace(this.m_OrderLog, exception.StackTrace);
                }
            }
            else
            {
                this.m_OrderLog.LogToMemory(0, string.Format("[TESTPRINT] COPY元FullScanPathが無い。(4302内データが不足している。)", new object[0]));
                // No exception is thrown here. The caller in this file ignores the result and
                // continues.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends 0x3405 for the event's piece and frame when its film image is already received.
        /// Otherwise it queues the pair in FilmImageWait for sendWaitFilmImage to release later.
        /// </summary>
        private void send3405Proc(ref tOrderData orderData)
        {
            if (this.checkFimlImageReceive(orderData, orderData.evtData.Piece_ID, orderData.evtData.Frame_No))
            {
                this.send3405(orderData, orderData.evtData.Piece_ID, orderData.evtData.Frame_No);
            }
            else
            {
                orderData.FilmImageWait.Add(new tOrderDataJudge_FilmImage(orderData.evtData.Order_ID, orderData.evtData.Piece_ID, orderData.evtData.Frame_No));
            }
        }

        /// <summary>
        /// Sends every waiting frame whose film image has now been received, and leaves the rest
        /// queued.
        /// </summary>
        private void sendWaitFilmImage(ref tOrderData orderData)
        {
            if (orderData.FilmImageWait.Count > 0)
            {
                bool matchFlag;
                do
                {
                    matchFlag = false;
                    if (orderData.FilmImageWait.Count <= 0)
                    {
                        break;
                    }
                    // After each send the entry is removed and the scan restarts from index 0,
                    // because RemoveAt shifts the later indices. The loop ends after a full pass
                    // finds nothing. For example, with waits A (not ready), B and C, pass 1 sends
                    // B, pass 2 sends C and pass 3 exits with A still waiting.
                    for (int i = 0; i < orderData.FilmImageWait.Count; i++)
                    {
                        if (this.checkFimlImageReceive(orderData, orderData.FilmImageWait[i].Piece_ID, orderData.FilmImageWait[i].Frame_No))
                        {
                            this.send3405(orderData, orderData.FilmImageWait[i].Piece_ID, orderData.FilmImageWait[i].Frame_No);
                            orderData.FilmImageWait.RemoveAt(i);
                            matchFlag = true;
                            break;
                        }
                    }
                }
                while (matchFlag);
            }
        }

        /// <summary>
        /// Writes a 0x3405 XML file holding the frame's original image source to the order's PRM
        /// temp folder, then hands that file path to PRM.
        /// </summary>
        private void send3405(tOrderData orderData, uint Piece_ID, uint Frame_No)
        {
            IPC_3405 ipc3405 = new IPC_3405();
            Frame_Info frameInfo = new Frame_Info();
            string path = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + @"\PRM";
            Directory.CreateDirectory(path);
            string str2 = path + @"\ipc3405_" + orderData.evtData.Order_ID + "_" + Piece_ID.ToString() + "_" + Frame_No.ToString() + ".xml";
            string filepath = Path.GetFullPath(str2);
            // The frame info is loaded from the database by order, piece and frame. Its original
            // image source is the only field copied into the message.
            this.m_ManageOrderData.selectFrameInfoToStruct(orderData.evtData.Order_ID, Piece_ID, Frame_No, ref frameInfo);
            ipc3405.m_FIPC_Header.m_FMessageID = "0x3405";
            ipc3405.m_FIPC_Body_3405.m_FTalmevexXMLVersion = 1;
            ipc3405.m_FIPC_Body_3405.m_FOrder_ID = orderData.evtData.Order_ID;
            ipc3405.m_FIPC_Body_3405.m_FPiece_ID = Piece_ID;
            ipc3405.m_FIPC_Body_3405.m_FFrame_No = Frame_No;
            ipc3405.m_FIPC_Body_3405.m_FOriginal_Image_Source = frameInfo.m_FOriginal_Image_Source;
            // The file is named by order, piece and frame, so sending the same frame again uses
            // the same file name.
            XmlAccess.XMLStruct2File<IPC_3405>(ipc3405, filepath);
            this.sendDataToPRM(filepath, 0x3405, orderData.orderData.Order_No_Disp);
        }

        /// <summary>
        /// True when an acquire entry for the piece has an item with this frame number whose film
        /// image status is HAS_RESPONSE. Entries for other pieces are skipped, and the search stops
        /// at the first hit.
        /// </summary>
        private bool checkFimlImageReceive(tOrderData orderData, uint Piece_ID, uint Frame_No)
        {
            bool findFlag = false;
            if (orderData.acquireTbl.Count > 0)
            {
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                    {
                        if (orderData.acquireTbl[i].item.Count > 0)
                        {
                            for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                            {
                                if ((orderData.acquireTbl[i].item[j].Frame_No == Frame_No) && (orderData.acquireTbl[i].item[j].filmImageStatus == eAcquireFilmImageStatus.HAS_RESPONSE))
                                {
                                    findFlag = true;
                                    break;
                                }
                            }
                        }
                        // Without a hit the outer loop continues, so a later acquire entry with
                        // the same piece ID is still examined.
                        if (findFlag)
                        {
                            break;
                        }
                    }
                }
            }
            return findFlag;
        }

        /// <summary>
        /// Returns false only when the first judge entry for the piece being judged already has
        /// items. An empty table, no entry for the piece, or an entry without items all give true.
        /// </summary>
        private bool checkKomaResponseFirst(tOrderData orderData)
        {
            if (orderData.judgeTbl.Count > 0)
            {
                for (int i = 0; i < orderData.judgeTbl.Count; i++)
                {
                    if (orderData.judgeTbl[i].Piece_ID == orderData.judgeProcessingPieceID)
                    {
                        if (orderData.judgeTbl[i].item.Count == 0)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// True only when the judge table has entries and its end mark is COMPLETION. An empty
        /// table gives false even when the mark is set.
        /// </summary>
        private bool checkJudgeOrderEndMark(ref tOrderData orderData)
        {
            if ((orderData.judgeTbl.Count > 0) && (orderData.judgeTblEndMark == eEndMark.COMPLETION))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the first acquire entry whose first item is in CALCULATION_END and returns its
        /// piece ID and judge mode. Each entry must have at least one item. The entry is not
        /// changed, so a repeat call returns the same piece until its state changes elsewhere.
        /// </summary>
        private bool chekcNextJudgePiece(tOrderData orderData, ref uint Next_Piece_ID, ref uint JudgeMode)
        {
            if (orderData.acquireTbl.Count > 0)
            {
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    // Only item[0] decides, whatever state the piece's other items are in.
                    if (orderData.acquireTbl[i].item[0].state == eAcquireItemState.CALCULATION_END)
                    {
                        Next_Piece_ID = orderData.acquireTbl[i].Piece_ID;
                        switch (orderData.acquireTbl[i].JudgeMode)
                        {
                            case eAcquireItemJudgeMode.FILM_SIZE:
                            case eAcquireItemJudgeMode.FILM_SIZE_USER_OPERATION:
                            case eAcquireItemJudgeMode.FIXED_PRINT:
                            {
                                JudgeMode = 0;
                                break;
                            }
                            case eAcquireItemJudgeMode.USER_OPERATION:
                            {
                                JudgeMode = 1;
                                break;
                            }
                            // Any other mode leaves JudgeMode as the caller passed it, and the
                            // method still returns true.
                            default:
                            {
                                break;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
