extern alias ctl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Npgsql;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.ManageOrder;
using ctl::ZENROTIX.DB.OperationScreenData;

namespace Tests
{
    // Issue 14: the operation screen (022) of the booted controller, clicked as an operator does. Positions are those
    // of the screen's layout (proOperationFrm.resx): Function 344,8; Completed 176,8; the first order row at the top of
    // the list (8,56); on the Completed page reorder 876,170, delete 876,315, order information 876,365. The lists also
    // hold the orders of the collection's other tests.
    [Collection("Booted controller")]
    public class OperationScreenTests
    {
        readonly BootedController booted;
        readonly ControllerRun run;

        public OperationScreenTests(BootedController booted)
        {
            this.booted = booted;
            run = booted.Run;
        }

        // A customer's card for the input-controller stand-in; returns once the judge program has judged its order.
        void TakeOrder(string card)
        {
            string made = Path.Combine(run.Home, card);
            Directory.CreateDirectory(made);
            using (Bitmap image = new Bitmap(64, 48))
            {
                image.Save(Path.Combine(made, "a.jpg"), ImageFormat.Jpeg);
            }
            int from = run.RunLog().Length;
            Directory.Move(made, Path.Combine(run.Home, "InputMedia", card));
            int at = IpcJobs.WaitLog(run, " (" + card + "): 1 frame(s)", from, 60);
            IpcJobs.WaitLog(run, "PRM: judge end ", at, 60);
        }

        // The start-of-day check that the boot shows when the printers have answered first (ControllerConfig.xml
        // DispStartingCheck) holds the screen until it is closed, as an operator does.
        void CloseStartOfDayCheck()
        {
            CloseStartOfDayCheck(run);
        }

        internal static void CloseStartOfDayCheck(ControllerRun run)
        {
            if (run.Find("^Start-of-day Check$").Count > 0 && run.Find("^Exit Application$").Count == 0)
            {
                foreach (string close in run.Find("^Close$")) run.Click(close);
            }
        }

        // The Function menu (again until it opens: the screen takes clicks once the boot has enabled it, and none
        // while a setting-module session runs).
        void Function()
        {
            Function(booted);
        }

        internal static void Function(BootedController booted)
        {
            ControllerRun run = booted.Run;
            for (int i = 0; i < 30 && run.Find("^Exit Application$").Count == 0; i++)
            {
                CloseStartOfDayCheck(run);
                run.Click(booted.OperationScreen, 370, 25);
                for (int j = 0; j < 15 && run.Find("^Exit Application$").Count == 0; j++) Thread.Sleep(200);
            }
        }

        // The Completed page, the first finished order selected and a button of the page pressed until the dialog
        // with the given window opens (a click on the screen while the dialog comes up would open it once more after
        // it closes): order information 876,365 (its Back), reorder 876,170.
        void OpenForFinishedOrder(int x, int y, string window)
        {
            CloseStartOfDayCheck();
            run.Click(booted.OperationScreen, 256, 28);
            for (int i = 0; i < 12 && run.Find(window).Count == 0; i++)
            {
                run.Click(booted.OperationScreen, 300, 75);
                run.Click(booted.OperationScreen, x, y);
                for (int j = 0; j < 25 && run.Find(window).Count == 0; j++) Thread.Sleep(200);
            }
        }

        void OpenFinishedOrderInformation()
        {
            OpenForFinishedOrder(896, 385, "^Back$");
        }

        // The newest window of this name (X window ids grow).
        string Newest(string regex)
        {
            run.WaitWindow(regex, 10);
            return run.Find(regex).OrderBy(long.Parse).Last();
        }

        // The names of the windows on the screen, one a line.
        string Names()
        {
            return TestSupport.Xdo(booted.X.Display, "search --onlyvisible --name . getwindowname %@");
        }

        [Fact]
        public void A_finished_order_is_listed_and_its_information_opens()
        {
            TakeOrder("screen1");
            OpenFinishedOrderInformation();
            run.Click(run.WaitWindow("^Back$", 5));
            for (int i = 0; i < 25 && run.Find("^Back$").Count > 0; i++) Thread.Sleep(200);
            Assert.Empty(run.Find("^Back$"));
        }

