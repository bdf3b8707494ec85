extern alias ctl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.Controller.ManageQueue;
using ctl::ZENROTIX.OutDeviceIf;
using Dev = ctl::ZENROTIX.OutDeviceIf.OutDeviceIf;

namespace Tests
{
    // Issue 15: part 023's output devices other than the printer, driven as 016 creates and calls them
    // (mainControl.7.cs, MainControl.12.cs; OrderStateMachine.31/.3 build the jobs): the device on the
    // controller's queue buffer, StartOutJob / OutImage / EndOutJob with the requests 016 builds, the
    // settings in Config.xml's EZLab / EZSM entries. The result is the files on the share or the calls
    // the EZSM server stand-in logged, and the completion events on the queue.
    public class OutDeviceTests : IClassFixture<OutDeviceTests.Devices>
    {
        static ManageQueueBuffer Queue;
        static OutDevice4EZLab EZLab;
        static OutDevice4EZSM EZSM;

        // One device of each kind, as 016 keeps one (their semaphores are named); stopped at the end as
        // 016's close does (MainControl.8.cs), else their waiting workers keep the test domain alive.
        public class Devices : IDisposable
        {
            public Devices()
            {
                ControllerHome.Touch();
                using (ControllerHome.Enter())
                {
                    Queue = new ManageQueueBuffer();
                    EZLab = new OutDevice4EZLab(Queue, r => { });
                    // MainControl.12 creates it in every mode; EZSM mode only points it at a server.
                    EZSM = new OutDevice4EZSM(Queue, r => { });
                }
            }

            public void Dispose()
            {
                EZLab.StopThread();
                EZSM.StopThread();
            }
        }

        static readonly List<object> Events = new List<object>();

        // The first matching event on the queue (as OutImageCreateTests reads it); null after the time.
        static object WaitEvent(Func<object, bool> match, int seconds = 60)
        {
            lock (Events)
            {
                object earlier = Events.Find(e => match(e));
                if (earlier != null) { Events.Remove(earlier); return earlier; }
            }
            object stop = new object();
            Task<object> take = Task.Run(() =>
            {
                while (true)
                {
                    object evt;
                    if (Queue.DequeuEvent(out evt) && evt != null)
                    {
                        if (evt == stop) return null;
                        if (match(evt)) return evt;
                        lock (Events) Events.Add(evt);
                    }
                }
            });
            if (!take.Wait(seconds * 1000)) Queue.EnqueueEvent(stop);
            return take.Result;
        }

