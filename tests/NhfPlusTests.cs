extern alias ctl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Npgsql;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.Controller.ManageAPCM;
using ctl::ZENROTIX.Controller.ManageQueue;
using ctl::ZENROTIX.IPC;
using ctl::ZENROTIX.NHFplus;

namespace Tests
{
    // The NHF+ hot folder as the controller runs it: ObserveFolder made as MainControl.ThreadStart makes it, on a
    // controller queue read as the main loop reads it, in the install of ControllerHome (registry, settings, Bin
    // as the working folder), with the keeping drive D: of Config.xml lying in a temp folder (ZENROTIX_DRIVE_D),
    // and the orders stored in db_talmevexCtrl. The test writes the hot folder as the input controller does.
    sealed class HotFolder : IDisposable
    {
        public readonly ManageQueueBuffer Queue = new ManageQueueBuffer();
        public readonly string Drive = TestSupport.NewTempDir();
        public readonly string Root;
        public ObserveFolder Observer;
        public readonly List<string> OrderIds = new List<string>();
        readonly ManualResetEvent ended = new ManualResetEvent(false);
        readonly List<object> events = new List<object>();
        readonly object stop = new object();
        readonly Thread pump;
        readonly Timer ticker;
        readonly IDisposable cwd;
        readonly List<string> keepingDrive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive;
        readonly string oldDrive;
        readonly bool watching;

        public HotFolder(bool driveExists = true)
        {
            watching = driveExists;
            cwd = ControllerHome.Enter();
            oldDrive = keepingDrive[0];
            keepingDrive[0] = "D:";
            if (!driveExists) Directory.Delete(Drive);
            Environment.SetEnvironmentVariable("ZENROTIX_DRIVE_D", Drive);
            Root = Drive + ControllerHome.Home + "/NHF_Plus";
            // Other queues share the queue's named semaphore, so a waiter elsewhere may take a release meant
            // for this one: the ticks wake this reader again.
            ticker = new Timer(_ => Queue.EnqueueEvent(this), null, 100, 100);
            pump = new Thread(() =>
            {
                while (true)
                {
                    object evt;
                    if (!Queue.DequeuEvent(out evt) || evt == this) continue;
                    if (evt == stop) return;
                    lock (events)
                    {
                        events.Add(evt);
                        Monitor.PulseAll(events);
                    }
                }
            }) { IsBackground = true };
            pump.Start();
            Observer = new ObserveFolder(Queue, ar => ended.Set());
        }

        public string NewId()
        {
            string id = "NHF" + Guid.NewGuid().ToString("N").Substring(0, 12);
            OrderIds.Add(id);
            return id;
        }

        // <name>.i\Command_order.XML, the file put in place whole right after its folder is made.
        public string WriteOrder(string id, uint registerKind = 0)
        {
            string dir = Path.Combine(Root, id + ".i");
            NHF_Plus_Order_Info order = new NHF_Plus_Order_Info();
            order.m_FOrder_ID = id;
            order.m_FOrder_No_Disp = id.Substring(id.Length - 4);
            order.m_VPrintCH_Settings.Add(new PrintCH_Settings { m_FPrintChNo = 1 });
            order.m_VOrder_Register_Kind.Add(registerKind);
            XmlAccess.XMLStruct2File(order, Path.Combine(Path.GetTempPath(), id + ".tmp"));
            Directory.CreateDirectory(dir);
            File.Move(Path.Combine(Path.GetTempPath(), id + ".tmp"), Path.Combine(dir, "Command_order.XML"));
            return dir;
        }

        // A frame folder <name>.r with its Command_Frame.xml, put in place whole.
        public string WriteFrame(string order, string name, uint frameNo, uint frameAmount)
        {
            string tmp = Path.Combine(order, name + ".tmp");
            Directory.CreateDirectory(tmp);
            NHF_Plus_Piece_Info piece = new NHF_Plus_Piece_Info();
            piece.m_FOrder_ID = Path.GetFileNameWithoutExtension(order);
            piece.m_FPiece_ID = 1;
            piece.m_FFrame_Amount = frameAmount;
            piece.m_VFrame_Info.Add(new Frame_Info { m_FFrame_No = frameNo });
            XmlAccess.XMLStruct2File(piece, Path.Combine(tmp, "Command_Frame.xml"));
            string frame = Path.Combine(order, name + ".r");
            Directory.Move(tmp, frame);
            return frame;
        }

