extern alias ctl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Npgsql;
using Xunit;
using ctl::ZENROTIX.IPC;

namespace Tests
{
    // The test process as one of the system's programs on the IPC of a controller run. A run publishes its IPC
    // names under its own temporary folder (ControllerRun), this process under its own: a name the test sends to
    // is linked from this process's folder to the run's, a name it serves the other way. Messages go to the
    // controller (its registry IpcName, Controller) as the peers send them: XML with one trailing NUL.
    sealed class PeerIpc : IDisposable
    {
        readonly string runDir;
        readonly string ownDir = Path.Combine(Path.GetTempPath(), "TalmevexIpc");
        readonly List<string> links = new List<string>();
        readonly List<CTalmevexIpcServer> servers = new List<CTalmevexIpcServer>();
        readonly List<KeyValuePair<uint, string>> received = new List<KeyValuePair<uint, string>>();
        // Receive thread numbers of this process's servers, one each (020 CTalmevexIpcServer).
        static int s_threadNumber = 40;

        public PeerIpc(ControllerRun run)
        {
            runDir = Path.Combine(run.Home, "tmpdir", "TalmevexIpc");
            Directory.CreateDirectory(ownDir);
            Link(Path.Combine(ownDir, "Controller"), Path.Combine(runDir, "Controller"));
        }