        // Issue 24: a printed order's information as the Order Information dialog loads it (004
        // OperationScreenData.getOrderData): the media type the input controller names (message 6613), then its prints
        // by paper and by printer (tbl_order_counter).
        [Fact]
        public void A_printed_orders_information_has_its_media_type_and_its_prints_by_paper_and_printer()
        {
            string name;
            string id = PrintTests.Card(run, "", out name);
            run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
            OpeScreenOrderInfo_Item info;
            using (ControllerHome.Enter())
            {
                OperationScreenData data = new OperationScreenData();
                data.getOrderData(id, out info, 0, false, false, new OpeScreenOrder_Item(), true);
                data.CloseProc();
            }
            Assert.Equal(new[] { "HD" }, info.inputMediaTypeName);
            Assert.Equal(new[] { "8x10" }, info.paperName);
            Assert.Equal(new[] { 2 }, info.paperCounter);
            Assert.Equal(new[] { "Local Printer" }, info.printerName);
            Assert.Equal(new[] { 2 }, info.printerCounter);
        }

        [Fact]
        public void The_pick_out_wizard_asks_an_existing_folder_then_the_format_and_the_names()
        {
            TakeOrder("screen2");
            OpenFinishedOrderInformation();
            run.Click(run.WaitWindow("^Take Out Images$", 5), 20, 15);
            // The folder box, below the page's title (CPickOutWizardDirPage).
            string title = run.WaitWindow("^Destination Folder$", 10);
            Action<string> folder = text =>
            {
                run.Click(title, 232, 144);
                TestSupport.Xdo(booted.X.Display, "key ctrl+a");
                TestSupport.Xdo(booted.X.Display, "type --delay 10 \"" + text + "\"");
                run.Click(run.WaitWindow("^Next >$", 5));
            };
            folder(Path.Combine(run.Home, "no-such-folder"));
            Thread.Sleep(1000);
            Assert.Empty(run.Find("^Image Format$"));
            folder(run.Home);
            run.WaitWindow("^Image Format$", 10);
            run.Click(run.WaitWindow("^Next >$", 5));
            run.WaitWindow("^Controller file names$", 10);
            run.Click(run.WaitWindow("^Next >$", 5));
            // The summary page names the choices; Cancel leaves the order as it is.
            run.WaitWindow("^Ready$", 10);
            Assert.Contains("\n" + run.Home + "\n", "\n" + Names() + "\n");
            Assert.Contains("\nJPEG\n", "\n" + Names() + "\n");
            run.Click(run.WaitWindow("^Cancel$", 5));
            for (int i = 0; i < 25 && run.Find("^Ready$").Count > 0; i++) Thread.Sleep(200);
            Assert.Empty(run.Find("^Ready$"));
            run.Click(run.WaitWindow("^Back$", 5));
        }

        [Fact]
        public void Daily_setup_starts_the_printers_maintenance_application()
        {
            int from = run.RunLog().Length;
            Function();
            run.Click(run.WaitWindow("^Daily Setup$", 5), 20, 15);
            // Screen 98, service level 129, 127.0.0.1 as one number with its octets reversed.
            IpcJobs.WaitLog(run, "MaintenanceApp: started 98 129 16777343 /IF=", from, 60);
        }

        [Fact]
        public void The_print_channel_list_shows_the_channels_and_its_column_setup_opens()
        {
            TakeOrder("screen3");
            OpenForFinishedOrder(940, 190, "^Change Print Channel$");
            int from = run.RunLog().Length;
            run.Click(run.WaitWindow("^Change Print Channel$", 5));
            run.WaitWindow("^Print Channel List$", 20);
            run.Click(run.WaitWindow("^Column Settings$", 10));
            run.WaitWindow("^List Columns$", 10);
            // The list is filled from Normal_PCH.xml (channel colours included) without a fault.
            Assert.DoesNotContain("ThreadException", run.RunLog().Substring(from));
            // Cancel the column setup, the channel list and the reorder.
            for (int i = 0; i < 3; i++)
            {
                run.Click(Newest("^Cancel$"));
                Thread.Sleep(1000);
            }
            Assert.Empty(run.Find("^Change Print Channel$"));
        }
    
