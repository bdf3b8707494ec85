using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    // Issue 11, J14 deletion of old orders, on a controller of its own, started twice in one install (about 6 minutes:
    // the disposer's first tick is fixed at 5 minutes after the boot): Config.xml switches Img_Automatic_Deletion on
    // with Img_Keeping_Days 1. Two cards are completed, the controller ended (Exit Application saves the finished list,
    // opeScrnData.xml) and the first order's reception time in that list set back two days, as an order kept from days
    // ago. Started again, the disposer's first tick (COrderDisposer) takes it from the finished list, deletes its order
    // data and sends ID_ORDER_DELETE to the whole state's delete (ProcDelete), which deletes its rows and folder; the
    // fresh order stays.
    public class OrderDisposerTests : IClassFixture<XDisplay>
    {
        const string Boot = "tests/ControllerBoot/boot.sh";
        readonly XDisplay x;

        public OrderDisposerTests(XDisplay x)
        {
            this.x = x;
        }

        static void Prepare(string ctl)
        {
            XDocument config = XDocument.Load(Path.Combine(ControllerRun.Repo, "001_ZENROTIXController", "data", "Settings", "Config.xml"));
            XElement keep = config.Descendants("Img_fixed_Keeping_Capacity").First();
            keep.AddAfterSelf(new XElement("Img_Automatic_Deletion", 1), new XElement("Img_Keeping_Days", 1));
            Directory.CreateDirectory(Path.Combine(ctl, "data", "Settings"));
            config.Save(Path.Combine(ctl, "data", "Settings", "Config.xml"));
        }

        // Exit Application on the Function menu (344,8), again until the menu opens; the close saves the screen's
        // lists (opeScrnData.xml) before the database's vacuum.
        internal static void Exit(ControllerRun run)
        {
            for (int i = 0; i < 15 && run.Find("^Exit Application$").Count == 0; i++)
            {
                OperationScreenTests.CloseStartOfDayCheck(run);
                run.Click(run.WaitWindow("^M5001 ", 30), 370, 25);
                Thread.Sleep(2000);
            }
            Func<int> vacuums = () => run.Log("ManageOrder").Split(new[] { "vacuum full end" }, StringSplitOptions.None).Length;
            int before = vacuums();
            run.Click(run.WaitWindow("^Exit Application$"), 20, 15);
            for (int i = 0; i < 240 && vacuums() == before; i++) Thread.Sleep(500);
            Assert.True(vacuums() > before, "the controller did not close\n" + run.RunLog());
        }

        [Fact]
        public void An_order_kept_longer_than_the_keeping_days_is_deleted_at_the_disposers_first_tick_and_a_fresh_one_stays()
        {
            string home, oldName, freshName, oldId, freshId;
            using (ControllerRun run = new ControllerRun(x, Boot, null, Prepare))
            {
                run.WaitBooted();
                home = run.Home;
                oldId = PrintTests.Card(run, "", out oldName);
                freshId = PrintTests.Card(run, "", out freshName);
                run.WaitLog("ManageOrder", "[" + oldName + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
                run.WaitLog("ManageOrder", "[" + freshName + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
                Exit(run);
            }
            string list = Path.Combine(home, "EZ_Controller", "Controller", "data", "opeScrnData.xml");
            XDocument saved = XDocument.Load(list);
            XElement old = saved.Root.Element("orderResult").Elements().Single(e => (string)e.Element("Order_ID") == oldId);
            old.Element("receipt").Value = XmlConvert.ToString(DateTime.Now.AddDays(-2), XmlDateTimeSerializationMode.RoundtripKind);
            saved.Save(list);
            string orders = Path.Combine(home, "D", "EZController_Orders");
            Assert.True(Directory.Exists(Path.Combine(orders, oldId)) && Directory.Exists(Path.Combine(orders, freshId)));

            using (ControllerRun run = new ControllerRun(x, Boot, null, null, home))
            {
                // With the whole data kept, the boot ends once the start-of-day check is closed (WholeStateMachine.47).
                run.WaitWindow("^Start-of-day Check$", 180);
                for (int i = 0; i < 10 && run.Find("^Start-of-day Check$").Count > 0; i++)
                {
                    OperationScreenTests.CloseStartOfDayCheck(run);
                    Thread.Sleep(1000);
                }
                run.WaitLog("ManageOrder", "[Disposer] OnTimer", 420);
                string log = run.WaitLog("ManageOrder", "[" + oldName + "]ProcDelete()  SEND MESSAGE_0x0011", 30);
                Assert.DoesNotContain("[" + freshName + "]ProcDelete()", log);
                for (int i = 0; i < 40 && Directory.Exists(Path.Combine(orders, oldId)); i++) Thread.Sleep(500);
                Assert.False(Directory.Exists(Path.Combine(orders, oldId)));
                Assert.True(Directory.Exists(Path.Combine(orders, freshId)));
                Exit(run);
            }
            // The finished list the close saved holds the fresh order only.
            Assert.Equal(new[] { freshId }, XDocument.Load(list).Root.Element("orderResult").Elements().Select(e => (string)e.Element("Order_ID")));
        }
    }

    // Issue 23, J14 deletion for disk space, on a controller of its own: the order images' folder (<Home>/D) lies on the
    // install's file system. Two cards are completed, one after the other, and a card of channel 4 waits for its price
    // sheet's confirmation; then the drive's free space falls below the setting (SysParam.ini [HDSpace] LowestCapacity,
    // in GB, read at each check: set above what the drive has free). Confirmed, the order's print images are to be made
    // (OrderStateMachine.8 OutImageCreateCheckHD, same drive): finished orders are deleted, the oldest first, until none
    // is left (folder and order data, then the whole state's delete, ProcDelete, their rows).
    public class DiskSpaceDeletionTests : IClassFixture<XDisplay>
    {
        readonly XDisplay x;

        public DiskSpaceDeletionTests(XDisplay x)
        {
            this.x = x;
        }

        [Fact]
        public void With_the_free_space_below_the_setting_making_print_images_deletes_the_finished_orders_oldest_first()
        {
            using (ControllerRun run = new ControllerRun(x, "tests/ControllerBoot/boot.sh"))
            {
                run.WaitBooted();
                string oldName, newName, sheetName;
                string oldId = PrintTests.Card(run, "", out oldName);
                run.WaitLog("ManageOrder", "[" + oldName + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
                string newId = PrintTests.Card(run, "", out newName);
                run.WaitLog("ManageOrder", "[" + newName + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
                PrintTests.Card(run, "", out sheetName, 4);
                string check = run.WaitWindow("^Pricing Sheet Check$", 60);
                string ctl = Path.Combine(run.Home, "EZ_Controller", "Controller");
                long free = new DriveInfo(ctl).AvailableFreeSpace >> 30;
                File.AppendAllText(Path.Combine(ctl, "data", "SysParam.ini"), "\r\n[HDSpace]\r\nLowestCapacity=" + (2 * free + 1) + "\r\n");
                run.Click(check, 460, 318);
                run.Click(run.WaitWindow("^Execute$", 5));
                string log = run.WaitLog("ManageOrder", "DeleteOrder :  " + newId, 60);
                Assert.InRange(log.IndexOf("DeleteOrder :  " + oldId), 0, log.IndexOf("DeleteOrder :  " + newId));
                string orders = Path.Combine(run.Home, "D", "EZController_Orders");
                Assert.False(Directory.Exists(Path.Combine(orders, oldId)) || Directory.Exists(Path.Combine(orders, newId)));
                Func<string> rows = () => EzcDbm.Scalar("select count(*) from tbl_order_info where order_id in (@p0, @p1)", oldId, newId);
                for (int i = 0; i < 40 && rows() != "0"; i++) Thread.Sleep(500);
                Assert.Equal("0", rows());
            }
        }
    }
}
