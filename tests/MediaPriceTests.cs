extern alias ctl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.IPC;

namespace Tests
{
    // Issue 11 J6, J10, J11, J21 on the controller booted behind its licence check: price sheets (the print program's
    // reprint and media-copy requests, printed as Print_No 35000 on the printer of the channel's price-sheet paper).
    [Collection("Booted controller")]
    public class MediaPriceTests
    {
        const uint Reprint = 0xB30B, MediaCopy = 0xB30C;
        const uint ReprintConfirm = 0x3C60, MediaCopyConfirm = 0x3C61;
        readonly BootedController b;

        public MediaPriceTests(BootedController b)
        {
            this.b = b;
        }

        // The print channel the print program sends: paper type 3 (the price sheet's) on the printers of Group1,
        // price-sheet format 1 of PuFormatData.ini.
        static PrintCH_Settings Channel()
        {
            PrintCH_Settings ch = new PrintCH_Settings();
            ch.m_FPrintChNo = 1;
            ch.m_VMeishou.Add("Normal");
            Paper_Type paper = new Paper_Type();
            paper.m_FPaper_Type_No = 3;
            paper.m_VPaperName.Add("8x10");
            ch.m_FPaper_Setting.m_VPaper_Type.Add(paper);
            ch.m_FPaper_Setting.m_VGroup_Name.Add("Group1");
            PricingSheetPrintSetting sheet = new PricingSheetPrintSetting();
            sheet.m_FOutPricingSheetSw = 1;
            sheet.m_FPaper_Type_No = 3;
            sheet.m_FPricingSheet = 1;
            ch.m_VPricingSheetPrintSetting.Add(sheet);
            ch.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name.Add("C");
            return ch;
        }

        // Sends a request as the print program does: the path of its XML file, with a trailing NUL.
        void SendFile<T>(uint id, T request) where T : new()
        {
            string dir = Directory.CreateDirectory(Path.Combine(b.Run.Home, "PrintSheet")).FullName;
            string path = Path.Combine(dir, id.ToString("X") + "_" + Guid.NewGuid().ToString("N") + ".xml");
            byte[] xml;
            Assert.True(XmlAccess.XMLStruct2Mem(request, out xml));
            File.WriteAllBytes(path, xml);
            byte[] text = Encoding.UTF8.GetBytes(path);
            byte[] data = new byte[text.Length + 1];
            Buffer.BlockCopy(text, 0, data, 0, text.Length);
            CTalmevexIpcClient client = new CTalmevexIpcClient();
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.BeginMessageSend("Controller", false, 1));
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, client.SendMessageController(id, (ushort)data.Length, data, "PrintSheet"));
            client.EndMessageSend();
        }

        string HotFolder { get { return Path.Combine(b.Ctl, "NHF", "POM0"); } }

        // The job folders in the printer's hot folder now.
        HashSet<string> Jobs()
        {
            return new HashSet<string>(Directory.Exists(HotFolder) ? Directory.GetDirectories(HotFolder).Select(Path.GetFileNameWithoutExtension) : new string[0]);
        }

        // The [Frame] values of a price-sheet frame (Print_No 35000) of a job that is not among the jobs given,
        // once the printer's print-output stand-in has finished it (<job>.cmd), and its job folder.
        Dictionary<string, string> PrintedSheet(HashSet<string> before, out string jobFolder, int seconds = 60)
        {
            for (int i = 0; i < seconds * 4; i++)
            {
                foreach (string job in Directory.GetDirectories(HotFolder, "*.cmd"))
                {
                    string frame = Path.Combine(job, "cmd_frame_0001.nhf");
                    if (!before.Contains(Path.GetFileNameWithoutExtension(job)) && File.Exists(frame))
                    {
                        Dictionary<string, string> values = File.ReadAllLines(frame)
                            .Select(l => l.Trim('\uFEFF')).Where(l => l.Contains("="))
                            .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
                        if (values["FrameNum"] == "35000")
                        {
                            jobFolder = job;
                            return values;
                        }
                    }
                }
                Thread.Sleep(250);
            }
            throw new TimeoutException("no price sheet printed\n" + b.Run.RunLog());
        }

        static Size ImageSize(string path)
        {
            using (Image image = Image.FromFile(path)) return image.Size;
        }

        [Fact]
        public void Reprint_request_of_the_print_program_is_answered_and_its_sheet_printed_as_print_35000()
        {
            IPC_B30B request = new IPC_B30B();
            request.m_FIPC_Header.m_FMessageID = "0xB30B";
            IPC_Body_B30B body = request.m_FIPC_Body_B30B;
            body.m_FPriceSheetCount = 2;
            body.m_FOrderNo = 4711;
            body.m_FInput_Media_CHSID = 5;
            body.m_FPrintCH_Settings = Channel();
            CPH_PrintCount prints = new CPH_PrintCount();
            prints.m_FC_PrintCount = 3;
            body.m_VCPH_PrintCount.Add(prints);

            using (PeerIpc ipc = new PeerIpc(b.Run))
            {
                ipc.Serve("PrintSheet", ReprintConfirm);
                HashSet<string> before = Jobs();
                SendFile(Reprint, request);

                XElement confirm = ipc.Receive(ReprintConfirm);
                Assert.NotNull(confirm);
                Assert.Equal("0", confirm.Element("Result").Value);
                Assert.Equal("4711", confirm.Element("OrderNo").Value);

                string job;
                Dictionary<string, string> sheet = PrintedSheet(before, out job);
                // two copies on the 8x10 paper; the format's length (PuFormatData.ini PRICE01: 178 mm)
                Assert.Equal("2", sheet["RepeatNum"]);
                Assert.Equal("8x10", sheet["PaperName"]);
                Assert.Equal("178", sheet["PaperLength"]);
                // 203.2 mm x 178 mm at 300 dpi
                Assert.Equal(new Size(2400, 2102), ImageSize(Path.Combine(job, sheet["FileName"])));
            }
        }

        [Fact]
        public void Media_copy_request_prints_its_price_sheet_the_number_of_times_it_asks()
        {
            IPC_B30C request = new IPC_B30C();
            request.m_FIPC_Header.m_FMessageID = "0xB30C";
            IPC_Body_B30C body = request.m_FIPC_Body_B30C;
            body.m_FRequest = 1;
            body.m_FPriceSheetCount = 3;
            body.m_FPrintCH_Settings = Channel();
            body.m_FOutMediaCopy.m_FOutMediaServiceName = "CD-JPEG";
            body.m_FOutMediaCopy.m_FOutMediaCount = 2;

            using (PeerIpc ipc = new PeerIpc(b.Run))
            {
                ipc.Serve("PrintSheet", MediaCopyConfirm);
                HashSet<string> before = Jobs();
                SendFile(MediaCopy, request);

                XElement confirm = ipc.Receive(MediaCopyConfirm);
                Assert.NotNull(confirm);
                Assert.Equal("0", confirm.Element("Result").Value);

                string job;
                Dictionary<string, string> sheet = PrintedSheet(before, out job);
                Assert.Equal("3", sheet["RepeatNum"]);
                Assert.Equal(new Size(2400, 2102), ImageSize(Path.Combine(job, sheet["FileName"])));
            }
        }
    }
}