        // How many orders the input-controller stand-in has handed to this run are still in the database (and meet
        // the condition).
        int OrdersInDatabase(string condition = "true")
        {
            string[] ids = Regex.Matches(run.RunLog(), "InputController: order (\\d+) ").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            using (NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=db_talmevexCtrl;Username=postgres;Pooling=false"))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(*) FROM tbl_orderdata WHERE order_id = ANY(@ids) AND " + condition, conn))
                {
                    cmd.Parameters.AddWithValue("ids", ids);
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void Deleting_a_finished_order_asks_first_and_removes_it()
        {
            TakeOrder("screen4");
            OpenFinishedOrderInformation();
            run.Click(run.WaitWindow("^Back$", 5));
            Thread.Sleep(1000);
            int before = OrdersInDatabase();
            int from = run.RunLog().Length;
            // The order selected above; Delete (876,315) asks with attention 10001, the error module's stand-in confirms.
            run.Click(booted.OperationScreen, 940, 335);
            IpcJobs.WaitLog(run, "ErrorModule: attention 10001/0 answered FirstButton", from, 30);
            for (int i = 0; i < 100 && OrdersInDatabase() == before; i++) Thread.Sleep(200);
            Assert.Equal(before - 1, OrdersInDatabase());
        }
    
        [Fact]
        public void Holding_a_finished_order_keeps_the_hold_in_its_order_data_and_a_second_press_releases_it()
        {
            TakeOrder("screen6");
            // On the Completed page the first order selected, then Hold (876,415): the order manager saves the order
            // with the hold (016 state_COMPLETION, tbl_orderdata); the order is still selected for the release.
            string held = "xmldata LIKE '%<HoldOnSave>HOLD</HoldOnSave>%'";
            CloseStartOfDayCheck();
            run.Click(booted.OperationScreen, 256, 28);
            for (int i = 0; i < 5 && OrdersInDatabase(held) == 0; i++)
            {
                run.Click(booted.OperationScreen, 300, 75);
                run.Click(booted.OperationScreen, 940, 435);
                for (int j = 0; j < 25 && OrdersInDatabase(held) == 0; j++) Thread.Sleep(200);
            }
            Assert.Equal(1, OrdersInDatabase(held));
            run.Click(booted.OperationScreen, 940, 435);
            for (int j = 0; j < 25 && OrdersInDatabase(held) > 0; j++) Thread.Sleep(200);
            Assert.Equal(0, OrdersInDatabase(held));
        }

        [Fact]
        public void Searching_the_finished_orders_keeps_only_those_matching_the_keyword()
        {
            TakeOrder("screen5");
            // On the Completed page: the keyword box 876,470, Search 876,500, Clear 944,500 (back to all finished
            // orders); whether the first row of the list found opens its information.
            Func<string, bool> search = keyword =>
            {
                CloseStartOfDayCheck();
                run.Click(booted.OperationScreen, 256, 28);
                run.Click(booted.OperationScreen, 974, 516);
                run.Click(booted.OperationScreen, 940, 482);
                TestSupport.Xdo(booted.X.Display, "key End");
                TestSupport.Xdo(booted.X.Display, "key --repeat 30 BackSpace");
                TestSupport.Xdo(booted.X.Display, "type --delay 10 " + keyword);
                run.Click(booted.OperationScreen, 906, 516);
                Thread.Sleep(1000);
                run.Click(booted.OperationScreen, 300, 75);
                run.Click(booted.OperationScreen, 896, 385);
                for (int j = 0; j < 20 && run.Find("^Back$").Count == 0; j++) Thread.Sleep(200);
                if (run.Find("^Back$").Count == 0) return false;
                run.Click(run.WaitWindow("^Back$", 5));
                for (int j = 0; j < 25 && run.Find("^Back$").Count > 0; j++) Thread.Sleep(200);
                return true;
            };
            Assert.False(search("no-such-order"));
            bool found = false;
            for (int i = 0; i < 5 && !found; i++) found = search("screen5");
            Assert.True(found);
            run.Click(booted.OperationScreen, 974, 516);
        }
    }

    // The management tool and the tools (Function menu, F11 shortcuts) first stop the order processing (022
    // CShortCutCtrl.StopOrderProc: TOP_START_OFF_REQ, the printers paused), which only a start behind the licence key
    // undoes: on a controller of their own (with two printers), outside the "Booted controller" collection.
    public class OperationScreenToolTests : IClassFixture<TwoPrinterController>
    {
        readonly BootedController booted;
        readonly ControllerRun run;

        public OperationScreenToolTests(TwoPrinterController booted)
        {
            this.booted = booted;
            run = booted.Run;
        }

        // F11 held, then the key pressed and released on the operation screen (022 CKeyboardLLHook, CShortCutCtrl).
        void Shortcut(string key)
        {
            run.Click(run.WaitWindow("^M5001 ", 30), 600, 650);
            TestSupport.Xdo(booted.X.Display, "keydown F11 " + key);
            TestSupport.Xdo(booted.X.Display, "keyup " + key + " F11");
        }

