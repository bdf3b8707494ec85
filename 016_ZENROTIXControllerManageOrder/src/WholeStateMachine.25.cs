/*
 * Keeps one status file per order up to date as order events arrive. The file is an
 * OrderStateAdvice XML saved as "<name>_Accept.log" in the install path's LogExtern\OrderStatus
 * folder. ChangeOrderStatus updates an existing file: priority, status, finish and accept times,
 * print count and output flag. When no file exists yet, it waits until every order of a divided
 * group sharing a CID has arrived, then has MakeOrderStatusXML create the file and
 * AddDivisionOrder append the group's other orders. OrderIDTiesCID builds those groups in the
 * shared tWholeData. ChangePayStatus marks payment done and removes the matching intermediate
 * file, and queues a retry message of the kind RetryDeleteOrderStatus handles when that delete
 * fails. ProcOrderTempStop resets one order's entries across the whole-state lists.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    ///  The class WholeStateMachine provide method which Wholestate change .<br />
    /// </summary>
    public partial class WholeStateMachine
    {
        #region 大関数

        #region Order状態変更(eeMsgOrderChange_Status)


        /// <summary>
        /// ChangeOrderStatus
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="status"></param>
        public void ChangeOrderStatus(string orderID, EventMessageOrderChangeStatus status, tWholeData WholeData)
        {
            // An order with any price-image entry of print type MEDIA_COPY or PRINT_RE_PRICEPRINT
            // leaves the status file untouched; the method returns before loading any order data.
            for (int i = 0; i < WholeData.PriceImageData.Count; i++)
            {
                if (WholeData.PriceImageData[i].Order_ID == orderID)
                {
                    if (ePrintType.MEDIA_COPY == WholeData.PriceImageData[i].PrintType ||
                        ePrintType.PRINT_RE_PRICEPRINT == WholeData.PriceImageData[i].PrintType)
                    {
                        return;
                    }
                }
            }
            // work, OrderInfo and PrintChData are filled from the order store just below.
            // StatusXML is later replaced by the file contents. retPay records whether the order's
            // operation mark is USED and is passed on to AddDivisionOrder.
            tOrderData work = new tOrderData();
            Order_Info OrderInfo = new Order_Info();
            PrintCH_Settings PrintChData = new PrintCH_Settings();
            OrderStateAdvice StatusXML = new OrderStateAdvice();
            // This is the base folder only. Exactly one branch below appends
            // "\\<name>_Accept.log", and every later read and write in this method uses that one
            // full path.
            string OrderAcceptPath = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus";
            bool retPay = false;
          
            // オーダー情報の取得
            OrderDataAcc.LoadOrderData(orderID, out work);
            // Order_Info supplies the FAD CID, the media-out label data and the operation mark.
            // PrintChData is used only by MakeOrderStatusXML to choose the output flag.
            m_manageOrderData.selectOrder_InfoToStruct(orderID, out OrderInfo);
            m_manageOrderData.selectPrintCH_SettingsToStruct(orderID, ref PrintChData);
            try
            {
                // 受付ファイルの取得
                if (OrderInfo.m_VFAD_Order_Info.Count > 0)
                {
                    // With FAD order info present, a reordered order (ReOrder_Count above zero) or
                    // one without a usable first CID uses Order_ID as the file name. Otherwise the
                    // first CID names the file, e.g. CID "C01" gives "C01_Accept.log".
                    if (work.ReOrder_Count > 0)
                    {
                        OrderAcceptPath += String.Format("\\{0}_Accept.log", work.orderData.Order_ID);
                    }
                    else
                    {
                        if (OrderInfo.m_VFAD_Order_Info[0].m_VCID.Count == 0)
                        {
                            OrderAcceptPath += String.Format("\\{0}_Accept.log", work.orderData.Order_ID);
                        }
                        else if (OrderInfo.m_VFAD_Order_Info[0].m_VCID[0] == String.Empty)
                        {
                            OrderAcceptPath += String.Format("\\{0}_Accept.log", work.orderData.Order_ID);
                        }
                        else
                        {
                            OrderAcceptPath += String.Format("\\{0}_Accept.log", OrderInfo.m_VFAD_Order_Info[0].m_VCID[0]);
                        }
                    }
                }
                else if (work.orderData.PrintChNo == 9999)
                {
                    if (!String.IsNullOrEmpty(work.dispData.m_strRefIdDisp))
                    {
                        OrderAcceptPath += String.Format("\\{0}_Accept.log", work.dispData.m_strRefIdDisp);
                    }
                    else
                    {
                        OrderAcceptPath += String.Format("\\{0}_Accept.log", work.orderData.Order_No_Disp);
                    }
                }
                else
                {
                    OrderAcceptPath += String.Format("\\{0}_Accept.log", work.orderData.Order_ID);
                }

                // An existing file means this call is an update. Otherwise the else-if branch
                // further down may create the file.
                if (File.Exists(OrderAcceptPath))
                {
                    XmlAccess.XMLFile2Struct<OrderStateAdvice>(OrderAcceptPath, out StatusXML);
                    // A file with no barcode entry is left unchanged and nothing else is done.
                    if (StatusXML.m_VBarCodeData.Count == 0)
                    {
                        return;
                    }
                    // 精算待ち解除処理開始
                    if (ChangePayStatus(StatusXML, OrderAcceptPath, status))
                    {
                        // ChangePayStatus returns true only after it has saved the file with
                        // payment marked done. In that case the priority, time and count updates
                        // below are not applied on this call.
                        return;
                    }


                    // Only the first order entry whose first ID matches is changed. Its status
                    // comes from the event only while the order has process status NON and is
                    // temporarily stopped; its priority always comes from the event.
                    for (int i = 0; i < StatusXML.m_VOrderInfo.Count; i++)
                    {
                        if (orderID == StatusXML.m_VOrderInfo[i].m_VOrderID[0])
                        {
                            if (work.orderData.ProcessStatus == (uint)eOrderProcessStatus.NON &&
                                (work.dispData.TempStop == true))
                            {
                                StatusXML.m_VOrderInfo[i].m_FOrderStatus = (uint)status.OrderStatus;
                            }

                            StatusXML.m_VOrderInfo[i].m_FOrderPriority = status.priority;
                            break;
                        }
                    }
                    // "0000/00/00 00:00" is the unset-time placeholder. If both the stored and the
                    // incoming finish time are placeholders, nothing changes. A stored placeholder
                    // is filled from the event, and an incoming placeholder never overwrites a
                    // stored time.
                    if (0 < StatusXML.m_VFinishedTime.Count)
                    {
                        if (!("0000/00/00 00:00" == StatusXML.m_VFinishedTime[0] && "0000/00/00 00:00" == status.FinishTime))
                        {
                            if ("0000/00/00 00:00" == StatusXML.m_VFinishedTime[0])
                            {
                                // Filling a placeholder this way leaves the stored accept time as
                                // it was.
                                StatusXML.m_VFinishedTime[0] = status.FinishTime;
                            }
                            else if ("0000/00/00 00:00" != status.FinishTime)
                            {
                                // 完成時刻が設定されていた場合 一括オーダーの完成時刻を調整する
                                StatusXML.m_VFinishedTime[0] = status.FinishTime;
                                // The accept time is replaced together with the finish time, so
                                // both come from the same order.
                                StatusXML.m_VAcceptTime[0] = work.dispData.receipt.ToString("yyyy/MM/dd HH:mm");
                                // When m_FDevAll is not ALL, the finish time becomes the latest
                                // estimated time among the orders listed in the file. Example: the
                                // event says 10:00 and the listed orders are estimated at 10:30
                                // and 10:15. 10:30 minus 10:00 is 30 minutes, so 10:30 and that
                                // order's receipt time are taken. 10:15 minus 10:30 is -15, so
                                // nothing changes.
                                if (StatusXML.m_FDevAll != (uint)enumDevAll.ALL)
                                {
                                    tOrderData odd = new tOrderData();
                                    DateTime OrderComp;
                                    DateTime OrderComp2 = DateTime.Parse(status.FinishTime);

                                    for (int Cnt = 0; Cnt < StatusXML.m_VOrderInfo.Count; Cnt++)
                                    {
                                        // Entries without an order ID are skipped.
                                        if (StatusXML.m_VOrderInfo[Cnt].m_VOrderID.Count > 0)
                                        {
                                            OrderDataAcc.LoadOrderData(StatusXML.m_VOrderInfo[Cnt].m_VOrderID[0], out odd);
                                            // Formatting and reparsing drops seconds, so times
                                            // compare in whole minutes. The (int) cast truncates
                                            // TotalMinutes, so a gap under one minute does not
                                            // count as later.
                                            OrderComp = DateTime.Parse(odd.dispData.estimatedTime.ToString("yyyy/MM/dd HH:mm"));
                                            TimeSpan AA = OrderComp - OrderComp2;
                                            if ((int)AA.TotalMinutes > 0)
                                            {
                                                StatusXML.m_VFinishedTime[0] = odd.dispData.estimatedTime.ToString("yyyy/MM/dd HH:mm");
                                                StatusXML.m_VAcceptTime[0] = odd.dispData.receipt.ToString("yyyy/MM/dd HH:mm");
                                                OrderComp2 = DateTime.Parse(odd.dispData.estimatedTime.ToString("yyyy/MM/dd HH:mm"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // With ALL, the count is reset to this order's total count. Otherwise the
                    // event's print count is added to the running total, e.g. 12 stored plus 4
                    // gives 16.
                    if (status.PrintCount > 0)
                    {
                        if (StatusXML.m_FDevAll == (uint)enumDevAll.ALL)
                        {
                            StatusXML.m_FPrintNum = (uint)work.dispData.countAll; // 全部
                        }
                        else
                        {
                            StatusXML.m_FPrintNum += status.PrintCount; // 分割
                        }
                    }

                    // 37721に対する対応
                    // ラベルだけ印刷指定があり、FAD指定だった場合、プリントチャンネルからの印刷だけならMRIが上がらない。
                    if (work.orderData.OutPrintSw == eOnOff.OFF && 
                            work.orderData.OutIndexSw == eOnOff.OFF &&
                            work.orderData.OutMediaSw == eOnOff.ON &&
                            0 < OrderInfo.m_VMediaOut_Info.Count) // ラベルのみあるか ラベル情報が存在する。
                    {
                        // This is the label-only case: print and index switches off, media switch
                        // on, media-out info present. If the first label's output switch is off,
                        // the order is cancelled and the file asks for output, the output flag is
                        // lowered to NOOUTPUT.
                        if (0 < OrderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count && 
                            OrderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == (uint)eOnOff.OFF && 
                            work.IsCancel == true && StatusXML.m_FFASOutput == (uint)enumFFASoutput.FFASOUTPUT)
                        {
                            StatusXML.m_FFASOutput = (uint)enumFFASoutput.NOOUTPUT;
                        }
                    }

                    // The file is saved only when its first finish and accept times are both set,
                    // meaning neither equals "0000/00/00 00:00" nor "0001/01/01 00:00". Otherwise
                    // the change is only logged.
                    if (("0000/00/00 00:00" != StatusXML.m_VFinishedTime[0] && "0001/01/01 00:00" != StatusXML.m_VFinishedTime[0]) &&
                        ("0000/00/00 00:00" != StatusXML.m_VAcceptTime[0] && "0001/01/01 00:00" != StatusXML.m_VAcceptTime[0]))
                    {
                        XmlAccess.XMLStruct2File<OrderStateAdvice>(StatusXML, OrderAcceptPath);
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(2, OrderAcceptPath + String.Format("\\{0}_Accept.log", orderID) + " Chenge file failure :");
                    }
                }
                // 一括オーダーのステータスファイルの作成処理
                else if (work.acquireTblEndMark == eEndMark.COMPLETION &&
                         work.orderData.ProcessStatus == (uint)eOrderProcessStatus.NON)
                {
                    // With no file yet, a file is made only for a finished acquisition (end mark
                    // COMPLETION) whose process status is NON. Flag turns false when any group
                    // holding this order has fewer IDs than its Division, e.g. Division 3 with 2
                    // IDs. An order in no group keeps Flag true.
                    bool Flag = true; // 完了しているか
                    for (int i = 0; i < WholeData.OrderIDstringCID.Count; i++)
                    {
                        for (int j = 0; j < WholeData.OrderIDstringCID[i].Order_ID.Count; j++)
                        {
                            if (WholeData.OrderIDstringCID[i].Order_ID[j] == orderID)
                            {
                                if (WholeData.OrderIDstringCID[i].Order_ID.Count == WholeData.OrderIDstringCID[i].Division)
                                {
                                    break;
                                }
                                else
                                {
                                    Flag = false;
                                    break;
                                }
                            }
                        }
                    }
                    // 分割枚数以上に そろった場合(完了時刻が出力する必要がある)
                    if (Flag == true && StatusFileManagement.IsShareFolderExists())
                    {
                        // ステータスファイルの作成できない
                        if (MakeOrderStatusXML(work, OrderInfo, PrintChData, status) == false)
                        {
                            // MakeOrderStatusXML returns false when a file of that name already
                            // exists or its times are unset; the rest of the group handling is
                            // then skipped.
                            return;
                        }
                        // 一括処理の時刻を調整する。
                        XmlAccess.XMLFile2Struct<OrderStateAdvice>(OrderAcceptPath, out StatusXML);
                        // The new file is read back. The complete group holding this order
                        // supplies the division count and its other orders. retPay is true when
                        // this order's operation mark is USED, and AddDivisionOrder uses it to
                        // rate orders still in processing.
                        for (int i = 0; i < WholeData.OrderIDstringCID.Count; i++)
                        {
                            for (int j = 0; j < WholeData.OrderIDstringCID[i].Order_ID.Count; j++)
                            {
                                if (WholeData.OrderIDstringCID[i].Order_ID[j] == orderID)
                                {
                                    if (WholeData.OrderIDstringCID[i].Order_ID.Count == WholeData.OrderIDstringCID[i].Division)
                                    {
                                        if (OrderInfo.m_VOrder_Operation.Count > 0)
                                        {
                                            if (OrderInfo.m_VOrder_Operation[0] == (uint)eOrderOpelation.USED)
                                            {
                                                retPay = true;
                                            }
                                        }
                                        // m_FDevAll takes the group's Division count in place of
                                        // the value written when the file was made.
                                        StatusXML.m_FDevAll = WholeData.OrderIDstringCID[i].Division;
                                        AddDivisionOrder(WholeData.OrderIDstringCID[i], ref StatusXML, orderID, retPay);
                                        break;
                                    }
                                }
                            }
                        }
                        // 精算待ち解除処理
                        ChangePayStatus(StatusXML, OrderAcceptPath, status);

                        // The same save rule applies as for an update: both times must be set, or
                        // only a log line is written.
                        if (("0000/00/00 00:00" != StatusXML.m_VFinishedTime[0] && "0001/01/01 00:00" != StatusXML.m_VFinishedTime[0]) &&
                            ("0000/00/00 00:00" != StatusXML.m_VAcceptTime[0] && "0001/01/01 00:00" != StatusXML.m_VAcceptTime[0]))
                        {
                            XmlAccess.XMLStruct2File<OrderStateAdvice>(StatusXML, OrderAcceptPath);
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(2, OrderAcceptPath + String.Format("\\{0}_Accept.log", orderID) + " Chenge file failure :");
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception inside the try is logged with its stack trace, and no further save
                // is attempted.
                m_OrderLog.LogToMemory(0, OrderAcceptPath + String.Format("\\{0}_Accept.log", orderID) + " Chenge file failure :" + exp.Message + " : " + exp.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
            }
        }

        #endregion

        #region OrderIDtiesCID(Option)
        /// <summary>
        /// Maintains WholeData.OrderIDstringCID, the groups of order IDs that share a CID. With
        /// AddID, the ID joins each group for this CID that still holds fewer IDs than Div, and
        /// that group's Division becomes Div. The ID is not checked against IDs already listed. If
        /// no group took it, a new group with just this ID is added, so a full group leads to a
        /// second group for the same CID. Without AddID, groups for the CID are removed and nothing
        /// is added.
        /// </summary>
        public void OrderIDTiesCID(string CID, string OrderID, tWholeData WholeData, bool AddID, int Div)
        {
            // Tsst stays true until a group takes the ID or is removed. It alone decides whether a
            // new group is created below.
            bool Tsst = true;
            OrderIDinCID OrderIDCID = new OrderIDinCID();

            for (int i = 0; i < WholeData.OrderIDstringCID.Count; i++)
            {
                if (CID == WholeData.OrderIDstringCID[i].DPOF_CID)
                {
                    if (AddID)
                    {
                        // Div is compared with the count before adding, so a group grows to at
                        // most Div IDs. Example: Div 2 with ["A","B"] refuses "C", and "C" starts
                        // a new group.
                        if (Div > WholeData.OrderIDstringCID[i].Order_ID.Count)
                        {
                            WholeData.OrderIDstringCID[i].Order_ID.Add(OrderID);
                            WholeData.OrderIDstringCID[i].Division = Div;
                            Tsst = false;
                        }
                    }
                    else
                    {
                        WholeData.OrderIDstringCID.RemoveAt(i);
                        Tsst = false;
                    }
                }
            }
            if (Tsst)
            {
                if (AddID)
                {
                    OrderIDCID.DPOF_CID = CID;
                    OrderIDCID.Order_ID.Add(OrderID);
                    OrderIDCID.Division = Div;
                    WholeData.OrderIDstringCID.Add(OrderIDCID);
                }
            }
        }

        /// <summary>
        /// Appends a group's other orders to a freshly made file. For every ID, including OrderID,
        /// the finish and accept times move to that order's estimated and receipt times when its
        /// estimate is at least a whole minute later than the finish time read on entry. Every ID
        /// except OrderID, which the caller's file already lists, gets its own entry with a status
        /// and a priority, and its total count is added to m_FPrintNum. The method always returns
        /// true.
        /// </summary>
        public bool AddDivisionOrder(OrderIDinCID OrderIDstringCID, ref OrderStateAdvice StatusXML, String OrderID, bool Order_Operation)
        {
            // m_VFinishedTime[0] must hold parseable text; MakeOrderStatusXML writes exactly one
            // entry there.
            DateTime OldComp = DateTime.Parse(StatusXML.m_VFinishedTime[0]);

            for (int i = 0; i < OrderIDstringCID.Order_ID.Count; i++)
            {
                OrderInfo OrderInfo = new OrderInfo();
                tOrderData work = new tOrderData();
                OrderDataAcc.LoadOrderData(OrderIDstringCID.Order_ID[i], out work);
                // OldComp is not updated inside the loop, so each order is compared with the time
                // read on entry, not with a time written by an earlier pass.
                TimeSpan Comp = work.dispData.estimatedTime - OldComp;
                if ((int)Comp.TotalMinutes > 0)
                {
                    StatusXML.m_VFinishedTime[0] = work.dispData.estimatedTime.ToString("yyyy/MM/dd HH:mm");
                    StatusXML.m_VAcceptTime[0] = work.dispData.receipt.ToString("yyyy/MM/dd HH:mm");
                }
                // The estimate check runs before this skip, so OrderID's own estimated time still
                // counts.
                if (OrderIDstringCID.Order_ID[i] == OrderID)
                {
                    continue;
                }
                OrderInfo.m_VOrderID.Add(OrderIDstringCID.Order_ID[i]);
                StatusXML.m_FPrintNum += (uint)work.dispData.countAll;
                // For process status NON, the screen status decides. ORDER_STANDP and
                // ORDER_PHASEIN give ORDER_START. ORDER_PROC gives ORDER_ING, raised to
                // ORDER_OPERATION when Order_Operation is set and the order is not temporarily
                // stopped, and to ORDER_CHASETE when the display status is CHASETE, which wins.
                // Complete and uncollected give ORDER_END, unprinted gives ORDER_END_NON, CHASETE
                // gives ORDER_CHASETE, and anything else gives ORDER_ING.
                if (work.orderData.ProcessStatus == (uint)eOrderProcessStatus.NON)
                {
                    switch (work.dispData.status_Proc)
                    {
                        case eOpeScreenOrderStatus.ORDER_STANDP:			// 入荷中
                        case eOpeScreenOrderStatus.ORDER_PHASEIN:			// 搬入済
                            OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_START;
                            break;
                        case eOpeScreenOrderStatus.ORDER_PROC:			// 処理中
                            OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_ING;
                            if (Order_Operation == true && work.dispData.TempStop == false)
                            {
                                OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_OPERATION;
                            }
                            if (work.dispData.status_Disp == eOpeScreenOrderStatus.ORDER_CHASETE &&
                                work.dispData.status_Proc == eOpeScreenOrderStatus.ORDER_PROC)
                            {
                                OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_CHASETE;
                            }
                            break;
                        case eOpeScreenOrderStatus.ORDER_COMP:			// 処理完了
                        case eOpeScreenOrderStatus.ORDER_NONCOL:			// 未收
                            OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_END;
                            break;
                        case eOpeScreenOrderStatus.ORDER_NONPRI:			// 未印刷
                            OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_END_NON;
                            break;
                        case eOpeScreenOrderStatus.ORDER_CHASETE:     // 追加枚数処理
                            OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_CHASETE;
                            break;
                        default:
                            OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_ING;
                            break;
                    }
                }
                else
                {
                    // PROCESS maps to ORDER_NO2 and PAUSE to ORDER_END_FIN. Any other process
                    // status leaves m_FOrderStatus as a new OrderInfo holds it.
                    if (work.orderData.ProcessStatus == (uint)eOrderProcessStatus.PROCESS)
                    {
                        OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_NO2;
                    }
                    else if (work.orderData.ProcessStatus == (uint)eOrderProcessStatus.PAUSE)
                    {
                        OrderInfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_END_FIN;
                    }
                }

                // Priorities map one to one by name; an unrecognised screen priority becomes STOP.
                switch (work.dispData.priority)
                {
                    case eOpeScreenOrderPriority.RUSH:
                        OrderInfo.m_FOrderPriority = (uint)enumOrderPriority.RUSH;
                        break;
                    case eOpeScreenOrderPriority.FAST:
                        OrderInfo.m_FOrderPriority = (uint)enumOrderPriority.FAST;
                        break;
                    case eOpeScreenOrderPriority.NORMAL:
                        OrderInfo.m_FOrderPriority = (uint)enumOrderPriority.NORMAL;
                        break;
                    case eOpeScreenOrderPriority.PEND:
                        OrderInfo.m_FOrderPriority = (uint)enumOrderPriority.PEND;
                        break;
                    case eOpeScreenOrderPriority.STOP:
                        OrderInfo.m_FOrderPriority = (uint)enumOrderPriority.STOP;
                        break;
                    default:
                        OrderInfo.m_FOrderPriority = (uint)enumOrderPriority.STOP;
                        break;
                }
                StatusXML.m_VOrderInfo.Add(OrderInfo);
            }
            return (true);
        }
        #endregion

        #region 削除リトライ(Option)
        /// <summary>
        /// Handles one delete-retry message. While TryCount is below PRICESHEET_TRY_COUNT, it
        /// counts the attempt and deletes the file. If the file is still there, it restarts the
        /// delete timer with PRINT_INTERVAL and the same message. Once the limit is reached, a file
        /// still present is only logged. Example with a limit of 3: attempts run at counts 0, 1 and
        /// 2, and the fourth call only logs.
        /// </summary>
        public void RetryDeleteOrderStatus(EventMessageDeleteStatusFile DeleteFiles)
        {
            try
            {
                if (DeleteFiles.TryCount < PRICESHEET_TRY_COUNT)
                {
                    DeleteFiles.TryCount++;
                    File.Delete(DeleteFiles.DeletePath);
                    if (File.Exists(DeleteFiles.DeletePath))
                    {
                        m_Timer.TimerStart(eTimerNumber.Timer_EVENT_DELETE_STATUS_FILE, PRINT_INTERVAL, DeleteFiles);
                    }
                }
                else
                {
                    if (File.Exists(DeleteFiles.DeletePath))
                    {
                        m_OrderLog.LogToMemory(3, "RetryDeleteOrderStatus() : Not Delete Files :" + DeleteFiles.DeletePath);
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception the timer is restarted while the file still exists. When
                // File.Delete threw, TryCount had already been raised, so the limit still ends the
                // retries.
                if (File.Exists(DeleteFiles.DeletePath))
                {
                    m_Timer.TimerStart(eTimerNumber.Timer_EVENT_DELETE_STATUS_FILE, PRINT_INTERVAL, DeleteFiles);
                }
                m_OrderLog.LogToMemory(0, DeleteFiles.DeletePath + " Delete file failure :" + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }
        #endregion

        #region ジョブ受付状態(Option)
        /// <summary>
        /// Creates the status file for one order. It returns false when a file of that name already
        /// exists, after showing a file-exists message, or when the times are unset. It returns
        /// true after writing, and also after an exception, which is logged and shown as a message.
        /// </summary>
        private bool MakeOrderStatusXML(tOrderData OrderData,
                                         Order_Info OrderInfo,
                                         PrintCH_Settings PrintchData,
                                         EventMessageOrderChangeStatus status)
        {
            OrderStateAdvice StatusXML = new OrderStateAdvice();
            OrderInfo Stateinfo = new OrderInfo();
            string OrderAcceptPath = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus";
            // The file name and barcode default to the display data; the branches below may
            // replace them.
            string FileName = String.Format("\\{0}_Accept.log", OrderData.dispData.Order_ID);
            String ComNumber = OrderData.dispData.Order_No_Disp;  // プリント管理番号
            Int32 FileNo = 1;               // 一括フラグ
            uint Pay = 0;
            string Name = "Unknown";
            string Tel = "Unknown";
            string Address = "Unknown";
            string OrderComp = "0000/00/00 00:00";
            string OrderAccept = "0000/00/00 00:00";
            uint PrintNumber = 0;
            uint FADflg = 0;

            try
            {
                // 枚数印刷の時
                if (OrderData.orderData.PrintChNo == 9999)
                {
                    if (!String.IsNullOrEmpty(OrderData.dispData.m_strRefIdDisp))
                    {
                        ComNumber = OrderData.dispData.m_strRefIdDisp;
                        FileName = String.Format("\\{0}_Accept.log", OrderData.dispData.m_strRefIdDisp);
                    }
                    else
                    {
                        FileName = String.Format("\\{0}_Accept.log", OrderData.orderData.Order_No_Disp);
                    }
                }
                else if ((OrderInfo.m_VFAD_Order_Info.Count > 0) &&
                         (OrderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0) &&
                         (OrderInfo.m_VFAD_Order_Info[0].m_VCID[0] != String.Empty))
                {
                    ComNumber = OrderInfo.m_VFAD_Order_Info[0].m_VCID[0];
                    if (OrderData.ReOrder_Count == 0)
                    {
                        FileName = String.Format("\\{0}_Accept.log", OrderInfo.m_VFAD_Order_Info[0].m_VCID[0]);
                    }
                    FADflg = 1;
                }
                OrderAcceptPath += FileName;

                // ファイルの存在無いときに作成
                if (!File.Exists(OrderAcceptPath))
                {
                    // Customer name, phone and address come from the first FAD info entry and stay
                    // "Unknown" when missing or empty. The pay state stays 0 without a pay entry.
                    if (OrderInfo.m_VFAD_Order_Info.Count > 0)
                    {
                        if ((OrderInfo.m_VFAD_Order_Info[0].m_VUsr.Count > 0) &&
                            (OrderInfo.m_VFAD_Order_Info[0].m_VUsr[0] != String.Empty))
                        {
                            Name = OrderInfo.m_VFAD_Order_Info[0].m_VUsr[0];
                        }
                        if ((OrderInfo.m_VFAD_Order_Info[0].m_VTel.Count > 0) &&
                            (OrderInfo.m_VFAD_Order_Info[0].m_VTel[0] != String.Empty))
                        {
                            Tel = OrderInfo.m_VFAD_Order_Info[0].m_VTel[0];
                        }
                        if ((OrderInfo.m_VFAD_Order_Info[0].m_VAdr.Count > 0) &&
                            (OrderInfo.m_VFAD_Order_Info[0].m_VAdr[0] != String.Empty))
                        {
                            Address = OrderInfo.m_VFAD_Order_Info[0].m_VAdr[0];
                        }
                        if (OrderInfo.m_VFAD_Order_Info[0].m_VPay.Count > 0)
                        {
                            Pay = (uint)OrderInfo.m_VFAD_Order_Info[0].m_VPay[0]; // 精算状態
                        }
                    }

                    OrderComp = status.FinishTime;
                    OrderAccept = OrderData.dispData.receipt.ToString("yyyy/MM/dd HH:mm");
                    // The total count is the order's count plus the event's print count, e.g. 10 +
                    // 2 = 12.
                    PrintNumber = (uint)OrderData.dispData.countAll + status.PrintCount;
                    StatusXML.m_VBarCodeData.Add(ComNumber);            // バーコードデータ
                    StatusXML.m_VFinishedTime.Add(OrderComp);           // 仕上完了時刻
                    // FileNo is 1 here. ChangeOrderStatus may later overwrite m_FDevAll with a
                    // group's Division count.
                    StatusXML.m_FDevAll = FileNo;                       // 一括フラグ
                    StatusXML.m_VAcceptTime.Add(OrderAccept);           // 受付時刻
                    StatusXML.m_FPayStatus = Pay;                       // 精算
                    StatusXML.m_VCustomerAddress.Add(Address);          // 顧客登録情報（住所）
                    StatusXML.m_VCustomerName.Add(Name);                // 顧客登録情報（お名前）
                    StatusXML.m_VCustomerTel.Add(Tel);                  // 顧客登録情報（TEL）
                    StatusXML.m_FPrintNum = PrintNumber;                // 総プリント枚数
                    StatusXML.m_FUsrCidFlg = FADflg;                    // ユーザーCIDフラグ
                    // With print, index or label-index output on, the flag is set to FFASOUTPUT
                    // only for FAD orders; otherwise it keeps the value of a new OrderStateAdvice.
                    // With only pricing-sheet settings, it is NOOUTPUT unless some sheet switch is
                    // on and the order is FAD. With neither, it is NOOUTPUT.
                    if (PrintchData.m_FPrint_Setting.m_FOutPrintSw == (uint)eOnOff.ON ||
                        PrintchData.m_FIndex_Print_Setting.m_FOutIndexSw == (uint)eOnOff.ON ||
                        PrintchData.m_FOutput_Media_Setting.m_FLabelIndexSw == (uint)eOnOff.ON)
                    {
                        if (OrderData.orderData.IsFAD)
                        {
                            StatusXML.m_FFASOutput = (uint)enumFFASoutput.FFASOUTPUT;
                        }
                    }
                    // プライシングシート印刷指定があり、FAD指定のみなら出力しない
                    else if (PrintchData.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        StatusXML.m_FFASOutput = (uint)enumFFASoutput.NOOUTPUT;
                        for (int i = 0; i < PrintchData.m_VPricingSheetPrintSetting.Count; i++)
                        {
                            // プッシュ印刷枚数分だけチェック
                            if (PrintchData.m_VPricingSheetPrintSetting[i].m_FOutPricingSheetSw == (uint)eOnOff.ON)
                            {
                                // 積み込みされたオーダーがFADの場合のみ出す
                                if (OrderData.orderData.IsFAD)
                                {
                                    StatusXML.m_FFASOutput = (uint)enumFFASoutput.FFASOUTPUT;
                                }
                            }
                        }
                    }
                    else
                    {
                        StatusXML.m_FFASOutput = (uint)enumFFASoutput.NOOUTPUT;
                    }
                }
                else
                {
                    // An existing file is never overwritten. The user is shown the display order
                    // number and the bare file name (leading backslash trimmed), and the caller
                    // gets false.
                    List<string> Message = new List<string>();
                    Message.Add(OrderData.orderData.Order_No_Disp);
                    Message.Add(FileName.Trim(new char[] { '\\' }));
                    CtrlCommon.DispErrorAttention((uint)eMSGID.MSG_ID_FILE_ALREADY_EXIST, 0, Message);
                    return (false);
                }
                // ジョブ部分
                Stateinfo.m_VOrderID.Add(OrderData.orderData.Order_ID);
                // Uses the same mapping as AddDivisionOrder; an unrecognised priority becomes
                // STOP.
                switch (OrderData.dispData.priority)
                {
                    case eOpeScreenOrderPriority.RUSH:
                        Stateinfo.m_FOrderPriority = (uint)enumOrderPriority.RUSH;
                        break;
                    case eOpeScreenOrderPriority.FAST:
                        Stateinfo.m_FOrderPriority = (uint)enumOrderPriority.FAST;
                        break;
                    case eOpeScreenOrderPriority.NORMAL:
                        Stateinfo.m_FOrderPriority = (uint)enumOrderPriority.NORMAL;
                        break;
                    case eOpeScreenOrderPriority.PEND:
                        Stateinfo.m_FOrderPriority = (uint)enumOrderPriority.PEND;
                        break;
                    case eOpeScreenOrderPriority.STOP:
                        Stateinfo.m_FOrderPriority = (uint)enumOrderPriority.STOP;
                        break;
                    default:
                        Stateinfo.m_FOrderPriority = (uint)enumOrderPriority.STOP;
                        break;
                }
                // オーダー状態取得
                if (OrderInfo.m_VOrder_Operation.Count > 0)
                {
                    if (OrderInfo.m_VOrder_Operation[0] == (uint)eOrderOpelation.USED)
                    {
                        if (OrderData.orderData.PrintChNo == 9999)
                        {
                            Stateinfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_ING;
                        }
                        else
                        {
                            Stateinfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_OPERATION;
                        }
                    }
                    else
                    {
                        Stateinfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_START;
                    }
                }
                else
                {
                    Stateinfo.m_FOrderStatus = (uint)enumOrderStatus.ORDER_START;
                }
                if (OrderData.dispData.TempStop == true)
                {
                    Stateinfo.m_FOrderStatus = (uint)status.OrderStatus;
                }
                StatusXML.m_VOrderInfo.Add(Stateinfo);

                // Same save rule: both times must be set, or nothing is written and false is
                // returned. An event whose finish time is the placeholder therefore creates no
                // file.
                if (("0000/00/00 00:00" != StatusXML.m_VFinishedTime[0] && "0001/01/01 00:00" != StatusXML.m_VFinishedTime[0]) &&
                    ("0000/00/00 00:00" != StatusXML.m_VAcceptTime[0] && "0001/01/01 00:00" != StatusXML.m_VAcceptTime[0]))
                {
                    XmlAccess.XMLStruct2File<OrderStateAdvice>(StatusXML, OrderAcceptPath);
                    m_OrderLog.LogToMemory(2, OrderAcceptPath + String.Format("\\{0}_Accept.log", ComNumber) + " Make file :");
                }
                else
                {
                    m_OrderLog.LogToMemory(2, OrderAcceptPath + String.Format("\\{0}_Accept.log", ComNumber) + " Make file failure :");
                    return (false);
                }
            }
            catch (Exception exp)
            {
                // The exception is logged with its stack trace and the MSG_ID_DONWT_LOAD_FILE
                // message is shown. Control then reaches the return of true below.
                m_OrderLog.LogToMemory(0, OrderAcceptPath + String.Format("\\{0}_Accept.log", ComNumber) + " Make file failure :" + exp.Message + " : " + exp.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
                CtrlCommon.DispErrorAttention((uint)eMSGID.MSG_ID_DONWT_LOAD_FILE, 0);
            }
            return (true);
        }
        #endregion

        #region 精算状態(Option)
        /// <summary>
        /// Acts only when the event's payment value is PAY_CHANGE or later in ePaymentComplite
        /// order. It sets the pay status to PAYMENT_END, saves the file if both times are set, and
        /// deletes the matching intermediate file. Returns true only when the file was saved;
        /// otherwise, or on an exception, it returns false.
        /// </summary>
        private bool ChangePayStatus(OrderStateAdvice statusXML, string XMLPath, EventMessageOrderChangeStatus status)
        {
            bool paySts = false;
            string nakaPath = string.Empty;
            // delFlg turns false only when deleting the intermediate file throws.
            bool delFlg = true;
            try
            {
                if ((int)status.PaymentComplite >= (int)ePaymentComplite.PAY_CHANGE)
                {
                    statusXML.m_FPayStatus = (uint)enumPayStatus.PAYMENT_END; // 支払いステータス
                    if (("0000/00/00 00:00" != statusXML.m_VFinishedTime[0] && "0001/01/01 00:00" != statusXML.m_VFinishedTime[0]) &&
                        ("0000/00/00 00:00" != statusXML.m_VAcceptTime[0] && "0001/01/01 00:00" != statusXML.m_VAcceptTime[0]))
                    {
                        paySts = true;
                        XmlAccess.XMLStruct2File<OrderStateAdvice>(statusXML, XMLPath);
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(2, "ChangePayStatus() " + XMLPath + " Chenge file failure :");
                    }

                    // The intermediate file name comes from the status file name, e.g.
                    // "C01_Accept.log" becomes "C01_Start.xml", looked up in the NF subfolder.
                    string FileName = Path.GetFileName(XMLPath);
                    FileName = FileName.Replace("Accept.log", "Start.xml");
                    // 中間ファイル削除
                    try
                    {
                        // Errors here are caught locally, so a failed delete does not change the
                        // returned value.
                        nakaPath = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus\\NF\\" + FileName;
                        if (File.Exists(nakaPath))
                        {
                            File.Delete(nakaPath);
                        }
                    }
                    catch (Exception e)
                    {
                        m_OrderLog.LogToMemory(0, string.Format("ChangePayStatus() {0} の削除に失敗しました。", FileName) + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                        delFlg = false;
                    }

                    // A failed delete is queued as an ORDER_STATUS_FILE_DELETE message with a zero
                    // try count. That is the message type RetryDeleteOrderStatus takes, so its
                    // attempts count from zero.
                    if (!delFlg)
                    { // 削除できない時はイベント発行
                        EventMessageDeleteStatusFile DeleteFiles = new EventMessageDeleteStatusFile();
                        DeleteFiles.MessageID = EvtMsg.ORDER_STATUS_FILE_DELETE;
                        DeleteFiles.DeletePath = nakaPath;
                        DeleteFiles.TryCount = 0;
                        m_Queue.EnqueueEvent(DeleteFiles);
                        m_OrderLog.LogToMemory(3, string.Format("ChangePayStatus() {0} 再削除", FileName));
                    }
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "ChangePayStatus() " + XMLPath + " Chenge file failure :" + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return (false);
            }
            return (paySts);
        }
        #endregion

        #region オーダー仕上状態変更(Option)

        #region オーダー一時停止状態

        #region オーダー一時停止状態
        /// <summary>
        /// 各状態の変更を一括で行う
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="Order_ID"></param>
        /// <param name="status_Disp">615ﾊﾟｯﾁ対応 1被り防止</param>
        public void ProcOrderTempStop(ref tWholeData wholeData, string Order_ID, eOpeScreenOrderStatus status_Disp)
        {
            // The four steps run in this fixed order on every call. The first resets this order's
            // entries in wholeData; the others get only the order ID, and only the third gets
            // status_Disp.
            ProcOrderTempStopSub1(ref wholeData, Order_ID);
            ProcOrderTempStopSub2(Order_ID);
            ProcOrderTempStopSub3(Order_ID, status_Disp);
            ProcOrderTempStopSub4(Order_ID);
            return;
        }

        /// <summary>
        /// Resets the first entry for Order_ID in each whole-state list. Acquisition's up/down
        /// marker becomes NONE. Judge goes back to JUDGE_IN_PRE. Print-out image goes to
        /// INPUT_WAIT. Print goes to SLICE_LOT_START_EXEC_WAIT through
        /// changeWholeStatePrintOrderState. Media-out image goes to INPUT_WAIT through its state
        /// helpers. Later entries with the same ID are left alone, and a list without the ID is
        /// unchanged.
        /// </summary>
        private void ProcOrderTempStopSub1(ref tWholeData wholeData, string Order_ID)
        {
            // wholeStateのacqImageのOrderID一時停止
            for (int indexAcq = 0; indexAcq < wholeData.acqImage.Count; ++indexAcq)
            {
                if (wholeData.acqImage[indexAcq].Order_ID == Order_ID)
                {
                    wholeData.acqImage[indexAcq].OrderOperationUpDown = eOperationUpDown.NONE;
                    break;
                }
            }

            // wholeStateのjudgeのOrderID一時停止
            for (int indexJudge = 0; indexJudge < wholeData.judge.Count; ++indexJudge)
            {
                if (wholeData.judge[indexJudge].Order_ID == Order_ID)
                {
                    // Unlike the other lists, judge gets an old state different from its new
                    // state.
                    wholeData.judge[indexJudge].state = eWholeDataState.WDS_JUDGE_IN_PRE;
                    wholeData.judge[indexJudge].oldState = eWholeDataState.WDS_JUDGE_INPUT_WAIT;
                    break;
                }
            }
            
            // wholeStateのprintOutImageのOrderIDの一時停止
            for (int indexPriOutImg = 0; indexPriOutImg < wholeData.printOutImage.Count; ++indexPriOutImg)
            {
                if (wholeData.printOutImage[indexPriOutImg].Order_ID == Order_ID)
                {
                    wholeData.printOutImage[indexPriOutImg].state = eWholeDataState.WDS_PRINT_OUT_IMAGE_INPUT_WAIT;
                    wholeData.printOutImage[indexPriOutImg].oldState = eWholeDataState.WDS_PRINT_OUT_IMAGE_INPUT_WAIT;
                    break;
                }
            }

            // wholeStateのprintのOrderIDの一時停止
            for (int indexPrint = 0; indexPrint < wholeData.print.Count; ++indexPrint)
            {
                if (wholeData.print[indexPrint].Order_ID == Order_ID)
                {
                    // The print state is changed through the helper, while oldState is written
                    // directly.
                    changeWholeStatePrintOrderState(wholeData, indexPrint, eWholeDataState.WDS_PRINT_OIP_SLICE_LOT_START_EXEC_WAIT);
                    wholeData.print[indexPrint].oldState = eWholeDataState.WDS_PRINT_OIP_SLICE_LOT_START_EXEC_WAIT;
                    break;
                }
            }

            // wholeStateのmediaOutImageのOrderIDの一時停止
            for (int indexMedOutImg = 0; indexMedOutImg < wholeData.mediaOutImage.Count; ++indexMedOutImg)
            {
                if (wholeData.mediaOutImage[indexMedOutImg].Order_ID == Order_ID)
                {
                    changeWholeStateMediaOutImageOrderState(wholeData, indexMedOutImg, eWholeDataState.WDS_MEDIA_OUT_IMAGE_INPUT_WAIT);
                    changeWholeStateMediaOutImageOrderOldState(wholeData, indexMedOutImg, eWholeDataState.WDS_MEDIA_OUT_IMAGE_INPUT_WAIT);
                    break;
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #endregion

    }
}
