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

        static string LogIni(string dir, string name, string levels)
        {
            string ini = Path.Combine(dir, name + ".ini");
            File.WriteAllText(ini, "[log]\nlogger=" + name + "\nfilename=" + Path.Combine(dir, name + ".log") + "\n" + levels);
            return ini;
        }

        [Fact]
        public void Log_writes_the_levels_its_ini_lets_through_on_FileOut()
        {
            string dir = TestSupport.NewTempDir();
            string name = "lt" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CTalmevexLogCommon2 log = new CTalmevexLogCommon2(LogIni(dir, name, "levelfatal=0\nlevelwarn=1\nlevelinfo=0\nleveldebug=0\n"));
            log.LogToMemory(CTalmevexLogCommonBase.LOG_FATAL, "fatal line");
            log.LogToMemory((uint)CTalmevexLogCommonBase.LOG_WARN, "warn line");
            log.LogToMemory((uint)CTalmevexLogCommonBase.LOG_INFO, "info line");
            log.LogToMemory(CTalmevexLogCommon2.LOGLEVEL_DETAIL, "debug line");
            log.FileOut();

            string[] lines = File.ReadAllLines(Directory.GetFiles(dir, name + "_*.log")[0]);
            Assert.Equal(3, lines.Length);
            Assert.Contains("[FATAL ] [" + name, lines[0]);
            Assert.EndsWith("- fatal line", lines[0]);
            Assert.EndsWith("- info line", lines[1]);
            Assert.EndsWith("- debug line", lines[2]);
            log.EndLog();
        }

        [Fact]
        public void Log_without_its_ini_suppresses_every_level()
        {
            string dir = TestSupport.NewTempDir();
            CTalmevexLogCommon2 log = new CTalmevexLogCommon2(Path.Combine(dir, "missing" + Guid.NewGuid().ToString("N") + ".ini"));
            log.LogToMemory(0, "fatal line");
            log.FileOut();
            Assert.Empty(Directory.GetFiles(Directory.GetCurrentDirectory(), "default_*.log"));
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
    }
}
