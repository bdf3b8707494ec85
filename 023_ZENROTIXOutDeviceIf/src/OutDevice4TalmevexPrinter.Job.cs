using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.IPC;
using ZENROTIX.WIN32API;

namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// The job side of the printer output: the calls of the order core are queued and a worker
    /// thread turns them into job folders and command files in the printer's hot folder (the
    /// same design as OutDevice4EZSM.RequestEnqueue / StartEZSMDeviceProcess).
    /// </summary>
    public partial class OutDevice4TalmevexPrinter : OutDeviceIf
    {
        /// <summary>
        /// プリンタ状態 (MultiPrinterInf.prnState of 0xA002)
        /// </summary>
        public enum PRN_STATE
        {
            PRN_OFFLINE = 0,
        }

        #region 出力要求
        public override bool StartOutJob(T_START_JOB StartJobInf, out E_RET_ERR ErrCode)
        {
            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[PRINTER     ][{0}]StartOutJob : Order_No={1} : IP={2}", StartJobInf.Job_ID, StartJobInf.Order_No_Disp, StartJobInf.ipAddr));
            RequestEnqueue(StartJobInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        public override bool OutImage(T_OUT_IMAGE OutImgInf, out E_RET_ERR ErrCode)
        {
            RequestEnqueue(OutImgInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        public override bool EndOutJob(T_END_JOB EndJobInf, out E_RET_ERR ErrCode)
        {
            RequestEnqueue(EndJobInf);
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        public override bool AbortJob(T_ABORT_JOB AbortJob, out E_RET_ERR ErrCode)
        {
            CCommonLog.outimagelog.LogToMemory(LogManagerDefC.INFO, string.Format("[PRINTER     ][{0}]AbortJob : Order_ID={1}", AbortJob.Job_ID, AbortJob.Order_ID));
            // 画像の移動に失敗しても、中止したオーダーなら処理を続ける (MoveImageToNHFFolder)
            lock (JobInfList)
            {
                if (!string.IsNullOrEmpty(AbortJob.Order_ID) && !deleteOrderIDs.Contains(AbortJob.Order_ID))
                {
                    deleteOrderIDs.Add(AbortJob.Order_ID);
                }
                // A job in the list (its start done) gets its Cancel.nhf at once: a printer change clears the order's
                // jobs (AbortClear) right after this call, which a queued abort found gone.
                if (JobInfList.Exists(job => job.Job_ID == AbortJob.Job_ID))
                {
                    AbortJobMsg(AbortJob);
                }
                else
                {
                    RequestEnqueue(AbortJob);
                }
            }
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// 終了処理: the worker stops, each print-output program is closed and answers with its end
        /// response (0xA007, Callback0xA007), then the receiver of the print-output programs stops.
        /// </summary>
        public override bool End(out E_RET_ERR ErrCode)
        {
            EndFlag = true;
            lock (m_lockObject)
            {
                semaphore_commandque.Release(1);
            }
            for (int i = 0; MultiPrnInf != null && i < MultiPrnInf.Length; i++)
            {
                System.Diagnostics.Process pom = MultiPrnInf[i].pomProcess;
                if (pom != null && !pom.HasExited && pom.CloseMainWindow())
                {
                    pom.WaitForExit(10000);
                }
            }
            sC1.EndMessageReceive();
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        private bool RequestEnqueue(object obj)
        {
            lock (m_lockObject)
            {
                try
                {
                    CommandQue.Enqueue(obj);
                    semaphore_commandque.Release(1);
                }
                catch (Exception ex)
                {
                    CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "RequestEnqueue() : Exception " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 印刷コマンド処理スレッド
        /// </summary>
        private void StartDeviceProcess()
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "OutDevice4TalmevexPrinter";
            }
            while (!EndFlag)
            {
                object command;
                try
                {
                    semaphore_commandque.WaitOne();
                    lock (m_lockObject)
                    {
                        if (CommandQue.Count == 0)
                        {
                            continue;
                        }
                        command = CommandQue.Dequeue();
                    }

                    if (command is T_START_JOB)
                    {
                        StartJobMsg((T_START_JOB)command);
                    }
                    else if (command is T_OUT_IMAGE)
                    {
                        OutImageData((T_OUT_IMAGE)command);
                    }
                    else if (command is T_END_JOB)
                    {
                        EndJobMsg((T_END_JOB)command);
                    }
                    else if (command is T_ABORT_JOB)
                    {
                        AbortJobMsg((T_ABORT_JOB)command);
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "StartDeviceProcess() : Exception " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                }
            }
        }

        /// <summary>
        /// ジョブ開始: the job folder "&lt;Job_ID&gt;.f" in the printer's hot folder (the urgent one for
        /// an immediate job) with cmd_order_start.txt, and the job in JobInfList. The start file
        /// stays .txt until CheckStartNhf hands it over.
        /// </summary>
        private void StartJobMsg(T_START_JOB StartJob)
        {
            int index = GetPrinterIndex(StartJob.ipAddr);
            if (index < 0)
            {
                CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, string.Format("[PRINTER     ][{0}]StartJobMsg() プリンタなし : IP={1}", StartJob.Job_ID, StartJob.ipAddr));
                return;
            }

            string hotFolder = Path.GetFullPath(HotFoldePath + Path.DirectorySeparatorChar + MultiPrnInf[index].Out_ipsName + (StartJob.immediate ? "_Urgent" : string.Empty));
            string jobFolder = hotFolder + Path.DirectorySeparatorChar + StartJob.Job_ID.ToString() + ".f";
            if (Directory.Exists(jobFolder))
            {
                Directory.Delete(jobFolder, true);
            }
            Directory.CreateDirectory(jobFolder);

            JOB_INFO jobInfo = new JOB_INFO();
            jobInfo.Job_ID = StartJob.Job_ID;
            jobInfo.Order_ID = StartJob.Order_ID;
            jobInfo.Order_No_Disp = StartJob.Order_No_Disp;
            jobInfo.IndexPrinter = index;
            jobInfo.subFolderPath = jobFolder;
            jobInfo.Express = StartJob.immediate;
            jobInfo.Priority = (eWholeDataPriority)StartJob.priority;
            jobInfo.IsPauseJobFlg = StartJob.IsPauseJobFlg;
            jobInfo.IsDuplexPrinting = StartJob.IsDuplexPrinting;
            jobInfo.IsDuplexPrinter = MultiPrnInf[index].IsDuplexPrinter;
            jobInfo.IPAddress = MultiPrnInf[index].IN_IpAddr;
            jobInfo.IsFADJob = StartJob.IsFADJob;

            string startFilePath = jobFolder + Path.DirectorySeparatorChar + ConstOutDevice.cmdOrderStartTxt;
            File.Create(startFilePath).Close();
            if (StartJob.printChStruct != null)
            {
                SetPrinterInformation(index, startFilePath, StartJob.printChStruct, StartJob.IndexFlag, StartJob.LabelIndexFlag, StartJob.MediaType, jobInfo);
            }
            if (StartJob.FADOrderData.Count > 0)
            {
                XmlAccess.XMLStruct2File(StartJob.FADOrderData[0], jobFolder + Path.DirectorySeparatorChar + ConstOutDevice.cmdFullAutoDispenserXml);
            }

            lock (JobInfList)
            {
                JobInfList.Add(jobInfo);
            }
            CCommonLog.outimagelog.LogToMemory(3, string.Format("[PRINTER     ][{0}]StartJobMsg() : Order_No={1} : Folder={2}", jobInfo.Job_ID, jobInfo.Order_No_Disp, jobFolder));
        }
        #endregion

        #region ファイル操作
        private void WriteIniFile(string section, string key, string value, string iniPath)
        {
            CTalmevexWin32API.WritePrivateProfileString(section, key, value, iniPath);
        }

        /// <summary>
        /// 'cmd_*.txt' を 'cmd_*.nhf' に変更してプリント出力モジュールに渡す
        /// </summary>
        private void ExchangeFolderName(string txtPath, uint jobId)
        {
            string nhfPath = Path.ChangeExtension(txtPath, ".nhf");
            if (File.Exists(nhfPath))
            {
                File.Delete(nhfPath);
            }
            File.Move(txtPath, nhfPath);
            CCommonLog.outimagelog.LogToMemory(3, string.Format("[PRINTER     ][{0}]{1} -> {2}", jobId, Path.GetFileName(txtPath), Path.GetFileName(nhfPath)));
        }

        /// <summary>
        /// ジョブフォルダに中止ファイル (Cancel.nhf) を作成する
        /// </summary>
        private void CreateCancelNhf(string jobFolder)
        {
            File.Create(jobFolder + Path.DirectorySeparatorChar + "Cancel.nhf").Close();
            CCommonLog.outimagelog.LogToMemory(3, "[PRINTER     ]Cancel.nhf : " + jobFolder);
        }
        #endregion

        #region 問い合わせ・操作
        public bool CheckStart(eCmdOrderStartReason reason)
        {
            return CheckStartNhf(reason);
        }

        /// <summary>
        /// IPアドレスに対応するプリンタの MultiPrnInf の位置 (なければ -1)
        /// </summary>
        public int GetPrinterIndex(string ipAddress)
        {
            if (MultiPrnInf == null)
            {
                return -1;
            }
            for (int i = 0; i < MultiPrnInf.Length; i++)
            {
                if (MultiPrnInf[i].IN_IpAddr == ipAddress)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// ジョブのフォルダ (なければ空文字)
        /// </summary>
        public string GetNHFFilePath(uint jobId)
        {
            lock (JobInfList)
            {
                JOB_INFO jobInfo = GetJobInfList(jobId);
                return (jobInfo == null) ? string.Empty : jobInfo.subFolderPath;
            }
        }

        /// <summary>
        /// オーダーの全ジョブの全コマが露光済みか (ジョブがなければ true)
        /// </summary>
        public bool IsJobExposed(string orderId)
        {
            lock (JobInfList)
            {
                foreach (JOB_INFO jobInfo in JobInfList)
                {
                    if (jobInfo.Order_ID == orderId && !jobInfo.IsAllImagesExposed())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 中止したオーダーの情報をクリア
        /// </summary>
        public void AbortClear(string orderId)
        {
            lock (JobInfList)
            {
                deleteOrderIDs.RemoveAll(id => id == orderId);
                JobInfList.RemoveAll(job => job.Order_ID == orderId);
            }
        }

        /// <summary>
        /// 未開始のジョブを、オーダーの並び (orderIds) の順に並べ替える
        /// </summary>
        public bool ChangeOrder(List<string> orderIds, string orderId)
        {
            lock (JobInfList)
            {
                try
                {
                    List<JOB_INFO> waiting = JobInfList.FindAll(job => !job.PrintStartFlg);
                    List<JOB_INFO> sorted = new List<JOB_INFO>();
                    foreach (string id in orderIds)
                    {
                        sorted.AddRange(waiting.FindAll(job => job.Order_ID == id));
                    }
                    sorted.AddRange(waiting.FindAll(job => !orderIds.Contains(job.Order_ID)));
                    JobInfList.RemoveAll(job => !job.PrintStartFlg);
                    JobInfList.AddRange(sorted);
                    CCommonLog.outimagelog.LogToMemory(3, string.Format("[PRINTER     ]ChangeOrder() : Order_ID={0} : 待ちジョブ数={1}", orderId, sorted.Count));
                    return true;
                }
                catch (Exception ex)
                {
                    CCommonLog.outimagelog.LogToMemory(LogManagerDefC.ERROR, "ChangeOrder() : " + ex.Message + " : " + ex.GetType().ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// ジョブの一時停止: the job keeps its place but is not started (CheckStartNhf).
        /// </summary>
        public bool PauseJob(uint jobId)
        {
            lock (JobInfList)
            {
                JOB_INFO jobInfo = GetJobInfList(jobId);
                if (jobInfo == null)
                {
                    return false;
                }
                jobInfo.IsPauseJobFlg = true;
            }
            return true;
        }

        /// <summary>
        /// ジョブの再開: 0x3A03 (JobID, FrameNo, Offset) to the job's print-output program.
        /// </summary>
        public bool Restart(uint jobId, ushort frameNo, ushort offset)
        {
            int indexPrn;
            lock (JobInfList)
            {
                JOB_INFO jobInfo = GetJobInfList(jobId);
                if (jobInfo == null)
                {
                    return false;
                }
                jobInfo.IsPauseJobFlg = false;
                indexPrn = jobInfo.IndexPrinter;
            }

            NQA2XML_3A03 restart = new NQA2XML_3A03();
            restart.m_VIPC_Header_NQA.Add(new IPC_Header_NQA());
            restart.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Add(new Source_Info_NQA());
            restart.m_VIPC_Header_NQA[0].m_VVersion.Add("1.00");
            restart.m_VIPC_Header_NQA[0].m_VMessageID.Add("0x3A03");
            restart.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost.Add("POM");
            restart.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To.Add(Dev4Ips);
            restart.m_FIPC_Body_3A03.m_FJobID = jobId.ToString();
            restart.m_FIPC_Body_3A03.m_FFrameNo = frameNo;
            restart.m_FIPC_Body_3A03.m_FOffset = offset;
            byte[] data;
            XmlAccess.XMLStruct2Mem(restart, out data);

            bool result = sendIpcToPOM(MultiPrnInf[indexPrn].Out_ipsName, data, (uint)indexPrn, 0x3A03) == eTalmevexIpcResult.OK;
            CheckStart(eCmdOrderStartReason.OUTIMAGE);
            return result;
        }

        public void SetAllStopFlg(bool stop)
        {
            allStopFlg = stop;
        }

        /// <summary>
        /// プリンタの予熱要求: no message of the print-output program for it is known, so it is
        /// only logged.
        /// </summary>
        public void PreparationPrinter(string ipAddress)
        {
            CCommonLog.outimagelog.LogToMemory(3, "[PRINTER     ]PreparationPrinter() : " + ipAddress);
        }

        public void ChangeLanguage(string languageStr)
        {
        }
        #endregion
    }
}
