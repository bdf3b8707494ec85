using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    // Issue 11, the end of J5 on the controller booted behind its licence check: a printed order without media
    // (order.ini PrintChNo=2) ends completed once printed. The print end (OrderStateMachine.Click Send_mes3084) is
    // taken by the order's print slot (OrderStateMachine.35 PrintComplete), which completes an order without media;
    // the completion (OrderStateMachine.17 disp_0x0012) removes the order's controller temp folder tmp/<Order_ID>.
    [Collection("Booted controller")]
    public class OrderCompletionTests
    {
        readonly BootedController b;

        public OrderCompletionTests(BootedController b)
        {
            this.b = b;
        }

        [Fact]
        public void A_printed_order_without_media_ends_completed()
        {
            string name;
            string tmp = Path.Combine(b.Ctl, "tmp", PrintTests.Card(b.Run, "", out name));

            // The order's temp folder is there while it is taken in, judged and printed, and goes when it completes.
            int i = 0;
            for (; i < 240 && !Directory.Exists(tmp); i++) Thread.Sleep(250);
            Assert.True(Directory.Exists(tmp), "no " + tmp);
            for (i = 0; i < 480 && Directory.Exists(tmp); i++) Thread.Sleep(250);
            Assert.False(Directory.Exists(tmp), "the printed order did not complete\n" + b.Run.RunLog());
            Assert.Contains("[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", b.Run.Log("ManageOrder"));
        }
    }
}
