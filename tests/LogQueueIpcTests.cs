extern alias ctl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;
using ctl::ZENROTIX.COMMON.LOG;
using ctl::ZENROTIX.Controller.ManageQueue;
using ctl::ZENROTIX.IPC;

namespace Tests
{
    // Issue 6: the controller's logger (014). Issue 7: the event queue (017) and the IPC (020).
    public class LogQueueIpcTests
    {
        static LogQueueIpcTests() { ControllerHome.Touch(); }

        // A log ini in the controller's data folder, written as the shipped ones are (the log file
        // ..\data\<name>.log); its full path as frmMain takes it, from Bin.
        static string LogIni(string name, string settings)
        {
            File.WriteAllText(Path.Combine(ControllerHome.Data, name + ".ini"),
                "[log]\r\nlogger=" + name + "\r\nfilename=..\\data\\" + name + ".log\r\n" + settings);
            return Path.GetFullPath("..\\data\\" + name + ".ini");
        }

        static string[] LogFiles(string name)
        {
            string[] files = Directory.GetFiles(ControllerHome.Data, name + "_*.log");
            Array.Sort(files);
            return files;
        }

        static string NewName() { return "lt" + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Fact]
        public void Log_writes_the_levels_its_ini_lets_through_on_FileOut()
        {
            string name = NewName();
            using (ControllerHome.Enter())
            {
                CTalmevexLogCommon2 log = new CTalmevexLogCommon2(LogIni(name, "levelfatal=0\r\nlevelwarn=1\r\nlevelinfo=0\r\nleveldebug=0\r\n"));
                log.LogToMemory(CTalmevexLogCommonBase.LOG_FATAL, "fatal line");
                log.LogToMemory((uint)CTalmevexLogCommonBase.LOG_WARN, "warn line");
                log.LogToMemory((uint)CTalmevexLogCommonBase.LOG_INFO, "info line");
                log.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "debug line");
                log.FileOut();
                log.EndLog();
            }

            string[] lines = File.ReadAllLines(LogFiles(name)[0]);
            Assert.Equal(3, lines.Length);
            Assert.Contains("[FATAL ] [" + name, lines[0]);
            Assert.EndsWith("- fatal line", lines[0]);
            Assert.EndsWith("- info line", lines[1]);
            Assert.EndsWith("- debug line", lines[2]);
        }

        [Fact]
        public void Log_without_its_ini_suppresses_every_level()
        {
            string dir = TestSupport.NewTempDir();
            using (ControllerHome.Enter(dir))
            {
                CTalmevexLogCommon2 log = new CTalmevexLogCommon2(Path.Combine(dir, "missing.ini"));
                log.LogToMemory(0, "fatal line");
                log.FileOut();
            }
            Assert.Empty(Directory.GetFiles(dir, "default_*.log"));
        }

        [Fact]
        public void Logs_of_one_ini_share_their_lines_and_a_restarted_log_continues_its_file()
        {
            string name = NewName();
            using (ControllerHome.Enter())
            {
                string ini = LogIni(name, "levelfatal=0\r\n");
                CTalmevexLogCommon2 a = new CTalmevexLogCommon2(ini), b = new CTalmevexLogCommon2(ini);
                a.LogToMemory(0, "one");
                b.LogToMemory(0, "two");
                a.FileOut();
                a.EndLog();
                b.EndLog();

                CTalmevexLogCommon2 c = new CTalmevexLogCommon2(ini);
                c.LogToMemory(0, "three");
                c.FileOut();
                c.EndLog();
            }
            string[] files = LogFiles(name);
            Assert.Single(files);
            string[] lines = File.ReadAllLines(files[0]);
            Assert.Equal(3, lines.Length);
            Assert.EndsWith("- one", lines[0]);
            Assert.EndsWith("- two", lines[1]);
            Assert.EndsWith("- three", lines[2]);
        }

        [Fact]
        public void Full_log_area_goes_to_its_file_and_a_new_file_takes_the_next_lines()
        {
            string name = NewName();
            string text = new string('x', 1000);
            using (ControllerHome.Enter())
            {
                CTalmevexLogCommon2 log = new CTalmevexLogCommon2(LogIni(name, "levelinfo=0\r\nmemorysize=0\r\n"));
                // Log files are named to the second: the next file gets a name of its own.
                Thread.Sleep(1100);
                for (int i = 0; i < 300; i++)
                {
                    log.LogToMemory(2, "line " + i.ToString("000") + " " + text);
                }
                log.FileOut();
                log.EndLog();
            }
            string[] files = LogFiles(name);
            Assert.Equal(2, files.Length);
            string[] first = File.ReadAllLines(files[0]), second = File.ReadAllLines(files[1]);
            Assert.True(new FileInfo(files[0]).Length <= 256000);
            Assert.Equal(300, first.Length + second.Length);
            Assert.Contains("- line 000 ", first[0]);
            Assert.Contains("- line " + first.Length.ToString("000") + " ", second[0]);
            Assert.Contains("- line 299 ", second[second.Length - 1]);
        }

