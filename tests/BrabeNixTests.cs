using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using BrabeNix.Common;
using BrabeNix.Common.XML;
using Xunit;

namespace Tests
{
    // An X display (Xvfb) for BrabeNix's forms.
    public class BrabeNixDisplay : XDisplay { }

    // BrabeNix started by its README command (021_BrabeNix/BrabeNix.sh) in its own install folder, with the
    // folders its setting.xml names: orders (print acceptance), excluded, export and one output folder per target.
    class BrabeNixApp : IDisposable
    {
        public const string Main = "^SPC Order Converter$";
        public readonly string Home = TestSupport.NewTempDir();
        readonly string display;
        readonly Process proc;

        public BrabeNixApp(BrabeNixDisplay x, bool setting = true, Action<BrabeNixApp> prepare = null, string window = Main)
        {
            display = x.Display;
            foreach (string dir in new[] { "Data", "orders", "excluded", "export", "outA", "outB", "outPCH" })
            {
                Directory.CreateDirectory(Path(dir));
            }
            if (setting) WriteSetting();
            if (prepare != null) prepare(this);
            ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + System.IO.Path.Combine(TestSupport.Root, "021_BrabeNix", "BrabeNix.sh") + "\"");
            info.UseShellExecute = false;
            info.EnvironmentVariables["BRABENIX_HOME"] = Home;
            info.EnvironmentVariables["DISPLAY"] = display;
            info.EnvironmentVariables.Remove("MONO_REGISTRY_PATH");
            proc = Process.Start(info);
            WaitWindow(window);
        }

        public string Path(params string[] parts)
        {
            return System.IO.Path.Combine(new[] { Home }.Concat(parts).ToArray());
        }

        static TargetDPOF Target(int number, string name, int pch, string folder, eIsSort sort, eIsRename rename)
        {
            TargetDPOF target = new TargetDPOF(number, name);
            target.IsUse = eIsUse.Use;
            target.PCHNumber = pch;
            target.OutputFolder = folder;
            target.IsSort = sort;
            target.IsRenama = rename;
            return target;
        }

        // Lab A: channel 3, sorted and renamed; Lab B: channel 5 as it is; slots 3-10 unused; channel choice to outPCH.
        void WriteSetting()
        {
            SettingXML s = new SettingXML();
            s.OrderFolderForPrintAcceptance = Path("orders");
            s.ExcludedDPOFFile = Path("excluded");
            s.ImageFileExportRootFolder = Path("export");
            s.mTargetDPOF.Add(Target(1, "Lab A", 3, Path("outA"), eIsSort.Sort, eIsRename.Rename));
            s.mTargetDPOF.Add(Target(2, "Lab B", 5, Path("outB"), eIsSort.DoNotSort, eIsRename.DoNotRename));
            for (int i = 3; i <= 10; i++) s.mTargetDPOF.Add(new TargetDPOF(i, ""));
            s.mTargetDPOFSelectPCH = Target(0, "Channel", 0, Path("outPCH"), eIsSort.DoNotSort, eIsRename.DoNotRename);
            using (FileStream f = File.Create(Path("Data", "setting.xml")))
            {
                new XmlSerializer(typeof(SettingXML)).Serialize(f, s);
            }
        }

        // An order folder as the print-acceptance program drops it: made beside the folder, then moved in.
        public void Drop(string name, int? pch, params string[] jobs)
        {
            string stage = Path("stage");
            Directory.CreateDirectory(stage);
            Dpof.Order(stage, name, pch, jobs);
            Directory.Move(System.IO.Path.Combine(stage, name), Path("orders", name));
        }

        public string Xdo(string args)
        {
            return TestSupport.Xdo(display, args);
        }