        static void Ln(string link, string target)
        {
            using (Process p = Process.Start(new ProcessStartInfo("ln", "-sfn \"" + target + "\" \"" + link + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
            }
        }

        void Link(string link, string target)
        {
            Ln(link, target);
            links.Add(link);
        }

        // Serves the IPC name of a peer for the run and keeps what arrives with these message IDs.
        public void Serve(string name, params uint[] ids)
        {
            CTalmevexIpcServer server = new CTalmevexIpcServer();
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, server.SetIpcName(name));
            server.SetCallbackTblSize((uint)ids.Length);
            foreach (uint id in ids)
            {
                server.SetCallbackFunc(id, obj =>
                {
                    TIpcData data = (TIpcData)obj;
                    lock (received)
                    {
                        received.Add(new KeyValuePair<uint, string>(data.messageID, Encoding.UTF8.GetString(data.data, 0, data.dataLen).TrimEnd('\0')));
                        Monitor.PulseAll(received);
                    }
                    return 0;
                });
            }
            server.BeginMessageReceive((uint)Interlocked.Increment(ref s_threadNumber));
            servers.Add(server);
            Link(Path.Combine(runDir, name), Path.Combine(ownDir, name));
            for (int i = 0; i < 50 && !Reachable(name); i++) Thread.Sleep(100);
            Assert.True(Reachable(name), name + " is not served");
        }

        static bool Reachable(string name)
        {
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            bool ok = client.BeginMessageSend(name, false, 0) == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
            client.EndMessageSend();
            return ok;
        }

        public void Send(uint id, string xml)
        {
            byte[] text = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + xml);
            byte[] data = new byte[text.Length + 1];
            Buffer.BlockCopy(text, 0, data, 0, text.Length);
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.BeginMessageSend("Controller", false, 1));
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.SendMessageController(id, (ushort)data.Length, data, null));
            client.EndMessageSend();
        }

        // The next message with this ID (its body element), or null after the time given.
        public XElement Receive(uint id, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            lock (received)
            {
                while (true)
                {
                    int i = received.FindIndex(m => m.Key == id);
                    if (i >= 0)
                    {
                        string xml = received[i].Value;
                        received.RemoveAt(i);
                        return XDocument.Parse(xml).Root.Elements().First(e => e.Name.LocalName.StartsWith("IPC_Body"));
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero) return null;
                    Monitor.Wait(received, left);
                }
            }
        }

        public void Dispose()
        {
            foreach (CTalmevexIpcServer server in servers) server.EndMessageReceive();
            foreach (string link in links) File.Delete(link);
        }
    }

    static class IpcJobs
    {
        // A message of the shipped English messages (MSG_ENGLISH.ini: ID="text").
        public static string Message(int id)
        {
            string file = Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data", "Language", "Ez_Controller", "MSG_ENGLISH.ini");
            string line = File.ReadAllLines(file).First(l => l.StartsWith(id + "="));
            return line.Substring(line.IndexOf('=') + 2, line.Length - line.IndexOf('=') - 3);
        }

        public static string Exact(string text)
        {
            return "^" + Regex.Escape(text) + "$";
        }

        // Opens the Function menu of the operation screen (picFunction at 344,8; again until it opens, as the
        // screen takes clicks once the boot has enabled it) and presses one of its buttons. The screen's window
        // is looked up each time: showing it sets ShowInTaskbar, which makes a new window of the form.
        public static void Function(ControllerRun run, int button)
        {
            string name = Exact(Message(button));
            for (int i = 0; i < 10 && run.Find(name).Count == 0; i++)
            {
                run.Click(run.WaitWindow("^M5001 "), 370, 25);
                Thread.Sleep(1500);
            }
            run.Click(run.WaitWindow(name), 90, 20);
        }

        // Waits for a line of the run's console (the stand-ins' logs) after the given length of it.
        public static int WaitLog(ControllerRun run, string text, int from = 0, int seconds = 30)
        {
            for (int i = 0; i < seconds * 5; i++)
            {
                int at = run.RunLog().IndexOf(text, from, StringComparison.Ordinal);
                if (at >= 0) return at;
                Thread.Sleep(200);
            }
            throw new TimeoutException("no \"" + text + "\" in the run's log\n" + run.RunLog());
        }

        public static string Request(string id, string body)
        {
            return "<IPC_" + id + "><IPC_Header><MessageID>0x" + id + "</MessageID></IPC_Header><IPC_Body_" + id
                   + "><TalmevexXMLVersion>1</TalmevexXMLVersion>" + body + "</IPC_Body_" + id + "></IPC_" + id + ">";
        }

        public static string Value(XElement body, string name)
        {
            return body.Elements().First(e => e.Name.LocalName == name).Value;
        }
    }

    // Issue 11, J15, J16, J18: the requests of the setting module (printer information, totals, film totals,
    // the session and its gate) and of one-pass scanning, sent by the test as the setting module to the shared
    // booted controller; its answers read at the test's server under the setting module's IPC name.
    [Collection("Booted controller")]
    public class IpcJobsTests : IDisposable
    {
        const int TOOLS = 40694;
        readonly BootedController booted;
        readonly PeerIpc peer;

        public IpcJobsTests(BootedController booted)
        {
            this.booted = booted;
            peer = new PeerIpc(booted.Run);
            peer.Serve("SettingModule", 0x3B00, 0x3B08, 0x3B09, 0x3B0A, 0xB301, 0xB307, 0xB30D);
        }

        public void Dispose()
        {
            peer.Dispose();
        }

        // Tools on the Function menu: the controller starts the setting module with the screen number (here its
        // stand-in, which finds the name served by the test and ends) and waits for its window (0xB303).
        void OpenSession()
        {
            int from = booted.Run.RunLog().Length;
            IpcJobs.Function(booted.Run, TOOLS);
            IpcJobs.WaitLog(booted.Run, "SettingModule: started 510500", from);
            peer.Send(0xB303, "<IPC_Header><MessageID>0xB303</MessageID></IPC_Header>");
        }

        void CloseSession()
        {
            peer.Send(0xB304, "<IPC_Header><MessageID>0xB304</MessageID></IPC_Header>");
        }

        static string Printer(string ip, string name, string unit)
        {
            return "<Printers_Info><IPAddress>" + ip + "</IPAddress><MachineTypeName>Test Printer</MachineTypeName><IF_Kind>1</IF_Kind>"
                   + (name == null ? "" : "<Custom_MachineTypeName>" + name + "</Custom_MachineTypeName><UnitNo>" + unit + "</UnitNo>")
                   + "</Printers_Info>";
        }

        [Fact]
        public void A_settings_session_gets_the_printer_list_and_adds_and_removes_a_printer()
        {
            OpenSession();
            try
            {
                peer.Send(0xB300, "<IPC_Header><MessageID>0xB300</MessageID></IPC_Header>");
                XElement list = peer.Receive(0x3B00);
                Assert.NotNull(list);
                Assert.Equal("0", IpcJobs.Value(list, "Result"));
                // The copy the printer information request (APCM) has gone through: the shipped printer, found.
                XElement printer = XDocument.Load(IpcJobs.Value(list, "AllPrinterInfo_Xml_Path")).Root.Element("Printers_Info");
                Assert.Equal("127.0.0.1", printer.Element("IPAddress").Value);
                Assert.Equal("1", printer.Element("IsExist").Value);

                peer.Send(0xB301, IpcJobs.Request("B301", Printer("127.0.0.2", "Second", "2")));
                XElement added = peer.Receive(0xB301);
                Assert.NotNull(added);
                Assert.Equal("0", IpcJobs.Value(added, "Result"));
                string path = IpcJobs.Value(added, "AllPrinterInfo_Xml_Path").Replace('\\', '/');
                Assert.Contains("<Custom_MachineTypeName>Second</Custom_MachineTypeName>", File.ReadAllText(path));

                // Without unit numbers the report deletes the printer of that address.
                peer.Send(0xB301, IpcJobs.Request("B301", Printer("127.0.0.2", null, null)));
                Assert.NotNull(peer.Receive(0xB301));
                Assert.DoesNotContain("127.0.0.2", File.ReadAllText(path));
                Assert.Contains("127.0.0.1", File.ReadAllText(path));
            }
            finally
            {
                CloseSession();
            }
        }

        static void SetCounter2ReOrder(long count)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=db_talmevexCtrl;Username=postgres;Pooling=false"))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand("UPDATE tbl_total_base SET reorder = @n WHERE type = 3", conn))
                {
                    cmd.Parameters.AddWithValue("n", count);
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
            }
        }

        XElement ExportCounter2(string file)
        {
            peer.Send(0xB308, IpcJobs.Request("B308", "<FilePathTotalCounter2>" + file + "</FilePathTotalCounter2>"));
            XElement answer = peer.Receive(0x3B08);
            Assert.NotNull(answer);
            Assert.Equal("0", IpcJobs.Value(answer, "Result"));
            return XDocument.Load(file).Root;
        }

        [Fact]
        public void A_settings_session_exports_the_totals_and_resets_counter_2()
        {
            string dir = TestSupport.NewTempDir();
            SetCounter2ReOrder(7);
            OpenSession();
            try
            {
                XElement totals = ExportCounter2(Path.Combine(dir, "counter2.xml"));
                Assert.Equal("3", totals.Element("Type").Value);
                Assert.Equal("7", totals.Element("ReOrder").Value);

                peer.Send(0xB309, IpcJobs.Request("B309", "<Type>3</Type>"));
                XElement reset = peer.Receive(0x3B09);
                Assert.NotNull(reset);
                Assert.Equal("0", IpcJobs.Value(reset, "Result"));
                Assert.Equal("0", ExportCounter2(Path.Combine(dir, "after.xml")).Element("ReOrder").Value);
            }
            finally
            {
                CloseSession();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Film_totals_without_a_one_pass_scanner_are_answered_as_failed_at_once()
        {
            OpenSession();
            try
            {
                peer.Send(0xB30D, IpcJobs.Request("B30D", ""));
                XElement answer = peer.Receive(0xB30D);
                Assert.NotNull(answer);
                Assert.Equal("1", IpcJobs.Value(answer, "Result"));
            }
            finally
            {
                CloseSession();
            }
        }

        [Fact]
        public void Setting_requests_are_answered_only_while_a_session_is_open()
        {
            peer.Send(0xB307, IpcJobs.Request("B307", ""));
            Assert.Null(peer.Receive(0xB307, 5));
            OpenSession();
            CloseSession();
            peer.Send(0xB307, IpcJobs.Request("B307", ""));
            Assert.Null(peer.Receive(0xB307, 5));
        }

        [Fact]
        public void One_pass_notification_is_switched_on_with_the_scanner_and_its_status_then_queried()
        {
            int from = booted.Run.RunLog().Length;
            peer.Send(0xB30A, IpcJobs.Request("B30A", "<Request>1</Request>"));
            XElement on = peer.Receive(0x3B0A);
            Assert.NotNull(on);
            Assert.Equal("1", IpcJobs.Value(on, "Request"));
            Assert.Equal("0", IpcJobs.Value(on, "Result"));
            Assert.Equal("0", IpcJobs.Value(on, "Reason"));
            // The handshake with the scanner control: system information (a unit with room), then control
            // begin with film development on and no controller connection.
            int info = IpcJobs.WaitLog(booted.Run, "Scanner: system information (option 1): one unit with room", from);
            IpcJobs.WaitLog(booted.Run, "Scanner: control begin, film develop 1, controller connect 0", info);

            // The setting module saves the option and tells the change (0xB302); the reserve library is
            // restarted and the next command, a status query, is answered: no reserved order.
            peer.Send(0xB302, IpcJobs.Request("B302", ""));
            peer.Send(0xB30A, IpcJobs.Request("B30A", "<Request>3</Request>"));
            XElement status = peer.Receive(0x3B0A);
            Assert.NotNull(status);
            Assert.Equal("3", IpcJobs.Value(status, "Request"));
            Assert.Equal("0", IpcJobs.Value(status, "Result"));
            Assert.Equal("0", IpcJobs.Value(status, "Reason"));
        }
    }

    // A controller booted behind its licence check as the shared one is, with a PCP install (registry
    // PCP\InstallInfo InstallPath and Picture_Care_Plus PCP_SW 1 in Config.xml, so the POS connector is started
    // and the POS exchange runs) and the hardware-key re-check after 5 s instead of an hour.
    public class PcpController : IDisposable
    {
        public readonly XDisplay X = new XDisplay();
        internal readonly ControllerRun Run;

        public PcpController()
        {
            Run = new ControllerRun(X, "tests/ControllerBoot/boot.sh", null, Prepare);
            Run.WaitBooted();
        }

        static void Prepare(string ctl)
        {
            string home = Path.GetDirectoryName(Path.GetDirectoryName(ctl));
            string data = Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data");
            string key = Path.Combine(home, "registry", "LocalMachine", "software", "talnovex", "pcp", "installinfo");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values>\n<value name=\"InstallPath\"\ntype=\"string\">" + Path.Combine(home, "PCP") + "</value>\n</values>\n");
            Directory.CreateDirectory(Path.Combine(ctl, "data", "Settings"));
            File.WriteAllText(Path.Combine(ctl, "data", "Settings", "Config.xml"),
                File.ReadAllText(Path.Combine(data, "Settings", "Config.xml")).Replace("<PCP_SW>0</PCP_SW>", "<PCP_SW>1</PCP_SW>"));
            File.WriteAllText(Path.Combine(ctl, "data", "ControllerConfig.xml"),
                File.ReadAllText(Path.Combine(data, "ControllerConfig.xml")).Replace(
                    "<IntervalOfUsbHardwareKeyUndetection>3600000<", "<IntervalOfUsbHardwareKeyUndetection>5000<"));
        }

        public void Dispose()
        {
            Run.Dispose();
            X.Dispose();
        }
    }

    // Issue 11, J17, J19, J23: the error module's answers to the controller's attentions, the POS exchange and the
    // ZENROTIX_HELPER application's end-check results, on a controller with a PCP install (PcpController).
    public class IpcJobsPcpTests : IClassFixture<PcpController>
    {
        const int END_OF_DAY_CHECK = 2040;
        const int CLOSE = 20125;
        const int NOT_OUTPUT = 40566;
        const int CALCULATING = 7852;
        readonly PcpController pcp;

        public IpcJobsPcpTests(PcpController pcp)
        {
            this.pcp = pcp;
        }

        [Fact]
        public void The_error_modules_answer_to_the_key_recheck_attention_lets_the_controller_stop_all()
        {
            // The key is absent: the re-check shows attention 15001-1 and waits for its answer (0x7001), then
            // stops all work, which pauses the printers' output.
            int answered = IpcJobs.WaitLog(pcp.Run, "ErrorModule: attention 15001/1 answered FirstButton", 0, 60);
            IpcJobs.WaitLog(pcp.Run, "POM[POM0] paused", answered);
        }

        [Fact]
        public void An_order_set_at_the_register_goes_to_the_input_controller_and_its_answer_back()
        {
            using (PeerIpc peer = new PeerIpc(pcp.Run))
            {
                int from = pcp.Run.RunLog().Length;
                peer.Send(0x3C5A, IpcJobs.Request("3C5A",
                    "<Order_Number>4711</Order_Number><Print_Channel_Number>1</Print_Channel_Number><Print_Counts>2</Print_Counts><Request>0</Request>"));
                int set = IpcJobs.WaitLog(pcp.Run, "InputController: order set 4711, channel 1: result 0", from);
                IpcJobs.WaitLog(pcp.Run, "POSConnector: order set 4711: result 0", set);
            }
        }

        [Fact]
        public void A_card_with_an_order_number_the_register_does_not_know_is_refused()
        {
            // A customer's card for the input controller (ZENROTIX_INPUT_MEDIA), put in place whole.
            string media = Path.Combine(pcp.Run.Home, "InputMedia");
            string made = Path.Combine(pcp.Run.Home, "card4712");
            Directory.CreateDirectory(made);
            using (Bitmap image = new Bitmap(64, 48))
            {
                image.Save(Path.Combine(made, "a.jpg"), ImageFormat.Jpeg);
            }
            File.WriteAllText(Path.Combine(made, "order.ini"), "[Order]\r\nOrderNumber=4712\r\n");
            int from = pcp.Run.RunLog().Length;
            Directory.Move(made, Path.Combine(media, "card4712"));

            int query = IpcJobs.WaitLog(pcp.Run, "POSConnector: order query 4712: result 1", from);
            IpcJobs.WaitLog(pcp.Run, "InputController: order info 4712: result 1", query);
            for (int i = 0; i < 50 && !Directory.Exists(Path.Combine(media, "card4712.err")); i++) Thread.Sleep(200);
            Assert.True(Directory.Exists(Path.Combine(media, "card4712.err")));
        }

        [Fact]
        public void The_helpers_end_check_result_marks_the_printer_on_the_end_of_day_screen()
        {
            // All work is stopped (the key re-check), so the end-of-day check opens at once.
            IpcJobs.WaitLog(pcp.Run, "POM[POM0] paused", 0, 60);
            Thread.Sleep(2000);
            IpcJobs.Function(pcp.Run, END_OF_DAY_CHECK);
            pcp.Run.WaitWindow(IpcJobs.Exact(IpcJobs.Message(NOT_OUTPUT)));
            try
            {
                using (PeerIpc peer = new PeerIpc(pcp.Run))
                {
                    // The printer of the shipped list has the serial number 100001.
                    peer.Send(0xC301, IpcJobs.Request("C301", "<Result>0</Result><Type>0</Type><SerialNumber>100001</SerialNumber>"));
                    pcp.Run.WaitWindow(IpcJobs.Exact(IpcJobs.Message(CALCULATING)), 20);
                }
            }
            finally
            {
                // The end-of-day screen, then the Function menu.
                for (int i = 0; i < 2; i++)
                {
                    List<string> close = pcp.Run.Find(IpcJobs.Exact(IpcJobs.Message(CLOSE)));
                    if (close.Count > 0) pcp.Run.Click(close[close.Count - 1], 90, 12);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
