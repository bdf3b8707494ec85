extern alias ctl;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.Controller.ManageQueue;
using ctl::ZENROTIX.Controller.VelleBex;
using ImgIF = ctl::ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs;
using Quality = ctl::ZENROTIX.Controller.Common.CCommonImageQualityConfig;

namespace Tests
{
    // Issue 13: part 019, the image-library wrapper and the image-quality settings, with the
    // TALMEVEXImgIF stand-in (stubs/TALMEVEXImgIF) answering from data/TALMEVEXImgIF.xml.
    public class ImageIFTests
    {
        static ImageIFTests() { ControllerHome.Touch(); }

        static string QualityFile { get { return Path.Combine(ControllerHome.Data, "Backup", "Settings", "ImageQuality.xml"); } }

        // frmMain_Load: GetImageQualityList, then Judge.
        static ImgQlInf StartQualityList()
        {
            ImgIF objImgIFC = new ImgIF();
            Assert.True(objImgIFC.InitCorrImg(ref TALMEVEXImgCommon.objTALMEVEXCorrImg, 0));
            ImgIF.EndTALMEVEXImgIFCs();
            return ImgIF.GetIccsInfo().m_VImgQlInf[0];
        }

        static string Saved(string film, string digital, uint group)
        {
            return "<IMAGE_QUALITY_XML><ImageQuality><Active_Type>" + film + "</Active_Type></ImageQuality>"
                + "<ImageQuality><Active_Type>" + digital + "</Active_Type></ImageQuality><ImageQuality /><ImageQuality />"
                + "<Group_Settings><GNo>" + group + "</GNo></Group_Settings></IMAGE_QUALITY_XML>";
        }

        [Fact]
        public void Quality_list_read_at_start_sets_the_active_quality_through_Judge()
        {
            using (ControllerHome.Enter())
            using (ControllerHome.Replace(QualityFile, null))
            {
                Quality.Judge((Quality.CImgQlInf)StartQualityList());

                Quality.CQltInf film = Quality.GetActiveType(Quality.eSrcType.Film);
                Assert.Equal(1u, film.m_FMNo);
                Assert.Equal(new[] { "Standard" }, film.m_VKey);
                Assert.Equal(1u, Quality.GetActiveType(Quality.eSrcType.Postcard).m_FMNo);
                Assert.Equal(1u, Quality.Xml.m_VGroup_Settings[0].m_FGNo);
                // What Judge settled is on disk: the next order's Read finds it.
                Quality.Xml.m_VImageQuality[0].m_FActive_Type.m_FMNo = 5;
                Quality.Read();
                Assert.Equal(1u, Quality.GetActiveType(Quality.eSrcType.Film).m_FMNo);
            }
        }

        [Fact]
        public void Judge_keeps_an_offered_quality_and_replaces_one_the_engine_no_longer_offers()
        {
            using (ControllerHome.Enter())
            using (ControllerHome.Replace(QualityFile, Saved("<MNo>2</MNo><Key>Soft</Key>", "<MNo>9</MNo><Key>Gone</Key>", 7)))
            {
                Quality.Judge((Quality.CImgQlInf)StartQualityList());
                Quality.Read();

                Assert.Equal(2u, Quality.GetActiveType(Quality.eSrcType.Film).m_FMNo);
                Assert.Equal(1u, Quality.Xml.m_VImageQuality[0].m_FLatest_Type.m_FMNo);
                Quality.CQltInf digital = Quality.GetActiveType(Quality.eSrcType.Digital);
                Assert.Equal(1u, digital.m_FMNo);
                Assert.Equal(new[] { "Standard" }, digital.m_VKey);
                Assert.Equal(9u, Quality.Xml.m_VImageQuality[1].m_FPrevious_Type.m_FMNo);
                Assert.Equal(1u, Quality.Xml.m_VGroup_Settings[0].m_FGNo);

                // Without the engine's list the saved settings are only read.
                File.WriteAllText(QualityFile, Saved("<MNo>9</MNo>", "<MNo>8</MNo>", 7));
                Quality.Judge(null);
                Assert.Equal(9u, Quality.GetActiveType(Quality.eSrcType.Film).m_FMNo);
                Assert.Equal(7u, Quality.Xml.m_VGroup_Settings[0].m_FGNo);
                Assert.Equal(Saved("<MNo>9</MNo>", "<MNo>8</MNo>", 7), File.ReadAllText(QualityFile));
            }
        }

        static string Iccs(int cmd, string src, string dst, string cfName, int medKind)
        {
            ICCS iccs = new ICCS();
            iccs.m_VCmdHD.Add(new CmdHD());
            iccs.m_VCmdHD[0].m_VModuleID.Add("TALMEVEX-ICCS");
            iccs.m_VCmdHD[0].m_FCmdID = cmd;
            iccs.m_VCmdHD[0].m_VInfo.Add("Main");
            iccs.m_VFramPara.Add(new FramPara());
            iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(src);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(dst);
            if (cfName != null)
            {
                iccs.m_VFramPara[0].m_VCFName.Add(cfName);
                iccs.m_VFramPara[0].m_VMediaInf.Add(new MediaInf());
                iccs.m_VFramPara[0].m_VMediaInf[0].m_VMedKind.Add(medKind);
            }
            byte[] buf;
            XmlAccess.XMLStruct2Mem<ICCS>(iccs, out buf);
            return XmlAccess.XMLMem2String(buf);
        }

