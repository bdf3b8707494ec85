/*
 * Shared part of the stand-ins for the other programs of the system that the ZENROTIX controller talks to
 * (stubs/ErrorModule, InputController, PRM, SettingModule, POSConnector, ZenrotixHelper, Scanner,
 * OtherModules); each of them compiles this file. It holds what they share with the controller: the
 * registry values under HKLM\SOFTWARE\Talnovex\EZ Controller that 003 CRegAcc reads (IpcName, paths),
 * a receiver on the system's IPC (020), and the XML messages of 003 XMLACC, sent to the controller's
 * IPC name as its own senders send them (one trailing NUL, up to 4 tries 500 ms apart).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;

namespace ZENROTIX.Stubs.Peers
{
    public static class Peer
    {
        const string PRODUCT_KEY = @"SOFTWARE\Talnovex\EZ Controller";

        /// <summary>The stand-in's name in its log lines.</summary>
        public static string Role = "Peer";

        static readonly List<CTalmevexIpcServer> s_servers = new List<CTalmevexIpcServer>();

        /// <summary>A value under HKLM\SOFTWARE\Talnovex\EZ Controller\key, or "" when it is absent.</summary>
        public static string RegValue(string key, string name)
        {
            try
            {
                using (RegistryKey rKey = Registry.LocalMachine.OpenSubKey(key.Length == 0 ? PRODUCT_KEY : PRODUCT_KEY + "\\" + key))
                {
                    object value = rKey == null ? null : rKey.GetValue(name);
                    return value == null ? string.Empty : value.ToString();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>The IPC name of a module: IpcName of its InstallInfo key (module e.g. "PRM", @"Common\ErrorModule").</summary>
        public static string IpcName(string module)
        {
            return RegValue(module + @"\InstallInfo", "IpcName");
        }

        /// <summary>The controller's receiver, where the peers send their messages.</summary>
        public static string Controller
        {
            get { return IpcName("Controller"); }
        }

        /// <summary>
        /// Serves ipcName with the handlers given; a message of another ID is logged and dropped. Returns
        /// once the name answers a sender (false when it cannot be served, e.g. it is served already).
        /// </summary>
        public static bool Serve(string ipcName, IDictionary<uint, TALMEVEX_IPC_CALLBACK> handlers)
        {
            if (string.IsNullOrEmpty(ipcName))
            {
                Log("no IPC name to serve (registry value missing)");
                return false;
            }
            if (Reachable(ipcName))
            {
                Log("IPC name " + ipcName + " is served already");
                return false;
            }
            CTalmevexIpcServer server = new CTalmevexIpcServer();
            server.SetIpcName(ipcName);
            server.SetCallbackTblSize((uint)Math.Max(1, handlers.Count));
            foreach (KeyValuePair<uint, TALMEVEX_IPC_CALLBACK> handler in handlers)
            {
                server.SetCallbackFunc(handler.Key, Guarded(handler.Value));
            }
            server.SetErrCallbackFunc(delegate (object obj, eTalmevexIpcResult err)
            {
                TIpcData data = (TIpcData)obj;
                Log("dropped 0x" + data.messageID.ToString("X4") + " on " + ipcName + " (" + err + ")");
                return 0;
            });
            server.BeginMessageReceive((uint)s_servers.Count);
            s_servers.Add(server);
            for (int i = 0; i < 50 && !Reachable(ipcName); i++)
            {
                Thread.Sleep(100);
            }
            bool ok = Reachable(ipcName);
            Log(ok ? "serving " + ipcName : "cannot serve " + ipcName);
            return ok;
        }

        /// <summary>A handler that logs its exception instead of ending the receive thread.</summary>
        static TALMEVEX_IPC_CALLBACK Guarded(TALMEVEX_IPC_CALLBACK handler)
        {
            return delegate (object obj)
            {
                try
                {
                    return handler(obj);
                }
                catch (Exception ex)
                {
                    Log("0x" + ((TIpcData)obj).messageID.ToString("X4") + " failed: " + ex.Message);
                    return 0;
                }
            };
        }

        /// <summary>Whether a receiver serves ipcName now.</summary>
        public static bool Reachable(string ipcName)
        {
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            bool ok = client.BeginMessageSend(ipcName, false, 0) == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK;
            client.EndMessageSend();
            return ok;
        }

        /// <summary>Sends one message to ipcName; up to 4 tries 500 ms apart, as the controller's senders do.</summary>
        public static bool Send(string ipcName, uint messageId, byte[] data, string replyName)
        {
            for (int attempt = 0; attempt < 4; attempt++)
            {
                if (attempt > 0)
                {
                    Thread.Sleep(500);
                }
                CTalmevexIpcClient client = new CTalmevexIpcClient();
                eTalmevexIpcResult result = client.BeginMessageSend(ipcName, false, 1);
                if (result == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK)
                {
                    result = client.SendMessageController(messageId, (ushort)data.Length, data, replyName);
                }
                client.EndMessageSend();
                if (result == eTalmevexIpcResult.TALMEVEX_IPC_RES_OK)
                {
                    Log("sent 0x" + messageId.ToString("X4") + " to " + ipcName);
                    return true;
                }
            }
            Log("send 0x" + messageId.ToString("X4") + " to " + ipcName + " failed");
            return false;
        }

        /// <summary>Sends an XML message to the controller.</summary>
        public static bool SendToController<T>(uint messageId, T message)
        {
            return Send(Controller, messageId, Xml(message), null);
        }

        /// <summary>A message as the controller writes it (003 XmlAccess.XMLStruct2Mem) with one trailing NUL.</summary>
        public static byte[] Xml<T>(T message)
        {
            MemoryStream stream = new MemoryStream();
            new XmlSerializer(typeof(T)).Serialize(stream, message);
            stream.WriteByte(0);
            return stream.ToArray();
        }

        /// <summary>
        /// An NPXML message (a start answer): 003 Xmlfile, whose class writes the root NPXML_2, with the root
        /// NPXML that the controller's NPXML messages carry (016 WholeStateMachine.SendMessage3002/Analysis2001).
        /// </summary>
        public static byte[] Npxml(string command, string result, string resultMessage)
        {
            Xmlfile xml = new Xmlfile();
            xml.Version = 1.0;
            xml.Command = command;
            xml.Result = result;
            xml.ResultMessage = resultMessage;
            return Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(Xml(xml)).Replace("NPXML_2", "NPXML"));
        }

        /// <summary>The XML message of a received IPC message (trailing NULs ignored).</summary>
        public static T Read<T>(object obj)
        {
            TIpcData ipc = (TIpcData)obj;
            int length = ipc.dataLen;
            while (length > 0 && ipc.data[length - 1] == 0)
            {
                length--;
            }
            using (MemoryStream stream = new MemoryStream(ipc.data, 0, length))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>The text of a received message that carries a path (Encoding.Default, up to the first NUL).</summary>
        public static string Text(object obj)
        {
            TIpcData ipc = (TIpcData)obj;
            string text = Encoding.Default.GetString(ipc.data, 0, ipc.dataLen);
            int nul = text.IndexOf('\0');
            return nul < 0 ? text : text.Substring(0, nul);
        }

        public static T ReadFile<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void WriteFile<T>(T value, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        /// <summary>
        /// Blocks while the program has work: until the controller's receiver, once seen, has been gone for
        /// about 5 s. A stand-in started before the controller waits for it first.
        /// </summary>
        public static void RunWhileController()
        {
            bool seen = false;
            int lost = 0;
            while (!seen || lost < 25)
            {
                Thread.Sleep(200);
                if (Reachable(Controller))
                {
                    seen = true;
                    lost = 0;
                }
                else
                {
                    lost++;
                }
            }
            Log("controller gone, ending");
            End();
        }

        /// <summary>Stops the receivers; returns once their threads have had time to end before the process does.</summary>
        public static void End()
        {
            foreach (CTalmevexIpcServer server in s_servers)
            {
                server.EndMessageReceive();
            }
            Thread.Sleep(500);
        }

        public static void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + Role + ": " + text);
        }
    }
}
