using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Npgsql;
using Xunit;

namespace Tests
{
    // Issues 11 and 15, J5 on the controller booted behind its licence check: a customer's card with prints on
    // (order.ini PrintChNo=2) taken by the input controller stand-in, judged on the PRM stand-in, its print images
    // made (024), handed to the printer's hot folder (023 OutDevice4TalmevexPrinter) and printed by the print-output
    // stand-in (stubs/POM), whose notices end the order's printing and count its prints. J7: the same with an index print.
    [Collection("Booted controller")]
    public class PrintTests
    {
        readonly BootedController b;

        public PrintTests(BootedController b)
        {
            this.b = b;
        }

        // A card of two JPEGs on print channel 2 and the order.ini lines given, moved whole into ZENROTIX_INPUT_MEDIA;
        // its name (Order_No_Disp) and the order ID the input controller gives it.
        // The first print job a print-output stand-in starts in the run ("POM[POM0] job 21 started"): its printer (POM0)
        // and job number; the log's index of that " started".
        internal static int JobStarted(ControllerRun run, out string pom, out string job)
        {
            int at = IpcJobs.WaitLog(run, " started", IpcJobs.WaitLog(run, "] job ", 0, 120));
            string log = run.RunLog();
            int start = log.LastIndexOf("POM[POM", at);
            pom = log.Substring(start + 4, 4);
            job = log.Substring(start + 14, at - start - 14);
            return at;
        }

        internal static string Card(ControllerRun run, string ini, out string name, int channel = 2)
        {
            name = "P" + Guid.NewGuid().ToString("N").Substring(0, 7);
            string made = Directory.CreateDirectory(Path.Combine(run.Home, name)).FullName;
            for (int i = 1; i <= 2; i++)
            {
                using (Bitmap image = new Bitmap(320, 240))
                {
                    using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.FromArgb(60 * i, 90, 160));
                    image.Save(Path.Combine(made, "img" + i + ".jpg"), ImageFormat.Jpeg);
                }
            }
            File.WriteAllText(Path.Combine(made, "order.ini"), "[Order]\r\nPrintChNo=" + channel + "\r\n" + ini);
            int from = run.RunLog().Length;
            Directory.Move(made, Path.Combine(run.Home, "InputMedia", name));
            int at = IpcJobs.WaitLog(run, " (" + name + "): ", from);
            string log = run.RunLog();
            int id = log.LastIndexOf("order ", at, StringComparison.Ordinal) + 6;
            return log.Substring(id, at - id);
        }

        // The job folders of the printer's hot folders now (finished ones end in .cmd).
        string[] Jobs()
        {
            string nhf = Path.Combine(b.Ctl, "NHF");
            return Directory.Exists(nhf) ? Directory.GetDirectories(nhf).SelectMany(Directory.GetDirectories).ToArray() : new string[0];
        }

        // A job folder, not among those given, that the print-output stand-in has finished, with frame 1 (Print_No 1).
        string Printed(string[] before, int seconds = 100)
        {
            for (int i = 0; i < seconds * 4; i++)
            {
                foreach (string job in Jobs().Where(j => j.EndsWith(".cmd") && !before.Select(o => Path.ChangeExtension(o, null)).Contains(Path.ChangeExtension(j, null))))
                {
                    if (File.Exists(Path.Combine(job, "cmd_frame_0001.nhf")) && Lines(job, "cmd_frame_0001.nhf").Contains("FrameNum=1")) return job;
                }
                Thread.Sleep(250);
            }
            throw new TimeoutException("no order printed\n" + b.Run.RunLog());
        }

        // The key=value lines of a command file of a job folder.
        static string[] Lines(string job, string file)
        {
            return File.ReadAllLines(Path.Combine(job, file)).Select(l => l.Trim('\uFEFF')).ToArray();
        }

