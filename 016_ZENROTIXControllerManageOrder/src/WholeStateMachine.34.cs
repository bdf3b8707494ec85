/*
 * Manages the queue of media-output entries in tWholeData.mediaOut. Each entry groups one or more
 * order IDs with a state, a priority and an output type. addOrder and addOrders append entries and
 * re-sort the queue. IsMediaOutDoneOrder and IsMediaOutOrder move FIN_LABEL entries on to
 * WAIT_MOUT or END_JOB and push output or warning events onto m_Queue, while the remove and abort
 * helpers clear entries and their label-index items. IsAllPass decides whether an order may be
 * output by walking its save-image records against its media-output image table, and
 * UpdatePriorityList separately fills each order's printer priority list and per-paper-type
 * printer addresses.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class WholeStateMachine
	{
        /// <summary>
        /// アボート情報を設定する
        /// </summary>
        /// <param name="strOrderId"></param>
        private void vAbortAllOrderByMediaOut(String strOrderId, ref tWholeData wholeData)
        {
            // Every mediaOut entry that holds strOrderId is handled. Aborting one order therefore
            // marks every order grouped in the same entry, not only the one named.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                // j runs backward only to find whether the entry holds strOrderId. If the ID
                // appears twice in one entry, the whole group is marked twice, which leaves the
                // same flags.
                for (int j = wholeData.mediaOut[i].Order_IDs.Count - 1; j >= 0; j--)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == strOrderId)
                    {
                        // For each order in the matching entry, the processing label-index item is
                        // looked up by iFindProcessingOrderIdIndex, and both its abort flag and
                        // iReadyToResult are set on that item.
                        for (int k = 0; k < wholeData.mediaOut[i].Order_IDs.Count; k++)
                        {
                            int iPrcssngOrdrIdIndx;
                            iFindProcessingOrderIdIndex(wholeData.mediaOut[i].Order_IDs[k], ref wholeData, out iPrcssngOrdrIdIndx);

                            // An order in the group with no processing label-index item ends the
                            // whole method at once. Later orders in this group and any later
                            // matching entries keep their flags unchanged.
                            if (iPrcssngOrdrIdIndx == -1)
                            {
                                return;
                            }

                            wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].bIsAborted = true;
                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].bIsAborted==true.");
                            wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].iReadyToResult = 1;
                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.listLabelIndexItem[iPrcssngOrdrIdIndx].iReadyToResult==1");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ラベルL出力情報の削除
        /// </summary>
        /// <param name="strOrderId"></param>
        private void vRemoveListLabelIndexItem(String strOrderId, ref tWholeData wholeData)
        {
            // Uses the same traversal as the abort path. Each entry containing strOrderId has the
            // label-index item of every one of its orders removed from listLabelIndexItem.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = wholeData.mediaOut[i].Order_IDs.Count - 1; j >= 0; j--)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == strOrderId)
                    {
                        for (int k = 0; k < wholeData.mediaOut[i].Order_IDs.Count; k++)
                        {
                            int iPrcssngOrdrIdIndx;
                            // The index is looked up again for every order because each RemoveAt
                            // shifts the later items in listLabelIndexItem down by one, so an
                            // index found earlier would no longer point at the same item.
                            iFindProcessingOrderIdIndex(wholeData.mediaOut[i].Order_IDs[k], ref wholeData, out iPrcssngOrdrIdIndx);

                            // As in the abort path, the first order without a label-index item
                            // stops the method, and any later orders keep their items.
                            if (iPrcssngOrdrIdIndx == -1)
                            {
                                return;
                            }

                            wholeData.listLabelIndexItem.RemoveAt(iPrcssngOrdrIdIndx);
                            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.listLabelIndexItem.RemoveAt() passed.");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// メディア出力情報の削除
        /// </summary>
        /// <param name="strOrderId"></param>
        private void vRemoveListMediaOut(String strOrderId, ref tWholeData wholeData)
        {
            int iMediaOutInsideIndex;
            // iFindMediaOutInsideIndex does the matching. A negative index means no entry was
            // found: nothing is removed and SendMediaNo is not called, but the log line below is
            // still written.
            iFindMediaOutInsideIndex(strOrderId, ref wholeData, out iMediaOutInsideIndex);

            if (iMediaOutInsideIndex >= 0)
            {
                wholeData.mediaOut.RemoveAt(iMediaOutInsideIndex);
                // SendMediaNo(wholeData) is called right after the list shrinks, as it is after
                // every END_JOB state change in this file.
                SendMediaNo(wholeData);
            }
            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]wholeData.mediaOut.RemoveAt() passed.");
        }

        /// <summary>
        /// Raises the priority of the queued media-output entry that holds the event's order to
        /// HIGH.
        /// </summary>
        private void changeHighpriority(ref tWholeData wholeData, object inEvent)
        {
            // The event must be an EventMessageOrderID; any other type makes this cast throw
            // InvalidCastException.
            ZENROTIX.Controller.ManageQueue.EventMessageOrderID mes = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;
            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + mes.Order_No_Disp + "]" +
            "EvtMsg.EVENT_HIGH_PRIORITY_WHOLE received, mes.Order_ID==[" + mes.Order_ID + "]");

            // The scan runs from the last entry backward and stops at the first hit. When the same
            // order sits in several entries, only the one with the highest index is raised.
            for (int i = wholeData.mediaOut.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == mes.Order_ID)
                    {
                        wholeData.mediaOut[i].priority = eWholeDataPriority.HIGH;
                        return;
                    }
                }
            }

            SortMediaOutList(wholeData);
        }
		
        /// <summary>
        /// Adds an inquiry-result screen event for the order unless the first state in state00 is
        /// COMPLETION; a completed order adds nothing to screenEvent.
        /// </summary>
        private void disp_0x0010_WholeStateMachine(tOrderData orderData, ref List<Object> screenEvent, bool updateFlg)
        {
            if (orderData.state00[0] != eOrderState.COMPLETION)
            {
                OpeScreenOrderItemEvent orderItem = new OpeScreenOrderItemEvent();
                // The event carries the order's dispData as its item and the caller's updateFlg as
                // is.
                orderItem.item = orderData.dispData;
				orderItem.updateFlg = updateFlg;
                orderItem.messageID = eOpeScrnMessage.OPE_SCRN_INQUIRY_RESULT;

				screenEvent.Add(orderItem);
            }
        }


        /// <summary>
        /// Reads the order record from m_manageOrderData. Returns true only when the first
        /// media-output info's first repeat count equals its done count: 3 requested and 3 done
        /// gives 3 - 3 == 0 and true, while 3 and 2 gives false. With no media-output info it
        /// returns false.
        /// </summary>
        private bool IsCtOrderSw(string Order_ID)//現在の状態を返す
        {
            Order_Info m_cls_Order_Info;
            m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out m_cls_Order_Info);
            if (m_cls_Order_Info.m_VMediaOut_Info.Count > 0) {
                if (m_cls_Order_Info.m_VMediaOut_Info.Count > 0) {
                    if (m_cls_Order_Info.m_VMediaOut_Info[0].m_VOutMediaRept[0] - m_cls_Order_Info.m_VMediaOut_Info[0].m_VOutMediaReptDone[0] == 0) {
                        return true;
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true only when the order's first media-output info has a first label info whose
        /// m_FOutLabelSw is 1. Missing media-output or label info, or any other switch value, gives
        /// false.
        /// </summary>
        private bool IsOutIndexSw(string Order_ID)//現在の状態を返す
        {
            Order_Info m_cls_Order_Info;
            m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out m_cls_Order_Info);
            if (m_cls_Order_Info.m_VMediaOut_Info.Count > 0) {
                if (m_cls_Order_Info.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0) {
                    if (m_cls_Order_Info.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1) {
                        return true;
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills orderData.PrtPriorityList with printer addresses in output order, and sets the
        /// PrtSpecial fields that name the printer for each special paper use.
        /// </summary>
        private void UpdatePriorityList(ref tOrderData orderData, ALLPRNXML apcmXmlStruct, PrintCH_Settings PrintCHSettings)
        {
            // In EZLab mode an empty list is first seeded with the first IP of every printer whose
            // m_FIF_Kind is 4, added once per group name in the paper setting; two such printers
            // and three group names give six entries. The list is then no longer empty, so the
            // master-list step below is skipped.
            if (Common.RunningMode.IsEZLabMode())
            {
                if (orderData.PrtPriorityList.Count == 0)
                {
                    foreach (Printers_Info item in apcmXmlStruct.m_VPrinters_Info)
                    {
                        if (item.m_FIF_Kind == 4)
                        {
                            String ipAddress = item.m_VIPAddress[0];

                            for (int i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VGroup_Name.Count; ++i)
                            {
                                orderData.PrtPriorityList.Add(String.Copy(ipAddress));
                            }
                        }
                    }
                }
            }

            // Without a master list the method returns here, so neither the master-list copy nor
            // the PrtSpecial fields are set. Any EZLab seeding done above stays in orderData.
            if (0 == m_OD4P.MasterPrtPriorityList.Count)
            {
                m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]UpdatePriorityList() : m_OD4P.MasterPrtPriorityList.Count == 0");
                return;
            }

            //-----
            // 注文ごとの印刷順番リストを作成
            // 印刷順番リストが空の場合は印刷リストからコピー
            if (0 == orderData.PrtPriorityList.Count)
            {
                // 1.マスタ印刷順に従って注文リストを作成
                foreach (String ipAddress in m_OD4P.MasterPrtPriorityList)
                {
                    // Each master address is taken in its given order. Every printer with that
                    // first IP is checked against each group name in the paper setting, and each
                    // matching group name adds the address once, so the result follows the master
                    // order.
                    foreach (Printers_Info item in apcmXmlStruct.m_VPrinters_Info)
                    {
                        // ｲﾝﾀﾗｲｽﾞIPアドレスが同じなら
                        if (ipAddress == item.m_VIPAddress[0])
                        {
                            // 2.定められた紙種を持つプリンタに対して
                            for (int i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VGroup_Name.Count; ++i)
                            {
                                // プリンタグループが合致すれば
                                if (PrintCHSettings.m_FPaper_Setting.m_VGroup_Name[i] == item.m_VGroupName[0])
                                {
                                    // 3.プリント内容を生成できるプリンタがプリント順に追加される.

                                    if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                                    {
                                        // When the order has duplex printing info, only printers
                                        // whose first duplex flag is 1 are added; a printer with
                                        // no duplex flag, or flag 0, is left out. Without duplex
                                        // info, every group match is added.
                                        if (item.m_VIsDuplexPrinter.Count > 0 && item.m_VIsDuplexPrinter[0] == 1)
                                        {
                                            // 両面プリント設定がONならデュプレックス対応機、OFFならどのプリントでもＯＫ
                                            orderData.PrtPriorityList.Add(String.Copy(ipAddress));
                                        }
                                    }
                                    else {
                                        orderData.PrtPriorityList.Add(String.Copy(ipAddress));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //-----

            // 紙種、拡張子の設定を見ながらプリント順番リストを作成
            // （注文インデックス（サイズ指定なし）をどのプリンタ印刷するか）
            {
                // An empty string marks a paper type with no printer assigned. prt_ip holds one
                // slot per paper type, in the same order as m_VPaper_Type.
                const String CST_NO_PRINT = "";
                String[] prt_ip = new String[PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count];
                for (int j = 0; j < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; ++j)
                {
                    prt_ip[j] = CST_NO_PRINT;
                    // A paper type gets the first printer whose custom machine type name equals
                    // the paper type's and whose first group name equals the paper setting's first
                    // group name; the break ignores later matches. Paper types without a custom
                    // machine type name keep the empty mark.
                    if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName.Count > 0)
                    {
                        foreach (var item in apcmXmlStruct.m_VPrinters_Info)
                        {
                            if (item.m_VCustom_MachineTypeName.Count > 0 &&
                                item.m_VCustom_MachineTypeName[0] == PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[j].m_VCustom_MachineTypeName[0] &&
                                item.m_VGroupName.Count > 0 &&
                                PrintCHSettings.m_FPaper_Setting.m_VGroup_Name.Count > 0 &&
                                item.m_VGroupName[0] == PrintCHSettings.m_FPaper_Setting.m_VGroup_Name[0]
                                )
                            {
                                prt_ip[j] = String.Copy(item.m_VIPAddress[0]);
                                break;
                            }
                        }
                    }
                }
                // 試験項目No:093
                for (int i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    // Only paper types that got a printer are mapped. The checks are independent,
                    // so one paper type can fill several PrtSpecial fields, and when two paper
                    // types share a number the later one overwrites the earlier address. For
                    // example, paper type number 2 that is also the C size type sets both
                    // PrtSpecialC and PrtSpecial2.
                    if (prt_ip[i] != CST_NO_PRINT)
                    {
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No)
                        {
                            orderData.PrtSpecialC = String.Copy(prt_ip[i]);
                        }
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No)
                        {
                            orderData.PrtSpecialP = String.Copy(prt_ip[i]);
                        }
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No)
                        {
                            orderData.PrtSpecialH = String.Copy(prt_ip[i]);
                        }
                        // Paper type numbers 1, 2 and 3 fill PrtSpecial1 to PrtSpecial3 directly,
                        // whatever the print size settings say.
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == 1)
                        {
                            orderData.PrtSpecial1 = String.Copy(prt_ip[i]);
                        }
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == 2)
                        {
                            orderData.PrtSpecial2 = String.Copy(prt_ip[i]);
                        }
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == 3)
                        {
                            orderData.PrtSpecial3 = String.Copy(prt_ip[i]);
                        }

                        // PrtSpecialLabelIndex follows the paper type number of the output media
                        // setting.
                        if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FOutput_Media_Setting.m_FPaper_Type_No)
                        {
                            orderData.PrtSpecialLabelIndex = String.Copy(prt_ip[i]);
                        }

                        // 出力装置の注文明細印刷設定と、プリンタ設定の紙種が同じ場合
                        if (PrintCHSettings.m_VPricingSheetPrintSetting != null &&
                            PrintCHSettings.m_VPricingSheetPrintSetting.Count != 0 &&
                            PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No) {

                            // The pricing-sheet check reads only the first pricing-sheet setting.
                            // It is skipped when that list is null or empty, which leaves
                            // PrtSpecialPricingSheet unchanged.
                            orderData.PrtSpecialPricingSheet = String.Copy(prt_ip[i]);
                        }
                    }
                }
            }
        }

        // Order_IDを登録している処理入力中リストNOを返す
        private int GetOrderIDNum(tWholeData wholeData, string Order_ID)
        {
            // Scans from the last entry backward, so if the order appears in more than one entry
            // the highest index is returned; -1 means no entry holds the ID.
            for (int i = wholeData.mediaOut.Count - 1; i >= 0; --i)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; ++j)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == Order_ID)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        #region リファチェック対象

        /// <summary>
        /// メディア出力待ち注文の存在チェック
        /// </summary>
        /// <returns>true：注文の存在あり、false：注文の存在なし</returns>
        private bool IsMediaOutUnmakeOrder(ref tWholeData wholeData, ref String OrderID, ref string Order_No_Disp )
        {
            // Returns the first order ID and display number of the first entry in FIN_LABEL state,
            // looking only at the entry's first order even when it groups several. When no entry
            // is in that state, OrderID and Order_No_Disp are left as passed in and false is
            // returned.
            bool isResult = false;

            if (wholeData.mediaOut.Count > 0)
            {
                for (int i = 0; i < wholeData.mediaOut.Count; i++)
                {
                    if (wholeData.mediaOut[i].state == eWholeDataState.FIN_LABEL)
                    {
                        // 参照するm_OrderIDは一つだけ!!!!!!!優先順位ナノ
                        OrderID = wholeData.mediaOut[i].Order_IDs[0];
                        Order_No_Disp = wholeData.mediaOut[i].Order_No_Disps[0];

                        isResult = true;
                        break;
                    }
                }
            }

            return isResult;
        }


        /// <summary>
        /// メディア出力処理完了の注文の存在チェック
        /// </summary>
        /// <returns>true：注文の存在あり、false：注文の存在なし</returns>
        private bool IsMediaOutDoneOrder(ref tWholeData wholeData, ref String OrderID)
        {
            // Handles the first FIN_LABEL entry that can be acted on and returns true only when
            // its output may go ahead. Plural entries whose orders are not all end-marked are
            // skipped, and the search moves on to the next entry.
            bool isResult = false;

            if (wholeData.mediaOut.Count > 0)
            {
                for (int i = 0; i < wholeData.mediaOut.Count; i++)
                {
                    if (wholeData.mediaOut[i].state == eWholeDataState.FIN_LABEL)//ラベルデータ作成完了
                    {
                        // EZ-CL以外の場合、単体のメディア出力指示
                        if (eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER == wholeData.mediaOut[i].outputType)
                        {
                            // 次の状態へ移行
                            wholeData.mediaOut[i].state = setMediaOutState(eWholeDataState.WAIT_MOUT, wholeData.mediaOut[i]);

                            // When IsAllPass is false, the paper warning and the printer-remove
                            // warning are sent for the first order. The entry is then closed as
                            // END_JOB and false is returned, while that order ID is still handed
                            // back through OrderID.
                            if (!IsAllPass(wholeData.mediaOut[i].Order_IDs))
                            {
                                #region ★メディア終端待ち注文でチェック処理★

                                //2011/09/30 試験項目No85.ワーク３流動　番地-686付近

                                EventMessageOrderID eventOrderDataEnd2 = new EventMessageOrderID();
                                eventOrderDataEnd2.MessageID = EvtMsg.EVENT_DISP_SET_PAPER_WARNING_1_ORDER;
                                eventOrderDataEnd2.Order_ID = wholeData.mediaOut[i].Order_IDs[0];
                                m_Queue.EnqueueEvent(eventOrderDataEnd2);

                                EventMessageOrderID eventOrderDataEnd = new EventMessageOrderID();
                                eventOrderDataEnd.MessageID = EvtMsg.EVENT_DISP_WARNING_PRN_RMV;
                                eventOrderDataEnd.Order_ID = wholeData.mediaOut[i].Order_IDs[0];
                                m_Queue.EnqueueEvent(eventOrderDataEnd);

                                wholeData.mediaOut[i].state = setMediaOutState(eWholeDataState.END_JOB, wholeData.mediaOut[i]);//メディア終端待ち完了
                                SendMediaNo(wholeData);
                                OrderID = eventOrderDataEnd.Order_ID;
                                isResult = false;
                                break;
                                #endregion
                            }
                            else
                            {
                                #region ★メディア出力指示を出す★
                            
                                // On success only OrderID is set; no output event is queued here,
                                // unlike the single-order branch of IsMediaOutOrder.
                                OrderID = wholeData.mediaOut[i].Order_IDs[0];

                                isResult = true;
                                break;
                                #endregion
                            }
                        }
                        else if (IsMediaOutOrders(wholeData.mediaOut[i]))//EZ-CLである場合、複数メディア出力を指示する
                        {
                            #region メディア出力(複数指示あり)
                            // One EVENT_3A51_0 is queued per order before the pass check, so these
                            // output events are already in m_Queue even when the check below
                            // fails.
                            for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                            {
                                EventMessageOrderID eventOrderData = new EventMessageOrderID();
                                eventOrderData.MessageID = EvtMsg.EVENT_3A51_0;//複数メディア出力
                                eventOrderData.Order_ID = wholeData.mediaOut[i].Order_IDs[j];
                                m_Queue.EnqueueEvent(eventOrderData);
                            }

                            //メディア出力指示ＯＫで【０x２６】で状態更新
                            wholeData.mediaOut[i].state = setMediaOutState(eWholeDataState.WAIT_MOUT, wholeData.mediaOut[i]);//メディア出力指示待ち
                            // On failure each order gets a paper warning, while every
                            // printer-remove warning carries the first order's ID. The entry
                            // becomes END_JOB and OrderID is left unchanged.
                            if (!IsAllPass(wholeData.mediaOut[i].Order_IDs))
                            {
                                //2011/09/30 試験項目No85.ワーク３流動　番地-743付近

                                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                                {
                                    EventMessageOrderID eventOrderDataEnd2 = new EventMessageOrderID();
                                    eventOrderDataEnd2.MessageID = EvtMsg.EVENT_DISP_SET_PAPER_WARNING_1_ORDER;
                                    eventOrderDataEnd2.Order_ID = wholeData.mediaOut[i].Order_IDs[j];
                                    m_Queue.EnqueueEvent(eventOrderDataEnd2);

                                    EventMessageOrderID eventOrderDataEnd = new EventMessageOrderID();
                                    eventOrderDataEnd.MessageID = EvtMsg.EVENT_DISP_WARNING_PRN_RMV;
                                    eventOrderDataEnd.Order_ID = wholeData.mediaOut[i].Order_IDs[0];
                                    m_Queue.EnqueueEvent(eventOrderDataEnd);
                                }

                                wholeData.mediaOut[i].state = setMediaOutState(eWholeDataState.END_JOB, wholeData.mediaOut[i]);//メディア終端待ち完了
                                SendMediaNo(wholeData);
                                isResult = false;
                                break;
                            }
                            else
                            {
                                // On success an END_JOB_SUCCESS event is queued for each order,
                                // and the entry stays in WAIT_MOUT.
                                OrderID = wholeData.mediaOut[i].Order_IDs[0];

                                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                                {
                                    EventMessageOrderID eventOrderDataEnd = new EventMessageOrderID();
                                    eventOrderDataEnd.MessageID = EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS;
                                    eventOrderDataEnd.Order_ID = wholeData.mediaOut[i].Order_IDs[j];
                                    m_Queue.EnqueueEvent(eventOrderDataEnd);
                                    m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + wholeData.mediaOut[i].Order_No_Disps[j] + "]m_Queue.EnqueueEvent(endJob) passed, endJob.MessageID==[EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS].");
                                }

                                isResult = true;
                                break;
                            }
                            #endregion
                        }
                    }
                }
            }

            return isResult;
        }

        /// <summary>
        /// Logs the transition from item.state to the new state and returns the new state for the
        /// caller to assign. It does not change item itself, so the log shows the old value.
        /// item.Order_No_Disps must hold at least one display number.
        /// </summary>
        private eWholeDataState setMediaOutState(eWholeDataState state, CWholeData_MEDIA_OUT_ITEM item)
        {
            m_OrderLog.LogToMemory(3, String.Format("★[MEDIA_OUT_MANAGEMENT][{0}]MediaOut.State変更 : {1} => {2}", item.Order_No_Disps[0], item.state, state));
            return state;
        }


        /// <summary>
        /// メディア出力指示単一注文の制御
        /// </summary>
        /// <returns></returns>
        private bool IsMediaOutOrder(ref tWholeData wholeData, String OrderID)
        {
            // Acts on the one entry found by GetOrderIDNum rather than scanning for FIN_LABEL. The
            // caller must pass an order held by some entry, because the index is used without a -1
            // check.
            bool isResult = false;

            int orderIDNum = GetOrderIDNum(wholeData, OrderID);

            // EZ-CL以外の場合、単体のメディア出力指示
            if (eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER == wholeData.mediaOut[orderIDNum].outputType)
            {
                // 次の状態へ移行
                wholeData.mediaOut[orderIDNum].state = setMediaOutState(eWholeDataState.WAIT_MOUT, wholeData.mediaOut[orderIDNum]);

                if (!IsAllPass(wholeData.mediaOut[orderIDNum].Order_IDs))
                {
                    #region ★メディア終端待ち注文でチェック処理★

                    //2011/09/30 試験項目No85.ワーク３流動　番地-1387付近

                    EventMessageOrderID eventOrderDataEnd2 = new EventMessageOrderID();
                    eventOrderDataEnd2.MessageID = EvtMsg.EVENT_DISP_SET_PAPER_WARNING_1_ORDER;
                    eventOrderDataEnd2.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[0];
                    m_Queue.EnqueueEvent(eventOrderDataEnd2);

                    EventMessageOrderID eventOrderDataEnd = new EventMessageOrderID();
                    eventOrderDataEnd.MessageID = EvtMsg.EVENT_DISP_WARNING_PRN_RMV;
                    eventOrderDataEnd.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[0];
                    m_Queue.EnqueueEvent(eventOrderDataEnd);

                    wholeData.mediaOut[orderIDNum].state = setMediaOutState(eWholeDataState.END_JOB, wholeData.mediaOut[orderIDNum]);//メディア終端待ち完了
                    SendMediaNo(wholeData);

                    #endregion
                    isResult = false;
                }
                else
                {
                    #region ★メディア出力指示を出す★

                    EventMessageOrderID eventOrderData = new EventMessageOrderID();
                    eventOrderData.MessageID = EvtMsg.EVENT_3A51_0;
                    eventOrderData.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[0];
                    m_Queue.EnqueueEvent(eventOrderData);

                    m_OrderLog.LogToMemory(3, String.Format("★[MEDIA_OUT_MANAGEMENT][{0}]単一メディア出力要求", wholeData.mediaOut[orderIDNum].Order_No_Disps[0]));

                    // Success leaves the entry in WAIT_MOUT with the output request queued and
                    // returns true.
                    isResult = true;
                    #endregion
                }
            }
            // EZ-CLである場合、複数メディア出力を指示する
            else if (IsMediaOutOrders(wholeData.mediaOut[orderIDNum]))
            {
                #region メディア出力(複数指示あり)
                // When no order in the entry passes, every order is warned and the entry closes as
                // END_JOB. Otherwise the path below checks each order on its own.
                if (!IsAllPass(wholeData.mediaOut[orderIDNum].Order_IDs))
                {
                    for (int i = 0; i < wholeData.mediaOut[orderIDNum].Order_IDs.Count; i++)
                    {
                        #region ★メディア終端待ち注文でチェック処理★

                        //2011/09/30 試験項目No85.ワーク３流動　番地-1434付近

                        EventMessageOrderID eventOrderDataEnd2 = new EventMessageOrderID();
                        eventOrderDataEnd2.MessageID = EvtMsg.EVENT_DISP_SET_PAPER_WARNING_1_ORDER;
                        eventOrderDataEnd2.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[i];
                        m_Queue.EnqueueEvent(eventOrderDataEnd2);

                        EventMessageOrderID eventOrderDataEnd = new EventMessageOrderID();
                        eventOrderDataEnd.MessageID = EvtMsg.EVENT_DISP_WARNING_PRN_RMV;
                        eventOrderDataEnd.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[0];
                        m_Queue.EnqueueEvent(eventOrderDataEnd);

                        #endregion
                    }

                    wholeData.mediaOut[orderIDNum].state = setMediaOutState(eWholeDataState.END_JOB, wholeData.mediaOut[orderIDNum]);//メディア終端待ち完了
                    SendMediaNo(wholeData);
                    isResult = false;
                }
                else
                {
                    #region ★メディア出力指示を出す★
                    int Pinicount = wholeData.mediaOut[orderIDNum].Order_IDs.Count;
                    List<String> strOrderIDs = new List<string>();
                    List<String> stOrder_No_Disps = new List<string>(); // OrderId と同じの変数
                    // Walking backward lets RemoveAt drop failed orders without shifting the ones
                    // still to be visited, and inserting at index 0 keeps passing orders in their
                    // original order. Example: Order_IDs A, B, C with B failing gives strOrderIDs
                    // A, C and leaves Order_IDs as A, C.
                    for (int j = Pinicount - 1; j >= 0; j--)
                    {
                        if (IsAllPass(wholeData.mediaOut[orderIDNum].Order_IDs[j]))
                        {
                            m_OrderLog.LogToMemory(3, String.Format("★[MEDIA_OUT_MANAGEMENT]IsMediaOutOrder_1 : {0}", wholeData.mediaOut[orderIDNum].Order_IDs[j]));
                            if (strOrderIDs.Count == 0) {
                                strOrderIDs.Add(wholeData.mediaOut[orderIDNum].Order_IDs[j]);
                            }
                            else
                            {
                                strOrderIDs.Insert(0, wholeData.mediaOut[orderIDNum].Order_IDs[j]);
                            }
                            // Display numbers are gathered the same way, so stOrder_No_Disps[j]
                            // stays aligned with strOrderIDs[j] for the log below.
                            stOrder_No_Disps.Insert(0, wholeData.mediaOut[orderIDNum].Order_No_Disps[j]);
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(3, String.Format("★[MEDIA_OUT_MANAGEMENT]IsMediaOutOrder_2 : {0}", wholeData.mediaOut[orderIDNum].Order_IDs[j]));
                            #region ★メディア終端待ち注文でチェック処理★

                            //2011/09/30 試験項目No85.ワーク３流動　番地-705付近

                            EventMessageOrderID eventOrderDataEnd2 = new EventMessageOrderID();
                            // A failing order gets the paper warning and the cutter warning and is
                            // then dropped from the entry's Order_IDs, so later handling of this
                            // entry no longer sees it.
                            eventOrderDataEnd2.MessageID = EvtMsg.EVENT_DISP_SET_PAPER_WARNING_1_ORDER;
                            eventOrderDataEnd2.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[j];
                            m_Queue.EnqueueEvent(eventOrderDataEnd2);

                            EventMessageOrderID eventOrderDataEnd6 = new EventMessageOrderID();
                            eventOrderDataEnd6.MessageID = EvtMsg.EVENT_DISP_SET_MAKING_AREA_CUTTER_RB_WARN_ORDER;
                            eventOrderDataEnd6.Order_ID = wholeData.mediaOut[orderIDNum].Order_IDs[j];
                            m_Queue.EnqueueEvent(eventOrderDataEnd6);

                            #endregion
                            wholeData.mediaOut[orderIDNum].Order_IDs.RemoveAt(j);
                        }
                    }
                    // Output requests are queued only after the scan, one per passing order, in
                    // their original order.
                    for (int j = 0; j < strOrderIDs.Count; ++j)
                    {
                        EventMessageOrderID eventOrderDataEnd = new EventMessageOrderID();
                        eventOrderDataEnd.MessageID = EvtMsg.EVENT_3A51_0;
                        eventOrderDataEnd.Order_ID = strOrderIDs[j];
                        m_OrderLog.LogToMemory(3, String.Format("★[MEDIA_OUT_MANAGEMENT][{0}]複数メディア出力要求", stOrder_No_Disps[j]));
                        m_Queue.EnqueueEvent(eventOrderDataEnd);
                    }
                    m_OrderLog.LogToMemory(3, String.Format("★[MEDIA_OUT_MANAGEMENT]IsMediaOutOrder_3 : "));

                    //メディア出力指示ＯＫ
                    wholeData.mediaOut[orderIDNum].state = setMediaOutState(eWholeDataState.WAIT_MOUT, wholeData.mediaOut[orderIDNum]);

                    isResult = true;
                    #endregion
                }
                #endregion
            }

            return isResult;
        }



        /// <summary>
        /// Returns true when at least one order in the list loads and IsAllPass_Sub01 is true for
        /// it. Orders that fail to load are ignored, and an empty list gives false.
        /// </summary>
        private bool IsAllPass(List<string> Order_IDs)
        {
            bool _bResult = false;

            for (int i = 0; i < Order_IDs.Count; i++)
            {
                tOrderData TMP_orderData;
                if (OrderDataAcc.LoadOrderData(Order_IDs[i], out TMP_orderData))
                {
                    bool _b = IsAllPass_Sub01(TMP_orderData);
                    if (_b)
                    {
                        _bResult = true;
                    }
                }
            }
            return _bResult;
        }

        /// <summary>
        /// The single-order form returns false when the order data cannot be loaded; otherwise it
        /// returns the result of IsAllPass_Sub01.
        /// </summary>
        private bool IsAllPass(String Order_ID)
        {
            tOrderData TMP_orderData;
            return OrderDataAcc.LoadOrderData(Order_ID, out TMP_orderData) ? IsAllPass_Sub01(TMP_orderData) : false;
        }

        /// <summary>
        /// Counts the groups in the order's media-output image table whose last non-blank
        /// saved-image flag was 1, and returns true when there is at least one. An order with no
        /// save-image records returns true.
        /// </summary>
        private bool IsAllPass_Sub01(tOrderData orderData)
        {
            bool _bResult = false;//false:スルーなし true:スルーあり
            List<SaveImage_Info> saveImageInfos;
            // The records from selectSaveImageInfoAll are read by the same index i as
            // mediaOutImageTbl[0].item, so the two lists are expected to line up one to one.
            m_manageOrderData.selectSaveImageInfoAll(orderData.orderData.Order_ID, out saveImageInfos);
            if (saveImageInfos.Count > 0)
            {

                int _i = 0;
                // Tracking starts from the first table item's piece ID, the frame number of the
                // first record, and that record's save flag.
                uint piceid = orderData.mediaOutImageTbl[0].item[0].Piece_ID;
                uint framno;
                uint bIssaveimage = saveImageInfos[0].m_VIsSavePassFrame[0];
                #region 注文データから一つ目の画像フレーム番号を控えておく
                // A created image holds its frame info either directly or one level deeper in a
                // nested created image; the nested first entry is used when the direct list is
                // empty. Every record below follows the same rule.
                if (saveImageInfos[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    framno = saveImageInfos[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                }
                else
                {
                    framno = saveImageInfos[0].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                }
                #endregion
                #region メディア出力履歴情報を走査
                for (int i = 0; i < orderData.mediaOutImageTbl[0].item.Count; i++)
                {
                    if (orderData.mediaOutImageTbl[0].item[i].Piece_ID == piceid)
                    {
                        #region 注文作成画像情報から以下のデータを控えておく
                        //  ・フレーム番号
                        //  ・ブランク画像判定フラグ
                        uint _frameno;
                        uint _blank;

                        if (saveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                        {
                            _frameno = saveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                            if (saveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                            {
                                _blank = saveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];//フレームバッファ情報.ブランク画像判定フラグ
                            }
                            else
                            {
                                _blank = 0;
                            }
                        }
                        else
                        {
                            _frameno = saveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                            if (saveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                            {
                                _blank = saveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];//フレームバッファ情報.ブランク画像判定フラグ
                            }
                            else
                            {
                                _blank = 0;
                            }
                        }

                        // Blank images are skipped entirely, so they neither update the flag nor
                        // count as a switch.
                        if (_blank == 0)
                        {
                            // framno is updated only when the piece ID changes. Within one piece,
                            // every frame that differs from the piece's first frame therefore
                            // counts as a switch.
                            if (_frameno == framno)
                            {
                                #region フレームの時系列を比較 ⇒基本ここを通る
                                bIssaveimage = saveImageInfos[i].m_VIsSavePassFrame[0];
                                #endregion
                            }
                            else
                            {
                                #region 「一つ前の作成画像からスルー無し判定」 ＆ 「作成画像の切り替わり」
                                // A switch counts the group just left if its last flag was 1.
                                if (bIssaveimage == 1)
                                {
                                    _i++;
                                }
                                bIssaveimage = saveImageInfos[i].m_VIsSavePassFrame[0];
                                #endregion
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region メディア出力IDの切り替わり
                        // A new piece ID closes the previous group, which is counted when its flag
                        // was 1, and tracking restarts from this record's flag and frame. Unlike
                        // the same-piece branch, the blank flag is not checked here.
                        if (bIssaveimage == 1)
                        {
                            _i++;
                        }
                        bIssaveimage = saveImageInfos[i].m_VIsSavePassFrame[0];
                        piceid = orderData.mediaOutImageTbl[0].item[i].Piece_ID;
                        #region 注文作成画像情報から０フレーム目のフレーム番号を控えておく
                        if (saveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                        {
                            framno = saveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        }
                        else
                        {
                            framno = saveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        }
                        #endregion

                        #endregion
                    }
                }
                #endregion

                #region 走査終了後の後始末
                // The last group has no following switch, so it is counted here. Example: pieces
                // A, A, B with frames 5, 6, 7 and flags 1, 0, 1 count one at frame 6, none at B,
                // and one at the end, so _i is 2 and the result is true.
                if (bIssaveimage == 1)
                {
                    _i++;
                }
                #endregion

                #region スルー判定フラグay_passセット
                if (_i > 0)
                {
                    _bResult = true;
                }
                #endregion
            }
            else {
                _bResult = true;
            }
            return _bResult;
        }

        // 出力リストの全注文でメディア出力画像テーブルの終端が確定しているかどうか
        private bool IsMediaOutOrders(CWholeData_MEDIA_OUT_ITEM item)
        {
            // Returns true only when every order's image-table end mark differs from NON; an empty
            // order list gives true.
            bool isResult = true;

            for (int i = 0; i < item.Order_IDs.Count; ++i)
            {
                tOrderData orderData;
                OrderDataAcc.LoadOrderData(item.Order_IDs[i], out orderData);
                if (eEndMark.NON == orderData.mediaOutImageTblEndMark)
                {
                    isResult = false;
                    break;
                }
            }

            return isResult;
        }

        /// <summary>
        /// Queues one plural-order entry built from an EventMessageOrderIDs event; the cast throws
        /// for any other event type.
        /// </summary>
        private void addOrders(ref tWholeData wholeData, object inEvent)
        {
            ZENROTIX.Controller.ManageQueue.EventMessageOrderIDs eventMES = (ZENROTIX.Controller.ManageQueue.EventMessageOrderIDs)inEvent;

            for (int i = 0; i < eventMES.Order_IDs.Count; i++)
            {
                tOrderData tmp_orderdata;
                OrderDataAcc.LoadOrderData(eventMES.Order_IDs[i], out tmp_orderdata);

                // If any order in the event is an FAD order whose media table end mark is
                // COMPLETION, the whole event is dropped and no entry is added, even for the other
                // orders.
                if ((tmp_orderdata.orderData.IsFAD) && (eEndMark.COMPLETION == tmp_orderdata.mediaTblEndMark))//20130124カメラ読み込み後に【0x28】【0x26】処理発行ケースあり
                {
                    // 【0x28】メディア出力指示要求受付
                    return;
                }
                // With CENetSetting.Info4 set, each loaded order's MediaOut_OrderIDs is given the
                // event's Order_IDs list.
                if (CENetSetting.Info4)//LABORATORYモード
                {
                    tmp_orderdata.orderData.EZiSClickInfo.MediaOut_OrderIDs = eventMES.Order_IDs;
                }
            }

            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT]EvtMsg.EVENT_3D31 received.");

            CWholeData_MEDIA_OUT_ITEM item = new CWholeData_MEDIA_OUT_ITEM();
            // Order_IDs, Order_No_Disps and mediaOutOnly are filled in step, so index i refers to
            // the same order in each. The event's Order_No_Disps must have at least as many items
            // as its Order_IDs.
            for (int i = 0; i < eventMES.Order_IDs.Count; ++i)
            {
                item.Order_IDs.Add(eventMES.Order_IDs[i]);
                item.Order_No_Disps.Add(eventMES.Order_No_Disps[i]);
                item.mediaOutOnly.Add(CheckMediaOutOnly(eventMES.Order_IDs[i], eMEDIA_OUT_ITEM_OUTPUT_TYPE.PLURAL_ORDERs));
            }
            item.outputType = eMEDIA_OUT_ITEM_OUTPUT_TYPE.PLURAL_ORDERs;//単体かそうじゃないか
            item.priority = eventMES.priority;

            // The entry is appended and SortMediaOutList then reorders the queue, so its final
            // position depends on the sort, not on arrival.
            wholeData.mediaOut.Add(item);
            SortMediaOutList(wholeData);
        }

        /// <summary>
        /// Queues one single-order entry, replacing any entry that already holds the order.
        /// </summary>
        private void addOrder(ref tWholeData wholeData, object inEvent)
        {
            ZENROTIX.Controller.ManageQueue.EventMessageOrderID eventMES = (ZENROTIX.Controller.ManageQueue.EventMessageOrderID)inEvent;

            tOrderData tmp_orderdata;
            OrderDataAcc.LoadOrderData(eventMES.Order_ID, out tmp_orderdata);
            if ((tmp_orderdata.orderData.IsFAD) &&
                (eEndMark.COMPLETION == tmp_orderdata.mediaTblEndMark))//20130124カメラ読み込み後に【0x28】【0x26】処理発行ケースあり
            {
                // Queueinとキャンセル操作が重複して、入るのは、無くてはいけないQueueInを消す方が簡単。
                // 【0x28】メディア出力指示要求受付
                return;
            }

            m_OrderLog.LogToMemory(3, "★[MEDIA_OUT_MANAGEMENT][" + eventMES.Order_No_Disp + "]EvtMsg.EVENT_3B39 receive");

            bool bisChangePriority = false;
            int iChangePriorityIndex = 0;

            // An order that still has an acqImage entry with Inp_I_Continuance_Flg set is not
            // queued yet; the method returns without touching mediaOut.
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                if (wholeData.acqImage[i].Order_ID == eventMES.Order_ID && wholeData.acqImage[i].Inp_I_Continuance_Flg)
                {
                    return;
                }
            }
            #region 優先順位変更対象検索
            // The loop does not stop at the first hit, so the last entry holding the order is the
            // one removed. The whole entry goes, including any other orders grouped with it.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (eventMES.Order_ID == wholeData.mediaOut[i].Order_IDs[j])//再処理対象である場合
                    {
                        bisChangePriority = true;
                        iChangePriorityIndex = i;
                    }
                }
            }
            if (bisChangePriority)
            {
                wholeData.mediaOut.RemoveAt(iChangePriorityIndex);
            }
            #endregion

            #region Listに優先順位を挿入
            // The new entry holds one order with its display number, the media-out-only check for
            // single output, and the event's priority.
            CWholeData_MEDIA_OUT_ITEM item = new CWholeData_MEDIA_OUT_ITEM();
            item.Order_IDs.Add(eventMES.Order_ID);
            item.mediaOutOnly.Add(CheckMediaOutOnly(eventMES.Order_ID, eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER));
            item.Order_No_Disps.Add(eventMES.Order_No_Disp);
            item.outputType = eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER;//単体かそうじゃないか
            item.priority = eventMES.priority;

            wholeData.mediaOut.Add(item);
            #endregion


            SortMediaOutList(wholeData);
        }

        #endregion
	}
}
