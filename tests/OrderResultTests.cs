using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    // Issue 11, J5/J22 on a controller of its own (it is closed): a completed order (OrderStateMachine.17
    // moveResultOrderTab) is moved from the whole data's in-process list to its result list (0x3E88, WholeStateMachine.2),
    // so the close, which deletes the orders left in process (WholeStateMachine.3 EVENT_3D10), keeps its rows.
    public class OrderResultTests : IClassFixture<XDisplay>
    {
        readonly XDisplay x;

        public OrderResultTests(XDisplay x)
        {
            this.x = x;
        }

        [Fact]
        public void A_completed_order_is_in_the_result_list_and_keeps_its_rows_when_the_controller_closes()
        {
            string name, id, home;
            using (ControllerRun run = new ControllerRun(x, "tests/ControllerBoot/boot.sh"))
            {
                run.WaitBooted();
                home = run.Home;
                id = PrintTests.Card(run, "", out name);
                run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
                OrderDisposerTests.Exit(run);
            }
            // The whole data the close saved, and the order's row.
            XDocument whole = XDocument.Load(Path.Combine(home, "EZ_Controller", "Controller", "data", "wholeStateData.xml"));
            Assert.Contains(id, whole.Root.Element("ResultAcqImage").Descendants("Order_ID").Select(e => e.Value));
            Assert.Equal("1", EzcDbm.Scalar("select count(*) from tbl_order_info where order_id=@p0", id));
        }
    }
}
