// Stand-in for stoppdfconv.exe, another program of the system: "stoppdfconv.exe <process id>" ends the running
// PDF converter (nkcpdfacc) with that process id. Exit 0 when it is gone, 1 for a bad argument.
using System;
using System.Diagnostics;

namespace stoppdfconv
{
    static class Program
    {
        static int Main(string[] args)
        {
            int pid;
            if (args.Length < 1 || !int.TryParse(args[0], out pid)) return 1;
            try
            {
                using (Process p = Process.GetProcessById(pid))
                {
                    p.Kill();
                    p.WaitForExit(10000);
                }
            }
            catch (ArgumentException)
            {
                // already ended
            }
            catch (InvalidOperationException)
            {
                // already ended
            }
            return 0;
        }
    }
}
