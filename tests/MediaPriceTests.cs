extern alias ctl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Npgsql;
using Xunit;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.IPC;

namespace Tests
{
    // Issue 11 J10, J11 on the controller booted behind its licence check: price sheets (the print program's reprint
    // and media-copy requests, printed as Print_No 35000 on the printer of the channel's price-sheet paper), test
    // prints (Print_No 40000).
    [Collection("Booted controller")]
    public class MediaPriceTests
    {
        internal const uint Reprint = 0xB30B, MediaCopy = 0xB30C;
        internal const uint ReprintConfirm = 0x3C60, MediaCopyConfirm = 0x3C61;
        readonly BootedController b;

        public MediaPriceTests(BootedController b)
        {
            this.b = b;
        }

        // The print channel the print program sends: paper type 3 (the price sheet's) on the printers of Group1,
        // price-sheet format 1 of PuFormatData.ini.
        internal static PrintCH_Settings Channel()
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
        internal static void SendFile<T>(ControllerRun run, uint id, T request) where T : new()
        {
            string dir = Directory.CreateDirectory(Path.Combine(run.Home, "PrintSheet")).FullName;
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

        // The job folders of the printer's hot folders (plain, _Urgent, _Fastest) of a controller (its install folder
        // ctl) now, without the .cmd that the print-output stand-in gives a finished one.
        internal static HashSet<string> Jobs(string ctl)
        {
            string nhf = Path.Combine(ctl, "NHF");
            return new HashSet<string>(Directory.Exists(nhf) ? Directory.GetDirectories(nhf)
                .SelectMany(Directory.GetDirectories).Select(j => Path.ChangeExtension(j, null)) : new string[0]);
        }

        // The [Frame] values of the frame numbered printNo (35000 price sheet, 40000 test print) in a job that is not
        // among the jobs given, once the printer's print-output stand-in has finished it (<job>.cmd), and its job folder.
        internal static Dictionary<string, string> Printed(ControllerRun run, string printNo, HashSet<string> before, out string jobFolder)
        {
            string nhf = Path.Combine(run.Home, "EZ_Controller", "Controller", "NHF");
            for (int i = 0; i < 90 * 4; i++)
            {
                foreach (string job in Directory.Exists(nhf) ? Directory.GetDirectories(nhf).SelectMany(h => Directory.GetDirectories(h, "*.cmd")) : new string[0])
                {
                    foreach (string frame in Directory.GetFiles(job, "cmd_frame_*.nhf"))
                    if (!before.Contains(Path.ChangeExtension(job, null)))
                    {
                        Dictionary<string, string> values = File.ReadAllLines(frame)
                            .Select(l => l.Trim('\uFEFF')).Where(l => l.Contains("="))
                            .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
                        if (values["FrameNum"] == printNo)
                        {
                            jobFolder = job;
                            return values;
                        }
                    }
                }
                Thread.Sleep(250);
            }
            throw new TimeoutException("no print " + printNo + " printed\n" + run.RunLog());
        }

        internal static Size ImageSize(string path)
        {
            using (Image image = Image.FromFile(path)) return image.Size;
        }

        // The print program's reprint request for order 4711: two sheets.
        internal static IPC_B30B ReprintRequest()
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
            return request;
        }

        [Fact]
        public void Reprint_request_of_the_print_program_is_answered_and_its_sheet_printed_as_print_35000()
        {
            IPC_B30B request = ReprintRequest();
            using (PeerIpc ipc = new PeerIpc(b.Run))
            {
                ipc.Serve("PrintSheet", ReprintConfirm);
                HashSet<string> before = Jobs(b.Ctl);
                SendFile(b.Run, Reprint, request);

                XElement confirm = ipc.Receive(ReprintConfirm, 60);
                Assert.NotNull(confirm);
                Assert.Equal("0", confirm.Element("Result").Value);
                Assert.Equal("4711", confirm.Element("OrderNo").Value);

                string job;
                Dictionary<string, string> sheet = Printed(b.Run, "35000", before, out job);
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
                HashSet<string> before = Jobs(b.Ctl);
                SendFile(b.Run, MediaCopy, request);

                XElement confirm = ipc.Receive(MediaCopyConfirm, 60);
                Assert.NotNull(confirm);
                Assert.Equal("0", confirm.Element("Result").Value);

                string job;
                Dictionary<string, string> sheet = Printed(b.Run, "35000", before, out job);
                Assert.Equal("3", sheet["RepeatNum"]);
                Assert.Equal(new Size(2400, 2102), ImageSize(Path.Combine(job, sheet["FileName"])));
            }
        }