        public void WriteCancelReq(string order, uint kind)
        {
            NHF_Plus_Cancel req = new NHF_Plus_Cancel();
            req.m_VInpCancel_Kind.Add(kind);
            XmlAccess.XMLStruct2File(req, Path.Combine(order, "cancel.tmp"));
            File.Move(Path.Combine(order, "cancel.tmp"), Path.Combine(order, "CancelReq.xml"));
        }

        public static EvtMsg? Id(object evt)
        {
            object id = evt.GetType().GetField("MessageID")?.GetValue(evt);
            return id is EvtMsg ? (EvtMsg?)id : null;
        }

        public static string OrderId(object evt)
        {
            return (string)(evt.GetType().GetField("Order_ID") ?? evt.GetType().GetField("OrderID"))?.GetValue(evt);
        }

        // The first event not taken yet that matches; null after the timeout.
        public object Next(Func<object, bool> match, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            lock (events)
            {
                while (true)
                {
                    object evt = events.FirstOrDefault(match);
                    if (evt != null)
                    {
                        events.Remove(evt);
                        return evt;
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero) return null;
                    Monitor.Wait(events, left);
                }
            }
        }

        public object Next(EvtMsg id, string orderId, int seconds = 20)
        {
            return Next(e => Id(e) == id && OrderId(e) == orderId, seconds);
        }

        public T Take<T>(EvtMsg id, string orderId)
        {
            object evt = Next(id, orderId);
            Assert.True(evt != null, id + " for " + orderId + " not queued");
            return (T)evt;
        }

        public void Send(eNhfPlusMessage id, string orderId)
        {
            Assert.True(Observer.EnqueueEvent(new NhfPlusEventMessage { MessageID = id, Order_ID = orderId }));
        }

        public void Dispose()
        {
            // MainControl's end: stopThread, then the end callback once the workers have ended.
            if (watching)
            {
                Observer.stopThread();
                ended.WaitOne(30000);
            }
            Queue.EnqueueEvent(stop);
            for (int i = 0; i < 100 && pump.IsAlive; i++) pump.Join(50);
            ticker.Dispose();
            Environment.SetEnvironmentVariable("ZENROTIX_DRIVE_D", null);
            keepingDrive[0] = oldDrive;
            cwd.Dispose();
            NhfPlusTests.DeleteRows(OrderIds);
        }

        public bool Ended(int ms) { return ended.WaitOne(ms); }
    }

    // Issue 12: 018 NHFplus (hot-folder intake) and 013 ManageAPCM (printer information).
    public class NhfPlusTests
    {
        const string Db = "Host=localhost;Port=5432;Database=db_talmevexCtrl;Username=postgres;Pooling=false";

        static NhfPlusTests()
        {
            ControllerHome.Touch();
            // The controller's boot makes its tables where they are missing.
            using (ControllerHome.Enter()) Assert.True(ControllerDb.Boot());
        }

        internal static long Rows(string table, string orderId)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(Db))
            using (NpgsqlCommand cmd = new NpgsqlCommand("select count(*) from " + table + " where order_id = @id", conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("id", orderId);
                return (long)cmd.ExecuteScalar();
            }
        }

