/*
 * Turns image output for a printer job into per-frame command files in the job's sub folder, and
 * closes the job when it ends. OutImageData locks JobInfList and finds the job with GetJobInfList.
 * For each print entry it creates the next free cmd_frame_NNNN.txt and moves the image beside it.
 * It then fills the file's Frame keys using SetPaperAndSurface, jugeExtension and
 * GetPrintCentCorr, passes the file to ExchangeFolderName, records a KOMA_INFO and queues a
 * completion event on m_queBuffer. EndJobMsg takes the same lock and checks how many KOMA_INFO
 * entries were recorded. With none it sends a 0xA006 IPC message; otherwise it renumbers the
 * cmd_frame files into an unbroken .nhf sequence and writes cmd_order_end.txt.
 */
namespace ZENROTIX.OutDeviceIf
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using XMLACC = ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;

    public partial class OutDevice4TalmevexPrinter : OutDeviceIf
    {
        /// <summary>
        /// Everything runs inside one lock on JobInfList, so frame numbering, KomaInfList updates
        /// and EndJobMsg's renumbering never interleave. The nested lock taken in
        /// MoveImageToNHFFolder is on the same object and the same thread, and C# monitors are
        /// re-entrant, so it does not block. A Job_ID with no matching job skips all file work and
        /// only queues an EVENT_DELETE_IN_PROCESS_ORDER message.
        /// </summary>
        public void OutImageData(T_OUT_IMAGE OutImage)
        {
            JOB_INFO jobInfo;
            lock (this.JobInfList)
            {
                // GetJobInfList logs and returns null for an unknown Job_ID; that case drops past
                // this block to the delete-order event at the end.
                jobInfo = this.GetJobInfList(OutImage.Job_ID);
                if (jobInfo != null)
                {
                    // flag stays true unless a frame is skipped. When it ends false, one
                    // completion event for PrtInf[0] is queued after the loop instead of the
                    // per-frame events.
                    bool flag = true;
                    // Duplex printing on a printer whose IsDuplexPrinter is 0, with no image in
                    // the first entry, skips every frame of this call. PrtInf must have at least
                    // one entry, because index 0 is read here.
                    if ((jobInfo.IsDuplexPrinting && (jobInfo.IsDuplexPrinter == 0)) && (OutImage.PrtInf[0].OutImagePath == string.Empty))
                    {
                        flag = false;
                    }
                    if (flag)
                    {
                        // One command file per PrtInf entry. PrintOrder is indexed by the same i,
                        // so it must have at least as many entries as PrtInf.
                        for (int i = 0; i < OutImage.PrtInf.Count; i++)
                        {
                            KOMA_INFO koma = new KOMA_INFO();
                            koma.PrtInf = OutImage.PrtInf[i];
                            koma.Print_No = (uint)OutImage.PrtInf[i].Print_No;
                            koma.PieceID = OutImage.PieceID;
                            XMLACC.Paper_Info paper_Info = OutImage.PrtInf[i].paperInfo;
                            // On a duplex printer (IsDuplexPrinter == 1), an entry with Print_No
                            // of 20000 or more and no image path gets no command file. Clearing
                            // flag makes the fallback event below fire. The loop still goes on
                            // with the remaining entries.
                            if (((20000 <= koma.Print_No) && jobInfo.IsDuplexPrinting) && ((jobInfo.IsDuplexPrinter == 1) && (OutImage.PrtInf[i].OutImagePath == string.Empty)))
                            {
                                flag = false;
                                CCommonLog.outimagelog.LogToMemory(3, string.Format("[{0}]OutImageData() FmameNo : {1}  cmd_frame_#####.nhf ファイルは作成せずに処理を抜ける", jobInfo.Job_ID, koma.Print_No));
                            }
                            else
                            {
                                // TestPrintJob_ID is reset for every frame and is taken from the
                                // message only when Print_No is 40000 or more.
                                koma.TestPrintJob_ID = 0;
                                if (40000 <= koma.Print_No)
                                {
                                    koma.TestPrintJob_ID = OutImage.Testprint_Job_ID;
                                }
                                // Frame numbers start one past the entry's PrintOrder value and
                                // move up past any number already used with any extension. For
                                // example, PrintOrder 2 with cmd_frame_0003.txt and
                                // cmd_frame_0004.nhf present gives 5, so cmd_frame_0005.txt is
                                // created. The 0000 format pads to four digits but does not cut
                                // longer numbers.
                                int num2 = OutImage.PrintOrder[i] + 1;
                                while (true)
                                {
                                    string[] files;
                                    try
                                    {
                                        string searchPattern = "cmd_frame_" + string.Format("{0:0000}", num2) + ".*";
                                        files = Directory.GetFiles(jobInfo.subFolderPath, searchPattern);
                                    }
                                    catch (DirectoryNotFoundException)
                                    {
                                        return;
                                    }
                                    if (files.Length <= 0)
                                    {
                                        break;
                                    }
                                    num2++;
                                }
                                // The empty file is created and closed right away, so it exists
                                // before any of the Frame keys below are written into it.
                                string path = jobInfo.subFolderPath + @"\cmd_frame_" + string.Format("{0:0000}", num2) + ".txt";
                                string fullPath = Path.GetFullPath(path);
                                Stream stream = File.Create(fullPath);
                                stream.Close();
                                string imgFileFullPath;
                                string imgFileName;
                                string imgExtensionType;
                                // With no OutImagePath, the name and format stay empty: FileName
                                // is then omitted and ImageFormat falls back to Bmp.
                                if (koma.PrtInf.OutImagePath != string.Empty)
                                {
                                    imgFileFullPath = koma.PrtInf.OutImagePath;
                                    imgFileName = Path.GetFileName(imgFileFullPath);
                                    imgExtensionType = this.jugeExtension(imgFileName);
                                }
                                else
                                {
                                    imgFileFullPath = string.Empty;
                                    imgFileName = string.Empty;
                                    imgExtensionType = string.Empty;
                                }
                                if (imgFileName != string.Empty)
                                {
                                    // Passed by ref, so a collision prefix added to the name and
                                    // the new OutImagePath inside the job folder both reach this
                                    // method. The FileName key written below therefore uses the
                                    // name the file really has there.
                                    this.MoveImageToNHFFolder(OutImage, jobInfo, ref koma, imgFileFullPath, ref imgFileName);
                                }
                                string str16 = string.Empty;
                                // Only the first listed surface is used; -1 tells
                                // SetPaperAndSurface to accept any surface for a matching width.
                                if (paper_Info.m_VSurface.Count > 0)
                                {
                                    str16 = this.SetPaperAndSurface((uint)koma.PrtInf.Paper_W, paper_Info.m_VSurface[0], jobInfo, koma.PrtInf.paperInfo.m_FPaperName, koma.PrtInf.paperInfo.m_FFeed, (uint)koma.PrtInf.Paper_H);
                                }
                                else
                                {
                                    str16 = this.SetPaperAndSurface((uint)koma.PrtInf.Paper_W, -1, jobInfo, koma.PrtInf.paperInfo.m_FPaperName, koma.PrtInf.paperInfo.m_FFeed, (uint)koma.PrtInf.Paper_H);
                                }
                                // VirtualPaperWidth is written only in TRAD mode and only for the
                                // C, P and H sizes; every other print type writes nothing here.
                                // The first value of the job's per-size list is preferred over
                                // Paper_W. Both are tenths, printed with one decimal, so 1520
                                // becomes 152.0 (decimal separator as in the current culture).
                                if (CRegAcc.System == SYSTEM_MODE.TRAD)
                                {
                                    switch (OutImage.PrtInf[i].printType)
                                    {
                                        case ePrintSizeSetting.Idx135:
                                        case ePrintSizeSetting.Idx240:
                                        case ePrintSizeSetting.IdxMedia:
                                        case ePrintSizeSetting.Label:
                                        case ePrintSizeSetting.Price:
                                        case ePrintSizeSetting.Package:
                                        case ePrintSizeSetting.Album:
                                            break;

                                        case ePrintSizeSetting.SizeC:
                                            if (jobInfo.VirtualPaperWidthCSize.Count > 0)
                                            {
                                                this.WriteIniFile("Frame", "VirtualPaperWidth", string.Format("{0:0.0}", jobInfo.VirtualPaperWidthCSize[0] / 10d), fullPath);
                                            }
                                            else
                                            {
                                                this.WriteIniFile("Frame", "VirtualPaperWidth", string.Format("{0:0.0}", koma.PrtInf.Paper_W / 10d), fullPath);
                                            }
                                            break;

                                        case ePrintSizeSetting.SizeP:
                                            if (jobInfo.VirtualPaperWidthPSize.Count > 0)
                                            {
                                                this.WriteIniFile("Frame", "VirtualPaperWidth", string.Format("{0:0.0}", jobInfo.VirtualPaperWidthPSize[0] / 10d), fullPath);
                                            }
                                            else
                                            {
                                                this.WriteIniFile("Frame", "VirtualPaperWidth", string.Format("{0:0.0}", koma.PrtInf.Paper_W / 10d), fullPath);
                                            }
                                            break;

                                        case ePrintSizeSetting.SizeH:
                                            if (jobInfo.VirtualPaperWidthHSize.Count > 0)
                                            {
                                                this.WriteIniFile("Frame", "VirtualPaperWidth", string.Format("{0:0.0}", jobInfo.VirtualPaperWidthHSize[0] / 10d), fullPath);
                                            }
                                            else
                                            {
                                                this.WriteIniFile("Frame", "VirtualPaperWidth", string.Format("{0:0.0}", koma.PrtInf.Paper_W / 10d), fullPath);
                                            }
                                            break;

                                        default:
                                            break;
                                    }
                                }
                                // FrameNum comes from the entry's Print_No, not from the file
                                // number chosen above, so the two can differ.
                                this.WriteIniFile("Frame", "FrameNum", koma.PrtInf.Print_No.ToString(), fullPath);
                                if (imgFileName != string.Empty)
                                {
                                    this.WriteIniFile("Frame", "FileName", imgFileName, fullPath);
                                }
                                // Any extension jugeExtension does not know, and any frame without
                                // an image, is written as Bmp.
                                if (imgExtensionType != string.Empty)
                                {
                                    this.WriteIniFile("Frame", "ImageFormat", imgExtensionType, fullPath);
                                }
                                else
                                {
                                    this.WriteIniFile("Frame", "ImageFormat", "Bmp", fullPath);
                                }
                                this.WriteIniFile("Frame", "RepeatNum", koma.PrtInf.PrintRept.ToString(), fullPath);
                                // IJ-type printers always get ESPCorrection 0 whatever the entry
                                // holds; every other type gets the entry's value.
                                if (getPrinterType(jobInfo.IPAddress) != PrinterType.IJ)
                                {
                                    this.WriteIniFile("Frame", "ESPCorrection", koma.PrtInf.ESPCorrection.ToString(), fullPath);
                                }
                                else
                                {
                                    this.WriteIniFile("Frame", "ESPCorrection", "0", fullPath);
                                }
                                // The key is written only for a non-zero correction, so a missing
                                // PcfmsCorrection in the file means 0.
                                int num3 = this.GetPrintCentCorr((uint)koma.PrtInf.Paper_W, (uint)koma.PrtInf.VirPaper_W, (int)paper_Info.m_FWBAdjustLeft, (int)paper_Info.m_FWBAdjustRight);
                                if (num3 != 0)
                                {
                                    this.WriteIniFile("Frame", "PcfmsCorrection", num3.ToString(), fullPath);
                                }
                                // Up to two back-print text files, one per line; a null path skips
                                // that line. Keys are numbered j + 1, giving BackPrint1/BackPrint2
                                // and BackPrintHex1/BackPrintHex2.
                                string[] strArray2 = new string[] { koma.PrtInf.CvpDataLine1Path, koma.PrtInf.CvpDataLine2Path };
                                string str17 = null;
                                string str18 = "BackPrint";
                                string str19 = "BackPrintHex";
                                for (int j = 0; j < strArray2.Length; j++)
                                {
                                    if (strArray2[j] != null)
                                    {
                                        string str5 = null;
                                        // A .uni file is read as Unicode and never gets a hex
                                        // form. Any other file is read as Shift_JIS, and it also
                                        // gets a hex form when that line's font size flag is 1.
                                        if (Path.GetExtension(strArray2[j]) == ".uni")
                                        {
                                            str17 = LoadFromBinaryFile(strArray2[j], "Unicode");
                                        }
                                        else
                                        {
                                            str17 = LoadFromBinaryFile(strArray2[j], "Shift_JIS");
                                            if (j == 0)
                                            {
                                                if (koma.PrtInf.CvpFontSize1stLine == 1)
                                                {
                                                    str5 = LoadFromBinaryFileHex(strArray2[j], "Shift_JIS");
                                                }
                                            }
                                            else if (koma.PrtInf.CvpFontSize2ndLine == 1)
                                            {
                                                str5 = LoadFromBinaryFileHex(strArray2[j], "Shift_JIS");
                                            }
                                        }
                                        // When a hex form exists, BackPrintN is written empty and
                                        // BackPrintHexN carries the data. The source file is
                                        // deleted only after its text loaded as non-null, so a
                                        // failed load leaves the file in place.
                                        if (str5 != null)
                                        {
                                            this.WriteIniFile("Frame", str19 + (j + 1).ToString(), str5, fullPath);
                                        }
                                        if (str17 != null)
                                        {
                                            if (str5 == null)
                                            {
                                                this.WriteIniFile("Frame", str18 + (j + 1).ToString(), str17, fullPath);
                                                File.Delete(strArray2[j]);
                                            }
                                            else
                                            {
                                                this.WriteIniFile("Frame", str18 + (j + 1).ToString(), "", fullPath);
                                                File.Delete(strArray2[j]);
                                            }
                                        }
                                    }
                                }
                                // BackPrintSize is the same fixed value for every frame.
                                this.WriteIniFile("Frame", "BackPrintSize", "Big", fullPath);
                                // A value of -1 or lower leaves the key out; the same holds for
                                // CvpUnifiedFontSize below.
                                if (koma.PrtInf.CvpNumberOfLines > -1)
                                {
                                    this.WriteIniFile("Frame", "CvpNumberOfLines", koma.PrtInf.CvpNumberOfLines.ToString(), fullPath);
                                }
                                if (koma.PrtInf.CvpUnifiedFontSize > -1)
                                {
                                    this.WriteIniFile("Frame", "CvpUnifiedFontSize", koma.PrtInf.CvpUnifiedFontSize.ToString(), fullPath);
                                }
                                this.WriteIniFile("Frame", "PaperWidthAndSurface", str16, fullPath);
                                // PaperLength is Paper_H in tenths, clamped to the first
                                // resolution entry's min and max, also in tenths. Example: height
                                // 2000, min 890, max 1800 gives 200.0, raised to no less than
                                // 89.0, then cut to 180. The max is applied last, so it wins if
                                // min exceeds max. m_VResol_Info must not be empty.
                                float num4 = ((float)koma.PrtInf.Paper_H) / 10f;
                                float num5 = ((float)koma.PrtInf.paperInfo.m_VResol_Info[0].m_FLengthMin) / 10f;
                                if (num5 > num4)
                                {
                                    num4 = num5;
                                }
                                float num6 = ((float)koma.PrtInf.paperInfo.m_VResol_Info[0].m_FLengthMax) / 10f;
                                if (num6 < num4)
                                {
                                    num4 = num6;
                                }
                                this.WriteIniFile("Frame", "PaperLength", num4.ToString(), fullPath);
                                // Resolution is always written here. For RAW images the width and
                                // height come from PrtInf[0], not from the current entry. Any
                                // exception in this block is logged and the frame goes on being
                                // written.
                                try
                                {
                                    double resolution = koma.PrtInf.Resolution;
                                    this.WriteIniFile("Frame", "Resolution", resolution.ToString(), fullPath);
                                    if (imgExtensionType == RAW_EXT)
                                    {
                                        this.WriteIniFile("Frame", "ImageWidth", OutImage.PrtInf[0].ImageWidth.ToString(), fullPath);
                                        this.WriteIniFile("Frame", "ImageHeight", OutImage.PrtInf[0].ImageHeight.ToString(), fullPath);
                                    }
                                }
                                catch (Exception exception2)
                                {
                                    CCommonLog.outimagelog.LogToMemory(0, string.Format("Exception : messageID == EvtMsg.TIMEOUT_PRICESHEET_ORDER", new object[0]));
                                    CCommonLog.outimagelog.LogToMemory(0, exception2.Message + " : " + exception2.GetType().ToString());
                                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exception2.StackTrace);
                                }
                                // Only Normal and Quality1 are passed through by name; every other
                                // printing method is written as Printer.
                                switch (koma.PrtInf.PrintingMethod)
                                {
                                    case ePrintingMethod.Normal:
                                        this.WriteIniFile("Frame", "PrintQuality", "Normal", fullPath);
                                        break;

                                    case ePrintingMethod.Quality1:
                                        this.WriteIniFile("Frame", "PrintQuality", "Quality1", fullPath);
                                        break;

                                    default:
                                        this.WriteIniFile("Frame", "PrintQuality", "Printer", fullPath);
                                        break;
                                }
                                // The path is built from the image folder, the Order_ID and
                                // Ex_Printer. The setting name and the printer's IN_IpAddr follow
                                // with no separator between them, and a trailing separator ends
                                // it. The key is written only when a setting name is present.
                                if (koma.PrtInf.PrinterSettingExFrame != string.Empty)
                                {
                                    string str10 = string.Concat(new object[] { CCommonConfigXml.getImageFolderPath(), Path.DirectorySeparatorChar, jobInfo.Order_ID, @"\Ex_Printer\", koma.PrtInf.PrinterSettingExFrame, this.MultiPrnInf[jobInfo.IndexPrinter].IN_IpAddr, Path.DirectorySeparatorChar });
                                    this.WriteIniFile("Frame", "PrinterExSettingFrame", str10, fullPath);
                                }
                                if (koma.PrtInf.paperInfo.m_FPaperName != string.Empty)
                                {
                                    this.WriteIniFile("Frame", "PaperName", koma.PrtInf.paperInfo.m_FPaperName, fullPath);
                                }
                                // For Print_No of 20000 or more, CollateFrame is always written.
                                // Below that, duplex printing on a duplex printer also adds
                                // PrintSide=Duplex. Duplex printing on any other printer writes
                                // neither key, and non-duplex jobs write only CollateFrame.
                                if (20000 <= koma.Print_No)
                                {
                                    if (koma.PrtInf.CollateFrame)
                                    {
                                        this.WriteIniFile("Frame", "CollateFrame", "ON", fullPath);
                                    }
                                    else
                                    {
                                        this.WriteIniFile("Frame", "CollateFrame", "OFF", fullPath);
                                    }
                                }
                                else if (jobInfo.IsDuplexPrinting)
                                {
                                    if (jobInfo.IsDuplexPrinter == 1)
                                    {
                                        this.WriteIniFile("Frame", "PrintSide", "Duplex", fullPath);
                                        if (koma.PrtInf.CollateFrame)
                                        {
                                            this.WriteIniFile("Frame", "CollateFrame", "ON", fullPath);
                                        }
                                        else
                                        {
                                            this.WriteIniFile("Frame", "CollateFrame", "OFF", fullPath);
                                        }
                                    }
                                }
                                else if (koma.PrtInf.CollateFrame)
                                {
                                    this.WriteIniFile("Frame", "CollateFrame", "ON", fullPath);
                                }
                                else
                                {
                                    this.WriteIniFile("Frame", "CollateFrame", "OFF", fullPath);
                                }
                                // Handed to ExchangeFolderName only after every key is written, so
                                // the file passed on is complete.
                                this.ExchangeFolderName(fullPath, jobInfo.Job_ID);
                                // Express jobs call changeCmdStartTxtToNhf directly for this job;
                                // all other jobs go through CheckStart with the OUTIMAGE reason.
                                if (!jobInfo.Express)
                                {
                                    if (this.JobInfList.Count > 0)
                                    {
                                        this.CheckStart(eCmdOrderStartReason.OUTIMAGE);
                                    }
                                }
                                else
                                {
                                    this.changeCmdStartTxtToNhf(jobInfo, 1);
                                }
                                // The message ID depends on the Job_ID range. From 55001 to 55100
                                // it is EVENT_MANUAL_TEST_PRINT, but only when Print_No is 40000
                                // or more. From 55101 to 60000 it is EVENT_3AF2. Anything else,
                                // such as Job_ID 55050 with Print_No 100, gets
                                // EVENT_COMPLETE_NF_COPY.
                                EventMessageCompletePrint item = new EventMessageCompletePrint();
                                item.OutInfo = new T_OUTINFO[1];
                                item.OutInfo[0].Print_No = (int)koma.Print_No;
                                item.Job_ID = OutImage.Job_ID;
                                item.Order_ID = OutImage.Order_ID;
                                item.Order_No_Disp = OutImage.Order_No_Disp;
                                if (((OutImage.Job_ID >= 55001) && (OutImage.Job_ID <= 55100)) && (koma.Print_No >= 40000))
                                {
                                    item.MessageID = EvtMsg.EVENT_MANUAL_TEST_PRINT;
                                }
                                else if ((OutImage.Job_ID >= 55101) && (OutImage.Job_ID <= 60000))
                                {
                                    item.MessageID = EvtMsg.EVENT_3AF2;
                                    if (item.Order_ID == null)
                                    {
                                        CCommonLog.outimagelog.LogToMemory(3, "OrderID == null");
                                    }
                                }
                                else
                                {
                                    item.MessageID = EvtMsg.EVENT_COMPLETE_NF_COPY;
                                }
                                // The frame is added before its event is queued. KomaInfList.Count
                                // later sets the prefix number in MoveImageToNHFFolder and decides
                                // the zero-frame branch of EndJobMsg.
                                jobInfo.KomaInfList.Add(koma);
                                this.m_queBuffer.EnqueueEvent(item);
                            }
                        }
                    }
                    // The fallback event uses the first entry's Print_No and the same Job_ID range
                    // rules as the per-frame event. It is queued once, however many frames were
                    // skipped.
                    if (!flag)
                    {
                        EventMessageCompletePrint print2 = new EventMessageCompletePrint();
                        print2.OutInfo = new T_OUTINFO[1];
                        print2.OutInfo[0].Print_No = OutImage.PrtInf[0].Print_No;
                        print2.Job_ID = OutImage.Job_ID;
                        print2.Order_ID = OutImage.Order_ID;
                        print2.Order_No_Disp = OutImage.Order_No_Disp;
                        if (((OutImage.Job_ID >= 55001) && (OutImage.Job_ID <= 55100)) && (OutImage.PrtInf[0].Print_No >= 40000))
                        {
                            print2.MessageID = EvtMsg.EVENT_MANUAL_TEST_PRINT;
                        }
                        else if ((OutImage.Job_ID >= 55101) && (OutImage.Job_ID <= 60000))
                        {
                            print2.MessageID = EvtMsg.EVENT_3AF2;
                            if (print2.Order_ID == null)
                            {
                                CCommonLog.outimagelog.LogToMemory(3, "OrderID == null");
                            }
                        }
                        else
                        {
                            print2.MessageID = EvtMsg.EVENT_COMPLETE_NF_COPY;
                        }
                        this.m_queBuffer.EnqueueEvent(print2);
                    }
                    // The offline attention is shown at most once per job, because
                    // isPrinterOfflineErrAttn stays set. The printer state is read under the
                    // MultiPrnInf lock.
                    if (!jobInfo.isPrinterOfflineErrAttn)
                    {
                        lock (this.MultiPrnInf)
                        {
                            if (this.MultiPrnInf[jobInfo.IndexPrinter].prnState == PrinterState.PSE_OFFLINE)
                            {
                                CtrlCommon.DispErrorAttention(10006, 0);
                                jobInfo.isPrinterOfflineErrAttn = true;
                            }
                        }
                    }
                    // Attention 10037 is checked once per pair of printer IP and Order_ID. The
                    // pair is registered before the printer state is tested, so a later call for
                    // the same pair is skipped even when the state was fine this time.
                    lock (commonGlobal.ErrAttn10037LockObject)
                    {
                        ERRATTN10037RESULT result;
                        result.strIP = this.MultiPrnInf[jobInfo.IndexPrinter].IN_IpAddr;
                        result.strOrderID = jobInfo.Order_ID;
                        if (!CtrlCommon.IsRegisteredErrAttn10037Result(result))
                        {
                            commonGlobal.ErrAttn10037SemaphoreResult.Add(result);
                            if (CtrlCommon.IsDispError10037(this.MultiPrnInf[jobInfo.IndexPrinter].prnState))
                            {
                                CCommonLog.outimagelog.LogToMemory(2, "Occure Error10037");
                                CCommonLog.outimagelog.FileOut();
                                commonGlobal.ErrAttn10037SemaphoeDispFlg = true;
                                CtrlCommon.DispErrorAttention(10037, 0, out commonGlobal.ErrAttn10037XMLFile);
                            }
                        }
                    }
                    // Returning here means the delete-order event below is sent only for a Job_ID
                    // that was not found.
                    return;
                }
                // An unknown job is reported by Order_ID so it can be removed from in-process
                // orders.
                EventMessageOrderID id = new EventMessageOrderID();
                id.MessageID = EvtMsg.EVENT_DELETE_IN_PROCESS_ORDER;
                id.Order_ID = OutImage.Order_ID;
                this.m_queBuffer.EnqueueEvent(id);
            }
        }

        /// <summary>
        /// Picks a PaperWidthAndSurface name by walking PCPaperList in order, pairing entry i with
        /// PaperA + i. The first entry with an equal width wins. When paperName is null or empty,
        /// that entry also needs surface -1 or an equal surface, and the match is logged as a
        /// warning. Otherwise only an equal paperName counts, and surface is ignored. With no match
        /// it returns PaperA. Example: a match at the third entry returns the name of PaperA + 2.
        /// feed and Paper_H are used only in the warning log.
        /// </summary>
        private string SetPaperAndSurface
            (
            uint Paper_W,
            int surface,
            JOB_INFO JobInf,
            string paperName,
            int feed,
            uint Paper_H
            )
        {
            int count = JobInf.PCPaperList.Count;
            PaperWidthAndSurface paperA = PaperWidthAndSurface.PaperA;
            for (int i = 0; i < count; i++)
            {
                // result keeps the current value while paperA moves on one step. If the list is
                // longer than the enum, the cast gives an undefined value, whose ToString is just
                // its number.
                PaperWidthAndSurface pwandSurface2 = paperA;
                paperA = (PaperWidthAndSurface)((int)(pwandSurface2 + 1));
                PaperWidthAndSurface result = pwandSurface2;

                if (Paper_W == JobInf.PCPaperList[i].width)
                {
                    if(paperName == null || paperName == string.Empty)
                    {
                        if(surface == -1 || surface == JobInf.PCPaperList[i].surface)
                        {
                            string warnString = $"SetPaperAndSurface()  ペーパー名称無し {result.ToString()}, PaperWidth : {Paper_W}, Surface : {surface}, Feed : {feed}, PaperHeight : {Paper_H}";
                            CCommonLog.outimagelog.LogToMemory(3, warnString);

                            return result.ToString();
                        }
                    }
                    else
                    {
                        if (paperName == JobInf.PCPaperList[i].paperName)
                        {
                            return result.ToString();
                        }
                    }
                }
            }

            return PaperWidthAndSurface.PaperA.ToString();
        }

        /// <summary>
        /// Moves the image into the job's sub folder and updates the caller's file name and
        /// KomaInf's OutImagePath through ref. If the name is already taken there, it gets a prefix
        /// of the recorded frame count plus one. Example: with 3 frames recorded, img.jpg becomes
        /// 0004_img.jpg. Any file already holding the final name is deleted before the move.
        /// </summary>
        private void MoveImageToNHFFolder
            (
            T_OUT_IMAGE OutImage,
            JOB_INFO JobInf,
            ref KOMA_INFO KomaInf,
            string ImgfilePath,
            ref string ImgfileName
            )
        {
            int num = 0;
            if (File.Exists(JobInf.subFolderPath + Path.DirectorySeparatorChar + ImgfileName))
            {
                ImgfileName = string.Format("{0:0000}", JobInf.KomaInfList.Count + 1) + "_" + ImgfileName;
            }
            while (true)
            {
                try
                {
                    // A failed attempt is logged and retried after 500 ms. On the 11th failure the
                    // order is looked up in deleteOrderIDs: a listed order returns quietly without
                    // moving the image, and any other rethrows out of OutImageData.
                    if (File.Exists(JobInf.subFolderPath + Path.DirectorySeparatorChar + ImgfileName))
                    {
                        File.Delete(JobInf.subFolderPath + Path.DirectorySeparatorChar + ImgfileName);
                    }
                    File.Move(ImgfilePath, JobInf.subFolderPath + Path.DirectorySeparatorChar + ImgfileName);
                    // OutImagePath is changed only after a successful move, so on the quiet return
                    // it still points to the source.
                    KomaInf.PrtInf.OutImagePath = Path.GetFullPath(JobInf.subFolderPath + Path.DirectorySeparatorChar + ImgfileName);
                    break;
                }
                catch (Exception exception)
                {
                    num++;
                    if (num > 10)
                    {
                        bool flag = false;
                        // Taken on the same JobInfList object as OutImageData, so deleteOrderIDs
                        // is read consistently with other holders of that lock.
                        lock (this.JobInfList)
                        {
                            for (int i = 0; i < this.deleteOrderIDs.Count; i++)
                            {
                                CCommonLog.outimagelog.LogToMemory(3, string.Format("deleteOrderIDs[{0}] = {1}", (int)i, this.deleteOrderIDs[i]));
                                if (this.deleteOrderIDs[i] == OutImage.Order_ID)
                                {
                                    CCommonLog.outimagelog.LogToMemory(3, string.Format("OutImage.Order_ID : {0}", OutImage.Order_ID));
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        if (!flag)
                        {
                            throw;
                        }
                        return;
                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(0, string.Concat(new object[] { "OutImageData(NHF Copy) : ", num, " : ", JobInf.subFolderPath, Path.DirectorySeparatorChar, ImgfileName, " : ", exception.Message, " : ", exception.GetType().ToString() }));
                        Thread.Sleep(500);
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Maps the extension, in any letter case, to the ImageFormat value: .jpg, .jpe and .jpeg
        /// give Jpeg, .bmp gives Bmp, .tif and .tiff give Tiff, and .raw gives RAW_EXT. Any other
        /// extension, no extension, or an exception from GetExtension gives an empty string;
        /// exceptions are logged.
        /// </summary>
        private string jugeExtension(string ImgfileName)
        {
            string str = string.Empty;
            try
            {
                string extension = Path.GetExtension(ImgfileName).ToUpper();
                if ((extension == ".JPG") || (extension == ".JPE") || (extension == ".JPEG"))
                {
                    str = "Jpeg";
                }
                else if (extension == ".BMP")
                {
                    str = "Bmp";
                }
                else if ((extension == ".TIFF") || (extension == ".TIF"))
                {
                    str = "Tiff";
                }
                else if (extension == ".RAW")
                {
                    str = RAW_EXT;
                }
            }
            catch (Exception exception)
            {
                CCommonLog.outimagelog.LogToMemory(0, "jugeExtension() Exception : " + exception.Message + " : " + exception.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exception.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            return str;
        }

        /// <summary>
        /// When real and virtual widths differ, the result is the right adjustment plus half the
        /// difference. Example: real 1520, virtual 1500, right 4 gives 4 + 10 = 14. In the default
        /// unchecked context a smaller real width wraps in uint and then turns negative in the int
        /// cast, so 1000 against 1020 adds -10. Equal widths give (right - left) / 2, cut toward
        /// zero: right 1, left 4 gives -1.
        /// </summary>
        private int GetPrintCentCorr(uint RealHaba, uint VirHaba, int WBHosei_L, int WBHosei_R)
        {
            int num = 0;
            if (RealHaba != VirHaba)
            {
                num += WBHosei_R;
                num += (int)(RealHaba - VirHaba) / 2;
                return num;
            }
            return (WBHosei_R - WBHosei_L) / 2;
        }

        /// <summary>
        /// Runs under the JobInfList lock, like OutImageData, so no new frame file appears during
        /// renumbering. An unknown Job_ID makes GetJobInfList return null. The dereference that
        /// follows then throws, and the outer catch logs it, so nothing is sent or written.
        /// </summary>
        public void EndJobMsg(T_END_JOB EndJob)
        {
            lock (this.JobInfList)
            {
                try
                {
                    JOB_INFO jobInfList = this.GetJobInfList(EndJob.Job_ID);
                    // With no frames recorded, the only step is the 0xA006 reply with status 0. It
                    // is sent to Dev4Ips for the job's printer index, and no cmd_order_end.txt is
                    // created.
                    if (jobInfList.KomaInfList.Count == 0)
                    {
                        CCommonLog.outimagelog.LogToMemory(2, string.Format("[PRINTER     ][{0}]KomaInfList.Count = 0のため、0xA006を送信する", jobInfList.Job_ID));
                        uint indexPrinter = (uint)this.GetJobInfList(jobInfList.Job_ID).IndexPrinter;
                        NQA2XML_A006 nqa2_a = new NQA2XML_A006();
                        nqa2_a.m_VIPC_Header_NQA.Add(new IPC_Header_NQA());
                        nqa2_a.m_VIPC_Header_NQA[0].m_VMessageID.Add("0xA006");
                        nqa2_a.m_VIPC_Header_NQA[0].m_VVersion.Add("1.0");
                        nqa2_a.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Add(new Source_Info_NQA());
                        nqa2_a.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To.Add(this.Dev4Ips);
                        nqa2_a.m_FIPC_Body_A006.m_FJobID = jobInfList.Job_ID.ToString();
                        nqa2_a.m_FIPC_Body_A006.m_FStatus = 0;
                        byte[] buffer2 = null;
                        // The message structure is turned into bytes in buffer2 before
                        // sendIpcToPOM sends it.
                        XmlAccess.XMLStruct2Mem<NQA2XML_A006>(nqa2_a, out buffer2);
                        this.sendIpcToPOM(this.Dev4Ips, buffer2, indexPrinter, 0xA006);
                    }
                    else
                    {
                        DirectoryInfo info = null;
                        FileInfo[] infoArray = null;
                        int[] numArray = null;
                        string[] strArray = null;
                        string[] strArray2 = null;
                        string[] strArray3 = null;
                        string path = "";
                        info = new DirectoryInfo(jobInfList.subFolderPath);
                        // The frame number is read from the four characters after the
                        // ten-character cmd_frame_ prefix. A name without digits there throws
                        // FormatException, which leaves the renumbering and cmd_order_end.txt
                        // undone.
                        infoArray = info.GetFiles("cmd_frame_*.*");
                        if (infoArray.Length > 0)
                        {
                            numArray = new int[infoArray.Length];
                            strArray = new string[infoArray.Length];
                            strArray2 = new string[infoArray.Length];
                            strArray3 = new string[infoArray.Length];
                            for (int i = 0; i < infoArray.Length; i++)
                            {
                                numArray[i] = int.Parse(infoArray[i].Name.Substring(10, 4));
                                strArray[i] = infoArray[i].FullName;
                                strArray2[i] = infoArray[i].DirectoryName;
                                strArray3[i] = infoArray[i].Extension;
                            }
                            // Bubble sort by frame number. The path, folder and extension arrays
                            // are swapped along with it, so index k still refers to the same file.
                            if (infoArray.Length > 1)
                            {
                                for (int j = infoArray.Length - 2; j >= 0; j--)
                                {
                                    for (int k = 0; k <= j; k++)
                                    {
                                        if (numArray[k] > numArray[k + 1])
                                        {
                                            int num5 = numArray[k];
                                            numArray[k] = numArray[k + 1];
                                            numArray[k + 1] = num5;
                                            path = strArray[k];
                                            strArray[k] = strArray[k + 1];
                                            strArray[k + 1] = path;
                                            path = strArray2[k];
                                            strArray2[k] = strArray2[k + 1];
                                            strArray2[k + 1] = path;
                                            path = strArray3[k];
                                            strArray3[k] = strArray3[k + 1];
                                            strArray3[k + 1] = path;
                                        }
                                    }
                                }
                            }
                            // After sorting, the file at position m should carry number m + 1. A
                            // .nhf or .txt file whose number does not match is moved to
                            // cmd_frame_(m+1).nhf. Example: numbers 1, 2, 5 make the third file
                            // cmd_frame_0003.nhf. Files already in place keep their own extension,
                            // and a failed move is logged and skipped.
                            for (int m = 0; m < infoArray.Length; m++)
                            {
                                if (m != (numArray[m] - 1))
                                {
                                    if ((strArray3[m].ToLower() == ".nhf") || (strArray3[m].ToLower() == ".txt"))
                                    {
                                        string destFileName = strArray2[m] + @"\cmd_frame_" + string.Format("{0:0000}", (int)(m + 1)) + ".nhf";
                                        try
                                        {
                                            File.Move(strArray[m], destFileName);
                                        }
                                        catch (Exception exception)
                                        {
                                            CCommonLog.outimagelog.LogToMemory(0, "EndJobMsg()_2 : " + exception.Message + " : " + exception.GetType().ToString());
                                            CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exception.StackTrace);
                                            CCommonLog.outimagelog.FileOut();
                                        }
                                    }
                                }
                            }
                        }
                        // The empty end marker is created only after renumbering and goes through
                        // ExchangeFolderName, the same as frame files.
                        string str3 = jobInfList.subFolderPath + Path.DirectorySeparatorChar + "cmd_order_end.txt";
                        Stream stream = File.Create(str3);
                        stream.Close();
                        this.ExchangeFolderName(str3, jobInfList.Job_ID);
                        // Count - (Count / 2) * 2 is the remainder of Count divided by 2. For
                        // example, 5 frames give 5 - 4 = 1, which shows the warning in system
                        // check mode for duplex printing on a duplex printer. MessageBox.Show
                        // blocks this thread until closed, while the JobInfList lock is held.
                        if (((CRegAcc.GetSystemCheckMode && jobInfList.IsDuplexPrinting) && (jobInfList.IsDuplexPrinter == 1)) && ((jobInfList.KomaInfList.Count - ((jobInfList.KomaInfList.Count / 2) * 2)) != 0))
                        {
                            MessageBox.Show("両面プリンターに出力したコマ数が奇数です", "システムチェックモード[メインC-005]", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                catch (Exception exception2)
                {
                    CCommonLog.outimagelog.LogToMemory(0, string.Format("EndJobMsg() Exception : {0} : {1}", exception2.Message, exception2.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, exception2.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                }
            }
        }

        /// <summary>
        /// Linear search returning the first job with an equal Job_ID, or null after logging. It
        /// takes no lock itself; OutImageData and EndJobMsg call it while holding the JobInfList
        /// lock.
        /// </summary>
        public JOB_INFO GetJobInfList(uint JobID)
        {
            for (int i = 0; i < this.JobInfList.Count; i++)
            {
                if (this.JobInfList[i].Job_ID == JobID)
                {
                    return this.JobInfList[i];
                }
            }
            CCommonLog.outimagelog.LogToMemory(3, "[PRINTER     ][" + JobID.ToString() + "]GetJobInfList() JobID無効");
            return null;
        }
    }
}
