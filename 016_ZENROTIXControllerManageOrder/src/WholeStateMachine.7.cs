/*
 * Builds a label-index print order from the per-order label output requests held in tWholeData,
 * copies the last request's order, piece and print-channel records into the spool DB under a new
 * order ID, and adds one print-out entry per request that has a printer IP.
 * checkIsLabelIndexPrintStart_sub01 fills the order data. The sub02 and sub03 helpers then copy
 * that order's ID, priority, display number and times into completion and output-start messages on
 * the class's own event queue. The other handlers maintain the shared request list, group list and
 * label-index item list in tWholeData as events, deletions and media-management timeouts arrive.
 * CheckPrintDistribute re-queues stored copy-result events once a print destination is known.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// ラベルインデックス管理ループ：状態定義
    /// </summary>
    public partial class WholeStateMachine
    {
        /// <summary>
        /// ラベルインデックスルートオーダー作成時の各種情報セット
        /// </summary>
        /// <param name="wholdData">ラベルインデックス管理クラス</param>
        /// <param name="orderData">新規作成オーダー情報</param>
        /// <param name="LabelIndexOutImageInfo">ラベルインデックス出力情報</param>
        /// <param name="rootOrderData">ルートオーダー情報</param>
        /// <returns>bool：プリント出力情報が1件以上登録された場合はtrue</returns>
        private bool checkIsLabelIndexPrintStart_sub01(
            tWholeData wholdData,
            tOrderData orderData,
            List<CLabelIndexOutImageInfo> LabelIndexOutImageInfo,
            tOrderData rootOrderData)
        {
            // Sums LabelPrintCount over the requests that have a printer IP. Only these requests
            // get print-out entries, and the sum feeds the display totals near the end.
            uint printCountAll = 0;
            // When the root order's media table is complete and it is FAD, the existing dispData
            // object and Order_ID are reused and only countAll is reset. Otherwise a fresh display
            // item and a new GUID order ID are created.
            if (rootOrderData.mediaTblEndMark == eEndMark.COMPLETION && rootOrderData.orderData.IsFAD)
            {
                orderData.dispData.countAll = 0;
            }
            else
            {
                orderData.dispData = new OpeScreenOrder_Item();
                Guid guid = Guid.NewGuid();
                // Scans every acquired image. Each one whose Order_ID matches the last request
                // sets OriginalOrderID, so the last match wins. With no match, OriginalOrderID
                // keeps its previous value.
                for (int jja = 0; jja < wholdData.acqImage.Count; jja++)
                {
                    if (wholdData.acqImage[jja].Order_ID == LabelIndexOutImageInfo[LabelIndexOutImageInfo.Count - 1].Order_ID)
                    {
                        orderData.orderData.OriginalOrderID = wholdData.acqImage[jja].Order_ID;
                    }
                }
                orderData.orderData.Order_ID = guid.ToString();
            }

            //------------------------------------
            // オーダー情報．
            //------------------------------------
            orderData.orderData.priority = GetOrderDataPriority4Label(LabelIndexOutImageInfo);
            // nowTime is stamped here and later copied into the queued completion and output-start
            // messages.
            orderData.orderData.nowTime = System.DateTime.Now;
            // In EZLab mode the media service name is cleared and the display number and source
            // host are copied from the root order. In the other mode only the display number is
            // copied.
            if (RunningMode.IsEZLabMode())
            {
                /// この変数は、DPEのLabel Indxにしか使わないので、PFuでは何もしないようにする
                orderData.orderData.OutMediaServiceName = string.Empty;
                orderData.orderData.Order_No_Disp = rootOrderData.orderData.Order_No_Disp;
                orderData.orderData.Src_Host_Name = rootOrderData.orderData.Src_Host_Name;
            }
            else
            {
                orderData.orderData.Order_No_Disp = rootOrderData.orderData.Order_No_Disp;        /// LabelIndexでは表示している
            }
            // The acquire stage is marked complete at once, matching the ACQUIRE_IMAGE_COMPLETION
            // state set for slot 0 further down.
            orderData.acquireTblEndMark = eEndMark.COMPLETION;
            // Maps the combined priority to a display priority and a deadline taken from
            // configured minutes. For example, NORMAL with m_FNormal_Finish set to 30 gives now
            // plus 30 minutes, while SLOW always gets now plus one day. A priority value outside
            // these five cases leaves both the display priority and scheduleTime untouched.
            switch (orderData.orderData.priority)
            {
                case eWholeDataPriority.DATA_PRIORITY_NORMAL:
                    orderData.dispData.priority = eOpeScreenOrderPriority.NORMAL;
                    orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FNormal_Finish);
                    break;
                case eWholeDataPriority.DATA_PRIORITY_EXPRESS:
                    orderData.dispData.priority = eOpeScreenOrderPriority.EXPRESS;
                    orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSpecial_express_Finish);
                    break;
                case eWholeDataPriority.DATA_PRIORITY_URGENT:
                    orderData.orderData.priority = eWholeDataPriority.DATA_PRIORITY_URGENT;
                    orderData.dispData.priority = eOpeScreenOrderPriority.URGENT;
                    orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImmediately_Finish);
                    break;
                case eWholeDataPriority.DATA_PRIORITY_LOW:
                    orderData.dispData.priority = eOpeScreenOrderPriority.LOW;
                    orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSlow_Finsh);
                    break;
                case eWholeDataPriority.DATA_PRIORITY_SLOW:
                    orderData.dispData.priority = eOpeScreenOrderPriority.SLOW;
                    orderData.orderData.scheduleTime = System.DateTime.Now.AddDays(1);
                    break;
            }
            // The new order is flagged as a label-index order with one acquire entry whose
            // edit-image load flag is 0.
            orderData.orderData.IsLabelIndexOrder = true;
            orderData.orderData.Order_Memory = 1u;
            orderData.acquireTbl.Add(new tOrderDataAcquire());
            orderData.acquireTbl[0].IsEditImageLoad = 0u;

            //------------------------------------
            // スプールDB部.
            //--- tbl_order_info.
            //------------------------------------
            Order_Info remoteOrderInfo;
            // The order record of the last request is used as the template and is stored again
            // under the new Order_ID.
            m_manageOrderData.selectOrder_InfoToStruct(LabelIndexOutImageInfo[LabelIndexOutImageInfo.Count - 1].Order_ID, out remoteOrderInfo);
            byte[] saveData;
            // Saves the first label repeat count before the copy zeroes it. This value becomes
            // m_FPrintRept for every inserted print record and multiplies the display totals.
            // Indexing [0] requires each of these nested lists to have at least one entry.
            uint dummy = remoteOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
            // Media output, label output and the label repeat are switched off in the copy, so the
            // stored record for the new order carries none of them.
            remoteOrderInfo.m_VMediaOut_Info[0].m_FOutMediaSw = 0u;
            remoteOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw = 0u;
            remoteOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0] = 0;
            XmlAccess.XMLStruct2Mem(remoteOrderInfo, out saveData);
            m_manageOrderData.InsertCommandOrderData("tbl_order_info", orderData.orderData.Order_ID, string.Empty, " ", saveData);

            //------------------------------------
            // スプールDB部.
            //--- tbl_piece_info.
            //------------------------------------
            Piece_Info pieceInfo = new Piece_Info();
            string strBarCode;
            // Piece 1 of the source order, with its barcode, is copied to piece 1 of the new
            // order.
            m_manageOrderData.selectPiece_InfoToStruct(LabelIndexOutImageInfo[LabelIndexOutImageInfo.Count - 1].Order_ID, 1, out strBarCode, ref pieceInfo);
            byte[] saveData2;
            XmlAccess.XMLStruct2Mem(pieceInfo, out saveData2);
            m_manageOrderData.insertPieceTable("tbl_piece_info", orderData.orderData.Order_ID, strBarCode, 1, saveData2);

            //------------------------------------
            // スプールDB部.
            //--- tbl_print_ch_settings.
            //------------------------------------
            PrintCH_Settings remotePrintCHSettings = new PrintCH_Settings();
            m_manageOrderData.selectPrintCH_SettingsToStruct(LabelIndexOutImageInfo[LabelIndexOutImageInfo.Count - 1].Order_ID, ref remotePrintCHSettings);
            // A pricing sheet setting, when present, is switched off in the copied print-channel
            // settings.
            if (0 < remotePrintCHSettings.m_VPricingSheetPrintSetting.Count)
            {
                remotePrintCHSettings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = 0u;
            }
            byte[] saveData4;
            XmlAccess.XMLStruct2Mem(remotePrintCHSettings, out saveData4);
            tOrderData tempOrderData;
            // The source order's own data decides whether the new order is duplex. The sorting
            // value comes from the first option setting, or 0 when there is none.
            OrderDataAcc.LoadOrderData(LabelIndexOutImageInfo[LabelIndexOutImageInfo.Count - 1].Order_ID, out tempOrderData);

            // Cleared first, so the new order's duplex info reflects only the source order and
            // never an earlier value.
            orderData.orderData.DuplexPrintingInfo.Clear();
            if (tempOrderData.orderData.DuplexPrintingInfo.Count > 0)
            {
                // temp orderの指定に準じる。
                if (remotePrintCHSettings.m_VOption_Setting.Count > 0)
                {
                    orderData.orderData.DuplexPrintingInfo.Add(new CDuplexPrintingInfo(remotePrintCHSettings.m_VOption_Setting[0].m_FSorting));
                }
                else
                {
                    orderData.orderData.DuplexPrintingInfo.Add(new CDuplexPrintingInfo(0u));
                }
            }

            // The print-channel settings are inserted only after the pricing-sheet switch has been
            // changed above, so the stored copy includes that change.
            m_manageOrderData.InsertCommandOrderData("tbl_print_ch_settings", orderData.orderData.Order_ID, string.Empty, string.Empty, saveData4);

            //------------------------------------
            // 出力部.
            //------------------------------------
            for (int jj = 0; jj < LabelIndexOutImageInfo.Count; jj++)
            {
                // Requests with a null printer IP get no print-out entry, are not counted in
                // printCountAll and get no display printer or IP.
                if (LabelIndexOutImageInfo[jj].info.strLabelIndexPrinterIpAdress != null)
                {
                    printCountAll = printCountAll + LabelIndexOutImageInfo[jj].info.LabelPrintCount;
                    orderData.printOutImageTbl.Add(new tOrderDataPrintOutImage());
                    int printOuImageCount = orderData.printOutImageTbl.Count - 1;
                    orderData.printOutImageTbl[printOuImageCount].ipAddress = LabelIndexOutImageInfo[jj].info.strLabelIndexPrinterIpAdress;
                    orderData.printOutImageTbl[printOuImageCount].printOutImageEndMark = eEndMark.COMPLETION;
                    // Each printer entry takes the current print job ID and then advances the
                    // counter by one, so entries built in one call get consecutive job IDs.
                    orderData.printOutImageTbl[printOuImageCount].Job_ID = wholdData.GetJobID_Print();
                    wholdData.AddJobID_Print(1);
                    orderData.printOutImageTblEndMark = eEndMark.COMPLETION;
                    m_OrderLog.LogToMemory(3, string.Format("[{0}]orderData.printOutImageTbl.Add6 Count = {1} : JobID = {2}"
                        , orderData.orderData.Order_No_Disp
                        , orderData.printOutImageTbl.Count
                        , orderData.printOutImageTbl[orderData.printOutImageTbl.Count - 1].Job_ID));
                    // Print numbers restart at 32000 for each printer entry and rise by one per
                    // item. For example, three source prints with duplex produce items numbered
                    // 32000 to 32005 in front/back pairs.
                    uint maxPrintNo = 32000;
                    // Order_IDs, Job_IDs and Print_Nos are read in parallel by the same index, so
                    // the last two must have at least as many entries as Order_IDs.
                    for (uint kk = 0; kk < LabelIndexOutImageInfo[jj].info.Order_IDs.Count; kk++)
                    {
                        orderData.printOutImageTbl[printOuImageCount].item.Add(new tOrderDataPrintOutImage_Item());
                        int itemNumber = orderData.printOutImageTbl[printOuImageCount].item.Count - 1;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].CropInfo = null;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].IsMicroRotate = false;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].Judge_No = 0;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].PaperNo = LabelIndexOutImageInfo[jj].info.Paper_No;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].Piece_ID = 1;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].Print_No = maxPrintNo++;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].PrinterNo = LabelIndexOutImageInfo[jj].info.Printer_No;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].PrintOrderNo = -2;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].state = ePrintOutImageItemState.OUTPUT_IMAGE_IS_COMPLETION;
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].CollateFrame = new List<bool>();
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].IsBlankImage = new List<uint>();
                        orderData.printOutImageTbl[printOuImageCount].item[itemNumber].Duplex_Printing_Side = new List<uint>();
                        // In duplex mode the front item gets one-element lists marking side 0 and
                        // a non-blank image. Without duplex the lists stay empty.
                        if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                        {
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber].CollateFrame.Add(false);
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber].IsBlankImage.Add((uint)0);
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber].Duplex_Printing_Side.Add((uint)0);
                        }

                        // The source print record is looked up by its order, job and print number.
                        // Its repeat is then overridden with the saved label repeat, and it is
                        // stored under the new order's job ID and this item's print number.
                        Print_Info remotePrintInfo = new Print_Info();
                        m_manageOrderData.selectPrintInfoOutImageLabelIndex(
                            LabelIndexOutImageInfo[jj].info.Order_IDs[(int)kk],
                            (uint)LabelIndexOutImageInfo[jj].info.Job_IDs[(int)kk],
                            (uint)LabelIndexOutImageInfo[jj].info.Print_Nos[(int)kk],
                            ref remotePrintInfo);

                        remotePrintInfo.m_FPrintRept = dummy;
                        m_manageOrderData.InsertPrint_OutImage_Info(
                            orderData.orderData.Order_ID,
                            string.Empty,
                            orderData.printOutImageTbl[printOuImageCount].Job_ID,
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber].Print_No,
                            remotePrintInfo);

                        // The back side reuses the same source print record as a second item with
                        // the next print number, IsBlankImage 1 and Duplex_Printing_Side 1.
                        if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                        {
                            orderData.printOutImageTbl[printOuImageCount].item.Add(new tOrderDataPrintOutImage_Item());
                            int itemNumber2 = orderData.printOutImageTbl[printOuImageCount].item.Count - 1;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].CropInfo = null;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].IsMicroRotate = false;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].Judge_No = 0;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].PaperNo = LabelIndexOutImageInfo[jj].info.Paper_No;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].Piece_ID = 1;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].Print_No = maxPrintNo++;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].PrinterNo = LabelIndexOutImageInfo[jj].info.Printer_No;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].PrintOrderNo = -2;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].state = ePrintOutImageItemState.OUTPUT_IMAGE_IS_COMPLETION;
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].CollateFrame = new List<bool>();
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].IsBlankImage = new List<uint>();
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].Duplex_Printing_Side = new List<uint>();
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].CollateFrame.Add(false);
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].IsBlankImage.Add(1u);
                            orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].Duplex_Printing_Side.Add(1u);

                            Print_Info remotePrintInfo2 = new Print_Info();
                            m_manageOrderData.selectPrintInfoOutImageLabelIndex(
                                LabelIndexOutImageInfo[jj].info.Order_IDs[(int)kk],
                                (uint)LabelIndexOutImageInfo[jj].info.Job_IDs[(int)kk],
                                (uint)LabelIndexOutImageInfo[jj].info.Print_Nos[(int)kk],
                                ref remotePrintInfo2);
                            remotePrintInfo2.m_FPrintRept = dummy;
                            m_manageOrderData.InsertPrint_OutImage_Info(
                                orderData.orderData.Order_ID,
                                string.Empty,
                                orderData.printOutImageTbl[printOuImageCount].Job_ID,
                                orderData.printOutImageTbl[printOuImageCount].item[itemNumber2].Print_No,
                                remotePrintInfo2);
                        }
                    }
                    //--- ディスプレイ用に保持.
                    MainControl.AddDispPrinterAndPaper(ref orderData, LabelIndexOutImageInfo[jj].info.PrinterName, LabelIndexOutImageInfo[jj].info.PaperName);
                    MainControl.AddDispIpAddress(ref orderData, LabelIndexOutImageInfo[jj].info.strLabelIndexPrinterIpAdress);
                }
            }

            //------------------------------------
            // 内部制御段数：初期化.
            //------------------------------------
            orderData.state00[0] = eOrderState.PROCESSING;
            orderData.state01[0] = eOrderState.ACQUIRE_IMAGE;
            orderData.state02[0] = eOrderState.ACQUIRE_IMAGE_COMPLETION;
            orderData.state01[2] = eOrderState.PRINT;
            orderData.state02[2] = eOrderState.PRINT_UNPRINT;

            orderData.dispData.Order_ID = orderData.orderData.Order_ID;
            orderData.dispData.Order_No_Disp = string.Empty;
            orderData.dispData.status_Disp = eOpeScreenOrderStatus.PRINT_WAITING;
            orderData.dispData.status_Proc = eOpeScreenOrderStatus.PRINT_WAITING;
            orderData.dispData.PRINT.dispFlag = true;
            // For example, printCountAll 4 and a label repeat of 2 give a PRINT maximum of 16 and
            // a countAll of 8. The factor 2 appears only in the progress maximum.
            orderData.dispData.PRINT.maxValue = (int)((printCountAll) * 2 * dummy);
            orderData.dispData.PRINT.value = 0;
            orderData.dispData.Src_Host_Name = string.Empty;
            orderData.dispData.countAll = (int)((printCountAll) * dummy);
            orderData.dispData.count = 0;
            orderData.dispData.scheduleTime = orderData.orderData.scheduleTime;
            orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.NONE;
            orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.ENABLED;
            orderData.dispData.OrderKind = eOrderKind.LABELINDEX;

            //-- 両面指定があれば、プリントボタンをONにするため、OpeScreenOrder_Itemへデータ格納.
            if (tempOrderData.orderData.DuplexPrintingInfo.Count > 0)
            {
                orderData.dispData.DuplexPrintingDispInfo.Add(new CDuplexPrintingDispInfo());
            }

            //------------------------------------
            // 特殊リーダー(FAD)時は、個別のトレイに出力する為、下記の状態を追加
            //------------------------------------
            if (rootOrderData.orderData.IsFAD)
            {
                orderData.orderData.IsFAD = rootOrderData.orderData.IsFAD;
                orderData.dispData.IsFAD = rootOrderData.dispData.IsFAD;
                orderData.orderData.DispenserInfo = rootOrderData.orderData.DispenserInfo;
                // Appends the first dispenser copy result of every request's order, including
                // requests without a printer IP. Each of these orders must hold at least one copy
                // result.
                for (int jj = 0; jj < LabelIndexOutImageInfo.Count; jj++)
                {
                    tOrderData tempDispensorOrder = new tOrderData();
                    OrderDataAcc.LoadOrderData(LabelIndexOutImageInfo[jj].Order_ID, out tempDispensorOrder);
                    orderData.orderData.DispenserInfo.tEventMessageCopyResult.Add(tempDispensorOrder.orderData.DispenserInfo.tEventMessageCopyResult[0]);
                }

                orderData.orderData.LabelSection = rootOrderData.orderData.LabelSection;
                orderData.orderData.LabelTemplateName = rootOrderData.orderData.LabelTemplateName;
                orderData.state00[0] = eOrderState.PROCESSING;
                orderData.state01[4] = eOrderState.PRINT_OUTIMAGE;
                orderData.state01[5] = eOrderState.MEDIA_OUTIMAGE;
                orderData.state02[5] = eOrderState.MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML;
            }

            // True only when at least one request produced a print-out entry.
            return (0 < orderData.printOutImageTbl.Count) ? true : false;
        }

        /// <summary>
        /// ラベルインデックス作成完了通知送信(ManageQueue.EvtMsg.LABEL_INDEX_CREATION_COMPLETIONを通知する事)
        /// </summary>
        /// <param name="orderData">新規作成オーダー情報</param>
        private void checkIsLabelIndexPrintStart_sub02(tOrderData orderData)
        {
            //------------------------------------
            // ラベルインデックスオーダー対応.
            //--- 作成完了のEventMessageを自ら(ManageOrder)へ投げる。
            //--- create id = ORDER_CHANGE
            // ※Orderリスト更新.
            //------------------------------------
            EventMessageChangeOrder msg = new EventMessageChangeOrder();
            // Completion message for the new label-index order, carrying the priority, times and
            // display number set by checkIsLabelIndexPrintStart_sub01 and marked with registration
            // type LABEL_INDEX.
            msg.MessageID = EvtMsg.LABEL_INDEX_CREATION_COMPLETION;
            msg.Order_ID = orderData.orderData.Order_ID;
            msg.procType = EventMessageChangeOrder_procType.CONVERSION_TYPE_EVENT;
            msg.state = eWholeDataState.DATA_IS_COMPLETION;
            msg.priority = orderData.orderData.priority;
            msg.scheduleTime = orderData.orderData.scheduleTime;
            msg.nowTime = orderData.orderData.nowTime;
            msg.regOrderType = eRegOrderType.LABEL_INDEX;
            msg.Order_No_Disp = orderData.orderData.Order_No_Disp;    /// LabelIndexでは表示している
            // The message goes onto this class's own event queue rather than being handled
            // directly.
            m_Queue.EnqueueEvent(msg);
        }

        /// <summary>
        /// ラベルインデックスのラベル出力開始通知送信(EvtMsg.LABEL_INDEX_LABEL_OUTPUT_START)
        /// </summary>
        /// <param name="orderData">新規作成オーダー情報</param>
        private void checkIsLabelIndexPrintStart_sub03(tOrderData orderData)
        {
            //------------------------------------
            // ラベルインデックスオーダー対応.
            //--- 通常プリント出力開始のEventMessageを自ら(ManageOrder)へ投げる.
            //------------------------------------
            EventMessageChangeOrder amsg = new EventMessageChangeOrder();
            // Output-start message for the same order, with state LABEL_INDEX_LABEL_PRINT. Unlike
            // the completion message, it sets no registration type.
            amsg.MessageID = EvtMsg.LABEL_INDEX_LABEL_OUTPUT_START;
            amsg.procType = EventMessageChangeOrder_procType.CONVERSION_TYPE_EVENT;
            amsg.state = eWholeDataState.LABEL_INDEX_LABEL_PRINT;
            amsg.Order_ID = orderData.orderData.Order_ID;
            amsg.Order_No_Disp = orderData.orderData.Order_No_Disp;    /// LabelIndexでは表示している
            amsg.priority = orderData.orderData.priority;
            amsg.scheduleTime = orderData.orderData.scheduleTime;
            amsg.nowTime = orderData.orderData.nowTime;
            m_Queue.EnqueueEvent(amsg);
        }

        private eWholeDataPriority GetOrderDataPriority4Label(List<CLabelIndexOutImageInfo> LabelIndexOutImageInfo)
        {
            eWholeDataPriority priority = eWholeDataPriority.DATA_PRIORITY_NORMAL;
            // Starts at 5 and keeps the smallest numeric priority among the requests' orders. For
            // example, source priorities of 2 and 3 give 2. An empty list, or one with all values
            // above 5, yields the value 5 cast to the enum.
            int intPriority = 5;

            for (int jj = 0; jj < LabelIndexOutImageInfo.Count; jj++)
            {
                tOrderData tempOrderData;
                // Each request's order data is loaded from storage, once per request.
                OrderDataAcc.LoadOrderData(LabelIndexOutImageInfo[jj].Order_ID, out tempOrderData);
                if (intPriority > (int)tempOrderData.orderData.priority)
                {
                    intPriority = (int)tempOrderData.orderData.priority;
                }
            }
            priority = (eWholeDataPriority)intPriority;

            return priority;
        }
        /// <summary>
        /// ラベルインデックス出力指示情報を保持する
        /// </summary>
        /// <param name="inEvent">押下されたイベント</param>
        /// <param name="wholeData">ラベルインデックス管理クラス</param>
        private void LABEL_INDEX_MANAGEMENT_LOOP__EVENT_PRINT_REQUEST_4_LABEL(object inEvent, ref tWholeData wholeData)
        {
            EventMessagePrintLabelindexByOrder msgIn = (EventMessagePrintLabelindexByOrder)inEvent;//LABEL_INDEX

            // ※重要※ receiveEvent 内容をバックアップする理由（プロセス跨り対応）
            // プロキシーメッセージ送信側(process_requestLabelIndex)での引数msgInの寿命は、同関数が終了し、criticalSectionFinishLabelIndex()をExitTaskした時点で終了する。
            // 従って、消滅後の領域を参照して値を取得しようとすると、あぶない場合がある（自分のプロセス空間内なら値が以前のままだが、異なるプロセス空間内の場合は値そのものが消滅する）。
            // そのため、msgInの内容をXML化し、バイナリセーブし、改めて値を取得することで今後のmsgInを参照した時の寿命による事故を防げます
            EventMessagePrintLabelindexByOrder msgIn2;
            byte[] saveData;
            // Round-trips the message through XML into a separate object, so later reads do not
            // depend on the sender's message after the sender's critical section ends.
            XmlAccess.XMLStruct2Mem(msgIn, out saveData);
            XmlAccess.XMLMem2Struct(saveData, out msgIn2);

            // Removes every earlier request with the same Order_ID. The jj-- re-checks the element
            // that moved into the freed slot. This keeps at most one request per order, and it
            // puts the newest at the end, which is the entry checkIsLabelIndexPrintStart_sub01
            // uses as its template.
            for (int jj = 0; jj < wholeData.labelIndexOutImageInfo.Count; jj++)
            {
                if (wholeData.labelIndexOutImageInfo[jj].Order_ID == msgIn2.Order_ID)
                {
                    wholeData.labelIndexOutImageInfo.RemoveAt(jj);
                    jj--;
                }
            }
            wholeData.labelIndexOutImageInfo.Add(new CLabelIndexOutImageInfo(
                msgIn2.Order_ID,
                msgIn2.Order_No_Disp,
                msgIn2));
        }

        /// <summary>
        /// ラベルインデックスのプリント出力指示グループ情報を保持する
        /// </summary>
        /// <param name="inEvent">押下されたイベント</param>
        /// <param name="wholeData">ラベルインデックス管理クラス</param>
        private void LABEL_INDEX_MANAGEMENT_LOOP__EVENT_3D31(object inEvent, ref tWholeData wholeData)
        {
            EventMessageOrderIDs msgIn = (EventMessageOrderIDs)inEvent;//3D31_LABEL_INDEX

            // Walks backwards, so RemoveAt does not shift entries not yet visited. Orders whose
            // label output switch is 0 are dropped from both parallel lists, keeping the IDs and
            // display numbers aligned.
            for (int jj = msgIn.Order_IDs.Count - 1; jj >= 0; jj--)
            {
                Order_Info remoteOrderInfo;
                m_manageOrderData.selectOrder_InfoToStruct(msgIn.Order_IDs[jj], out remoteOrderInfo);
                // Reads only the first media output's first label entry of each order, so both
                // lists must be non-empty.
                if (remoteOrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 0u)
                {
                    msgIn.Order_IDs.RemoveAt(jj);
                    msgIn.Order_No_Disps.RemoveAt(jj);
                }
            }
            // A group is stored only if at least one order kept its label output on. It takes its
            // priority from the message.
            if (0 < msgIn.Order_IDs.Count)
            {
                CLabelIndexGroupInfo labelIndexGroupInfo = new CLabelIndexGroupInfo();
                labelIndexGroupInfo.priority = msgIn.priority;
                for (int jj = 0; jj < msgIn.Order_IDs.Count; jj++)
                {
                    labelIndexGroupInfo.item.Add(new CLabelIndexGroupInfo_Item(
                        msgIn.Order_IDs[jj],
                        msgIn.Order_No_Disps[jj]));
                }
                wholeData.labelIndexGroupInfo.Add(labelIndexGroupInfo);
            }
        }

        /// <summary>
        /// 物理削除
        /// </summary>
        /// <param name="Order_ID">Order_ID</param>
        /// <param name="wholeData">ラベルインデックス管理クラス</param>
        private void deleteOrder(string Order_ID, ref tWholeData wholeData)
        {
            // Removes only the first request matching the order, then stops.
            for (int tt = 0; tt < wholeData.labelIndexOutImageInfo.Count; tt++)
            {
                if (wholeData.labelIndexOutImageInfo[tt].Order_ID == Order_ID)
                {
                    wholeData.labelIndexOutImageInfo.RemoveAt(tt);
                    break;
                }
            }
            // Removes the whole first group that contains the order, including its other members.
            // Later groups are not examined.
            for (int tt = 0; tt < wholeData.labelIndexGroupInfo.Count; tt++)
            {
                bool find = false;
                for (int ii = 0; ii < wholeData.labelIndexGroupInfo[tt].item.Count; ii++)
                {
                    if (wholeData.labelIndexGroupInfo[tt].item[ii].Order_ID == Order_ID)
                    {
                        wholeData.labelIndexGroupInfo.RemoveAt(tt);
                        find = true;
                        break;
                    }
                }
                if (find)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 指定したOrderをLabelIndexGroupInfoから削除する
        /// </summary>
        /// <param name="Order_ID">Order_ID</param>
        /// <param name="wholeData">ラベルインデックス管理クラス</param>
        private void deleteOrder2(string Order_ID, ref tWholeData wholeData)
        {
            // Removes the first matching request, like deleteOrder.
            for (int tt = 0; tt < wholeData.labelIndexOutImageInfo.Count; tt++)
            {
                if (wholeData.labelIndexOutImageInfo[tt].Order_ID == Order_ID)
                {
                    wholeData.labelIndexOutImageInfo.RemoveAt(tt);
                    break;
                }
            }
            // Unlike deleteOrder, only the matching items are removed, in every group. Groups stay
            // in the list even when they become empty.
            for (int tt = 0; tt < wholeData.labelIndexGroupInfo.Count; tt++)
            {
                for (int ii = 0; ii < wholeData.labelIndexGroupInfo[tt].item.Count; ii++)
                {
                    if (wholeData.labelIndexGroupInfo[tt].item[ii].Order_ID == Order_ID)
                    {
                        wholeData.labelIndexGroupInfo[tt].item.RemoveAt(ii);
                    }
                }
            }
        }

        /// <summary>
        /// プリントディストリビュート
        /// </summary>
        /// <param name="inEvent">押下されたイベント</param>
        private void CheckPrintDistribute(object inEvent)
        {
            // Loads the order named by the event to decide where its stored print event should go.
            EventMessageOrderID checkEvent = (EventMessageOrderID)inEvent;
            tOrderData orderData;
            OrderDataAcc.LoadOrderData(checkEvent.Order_ID, out orderData);
            // Acts only when the distribution unit setting is 0, and only for orders with print or
            // index output switched on.
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 0u)
            {
                if (eOnOff.ON == orderData.orderData.OutPrintSw || eOnOff.ON == orderData.orderData.OutIndexSw)
                {
                    // With no print entry, or an empty IP on the first entry, the destination is
                    // still unknown. If IsTimerEnqueue is true for this timer, the same event is
                    // re-armed on it with PRICESHEET_TRY_TIMEOUT; otherwise it is put straight
                    // back on the queue.
                    if (0 == orderData.printOutImageTbl.Count || string.Empty == orderData.printOutImageTbl[0].ipAddress)
                    {
                        if (m_Timer.IsTimerEnqueue(eTimerNumber.Timer_WAIT_PRINT_DISTRIBUT))
                        {
                            // ※キューイングイベント受信待ち.
                            m_Timer.TimerStart(eTimerNumber.Timer_WAIT_PRINT_DISTRIBUT, PRICESHEET_TRY_TIMEOUT, checkEvent);
                        }
                        else
                        {
                            m_Queue.EnqueueEvent(checkEvent);
                        }
                    }
                    else
                    {
                        try
                        {
                            // With a destination known, the first stored copy-result event is
                            // re-queued. FAD orders take it from the dispenser info and others
                            // from the printer-change management. Nothing is queued when that list
                            // is empty.
                            if (orderData.orderData.IsFAD)
                            {
                                if (0 < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count)
                                {
                                    m_Queue.EnqueueEvent(orderData.orderData.DispenserInfo.tEventMessageCopyResult[0]);
                                    m_OrderLog.LogToMemory(3, "[FAD LABEL][" + orderData.dispData.Order_No_Disp + "] 通常プリント出力先決定 : IPAddress = " + orderData.printOutImageTbl[0].ipAddress + ", Order_ID = " + orderData.evtData.Order_ID);
                                }
                            }
                            else
                            {
                                if (0 < orderData.orderData.changePrinterManagement.tEventMessageCopyResult.Count)
                                {
                                    m_Queue.EnqueueEvent(orderData.orderData.changePrinterManagement.tEventMessageCopyResult[0]);
                                    if (0 < orderData.printOutImageTbl.Count)
                                    {
                                        m_OrderLog.LogToMemory(3, "[MEDIA LABEL][" + orderData.dispData.Order_No_Disp + "] 通常プリント出力先決定 : IPAddress = " + orderData.printOutImageTbl[0].ipAddress + ", Order_ID = " + orderData.evtData.Order_ID);
                                    }
                                }
                            }
                        }
                        catch (Exception excp)
                        {
                            // Exceptions are logged with their stack trace and not rethrown.
                            m_OrderLog.LogToMemory(0, "CheckPrintDistribute() Exception : " + excp.Message + " : " + excp.GetType().ToString());
                            CCommonLog.putLogStackTrace(m_OrderLog, excp.StackTrace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// メディア排出管理からの依頼
        /// </summary>
        /// <param name="wholeData">ラベルインデックス管理クラス</param>
        /// <returns>bool：true=個別処理で完了した/false=それ以外</returns>
        private bool procTIMEOUT_MEDIA_MANAGE(ref tWholeData wholeData)
        {
            // Filled by IsMediaOutUnmakeOrder with the order and event to process when an unmade
            // order exists.
            string order = null;
            string evt = string.Empty;

            // The CT-switch check picks Sub1 or Sub2. If the chosen helper reports completion,
            // this method returns true at once, without changing state or registering label-index
            // items.
            if (this.IsMediaOutUnmakeOrder(ref wholeData, ref order, ref evt))
            {
                if (this.IsCtOrderSw(order))
                {
                    if (this.procTIMEOUT_MEDIA_MANAGE_Sub1(ref wholeData, order, evt))
                    {
                        return true;
                    }
                }
                else if (this.procTIMEOUT_MEDIA_MANAGE_Sub2(ref wholeData, order))
                {
                    return true;
                }

                // Otherwise the state is changed to MEDIA_OUT_MANAGEMENT_PROCESSING and
                // label-index items are registered for the finished media-out groups. The method
                // then returns false.
                changeStateW(3, 13, eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING);

                this.procTIMEOUT_MEDIA_MANAGE_Sub3(wholeData);

            }
            else// 未作成のオーダーがない場合はタイマ再登録.
            {
                // With no unmade order, the timeout event is re-armed with 1000 on the
                // media-management timer, so this check runs again.
                EventMessage amsg = new EventMessage();
                amsg.MessageID = EvtMsg.TIMEOUT_MEDIA_MANAGE;
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, amsg);// 登録 
            }
            return false;
        }

        /// <summary>
        /// 調整済の情報からラベルインデックス作成に必要な部分を設定する
        /// </summary>
        /// <param name="wholeData">ラベルインデックス管理クラス</param>
        private void procTIMEOUT_MEDIA_MANAGE_Sub3(tWholeData wholeData)
        {
            // Only media-out groups whose reconstruction is complete are used. Their Order_IDs and
            // Order_No_Disps are read by the same index.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                if (wholeData.mediaOut[i].state == eWholeDataState.DATA_IN_RECONSTRUCT_COMPLETION)
                {
                    for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                    {
                        bool find = false;
                        // Linear search, so each order ID gets at most one label-index item across
                        // calls.
                        for (int k = 0; k < wholeData.listLabelIndexItem.Count; k++)
                        {
                            if (wholeData.listLabelIndexItem[k].strOrderID == wholeData.mediaOut[i].Order_IDs[j])
                            {
                                find = true;
                                break;
                            }
                        }
                        if (!find)
                        {
                            // 未登録ならば追加.
                            tWholeData_LABELINDEX_ITEM labelIndexItem = new tWholeData_LABELINDEX_ITEM();
                            labelIndexItem.strOrderID = wholeData.mediaOut[i].Order_IDs[j];
                            labelIndexItem.Order_No_Disp = wholeData.mediaOut[i].Order_No_Disps[j];
                            labelIndexItem.eStage = e_STAGE.STAGE_NONE;
                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]tLabelIndexItem.eStage==[" + labelIndexItem.eStage + "]");
                            labelIndexItem.iReadyToResult = 0;
                            // A pending frame sort XML path goes only to the first new item in a
                            // call, which moves to STAGE_FRAME_SORT_XML_RECEIVED. The path is
                            // cleared right after, so later items in the same call start at
                            // STAGE_NONE with an empty path.
                            if (wholeData.FrameSortXmlPath != string.Empty)
                            {
                                labelIndexItem.strMediaOutXmlFilePath = wholeData.FrameSortXmlPath;
                                labelIndexItem.eStage = e_STAGE.STAGE_FRAME_SORT_XML_RECEIVED;
                            }
                            else
                            {
                                labelIndexItem.strMediaOutXmlFilePath = string.Empty;
                            }
                            labelIndexItem.iLabelIndexCountByOrder = 0;
                            labelIndexItem.iLabelIndexCount = 0;
                            labelIndexItem.iLabelIndexRecvCount = 0;
                            labelIndexItem.bIsAborted = false;
                            wholeData.listLabelIndexItem.Add(labelIndexItem);
                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.listLabelIndexItem.Add() passed.");

                            wholeData.FrameSortXmlPath = string.Empty;
                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.FrameSortXmlPath==[" + wholeData.FrameSortXmlPath + "].");
                            // The label-index and media-out receive counters are reset each time a
                            // new item is added.
                            wholeData.labelIndexCount = 0;
                            wholeData.iMediaOutXmlRecieveCount = 0;
                            wholeData.iMediaOutDoneCompleteRecieveCount = 0;
                        }
                    }
                }
            }
        }
    }
}
