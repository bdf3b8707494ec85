/*
 * Handles printer-information changes, order-state queries, template checks and full-auto
 * dispenser events for the whole-order state machine. func_B30F first snapshots the current
 * all-printer XML. It then promotes or deletes the temporary copy depending on the request timing,
 * forwards the request to EBCOM, and in EZSM mode rebuilds the shared printer list and posts
 * add/delete events to the operation screen. The dispenser handlers share wholeData.DispenserInfo
 * and each order's DispenserInfo. An error marks the orders using a printer as full and records
 * the IP, and a freed shelf looks those orders up again and queues a fixed chain of events to
 * redistribute and resume them. IsAllOutDispenserFull decides whether an order has no usable
 * printer left.
 */
using System;
using System.IO;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using System.Xml.Serialization;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.ServiceProcess;
using ZENROTIX.Controller.ManageAPCM;


namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    { 
        //---プリンタ情報変更受信
        private void func_B30F(object inEvent)
        {
            // The event must be a TEventIPC; any other type makes this cast throw.
            TEventIPC tEventIPC = (TEventIPC)inEvent;

            byte[] rcvData;
            rcvData = new Byte[tEventIPC.IpcData.dataLen];
            // Only the first dataLen bytes of the IPC buffer are used, so any trailing bytes in
            // data never reach the XML parser.
            Buffer.BlockCopy(tEventIPC.IpcData.data, 0, rcvData, 0, (int)tEventIPC.IpcData.dataLen);

            // The payload is decoded with Encoding.Default (the ANSI code page), matching the ANSI
            // conversion applied to the message forwarded to EBCOM below.
            byte[] memIpc = XmlAccess.XMLString2Mem(Encoding.Default.GetString(rcvData));

            IPC_B30F rcvIPC;
            // rcvIPC is only read, for the request timing and the printer IP.
            XmlAccess.XMLMem2Struct(memIpc, out rcvIPC);

            // デシリアライズ
            IPC_B30F DeSerializeB30F;
            // DeSerializeB30F is the instance that is serialized again and forwarded to EBCOM;
            // nothing in this method changes it.
            XmlAccess.XMLMem2Struct(memIpc, out DeSerializeB30F);

            // colorsw_info.xmlのフルパス取得
            string strAllPrinterInfoXmlPath = CRegAcc.getAllPrinterInfoPath();

            // colorsw_info_Tmp.xmlのフルパス取得
            string strAllPrinterInfoTmpXmlPath = getAllPrinterInfoTmpXmlFullPath();

            // コピー元ファイルを退避
            ALLPRNXML VPrevALLPRNXML = null;
            // The snapshot must be taken before the BeforePan copy overwrites the file, because
            // the EZSM branch compares it with the new state to find added and deleted printers.
            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out VPrevALLPRNXML);

            // BeforePan promotes the temporary file to the live file and reloads it into memory.
            // AfterError discards the temporary file if it exists. Any other timing value touches
            // neither file but still forwards the message.
            if (rcvIPC.m_FIPC_Body_B30F.m_FRequest == (uint)eRequestTiming.BeforePan)
            {
                // colorsw_info_Tmp.xml ⇒ colorsw_info.xml にコピー
                FileCopy(strAllPrinterInfoTmpXmlPath, strAllPrinterInfoXmlPath, true);

                // The in-memory copy is loaded from the temporary file, which at this point has
                // the same content as the freshly overwritten live file.
                ALLPRNXML tmpAllPrinterInfoXML;

                // デシリアライズ
                XmlAccess.XMLFile2Struct(strAllPrinterInfoTmpXmlPath, out tmpAllPrinterInfoXML);
                // ALLPRNXMLMan is updated only on BeforePan; after AfterError the in-memory data
                // is left as it was.
                ALLPRNXMLMan.set(tmpAllPrinterInfoXML);
            }
            else if (rcvIPC.m_FIPC_Body_B30F.m_FRequest == (uint)eRequestTiming.AfterError && File.Exists(strAllPrinterInfoTmpXmlPath))
            {
                // colorsw_info_Tmp.xmlファイル削除
                File.Delete(strAllPrinterInfoTmpXmlPath);
            }

            // The message is forwarded for every request timing, after the file handling above has
            // finished.
            byte[] byteXml;
            // シリアライズ
            XmlAccess.XMLStruct2Mem(DeSerializeB30F, out byteXml);

            // UTF8からANSIに変換
            byte[] ipcData = Encoding.Convert(Encoding.UTF8, Encoding.Default, byteXml);

            // EBCOMへ通知
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.BIM_EBCOM), eBC_PC_MsgType.EBCOM_PcUpdPrinterInfoReqIPC, ipcData);

            // Only the first IP address in the printer list is checked; an empty m_VIPAddress
            // would make this index throw.
            CheckSerialNumber(rcvIPC.m_FIPC_Body_B30F.m_FPrinters_Info.m_VIPAddress[0]);

            // The printer list rebuild and the operation-screen updates happen only in EZSM mode;
            // in other modes the method ends after the serial check.
            if (RunningMode.IsEZSMMode())
            {
                // リストの再構築
                MultiPrinterInf[] MultiPrnInfo = null;
                m_OD4EZSM.UpdateMultiPrnInfoObject(out MultiPrnInfo);    // OD4EZSMのMultiPrnInfを更新
                // When no list comes back, the current MultiPrnInf and priority list are kept
                // unchanged.
                if (MultiPrnInfo != null)
                {
                    // The array and the priority list are replaced inside one lock, so code
                    // locking on the array sees them change together.
                    lock (m_OD4P.MultiPrnInf)
                    {
                        m_OD4P.MultiPrnInf = MultiPrnInfo;

                        m_OD4P.MasterPrtPriorityList.Clear();

                        // The priority order follows the array order; for example entries with IPs
                        // A, B, C give the priority list A, B, C.
                        for (int i = 0; i < MultiPrnInfo.Length; i++)
                        {
                            m_OD4P.MasterPrtPriorityList.Add(MultiPrnInfo[i].IN_IpAddr);
                        }
                    }
                }

                // 削除したプリンタを取得
                List<OpeScreenPrinter_Item> DeletedPrinterList = null;
                // The pre-change snapshot is compared with the current printer information to find
                // printers that have disappeared.
                m_OD4EZSM.GetDeletedPrinter(VPrevALLPRNXML, out DeletedPrinterList);

                if (DeletedPrinterList != null)
                {
                    // One OPE_DEL_PRINTER event is queued per removed printer. The screen handles
                    // them asynchronously, and all deletions are queued before any addition.
                    for (int i = 0; i < DeletedPrinterList.Count; i++)
                    {
                        OpeScreenPrinterItemEvent ev = new OpeScreenPrinterItemEvent();
                        ev.messageID = eOpeScrnMessage.OPE_DEL_PRINTER;
                        ev.item = DeletedPrinterList[i];
                        m_OpeScreen.EnqueueEvent(ev);
                    }
                }

                // 追加したプリンタを取得
                List<OpeScreenPrinter_Item> AddedPrinterList = null;
                // The same snapshot is compared again, this time to find printers that did not
                // exist before the change.
                m_OD4EZSM.GetAddedPrinter(VPrevALLPRNXML, out AddedPrinterList);

                if (AddedPrinterList != null)
                {
                    // Each new printer becomes one OPE_ADD_PRINTER event, queued after every
                    // deletion event.
                    for (int i = 0; i < AddedPrinterList.Count; i++)
                    {
                        OpeScreenPrinterItemEvent ev = new OpeScreenPrinterItemEvent();
                        ev.messageID = eOpeScrnMessage.OPE_ADD_PRINTER;
                        ev.item = AddedPrinterList[i];
                        m_OpeScreen.EnqueueEvent(ev);
                    }
                }
            }
        }

        /// <summary>
        /// Answers a status request by echoing the received 0x1200 message back to the requester's
        /// ReplyName as EVENT_STATUS_RSP, with m_Fstatus set to 1 when acquired images are pending
        /// and 0 otherwise. Unlike func_B30F, no ANSI conversion is applied before sending.
        /// </summary>
        public void SendOrderState(object inEvent,ref tWholeData wholeData)
        {
            TEventIPC tEventIPC = (TEventIPC)inEvent;

            byte[] tmpData = new Byte[tEventIPC.IpcData.dataLen];
            // Only the first dataLen bytes of the IPC buffer are copied and deserialized.
            System.Buffer.BlockCopy(tEventIPC.IpcData.data, 0, tmpData, 0, (int)tEventIPC.IpcData.dataLen);

            //デシリアライズ
            IPC_1200 rcvIPC;

            XmlAccess.XMLMem2Struct(tmpData, out rcvIPC);

            // The message ID is overwritten rather than taken from the request, so the reply
            // always carries 0x1200.
            rcvIPC.m_FIPC_Header.m_FMessageID = "0x1200";
            rcvIPC.m_FIPC_Body_1200.m_Fstatus = 0;
            // Any entry in acqImage counts as busy; for example 0 entries give status 0, while 3
            // entries give status 1.
            if (0 < wholeData.acqImage.Count)
            {
                rcvIPC.m_FIPC_Body_1200.m_Fstatus = 1;
            }
            m_OrderLog.LogToMemory(OrderLog.NORMAL, "SendOrderState()   status = " + rcvIPC.m_FIPC_Body_1200.m_Fstatus);
            //シリアライズ
            byte[] tmpXMLData;
            XmlAccess.XMLStruct2Mem(rcvIPC, out tmpXMLData);

            sendMessage(tEventIPC.IpcData.ReplyName, eEvent.EVENT_STATUS_RSP, tmpXMLData);
        }

        //---一時ファイル用パス取得　'12.07.09
        private string getAllPrinterInfoPreXmlFullPath()
        {
            // colorsw_info.xmlのフルパス取得
            string str = CRegAcc.getAllPrinterInfoPath();

            // colorsw_info.xmlのファイル名単独取得
            string strFName = Path.GetFileNameWithoutExtension(str);

            // colorsw_info.xmlの拡張子取得
            string strExtName = Path.GetExtension(str);

            // フルパス作成
            string strAllPrinterInfoPreXmlFullPath =
                Path.GetFullPath("..\\tmp" +  Path.DirectorySeparatorChar + strFName+ "_Pre" + strExtName );

            // The directory of the registry path is dropped and only the file name is kept. For
            // example, a path ending in colorsw_info.xml becomes tmp\colorsw_info_Pre.xml, one
            // level above the process's current directory, since GetFullPath resolves the relative
            // part against it.
            m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("getAllPrinterInfoPreXmlFullPath() : Path = {0}",strAllPrinterInfoPreXmlFullPath));

            return strAllPrinterInfoPreXmlFullPath;
        }

        //---テンプレート切替用パス取得　'12.07.09
        private string getAllPrinterInfoTmpXmlFullPath()
        {
            // colorsw_info.xmlのフルパス取得
            string str = CRegAcc.getAllPrinterInfoPath();

            // colorsw_info.xmlのファイル名単独取得
            string strFName = Path.GetFileNameWithoutExtension(str);

            // colorsw_info.xmlの拡張子取得
            string strExtName = Path.GetExtension(str);

            // フルパス作成
            string strAllPrinterInfoTmpXmlFullPath =
                Path.GetFullPath("..\\tmp" + Path.DirectorySeparatorChar + strFName + "_Tmp" + strExtName);

            // The result is built the same way as the _Pre path but with a _Tmp suffix and without
            // logging. func_B30F promotes this file on BeforePan and deletes it on AfterError.
            return strAllPrinterInfoTmpXmlFullPath;
        }

        private void func_B320(object inEvent, ref tWholeData wholeData)
        {
            // A new checker is created for each event, so no checker state survives between
            // template checks.
            CTemplateChecker templateChecker = new CTemplateChecker();
            // wholeData is passed by ref, together with the sendMessage delegate and the log, so
            // the checker can change the shared data and reply on its own.
            templateChecker.CheckTemplate((TEventIPC)inEvent,ref wholeData, m_manageOrderData, this.sendMessage, m_OrderLog);
        }

        //---'15.07.02 Retryあり。WaitTimeは短め、1sec
        private void FileCopy(string fromFile, string toFile, bool b)
        {
            // The copy is tried at most PRICESHEET_TRY_COUNT times, and the overwrite flag b is
            // passed straight to File.Copy.
            int tryCount = 0;
            while (true)                   //トライ制限有り
            {
                try
                {
                    // Success leaves the loop at once, so a later success after an earlier failure
                    // is not reported as an error.
                    File.Copy(fromFile, toFile,b);
                    break;
                }
                catch (Exception ex)
                {
                    tryCount++;
                    m_OrderLog.LogToMemory(OrderLog.ERR, String.Format("FileCopy() Exception : {0} : {1} : cnt={2}", ex.Message, ex.GetType(), tryCount.ToString()));
                    // With a limit of 3, the first two failures each log and sleep one second, and
                    // the third failure rethrows. With a limit of 1 or less, the first failure
                    // rethrows.
                    if (tryCount >= PRICESHEET_TRY_COUNT)
                    {
                        // A bare throw rethrows the original exception with its stack trace, so
                        // the caller sees the real File.Copy error.
                        throw;
                    }
                    // The one-second sleep blocks the calling thread, so a failing copy holds up
                    // this state machine for up to PRICESHEET_TRY_COUNT - 1 seconds.
                    Thread.Sleep(1000);
                }
            }
        }

        // '18.11.22 FAD分割デバッグ用
        private void ProcRecvDispenserFullMsg(object inEvent, tWholeData wholeData)
        {
            EventMessageDispenser evt = (EventMessageDispenser)inEvent;
            tOrderData orderData;
            OrderDataAcc.LoadOrderData(evt.Order_ID, out orderData);

            // Non-FAD orders return before the table delete at the end of this method.
            if (!orderData.orderData.IsFAD)
            {
                return;
            }

            if (IsAllOutDispenserFull(ref orderData))
            {
                // The flag makes the printer error and the attention message happen only on the
                // first all-full event; repeated full events for the same order only reach the
                // table delete.
                if (!orderData.orderData.DispenserInfo.IsOutputDispenserFull)
                {
                    orderData.orderData.DispenserInfo.IsOutputDispenserFull = true;
                    m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[{0}][FAD]  RECV EVENT_DISPENSER_FULL_WHOLE  全てのフルオートディスペンサがフル状態", orderData.dispData.Order_No_Disp));
                    // printError is set before procPrinterError is called, so that call receives
                    // the order already marked as failed.
                    orderData.printError = true;
                    procPrinterError(orderData);
                    //Order_No格納済み
                    CtrlCommon.DispErrorAttention(eErrorMessageKey.fadFullErrorWhole, 0);
                }
            }
            else
            {
                Order_Info orderInfo = new Order_Info();
                m_manageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);

                // The count checks keep the [0] accesses from failing on empty lists. The match is
                // only the first part (DivNum 1) of an order split into more than one part (DivAll
                // above 1).
                if (orderInfo.m_VFAD_Order_Info.Count > 0 &&
                    orderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0 && orderInfo.m_VFAD_Order_Info[0].m_VDivNum.Count > 0 && orderInfo.m_VFAD_Order_Info[0].m_VDivAll.Count > 0 &&
                    orderInfo.m_VFAD_Order_Info[0].m_VDivNum[0] == 1 && orderInfo.m_VFAD_Order_Info[0].m_VDivAll[0] > 1)
                {
                    for (int i = 0; i < wholeData.FAD_OrderInfo.Count; i++)
                    {
                        // Only the first remembered assignment with the same CID is removed, so
                        // the next distribution of this split order chooses its printer again.
                        if (wholeData.FAD_OrderInfo[i].sCID == orderInfo.m_VFAD_Order_Info[0].m_VCID[0])
                        {
                            m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]Kiosk分割オーダーの先頭オーダーFULLでの再振り分けの為、振り分け先情報記憶内容を一旦削除する[{0}][{1}]", wholeData.FAD_OrderInfo[i].sCID, wholeData.FAD_OrderInfo[i].sPrinterIP));
                            wholeData.FAD_OrderInfo.RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            //不具合⑤対応にて、DBから削除し再振り分けに備える
            m_manageOrderData.deleteTable(evt.Order_ID, "tbl_print_outimage_info");  //'12.11.07
        }

        //--- 割り当てプリンタが全てフル状態かを判定 '15.04.07
        public bool IsAllOutDispenserFull(ref tOrderData orderData)
        {
            //割り当てプリンタ＝プリントリストのパス毎のプリンタ
            int cntFull = 0; //フルの個数
            //FullしてるプリンタをPrtPriorityListに照らしわせる
            for (int masterCount = 0; masterCount < orderData.PrtPriorityList.Count; masterCount++)
            {
                // A priority-list printer counts once if its IP is in FullPrinterIPs; the break
                // stops it from counting again for a duplicate entry.
                for (int assignCount = 0; assignCount < orderData.orderData.DispenserInfo.FullPrinterIPs.Count; assignCount++)
                {
                    if (orderData.orderData.DispenserInfo.FullPrinterIPs[assignCount] == orderData.PrtPriorityList[masterCount])
                    {
                        cntFull++;
                        break;
                    }
                }
                // Printers unknown to m_OD4P (index -1) are skipped. A known printer whose state
                // is OFF adds one more to the count.
                int prnIdx = m_OD4P.GetPrinterIndex(orderData.PrtPriorityList[masterCount]);
                if (prnIdx != -1 && m_OD4P.MultiPrnInf[prnIdx].prnState == (Byte)eOnOff.OFF)
                {
                    cntFull++;
                    m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[{0}][FAD]  IsAllOutDispenserFull プリンタがオフライン : {1}",
                        orderData.dispData.Order_No_Disp, orderData.PrtPriorityList[masterCount]));
                }
            }
            
            //Full数とプリント先リスト数が同数ならすべてFull状態は確定
            if (orderData.PrtPriorityList.Count == cntFull)
            {
                return true;
            }

            //Fullプリンタと割り当てプリンタを照らし合わせ
            for (int cnt = 0; cnt < orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Count; cnt++)
            {
                for (int cntF = 0; cntF < orderData.orderData.DispenserInfo.FullPrinterIPs.Count; cntF++)
                {
                    if (orderData.orderData.DispenserInfo.FullPrinterIPs[cntF] == orderData.orderData.DispenserInfo.AssignPrinterIPAddress[cnt])
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        //---棚空き情報受信
        private void ProcRecvGetDispenserFreeShelf(object inEvent, ref tWholeData wholeData)
        {
            List<string> orderIDs = new List<string>();
            // Two event types arrive here: a dispenser event naming a freed IP, or an
            // EventMessageOrderID from the resume button naming a single order.
            if (inEvent.GetType() == typeof(EventMessageFullAutoDispenser))
            {
                EventMessageFullAutoDispenser evt = (EventMessageFullAutoDispenser)inEvent;
                // CONTINUE_ORDER is ignored here, so the IP stays in the full list and no order is
                // resumed.
                if (evt.Action == eDispenserErrorAction.CONTINUE_ORDER)
                {
                    //オーダを継続する場にはフル状態と認識していないオーダーを再処理しても、すべてフル状態をぬけず、おかしな事となるため、取られない '12.11.28
                    return;
                }
                m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]  RECV EVENT_DISPENSER_GET_FREE_SHELF  {0} の棚が空きました", evt.IPAddress));
                //履歴情報から棚空き情報が上がってきたIPアドレスへ印刷したオーダーで、IDのみを取得（フルにしているオーダなのでフルオート分割オーダが含まれているか否かの判定は無し）'12.10.31
                if (!wholeData.DispenserInfo.GetOrderIDs(evt.IPAddress, out orderIDs))
                {
                    wholeData.DispenserInfo.RemoveFullIPAddressList(evt.IPAddress);
                    return;
                }
                wholeData.DispenserInfo.RemoveFullIPAddressList(evt.IPAddress);
            }
            else
            {
                // 報告省略オーダによるFullauto異常時の再開ボタン押下への対応 '139-258対応'15.12.02
                EventMessageOrderID evt = (EventMessageOrderID)inEvent;
                // The resume-button path skips the IP lookup and the full-list removal entirely.
                orderIDs.Add(evt.Order_ID);
                m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]  RECV EVENT_DISPENSER_GET_FREE_SHELF  再開ボタンが押下されました"));
            }

            for (int eventCnt = 0; eventCnt < orderIDs.Count; eventCnt++)
            {
                tOrderData orderData;
                OrderDataAcc.LoadOrderData(orderIDs[eventCnt], out orderData);
                // Only FAD orders still flagged as full are resumed; the flag is cleared at the
                // end of this block, so a repeated event for the same order does nothing.
                if (orderData.orderData.IsFAD && orderData.orderData.DispenserInfo.IsOutputDispenserFull)
                {
                    //追加
                    orderData.orderData.DispenserInfo.FullPrinterIPs = new List<string>();
                    orderData.orderData.DispenserInfo.ChangePrinterCount = 0;
                    orderData.orderData.DispenserInfo.ChangeOutImageCount = 0;

                    m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("{0}[FAD]  RECV EVENT_DISPENSER_GET_FREE_SHELF  オーダー再開処理", orderData.dispData.Order_No_Disp));
                    //１．分割オーダ（又はプリント終わらずに再開したオーダー）、また、フル状態制御からリトライした時点のまま、通常画像出力タスクまで
                    //    送られたとき、一度フル状態となり、再開されたオーダは分割単位で新たなプリンタにより振り分け先が処理される可能性がある。'12.11.08
                    //２．以上の処理をはさんでいると、通常タスクの残ページ数が保持していたプリンタIPアドレスと次の処理は異なり
                    //    通常画像データNGが上がることになる(異常終了する) => tEventPrint.PrnIndex

                    //通常画像データ再振り分け確認（プリンタ取得イベント送出）
                    EventMessageOrderID evtEMOID;
                    evtEMOID = new EventMessageOrderID();

                    evtEMOID.MessageID = EvtMsg.EVENT_GET_FULLAUTO_OUT_PRINTER;
                    evtEMOID.Order_ID = orderIDs[eventCnt];
                    // These events go onto m_Queue in a fixed order, and the handlers process them
                    // in that order: printer lookup for output images, RET_CRE, RET_ML, dispenser
                    // resume, then background print.
                    m_Queue.EnqueueEvent(evtEMOID);

                    // Each global counter increment is paired with the per-order counter and a
                    // state change; the price-sheet branch below may take the global increment
                    // back.
                    m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER++;
                    orderData.orderData.DispenserInfo.ChangeOutImageCount++;
                    changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_CHANGE_PRINTER);

                    //通常画像データ再振り分け確認（プリンタ取得イベント送出）
                    EventMessageOrderID evtEMOID2;
                    evtEMOID2 = new EventMessageOrderID();

                    evtEMOID2.MessageID = EvtMsg.EVENT_RET_CRE;
                    evtEMOID2.Order_ID = orderIDs[eventCnt];
                    m_Queue.EnqueueEvent(evtEMOID2);

                    m_nPRINT_LOOP_CHANGE_PRINTER++;
                    orderData.orderData.DispenserInfo.ChangePrinterCount++;
                    changeStateW(3, 3, eWholeState.PRINT_LOOP_CHANGE_PRINTER);

                    EventMessageOrderID evtEMOID3;
                    evtEMOID3 = new EventMessageOrderID();
                    evtEMOID3.MessageID = EvtMsg.EVENT_RET_ML;
                    evtEMOID3.Order_ID = orderIDs[eventCnt];
                    m_Queue.EnqueueEvent(evtEMOID3);

                    EventMessageOrderID evtEMOIDResume;
                    evtEMOIDResume = new EventMessageOrderID();
                    evtEMOIDResume.MessageID = EvtMsg.EVENT_RESUME_DISPENSER_ORDER;
                    evtEMOIDResume.Order_ID = orderIDs[eventCnt];
                    m_Queue.EnqueueEvent(evtEMOIDResume);

                    //フルになってから再開した場合Background印刷が止まった状態になる為イベントを送信し再開するようにする
                    EventMessageOrderID evtEMOID4;
                    evtEMOID4 = new EventMessageOrderID();
                    evtEMOID4.MessageID = EvtMsg.EVENT_BACK_GROUND_PRINT;
                    evtEMOID4.Order_ID = orderIDs[eventCnt];
                    m_Queue.EnqueueEvent(evtEMOID4);

                    //割り込み印刷中の右オーダーが解除時に無限ループに陥る不具合を修正 '14-100対応'15.01.29
                    if (orderData.printTbl.Count > 0)
                    {
                        // One request object is reused, and its fields are overwritten for each
                        // matching job.
                        OutDeviceIf.OutDeviceIf.T_ABORT_JOB tJab = new OutDeviceIf.OutDeviceIf.T_ABORT_JOB();
                        for (int cntPrint = 0; cntPrint < orderData.printTbl.Count; cntPrint++)
                        {
                            for (int cntJobID = 0; cntJobID < m_OD4P.JobInfList.Count; cntJobID++)
                            {
                                if (orderData.printTbl[cntPrint].Job_ID == m_OD4P.JobInfList[cntJobID].Job_ID)
                                {
                                    //削除準備時に退避しておいた wholeDataのwaitDeletePOMに対して結果を反映する'1.30
                                    orderData.waitDeletePOM = eDeleteResult.SEND_ABORT_REQ;

                                    tJab.Order_ID = orderData.evtData.Order_ID;
                                    tJab.Job_ID = orderData.printTbl[cntPrint].Job_ID;//残りJobAbort
                                    tJab.ipAdress = orderData.printTbl[cntPrint].ipAddress;
                                    tJab.Order_No_Disp = orderData.orderData.Order_No_Disp;//プリント中のOrder_No；単一オーダ削除なので値は一つ
                                    OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
                                    // The abort goes to the EZLab device in EZLab mode and to
                                    // m_OD4P otherwise. retErr is not inspected, so a failed abort
                                    // is not logged here.
                                    if (RunningMode.IsEZLabMode())
                                    {
                                        ((OutDeviceIf.OutDeviceIf)m_OD4EZLab).AbortJob(tJab, out retErr);
                                        m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]  ProcRecvGetDispenserFreeShelf  m_OD4EZLab.AbortJob CALLED"));
                                    }
                                    else
                                    {
                                        ((OutDeviceIf.OutDeviceIf)m_OD4P).AbortJob(tJab, out retErr);
                                        m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]  ProcRecvGetDispenserFreeShelf  m_OD4P.AbortJob CALLED"));
                                    }
                                }
                            }
                        }
                    }

                    m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]  RECV  ProcRecvGetDispenserFreeShelf"));
                    //値段印刷シートで遅延していたオーダであった場合(画像分割印刷判定は上にて行わない。下の設定にてプリント加減算無し)
                    for (int cnt = 0; cnt < wholeData.PriceImageData.Count; cnt++)
                    {
                        bool isSet = false;
                        if (wholeData.PriceImageData[cnt].Order_ID == orderIDs[eventCnt])
                        {//値段印刷画像情報のオーダーにフルのオーダがあった場合
                            isSet = true;
                        }
                        else if (wholeData.PriceImageData[cnt].SubOrder_ID == orderIDs[eventCnt])
                        {//値段印刷画像情報の分割オーダーにフルのオーダがあった場合
                            isSet = true;
                        }

                        //該当した場合、プリントオブジェクトが除外されてしまっているので、INIMAGEステートより戻す
                        if (isSet)
                        {
                            bool isProsPrintS = false;//印刷枚数が初期値かどうか

                            //最終値段シートなら最終プリントデータがのっている段階では必ず値段シートプリントの印刷枚数は初期値
                            if (ePrintType.MEDIA_COPY == wholeData.PriceImageData[cnt].PrintType ||
                                ePrintType.PRINT_RE_PRICEPRINT == wholeData.PriceImageData[cnt].PrintType)
                            {//プリントタスクに送られていない
                                isProsPrintS = true;
                                m_nPRINT_LOOP_CHANGE_PRINTER--;
                                m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER--;
                            }
                            //最終値段シートでない場合（写真プリント情報の部分）フルになっている（否、なりかけている）タスク
                            //テストパターン4にて値段シート横取りによる演算ミス有り'12.10.19
                            else if (wholeData.PriceImageData[cnt].SubOrder_ID != null && wholeData.PriceImageData[cnt].SubOrder_ID != String.Empty)
                            {//分割オーダはプリントトランザクションに積まれるので
                                isProsPrintS = true;
                                //ここまで該当処理を進めている時点で（フル状態を許容してから）自BIMの演算の施工としては、値段シート単体のプリントは終了している。
                                //かつ印刷画像トランザクションの値段シートを除いたprintTblは加減算0にも関わらず
                                //しかしながら先行の画像出力タスクでこの追加処理を通るのは必ず最終コマの際で、最終ページ数加算検知時には既に減算され終わっている為
                                //演算のミスマッチを防ぐため、減算分を加算しておく
                                m_nPRINT_LOOP_CHANGE_PRINTER--;
                                m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER--;
                            }
                            //最終値段シートでないが分割でもない場合、値段シートのタスクはあるが値段シートのみを振り分け先を決定する段階で
                            //処理を行わせる為にその段階ではフルとして後で無視して最初から処理するのと同じ状態とする。'12.10.26
                            else if (orderData.orderData.OutPrintSw == eOnOff.OFF && orderData.orderData.OutIndexSw == eOnOff.OFF && orderData.orderData.OutMediaSw == eOnOff.ON)
                            {
                                isProsPrintS = true;
                            }
                            //テストパターン7　向きで経過時間明確化
                            changeStateW(3, 16, eWholeState.PRICESHEETPRINT_DISPENSER_FULL);
                            orderData.orderData.DispenserInfo.bIsSendPriceIni = true;//印刷先が決まった時点で、印刷ステートへ遷移させる（CheckDispenserFullのステートより）

                            //最終値段シートがそもそもプリント対象もしくはテスト対象としてプリントに送られていたら
                            if (isProsPrintS)
                            {
                                //ステータスどうり画像出力ごとのフルオートプリントオーダを作成する為次のイベントを送出
                                EventMessageOrderID evtEMOID5;
                                evtEMOID5 = new EventMessageOrderID();
                                evtEMOID5.MessageID = EvtMsg.EVENT_PRINT_START;
                                evtEMOID5.Order_ID = orderIDs[eventCnt];
                                evtEMOID5.bIsCompletePrint = false;
                                m_Queue.EnqueueEvent(evtEMOID5);

                                //フルオートで画像出力オーダー未作成の場合がある為（値段シートプリントのみのオーダーの場合）、再生成するようにIMAGEIDをINIする
                                EventMessageOrderID evtEMOID6;
                                evtEMOID6 = new EventMessageOrderID();
                                evtEMOID6.MessageID = EvtMsg.EVENT_STATE_INITIALIZE;
                                evtEMOID6.Order_ID = orderIDs[eventCnt];
                                m_Queue.EnqueueEvent(evtEMOID6);
                                m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[FAD]  SEND  EVENT_STATE_INITIALIZE  ( statePRICE_SHEET_PRINT )"));
                            }
                            break;
                        }
                    }
                    //分割オーダの場合のコピー終了
                    if (0 < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count)
                    {// ディレクトリーコピー
                        // Each order listed in the copy results is loaded, and its state slots are
                        // set back to processing and to the output-image and frame-sort-wait
                        // states.
                        for (int i = 0; i < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count; i++)
                        {
                            tOrderData tempOrderData = new tOrderData();
                            OrderDataAcc.LoadOrderData(orderData.orderData.DispenserInfo.tEventMessageCopyResult[i].OrderID, out tempOrderData);

                            //orderIDから持ってきたディレクトリ情報が保持済みの場合、情報が保持されない場合、一度リトライする感じで
                            tempOrderData.state00[0] = eOrderState.PROCESSING;
                            tempOrderData.state01[4] = eOrderState.PRINT_OUTIMAGE;
                            tempOrderData.state01[5] = eOrderState.MEDIA_OUTIMAGE;
                            tempOrderData.state02[5] = eOrderState.MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML;
                        }
                    }

                    // Clearing the flag ends the resume for this order, so the
                    // IsOutputDispenserFull check above will skip it on a later event.
                    orderData.orderData.DispenserInfo.IsOutputDispenserFull = false;
                }
            }
        }

        //---棚空き検知受信(異常時対応棚に印刷したオーダを再印刷対象オーダとする為、化２オーダによる直接の出力確定)'12.10.30
        private void ProcRecvDispenserFreeShelf(object inEvent, ref tWholeData wholeData)
        {
            EventMessageDispenser evt = (EventMessageDispenser)inEvent;
            tOrderData orderData;
            OrderDataAcc.LoadOrderData(evt.Order_ID, out orderData);

            if (!orderData.orderData.IsFAD)
            {
                return;
            }
            m_OrderLog.LogToMemory(OrderLog.NORMAL, String.Format("[{0}][FAD]  RECV EVENT_DISPENSER_FREE_SHELF  空きがあるため出力します  JobID : {1}", orderData.dispData.Order_No_Disp, evt.JobID));
            // No events are queued here; the order is only marked as having free space, and its IP
            // is removed from the full list.
            orderData.orderData.DispenserInfo.IsDispenserFree = true;
            wholeData.DispenserInfo.RemoveFullIPAddressList(evt.IPAddress);
        }

        //---ディスペンサFullAutoエラー受信(複数のフルオートディスペンサで１つのオーダ情報で処理される為、継続オーダーはアスキーでのホトリも可能なので、Order情報取得時にMaster画像出力と画像出力にステータスが上がったかを判定する)'12.11.05
        private void ProcRecvDispenserError(object inEvent, ref tWholeData wholeData)
        {
            EventMessageFullAutoDispenser evt = (EventMessageFullAutoDispenser)inEvent;

            // Only CONTINUE_ORDER is acted on; for any other action this handler does nothing.
            if (evt.Action == eDispenserErrorAction.CONTINUE_ORDER)
            {
                for (int orderCount = 0; orderCount < wholeData.acqImage.Count; orderCount++)
                {
                    List<string> prtIps;
                    // The IPs come back without duplicates, so each order can match the error IP
                    // at most once.
                    GetAssignmentPrinterIP(ref wholeData, wholeData.acqImage[orderCount].Order_ID, out prtIps);
                    for (int prtCount = 0; prtCount < prtIps.Count; prtCount++)
                    {
                        if (prtIps[prtCount] == evt.IPAddress)
                        {
                            tOrderData orderData = new tOrderData();
                            OrderDataAcc.LoadOrderData(wholeData.acqImage[orderCount].Order_ID, out orderData);
                            // printError is set before procPrinterError is called, as in the
                            // all-full path.
                            orderData.printError = true;

                            procPrinterError(orderData);
                            // This records which order used the failed IP;
                            // ProcRecvGetDispenserFreeShelf later reads it back with GetOrderIDs
                            // to find the orders to resume.
                            wholeData.DispenserInfo.AddDispenserIPAddressList(evt.IPAddress, wholeData.acqImage[orderCount].Order_ID);

                            //tableへ書き込みフラグ状態を記録(DispenserInfoの情報に書き込みステータスデータ・フルへ向かうオーダの値段印刷シートをのステータスの巻き戻し・
                            orderData.orderData.DispenserInfo.IsOutputDispenserFull = true;//書き込みのステータスへ変更

                            for (int cnt = 0; cnt < wholeData.PriceImageData.Count; cnt++)
                            {
                                // Price sheets are matched on either the order ID or the sub-order
                                // ID.
                                if (wholeData.PriceImageData[cnt].Order_ID == wholeData.acqImage[orderCount].Order_ID ||
                                    wholeData.PriceImageData[cnt].SubOrder_ID == wholeData.acqImage[orderCount].Order_ID)
                                {
                                    //テストパターン11で長く止まった後にプリントに送られるのを防ぐ
                                    wholeData.PriceImageData[cnt].IsExecute = false;

                                    //値段印刷シートの変更をする際に値段印刷シートデータがプリント対象になる為、無効となるまで待機ループさせる
                                    wholeData.PriceImageData[cnt].IsTaxSet = false;
                                    // The guard keeps an empty Item list from failing on the [0]
                                    // access; only the first item's state is rolled back to
                                    // UnMake.
                                    if (0 < wholeData.PriceImageData[cnt].Item.Count)
                                        wholeData.PriceImageData[cnt].Item[0].State = ePriceState.PRICE_IMAGE_IS_UnMake;
                                }
                            }
                        }
                    }
                }
            }
        }

        //---指定分割したオーダ情報内の印刷先のIPを取得（システム停止時で取得不可ケース）
        private bool GetAssignmentPrinterIP(ref tWholeData wholeData, string Order_ID, out List<string> IPAddresses)
        {
            // Returns the union of the order's output-image IPs, its label index printer IP and
            // its price-sheet IPs, in first-seen order and without duplicates. For example, output
            // images on A, A, B, index B and price sheet C give A, B, C.
            IPAddresses = new List<string>();

            tOrderData orderData = new tOrderData();
            OrderDataAcc.LoadOrderData(Order_ID, out orderData);
            //画像出力情報が空でない場合はそちらを参照（値段印刷シートのみをプリントする場合、印刷メッセージ情報だけ先に送られた状態もある為）
            for (int cnt = 0; cnt < orderData.printOutImageTbl.Count; cnt++)
            {
                if (!IPAddresses.Contains(orderData.printOutImageTbl[cnt].ipAddress))
                {
                    IPAddresses.Add(orderData.printOutImageTbl[cnt].ipAddress);
                }
            }
            if (!IPAddresses.Contains(orderData.strLabelIndexPrinterIpAdress))
            {//インデックスプリンタ追加
                // The index printer IP is added without checking for null or empty, so such a
                // value can appear in the list.
                IPAddresses.Add(orderData.strLabelIndexPrinterIpAdress);
            }

            //最終値段シートも情報に入れておく
            for (int cnt = 0; cnt < wholeData.PriceImageData.Count; cnt++)
            {
                // Price sheets are matched here by Order_ID only; SubOrder_ID is not consulted.
                if (Order_ID == wholeData.PriceImageData[cnt].Order_ID)
                {
                    if (!IPAddresses.Contains(wholeData.PriceImageData[cnt].IPAddress))
                    {
                        IPAddresses.Add(wholeData.PriceImageData[cnt].IPAddress);
                    }
                }
            }
            // Always returns true; callers get the result only through IPAddresses.
            return true;
        }
    }
}
