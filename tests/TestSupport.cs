using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    // Paths of the built programs and a way to run one under Mono, as the README's commands do.
    static class TestSupport
    {
        public static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
        // The repository (build.sh says where; else the build output is its bin/).
        public static readonly string Root = Environment.GetEnvironmentVariable("ZENROTIX_REPO") ?? Path.GetDirectoryName(Bin);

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

        // xdotool on an X display; its output, trimmed.
        public static string Xdo(string display, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["DISPLAY"] = display;
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }
    }

    // An X display of its own (Xvfb) for a test class's forms; -noreset: a server resetting as its last client (an xdotool
    // poll of WaitWindow) leaves refuses the connections of that moment, such as a controller's start.
    public class XDisplay : IDisposable
    {
        public readonly string Display;
        readonly Process xvfb;

        // Xvfb takes a free display number itself (-displayfd: its lock decides between the test runs of this machine)
        // and writes it once it accepts connections. -noreset: by default it resets when its last client leaves (an
        // xdotool search, a form's first connection), and a program opening the display then is refused.
        public XDisplay()
        {
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1280x1024x24 -nolisten tcp -noreset") { UseShellExecute = false, RedirectStandardOutput = true });
            Display = ":" + xvfb.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            xvfb.Kill();
            xvfb.WaitForExit();
        }
    }
}
