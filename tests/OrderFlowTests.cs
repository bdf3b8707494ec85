using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    // Issue 11, J2, J3, J4 on the controller booted behind its licence check: a customer's card (JPEGs and an
    // order.ini) for the input controller stand-in, which writes it as an NHF+ order into the controller's hot
    // folder; the controller takes it in (018, order side and whole data), acquires its frames and has it judged
    // on the judge program (PRM stand-in). The order side's steps are read in the controller's own log.
    [Collection("Booted controller")]
    public class OrderFlowTests
    {
        readonly BootedController b;

        public OrderFlowTests(BootedController b)
        {
            this.b = b;
        }

        // Waits for a line of the controller's ManageOrder log; the log.
        string WaitOrderLog(string regex, int seconds = 60)
        {
            for (int i = 0; i < seconds * 2; i++)
            {
                string log = b.Run.Log("ManageOrder");
                if (Regex.IsMatch(log, regex)) return log;
                Thread.Sleep(500);
            }
            throw new TimeoutException("no /" + regex + "/ in the ManageOrder log\n" + b.Run.RunLog());
        }

        [Fact]
        public void J2_an_NHF_plus_order_of_the_hot_folder_is_taken_in_stored_and_entered_in_the_whole_data()
        {
            string name;
            string id = PrintTests.Card(b.Run, "", out name, 1);
            string tag = Regex.Escape("[" + name + "]");

            // Made an order of the order side, which takes in its frames and ends the intake at Complete.xml:
            // the hot folder's order folder is renamed .c.
            WaitOrderLog(tag + " OrderState Change \\[0,0\\] UNREGISTRATION => PROCESSING");
            WaitOrderLog(tag + " OrderState Change \\[2,0\\] ACQUIRE_IMAGE_NORMAL => ACQUIRE_IMAGE_COMPLETION");
            Assert.Single(Directory.GetDirectories(Path.Combine(b.Run.Home, "D"), id + ".c", SearchOption.AllDirectories));
            Assert.Empty(Directory.GetDirectories(Path.Combine(b.Run.Home, "D"), id + ".i", SearchOption.AllDirectories));
            Assert.Equal(1, NhfPlusTests.Rows("tbl_order_info", id));
            // The whole data's judge list holds it.
            WaitOrderLog(tag + "wholeData\\.judge\\[\\d+\\] : status=");
        }

        [Fact]
        public void J3_the_frames_of_an_order_are_acquired_into_its_image_folder_with_thumbnails_and_full_scan_images()
        {
            string name;
            string id = PrintTests.Card(b.Run, "", out name, 1);
            WaitOrderLog(Regex.Escape("[" + name + "]") + " OrderState Change \\[2,0\\] ACQUIRE_IMAGE_NORMAL => ACQUIRE_IMAGE_COMPLETION");

            string piece = Path.Combine(b.Run.Home, "D", "EZController_Orders", id, "1");
            for (int i = 1; i <= 2; i++)
            {
                // The card's image as the frame's original with its correction parameters, its thumbnail with
                // the thumbnail's corrections, and its full-scan image.
                Assert.Equal(new Size(320, 240), ImageSize(Path.Combine(piece, "Original", i + ".jpg")));
                Assert.True(Appears(Path.Combine(piece, "Original", i + ".prm")));
                Assert.Equal(new Size(160, 120), ImageSize(Path.Combine(piece, "Thumbnail", "img" + i + "_T.jpg")));
                Assert.True(Appears(Path.Combine(piece, "Thumbnail", i + ".Trz")));
                Assert.Equal(new Size(320, 240), ImageSize(Path.Combine(piece, "FullScan", "img" + i + "_F.jpg")));
            }
            Assert.Equal(2, NhfPlusTests.Rows("tbl_frame_info", id));
            // Taken frame folders (.q) keep only their command file.
            string order = Directory.GetDirectories(Path.Combine(b.Run.Home, "D"), id + ".c", SearchOption.AllDirectories)[0];
            Assert.Equal(new[] { "Command_Frame.xml" }, Array.ConvertAll(Directory.GetFiles(Directory.GetDirectories(order, "*.q")[0]), Path.GetFileName));
        }

        static bool Appears(string path)
        {
            for (int i = 0; i < 60 && !File.Exists(path); i++) Thread.Sleep(500);
            return File.Exists(path);
        }

        // The size of an image once it can be read (the image engine corrects the frames on a thread of its own).
        static Size ImageSize(string path)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (Image image = Image.FromFile(path)) return image.Size;
                }
                catch (Exception) when (i < 60)
                {
                    Thread.Sleep(500);
                }
            }
        }

        [Fact]
        public void J4_an_acquired_order_is_judged_on_the_judge_program_frame_by_frame()
        {
            // Channel 1: no prints, so the judged order ends at once (a card with prints goes on to J5's print
            // images, which the input controller stand-in's frames do not yet carry all the settings of).
            string name;
            string id = PrintTests.Card(b.Run, "", out name, 1);
            string tag = Regex.Escape("[" + name + "]");

            // Requests (files under tmp/<Order_ID>/PRM) and the answers as the order side read them: 0x3400 judge
            // start (0x4300), 0x3401 each frame (0x4302), 0x3403 all frames sent (0x4305 judge end).
            string log = WaitOrderLog(tag + " OrderState Change \\[2,1\\] JUDGE_EDIT => JUDGE_COMPLETION");
            foreach (string request in new[] { "0x3400\\) \\S*/ipc3400_" + id + "_1", "0x3401\\) \\S*/ipc3401_" + id + "_1_1",
                                               "0x3401\\) \\S*/ipc3401_" + id + "_1_2", "0x3403\\) \\S*/ipc3403_" + id + "_1",
                                               "\\(0x4300\\) : Piece_ID=1", "\\(0x4302\\) : Piece_ID=1 : Frame_No=1",
                                               "\\(0x4302\\) : Piece_ID=1 : Frame_No=2", "\\(0x4305\\) : Piece_ID=1" })
            {
                Assert.Matches(tag + "[^\\n]*" + request, log);
            }
            IpcJobs.WaitLog(b.Run, "PRM: judge start " + id + " piece 1 (2 frames): result 0");
            // The whole data's judge list marks it judged; with nothing to print the order is done.
            WaitOrderLog(tag + "wholeData\\.judge\\[\\d+\\] : status=FIN_JUDGE");
            WaitOrderLog(tag + " OrderState Change \\[0,0\\] PROCESSING => COMPLETION");
        }
    }
}