        // The shortcut pressed again (up to 5 times) until the window it opens is there, which is returned.
        string Shortcut(string key, string window)
        {
            for (int i = 0; i < 5 && run.Find(window).Count == 0; i++)
            {
                Shortcut(key);
                for (int j = 0; j < 15 && run.Find(window).Count == 0; j++) Thread.Sleep(200);
            }
            return run.WaitWindow(window, 5);
        }

        [Fact]
        public void F11_then_F3_opens_the_shortcut_menu_whose_buttons_run_their_entries()
        {
            // F11, F3 (module MAIN) opens the menu M5003; its preset button of the F4 entry starts the processing
            // results of the setting module without a password; Cancel closes the menu.
            int from = run.RunLog().Length;
            Shortcut("F3", "^M5003 ");
            run.Click(run.WaitWindow("^Processing Results$", 5), 20, 10);
            IpcJobs.WaitLog(run, "SettingModule: started 512900", from, 60);
            run.Click(run.WaitWindow("^Cancel$", 10), 20, 10);
            for (int i = 0; i < 25 && run.Find("^M5003 ").Count > 0; i++) Thread.Sleep(200);
            Assert.Empty(run.Find("^M5003 "));
        }

        [Fact]
        public void The_maintenance_shortcut_asks_which_printer_and_starts_the_maintenance_application_for_it()
        {
            // F11, F6 with two printers (TwoPrinterController): the printer list (022 CPrinterListForm, "Output Device")
            // asks which; the second (60,40 in the list) and OK (145,200) start its maintenance application
            // (CMaintenanceAppCtrl), whose stand-in reports screen 98, service level 129 and 127.0.0.2 as one number
            // with its octets reversed.
            int from = run.RunLog().Length;
            string list = Shortcut("F6", "^Output Device$");
            run.Click(list, 60, 40);
            run.Click(list, 145, 200);
            IpcJobs.WaitLog(run, "MaintenanceApp: started 98 129 33554559 ", from, 30);
        }

        [Fact]
        public void The_management_tool_is_refused_by_the_operator_password_and_the_tools_open()
        {
            int from = run.RunLog().Length;
            OperationScreenTests.Function(booted);
            run.Click(run.WaitWindow("^Management Tool$", 5), 20, 15);
            // The shortcut F11, F9 asks the same password; F11, F4 (processing results) asks none (ShortCutSettings.xml).
            Shortcut("F9");
            Thread.Sleep(3000);
            Shortcut("F4");
            IpcJobs.WaitLog(run, "SettingModule: started 512900", from, 60);
            OperationScreenTests.Function(booted);
            run.Click(run.WaitWindow("^Tools$", 5), 20, 15);
            IpcJobs.WaitLog(run, "SettingModule: started 510500", from, 60);
            Assert.DoesNotContain("SettingModule: started 510000", run.RunLog().Substring(from));
           
        }
    }

    // J5/J13, printer change on a controller of its own with two printers (the tools' tests above stop its processing).
    public class PrinterChangeTests : IClassFixture<TwoPrinterController>
    {
        readonly TwoPrinterController b;

        public PrinterChangeTests(TwoPrinterController b)
        {
            this.b = b;
        }

        [Fact]
        public void A_printing_order_changed_to_the_other_printer_is_printed_by_it()
        {
            // An order of 60 prints a frame prints on the printer it was given; its In process row's menu (right
            // click at 300,75; "Change Printer" first) lists the group's other printer (022 ChangePrinterForm: the
            // entry 60,44, OK 185,222): the job at the first printer is aborted, the order's print images are made
            // again for the other one, whose print-output stand-in prints the order.
            string name, first, job;
            PrintTests.Card(b.Run, "Rept=60\r\n", out name);
            int at = PrintTests.JobStarted(b.Run, out first, out job);
            string other = first == "POM0" ? "POM1" : "POM0";
            OperationScreenTests.CloseStartOfDayCheck(b.Run);
            for (int i = 0; i < 15 && b.Run.Find("^Change Printer$").Count == 0; i++)
            {
                TestSupport.Xdo(b.X.Display, "key Escape mousemove --window " + b.OperationScreen + " 300 75 click 3");
                Thread.Sleep(1000);
                TestSupport.Xdo(b.X.Display, "mousemove_relative 60 12 click 1");
                Thread.Sleep(1000);
            }
            string dialog = b.Run.WaitWindow("^Change Printer$", 5);
            b.Run.Click(dialog, 60, 44);
            b.Run.Click(dialog, 185, 222);
            IpcJobs.WaitLog(b.Run, "POM[" + first + "] job " + job + " ended, status 2", at);
            IpcJobs.WaitLog(b.Run, " ended, status 0", IpcJobs.WaitLog(b.Run, "POM[" + other + "] job ", at, 60), 60);
        }
    }

