using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Tests
{
    // Issue 11, J13 interrupt, on a controller of its own (its in-process list holds only this test's orders): an
    // order in process interrupted on the operation screen (its first row 12,60; Interrupt 940,235). The screen sends
    // ORDER_INTERRUPT_NOTICE (0x3D2B) with the order; the acquire list's interrupt (WholeStateMachine.2, named for
    // 3D2B) re-sorts the list and hands it to the printer's queue (023 OutDevice4TalmevexPrinter.ChangeOrder).
    public class OrderInterruptTests : IClassFixture<BootedController>
    {
        readonly BootedController b;

        public OrderInterruptTests(BootedController b)
        {
            this.b = b;
        }

        [Fact]
        public void An_interrupted_order_in_process_is_put_to_the_printers_queue_in_the_new_order()
        {
            string name;
            string card = PrintTests.Card(b.Run, "", out name);
            b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 90);
            string id = InProcess(b.Run, card, name, "W");

            OperationScreenTests.CloseStartOfDayCheck(b.Run);
            b.Run.Click(b.OperationScreen, 12, 60);
            b.Run.Click(b.OperationScreen, 940, 235);
            b.Run.WaitLog("OutDevice", "ChangeOrder() : Order_ID=" + id, 30);
        }

        // A completed card of the input-controller stand-in (PrintTests.Card) is the model of another order written as the
        // input side does, with frame 1 of its 2 only, so that it stays in process; shown as <prefix><name>, its channel's
        // OcPriorityType that given (0 normal, 1 express: 016 ePriority). Its Order_ID.
        internal static string InProcess(ControllerRun run, string card, string name, string prefix, int ocPriority = 0)
        {
            string done = Directory.GetDirectories(Path.Combine(run.Home, "D"), card + ".c", SearchOption.AllDirectories)[0];
            string id = DateTime.Now.ToString("yyyyMMddHHmmssfff"), order = Path.Combine(Path.GetDirectoryName(done), id + ".i");
            Func<string, string> moved = f => File.ReadAllText(f).Replace(card, id).Replace(">" + name + "<", ">" + prefix + name + "<")
                .Replace("<OcPriorityType>0<", "<OcPriorityType>" + ocPriority + "<");
            Directory.CreateDirectory(order);
            File.WriteAllText(Path.Combine(order, "order.tmp"), moved(Path.Combine(done, "Command_order.XML")));
            File.Move(Path.Combine(order, "order.tmp"), Path.Combine(order, "Command_order.XML"));
            string frame = Directory.CreateDirectory(Path.Combine(order, "001_0001.w")).FullName;
            string image = Path.Combine(run.Home, "InputMedia", name + ".done", "img1.jpg");
            File.Copy(image, Path.Combine(frame, "img1.jpg"));
            File.Copy(image, Path.Combine(frame, "img1_F.jpg"));
            using (Bitmap full = new Bitmap(image)) using (Bitmap thumbnail = new Bitmap(full, 160, 120)) thumbnail.Save(Path.Combine(frame, "img1_T.jpg"));
            File.WriteAllText(Path.Combine(frame, "Command_Frame.xml"), moved(Path.Combine(done, "001_0001.q", "Command_Frame.xml")));
            Directory.Move(frame, Path.ChangeExtension(frame, ".r"));
            run.WaitLog("ManageOrder", "[" + prefix + name + "] OrderState Change [2,0] ACQUIRE_IMAGE_START => ACQUIRE_IMAGE_NORMAL");
            return id;
        }
    }
}
