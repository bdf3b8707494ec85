using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    // A controller booted behind its licence check as the shared one is, with the order manager's status files
    // switched on: OrderConfirm.txt in the install's Common\Data (003 StatusFileManagement.IsSettingFileExists), so
    // at boot it starts watching <install>\LogExtern\OrderStatus\NF for order-start files (016 manageEZOM).
    public class EzomController : IDisposable
    {
        public readonly XDisplay X = new XDisplay();
        internal readonly ControllerRun Run;

        public EzomController()
        {
            Run = new ControllerRun(X, "tests/ControllerBoot/boot.sh", null, ctl =>
            {
                string data = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(ctl)), "Common", "Data");
                Directory.CreateDirectory(data);
                File.WriteAllText(Path.Combine(data, "OrderConfirm.txt"), "");
            });
            Run.WaitBooted();
        }

        public void Dispose()
        {
            Run.Dispose();
            X.Dispose();
        }
    }

    // Issue 11, J12, J13 and J20 on a controller of their own (EzomController): stop all from the operation screen, which
    // only a key could undo, the order manager's start file for an order the input-controller stand-in took in, a
    // reorder from the Completed page, and the print counts each judged order reports.
    public class OrderOperationTests : IClassFixture<EzomController>
    {
        readonly ControllerRun run;
        readonly string display;

        public OrderOperationTests(EzomController ezom)
        {
            run = ezom.Run;
            display = ezom.X.Display;
        }

        [Fact]
        public void Stop_all_on_the_operation_screen_pauses_the_printers_and_a_start_stays_behind_the_licence_check()
        {
            // The Start/Stop button (picStartStop, 922,131 in the window, looked up anew as Mono may remake the window;
            // again after 10 s while not taken, as the screen takes clicks once the boot has enabled it): all output
            // stops (016 WholeStateMachine EVENT_STOP_ALL_REQ_W), and the printer's output program is told to pause.
            int from = run.RunLog().Length;
            int paused = -1;
            for (int i = 0; i < 150 && paused < 0; i++)
            {
                if (i % 50 == 0) run.Click(run.WaitWindow("^M5001 "), 922, 131);
                Thread.Sleep(200);
                paused = run.RunLog().IndexOf("POM[POM0] paused", from, StringComparison.Ordinal);
            }
            Assert.True(paused >= 0, "no pause\n" + run.RunLog());
            // Start again: the USB key is absent, so attention 15001-1 instead of a start.
            run.Click(run.WaitWindow("^M5001 "), 922, 131);
            IpcJobs.WaitLog(run, "ErrorModule: attention 15001/1 answered FirstButton", paused);
        }

        // A customer's card for the input controller (ZENROTIX_INPUT_MEDIA), put in place whole, with its order.ini if
        // given; the order's ID once the judge program (PRM stand-in) has judged it.
        static string TakeOrder(ControllerRun run, string card, string ini = null)
        {
            string made = Path.Combine(run.Home, card);
            Directory.CreateDirectory(made);
            if (ini != null) File.WriteAllText(Path.Combine(made, "order.ini"), ini);
            using (Bitmap image = new Bitmap(64, 48))
            {
                image.Save(Path.Combine(made, "a.jpg"), ImageFormat.Jpeg);
            }
            int from = run.RunLog().Length;
            Directory.Move(made, Path.Combine(run.Home, "InputMedia", card));
            int at = IpcJobs.WaitLog(run, " (" + card + "): 1 frame(s)", from, 60);
            string log = run.RunLog();
            int start = log.LastIndexOf("InputController: order ", at, StringComparison.Ordinal) + "InputController: order ".Length;
            string id = log.Substring(start, log.IndexOf(' ', start) - start);
            IpcJobs.WaitLog(run, "PRM: judge end " + id, at, 60);
            return id;
        }

        [Fact]
        public void An_order_managers_start_file_restarts_the_order_and_its_status_file_is_updated()
        {
            string id = TakeOrder(run, "ezom1");
            string status = Path.Combine(run.Home, "LogExtern", "OrderStatus");
            string accept = Path.Combine(status, id + "_Accept.log");
            // The order's status file as the order manager reads it (016 WholeStateMachine.MakeOrderStatusXML), once
            // the controller has let go of the order: the screen lists it as finished (022 func0x0012), so its end has
            // removed the controller's own file (OrderStateMachine.18) and the screen sends no more status notices,
            // whose payment mark would delete the start file (WholeStateMachine.25 ChangePayStatus); both may come
            // after the judge's end. The order manager asks the start (OrderStatus 1).
            run.WaitLog("OperationScreen", "func0x0012() : After : Result[0] : ezom1 : " + id);
            File.WriteAllText(accept, "<?xml version=\"1.0\"?><OrderStateAdvice xml:space=\"preserve\"><BarCodeData>ezom1</BarCodeData>"
                + "<FinishedTime>2030/01/01 12:00</FinishedTime><DevAll>1</DevAll><AcceptTime>2030/01/01 11:00</AcceptTime>"
                + "<PayStatus>0</PayStatus><PrintNum>1</PrintNum><FASOutput>0</FASOutput><UsrCidFlg>0</UsrCidFlg>"
                + "<OrderInfo xml:space=\"preserve\"><OrderID>" + id + "</OrderID><OrderPriority>9</OrderPriority>"
                + "<OrderStatus>1</OrderStatus></OrderInfo></OrderStateAdvice>");
            File.WriteAllText(Path.Combine(status, "NF", id + "_Start.xml"), "<?xml version=\"1.0\"?><Start/>");

            // The start events reach the order's status change, which writes the order's priority into the file.
            string priority = "9";
            for (int i = 0; i < 150 && priority == "9"; i++)
            {
                Thread.Sleep(200);
                try
                {
                    priority = XDocument.Load(accept).Root.Element("OrderInfo").Element("OrderPriority").Value;
                }
                catch (Exception)
                {
                    // written at that moment
                }
            }
            Assert.NotEqual("9", priority);
        }

        [Fact]
        public void A_judged_orders_print_counts_go_to_the_print_queue_manager()
        {
            // On each judge end the order's print counts (0x3253, 016 OrderStateMachine CountCPH) go to the receiver
            // of the screen's print counts (0x3254), served here by the OtherModules stand-in; before, to the
            // controller itself, which takes no 0x3253.
            int from = run.RunLog().Length;
            TakeOrder(run, "cph1");
            IpcJobs.WaitLog(run, "OtherModules: dropped 0x3253 on PrintQueueManager", from, 30);
        }

        [Fact]
        public void A_reorder_from_the_completed_list_is_told_to_the_front_end_and_the_order_printed_again()
        {
            // Issue 11, J12: a printed order (print channel 2) reordered as an operator does: the Completed page
            // (256,28), its first order (300,75), Reprint (940,190), Take Out Images into the install folder, Finish (022
            // EnqueueResultReorder). The reorder management (016 WholeStateMachine.2.2) tells the front end (0x3255,
            // served by OtherModules as FEP).
            TakeOrder(run, "reorder1", "[Order]\r\nPrintChNo=2\r\n");
            run.Click(run.WaitWindow("^M5001 "), 256, 28);
            for (int i = 0; i < 12 && run.Find("^Take Out Images$").Count == 0; i++)
            {
                run.Click(run.WaitWindow("^M5001 "), 300, 75);
                run.Click(run.WaitWindow("^M5001 "), 940, 190);
                for (int j = 0; j < 25 && run.Find("^Take Out Images$").Count == 0; j++) Thread.Sleep(200);
            }
            int from = run.RunLog().Length;
            run.Click(run.WaitWindow("^Take Out Images$", 5), 20, 15);
            run.Click(run.WaitWindow("^Destination Folder$", 10), 232, 144);
            TestSupport.Xdo(display, "key ctrl+a");
            TestSupport.Xdo(display, "type --delay 10 \"" + run.Home + "\"");
            foreach (string page in new[] { "^Image Format$", "^Controller file names$", "^Ready$" })
            {
                run.Click(run.WaitWindow("^Next >$", 5));
                run.WaitWindow(page, 10);
            }
            run.Click(run.WaitWindow("^Finish$", 5));
            IpcJobs.WaitLog(run, "OtherModules: dropped 0x3255 on FEP", from, 30);
            // The order runs anew: its frames corrected again (016 ManageOrderProc CompleteReorder), its judge item put
            // back ready (WholeStateMachine.38) judged again, and the order printed again by the printer's stand-in (xunit
            // runs this class's stop-all test, whose stop stays, after this one).
            IpcJobs.WaitLog(run, " ended, status 0", from, 90);
        }
    }
}