        // J11: the judge operator's test print of a frame (order.ini TestPrint; the judge stand-in answers it with
        // two patterns of 127 mm before the frame's own answer) printed as Print_No 40000 on the length of its patterns;
        // then the order's own frames, in a job of their own, and the order completes (issue 25: the frames' own answers
        // after a test print are no test prints, OrderStateMachine.38).
        [Fact]
        public void Test_print_of_a_judged_frame_is_printed_as_print_40000_then_the_order_is_printed_and_completes()
        {
            HashSet<string> before = Jobs(b.Ctl);
            string name;
            PrintTests.Card(b.Run, "TestPrint=1\r\n", out name);

            string job;
            Dictionary<string, string> print = Printed(b.Run, "40000", before, out job);
            Assert.Equal("8x10", print["PaperName"]);
            Assert.Equal("254", print["PaperLength"]);
            // 203.2 mm x 254 mm at 300 dpi
            Assert.Equal(new Size(2400, 3000), ImageSize(Path.Combine(job, print["FileName"])));

            string own;
            Printed(b.Run, "2", before, out own);
            Assert.NotEqual(job, own);
            Assert.Contains("FrameNum=1", File.ReadAllLines(Path.Combine(own, "cmd_frame_0001.nhf")).Select(l => l.Trim('\uFEFF')));
            b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 60);
        }
    }

    // Issue 11 J21 (Click data) on a controller of its own booted behind its licence check as the shared one is
    // (Click is a setting read at the boot), not beside the shared one: a controller's boot ends the print-output
    // programs left running, the shared one's too.
    public class MediaPriceOwnControllerTests
    {
        // J21: with Click on (eNET's ClientSetting.inf [Output] Value bit 8, at the registry's Zenrotix-eNET
        // SettingDir), a printed price sheet is entered in the Click table.
        [Fact]
        public void A_printed_price_sheet_is_entered_in_the_Click_table_when_Click_is_on()
        {
            using (XDisplay x = new XDisplay())
            using (ControllerRun run = new ControllerRun(x, "tests/ControllerBoot/boot.sh", null, ctl =>
            {
                string home = Path.GetDirectoryName(Path.GetDirectoryName(ctl));
                string key = Directory.CreateDirectory(Path.Combine(home, "registry", "LocalMachine", "software", "talnovex", "zenrotix-enet")).FullName;
                string eNet = Directory.CreateDirectory(Path.Combine(home, "eNET")).FullName;
                File.WriteAllText(Path.Combine(key, "values.xml"), "<values>\n<value name=\"SettingDir\"\ntype=\"string\">" + eNet + "</value>\n</values>\n");
                File.WriteAllText(Path.Combine(eNet, "ClientSetting.inf"), "[Output]\r\nValue=8\r\n");
            }))
            using (PeerIpc ipc = new PeerIpc(run))
            {
                run.WaitBooted();
                ipc.Serve("PrintSheet", MediaPriceTests.ReprintConfirm);
                HashSet<string> before = MediaPriceTests.Jobs(Path.Combine(run.Home, "EZ_Controller", "Controller"));
                MediaPriceTests.SendFile(run, MediaPriceTests.Reprint, MediaPriceTests.ReprintRequest());
                string job;
                MediaPriceTests.Printed(run, "35000", before, out job);

                using (NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=db_talmevexCtrl;Username=postgres;Pooling=false"))
                {
                    conn.Open();
                    using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT paper_name, print_repeat FROM tbl_print_info_for_click WHERE order_no_disp = '00004711'", conn))
                    {
                        for (int i = 0; i < 40; i++)
                        {
                            using (NpgsqlDataReader row = cmd.ExecuteReader())
                            {
                                if (row.Read())
                                {
                                    Assert.Equal("8x10", row.GetString(0));
                                    Assert.Equal(2, row.GetInt32(1));
                                    return;
                                }
                            }
                            Thread.Sleep(500);
                        }
                    }
                }
                Assert.True(false, "no Click row\n" + run.RunLog());
            }
        }
    }
}
