using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 全体状態遷移マシン：生成、起動待ち、イベント振り分け、状態変更
    /// </summary>
    public partial class WholeStateMachine
    {
        #region 定数・変数

        /// <summary>プリント出力画像を同時に作成するオーダー数</summary>
        private const int MaxPrintImage = 2;

        /// <summary>同時に印刷するオーダー数</summary>
        private const int MaxPrintCount = 2;

        /// <summary>起動時の進捗バーの残り（MainControl の起動処理で 80% まで進む）</summary>
        private const int BOOT_PROGRESS_REST = 20;

        /// <summary>Shift-JIS（価格シート等の固定長データ）</summary>
        private static readonly System.Text.Encoding SjisEnc = System.Text.Encoding.GetEncoding("shift_jis");

        /// <summary>処理中オーダー（プリント・媒体出力）の優先表示リスト</summary>
        private List<CprocessingOrderAsc> m_processingOrderAsc = new List<CprocessingOrderAsc>();

        /// <summary>価格シート確認表示待ちの 38E5 イベント</summary>
        private List<EventMessageConfirmationDisp> waitEVENT_38E5 = new List<EventMessageConfirmationDisp>();

        /// <summary>3201 送信に失敗したプリンタごとの送信データ</summary>
        private List<CSend3201NGdata> send3201NGdata = new List<CSend3201NGdata>();

        /// <summary>テストプリント状態（第４階層）</summary>
        private eTestPrintStateLevel4[] eTestPrintStatus4 = new eTestPrintStateLevel4[]
            { eTestPrintStateLevel4.TESTPRINT_STATE_NONE, eTestPrintStateLevel4.TESTPRINT_STATE_NONE };

        /// <summary>価格シート状態</summary>
        private ePriceSheetState[] PriceSheetState = new ePriceSheetState[]
            { ePriceSheetState.PRICESHEET_STATE_NONE, ePriceSheetState.PRICESHEET_STATE_NONE };

        #endregion

        #region コンストラクタ

        public WholeStateMachine(bool[] responceTable,
                                 ManageQueueBuffer queue,
                                 ManageTimer timer,
                                 ref OutDevice4TalmevexPrinter OD4P,
                                 ZENROTIX.OutImageCreate.OutImageCreate outImageCreate,
                                 ref OutDeviceRenveRex OD4Pub,
                                 proOperationFrm proOpeFrm,
                                 frmSplashScreen splashFrm,
                                 OprationScreenValue opeScrnVal,
                                 OperationScreen.OperationScreen opeScreen,
                                 ref ZENROTIX.DB.manageOrder.manageOrderData manageOrderData,
                                 ZENROTIX.COMMON.LOG.CTalmevexLogCommon2 orderLog,
                                 ZENROTIX.NHFplus.ObserveFolder obf,
                                 ManageOrderProc orderSubThread,
                                 ref ZENROTIX.DB.manageTotalData.manageTotalData manageTotalData,
                                 OutDevice4EZLab OD4EZLab,
                                 OutDevice4EZSM OD4EZSM,
                                 Process inpcProcess,
                                 TALMEVEXImgIFCs.TALMEVEXImgIFCs talmevexImgIfCs,
                                 ZENROTIX.DB.manageEZiSClickData.manageEZiSClickData manageEZiSClickData,
                                 manageEZOM ezom)
        {
            m_ResponceTable = responceTable;
            m_Queue = queue;
            m_Timer = timer;
            m_OD4P = OD4P;
            m_outImageCreate = outImageCreate;
            m_OD4Pub = OD4Pub;
            m_proOpeFrm = proOpeFrm;
            m_splashFrm = splashFrm;
            m_opeScrnVal = opeScrnVal;
            m_OpeScreen = opeScreen;
            m_manageOrderData = manageOrderData;
            m_OrderLog = orderLog;
            m_obf = obf;
            m_orderSubThread = orderSubThread;
            m_manageTotalData = manageTotalData;
            m_OD4EZLab = OD4EZLab;
            m_OD4EZSM = OD4EZSM;
            m_InpcProcess = inpcProcess;
            m_TalmevexImgIfCs = talmevexImgIfCs;
            m_manageEZiSClickData = manageEZiSClickData;
            m_ezom = ezom;

            state = new eWholeState[STATE_COUNT1, STATE_COUNT2];
            state[0, 0] = eWholeState.BOOT;
            state[1, 0] = eWholeState.BOOT_WAIT_MODULE_RESPONSE;
        }

        #endregion

        #region 状態

        /// <summary>
        /// 起動中（または終了応答待ち中）なら true：この間はすべてのイベントを全体状態遷移で処理する
        /// </summary>
        public bool checkBootState()
        {
            return state[0, 0] != eWholeState.RUN;
        }

        /// <summary>
        /// 全体状態変更
        /// </summary>
        /// <param name="level">階層（0～5）</param>
        /// <param name="slot">種類（eWholeStateParallel）</param>
        /// <param name="changeState">変更後の状態</param>
        private void changeStateW(int level, int slot, eWholeState changeState)
        {
            eWholeState before = state[level, slot];
            state[level, slot] = changeState;
            m_OrderLog.LogToMemory(3, "WholeState Change [" + level.ToString() + "," + slot.ToString() + "] "
                                      + before.ToString() + " => " + changeState.ToString());
        }

        #endregion

        #region イベント振り分け

        /// <summary>
        /// 全体状態遷移：メインループから渡されるイベントを状態に従って処理する
        /// </summary>
        public void stateMachine(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            switch (state[0, 0])
            {
                case eWholeState.BOOT:
                    stateMachine_BOOT(messageID, inEvent, ref screenEvent, ref wholeData);
                    break;

                case eWholeState.RUN:
                    stateMachine_RUN(messageID, inEvent, ref screenEvent, ref wholeData);
                    break;

                case eWholeState.CLOSE:
                    if (state[1, 0] == eWholeState.CLOSE_WAIT_RESPONSE)
                    {
                        stateMachine_CLOSE_WAIT_RESPONSE(messageID, inEvent, ref screenEvent, wholeData);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 起動：各モジュールの起動応答を応答管理表に記録し、揃ったら運用状態へ
        /// </summary>
        private void stateMachine_BOOT(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            if (state[1, 0] == eWholeState.BOOT_WAIT_MODULE_RESPONSE)
            {
                if (messageID == EvtMsg.EVT_IPC_MSG_2001)
                {
                    // 入力コントローラ起動応答
                    m_ResponceTable[0] = Analysis2001(inEvent);
                }
                else if (messageID == EvtMsg.EVT_IPC_MSG_4001)
                {
                    // PRM 起動応答
                    m_ResponceTable[1] = Analysis4001(inEvent);
                }
                else if (messageID == EvtMsg.EVT_PRINTER_START || messageID == EvtMsg.Event_PRINT_INIT)
                {
                    // プリンタ起動完了
                    m_ResponceTable[2] = true;
                }
                else if (messageID == EvtMsg.EVT_IPC_MSG_3C50)
                {
                    // POS コネクタ起動通知
                    m_ResponceTable[6] = true;
                }
                else if (messageID == EvtMsg.SETTING_END)
                {
                    // 設定モジュール（情報更新）終了
                    m_ResponceTable[7] = true;
                }
                else
                {
                    return;
                }

                m_OrderLog.LogToMemory(3, string.Format("[boot]ResponceTable {0} {1} {2} {3} {4} {5} {6} {7}",
                    m_ResponceTable[0], m_ResponceTable[1], m_ResponceTable[2], m_ResponceTable[3],
                    m_ResponceTable[4], m_ResponceTable[5], m_ResponceTable[6], m_ResponceTable[7]));

                if (checkResponceTable())
                {
                    if (isStartingCheckShow(wholeData))
                    {
                        // 始業点検画面を表示し、閉じられるまで待つ
                        changeStateW(1, 0, eWholeState.BOOT_WAIT_STARTING_CHECK_RESPONSE);
                        OpeScreenMessageOnly startingCheck = new OpeScreenMessageOnly();
                        startingCheck.messageID = eOpeScrnMessage.OPESCREEN_MSGID_STARTING_CHECK_SCREEN;
                        screenEvent.Add(startingCheck);
                        bootComplete(ref screenEvent, ref wholeData, false);
                    }
                    else
                    {
                        bootComplete(ref screenEvent, ref wholeData, true);
                    }
                }
            }
            else if (state[1, 0] == eWholeState.BOOT_WAIT_STARTING_CHECK_RESPONSE)
            {
                if (messageID == EvtMsg.OPE_STARTING_CHECK_SCREEN_CLS)
                {
                    changeStateW(1, 0, eWholeState.NONE);
                    changeBootState(ref screenEvent);
                    SendMessage3002(ref wholeData);
                }
            }
        }

        /// <summary>
        /// 起動完了：スプラッシュを閉じ、オペレーション画面を表示する
        /// </summary>
        private void bootComplete(ref List<object> screenEvent, ref tWholeData wholeData, bool run)
        {
            if (m_splashFrm != null && !m_splashFrm.IsDisposed)
            {
                // The splash closes itself (on the UI thread) when its progress reaches 100 %.
                m_splashFrm.threadProgress(BOOT_PROGRESS_REST);
                frmSplashScreen splash = m_splashFrm;
                if (!splash.IsDisposed)
                {
                    splash.BeginInvoke(new MethodInvoker(splash.Close));
                }
                m_splashFrm = null;
            }
            // 起動完了を先に立てる：未完了の間、画面は Activated/Invalidated/Paint で自らを隠す
            commonGlobal.StartingComplete = true;
            m_proOpeFrm.threadVisible(true);
            // 画面のパネルはロード時に無効にされている：起動完了で操作を受け付ける
            m_proOpeFrm.threadEnableMainScreen(true);

            if (run)
            {
                changeStateW(1, 0, eWholeState.NONE);
                changeBootState(ref screenEvent);
                SendMessage3002(ref wholeData);
            }
        }

        /// <summary>
        /// 運用中：種類ごとの状態遷移（eWholeStateParallel）へイベントを渡す
        /// </summary>
        private void stateMachine_RUN(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            // 種類に属さないイベント
            if (inEvent is EventMessageOrderChangeStatus)
            {
                EventMessageOrderChangeStatus changeStatus = (EventMessageOrderChangeStatus)inEvent;
                ChangeOrderStatus(changeStatus.OrderID, changeStatus, wholeData);
                return;
            }
            if (inEvent is EventMessageAddOrder)
            {
                EventMessageAddOrder addOrder = (EventMessageAddOrder)inEvent;
                OrderIDTiesCID(addOrder.OrderCID, addOrder.OrderID, wholeData, addOrder.AddID, addOrder.Division);
                return;
            }
            if (inEvent is EventMessageDeleteStatusFile)
            {
                RetryDeleteOrderStatus((EventMessageDeleteStatusFile)inEvent);
                return;
            }
            if (messageID == EvtMsg.EVENT_LOG_COMMAND)
            {
                ProcLogCommand(wholeData, state);
                return;
            }
            if (messageID == EvtMsg.EVENT_3C03)
            {
                SendMessage3C03();
                return;
            }
            if (messageID == EvtMsg.AFTER_Key_Operation || messageID == EvtMsg.AFTER_Key_Operation_OnEvent || messageID == EvtMsg.TOP_START_OFF_REQ)
            {
                // 始業点検・終業点検・ショートカットの停止要求：停止ボタンと同じ全体停止（完了は STOP_ALL_BTN_ENABLE で画面へ）
                m_OpeScreen.m_opeScrnVal.AllStop = true;
                wholeData.AllStop = true;
                m_Queue.EnqueueEvent(new EventMessageStopAll());
                return;
            }
            if (messageID == EvtMsg.TIMEOUT_MEDIA_CHECK_HARDKEY)
            {
                // ハードキー定期確認
                CLOSE_CONFIRMATION__TIMEOUT_MEDIA_CHECK_HARDKEY(screenEvent);
                return;
            }

            stateMachine_JUDGE(messageID, inEvent, ref wholeData, ref screenEvent);                   // 1
            stateMachine_PRINT_OUTIMAGE(messageID, inEvent, ref wholeData);                          // 2
            stateMachine_PRINT(messageID, inEvent, ref wholeData, ref screenEvent);                   // 3
            stateMachine_MEDIA_OUTIMAGE(messageID, inEvent, ref wholeData);                          // 4
            stateMachine_FILM_SCAN(messageID, inEvent, ref screenEvent);                              // 6
            stateMachine_PRINTER(messageID, inEvent, ref wholeData, ref screenEvent);                 // 7
            stateMachine_CONFIG_MANAGEMENT(messageID, inEvent, ref screenEvent, ref wholeData);       // 9
            stateMachine_CLOSE_CONFIRMATION(messageID, inEvent, ref screenEvent, ref wholeData);      // 10
            stateMachine_ACQUIRE_IMAGE_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent); // 11
            stateMachine_ZENROTIX_HELPER_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent); // 12
            stateMachine_MEDIA_OUT_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent);    // 13
            stateMachine_REORDER_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent);      // 14
            stateMachine_TESTPRINT_OUT_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent); // 15
            stateMachine_PRICE_SHEET_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent);  // 16
            stateMachine_WGPOS(messageID, inEvent, ref screenEvent, ref wholeData);                   // 17
            stateMachine_LABEL_INDEX_MANAGEMENT(messageID, inEvent, ref wholeData, ref screenEvent);  // 18
        }

        /// <summary>
        /// 終了確認（種類 10）
        /// </summary>
        private void stateMachine_CLOSE_CONFIRMATION(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            if (messageID == EvtMsg.AFTER_Key_Operation_F15)
            {
                // 終了ボタン（Function 画面）：終了確認（アテンション 10000）を表示する。応答は EVENT_RESULT_QUIT_DIALOG
                if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_WAIT)
                {
                    CtrlCommon.DispErrorAttention(10000, 0);
                }
            }
            else if (messageID == EvtMsg.EVENT_RESULT_QUIT_DIALOG || messageID == EvtMsg.RESULT_Request_of_Shutdown)
            {
                // 終了ダイアログの結果
                if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_WAIT)
                {
                    CLOSE_CONFIRMATION__EVENT_RESULT_QUIT_DIALOG(inEvent, wholeData, screenEvent);
                }
            }
            else if (messageID == EvtMsg.EVENT_3BE8)
            {
                // 設定モジュールからの終了要求（0：終了，1：終了取消）
                if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_WAIT)
                {
                    CLOSE_CONFIRMATION_WAIT__EVENT_3BE8(inEvent, wholeData, screenEvent);
                }
                else
                {
                    CLOSE_CONFIRMATION__EVENT_3BE8(inEvent, wholeData);
                }
            }
            else if (messageID == EvtMsg.EVT_IPC_MSG_C304 || messageID == EvtMsg.RECEIVE_C304)
            {
                // ヘルパーの応答（またはその待ち時間切れ）
                m_Timer.TimerStop(eTimerNumber.Timer_RECEIVE_C304);
                if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_WAIT_C304_STOP_1
                    || state[2, 10] == eWholeState.CLOSE_CONFIRMATION_WAIT_C304_STOP_2)
                {
                    // 全工程停止処理へ
                    changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_ALL_STOP_PROCESSING);
                    EventMessage event3D10 = new EventMessage();
                    event3D10.MessageID = EvtMsg.EVENT_3D10;
                    m_Queue.EnqueueEvent(event3D10);
                }
                else if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_WAIT_C304_START)
                {
                    // 終了取消：終了確認待ちへ戻る
                    changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_WAIT);
                }
            }
            else if (messageID == EvtMsg.EVENT_3D10)
            {
                if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_ALL_STOP_PROCESSING)
                {
                    wholeData = CLOSET_CONFIRMATION_ALL_STOP_PROCESSING__EVENT_3D10(wholeData);
                }
            }
            else if (messageID == EvtMsg.ORDER_PROCESS_BACKEND_PROCESSING)
            {
                if (state[2, 10] == eWholeState.CLOSE_CONFIRMATION_ORDER_PROCESS_BACKEND_PROCESSING)
                {
                    CLOSE_CONFIRMATION_ORDER_PROCESS_BACKEND_PROCESSING__EVENT_3D09(wholeData, screenEvent);
                }
            }
            else if (messageID == EvtMsg.EVENT_END_REQUEST)
            {
                // 各スレッド・周辺モジュールへの終了要求
                CLOSE_CONFIRMATION__EVENT_END_RESUEST(screenEvent);
            }
        }

        #endregion
    }

    /// <summary>
    /// 処理中オーダー（優先表示）：express が先
    /// </summary>
    public class CprocessingOrderAsc : IComparable<CprocessingOrderAsc>
    {
        public string Order_ID;
        public bool IsExpress;
        public bool IsPrint;
        public bool IsMedia;

        public CprocessingOrderAsc(string orderID, bool isExpress)
        {
            Order_ID = orderID;
            IsExpress = isExpress;
        }

        public int CompareTo(CprocessingOrderAsc other)
        {
            return other.IsExpress.CompareTo(IsExpress);
        }
    }

    /// <summary>
    /// 3201 送信に失敗したプリンタの送信データ
    /// </summary>
    public class CSend3201NGdata
    {
        public string IPAdress;
        public List<byte[]> send3201NGdata = new List<byte[]>();

        public CSend3201NGdata(string ipAdress)
        {
            IPAdress = ipAdress;
        }
    }
}