        static string Jpeg(string dir, string name)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap b = new Bitmap(120, 80))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.SteelBlue);
                b.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        // The job of one print as OrderStateMachine.31 / .3 send it to EZLab.
        static void SendEZLabOrder(string orderId, uint jobId, uint isEZLabIn, string eoxFile, string image, bool endJob = true)
        {
            Dev.T_START_JOB start = new Dev.T_START_JOB();
            start.Job_ID = jobId;
            start.Order_ID = orderId;
            start.Order_No_Disp = "No" + jobId;
            start.priority = 2;
            start.ezlab.IsEZLabIn = isEZLabIn;
            start.ezlab.EZLabInXMLFilePath = eoxFile;
            start.ezlab.Device = "EZC";

            Dev.T_OUT_IMAGE outImage = new Dev.T_OUT_IMAGE();
            outImage.Order_ID = orderId;
            outImage.Order_No_Disp = start.Order_No_Disp;
            outImage.Job_ID = jobId;
            outImage.PrintOrder.Add(1);
            Dev.T_PRINT_INFO print = new Dev.T_PRINT_INFO();
            print.Print_No = 1;
            print.Paper_W = 1270;
            print.Paper_H = 890;
            print.PrintRept = 2;
            print.OutImagePath = image;
            print.EzLabPrtInf = new Dev.T_EZLAB_PRINT_INFO();
            print.EzLabPrtInf.GuiInfo = new Gui_Info();
            print.EzLabPrtInf.EZLabPrintSW = 1;
            print.EzLabPrtInf.Media = "127";
            outImage.PrtInf.Add(print);

            Dev.T_END_JOB end = new Dev.T_END_JOB();
            end.Order_ID = orderId;
            end.Order_No_Disp = start.Order_No_Disp;
            end.Job_ID = jobId;

            Dev.E_RET_ERR err;
            ((Dev)EZLab).StartOutJob(start, out err);
            ((Dev)EZLab).OutImage(outImage, out err);
            if (endJob) ((Dev)EZLab).EndOutJob(end, out err);
        }

        static EventMessageCompleteJob SheetDone(string orderId)
        {
            object evt = WaitEvent(e => e is EventMessageCompleteJob && ((EventMessageCompleteJob)e).Order_ID == orderId);
            Assert.NotNull(evt);
            return (EventMessageCompleteJob)evt;
        }

        // Config.xml's EZLab entry for the duration of a test: the share folders are local folders,
        // logged into (mpr stand-in) with the stored user and password (talmevexCore280 stand-in).
        static IDisposable EZLabSettings(string xifFolder, string pjpFolder)
        {
            EZLab_Settings ezlab = new EZLab_Settings();
            ezlab.m_FEZLab_Output_Setting.m_VEZLabFolderPath.Add(xifFolder);
            ezlab.m_FEZLab_Output_Setting.m_FbSaveEZLab = 1;
            ezlab.m_FEZLab_Output_Setting.m_VEZLabUserName.Add("lab");
            ezlab.m_FEZLab_Output_Setting.m_VEZLabPassName.Add("secret");
            ezlab.m_FEZLab_Output_Setting.m_VPJPFolderPath.Add(pjpFolder);
            List<EZLab_Settings> before = CCommonConfigXml.configXml.m_VEZLab_Settings;
            CCommonConfigXml.configXml.m_VEZLab_Settings = new List<EZLab_Settings> { ezlab };
            return new Restore(() => CCommonConfigXml.configXml.m_VEZLab_Settings = before);
        }

        sealed class Restore : IDisposable
        {
            readonly Action undo;
            public Restore(Action undo) { this.undo = undo; }
            public void Dispose() { undo(); }
        }

        [Fact]
        public void EZLabOrderWritesXifAndImageToTheShare()
        {
            string dir = TestSupport.NewTempDir();
            string share = Path.Combine(dir, "EZLab");
            Directory.CreateDirectory(share);
            string image = Jpeg(dir, "P0001.jpg");
            using (ControllerHome.Enter())
            using (EZLabSettings(share, share))
            {
                SendEZLabOrder("ORD-XIF", 101, 0, null, image);
                Assert.Equal(ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_SUCESS, SheetDone("ORD-XIF").Status);
            }
            // <OrderNumber>_<orderId>.xml, naming the image copied beside it with its size and copies.
            string xif = File.ReadAllText(Path.Combine(share, "No101_ORD-XIF.xml"));
            string[] copies = Directory.GetFiles(share, "P0001_*.jpg");
            Assert.Single(copies);
            Assert.Contains(Path.GetFileName(copies[0]), xif);
            Assert.Contains("<Copies>2</Copies>", xif);
            Assert.Contains("<Width>1500</Width>", xif);
            Assert.Empty(Directory.GetFiles(share, "*.tmp"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EZLabEditOfAnExternalOrderRewritesItsEoxFile()
        {
            string dir = TestSupport.NewTempDir();
            string pjp = Path.Combine(dir, "PJP");
            Directory.CreateDirectory(pjp);
            string image = Jpeg(dir, "P0002.jpg");
            // The order as the EZLab system handed it in: one image, no copies yet.
            string eox = Path.Combine(pjp, "EXT0001.xml");
            File.WriteAllText(eox, "<?xml version=\"1.0\"?><ExternalEdit><Header><OrderID>EXT0001</OrderID></Header>" +
                "<Image><Name>EXT0001_1.jpg</Name><Quantity>0</Quantity><CustomImageData /></Image></ExternalEdit>");
            using (ControllerHome.Enter())
            using (EZLabSettings(Path.Combine(dir, "EZLab"), pjp))
            {
                SendEZLabOrder("ORD-EOX", 102, 1, eox, image);
                Assert.Equal(ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_SUCESS, SheetDone("ORD-EOX").Status);
            }
            // The file is written back with the print's copies and crop, renamed .done; the image
            // stands under the name the order gave it.
            Assert.False(File.Exists(eox));
            string done = File.ReadAllText(Path.Combine(pjp, "EXT0001.done"));
            Assert.Contains("<Quantity>2</Quantity>", done);
            Assert.True(File.Exists(Path.Combine(pjp, "EXT0001_1.jpg")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EZLabAbortStopsTheJobAndWritesNoOrderFile()
        {
            string dir = TestSupport.NewTempDir();
            string share = Path.Combine(dir, "EZLab");
            Directory.CreateDirectory(share);
            string image = Jpeg(dir, "P0005.jpg");
            using (ControllerHome.Enter())
            using (EZLabSettings(share, share))
            {
                SendEZLabOrder("ORD-ABT", 105, 0, null, image, false);
                Assert.NotNull(WaitEvent(e => e is EventMessageCompletePrint && ((EventMessageCompletePrint)e).Order_ID == "ORD-ABT"));
                // The order's cancel as OrderStateMachine.35 sends it, then its end as the order goes on.
                Dev.T_ABORT_JOB abort = new Dev.T_ABORT_JOB();
                abort.Order_ID = "ORD-ABT";
                abort.Order_No_Disp = "No105";
                abort.Job_ID = 105;
                Dev.E_RET_ERR err;
                ((Dev)EZLab).AbortJob(abort, out err);
                Assert.Equal(ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_STOP, SheetDone("ORD-ABT").Status);
                Dev.T_END_JOB end = new Dev.T_END_JOB();
                end.Order_ID = "ORD-ABT";
                end.Job_ID = 105;
                ((Dev)EZLab).EndOutJob(end, out err);
                Assert.Null(WaitEvent(e => e is EventMessageCompleteJob && ((EventMessageCompleteJob)e).Order_ID == "ORD-ABT", 3));
                EZLab.AbortClear("ORD-ABT");
            }
            Assert.Empty(Directory.GetFiles(share));
            Directory.Delete(dir, true);
        }

        // EZSM mode with the remote PJP server (Config.xml Plan_Setting 1, PlanB_Setting 1; EZ_RemotePJP.ini
        // Valid=1, [PJPServer] URI = the EZSM server stand-in on this machine) for the duration of a test.
        // The controller reads its mode once at start: the test starts it afresh so.
        static IDisposable EZSMMode(string uri)
        {
            string ini = Path.Combine(CRegAcc.getSettingsPath(), "EZ_RemotePJP.ini");
            File.WriteAllText(ini, "[RemotePJP]\r\nValid=1\r\n[PJPServer]\r\nURI=" + uri + "\r\nRetryCount=0\r\n[StrageServer]\r\nRetryCount=0\r\n");
            System_Settings system = CCommonConfigXml.configXml.m_FSystem_Settings;
            uint plan = system.m_FPlan_Setting;
            List<uint> planB = system.m_VPlanB_Setting;
            system.m_FPlan_Setting = 1;
            system.m_VPlanB_Setting = new List<uint> { 1 };
            Action restart = () =>
            {
                typeof(RunningMode).GetField("mRunningMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                RemotePJP.UpdateMode();
            };
            restart();
            return new Restore(() =>
            {
                system.m_FPlan_Setting = plan;
                system.m_VPlanB_Setting = planB;
                restart();
                File.Delete(ini);    // after the re-read, which writes a ClientID into it
            });
        }

        // The EZSM server stand-in on a free port of this machine, answering with the printers of `printers`;
        // its log lines go to `log`.
        static System.Diagnostics.Process EZSMServer(string dir, string printers, List<string> log, out int port)
        {
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            System.Diagnostics.Process server = TestSupport.Start(TestSupport.Exe("EZSMServer"),
                port + " \"" + printers + "\" \"" + Path.Combine(dir, "upload") + "\"");
            server.OutputDataReceived += (o, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            server.BeginOutputReadLine();
            Assert.True(Logged(log, "listening on"));
            return server;
        }

        // The server stand-in and the controller in EZSM mode pointed at it (as MainControl.12 does) for the
        // duration of `job`; the server's log lines come back.
        static List<string> WithEZSMServer(string dir, Action<List<string>> job)
        {
            // The printer of allPrinterInfo.xml as an EZSM server reports it: a commercial printer (NPS kind 1).
            string printers = CRegAcc.getAllPrinterInfoPath();
            List<string> log = new List<string>();
            int port;
            using (ControllerHome.Replace(printers, File.ReadAllText(printers).Replace("<IsExist>", "<NPS_Kind>1</NPS_Kind>\n    <IsExist>")))
            using (System.Diagnostics.Process server = EZSMServer(dir, printers, log, out port))
            {
                try
                {
                    using (ControllerHome.Enter())
                    using (EZSMMode("http://127.0.0.1:" + port))
                    {
                        EZSM.SetURLAndSharedFolder(string.Empty, string.Empty);
                        job(log);
                    }
                }
                finally
                {
                    server.Kill();
                    server.WaitForExit();
                }
            }
            return log;
        }

        static bool Logged(List<string> log, string text, int seconds = 30)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                lock (log) if (log.Exists(l => l.Contains(text))) return true;
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        // The job of print channel 2 (8x10 of Group1) as OrderStateMachine.31 / .3 send it to EZSM.
        static Dev.T_OUT_IMAGE StartEZSMJob(string orderId, uint jobId, string image)
        {
            PCHXML channels;
            ALLPRNXML all;
            Assert.True(XmlAccess.XMLFile2Struct(Path.Combine(ControllerHome.Data, "Backup", "Settings", "Normal_PCH.xml"), out channels));
            Assert.True(XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out all));
            Dev.T_START_JOB start = new Dev.T_START_JOB();
            start.Job_ID = jobId;
            start.Order_ID = orderId;
            start.Order_No_Disp = "No" + jobId;
            start.ipAddr = "127.0.0.1";
            start.printChStruct = channels.m_VPrintCH_Settings[1];
            Dev.T_OUT_IMAGE outImage = new Dev.T_OUT_IMAGE();
            outImage.Order_ID = orderId;
            outImage.Order_No_Disp = start.Order_No_Disp;
            outImage.Job_ID = jobId;
            outImage.PrintOrder.Add(0);
            Dev.T_PRINT_INFO print = new Dev.T_PRINT_INFO();
            print.Print_No = 1;
            print.Paper_W = 2032;
            print.Paper_H = 2540;
            print.PrintRept = 1;
            print.Resolution = 300;
            print.OutImagePath = image;
            print.paperInfo = all.m_VPrinters_Info[0].m_VPaper_Info[0];
            outImage.PrtInf.Add(print);
            Dev.E_RET_ERR err;
            ((Dev)EZSM).StartOutJob(start, out err);
            ((Dev)EZSM).OutImage(outImage, out err);
            return outImage;
        }

        [Fact]
        public void EZSMOrderGoesToTheServerWithItsImageUploaded()
        {
            string dir = TestSupport.NewTempDir();
            string image = Jpeg(dir, "P0003.jpg");
            List<string> log = WithEZSMServer(dir, l =>
            {
                StartEZSMJob("ORD-EZSM", 103, image);
                Dev.T_END_JOB end = new Dev.T_END_JOB();
                end.Order_ID = "ORD-EZSM";
                end.Order_No_Disp = "No103";
                end.Job_ID = 103;
                Dev.E_RET_ERR err;
                ((Dev)EZSM).EndOutJob(end, out err);
                Assert.Equal(ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_SUCESS, SheetDone("ORD-EZSM").Status);
            });
            // The server's log: the order, its image uploaded and named in its frame, the end.
            string text = string.Join("\n", log);
            Assert.Contains("order 1 started for No103", text);
            Assert.Matches("upload 1: [1-9][0-9]* bytes", text);
            Assert.Matches("order 1 frame 1: http://127.0.0.1:[0-9]+/upload/1.jpg", text);
            Assert.Contains("order 1 ended with 1 frame(s)", text);
            Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(Path.Combine(dir, "upload", "1.jpg")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EZSMAbortCancelsTheOrderOnTheServer()
        {
            string dir = TestSupport.NewTempDir();
            string image = Jpeg(dir, "P0004.jpg");
            WithEZSMServer(dir, log =>
            {
                Dev.T_OUT_IMAGE sent = StartEZSMJob("ORD-ABORT", 104, image);
                Assert.True(Logged(log, "order 1 frame 1"));
                // The order's cancel as OrderStateMachine.35 sends it.
                Dev.T_ABORT_JOB abort = new Dev.T_ABORT_JOB();
                abort.Order_ID = sent.Order_ID;
                abort.Order_No_Disp = sent.Order_No_Disp;
                abort.Job_ID = sent.Job_ID;
                Dev.E_RET_ERR err;
                ((Dev)EZSM).AbortJob(abort, out err);
                Assert.True(Logged(log, "order 1 cancelled"));
            });
            Directory.Delete(dir, true);
        }

        // The booted controller in EZSM upload mode (Config.xml Plan_Setting 1, PlanB_Setting 1, EZSM_URL the server
        // stand-in; EZ_RemotePJP.ini Valid=1 with the same server): MainControl.12 asks the server for its system, its
        // printer list (which the controller then works with: a commercial printer, NPS kind 1, has no POM) and the
        // profiles at boot. Issue 25: a card's order then goes to the server (startorder, each frame's image uploaded and
        // added, endorder) and completes.
        [Fact]
        public void EZSMModeBootAsksTheServerForItsPrintersAndAnOrderGoesToIt()
        {
            string dir = TestSupport.NewTempDir();
            string printers = Path.Combine(dir, "allPrinterInfo.xml");
            File.WriteAllText(printers, File.ReadAllText(Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data", "Backup", "allPrinterInfo.xml"))
                .Replace("<IsExist>", "<NPS_Kind>1</NPS_Kind>\n    <IsExist>"));
            List<string> log = new List<string>();
            int port;
            string name;
            using (System.Diagnostics.Process server = EZSMServer(dir, printers, log, out port))
            using (XDisplay x = new XDisplay())
            {
                try
                {
                    string uri = "http://127.0.0.1:" + port;
                    string config = File.ReadAllText(Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data", "Settings", "Config.xml"))
                        .Replace("<Plan_Setting>2<", "<Plan_Setting>1<").Replace("<PlanB_Setting>0<", "<PlanB_Setting>1<")
                        .Replace("</CONFIGXML>", "<EZSM_Settings><EZSM_URL>" + uri + "</EZSM_URL><EZSM_FolderPath>" + dir + "</EZSM_FolderPath></EZSM_Settings></CONFIGXML>");
                    using (ControllerRun run = new ControllerRun(x, "tests/ControllerBoot/boot.sh", null, ctl =>
                    {
                        string settings = Directory.CreateDirectory(Path.Combine(ctl, "data", "Settings")).FullName;
                        File.WriteAllText(Path.Combine(settings, "Config.xml"), config);
                        File.WriteAllText(Path.Combine(settings, "EZ_RemotePJP.ini"), "[RemotePJP]\r\nValid=1\r\n[PJPServer]\r\nURI=" + uri + "\r\n");
                    }))
                    {
                        Assert.True(Logged(log, "POST /ezsmapi/getprofiledata", 180), run.RunLog());
                        run.WaitBooted();
                        PrintTests.Card(run, "", out name);
                        run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
                    }
                }
                finally
                {
                    server.Kill();
                    server.WaitForExit();
                }
            }
            string text = string.Join("\n", log);
            Assert.Contains("GET /ezsmapi/getsysteminfo", text);
            Assert.Contains("POST /ezsmapi/getprinterinfo", text);
            Assert.Contains("POST /ezsmapi/getprofiledata", text);
            Assert.Contains("order 1 started for " + name, text);
            Assert.Matches("upload 2: [1-9][0-9]* bytes", text);
            Assert.Contains("order 1 frame 2: http://127.0.0.1:" + port + "/upload/2.jpg", text);
            Assert.Contains("order 1 ended with 2 frame(s)", text);
            Directory.Delete(dir, true);
        }
    }

    // Issue 15: an order's print aborted at the printer, on a controller of its own. The card's 2 x 50 prints keep the
    // print-output stand-in printing (one sheet a scan) while the order is deleted from the In process page (88,28; its
    // first row 300,75; Delete 940,335, confirmed by the error module's stand-in): the order's print asks for its job's
    // abort (016 PRINT__IN_PROCESS_ORDER_DELETE, 023 AbortJob), which marks the job folder with Cancel.nhf; the stand-in
    // ends the job (0xA30A, 0xA006 status 2) and the order's print ends with its own abort answer, which gives its buttons
    // back. Issue 14: its delete event (ORDER_DELETED_3594) reaches the whole state's delete (ProcDelete), which takes the
    // order off the In process list.
    public class PrinterAbortTests : IClassFixture<BootedController>
    {
        readonly BootedController b;

        public PrinterAbortTests(BootedController b)
        {
            this.b = b;
        }

        [Fact]
        public void Deleting_a_printing_order_aborts_its_job_at_the_printer()
        {
            string name, pom, job;
            PrintTests.Card(b.Run, "Rept=50\r\n", out name);
            int at = PrintTests.JobStarted(b.Run, out pom, out job);
            OperationScreenTests.CloseStartOfDayCheck(b.Run);
            b.Run.Click(b.OperationScreen, 88, 28);
            b.Run.Click(b.OperationScreen, 300, 75);
            b.Run.Click(b.OperationScreen, 940, 335);
            IpcJobs.WaitLog(b.Run, "POM[POM0] job " + job + " ended, status 2", at);
            Assert.True(File.Exists(Path.Combine(b.Ctl, "NHF", "POM0", job + ".cmd", "Cancel.nhf")));
            string state = b.Run.WaitLog("ManageOrder", "[" + name + "]ProcDelete()", 30);
            Assert.Contains("[" + name + "] OrderState Change [2,2] PRINT_PRINTING => PRINT_COMPLETION", state);
            Assert.Contains("[" + name + "]POM 中断応答→操作許可", state);
            // The order's delete event reaches the whole state's delete, which takes the order off its lists and tells
            // the screen to take it off the In process list (0x0011).
            Assert.Contains("[" + name + "]ProcDelete()  SEND MESSAGE_0x0011", state);
        }
    }

    // Issue 25, EZLab mode from the boot, on a controller of its own: Config.xml Plan_Setting 0 with an EZLab output to
    // local folders of the install (EZLabFolderPath, PJPFolderPath; bSaveEZLab 0: no share login) whose judge requests
    // take the controller's output switch (sMakeMediaOutType 0, OrderStateMachine.37 judgeStartSend), and the printer of
    // allPrinterInfo.xml as the EZLab printer (Custom_MachineTypeName "EZ Printer": mainControl.7 gives the image creation
    // only such printers in EZLab mode). A card is judged, its print images made for EZLab (024 ExecCorrectImage_EZLab,
    // on the judge's frame parameters) and its job written by the EZLab device (023 OutDevice4EZLab) as an XIF order.
    public class EZLabControllerTests : IClassFixture<EZLabControllerTests.EZLabController>
    {
        public class EZLabController : BootedController
        {
            public EZLabController() : base(Prepare)
            {
            }

            static void Prepare(string ctl)
            {
                string data = Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data");
                string ezlab = Directory.CreateDirectory(Path.Combine(ctl, "..", "..", "EZLab")).FullName;
                string pjp = Directory.CreateDirectory(Path.Combine(ctl, "..", "..", "PJP")).FullName;
                XDocument config = XDocument.Load(Path.Combine(data, "Settings", "Config.xml"));
                config.Root.Element("System_Settings").Element("Plan_Setting").Value = "0";
                config.Root.Add(XElement.Parse("<EZLab_Settings><EZLab_Output_Setting><EZLabFolderPath>" + ezlab + "</EZLabFolderPath>"
                    + "<bSaveEZLab>0</bSaveEZLab><PJPFolderPath>" + pjp + "</PJPFolderPath><sMakeMediaOutType>0</sMakeMediaOutType>"
                    + "</EZLab_Output_Setting></EZLab_Settings>"));
                Directory.CreateDirectory(Path.Combine(ctl, "data", "Settings"));
                config.Save(Path.Combine(ctl, "data", "Settings", "Config.xml"));
                XDocument printers = XDocument.Load(Path.Combine(data, "Backup", "allPrinterInfo.xml"));
                printers.Root.Element("Printers_Info").Element("Custom_MachineTypeName").Value = "EZ Printer";
                Directory.CreateDirectory(Path.Combine(ctl, "data", "Backup"));
                printers.Save(Path.Combine(ctl, "data", "Backup", "allPrinterInfo.xml"));
            }
        }

        readonly BootedController b;

        public EZLabControllerTests(EZLabController b)
        {
            this.b = b;
        }

        [Fact]
        public void An_order_reaches_the_EZLab_folder_as_an_XIF_order_with_its_images_and_completes()
        {
            string name;
            string id = PrintTests.Card(b.Run, "", out name);
            b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
            // <Order_No_Disp>_<Order_ID>.xml, naming each frame's image copied beside it, one copy each.
            XDocument xif = XDocument.Load(Path.Combine(b.Run.Home, "EZLab", name + "_" + id + ".xml"));
            List<string> images = xif.Descendants("ImageFile").Select(f => f.Value).ToList();
            Assert.Equal(2, images.Count);
            Assert.All(images, f => Assert.True(File.Exists(f), f));
            Assert.All(xif.Descendants("Copies"), c => Assert.Equal("1", c.Value));
        }
    }
}
