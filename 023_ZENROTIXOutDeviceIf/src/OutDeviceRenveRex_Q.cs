/*
 * Public request methods put each request object into MediaComQue through Request and return
 * success at once, so true means queued, not done. ProcessStart handles the requests later on its
 * own thread, in queue order. EndOutJob for an INFO action also blocks until CallbackCopyInfo
 * releases m_SemaphorePublisherInfo or 30 seconds pass.
 */
using System;
using System.Threading;
using System.Xml.Serialization;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.OutDeviceIf
{
    public partial class OutDeviceRenveRex : OutDeviceIf
    {
        #region 送信キューイングメソッド

        //出力要求
        public override bool StartOutJob(T_START_JOB stStartJob, out E_RET_ERR enErrCode)
        {
            // The request is queued before logging, so ProcessStart may already be handling it
            // when the log line is written.
            Request(stStartJob);
            enErrCode = E_RET_ERR.ERR_SUCCESS;

            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][" + stStartJob.Order_No_Disp + "]Start_Jobキューイング"));

            return true;
        }

        //出力終了要求
        public bool EndOutJob(T_MEDIA_END_JOB stEndJobInf, out E_RET_ERR enErrCode)
        {
            // The end request is queued first so that ProcessStart can write the order while this
            // thread waits below.
            Request(stEndJobInf);
            enErrCode = E_RET_ERR.ERR_SUCCESS;

            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}]End_Jobキューイング : ServiceName={1} : Action = {2}", stEndJobInf.Order_No_Disp, stEndJobInf.ServiceName, stEndJobInf.Action));

            // INFOの時は、オーダー情報書き込み通知が来るまで待機する
            if (stEndJobInf.Action == "INFO")
            {
                // Returns after one release from CallbackCopyInfo (an order-information write or
                // an error) or after 30 seconds. The wait's result is not checked, so both cases
                // return true.
                m_SemaphorePublisherInfo.WaitOne(30000, false);
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}]End_Jobキューイング : 待機関数を抜けた", stEndJobInf.Order_No_Disp));
            }

            return true;
        }

        //出力画像情報の送信要求
        public override bool OutImage(T_OUT_MEDIA_IMAGE stOutImgInf, out E_RET_ERR enErrCode)
        {
            Request(stOutImgInf);
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            // Media_No[0] is read only for the log line.
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][" + stOutImgInf.Order_No_Disp + "][" + stOutImgInf.Media_No[0] + "]Out_Imageキューイング"));
            return true;
        }

        //オーダー削除要求
        public override bool DeleteJob(T_DELETE_JOB stDeleteJob, out E_RET_ERR enErrCode)
        {
            Request(stDeleteJob);
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]DeleteJobキューイング"));
            return true;
        }

        //オーダー取得要求
        public override bool OrderListJob(T_ORDERLIST_JOB stOrderListJob, out E_RET_ERR enErrCode)
        {
            Request(stOrderListJob);
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]OrderListJobキューイング"));
            return true;
        }

        //ログ取得要求
        public override bool LogListJob(T_LOGLIST_JOB stLogListJob, out E_RET_ERR enErrCode)
        {
            Request(stLogListJob);
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]LogListJobキューイング"));
            return true;
        }

        #endregion

        #region キューイングを行うための専属メゾット
        /*
         * 受けた要求をキューイングし、処理スレッドに通知する
        */
        private bool Request(object requestObj)
        {
            // Enqueue and Release happen under the same lock that ProcessStart takes to dequeue,
            // so a woken worker always finds the item in the queue.
            lock (s_MediaComQueLockObject)
            {
                MediaComQue.Enqueue(requestObj);
                try
                {
                    // Release throws SemaphoreFullException when the count would go past 5000. The
                    // error dialog is then shown and false returned, while the item stays in the
                    // queue.
                    MediaCommandSema.Release(1);
                }
                catch (Exception SempEx)
                {
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]Request() Exception : {0} : {1}", SempEx.Message, SempEx.GetType()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, SempEx.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                    commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                    CtrlCommon.DispErrorAttention(15010, 9);
                    commonGlobal.ErrAttn15010Semaphore[9].WaitOne();
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
