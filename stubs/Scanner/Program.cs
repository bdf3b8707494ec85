/*
 * Stand-in for the system's scanner control program, which the ZENROTIX controller addresses by the literal
 * IPC name "ScannerCtrl" (016 OnePassProc, WholeStateMachine.4). No scanner or film processor is attached:
 * one auto-load unit with room, no film developed.
 *   0x3800 system information request -> 0x3800 with IsAtLdUnit 1 (the unit has room; 016 OnePassProc.Func01).
 *   0x3801 scanner control begin       -> 0x3801 with Result 0 and the request's FilmDevelop/ControllerConnect.
 *   0x3804 film totals request        -> 0x3804 with Result 0 and no film counted.
 * Answers go to the controller's IPC name (registry Controller\InstallInfo IpcName). Started before the
 * controller when one-pass scanning is used; ends once the controller is gone.
 */
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.Scanner
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Peer.Role = "Scanner";
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x3800] = OnSystemInformation;
            handlers[0x3801] = OnControlBegin;
            handlers[0x3804] = OnFilmTotals;
            if (!Peer.Serve("ScannerCtrl", handlers))
            {
                return 1;
            }
            Peer.RunWhileController();
            return 0;
        }

        static int OnSystemInformation(object obj)
        {
            IPC_3800 request = Peer.Read<IPC_3800>(obj);
            IPC_3800 answer = new IPC_3800();
            answer.m_FIPC_Header.m_FMessageID = "0x3800";
            answer.m_FIPC_Body_3800.m_FTalmevexXMLVersion = 1;
            answer.m_FIPC_Body_3800.m_FOptT15_S1_2 = request.m_FIPC_Body_3800.m_FOptT15_S1_2;
            answer.m_FIPC_Body_3800.m_VIsAtLdUnit.Add(1);
            Peer.Log("system information (option " + request.m_FIPC_Body_3800.m_FOptT15_S1_2 + "): one unit with room");
            Peer.SendToController(0x3800, answer);
            return 1;
        }

        static int OnControlBegin(object obj)
        {
            IPC_3801 request = Peer.Read<IPC_3801>(obj);
            IPC_3801 answer = new IPC_3801();
            answer.m_FIPC_Header.m_FMessageID = "0x3801";
            answer.m_FIPC_Body_3801.m_FTalmevexXMLVersion = 1;
            answer.m_FIPC_Body_3801.m_VResult.Add(0);
            answer.m_FIPC_Body_3801.m_FFilmDevelop = request.m_FIPC_Body_3801.m_FFilmDevelop;
            answer.m_FIPC_Body_3801.m_FControllerConnect = request.m_FIPC_Body_3801.m_FControllerConnect;
            Peer.Log("control begin, film develop " + request.m_FIPC_Body_3801.m_FFilmDevelop + ", controller connect " + request.m_FIPC_Body_3801.m_FControllerConnect);
            Peer.SendToController(0x3801, answer);
            return 1;
        }

        static int OnFilmTotals(object obj)
        {
            IPC_3804 answer = new IPC_3804();
            answer.m_FIPC_Header.m_FMessageID = "0x3804";
            answer.m_FIPC_Body_3804.m_FTalmevexXMLVersion = 1;
            answer.m_FIPC_Body_3804.m_VResult.Add(0);
            Peer.Log("film totals: none developed");
            Peer.SendToController(0x3804, answer);
            return 1;
        }
    }
}