        [Fact]
        public void Queue_gives_express_events_first_then_the_others_in_order()
        {
            ManageQueueBuffer queue = new ManageQueueBuffer();
            queue.EnqueueEvent("n1");
            queue.EnqueueEvent("n2", false);
            queue.EnqueueEvent("x1", true);
            queue.EnqueueEvent("n3");
            queue.EnqueueEvent("x2", true);
            List<object> got = new List<object>();
            object evt;
            for (int i = 0; i < 5; i++)
            {
                Assert.True(queue.DequeuEvent(out evt));
                got.Add(evt);
            }
            Assert.Equal(new object[] { "x1", "x2", "n1", "n2", "n3" }, got);
            // Each event released the semaphore once but the queue was never empty, so the next
            // call wakes at once with nothing to take: false, as the main loop expects.
            Assert.False(queue.DequeuEvent(out evt));
            Assert.Null(evt);
        }

        [Fact]
        public void Ipc_message_reaches_the_handler_of_its_ID_in_another_process()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string peerName = "PEER_" + tag, myName = "CTRL_" + tag;
            List<string> received = new List<string>();
            List<string> errors = new List<string>();
            CTalmevexIpcServer server = new CTalmevexIpcServer();
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, server.SetIpcName(myName));
            server.SetCallbackTblSize(2);
            server.SetCallbackFunc(0x2001, obj =>
            {
                TIpcData d = (TIpcData)obj;
                lock (received) received.Add(Encoding.UTF8.GetString(d.data, 0, d.dataLen));
                return 0;
            });
            server.SetErrCallbackFunc((obj, err) => { lock (errors) errors.Add(((TIpcData)obj).messageID.ToString("X") + " " + err); return 0; });
            server.BeginMessageReceive(0);

            CTalmevexIpcClient client = new CTalmevexIpcClient();
            for (int i = 0; i < 100 && client.BeginMessageSend(myName, false, 30) != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK; i++) Thread.Sleep(50);
            Assert.NotEqual(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.BeginMessageSend("NOBODY_" + tag, false, 30));
            Assert.NotEqual(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.SendMessageController(0x2001, 1, new byte[1], myName));

            using (Process peer = TestSupport.Start(TestSupport.Exe("IpcPeer"), peerName + " 2001 7777"))
            {
                Assert.Equal("ready", peer.StandardOutput.ReadLine());
                Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.BeginMessageSend(peerName, false, 30));
                byte[] hello = Encoding.UTF8.GetBytes("hello");
                Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.SendMessageController(0x2001, (ushort)hello.Length, hello, myName));
                Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.SendMessageController(0x7777, 0, new byte[0], myName));
                client.SendMessageController(0xFFFF, 0, new byte[0], null);
                client.EndMessageSend();
                Assert.True(peer.WaitForExit(10000));
            }
            for (int i = 0; i < 50 && (received.Count == 0 || errors.Count == 0); i++) Thread.Sleep(100);
            server.EndMessageReceive();

            Assert.Equal(new[] { "hello" }, received);
            Assert.Equal(new[] { "7777 TALMEVEX_IPC_RES_NOT_EXISTS_FUNC_ERR" }, errors);
        }

        [Fact]
        public void Ipc_client_reaches_a_receiver_started_after_it_and_not_one_that_ended()
        {
            string name = "LATE_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_IPCNAME_TOO_LONG, client.BeginMessageSend(new string('N', 300), false, 16));
            // As the PRM client does: one BeginMessageSend, its result ignored, the client kept.
            Assert.NotEqual(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.BeginMessageSend(name, false, 16));

            ManualResetEvent got = new ManualResetEvent(false);
            string text = null;
            CTalmevexIpcServer server = new CTalmevexIpcServer();
            server.SetIpcName(name);
            server.SetCallbackTblSize(1);
            server.SetCallbackFunc(0x3402, obj =>
            {
                TIpcData d = (TIpcData)obj;
                text = Encoding.Default.GetString(d.data, 0, d.dataLen);
                got.Set();
                return 0;
            });
            server.BeginMessageReceive(2);
            byte[] path = Encoding.Default.GetBytes("/tmp/order.xml\0");
            eTalmevexIpcResult sent = eTalmevexIpcResult.TALMEVEX_IPC_RES_SEND_ERR;
            for (int i = 0; i < 100 && sent != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK; i++)
            {
                Thread.Sleep(50);
                sent = client.SendMessageController(0x3402, (ushort)path.Length, path);
            }
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, sent);
            Assert.True(got.WaitOne(5000));
            Assert.Equal("/tmp/order.xml\0", text);

            server.EndMessageReceive();
            eTalmevexIpcResult probe = eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
            for (int i = 0; i < 100 && probe == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK; i++)
            {
                Thread.Sleep(50);
                probe = client.BeginMessageSend(name, false, 16);
            }
            Assert.NotEqual(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, probe);
            Assert.NotEqual(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.SendMessageController(0x3402, (ushort)path.Length, path));
        }
    }
}
