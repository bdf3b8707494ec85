using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    // An X display (Xvfb) for FolderList's dialog.
    public class FolderListDisplay : XDisplay { }

    // FolderList started by its README command (015_FolderList/FolderList.sh) with a Config.xml made here, clicked
    // with xdotool. The grid's header and rows are 21 pixels high.
    class FolderListRun : IDisposable
    {
        public readonly string Home = TestSupport.NewTempDir();
        public readonly string Input;
        readonly string display;
        readonly Process proc;
        public readonly string Dialog;

        // Config.xml of the Input_Media_Settings given, {Input} standing for the folder Input (with A and B in it).
        public FolderListRun(FolderListDisplay x, string settings, string msgData = null, string title = "Folder Selection",
            Action<string> prepare = null)
        {
            display = x.Display;
            Input = Path.Combine(Home, "Input");
            Directory.CreateDirectory(Path.Combine(Input, "A"));
            Directory.CreateDirectory(Path.Combine(Input, "B"));
            if (prepare != null) prepare(Home);
            string config = Path.Combine(Home, "Config.xml");
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><CONFIGXML><System_Settings>" +
                (msgData == null ? "" : "<Msg_Data>" + msgData + "</Msg_Data>") + "</System_Settings>" +
                settings.Replace("{Input}", Input) + "</CONFIGXML>");
            ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + Path.Combine(TestSupport.Root, "015_FolderList", "FolderList.sh") + "\"");
            info.UseShellExecute = false;
            info.EnvironmentVariables["FOLDERLIST_HOME"] = Home;
            info.EnvironmentVariables["FOLDERLIST_CONFIGXML"] = config;
            info.EnvironmentVariables["DISPLAY"] = display;
            info.EnvironmentVariables.Remove("MONO_REGISTRY_PATH");
            info.EnvironmentVariables.Remove("FOLDERLIST_INPUTCONTROLLER");
            proc = Process.Start(info);
            Dialog = WaitWindow("^" + title + "$");
        }

        public string Xdo(string args)
        {
            return TestSupport.Xdo(display, args);
        }

        List<string> Find(string regex)
        {
            return Xdo("search --onlyvisible --name \"" + regex + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public string WaitWindow(string regex)
        {
            for (int i = 0; i < 600; i++)
            {
                List<string> ids = Find(regex);
                if (ids.Count > 0)
                {
                    Thread.Sleep(500);
                    return ids[ids.Count - 1];
                }
                Assert.False(proc.HasExited, "FolderList ended while waiting for " + regex);
                Thread.Sleep(100);
            }
            throw new TimeoutException("no window " + regex);
        }

        public int Count(string regex)
        {
            return Find(regex).Count;
        }

        // Selects the row (1 the first) by a click, or a double click.
        public void Row(int row, bool twice = false)
        {
            Xdo("mousemove --window " + Dialog + " 100 " + (21 * row + 10) + " click " + (twice ? "--repeat 2 --delay 80 " : "") + "1");
            Thread.Sleep(300);
        }

        // Clicks the button of this text (the last one shown: a message box's over the dialog's).
        public void Press(string text)
        {
            Xdo("mousemove --window " + WaitWindow("^" + text + "$") + " 10 10 click 1");
            Thread.Sleep(300);
        }

        public bool Running { get { return !proc.HasExited; } }

        public int Exit()
        {
            Assert.True(proc.WaitForExit(30000));
            return proc.ExitCode;
        }

        // The hand-over file beside the input controller's exe (FolderList.sh's default), or null.
        public string HandedOver()
        {
            string file = Path.Combine(Home, "InputController", "FolderSelectPath.txt");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        // The folders the dialog listed, from its log.
        public List<string> Listed()
        {
            const string mark = "登録されているパス : ";
            return File.ReadAllLines(Directory.GetFiles(Path.Combine(Home, "log"))[0])
                .Where(l => l.Contains(mark)).Select(l => l.Substring(l.IndexOf(mark) + mark.Length)).ToList();
        }

        public void Dispose()
        {
            if (!proc.HasExited) proc.Kill();
        }
    }

    public class FolderListTests : IClassFixture<FolderListDisplay>
    {
        readonly FolderListDisplay x;

        public FolderListTests(FolderListDisplay x)
        {
            this.x = x;
        }

        static string Folders(params string[] names)
        {
            return string.Concat(names.Select(n => "<Input_Media_FolderList>{Input}/" + n + "</Input_Media_FolderList>"));
        }

        // Input 6613's first channel lists A, B and Gone; 6601, a 6613 that is not the first name, the second
        // channel and a 6613 whose first channel is empty add nothing.
        static readonly string Channels =
            "<Input_Media_Settings><Input_Media_Name>6601</Input_Media_Name><Input_Media_CHSID_Info>" + Folders("Other") + "</Input_Media_CHSID_Info></Input_Media_Settings>" +
            "<Input_Media_Settings><Input_Media_Name>6613</Input_Media_Name>" +
            "<Input_Media_CHSID_Info>" + Folders("A", "B", "Gone") + "</Input_Media_CHSID_Info>" +
            "<Input_Media_CHSID_Info>" + Folders("Second") + "</Input_Media_CHSID_Info></Input_Media_Settings>" +
            "<Input_Media_Settings><Input_Media_Name>6601</Input_Media_Name><Input_Media_Name>6613</Input_Media_Name>" +
            "<Input_Media_CHSID_Info>" + Folders("NotFirstName") + "</Input_Media_CHSID_Info></Input_Media_Settings>" +
            "<Input_Media_Settings><Input_Media_Name>6613</Input_Media_Name><Input_Media_CHSID_Info/>" +
            "<Input_Media_CHSID_Info>" + Folders("EmptyFirst") + "</Input_Media_CHSID_Info></Input_Media_Settings>";

        FolderListRun Start()
        {
            return new FolderListRun(x, Channels);
        }

        [Fact]
        public void The_dialog_lists_the_folders_of_the_first_channel_of_input_6613()
        {
            using (FolderListRun dialog = Start())
            {
                dialog.Press("Back");
                Assert.Equal(0, dialog.Exit());
                Assert.Equal(new[] { "A", "B", "Gone" }.Select(n => dialog.Input + "/" + n), dialog.Listed());
            }
        }

        [Fact]
        public void OK_hands_the_chosen_folder_to_the_input_controller_and_exits_1()
        {
            using (FolderListRun dialog = Start())
            {
                dialog.Row(2);
                dialog.Press("OK");
                Assert.Equal(1, dialog.Exit());
                Assert.Equal(dialog.Input + "/B", dialog.HandedOver());
            }
        }

        [Fact]
        public void A_double_click_on_a_row_confirms_it()
        {
            using (FolderListRun dialog = Start())
            {
                dialog.Row(1, twice: true);
                Assert.Equal(1, dialog.Exit());
                Assert.Equal(dialog.Input + "/A", dialog.HandedOver());
            }
        }

        [Fact]
        public void A_folder_that_is_gone_shows_its_message_and_the_dialog_stays_without_a_result()
        {
            using (FolderListRun dialog = Start())
            {
                dialog.Row(3);
                dialog.Press("OK");
                Assert.Equal(2, dialog.Count("^OK$"));                 // the message box's button over the dialog's
                dialog.Press("OK");
                Assert.Equal(1, dialog.Count("^OK$"));
                Assert.True(dialog.Running);
                Assert.Null(dialog.HandedOver());
                dialog.Press("Back");
                Assert.Equal(0, dialog.Exit());
            }
        }

        [Fact]
        public void Change_drive_exits_2_and_back_exits_0_handing_nothing_over()
        {
            using (FolderListRun dialog = Start())
            {
                dialog.Press("Change Drive");
                Assert.Equal(2, dialog.Exit());
                Assert.Null(dialog.HandedOver());
            }
            using (FolderListRun dialog = Start())
            {
                dialog.Row(2);
                dialog.Press("Back");
                Assert.Equal(0, dialog.Exit());
                Assert.Null(dialog.HandedOver());
            }
        }

        [Fact]
        public void OK_with_no_folder_listed_exits_1_and_hands_nothing_over()
        {
            using (FolderListRun dialog = new FolderListRun(x, "<Input_Media_Settings><Input_Media_Name>6601</Input_Media_Name>" +
                "<Input_Media_CHSID_Info>" + Folders("Other") + "</Input_Media_CHSID_Info></Input_Media_Settings>"))
            {
                dialog.Press("OK");
                Assert.Equal(1, dialog.Exit());
                Assert.Null(dialog.HandedOver());
                Assert.Empty(dialog.Listed());
            }
        }

        [Fact]
        public void The_captions_come_from_the_message_file_of_the_language_that_Config_xml_names()
        {
            using (FolderListRun dialog = new FolderListRun(x, Channels, "TESTLANG", "Ordnerwahl", home =>
            {
                Directory.CreateDirectory(Path.Combine(home, "Language", "Ez_Controller"));
                File.WriteAllLines(Path.Combine(home, "Language", "Ez_Controller", "MSG_TESTLANG.ini"),
                    new[] { "[MESSAGE]", "43479=\"Ordnerwahl\"", "2257=\"Zurueck\"" });
            }))
            {
                Assert.Equal(1, dialog.Count("^Zurueck$"));
                Assert.Equal(0, dialog.Count("^Back$"));
                Assert.Equal(0, dialog.Count("^OK$"));                 // 20120 is not in this file: an empty caption
                dialog.Press("Zurueck");
                Assert.Equal(0, dialog.Exit());
            }
        }
    }
}
