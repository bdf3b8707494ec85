/*
 * Stand-in for the print-output program (POM) of one printer, which the ZENROTIX controller starts
 * per printer as "<exe> /F <start-up xml>" (023 OutDevice4TalmevexPrinter.Initialize). No printer
 * exists here: the jobs that the controller hands over in the printer's hot folders are "printed"
 * by reading their command files, and every step is reported over the system's IPC (020) with the
 * XML messages of 003 XMLACC, as the controller's callbacks 0xA001-0xA30E expect them.
 *
 * Hot folder: a job is a folder "<Job_ID>.f" in one of the three hot folders of the start-up XML.
 * It is taken once cmd_order_start.nhf is there; its cmd_frame_NNNN.nhf ([Frame] FrameNum,
 * RepeatNum, FileName) are printed in turn, one sheet a scan of the hot folders (200 ms): a frame is
 * reported as exposed at its first sheet (0xA30C, 0xA30E) and printed after its RepeatNum sheets (0xA005); once
 * cmd_order_end.nhf is there and every frame is printed the job ends (0xA30D, 0xA006 status 0)
 * and its folder is renamed to "<Job_ID>.cmd". A Cancel.nhf in the job folder (or in the hot
 * folder itself, for all its jobs) ends the job with 0xA30A and 0xA006 status 2.
 * State: reported with 0xA002 (PrnState 2 idle, 3 printing: a job started and not ended, not paused) as it
 * starts, whenever it changes, and at each notify check, every NotifyCheckInterval (ms) of the start-up XML's
 * IpcInfo: nothing in the controller asks a print-output program for its state, and a report sent before the
 * controller's whole state has registered its printers finds none (016 WholeStateMachine PRINTER_DSP_INFO).
 * Requests: 0x3A04 pause all (answer 0xA309), 0x3A05 restart all, 0x3A03 restart one job,
 * 0x3A06 abort one job (answer 0xA30A). Closed by the controller at its end (023 OutDevice4TalmevexPrinter.End
 * closes the process: SIGTERM under Mono), it answers 0xA007 (Result 0) and ends; it also ends when the
 * controller's receiver is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Mono.Unix;
using Mono.Unix.Native;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.WIN32API;

namespace ZENROTIX.Stubs.POM
{
    public static class Program
    {
        static string s_host;            // the printer's IP address: the controller finds the printer by it
        static string s_ipcName;         // own receiver
        static string s_controller;      // the controller's receiver (Dev4Ips)
        static readonly object s_lock = new object();
        static bool s_paused;
        static readonly HashSet<string> s_abortedJobs = new HashSet<string>();
        static readonly Dictionary<string, Job> s_jobs = new Dictionary<string, Job>();
        static CTalmevexIpcServer s_server;
        static uint s_state;             // the state last reported (0xA002 PrnState)

        class Job
        {
            public string Id;
            public bool Started;
            public uint Sheets;             // sheets printed of the frame in print
            public readonly HashSet<string> DoneFrames = new HashSet<string>();
        }

        public static int Main(string[] args)
        {
            string xmlPath = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "/F") xmlPath = args[i + 1];
            }
            if (xmlPath == null)
            {
                Console.Error.WriteLine("usage: POM.exe /F <start-up xml>");
                return 2;
            }

            NQAXML startup;
            using (FileStream fs = File.OpenRead(xmlPath))
            {
                startup = (NQAXML)new XmlSerializer(typeof(NQAXML)).Deserialize(fs);
            }
            s_host = startup.StartupParam.PrinterInfo.ConnectionInfo.IPAddress;
            s_ipcName = startup.StartupParam.Common.IpcInfo.ReceiveMailslot;
            s_controller = startup.StartupParam.Common.IpcInfo.SendMailslot;
            tHotFolderInfo hot = startup.StartupParam.ReceiptInfo.HotFolderInfo;
            string[] folders = { hot.PathUrgent, hot.PathFastest, hot.Path };

            s_server = new CTalmevexIpcServer();
            s_server.SetIpcName(s_ipcName);
            s_server.SetCallbackTblSize(8);
            s_server.SetCallbackFunc(0x3A03, OnRestartJob);
            s_server.SetCallbackFunc(0x3A04, OnPauseAll);
            s_server.SetCallbackFunc(0x3A05, OnRestartAll);
            s_server.SetCallbackFunc(0x3A06, OnAbort);
            if (s_server.BeginMessageReceive(0) != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK)
            {
                Console.Error.WriteLine("POM: receiver " + s_ipcName + " cannot start");
                return 1;
            }
            Log("started: printer " + s_host + ", receiver " + s_ipcName + ", controller " + s_controller);

            NQA2XML_A001 started = new NQA2XML_A001();
            started.m_VIPC_Header_NQA.Add(Header("0xA001"));
            started.m_FIPC_Body_A001.m_VResult.Add(0);
            Send(0xA001, started);

            Thread closed = new Thread(delegate ()
            {
                new UnixSignal(Signum.SIGTERM).WaitOne();
                NQA2XML_A007 end = new NQA2XML_A007();
                end.m_VIPC_Header_NQA.Add(Header("0xA007"));
                end.m_FIPC_Body_A007.m_FResult = 0;
                Send(0xA007, end);
                Log("closed, end answer sent");
                Environment.Exit(0);
            });
            closed.IsBackground = true;
            closed.Start();

            int notifyCheck = startup.StartupParam.Common.IpcInfo.NotifyCheckInterval;
            DateTime notified = DateTime.Now;
            ReportState(true);

            int lostCount = 0;
            while (true)
            {
                Thread.Sleep(200);
                foreach (string folder in folders)
                {
                    if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                    {
                        ScanHotFolder(folder);
                    }
                }
                bool check = notifyCheck > 0 && (DateTime.Now - notified).TotalMilliseconds >= notifyCheck;
                if (check)
                {
                    notified = DateTime.Now;
                }
                ReportState(check);
                lostCount = ControllerAlive() ? 0 : lostCount + 1;
                if (lostCount >= 25)
                {
                    Log("controller gone, ending");
                    s_server.EndMessageReceive();
                    return 0;
                }
            }
        }

        /// <summary>Sends the printer's state (0xA002) when it has changed since the last report, or always.</summary>
        static void ReportState(bool always)
        {
            uint state = 2;                 // idle
            lock (s_lock)
            {
                foreach (Job job in s_jobs.Values)
                {
                    if (job.Started && !s_paused) state = 3;    // printing
                }
            }
            if (state == s_state && !always)
            {
                return;
            }
            if (state != s_state)
            {
                Log("state " + state);
            }
            s_state = state;
            NQA2XML_A002 status = new NQA2XML_A002();
            status.m_VIPC_Header_NQA.Add(Header("0xA002"));
            status.m_FIPC_Body_A002.m_FPrnState = state;
            Send(0xA002, status);
        }

        static void ScanHotFolder(string folder)
        {
            bool cancelAll = File.Exists(Path.Combine(folder, "Cancel.nhf"));
            foreach (string jobFolder in Directory.GetDirectories(folder, "*.f"))
            {
                string jobId = Path.GetFileNameWithoutExtension(jobFolder);
                lock (s_lock)
                {
                    if (s_abortedJobs.Remove(jobId))
                    {
                        Finish(jobFolder, jobId, -1);
                        continue;
                    }
                    if (cancelAll || File.Exists(Path.Combine(jobFolder, "Cancel.nhf")))
                    {
                        Finish(jobFolder, jobId, 2);
                        continue;
                    }
                    if (s_paused || !File.Exists(Path.Combine(jobFolder, "cmd_order_start.nhf")))
                    {
                        continue;
                    }
                    Job job;
                    if (!s_jobs.TryGetValue(jobFolder, out job))
                    {
                        job = new Job { Id = jobId };
                        s_jobs[jobFolder] = job;
                    }
                    PrintJob(jobFolder, job);
                }
            }
            if (cancelAll)
            {
                File.Delete(Path.Combine(folder, "Cancel.nhf"));
            }
        }

        static void PrintJob(string jobFolder, Job job)
        {
            if (!job.Started)
            {
                job.Started = true;
                NQA2XML_A30B orderStart = new NQA2XML_A30B();
                orderStart.m_VIPC_Header_NQA.Add(Header("0xA30B"));
                orderStart.m_FIPC_Body_A30B.m_FJobID = job.Id;
                orderStart.m_FIPC_Body_A30B.m_VResult.Add(0);
                Send(0xA30B, orderStart);

                NQA2XML_A004 printStart = new NQA2XML_A004();
                printStart.m_VIPC_Header_NQA.Add(Header("0xA004"));
                printStart.m_FIPC_Body_A004.m_FJobID = job.Id;
                Send(0xA004, printStart);
                Log("job " + job.Id + " started");
            }

            List<string> frames = new List<string>(Directory.GetFiles(jobFolder, "cmd_frame_*.nhf"));
            frames.Sort(StringComparer.Ordinal);
            foreach (string frame in frames)
            {
                if (job.DoneFrames.Contains(Path.GetFileName(frame)))
                {
                    continue;
                }
                string image = IniValue(frame, "FileName");
                if (image.Length > 0 && !File.Exists(Path.Combine(jobFolder, image)))
                {
                    return;                 // the image is not there yet: print this frame later
                }
                uint frameNo = (uint)job.DoneFrames.Count + 1;
                uint repeat;
                if (!uint.TryParse(IniValue(frame, "RepeatNum"), out repeat)) repeat = 1;

                if (job.Sheets++ == 0)
                {
                    NQA2XML_A30C frameStatus = new NQA2XML_A30C();
                    frameStatus.m_VIPC_Header_NQA.Add(Header("0xA30C"));
                    frameStatus.m_FIPC_Body_A30C.m_FJobID = job.Id;
                    frameStatus.m_FIPC_Body_A30C.m_FFrameNo = frameNo;
                    Send(0xA30C, frameStatus);

                    NQA2XML_A30E exposed = new NQA2XML_A30E();
                    exposed.m_VIPC_Header_NQA.Add(Header("0xA30E"));
                    exposed.m_FIPC_Body_A30E.m_FJobID = job.Id;
                    exposed.m_FIPC_Body_A30E.m_FFrameNo = frameNo;
                    Send(0xA30E, exposed);
                }
                if (job.Sheets < repeat)
                {
                    return;                 // the frame's next sheet at the next scan
                }
                job.Sheets = 0;
                job.DoneFrames.Add(Path.GetFileName(frame));

                NQA2XML_A005 printed = new NQA2XML_A005();
                printed.m_VIPC_Header_NQA.Add(Header("0xA005"));
                printed.m_FIPC_Body_A005.m_FJobID = job.Id;
                printed.m_FIPC_Body_A005.m_VFrameNo.Add(frameNo);
                printed.m_FIPC_Body_A005.m_VPrintCnt.Add(repeat);
                printed.m_FIPC_Body_A005.m_VFrameNum.Add(IniValue(frame, "FrameNum"));
                printed.m_FIPC_Body_A005.m_VCmdFilePath.Add(frame);
                Send(0xA005, printed);
                Log("job " + job.Id + " frame " + Path.GetFileName(frame) + " printed x" + repeat);
                return;                     // the next frame at the next scan
            }

            if (File.Exists(Path.Combine(jobFolder, "cmd_order_end.nhf"))
                && Directory.GetFiles(jobFolder, "cmd_frame_*.txt").Length == 0
                && job.DoneFrames.Count == Directory.GetFiles(jobFolder, "cmd_frame_*.nhf").Length)
            {
                Finish(jobFolder, job.Id, 0);
            }
        }

        /// <summary>Ends a job: status 0 done, 2 cancelled, -1 aborted by request (the controller reports that end itself).</summary>
        static void Finish(string jobFolder, string jobId, int status)
        {
            if (status == 0)
            {
                NQA2XML_A30D orderEnd = new NQA2XML_A30D();
                orderEnd.m_VIPC_Header_NQA.Add(Header("0xA30D"));
                orderEnd.m_FIPC_Body_A30D.m_FJobID = jobId;
                Send(0xA30D, orderEnd);
            }
            else
            {
                NQA2XML_A30A aborted = new NQA2XML_A30A();
                aborted.m_VIPC_Header_NQA.Add(Header("0xA30A"));
                aborted.m_FIPC_Body_A30A.m_FJobID = jobId;
                Send(0xA30A, aborted);
            }
            if (status >= 0)
            {
                NQA2XML_A006 jobEnd = new NQA2XML_A006();
                jobEnd.m_VIPC_Header_NQA.Add(Header("0xA006"));
                jobEnd.m_FIPC_Body_A006.m_FJobID = jobId;
                jobEnd.m_FIPC_Body_A006.m_FStatus = (uint)status;
                Send(0xA006, jobEnd);
            }
            s_jobs.Remove(jobFolder);
            string done = Path.ChangeExtension(jobFolder, ".cmd");
            if (Directory.Exists(done))
            {
                Directory.Delete(done, true);
            }
            Directory.Move(jobFolder, done);
            Log("job " + jobId + " ended, status " + status);
        }

        static int OnPauseAll(object obj)
        {
            lock (s_lock) { s_paused = true; }
            NQA2XML_A309 reply = new NQA2XML_A309();
            reply.m_VIPC_Header_NQA.Add(Header("0xA309"));
            Send(0xA309, reply);
            Log("paused");
            return 1;
        }

        static int OnRestartAll(object obj)
        {
            lock (s_lock) { s_paused = false; }
            Log("restarted");
            return 1;
        }

        static int OnRestartJob(object obj)
        {
            NQA2XML_3A03 request;
            if (Read(obj, out request))
            {
                Log("restart of job " + request.m_FIPC_Body_3A03.m_FJobID + " from frame " + request.m_FIPC_Body_3A03.m_FFrameNo);
            }
            return 1;
        }

        static int OnAbort(object obj)
        {
            NQA2XML_3A06 request;
            if (Read(obj, out request))
            {
                lock (s_lock) { s_abortedJobs.Add(request.m_FIPC_Body_3A06.m_FJobID); }
                Log("abort of job " + request.m_FIPC_Body_3A06.m_FJobID);
            }
            return 1;
        }

        static IPC_Header_NQA Header(string messageId)
        {
            IPC_Header_NQA header = new IPC_Header_NQA();
            header.m_VVersion.Add("1.00");
            header.m_VMessageID.Add(messageId);
            Source_Info_NQA source = new Source_Info_NQA();
            source.m_Vhost.Add(s_host);
            source.m_VThrd_ID.Add("1");
            source.m_VReply_To.Add(s_ipcName);
            source.m_VForward_To.Add("0000");
            header.m_VSource_Info_NQA.Add(source);
            return header;
        }

        static void Send<T>(uint messageId, T message)
        {
            MemoryStream stream = new MemoryStream();
            new XmlSerializer(typeof(T)).Serialize(stream, message);
            byte[] data = stream.ToArray();
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            eTalmevexIpcResult result = client.BeginMessageSend(s_controller, false, 1);
            if (result == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK)
            {
                result = client.SendMessageController(messageId, (ushort)data.Length, data, s_ipcName);
            }
            client.EndMessageSend();
            if (result != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK)
            {
                Log("send 0x" + messageId.ToString("X4") + " failed: " + result);
            }
        }

        static bool ControllerAlive()
        {
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            bool alive = client.BeginMessageSend(s_controller, false, 1) == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
            client.EndMessageSend();
            return alive;
        }

        /// <summary>The XML message of an IPC request; false (logged) when it cannot be read.</summary>
        static bool Read<T>(object obj, out T message)
        {
            message = default(T);
            try
            {
                TIpcData ipc = (TIpcData)obj;
                int length = ipc.dataLen;
                while (length > 0 && ipc.data[length - 1] == 0) length--;
                using (MemoryStream stream = new MemoryStream(ipc.data, 0, length))
                {
                    message = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log("unreadable request: " + ex.Message);
                return false;
            }
        }

        static string IniValue(string file, string key)
        {
            StringBuilder value = new StringBuilder(1024);
            CTalmevexWin32API.GetPrivateProfileString("Frame", key, string.Empty, value, (uint)value.Capacity, file);
            return value.ToString();
        }

        static void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " POM[" + s_ipcName + "] " + text);
        }
    }
}
