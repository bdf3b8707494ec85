extern alias ctl;
using System.Collections.Generic;
using Xunit;
using ctl::ZENROTIX.Controller.Common.XMLACC;

namespace Tests
{
    // Issue 14: the operation screen's price-sheet confirmations on the booted controller. Price sheets are not issued
    // automatically (Config.xml Pricing_Sheet_Print IssueProcessing 0, Counts 1): a judged order's sheet and a media
    // copy of an order (the print program's 0xB30C, Request 0) wait for the operator's sheet count.
    [Collection("Booted controller")]
    public class PriceSheetScreenTests
    {
        readonly BootedController b;

        public PriceSheetScreenTests(BootedController b)
        {
            this.b = b;
        }

        // A judged order of channel 4 (a price sheet of each order) waits at its printing for the confirmation
        // (frmPricingSheetCheck, its count box at 435,307); Execute prints the sheet as print 35000 in the order's job.
        [Fact]
        public void A_judged_orders_price_sheet_is_printed_as_print_35000_the_number_of_times_the_operator_confirms()
        {
            HashSet<string> before = MediaPriceTests.Jobs(b.Ctl);
            string name;
            PrintTests.Card(b.Run, "", out name, 4);
            b.Run.Click(b.Run.WaitWindow("^Pricing Sheet Check$", 60), 460, 318);
            TestSupport.Xdo(b.X.Display, "key End BackSpace");
            TestSupport.Xdo(b.X.Display, "type 2");
            b.Run.Click(b.Run.WaitWindow("^Execute$", 5));
            string job;
            Assert.Equal("2", MediaPriceTests.Printed(b.Run, "35000", before, out job)["RepeatNum"]);
        }

        [Fact]
        public void Media_copy_price_sheet_is_printed_as_print_35000_the_number_of_times_the_operator_confirms()
        {
            IPC_B30C request = new IPC_B30C();
            request.m_FIPC_Header.m_FMessageID = "0xB30C";
            request.m_FIPC_Body_B30C.m_FPriceSheetCount = 3;
            request.m_FIPC_Body_B30C.m_FPrintCH_Settings = MediaPriceTests.Channel();
            request.m_FIPC_Body_B30C.m_VOrderID.Add("9999121300001");
            request.m_FIPC_Body_B30C.m_FOutMediaCopy.m_FOutMediaServiceName = "CD-JPEG";
            request.m_FIPC_Body_B30C.m_FOutMediaCopy.m_FOutMediaCount = 2;
            using (PeerIpc ipc = new PeerIpc(b.Run))
            {
                ipc.Serve("PrintSheet", MediaPriceTests.MediaCopyConfirm);
                HashSet<string> before = MediaPriceTests.Jobs(b.Ctl);
                MediaPriceTests.SendFile(b.Run, MediaPriceTests.MediaCopy, request);
                // The dialog offers the request's 3 sheets (its count box at 311,65); the operator makes them 2 and prints.
                b.Run.Click(b.Run.WaitWindow("^Media Copy Pricing Sheet$", 30), 341, 73);
                TestSupport.Xdo(b.X.Display, "key End BackSpace");
                TestSupport.Xdo(b.X.Display, "type 2");
                b.Run.Click(b.Run.WaitWindow("^Print$", 5));
                string job;
                Assert.Equal("2", MediaPriceTests.Printed(b.Run, "35000", before, out job)["RepeatNum"]);
            }
        }
    }

    // Issue 14: the end of the end-of-day check, on a controller of its own (it ends the controller). The helper's
    // data-writing notice (0xC301 type 9) shows "Writing data" on the end-of-day screen; its save result (0xC302,
    // COMPLETE) closes it and ends the controller (016 WholeStateMachine.41).
    public class EndOfDayScreenTests
    {
        [Fact]
        public void The_helpers_data_writing_notice_is_shown_until_its_save_result_ends_the_controller()
        {
            using (XDisplay x = new XDisplay())
            using (ControllerRun run = new ControllerRun(x, "tests/ControllerBoot/boot.sh"))
            {
                run.WaitBooted();
                OperationScreenTests.CloseStartOfDayCheck(run);
                IpcJobs.Function(run, 2040);
                run.WaitWindow(IpcJobs.Exact(IpcJobs.Message(40566)), 60);
                using (PeerIpc peer = new PeerIpc(run))
                {
                    peer.Send(0xC301, IpcJobs.Request("C301", "<Result>0</Result><Type>9</Type>"));
                    run.WaitWindow(IpcJobs.Exact(IpcJobs.Message(42499)), 20);
                    peer.Send(0xC302, IpcJobs.Request("C302", "<Result>1</Result>"));
                    run.Exit(60);
                }
            }
        }
    }
}
