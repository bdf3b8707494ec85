/*
 * Runs the media-output management stage of the whole-order state machine and the clean-up steps
 * around it. wholeData.mediaOut holds output groups, each with an Order_IDs list and per-order
 * lists (Order_No_Disps, mediaOutOnly) that are read with the same index, and most helpers find an
 * order by scanning every group's Order_IDs. stateMachine_MEDIA_OUT_MANAGEMENT routes each message
 * by the state table at column 13. The end and abort paths queue one event per order in the
 * affected group, mark the group DELETE_STATE and then call SendMediaNo, which republishes the
 * orders still printing. ProcDelete strips one order from every working and result list and queues
 * its disk and database deletion, while ProcReorderFEP clears aborted jobs and announces the
 * cancellation.
 */
using System;
using System.Collections.Generic;

namespace ZENROTIX.Controller.ManageOrder
{
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.OutDeviceIf;
    using ZENROTIX.DB.manageOrder;
    using ZENROTIX.DB;
    using ZENROTIX.Controller.TALMEVEXImgIFCs;
    using System.IO;
    using System.Runtime.InteropServices;
    using ZENROTIX.Controller.ShortCut;
    using System.Xml.Serialization;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.COMMON;
    using ZENROTIX.OutImageCreate;

    public partial class WholeStateMachine
    {
        /// <summary>
        /// 判断订单是否只输出媒体
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="outType"></param>
        /// <returns></returns>
        private bool CheckMediaOutOnly(string Order_ID, eMEDIA_OUT_ITEM_OUTPUT_TYPE outType)
        {
            // Returns true when the order produces only media output: normal print and index print
            // are both OFF, and either no pricing-sheet setting exists or the first one is OFF.
            // For a SINGLE_ORDER group the label-index switch must also be OFF, while any other
            // output type skips that check. Example: print OFF, index OFF, pricing sheet OFF and a
            // single order with label index ON reaches the final return and gives false.
            PrintCH_Settings printCH_Settings = new PrintCH_Settings();
            m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printCH_Settings);

            if (printCH_Settings.m_FPrint_Setting.m_FOutPrintSw == (uint)eOnOff.OFF &&
               printCH_Settings.m_FIndex_Print_Setting.m_FOutIndexSw == (uint)eOnOff.OFF)
            {
                // An empty pricing-sheet list counts as no pricing sheet, and returning here keeps
                // the [0] access below from running on an empty list.
                if (printCH_Settings.m_VPricingSheetPrintSetting.Count == 0)
                {
                    return true;
                }

                if (printCH_Settings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.OFF)
                {
                    if (outType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER)
                    {
                        if (printCH_Settings.m_FOutput_Media_Setting.m_FLabelIndexSw == (uint)eOnOff.OFF)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }




        /// <summary>
        /// 媒体输出结束处理
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="Order_ID"></param>
        /// <param name="jobEndFlg">true:自动结束，false：强制结束</param>
        private void mediaOutEndProc(ref tWholeData wholeData, string Order_ID, bool jobEndFlg)
        {
            // Each group is searched for Order_ID. The break below only leaves the inner loop, so
            // an order that sits in several groups ends every such group. With jobEndFlg false the
            // group is found but nothing changes.
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == Order_ID)
                    {
                        if (jobEndFlg)
                        {
                            // ---------- 描述: 媒体输出END处理 ----------

                            // 发送EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS消息
                            for (int k = 0; k < wholeData.mediaOut[i].Order_IDs.Count; k++)
                            {
                                // Every order of the matched group is reported as ended, not only
                                // Order_ID, so ending one member of a plural group ends all its
                                // members. Order_No_Disps is read with the same index k and must
                                // be at least as long as Order_IDs.
                                EvtMsg messageID = EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS;

                                // 媒体输出END
                                EventMessageOrderID endJob = new EventMessageOrderID();
                                endJob.MessageID = messageID;
                                endJob.Order_ID = wholeData.mediaOut[i].Order_IDs[k];
                                m_Queue.EnqueueEvent(endJob);
                                m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.INFO, "★[MEDIA_OUT_MANAGEMENT][" + wholeData.mediaOut[i].Order_No_Disps[k]
                                        + "]m_Queue.EnqueueEvent(endJob) passed, endJob.MessageID==[EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS].");

                            }
                            // 自动媒体输出结束
                            wholeData.mediaOut[i].state = setMediaOutState(eWholeDataState.DELETE_STATE, wholeData.mediaOut[i]);
                            // The group is moved to DELETE_STATE before SendMediaNo runs, so the
                            // update is built from the new state; SendMediaNo lists only groups in
                            // printing or interrupt state.
                            SendMediaNo(wholeData);
                        }
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Returns true if any group containing strOrderId has SINGLE_ORDER output type. The scan
        /// does not stop at the first match, and an order found in no group gives false.
        /// </summary>
        private bool bIsSingleOrder(string strOrderId,
                                    ref tWholeData wholeData)
        {
            bool bIsSingleOrder = false;
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == strOrderId)
                    {
                        if (wholeData.mediaOut[i].outputType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER)
                        {
                            bIsSingleOrder = true;
                        }

                    }
                }
            }
            return (bIsSingleOrder);
        }

