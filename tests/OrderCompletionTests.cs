using System;
using System.Collections.Generic;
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

        // J6: a printed order with media (order.ini Media=, launched automatically) is queued by the media-out
        // management once its media images are made (0x3B39), its write asked of the order (EVENT_3A51_0), the copy request
        // handed to the media publisher (023 OutDeviceRenveRex, stubs/ZenrotixPublisher), whose done ends the order's
        // media (END_JOB_SUCCESS); with its prints done the order completes.
        [Fact]
        public void J6_a_media_order_is_written_by_the_publisher_and_ends_completed()
        {
            string name;
            string id = PrintTests.Card(b.Run, "Media=CD-JPEG\r\n", out name);
            string log = b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
            // The publisher's answers for the order, and the order's media ended by its success.
            Assert.Contains("EvtMsg.EVENT_3B31 received, mes.Order_ID==[" + id + "]", log);
            Assert.Contains("[" + name + "]★★★★\tRECV EvtMsg.EVENT_MEDIA_OUT_MANEGEMENT_END_JOB_SUCCESS", log);
        }

        // J6, J10: media orders with a price sheet, one after the other: of channel 5 (prints off) the sheet is printed
        // in a job of its own, whose end (WholeStateMachine.16, 0x30E5) tells the order's media slot
        // (MANAGEORDER_MEDIA_EXTENT_IS_NONE); of channel 4 it is printed with the prints. The next media write starts once
        // the previous one's end (EVENT_MEDIA_OUT_ENDMEDIA, taken as 0x39FC) has put the media-out management back in its loop.
        [Fact]
        public void J6_J10_media_orders_with_a_price_sheet_alone_or_with_prints_end_completed_one_after_another()
        {
            foreach (int channel in new[] { 5, 4 })
            {
                string name;
                PrintTests.Card(b.Run, "Media=CD-JPEG\r\n", out name, channel);
                b.Run.Click(b.Run.WaitWindow("^Pricing Sheet Check$", 60), 460, 318);
                b.Run.Click(b.Run.WaitWindow("^Execute$", 5));
                b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
            }
        }

        // J8: a media order of print channel 6 (media label on), launched automatically and so in the normal media group,
        // gets its label index on the order side: once the publisher reports the frame-sort XML of its copy (0x30B2, taken
        // as CreateFrameSortIndex) the sheet of the frames written is made (024, labelIndex_32000) and printed with the
        // order's prints (Print_No 30000, PRINT_LABELINDEX_BY_ORDER to PRINT__EVENT_3081); then the order completes.
        [Fact]
        public void J8_a_media_orders_label_index_sheet_is_made_of_the_frames_written_and_printed()
        {
            HashSet<string> before = MediaPriceTests.Jobs(b.Ctl);
            string name, job;
            PrintTests.Card(b.Run, "Media=CD-JPEG\r\n", out name, 6);
            Dictionary<string, string> label = MediaPriceTests.Printed(b.Run, "30000", before, out job);
            Assert.Equal("labelIndex_32000.jpg", label["FileName"]);
            Assert.Equal(2400, MediaPriceTests.ImageSize(Path.Combine(job, label["FileName"])).Width);
            b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
        }
    }
}