        string Find(string regex)
        {
            string[] ids = Xdo("search --onlyvisible --name \"" + regex + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return ids.Length > 0 ? ids[ids.Length - 1] : null;
        }

        public string WaitWindow(string regex)
        {
            for (int i = 0; i < 600; i++)
            {
                string id = Find(regex);
                if (id != null)
                {
                    Thread.Sleep(500);
                    return id;
                }
                Assert.False(proc.HasExited, "BrabeNix ended while waiting for " + regex);
                Thread.Sleep(100);
            }
            throw new TimeoutException("no window " + regex);
        }

        public string Click(string text)
        {
            string id = WaitWindow("^" + Regex.Escape(text) + "$");
            Xdo("mousemove --window " + id + " 10 10 click 1");
            return id;
        }

        // Clicks the button of this text and waits until that button is gone (its dialog closed).
        public void Press(string text)
        {
            string id = Click(text);
            for (int i = 0; i < 600 && Xdo("search --onlyvisible --name .").Split('\n').Contains(id); i++) Thread.Sleep(100);
        }

        // Clicks a row of the order list (rows 21 pixels high under the header).
        public void SelectRow(int row)
        {
            Xdo("mousemove --window " + WaitWindow(Main) + " 178 " + (87 + 21 * row) + " click 1");
            Thread.Sleep(300);
        }

        public string Log()
        {
            using (FileStream f = new FileStream(Path("Log", "BrabeNix.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader r = new StreamReader(f))
            {
                return r.ReadToEnd();
            }
        }

        public void WaitLog(string text)
        {
            for (int i = 0; i < 100 && !(File.Exists(Path("Log", "BrabeNix.log")) && Log().Contains(text)); i++) Thread.Sleep(100);
            Assert.Contains(text, Log());
        }

        // Waits until the intake has put the order in the list and the grid shows it.
        public void WaitListed(string order)
        {
            WaitLog("オーダーリストに追加する : " + order);
            Thread.Sleep(500);
        }

        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            Assert.True(done());
        }

        public void Dispose()
        {
            if (!proc.HasExited) proc.Kill();
        }
    }

    // DPOF order folders: MISC\AUTPRINT.MRK in Shift_JIS and the images it names (content "image <path>").
    static class Dpof
    {
        // jobs: "<image path relative to the order>|<IMG DTM>"
        public static string Order(string folder, string name, int? pch, params string[] jobs)
        {
            if (jobs.Length == 0) jobs = new[] { "DCIM/100TEST/IMG_0002.JPG|2024:01:01:10:00:00", "DCIM/100TEST/IMG_0001.JPG|2024:01:01:09:00:00" };
            string order = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.Combine(order, "MISC"));
            List<string> lines = new List<string> { "[HDR]", "GEN REV = 01.10", "USR NAM = \"テスト\"", "VUQ RGN = BGN", "VUQ VER = 01.00" };
            if (pch.HasValue) lines.Add("PRT PCH = " + pch);
            lines.Add("VUQ RGN = END");
            int pid = 1;
            foreach (string job in jobs)
            {
                string[] parts = job.Split('|');
                string image = Path.Combine(order, parts[0]);
                Directory.CreateDirectory(Path.GetDirectoryName(image));
                File.WriteAllText(image, "image " + parts[0]);
                lines.AddRange(new[] { "[JOB]", "PRT PID = " + pid++, "PRT QTY = 001", "<IMG SRC = \"../" + parts[0] + "\">", "PRT CVP1 = 1 -STR \"x\"", "IMG DTM = " + parts[1] });
            }
            File.WriteAllText(Path.Combine(order, "MISC", "AUTPRINT.MRK"), string.Join("\r\n", lines) + "\r\n", Encoding.GetEncoding("shift_jis"));
            return order;
        }

        public static string[] Mark(string order)
        {
            return File.ReadAllLines(Path.Combine(order, "MISC", "AUTPRINT.MRK"), Encoding.GetEncoding("shift_jis"));
        }
    }

    public class BrabeNixTests : IClassFixture<BrabeNixDisplay>
    {
        readonly BrabeNixDisplay x;

        public BrabeNixTests(BrabeNixDisplay x)
        {
            this.x = x;
        }

        [Fact]
        public void Intake_lists_a_dropped_order_and_writes_one_with_a_PCH_at_once_to_the_excluded_folder()
        {
            using (BrabeNixApp app = new BrabeNixApp(x))
            {
                app.Drop("o1001", null);
                app.Drop("o1002", 7);
                BrabeNixApp.WaitFor(() => Directory.Exists(app.Path("excluded", "o1002")));
                string[] mark = Dpof.Mark(app.Path("excluded", "o1002"));
                Assert.Contains("PRT PCH = 7", mark);
                Assert.Contains("IMG SDR = \"" + app.Path("orders", "o1002", "DCIM", "100TEST") + "\"", mark);
                app.WaitListed("o1001");
                Assert.False(Directory.Exists(app.Path("excluded", "o1001")));
            }
        }

        [Fact]
        public void A_preset_writes_the_order_with_its_channel_sorted_and_renamed_to_its_output_folder()
        {
            using (BrabeNixApp app = new BrabeNixApp(x, prepare: a => Dpof.Order(a.Path("orders"), "o2001", null)))
            {
                app.WaitListed("o2001");
                app.SelectRow(0);
                app.Click("Lab A");
                app.Press("OK");
                string[] mark = Dpof.Mark(app.Path("outA", "o2001"));
                Assert.Contains("PRT PCH = 3", mark);
                Assert.Equal(new[] { "<IMG SRC = \"1.JPG\">", "<IMG SRC = \"2.JPG\">" }, mark.Where(l => l.StartsWith("<IMG SRC")));
                Assert.Equal(new[] { "PRT CVP1 = 1 -STR \"1.JPG\"", "PRT CVP1 = 1 -STR \"2.JPG\"" }, mark.Where(l => l.StartsWith("PRT CVP1")));
                string sdr = mark.Single(l => l.StartsWith("IMG SDR = ")).Substring(11).TrimEnd('"');
                Assert.Equal("image DCIM/100TEST/IMG_0001.JPG", File.ReadAllText(Path.Combine(sdr, "1.JPG")));   // the earlier shot first
                Assert.False(Directory.Exists(app.Path("outA", "p2001")));
            }
        }

        [Fact]
        public void Output_with_a_chosen_channel_writes_that_number()
        {
            using (BrabeNixApp app = new BrabeNixApp(x, prepare: a => Dpof.Order(a.Path("orders"), "o3002", null)))
            {
                app.WaitListed("o3002");
                app.SelectRow(0);
                app.Click("Specify Print Channel");
                app.WaitWindow("^Cancel$");
                app.Xdo("key End BackSpace");
                app.Xdo("type 12");
                app.Xdo("key Return");
                app.Press("OK");
                string[] mark = Dpof.Mark(app.Path("outPCH", "o3002"));
                Assert.Contains("PRT PCH = 12", mark);
                Assert.Contains("<IMG SRC = \"IMG_0002.JPG\">", mark);
            }
        }

        [Fact]
        public void A_soc_file_marks_the_order_done_and_renames_its_source_folder()
        {
            using (BrabeNixApp app = new BrabeNixApp(x, prepare: a => Dpof.Order(a.Path("orders"), "o4001", null)))
            {
                app.WaitListed("o4001");
                app.SelectRow(0);
                app.Click("Lab B");
                app.Press("OK");
                Assert.Contains("PRT PCH = 5", Dpof.Mark(app.Path("outB", "o4001")));
                File.WriteAllText(app.Path("Tmp", "4001.soc"), "");
                BrabeNixApp.WaitFor(() => Directory.Exists(app.Path("orders", "e4001")));
                BrabeNixApp.WaitFor(() => !File.Exists(app.Path("Tmp", "4001.soc")));
                Assert.False(Directory.Exists(app.Path("orders", "o4001")));
            }
        }

        [Fact]
        public void Image_export_copies_the_images_naming_duplicates_apart_and_renames_the_source()
        {
            using (BrabeNixApp app = new BrabeNixApp(x, prepare: a => Dpof.Order(a.Path("orders"), "o5001", null,
                "DCIM/100TEST/IMG_0001.JPG|2024:01:01:09:00:00", "DCIM/101TEST/IMG_0001.JPG|2024:01:01:08:00:00")))
            {
                app.WaitListed("o5001");
                app.SelectRow(0);
                app.Click("Export Image Data");
                app.Press("OK");
                Assert.Equal("image DCIM/100TEST/IMG_0001.JPG", File.ReadAllText(app.Path("export", "o5001", "IMG_0001.JPG")));
                Assert.Equal("image DCIM/101TEST/IMG_0001.JPG", File.ReadAllText(app.Path("export", "o5001", "IMG_0001_1.JPG")));
                Assert.True(Directory.Exists(app.Path("orders", "e5001")));
            }
        }

        [Fact]
        public void A_start_without_setting_xml_opens_the_settings_which_saves_what_is_typed()
        {
            using (BrabeNixApp app = new BrabeNixApp(x, setting: false, window: "^Settings$"))
            {
                app.Xdo("mousemove --window " + app.WaitWindow("^C:.QSS.Order$") + " 5 5 click 1");
                app.Xdo("key ctrl+a");
                app.Xdo("type " + app.Path("orders"));
                app.Press("OK");
                app.Press("OK");                                       // this run keeps the defaults: C:\QSS\Order is missing
                app.WaitWindow(BrabeNixApp.Main);
                SettingXML saved;
                using (FileStream f = File.OpenRead(app.Path("Data", "setting.xml")))
                {
                    saved = (SettingXML)new XmlSerializer(typeof(SettingXML)).Deserialize(f);
                }
                Assert.Equal(app.Path("orders"), saved.OrderFolderForPrintAcceptance);
                Assert.Equal(Enumerable.Range(1, 10), saved.mTargetDPOF.Select(t => t.number));
                Assert.All(saved.mTargetDPOF, t => Assert.Equal(eIsUse.DoNotUse, t.IsUse));
            }
        }

        [Fact]
        public void Output_without_a_selected_order_or_with_a_cancelled_channel_choice_writes_nothing()
        {
            using (BrabeNixApp app = new BrabeNixApp(x))
            {
                app.Click("Lab A");
                app.Press("OK");                                       // "Select an order."
                Assert.Empty(Directory.GetFileSystemEntries(app.Path("outA")));
                app.Drop("o6001", null);
                app.WaitListed("o6001");
                app.SelectRow(0);
                app.Click("Specify Print Channel");
                app.Press("Cancel");
                app.Click("Lab A");                                    // the order is still there to output
                app.Press("OK");
                Assert.True(Directory.Exists(app.Path("outA", "o6001")));
                Assert.Empty(Directory.GetFileSystemEntries(app.Path("outPCH")));
            }
        }

        // Mark-file rules the outputs rest on, through the program's own AutPrintMrkInfo.

        [Fact]
        public void Output_puts_the_channel_in_place_of_the_old_line_or_before_the_region_end_and_renumbers_the_jobs()
        {
            string dir = TestSupport.NewTempDir();
            string withPch = Dpof.Order(dir, "o0001", 9);
            string without = Dpof.Order(dir, "o0002", null);
            foreach (string order in new[] { withPch, without })
            {
                AutPrintMrkInfo mark = new AutPrintMrkInfo();
                mark.readAutPrintMrk(order);
                mark.setPCHNo(21);
                Assert.Equal(Path.Combine(dir, "out", "o" + Path.GetFileName(order).Substring(1)),
                    mark.outputDPOF(Path.Combine(dir, "out"), Path.GetFileName(order)));
            }
            foreach (string name in new[] { "o0001", "o0002" })
            {
                string[] lines = Dpof.Mark(Path.Combine(dir, "out", name));
                int pch = Array.IndexOf(lines, "PRT PCH = 21");
                Assert.Equal("IMG SDR = \"" + Path.Combine(dir, name, "DCIM", "100TEST") + "\"", lines[pch + 1]);
                Assert.Equal("VUQ RGN = END", lines[pch + 2]);
                Assert.Single(lines, l => l.StartsWith("PRT PCH"));
                Assert.Equal(new[] { "PRT PID = 1", "PRT PID = 2" }, lines.Where(l => l.StartsWith("PRT PID")));
                Assert.Equal(new[] { "<IMG SRC = \"IMG_0002.JPG\">", "<IMG SRC = \"IMG_0001.JPG\">" }, lines.Where(l => l.StartsWith("<IMG SRC")));
            }
        }

        [Fact]
        public void Sort_orders_by_shot_time_then_name_and_rename_pads_the_numbers_to_the_job_count()
        {
            string dir = TestSupport.NewTempDir();
            List<string> jobs = new List<string>();
            for (int i = 10; i >= 1; i--)
            {
                jobs.Add("DCIM/P" + i + ".JPG|2024:01:01:10:" + (i <= 2 ? "00" : i.ToString("00")) + ":00");
            }
            string order = Dpof.Order(dir, "o0007", null, jobs.ToArray());
            AutPrintMrkInfo mark = new AutPrintMrkInfo();
            mark.readAutPrintMrk(order);
            mark.Sort();
            Assert.Equal(new[] { "P1.JPG", "P2.JPG", "P3.JPG", "P4.JPG" },
                mark.mAutPrintMrkInfoJOBList.Take(4).Select(j => Path.GetFileName(j.IMG_SRC_FullPath)));
            string tmp = Path.Combine(dir, "Tmp");
            mark.Rename(tmp);
            string copies = Directory.GetDirectories(tmp).Single();
            Assert.Equal("image DCIM/P1.JPG", File.ReadAllText(Path.Combine(copies, "01.JPG")));
            Assert.Equal("image DCIM/P10.JPG", File.ReadAllText(Path.Combine(copies, "10.JPG")));
            Assert.Equal("PRT CVP1 = 1 -STR \"02.JPG\"", mark.mAutPrintMrkInfoJOBList[1].CVP1);
        }

        [Fact]
        public void A_reprint_keeps_the_existing_output_and_an_image_outside_the_order_is_not_copied()
        {
            string dir = TestSupport.NewTempDir();
            string order = Dpof.Order(dir, "o0008", null, "DCIM/A.JPG|2024:01:01:10:00:00");
            File.WriteAllText(Path.Combine(dir, "secret.jpg"), "outside");
            string file = Path.Combine(order, "MISC", "AUTPRINT.MRK");
            File.WriteAllText(file, File.ReadAllText(file).Replace("../DCIM/A.JPG", "../../secret.jpg"));

            AutPrintMrkInfo mark = new AutPrintMrkInfo();
            mark.readAutPrintMrk(order);
            Assert.Equal(Path.Combine(order, "MISC", "??.jpg"), mark.mAutPrintMrkInfoJOBList[0].IMG_SRC_FullPath);
            Assert.Throws<FileNotFoundException>(() => mark.Rename(Path.Combine(dir, "Tmp")));

            string output = Path.Combine(dir, "out", "o0008");
            Directory.CreateDirectory(output);
            Assert.Equal(output, mark.outputDPOF(Path.Combine(dir, "out"), "o0008"));
            Assert.Empty(Directory.GetFileSystemEntries(output));
        }
    }
}
