/*
 * Stand-in for the system's ZENROTIX_HELPER application, which the ZENROTIX controller tells when it ends
 * and which saves the system's backup data on the way. IPC name: registry Common\ZenrotixHelper\InstallInfo
 * IpcName. Started before the controller (like the error module); ends once the controller is gone.
 *   0x3C04 end notice (End_Mode)         -> 0xC304; without it the controller's close waits for its timer
 *                                           (016 WholeStateMachine.send3C04, RECEIVE_C304).
 *   0x3C02 controller end (End_BackupPath) -> the backup folder (registry InstallInfo BackupPath) copied into
 *                                           End_BackupPath, then 0xC302 with Result COMPLETE (1), or 2
 *                                           (SaveBad of 016 SaveResult2ErrorTableIndex) when the target's
 *                                           folder (the medium) is missing or the copy fails; with no path
 *                                           nothing is to be saved: COMPLETE.
 *   0x3C00 setting change notice (after the setting module's 0xB302) -> logged.
 * Answers go to the controller's IPC name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.ZenrotixHelper
{
    public static class Program
    {
        /// <summary>The first failure in 016 SaveResult2ErrorTableIndex's table (SaveBad, attention 10029).</summary>
        const uint SAVE_BAD = 2;

        public static int Main(string[] args)
        {
            Peer.Role = "ZenrotixHelper";
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x3C04] = OnEndNotice;
            handlers[0x3C02] = OnControllerEnd;
            handlers[0x3C00] = OnSettingChange;
            if (!Peer.Serve(Peer.IpcName(@"Common\ZenrotixHelper"), handlers))
            {
                return 1;
            }
            Peer.RunWhileController();
            return 0;
        }

        static int OnEndNotice(object obj)
        {
            IPC_3C04 notice = Peer.Read<IPC_3C04>(obj);
            Peer.Log("end notice, End_Mode " + notice.m_FIPC_Body_3C04.m_FEnd_Mode);
            IPC_C304 answer = new IPC_C304();
            answer.m_FIPC_Header.m_FMessageID = "0xC304";
            Peer.SendToController(0xC304, answer);
            return 1;
        }

        static int OnControllerEnd(object obj)
        {
            IPC_Body_3C02 body = Peer.Read<IPC_3C02>(obj).m_FIPC_Body_3C02;
            uint result = (uint)eSaveResult.COMPLETE;
            if (body.m_VEnd_BackupPath.Count > 0)
            {
                string target = body.m_VEnd_BackupPath[0];
                string source = Peer.RegValue("InstallInfo", "BackupPath");
                try
                {
                    string medium = Path.GetDirectoryName(Path.GetFullPath(target));
                    if (medium == null || !Directory.Exists(medium) || !Directory.Exists(source))
                    {
                        result = SAVE_BAD;
                    }
                    else
                    {
                        Copy(source, target);
                    }
                }
                catch (Exception ex)
                {
                    Peer.Log("backup: " + ex.Message);
                    result = SAVE_BAD;
                }
                Peer.Log("backup of " + source + " to " + target + ": result " + result);
            }
            Peer.Log("controller end, End_Mode " + body.m_FEnd_Mode + ", result " + result);
            IPC_C302 answer = new IPC_C302();
            answer.m_FIPC_Header.m_FMessageID = "0xC302";
            answer.m_FIPC_Body_C302.m_FResult = result;
            Peer.SendToController(0xC302, answer);
            return 1;
        }

        static int OnSettingChange(object obj)
        {
            IPC_3C00 notice = Peer.Read<IPC_3C00>(obj);
            Peer.Log("setting change notice, " + notice.m_FIPC_Body_3C00.m_VChange_Setting_Node.Count + " node(s)");
            return 1;
        }

        static void Copy(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                Copy(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }
    }
}
