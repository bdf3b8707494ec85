/*
 * Stand-in for the system's POS connector, the link between the ZENROTIX controller and the shop's register
 * (POS). The controller starts it when a PCP install path exists (registry Common\POSConnector\InstallInfo
 * InstallPath). Its IPC name (IpcName there) must be "talmevexPos": the controller also sends to that literal
 * (016 FrontEndProcessing). No register is attached: the connector knows the orders the controller reports.
 * Once it serves its name it tells the controller with 0x3C50 (start notice), which the controller's boot waits for
 * when a PCP install path exists.
 *   0x3C5B order status (Order_Number, Order_Status) -> the order is known, with its last status.
 *   0x3C54 order query (Order_Number)                 -> 0x3C54, the query with Result 0 when the order is
 *                                                        known, else 1 (order error; passed on to the input
 *                                                        controller as 0x3251).
 *   0x3C5A answer to an order set at the register (Order_Number, Result) -> logged with its result.
 *   0x3C51 heartbeat, 0x3C55, 0x3C56, 0x3C57 (the controller's link settings, sent to the care-plus module,
 *   which the controller names by the POS connector's IPC name), 0x3C58, 0x3C59, 0x3C5C, 0x3C5D -> logged.
 * Answers go to the controller's IPC name. Ends once the controller is gone.
 */
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.POSConnector
{
    public static class Program
    {
        static readonly Dictionary<uint, uint> s_orders = new Dictionary<uint, uint>();

        public static int Main(string[] args)
        {
            Peer.Role = "POSConnector";
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x3C5B] = OnOrderStatus;
            handlers[0x3C54] = OnOrderQuery;
            handlers[0x3C5A] = OnOrderSet;
            foreach (uint id in new uint[] { 0x3C51, 0x3C55, 0x3C56, 0x3C57, 0x3C58, 0x3C59, 0x3C5C, 0x3C5D })
            {
                handlers[id] = OnLogged;
            }
            if (!Peer.Serve(Peer.IpcName(@"Common\POSConnector"), handlers))
            {
                return 1;
            }
            IPC_3C50 start = new IPC_3C50();
            start.m_FIPC_Header.m_FMessageID = "0x3C50";
            Peer.SendToController(0x3C50, start);
            Peer.RunWhileController();
            return 0;
        }

        static int OnOrderStatus(object obj)
        {
            IPC_Body_3C5B body = Peer.Read<IPC_3C5B>(obj).m_FIPC_Body_3C5B;
            s_orders[body.m_FOrder_Number] = body.m_FOrder_Status;
            Peer.Log("order " + body.m_FOrder_Number + " status " + body.m_FOrder_Status);
            return 1;
        }

        static int OnOrderSet(object obj)
        {
            IPC_Body_3C5A body = Peer.Read<IPC_3C5A>(obj).m_FIPC_Body_3C5A;
            Peer.Log("order set " + body.m_FOrder_Number + ": result " + body.m_FResult);
            return 1;
        }

        static int OnOrderQuery(object obj)
        {
            IPC_3C54 query = Peer.Read<IPC_3C54>(obj);
            uint orderNumber = query.m_FIPC_Body_3C54.m_FOrder_Number;
            query.m_FIPC_Body_3C54.m_FResult = s_orders.ContainsKey(orderNumber) ? 0u : 1u;
            Peer.Log("order query " + orderNumber + ": result " + query.m_FIPC_Body_3C54.m_FResult);
            Peer.SendToController(0x3C54, query);
            return 1;
        }

        static int OnLogged(object obj)
        {
            Peer.Log("0x" + ((TIpcData)obj).messageID.ToString("X4") + " received");
            return 1;
        }
    }
}