        static string Picture(string dir)
        {
            string src = Path.Combine(dir, "src.bmp");
            using (Bitmap bmp = new Bitmap(40, 30))
            {
                bmp.SetPixel(3, 4, Color.FromArgb(255, 200, 10, 20));
                bmp.Save(src, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            return src;
        }

        [Fact]
        public void CorrectImg_writes_the_output_image_the_caller_reads()
        {
            string dir = TestSupport.NewTempDir();
            string src = Picture(dir);
            string dst = Path.Combine(dir, "full.jpg") + ".bmp";
            using (ControllerHome.Enter())
            {
                // As 016 ManageOrderProc makes a full-scan image: command 1, then TrimImage reads it.
                Assert.True(new ImgIF().CorrectImg(Iccs(1, src, dst, null, 0)));
            }
            using (Bitmap got = (Bitmap)Image.FromFile(dst))
            {
                Assert.Equal(new Size(40, 30), got.Size);
                Assert.Equal(Color.FromArgb(255, 200, 10, 20).ToArgb(), got.GetPixel(3, 4).ToArgb());
            }
        }

        [Fact]
        public void CorrectImg_failures_return_false_with_the_error_code()
        {
            string dir = TestSupport.NewTempDir();
            using (ControllerHome.Enter())
            {
                ImgIF img = new ImgIF();
                Assert.False(img.CorrectImg("<ICCS><CmdHD>"));
                Assert.Equal(87, img.GetLastError());
                // The engine refuses a source image that isn't there (errno ENOENT).
                Assert.False(img.CorrectImg(Iccs(1, Path.Combine(dir, "none.bmp"), Path.Combine(dir, "out.bmp"), null, 0)));
                Assert.Equal(2, img.GetLastError());
                Assert.False(File.Exists(Path.Combine(dir, "out.bmp")));
            }
        }

        [Fact]
        public void Queued_frame_is_corrected_with_the_active_quality_and_reported_on_the_controller_queue()
        {
            // The keeping drive D: of Config.xml lies where start.sh puts it (ZENROTIX_DRIVE_D), and the
            // order's images in its EZController_Orders, as the intake stores them.
            string drive = Path.Combine(ControllerHome.Home, "D");
            string order = Path.Combine(drive, "EZController_Orders", "ORDER1");
            Directory.CreateDirectory(order);
            string src = Picture(order);
            string before = Environment.GetEnvironmentVariable("ZENROTIX_DRIVE_D");
            Environment.SetEnvironmentVariable("ZENROTIX_DRIVE_D", drive);
            ManageQueueBuffer queue = new ManageQueueBuffer();
            try
            {
                using (ControllerHome.Enter())
                using (ControllerHome.Replace(QualityFile, Saved("<MNo>2</MNo><Key>Soft</Key>", "<MNo>1</MNo>", 1)))
                {
                    ImgIF worker = new ImgIF(queue, ar => { });
                    EventMessageOutputImage frame = new EventMessageOutputImage();
                    frame.Order_ID = "ORDER1";
                    frame.Piece_ID = 1;
                    frame.Frame_No = 1;
                    frame.procFlg = true;
                    frame.media = eAcquireItemMedia.FILM;
                    frame.IPSXML = Iccs(2, src, Path.Combine(order, "0001.jpg"), Path.Combine(order, "0001.PRM"), 0);
                    Assert.True(worker.EnqueueEvent(frame, false, "ORDER1"));
                    // An order whose folder is gone is reported NG without the engine.
                    frame.Order_ID = "GONE";
                    frame.IPSXML = Iccs(2, src, Path.Combine(order, "gone.jpg"), Path.Combine(order, "gone.PRM"), 0);
                    Assert.True(worker.EnqueueEvent(frame, false, "GONE"));

                    EventMessageOutputImage ok = NextResult(queue), ng = NextResult(queue);
                    Assert.Equal(EvtMsg.EVENT_OUTPUT_COMPLETE_IMAGE_PROCESSING, ok.MessageID);
                    Assert.Equal("ORDER1", ok.Order_ID);
                    Assert.Equal(RESULT.NORMAL, ok.Result);
                    Assert.Equal("GONE", ng.Order_ID);
                    Assert.Equal(RESULT.NG, ng.Result);

                    // The worker ends at its next wake once its end flag is set.
                    worker.m_EndFlag = true;
                    worker.EnqueueEvent(new object(), false, string.Empty);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZENROTIX_DRIVE_D", before);
            }
            Assert.True(File.Exists(Path.Combine(order, "0001.jpg")));
            Assert.False(File.Exists(Path.Combine(order, "gone.jpg")));
            // The request the engine got (the stand-in keeps it in CFName) carries the film quality.
            XElement sent = XDocument.Parse(File.ReadAllText(Path.Combine(order, "0001.PRM"))).Root.Element("MdlPrm");
            Assert.Equal("2", sent.Element("MNo").Value);
            Assert.Equal("Soft", sent.Element("Key").Value);
            Assert.Equal("1", sent.Element("GNo").Value);
        }

        // The next correction result on the controller's queue, as the main loop reads it.
        static EventMessageOutputImage NextResult(ManageQueueBuffer queue)
        {
            bool stop = false;
            Task<EventMessageOutputImage> take = Task.Run(() =>
            {
                object evt;
                while (!stop)
                {
                    if (queue.DequeuEvent(out evt) && evt is EventMessageOutputImage) return (EventMessageOutputImage)evt;
                }
                return new EventMessageOutputImage();
            });
            if (!take.Wait(20000))
            {
                stop = true;
                queue.EnqueueEvent(stop);
                Assert.Fail("no correction result");
            }
            return take.Result;
        }
    }
}
