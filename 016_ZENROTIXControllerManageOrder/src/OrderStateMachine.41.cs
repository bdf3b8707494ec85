using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZENROTIX.DB;
using System.Text;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common.XMLACC;
using System.IO;
using ZENROTIX.Controller.OperationScreen;
using System.Xml.Serialization;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.ShortCut;
using System.Windows.Forms;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        public XMLACC.IPC_4302 m_data4302 = new XMLACC.IPC_4302();
        private Encoding SjisEnc = Encoding.GetEncoding("Shift_JIS");

        // T_SP_ADJUEST は ZENROTIX.OutImageCreate.Collect.T_SP_ADJUEST を使う（OrderStateMachine.29.cs）
#if false
        // だいだい調整用ストアドプロシージャ返り値用構造体
        public struct T_SP_ADJUEST
        {
            public int Degree;
            public int ZoomSize;
        }
#endif

        // ＩＸ作成ＤＬのＣＶＰラインに出力する文字数を
        // 返すための構造体
        public struct CharCount
        {
            public int lpCntLine1;
            public int lpCntLine2;
        }

        // IX作成ＤＬのＩＸ作成部への入り口引数
        [StructLayout(LayoutKind.Sequential)]
        public struct T_IXCREATECVP_ARG
        {
            public string szIxMagDatPath; // 倍率データファイルパス
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 120)] // 120byte
            public byte[] bCvpLine1;		// CVP ライン１
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 120)]
            public byte[] bCvpLine2;		// CVP ライン２
            public int nKomaNo;			// コマNo
            public int nKomaCode;			// カードＣレギュラーＦコード
            public bool btyp2;				// type2サービスカードFセット(true)
            public bool bIxGrp1;			// 倍率小数点設定　１１：１１倍，１２：１２倍
            public bool bIxGrp2;			// の設定
            public bool bDate;				// インデックスの編集枠付きのカードFセット(true)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public UInt16[] usLabId;		// ラボNo
            public bool bCR;				// 読みとり状態F
        }

        public struct CVPTbl
        {
            public string SPName;
            public bool NormalFilm;
            public bool NormalMedia;
            public bool AlbumPrint;
            public bool PackageFilm;
            public bool PackageMedia;
            public bool EditPrint;
            public bool IndexPrint;
        }

        public enum Type135F : int
        {
            ColorNega,
            ColorPosi,
            MonoNega,
            MonoPosi,
        }

        public class CVPOtherData
        {
            [XmlElement("SrcHostName")]
            public List<string> SrcHostName;
            [XmlElement("PrintMenuNo")]
            public List<int> PrintMenuNo;
            public uint OrderType;
            public string referenceNo; // 特定のクーポンによる値引きの対応

            public CVPOtherData()
            {
                SrcHostName = new List<string>();
                PrintMenuNo = new List<int>();
            }
        }

        public class CroppingCoordinateCalcParam
        {
            public bool IsNormalPrt;
            public uint PrintNo;
            public bool IsMicroRotate;
            public uint Piece_ID;
        }

        public OrderStateMachine(ManageQueueBuffer QueueBuffer,
                                 ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs talmevexImgIfCs,
                                 ref OutDevice4TalmevexPrinter OD4P,
                                 ZENROTIX.OutImageCreate.OutImageCreate outImageCreate,
                                 ref OutDeviceRenveRex OD4Pub,
                                 ZENROTIX.COMMON.LOG.CTalmevexLogCommon2 OrderLog,
                                 ZENROTIX.DB.manageOrder.manageOrderData manageOrderData,
                                 ref ZENROTIX.DB.manageTotalData.manageTotalData manageTotalData,
                                 OutDevice4EZLab OD4EZLab,
                                 OutDevice4EZSM OD4EZSM,
                                 Process InpcProcess,
                                 ManageOrderProc orderSubThread,
                                 ZENROTIX.DB.manageEZiSClickData.manageEZiSClickData ManageEZiSClickData,
                                 proOperationFrm proOpeFrm)
        {
            m_Queue = QueueBuffer;
            m_TalmevexImgIfCs = talmevexImgIfCs;
            m_OD4P = OD4P;
            m_outImageCreate = outImageCreate;
            m_OD4Pub = OD4Pub;
            m_OrderLog = OrderLog;
            m_ManageOrderData = manageOrderData;
            m_OD4EZLab = OD4EZLab;
            m_OD4EZSM = OD4EZSM;
            m_manageTotalData = manageTotalData;
            m_InpcProcess = InpcProcess;
            m_orderSubThread = orderSubThread;
            m_dbFunc = new ZENROTIX.DB.OperationScreenData.OperationScreenData();
            m_manageEZiSClickData = ManageEZiSClickData;
            m_proOpeFrm = proOpeFrm;
        }

        /// <summary>
        /// 取込状態データの通知予定記憶情報
        /// </summary>
        private void setCancelXml(tOrderData orderData)
        {
            try
            {
                if (orderData.orderData.inpIInfo.IsSetTmpCancelXml)
                {
                    return;
                }

                // A TmpCancel.xml is written only while the exchange folder exists and holds none
                // of Complete.xml, TmpCancel.xml or Cancel.xml, so a finished or already-cancelled
                // order never gets a second marker and an existing one is never overwritten.
                if ((System.IO.Directory.Exists(orderData.orderData.NHF_Plus_Folder))
                    && (!System.IO.File.Exists(orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + "Complete.xml"))
                    && (!System.IO.File.Exists(orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + @"TmpCancel.xml"))
                    && (!System.IO.File.Exists(orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + "Cancel.xml"))
                    )
                {
                    XMLACC.NHF_Plus_Cancel cancel = new XMLACC.NHF_Plus_Cancel();
                    cancel.m_FCancel_Kind = 1;  //正常
                    cancel.m_FDelete_Folder = 1;    //削除対象
                    cancel.m_FVersion = 1;  //引取カルテ通番Var1
                    XmlAccess.XMLStruct2File(
                        cancel,
                        orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + @"TmpCancel.xml"
                        );

                    // Log level 2 keeps this line next to other order milestones; the order number
                    // goes first in brackets to match the log format of changeState.
                    m_OrderLog.LogToMemory(2, string.Format("[{2}]setCancelXml({0}) : {1}を置いた",
                        @"TmpCancel.xml",
                        orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + @"TmpCancel.xml",
                        orderData.orderData.Order_No_Disp
                    ));

                    // The cancel notification is queued only after the marker file was written, so
                    // whatever handles it can count on TmpCancel.xml being present.
                    EventMessageOrderID pMessage = new EventMessageOrderID();
                    pMessage.MessageID = EvtMsg.SYSTEM_ORDER_CANCEL_NOTIFY;
                    pMessage.Order_ID = orderData.orderData.Order_ID;
                    m_Queue.EnqueueEvent(pMessage);
                }

                // The flag is set even when no file was written, so a later call returns at once
                // and never rechecks the folder; it is not set when an exception is thrown, so a
                // failed attempt is tried again on the next call.
                orderData.orderData.inpIInfo.IsSetTmpCancelXml = true;
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, "setCancelXml() : " + ex.Message + " : " + ex.GetType());

                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// 取込状異常通知情報の通知予定記憶情報
        /// </summary>
        private void setCancel_I_Xml(tOrderData orderData)
        {
            try
            {
                // Unlike setCancelXml, this has no once-only flag and does not look at Cancel.xml
                // or TmpCancel.xml; it skips only when Complete.xml or TmpCancel_I.xml already
                // exists, so each call before the file exists adds a marker.
                if ((System.IO.Directory.Exists(orderData.orderData.NHF_Plus_Folder))
                    && (!System.IO.File.Exists(orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + "Complete.xml"))
                    && (!System.IO.File.Exists(orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + @"TmpCancel_I.xml"))
                    )
                {
                    XMLACC.NHF_Plus_Cancel cancel = new XMLACC.NHF_Plus_Cancel();
                    cancel.m_FCancel_Kind = 1;  //正常
                    cancel.m_FDelete_Folder = 1;    //削除対象
                    cancel.m_FVersion = 1;  //引取カルテ通番Var1
                    // The frame number the cancel request named is kept in the marker, so the
                    // reader knows at which frame acquisition was stopped.
                    cancel.m_VInpCancel_ReqFrameNo.Add((uint)orderData.orderData.inpIInfo.InpCancel_ReqFrameNo);

                    // A failure while building the log text is caught here so that it cannot stop
                    // the marker file below from being written.
                    try
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[{0}]setCancel_I_Xml() : {1}を置いた : InpCancel_ReqFrameNo = {2}",
                            orderData.orderData.Order_No_Disp,
                            orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + @"TmpCancel_I.xml",
                            orderData.orderData.inpIInfo.InpCancel_ReqFrameNo.ToString()
                        ));
                    }
                    catch (Exception ex)
                    {
                        m_OrderLog.LogToMemory(0, string.Format("Exception : {0} : {1}",
                            ex.Message,
                            ex.GetType().ToString()
                        ));
                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    }

                    XmlAccess.XMLStruct2File(
                        cancel,
                        orderData.orderData.NHF_Plus_Folder + System.IO.Path.DirectorySeparatorChar + @"TmpCancel_I.xml"
                        );
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, "setCancel_I_Xml() : " + ex.Message + " : " + ex.GetType());

                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        private void stateMachine_JUDGE(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, ref tWholeData wholeData)
        {
            // Any detected order is acknowledged with MANAGE_ANC_COMPLETE whatever judge substate
            // it is in.
            if (messageID == EvtMsg.MANAGEORDER_DETECT_ORDER)
            {
                EventMessage pEvent = new EventMessage();
                pEvent.MessageID = EvtMsg.MANAGE_ANC_COMPLETE;
                m_Queue.EnqueueEvent(pEvent);
            }

            if (messageID == EvtMsg.MANAGEORDER_MEDIA_FINISHED)
            {
                // In JUDGE_PARAM no acknowledgement is queued, because judge parameters are still
                // to be set; every other substate acknowledges media completion.
                switch (orderData.state02[1])
                {
                    case eOrderState.JUDGE_PARAM:
                        {
                            // 何もせず、フルキャン初期頒布後のジャッジパラメータ設定
                        }
                        break;
                    case eOrderState.JUDGE_WAIT_RESPONSE:
                        {
                            EventMessage pEvent = new EventMessage();
                            pEvent.MessageID = EvtMsg.MANAGE_ANC_COMPLETE;
                            m_Queue.EnqueueEvent(pEvent);
                        }
                        break;
                    default:
                        {
                            EventMessage pEvent = new EventMessage();
                            pEvent.MessageID = EvtMsg.MANAGE_ANC_COMPLETE;
                            m_Queue.EnqueueEvent(pEvent);
                        }
                        break;
                }
            }

            if (messageID == EvtMsg.MANAGEORDER_ORDER_CHANGE)
            {
                // A second exception for an order already in JUDGE_ERROR returns early, so the
                // abort request and the whole-state change are never sent twice.
                if (orderData.state02[1] == eOrderState.JUDGE_ERROR)
                {
                    //既にエラーなら、二度目の例外無視
                    return;
                }

                m_OrderLog.LogToMemory(3, string.Format("[{0}]例外発生によりジャッジ中断要求", orderData.orderData.Order_No_Disp));

                if (CancelJudge(orderData))
                {
                    // キャンセル成功
                    // ジャッジ送信済みの場合は、ジャッジ中断
                    if (!((orderData.state03[1] == eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING) ||
                        (orderData.state03[1] == eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING)))
                    {
                        // ジャッジ中断の場合に撮影を外れた場合ジャッジ中断を送信しない
                        // ・同じコマでのリトライを行う際に、ジャッジ送信前であればこの機能を使っても、
                        // 　ジャッジ処理がキャンセルされ、リトライが可能。
                        // ・すでにジャッジパラメータを送信したならば、
                        // 　ジャッジ処理がキャンセルされても取り込まれてしまう可能性があるため、
                        // 　ジャッジ中断を送信する処理を入れている。
                        orderData.waitDeletePRM = eDeleteResult.SEND_ABORT_REQ;
                        sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1, 0), IPC_ID_3402, orderData.orderData.Order_No_Disp);
                        orderData.judgeOrderFixSendFlg = false;
                    }
                }

                // The order enters JUDGE_ERROR whether or not CancelJudge succeeded.
                changeState(2, 1, eOrderState.JUDGE_ERROR, ref orderData);

                changeWholeState(EvtMsg.MANAGEORDER_JUDGE_ERROR, orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.WINDOW_DISPLAY);
            }

            if (messageID == EvtMsg.MANAGEORDER_NHF_PLUS_OUTPUT_I)
            {
                EventMessageInpIReason nhfIReason = (EventMessageInpIReason)inEvent;

                orderData.dispData.m_bMediaFinished = true;
                // Both flags are set before branching, so the order counts as having received the
                // report and as media-finished in both branches.
                orderData.orderData.inpIInfo.IsInpRcvIFlg = true;

                if (nhfIReason.IsProc)
                {
                    // 処理確認依頼：確認結果のみ送信し、無視する。
                    orderData.orderData.inpIInfo.IsInpIFlg = false;

                    EventMessageOrderID sendMsg = new EventMessageOrderID();
                    sendMsg.MessageID = EvtMsg.MANAGERORDER_IN_PROCESS_ORDER_REQUEST;
                    sendMsg.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(sendMsg);
                }
                else
                {
                    // 状態取り込み中断依頼処理：受付処理を行う
                    procEVENT_NHF_PLUS_OUTPUT_I_REASON(orderData, nhfIReason, ref screenEvent);
                }

            }

            // Exceptional and then normal processing run for every event, including the ones
            // handled above, so they must tolerate events already acted on.
            judgeExceptionalProcessing(messageID, inEvent, ref screenEvent, ref orderData,
                                        opeScrnVal, wholeData);

            judgeNormalProcessing(messageID, inEvent, ref screenEvent, ref orderData, wholeData);
        }

        private void stateMachine_MEDIA(EvtMsg messageID, object inEvent, ref tOrderData orderData, ref List<object> screenEvent)
        {

            // Group select and group check are handled before the substate switch and act in any
            // media state; a group check moves straight to writing and waiting for the job
            // response.
            if (messageID == EvtMsg.MANAGEORDER_MEDIA_GROUP_SELECT)
            {
                orderData.dispData.mediaGroupSelected = true;
                return;
            }
            if (messageID == EvtMsg.MANAGEORDER_MEDIA_GROUP_CHECK)
            {
                orderData.mediaTblEndMark = eEndMark.COMPLETION;
                changeState(2, 3, eOrderState.MEDIA_WRITING, ref orderData);
                changeState(3, 3, eOrderState.MEDIA_WRITING_WAIT_JOB_RESPONSE, ref orderData);
                return;
            }
            // Dispatch is keyed on the level-2 media state, and inside MEDIA_WRITING also on the
            // level-3 substate; any event not listed is ignored.
            switch (orderData.state02[3])
            {
                case eOrderState.MEDIA_UNWRITING:
                    if (messageID == EvtMsg.MANAGERORDER_IN_PROCESS_ORDER_REQUEST
                        || messageID == EvtMsg.MANAGEORDER_PUBLISHER_MEDIADATADELETE_DENIED)
                    {//media依頼を送信して処理中オーダー要求を受けたと判断して、
                        // EventMessageMediaOutProcRequestは削除したいが、状態を見て削除できないので
                        // 処理ありきで一応削除できるようにしておく

                        //DB反映が挟まれる可能性があるため、処理すべき
                        stateMEDIA_EVENT_IN_PROCESS_ORDER_DELETE2(ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_DISP_WRITE_QT)
                    {
                        stateMEDIA_EVENT_MEDIA_WRITE_REQUEST(inEvent, ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_MEDIA_ALL_PASS)
                    {
                        stateMEDIA_EVENT_MEDIA_ALL_PASS(ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_ORDER_CHANGE)
                    {
                        stateMEDIA_ORDER_EXCEPTION(ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_MEDIA_EXTENT_IS_NONE)
                    {
                        stateMEDI_EVENT_30E5_2(orderData);
                        return;
                    }
                    break;

                case eOrderState.MEDIA_WRITING:
                    if (messageID == EvtMsg.MANAGERORDER_IN_PROCESS_ORDER_REQUEST)
                    {//media依頼を送信して処理中オーダー要求を受けたと判断して、
                        // EventMessageMediaOutProcRequestは削除したいが、状態を見て削除できないので
                        // 処理ありきで一応削除できるようにしておく

                        //DB反映が挟まれる可能性があるため、処理すべき
                        stateMEDIA_EVENT_IN_PROCESS_ORDER_DELETE(ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_ORDER_CHANGE)
                    {
                        stateMEDIA_ORDER_EXCEPTION(ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_MEDIA_EXTENT_IS_NONE)
                    {
                        stateMEDI_EVENT_30E5(orderData);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_PUBLISHER_MEDIADATADELETE_RESPONSE)
                    {
                        stateMEDIA_EVENT_MEDIA_OUT_MANAGEMENT_END_JOB_SUCCESS(messageID, inEvent, ref orderData, ref screenEvent);
                        return;
                    }
                    else if (messageID == EvtMsg.MANAGEORDER_PUBLISHER_MEDIADATADELETE_ERROR)
                    {
                        stateMEDIA_EVENT_MEDIA_OUT_MANAGEMENT_END_JOB_SUCCESS(messageID, inEvent, ref orderData, ref screenEvent);
                        return;
                    }

                    // Denied is treated as a failure only while a job response or price-sheet
                    // message is awaited; in other writing substates it is dropped.
                    switch (orderData.state03[3])
                    {
                        case eOrderState.MEDIA_WRITING_WAIT_JOB_RESPONSE:
                            if (messageID == EvtMsg.MANAGEORDER_PUBLISHER_MEDIADATADELETE_DENIED)
                            {
                                // 取りやめたいが、 停止 と、 オペ部に対する中止ができないので、
                                // 外部から取りやめが来た時の動作をここにまとめる
                                stateMEDIA_MEDIA_OUT_MANAGEMENT_END_JOB_FAILURE(inEvent, ref orderData, ref screenEvent);
                                return;
                            }
                            break;
                        //30E5もDenied扱いとする。
                        case eOrderState.WAIT_PRICESHEET_MES:
                            if (messageID == EvtMsg.MANAGEORDER_PUBLISHER_MEDIADATADELETE_DENIED)
                            {
                                // 取りやめたいが、 停止 と、 オペ部に対する中止ができないので、
                                // 外部から取りやめが来た時の動作をここにまとめる
                                stateMEDIA_MEDIA_OUT_MANAGEMENT_END_JOB_FAILURE(inEvent, ref orderData, ref screenEvent);
                                return;
                            }
                            break;
                    }
                    break;

                case eOrderState.MEDIA_COMPLETION:
                    // この状態は、媒体が完了済みならば存在する。
                    // 処理継続させる。（停止したら、すぐに帰ってくるはず。）
                    orderData.waitDeletePublisher = eDeleteResult.ABORT_COMPLETION;
                    // All three conditions must hold: an all-pass order of kind HOKA_PASS with a
                    // PASS media group receives no metadata-completion event, so all-pass handling
                    // is started here instead.
                    if (messageID == EvtMsg.MANAGEORDER_MEDIA_EXTENT_IS_NONE
                        && orderData.orderData.ePassKomaPrint == eAllPath.HOKA_PASS
                        && orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.PASS)
                    {// all-pathだが媒体ありのため、EvtMsg.MANAGEORDER_MEDIA_METADATA_FILE_CREATE_COMPLETEDが
                     // 送信されないので、HOKA_PASSをPASSとして動くためにここでEvtMsg.MANAGEORDER_MEDIA_ALL_PASSを送る

                        stateMEDIA_EVENT_MEDIA_ALL_PASS(ref orderData, ref screenEvent);
                        return;
                    }
                    break;
            }
        }

        private void state_UNREGISTRATION(EvtMsg messageID, object inEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, ref List<object> screenEvent)
        {
            if (messageID == EvtMsg.EXIST_NEW_ORDER)
            {
                EventMessagePathOrderID pEvent = (EventMessagePathOrderID)inEvent;

                // 停止後に全体の中断後に受付のみの場合
                if (opeScrnVal.AllStop && opeScrnVal.opeScrnData.orderInProcess.Count == 0)
                {
                    // When activation fails the head-key check, the attention is shown once and
                    // this thread blocks on the semaphore until it is released; the flag keeps a
                    // second arrival from showing it again.
                    if (!CRegAcc.IsActivate() && (talmevexCore2_CheckHeadKey(0, 500, 7) != 0))
                    {
                        if (!commonGlobal.ErrAttn15001SemaphoreDispFlg)
                        {
                            CtrlCommon.DispErrorAttention(15001, 1);

                            commonGlobal.ErrAttn15001SemaphoreDispFlg = true;
                            // セマフォ再開
                            commonGlobal.ErrAttn15001Semaphore.WaitOne();
                            commonGlobal.ErrAttn15001SemaphoreDispFlg = false;
                        }
                    }
                    else
                    {
                        if (!CShortCutCtrl.IsShortCutRunning)
                        {
                            CtrlCommon.DispErrorAttention(10011, 0);
                        }

                        EventMessage sendMsg = new EventMessage();
                        sendMsg.MessageID = EvtMsg.MANAGEORDER_ACCEPT_COMPLETE_UNREGISTRATION;
                        m_Queue.EnqueueEvent(sendMsg);
                    }
                }

                m_OrderLog.LogToMemory(2, "[" + orderData.orderData.Order_No_Disp + "]SetProcessWorkingSetSize() Start");
                // Passing -1 for both sizes asks Windows to trim the working set of this process
                // before a new order is loaded.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);

                string tmpFolderPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.evtData.Order_ID;
                // CreateDirectory does nothing if the folder exists, so a re-registered order
                // reuses its temp folder.
                System.IO.Directory.CreateDirectory(tmpFolderPath);

                // The state turns to PROCESSING before the detect routines run, so events they
                // queue are dispatched to state_PROCESSING.
                changeState(0, 0, eOrderState.PROCESSING, ref orderData);

                // Register kinds 0 and 4 take the normal path and any other kind the reserve path;
                // kind 4 also updates the screen.
                if (pEvent.Order_Register_Kind == 0 || pEvent.Order_Register_Kind == 4)
                {
                    ProcDetectOrder_Normal(ref orderData, pEvent, true);

                    if (orderData.orderData.Order_Register_Kind == 4)
                    {

                        disp_0x0010(orderData, ref screenEvent, true);
                    }

                }
                else
                {
                    ProcDetectOrder_Reserve(ref orderData, pEvent, true);
                }
            }
        }

        private void state_PROCESSING(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, ref tWholeData wholeData)
        {
            // Each process slot of state01 is tested on its own rather than with else, so one
            // event can reach several sub-machines in this fixed order.
            if (orderData.state01[0] == eOrderState.ACQUIRE_IMAGE)
            {
                stateMachine_ACQUIRE_IMAGE(messageID, inEvent, ref orderData, ref screenEvent,
                                           opeScrnVal, wholeData);
            }

            if (orderData.state01[1] == eOrderState.JUDGE)
            {
                stateMachine_JUDGE(messageID, inEvent, ref screenEvent, ref orderData,
                                   opeScrnVal, ref wholeData);
            }

            if (orderData.state01[2] == eOrderState.PRINT)
            {
                stateMachine_PRINT(messageID, inEvent, ref orderData, opeScrnVal, ref wholeData, ref screenEvent);
            }

            if (orderData.state01[3] == eOrderState.MEDIA)
            {
                stateMachine_MEDIA(messageID, inEvent, ref orderData, ref screenEvent);
            }

            if (orderData.state01[4] == eOrderState.PRINT_OUTIMAGE)
            {
                stateMachine_PRINT_OUTIMAGE(messageID, inEvent, ref orderData, ref wholeData, ref screenEvent, opeScrnVal);
            }

            if (orderData.state01[5] == eOrderState.MEDIA_OUTIMAGE)
            {
                stateMachine_MEDIA_OUTIMAGE(messageID, inEvent, ref orderData, ref wholeData, ref screenEvent, opeScrnVal);
            }

            if (orderData.state01[6] == eOrderState.RESERVE)
            {
                stateMachine_RESERVE(messageID, inEvent, ref orderData, opeScrnVal, ref screenEvent, ref wholeData);
            }
        }

        private void state_COMPLETION(EvtMsg messageID, object inEvent, ref tOrderData orderData, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            switch (orderData.state00[0])
            {
                case eOrderState.COMPLETION:
                    {
                        if (messageID == EvtMsg.MANAGEORDER_NO_INPUT_TOUCHKEY)
                        {
                            OpeScreenOrderID opeOrderNoExist = new OpeScreenOrderID();
                            opeOrderNoExist.messageID = eOpeScrnMessage.MANAGEORDER_DP_ORDER_NO_EXIST;
                            opeOrderNoExist.Order_ID = "OrderID Not Exists";
                            screenEvent.Add(opeOrderNoExist);
                        }
                        else if (messageID == EvtMsg.MANAGEORDER_HOLD_ON_SAVE)
                        {
                            EventMessageHoldOnSave nHF = (EventMessageHoldOnSave)inEvent;

                            orderData.dispData.HoldOnSave = nHF.HoldOnSave;

                            //save
                            OrderDataAcc.SaveOrderData(nHF.Order_ID);
                        }
                        else
                        {
                            switch (orderData.state01[0])
                            {
                                case eOrderState.COMPLETION_COMPLETION:
                                    {
                                        if (messageID == EvtMsg.MANAGEORDER_OUTPUT_PAUSE)
                                        {
                                            screenEvent = PRINT__EVENT_OUTPUT_PAUSE2(inEvent, orderData, wholeData, screenEvent);
                                        }
                                    }
                                    break;
                                case eOrderState.COMPLETION_INCOMPLETION:
                                    {
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

        public void stateMachine(EvtMsg messageID, object inEvent, ref List<object> screenEvent,
                                 ref tOrderData orderData, OprationScreenValue opeScrnVal,
                                 ref tWholeData wholeData)
        {
            // A null state00 skips dispatch, but the estimate time is still recalculated for every
            // event.
            if (orderData.state00 != null)
            {
                switch (orderData.state00[0])
                {
                    case eOrderState.UNREGISTRATION:
                        {
                            state_UNREGISTRATION(messageID, inEvent, ref orderData, opeScrnVal, ref screenEvent);
                        }
                        break;

                    case eOrderState.PROCESSING:
                        {
                            state_PROCESSING(messageID, inEvent, ref screenEvent, ref orderData,
                                             opeScrnVal, ref wholeData);
                        }
                        break;

                    case eOrderState.COMPLETION:
                        {
                            state_COMPLETION(messageID, inEvent, ref orderData, ref screenEvent, ref wholeData);
                        }
                        break;
                }
            }

            // 完了時間計算
            MainControl.checkEstimateTime(inEvent, messageID, orderData, ref wholeData, ref screenEvent,
                                          m_ManageOrderData);
        }

        /// <summary>
        /// level selects state00 to state05 and proc the slot within it; the slot is not
        /// bounds-checked. A level above 5 shows a message box and changes nothing, yet a
        /// transition from NONE is still logged.
        /// </summary>
        private void changeState(int level, int proc, eOrderState changeState, ref tOrderData orderData)
        {
            StringBuilder sb = new StringBuilder();
            eOrderState cState = eOrderState.NONE;

            switch (level)
            {
                case 0:
                    cState = orderData.state00[proc];
                    orderData.state00[proc] = changeState;
                    break;

                case 1:
                    cState = orderData.state01[proc];
                    orderData.state01[proc] = changeState;
                    break;

                case 2:
                    cState = orderData.state02[proc];
                    orderData.state02[proc] = changeState;
                    break;

                case 3:
                    cState = orderData.state03[proc];
                    orderData.state03[proc] = changeState;
                    break;

                case 4:
                    cState = orderData.state04[proc];
                    orderData.state04[proc] = changeState;
                    break;

                case 5:
                    cState = orderData.state05[proc];
                    orderData.state05[proc] = changeState;
                    break;

                default:
                    System.Windows.Forms.MessageBox.Show("changeState() : レベルオーバー");
                    break;
            }

            sb.Append("[" + orderData.orderData.Order_No_Disp + "] ");
            sb.Append("OrderState Change [" + level.ToString() + "," + proc.ToString() + "] ");
            sb.Append(cState + " => " + changeState.ToString());

            // Every transition is logged, e.g. "[123] OrderState Change [2,1] JUDGE_PARAM =>
            // JUDGE_ERROR".
            m_OrderLog.LogToMemory(3, sb.ToString());

        }

        public void Close()
        {
            m_dbFunc.CloseProc();
        }
    }
}
