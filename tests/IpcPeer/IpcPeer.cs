using System;
using System.Threading;
using ZENROTIX.IPC;

namespace IpcPeer
{
    // Test helper: a second process on the system's IPC. Serves the IPC name given first, with a
    // handler for each message ID given after it, and sends every message it receives back to the
    // message's ReplyName under the same ID and payload. Message 0xFFFF ends it.
    static class Program
    {
        static readonly ManualResetEvent quit = new ManualResetEvent(false);

        static int Main(string[] args)
        {
            CTalmevexIpcServer server = new CTalmevexIpcServer();
            server.SetIpcName(args[0]);
            server.SetCallbackTblSize((uint)args.Length);
            for (int i = 1; i < args.Length; i++)
            {
                server.SetCallbackFunc(Convert.ToUInt32(args[i], 16), Echo);
            }
            server.SetCallbackFunc(0xFFFF, obj => { quit.Set(); return 0; });
            server.BeginMessageReceive(0);
            // The receiver starts on a pool thread: wait until the name answers, as 023 does for POM.
            CTalmevexIpcClient self = new CTalmevexIpcClient();
            while (self.BeginMessageSend(args[0], false, 0) != eTalmevexIpcResult.TALMEVEX_IPC_RES_OK)
            {
                Thread.Sleep(50);
            }
            Console.WriteLine("ready");
            Console.Out.Flush();
            quit.WaitOne(60000);
            server.EndMessageReceive();
            return 0;
        }

        static int Echo(object obj)
        {
            TIpcData message = (TIpcData)obj;
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            client.BeginMessageSend(message.ReplyName, false, 0);
            client.SendMessageController(message.messageID, message.dataLen, message.data, null);
            client.EndMessageSend();
            return 0;
        }
    }
}
