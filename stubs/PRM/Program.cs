/*
 * Stand-in for PRM, the system's judge program that decides how each frame of an order is printed. The
 * ZENROTIX controller starts it ("-controller MAIN", registry PRM\InstallInfo InstallPath) and waits for
 * its start answer 0x4001 (an NPXML with Result OK, 016 WholeStateMachine.Analysis4001). There is no
 * operator screen: every frame is judged as its order asks.
 * Requests come as the NUL-terminated path of an XML file (016 OrderStateMachine.sendDataToPRM); each
 * answer is an XML file written beside the request and sent as its path (016 OrderStateMachine.Anaraiz43xx):
 *   0x3400 judge start of a piece (IPC_3400)  -> 0x4300 Result 0; Result 1 Reason 3 ("next piece") when the
 *                                               piece has no frames.
 *   0x3401 one frame to judge (IPC_3401)      -> 0x4302 with the frame's Print_Info: the size its Gui_Info
 *                                               printsize picks (0 C, 1 P, 2 H) from the piece's print
 *                                               channel, PrintRept = its Gui_Info rept (else the channel's
 *                                               OutPrintCount, else 1), the frame itself as the created image,
 *                                               its judge results completed where absent (untouched frame:
 *                                               no correction, rotation, offset or front print; the whole
 *                                               full-scan image as the output area, at full quality).
 *                                               A frame whose ProcReq is "TestPrint" (the input controller
 *                                               stand-in's order.ini TestPrint) is first answered as the
 *                                               operator's test print of it: a 0x4302 of print kind 1
 *                                               (duplicate), one print, in one reply per test pattern; its
 *                                               frame names a test-pattern parameter file written beside the
 *                                               request ([TestPrint] PatternNum, Feed in 0.1 mm, Offset) as
 *                                               its special adjustment file, as the image creation reads it.
 *   0x3403 all frames of the piece sent       -> 0x4305 judge end of the piece.
 *   0x3402 stop                               -> 0x4301 listing the orders being judged, which are dropped
 *                                               ("RETNG_NOORD" when there is none).
 *   0x3405 film image, 0x3406 order fixed      -> logged.
 * Answers go to the controller's IPC name (registry Controller\InstallInfo IpcName). The program ends
 * once the controller is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Stubs.Peers;

namespace ZENROTIX.Stubs.PRM
{
    public static class Program
    {
        /// <summary>The piece being judged for each order: its print channel settings and frame count.</summary>
        class Judge
        {
            public uint PieceId;
            public uint FrameAmount;
            public PrintCH_Settings PrintCh;
            public int Judged;
        }

        // A test print: two patterns of 127 mm each (in 0.1 mm), the 254 mm feed of the 8x10 paper.
        const int TEST_PATTERNS = 2;
        const int TEST_PATTERN_FEED = 1270;

        static readonly Dictionary<string, Judge> s_judges = new Dictionary<string, Judge>();

        public static int Main(string[] args)
        {
            Peer.Role = "PRM";
            Peer.Log("started " + string.Join(" ", args));
            Dictionary<uint, TALMEVEX_IPC_CALLBACK> handlers = new Dictionary<uint, TALMEVEX_IPC_CALLBACK>();
            handlers[0x3400] = OnJudgeStart;
            handlers[0x3401] = OnFrame;
            handlers[0x3402] = OnStop;
            handlers[0x3403] = OnPieceEnd;
            handlers[0x3405] = OnLogged;
            handlers[0x3406] = OnLogged;
            if (!Peer.Serve(Peer.IpcName("PRM"), handlers))
            {
                return 1;
            }

            Peer.Send(Peer.Controller, 0x4001, Peer.Npxml("04001", "OK", string.Empty), null);

            Peer.RunWhileController();
            return 0;
        }

        static int OnJudgeStart(object obj)
        {
            string path = Peer.Text(obj);
            IPC_3400 request = Peer.ReadFile<IPC_3400>(path);
            IPC_Body_3400 body = request.m_FIPC_Body_3400;
            IPC_4300 answer = new IPC_4300();
            answer.m_FIPC_Header.m_FMessageID = "0x4300";
            answer.m_FIPC_Body_4300.m_FOrder_ID = body.m_FOrder_ID;
            answer.m_FIPC_Body_4300.m_FPiece_ID = body.m_FPiece_Info.m_FPiece_ID;
            if (body.m_FPiece_Info.m_FFrame_Amount == 0)
            {
                answer.m_FIPC_Body_4300.m_FResult = 1;
                answer.m_FIPC_Body_4300.m_FReason = 3;
            }
            else
            {
                Judge judge = new Judge();
                judge.PieceId = body.m_FPiece_Info.m_FPiece_ID;
                judge.FrameAmount = body.m_FPiece_Info.m_FFrame_Amount;
                judge.PrintCh = body.m_FPrintCH_Settings;
                s_judges[body.m_FOrder_ID] = judge;
            }
            Peer.Log("judge start " + body.m_FOrder_ID + " piece " + answer.m_FIPC_Body_4300.m_FPiece_ID
                + " (" + body.m_FPiece_Info.m_FFrame_Amount + " frames): result " + answer.m_FIPC_Body_4300.m_FResult);
            Answer(0x4300, answer, path, "ipc4300_" + body.m_FOrder_ID + "_" + answer.m_FIPC_Body_4300.m_FPiece_ID);
            return 1;
        }

        static int OnFrame(object obj)
        {
            string path = Peer.Text(obj);
            IPC_Body_3401 body = Peer.ReadFile<IPC_3401>(path).m_FIPC_Body_3401;
            Judge judge;
            if (!s_judges.TryGetValue(body.m_FOrder_ID, out judge) || judge.PieceId != body.m_FPiece_ID)
            {
                Peer.Log("frame of " + body.m_FOrder_ID + " piece " + body.m_FPiece_ID + " without a judge start: ignored");
                return 1;
            }
            Frame_Info frame = body.m_FFrame_Info;
            if (frame.m_VGui_Info.Count == 0)
            {
                frame.m_VGui_Info.Add(new Gui_Info());
            }
            Gui_Info gui = frame.m_VGui_Info[0];
            Complete(frame, gui);
            uint size = gui.m_Vprintsize.Count > 0 ? gui.m_Vprintsize[0] : 0;
            Print_Setting setting = judge.PrintCh.m_FPrint_Setting;
            uint rept = gui.m_Vrept.Count > 0 ? gui.m_Vrept[0] : (setting.m_FOutPrintCount > 0 ? setting.m_FOutPrintCount : 1);

            Print_Info print = new Print_Info();
            print.m_FPrint_Kind = 0;
            print.m_FPrintRept = rept;
            print.m_FPaper_Fitting = setting.m_FPaperFitting;
            SetPaper(print, setting, size);
            Created_Image image = new Created_Image();
            image.m_VFrame_Info.Add(frame);
            print.m_VCreated_Image.Add(image);

            if (frame.m_FProcReq == "TestPrint")
            {
                Print_Info test = new Print_Info();
                test.m_FPrint_Kind = 1;
                test.m_FPrintRept = 1;
                test.m_FPaper_Fitting = setting.m_FPaperFitting;
                SetPaper(test, setting, size);
                // The test pattern's parameters (read by CalcCoordinate ReadTestPrintParam) in a file of
                // this frame, named in a copy of the frame's Gui_Info as its special adjustment file.
                string parameters = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)),
                    "testprint_" + body.m_FOrder_ID + "_" + body.m_FPiece_ID + "_" + frame.m_FFrame_No + ".ini");
                File.WriteAllText(parameters, "[TestPrint]\r\nPatternNum=" + TEST_PATTERNS + "\r\nFeed=" + TEST_PATTERN_FEED + "\r\nOffset=0\r\n");
                XmlSerializer serializer = new XmlSerializer(typeof(Frame_Info));
                MemoryStream copy = new MemoryStream();
                serializer.Serialize(copy, frame);
                copy.Position = 0;
                Frame_Info testFrame = (Frame_Info)serializer.Deserialize(copy);
                testFrame.m_VGui_Info[0].m_VSpecialAdjFileName.Add(parameters);
                Created_Image testImage = new Created_Image();
                testImage.m_VFrame_Info.Add(testFrame);
                test.m_VCreated_Image.Add(testImage);
                // One reply per pattern, as the image creation takes one created image per pattern.
                for (uint pattern = 1; pattern <= TEST_PATTERNS; pattern++)
                {
                    IPC_4302 testAnswer = new IPC_4302();
                    testAnswer.m_FIPC_Header.m_FMessageID = "0x4302";
                    testAnswer.m_FIPC_Body_4302.m_FOrder_ID = body.m_FOrder_ID;
                    testAnswer.m_FIPC_Body_4302.m_FPiece_ID = body.m_FPiece_ID;
                    testAnswer.m_FIPC_Body_4302.m_FReplyNum = (int)pattern;
                    testAnswer.m_FIPC_Body_4302.m_FReplyAllNum = TEST_PATTERNS;
                    testAnswer.m_FIPC_Body_4302.m_FPrint_Info = test;
                    Peer.Log("test print of frame " + body.m_FOrder_ID + "/" + body.m_FPiece_ID + "/" + frame.m_FFrame_No + ", pattern " + pattern);
                    Answer(0x4302, testAnswer, path, "ipc4302_test_" + body.m_FOrder_ID + "_" + body.m_FPiece_ID + "_" + frame.m_FFrame_No + "_" + pattern);
                }
            }

            judge.Judged++;
            IPC_4302 answer = new IPC_4302();
            answer.m_FIPC_Header.m_FMessageID = "0x4302";
            answer.m_FIPC_Body_4302.m_FOrder_ID = body.m_FOrder_ID;
            answer.m_FIPC_Body_4302.m_FPiece_ID = body.m_FPiece_ID;
            answer.m_FIPC_Body_4302.m_FReplyNum = 1;
            answer.m_FIPC_Body_4302.m_FReplyAllNum = 1;
            answer.m_FIPC_Body_4302.m_FPrint_Info = print;
            Peer.Log("frame " + body.m_FOrder_ID + "/" + body.m_FPiece_ID + "/" + frame.m_FFrame_No + ": size " + size + " x" + rept
                + " (" + judge.Judged + " of " + judge.FrameAmount + ")");
            Answer(0x4302, answer, path, "ipc4302_" + body.m_FOrder_ID + "_" + body.m_FPiece_ID + "_" + frame.m_FFrame_No);
            return 1;
        }

        /// <summary>
        /// The judge's results where the frame has none: the operator's untouched frame (no correction, no
        /// rotation, no offset, no front print, the whole full-scan image as the output area).
        /// </summary>
        static void Complete(Frame_Info frame, Gui_Info gui)
        {
            Original_Image_Source source = frame.m_FOriginal_Image_Source;
            uint width = source.m_VFullScan_Image_Size_W.Count > 0 ? source.m_VFullScan_Image_Size_W[0] : 0;
            uint height = source.m_VFullScan_Image_Size_H.Count > 0 ? source.m_VFullScan_Image_Size_H[0] : 0;
            if (gui.m_VICCS.Count == 0) gui.m_VICCS.Add(new ICCS());
            if (gui.m_VICCS[0].m_VFramPara.Count == 0)
            {
                // The frame's image information: its output image at full quality (100, as the controller saves its
                // own images, 024 Collect.m_IMAGEQUALITY_MAX).
                FramPara parameters = new FramPara();
                parameters.m_VImgInf.Add(new ImgInf());
                parameters.m_VImgInf[0].m_VQlt.Add(100);
                gui.m_VICCS[0].m_VFramPara.Add(parameters);
            }
            if (gui.m_Vrotate.Count == 0) gui.m_Vrotate.Add(0);
            if (gui.m_VOutPJPCoordRot.Count == 0) gui.m_VOutPJPCoordRot.Add(0);
            if (gui.m_VOutPJPCoordSizeX.Count == 0) gui.m_VOutPJPCoordSizeX.Add(width);
            if (gui.m_VOutPJPCoordSizeY.Count == 0) gui.m_VOutPJPCoordSizeY.Add(height);
            if (gui.m_VOffsetWidth.Count == 0) gui.m_VOffsetWidth.Add(0);
            if (gui.m_VOffsetHeight.Count == 0) gui.m_VOffsetHeight.Add(0);
            if (gui.m_VFrontPrintSW.Count == 0) gui.m_VFrontPrintSW.Add(0);
            if (frame.m_VWorkColorSpac.Count == 0) frame.m_VWorkColorSpac.Add(0);
            if (source.m_VFullScan_Image_Valid_Size_W.Count == 0) source.m_VFullScan_Image_Valid_Size_W.Add(width);
            if (source.m_VFullScan_Image_Valid_Size_H.Count == 0) source.m_VFullScan_Image_Valid_Size_H.Add(height);
            if (source.m_VRotation_Angle.Count == 0) source.m_VRotation_Angle.Add(0);
            if (source.m_VDataBit.Count == 0) source.m_VDataBit.Add(0);
        }

        /// <summary>The paper of print size 0 (C), 1 (P) or 2 (H) of the print channel.</summary>
        static void SetPaper(Print_Info print, Print_Setting setting, uint size)
        {
            List<string> name;
            uint typeNo, virHaba, feed, wbHaba, sizeRate;
            if (size == 1 && setting.m_FPrint_P_Size != null)
            {
                Print_P_Size p = setting.m_FPrint_P_Size;
                name = p.m_VPrint_Name; typeNo = p.m_FPaper_Type_No; virHaba = p.m_FVirHaba; feed = p.m_FFeed; wbHaba = p.m_FWbHaba; sizeRate = p.m_FSizeRate;
            }
            else if (size == 2 && setting.m_FPrint_H_Size != null)
            {
                Print_H_Size h = setting.m_FPrint_H_Size;
                name = h.m_VPrint_Name; typeNo = h.m_FPaper_Type_No; virHaba = h.m_FVirHaba; feed = h.m_FFeed; wbHaba = h.m_FWbHaba; sizeRate = h.m_FSizeRate;
            }
            else if (setting.m_FPrint_C_Size != null)
            {
                Print_C_Size c = setting.m_FPrint_C_Size;
                name = c.m_VPrint_Name; typeNo = c.m_FPaper_Type_No; virHaba = c.m_FVirHaba; feed = c.m_FFeed; wbHaba = c.m_FWbHaba; sizeRate = c.m_FSizeRate;
            }
            else
            {
                return;
            }
            print.m_FMagazine_Code = typeNo;
            print.m_FPaper_Size_W = virHaba;
            print.m_FPaper_Size_H = feed;
            print.m_VPaper_Width.Add(virHaba);
            print.m_VVirtual_Paper_Size_W.Add(virHaba);
            print.m_VWbHaba.Add(wbHaba);
            print.m_VSizeRate.Add(sizeRate);
            print.m_VPaperName.AddRange(name);
        }

        static int OnPieceEnd(object obj)
        {
            string path = Peer.Text(obj);
            IPC_Body_3403 body = Peer.ReadFile<IPC_3403>(path).m_FIPC_Body_3403;
            Judge judge;
            if (s_judges.TryGetValue(body.m_FOrder_ID, out judge) && judge.PieceId == body.m_FPiece_ID)
            {
                s_judges.Remove(body.m_FOrder_ID);
            }
            IPC_4305 answer = new IPC_4305();
            answer.m_FIPC_Header.m_FMessageID = "0x4305";
            answer.m_FIPC_Body_4305.m_FOrder_ID = body.m_FOrder_ID;
            answer.m_FIPC_Body_4305.m_FPiece_ID = body.m_FPiece_ID;
            Peer.Log("judge end " + body.m_FOrder_ID + " piece " + body.m_FPiece_ID);
            Answer(0x4305, answer, path, "ipc4305_" + body.m_FOrder_ID + "_" + body.m_FPiece_ID);
            return 1;
        }

        static int OnStop(object obj)
        {
            string path = Peer.Text(obj);
            IPC_4301 answer = new IPC_4301();
            answer.m_FIPC_Header.m_FMessageID = "0x4301";
            foreach (string orderId in s_judges.Keys)
            {
                Cancel_Order cancel = new Cancel_Order();
                cancel.m_FOrder_ID = orderId;
                answer.m_FIPC_Body_4301.m_VCancel_Order.Add(cancel);
            }
            if (answer.m_FIPC_Body_4301.m_VCancel_Order.Count == 0)
            {
                Cancel_Order none = new Cancel_Order();
                none.m_FOrder_ID = "RETNG_NOORD";
                answer.m_FIPC_Body_4301.m_VCancel_Order.Add(none);
            }
            s_judges.Clear();
            Peer.Log("stop: " + answer.m_FIPC_Body_4301.m_VCancel_Order.Count + " order(s), first " + answer.m_FIPC_Body_4301.m_VCancel_Order[0].m_FOrder_ID);
            Answer(0x4301, answer, path, "ipc4301_" + DateTime.Now.Ticks);
            return 1;
        }

        static int OnLogged(object obj)
        {
            Peer.Log("0x" + ((TIpcData)obj).messageID.ToString("X4") + " " + Peer.Text(obj));
            return 1;
        }

        /// <summary>Writes the answer beside the request and sends its path (Encoding.Default, no NUL, as Anaraiz43xx reads it).</summary>
        static void Answer<T>(uint messageId, T answer, string requestPath, string name)
        {
            string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(requestPath)), name + ".xml");
            Peer.WriteFile(answer, file);
            Peer.Send(Peer.Controller, messageId, Encoding.Default.GetBytes(file), null);
        }
    }
}