    // A controller booted as the shared one is, whose install also has a second printer of the same group (127.0.0.2,
    // "Second Printer"; 003 ALLPRNXML) and an F11 shortcut F6 to the printers' maintenance application (module QSS,
    // screen 98 as the daily setup asks it), both written before the start script copies the shipped settings.
    public class TwoPrinterController : BootedController
    {
        public TwoPrinterController() : base(Prepare)
        {
        }

        static void Prepare(string ctl)
        {
            string data = Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data");
            XDocument printers = XDocument.Load(Path.Combine(data, "Backup", "allPrinterInfo.xml"));
            XElement second = new XElement(printers.Root.Element("Printers_Info"));
            second.Element("IPAddress").Value = "127.0.0.2";
            second.Element("SerialNumber").Value = "100002";
            second.Element("UnitNo").Value = "2";
            second.Element("IsMasterPrinter").Value = "0";
            second.Element("Custom_MachineTypeName").Value = "Second Printer";
            printers.Root.Add(second);
            Directory.CreateDirectory(Path.Combine(ctl, "data", "Backup"));
            printers.Save(Path.Combine(ctl, "data", "Backup", "allPrinterInfo.xml"));
            XDocument shortcuts = XDocument.Load(Path.Combine(data, "ShortCutSettings.xml"));
            shortcuts.Root.Element("ScreenList").Add(XElement.Parse("<CShortCutScreenInfo><ID>4</ID><OpeInfos><CShortCutScreenOpeInfo>"
                + "<Option>98</Option><Module>QSS</Module></CShortCutScreenOpeInfo></OpeInfos><Key>F6</Key></CShortCutScreenInfo>"));
            shortcuts.Save(Path.Combine(ctl, "data", "ShortCutSettings.xml"));
        }
    }

    // Issue 24: the operation screen's printer panel (022 DispPrinterItemDetails: lblPrinterState and its copy on the
    // Completed page, windows that Mono names by their text) shows the message of the printer's state in the whole
    // state (CtrlCommon.GetPrinterStatusMessageID: 40558 "Printing" for idle and printing, 40446 "Offline"), which the
    // print-output stand-in's state reports (0xA002) set. On a controller of its own, from its boot on.
    public class PrinterStateTests : IClassFixture<BootedController>
    {
        readonly BootedController b;

        public PrinterStateTests(BootedController b)
        {
            this.b = b;
        }

        // A window's place and size on the display.
        Rectangle Geometry(string window)
        {
            Dictionary<string, int> g = TestSupport.Xdo(b.X.Display, "getwindowgeometry --shell " + window).Split('\n')
                .Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
            return new Rectangle(g["X"], g["Y"], g["WIDTH"], g["HEIGHT"]);
        }

        // The printer states the panel shows: the texts of the windows on the operation screen named Offline or Printing,
        // once there are some and none reads Offline (up to 30 s).
        string[] PanelStates()
        {
            string[] states = new string[0];
            for (int i = 0; i < 60 && (states.Length == 0 || states.Contains("Offline")); i++)
            {
                Thread.Sleep(500);
                Rectangle screen = Geometry(b.OperationScreen);
                states = TestSupport.Xdo(b.X.Display, "search --name \"^(Offline|Printing)$\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(w => screen.Contains(Geometry(w))).Select(w => TestSupport.Xdo(b.X.Display, "getwindowname " + w)).ToArray();
            }
            return states;
        }

        [Fact]
        public void The_printer_panel_shows_the_printer_idle_after_the_boot_and_after_a_job()
        {
            Assert.Equal(new[] { "Printing", "Printing" }, PanelStates());
            string name, pom, job;
            PrintTests.Card(b.Run, "", out name);
            int at = PrintTests.JobStarted(b.Run, out pom, out job);
            IpcJobs.WaitLog(b.Run, "POM[" + pom + "] state 2", IpcJobs.WaitLog(b.Run, "POM[" + pom + "] job " + job + " ended, status 0", at, 60));
            b.Run.WaitLog("ManageOrder", "]プリンター状態変更 : PRN_BUSY => IDLING", 30);
            Assert.Equal(new[] { "Printing", "Printing" }, PanelStates());
        }
    }
}
