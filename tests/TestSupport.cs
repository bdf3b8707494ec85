using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    // Paths of the built programs and a way to run one under Mono, as the README's commands do.
    static class TestSupport
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        public static readonly string Bin = Path.Combine(Root, "bin");

        public static string Exe(string project) { return Path.Combine(Bin, project, project + ".exe"); }

        public static Process Start(string exe, string args, Action<ProcessStartInfo> setup = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["LD_LIBRARY_PATH"] = Path.Combine(Bin, "native");
            if (setup != null) setup(info);
            return Process.Start(info);
        }

        public static int Run(string exe, string args, out string output, Action<ProcessStartInfo> setup = null)
        {
            using (Process p = Start(exe, args, setup))
            {
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zrtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
