/*
 * Answers IPC requests for the whole state machine. Most handlers copy the payload out of a
 * TEventIPC, parse it with XmlAccess into a request struct, do the work, and pass a serialized
 * reply to sendMessage addressed to CRegAcc's name for enOrderComtrol; the scanner request goes to
 * "ScannerCtrl" instead. The work covers system-info acquisition from the EZSM device,
 * film-development totals, resetting and exporting totals, and editing the all-printer-info XML.
 * The printer handlers share that file through CRegAcc.getAllPrinterInfoPath, a pre copy and a tmp
 * copy, and publish committed contents through ALLPRNXMLMan.set. func_B300 starts an APCM thread
 * on the pre copy and moves the state to waiting; func_3BE6 replies with that same pre path and
 * returns the state to idle.
 */
namespace ZENROTIX.Controller.ManageOrder
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.IO;
    using Microsoft.VisualBasic;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageAPCM;
    using ZENROTIX.Controller.ManageQueue;
    using System.Text;
    using System.Threading;
    using ZENROTIX.DB.manageTotalData;

    public partial class WholeStateMachine
    {
        /// <summary>
        /// Asks the EZSM device at the URL from the request for its system info and answers with
        /// 0x3B21. When m_iResult is 0 the reply has result 0 and the interface version is stored
        /// in RunningMode.NMPIFVersion; otherwise the reply has result 1 and the stored version is
        /// left as it was. The reply also returns the URL from the request.
        /// </summary>
        private void func_B321(object inEvent)
        {

            m_OrderLog.LogToMemory(2, "Event_B321 Received");
            TEventIPC myRecEvnt = (TEventIPC)inEvent;
            // Only the first dataLen bytes of data are copied, so the parser sees exactly the
            // received payload whatever the size of the backing array.
            byte[] buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);
            IPC_B321 ipcs;
            XmlAccess.XMLMem2Struct<IPC_B321>(buffer, out ipcs);

            string eZSMURL = ipcs.m_FIPC_Body_B321.m_FEZSM_URL;

            OutDeviceIf.OutDeviceIf.ZenrotixSystemInfo info = null;
            // info starts as null and is read right after this call, so GetSystemInfo must set it
            // even when acquisition fails.
            m_OD4EZSM.GetSystemInfo(out info, eZSMURL);
            IPC_3B21 ipc = new IPC_3B21();
            ipc.m_FIPC_Header.m_FMessageID = "0x3B21";
            if (info.m_iResult == 0) //No error
            {
                ipc.m_FIPC_Body_3B21.m_FResult = 0;
                RunningMode.NMPIFVersion = info.m_strInterfaceVersion;
                m_OrderLog.LogToMemory(2, "Event_B321 System Acqusition successful");
            }
            else
            {
                ipc.m_FIPC_Body_3B21.m_FResult = 1;
                m_OrderLog.LogToMemory(2, "Event_B321 System Acqusition Failed");
            }

            ipc.m_FIPC_Body_3B21.m_FEZSM_URL = eZSMURL;
            byte[] s2;
            XmlAccess.XMLStruct2Mem<IPC_3B21>(ipc, out s2);

            // 15137 equals 0x3B21, the ID written into the header.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 15137, s2);
            m_OrderLog.LogToMemory(2, "0x3B21 Sent to Setting Module");
        }

        /// <summary>
        /// Handles the film-development total request. When the first one-pass option of the first
        /// operator selection is above zero, the request is forwarded to the scanner as 0x3804 and
        /// no reply is sent here. Otherwise the request is answered at once with B30D carrying a
        /// single result of 1.
        /// </summary>
        private void func_B30D(object inEvent)
        {
            TEventIPC myRecEvnt = (TEventIPC)inEvent;
            byte[] buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);
            IPC_B30D ipcs;
            XmlAccess.XMLMem2Struct<IPC_B30D>(buffer, out ipcs);

            this.m_OrderLog.LogToMemory(2, "フィルム現像集計データ取得要求[B30DH]受信");
            bool scannerFlg = false;
            // All three checks are needed, because either list can be empty and indexing [0] on an
            // empty list throws; only a value above zero counts as a scanner to total.
            if ((0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II.Count) &&
               (0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass.Count) &&
               (0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VT15_S1_II[0].m_VOption_OnePass[0]))
            {
                scannerFlg = true;
            }

            //集計対象スキャナーありの場合
            bool setIpcFlgB30D = false;
            if (scannerFlg)
            {
                //スキャナー集計要求を送信
                IPC_3804 ipc804H = new IPC_3804();
                ipc804H.m_FIPC_Header.m_FMessageID = "0x3804";
                ipc804H.m_FIPC_Body_3804.m_FTalmevexXMLVersion = 1;
                this.m_OrderLog.LogToMemory(2, "フィルム現像集計データ取得要求[3804H]送信");
                EventMessage eventMessage = new EventMessage();
                eventMessage.MessageID = EvtMsg.EVENT_3B0F;
                // The timer is started before the send, so a scanner that never answers raises
                // EVENT_3B0F after 30 * 1000 = 30000 ms.
                m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_IPC_3804H, 30 * 1000, eventMessage);

                //--送信処理
                byte[] bytData;
                XmlAccess.XMLStruct2Mem<IPC_3804>(ipc804H, out bytData);
                // 14340 equals 0x3804.
                sendMessage("ScannerCtrl", 14340, bytData);
            }
            else
            {
                //集計対象スキャナーありーでなければB30Dを送信
                setIpcFlgB30D = true;
            }

            //IPC_3B30D使用フラグがONであれば、
            if (setIpcFlgB30D)
            {
                IPC_B30D ipc = new IPC_B30D();
                //send B30D
                ipc.m_FIPC_Header.m_FMessageID = "0xB30D";
                ipc.m_FIPC_Body_B30D.m_FTalmevexXMLVersion = 1;
                // m_VResult is a list, and exactly one entry, 1, is added to it.
                ipc.m_FIPC_Body_B30D.m_VResult.Add(1);

                this.m_OrderLog.LogToMemory(2, "フィルム現像集計データ取得応答[B30DH]送信");

                byte[] data;
                XmlAccess.XMLStruct2Mem<IPC_B30D>(ipc, out data);
                // 45837 equals 0xB30D, the same ID as the request.
                sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 45837, data);
            }
        }



        /// <summary>
        /// Resets one total chosen by m_FType: 1 is the daily total, 2 is counter 1 and 3 is
        /// counter 2. Each of these three resets both the total database and the matching publisher
        /// total. Any other type resets nothing and is answered with result 1. The 0x3B09 reply
        /// reports only the outcome of m_manageTotalData.Reset.
        /// </summary>
        private void func_B309(object inEvent)
        {
            TEventIPC myRecEvnt = (TEventIPC)inEvent;
            byte[] buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);
            IPC_B309 ipcs;
            XmlAccess.XMLMem2Struct<IPC_B309>(buffer, out ipcs);

            this.m_OrderLog.LogToMemory(2, "集計情報リセット要求[B309H]受信 Type(" + ipcs.m_FIPC_Body_B309.m_FType + ")");

            // Start time for the receipt-to-reply duration that is logged with the reply.
            DateTime dtResetstart = DateTime.Now;
            TimeSpan ts;

            bool isSucceed = false;
            switch (ipcs.m_FIPC_Body_B309.m_FType)
            {
                case 1:
                    //Total Reset
                    isSucceed = this.m_manageTotalData.Reset(manageTotalData.eTalmevexDbTotalType.NKCDB_DAILY_TOTAL);
                    m_OD4Pub.ResetTotal(OutDeviceIf.OutDeviceRenveRex.eNKPBTotalType.NKPB_DAILY_TOTAL);

                    // Only the daily reset also queues a BACKUP_QT_Request message to the operator
                    // screen.
                    OpeScreenMessageOnly opeMsgOnly = new OpeScreenMessageOnly();
                    opeMsgOnly.messageID = eOpeScrnMessage.BACKUP_QT_Request;
                    m_OpeScreen.EnqueueEvent(opeMsgOnly);

                    break;
                case 2:
                    //Counter1 Reset
                    isSucceed = this.m_manageTotalData.Reset(manageTotalData.eTalmevexDbTotalType.NKCDB_COUNTER1);
                    m_OD4Pub.ResetTotal(OutDeviceIf.OutDeviceRenveRex.eNKPBTotalType.NKPB_COUNTER1);
                    break;
                case 3:
                    //Counter2 Reset
                    isSucceed = this.m_manageTotalData.Reset(manageTotalData.eTalmevexDbTotalType.NKCDB_COUNTER2);
                    m_OD4Pub.ResetTotal(OutDeviceIf.OutDeviceRenveRex.eNKPBTotalType.NKPB_COUNTER2);
                    break;
                default:
                    break;
            }

            //Send result
            IPC_3B09 ipc = new IPC_3B09();
            ipc.m_FIPC_Header.m_FMessageID = "0x3B09";
            ipc.m_FIPC_Body_3B09.m_FTalmevexXMLVersion = 1;
            if (isSucceed)
            {
                ipc.m_FIPC_Body_3B09.m_FResult = 0;
            }
            else
            {
                ipc.m_FIPC_Body_3B09.m_FResult = 1;
            }
            // Elapsed time from receipt to reply; for example, a reset taking 2.5 s logs
            // 00:00:02.5000000.
            ts = DateTime.Now - dtResetstart;
            this.m_OrderLog.LogToMemory(2, "集計情報リセット応答[3B09H]送信 TimeSpan(B309H受信-3B09H送信) is " + ts.ToString());

            byte[] data;
            XmlAccess.XMLStruct2Mem<IPC_3B09>(ipc, out data);
            // 15113 equals 0x3B09.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 15113, data);
        }
        /// <summary>
        /// Exports totals to the XML files named in the request. For the daily total, counter 1,
        /// counter 2 and the publisher total, a non-empty path list makes that total export to the
        /// first path in its list. isSucceed starts true and each export overwrites it, so the
        /// reply carries the outcome of the last export that ran. A request with no paths at all is
        /// answered with result 0.
        /// </summary>
        private void func_B308(object inEvent)
        {
            TEventIPC myRecEvnt = (TEventIPC)inEvent;
            byte[] buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);
            IPC_B308 ipcs;
            XmlAccess.XMLMem2Struct<IPC_B308>(buffer, out ipcs);

            this.m_OrderLog.LogToMemory(2, "集計情報取得要求[B308H]受信");

            DateTime dtResetstart = DateTime.Now;
            TimeSpan ts;

            bool isSucceed = true;

            //集計情報の取得(Daily Total)
            if (0 < ipcs.m_FIPC_Body_B308.m_VFilePathDailyTotals.Count)
            {
                isSucceed = m_manageTotalData.MakeXMLFile(manageTotalData.eTalmevexDbTotalType.NKCDB_DAILY_TOTAL, ipcs.m_FIPC_Body_B308.m_VFilePathDailyTotals[0]);
            }

            //集計情報の取得(Counter 1)
            if (0 < ipcs.m_FIPC_Body_B308.m_VFilePathTotalCounter.Count)
            {
                isSucceed = m_manageTotalData.MakeXMLFile(manageTotalData.eTalmevexDbTotalType.NKCDB_COUNTER1, ipcs.m_FIPC_Body_B308.m_VFilePathTotalCounter[0]);
            }

            //集計情報の取得(Counter 2)
            if (0 < ipcs.m_FIPC_Body_B308.m_VFilePathTotalCounter2.Count)
            {
                isSucceed = m_manageTotalData.MakeXMLFile(manageTotalData.eTalmevexDbTotalType.NKCDB_COUNTER2, ipcs.m_FIPC_Body_B308.m_VFilePathTotalCounter2[0]);
            }

            //集計情報の取得(Zenrotix Publisher)
            if (0 < ipcs.m_FIPC_Body_B308.m_VFilePathPublisherTotal.Count)
            {
                // The publisher export is timed on its own, and its result and duration are
                // logged.
                DateTime dt = DateTime.Now;
                isSucceed = m_OD4Pub.GetTotal(ipcs.m_FIPC_Body_B308.m_VFilePathPublisherTotal[0]);
                ts = DateTime.Now - dt;
                this.m_OrderLog.LogToMemory(2, "集計 ZenrotixPublisher GetTotal() result(" + isSucceed.ToString() + ") TimeSpan is " + ts.ToString());
            }

            //Send result
            IPC_3B08 ipc = new IPC_3B08();
            ipc.m_FIPC_Header.m_FMessageID = "0x3B08";
            ipc.m_FIPC_Body_3B08.m_FTalmevexXMLVersion = 1;
            if (isSucceed)
            {
                ipc.m_FIPC_Body_3B08.m_FResult = 0;
            }
            else
            {
                ipc.m_FIPC_Body_3B08.m_FResult = 1;
            }
            ts = DateTime.Now - dtResetstart;
            this.m_OrderLog.LogToMemory(2, "集計情報取得応答[3B08H]送信 TimeSpan(B308H受信-3B08H送信) is " + ts.ToString());

            byte[] data;
            XmlAccess.XMLStruct2Mem<IPC_3B08>(ipc, out data);
            // 15112 equals 0x3B08.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 15112, data);
        }

        /// <summary>
        /// Wakes one waiter on ResultWaitSemaphore when the semaphore exists, then sets the state
        /// to CONFIG_MANAGEMENT_UNSTART.
        /// </summary>
        private void func_B304()
        {
            if (commonGlobal.ResultWaitSemaphore != null)
            {
                //if count buffer do not empty the excute Release
                try
                {
                    commonGlobal.ResultWaitSemaphore.Release(1);
                }
                catch (SemaphoreFullException semaFullEx)
                {
                    // Release throws SemaphoreFullException when the count is already at its
                    // maximum; the exception is logged and the state change below still happens.
                    m_OrderLog.LogToMemory(0, semaFullEx.Message + " : " + semaFullEx.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, semaFullEx.StackTrace);
                }
            }

            changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_UNSTART);
        }

        /// <summary>
        /// Starts printer-info acquisition. The APCM response timer is started first. The pre XML
        /// is then replaced by a fresh copy of the current all-printer info, and an APCM thread is
        /// started on that copy with m_Queue. Finally the state moves to waiting for the APCM
        /// response, and then to its timeout-1 substate.
        /// </summary>
        private void func_B300()
        {
            startTimer_TIMEOUT_APCM_TIMEOUT_RESPONSE();

            string preXmlFullPath = getAllPrinterInfoPreXmlFullPath();
            if (File.Exists(preXmlFullPath))
            {
                File.Delete(preXmlFullPath);
            }
            FileCopy(CRegAcc.getAllPrinterInfoPath(), preXmlFullPath, true);

            // The thread is given the pre copy, not the current file; func_3BE6 later reports this
            // same pre path.
            manageAPCM.createAPCM_PrinterInfo_Thread(preXmlFullPath, m_Queue);

            changeStateW(3, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE);
            changeStateW(4, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT1);
        }

        /// <summary>
        /// Answers the APCM printer-info result with 0x3B00: result 0 when m_evnt.result is 0 and 1
        /// otherwise, plus the pre XML path in both cases. The IP duplication check runs on both
        /// branches, and after the send the state returns to CONFIG_MANAGEMENT_STARTING_IDLE.
        /// </summary>
        private void func_3BE6(object inEvent)
        {
            EventMessageAPCM m_evnt = (EventMessageAPCM)inEvent;

            IPC_3B00 ipc = new IPC_3B00();
            string preXmlFullPath = getAllPrinterInfoPreXmlFullPath();

            //--構造体設定処理
            ipc.m_FIPC_Header.m_FMessageID = "0x3B00";
            ipc.m_FIPC_Body_3B00.m_FTalmevexXMLVersion = 1;
            if (m_evnt.result == 0)
            {
                ipadressDuplicationCheck();
                ipc.m_FIPC_Body_3B00.m_FResult = 0;
            }
            else
            {
                ipadressDuplicationCheck();
                ipc.m_FIPC_Body_3B00.m_FResult = 1;
            }
            ipc.m_FIPC_Body_3B00.m_VAllPrinterInfo_Xml_Path.Add(preXmlFullPath);
            m_OrderLog.LogToMemory(2, "PrinterInfo Response(result=" + m_evnt.result + ")");

            //--送信処理
            byte[] s2;
            XmlAccess.XMLStruct2Mem<IPC_3B00>(ipc, out s2);

            //Redundancy control
            this.sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 15104, s2);

            changeStateW(3, 9, eWholeState.CONFIG_MANAGEMENT_STARTING_IDLE);
        }

        /// <summary>
        /// Returns one printer's entry after refreshing its paper info. The request's first machine
        /// type name, its first IP address and its IF_Kind go to manageAPCM.GetPaperInfo together
        /// with the pre XML path, and that file is read back afterwards. The reply copies the
        /// request's header ID and XML version and starts at result 1, which becomes 0 only when an
        /// entry is picked.
        /// </summary>
        private void func_B306(object inEvent)
        {
            m_OrderLog.LogToMemory(2, "EVENT_3BEA : exec");
            TEventIPC myRecEvnt = (TEventIPC)inEvent;

            byte[] buffer;
            buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);

            //UTF8からShiftJISに変換
            byte[] r_buffer = XmlAccess.XMLString2Mem(System.Text.Encoding.Default.GetString(buffer));

            // The raw bytes are first turned into a string with Encoding.Default and then back
            // into bytes through XmlAccess.XMLString2Mem, and only then parsed.
            IPC_B306 ipcE3B;
            //--構造体に格納した処理
            XmlAccess.XMLMem2Struct<IPC_B306>(r_buffer, out ipcE3B);

            IPC_B306 ipc = new IPC_B306();

            // Only index 0 of each list is read, so the request must carry at least one machine
            // type name and one IP address; an empty list throws before the try block is reached.
            string strCon_Model = ipcE3B.m_FIPC_Body_B306.m_FPrinters_Info.m_VMachineTypeName[0];
            string strCon_Adr = ipcE3B.m_FIPC_Body_B306.m_FPrinters_Info.m_VIPAddress[0];

            int strCon_type = ipcE3B.m_FIPC_Body_B306.m_FPrinters_Info.m_FIF_Kind;

            ipc.m_FIPC_Header.m_FMessageID = ipcE3B.m_FIPC_Header.m_FMessageID;
            ipc.m_FIPC_Body_B306.m_FTalmevexXMLVersion = ipcE3B.m_FIPC_Body_B306.m_FTalmevexXMLVersion;
            ipc.m_FIPC_Body_B306.m_FResult = 1;

            try
            {
                int retVal = manageAPCM.GetPaperInfo(strCon_type, strCon_Adr, strCon_Model,
                                                     getAllPrinterInfoPreXmlFullPath());

                // For IF_Kind 4, retVal is not checked, and the first entry of kind 4 in the file
                // is taken whatever its address or model.
                if (strCon_type == 4)
                {
                    //超音波は別で作る。
                    ALLPRNXML allPrnXml;
                    XmlAccess.XMLFile2Struct<ALLPRNXML>(getAllPrinterInfoPreXmlFullPath(), out allPrnXml);

                    for (int i = 0; i < allPrnXml.m_VPrinters_Info.Count; i++)
                    {
                        if (allPrnXml.m_VPrinters_Info[i].m_FIF_Kind == 4)
                        {
                            // The entry is sent without its paper list, because m_VPaper_Info is
                            // cleared after the assignment.
                            ipc.m_FIPC_Body_B306.m_FPrinters_Info = allPrnXml.m_VPrinters_Info[i];
                            ipc.m_FIPC_Body_B306.m_FPrinters_Info.m_VPaper_Info.Clear();
                            ipc.m_FIPC_Body_B306.m_FResult = 0;

                            break;
                        }
                    }
                }
                else if (retVal == 0)
                {
                    // Other kinds need GetPaperInfo to return 0, and the entry must match both the
                    // first IP address and the first machine type name of the request; with no
                    // match the result stays 1.
                    ALLPRNXML allPrnXml;
                    XmlAccess.XMLFile2Struct<ALLPRNXML>(getAllPrinterInfoPreXmlFullPath(), out allPrnXml);

                    for (int i = 0; i < allPrnXml.m_VPrinters_Info.Count; i++)
                    {
                        if (allPrnXml.m_VPrinters_Info[i].m_VIPAddress[0] == ipcE3B.m_FIPC_Body_B306.m_FPrinters_Info.m_VIPAddress[0] &&
                            allPrnXml.m_VPrinters_Info[i].m_VMachineTypeName[0] == ipcE3B.m_FIPC_Body_B306.m_FPrinters_Info.m_VMachineTypeName[0])
                        {
                            ipc.m_FIPC_Body_B306.m_FPrinters_Info = allPrnXml.m_VPrinters_Info[i];
                            ipc.m_FIPC_Body_B306.m_FPrinters_Info.m_VPaper_Info.Clear();
                            ipc.m_FIPC_Body_B306.m_FResult = 0;

                            break;
                        }
                    }
                }
                m_OrderLog.LogToMemory(3, "func_B306() : GetPaperInfo()引数 : " + strCon_type + " : " + strCon_Adr + " : " + strCon_Model + " : res = " + retVal);
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "func_B306() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                // An exception from GetPaperInfo or from reading the file gives result 1, and the
                // reply is still sent.
                ipc.m_FIPC_Body_B306.m_FResult = 1;
            }

            //--送信処理
            byte[] data;

            XmlAccess.XMLStruct2Mem<IPC_B306>(ipc, out data);

            //UTF8からShiftJISに変換
            byte[] s_buffer = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, data);

            // The serialized reply was converted from UTF-8 to Encoding.Default bytes above; 45830
            // equals 0xB306.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 45830, s_buffer);
        }

        /// <summary>
        /// Updates or deletes a printer in the all-printer-info file, then sends the request back
        /// with the file path appended. A non-empty m_VUnitNo list means update, with result 0 or 1
        /// taken from UpdateAllPrinterInfo. An empty list means delete every entry whose first IP
        /// address equals the request's.
        /// </summary>
        private void func_B301(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            TEventIPC myRecEvnt = (TEventIPC)inEvent;

            byte[] buffer;
            buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);

            //UTF8からShiftJISに変換
            byte[] r_buffer = XmlAccess.XMLString2Mem(System.Text.Encoding.Default.GetString(buffer));

            IPC_B301 ipc;
            //--構造体に格納した処理
            XmlAccess.XMLMem2Struct<IPC_B301>(r_buffer, out ipc);

            manageAPCM m_manageAPCM = new manageAPCM();

            if (ipc.m_FIPC_Body_B301.m_FPrinters_Info.m_VUnitNo.Count > 0)
            {
                if (m_manageAPCM.UpdateAllPrinterInfo(ipc))
                {
                    ipadressDuplicationCheck();
                    ipc.m_FIPC_Body_B301.m_FResult = 0;
                }
                else
                {
                    ipc.m_FIPC_Body_B301.m_FResult = 1;
                }
            }
            else
            {
                // The delete branch does not set m_FResult, so the reply carries whatever result
                // value the request held.
                int delCount = 0;
                ALLPRNXML allPrnXml;
                XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrnXml);
                //same slot do
                bool e_Flag = false;
                // Each pass removes the first match and then restarts from index 0, because
                // RemoveAt shifts later entries; the loop ends after a pass that finds no match.
                // Example: entries with IPs A, B, A and a request for A take three passes,
                // removing index 0 and then index 1, and delCount ends at 2.
                do
                {
                    e_Flag = true;
                    for (int i = 0; i < allPrnXml.m_VPrinters_Info.Count; i++)
                    {
                        if (allPrnXml.m_VPrinters_Info[i].m_VIPAddress[0] == ipc.m_FIPC_Body_B301.m_FPrinters_Info.m_VIPAddress[0])
                        {
                            allPrnXml.m_VPrinters_Info.RemoveAt(i);
                            e_Flag = false;
                            delCount++;
                            break;
                        }
                    }
                }
                while (!e_Flag);
                // The file is published and duplicates are rechecked only when at least one entry
                // was removed.
                if (delCount > 0)
                {
                    ALLPRNXMLMan.set(allPrnXml);
                    ipadressDuplicationCheck();
                }
            }
            ipc.m_FIPC_Body_B301.m_VAllPrinterInfo_Xml_Path.Add(CRegAcc.getAllPrinterInfoPath());

            //--送信処理
            byte[] s2;
            XmlAccess.XMLStruct2Mem<IPC_B301>(ipc, out s2);
            //UTF8からShiftJISに変換
            byte[] s_buffer = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, s2);

            // 45825 equals 0xB301.
            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 45825, s_buffer);
        }

        /// <summary>
        /// Checks whether a printer's configuration has changed. In EZSM mode, the print job data
        /// from the device is compared as serialized XML with the current all-printer-info file,
        /// and the request payload is never read. Otherwise, the requested printer's paper info is
        /// refreshed into a tmp copy, and its model name is compared with the current file. The tmp
        /// copy replaces the current file only when the name is unchanged.
        /// </summary>
        private void func_B30E(object inEvent)
        {
            if (RunningMode.IsEZSMMode())
            {
                m_OrderLog.LogToMemory(3, "Recevied func_B30e()in EZSM Mode");

                bool acqusitionSuccessed = false;
                string printJobData = String.Empty;
                ZENROTIX.Controller.Common.XMLACC.ALLPRNXML newAllPrinterInfo = null;
                ZENROTIX.Controller.Common.XMLACC.ALLPRNXML currentAllPrinterInfo = null;
                string newMenuString = String.Empty;
                string currentMenu = String.Empty;

                // On success the device data is parsed and written to the tmp path; it is not
                // copied over the current file here.
                if (m_OD4EZSM.ExecutePrintJob(out printJobData))
                {
                    XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.ALLPRNXML>(
                        XmlAccess.XMLString2Mem(printJobData),
                        out newAllPrinterInfo);

                    UpdateAllPrinterInfo.WriteAllPrinterInfo(newAllPrinterInfo, getAllPrinterInfoTmpXmlFullPath());
                    acqusitionSuccessed = true;
                }
                else
                {
                    m_OrderLog.LogToMemory(0, "func_B30e()- Acqusition of AllPrinterInfo.XML Failed");
                }


                // Both sides are serialized with the same XmlAccess routine, so a plain string
                // comparison detects any difference.
                byte[] buff;
                XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.ALLPRNXML>(newAllPrinterInfo, out buff);
                newMenuString = XmlAccess.XMLMem2String(buff);

                XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out currentAllPrinterInfo);
                XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.ALLPRNXML>(currentAllPrinterInfo, out buff);
                currentMenu = XmlAccess.XMLMem2String(buff);


                //Compare menues
                uint result = 0; //0 = same 
                // Result 2 needs both a successful acquisition and a difference; a failed
                // acquisition is answered with 0, the same as no change.
                if (acqusitionSuccessed && !newMenuString.Equals(currentMenu))
                {
                    result = 2; //menu changed
                }

                //Send result 
                IPC_B30E resIpc = new IPC_B30E();
                resIpc.m_FIPC_Body_B30E.m_FResult = result;
                // m_FReason is always 1 in this branch.
                resIpc.m_FIPC_Body_B30E.m_FReason = 1;
                resIpc.m_FIPC_Header.m_FMessageID = "0xb30e";
                byte[] raw;
                XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.IPC_B30E>(resIpc, out raw);

                byte[] rawBuffer = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, raw);
                // 45838 equals 0xB30E.
                sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 45838, rawBuffer);

                m_OrderLog.LogToMemory(3, "func_B30e() Response Send to EZSM Mode");
                return;
            }

            TEventIPC myRecEvnt = (TEventIPC)inEvent;

            byte[] buffer;
            buffer = new byte[myRecEvnt.IpcData.dataLen];
            Buffer.BlockCopy(myRecEvnt.IpcData.data, 0, buffer, 0, myRecEvnt.IpcData.dataLen);

            //UTF8からShiftJISに変換
            byte[] r_buffer = XmlAccess.XMLString2Mem(System.Text.Encoding.Default.GetString(buffer));

            // The request is parsed twice: ipcE keeps the values as read, while ipc becomes the
            // reply and is changed below.
            IPC_B30E ipcE;
            //--構造体に格納した処理
            XmlAccess.XMLMem2Struct<IPC_B30E>(r_buffer, out ipcE);
            IPC_B30E ipc;
            //--構造体に格納した処理
            XmlAccess.XMLMem2Struct<IPC_B30E>(r_buffer, out ipc);

            string currentprintersInfoPath = CRegAcc.getAllPrinterInfoPath();
            string tmpPrintersInfoPath = getAllPrinterInfoTmpXmlFullPath();
            // GetPaperInfo works on the tmp copy, so the current file stays untouched until the
            // comparison below allows the commit.
            FileCopy(currentprintersInfoPath, tmpPrintersInfoPath, true);

            string strCon_Adr = ipcE.m_FIPC_Body_B30E.m_FPrinters_Info.m_VIPAddress[0];
            int strCon_type = ipcE.m_FIPC_Body_B30E.m_FPrinters_Info.m_FIF_Kind;

            int retVal = manageAPCM.GetPaperInfo(strCon_type, strCon_Adr, ipcE.m_FIPC_Body_B30E.m_FPrinters_Info.m_VMachineTypeName[0],
                                                 tmpPrintersInfoPath);

            m_OrderLog.LogToMemory(3,
                                   "GetPaperInfo : IF_Kind=" + strCon_type + ",IpAdress=" + strCon_Adr + ",MachineTypeName" +
                                   ipcE.m_FIPC_Body_B30E.m_FPrinters_Info.m_VMachineTypeName[0] +
                                   ",res=" + retVal + "," + tmpPrintersInfoPath);

            if (retVal == 0)
            {
                string currentMachineName = "";
                string nextMachineName = "";
                ALLPRNXML prnInfo;
                ALLPRNXML prnInfo2;
                XmlAccess.XMLFile2Struct<ALLPRNXML>(currentprintersInfoPath, out prnInfo);
                XmlAccess.XMLFile2Struct<ALLPRNXML>(tmpPrintersInfoPath, out prnInfo2);

                // If several entries share the address, the last one sets the name; if none does,
                // the name stays empty. Example: a current model X and a refreshed model Y give
                // result 2, and the tmp copy is not committed.
                for (int i = 0; i < prnInfo.m_VPrinters_Info.Count; i++)
                {
                    if (prnInfo.m_VPrinters_Info[i].m_VIPAddress[0] == strCon_Adr)
                    {
                        currentMachineName = prnInfo.m_VPrinters_Info[i].m_VMachineTypeName[0];
                    }
                }
                for (int i = 0; i < prnInfo2.m_VPrinters_Info.Count; i++)
                {
                    if (prnInfo2.m_VPrinters_Info[i].m_VIPAddress[0] == strCon_Adr)
                    {
                        nextMachineName = prnInfo2.m_VPrinters_Info[i].m_VMachineTypeName[0];
                    }
                }

                if (currentMachineName != nextMachineName)
                {
                    ipc.m_FIPC_Body_B30E.m_FResult = 2;
                    ipc.m_FIPC_Body_B30E.m_FReason = 1;
                }
                else
                {
                    ipc.m_FIPC_Body_B30E.m_FResult = 0;
                    // When the name is unchanged, the tmp copy replaces the current file and its
                    // contents are published through ALLPRNXMLMan.set.
                    FileCopy(tmpPrintersInfoPath, currentprintersInfoPath, true);
                    ALLPRNXML newPrinter;
                    XmlAccess.XMLFile2Struct<ALLPRNXML>(tmpPrintersInfoPath, out newPrinter);
                    ALLPRNXMLMan.set(newPrinter);
                }
            }
            else
            {
                // When GetPaperInfo fails, the tmp copy is deleted and the result is 1.
                if (File.Exists(tmpPrintersInfoPath))
                {
                    File.Delete(tmpPrintersInfoPath);
                }
                ipc.m_FIPC_Body_B30E.m_FResult = 1;
            }

            // The reply's printer entry comes from the tmp file: the last entry whose first IP
            // matches, with its paper list cleared. With no match, the entry parsed from the
            // request is kept.
            ALLPRNXML finalPrinterInfo;
            XmlAccess.XMLFile2Struct<ALLPRNXML>(tmpPrintersInfoPath, out finalPrinterInfo);
            for (int i = 0; i < finalPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                if (finalPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == strCon_Adr)
                {
                    ipc.m_FIPC_Body_B30E.m_FPrinters_Info = finalPrinterInfo.m_VPrinters_Info[i];
                    ipc.m_FIPC_Body_B30E.m_FPrinters_Info.m_VPaper_Info.Clear();
                }
            }

            //--送信処理
            byte[] data;

            XmlAccess.XMLStruct2Mem<IPC_B30E>(ipc, out data);

            //UTF8からShiftJISに変換
            byte[] s_buffer = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, data);

            sendMessage(CRegAcc.getIpcName(eRegAcc_MODULE.enOrderComtrol), 45838, s_buffer);

            // The serial number check runs for results 0 and 1, but not when the model name
            // changed.
            if (ipc.m_FIPC_Body_B30E.m_FResult != 2)
            {
                this.CheckSerialNumber(strCon_Adr);
            }
        }
    }
}
