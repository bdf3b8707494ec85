extern alias ctl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using ctl::ZENROTIX.Controller.Common;

namespace Tests
{
    // The ZENROTIX controller started by its README command (001_ZENROTIXController/start.sh), or booted behind its
    // licence check by tests/ControllerBoot/boot.sh, in an install folder of its own and with a temporary folder of
    // its own (the IPC names of the run and its stand-ins), on a test display; clicked with xdotool.
    class ControllerRun : IDisposable
    {
        public static readonly string Repo = RepoRoot();
        public readonly string Home;
        readonly string display;
        readonly Process proc;
        readonly StringBuilder output = new StringBuilder();

        static string RepoRoot([CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }

        // script: a path below the repository; sysParam: the SysParam.ini text (the shipped one when null);
        // prepare: called with the install folder before the start; home: the install of an earlier run to start again
        // (a new one when null).
        public ControllerRun(XDisplay x, string script, string sysParam = null, Action<string> prepare = null, string home = null)
        {
            Home = home ?? TestSupport.NewTempDir();
            display = x.Display;
            string ctl = Path.Combine(Home, "EZ_Controller", "Controller");
            if (prepare != null) prepare(ctl);
            Directory.CreateDirectory(Path.Combine(Home, "tmpdir"));
            // setsid: the run's processes form a session whose id is the script's, for Dispose.
            ProcessStartInfo info = new ProcessStartInfo("setsid", "bash \"" + Path.Combine(Repo, script) + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["ZENROTIX_BUILD"] = TestSupport.Bin;
            info.EnvironmentVariables["ZENROTIX_HOME"] = Home;
            info.EnvironmentVariables["TMPDIR"] = Path.Combine(Home, "tmpdir");
            info.EnvironmentVariables["DISPLAY"] = display;
            info.EnvironmentVariables.Remove("MONO_REGISTRY_PATH");
            info.EnvironmentVariables.Remove("ZENROTIX_DATABASE");
            if (sysParam != null)
            {
                File.WriteAllText(Path.Combine(Home, "SysParam.ini"), sysParam);
                info.EnvironmentVariables["ZENROTIX_SYSPARAM"] = Path.Combine(Home, "SysParam.ini");
            }
            proc = Process.Start(info);
            proc.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            proc.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            proc.BeginOutputReadLine();
            proc.BeginErrorReadLine();
        }

        public List<string> Find(string regex)
        {
            return TestSupport.Xdo(display, "search --onlyvisible --name \"" + regex + "\"")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public string WaitWindow(string regex, int seconds = 90)
        {
            for (int i = 0; i < seconds * 5; i++)
            {
                List<string> ids = Find(regex);
                if (ids.Count > 0)
                {
                    Thread.Sleep(500);
                    return ids[ids.Count - 1];
                }
                Assert.False(proc.HasExited, "the controller ended while waiting for " + regex + "\n" + RunLog());
                Thread.Sleep(200);
            }
            throw new TimeoutException("no window " + regex + "\n" + RunLog());
        }

        // Waits for the end of the boot, the whole state's RUN (WholeStateMachine.47): until then it drops every order
        // and request but the peers' start answers, while the operation screen already shows for a moment as it loads.
        // A start-of-day check, which the boot shows when the whole state knows its printers, is closed as an operator does.
        public void WaitBooted()
        {
            const string booted = "WholeState Change [0,0] BOOT => RUN";
            WaitWindow("^M5001 ", 180);
            for (int i = 0; i < 360 && !Log("ManageOrder").Contains(booted); i++)
            {
                OperationScreenTests.CloseStartOfDayCheck(this);
                Thread.Sleep(500);
            }
            WaitLog("ManageOrder", booted, 1);
        }

        public void Click(string window, int x = 10, int y = 10)
        {
            TestSupport.Xdo(display, "mousemove --window " + window + " " + x + " " + y + " click 1");
            Thread.Sleep(300);
        }

        // The exit code of the start script (the program's), once it has ended.
        public int Exit(int seconds = 60)
        {
            Assert.True(proc.WaitForExit(seconds * 1000), "the controller did not end\n" + RunLog());
            return proc.ExitCode;
        }

        // What the start script, the program and the stand-ins wrote to the console.
        public string RunLog()
        {
            lock (output) return output.ToString();
        }

        // Waits for a text in the controller's log of this name (Log) and returns that log.
        public string WaitLog(string name, string text, int seconds = 60)
        {
            string log = Log(name);
            for (int i = 0; i < seconds * 2 && !log.Contains(text); i++)
            {
                Thread.Sleep(500);
                log = Log(name);
            }
            Assert.True(log.Contains(text), "no \"" + text + "\" in the " + name + " log\n" + RunLog() + Errors());
            return log;
        }

        // The error lines of the controller's other logs, which it mostly holds in memory until its end (a killed run
        // writes none of them out).
        string Errors()
        {
            return string.Concat(new[] { "database", "ctrlCommon", "OutDevice", "OutImageCreate", "OperationScreen", "NHFplus" }
                .SelectMany(n => Log(n).Split('\n')).Where(l => l.Contains("[ERROR ]") || l.Contains("[FATAL ]")).Select(l => l.TrimEnd() + "\n"));
        }

        // The log of this name that the controller writes into its data folder, then the lines it still holds in
        // memory: 014 keeps each log in a mapped buffer (under Mono a deleted file of the run's temporary folder)
        // that reaches the file only when full or at the end, read here through /proc.
        public string Log(string name)
        {
            string data = Path.Combine(Home, "EZ_Controller", "Controller", "data");
            // A file listed may be gone a moment later: 014 deletes and writes a log file anew at each flush.
            string log = string.Concat(Directory.GetFiles(data, name + "_*.log").Select(f => { try { return File.ReadAllText(f); } catch (FileNotFoundException) { return ""; } }));
            string buffer = Path.Combine(Home, "tmpdir", "mono.anonmap.");
            foreach (string pid in Directory.GetDirectories("/proc").Where(d => char.IsDigit(Path.GetFileName(d)[0])))
            {
                try
                {
                    foreach (string map in File.ReadAllLines(pid + "/maps").Where(l => l.Contains(buffer)))
                    {
                        string[] range = map.Substring(0, map.IndexOf(' ')).Split('-');
                        long from = Convert.ToInt64(range[0], 16);
                        byte[] bytes = new byte[Convert.ToInt64(range[1], 16) - from];
                        using (FileStream mem = new FileStream(pid + "/mem", FileMode.Open, FileAccess.Read))
                        {
                            mem.Seek(from, SeekOrigin.Begin);
                            mem.Read(bytes, 0, bytes.Length);
                        }
                        string text = Encoding.UTF8.GetString(bytes).Replace("\0", "");
                        if (text.Contains("[" + name + " ")) log += text;
                    }
                }
                catch (Exception)
                {
                    // A process that ended meanwhile.
                }
            }
            return log;
        }

        // Whether the controller's own IPC name was ever served in this run (MainControl serves it).
        public bool ControllerServed
        {
            get { return File.Exists(Path.Combine(Home, "tmpdir", "TalmevexIpc", "Controller")); }
        }

        // Ends what is left of the run: the processes of its session, also once the script has ended (the stand-ins
        // the controller started, such as PRM, end some seconds after it, and a start in the same install would find
        // them), and waits for their end.
        public void Dispose()
        {
            ProcessStartInfo info = new ProcessStartInfo("ps", "-eo pid=,sid=") { UseShellExecute = false, RedirectStandardOutput = true };
            string table;
            using (Process ps = Process.Start(info))
            {
                table = ps.StandardOutput.ReadToEnd();
                ps.WaitForExit();
            }
            foreach (string line in table.Split('\n'))
            {
                string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 2 && f[1] == proc.Id.ToString())
                {
                    try { Process.GetProcessById(int.Parse(f[0])).Kill(); } catch (Exception) { }
                    // Ended once gone or a zombie (state Z, after the command's name in parentheses).
                    string stat = "/proc/" + f[0] + "/stat";
                    for (int i = 0; i < 100 && File.Exists(stat); i++)
                    {
                        try { if (File.ReadAllText(stat).Split(')')[1].Trim().StartsWith("Z")) break; } catch (IOException) { }
                        Thread.Sleep(100);
                    }
                }
            }
        }
    }

    // Issue 17: the controller's start (display-software mode, product mode and its licence check), the boot behind
    // the check with the peers' stand-ins, and the close; and the rules the start rests on.
    public class ControllerStartTests : IClassFixture<XDisplay>
    {
        const string Start = "001_ZENROTIXController/start.sh";
        const string Boot = "tests/ControllerBoot/boot.sh";
        const string MainControlStarted = "メインスレッド開始";
        readonly XDisplay x;

        public ControllerStartTests(XDisplay x)
        {
            this.x = x;
        }

        // A message of the shipped English messages (MSG_ENGLISH.ini: ID="text").
        static string Message(int id)
        {
            string file = Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data", "Language", "Ez_Controller", "MSG_ENGLISH.ini");
            string line = File.ReadAllLines(file).First(l => l.StartsWith(id + "="));
            return line.Substring(line.IndexOf('=') + 2, line.Length - line.IndexOf('=') - 3);
        }

        // The display-software section of the shipped ControllerConfig.xml.
        static string DisplaySection()
        {
            string file = Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data", "ControllerConfig.xml");
            return Regex.Match(File.ReadAllText(file), "<SectionName>(.*)</SectionName>").Groups[1].Value;
        }

        static string Exact(string text)
        {
            return "^" + Regex.Escape(text) + "$";
        }

        [Fact]
        public void Display_software_mode_shows_the_support_dialog_and_its_end_closes_the_program()
        {
            using (ControllerRun run = new ControllerRun(x, Start, "[SysParam]\r\n" + DisplaySection() + "\r\n"))
            {
                run.WaitWindow(Exact(Message(2656)));
                Assert.NotEmpty(run.Find(Exact(Message(40656))));
                Assert.NotEmpty(run.Find(Exact(Message(40658))));
                run.Click(run.Find(Exact(Message(3943)))[0]);
                Assert.Equal(0, run.Exit());
                Assert.Contains("表示ソフトモードで起動", run.Log("controller"));
                Assert.False(run.ControllerServed);
            }
        }

        [Fact]
        public void Product_mode_is_refused_without_the_key_with_15001_00001_and_the_program_ends()
        {
            using (ControllerRun run = new ControllerRun(x, Start))
            {
                run.WaitWindow("^15001-00001");
                Assert.NotEmpty(run.Find(Regex.Escape(Message(55066))));
                run.Click(run.WaitWindow("^OK$"));
                Assert.Equal(0, run.Exit());
                Assert.Contains("製品モードで起動", run.Log("controller"));
                Assert.DoesNotContain(MainControlStarted, run.Log("controller"));
                Assert.False(run.ControllerServed);
            }
        }

        [Fact]
        public void Start_from_the_support_dialog_is_refused_too_without_the_activation_key()
        {
            using (ControllerRun run = new ControllerRun(x, Start, DisplaySection() + "\r\n"))
            {
                run.Click(run.WaitWindow(Exact(Message(40656))));
                run.WaitWindow("^15001-00001");
                run.Click(run.WaitWindow("^OK$"));
                Assert.Equal(0, run.Exit());
                Assert.DoesNotContain(MainControlStarted, run.Log("controller"));
                Assert.False(run.ControllerServed);
            }
        }

        [Fact]
        public void A_failure_while_building_the_screens_ends_the_boot_before_the_check_and_MainControl()
        {
            // A bitmap of the operation screen that is no bitmap: the screen cannot be built.
            Action<string> prepare = ctl =>
            {
                Directory.CreateDirectory(Path.Combine(ctl, "data", "bmp"));
                File.WriteAllText(Path.Combine(ctl, "data", "bmp", "BTN_START_ON.bmp"), "no bitmap");
            };
            using (ControllerRun run = new ControllerRun(x, Start, null, prepare))
            {
                Assert.Equal(0, run.Exit());
                string log = run.Log("controller");
                Assert.Contains("製品モードで起動", log);
                Assert.DoesNotContain("透明度 = 100", log);
                Assert.DoesNotContain(MainControlStarted, log);
                Assert.False(run.ControllerServed);
            }
        }

        [Fact]
        public void Behind_the_check_the_core_boots_with_the_stand_ins_and_shows_the_operation_screen()
        {
            using (ControllerRun run = new ControllerRun(x, Boot))
            {
                run.WaitBooted();
                run.WaitWindow(Exact("M5001 " + Message(40553)));
                string peers = run.RunLog();
                Assert.Contains("InputController: sent 0x2001 to Controller", peers);
                Assert.Contains("PRM: sent 0x4001 to Controller", peers);
                // The splash has closed.
                Assert.Empty(run.Find("^Ver\\. "));
                Assert.True(run.ControllerServed);
            }
        }

        [Fact]
        public void Exit_on_the_function_menu_closes_the_controller_and_ends_its_process()
        {
            using (ControllerRun run = new ControllerRun(x, Boot))
            {
                run.WaitBooted();
                // The Function button of the operation screen (picFunction at 344,8), again until the menu opens (the
                // screen takes clicks once the boot has enabled it), then Exit Application. The screen's window is
                // looked up each time: Mono makes a new X window when the shown screen leaves the taskbar.
                for (int i = 0; i < 10 && run.Find("^Exit Application$").Count == 0; i++)
                {
                    run.Click(run.WaitWindow(Exact("M5001 " + Message(40553))), 370, 25);
                    Thread.Sleep(2000);
                }
                run.Click(run.WaitWindow("^Exit Application$"), 20, 15);
                // The close waits for the peers' answers and then for the end watchdog (3 minutes).
                Assert.Equal(0, run.Exit(300));
                string peers = run.RunLog();
                Assert.Contains("ErrorModule: attention 10000/0 answered FirstButton", peers);
                Assert.Contains("ZenrotixHelper: end notice", peers);
                Assert.Contains("ZenrotixHelper: controller end", peers);
                string order = run.Log("ManageOrder");
                Assert.Contains("EVENT_END_REQUEST", order);
                Assert.Contains("vacuum full end", order);
            }
        }

        [Fact]
        public void Boot_mode_is_display_software_only_for_a_whole_line_equal_to_the_section()
        {
            ControllerHome.Touch();
            string sysParam = Path.Combine(ControllerHome.Data, "SysParam.ini");
            string section = CCommonCtrlConfig.contConfig.DisplaySoftware.SectionName;
            Action<string, bool> mode = (text, product) =>
            {
                using (ControllerHome.Replace(sysParam, text))
                {
                    DisplaySoft.SetBootMode();
                    Assert.Equal(product, DisplaySoft.GetBootMode());
                }
            };
            mode("[SysParam]\r\nA=1\r\n" + section + "\r\n", false);
            mode("[SysParam]\r\n" + section + " \r\n" + section.ToLower() + "\r\n", true);
            mode("", true);
            mode(null, true);
            DisplaySoft.SetBootMode();
            Assert.True(DisplaySoft.GetBootMode());
        }
    }
}
