/*
 * Stand-in for the system's setting module, the settings program of the ZENROTIX controller (registry
 * SettingModule\InstallInfo InstallPath and IpcName). There is no operator here.
 *   "UPDATE" (the controller's start in EZSM mode, 016 mainControl.14 SettingModuleStart): there is no server
 *     setting to fetch, so it ends at once; its exit is what the controller's start waits for (SETTING_END).
 *   any other argument (a screen and service level, or "INIT", 016 WholeStateMachine.startSettingModule): a
 *     settings session. Its window shown, it tells the controller with 0xB303 (which the controller's start of
 *     the module waits for), asks for the printer list with 0xB300 (again every 5 s, as the controller takes
 *     it only once its settings state is ready, up to 1 min), reads the printers of the AllPrinterInfo file
 *     that the answer 0x3B00 names, and closes the session with 0xB304 and ends.
 * Other answers of the controller (0x3B05 end, 0x3B08, 0x3B09, 0x3B0A, 0x3B21, 0xB301, 0xB306, 0xB307, 0xB30D,
 * 0xB30E) are logged; 0x3B05 also ends the session.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.SettingModule
{
    public static class Program
    {
        static readonly ManualResetEvent s_printers = new ManualResetEvent(false);
        static volatile bool s_ended;

        public static int Main(string[] args)
        {
            Peer.Role = "SettingModule";
            string mode = args.Length > 0 ? args[0] : string.Empty;
            Peer.Log("started " + mode);
            if (mode == "UPDATE")
            {
                Peer.Log("no server settings to update");
                return 0;
            }
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x3B00] = OnPrinterList;
            handlers[0x3B05] = OnEnd;
            foreach (uint id in new uint[] { 0x3B08, 0x3B09, 0x3B0A, 0x3B21, 0xB301, 0xB306, 0xB307, 0xB30D, 0xB30E })
            {
                handlers[id] = OnLogged;
            }
            if (!Peer.Serve(Peer.IpcName("SettingModule"), handlers))
            {
                return 1;
            }
            Peer.Send(Peer.Controller, 0xB303, Header("0xB303"), null);
            for (int i = 0; i < 12 && !s_printers.WaitOne(i == 0 ? 0 : 5000); i++)
            {
                Peer.Send(Peer.Controller, 0xB300, Header("0xB300"), null);
            }
            if (s_ended)
            {
                Peer.Log("ended by the controller");
            }
            else if (s_printers.WaitOne(5000))
            {
                Peer.Send(Peer.Controller, 0xB304, Header("0xB304"), null);
            }
            else
            {
                Peer.Log("no printer list from the controller");
            }
            Peer.Log("session ended");
            Peer.End();
            return 0;
        }

        /// <summary>A request without a body (the controller reads none): its IPC_Header.</summary>
        static byte[] Header(string messageId)
        {
            IPC_Header header = new IPC_Header();
            header.m_FMessageID = messageId;
            return Peer.Xml(header);
        }

        static int OnPrinterList(object obj)
        {
            IPC_Body_3B00 body = Peer.Read<IPC_3B00>(obj).m_FIPC_Body_3B00;
            foreach (string path in body.m_VAllPrinterInfo_Xml_Path)
            {
                try
                {
                    ALLPRNXML printers = Peer.ReadFile<ALLPRNXML>(path);
                    Peer.Log("printer list (result " + body.m_FResult + "): " + printers.m_VPrinters_Info.Count + " printer(s) in " + path);
                    foreach (Printers_Info printer in printers.m_VPrinters_Info)
                    {
                        Peer.Log("  printer " + string.Join(",", printer.m_VIPAddress));
                    }
                }
                catch (Exception ex)
                {
                    Peer.Log("printer list " + path + ": " + ex.Message);
                }
            }
            s_printers.Set();
            return 1;
        }

        static int OnEnd(object obj)
        {
            Peer.Log("end answer from the controller");
            s_ended = true;
            s_printers.Set();
            return 1;
        }

        static int OnLogged(object obj)
        {
            Peer.Log("0x" + ((TIpcData)obj).messageID.ToString("X4") + " received");
            return 1;
        }
    }
}
