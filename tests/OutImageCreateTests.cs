extern alias ctl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.Controller.ManageQueue;
using ctl::ZENROTIX.OutImageCreate;
using ctl::ZENROTIX.OutImageCreate.Price.PriceSheet;
using PriceSettingIf = ctl::OutImageCreate.Price.PriceSettingIf.PriceSettingIf;
using IndexPrint = ctl::ZENROTIX.OutImageCreate.IndexPrint;
using LabelIndexFileInfo = ctl::ZENROTIX.OutImageCreate.CompositeImage.LabelIndexFileInfo;
using PriceCalcIf = ctl::ZENROTIX.OutImageCreate.Price.PriceCalc.PriceCalcIf;

namespace Tests
{
    // Issue 16: part 024, the output images (prints, index and label-index sheets, price sheets, media
    // images, PDF pages), driven as 016 does: OutImageCreate_EZLab created on the controller's queue
    // buffer in boot mode, Initialize with the printers' unit numbers, then Execute / Execute_Media with
    // the request 016 builds; the result is the completion event on the queue and the files written.
    public class OutImageCreateTests : IClassFixture<OutImageCreateTests.StartupTmp>
    {
        // The code writes its temporary files to "<startup folder>\..\Tmp", the test runner's here, and
        // leaves some (the ICCS of each correction; the controller empties its Tmp at start): the
        // files of the run go when the class is done.
        public class StartupTmp : IDisposable
        {
            public static readonly string Dir = Path.GetFullPath(Path.Combine((string)Type.GetType("System.Windows.Forms.Application, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
                .GetProperty("StartupPath").GetValue(null), "..", "Tmp"));
            readonly DateTime start = DateTime.Now.AddSeconds(-1);

            public void Dispose()
            {
                foreach (string f in Directory.GetFiles(Dir))
                {
                    if (File.GetLastWriteTime(f) >= start) File.Delete(f);
                }
            }
        }

        static readonly ManageQueueBuffer Queue;
        static readonly OutImageCreate Creator;
        static readonly string Orders;

        // One creator for the process, as 016 keeps one: its semaphores and worker threads are named.
        static OutImageCreateTests()
        {
            ControllerHome.Touch();
            Orders = Path.Combine(ControllerHome.Home, "orders");
            Directory.CreateDirectory(Orders);
            Directory.CreateDirectory(StartupTmp.Dir);
            // The input controller's install path, as start.sh writes it: PDFPrint starts the PDF converter
            // from "nkcpdfaccbin" beside its folder.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Talnovex\EZ Controller\InputController\InstallInfo"))
            {
                key.SetValue("InstallPath", Path.Combine(TestSupport.Bin, "InputController", "InputController.exe"));
            }
            using (ControllerHome.Enter())
            {
                Queue = new ManageQueueBuffer();
                Creator = new OutImageCreate_EZLab(Queue);
                Creator.Initialize(new ArrayList { 1 });
            }
        }

        // ---- orders ----