        public static void DeleteRows(List<string> orderIds)
        {
            if (orderIds.Count == 0) return;
            using (NpgsqlConnection conn = new NpgsqlConnection(Db))
            {
                conn.Open();
                List<string> tables = new List<string>();
                using (NpgsqlCommand cmd = new NpgsqlCommand("select table_name from information_schema.columns where table_schema = 'public' and column_name = 'order_id'", conn))
                using (NpgsqlDataReader r = cmd.ExecuteReader())
                    while (r.Read()) tables.Add(r.GetString(0));
                foreach (string table in tables)
                {
                    using (NpgsqlCommand cmd = new NpgsqlCommand("delete from \"" + table + "\" where order_id = any(@ids)", conn))
                    {
                        cmd.Parameters.AddWithValue("ids", orderIds.ToArray());
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        [Fact]
        public void An_order_folder_becomes_a_new_order_its_frames_are_taken_and_Complete_xml_ends_it()
        {
            using (HotFolder hot = new HotFolder())
            {
                Assert.True(Directory.Exists(hot.Root));
                string id = hot.NewId();
                string order = hot.WriteOrder(id);

                EventMessagePathOrderID received = hot.Take<EventMessagePathOrderID>(EvtMsg.MsgNHF_Plus_NewOrderReceived, id);
                Assert.Equal(order + "/Command_order.XML", received.Path);
                Assert.Equal(order, received.NHF_Plus_Folder);
                Assert.Equal(1u, received.PrintChNo);
                Assert.NotNull(hot.Next(e => e is EventMessageFASHeatupPrinter && HotFolder.OrderId(e) == id));
                Assert.Equal(1L, Rows("tbl_order_info", id));

                hot.WriteFrame(order, "1_1", 1, 1);
                EventMessageNhfPlusFrameInfo frame = hot.Take<EventMessageNhfPlusFrameInfo>(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id);
                Assert.Equal(order + "/1_1.q", frame.Path);
                Assert.Equal(1u, frame.Frame_No);
                Assert.Equal(1u, hot.Take<EventMessageNhfPlusPieceInfo>(EvtMsg.INF_NHFPLUSPIECE_MEDIA_SAVE_END, id).Piece_ID);
                Assert.False(Directory.Exists(order + "/1_1.r"));
                Assert.Equal(1L, Rows("tbl_frame_info", id));

                XmlAccess.XMLStruct2File(new NHF_Plus_Complete(), order + "/Complete.xml");
                EventMessagePathOrderID complete = hot.Take<EventMessagePathOrderID>(EvtMsg.INF_NHFPLUSORDER_COMPLETE, id);
                Assert.Equal(Path.ChangeExtension(order, ".c") + "/Complete.xml", complete.Path);
                Assert.False(Directory.Exists(order));
                Assert.True(Directory.Exists(Path.ChangeExtension(order, ".c") + "/1_1.q"));
            }
        }

        [Fact]
        public void A_CancelReq_xml_for_an_order_waiting_for_its_frames_cancels_it()
        {
            using (HotFolder hot = new HotFolder())
            {
                string id = hot.NewId();
                string order = hot.WriteOrder(id);
                hot.Take<EventMessagePathOrderID>(EvtMsg.MsgNHF_Plus_NewOrderReceived, id);

                hot.WriteCancelReq(order, 0);
                EventMessagePathReason notice = hot.Take<EventMessagePathReason>(EvtMsg.MsgNHF_Plus_InputCon_Cancel_Notice, id);
                Assert.Equal(order + "/CancelReq.xml", notice.Path);
                Assert.Equal((uint)CancelType.BY_APPLICATION, notice.Reason);
                for (int i = 0; i < 50 && !File.Exists(order + "/Cancel.xml"); i++) Thread.Sleep(100);
                NHF_Plus_Cancel cancel;
                Assert.True(XmlAccess.XMLFile2Struct(order + "/Cancel.xml", out cancel));
                Assert.Equal(1, cancel.m_FCancel_Kind);
                Assert.Equal(1u, cancel.m_FDelete_Folder);

                // A cancelled order's frames are not taken.
                hot.WriteFrame(order, "1_1", 1, 1);
                Assert.Null(hot.Next(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id, 5));
                Assert.True(Directory.Exists(order + "/1_1.r"));
            }
        }

        [Fact]
        public void A_cancel_request_during_intake_is_reported_when_a_notice_and_stops_the_order_otherwise()
        {
            using (HotFolder hot = new HotFolder())
            {
                string id = hot.NewId();
                string order = hot.WriteOrder(id);
                hot.Take<EventMessagePathOrderID>(EvtMsg.MsgNHF_Plus_NewOrderReceived, id);
                hot.WriteFrame(order, "1_1", 1, 3);
                hot.Take<EventMessageNhfPlusFrameInfo>(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id);

                // A notice (kind 0): reported, and the intake goes on.
                hot.WriteCancelReq(order, 0);
                Assert.Equal(order + "/CancelReq.xml", hot.Take<EventMessagePathReason>(EvtMsg.INF_NHFPLUSORDER_CANCEL, id).Path);
                Assert.False(File.Exists(order + "/Cancel.xml"));
                hot.WriteFrame(order, "1_2", 2, 3);
                Assert.Equal(2u, hot.Take<EventMessageNhfPlusFrameInfo>(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id).Frame_No);

                // Any other kind: Cancel.xml for the input side, which then deletes the folder; no frame is
                // taken after it.
                File.Delete(order + "/CancelReq.xml");
                hot.WriteCancelReq(order, 1);
                for (int i = 0; i < 100 && !File.Exists(order + "/Cancel.xml"); i++) Thread.Sleep(100);
                NHF_Plus_Cancel cancel;
                Assert.True(XmlAccess.XMLFile2Struct(order + "/Cancel.xml", out cancel));
                Assert.Equal(1, cancel.m_FCancel_Kind);
                hot.WriteFrame(order, "1_3", 3, 3);
                Assert.Null(hot.Next(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id, 5));
                Assert.True(Directory.Exists(order + "/1_3.r"));
                Directory.Delete(order, true);
            }
        }

        [Fact]
        public void Without_the_keeping_drive_nothing_is_watched()
        {
            using (HotFolder hot = new HotFolder(false))
            {
                Assert.False(Directory.Exists(hot.Root));
                // The drive turning up later changes nothing: the watcher was never set up.
                string id = hot.NewId();
                hot.WriteOrder(id);
                Assert.Null(hot.Next(EvtMsg.MsgNHF_Plus_NewOrderReceived, id, 5));
                Assert.False(hot.Ended(0));
                Assert.Equal(0L, Rows("tbl_order_info", id));
            }
        }

        [Fact]
        public void A_workgroup_order_waits_for_the_whole_state_machine_which_starts_holds_and_cancels_its_intake()
        {
            string inputController = "INPC_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            List<XElement> requests = new List<XElement>();
            CTalmevexIpcServer server = new CTalmevexIpcServer();
            Assert.Equal(eTalmevexIpcResult.TALMEVEX_IPC_RES_OK, server.SetIpcName(inputController));
            server.SetCallbackTblSize(1);
            server.SetCallbackFunc(0x3230, obj =>
            {
                TIpcData d = (TIpcData)obj;
                lock (requests)
                {
                    requests.Add(XElement.Parse(Encoding.UTF8.GetString(d.data, 0, d.dataLen).TrimEnd('\0')));
                    Monitor.PulseAll(requests);
                }
                return 0;
            });
            server.BeginMessageReceive(0);
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Talnovex\EZ Controller\InputController\InstallInfo");
            key.SetValue("IpcName", inputController);
            key.Flush();
            Func<string> nextRequest = () =>
            {
                lock (requests)
                {
                    if (requests.Count == 0) Monitor.Wait(requests, 10000);
                    if (requests.Count == 0) return null;
                    XElement body = requests[0].Element("IPC_Body_3230");
                    requests.RemoveAt(0);
                    return body.Element("Order_ID").Value + " " + body.Element("Request").Value;
                }
            };
            try
            {
                using (HotFolder hot = new HotFolder())
                {
                    string id = hot.NewId();
                    string order = hot.WriteOrder(id, (uint)NHF_Plus_Enum.Order_Register_Kind.WORKGROUP_REfER);
                    hot.Take<EventMessagePathOrderID>(EvtMsg.MsgNHF_Plus_NewOrderReceived, id);
                    hot.WriteFrame(order, "1_1", 1, 2);
                    Assert.Null(hot.Next(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id, 4));

                    // No sub-order being read: a pause is handed back to the whole-state machine.
                    hot.Send(eNhfPlusMessage.EVENT_REQ_FULLIMAGE, id);
                    hot.Take<EventMessageOrderID>(EvtMsg.MsgNHF_Plus_WG_WG_ReferCardExchange_End, id);
                    // The order picked (WholeStateMachine.33): the input controller is asked for its sub-order.
                    hot.Send(eNhfPlusMessage.F37_ENABLE, id);
                    Assert.Equal(id + " " + (uint)NHF_Plus_Enum.Request.EXEC, nextRequest());
                    // Its full image made (IPC 0x2330, WholeStateMachine.46): the intake starts.
                    hot.Send(eNhfPlusMessage.EVENT_FULLIMAGE_CPL, id);
                    Assert.Equal(order + "/1_1.q", hot.Take<EventMessageNhfPlusFrameInfo>(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id).Path);

                    // While the sub-order is read: the next one is deferred, a pause holds the input controller.
                    hot.Send(eNhfPlusMessage.F37_ENABLE, id);
                    hot.Take<EventMessageOrderID>(EvtMsg.MsgNHF_Plus_WG_ApplyNextSubOrder_Req, id);
                    hot.Send(eNhfPlusMessage.EVENT_REQ_FULLIMAGE, id);
                    Assert.Equal(id + " " + (uint)NHF_Plus_Enum.Request.WAIT, nextRequest());

                    // Displaced from the front (WholeStateMachine.2): the intake ends, the next pick asks again.
                    hot.Send(eNhfPlusMessage.CANCEL_COMMAND, id);
                    string asked = null;
                    for (int i = 0; i < 10 && asked == null; i++)
                    {
                        hot.Send(eNhfPlusMessage.F37_ENABLE, id);
                        lock (requests) if (requests.Count == 0) Monitor.Wait(requests, 1000);
                        if (requests.Count > 0) asked = nextRequest();
                    }
                    Assert.Equal(id + " " + (uint)NHF_Plus_Enum.Request.EXEC, asked);
                    hot.WriteFrame(order, "1_2", 2, 2);
                    Assert.Null(hot.Next(EvtMsg.INF_NHFPLUSFRAME_MEDIA_SAVE, id, 4));
                }
            }
            finally
            {
                key.DeleteValue("IpcName");
                key.Close();
                server.EndMessageReceive();
            }
        }

        // The copy of AllPrinterInfo.xml that WholeStateMachine.func_B300 hands to APCM.
        static string PreXml()
        {
            return Path.GetFullPath("..\\tmp" + Path.DirectorySeparatorChar + "allPrinterInfo_Pre.xml");
        }

        [Fact]
        public void The_printer_information_request_updates_the_printer_list_and_reports_on_the_queue()
        {
            ManageQueueBuffer queue = new ManageQueueBuffer();
            using (ControllerHome.Enter())
            {
                ALLPRNXML list;
                Assert.True(XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out list));
                // The shipped printer as last seen off, and one more that no longer answers.
                list.m_VPrinters_Info[0].m_FIsExist = 0;
                Printers_Info gone = new Printers_Info { m_FIF_Kind = 1, m_FIsExist = 1 };
                gone.m_VIPAddress.Add("printer-gone");
                gone.m_VMachineTypeName.Add("Local Printer");
                list.m_VPrinters_Info.Add(gone);
                XmlAccess.XMLStruct2File(list, PreXml());

                manageAPCM.createAPCM_PrinterInfo_Thread(PreXml(), queue);
                object evt = null;
                Thread reader = new Thread(() => { while (!queue.DequeuEvent(out evt) || !(evt is EventMessageAPCM)) { } }) { IsBackground = true };
                reader.Start();
                for (int i = 0; i < 100 && reader.IsAlive; i++)
                {
                    queue.EnqueueEvent(string.Empty);
                    reader.Join(100);
                }
                Assert.False(reader.IsAlive);
                Assert.Equal(EvtMsg.UPDATE_ALL_PRINTER_INFO, ((EventMessageAPCM)evt).MessageID);
                Assert.Equal(0, ((EventMessageAPCM)evt).result);

                Assert.True(XmlAccess.XMLFile2Struct(PreXml(), out list));
                Assert.Equal(new[] { 1, 0 }, list.m_VPrinters_Info.Select(p => p.m_FIsExist));
                Assert.Equal("8x10", list.m_VPrinters_Info[0].m_VPaper_Info[0].m_FPaperName);
                File.Delete(PreXml());
            }
        }

        static IPC_B301 Report(uint? changeFlag, string beforeName, params string[] papers)
        {
            IPC_B301 ipc = new IPC_B301();
            Printers_Info p = ipc.m_FIPC_Body_B301.m_FPrinters_Info;
            p.m_FIF_Kind = 1;
            p.m_FIsExist = 1;
            p.m_VIPAddress.Add("127.0.0.1");
            p.m_VMachineTypeName.Add("Local Printer");
            p.m_VUnitNo.Add(1);
            foreach (string paper in papers)
            {
                string[] nameRemain = paper.Split(':');
                p.m_VPaper_Info.Add(new Paper_Info { m_FPaperName = nameRemain[0], m_FFeed = 1, m_FRemain = int.Parse(nameRemain[1]) });
            }
            if (changeFlag.HasValue) ipc.m_FIPC_Body_B301.m_VPaperChangeFlg.Add(changeFlag.Value);
            if (beforeName != null) ipc.m_FIPC_Body_B301.m_VBeforePaperName.Add(beforeName);
            return ipc;
        }

        static string Papers()
        {
            ALLPRNXML list;
            Assert.True(XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out list));
            return string.Join(" | ", list.m_VPrinters_Info.Select(p => p.m_VIPAddress[0] + ": " +
                string.Join(",", p.m_VPaper_Info.Select(x => x.m_FPaperName + ":" + x.m_FRemain))));
        }

        [Fact]
        public void A_printer_report_merges_its_papers_by_the_change_flag_and_adds_an_unknown_printer()
        {
            string file = CRegAcc.getAllPrinterInfoPath();
            manageAPCM apcm = new manageAPCM();
            using (ControllerHome.Enter())
            using (ControllerHome.Replace(file, File.ReadAllText(file)))
            {
                Assert.Equal("127.0.0.1: 8x10:100", Papers());
                // No flag: only the papers already known are replaced.
                Assert.True(apcm.UpdateAllPrinterInfo(Report(null, null, "8x10:50", "5x7:10")));
                Assert.Equal("127.0.0.1: 8x10:50", Papers());
                // 1 adds (or replaces), 0 renames the paper named before, 2 removes.
                Assert.True(apcm.UpdateAllPrinterInfo(Report(1, null, "5x7:10", "8x10:40")));
                Assert.Equal("127.0.0.1: 8x10:40,5x7:10", Papers());
                Assert.True(apcm.UpdateAllPrinterInfo(Report(0, "5x7", "4x6:30")));
                Assert.Equal("127.0.0.1: 8x10:40,4x6:30", Papers());
                Assert.True(apcm.UpdateAllPrinterInfo(Report(2, null, "8x10:0")));
                Assert.Equal("127.0.0.1: 4x6:30", Papers());
                // Another model at the same address is another printer: appended whole.
                IPC_B301 other = Report(null, null, "A4:5");
                other.m_FIPC_Body_B301.m_FPrinters_Info.m_VMachineTypeName[0] = "Other Printer";
                Assert.True(apcm.UpdateAllPrinterInfo(other));
                Assert.Equal("127.0.0.1: 4x6:30 | 127.0.0.1: A4:5", Papers());
            }
            // Without the printer list nothing is merged.
            using (ControllerHome.Enter())
            using (ControllerHome.Replace(file, null))
            {
                Assert.False(apcm.UpdateAllPrinterInfo(Report(1, null, "8x10:1")));
                Assert.False(File.Exists(file));
            }
        }
    }
}