        /// <summary>
        /// Sets the out index to the group that contains strOrderId, or to -1 with a warning log
        /// when none does. The break only ends the inner loop, so when the order sits in several
        /// groups the last one wins: order "A" in groups 0 and 2 yields 2.
        /// </summary>
        private void iFindMediaOutInsideIndex(string strOrderId,
                                            ref tWholeData wholeData,
                                            out int iMediaOutInsideIndex)
        {
            iMediaOutInsideIndex = -1;
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == strOrderId)
                    {
                        iMediaOutInsideIndex = i;
                        break;
                    }

                }
            }
            if (iMediaOutInsideIndex == -1)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.WARN, string.Format("★[MEDIA_OUT_MANAGEMENT] iFindMediaOutInsideIndex() :  iMediaOutInsideIndex == -1 : strOrderId=[{0}]", strOrderId));
            }
        }

        /// <summary>
        /// Unlike the group search, this stops at the first listLabelIndexItem entry whose
        /// strOrderID matches, so the lowest index wins; -1 plus a warning log means no entry
        /// matched.
        /// </summary>
        private void iFindProcessingOrderIdIndex(string strOrderId,
                                            ref tWholeData wholeData,
                                            out int iProcessingOrderIdIndex)
        {
            iProcessingOrderIdIndex = -1;
            for (int i = 0; i < wholeData.listLabelIndexItem.Count; i++)
            {
                if (wholeData.listLabelIndexItem[i].strOrderID == strOrderId)
                {

                    iProcessingOrderIdIndex = i;
                    break;
                }
            }

            if (iProcessingOrderIdIndex == -1)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.WARN, string.Format("★[MEDIA_OUT_MANAGEMENT] iFindProcessingOrderIdIndex() : iProcessingOrderIdIndex == -1 : strOrderId=[{0}]", strOrderId));
            }
        }

        /// <summary>
        /// 媒体输出强制结束处理
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="Order_ID"></param>
        private void mediaOutEndProcDelete(ref tWholeData wholeData, string Order_ID, bool mediaWriteRes)
        {
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == Order_ID)
                    {
                        break;
                    }
                }
                // Every group that contains Order_ID is aborted with no further condition, unlike
                // mediaOutEndProc, which acts only when its end flag is true.
                for (int s = 0; s < wholeData.mediaOut[i].Order_IDs.Count; s++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[s] == Order_ID)
                    {

                        for (int k = 0; k < wholeData.mediaOut[i].Order_IDs.Count; k++)
                        {
                            // Each order of the group gets its own EVENT_ABORT_MEDIA.
                            // mediaWriteRes false marks them all eSEND_SCRIPT_FAIL and true marks
                            // them eWRITING_INTERFACE_SUCCESS, so one flag decides the result
                            // reported for the whole group.
                            EvtMsg messageID = EvtMsg.EVENT_ABORT_MEDIA;

                            // 强制媒体输出结束
                            EventMessageOrderID endJob = new EventMessageOrderID();
                            endJob.MessageID = messageID;
                            endJob.Order_ID = wholeData.mediaOut[i].Order_IDs[k];
                            if (mediaWriteRes == false)
                            {
                                endJob.MediaWriteResult = eMediaWriteResult.eSEND_SCRIPT_FAIL;
                            }
                            else
                            {
                                endJob.MediaWriteResult = eMediaWriteResult.eWRITING_INTERFACE_SUCCESS;
                            }
                            m_Queue.EnqueueEvent(endJob);
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.INFO, "★[MEDIA_OUT_MANAGEMENT][" + wholeData.mediaOut[i].Order_No_Disps[k]
                                    + "]m_Queue.EnqueueEvent(endJob) passed, endJob.MessageID==[EvtMsg.EVENT_ABORT_MEDIA].");
                        }

                        // As in the normal end path, the group is set to DELETE_STATE first and
                        // the media print update is sent after it; the break then moves on to the
                        // next group.
                        wholeData.mediaOut[i].state = setMediaOutState(eWholeDataState.DELETE_STATE, wholeData.mediaOut[i]);
                        SendMediaNo(wholeData);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 媒体输出订阅单结束处理 2
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="Order_ID"></param>
        private void mediaOutEndProc2(ref tWholeData wholeData,
                                        string Order_ID)
        {
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[j] == Order_ID)
                    {
                        break;
                    }
                }
                // A group is processed only once mediaOutRecieveCount has reached its order count.
                // With three orders in the group, a count of 2 does nothing and a count of 3 or
                // more proceeds.
                for (int k = 0; k < wholeData.mediaOut[i].Order_IDs.Count; k++)
                {
                    if (wholeData.mediaOut[i].Order_IDs[k] == Order_ID &&
                        wholeData.mediaOutRecieveCount >= wholeData.mediaOut[i].Order_IDs.Count)
                    {
                        // Only PLURAL_ORDERs groups start and end a device job here; for other
                        // types the match is found and the loop just breaks.
                        if (wholeData.mediaOut[i].outputType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.PLURAL_ORDERs)
                        {

                            // ---------- 描述: 媒体输出START ----------
                            tOrderData od;
                            // Job settings come from the order that triggered the call: its media
                            // repeat count becomes CopyNum, and its service name and
                            // composite-image flag go into the end job.
                            OrderDataAcc.LoadOrderData(Order_ID, out od);
                            //媒体输出START
                            OutDeviceIf.T_START_JOB t_start_job_ = new OutDeviceIf.T_START_JOB();

                            OutDeviceIf.T_MEDIA_END_JOB endJob;
                            endJob = new OutDeviceIf.T_MEDIA_END_JOB();
                            // The start job uses job ID 0 and the literal order ID "-" with
                            // label-index and index output disabled. The end job repeats ID 0 and
                            // "-", so the real order reaches the device only through FolderGuid.
                            t_start_job_.Job_ID = (uint)0;
                            t_start_job_.Order_ID = "-";
                            t_start_job_.CopyNum = (int)od.orderData.OutMediaRept;
                            t_start_job_.LabelIndexFlag = false;
                            t_start_job_.IndexFlag = false;
                            OutDeviceIf.E_RET_ERR eErrInfo1;

                            ((OutDeviceIf)m_OD4Pub).StartOutJob(t_start_job_, out eErrInfo1);

                            endJob.ServiceName = od.orderData.OutMediaServiceName;
                            endJob.uiJobID = (uint)0;
                            endJob.Order_No_Disp = "0";
                            endJob.Action = "FORCE";
                            endJob.Order_ID = "-";
                            endJob.SaveCompositeImage = od.orderData.SaveCompositeImage;
                            t_start_job_.IsTestPrint = false;
                            endJob.FolderGuid = Order_ID;

                            // StartOutJob always runs before EndOutJob in the same pass, and the
                            // end job carries Action "FORCE".
                            m_OD4Pub.EndOutJob(endJob, out eErrInfo1);
                        }
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// iMakeListMediaOutXml：将媒体输出XML文件与订单关联
        /// </summary>
        /// <param name="strFolderPath"></param>
        /// <param name="listLabelIndexItem"></param>
        /// <param name="iListCount"></param>
        private void iMakeListMediaOutXml(string strFolderPath,
                                        ref List<tWholeData_LABELINDEX_ITEM> listLabelIndexItem,
                                        out int iListCount)
        {
            // Pairs media-output XML files with label-index items. Each top-level file in
            // strFolderPath (GetFiles with no options) is parsed into a MediaOutOrder, and every
            // item whose strOrderID equals the file's strOrderNo receives that file's full path.
            DirectoryInfo subDir = new DirectoryInfo(strFolderPath);
            FileInfo[] subFileDi = subDir.GetFiles();

            m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.INFO, "★[MEDIA_OUT_MANAGEMENT]subFileDi.Length==[" + subFileDi.Length + "].");

            OutDeviceRenveRex.MediaOutOrder mediaOutOrder;
            for (int i = 0; i < subFileDi.Length; i++)
            {
                // If two files carry the same strOrderNo, the file handled later overwrites the
                // path. Items with no matching file keep whatever path they already held.
                XmlAccess.XMLFile2Struct(
                    subFileDi[i].FullName,
                    out mediaOutOrder);
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.INFO,
                                       "★[MEDIA_OUT_MANAGEMENT]listLabelIndexItem.Count==["
                                        + listLabelIndexItem.Count
                                        + "].");
                for (int j = 0; j < listLabelIndexItem.Count; j++)
                {
                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.INFO,
                                           "★[MEDIA_OUT_MANAGEMENT]["
                                            + listLabelIndexItem[j].Order_No_Disp
                                            + "]listLabelIndexItem[j].strOrderID==["
                                            + listLabelIndexItem[j].strOrderID
                                            + "], mediaOutOrder.strOrderNo==["
                                            + mediaOutOrder.strOrderNo
                                            + "].");
                    if (listLabelIndexItem[j].strOrderID == mediaOutOrder.strOrderNo)
                    {

                        listLabelIndexItem[j].strMediaOutXmlFilePath = subFileDi[i].FullName;
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.INFO,
                                               "★[MEDIA_OUT_MANAGEMENT]["
                                                + listLabelIndexItem[j].Order_No_Disp
                                                + "]listLabelIndexItem[j].strMediaOutXmlFilePath==["
                                                + listLabelIndexItem[j].strMediaOutXmlFilePath
                                                + "]"
                                                );

                    }

                }
            }
            // iListCount is the number of files in the folder, not the number of matched items. An
            // empty folder gives 0 and leaves every path untouched.
            iListCount = subFileDi.Length;

        }

        /// <summary>
        /// bCheckLabelindexSwInMediaOut
        /// </summary>
        /// <param name="strOrderId"></param>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        private bool bCheckLabelindexSwInMediaOut(string strOrderId,
                                                tWholeData wholeData)
        {
            // Returns true if any order in the group holding strOrderId has its index-output
            // switch on. The group is the one iFindMediaOutInsideIndex picks, which is the last
            // matching group; an order that is in no group gives false.
            bool bFlag = false;

            int iMediaOutInsideIndex = -1;

            iFindMediaOutInsideIndex(strOrderId,
                                    ref wholeData,
                                    out iMediaOutInsideIndex);
            if (iMediaOutInsideIndex >= 0)
            {
                for (int i = 0; i < wholeData.mediaOut[iMediaOutInsideIndex].Order_IDs.Count; i++)
                {
                    if (IsOutIndexSw(wholeData.mediaOut[iMediaOutInsideIndex].Order_IDs[i]) == true)
                    {
                        bFlag = true;
                    }
                }


            }
            return (bFlag);
        }



        //★STATE_MACHINE [媒体输出管理]
        private void stateMachine_MEDIA_OUT_MANAGEMENT(EvtMsg messageID, object inEvent, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            // Nothing is handled unless the level-2 state for column 13 is
            // MEDIA_OUT_MANAGEMENT_LOOP. Each event checked next is handled in any substate and
            // returns at once; only the remaining events fall through to the substate switch.
            eWholeState eSt = state[2, 13];
            if (eSt != eWholeState.MEDIA_OUT_MANAGEMENT_LOOP)
            {
                return;
            }

            if (messageID == EvtMsg.EVENT_MEDIA_FIX)
            {
                addOrders(ref wholeData, inEvent);
                return;
            }
            else if (messageID == EvtMsg.EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT)     // 2007/05/14
            {
                procEVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT(inEvent, wholeData);      // 2007/05/14
                return;
            }
            else if (messageID == EvtMsg.EVENT_MEDIA_MOVE)                          // 2007/05/14
            {
                // EVENT_MEDIA_MOVE uses the same handler as EVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT.
                procEVENT_MEDIA_MOVE_IN_PROCESS_TO_RESULT(inEvent, wholeData);      // 2007/05/14
                return;
            }
            // PND363-1532 Increase priority of Media Order
            else if (messageID == EvtMsg.EVENT_AUTO_MEDIA_MOVE_INTERRUPT)
            {
                // The interrupt event is added through addOrder, not through the addOrders used
                // for EVENT_MEDIA_FIX.
                addOrder(ref wholeData, inEvent);
                return;
            }
            else if (messageID == EvtMsg.EVENT_CHANGE_HIGHPRIORITY)
            {
                changeHighpriority(ref wholeData, inEvent);
                return;
            }
            else if (messageID == EvtMsg.EVENT_3D12)
            {
                //PND363-1573 ORM papersize timeout and
                SortMediaOutList(wholeData);
                // EVENT_3D12 and EVENT_3D22 both re-sort the group list, which also republishes
                // the media print update at its end.
                return;
            }
            else if (messageID == EvtMsg.EVENT_3D22)
            {
                //PND363-1574 ORM papersize timeout and pricingsheetonly
                SortMediaOutList(wholeData);
                return;
            }
            else if (messageID == EvtMsg.EVENT_3D39)
            {
                //PND363-1589 Media print number drop when SortMediaOutList
                for (int i = 0; i < wholeData.mediaOut.Count; i++)
                {
                    // EVENT_3D39 sends the media print update at most once, and only when at least
                    // one PLURAL_ORDERs group exists; with no plural group nothing is sent.
                    if (wholeData.mediaOut[i].outputType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.PLURAL_ORDERs)
                    {
                        SendMediaNo(wholeData);
                        return;
                    }
                }
                return;
            }
            else if (messageID == EvtMsg.EVENT_3B30)
            {
                // EVENT_3B30 removes the order only from groups in MEDIA_PRINTING_STATE; groups in
                // other states keep it. Any group whose Order_IDs is empty when reached is
                // removed, and the break after that removal ends the scan at that group.
                EventMessageInpIReason pDel = (EventMessageInpIReason)inEvent;
                for (int i = 0; i < wholeData.mediaOut.Count; i++)
                {
                    for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                    {
                        if (wholeData.mediaOut[i].Order_IDs[j] == pDel.Order_ID && wholeData.mediaOut[i].state == eWholeDataState.MEDIA_PRINTING_STATE)
                        {
                            wholeData.mediaOut[i].Order_IDs.RemoveAt(j);
                            break;
                        }
                    }
                    if (wholeData.mediaOut[i].Order_IDs.Count == 0)
                    {
                        wholeData.mediaOut.RemoveAt(i);
                        break;
                    }
                }
                // Every acquired-image entry of the same order gets Inp_I_Continuance_Flg set,
                // whatever happened to the groups.
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    if (wholeData.acqImage[i].Order_ID == pDel.Order_ID)
                    {
                        wholeData.acqImage[i].Inp_I_Continuance_Flg = true;
                    }
                }
                return;
            }

            // Remaining events depend on the level-3 state. In LOOP_STOP only EVENT_3B08 and
            // EVENT_3B31 are handled, and in PROCESSING the level-4 state picks between the
            // writing and completed handlers; any other combination is ignored.
            switch (state[3, 13])
            {
                case eWholeState.MEDIA_OUT_MANAGEMENT_LOOP_STOP:
                    {
                        switch (messageID)
                        {
                            case EvtMsg.EVENT_3B08:
                                //媒体输出_管理无限回路接收消息
                                if (procTIMEOUT_MEDIA_MANAGE(ref wholeData))
                                {
                                    return;
                                }
                                break;
                            // In the stopped loop EVENT_3B31 goes to procEVENT_3B31_ex, while in
                            // the writing substate the same event goes to procEVENT_3B31.
                            case EvtMsg.EVENT_3B31:
                                //媒体输出_管理无限回路接收消息
                                procEVENT_3B31_ex(inEvent, ref wholeData, ref screenEvent);
                                break;
                        }
                    }
                    break;

                case eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING:
                    {
                        switch (state[4, 13])
                        {
                            // While writing, EVENT_3B32 is the only handler whose return value
                            // replaces wholeData as a whole; EVENT_3B3B and EVENT_3B31 update it
                            // through ref.
                            case eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING_WRITING:
                                {
                                    //★ 写入
                                    if (messageID == EvtMsg.EVENT_3B32)
                                    {
                                        //★ 输出 I/F 结果接收消息
                                        wholeData = procEVENT_3B32(inEvent, wholeData);
                                    }
                                    else if (messageID == EvtMsg.EVENT_3B3B)
                                    {
                                        //★ 磁盘操作更新
                                        procEVENT_3B3B(inEvent, ref wholeData);
                                    }
                                    else if (messageID == EvtMsg.EVENT_3B31)
                                    {
                                        //媒体输出_进行中操作更新
                                        procEVENT_3B31(inEvent, ref wholeData, ref screenEvent);
                                    }
                                }
                                break;

                            // In the completed substate only EVENT_39FC is acted on.
                            case eWholeState.MEDIA_OUT_MANAGEMENT_PROCESSING_COMPLETED:
                                //★ 已完成
                                if (messageID == EvtMsg.EVENT_39FC)
                                {
                                    //★ 操作
                                    procEVENT_39FC(inEvent, ref wholeData);
                                }
                                break;

                            default:
                                break;
                        }

                    }
                    break;

                default:
                    break;
            }
            return;
        }


        /// <summary>
        /// 队列排序
        /// </summary>
        /// <param name="wholeData"></param>
        private void SortMediaOutList(tWholeData wholeData)
        {
            // Moves printing groups to the back of mediaOut in the order their orders appear in
            // acqImage. For each acquired-image order, the first MEDIA_PRINTING_STATE group
            // containing it is taken out and collected, and the collected groups are then
            // appended, so all other groups keep their relative order at the front. Example:
            // mediaOut [A printing with order 2, B not printing, C printing with order 1] and
            // acqImage [1, 2] becomes [B, C, A].
            List<CWholeData_MEDIA_OUT_ITEM> mediaOutList = new List<CWholeData_MEDIA_OUT_ITEM>();
            for (int s = 0; s < wholeData.acqImage.Count; s++)
            {
                bool bbreak = false;
                for (int i = 0; i < wholeData.mediaOut.Count; i++)
                {
                    if (wholeData.mediaOut[i].state == eWholeDataState.MEDIA_PRINTING_STATE)
                    {
                        for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                        {
                            if (wholeData.acqImage[s].Order_ID == wholeData.mediaOut[i].Order_IDs[j])
                            {
                                mediaOutList.Add(wholeData.mediaOut[i]);
                                // The removal shifts later groups down, so bbreak stops both loops
                                // at once and the next acquired-image order starts a new scan from
                                // index 0. A group already moved is no longer in mediaOut and
                                // cannot be collected twice.
                                wholeData.mediaOut.RemoveAt(i);
                                bbreak = true;
                                break;
                            }
                        }
                    }
                    if (bbreak)
                    {
                        break;
                    }
                }
            }
            for (int s = 0; s < mediaOutList.Count; s++)
            {
                wholeData.mediaOut.Add(mediaOutList[s]);
            }
            // The print update is sent after the list is rebuilt, so its order IDs follow the new
            // group order.
            SendMediaNo(wholeData);
        }


        /// <summary>
        /// 发送媒体印跡通知
        /// </summary>
        /// <param name="wholeData"></param>
        private void SendMediaNo(tWholeData wholeData)
        {
            // Builds one EVENT_SEND_MEDIA_PRINT_UPDATE listing the orders of printing or
            // interrupted groups in mediaOut order, each with IsExpress false. The event is queued
            // even when the list ends up empty.
            Event_PRINT_NO_UPDATE printNoUpdateEvt = new Event_PRINT_NO_UPDATE();
            printNoUpdateEvt.MessageID = EvtMsg.EVENT_SEND_MEDIA_PRINT_UPDATE;
            printNoUpdateEvt.Order_IDs = new List<string>();
            printNoUpdateEvt.IsExpress = new List<bool>();
            printNoUpdateEvt.IsPrint = false;
            for (int n = 0; n < wholeData.mediaOut.Count; n++)
            {
                if (wholeData.mediaOut[n].state == eWholeDataState.MEDIA_PRINTING_STATE || 
                    wholeData.mediaOut[n].state == eWholeDataState.MEDIA_PRINTING_INTERRUPT)
                {
                    bool IsSingleMediaOrder = true;
                    
                    //PND363-1766 sending count 2 when output media three orders
                    if (wholeData.mediaOut[n].outputType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.PLURAL_ORDERs)
                    {
                        // A PLURAL_ORDERs group is left out while any member loads with
                        // judgeTblEndMark INCOMPLETE. A member whose order data fails to load does
                        // not block the group.
                        for (int j = 0; j < wholeData.mediaOut[n].Order_IDs.Count; j++)
                        {
                            tOrderData od;
                            if (OrderDataAcc.LoadOrderData(wholeData.mediaOut[n].Order_IDs[j], out od) && od.judgeTblEndMark == eEndMark.INCOMPLETE)
                            {
                                IsSingleMediaOrder = false;
                                break;
                            }
                        }
                    }

                    if (IsSingleMediaOrder == true)
                    {
                        if (wholeData.mediaOut[n].Order_IDs.Count > 0)
                        {
                            List<string> orderIDs = new List<string>();
                            List<bool> isEx = new List<bool>();
                            // Only orders whose mediaOutOnly flag is true are listed, and
                            // mediaOutOnly is read with the same index as Order_IDs. This loop
                            // walks backwards and the copy below walks backwards again, so the
                            // final order matches the group: Order_IDs [a, b, c] with flags [true,
                            // false, true] collects [c, a] and adds a, then c.
                            for (int j = wholeData.mediaOut[n].Order_IDs.Count - 1; j >= 0; j--)
                            {
                                if (wholeData.mediaOut[n].mediaOutOnly[j])
                                {
                                    orderIDs.Add(wholeData.mediaOut[n].Order_IDs[j]);
                                    isEx.Add(false);
                                }
                            }
                            if (orderIDs.Count > 0)
                            {
                                for (int j = orderIDs.Count - 1; j >= 0; j--)
                                {
                                    printNoUpdateEvt.Order_IDs.Add(orderIDs[j]);
                                    printNoUpdateEvt.IsExpress.Add(isEx[j]);
                                }
                            }
                        }
                    }
                }
            }
            m_Queue.EnqueueEvent(printNoUpdateEvt);
        }



        /// <summary>
        /// Removes the order from each of the ten working and result lists, taking only the first
        /// matching entry of each. Acquired-image entries, working and result, are passed to
        /// CTemplateChecker.DeleteOrder before removal. Disk deletion is always queued, but the
        /// database deletion and every step after it can be skipped by the EZLab check below.
        /// </summary>
        private void ProcDelete(string Order_ID, string Order_No_Disp, ref tWholeData wholeData, ref List<object> screenEvent)
        {
            int i;
            for (i = 0; i < wholeData.acqImage.Count; i++)
            {
                if (wholeData.acqImage[i].Order_ID == Order_ID)
                {
                    CTemplateChecker.DeleteOrder(wholeData.acqImage[i]);
                    wholeData.acqImage.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].Order_ID == Order_ID)
                {
                    wholeData.judge.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.printOutImage.Count; i++)
            {
                if (wholeData.printOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.printOutImage.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.print.Count; i++)
            {
                if (wholeData.print[i].Order_ID == Order_ID)
                {
                    wholeData.print.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.mediaOutImage.Count; i++)
            {
                if (wholeData.mediaOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.mediaOutImage.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.ResultAcqImage.Count; i++)
            {
                if (wholeData.ResultAcqImage[i].Order_ID == Order_ID)
                {
                    CTemplateChecker.DeleteOrder(wholeData.ResultAcqImage[i]);
                    wholeData.ResultAcqImage.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.ResultJudge.Count; i++)
            {
                if (wholeData.ResultJudge[i].Order_ID == Order_ID)
                {
                    wholeData.ResultJudge.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.ResultPrintOutImage.Count; i++)
            {
                if (wholeData.ResultPrintOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.ResultPrintOutImage.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.ResultPrint.Count; i++)
            {
                if (wholeData.ResultPrint[i].Order_ID == Order_ID)
                {
                    wholeData.ResultPrint.RemoveAt(i);
                    break;
                }
            }
            for (i = 0; i < wholeData.ResultMediaOutImage.Count; i++)
            {
                if (wholeData.ResultMediaOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.ResultMediaOutImage.RemoveAt(i);
                    break;
                }
            }
            COrderProcDeleteOrderDB dbDelete = new COrderProcDeleteOrderDB();
            COrderProceDeleteOrder diskDel = new COrderProceDeleteOrder();
            dbDelete.Order_ID = Order_ID;
            diskDel.Order_ID = Order_ID;
            m_orderSubThread.EnqueueEvent(diskDel, false);

            // In EZLab mode with images not saved in the controller, an order with its pricing
            // sheet ON that still waits in PrintWaitForRelease without a completed
            // price-sheet-only mark returns here. Its database deletion, saveWholeData, the screen
            // message, the m_processingOrderAsc removal and the log are then skipped, although its
            // list entries are already gone and disk deletion is queued. The count checks guard
            // both [0] accesses.
            if (RunningMode.IsEZLabMode() && 0 < CCommonConfigXml.configXml.m_VEZLab_Settings.Count
                && CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FbSaveImgInCtl == (uint)eEZLabImageSaveOperation.NotSave)
            {
                PrintCH_Settings printCH_Setting = new PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printCH_Setting);
                if (0 < printCH_Setting.m_VPricingSheetPrintSetting.Count &&
                    printCH_Setting.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON)
                {
                    tOrderData orderData;
                    if (OrderDataAcc.LoadOrderData(Order_ID, out orderData) &&
                        orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PrintWaitForRelease &&
                        orderData.PriceSheetOnlyEndMark != eEndMark.COMPLETION)
                    {
                        return;
                    }
                }
            }
            // The database delete is queued with flag true and the disk delete with false; what
            // that flag means is decided by m_orderSubThread.
            m_orderSubThread.EnqueueEvent(dbDelete, true);


            // wholeData is saved only after the lists are cleared, so the saved data no longer
            // holds the order.
            saveWholeData(wholeData);
            OpeScreenOrderID scrMessage = new OpeScreenOrderID();
            scrMessage.messageID = eOpeScrnMessage.MSSG_ID_0011_3080;
            scrMessage.Order_ID = Order_ID;
            screenEvent.Add(scrMessage);
            // Only the first m_processingOrderAsc entry for the order is removed.
            for (int j = 0; j < m_processingOrderAsc.Count; ++j)
            {
                if (m_processingOrderAsc[j].Order_ID == Order_ID)
                {
                    m_processingOrderAsc.RemoveAt(j);
                    break;
                }
            }
            m_OrderLog.LogToMemory(CTalmevexLogCommon2.eVERBOS_LEVEL.DBG,
                    string.Format("[{0}]ProcDelete()  SEND MESSAGE_0x0011", Order_No_Disp));
        }

        /// <summary>
        /// Clears abort state for the order in the image creator, the output device, the image
        /// interface and, in EZLab mode, the EZLab device. It then queues
        /// EVENT_JOB_CANCEL_SUCCESS_ORDER_PAGE before EVENT_JOB_CANCEL_SUCCESS and adds a screen
        /// item update plus a screen-wide message.
        /// </summary>
        private void ProcReorderFEP(string Order_ID, string Order_No_Disp, ref List<object> screenEvent)
        {
            m_outImageCreate.AbortClear(Order_ID);
            m_OD4P.AbortClear(Order_ID);
            m_TalmevexImgIfCs.AbortCorrectImgClear(Order_ID, Order_No_Disp);
            if (RunningMode.IsEZLabMode())
            {
                m_OD4EZLab.AbortClear(Order_ID);
            }
            OpeScreenOrderItemEvent scr = new OpeScreenOrderItemEvent();
            scr.messageID = eOpeScrnMessage.MSSG_ID_0022_3110;
            scr.updateFlg = true;
            scr.item.Order_ID = Order_ID;
            EventMessageOrderID evt = new EventMessageOrderID(), evtM = new EventMessageOrderID();
            evt.MessageID = EvtMsg.EVENT_JOB_CANCEL_SUCCESS_ORDER_PAGE;
            evtM.MessageID = EvtMsg.EVENT_JOB_CANCEL_SUCCESS;
            evt.Order_ID = Order_ID;
            evtM.Order_ID = Order_ID;
            m_Queue.EnqueueEvent(evt);
            m_Queue.EnqueueEvent(evtM);
            screenEvent.Add(scr);
            OpeScreenMessageOnly scrAll = new OpeScreenMessageOnly();
            scrAll.messageID = eOpeScrnMessage.MSSG_ID_000D_3123;
            screenEvent.Add(scrAll);

            // The rest runs only when everything is stopped and no order is in process. Because of
            // &&, the head-key check is made only when CRegAcc.IsActivate() is false; a non-zero
            // result takes the attention path, and otherwise the else branch queues EVENT_3B0A.
            if (m_opeScrnVal.AllStop && m_opeScrnVal.opeScrnData.orderInProcess.Count == 0)
            {
                if(!CRegAcc.IsActivate() && talmevexCore2_CheckHeadKey(0, PRICESHEET_TRY_TIMEOUT, (int)eHeadKeyType.CHECK_PRIECESHEET_AUTH) != 0)
                {
                    // The display flag keeps a second caller from showing the attention while one
                    // is already waiting. WaitOne blocks this thread until the semaphore is
                    // signaled, after which the flag is cleared and the method returns without
                    // queuing EVENT_3B0A. If the flag is already set, the method ends, also
                    // without the event.
                    if (!commonGlobal.ErrAttn15001SemaphoreDispFlg)
                    {
                        CtrlCommon.DispErrorAttention((int)eErrCode.ERR_15001_ATTN, (int)eServiceUnit.NET);
                        commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
                        commonGlobal.ErrAttn15001Semaphore.WaitOne();
                        commonGlobal.ErrAttn15001SemaphoreDispFlg = false;
                        return;
                    }
                }
                else { 
                    // The ERR_10011 attention is shown only when no shortcut is running;
                    // EVENT_3B0A is queued either way.
                    if (!CShortCutCtrl.IsShortCutRunning)
                    {
                        CtrlCommon.DispErrorAttention((int)eErrCode.ERR_10011_NET_SHORTCUT_ORDER_RUNNING_CAN_NOT_STOP, 0);
                    }
                    EventMessage evth = new EventMessage();
                    evth.MessageID = EvtMsg.EVENT_3B0A;
                    m_Queue.EnqueueEvent(evth);
                }
            }
        }
    }
}
