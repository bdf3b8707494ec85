/*
 * Boots the order-control side and then runs its message loop on one thread. mainProcess creates
 * the database accessors, the whole-system, order and front-end state machines, loads the saved
 * whole data and applies day-change resets, then dequeues events from m_QueueBuffer one at a time.
 * An event goes to the whole-system machine while it reports boot state, or when getMessageID
 * flags it, and otherwise to the order machine, keyed by the parsed order ID. Screen events are
 * gathered in lists and pushed to m_OpeScreen. Unrecovered failures dump order states, block on a
 * named semaphore, clear the in-progress lists, save the whole data and leave the loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;
using ZENROTIX.COMMON.LOG;
using Npgsql;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.ManageOrder;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// ManageOrder制御クラス
    /// </summary>
    public partial class MainControl
    {
        /// <summary>
        /// スレッドプールと稼動を対象にプロセスのメモリ使用量増加監視
        /// </summary>
        private void CheckMemoryAndThreadNum()
        {
            //チェック時刻に達していたら監視を行う
            try
            {
                // Runs at most about once every 30 seconds, because the next check time is moved
                // 30 s ahead only after the log line is written. This method is called on every
                // pass of the main loop, so this time gate is what keeps it cheap. The whole body
                // sits in a catch-all that swallows every exception. A failure before the next
                // time is set therefore leaves the time unchanged, and the check is simply tried
                // again on the next pass.
                if (System.DateTime.Now > CheckMemoryAndThreadNumDateTime)
                {
                    Process process = Process.GetCurrentProcess();

                    //--------------------------------------------
                    int numWorkingThreads, numIOThreads;
                    string strThreadPool = "";
                    // GetAvailableThreads reports how many more thread-pool worker threads can
                    // start before the pool reaches its maximum, so a falling value in this log
                    // line means pool work is piling up.
                    ThreadPool.GetAvailableThreads(out numWorkingThreads, out numIOThreads);
                    strThreadPool = "残り使用可能スレッド数" + numWorkingThreads.ToString();
                    //--------------------------------------------
                    double memory_Git;
                    // GC.GetTotalMemory(false) returns the bytes currently counted on the managed
                    // heap without forcing a collection. Dividing by 1024.0 twice keeps a
                    // fractional megabyte value, so 52,428,800 bytes gives 50.0.
                    memory_Git = System.GC.GetTotalMemory(false) / 1024.0 / 1024.0;
                    // Unlike the heap figure, these divisions are long integer divisions done
                    // before conversion to double, so the fraction is dropped: a working set of
                    // 157,810,688 bytes gives 150, not 150.5.
                    double memory_WorkingSize = process.WorkingSet64 / 1024 / 1024;
                    double memory_VirtualMemorySize = process.VirtualMemorySize64 / 1024 / 1024;
                    string memory_Handle = "", memory_HandleCount = "", strMessage = "";
                    // process.Handle is the native handle of this process itself, while
                    // HandleCount is the number of OS handles the process has open; a count that
                    // keeps rising across these log lines points to handles that are not being
                    // released.
                    memory_Handle = process.Handle.ToString();
                    memory_HandleCount = process.HandleCount.ToString();
                    strMessage = "メモリ使用量 : " + memory_Git.ToString("0.0") +
                                 "MByte : WorkingSize = " + memory_WorkingSize.ToString() +
                                 "MByte : VirtualMemorySize = " + memory_VirtualMemorySize.ToString() +
                                 "MByte : Handle = " + memory_Handle + " : HandleCount = " + memory_HandleCount;
                    // Written to the timer log at level 3 in memory only; nothing in this method
                    // flushes it to a file.
                    CCommonLog.timerLog.LogToMemory(3, strThreadPool.ToString() + " : " + strMessage);
                    //次回チェック時刻を設定
                    CheckMemoryAndThreadNumDateTime = System.DateTime.Now.AddSeconds(30);

                    // Trims the process when the working set is more than 20% above the managed
                    // heap. For example, a heap of 100.0 MB and a working set of 150 MB give 120 <
                    // 150, so MaxWorkingSet becomes 120 × 1024 × 1024 = 125,829,120 bytes.
                    // MinWorkingSet is lowered to 1 first so that the minimum stays below the new
                    // maximum.
                    if (memory_Git * 1.2 < memory_WorkingSize)
                    {
                        //メモリ開放する．
                        process.MinWorkingSet = (System.IntPtr)1;
                        process.MaxWorkingSet = (System.IntPtr)(int)(memory_Git * 1.2 * 1024 * 1024);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// オーダーデータ受付アイテムの判定モードを取得
        /// </summary>
        /// <param name="order_ID"></param>
        /// <param name="piece_ID"></param>
        /// <returns></returns>
        private eAcquireItemJudgeMode GetJudgeMode(StringBuilder order_ID, uint piece_ID)
        {
            eAcquireItemJudgeMode judgeMode;
            string strLockPath;
            Piece_Info piece_info = new Piece_Info();
            // The piece is looked up by order ID and piece ID; only its m_FJudgeMode field is used
            // to choose the mode.
            m_ManageOrderData.selectPiece_InfoToStruct(order_ID.ToString(), piece_ID, out strLockPath, ref piece_info);
            // Maps the stored number to the enum: 0 LOCAL_SCAN, 1 LOT_BLANK, 2 LOT_WITH_DATA, 3
            // PER_FRAME.
            switch (piece_info.m_FJudgeMode)
            {
                case 0:
                    judgeMode = eAcquireItemJudgeMode.LOCAL_SCAN;
                    break;
                case 1:
                    judgeMode = eAcquireItemJudgeMode.LOT_BLANK;
                    break;
                case 2:
                    judgeMode = eAcquireItemJudgeMode.LOT_WITH_DATA;
                    break;
                case 3:
                    judgeMode = eAcquireItemJudgeMode.PER_FRAME;
                    break;
                // Any other number, negative or above 3, also yields LOCAL_SCAN, the same as code
                // 0, so an unexpected value raises no error.
                default:
                    judgeMode = eAcquireItemJudgeMode.LOCAL_SCAN;
                    break;
            }
            return judgeMode;
        }

        /// <summary>
        /// メインプロセス
        /// </summary>
        /// <param name="opeScrnVal"></param>
        private void mainProcess(OprationScreenValue opeScrnVal, List<OpeScreenPrinter_Item> printerTbl)
        {
            //オーダーデータベースオブジェクトを作成
            m_ManageOrderData = new manageOrderData();

            //集計を保存するクラスのインスタンスを取得
            m_ManageTotalData = new manageTotalData();

            //********
            //ソフトウェア起動の初期化処理
            //********
            //全体オーダーステイトマシンを作成,
            writeBootLog(3, string.Format("[boot]WholeStateMachine Create"));
            // The whole-system state machine is built first because loadWholeData below is called
            // on it and also receives it as an argument. It gets the same queue, timer, screen,
            // order-database and total-data objects that OrderStateMachine and FrontEndProcessing
            // get further down, including the fields passed by ref.
            WholeStateMachine WSM = new WholeStateMachine(m_ResponceTable, m_QueueBuffer, m_Timer, ref m_OD4P, m_outImageCreate, ref m_OD4Pub, m_proOpeFrm,
                m_SplashFrm, opeScrnVal, m_OpeScreen, ref m_ManageOrderData, m_OrderLog, m_obf, m_OrderSubThread, ref m_ManageTotalData, m_OD4EZLab, m_OD4EZSM, this.moduleProcess[0], m_TalmevexImgIfCs,
                    m_ManageEZiSClickData, m_ezom);

            //全体オーダーデータをロードする
            writeBootLog(3, string.Format("[boot]全体オーダーデータを読み込む"));
            tWholeData wholeData;
            try
            {
                // Fills wholeData from persisted storage. Only after that are leftover backup
                // template folders removed and the printer profile directories copied.
                WSM.loadWholeData(out wholeData, m_opeScrnVal, printerTbl, WSM);

                //or オーダー削除フォルダロと配下の物理削除
                DeleteTemplateBkFolder deleteTemplateFld = new DeleteTemplateBkFolder(m_OrderLog);
                deleteTemplateFld.proc(wholeData);
                CopyPrinterProfileDir();
            }
            catch (IOException io)
            {
                // An IOException from the load, the folder cleanup or the profile copy replaces
                // the data with a freshly built whole-data record, and startup goes on. Other
                // exception types are not caught here and propagate out of mainProcess before the
                // loop starts.
                wholeData = new tWholeData();
                m_OrderLog.LogToMemory(0, string.Format("WSM.loadWholeData() exception : {0} : {1}", io.Message, io.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, io.StackTrace);
            }
            //ディスク容量管理機能の為に、保存オーダーのイメージデータ量合計をステートマシンの為に取っておく
            CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

            //オーダーステイトマシンを作成
            writeBootLog(3, string.Format("[boot]オーダーステイトマシンを作成する"));
            // OrderStateMachine uses the same m_QueueBuffer as WSM, so events it enqueues come
            // back through the loop below on later passes.
            OrderStateMachine OSM = new OrderStateMachine(m_QueueBuffer, m_TalmevexImgIfCs, ref m_OD4P, m_outImageCreate, ref m_OD4Pub, m_OrderLog,
                                                                    m_ManageOrderData, ref m_ManageTotalData, m_OD4EZLab, m_OD4EZSM, this.moduleProcess[0], m_OrderSubThread, m_ManageEZiSClickData, m_proOpeFrm);


            if (File.Exists("C:\\Pixel Magic Imaging\\PrintMaster\\PrintEngine\\PrintMaster.exe") ||
                File.Exists("C:\\Pixel Magic Imaging\\PrintMaster\\PrintEngine\\PrintTurbine.exe"))
            {
                // Either of two print-engine executables at fixed paths sets bNexLab on the loaded
                // or fresh record at every boot. This runs after loadWholeData, so the flag is not
                // overwritten by the load.
                wholeData.wgPos.bNexLab = true;
            }
            //前処理ステートマシン
            writeBootLog(3, string.Format("[boot]前処理ステイトマシンを作成する"));
            FrontEndProcessing FEP = new FrontEndProcessing(m_QueueBuffer, m_OrderLog, m_ManageOrderData, m_Timer,
                                                                    ref m_ManageTotalData, ref m_OD4Pub);

            //アプリケーションが立ち上がって最初の処理
            OSM.Set_OnePassThread(this.m_OnePassThread);
            // Both links are set on OSM before the first event reaches it in the loop below.
            OSM.Set_WholeStateMachine(WSM);
            this.m_OnePassThread.SetOpescrnValForOnePass(m_opeScrnVal);

            bool bBootDate = false;
            DateTime now = DateTime.Now;
            // The boot date is kept as the short date string with every slash turned into a
            // hyphen. When today's string differs from the saved one, the new string is stored in
            // wholeData and the day-change flag is raised. ToShortDateString follows the current
            // culture, so a change of regional date format also reads as a new day.
            if (now.ToShortDateString().Replace("/", "-") != wholeData.bootDate)
            {
                bBootDate = true;
                wholeData.bootDate = now.ToShortDateString().Replace("/", "-");
            }
            // Totals are reset only when all three conditions hold: a new day was detected, the
            // additional operator-selection list has at least one entry, and that first entry's
            // m_FPu_Del is 0. An empty list skips the reset rather than throwing, because Count is
            // tested before index 0 is read.
            if (bBootDate == true
                && CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VAdditional.Count != 0
                && CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VAdditional[0].m_FPu_Del == 0)
            {
                //開始日付が更新、かつ、画面の設定でも更新する場合は、集計データをリセットする
                writeBootLog(3, string.Format("[boot]集計データの削除"));
                // Clears both the total-data store, using the day-change reset type, and the
                // totals kept by the output device interface.
                m_ManageTotalData.Reset(manageTotalData.eTalmevexDbTotalType.CHANGE_DAY_RESET);
                m_OD4Pub.ResetTotal(OutDeviceRenveRex.eNKPBTotalType.NO_TOTAL_DELITE);
            }

            //NPGSQL.dllのログを出力する
            writeBootLog(3, string.Format("[boot]NPGSQL.dllのログ設定を行う"));
            // Deletes the previous NpgsqlError.Log so each boot starts without the old file; see
            // setNpgsqlLogConfig.
            setNpgsqlLogConfig();

            //処理済みオーダー自動削除
            writeBootLog(3, string.Format("[boot]処理済みオーダー自動削除Disposer開始"));
            // Created last before the loop, after the totals are settled, with the loaded whole
            // data, the event queue, the screen and the order log.
            m_OrderDisposer = new COrderDisposer(wholeData, m_QueueBuffer, m_OpeScreen, m_OrderLog);

            //トップレベルプロセスを開始
            writeBootLog(3, string.Format("[boot]===MainLoop開始==="));

            //メインループ
            try
            {
                // The loop has no sleep. When DequeuEvent returns false, control falls through to
                // the next pass, so the thread keeps spinning while the queue is empty. The loop
                // ends in only three ways: the return on a screen-position-info event, the break
                // after an unexpected order-state exception, or the outer catch.
                while (true)
                {
                    // getMessageID sets this to true for messages that go to the whole-system
                    // state machine even outside boot state; it is reset on every pass.
                    bool HdMessage = false;
                    CheckMemoryAndThreadNum();
                    //メインイベントキューからメッセージを１つ取り出す
                    object queueEvent;
                    if (m_QueueBuffer.DequeuEvent(out queueEvent))
                    {
                        //イベントメッセージ番号を取得する
                        EvtMsg messageID = getMessageID(queueEvent, ref HdMessage);
                        // In system-check mode the received flag is cleared before dispatch. The
                        // check near the end of this pass can then tell whether the state machine
                        // actually handled POI_STATE_INITIALIZE.
                        if (CRegAcc.GetSystemCheckMode)
                        {
                            if (messageID == EvtMsg.POI_STATE_INITIALIZE)
                            {
                                WSM.IsPOI_STATE_INITIALIZE_received = false;
                            }
                        }

                        //発送情報の取得
                        if (FEP.IsPCPOption())
                        {
                            // With the PCP option, the front-end processor sees every dequeued
                            // event before either branch. It may update wholeData and return
                            // screen events, which are sent at once.
                            List<object> posScreenTbl = new List<object>();
                            FEP.fep_WGPOS(messageID, queueEvent, ref wholeData, ref posScreenTbl);
                            if (posScreenTbl.Count > 0)
                            {
                                for (int i = 0; i < posScreenTbl.Count; i++)
                                {
                                    m_OpeScreen.EnqueueEvent(posScreenTbl[i]);
                                }
                            }
                        }

                        // While WSM is in boot state, or for flagged messages, the event goes to
                        // the whole-system state machine. Every other event is handled as an order
                        // event in the else branch.
                        if (WSM.checkBootState() == true || HdMessage == true)
                        {
                            //トップレベルプロセス
                            List<object> screenEvent = new List<object>();

                            // The listed messages skip the per-message log line, and all others
                            // are logged at level 3. The switch has no other effect on processing.
                            switch (messageID)
                            {
                                // 以下のメッセージはログに写さない
                                case EvtMsg.EVENT_NEXLAB_GETRECIPEINFO:
                                case EvtMsg.INI_FILE_EVT_END:
                                case EvtMsg.POI_AUTO_PRINT_QUANTITY:
                                case EvtMsg.HOT_FOLDER_BEING_CREATE_END:
                                case EvtMsg.POI_AUTO_SELECTOUTPUT:

                                case EvtMsg.EVENT_QI_SETTING_END:
                                case EvtMsg.POI_MATERIAL_MANAGEMENT:
                                case EvtMsg.RECEIVE_DISTRIBUTION_INFORMATION:
                                case EvtMsg.POI_STATE_INITIALIZE_NOTEUNLOAD:
                                case EvtMsg.POI_STATE_INITIALIZE_PRINTSTOP:
                                case EvtMsg.POI_STATE_INITIALIZE_CLEANING:
                                case EvtMsg.POI_STATE_INITIALIZE_ERRORSTOP:
                                case EvtMsg.CHANGE_PROGRAM_MODE:
                                case EvtMsg.NPS_OUT_FILE:
                                case EvtMsg.EVT_RET_SELECT_FC_PATH:
                                case EvtMsg.CONTINUE_RT_DISK:
                                    break;
                                default:
                                    m_OrderLog.LogToMemory(3, "[MesWhole] WholeState MesID = " + messageID.ToString());
                                    break;
                            }

                            wholeData.AllStop = opeScrnVal.AllStop;//全体停止フラグは起動時いか処理していないケースがあるので連続処理する場合に対応する為に、毎回、運転状態画面からの操作と同期を取る。

                            // Exception types not caught below escape to the outer catch of the
                            // loop, which ends mainProcess.
                            try
                            {
                                //ステートメッセージかどうか
                                WSM.stateMachine(messageID, queueEvent, ref screenEvent, ref wholeData);
                            }
                            catch (talmevexDbException)
                            {
                                //基本的にはステートマシンで処理されるが、処理に失敗した場合には、このcatch節で上がったError-Attentionに対して
                                //作業者が再起動を選択した場合を考慮して、次回起動時に認証ステートなどから始まるようにCurStateをファイル格納
                                // ここではやらない
                            }
                            catch (talmevexIndexPrintLengthException ex)
                            {
                                // Here the exception message carries the order ID. A
                                // CREATE_IMAGE_NG event for that order is queued back into
                                // m_QueueBuffer, so it is handled on a later pass, and error
                                // attention 10005 is shown.
                                ManageQueue.EventMessageOrderID tmpEvent = new ManageQueue.EventMessageOrderID();
                                tmpEvent.MessageID = EvtMsg.CREATE_IMAGE_NG;
                                tmpEvent.Order_ID = ex.Message;
                                m_QueueBuffer.EnqueueEvent(tmpEvent);
                                CtrlCommon.DispErrorAttention(10005, 0);
                            }
                            catch (talmevexOrderStateMachineException ex)
                            {
                                //オーダーステートマシンでエラーが発生した場合に、全体ステートマシンで用意された画面状態情報へ最低限のデータをセットして画面へ写す
                                //LoadOrderDataで取り込んだ内容は画面向けのの状態からしか情報が取れないのでエラーステータスでマッチング
                                tOrderData exceptionOrderData;
                                // The exception message is taken as an order ID. Only if that
                                // order's saved data loads is it marked SYSTEM_ERROR with errFlag
                                // 1 and an update event added, which the loop just below sends. If
                                // loading fails, nothing is shown.
                                if (OrderDataAcc.LoadOrderData(ex.Message, out exceptionOrderData))
                                {
                                    exceptionOrderData.dispData.status_Disp = eOpeScreenOrderStatus.SYSTEM_ERROR;
                                    exceptionOrderData.dispData.status_Proc = eOpeScreenOrderStatus.SYSTEM_ERROR;
                                    exceptionOrderData.dispData.errFlag = 1;
                                    disp_0x0010(exceptionOrderData, ref screenEvent, true);
                                }
                            }

                            //------- 全体ステートマシン 画面出力
                            if (screenEvent.Count > 0)
                            {
                                // Events are sent in list order. A GAMEN_POSITION_INFO
                                // message-only event stops everything: the whole data and screen
                                // values are saved, the order database and OSM are closed, and
                                // mainProcess returns. Later events in this list are then never
                                // sent, and nothing more is dequeued.
                                for (int i = 0; i < screenEvent.Count; i++)
                                {
                                    //画面にイベントを出力
                                    m_OpeScreen.EnqueueEvent(screenEvent[i]);

                                    //画面位置情報は全体ステートマシンのみで送信されるデータ形式
                                    if (screenEvent[i].GetType() == typeof(OpeScreenMessageOnly))
                                    {
                                        OpeScreenMessageOnly clsOpeScreenMessageOnly = (OpeScreenMessageOnly)screenEvent[i];
                                        if ((clsOpeScreenMessageOnly.messageID == eOpeScrnMessage.GAMEN_POSITION_INFO))
                                        {
                                            m_OrderLog.LogToMemory(3, "mainProcess() 0x0001受信");
                                            //設定情報の保存（ダイアログ終了時に内容の保存をさせる）
                                            WSM.saveWholeData(wholeData);
                                            m_opeScrnVal.saveOpeScrnData();
                                            m_ManageOrderData.closeDB();
                                            OSM.Close();
                                            return;//Orderステートで呼んでいたが念のため、全体ステートへも明示api.0x0001は電源断する．不用意に溜まっているゴミメッセージを処理しない
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //********
                            // オーダー処理前処理(IPCメッセージ暗号の正当性の確認とオーダーステートマシンの為の、入力毎に異なるオーダーＩＤのパース処理)
                            //********
                            List<object> screenEvent = new List<object>();

                            // These hold a copy of the order's six state rows taken before OSM
                            // runs, so an unexpected exception can log both the before and after
                            // states. They stay null for events without an order ID or when
                            // copying fails before allocation.
                            eOrderState[] beforeState00 = null;
                            eOrderState[] beforeState01 = null;
                            eOrderState[] beforeState02 = null;
                            eOrderState[] beforeState03 = null;
                            eOrderState[] beforeState04 = null;
                            eOrderState[] beforeState05 = null;

                            //+++++ 再度の判定依頼通知に対して、イベントキャンセル指示を送信済であり、受注側で２回目の判定依頼通知を破棄できず、
                            //      受注側の判定済通知は送付させた結果、判定NGの判定がされ、なぜか判定NGであるにも拘らず希望出力が出力されてしまい、
                            //      画像の出力がされてしまう不具合が発生。（判定結果の取込は認証GORETENで行うので、本来であれば認証GORETENのキャンセル指示時に見過ごされている事は誤りだが）
                            //      次の場当たり的対処として判定応答の結果をキャンセル指示した際に残して判定結果の取込時に破棄可能な様にする。
                            //      なお、次は設計レベルでの検討をしないと、他の部分も含めて意図しない判定結果が得られてしまうケースが発見されている。

                            if (messageID == EvtMsg.EVENT_WHOLE_ANALYZE_4301)
                            {
                                // This cast is outside the order try block, so an event of another
                                // type makes the loop's outer catch end mainProcess.
                                TEventIPC tEvtIPC = (TEventIPC)queueEvent;
                                string strResult;
                                OSM.Anaraiz4301(tEvtIPC, out strResult);
                                // Only the "RETNG_NOORD" result leads to recovery. For each order
                                // in the judge list whose saved state02[1] is JUDGE_DELETE,
                                // Anaraiz4301Recovery is called with that order ID and the same
                                // event.
                                if (strResult == "RETNG_NOORD")
                                {
                                    wholeData.WaitPRM = false;//一時or全体中断の判定取込応答を受信したら、解除する

                                    //自分側からの判定依頼通知の場合、判定の取込するのは認証GORETENの役割になるので
                                    //ここで、判定結果の取込を行う
                                    m_OrderLog.LogToMemory(3, string.Format("*******PRM 中断(一時 or 全体)応答受信(オーダーなし)"));

                                    // For example, with three orders in judge and only the second
                                    // one at JUDGE_DELETE, Anaraiz4301Recovery is called once, for
                                    // that second order ID.
                                    for (int i = 0; i < wholeData.judge.Count; i++)
                                    {
                                        tOrderData judgeOrderData;
                                        OrderDataAcc.LoadOrderData(wholeData.judge[i].Order_ID, out judgeOrderData);
                                        if (judgeOrderData.state02[1] == eOrderState.JUDGE_DELETE)
                                        {
                                            OSM.Anaraiz4301Recovery(wholeData.judge[i].Order_ID, tEvtIPC);
                                        }
                                    }
                                }
                            }
                            //分析:4301応答予 ここまで


                            if (screenEvent.Count > 0)
                            {
                                for (int i = 0; i < screenEvent.Count; i++)
                                {
                                    //画面にイベントを出力
                                    m_OpeScreen.EnqueueEvent(screenEvent[i]);
                                }
                                //出力したイベントをクリア
                                screenEvent.Clear();
                            }

                            //***※メッセージIDからオーダーID取り出し処理
                            tOrderData orderData;
                            // fepOrderData fills orderData for this event, and its
                            // evtData.Order_ID decides the routing at the check further down.
                            fepOrderData(messageID, queueEvent, out orderData, m_ManageOrderData, OSM);
                            if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
                            {
                                // While the display flag is set, these five hot-folder messages
                                // have their order ID blanked, so they go to
                                // ProcNullOrderIDMessage instead of OSM. The raw event is also
                                // kept in the order's disk-management AcquireMesInfo list.
                                if (messageID == EvtMsg.HOT_FOLDER_CREATE_COMPLETE_MESSAGE_NCMD_3050 ||
                                    messageID == EvtMsg.HOT_FOLDER_CREATE_COMPLETE_MESSAGE_NCMD_3030 ||
                                    messageID == EvtMsg.HOT_FOLDER_CREATE_COMPLETE_MESSAGE_NCMD_3010 ||
                                    messageID == EvtMsg.HOT_FOLDER_FILE_DELETE ||
                                    messageID == EvtMsg.HOT_FOLDER_CREATE_COMPLETE_MESSAGE_NCND_3001)
                                {
                                    orderData.evtData.Order_ID = string.Empty; // ホットフォルダ等ではイベントのオーダーｉd削除しているので、ここでも削除
                                    orderData.orderData.diskManagement.AcquireMesInfo.Add(queueEvent);
                                    m_OrderLog.LogToMemory(3, string.Format("[HD_MANAGEMENT]  SAVE MESSAGE INFO  MESSAGE : {0}", messageID.ToString()));
                                }
                            }

                            //------- オーダーステートマシン処理定型文
                            try
                            {
                                if (orderData.evtData.Order_ID != string.Empty)
                                {
                                    try
                                    {
                                        // All six copies are sized from state00 and filled in one
                                        // loop, so the other five rows must be at least as long.
                                        // Any exception here, such as a shorter or null row, is
                                        // only logged, and OSM still runs.
                                        beforeState00 = new eOrderState[orderData.state00.Length];
                                        beforeState01 = new eOrderState[orderData.state00.Length];
                                        beforeState02 = new eOrderState[orderData.state00.Length];
                                        beforeState03 = new eOrderState[orderData.state00.Length];
                                        beforeState04 = new eOrderState[orderData.state00.Length];
                                        beforeState05 = new eOrderState[orderData.state00.Length];

                                        for (int i = 0; i < orderData.state00.Length; i++)
                                        {
                                            beforeState00[i] = orderData.state00[i];
                                            beforeState01[i] = orderData.state01[i];
                                            beforeState02[i] = orderData.state02[i];
                                            beforeState03[i] = orderData.state03[i];
                                            beforeState04[i] = orderData.state04[i];
                                            beforeState05[i] = orderData.state05[i];
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        m_OrderLog.LogToMemory(0, string.Format("Exception : {0} : {1}",
                                        ex.Message, ex.GetType().ToString()));
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                    }

                                    // The exception types caught below are handled here, and the
                                    // loop continues with the next event. Any other type goes to
                                    // the catch at the end of this block, which dumps the states
                                    // and ends the loop.
                                    try
                                    {
                                        OSM.stateMachine(messageID, queueEvent, ref screenEvent, ref orderData, opeScrnVal, ref wholeData);
                                    }
                                    catch (talmevexCreateImageException ex)
                                    {
                                        //++++ seq 001 上優先でエラー解除される筈であるので、次のエラーはできる限り同時に出ない様にします
                                        //   ただ、独特な操作が必要なので、極力、元エラーで扱う様な具合にされたし
                                        commonGlobal.ErrAttn15010Semaphore[3]
                                                  = new System.Threading.Semaphore(0, 10, "ErrAttn15010Semaphore_3");
                                        // The slot is replaced with a named semaphore of initial
                                        // count 0, so the WaitOne that follows blocks this loop
                                        // until the semaphore is released elsewhere. The order is
                                        // marked SYSTEM_ERROR only after that wait returns.
                                        CtrlCommon.DispErrorAttention(15010, 3); // イメージ作成失敗
                                        commonGlobal.ErrAttn15010Semaphore[3].WaitOne(); // 最大10プロセスでrecieveしているので、HungUpさせて次の信号をまだ放たないようにする

                                        m_OrderLog.LogToMemory(0, string.Format("talmevexCreateImageException : {0} : {1}",
                                                               ex.Message, ex.GetType()));

                                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.SYSTEM_ERROR;
                                        orderData.dispData.status_Proc = eOpeScreenOrderStatus.SYSTEM_ERROR;
                                        orderData.dispData.errFlag = 1;
                                        disp_0x0010(orderData, ref screenEvent, true);
                                    }
                                    //オーダーステートマシンからの例外を捉える仕組み。
                                    //これがあると、例え他と連携しエラー解除促したとしても、既に次のメッセージが来たのでOrderStateMachine再開し、余計なエラーが出てしまう
                                    catch (talmevexOrderStateMachineException)
                                    {
                                        //オーダーステートマシンでエラーが発生した場合に、最低限のデータをセットして画面へ写す
                                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.SYSTEM_ERROR;
                                        orderData.dispData.status_Proc = eOpeScreenOrderStatus.SYSTEM_ERROR;
                                        orderData.dispData.errFlag = 1;
                                        disp_0x0010(orderData, ref screenEvent, true);
                                    }
                                    catch (talmevexDbException)
                                    {
                                        // A database error becomes a CREATE_IMAGE_NG event for the
                                        // displayed order ID, queued back to m_QueueBuffer, so the
                                        // failure is handled on a later pass.
                                        ManageQueue.EventMessageOrderID tmpEvent = new ManageQueue.EventMessageOrderID();
                                        tmpEvent.MessageID = EvtMsg.CREATE_IMAGE_NG;
                                        tmpEvent.Order_ID = orderData.dispData.Order_ID;

                                        m_QueueBuffer.EnqueueEvent(tmpEvent);
                                    }
                                    catch (talmevexIndexPrintLengthException)
                                    {
                                        ManageQueue.EventMessageOrderID tmpEvent = new ManageQueue.EventMessageOrderID();
                                        tmpEvent.MessageID = EvtMsg.CREATE_IMAGE_NG;
                                        tmpEvent.Order_ID = orderData.dispData.Order_ID;

                                        m_QueueBuffer.EnqueueEvent(tmpEvent);
                                        // Same handling as the database case, plus error attention
                                        // 10005.
                                        CtrlCommon.DispErrorAttention(10005, 0);
                                    }
                                    catch (talmevexOrderDispenserDistributionException)
                                    {
                                        //分配以外で全体的に使われるAPIの呼出で発生しているメッセージの取らえ方
                                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.DISTRIBUTION_ERROR;
                                        // Distribution failures set the display status to
                                        // DISTRIBUTION_ERROR but the processing status to
                                        // DATA_ACQUISITION. They also raise the error and
                                        // print-error flags and then show attention 10035.
                                        orderData.dispData.status_Proc = eOpeScreenOrderStatus.DATA_ACQUISITION;
                                        orderData.dispData.errFlag = 1;
                                        orderData.printError = true;
                                        disp_0x0010(orderData, ref screenEvent, true);

                                        //エラー代りにエラー見出し
                                        CtrlCommon.DispErrorAttention(10035, 0);
                                    }
                                    catch (talmevexOrderNotExistsDistributionDispenserException ex)
                                    {
                                        // Same status and flag changes as the previous case, but
                                        // no error attention is shown; the exception message is
                                        // only logged at level 3.
                                        orderData.dispData.status_Disp = eOpeScreenOrderStatus.DISTRIBUTION_ERROR;
                                        orderData.dispData.status_Proc = eOpeScreenOrderStatus.DATA_ACQUISITION;
                                        orderData.dispData.errFlag = 1;
                                        orderData.printError = true;
                                        disp_0x0010(orderData, ref screenEvent, true);

                                        m_OrderLog.LogToMemory(3, ex.Message);
                                    }
                                    //------- 分配オーバー 画面出力
                                    if (screenEvent.Count > 0)
                                    {
                                        // Sends the update events from OSM and from the catches
                                        // above, after the state machine has returned.
                                        for (int i = 0; i < screenEvent.Count; i++)
                                        {
                                            //画面にイベントを出力
                                            m_OpeScreen.EnqueueEvent(screenEvent[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    // Events with an empty order ID, including the hot-folder
                                    // messages blanked above, get only the handling in
                                    // ProcNullOrderIDMessage.
                                    ProcNullOrderIDMessage(queueEvent, messageID);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Any exception not caught inside ends up here, including one from
                                // ProcNullOrderIDMessage. The states are dumped, the loop blocks
                                // on the error semaphore and the whole data is saved. The break
                                // then leaves the while loop, so mainProcess returns after this
                                // event.
                                ProcOrderStateMessageException(WSM, wholeData, messageID, orderData,
                                    beforeState00, beforeState01, beforeState02, beforeState03, beforeState04, beforeState05, ex);
                                break;
                            }
                        }
                        //処理できないときの処理
                        if (CRegAcc.GetSystemCheckMode && messageID == EvtMsg.POI_STATE_INITIALIZE)
                        {
                            // After either branch, in system-check mode, a POI_STATE_INITIALIZE
                            // that the state machine did not mark as received shows a modal
                            // message box on this thread. The loop pauses until the box is
                            // dismissed.
                            if (!WSM.IsPOI_STATE_INITIALIZE_received)
                            {
                                //送信失敗(処理されず)
                                MessageBox.Show("出力先変更:EVENT_STATE_INITIALIZEが処理されませんでした", "システムチェックモード[メインC-002]", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }

                    }

                    // Drops the reference to the processed event before the next pass.
                    queueEvent = null;

                    //Sleepしているとメッセージが溜まることがあるので，Sleepを行わない
                }
            }
            catch (System.Exception ex)
            {
                // Last-resort handler for the whole loop. It logs and flushes the log file, shows
                // attention 15010 and blocks on the semaphore. It then empties the
                // image-acquisition, judge, print, print-output and media-output lists, so they
                // are saved empty along with the screen values, and returns.
                m_OrderLog.LogToMemory(0, string.Format("mainProcess() :{0} : {1}",
                                       ex.Message, ex.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
                commonGlobal.ErrAttn15010Semaphore[3]
                          = new System.Threading.Semaphore(0, 10, "ErrAttn15010Semaphore_3");
                CtrlCommon.DispErrorAttention(15010, 3);
                commonGlobal.ErrAttn15010Semaphore[3].WaitOne(); // 最大10プロセスでrecieveしているので、HungUpさせて次の信号をまだ放たないようにする

                //画像を作成中のオーダを情報出力しない
                wholeData.acqImage.Clear();
                wholeData.judge.Clear();
                wholeData.print.Clear();
                wholeData.printOutImage.Clear();
                wholeData.mediaOutImage.Clear();
                WSM.saveWholeData(wholeData);
                m_opeScrnVal.saveOpeScrnData();
                return;
            }
        }

        /// <summary>
        /// OrderStateMachineで例外が発生した場合の処理
        /// </summary>
        /// <param name="WSM"></param>
        /// <param name="m_wholeData"></param>
        /// <param name="messageID"></param>
        /// <param name="orderData"></param>
        /// <param name="beforeState00"></param>
        /// <param name="beforeState01"></param>
        /// <param name="beforeState02"></param>
        /// <param name="beforeState03"></param>
        /// <param name="beforeState04"></param>
        /// <param name="beforeState05"></param>
        /// <param name="er"></param>
        private void ProcOrderStateMessageException(WholeStateMachine WSM, tWholeData m_wholeData, EvtMsg messageID, tOrderData orderData,
                                                     eOrderState[] beforeState00, eOrderState[] beforeState01, eOrderState[] beforeState02,
                                                     eOrderState[] beforeState03, eOrderState[] beforeState04, eOrderState[] beforeState05,
                                                     System.Exception er)
        {
            // Writes an error block to m_OrderLog at level 0: exception type and message, order
            // ID, message ID and stack trace, then all six state rows before and after OSM. With a
            // row length of 2, that is 12 "before" lines when a copy exists and 12 "after" lines,
            // each like "after OrderStateMachine[3,1]" followed by the state name.
            m_OrderLog.LogToMemory(0, string.Format("===================================="));
            m_OrderLog.LogToMemory(0, string.Format("mainProcess(OrderStateMachine) : {0} : {1} : {2}",
                                    er.GetType(), er.Message, er.GetType()));
            m_OrderLog.LogToMemory(0, "                               : OrderID   = " + orderData.evtData.Order_ID);
            m_OrderLog.LogToMemory(0, string.Format("                               : MessageID = " + messageID.ToString()));
            m_OrderLog.LogToMemory(0, string.Format("                               : Stack Trace"));
            CCommonLog.putLogStackTrace(m_OrderLog, er.StackTrace);
            //****オーダーステイト毎に処理前情報を出力する
            if (beforeState00 != null)
            {
                m_OrderLog.LogToMemory(0, string.Format("===================================="));
                // Skipped when no copy was taken, because the arrays are still null; the loop uses
                // the current state00 length, which is the length the copies were allocated with.
                for (int i = 0; i < orderData.state00.Length; i++)
                {
                    m_OrderLog.LogToMemory(0, "before OrderStateMachine[0," + i.ToString() + "]" + beforeState00[i].ToString());
                    m_OrderLog.LogToMemory(0, "before OrderStateMachine[1," + i.ToString() + "]" + beforeState01[i].ToString());
                    m_OrderLog.LogToMemory(0, "before OrderStateMachine[2," + i.ToString() + "]" + beforeState02[i].ToString());
                    m_OrderLog.LogToMemory(0, "before OrderStateMachine[3," + i.ToString() + "]" + beforeState03[i].ToString());
                    m_OrderLog.LogToMemory(0, "before OrderStateMachine[4," + i.ToString() + "]" + beforeState04[i].ToString());
                    m_OrderLog.LogToMemory(0, "before OrderStateMachine[5," + i.ToString() + "]" + beforeState05[i].ToString());
                }
            }
            m_OrderLog.LogToMemory(0, string.Format("===================================="));
            for (int i = 0; i < orderData.state00.Length; i++)
            {
                m_OrderLog.LogToMemory(0, "after OrderStateMachine[0," + i.ToString() + "]" + orderData.state00[i].ToString());
                m_OrderLog.LogToMemory(0, "after OrderStateMachine[1," + i.ToString() + "]" + orderData.state01[i].ToString());
                m_OrderLog.LogToMemory(0, "after OrderStateMachine[2," + i.ToString() + "]" + orderData.state02[i].ToString());
                m_OrderLog.LogToMemory(0, "after OrderStateMachine[3," + i.ToString() + "]" + orderData.state03[i].ToString());
                m_OrderLog.LogToMemory(0, "after OrderStateMachine[4," + i.ToString() + "]" + orderData.state04[i].ToString());
                m_OrderLog.LogToMemory(0, "after OrderStateMachine[5," + i.ToString() + "]" + orderData.state05[i].ToString());
            }
            m_OrderLog.LogToMemory(0, string.Format("===================================="));
            // The log is flushed to file before the blocking wait, so the dump is on disk while
            // the loop stays halted.
            m_OrderLog.FileOut();
            commonGlobal.ErrAttn15010Semaphore[3]
                      = new System.Threading.Semaphore(0, 10, "ErrAttn15010Semaphore_3");
            CtrlCommon.DispErrorAttention(15010, 3);
            commonGlobal.ErrAttn15010Semaphore[3].WaitOne(); // 最大10プロセスでrecieveしているので、HungUpさせて次の信号をまだ放たないようにする

            //画像を作成中のオーダを情報出力しない
            m_wholeData.acqImage.Clear();
            m_wholeData.judge.Clear();
            m_wholeData.print.Clear();
            m_wholeData.printOutImage.Clear();
            m_wholeData.mediaOutImage.Clear();
            // Saved only after the five in-progress lists are cleared; the caller then breaks out
            // of the main loop.
            WSM.saveWholeData(m_wholeData);
            m_opeScrnVal.saveOpeScrnData();
        }

        /// <summary>
        /// オーダーIDがNullの場合の処理
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="messageID"></param>
        private void ProcNullOrderIDMessage(object inEvent, EvtMsg messageID)
        {
            // Every event without an order ID is logged at level 1. Only four message IDs lead to
            // further action; any other ID stops here.
            m_OrderLog.LogToMemory(1, string.Format("★★★ オーダーステイトで処理されなかったメッセージ (" + messageID.ToString() + ")"));
            if (messageID == EvtMsg.DELIVER_INFOMATION_CANCEL)
            {
                // The cancel event's own order ID is sent to the screen as ORDER_DATA_DELETE, so
                // the screen drops that order even though the order state machine never received
                // the event.
                EventMessageOrderID tmp = (EventMessageOrderID)inEvent;
                OpeScreenOrderID screenOrderID = new OpeScreenOrderID();
                screenOrderID.messageID = eOpeScrnMessage.ORDER_DATA_DELETE;

                screenOrderID.Order_ID = tmp.Order_ID;
                m_OrderLog.LogToMemory(1, "★★★ 画面に削除(0x0011)を通知 (" + tmp.Order_ID + ")");
                m_OpeScreen.EnqueueEvent(screenOrderID);
            }
            else if (messageID == EvtMsg.COMPLETE_JOB)
            {
                EventMessageCompleteJob tmp = (EventMessageCompleteJob)inEvent;
                // Both COMPLETE_JOB and QUEUE_BUFFER_LIMIT_JOB grant screen operation permission
                // with the fixed ID "OrderID Not Exists", since this path has no order ID.
                OpeScreenOrderID screenOrderID = new OpeScreenOrderID();
                screenOrderID.messageID = eOpeScrnMessage.EVT_OPERATION_PERMISSION;
                screenOrderID.Order_ID = "OrderID Not Exists";
                m_OrderLog.LogToMemory(1, string.Format("★★★ 画面操作許可通知を通知(0x0015)を通知"));
                m_OpeScreen.EnqueueEvent(screenOrderID);
            }
            else if (messageID == EvtMsg.QUEUE_BUFFER_LIMIT_JOB)
            {
                OpeScreenOrderID screenOrderID = new OpeScreenOrderID();
                screenOrderID.messageID = eOpeScrnMessage.EVT_OPERATION_PERMISSION;
                screenOrderID.Order_ID = "OrderID Not Exists";
                m_OrderLog.LogToMemory(1, string.Format("★★★ 画面操作許可通知を通知(0x0015)を通知"));
                m_OpeScreen.EnqueueEvent(screenOrderID);
            }
            else if (messageID == EvtMsg.NHF_CREATE_FILE_COMPLETE)
            {
                try
                {
                    // Any switch value other than exactly "Off", including null, enables the
                    // deletion handling.
                    if (CCommonCtrlConfig.contConfig.Debug.NHF_Plus_Folder_Delete_SW != "Off")
                    {
                        EventMessagePathOrderID eventInfo = (EventMessagePathOrderID)inEvent;

                        NHF_Plus_Complete nhfCompFile;
                        // The completion file at the event path is read from XML. Only an
                        // m_FDelete_Folder value of 1 hands a deletion task to the order
                        // sub-thread's queue; any other value only logs that the folder is kept.
                        XmlAccess.XMLFile2Struct(eventInfo.Path, out nhfCompFile);
                        if (nhfCompFile.m_FDelete_Folder == 1)
                        {
                            m_OrderLog.LogToMemory(1, string.Format("NHF+フォルダーを削除する : {0}",
                                              eventInfo.Path));

                            //NHFplusフォルダを削除する
                            CDeleteNhfPlusFolder target = new CDeleteNhfPlusFolder();
                            target.NhfPlusFolderPath = eventInfo.Path;
                            m_OrderSubThread.EnqueueEvent(target, true);
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(1, string.Format("NHF+フォルダーを削除しない : {0}",
                                                     eventInfo.Path));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Read or cast failures are logged at level 0 and do not reach the main loop's
                    // exception handlers.
                    m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Npgsqlのログ出力設定
        /// </summary>
        private static void setNpgsqlLogConfig()
        {
            // GetFullPath resolves the relative path against the current working directory, so
            // from X:\a\b\c\d it becomes X:\a\common\logData\NpgsqlError.Log. File.Delete does
            // nothing when the file is absent. Only errors such as a missing directory or a file
            // in use reach the catch, which logs them to the common control log.
            string path = Path.GetFullPath(Path.Combine("..\\", "..\\", "..\\", "common\\logData", "NpgsqlError.Log"));
            try
            {
                File.Delete(path);
            }
            catch (System.Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("Exception : {0} : {1}",
                                ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }

        }

        /// <summary>
        /// 0x0010送信処理
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="screenEvent"></param>
        private void disp_0x0010(tOrderData orderData, ref List<object> screenEvent, bool updateFlg)
        {
            // An order whose first state00 entry is COMPLETION gets no update event, only a
            // level-0 log line with its display order number. Every other order gets an
            // ORDER_DATA_UPDATE event carrying dispData and updateFlg, added to screenEvent for
            // the caller to send.
            if (orderData.state00[0] != eOrderState.COMPLETION)
            {
                OpeScreenOrderItemEvent Data = new OpeScreenOrderItemEvent();
                Data.item = orderData.dispData;
                Data.updateFlg = updateFlg;
                Data.messageID = eOpeScrnMessage.ORDER_DATA_UPDATE;
                screenEvent.Add(Data);
            }
            else
            {
                m_OrderLog.LogToMemory(0, "[" + orderData.orderData.Order_No_Disp + "]★★★★★in MainControl,orderData.state00[0]==eOrderState.COMPLETION");
            }
        }
    }
}