        // The order's print counters (tbl_order_counter: "kind name count, ..."), once they read as expected.
        static string Counters(string orderId, string expected)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=db_talmevexCtrl;Username=postgres;Pooling=false"))
            using (NpgsqlCommand cmd = new NpgsqlCommand("select string_agg(eachkind || ' ' || kind || ' ' || counter, ', ' order by eachkind) from tbl_order_counter where keyvalue = @id", conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("id", orderId);
                string counters = null;
                for (int i = 0; i < 60 && counters != expected; i++)
                {
                    if (i > 0) Thread.Sleep(500);
                    counters = cmd.ExecuteScalar() as string;
                }
                return counters;
            }
        }

        [Fact]
        public void J5_a_judged_order_is_printed_through_the_printers_hot_folder_and_its_prints_counted()
        {
            string[] before = Jobs();
            string name;
            string id = Card(b.Run, "", out name);

            // Once its print images are made the order's job goes to the printer's hot folder, where the print-output
            // stand-in prints it and reports it ended.
            string job = Printed(before);
            string jobId = Path.GetFileNameWithoutExtension(job);
            IpcJobs.WaitLog(b.Run, "POM[POM0] job " + jobId + " ended, status 0");
            Assert.Contains("PaperNameA=8x10", Lines(job, "cmd_order_start.nhf"));
            Assert.True(File.Exists(Path.Combine(job, "cmd_order_end.nhf")));
            for (int i = 1; i <= 2; i++)
            {
                string[] frame = Lines(job, "cmd_frame_000" + i + ".nhf");
                Assert.Contains("FrameNum=" + i, frame);
                Assert.Contains("RepeatNum=1", frame);
                Assert.Contains("PaperName=8x10", frame);
                // The print image: the frame on 8x10 paper (203.2 mm x 254 mm) at 300 dpi.
                string image = Path.Combine(job, frame.First(l => l.StartsWith("FileName=")).Substring(9));
                using (Image printed = Image.FromFile(image)) Assert.Equal(new Size(2400, 3000), printed.Size);
            }
            // The printer's print notices count the order's two prints on its paper and printer.
            Assert.Equal("Paper 8x10 2, Printer Local Printer 2", Counters(id, "Paper 8x10 2, Printer Local Printer 2"));
        }

        // J7: on print channel 3 (index printing on, layout INDEX1 of FixIDX.ini) the piece's index (Print_No 20000, O.8
        // makeIndexPrintInfo) is made of the frames' thumbnails (024 CompositeImage.IndexPrint) and printed with the order.
        [Fact]
        public void J7_an_index_print_of_the_piece_is_made_and_printed_with_the_order()
        {
            string[] before = Jobs();
            string name;
            string id = Card(b.Run, "", out name, 3);
            string job = Printed(before);
            IpcJobs.WaitLog(b.Run, "POM[POM0] job " + Path.GetFileNameWithoutExtension(job) + " ended, status 0");
            string[] index = Lines(job, "cmd_frame_0003.nhf");
            Assert.Contains("FrameNum=20000", index);
            Assert.Contains("PaperName=8x10", index);
            using (Image printed = Image.FromFile(Path.Combine(job, index.First(l => l.StartsWith("FileName=")).Substring(9))))
                Assert.Equal(2400, printed.Width);
            Assert.Equal("Paper 8x10 3, Printer Local Printer 3", Counters(id, "Paper 8x10 3, Printer Local Printer 3"));
        }

        // A printed order gives up its places among the orders whose print images are being made and those being
        // printed (two each, WholeStateMachine.47 MaxPrintImage, MaxPrintCount): three orders taken at once all print.
        [Fact]
        public void Three_orders_taken_at_once_are_printed_one_after_another()
        {
            string[] before = Jobs();
            string name;
            for (int i = 0; i < 3; i++) Card(b.Run, "", out name);
            for (int i = 0; i < 3; i++) before = before.Concat(new[] { Path.ChangeExtension(Printed(before), null) }).ToArray();
        }
    }
}
