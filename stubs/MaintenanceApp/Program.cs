/*
 * Stand-in for a printer's maintenance application (the printer maker's tool that the ZENROTIX controller starts for
 * the daily setup, the start-of-day check, the printer information button and the maintenance shortcuts, 022
 * frmDailySetup / CMaintenanceAppCtrl, 003 StartingCheck). There is no printer to maintain and no operator here: it
 * reports the screen it was asked for, the service level, the printer address (the IPv4 address as one number, its
 * octets reversed) and the settings of the /IF= file the controller wrote, then ends, as the tool does when its
 * operator closes it.
 * Arguments: <screen ID> <service level> <address> [/IF=<maintenance ini>]
 */
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace ZENROTIX.Stubs.MaintenanceApp
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = string.Empty;
            ulong number;
            if (args.Length > 2 && ulong.TryParse(args[2], out number))
            {
                address = " (" + new IPAddress((long)number) + ")";
            }
            Log("started " + string.Join(" ", args) + address);
            foreach (string arg in args.Where(a => a.StartsWith("/IF=")))
            {
                string ini = arg.Substring(4);
                if (!File.Exists(ini))
                {
                    Log("no settings file " + ini);
                    return 1;
                }
                foreach (string line in File.ReadAllLines(ini).Where(l => l.Contains("=")))
                {
                    Log("setting " + line.Trim());
                }
            }
            Log("closed");
            return 0;
        }

        static void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " MaintenanceApp: " + text);
        }
    }
}
