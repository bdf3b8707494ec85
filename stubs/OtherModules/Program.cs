/*
 * Stand-in for the programs of the system that the ZENROTIX controller only notifies and whose answers it
 * does not wait for (016-manage-order.md §7b "Others": the operation and output watchers of 0x3002, the
 * output printer of 0x3C03, the front end of 0x3255, the print and control services of 0x3201/0x1002,
 * 0x3227, 0x3C57, IPC_SYSTEM_QUIT, ...). Without a receiver each such send is tried 4 times, 500 ms apart.
 * It serves each IPC name given as an argument and logs and drops every message. Ends once the controller
 * is gone.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.OtherModules
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Peer.Role = "OtherModules";
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: OtherModules.exe <IPC name> ...");
                return 2;
            }
            foreach (string ipcName in args)
            {
                if (!Peer.Serve(ipcName, new Dictionary<uint, TALMEVEX_IPC_CALLBACK>()))
                {
                    return 1;
                }
            }
            Peer.RunWhileController();
            return 0;
        }
    }
}
