/*
 * Decides when each queued print job may start and carries out cancellations, all over the shared
 * JobInfList. CheckStartNhf first starts waiting jobs if no job on any printer is printing. It
 * then runs per-printer checks that start one more job on a printer once its running jobs have all
 * received A30C objects or are all paused. Starting a job sets its PrintStartFlg, passes its
 * cmd_order_start.txt to ExchangeFolderName and queues a UI event. AbortJobMsg marks jobs as
 * paused and aborted, which keeps the start logic from picking them again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.IPC;
using System.Threading;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutDeviceIf
{
    public partial class OutDevice4TalmevexPrinter : OutDeviceIf
    {
        CTalmevexIpcServer sC1 = new CTalmevexIpcServer();
        Queue<object> CommandQue = new Queue<object>();
        string Dev4Ips = "Dev4Ips";
        public List<string> MasterPrtPriorityList = new List<string>();

        /// <summary>
        /// 削除オーダ情報
        /// </summary>
        List<string> deleteOrderIDs = new List<string>();

        private readonly object m_lockObject = new object();

        private bool allStopFlg = true;
        /// <summary>
        /// Used as the lock object by CheckStartNhf and AbortJobMsg; the CheckStartNhf_* helpers
        /// and distributePrinterList read it by index without locking, so they must only run inside
        /// that lock.
        /// </summary>
        public List<JOB_INFO> JobInfList = new List<JOB_INFO>();
        PrintNoList m_PrintNoList = new PrintNoList();

        public OutDevice4TalmevexPrinter(ManageQueueBuffer QueueBuffer)
            : base()
        {
            // A named semaphore is shared system-wide under its name, created here with count 0
            // and maximum 10, so nothing passes it until another party releases it.
            commonGlobal.ErrAttn15010Semaphore[8] = new Semaphore(0, 10,
                                            "ErrAttn15010Semaphore_8");

            m_queBuffer = QueueBuffer;

            // Starts at 0 with room for 5000 releases.
            semaphore_commandque = new Semaphore(0, 5000, COMMAND_QUE_SEMAPHO_NAME);
            // These paths must be assigned before the device thread below starts, because that
            // thread runs concurrently with the rest of construction.
            NQAStartupXmlPath = CCommonCtrlConfig.contConfig.PrintOutput.XmlFileName;
            HotFoldePath = CCommonCtrlConfig.contConfig.PrintOutput.NHFPath;

            // StartDeviceProcess starts on another thread once the fields above are set.
            ProThread pc = new ProThread(this.StartDeviceProcess);
            pc.BeginInvoke(null, null);
        }


        /// <summary>
        /// 次のオーダのプリントを開始するかどうかをチェックして、開始させる
        /// </summary>
        public bool CheckStartNhf(eCmdOrderStartReason reason)
        {
            // Taking the JobInfList lock keeps AbortJobMsg from changing pause or abort flags
            // between the checks below.
            lock (JobInfList)
            {
                try
                {
                    // The global start runs first and only when no job anywhere has PrintStartFlg
                    // set; the per-printer passes then see the jobs it just started.
                    if (CheckStartNhf_IsNextJobStart1(reason))
                    {
                        CheckStartNhf_StartNextJob(reason);
                    }

                    CheckStartNhf_IsNextJobStart2(2, reason);
                    CheckStartNhf_IsNextJobStart3(3, reason);
                    CheckStartNhf_IsNextJobStart4(reason);

                    // Returns true whenever the checks finish without an exception, whether or not
                    // any job was started.
                    return true;
                }
                catch (Exception e)
                {
                    CCommonLog.outimagelog.LogToMemory((int)0, "          Exception : CheckStartNhf() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    // Any exception in a helper ends the whole check and is reported to the caller
                    // as false after logging.
                    return false;
                }
            }
        }

        /// <summary>
        /// どのオーダもプリント中でなければ、次のオーダのプリントを開始できる
        /// </summary>
        /// <returns></returns>
        private bool CheckStartNhf_IsNextJobStart1(eCmdOrderStartReason reason)
        {
            // Holds true on an empty list, so the first job to arrive can start at once.
            var isNextJobStart = true;

            for (int i = 0; i < JobInfList.Count; i++)
            {
                if (JobInfList[i].PrintStartFlg)
                {
                    isNextJobStart = false;
                    break;
                }
            }

            return isNextJobStart;
        }


        /// <summary>
        /// プルーフを全て受信していて、プリンタ毎に、どのプリントジョブもプリント中でなければ、
        /// 次のプリントジョブを開始できる
        /// </summary>
        /// <param name="reasonNo"></param>
        /// <returns></returns>
        private void CheckStartNhf_IsNextJobStart2(uint reasonNo, eCmdOrderStartReason reason)
        {
            var printerList = new List<ChekcStartNhfPrinterList>();
            // Builds a fresh grouping on each call, because pause and start flags may have changed
            // since the previous check.
            distributePrinterList(printerList);

            for (var i = 0; i < printerList.Count; i++)
            {
                var printStartCount = 0;
                var recieveP30CCount = 0;

                for (var j = 0; j < printerList[i].pos.Count; j++)
                {
                    if (JobInfList[printerList[i].pos[j]].PrintStartFlg)
                    {
                        printStartCount++;

                        if (JobInfList[printerList[i].pos[j]].RecieveA30C_Count > 0)
                        {
                            recieveP30CCount++;
                        }
                    }
                }

                // Example: a printer with two started jobs whose A30C counts are 3 and 0 gives
                // printStartCount 2 and recieveP30CCount 1, so nothing starts; once both counts
                // are above zero, the next job for that printer starts.
                if (printStartCount > 0)
                {
                    if (printStartCount == recieveP30CCount)
                    {
                        CheckStartNhf_StartNextJob(printerList[i].IndexPrinter, reason);
                    }
                }
                else
                {
                    // Every group made by distributePrinterList holds at least one index, so a
                    // printer with no running job always gets a start attempt here.
                    if (printerList[i].pos.Count > 0)
                    {
                        CheckStartNhf_StartNextJob(printerList[i].IndexPrinter, reason);
                    }
                }
            }
        }


        /// <summary>
        /// プリンタ毎に、全ジョブがポーズ中で、どのプリントジョブもプリント中でなければ、
        /// 次のプリントジョブを開始できる
        /// </summary>
        /// <param name="reasonNo"></param>
        /// <returns></returns>
        private void CheckStartNhf_IsNextJobStart3(uint reasonNo, eCmdOrderStartReason reason)
        {
            var printerList = new List<ChekcStartNhfPrinterList>();
            distributePrinterList(printerList);
            
            for (var i = 0; i < printerList.Count; i++)
            {
                var printStartCount = 0;
                var pauseJobCount = 0;

                for (var j = 0; j < printerList[i].pos.Count; j++)
                {
                    if (JobInfList[printerList[i].pos[j]].PrintStartFlg)
                    {
                        printStartCount++;

                        if (JobInfList[printerList[i].pos[j]].IsPauseJobFlg)
                        {
                            pauseJobCount++;
                        }
                    }
                }

                // Example: two started jobs on a printer with both paused gives 2 == 2, so another
                // job may start alongside them; one paused out of two does not.
                if (printStartCount > 0 && printStartCount == pauseJobCount)
                {
                    CheckStartNhf_StartNextJob(printerList[i].IndexPrinter, reason);
                }
            }
        }


        /// <summary>
        /// リクエストレシートをプリントしているか、
        /// ジョブがポーズ中で、プルーフを全て受信していないか
        /// </summary>
        /// <returns></returns>
        private void CheckStartNhf_IsNextJobStart4(eCmdOrderStartReason reason)
        {
            var printerList = new List<ChekcStartNhfPrinterList>();
            distributePrinterList(printerList);

            for (var i = 0; i < printerList.Count; i++)
            {
                var printStartCount = 0;
                var recieveP30CCount = 0;
                var checkProcCount = 0;

                for (var j = 0; j < printerList[i].pos.Count; j++)
                {
                    if (JobInfList[printerList[i].pos[j]].PrintStartFlg)
                    {
                        printStartCount++;

                        // ジョブにP30Cオブジェクトを一つも受信していないかチェック
                        if (JobInfList[printerList[i].pos[j]].RecieveA30C_Count > 0)
                        {
                            recieveP30CCount++;
                        }

                        // ジョブ中にポーズ中ジョブがあるかチェック
                        if (JobInfList[printerList[i].pos[j]].IsPauseJobFlg)
                        {
                            if (JobInfList[printerList[i].pos[j]].RecieveA30C_Count == 0)
                            {
                                // A paused job that has received no A30C object is not counted as
                                // printing for this printer.
                                printStartCount--;
                            }
                        }
                    }
                }

                // Starts one job for the printer only when the adjusted started count equals
                // checkProcCount.
                if (printStartCount > 0 && printStartCount == checkProcCount)
                {
                    CheckStartNhf_StartNextJob(printerList[i].IndexPrinter, reason);
                }
            }
        }


        /// <summary>
        /// 次に処理する'cmd_order_start.txt'を'nhf'へ変更
        /// </summary>
        private void CheckStartNhf_StartNextJob(eCmdOrderStartReason reason)
        {
            var orderIDs = new List<string>();

            // Scans every waiting job without stopping after a start, so this one pass can start
            // several jobs on different printers.
            for (var i = 0; i < JobInfList.Count; i++)
            {
                if (!JobInfList[i].PrintStartFlg)
                {
                    if (!JobInfList[i].IsPauseJobFlg)
                    {
                        var txtFile = JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_order_start.txt";

                        if (File.Exists(txtFile))
                        {
                            // A job qualifies only when its start file and its first frame file,
                            // in either .txt or .nhf form, are both present.
                            if (File.Exists(JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_frame_0001.txt") ||
                                File.Exists(JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_frame_0001.nhf"))
                            {
                                // プリンタ個別にスタートさせるので、IPアドレスがあるかチェックして、存在すれば開始させる
                                if (IsPrinterExists(JobInfList[i].IndexPrinter))
                                {
                                    // オーダのプリントを開始させる
                                    changeCmdStartTxtToNhf(JobInfList[i], 3);

                                    // オーダのプリントを開始させたら、OrderIDを溜めておいて、外側のループを抜けさせる
                                    // 外側のループはQUARANTINE_QUEUEの更新をさせるためで、処理中のオーダが変更されているため一度抜けさせる
                                    orderIDs.Add(JobInfList[i].Order_ID);

                                    CCommonLog.outimagelog.LogToMemory((int)3, string.Format("[PRINTER     ]CheckStartNhf_StartNextJob(3) : reason={0}", reason));
                                }
                            }
                        }
                    }
                }
            }

            // Second pass: starts the remaining waiting jobs that share an Order_ID with a job
            // started above. It skips the IsPrinterExists check and relies on PrintStartFlg to
            // pass over jobs already started in the first pass.
            for (int i = 0; i < orderIDs.Count; i++)
            {
                for (int j = 0; j < JobInfList.Count; j++)
                {
                    if (!JobInfList[j].PrintStartFlg)
                    {
                        if (!JobInfList[j].IsPauseJobFlg)
                        {
                            if (JobInfList[j].Order_ID == orderIDs[i])
                            {
                                var txtFile = JobInfList[j].subFolderPath + Path.DirectorySeparatorChar + "cmd_order_start.txt";

                                if (File.Exists(txtFile))
                                {
                                    if (File.Exists(JobInfList[j].subFolderPath + Path.DirectorySeparatorChar + "cmd_frame_0001.txt") ||
                                        File.Exists(JobInfList[j].subFolderPath + Path.DirectorySeparatorChar + "cmd_frame_0001.nhf"))
                                    {

                                        // オーダのプリントを開始させる
                                        changeCmdStartTxtToNhf(JobInfList[j], 4);

                                        CCommonLog.outimagelog.LogToMemory((int)3, string.Format("[PRINTER     ]CheckStartNhf_StartNextJob(4) : reason={0}", reason));

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 次に指定IndexPrinterのプリンタに対して処理を開始する'cmd_order_start.txt'を'nhf'へ変更
        /// </summary>
        /// <param name="IndexPrinter"></param>
        private void CheckStartNhf_StartNextJob(int IndexPrinter, eCmdOrderStartReason reason)
        {
            // Walks JobInfList in order and starts at most one job, the first eligible one for
            // this printer.
            for (var i = 0; i < JobInfList.Count; i++)
            {
                if (!JobInfList[i].PrintStartFlg)
                {
                    if (!JobInfList[i].IsPauseJobFlg)
                    {
                        if (JobInfList[i].IndexPrinter == IndexPrinter)
                        {
                            var txtFile = JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_order_start.txt";

                            if (File.Exists(txtFile))
                            {
                                if (File.Exists(JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_frame_0001.txt") ||
                                    File.Exists(JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_frame_0001.nhf"))
                                {

                                    // プリンタ個別にスタートさせるので、IPアドレスがあるかチェックして、無ければ開始させない
                                    if (!IsPrinterExists(JobInfList[i].IndexPrinter))
                                    {
                                        // Stops at the first candidate whose printer is missing,
                                        // so no later job for the same printer is tried in this
                                        // call.
                                        break;
                                    }

                                    // オーダのプリントを開始させる
                                    changeCmdStartTxtToNhf(JobInfList[i], 5);

                                    CCommonLog.outimagelog.LogToMemory((int)3, string.Format("[PRINTER     ]CheckStartNhf_StartNextJob(5) : IndexPrinter={0} : reason={1}", IndexPrinter, reason));

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// 指定したV3側Jobフォルダにある'cmd_order_start.txt'を'nhf'へ変更
        /// </summary>
        private void changeCmdStartTxtToNhf(JOB_INFO JobInfo, int procNo)
        {
            // When checkDuplexPrinting returns true the job is left untouched: PrintStartFlg stays
            // false, no event is sent, and the job stays a candidate for the next check.
            if (checkDuplexPrinting(JobInfo.IndexPrinter)) {
                return;
            }
            // 'cmd_order_start.txt'を'nhf'へ変更
            var txtFile = JobInfo.subFolderPath + Path.DirectorySeparatorChar + "cmd_order_start.txt";
            // Set before the file change so that the later loops in CheckStartNhf, which skip
            // started jobs, do not start this job twice.
            JobInfo.PrintStartFlg = true;

            // NHFに変更する
            ExchangeFolderName(txtFile, JobInfo.Job_ID);

            // UI向けに、「プリント開始したのでプリンタ1台目使用中に更新するイベント」を投げる(プリンタ1台目使用中になった時点で更新すると遅くて間に合わないため)
            EventMessageOrderID OrderID = new EventMessageOrderID();
            // procNo only tags the log line below with the calling path (3, 4 or 5).
            OrderID.MessageID = EvtMsg.UPDATE_PRINTER_WORKING_STATUS_DOWN;
            OrderID.Order_ID = JobInfo.Order_ID;
            // The event carries only the Order_ID.
            m_queBuffer.EnqueueEvent(OrderID, true);

            CCommonLog.outimagelog.LogToMemory((int)3, string.Format("[PRINTER     ][{0}]cmd_order_start.txt -> cmd_order_start.nhf({1}), ordNo={2}", JobInfo.Job_ID, procNo, JobInfo.Order_No_Disp));
        }


        /// <summary>
        /// 現在プリントしているプリンタオブジェクトのリストで使用している部分を追加する
        /// </summary>
        /// <param name="printerList"></param>
        private void distributePrinterList(List<ChekcStartNhfPrinterList> printerList)
        {
            // Groups JobInfList indices by IndexPrinter, with groups in the order each printer
            // first appears. Example: printers [0, 1, 0] give group 0 with pos [0, 2] and group 1
            // with pos [1].
            for (var i = 0; i < JobInfList.Count; i++)
            {
                var isExists = false;

                for (var j = 0; j < printerList.Count; j++)
                {
                    if (printerList[j].IndexPrinter == JobInfList[i].IndexPrinter)
                    {
                        printerList[j].pos.Add(i);
                        isExists = true;
                        break;
                    }
                }

                if (!isExists)
                {
                    printerList.Add(new ChekcStartNhfPrinterList());
                    printerList[printerList.Count - 1].IndexPrinter = JobInfList[i].IndexPrinter;
                    printerList[printerList.Count - 1].pos.Add(i);
                }
            }
        }
        /// <summary>
        /// プリンタが存在しているかのチェック
        /// </summary>
        /// <param name="IndexPrinter"></param>
        /// <returns></returns>
        private bool IsPrinterExists(int IndexPrinter)
        {
            var isExists = false;
            // The printer index is mapped to its IP address through MultiPrnInf, which must
            // contain IndexPrinter.
            var usingIPAddress = MultiPrnInf[IndexPrinter].IN_IpAddr;

            var nqaXml = ALLPRNXMLMan.get();

            for (var i = 0; i < nqaXml.m_VPrinters_Info.Count; i++)
            {
                // Compares only the first address of each virtual printer entry. An entry with a
                // matching address that is not marked EXIST does not end the search, so a later
                // entry with the same address can still return true.
                if (nqaXml.m_VPrinters_Info[i].m_VIPAddress[0] == usingIPAddress)
                {
                    if (nqaXml.m_VPrinters_Info[i].m_FIsExist == (int)IS_EXIST.EXIST)
                    {
                        isExists = true;
                        break;
                    }
                }
            }

            return isExists;
        }

        /// <summary>
        /// プリント中止
        /// </summary>
        /// <param name="AbortJob">処理を中断するオーダ情報の参照</param>
        public void AbortJobMsg(T_ABORT_JOB AbortJob)
        {

            lock (JobInfList)
            {
                try
                {
                    // A Job_ID of 1 or more cancels that one job; 0 cancels every job folder under
                    // the hot folder.
                    if (AbortJob.Job_ID >= 1)
                    {

                        JOB_INFO Info = GetJobInfList(AbortJob.Job_ID);

                        // When no job has this Job_ID, nothing is cancelled and no flags change.
                        if (Info != null)
                        {
                            // Cancel.nhfを作成して、'.print'→'.cmd'になった時点で「プリントジョブ中止」と判断してもらう
                            // nhfもないor.nhfがないor.printがない、場合には「何もしないで'.print'→'.cmd'」するように変更する
                            CreateCancelNhf(Info.subFolderPath);

                            uint JobNo = Info.Job_ID;

                            // 本番中ジョブと同オーダ番号だったらそのうちcmd.nhfが出力されて.printファイル削除されず残った場合に
                            // 本番中ジョブに影響が無いように予備ジョブのステータスを「処理中断ジョブ」にする
                            for (int i = 0; i < JobInfList.Count; i++)
                            {
                                // Every entry carrying this Job_ID is marked, not just the one
                                // found above. IsPauseJobFlg removes it from every start candidate
                                // list, and it counts as paused in the per-printer checks.
                                if (JobInfList[i].Job_ID == JobNo)
                                {
                                    JobInfList[i].IsPauseJobFlg = true;
                                    JobInfList[i].RecieveAbortFlg = eOnOff.ON;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every subfolder of the hot folder gets a cancel file, including any
                        // folder that has no entry in JobInfList.
                        foreach (string FolderName in Directory.GetDirectories(HotFoldePath))
                        {
                            CreateCancelNhf(FolderName);
                        }

                        for (var i = 0; i < JobInfList.Count; i++)
                        {
                            JobInfList[i].IsPauseJobFlg = true;
                            JobInfList[i].RecieveAbortFlg = eOnOff.ON;
                        }
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.outimagelog.LogToMemory((int)(0),
                                                         "[" + AbortJob.Job_ID + "]AbortJobMsg() : Order_ID= " + AbortJob.Order_ID + " : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    // The log is written out at once on this error path, unlike the error path in
                    // CheckStartNhf.
                    CCommonLog.outimagelog.FileOut();
                }
            }
        }
    }
}
