using Xunit;

namespace Tests
{
    // Issue 11, J13 priority, on a controller of its own (its in-process list holds only this test's orders): two express
    // orders in process, not yet interrupted (eIsHighPriorityEnabled ENABLE; with Config.xml Order_Priority 0 the screen
    // keeps Up/Down off for a normal-priority order, proOperationFrm.2), the second moved up on the operation
    // screen (its second row 12,115; Up 900,285, Down 964,285). The screen sends ReorderOrderUP (0x3D11), whose handler
    // (WholeStateMachine.2) swaps them in the in-process list, hands the new order to the printer's queue (023
    // ChangeOrder, no order named) and to the screen, and ReorderOrderUPHP (0x3D12), the media-out re-sort after it.
    public class OrderMoveTests : IClassFixture<BootedController>
    {
        readonly BootedController b;

        public OrderMoveTests(BootedController b)
        {
            this.b = b;
        }

        [Fact]
        public void An_order_moved_up_in_process_goes_first_on_the_screen_and_in_the_printers_queue()
        {
            string name;
            string card = PrintTests.Card(b.Run, "", out name);
            b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 90);
            OrderInterruptTests.InProcess(b.Run, card, name, "A", 1);
            OrderInterruptTests.InProcess(b.Run, card, name, "B", 1);

            OperationScreenTests.CloseStartOfDayCheck(b.Run);
            b.Run.Click(b.OperationScreen, 12, 115);
            b.Run.Click(b.OperationScreen, 900, 285);
            b.Run.WaitLog("OperationScreen", "orderUpDown() : Up [B" + name + "]", 30);
            b.Run.WaitLog("OutDevice", "ChangeOrder() : Order_ID= :", 30);
            // Down needs a row below: only the screen's list with B first has one for it.
            System.Threading.Thread.Sleep(1000);
            b.Run.Click(b.OperationScreen, 964, 285);
            b.Run.WaitLog("OperationScreen", "orderUpDown() : Down [B" + name + "]", 30);
        }
    }
}
