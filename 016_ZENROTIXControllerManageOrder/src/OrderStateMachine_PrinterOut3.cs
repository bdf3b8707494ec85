/*
 * Picks the printer, identified by its IP address, that one print piece of an order is sent to,
 * then passes the choice to DistributePrinter. Distribution_Unit_0 tries three sources in turn:
 * the printer already recorded in the order's printOutImageTbl, a forced printer, or a chain of
 * filters over the order's PrtPriorityList. The filters narrow the list by online state, paper
 * range, dispenser connection, FAD attach state, idleness, full or faulty dispensers, and magazine
 * or paper support, then take the printer with the fewest remaining prints. Helpers share the
 * m_OD4P printer index and its MultiPrnInf entries, read wholeData, and log each candidate to
 * LOG3. An FAD order that cannot be placed gets PRINT_OUTIMAGE_ERROR, a reset judge item and a
 * dispenser error flag, then an exception; a non-FAD order falls back to any printer that supports
 * the paper.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using LIB = ZENROTIX.Controller.Common;

using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 注文状態遷移
    /// </summary>
    public partial class OrderStateMachine
    {
        #region Members
        /// <summary>
        /// Selection runs only while ipAddress is empty, so a non-empty value passed in by the
        /// caller skips it and goes straight to job assignment. The result flag is set to true only
        /// when a printer with a loaded magazine is chosen; every other path leaves it as the
        /// caller passed it. piecePos and JudgePos index into judgeTbl and are used only when a
        /// failure resets that judge item.
        /// </summary>
        private void Distribution_Unit_0(ref tOrderData orderData, eOrderDataJudge_PrintType printType, tWholeData wholeData, ref UInt32 Job_ID,
                                        ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStrct, string Order_ID, UInt32 Piece_ID, int Judge_No,
                                        ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct, ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct,
                                        string specialPrinter, ref int printInfoNo, ref int paperInfoNo, ref string ipAddress, ref string ext, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml, 
                                        ref bool result, int piecePos, int JudgePos)
        {
            //印刷先のプリンターを選別
            //訂正指示に変更希望ディスペンサの情報がある場合は、訂正指示中はそのディスペンサを希望する
            if (string.Empty != orderData.orderData.changePrinterManagement.changedNormalIPAddress)
            {
                // A printer named in the change instruction overrides the specialPrinter argument.
                // Because specialPrinter is passed by value, only the local copy changes; the
                // caller's value stays as it was.
                specialPrinter = orderData.orderData.changePrinterManagement.changedNormalIPAddress;
            }

            // [オーダー単位]前のコマと同じ
            if ((orderData.printOutImageTbl.Count > 0) && (specialPrinter == string.Empty))
            {
                // When the order already has output entries and no printer is forced, the first
                // entry's job ID and printer are reused, so later pieces go where the first piece
                // went. Setting ipAddress here makes the whole selection block below skip.
                Job_ID = orderData.printOutImageTbl[0].Job_ID;
                ipAddress = orderData.printOutImageTbl[0].ipAddress;
                // GetPrintAndPaperInf fills printInfoNo, paperInfoNo and ext for this printer from
                // the first paper name in printInfoStrct. Its bool result is ignored on this path,
                // so the outputs are used as they come back.
                GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                out printInfoNo, out paperInfoNo, out ext,
                                printInfoStrct, printType);
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]前のコマと同じ : {1}", orderData.orderData.Order_No_Disp, ipAddress));
            }

            // From here ipAddress is empty, which means either no earlier entry exists or a forced
            // printer takes precedence over it.
            if (ipAddress == string.Empty)
            {
                // Forced-printer path. The printer is used as given and is checked rather than
                // searched for.
                if (specialPrinter != string.Empty)
                {
                    // [オーダー単位]特定プリンタ
                    ipAddress = specialPrinter;

                    // The full dispenser checks apply only when the order is FAD and its print
                    // switch is ON. Any other forced order goes to the branch that checks only the
                    // FAD attach number.
                    if(orderData.orderData.IsFAD && orderData.orderData.OutPrintSw == LIB.eOnOff.ON)
                    {
                        // FAD_IsDispenserConnect：Trueはオンライン
                        bool prnInfoIsOnline = SearchOnlineDispenserPrinter(ipAddress);

                        // SearchOnlineDispenserPrinter is true only when the printer is known to
                        // m_OD4P, reports a dispenser connection and has a nonzero prnState.
                        if (prnInfoIsOnline)
                        {
                            // Paper and print info is fetched for the forced printer only when it
                            // is online as a dispenser printer; an offline printer leaves the
                            // outputs as the caller passed them.
                            GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                out printInfoNo, out paperInfoNo, out ext,
                                printInfoStrct, printType);

                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]特定プリンタ : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("振り分け不可　 Dispenser接続なし: {0}", ipAddress));
                            // Clearing ipAddress makes the final FAD check below raise the
                            // no-destination error, unless a later check throws first.
                            ipAddress = "";
                        }

                        // The attach and idle checks run only for an online printer. Either check
                        // can clear ipAddress, which again leads to the final no-destination
                        // error.
                        if (prnInfoIsOnline)
                        {
                            // IsFadAttach returns the FadAttachNo of the first wholeData.printer
                            // entry with this IP, or 0 when no entry matches. UInt32.MaxValue is
                            // handled as an invalid number and 0 as not connected.
                            UInt32 FadAttachNo = IsFadAttach(ipAddress, wholeData);

                            if (UInt32.MaxValue == FadAttachNo)
                            {
                                // [FAD] FAD接続番号が無効
                                string resultMessage;

                                // Failure sequence shared by the FAD error paths: the order state
                                // becomes PRINT_OUTIMAGE_ERROR, the judge item's print state is
                                // reset, DispenserDistributionError is set, attention 10034 is
                                // shown, and then the exception is thrown.
                                changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);

                                // 印刷実行中を初期値へ未印
                                tOrderDataJudge_Item w_OrderDataJudge_Item = orderData.judgeTbl[piecePos].item[JudgePos];
                                // The item is read into a local, changed, and stored back into the
                                // same judgeTbl[piecePos].item[JudgePos] slot. Because orderData
                                // is passed by ref, the caller sees the reset after catching the
                                // exception.
                                w_OrderDataJudge_Item.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                                orderData.judgeTbl[piecePos].item[JudgePos] = w_OrderDataJudge_Item;

                                // The dispenser error flag is set before the throw so that it
                                // travels with orderData to the caller.
                                orderData.orderData.DispenserInfo.DispenserDistributionError = true;
                                resultMessage = string.Format("[{0}][FAD] FAD接続番号が無効のため出力できない！！！ プリンタ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);

                                // The same attention code 10034 is raised for an invalid attach
                                // number in both forced branches and when no FAD destination is
                                // found.
                                LIB.CtrlCommon.DispErrorAttention(10034, 0);

                                // Nothing after this point runs for this piece. No printer is
                                // recorded, no job ID is assigned and no distribution happens.
                                throw new LIB.TalmevexException.talmevexOrderNotExistsDistributionDispenserException(resultMessage);
                            }
                            else if (0 == FadAttachNo)
                            {
                                string resultMessage = string.Format("[{0}][FAD] FAD接続番号が未接続のため出力できない！！！ プリンタ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);
                                // An attach number of 0, which includes a printer missing from
                                // wholeData.printer, clears the destination instead of throwing.
                                ipAddress = "";
                            }
                        }

                        if (prnInfoIsOnline)
                        {
                            // A printer for which IsFasIdoling reports false loses the destination
                            // in the same way, without an immediate exception.
                            if (!IsFasIdoling(ipAddress, wholeData))
                            {
                                string resultMessage = string.Format("[{0}][FAD] FADがアイドル中でないため出力できない！！！ プリンタ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);
                                ipAddress = "";
                            }
                        }

                        // The error-list test uses the current ipAddress whether or not the
                        // earlier checks cleared it. It is a plain Contains on
                        // ErrorDispenserIPList, so it needs an exact string match.
                        if (wholeData.DispenserInfo.ErrorDispenserIPList.Contains(ipAddress))
                        {
                            string resultMessage;
                            // Unlike the attach-number failure above, this path does not raise
                            // attention 10034 before it throws.
                            resultMessage = string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ プリンタ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);

                            // 失敗         *オーダは取り込みは否として復活させる*
                            changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);

                            // 印刷実行中を初期値へ未印
                            tOrderDataJudge_Item w_OrderDataJudge_Item = orderData.judgeTbl[piecePos].item[JudgePos];
                            w_OrderDataJudge_Item.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                            orderData.judgeTbl[piecePos].item[JudgePos] = w_OrderDataJudge_Item;

                            orderData.orderData.DispenserInfo.DispenserDistributionError = true;

                            // The thrown exception carries resultMessage with the order number and
                            // the forced printer.
                            throw new LIB.TalmevexException.talmevexOrderNotExistsDistributionDispenserException(resultMessage);
                        }

                        // プリンタからDispenserインフォがクリアされていた時に
                        // 分配できないまま主制御でエラーをかける
                        // ローカル変数で登録されていれば、例外が起ささない。
                        if (!orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Contains(specialPrinter))
                        {
                            // The forced printer is added to AssignPrinterIPAddress at most once,
                            // because the Contains test skips an entry that is already there. It
                            // is added even when an earlier check cleared ipAddress.
                            orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Add(specialPrinter);
                        }

                        //Ver.11.00 FAD_Pilot_MIX FADの場合Kioskﾃﾞﾊﾞｲｽかどうか調べて印刷先を取得
                        ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfoData;
                        // Order info is read again here so that IsKioskDevOrder can test it. When
                        // it is true, the order's FAD entry is handed to
                        // m_WSM.DeleteWholeDataFAD_OrderInfo together with wholeData.
                        m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfoData);
                        if (MainControl.IsKioskDevOrder(orderInfoData))
                        {
                            m_WSM.DeleteWholeDataFAD_OrderInfo(orderData, ref wholeData, orderInfoData);
                        }
                    }
                    else
                    {
                        // For a non-FAD order, or an FAD order whose print switch is not ON, only
                        // an attach number of UInt32.MaxValue stops the forced printer. 0 is
                        // accepted, and online state is not checked here.
                        UInt32 FadAttachNo = IsFadAttach(ipAddress, wholeData);
                        if (UInt32.MaxValue == FadAttachNo)
                        {
                            // 失敗         *オーダは取り込みは否として復活させる*
                            changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);

                            // 印刷実行中を初期値へ未印
                            tOrderDataJudge_Item w_OrderDataJudge_Item = orderData.judgeTbl[piecePos].item[JudgePos];
                            w_OrderDataJudge_Item.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                            orderData.judgeTbl[piecePos].item[JudgePos] = w_OrderDataJudge_Item;

                            orderData.orderData.DispenserInfo.DispenserDistributionError = true;
                            // [FAD] FAD接続番号が無効
                            string resultMessage = string.Format("[{0}][FAD] FAD接続番号が無効のため出力できない！！！ プリンタ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);

                            // Raised after the state, judge item and error flag have been updated,
                            // just as in the FAD branch.
                            LIB.CtrlCommon.DispErrorAttention(10034, 0);

                            throw new LIB.TalmevexException.talmevexOrderNotExistsDistributionDispenserException(resultMessage);
                        }

                        // Paper and print info for the forced printer is loaded and the choice is
                        // logged. The GetPrintAndPaperInf result is not checked.
                        GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                out printInfoNo, out paperInfoNo, out ext,
                                printInfoStrct, printType);
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]特定プリンタ : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                    }
                }
                else
                {
                    // [オーダー単位]オンライン/ペーパーサポート/プリント残り枚数最少
                    // オーダー情報取得
                    ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfoData;
                    // The order info loaded here is reused by every paper-range filter in this
                    // branch.
                    m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfoData);

                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]出力先候補の状況", orderData.orderData.Order_No_Disp));
                    // オンラインのプリンタを絞る
                    List<string> OnlinePrtList = new List<string>();
                    // SearchOnlinePrinters keeps the order of PrtPriorityList. Every later filter
                    // also keeps order, so the most recently chosen printer, which sits at the
                    // front of that list, wins a tie.
                    OnlinePrtList = SearchOnlinePrinters(orderData.PrtPriorityList);

                    // オーダーのレンズが入っているプリンタを絞る
                    if (orderInfoData.m_VOrder_Paper_Info.Count != 0)
                    {
                        // The range filter runs only when the order lists paper info.
                        // SearchRangePrinters hands back its input when no printer matches, so
                        // this step never turns a non-empty list into an empty one.
                        OnlinePrtList = SearchRangePrinters(printChStruct, apcmXmlStruct, orderInfoData, OnlinePrtList);
                    }

                    // FAD orders get extra filters. Any of these can empty the list, which ends in
                    // the FAD no-destination error.
                    if (orderData.orderData.IsFAD)
                    {
                        //Dispenserプリンタ以外は、絞る。
                        OnlinePrtList = SearchDispenserPrinters(OnlinePrtList);

                        // The attach filter is skipped only when OutIndexSw is ON and OutPrintSw
                        // is OFF. For example, index ON with print ON still filters by attach
                        // state, while index ON with print OFF does not.
                        if ((orderData.orderData.OutIndexSw != LIB.eOnOff.ON) ||
                            (orderData.orderData.OutPrintSw != LIB.eOnOff.OFF))
                        {
                            //FAD機器接続してない、プリントしないは、絞らない。
                            OnlinePrtList = SearchFadAttachPrinters(OnlinePrtList, wholeData);
                        }

                        //FAS機器でidle中か、絞る
                        OnlinePrtList = SearchFasIdolPrinters(OnlinePrtList, wholeData);

                        // Full and faulty dispensers are removed only when candidates remain. Both
                        // removal methods change OnlinePrtList in place through ref.
                        if (0 < OnlinePrtList.Count)
                        {
                            // A false from RemoveDispenserFull does not stop the method. The list,
                            // now possibly empty, continues on to the faulty-dispenser check.
                            if (false == RemoveDispenserFull(ref orderData, ref OnlinePrtList))
                            {
                                //　対象ディスペンサさんがいっぱいだったみたい・・・
                                string resultMessage = string.Format("[{0}][FAD] 全てのディスペンサがフル！！！ < 2 >", orderData.orderData.Order_No_Disp);
                            }
                            // When every remaining dispenser is in the error list, or the removal
                            // throws internally, this path throws at once.
                            if (false == RemoveErrorDispenser(ref wholeData, ref OnlinePrtList))
                            {
                                //　対象ディスペンサさんが機器トラブってたりしてたみたい・・・
                                string resultMessage = string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ < 2 >", orderData.orderData.Order_No_Disp);

                                // This throw leaves the order state, the judge item and
                                // DispenserDistributionError unchanged, unlike the other FAD
                                // failures.
                                throw new LIB.TalmevexException.talmevexOrderNotExistsDistributionDispenserException(resultMessage);
                            }
                        }
                    }


                    // Printers with a loaded magazine are preferred. Printers that only support
                    // the paper are used only when no candidate has a magazine.
                    if (OnlinePrtList.Count > 0)
                    {
                        List<string> AttachPrtList = new List<string>();
                        // マガジン装着のプリンタを絞る
                        AttachPrtList = SearchAttachPrinters(OnlinePrtList, printType, printInfoStrct, printChStruct, apcmXmlStruct);

                        if (AttachPrtList.Count > 0)
                        {
                            // result is true only when a printer with a loaded magazine is chosen.
                            result = true;
                            List<string> minPrtList;
                            // SearchIdlePrinters returns every candidate tied for the fewest
                            // remaining prints and never returns an empty list for a non-empty
                            // input, so taking index 0 is within range. Ties go to the earliest
                            // printer in priority order.
                            minPrtList = SearchIdlePrinters(AttachPrtList, wholeData);

                            // プリンタを決定(最初のプリンタを採用
                            ipAddress = minPrtList[0];
                            GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                                out printInfoNo, out paperInfoNo, out ext,
                                                printInfoStrct, printType);
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]オンライン/マガジン装着/プリント残り枚数最少 : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                        }
                        else
                        {
                            List<string> supPrtList;
                            // Second choice: online printers that support the paper but were not
                            // confirmed to have a magazine loaded.
                            supPrtList = SearchSupportPrinters(OnlinePrtList, printType, printInfoStrct, printChStruct, apcmXmlStruct);

                            if (supPrtList.Count > 0)
                            {
                                List<string> minPrtList;
                                // The least-loaded candidates are picked from supPrtList before
                                // any range filtering. The printer chosen below comes from this
                                // list.
                                minPrtList = SearchIdlePrinters(supPrtList, wholeData);

                                if (orderInfoData.m_VOrder_Paper_Info.Count != 0)
                                {
                                    supPrtList = SearchRangePrinters(printChStruct, apcmXmlStruct, orderInfoData, supPrtList);
                                }

                                // プリンタを決定(最初のプリンタを採用)
                                ipAddress = minPrtList[0];
                                GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                                out printInfoNo, out paperInfoNo, out ext,
                                                printInfoStrct, printType);
                                // This path leaves result unchanged.
                                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]オンライン/ペーパーサポート/プリント残り枚数最少 : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                            }
                        }
                    }

                    // A non-FAD order that still has no printer falls back to the whole priority
                    // list. Online state is ignored, and the only test is paper support.
                    if (!orderData.orderData.IsFAD)
                    {
                        if (ipAddress == string.Empty)
                        {
                            List<string> hollPrtList;
                            // The candidate list here is the full PrtPriorityList, so offline
                            // printers can be chosen; the log marks the outcome as offline.
                            hollPrtList = SearchSupportPrinters(orderData.PrtPriorityList, printType, printInfoStrct, printChStruct, apcmXmlStruct);

                            // オーダーのレンズが入っているプリンタを絞る
                            if (orderInfoData.m_VOrder_Paper_Info.Count != 0)
                            {
                                hollPrtList = SearchRangePrinters(printChStruct, apcmXmlStruct, orderInfoData, hollPrtList);
                            }

                            // No idle-count ranking is applied here; the first supporting printer
                            // in priority order is used.
                            if (hollPrtList.Count > 0)
                            {
                                // プリンタを決定(最初のプリンタを採用)
                                ipAddress = hollPrtList[0];
                                GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                                    out printInfoNo, out paperInfoNo, out ext,
                                                    printInfoStrct, printType);
                                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]オフライン : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                            }
                        }
                    }
                }

                // An FAD order with print ON that was placed by the search, not forced, can still
                // be redirected by FAD_KioskOrder_Printer. A forced printer never reaches this
                // step.
                if (orderData.orderData.IsFAD)
                {
                    if ((LIB.eOnOff.ON == orderData.orderData.OutPrintSw) &&
                        (string.Empty == specialPrinter) &&
                        (ipAddress != string.Empty))
                    {
                        // [オーダー単位]FAD_Kioskオーダー/ペーパーサポート/プリント残り枚数最少
                        FAD_KioskOrder_Printer(ref ipAddress, ref wholeData, ref orderData, Order_ID, printType, printInfoStrct, printChStruct, apcmXmlStruct);

                        GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct,
                                                out printInfoNo, out paperInfoNo, out ext,
                                                printInfoStrct, printType);
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[{0}]振り分け[オーダー単位]FAD_Kioskオーダー/ペーパーサポート/プリント残り枚数最少 : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                    }
                }
            }

            // Final gate for FAD orders: an empty destination, from any cause above, gets the full
            // error sequence and the distribution exception.
            if (orderData.orderData.IsFAD)
            {
                if (string.Empty == ipAddress)
                {
                    //　対象ディスペンサが見つからない！！！
                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG2, string.Format("お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。"));
                    // The notice is logged to LOG2 before the attention is shown.
                    LIB.CtrlCommon.DispErrorAttention(10034, 0);

                    string resultMessage = string.Format("[{0}][FAD] 出力先が見つからない！！！", orderData.orderData.Order_No_Disp);

                    // The error sequence here matches the forced-printer failures.
                    changeState(2, 4, eOrderState.PRINT_OUTIMAGE_ERROR, ref orderData);

                    // 印刷実行中を初期値へ未印
                    tOrderDataJudge_Item w_OrderDataJudge_Item = orderData.judgeTbl[piecePos].item[JudgePos];
                    w_OrderDataJudge_Item.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                    orderData.judgeTbl[piecePos].item[JudgePos] = w_OrderDataJudge_Item;

                    orderData.orderData.DispenserInfo.DispenserDistributionError = true;
                    // Because orderData is ref, the caller receives the updated state and flag
                    // along with the exception.
                    throw new LIB.TalmevexException.talmevexOrderNotExistsDistributionDispenserException(resultMessage);
                }
            }

            // A non-FAD order with no match gets a plain Exception, and its order state and judge
            // item are left unchanged.
            if (ipAddress == string.Empty)
            {
                throw new Exception("ProcCreateOutImage : No match Printer");
            }

            // 現在印刷中のプリンタのJobIDを使って、画像を連続出力する
            if (orderData.printOutImageTbl.Count > 0)
            {
                // If the order already prints on the chosen printer, that entry's job ID is reused
                // so images continue in the same job. The first match wins.
                for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
                {
                    if (orderData.printOutImageTbl[i].ipAddress == ipAddress)
                    {
                        Job_ID = orderData.printOutImageTbl[i].Job_ID;
                        break;
                    }
                }
            }
            // 　プリンタの優先度リストを更新
            orderData.PrtPriorityList.Remove(ipAddress);
            orderData.PrtPriorityList.Insert(0, ipAddress);
            // The master list works the other way: the chosen printer is moved to the end. For
            // example, [A,B,C] with A chosen becomes [B,C,A].
            m_OD4P.MasterPrtPriorityList.Remove(ipAddress);
            m_OD4P.MasterPrtPriorityList.Add(ipAddress);

            // プリンタ未決定の場合は、仮のジョブを使用
            if (Job_ID == 0)
            {
                // 仮のジョブを作成
                Job_ID = orderData.JobID + 1;
                // With no job to reuse, a new ID is taken from the order's counter. For example,
                // JobID 5 gives job 6, and the counter becomes 6 so the next new job is 7.
                orderData.JobID++;
            }

            // プリンタ割り振り
            DistributePrinter(ref orderData, Order_ID, Piece_ID, Job_ID, printType, printInfoStrct, printChStruct, ipAddress,
                            printInfoNo, paperInfoNo, apcmXmlStruct, ext, Judge_No, configXml, wholeData, piecePos, JudgePos);
        }

        /// <summary>
        /// オンラインプリンタ選出
        /// </summary>
        /// <param name="prtList">プリンタ一覧</param>
        /// <returns>選出結果一覧</returns>
        private List<string> SearchOnlinePrinters(List<string> prtList)
        {
            // Returns a new list that keeps the input order. Printers unknown to m_OD4P (index -1)
            // are dropped without a log line, and an empty input gives an empty result.
            List<string> retList = new List<string>();

            for (int i = 0; i < prtList.Count; i++)
            {
                // string.Copy produces a new string with the same value. Later comparisons use ==,
                // which compares strings by value.
                string ipAddress = string.Copy(prtList[i]);
                int prtIndex = m_OD4P.GetPrinterIndex(ipAddress);
                // A nonzero prnState counts as online and 0 as offline.
                if (prtIndex != -1)
                {
                    // オンラインのプリンタのみ
                    if (0 != m_OD4P.MultiPrnInf[prtIndex].prnState)
                    {
                        
                        retList.Add(ipAddress);
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          オンライン: {0}", ipAddress));
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          オフライン: {0}", ipAddress));
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// マガジン装着のプリンタを選出
        /// </summary>
        /// <param name="prtList">プリンタ一覧</param>
        /// <param name="printInfoStruct">印刷情報構造体</param>
        /// <param name="printChStruct">印刷チャンネル設定構造体</param>
        /// <param name="apcmXmlStruct">apcm.xml構造体</param>
        /// <returns>選出結果一覧</returns>
        private List<string> SearchAttachPrinters(List<string> prtList, eOrderDataJudge_PrintType printType
                                , ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStruct, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct
                                , ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct)
        {
            // A printer is kept only if GetPrintAndPaperInf succeeds and IsMagagineSupport accepts
            // the paper and print info it returns. A printer that fails the first test is dropped
            // without a log line.
            List<string> retList = new List<string>();

            for (int i = 0; i < prtList.Count; i++)
            {
                int printInfoNo = 0;
                int paperInfoNo = 0;
                string ext = String.Empty;
                string ipAddress = string.Copy(prtList[i]);
                int prtIndex = m_OD4P.GetPrinterIndex(ipAddress);
                if (prtIndex != -1)
                {
                    // M2Xのオーダーでパス情報が存在しない場合、false
                    if (GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStruct.m_VPaperName[0], printChStruct,
                                                out printInfoNo, out paperInfoNo, out ext,
                                                printInfoStruct, printType))
                    {
                        // マガジンが装着している && マガジン枚数が不足していない
                        if (IsMagagineSupport(printInfoStruct, printChStruct, apcmXmlStruct
                                            , printInfoNo, paperInfoNo, ipAddress, prtIndex))
                        {
                            retList.Add(ipAddress);
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          マガジン装着: {0}", ipAddress));
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          マガジン未装着: {0}", ipAddress));
                        }
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// ペーパーサポートプリンタを選出
        /// </summary>
        /// <param name="prtList">プリンタ一覧</param>
        /// <param name="printInfoStruct">印刷情報構造体</param>
        /// <param name="printChStruct">印刷チャンネル設定構造体</param>
        /// <param name="apcmXmlStruct">apcm.xml構造体</param>
        /// <returns>選出結果一覧</returns>
        private List<string> SearchSupportPrinters(List<string> prtList, eOrderDataJudge_PrintType printType
                                    , ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStruct, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct
                                    , ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct)
        {
            // Same shape as SearchAttachPrinters without the magazine test. The bool from
            // GetPrintAndPaperInf alone decides paper support.
            List<string> retList = new List<string>();

            for (int i = 0; i < prtList.Count; i++)
            {
                int printInfoNo = 0;
                int paperInfoNo = 0;
                string ext = String.Empty;
                string ipAddress =  string.Copy(prtList[i]);
                int prtIndex = m_OD4P.GetPrinterIndex(ipAddress);
                if (prtIndex != -1)
                {
                    
                    // ペーパーサポートのプリンタのみ(備品システム停止チェックも内包)
                    if (GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStruct.m_VPaperName[0], printChStruct,
                                                out printInfoNo, out paperInfoNo, out ext,
                                                printInfoStruct, printType))
                    {
                        retList.Add(ipAddress);
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          ペーパーサポート: {0}", ipAddress));
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          ペーパー非サポート: {0}", ipAddress));
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// 一番暇なプリンタを選出
        /// </summary>
        /// <param name="prtList">プリンタ一覧</param>
        /// <param name="wholeData">全体情報</param>
        /// <returns>選出結果一覧</returns>
        private List<string> SearchIdlePrinters(List<string> prtList, tWholeData wholeData)
        {
            // Keeps a running minimum of remaining prints, together with every printer tied at
            // that minimum. The first printer seeds the minimum.
            uint idle_printLimit = 0;
            List<string> retlist = new List<string>();

            // Example: A has 5, B 3 and C 3 remaining. A seeds the minimum at 5 and is added; B is
            // lower, so the list becomes [B]; C ties, giving [B,C]. An empty input returns an
            // empty list.
            for(int i = 0; i < prtList.Count; i++)
            {
                string ipAddress = string.Copy(prtList[i]);
                uint countPRTremain = GetRemainingPrints(ipAddress, wholeData);
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          合計プリント残り枚数 {0}枚: {1}", countPRTremain, ipAddress));

                if (0 == i)
                {
                    idle_printLimit = countPRTremain;
                }

                // The first element passes through the equal branch, since its count equals the
                // limit it just set.
                if (countPRTremain < idle_printLimit)
                {
                    idle_printLimit = countPRTremain;
                    retlist.Clear();
                    retlist.Add(ipAddress);
                }else if(countPRTremain == idle_printLimit)
                {
                    retlist.Add(ipAddress);
                }
            }
            
            return retlist;
        }
        /// <summary>
        /// そのプリンタで処理予定のコマ残り枚数を算出
        /// 各プリンタのトレーに対応している印刷済み枚数を比較して枚数確認
        /// </summary>
        /// <param name="ipAddress">プリンタのIPアドレス</param>
        /// <param name="wholeData">全体情報</param>
        /// <returns>プリント残り枚数</returns>
        private uint GetRemainingPrints(string ipAddress, tWholeData wholeData)
        {
            // Sums the unprinted count over every acquired image whose order lists this printer
            // first in dispData.ipAddress. For example, orders with 10 total and 4 done, and with
            // 6 total and 6 done, give 6 + 0 = 6.
            uint remain=0;
            for (int j = 0; j < wholeData.acqImage.Count; j++)
            {
                tOrderData woeder;
                // Order data is loaded from storage once per acqImage entry on every call, so the
                // cost grows with the number of acquired images.
                OrderDataAcc.LoadOrderData(wholeData.acqImage[j].Order_ID, out woeder);
                // Orders with no recorded printer address are skipped.
                if (0 < woeder.dispData.ipAddress.Count)
                {
                    if (ipAddress == woeder.dispData.ipAddress[0])
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          --- [{0}] 総プリント枚数 {1}枚 処理済みプリント枚数 {2}枚",
                            wholeData.acqImage[j].OrderNoDisp, woeder.dispData.countAll, woeder.dispData.count));
                        // The difference countAll minus count is cast to uint before it is added
                        // to the total.
                        remain = remain + (uint)(woeder.dispData.countAll - woeder.dispData.count);
                    }
                }
            }
            return remain;
        }
        /// <summary>
        /// オーダーのレンズが登録されているか調べる
        /// </summary>
        /// <param name="printChStruct">印刷チャンネル設定構造体</param>
        /// <param name="apcmXmlStruct">apcm.xml構造体</param>
        /// <param name="orderInfoData">発注情報</param>
        /// <param name="prtList">プリンタ一覧</param>
        /// <returns>選出結果一覧</returns>
        private List<string> SearchRangePrinters(ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct, ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct
                                                , ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfoData, List<string> prtList)
        {
            // Keeps a printer only when every paper in the order matches a paper on that printer's
            // apcm entry, including name or width and surface, and the order's length range. When
            // no printer qualifies, the input list itself is returned.
            List<string> retlist = new List<string>();
            bool isFind = false;
            int match = 0;
            int prtNo = 0;
            int sizeNo = 0;
            int pNo = 0;
            int sizeNo2 = 0;
            int jNo2 = 0;

            for (int i = 0; i < prtList.Count; i++)
            {
                string ipAddress = string.Copy(prtList[i]);
                sizeNo = 0;
                
                // Finds the apcm entry whose first IP equals the candidate. A printer missing from
                // apcm is never added.
                for (;sizeNo < apcmXmlStruct.m_VPrinters_Info.Count; sizeNo++)
                {
                    if (ipAddress == apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VIPAddress[0])
                    {
                        break;
                    }
                }
                if(sizeNo != apcmXmlStruct.m_VPrinters_Info.Count)
                {
                    match = 0;
                    jNo2 = 0;
                    // オーダーのペーパー数だけ繰り返し
                    for (; jNo2 < orderInfoData.m_VOrder_Paper_Info.Count; jNo2++)
                    {
                        isFind = false;
                        pNo = 0;
                        // オーダーのペーパーが、printセットのどのタグと一致するか？
                        // (タグでは識別していないから、不完全)
                        for (; pNo < printChStruct.m_FPaper_Setting.m_VPaper_Type.Count; pNo++)
                        {
                            // Each paper is linked to a paper type only by m_FPaper_Type_No.
                            if (orderInfoData.m_VOrder_Paper_Info[jNo2].m_FPaper_Type_No == printChStruct.m_FPaper_Setting.m_VPaper_Type[pNo].m_FPaper_Type_No)
                                break;
                        }
                        if (pNo != printChStruct.m_FPaper_Setting.m_VPaper_Type.Count)
                        {
                            for (sizeNo2 = 0; sizeNo2 < apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info.Count; sizeNo2++)
                            {
                                // When the paper type has names, only its first name is compared
                                // with m_FPaperName. Otherwise, width (m_FHaba against m_FWide)
                                // and the first surface are compared, and a paper with no surfaces
                                // is skipped.
                                if (printChStruct.m_FPaper_Setting.m_VPaper_Type[pNo].m_VPaperName.Count > 0)
                                {
                                    if (printChStruct.m_FPaper_Setting.m_VPaper_Type[pNo].m_VPaperName[0] != apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_FPaperName)
                                    {
                                        continue;
                                    }
                                }
                                else if (printChStruct.m_FPaper_Setting.m_VPaper_Type[pNo].m_FHaba != apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_FWide ||
                                        apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_VSurface.Count == 0 ||
                                        printChStruct.m_FPaper_Setting.m_VPaper_Type[pNo].m_FMensitu != apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_VSurface[0])
                                {
                                    continue;
                                }
                                // The order's length range must sit inside the first resolution
                                // entry. For example, order 89–127 against printer 89–305 fits,
                                // while 50–127 fails because 50 is below 89.
                                if (apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_VResol_Info.Count == 0 ||
                                    orderInfoData.m_VOrder_Paper_Info[jNo2].m_FLengthMin < apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_VResol_Info[0].m_FLengthMin ||
                                    orderInfoData.m_VOrder_Paper_Info[jNo2].m_FLengthMax > apcmXmlStruct.m_VPrinters_Info[sizeNo].m_VPaper_Info[sizeNo2].m_VResol_Info[0].m_FLengthMax)
                                    continue;

                                // ここに来たらマッチしている
                                isFind = true;
                                break;
                            }
                            // One unmatched paper ends the scan for this printer; match then stays
                            // below the paper count.
                            if (!isFind) break;
                            match++;
                        }
                    }
                    // プリンタに印刷する準備ができているなら
                    if (match == orderInfoData.m_VOrder_Paper_Info.Count)
                    {
                        retlist.Add(ipAddress);
                    }
                }
            }

            // もし、１つも見つからなかったなら、全て返却する
            if (retlist.Count == 0)
            {
                // The fallback returns the same list instance that was passed in, not a copy.
                retlist = prtList;
            }
            return retlist;
        }

        /// <summary>
        /// Dispenser接続可能なプリンタか？
        /// </summary>
        /// <param name="sIpAddress">プリンターIPアドレス</param>
        /// <returns>true:Dispenser接続、false:Dispenser未接続</returns>
        private bool SearchDispenserPrinter(string sIpAddress)
        {
            // True only for a printer known to m_OD4P with a nonzero IsDispenserConnect. An
            // unknown printer returns false with no log line.
            bool bDispenserConnect = false;

            int prtIndex = m_OD4P.GetPrinterIndex(sIpAddress);
            if (prtIndex != -1)
            {
                // Dispenserの接続できるプリンタのみ
                if (0 != m_OD4P.MultiPrnInf[prtIndex].IsDispenserConnect)
                {
                    bDispenserConnect = true;
                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          Dispenser接続有り: {0}", sIpAddress));
                }
                else
                {
                    bDispenserConnect = false;
                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          Dispenser接続なし: {0}", sIpAddress));
                }
            }
            return bDispenserConnect;
        }

        /// <summary>
        /// Dispenser:オンライン可能なプリンタか？
        /// </summary>
        /// <param name="sIpAddress">プリンターIPアドレス</param>
        /// <returns>true:Dispenser:オンライン、false:Dispenser:オフライン</returns>
        private bool SearchOnlineDispenserPrinter(string sIpAddress)
        {
            // Combines the dispenser-connection test with the online test. It is true only when
            // IsDispenserConnect and prnState are both nonzero.
            bool bDispenserConnect = false;

            // The printer index is looked up a second time here, after SearchDispenserPrinter has
            // already found it.
            if (SearchDispenserPrinter(sIpAddress))
            {
                // Dispenser意味でのオンラインチェック
                int prtIndex = m_OD4P.GetPrinterIndex(sIpAddress);
                if (prtIndex != -1)
                {
                    if (0 != m_OD4P.MultiPrnInf[prtIndex].prnState)
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          オンライン: {0}", sIpAddress));
                        bDispenserConnect = true;
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          オフライン: {0}", sIpAddress));
                        bDispenserConnect = false;
                    }
                }
            }
            return bDispenserConnect;
        }

        /// <summary>
        /// Dispenser接続可能なプリンタを選出
        /// </summary>
        /// <param name="prtList">プリンタ一覧</param>
        /// <returns>選出結果一覧</returns>
        private List<string> SearchDispenserPrinters(List<string> prtList)
        {
            // List form of SearchDispenserPrinter. It keeps input order and drops printers unknown
            // to m_OD4P without a log line.
            List<string> retList = new List<string>();

            for (int i = 0; i < prtList.Count; i++)
            {
                string sIpAddress = string.Copy(prtList[i]);
                int prtIndex = m_OD4P.GetPrinterIndex(sIpAddress);
                if (prtIndex != -1)
                {
                    // Dispenserの接続できるプリンタのみ
                    if (0 != m_OD4P.MultiPrnInf[prtIndex].IsDispenserConnect)
                    {
                        retList.Add(sIpAddress);
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          Dispenser接続有り: {0}", sIpAddress));
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          Dispenser接続なし: {0}", sIpAddress));
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// ディスペンサがFULLのプリンターを除去する
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="prtList"></param>
        /// <returns>True:ディスペンサがフル以外あり、False:ディスペンサがフル以外なし</returns>
        private bool RemoveDispenserFull(ref tOrderData orderData, ref List<string> prtList)
        {
            // Removes, in place, every printer listed in this order's FullPrinterIPs. It returns
            // false when the list ends up empty or when an exception is caught and logged to LOG1.
            bool blRet = true;

            // このオーダ内容でFULLになったことがないか？
            // なっていたら、なっていない所で振り分け
            try
            {
                for (int i = 0; i < prtList.Count; i++)
                {
                    if (orderData.orderData.DispenserInfo.FullPrinterIPs.Contains(prtList[i]))
                    {
                        // The caller's list is changed directly, because the method edits it in
                        // place.
                        prtList.RemoveAt(i);
                        // Stepping i back re-checks the element that shifted into slot i. For
                        // example, [A,B,C] with A full becomes [B,C], and B is then tested at
                        // index 0.
                        i--;
                    }
                }
                if (prtList.Count == 0)
                {
                    //ディスペンサー接続可能プリンタがどれもこれも全滅やったみたい
                    blRet = false;
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG1, string.Format("[FAD] RemoveDispenserFull Exception *****"));

                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG1, string.Format("MESSAGE: {0}", ex.Message));
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG1, string.Format("TARACE: {0}", ex.StackTrace));

                // On an exception the list may already be partly trimmed, and false is returned.
                blRet = false;
            }
            return blRet;
        }

        /// <summary>
        /// 機器トラブルが起こっているプリンターを除去する
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="prtList"></param>
        /// <returns>True:機器トラブル以外あり、False:機器トラブル以外なし</returns>
        private bool RemoveErrorDispenser(ref tWholeData wholeData, ref List<string> prtList)
        {
            // Same in-place removal as RemoveDispenserFull, but it tests the shared
            // wholeData.DispenserInfo.ErrorDispenserIPList rather than data held per order.
            bool blRet = true;

            try
            {
                for (int i = 0; i < prtList.Count; i++)
                {
                    if (wholeData.DispenserInfo.ErrorDispenserIPList.Contains(prtList[i]))
                    {
                        prtList.RemoveAt(i);
                        // Decrementing i keeps the next element from being skipped after RemoveAt.
                        i--;
                    }
                }
                if (prtList.Count == 0)
                {
                    //ディスペンサー接続可能プリンタがどれもこれも全滅やったみたい
                    blRet = false;
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG1, string.Format("[FAD] RemoveErrorDispenser Exception *****"));

                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG1, string.Format("MESSAGE: {0}", ex.Message));
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG1, string.Format("TARACE: {0}", ex.StackTrace));

                blRet = false;
            }
            return blRet;
        }

        /// <summary>
        /// FADのKioskオーダーの分割時の振り分け先を決定する
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="wholeData"></param>
        /// <param name="orderData"></param>
        /// <param name="Order_ID"></param>
        private void FAD_KioskOrder_Printer(ref string ipAddress, ref tWholeData wholeData, ref tOrderData orderData, string Order_ID, 
                                            eOrderDataJudge_PrintType printType, ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStruct,
                                            ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct, ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct)
        {
            // Keeps divisions of one Kiosk order, keyed by the first CID of its first FAD order
            // info, on the same printer through wholeData.FAD_OrderInfo. On the last division, it
            // moves that printer into the order's DispenserInfo.IpAddress.
            ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfo = new ZENROTIX.Controller.Common.XMLACC.Order_Info();
            m_ManageOrderData.selectOrder_InfoToStruct(Order_ID, out orderInfo);
            if (orderInfo.m_VFAD_Order_Info.Count > 0)
            {
                if (orderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0)
                {
                    string orderCID = orderInfo.m_VFAD_Order_Info[0].m_VCID[0];
                    int count = wholeData.FAD_OrderInfo.Count;
                    // The first division of any order, seen while the table is empty, records the
                    // current choice for its CID.
                    if (count == 0)
                    {
                        AddWholeData_FADOrderInfo(ref wholeData, ipAddress, orderCID);
                    }
                    else
                    {
                        bool findCIDflag = false;
                        for (int i = 0; i < count; i++)
                        {
                            // 1.FADOrderInfoがあるかどうかを調べる。
                            if (wholeData.FAD_OrderInfo[i].sCID.CompareTo(orderCID) == 0)
                            {
                                findCIDflag = true;
                                
                                // 2.同じオーダフローであったら、振り分け先を変更しない。
                                // 前回の振り分けは可能だったら、それで処理する。
                                string metPrinterIP = wholeData.FAD_OrderInfo[i].sPrinterIP;
                                // If DispenserInfo already includes the earlier printer, the
                                // method returns at once. ipAddress stays unchanged, and the
                                // last-division cleanup below is skipped.
                                if (wholeData.DispenserInfo.IsIncludeIPAddress(metPrinterIP))
                                {
                                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[FAD] Kiosk分割オーダー：前回の振り分け先がFULLの為、前に出した先に変更しない [前回 {0}]", metPrinterIP));
                                    return;
                                }
                                else
                                {
                                    // The earlier printer is reused only if IsCheckAttachPrinter
                                    // confirms its magazine. The caller then reloads paper info
                                    // for the new ipAddress.
                                    if (IsCheckAttachPrinter(metPrinterIP, printType, printInfoStruct, printChStruct, apcmXmlStruct))
                                    {
                                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("[FAD] Kiosk分割オーダー：前回の振り分け先に変更 [{0}]⇒[{1}]", ipAddress, metPrinterIP));
                                        ipAddress = metPrinterIP;
                                        break;
                                    }
                                    else
                                    {
                                        // When the earlier printer fails the magazine check and
                                        // the matching entry is the table's last, another entry is
                                        // appended for the same CID, holding metPrinterIP.
                                        if (i == (count-1))
                                        {
                                            AddWholeData_FADOrderInfo(ref wholeData, metPrinterIP, orderCID);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (!findCIDflag)
                        {
                            // A CID not yet in the table is recorded with the printer chosen by
                            // the search.
                            AddWholeData_FADOrderInfo(ref wholeData, ipAddress, orderCID);
                        }
                    }
                }

                // Kioskオーダーの分割時の測定判定時と 100%印刷時にインフォから Ipアドレス情報を削除
                if ((0 < orderInfo.m_VFAD_Order_Info[0].m_VDivAll.Count) &&
                    (0 < orderInfo.m_VFAD_Order_Info[0].m_VDivNum.Count) &&
                    (orderInfo.m_VFAD_Order_Info[0].m_VDivAll[0] == orderInfo.m_VFAD_Order_Info[0].m_VDivNum[0]) &&
                    (orderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0))
                {
                    int count = 0;
                    // The order's IpAddress list is cleared before the CID's printer is moved into
                    // it, so it ends up with at most one address.
                    orderData.orderData.DispenserInfo.IpAddress.Clear();
                    for (count = 0; count < wholeData.FAD_OrderInfo.Count; count++)
                    {
                        if (wholeData.FAD_OrderInfo[count].sCID == orderInfo.m_VFAD_Order_Info[0].m_VCID[0])
                        {
                            orderData.orderData.DispenserInfo.IpAddress.Add(wholeData.FAD_OrderInfo[count].sPrinterIP);
                            // Only the first entry for the CID is removed, and the loop stops
                            // right after RemoveAt, so no index shifting affects it.
                            wholeData.FAD_OrderInfo.RemoveAt(count);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FADオーダー情報を全体情報に追加する
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="ipAddress"></param>
        /// <param name="orderCID"></param>
        private void AddWholeData_FADOrderInfo(ref tWholeData wholeData, string ipAddress, string orderCID)
        {
            // Appends an entry with no duplicate check, so the same CID can appear more than once.
            tWholeData_FAD tmp = new tWholeData_FAD();
            tmp.sPrinterIP = ipAddress;
            tmp.sCID = orderCID;
            wholeData.FAD_OrderInfo.Add(tmp);
        }

        /// <summary>
        /// マガジン装着のプリンタをチェック
        /// </summary>
        /// <param name="ipAddress">プリンター</param>
        /// <param name="printInfoStruct">印刷情報構造体</param>
        /// <param name="printChStruct">印刷チャンネル設定構造体</param>
        /// <param name="apcmXmlStruct">apcm.xml構造体</param>
        /// <returns></returns>
        private bool IsCheckAttachPrinter(string ipAddress, eOrderDataJudge_PrintType printType
                                , ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStruct, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct
                                , ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct)
        {
            // Single-printer form of SearchAttachPrinters. It returns false for an unknown printer
            // or a failed GetPrintAndPaperInf, and logs only the magazine outcome.
            bool retBool = false;
            int printInfoNo = 0;
            int paperInfoNo = 0;
            string ext = String.Empty;
            int prtIndex = m_OD4P.GetPrinterIndex(ipAddress);
            if (prtIndex != -1)
            {
                // M2Xのオーダーでパス情報が存在しない場合、false
                if (GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStruct.m_VPaperName[0], printChStruct,
                                            out printInfoNo, out paperInfoNo, out ext,
                                            printInfoStruct, printType))
                {
                    // マガジンが装着している && マガジン枚数が不足していない
                    if (IsMagagineSupport(printInfoStruct, printChStruct, apcmXmlStruct
                                        , printInfoNo, paperInfoNo, ipAddress, prtIndex))
                    {
                        retBool = true;
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          マガジン装着: {0}", ipAddress));
                    }
                    else
                    {
                        retBool = false;
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.enmLogFile.LOG3, string.Format("          マガジン未装着: {0}", ipAddress));
                    }
                }
            }
            return retBool;
        }
        private uint IsFadAttach(string ipAddress, tWholeData wholeData)
        {
            // The default of 0 is returned when no wholeData.printer entry has this IP, so
            // Distribution_Unit_0 treats a missing printer the same as one that is not attached.
            uint FadAttachNo = 0;

            for (int cntPrt = 0; cntPrt < wholeData.printer.Count; cntPrt++)
            {
                // The scan stops at the first matching entry, so a duplicate IP later in the list
                // is never read.
                if (ipAddress == wholeData.printer[cntPrt].IPAddress)
                {
                    FadAttachNo = wholeData.printer[cntPrt].FadAttachNo;
                    break;
                }
            }

            return FadAttachNo;
        }
        #endregion
    }
}