        static string Image(string dir, string name, int w, int h, Color color, ImageFormat format)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap b = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(color);
                    // a mark in the top left quarter shows the orientation
                    g.FillRectangle(Brushes.Black, 0, 0, w / 4, h / 4);
                }
                b.Save(path, format);
            }
            return path;
        }

        static ALLPRNXML Printers()
        {
            Resol_Info resol = new Resol_Info();
            resol.m_FResolusion = 3000;
            resol.m_FLengthMin = 890;
            resol.m_FLengthMax = 3000;
            Paper_Info paper = new Paper_Info();
            paper.m_FPaperName = "127";
            paper.m_FWide = 1270;
            paper.m_FPaperType = 1;
            paper.m_VSetResolusion.Add(3000);
            paper.m_VResol_Info.Add(resol);
            Printers_Info printer = new Printers_Info();
            printer.m_VUnitNo.Add(1);
            printer.m_VMachineTypeName.Add("TestPrinter");
            printer.m_VMachineTypeID.Add(2);
            printer.m_VPaper_Info.Add(paper);
            ALLPRNXML all = new ALLPRNXML();
            all.m_VPrinters_Info.Add(printer);
            return all;
        }

        static PrintCH_Settings Channel()
        {
            PrintCH_Settings ch = new PrintCH_Settings();
            ch.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No = 1;
            ch.m_FPrint_Setting.m_FPrint_C_Size.m_FVirHaba = 1270;
            ch.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed = 890;
            ch.m_FPrint_Setting.m_FPrint_C_Size.m_FSizeRate = 1000;
            return ch;
        }

        static Frame_Info Frame(uint no, string source, int w, int h)
        {
            Frame_Info frame = new Frame_Info();
            frame.m_FFrame_No = no;
            frame.m_VWorkColorSpac.Add(0);
            Original_Image_Source src = frame.m_FOriginal_Image_Source;
            src.m_FFile_Path = source;
            src.m_FFile_Name = Path.GetFileName(source);
            src.m_VFullScan_Image_Path.Add(source);
            src.m_VFullScan_Image_Size_W.Add((uint)w);
            src.m_VFullScan_Image_Size_H.Add((uint)h);
            src.m_VFullScan_Image_Valid_Size_W.Add((uint)w);
            src.m_VFullScan_Image_Valid_Size_H.Add((uint)h);
            src.m_VThumbnail_Image_Size_W.Add((uint)w / 4);
            src.m_VThumbnail_Image_Size_H.Add((uint)h / 4);
            src.m_VRotation_Angle.Add(0);
            src.m_VDataBit.Add(0);
            Gui_Info gui = new Gui_Info();
            gui.m_VICCS.Add(new ICCS());
            gui.m_Vprintsize.Add(0);
            gui.m_Vrept.Add(1);
            gui.m_Vrotate.Add(0);
            gui.m_VOutPJPCoordRot.Add(0);
            gui.m_VOutPJPCoordSizeX.Add((uint)w);
            gui.m_VOutPJPCoordSizeY.Add((uint)h);
            gui.m_VOffsetWidth.Add(0);
            gui.m_VOffsetHeight.Add(0);
            gui.m_VFrontPrintSW.Add(0);
            frame.m_VGui_Info.Add(gui);
            return frame;
        }

        static Piece_Info Piece(uint frames)
        {
            Piece_Info piece = new Piece_Info();
            piece.m_FPiece_ID = 1;
            piece.m_FFrame_Amount = frames;
            piece.m_VInput_Media_Type.Add(new Input_Media_Type());
            piece.m_VScanning_Info.Add(new Scanning_Info());
            return piece;
        }

        static Print_Info Paper(uint width, uint feed, string created)
        {
            Print_Info print = new Print_Info();
            print.m_FPrintRept = 1;
            print.m_FPaper_Size_W = width;
            print.m_FPaper_Size_H = feed;
            print.m_VPaper_Width.Add(width);
            print.m_VVirtual_Paper_Size_W.Add(width);
            print.m_VWbHaba.Add(0);
            print.m_VSizeRate.Add(1000);
            print.m_VSpace_Color_R.Add(255);
            print.m_VSpace_Color_G.Add(255);
            print.m_VSpace_Color_B.Add(255);
            print.m_VPaperName.Add(width.ToString());
            print.m_FOutput_Resolution = 300;
            Created_Image image = new Created_Image();
            image.m_FCreated_Image_Path = created;
            print.m_VCreated_Image.Add(image);
            return print;
        }

        // OrderStateMachine.OutPrintImage: one frame's print, as the judge answered it, to one printer.
        static T_CREATEIMAGE_INFO PrintRequest(string orderId, int printNo, Frame_Info frame, string created)
        {
            Print_Info print = Paper(1270, 890, created);
            print.m_VCreated_Image[0].m_VFrame_Info.Add(frame);
            return Request(orderId, printNo, print, Piece(1));
        }

        static T_CREATEIMAGE_INFO Request(string orderId, int printNo, Print_Info print, Piece_Info piece)
        {
            T_CREATEIMAGE_INFO req = new T_CREATEIMAGE_INFO();
            req.Order_ID = orderId;
            req.Job_ID = 1;
            req.structConfig = CCommonConfigXml.configXml;
            req.printCH = Channel();
            req.Order_No_Disp = orderId;
            req.structPrintInf = new object[] { print };
            req.structAllPrnInf = new object[] { Printers() };
            req.dec_PrinterInf = new[] { 0 };
            req.dec_PaperInf = new[] { 0 };
            req.Print_No = new[] { printNo };
            req.pieceInfo = new[] { piece };
            req.printerProfileData = new PRINTERPROFILEINFOXML();
            return req;
        }

        // Events read from the queue that were not the ones a test waited for.
        static readonly List<object> Events = new List<object>();

        // The first event on the queue that matches, read as 016's queue thread reads them: DequeuEvent
        // waits on a semaphore that every ManageQueueBuffer of the process shares, so it is read only
        // while a test waits, and a marker of its own ends the read when nothing came.
        static object WaitEvent(Func<object, bool> match, int seconds = 60)
        {
            lock (Events)
            {
                object earlier = Events.Find(e => match(e));
                if (earlier != null || seconds == 0)
                {
                    Events.Remove(earlier);
                    return earlier;
                }
            }
            object stop = new object();
            Task<object> take = Task.Run(() =>
            {
                while (true)
                {
                    object evt;
                    if (Queue.DequeuEvent(out evt) && evt != null)
                    {
                        if (evt == stop) return null;
                        if (match(evt)) return evt;
                        lock (Events) Events.Add(evt);
                    }
                }
            });
            if (!take.Wait(seconds * 1000))
            {
                Queue.EnqueueEvent(stop);
            }
            return take.Result;
        }

        static TEvent305A PrintEnd(string orderId)
        {
            object evt = WaitEvent(e => e is TEvent305A && ((TEvent305A)e).Order_ID == orderId);
            Assert.NotNull(evt);
            return (TEvent305A)evt;
        }

        // OrderStateMachine.makeIndexPrintSub3/4/5New: the frames' created images, each to its indexTemp
        // file, under one created image of template kind 4 with the index id of the piece.
        static T_CREATEIMAGE_INFO IndexRequest(string orderId, string dir, List<Frame_Info> frames, int indexId)
        {
            Print_Info index = Paper(1520, 1020, Path.Combine(dir, "index_0.bmp"));
            Templete_Info template = new Templete_Info();
            template.m_VTemplete_Kind.Add(4);
            template.m_VTempleteID.Add(indexId);
            index.m_VCreated_Image[0].m_VTemplete_Info.Add(template);
            List<Created_Image> komas = new List<Created_Image>();
            for (int j = 0; j < frames.Count; j++)
            {
                Created_Image koma = new Created_Image();
                koma.m_FCreated_Image_Path = Path.Combine(dir, "indexTemp_0_" + j + ".bmp");
                frames[j].m_VGui_Info[0].m_VIndexRept.Add(1);
                koma.m_VFrame_Info.Add(frames[j]);
                index.m_VCreated_Image[0].m_VCreated_Image.Add(koma);
                komas.Add(koma);
            }
            Piece_Info piece = Piece((uint)frames.Count);
            Index_Info info = new Index_Info();
            info.m_VIndex_ID.Add((uint)indexId);
            info.m_VIndexRept.Add(1);
            piece.m_VIndex_Info.Add(info);
            T_CREATEIMAGE_INFO req = Request(orderId, 20000, index, piece);
            req.IndexCount = new[] { 1 };
            req.IndexTotalCount = new[] { 1 };
            req.TotalCreateImage = komas;
            req.numKomaFirstPrint = frames.Count;
            req.printCH.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID = (uint)indexId;
            req.printCH.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No = 1;
            return req;
        }

        // CReqLabelIndex: the saved images of a media order on a label-index sheet laid out by the label
        // template file and section the media-out request names.
        static T_CREATEIMAGE_INFO LabelIndexRequest(string orderId, string dir, List<Frame_Info> frames, string labelFile, string section)
        {
            T_CREATEIMAGE_INFO req = IndexRequest(orderId, dir, frames, 0);
            Print_Info print = (Print_Info)req.structPrintInf[0];
            print.m_VCreated_Image[0].m_FCreated_Image_Path = Path.Combine(dir, "labelIndex_32000.bmp");
            // GetPrintInfoBase: the paper's width, the length the template asks
            print.m_FPaper_Size_W = 1270;
            print.m_VVirtual_Paper_Size_W[0] = 1270;
            print.m_FPaper_Size_H = (uint)IndexPrint.GetIndexPrintLength(section.ToUpper(), labelFile, 890, 1270);
            req.Print_No = new[] { 32000 };
            req.bIsLblIdx = true;
            req.strLblFilePath = labelFile;
            req.strLblSecName = section;
            req.strOrgFileName = new List<string>();
            foreach (Frame_Info f in frames) req.strOrgFileName.Add(f.m_FOriginal_Image_Source.m_FFile_Name);
            return req;
        }

        static string PriceFile { get { return Path.Combine(ControllerHome.Data, "Backup", "Settings", "Price.xml"); } }

        // Price.xml: 10% tax added on top, rounded off; print channel 1 prices a C print at 30 (price
        // kind 1), input media list 1 charges 50 for a picture medium (price column A).
        const string Prices = "<PRICEXML><TalmevexXMLVersion>0</TalmevexXMLVersion>"
            + "<PrintPriceSetting><PrintChNo>1</PrintChNo><PrintKind><PrintKindNo>0</PrintKindNo>"
            + "<PrintPriceType><PriceKindNo>1</PriceKindNo><Dev_Print>30</Dev_Print><Re_order>20</Re_order></PrintPriceType></PrintKind></PrintPriceSetting>"
            + "<InputMediaExtraChargeSetting><InputMediaListNo>1</InputMediaListNo><InputMediaKind><InputMediaKindNo>0</InputMediaKindNo>"
            + "<InputMediaPriceType><PriceKindNo>1</PriceKindNo><A_Price>50</A_Price><B_Price>40</B_Price><C_Price>0</C_Price></InputMediaPriceType>"
            + "</InputMediaKind></InputMediaExtraChargeSetting>"
            + "<StandardPriceSetting><TaxRate>10000</TaxRate><Fractions>2</Fractions><DecimalPointPosition>0</DecimalPointPosition>"
            + "<GroupingSymbol>0</GroupingSymbol><PricingSheets>1</PricingSheets><TaxProcessing>0</TaxProcessing></StandardPriceSetting></PRICEXML>";

        // WholeStateMachine.PriceSheetOrderReq with GetPriceCommonData: the sheet of price format 1 of
        // the print channel, prices looked up in Price.xml through PriceSettingIf.
        static T_PRICESHEET4ORDER_INFO PriceRequest(string orderId, uint prints)
        {
            PriceSettingIf prices = new PriceSettingIf();
            prices.SetPriceInfo(CCommonPriceXml.priceXml, ePriceSetting.A_1);
            ALLPRNXML printers = Printers();
            PrintCH_Settings ch = Channel();
            ch.m_FPrintChNo = 1;
            ch.m_VMeishou.Add("Standard");
            PricingSheetPrintSetting sheet = new PricingSheetPrintSetting();
            sheet.m_FPricingSheet = 1;
            ch.m_VPricingSheetPrintSetting.Add(sheet);

            PriceSheetCmnDataDef.T_PriceSheetCommon common = new PriceSheetCmnDataDef.T_PriceSheetCommon();
            common.Head.TitleString = "Receipt";
            common.Head.FreeSpaceStringLine1 = common.Head.FreeSpaceStringLine2 = common.Head.FreeSpaceStringLine3 = string.Empty;
            common.BackColorR = common.BackColorG = common.BackColorB = 255;
            common.PapInfo = printers.m_VPrinters_Info[0].m_VPaper_Info[0];
            common.FormatNo = sheet.m_FPricingSheet;
            common.PaperSizeW = 1270;
            common.PaperSizeH = PriceSheetIf.GetPaperLength(common.FormatNo, null);
            string dir = Path.Combine(CCommonCtrlConfig.contConfig.PathReference.TempPath, orderId, "PriceSheet_1_Outimage");
            Directory.CreateDirectory(dir);
            common.CreatedImagePath = Path.GetFullPath(Path.Combine(dir, "1_0.bmp"));
            common.PriceSetting = CCommonPriceXml.priceXml.m_FStandardPriceSetting;
            common.PrinterInfo = printers.m_VPrinters_Info[0];
            common.PrinterProfile = new PRINTERPROFILEINFOXML();
            common.pchSetting = ch;

            T_PRICESHEET4ORDER_INFO req = new T_PRICESHEET4ORDER_INFO();
            req.Order_ID = orderId;
            req.Job_ID = 1;
            req.Print_No = 35000;
            req.RequestInfo = new PriceSheetCmnDataDef.T_PriceSheetOrderReq();
            req.RequestInfo.CommonSetting = common;
            req.RequestInfo.OrderInfo.OrderFidInfo.OrderNo = orderId;
            req.RequestInfo.OrderInfo.OrderPriority = 1;
            req.RequestInfo.OrderInfo.PchNo = ch.m_FPrintChNo;
            req.RequestInfo.OrderInfo.PchStr = ch.m_VMeishou[0];
            PriceSheetCmnDataDef.T_MediaInputInfo media = new PriceSheetCmnDataDef.T_MediaInputInfo();
            media.MediaKind = (uint)PriceSettingIf.eInpMediaKind.INPUT_PICTURE;
            media.Price = prices.GetInpMediaExCharge(1, PriceSettingIf.eInpMediaKind.INPUT_PICTURE);
            req.RequestInfo.MediaInputInfo.Add(media);
            PriceSheetCmnDataDef.T_PrintOutputInfo output = new PriceSheetCmnDataDef.T_PrintOutputInfo();
            PriceSheetCmnDataDef.T_PrintSizeOutputInfo size = new PriceSheetCmnDataDef.T_PrintSizeOutputInfo();
            size.Size = 0;
            size.Name = "127";
            size.Cnt = prints;
            size.Price = prices.GetPrintPrice(ch.m_FPrintChNo, PriceSettingIf.ePrintKind.SIZE_C);
            output.PrintInfo.Add(size);
            req.RequestInfo.PrintOutputInfo.Add(output);
            return req;
        }

        // OrderStateMachine.OutMediaImage: one saved image of a frame for the media output, at the size
        // the order asks (Size_W x Size_H).
        static M_CREATEIMAGE_INFO MediaRequest(string orderId, Frame_Info frame, string created, int w, int h)
        {
            SaveImage_Info save = new SaveImage_Info();
            save.m_FSaveImage_Kind = (uint)SaveImage_Info.eSaveImage_Kind.CDMEDIA_OUT;
            save.m_FQuality = 90;
            save.m_FOutTargetSize_W = (uint)w;
            save.m_FOutTargetSize_H = (uint)h;
            save.m_VIsSavePassFrame.Add(1);
            Created_Image image = new Created_Image();
            image.m_FCreated_Image_Path = created;
            image.m_VFrame_Info.Add(frame);
            save.m_VCreated_Image.Add(image);

            M_CREATEIMAGE_INFO req = new M_CREATEIMAGE_INFO();
            req.Order_ID = orderId;
            req.Order_No_Disp = orderId;
            req.Job_ID = 1;
            req.Size_W = w;
            req.Size_H = h;
            req.stSaveImgInf = new object[] { save };
            req.Media_No = new[] { 1 };
            req.pieceInfo = new[] { Piece(1) };
            req.structConfig = CCommonConfigXml.configXml;
            req.PictureCDVolume = "0";
            req.PrintRept = new[] { 1 };
            return req;
        }

        // A PDF of one page per colour ("r g b", 0 to 1), each page w x h points filled with its colour.
        static string Pdf(string path, int w, int h, params string[] colors)
        {
            List<string> objs = new List<string>();
            string kids = string.Empty;
            for (int i = 0; i < colors.Length; i++)
            {
                kids += (3 + 2 * i) + " 0 R ";
            }
            objs.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objs.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + colors.Length + " >>");
            foreach (string c in colors)
            {
                string content = c + " rg 0 0 " + w + " " + h + " re f";
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + w + " " + h + "] /Contents " + (objs.Count + 2) + " 0 R >>");
                objs.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            System.Text.StringBuilder pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("0000000000") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllText(path, pdf.ToString());
            return path;
        }

        // A frame of a PDF order: page no of the file, its size in 1/100 mm, the full-scan image to be
        // written by the conversion beside the order's images.
        static Frame_Info PdfFrame(uint no, string pdf, uint page, uint w, uint h)
        {
            Frame_Info frame = Frame(no, Path.Combine(Path.GetDirectoryName(pdf), "pdf_" + no + ".tif"), 1, 1);
            frame.m_FOriginal_Image_Source.m_FFile_Path = pdf;
            PDF_Info info = new PDF_Info();
            info.m_FFilePath = pdf;
            info.m_FPageNo = page;
            info.m_FOutImageWidth = w;
            info.m_FOutImageHeight = h;
            frame.m_FOriginal_Image_Source.m_VPDF_Info.Add(info);
            return frame;
        }

        static Color Pixel(string file, int x, int y)
        {
            using (Bitmap b = new Bitmap(file))
            {
                return b.GetPixel(x, y);
            }
        }

        static Size SizeOf(string file)
        {
            using (Bitmap b = new Bitmap(file))
            {
                return b.Size;
            }
        }

        // The colour a pixel is nearest to (JPEG sources shift colours slightly).
        static Color Nearest(Color c)
        {
            Color[] known = { Color.Red, Color.Lime, Color.Blue, Color.Black, Color.White };
            Color best = Color.Empty;
            int bestDist = int.MaxValue;
            foreach (Color k in known)
            {
                int d = Math.Abs(c.R - k.R) + Math.Abs(c.G - k.G) + Math.Abs(c.B - k.B);
                if (d < bestDist)
                {
                    bestDist = d;
                    best = k;
                }
            }
            return best;
        }

        static bool Execute(object request)
        {
            E_RET_ERR err;
            return Creator.Execute(request, out err, false, new List<string>(), new List<bool>());
        }

        [Fact]
        public void Execute_makes_the_print_image_of_a_frame_at_the_paper_size()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "P1")).FullName;
            string src = Image(dir, "0001.jpg", 600, 400, Color.Red, ImageFormat.Jpeg);
            string created = Path.Combine(dir, "print_1.bmp");
            using (ControllerHome.Enter())
            {
                Assert.True(Execute(PrintRequest("P1", 1, Frame(1, src, 600, 400), created)));
                TEvent305A done = PrintEnd("P1");
                Assert.Equal(EvtMsg.CREATEIMG_CREATE_PRINT_END, done.MessageID);
                Assert.Equal(new uint[] { 1 }, done.Print_No);
                Assert.Equal(new uint[] { 0 }, done.result);
                Assert.Equal(new uint[] { 3000 }, done.Resolusion);
                // 127 x 89 mm at 300 dpi
                Assert.Equal(new Size(1500, 1051), done.ImageSize[0]);
            }
            Assert.Equal(new Size(1500, 1051), SizeOf(created));
            // The 3:2 frame fills the paper: cut at the sides, the mark of its top left quarter stays there.
            Assert.Equal(Color.Black, Nearest(Pixel(created, 20, 20)));
            Assert.Equal(Color.Red, Nearest(Pixel(created, 750, 525)));
            Assert.Equal(Color.Red, Nearest(Pixel(created, 1480, 1030)));
        }

        [Fact]
        public void Index_print_composes_the_frames_into_the_areas_of_its_layout()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "I1")).FullName;
            Color[] colors = { Color.Red, Color.Lime, Color.Blue };
            List<Frame_Info> frames = new List<Frame_Info>();
            for (int i = 0; i < colors.Length; i++)
            {
                frames.Add(Frame((uint)i + 1, Image(dir, i + ".jpg", 600, 400, colors[i], ImageFormat.Jpeg), 600, 400));
            }
            using (ControllerHome.Enter())
            {
                Assert.True(Execute(IndexRequest("I1", dir, frames, 1)));
                TEvent305A done = PrintEnd("I1");
                Assert.Equal(EvtMsg.CREATEIMG_CREATE_PRINT_END, done.MessageID);
                Assert.Equal(new uint[] { 20000 }, done.Print_No);
                Assert.Equal(new uint[] { 0 }, done.result);
                Assert.Equal(new Size(1795, 1205), done.ImageSize[0]);
            }
            // FixIDX.ini INDEX1 (3 frames: the 28-frame layout), RECT1..3 = 225 x 150 areas from (50,105),
            // 245 apart; the rest is the index background of Config.xml (black).
            string sheet = Path.Combine(dir, "index_0.bmp");
            Assert.Equal(new Size(1795, 1205), SizeOf(sheet));
            for (int i = 0; i < colors.Length; i++)
            {
                Assert.Equal(colors[i], Nearest(Pixel(sheet, 162 + 245 * i, 200)));
                Assert.Equal(Color.Black, Nearest(Pixel(sheet, 60 + 245 * i, 110)));
            }
            Assert.Equal(Color.Black, Nearest(Pixel(sheet, 162 + 245 * 3, 200)));
            Assert.Equal(Color.Black, Nearest(Pixel(sheet, 10, 10)));
        }

        [Fact]
        public void Label_index_print_composes_the_saved_images_into_the_label_template()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "L1")).FullName;
            string label = Path.Combine(dir, "label.ini");
            File.WriteAllText(label, "[DISC]\nDPI=300\nWIDTH=1417\nHEIGHT=1417\nPAPERSIZE=1200,1200\nCOUNT=2\n"
                + "RECT1=100,400,600,800\nRECT2=800,400,1300,800\n");
            List<Frame_Info> frames = new List<Frame_Info>();
            frames.Add(Frame(1, Image(dir, "a.jpg", 600, 400, Color.Red, ImageFormat.Jpeg), 600, 400));
            frames.Add(Frame(2, Image(dir, "b.jpg", 600, 400, Color.Blue, ImageFormat.Jpeg), 600, 400));
            using (ControllerHome.Enter())
            {
                Assert.True(Execute(LabelIndexRequest("L1", dir, frames, label, "DISC")));
                TEvent305A done = PrintEnd("L1");
                Assert.Equal(EvtMsg.CREATEIMG_INDEX_END, done.MessageID);
                Assert.Equal(new uint[] { 32000 }, done.Print_No);
                Assert.Equal(new uint[] { 0 }, done.result);
            }
            // 127 mm paper, 120 mm long as the template asks, white, the two images in their areas
            string sheet = Path.Combine(dir, "labelIndex_32000.bmp");
            Assert.Equal(new Size(1500, 1417), SizeOf(sheet));
            Assert.Equal(Color.Red, Nearest(Pixel(sheet, 350, 650)));
            Assert.Equal(Color.Blue, Nearest(Pixel(sheet, 1050, 650)));
            Assert.Equal(Color.White, Nearest(Pixel(sheet, 700, 600)));
            Assert.Equal(Color.White, Nearest(Pixel(sheet, 50, 50)));
        }

        [Fact]
        public void Price_sheet_is_composed_with_the_prices_of_Price_xml()
        {
            using (ControllerHome.Enter())
            using (ControllerHome.Replace(PriceFile, Prices))
            {
                CCommonPriceXml.readPriceXml();
                T_PRICESHEET4ORDER_INFO req = PriceRequest("S1", 3);
                // PuFormatData.ini PRICE01: 1500 x 2102 pixels at 300 dpi
                Assert.Equal(1780u, req.RequestInfo.CommonSetting.PaperSizeH);
                Assert.True(Execute(req));
                TEvent305A done = PrintEnd("S1");
                Assert.Equal(EvtMsg.PRICE_SHEET, done.MessageID);
                Assert.Equal(1u, done.Job_ID);
                Assert.Equal(new uint[] { 35000 }, done.Print_No);
                Assert.Equal(new uint[] { 0 }, done.result);
                Assert.Equal(new Size(1500, 2102), done.ImageSize[0]);
                // 10% of 50 (input medium) + 3 x 30 (C prints)
                Assert.Equal(14u, done.tax);
                Assert.Equal(14u, done.taxwithoutMOut);

                string sheet = req.RequestInfo.CommonSetting.CreatedImagePath;
                Assert.Equal(new Size(1500, 2102), SizeOf(sheet));
                // the lines of the price section from the top; below them the sheet stays white
                using (Bitmap b = new Bitmap(sheet))
                {
                    int dark = 0;
                    for (int y = 0; y < 700; y += 2)
                    {
                        for (int x = 0; x < 1500; x += 2)
                        {
                            if (b.GetPixel(x, y).GetBrightness() < 0.3f) dark++;
                        }
                    }
                    Assert.True(dark > 1000);
                    Assert.Equal(Color.White, Nearest(b.GetPixel(750, 1800)));
                }
            }
            CCommonPriceXml.readPriceXml();
        }

        [Fact]
        public void Execute_Media_writes_the_media_image_of_a_frame_at_the_size_the_order_asks()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "M1")).FullName;
            string src = Image(dir, "0001.jpg", 600, 400, Color.Red, ImageFormat.Jpeg);
            string created = Path.Combine(dir, "media_0001.jpg");
            using (ControllerHome.Enter())
            {
                E_RET_ERR err;
                Assert.True(Creator.Execute_Media(MediaRequest("M1", Frame(1, src, 600, 400), created, 1200, 800), out err, false, new List<string>(), new List<bool>()));
                TEvent30A8 done = (TEvent30A8)WaitEvent(e => e is TEvent30A8 && ((TEvent30A8)e).Order_ID == "M1");
                Assert.Equal(EvtMsg.MEDIA_OUT_TERMINATION_TOPUB, done.MessageID);
                Assert.Equal(new uint[] { 1 }, done.Media_No);
                Assert.Equal(new uint[] { 0 }, done.result);
                Assert.Equal(1200, done.OutImage_W);
                Assert.Equal(800, done.OutImage_H);
            }
            using (Bitmap b = new Bitmap(created))
            {
                Assert.Equal(ImageFormat.Jpeg, b.RawFormat);
                Assert.Equal(new Size(1200, 800), b.Size);
                Assert.Equal(Color.Black, Nearest(b.GetPixel(100, 100)));
                Assert.Equal(Color.Red, Nearest(b.GetPixel(600, 400)));
            }
        }

        [Fact]
        public void PDF_order_pages_are_converted_and_made_into_print_images()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "D1")).FullName;
            // 3 x 2 inch pages (76.2 x 50.8 mm): red, then blue
            string pdf = Pdf(Path.Combine(dir, "order.pdf"), 216, 144, "1 0 0", "0 0 1");
            using (ControllerHome.Enter())
            {
                for (uint page = 1; page <= 2; page++)
                {
                    T_CREATEIMAGE_INFO req = PrintRequest("D1", (int)page, PdfFrame(page, pdf, page, 7620, 5080), Path.Combine(dir, "print_" + page + ".bmp"));
                    req.pieceInfo[0].m_FFrame_Amount = 2;
                    Assert.True(Execute(req));
                }
                for (uint page = 1; page <= 2; page++)
                {
                    TEvent305A done = (TEvent305A)WaitEvent(e => e is TEvent305A && ((TEvent305A)e).Order_ID == "D1" && ((TEvent305A)e).Print_No[0] == page);
                    Assert.Equal(new uint[] { 0 }, done.result);
                    Assert.Equal(new Size(1500, 1051), done.ImageSize[0]);
                }
            }
            // each page, converted at the print's 300 dpi, became the frame's image "<order>_<print no>.tif"
            Assert.Equal(new Size(900, 600), SizeOf(Path.Combine(dir, "D1_1.tif")));
            Assert.Equal(Color.Red, Nearest(Pixel(Path.Combine(dir, "print_1.bmp"), 750, 525)));
            Assert.Equal(Color.Blue, Nearest(Pixel(Path.Combine(dir, "print_2.bmp"), 750, 525)));
            Assert.False(Directory.Exists(Path.Combine(dir, "TIFF")) && Directory.GetFiles(Path.Combine(dir, "TIFF")).Length > 0);
        }

        [Fact]
        public void Index_layout_is_chosen_by_the_frame_count_and_sized_for_the_paper()
        {
            using (ControllerHome.Enter())
            {
                CONFIGXML config = CCommonConfigXml.configXml;
                // Automatic format: up to 28 frames the 28-area layout, then the 40-area one; 016 splits
                // an order into sheets of the largest.
                Assert.Equal(1, IndexPrint.GetIndexID(1, 28, config, 0, CCommonLog.outimageCreateLog));
                Assert.Equal(1001, IndexPrint.GetIndexID(1, 29, config, 0, CCommonLog.outimageCreateLog));
                Assert.Equal(40, IndexPrint.GetMaxIndexNum(1, config, 0));
                // The 152 x 102 mm sheet runs 102 mm long across 152 mm paper, turned 152 mm long on
                // 127 mm paper.
                Assert.Equal(1020, IndexPrint.GetIndexPrintLength(1, 3, config, 890, 1520, 0));
                Assert.Equal(1520, IndexPrint.GetIndexPrintLength(1, 3, config, 890, 1270, 0));
                LabelIndexFileInfo notLabel = new LabelIndexFileInfo();
                Assert.False(IndexPrint.NeedIndexPrintRotate(1, 890, 1520, notLabel));
                Assert.True(IndexPrint.NeedIndexPrintRotate(1, 890, 1270, notLabel));
            }
        }

        [Fact]
        public void Requests_for_no_copies_are_reported_done_without_images()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "N1")).FullName;
            string src = Image(dir, "0001.jpg", 600, 400, Color.Red, ImageFormat.Jpeg);
            using (ControllerHome.Enter())
            {
                T_CREATEIMAGE_INFO print = PrintRequest("N1", 1, Frame(1, src, 600, 400), Path.Combine(dir, "print_1.bmp"));
                ((Print_Info)print.structPrintInf[0]).m_FPrintRept = 0;
                Assert.True(Execute(print));
                TEvent305A printed = PrintEnd("N1");
                Assert.Equal(new uint[] { 0 }, printed.result);
                Assert.Equal(Size.Empty, printed.ImageSize[0]);

                M_CREATEIMAGE_INFO media = MediaRequest("N1", Frame(1, src, 600, 400), Path.Combine(dir, "media_0001.jpg"), 1200, 800);
                media.PrintRept[0] = 0;
                E_RET_ERR err;
                Assert.True(Creator.Execute_Media(media, out err, false, new List<string>(), new List<bool>()));
                TEvent30A8 saved = (TEvent30A8)WaitEvent(e => e is TEvent30A8 && ((TEvent30A8)e).Order_ID == "N1");
                Assert.Equal(new uint[] { 0 }, saved.result);
            }
            Assert.False(File.Exists(Path.Combine(dir, "print_1.bmp")));
            Assert.False(File.Exists(Path.Combine(dir, "media_0001.jpg")));
        }

        [Fact]
        public void Aborted_order_gets_no_images_until_its_abort_is_cleared()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "A1")).FullName;
            string src = Image(dir, "0001.jpg", 600, 400, Color.Red, ImageFormat.Jpeg);
            string created = Path.Combine(dir, "print_1.bmp");
            using (ControllerHome.Enter())
            {
                Creator.Abort("A1", "A1");
                Assert.True(Execute(PrintRequest("A1", 1, Frame(1, src, 600, 400), created)));
                // a later order's print is made; the aborted one was never queued
                Assert.True(Execute(PrintRequest("A2", 1, Frame(1, src, 600, 400), Path.Combine(dir, "other_1.bmp"))));
                PrintEnd("A2");
                Assert.False(File.Exists(created));
                Assert.Null(WaitEvent(e => e is TEvent305A && ((TEvent305A)e).Order_ID == "A1", 0));

                Creator.AbortClear("A1");
                Assert.True(Execute(PrintRequest("A1", 1, Frame(1, src, 600, 400), created)));
                Assert.Equal(new uint[] { 0 }, PrintEnd("A1").result);
            }
            Assert.True(File.Exists(created));
        }

        [Fact]
        public void Label_index_cancelled_while_queued_is_reported_not_created()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "C1")).FullName;
            string label = Path.Combine(dir, "label.ini");
            File.WriteAllText(label, "[DISC]\nDPI=300\nWIDTH=1417\nHEIGHT=1417\nPAPERSIZE=1200,1200\nCOUNT=1\nRECT1=100,400,600,800\n");
            string src = Image(dir, "a.jpg", 600, 400, Color.Red, ImageFormat.Jpeg);
            using (ControllerHome.Enter())
            {
                // Paused, the creator takes at most the job it was waiting for; the label index stays queued.
                Creator.Pause();
                try
                {
                    Assert.True(Execute(PrintRequest("C0", 1, Frame(1, src, 600, 400), Path.Combine(dir, "print_1.bmp"))));
                    Assert.True(Execute(LabelIndexRequest("C1", dir, new List<Frame_Info> { Frame(1, src, 600, 400) }, label, "DISC")));
                    Creator.AbortPrint("C1", "C1");
                }
                finally
                {
                    Creator.UnPause();
                }
                TEvent305A cancelled = PrintEnd("C1");
                Assert.Equal(EvtMsg.EVENT_30B3, cancelled.MessageID);
                Assert.Equal(new uint[] { 32000 }, cancelled.Print_No);
                Assert.Equal(new uint[] { 1 }, cancelled.result);
                Assert.Equal(new uint[] { 0 }, PrintEnd("C0").result);
            }
            Assert.False(File.Exists(Path.Combine(dir, "labelIndex_32000.bmp")));
        }

        [Fact]
        public void Request_for_a_printer_not_in_the_printer_list_is_refused()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Orders, "R1")).FullName;
            string src = Image(dir, "0001.jpg", 600, 400, Color.Red, ImageFormat.Jpeg);
            using (ControllerHome.Enter())
            {
                T_CREATEIMAGE_INFO req = PrintRequest("R1", 1, Frame(1, src, 600, 400), Path.Combine(dir, "print_1.bmp"));
                req.dec_PrinterInf[0] = 1;
                Assert.False(Execute(req));
            }
        }

        [Fact]
        public void Price_calculation_taxes_rounds_and_writes_prices_as_the_settings_say()
        {
            PriceCalcIf calc = new PriceCalcIf();
            PriceCalcIf.T_PRICECALC_SETTING set = default(PriceCalcIf.T_PRICECALC_SETTING);
            // 8% added on top, fractions cut
            set.TaxRate = 8000;
            set.Fractions = 0;
            calc.InitialSetting(set);
            Assert.Equal(999u, calc.AddPrice(333, 3));
            Assert.Equal(79u, calc.GetTaxPrice());
            Assert.Equal(1078u, calc.GetTotalPrice());
            // 8% included, fractions raised: the tax is taken out of the total, which stays
            set.TaxProccessing = 1;
            set.Fractions = 1;
            calc.InitialSetting(set);
            calc.ResetTotalPrice();
            calc.AddPrice(1000, 1);
            Assert.Equal(75u, calc.GetTaxPrice());
            Assert.Equal(1000u, calc.GetTotalPrice());
            // grouping by commas, or by periods with two decimals after a comma
            Assert.Equal("1,234,567", calc.ConvertStringPrice(1234567));
            set.GroupingSymbol = 1;
            set.DecimalPointPosition = 2;
            calc.InitialSetting(set);
            Assert.Equal("1.005,06", calc.ConvertStringPrice(100506));
        }

        [Fact]
        public void Prices_are_looked_up_by_channel_kind_and_the_price_setting_of_the_order()
        {
            PRICEXML xml;
            Assert.True(XmlAccess.XMLMem2Struct(XmlAccess.XMLString2Mem(Prices.Replace("</PrintPriceType></PrintKind>",
                "</PrintPriceType><PrintPriceType><PriceKindNo>2</PriceKindNo><Dev_Print>35</Dev_Print><Re_order>25</Re_order></PrintPriceType></PrintKind>")), out xml));
            PriceSettingIf prices = new PriceSettingIf();
            prices.SetPriceInfo(xml, ePriceSetting.A_1);
            Assert.Equal(30u, prices.GetPrintPrice(1, PriceSettingIf.ePrintKind.SIZE_C));
            Assert.Equal(0u, prices.GetPrintPrice(2, PriceSettingIf.ePrintKind.SIZE_C));
            Assert.Equal(0u, prices.GetPrintPrice(1, PriceSettingIf.ePrintKind.SIZE_H));
            Assert.Equal(50u, prices.GetInpMediaExCharge(1, PriceSettingIf.eInpMediaKind.INPUT_PICTURE));
            // "_2" settings take price kind 2, B settings the B column, reorders the reorder price
            prices.SetPriceInfo(xml, ePriceSetting.A_2);
            Assert.Equal(35u, prices.GetPrintPrice(1, PriceSettingIf.ePrintKind.SIZE_C));
            prices.SetPriceInfo(xml, ePriceSetting.B_1);
            Assert.Equal(40u, prices.GetInpMediaExCharge(1, PriceSettingIf.eInpMediaKind.INPUT_PICTURE));
            prices.SetPriceInfo(xml, ePriceSetting.REP_1);
            Assert.Equal(20u, prices.GetPrintPrice(1, PriceSettingIf.ePrintKind.SIZE_C));
            Assert.Equal(0u, prices.GetInpMediaExCharge(1, PriceSettingIf.eInpMediaKind.INPUT_PICTURE));
        }
    }
}
