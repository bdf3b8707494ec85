/*
 * Handles printer and magazine status notifications for the whole-state machine. Each handler
 * finds the printer in wholeData by IP address, copies the reported fields onto it, queues display
 * events in screenEvent, and then calls sendIPC3201 to forward a one-printer status message to the
 * NKCONTROL module. Printer settings are read through ALLPRNXMLMan to resolve paper names and
 * custom machine names, and the pro-printer flag is written back there when a notification
 * disagrees with it. Outgoing IPC goes through sendIpcMessage, which makes up to four attempts and
 * reports success as a bool; failed 3201 payloads are kept per IP in send3201NGdata until a later
 * send for that IP succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Globalization;      // 最終日付取得用

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    //全体ステートマシン
    public partial class WholeStateMachine
    {
        #region changePrinterStatus
        /// <summary>
        /// Handles a printer status notification. Only the first printer whose IP matches is
        /// updated, because the loop breaks after handling it. An IP that matches no printer still
        /// reaches the release loop at the end. The order inside matters: the machine-type check
        /// reads PrinterOnLineFlg before the switch below updates it, so it can tell a printer that
        /// was not yet online from one that already was.
        /// </summary>
        private void changePrinterStatus(object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            // The cast throws InvalidCastException if the event is of any other type.
            EventMessageChangePrinterStatus eventData = (EventMessageChangePrinterStatus)inEvent;

            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                if (eventData.IPAddress == wholeData.printer[i].IPAddress)
                {
                    // The stored status is compared and logged before it is overwritten, so a
                    // repeated identical status writes no log line; both values are logged as enum
                    // names.
                    if ((int)(wholeData.printer[i].PrnStatus) != eventData.PrnState)
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.INFO, string.Format("[{0}]プリンター状態変更 : {1} => {2}", wholeData.printer[i].IPAddress, wholeData.printer[i].PrnStatus, (eOpeScreenPrinterStatus)eventData.PrnState));
                    }
                    wholeData.printer[i].PrnStatus = (eOpeScreenPrinterStatus)(eventData.PrnState);
                    wholeData.printer[i].RcvStatus = eventData.RcvState;
                    wholeData.printer[i].ControlStrip = eventData.ControlStrip;          //制御ストリップ状態
                    wholeData.printer[i].DailySetup = eventData.DailySetup;              //ユニット状態
                    wholeData.printer[i].RefillWater = eventData.RefillWater;            //給水補充状態
                    wholeData.printer[i].StartUp = eventData.StartUp;                //プリンター初期化状態
                    // FadAttachNo and FASstate are optional lists: only their first element is
                    // used, and when a list is null or empty the previously stored value is kept.
                    if ((eventData.FadAttachNo != null)
                     && (0 < eventData.FadAttachNo.Count))
                    {
                        wholeData.printer[i].FadAttachNo = eventData.FadAttachNo[0]; // アタッチメント取り付け状態
                    }
                    if ((eventData.FASstate != null)
                     && (0 < eventData.FASstate.Count))
                    {
                        wholeData.printer[i].FasState = eventData.FASstate[0];
                    }
                    //機種名対応No.27-1対応 >>>>>> 
                    OpeScreenPrinterItemEvent PrinterItemEventData = new OpeScreenPrinterItemEvent();
                    // Two screen events are queued: the full printer item and a compact status
                    // update. Printer entries are modified in place through the list indexer, so
                    // they are reference objects; the queued item is the same object, and the pro
                    // flag and online flag set further down are visible through it too.
                    PrinterItemEventData.messageID = eOpeScrnMessage.PRINTER;
                    PrinterItemEventData.item = wholeData.printer[i];
                    screenEvent.Add(PrinterItemEventData);
                    OpeScreenPrinterStatus prnstatus = new OpeScreenPrinterStatus();
                    prnstatus.messageID = eOpeScrnMessage.PRN_STATUS_UPDATE;
                    prnstatus.IPAddress = eventData.IPAddress;
                    prnstatus.SoftInfo = wholeData.printer[i].Soft_Info;
                    prnstatus.Status = wholeData.printer[i].PrnStatus;
                    screenEvent.Add(prnstatus);

                    // When the notification carries no pro flag, the flag is taken from the
                    // settings entry with the same IP, or set to 0 if that entry holds none. If no
                    // entry matches, the in-memory flag is left unchanged.
                    if (eventData.IsProPrinter.Count == 0)
                    {
                        //プリンター状態通知のデータにPROフラグがなければ、ローカルと比較
                        ALLPRNXML xmldata = ALLPRNXMLMan.get();
                        for (int k = 0; k < xmldata.m_VPrinters_Info.Count; k++)
                        {
                            // Each settings entry is expected to hold at least one IP address,
                            // since element 0 is read without a count check.
                            if (xmldata.m_VPrinters_Info[k].m_VIPAddress[0] == eventData.IPAddress)
                            {//IPアドレスが一致するプリンター
                                if (xmldata.m_VPrinters_Info[k].m_VIsProPrinter.Count > 0)
                                {
                                    wholeData.printer[i].IsProPrinter = xmldata.m_VPrinters_Info[k].m_VIsProPrinter[0];
                                }
                                else
                                {
                                    wholeData.printer[i].IsProPrinter = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        //プリンター状態通知のデータにPROフラグがあれば、比較
                        ALLPRNXML devices = ALLPRNXMLMan.get();

                        // A flag in the notification wins over both stored copies. If it differs
                        // from the in-memory value, or failing that from the saved value, both are
                        // set to it and the settings are saved with ALLPRNXMLMan.set. Example:
                        // in-memory 1, saved 0, reported 1 fails the first test and passes the
                        // second, so only the saved copy actually changes. If the saved entry has
                        // no flag yet, the reported one is appended and saved.
                        for (int k = 0; k < devices.m_VPrinters_Info.Count; k++)
                        {
                            if (devices.m_VPrinters_Info[k].m_VIPAddress[0] == eventData.IPAddress)
                            {//IPアドレスが一致するプリンター

                                if (devices.m_VPrinters_Info[k].m_VIsProPrinter.Count > 0)
                                {
                                    if (eventData.IsProPrinter[0] != wholeData.printer[i].IsProPrinter)
                                    {
                                        //dev_xmlは最初に取得するので、運用中に設定を変更しても状態通知が変更後なら反映されないため、比較対象外
                                        devices.m_VPrinters_Info[k].m_VIsProPrinter[0] = eventData.IsProPrinter[0];
                                        wholeData.printer[i].IsProPrinter = eventData.IsProPrinter[0];
                                        ALLPRNXMLMan.set(devices);
                                    }
                                    else if (eventData.IsProPrinter[0] != devices.m_VPrinters_Info[k].m_VIsProPrinter[0])
                                    {
                                        //設定値が異なるときの更新
                                        devices.m_VPrinters_Info[k].m_VIsProPrinter[0] = eventData.IsProPrinter[0];
                                        wholeData.printer[i].IsProPrinter = eventData.IsProPrinter[0];
                                        ALLPRNXMLMan.set(devices);
                                    }
                                }
                                else
                                {
                                    //設定値なし


                                    devices.m_VPrinters_Info[k].m_VIsProPrinter.Add(eventData.IsProPrinter[0]);
                                    wholeData.printer[i].IsProPrinter = eventData.IsProPrinter[0];

                                    ALLPRNXMLMan.set(devices);
                                }
                            }
                        }

                    }
                    // The machine-type check is skipped in EZLab mode and when the notification
                    // has no machine type name. It only acts on a report of state 2 for a printer
                    // not yet flagged online, which the switch below then flags online.
                    if (!RunningMode.IsEZLabMode())
                    {
                        if (eventData.MachineTypeName.Count > 0)
                        {
                            // A differing reported name raises attention 10009 with the custom
                            // name, the stored name and the IP as parameters. The stored
                            // MachineTypeName is not changed here.
                            if (wholeData.printer[i].MachineTypeName != eventData.MachineTypeName[0])
                            {
                                if ((eventData.PrnState == 2) && (wholeData.printer[i].PrinterOnLineFlg == false))
                                {
                                    List<string> parameters = new List<string>();
                                    parameters.Add(wholeData.printer[i].Custom_MachineTypeName);
                                    parameters.Add(wholeData.printer[i].MachineTypeName);
                                    parameters.Add(wholeData.printer[i].IPAddress);

                                    CtrlCommon.DispErrorAttention(10009, 0, parameters);
                                }
                            
                            }
                            else
                            {
                                // When the names agree, the serial number is checked instead,
                                // except in EZSM mode.
                                if (!RunningMode.IsEZSMMode() && eventData.PrnState == 2 && wholeData.printer[i].PrinterOnLineFlg == false)
                                {
                                    CheckSerialNumber(wholeData.printer[i].IPAddress);
                                }
                            }
                        }
                    }
                    // Maps the raw state to the online flag: 0 clears it, 1, 4 and 5 leave it as
                    // it was, and every other value, including 2, sets it.
                    switch (eventData.PrnState)
                    {
                        case 0: //OFFLINE
                            wholeData.printer[i].PrinterOnLineFlg = false;
                            break;
                        case 1: //SLEEP
                            //変更なし
                            break;
                        case 4: //POFF(前回状態=ONLINE)
                        case 5: //POFF(前回状態=SLEEP)
                            //変更なし
                            break;
                        default:
                            wholeData.printer[i].PrinterOnLineFlg = true;
                            break;
                    }

                    // The 3201 carries the status, magazines and pro flag as updated above; the
                    // break then ends the printer search at the first matching IP.
                    sendIPC3201(wholeData.printer[i]);//3201を送信
                    break;
                }
            }
            // Releases every pending entry for this notification's IP unless the printer reports
            // SLEEP. The index only advances when an entry is kept, because RemoveAt shifts the
            // next entry into slot j. Example: entries for A, B, A with A reported online removes
            // slot 0, keeps B at 0 and moves to 1, then removes the second A.
            for (int j = 0; j < commonGlobal.ErrAttn10037SemaphoreResult.Count; )//重なりが無いか
            {
                if (eventData.IPAddress.Equals(commonGlobal.ErrAttn10037SemaphoreResult[j].strIP))
                {
                    if (eventData.PrnState != (int)eOpeScreenPrinterStatus.SLEEP)
                    {
                        IPC_1002 Send0x1002 = new IPC_1002();
                        Send0x1002.m_FIPC_Header.m_FMessageID = "0x1002";   // メッセージ番号
                        Send0x1002.m_FIPC_Body_1002.m_FTalmevexXMLVersion = 1;	//バージョン番号
                        // The error XML path is resolved against the current directory, one level
                        // up in tmp, using the file name held in commonGlobal.ErrAttn10037XMLFile.
                        Send0x1002.m_FIPC_Body_1002.m_VXMLFilePath.Add(System.IO.Path.GetFullPath(@"..\tmp\" + commonGlobal.ErrAttn10037XMLFile));  //エラーXMLファイル

                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.FATAL, string.Format("☆☆☆ 自動解除を送信した : {0}", Send0x1002.m_FIPC_Body_1002.m_VXMLFilePath[0]));

                        // The 0x1002 is sent to the NKPRINT module only if that file exists. A
                        // missing file or a failed send is just logged; in both cases the entry is
                        // still removed below.
                        if (File.Exists(Send0x1002.m_FIPC_Body_1002.m_VXMLFilePath[0]))
                        {
                            byte[] buffer1;
                            XmlAccess.XMLStruct2Mem(Send0x1002, out buffer1);

                            // The serialized XML is copied into a buffer one byte longer so the
                            // message ends with a zero byte, the same framing built by sendMessage
                            // and sendIPC3201.
                            byte[] ipcData = new byte[buffer1.Length + 1];
                            System.Buffer.BlockCopy(buffer1, 0, ipcData, 0, buffer1.Length);
                            ipcData[buffer1.Length] = 0;

                            if (sendIpcMessage(ipcData, 0x1002, CRegAcc.getIpcName(eRegAcc_MODULE.NKPRINT)) == false)
                            { //HOT通知返答
                                m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.FATAL, "[PRITER_JUDGEMENT]  TIMEOUT_PRITER_JUDGEMENT  ◆◆◆ ERROR ◆◆◆  Send0x1002()  SendIpcMessage() = false  0x1002");
                            }
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.FATAL, string.Format("☆☆☆ ファイルではないので0x1002を送信しなかった : {0}", Send0x1002.m_FIPC_Body_1002.m_VXMLFilePath[0]));
                        }

                        // The display flag reset and the list removal are made together under
                        // ErrAttn10037LockObject.
                        lock (commonGlobal.ErrAttn10037LockObject)
                        {
                            commonGlobal.ErrAttn10037SemaphoeDispFlg = false;
                            commonGlobal.ErrAttn10037SemaphoreResult.RemoveAt(j);
                        }
                    }
                    else
                    {
                        j++;
                    }

                }
                else
                {
                    j++;
                }
            }
        }

        #endregion

        #region changePrinterName
        /// <summary>
        /// Copies custom machine names from the device settings onto printers with a matching IP,
        /// queuing a PRINTER screen event only for printers whose name actually changed. For each
        /// printer the search stops at the first settings entry with its IP, even when that entry
        /// has no custom name. Printers with no matching entry are left alone.
        /// </summary>
        private void changePrinterName(ref tWholeData wholeData, ref List<Object> screenEvent)
        {
            // システム構成で設定した値を反映する
            ALLPRNXML xmldata = ALLPRNXMLMan.get();
            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                for (int k = 0; k < xmldata.m_VPrinters_Info.Count; k++)
                {
                    if (wholeData.printer[i].IPAddress == xmldata.m_VPrinters_Info[k].m_VIPAddress[0])
                    {
                        //Custopm_MachineTypeNameは必ず生成する仕様になっている
                        if (xmldata.m_VPrinters_Info[k].m_VCustom_MachineTypeName.Count > 0)
                        {
                            if (wholeData.printer[i].Custom_MachineTypeName != xmldata.m_VPrinters_Info[k].m_VCustom_MachineTypeName[0])
                            {
                                wholeData.printer[i].Custom_MachineTypeName = xmldata.m_VPrinters_Info[k].m_VCustom_MachineTypeName[0];
                                OpeScreenPrinterItemEvent PrinterItemEventData = new OpeScreenPrinterItemEvent();
                                PrinterItemEventData.messageID = eOpeScrnMessage.PRINTER;
                                PrinterItemEventData.item = wholeData.printer[i];
                                screenEvent.Add(PrinterItemEventData);
                            }
                        }
                        break;
                    }
                }
            }
        }
        #endregion

        #region changeMagazineStatus
        /// <summary>
        /// マガジン状態通知受信時の処理
        /// </summary>
        /// <param name="inEvent">受信データ</param>
        /// <param name="screenEvent">画面送信用データ</param>
        /// <param name="wholeData">自機のデータ</param>
        #region changeMagazineStatus

        private void changeMagazineStatus(object inEvent, ref List<object> screenEvent, ref tWholeData wholeData)
        {
            // Only the first printer whose IP matches is rebuilt, and return ends the search after
            // it. If Out_Magagine is null the magazine list stays empty and the screen event and
            // 3201 are still sent. A notification matching no printer produces no event and no
            // IPC.
            EventMessageChangeMagazine eventData = (EventMessageChangeMagazine)inEvent;
            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                if (eventData.IPAddress == wholeData.printer[i].IPAddress)
                {
                    // The list is cleared first so that magazine j in the loop below is always the
                    // entry just added; the indexing by j relies on that.
                    wholeData.printer[i].magazine.Clear();
                    // Multipleの分繰り返す
                    if (eventData.Out_Magagine != null)
                    {
                        for (int j = 0; j < eventData.Out_Magagine.Count; j++)
                        {
                            wholeData.printer[i].magazine.Add(new OpeScreenMagazine_Item());
                            wholeData.printer[i].magazine[j].Surface = (int)eventData.Out_Magagine[j].m_FSurface;
                            wholeData.printer[i].magazine[j].Remaind = eventData.Out_Magagine[j].m_FRemaind;
                            wholeData.printer[i].magazine[j].PaperWidth = (int)eventData.Out_Magagine[j].m_FPaperWidth;
                            wholeData.printer[i].magazine[j].Feed = (int)eventData.Out_Magagine[j].m_FFeed;
                            wholeData.printer[i].magazine[j].Presence = eventData.Out_Magagine[j].m_FPresence;
                            // A missing expansion paper ID is stored as 0, which selects the
                            // standard naming branches below and in sendIPC3201.
                            if (eventData.Out_Magagine[j].m_VExpansionPaperId.Count > 0)
                            {
                                wholeData.printer[i].magazine[j].ExpansionPaperId = eventData.Out_Magagine[j].m_VExpansionPaperId[0];
                            }
                            else
                            {
                                wholeData.printer[i].magazine[j].ExpansionPaperId = 0;
                            }
                            // With feed 0 the name is derived from width and surface; with any
                            // other feed the first name sent in the notification is used as is.
                            if (eventData.Out_Magagine[j].m_FFeed == 0)
                            {
                                // The width is divided by 10 for display: a width of 1520 gives
                                // 152, so a magazine with expansion ID 0 and surface S is first
                                // named 152(S), and one with a nonzero expansion ID just 152.
                                double paperWid = eventData.Out_Magagine[j].m_FPaperWidth / 10.0;

                                if (wholeData.printer[i].magazine[j].ExpansionPaperId != 0)
                                {
                                    //拡張用紙ID＝0 以外は、用紙IDは　　デバイス登録で指定された拡張用紙で登録したLabel名（例：**mm）に、Surfaceを後に付加した　**mm(Mat)　の形
                                    wholeData.printer[i].magazine[j].PaperName = paperWid.ToString();
                                }
                                else
                                {
                                    wholeData.printer[i].magazine[j].PaperName = paperWid.ToString() + "(" + eventData.Out_Magagine[j].m_FSurface + ")";
                                }

                                //PaperNameは機器設定→プリンター設定で同じ値が設定されているものから取ってくる
                                bool bFound = false;
                                // The derived name is then replaced by the paper name configured
                                // for this printer, found by matching width, first surface value
                                // and feed within the settings entry with the same IP. For a
                                // nonzero expansion ID a match only sets bFound and the derived
                                // name stays.
                                ALLPRNXML xmldata = ALLPRNXMLMan.get();
                                if (xmldata.m_VPrinters_Info.Count > 0)
                                {
                                    for (int l = 0; l < xmldata.m_VPrinters_Info.Count; l++)
                                    {
                                        if (xmldata.m_VPrinters_Info[l].m_VIPAddress[0] == eventData.IPAddress
                                            && xmldata.m_VPrinters_Info[l].m_VPaper_Info.Count > 0)
                                        {
                                            for (int k = 0; k < xmldata.m_VPrinters_Info[l].m_VPaper_Info.Count; k++)
                                            {
                                                if (xmldata.m_VPrinters_Info[l].m_VPaper_Info[k].m_FWide == wholeData.printer[i].magazine[j].PaperWidth
                                                        && xmldata.m_VPrinters_Info[l].m_VPaper_Info[k].m_VSurface[0] == wholeData.printer[i].magazine[j].Surface
                                                        && xmldata.m_VPrinters_Info[l].m_VPaper_Info[k].m_FFeed == wholeData.printer[i].magazine[j].Feed)
                                                    {
                                                        if (wholeData.printer[i].magazine[j].ExpansionPaperId == 0)
                                                        {
                                                            wholeData.printer[i].magazine[j].PaperName = xmldata.m_VPrinters_Info[l].m_VPaper_Info[k].m_FPaperName;
                                                        }
                                                        bFound = true;
                                                        break;
                                                    }
                                            }
                                        }
                                        // bFound ends the outer search as soon as one paper
                                        // matches, so the first matching entry wins.
                                        if (bFound)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // Without a matching configured paper the derived name stays, and
                                // it is logged with width, surface and IP.
                                if (!bFound)
                                {
                                    m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.WARN, string.Format("問題点04651調査 : IP Adress = {3} : PaperName={0} : PaperWidth={1} : Surface={2}", wholeData.printer[i].magazine[j].PaperName, wholeData.printer[i].magazine[j].PaperWidth, wholeData.printer[i].magazine[j].Surface, eventData.IPAddress));
                                }
                            }
                            else
                            {
                                wholeData.printer[i].magazine[j].PaperName = eventData.Out_Magagine[j].m_VPaperName[0];
                            }
                        }
                    }
                    // The screen event and the 3201 are sent once per notification, after every
                    // magazine has been rebuilt.
                    OpeScreenPrinterItemEvent PrinterItemEventData = new OpeScreenPrinterItemEvent();
                    PrinterItemEventData.messageID = eOpeScrnMessage.PRINTER;
                    PrinterItemEventData.item = wholeData.printer[i];
                    screenEvent.Add(PrinterItemEventData);
                    sendIPC3201(wholeData.printer[i]);//3201を送信
                    return;
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Appends a trailing zero byte to the serialized XML and passes it to sendIpcMessage,
        /// returning its success flag.
        /// </summary>
        private bool sendMessage(string ipcName, uint MessageID, byte[] xmlData)
        {
            byte[] ipcData = new byte[xmlData.Length + 1];
            System.Buffer.BlockCopy(xmlData, 0, ipcData, 0, xmlData.Length);
            ipcData[xmlData.Length] = 0;

            return sendIpcMessage(ipcData, MessageID, ipcName);
        }


        /// <summary>
        /// sendIpcMessage
        /// </summary>
        /// <param name="sendData">送信データ</param>
        /// <param name="messageID">メッセージＩＤ</param>
        /// <param name="sendIpcName">送信先</param>
        /// <returns>成否</returns>
        private bool sendIpcMessage(byte[] sendData, uint messageID, string sendIpcName)
        {
            // Failures of BeginMessageSend and of SendMessageController add to one shared retry
            // counter, with PRICESHEET_TRY_TIMEOUT slept between attempts. Once the send step
            // succeeds, true is returned whatever EndMessageSend reports; that result is only
            // logged.
            eTalmevexIpcResult ipcResult;
            CTalmevexIpcClient ipcClient = new CTalmevexIpcClient();
            int retryCount = 0;

            while (true)
            {
                ipcResult = ipcClient.BeginMessageSend(sendIpcName, false, 12);
                if (ipcResult == eTalmevexIpcResult.TalmevexIpcResultSucceed)
                {
                    // The payload length is narrowed to UInt16, so messages are expected to stay
                    // within 65535 bytes including the zero terminator.
                    ipcResult = ipcClient.SendMessageController(messageID, (UInt16)sendData.Length, sendData, null);
                    if (ipcResult == eTalmevexIpcResult.TalmevexIpcResultSucceed)
                    {
                        ipcResult = ipcClient.EndMessageSend();
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.INFO, "[IPC Send]res = " + ipcResult.ToString()
                                            + " : sendData.Length=" + sendData.Length.ToString()
                                            + " : messageID=0x" + messageID.ToString("X")
                                            + " : sendIpcName=" + sendIpcName.ToString());
                        return true;
                    }
                    else
                    {
                        retryCount++;
                        // 3 < retryCount first holds on the fourth failure, so there are at most
                        // four attempts and three sleeps; the error is then logged, the log
                        // flushed to file and false returned.
                        if (3 < retryCount)
                        {
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.FATAL, "sendIpcMessage()_1 : res = "
                                            + ipcResult.ToString()
                                            + " : sendData.Length=" + sendData.Length.ToString()
                                            + " : messageID=0x" + messageID.ToString("X")
                                            + " : sendIpcName=" + sendIpcName.ToString());
                            m_OrderLog.FileOut();
                            return false;
                        }
                        System.Threading.Thread.Sleep(PRICESHEET_TRY_TIMEOUT);
                    }
                }
                else
                {
                    retryCount++;
                    if (3 < retryCount)
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.FATAL, "sendIpcMessage(" + retryCount.ToString() + ")_2 : res = "
                                            + ipcResult.ToString()
                                            + " : sendData.Length=" + sendData.Length.ToString()
                                            + " : messageID=0x" + messageID.ToString("X")
                                            + " : sendIpcName=" + sendIpcName.ToString());
                        m_OrderLog.FileOut();
                        return false;
                    }
                    System.Threading.Thread.Sleep(PRICESHEET_TRY_TIMEOUT);
                }
            }
        }
        #region 画面通知
        /// <summary>
        /// Queues at most one SCANNER screen event, for the first media settings entry whose
        /// channel info includes a film attribute and whose scanner, named by the entry's first
        /// sub-info name, is installed. A scanner that is not installed only ends the scan of that
        /// entry's channel list; the outer loop moves on to the next settings entry. Any exception
        /// is logged with its stack trace, the log is flushed to file and the exception is not
        /// rethrown.
        /// </summary>
        private void sendScannerDataToScreen(ref List<Object> screenEvent)
        {
            try
            {
                if (CCommonConfigXml.configXml.m_VInput_Media_Settings.Count > 0)
                {
                    bool breakflag = false;
                    for (int j = 0; j < CCommonConfigXml.configXml.m_VInput_Media_Settings.Count; j++)
                    {
                        if (CCommonConfigXml.configXml.m_VInput_Media_Settings[j].m_VInput_Media_CHSID_Info.Count > 0)
                        {
                            //フィルムをサポートするスキャナ 
                            for (int i = 0; i < CCommonConfigXml.configXml.m_VInput_Media_Settings[j].m_VInput_Media_CHSID_Info.Count; i++)
                            {
                                if (CCommonConfigXml.configXml.m_VInput_Media_Settings[j].m_VInput_Media_CHSID_Info[i].m_VInput_Media_FilmAttribute.Count > 0)
                                {
                                    //使用するスキャナーがある

                                    bool IsInstall = CRegAcc.IsScannerInstall(CCommonConfigXml.configXml.m_VInput_Media_Settings[j].m_VInput_Media_Sub_Info[0].m_VInput_Media_SubName[0]);

                                    if (IsInstall == false)
                                    {
                                        //デバイスがインストールされていない
                                        break;
                                    }
                                    else
                                    {
                                        //スキャナー・デバイス情報通知（表示用）
                                        OpeScreenScannerItemEvent scanner = new OpeScreenScannerItemEvent();

                                        // The scanner name is shown only when
                                        // m_FInput_Media_Connect is 1 and is null otherwise; the
                                        // status always starts as UNDEFINED.
                                        if (CCommonConfigXml.configXml.m_VInput_Media_Settings[j].m_FInput_Media_Connect == 1)
                                        {
                                            scanner.item.Input_Media_Sub_Name = CCommonConfigXml.configXml.m_VInput_Media_Settings[j].m_VInput_Media_Sub_Info[0].m_VInput_Media_SubName[0];
                                        }
                                        else
                                        {
                                            scanner.item.Input_Media_Sub_Name = null;
                                        }
                                        scanner.item.ScnStatus = eOpeScreenScannerStatus.UNDEFINED;
                                        scanner.messageID = eOpeScrnMessage.SCANNER;

                                        breakflag = true;
                                        screenEvent.Add(scanner);
                                        break;
                                    }
                                }
                            }
                        }
                        // breakflag carries the inner loop's success out so the outer loop stops
                        // too.
                        if (breakflag)
                        {
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.Level.FATAL, "sendScannerDataToScreen() error : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
            }
        }
        #endregion

    

        #region 3201
        /// <summary>
        /// Builds a 0x3201 message holding one printer state for the given printer and sends it to
        /// the NKCONTROL module. Failed payloads are kept per IP in send3201NGdata: the first
        /// failure for an IP creates its entry, later failures append to it, and the next
        /// successful send for that IP removes the whole entry.
        /// </summary>
        private void sendIPC3201(OpeScreenPrinter_Item PrinterInfo)
        {
            // ケリを付けとく！
            IPC_3201 Send3201 = new IPC_3201();
            Send3201.m_FIPC_Header.m_FMessageID = "0x3201";
            {
                Send3201.m_FIPC_Body_3201.m_FTalmevexXMLVersion = 1;
                Send3201.m_FIPC_Body_3201.m_VPrinters_State.Add(new Printers_State());
                Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VIPAddress.Add(PrinterInfo.IPAddress);
                Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_FState = (uint)PrinterInfo.PrnStatus;

                // One Presence_Magazine is added per magazine, so index i always addresses the
                // entry just added.
                for (int i = 0; i < PrinterInfo.magazine.Count; i++)
                {
                    Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine.Add(new Presence_Magazine());
                    Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine[i].m_FPresence = PrinterInfo.magazine[i].Presence;

                    //用紙名は、ステータスライブラリから送付されてくるが、予備機への送信時は、予備機の用紙名検索方法が発停機と違っているので、
                    //発停機では予備機での検索に使う付加文字列を付けて送る。具体的には用紙名の後ろに、用紙光沢（Surface）を連結した文字列を付ける。
                    //ただし、ソノレボ（拡張用紙）の場合は用紙IDという一意な用紙キーが発生しており、発停機も予備機もこの用紙IDで検索するため、付加文字列をつけずそのまま送る。
                    if (PrinterInfo.magazine[i].ExpansionPaperId == 0)
                    {
                        //拡張用紙ID＝0 以外は、用紙IDは　　デバイス登録で指定された拡張用紙で登録したLabel名（例：**mm）に、Surfaceを後に付加した　**mm(Mat)　の形
                        Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine[i].m_VPaperName.Add(PrinterInfo.magazine[i].PaperName);
                    }
                    else
                    {
                        // For a nonzero expansion paper ID the surface is appended in parentheses,
                        // so name 152 with surface S is sent as 152(S); with ID 0 the name set by
                        // changeMagazineStatus is sent unchanged.
                        Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine[i].m_VPaperName.Add(string.Format("{0}({1})", PrinterInfo.magazine[i].PaperName, PrinterInfo.magazine[i].Surface));
                    }
                    Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine[i].m_FPaperWidth = (uint)PrinterInfo.magazine[i].PaperWidth;
                    Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine[i].m_VSurface.Add((uint)PrinterInfo.magazine[i].Surface);
                    Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VPresence_Magazine[i].m_FPaperRemain = (uint)PrinterInfo.magazine[i].Remaind;
                }
                // The pro flag travels in a list of its own, with exactly one value added.
                Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VIsProPrinter.Add(PrinterInfo.IsProPrinter);

                byte[] buffer1, ipcData;
                XmlAccess.XMLStruct2Mem(Send3201, out buffer1);
                ipcData = new byte[buffer1.Length + 1];
                System.Buffer.BlockCopy(buffer1, 0, ipcData, 0, buffer1.Length);
                ipcData[buffer1.Length] = 0;

                if (sendIpcMessage(ipcData, 0x3201, CRegAcc.getIpcName(eRegAcc_MODULE.NKCONTROL)) == false)
                { //HOT通知返答
                    bool find = false;
                    // A separate copy of the framed bytes is queued, so the stored payload does
                    // not share the array passed to sendIpcMessage.
                    byte[] m_sendProcData = new byte[ipcData.Length];
                    System.Buffer.BlockCopy(ipcData, 0, m_sendProcData, 0, ipcData.Length);
                    for (int i = 0; i < send3201NGdata.Count; i++)
                    {
                        if (send3201NGdata[i].IPAdress == Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VIPAddress[0])
                        {
                            find = true;
                            send3201NGdata[i].send3201NGdata.Add(m_sendProcData);
                            break;
                        }
                    }
                    if (!find)
                    {
                        send3201NGdata.Add(new CSend3201NGdata(Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VIPAddress[0]));
                        send3201NGdata[send3201NGdata.Count - 1].send3201NGdata.Add(m_sendProcData);
                    }
                }
                else
                {
                    // On success, the queued failed payloads for this IP are dropped, removing the
                    // first entry with that IP.
                    for (int i = 0; i < send3201NGdata.Count; i++)
                    {
                        if (send3201NGdata[i].IPAdress == Send3201.m_FIPC_Body_3201.m_VPrinters_State[0].m_VIPAddress[0])
                        {
                            send3201NGdata.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
