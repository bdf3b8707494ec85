/*
 * Stand-in for the system's input controller, the program where orders are taken in (customers' media,
 * kiosks) and handed to the ZENROTIX controller as NHF+ order folders in its hot folder. The controller
 * starts it (registry InputController\InstallInfo InstallPath) and waits for its start answer 0x2001, an
 * NPXML whose Result is OK (016 WholeStateMachine.Analysis2001).
 * Hot folder: found as 018 ObserveFolder finds it: the keeping drive of Config.xml (registry InstallInfo
 * SettingPath; System_Data_Setting/Operator_Selections/Order_Control/Img_Keeping_Drive) with the install
 * path (InstallInfo InstallPath) and \NHF_Plus, through 018 KeepingDrive. The start answer is NG with the
 * reason when it cannot be found or made.
 * Orders: the media are the folders in the directory named by the environment variable
 * ZENROTIX_INPUT_MEDIA (a customer's card: its image files, .jpg .jpeg .tif .tiff .png .bmp, and an
 * optional order.ini). order.ini, section [Order]: PrintChNo (print channel, default 1), Rept (prints of each
 * image, default the channel's OutPrintCount, else 1), PrintSize (0 C, 1 P, 2 H, default 0), Customer,
 * TestPrint (the numbers of the frames, comma-separated, that the judge operator prints as test prints: the
 * frame's ProcReq is "TestPrint", which the PRM stand-in acts on), Media (the media publisher's service the
 * order is written to, once; without it the order has no media output; its order label is the print channel's
 * label index, Output_Media_Setting LabelIndexSw), and
 * OrderNumber: a POS order number, asked for with 0x2351 (the controller answers 0x3251, from the POS
 * connector); its channel, print count and customer name then replace those of the file, and an answer
 * other than 0 (OK) refuses the order. The print channel's settings come from Normal_PCH.xml in
 * <BackupPath>\Settings (registry InstallInfo BackupPath); each order carries the settings in force (the
 * Config.xml the hot folder is found from). Each order is written as the watcher reads it:
 * <Order_ID>.i\Command_order.XML, then one frame folder <piece>_<frame>.r per image with the image and its
 * Command_Frame.xml, then Complete.xml. A frame folder holds the image, its full-scan image (a copy, <name>_F)
 * and its thumbnail (<name>_T.jpg, JPEG of at most 160 pixels a side), named with their sizes in the frame's
 * Original_Image_Source (the thumbnail's also as its work-image PJP size); its Input_Media_Type is a media card
 * (no film attribute) named, as Config.xml's Input_Media_Name names a medium, by a message ID (Input_Media_CHSID_Name):
 * 6613, the medium of folders of image files (FolderList's folder input; 016 names a drive input so too); its judge
 * mode 3 (each frame judged on the judge program, PRM). A channel with index printing on (Index_Print_Setting
 * OutIndexSw 1) gives the piece and each frame the Index_Info of its media-card index (Index_Media), launched,
 * OutIndexCount times. A taken media folder is renamed *.done, a refused one *.err.
 * Requests: 0x3252 (an order set at the POS) is answered 0x2352, Result 0 when its print channel exists,
 * else 1; 0x3230 (workgroup sub-order) is logged: the orders here have no sub-orders.
 * The program ends once the controller is gone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.NHFplus;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.InputController
{
    public static class Program
    {
        static readonly string[] IMAGE_EXTENSIONS = { ".jpg", ".jpeg", ".tif", ".tiff", ".png", ".bmp" };
        const int THUMBNAIL_SIZE = 160;
        // The pieces are judged frame by frame on the judge program (PRM): judge mode 3 (EDIT).
        const uint JUDGE_MODE = 3;
        // The media's name: message 6613 (MSG_ENGLISH.ini), the medium of folders of image files.
        const uint MEDIA_NAME = 6613;

        static string s_root;
        static CONFIGXML s_config;
        static readonly object s_lock = new object();
        static IPC_Body_3251 s_answer3251;

        public static int Main(string[] args)
        {
            Peer.Role = "InputController";
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x3230] = OnSubOrder;
            handlers[0x3251] = OnOrderInfo;
            handlers[0x3252] = OnOrderSet;
            if (!Peer.Serve(Peer.IpcName("InputController"), handlers))
            {
                return 1;
            }

            string reason;
            s_root = HotFolder(out reason);
            Peer.Log(s_root != null ? "hot folder " + s_root : "no hot folder: " + reason);
            Peer.Send(Peer.Controller, 0x2001, Peer.Npxml("02001", s_root != null ? "OK" : "NG", reason), null);

            string media = Environment.GetEnvironmentVariable("ZENROTIX_INPUT_MEDIA");
            if (s_root != null && !string.IsNullOrEmpty(media))
            {
                Thread intake = new Thread(delegate () { Intake(media); });
                intake.IsBackground = true;
                intake.Start();
            }
            else
            {
                Peer.Log("no intake: " + (s_root == null ? "no hot folder" : "ZENROTIX_INPUT_MEDIA is not set"));
            }
            Peer.RunWhileController();
            return 0;
        }

        /// <summary>The hot folder as 018 ObserveFolder computes it, created when missing; null with the reason when not possible.</summary>
        static string HotFolder(out string reason)
        {
            reason = string.Empty;
            try
            {
                CONFIGXML config = Peer.ReadFile<CONFIGXML>(Path.Combine(Peer.RegValue("InstallInfo", "SettingPath"), "Config.xml"));
                s_config = config;
                List<string> drives = config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive;
                if (drives.Count == 0)
                {
                    reason = "Config.xml names no Img_Keeping_Drive";
                    return null;
                }
                string installPath = Peer.RegValue("InstallInfo", "InstallPath");
                string root = KeepingDrive.PathOn(drives[0].ToUpper(), installPath.Length > 0 ? installPath + "\\NHF_Plus" : "\\talnoVex\\NHF_Plus");
                Directory.CreateDirectory(root);
                return root;
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                return null;
            }
        }

        static void Intake(string media)
        {
            while (true)
            {
                try
                {
                    List<string> folders = new List<string>(Directory.GetDirectories(media));
                    folders.Sort(StringComparer.Ordinal);
                    foreach (string folder in folders)
                    {
                        if (!folder.EndsWith(".done") && !folder.EndsWith(".err"))
                        {
                            string refusal = TakeOrder(folder);
                            Peer.Log(Path.GetFileName(folder) + (refusal == null ? " taken" : " refused: " + refusal));
                            Directory.Move(folder, folder + (refusal == null ? ".done" : ".err"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Peer.Log("intake: " + ex.Message);
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>Writes the order of one media folder into the hot folder; the reason when it is refused.</summary>
        static string TakeOrder(string folder)
        {
            List<string> images = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Array.IndexOf(IMAGE_EXTENSIONS, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                {
                    images.Add(file);
                }
            }
            images.Sort(StringComparer.Ordinal);
            if (images.Count == 0)
            {
                return "no image files";
            }
            Dictionary<string, string> ini = ReadIni(Path.Combine(folder, "order.ini"));
            uint printCh = Number(ini, "PrintChNo", 1);
            uint printSize = Number(ini, "PrintSize", 0);
            uint rept = Number(ini, "Rept", 0);
            string customer;
            ini.TryGetValue("Customer", out customer);
            string testPrints;
            ini.TryGetValue("TestPrint", out testPrints);
            string media;
            ini.TryGetValue("Media", out media);

            if (ini.ContainsKey("OrderNumber"))
            {
                IPC_Body_3251 info = AskOrder(Number(ini, "OrderNumber", 0));
                if (info == null)
                {
                    return "no answer to order number " + ini["OrderNumber"];
                }
                if (info.m_FResult != 0)
                {
                    return "order number " + info.m_FOrder_Number + " refused, result " + info.m_FResult;
                }
                printCh = info.m_FPrint_Channel_Number;
                rept = info.m_FPrint_Counts > 0 ? info.m_FPrint_Counts : rept;
                string name = (string.Join(" ", info.m_VCustomer_First_Name) + " " + string.Join(" ", info.m_VCustomer_Last_Name)).Trim();
                customer = name.Length > 0 ? name : customer;
            }

            PrintCH_Settings channel = Channel(printCh);
            if (channel == null)
            {
                return "print channel " + printCh + " is not in " + PchFile();
            }
            if (rept == 0)
            {
                rept = channel.m_FPrint_Setting.m_FOutPrintCount > 0 ? channel.m_FPrint_Setting.m_FOutPrintCount : 1;
            }
            WriteOrder(Path.GetFileName(folder), images, channel, rept, printSize, customer, testPrints, media);
            return null;
        }

        static void WriteOrder(string orderNoDisp, List<string> images, PrintCH_Settings channel, uint rept, uint printSize, string customer, string testPrints, string media)
        {
            string orderId = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            string orderFolder = Path.Combine(s_root, orderId + ".i");
            Directory.CreateDirectory(orderFolder);

            NHF_Plus_Order_Info order = new NHF_Plus_Order_Info();
            order.m_FOrder_ID = orderId;
            order.m_FOrder_No_Disp = orderNoDisp;
            order.m_VSrc_Host_Name.Add(Environment.MachineName);
            order.m_VReOrder_Count.Add(0);
            order.m_VAccept_Time.Add(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            order.m_VOrder_Operation.Add(0);
            order.m_VOrder_Memory.Add(0);
            order.m_VOrder_Register_Kind.Add(0);
            order.m_VPrintCH_Settings.Add(channel);
            order.m_VCONFIGXML.Add(s_config);
            if (!string.IsNullOrEmpty(customer))
            {
                Customer_Info customerInfo = new Customer_Info();
                customerInfo.m_FName = customer;
                order.m_VCustomer_Info.Add(customerInfo);
            }
            Piece_Info piece = new Piece_Info();
            piece.m_FPiece_ID = 1;
            piece.m_FFrame_Amount = (uint)images.Count;
            piece.m_FJudgeMode = JUDGE_MODE;
            order.m_VPiece_Info.Add(piece);
            Index_Print_Setting indexSetting = channel.m_FIndex_Print_Setting;
            Index_Info index = null;
            if (indexSetting.m_FOutIndexSw == 1)
            {
                // The channel prints an index of the piece (a media card's index layout and paper), its count of
                // times; the piece's frames carry it too.
                index = new Index_Info();
                index.m_FOutIndexSw = 1;
                index.m_VIndexLaunch.Add(1);
                index.m_VIndexRept.Add(indexSetting.m_FOutIndexCount > 0 ? indexSetting.m_FOutIndexCount : 1);
                index.m_VIndex_Name.AddRange(indexSetting.m_FIndex_Media.m_VIndex_Name);
                index.m_VIndex_ID.Add(indexSetting.m_FIndex_Media.m_FIndex_ID);
                index.m_VPaper_Type_No.Add(indexSetting.m_FIndex_Media.m_FPaper_Type_No);
                piece.m_VIndex_Info.Add(index);
            }
            // Its media output: to the publisher's service named by Media, once, none written yet, launched
            // automatically (1, 016 orderStruct OutMediaLaunch); none without. The order label of a media output (the
            // label index of the media) is the channel's: Output_Media_Setting LabelIndexSw, LabelIndexCount times, on
            // its paper.
            MediaOut_Info mediaOut = new MediaOut_Info();
            if (!string.IsNullOrEmpty(media))
            {
                mediaOut.m_FOutMediaSw = 1;
                mediaOut.m_VOutMediaServiceName.Add(media);
                mediaOut.m_VOutMediaRept.Add(1);
                mediaOut.m_VOutMediaReptDone.Add(0);
                mediaOut.m_VOutMeidaLaunch.Add(1);
            }
            Label_Info label = new Label_Info();
            label.m_FOutLabelSw = mediaOut.m_FOutMediaSw == 1 ? channel.m_FOutput_Media_Setting.m_FLabelIndexSw : 0;
            label.m_VOutLabelRept.Add(label.m_FOutLabelSw == 1 ? channel.m_FOutput_Media_Setting.m_FLabelIndexCount : 0);
            label.m_VOutLabelReptDone.Add(0);
            label.m_VPaper_Type_No.Add(channel.m_FOutput_Media_Setting.m_FPaper_Type_No);
            mediaOut.m_VLabel_Info.Add(label);
            order.m_VMediaOut_Info.Add(mediaOut);
            WriteXml(order, Path.Combine(orderFolder, "Command_order.XML"));

            for (int i = 0; i < images.Count; i++)
            {
                string frameName = string.Format("{0:D3}_{1:D4}", 1, i + 1);
                string work = Path.Combine(orderFolder, frameName + ".w");
                string imageName = Path.GetFileName(images[i]);
                string fullScanName = Path.GetFileNameWithoutExtension(imageName) + "_F" + Path.GetExtension(imageName);
                string thumbnailName = Path.GetFileNameWithoutExtension(imageName) + "_T.jpg";
                Directory.CreateDirectory(work);
                File.Copy(images[i], Path.Combine(work, imageName), true);
                File.Copy(images[i], Path.Combine(work, fullScanName), true);
                Size full, thumbnail;
                WriteThumbnail(images[i], Path.Combine(work, thumbnailName), out full, out thumbnail);

                NHF_Plus_Piece_Info frame = new NHF_Plus_Piece_Info();
                frame.m_FOrder_ID = orderId;
                frame.m_FOrder_No_Disp = orderNoDisp;
                frame.m_FPiece_ID = 1;
                frame.m_FFrame_Amount = (uint)images.Count;
                Input_Media_Type mediaType = new Input_Media_Type();
                mediaType.m_VInput_Media_CHSID_Name.Add(MEDIA_NAME);
                frame.m_VInput_Media_Type.Add(mediaType);
                frame.m_FJudgeMode = JUDGE_MODE;
                Frame_Info frameInfo = new Frame_Info();
                frameInfo.m_FFrame_No = (uint)(i + 1);
                frameInfo.m_VFrame_No_InOrder.Add((uint)(i + 1));
                frameInfo.m_FFullScanImage = 1;
                frameInfo.m_FThumbnailImage = 1;
                if (testPrints != null && Array.IndexOf(testPrints.Replace(" ", string.Empty).Split(','), (i + 1).ToString()) >= 0)
                {
                    frameInfo.m_FProcReq = "TestPrint";
                }
                string frameFolder = Path.Combine(orderFolder, frameName + ".r");
                Original_Image_Source source = frameInfo.m_FOriginal_Image_Source;
                source.m_FFile_Path = Path.GetFullPath(Path.Combine(frameFolder, imageName));
                source.m_FFile_Name = imageName;
                source.m_VFullScan_Image_Path.Add(Path.GetFullPath(Path.Combine(frameFolder, fullScanName)));
                source.m_VFullScan_Image_Size_W.Add((uint)full.Width);
                source.m_VFullScan_Image_Size_H.Add((uint)full.Height);
                source.m_VDataBit.Add(0);
                source.m_VThumbnail_Image_Path.Add(Path.GetFullPath(Path.Combine(frameFolder, thumbnailName)));
                source.m_VThumbnail_Image_Size_W.Add((uint)thumbnail.Width);
                source.m_VThumbnail_Image_Size_H.Add((uint)thumbnail.Height);
                // The thumbnail is the frame's work (PJP) image.
                source.m_VPJP_Size_L.Add((uint)thumbnail.Width);
                source.m_VPJP_Size_H.Add((uint)thumbnail.Height);
                Gui_Info gui = new Gui_Info();
                gui.m_Vrept.Add(rept);
                gui.m_Vprintsize.Add(printSize);
                frameInfo.m_VGui_Info.Add(gui);
                frame.m_VFrame_Info.Add(frameInfo);
                if (index != null)
                {
                    frame.m_VIndex_Info.Add(index);
                }
                Peer.WriteFile(frame, Path.Combine(work, "Command_Frame.xml"));
                Directory.Move(work, Path.Combine(orderFolder, frameName + ".r"));
            }

            NHF_Plus_Complete complete = new NHF_Plus_Complete();
            complete.m_FVersion = 1;
            WriteXml(complete, Path.Combine(orderFolder, "Complete.xml"));
            Peer.Log("order " + orderId + " (" + orderNoDisp + "): " + images.Count + " frame(s) x" + rept + ", channel " + channel.m_FPrintChNo);
        }

        /// <summary>Writes the thumbnail of an image (JPEG, at most THUMBNAIL_SIZE pixels a side); gives both sizes.</summary>
        static void WriteThumbnail(string image, string path, out Size full, out Size thumbnail)
        {
            using (Image source = Image.FromFile(image))
            {
                full = source.Size;
                double scale = Math.Min(1.0, (double)THUMBNAIL_SIZE / Math.Max(full.Width, full.Height));
                thumbnail = new Size(Math.Max(1, (int)(full.Width * scale)), Math.Max(1, (int)(full.Height * scale)));
                using (Bitmap small = new Bitmap(source, thumbnail))
                {
                    small.Save(path, ImageFormat.Jpeg);
                }
            }
        }

        /// <summary>Writes a file under another name first, so the watcher sees it only when it is whole.</summary>
        static void WriteXml<T>(T value, string path)
        {
            Peer.WriteFile(value, path + ".tmp");
            File.Move(path + ".tmp", path);
        }

        /// <summary>Asks the controller for a POS order (0x2351) and waits up to 35 s for its 0x3251.</summary>
        static IPC_Body_3251 AskOrder(uint orderNumber)
        {
            lock (s_lock)
            {
                s_answer3251 = null;
            }
            IPC_2351 ask = new IPC_2351();
            ask.m_FIPC_Header.m_FMessageID = "0x2351";
            ask.m_FIPC_Body_2351.m_FOrder_Number = orderNumber;
            ask.m_FIPC_Body_2351.m_FRequest = 0;
            Peer.SendToController(0x2351, ask);
            for (int i = 0; i < 350; i++)
            {
                lock (s_lock)
                {
                    if (s_answer3251 != null && s_answer3251.m_FOrder_Number == orderNumber)
                    {
                        return s_answer3251;
                    }
                }
                Thread.Sleep(100);
            }
            return null;
        }

        static int OnOrderInfo(object obj)
        {
            IPC_Body_3251 body = Peer.Read<IPC_3251>(obj).m_FIPC_Body_3251;
            Peer.Log("order info " + body.m_FOrder_Number + ": result " + body.m_FResult + ", channel " + body.m_FPrint_Channel_Number);
            lock (s_lock)
            {
                s_answer3251 = body;
            }
            return 1;
        }

        static int OnOrderSet(object obj)
        {
            IPC_Body_3252 body = Peer.Read<IPC_3252>(obj).m_FIPC_Body_3252;
            IPC_2352 answer = new IPC_2352();
            answer.m_FIPC_Header.m_FMessageID = "0x2352";
            answer.m_FIPC_Body_2352.m_FOrder_Number = body.m_FOrder_Number;
            answer.m_FIPC_Body_2352.m_FResult = Channel(body.m_FPrint_Channel_Number) != null ? 0u : 1u;
            Peer.Log("order set " + body.m_FOrder_Number + ", channel " + body.m_FPrint_Channel_Number + ": result " + answer.m_FIPC_Body_2352.m_FResult);
            Peer.SendToController(0x2352, answer);
            return 1;
        }

        static int OnSubOrder(object obj)
        {
            IPC_Body_3230 body = Peer.Read<IPC_3230>(obj).m_FIPC_Body_3230;
            Peer.Log("sub-order request " + body.m_FRequest + " for " + body.m_FOrder_ID + ": no sub-orders here");
            return 1;
        }

        static string PchFile()
        {
            return Path.Combine(Path.Combine(Peer.RegValue("InstallInfo", "BackupPath"), "Settings"), "Normal_PCH.xml");
        }

        /// <summary>The settings of a print channel, or null when the channel file lacks it.</summary>
        static PrintCH_Settings Channel(uint printChNo)
        {
            try
            {
                foreach (PrintCH_Settings channel in Peer.ReadFile<PCHXML>(PchFile()).m_VPrintCH_Settings)
                {
                    if (channel.m_FPrintChNo == printChNo)
                    {
                        return channel;
                    }
                }
            }
            catch (Exception ex)
            {
                Peer.Log(PchFile() + ": " + ex.Message);
            }
            return null;
        }

        static Dictionary<string, string> ReadIni(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && !line.TrimStart().StartsWith(";"))
                    {
                        values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            return values;
        }

        static uint Number(Dictionary<string, string> ini, string key, uint fallback)
        {
            string text;
            uint value;
            return ini.TryGetValue(key, out text) && uint.TryParse(text, out value) ? value : fallback;
        }
    }
}
