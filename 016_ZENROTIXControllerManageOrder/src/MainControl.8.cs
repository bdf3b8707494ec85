/*
 * Shuts down order management in a fixed order. It clears the per-thread end-check table, raises
 * end flags and posts end messages to worker threads, and stops the remaining threads. It then
 * polls until every table entry is true or the wait runs out. Next it runs "vacuum full" on the
 * local PostgreSQL database and writes the in-memory log to file. Exceptions are logged with their
 * stack trace, and the order-management end flag is set afterwards either way.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Data;					// DataTable用

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.NHFplus;
using ZENROTIX.DB;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.IPC;
using ZENROTIX.OutDeviceIf;





namespace ZENROTIX.Controller.ManageOrder
{
/// <summary>
/// 注文管理  Class
/// </summary>
/// <remarks>
/// 仕様
/// </remarks>
public partial class MainControl {
    #region "メソッド"
    public void EndCallBackfunc(object obj)
    {
        try {
            var mes = new OpeScreenMessageOnly();
            var evtMsg = new EventMessageOutputImageEndThreadKick();

            m_OrderLog.LogToMemory(3, string.Format("オーダー管理スレッド終了"));
            // Every entry starts as false, so the wait loop below can only finish early once each
            // entry has been set to true again.
            for (int i = 0; i < m_threadEndCallbackCheckTbl.Length; i++) {
                m_threadEndCallbackCheckTbl[i] = false;
            }

            this.m_obf.stopThread();
            this.m_Timer.m_EndFlag = true;
            this.m_TalmevexImgIfCs.m_EndFlag = true;
            // スレッドが止まってからポストしないとスレッドが止まらないことがある
            evtMsg.MessageID = EvtMsg.END_THREAD_MSG; 
            this.m_TalmevexImgIfCs.EnqueueEvent(evtMsg, true, string.Empty);
            //スレッドの終了
            //UI依存のオペレーションスレッド終了フラグを最初に立てる。高速化対策
            this.m_OpeScreen.m_EndFlag = true;
            // GUIスレッドとの終了リズムあわせが完了していないので先にオペレーションスレッドをポストする。FindWindowのタイムアウト防止。
            mes.messageID = eOpeScrnMessage.END_MAINTASK_MSG;
            this.m_OpeScreen.EnqueueEvent(mes);
            this.m_IpcServer.EndMessageReceive();

            // 出力デバイスコントロールのスレッドを終了
            this.m_OrderSubThread.StopThread();

            // 出力デバイスコントロールのスレッドを強制終了
            this.m_OD4EZSM.StopThread();

            // ezLabの独立スレッドを終了
            if (!string.IsNullOrEmpty(CRegAcc.getPCPInstallPath())) {
			    // The registered message is broadcast to all top-level windows, but only when the
			    // install path lookup returns a non-empty string.
			    PostMessage(HWND_BROADCAST, RegisterWindowMessage("ZENROTIX_APPS_CLOSE"), 0, 0);
            }

            // Schedulerが動いていない場合に生きているかもしれないezTelevison,Messenger,webMarqueeを切る
            if (!StatusFileManagement.IsSchedulerInstalled() && StatusFileManagement.IsSettingFileExists()) {
                this.m_ezom.EndThread();
            }

            // ezLab Device Controlのスレッドを強制終了
            this.m_OD4EZLab.StopThread();
            this.m_OnePassThread.StopThread();
            // 各スレッドのEndCallbackが呼ばれるのを待つ
            {
                int i, j;
                bool b;
                // The loop runs at most 100 rounds with a 200 ms sleep each, so the wait is about
                // 20 seconds at most. If the table has no entries, b stays true and the first
                // round breaks at once.
                for (i = 0; i < 100; i++) {
                    b = true;
                    for (j = 0; j < m_threadEndCallbackCheckTbl.Length; j++) {
                        if (!m_threadEndCallbackCheckTbl[j]) {
                            b = false;
                            break;
                        }
                    }
                    if (b) {
                        break;
                    }
                    Thread.Sleep(200);
                }
                // i only reaches 100 when every round ended without the break, meaning some entry
                // stayed false.
                if (i >= 100) {
                    m_OrderLog.LogToMemory(2, "スレッド終了 タイムアウト");
                }
            }
            // DBのvacuumを実施
            {
                var dbControl = new ZENROTIX.DB.manageDB();
                // The vacuum runs only when both Connect and Open return RES_DB_NO_ERROR.
                // Otherwise it is skipped without logging, and Close is called only after a
                // successful Open.
                if (dbControl.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<db-password>", 200) == ZENROTIX.DB.manageDB.eTalmevexDbRes.RES_DB_NO_ERROR) {
                    if (dbControl.Open() == ZENROTIX.DB.manageDB.eTalmevexDbRes.RES_DB_NO_ERROR) {
                        ZENROTIX.DB.manageDB.eTalmevexDbRes ret;
                        m_OrderLog.LogToMemory(2, "vacuum full start");
                        ret = dbControl.ExecuteNonQuery("vacuum full");
                        m_OrderLog.LogToMemory(2, "vacuum full end : res = " + ret);
                        dbControl.Close();
                    }
                }
            }
            m_OrderLog.FileOut();
        }
        catch(Exception ex)
        {
            // After this handler, execution falls through to the end-flag assignment, so order
            // management is marked ended even when shutdown failed partway.
            m_OrderLog.LogToMemory(0, "EndCallBackfunc() : " + ex.Message + " : " + ex.GetType());
            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            m_OrderLog.FileOut();
        }
        // オーダー管理を終了
        m_manageOrderEndFlg = true;
    }
    #endregion
}
}
