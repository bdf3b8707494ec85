/*
 * Works out, for the printer-status screen data, which distinct papers (by width and surface) each
 * printer group and each printer can use for paper sorting. It also writes a log of that result
 * when it changes. It registers the boot-time state table and starts the periodic timers that
 * drive the whole state machine. It builds, sends and parses the XML IPC messages exchanged with
 * the other modules, and gates startup on a table of received responses. All of these methods
 * share the same instance fields: m_Queue, m_Timer, m_OrderLog and m_ResponceTable.
 * MakeValidMagazineList is the main entry here and relies on the three helpers that follow it.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// Rebuilds wholeData.paperSortValidMagazineGroup and
        /// wholeData.paperSortValidMagazinePrinter from wholeData.printer. It returns true when
        /// both lists serialize to the same XML as before the rebuild. Otherwise it calls
        /// paperSortLog and returns false, so the return value means "nothing changed".
        /// </summary>
        private bool MakeValidMagazineList(tWholeData wholeData)
        {
            byte[] byTarget1_1;
            // The old lists are serialized to strings before anything is cleared or replaced,
            // because the comparison at the end needs the previous content.
            XmlAccess.XMLStruct2Mem(wholeData.paperSortValidMagazineGroup, out byTarget1_1);
            byte[] byTarget2_1;
            XmlAccess.XMLStruct2Mem(wholeData.paperSortValidMagazinePrinter, out byTarget2_1);
            string xmlBefor1 = XmlAccess.XMLMem2String(byTarget1_1);
            string xmlBefor2 = XmlAccess.XMLMem2String(byTarget2_1);

            // In this mode both lists are simply emptied, so the method returns true only if they
            // were already empty before the call.
            if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode() == true)
            {
                wholeData.paperSortValidMagazineGroup.Clear();
                wholeData.paperSortValidMagazinePrinter.Clear();
            }
            else
            {
                // New lists are built separately and assigned to wholeData only at the end, after
                // the empty-group pruning has run.
                List<CPaperSortValidMagazineGroup> paperSortValidMagazineGroup = new List<CPaperSortValidMagazineGroup>();
                List<CPaperSortValidMagazinePrinter> paperSortValidMagazinePrinter = new List<CPaperSortValidMagazinePrinter>();

                ALLPRNXML allprnxml = ALLPRNXMLMan.get();
                // The distribution unit chooses how groups are formed below. With 0, every
                // qualifying printer adds its own group entry, even when its group name repeats.
                // With 1 or 2, printers of the same group name are merged into one entry. Any
                // other value adds no group entries at all.
                uint nDistributionUnit = CCommonConfigXml.getDistributionUnit();

                //グループ名の取得
                for (int i = 0; i < wholeData.printer.Count; i++)
                {
                    String groupName = String.Empty;
                    // The group name comes from the first entry in allprnxml whose first
                    // machine-type name and first IP address both equal the printer's values. If
                    // no entry matches, the group name stays empty.
                    for (int j = 0; j < allprnxml.m_VPrinters_Info.Count; j++)
                    {
                        // Entries with an empty machine-type-name list are skipped, because
                        // indexing [0] on them would throw.
                        if (allprnxml.m_VPrinters_Info[j].m_VCustom_MachineTypeName.Count > 0)  // 2014.08.28 クラッシュ対応(暫定対応)
                        {
                            if (wholeData.printer[i].Custom_MachineTypeName == allprnxml.m_VPrinters_Info[j].m_VCustom_MachineTypeName[0]
                                && wholeData.printer[i].IPAddress == allprnxml.m_VPrinters_Info[j].m_VIPAddress[0])
                            {
                                groupName = allprnxml.m_VPrinters_Info[j].m_VGroupName[0];
                                break;
                            }
                        }
                    }
                    // A printer with no matching group gets no group entry, but it can still get a
                    // printer entry in the second loop.
                    if (groupName != String.Empty)
                    {
                        // Only these six statuses let a printer contribute. For any other status,
                        // `continue` inside the switch moves the enclosing for loop on to the next
                        // printer.
                        switch (wholeData.printer[i].PrnStatus)
                        {
                            case eOpeScreenPrinterStatus.PRN_UNDEFINED:
                            case eOpeScreenPrinterStatus.PRN_READY:
                            case eOpeScreenPrinterStatus.PRN_BUSY:
                            case eOpeScreenPrinterStatus.PRN_ERROR:
                            case eOpeScreenPrinterStatus.PRN_WARNING:
                            case eOpeScreenPrinterStatus.PRN_DISCONNECTED:
                                break;
                            default:
                                continue;
                        }
                        switch (nDistributionUnit)  // 再振分単位
                        {
                            // Example: two printers both in group "A" produce two separate entries
                            // named "A", each holding that printer's own deduplicated papers.
                            case 0:
                                {
                                    CPaperSortValidMagazineGroup work = MakeValidMagazineListGroup(wholeData.printer[i], groupName);
                                    paperSortValidMagazineGroup.Add(work);
                                    break;
                                }
                            case 1:
                            case 2:
                                // When the list is still empty, the whole printer becomes a new
                                // group entry (the else branch). Otherwise each of its magazines
                                // is merged into the entry with the same group name, and only
                                // papers whose width and surface pair is not already there are
                                // added.
                                if (paperSortValidMagazineGroup.Count > 0)
                                {
                                    for (int j = 0; j < wholeData.printer[i].magazine.Count; j++)
                                    {
                                        bool bExist = false;
                                        int nIdx = 0;
                                        // Only the first entry with a matching name is used, so
                                        // with 1 or 2 there is at most one entry per name.
                                        for (int k = 0; k < paperSortValidMagazineGroup.Count; k++)
                                        {
                                            if (paperSortValidMagazineGroup[k].GroupName == groupName)
                                            {
                                                bExist = true;
                                                nIdx = k;
                                                break;
                                            }
                                        }
                                        if (bExist == true)
                                        {
                                            bool bNewPaper = true;
                                            for (int l = 0; l < paperSortValidMagazineGroup[nIdx].magazine.Count; l++)
                                            {
                                                if (paperSortValidMagazineGroup[nIdx].magazine[l].PaperWidth == wholeData.printer[i].magazine[j].PaperWidth &&
                                                    paperSortValidMagazineGroup[nIdx].magazine[l].Surface == wholeData.printer[i].magazine[j].Surface)
                                                {
                                                    bNewPaper = false;
                                                    break;
                                                }
                                            }
                                            // The new entry copies every field from the printer's
                                            // magazine, but only width and surface decide whether
                                            // it counts as new.
                                            if (bNewPaper == true)
                                            {
                                                CPaperSortMagazineInfo info = new CPaperSortMagazineInfo();
                                                info.Feed = wholeData.printer[i].magazine[j].Feed;
                                                info.PaperName = wholeData.printer[i].magazine[j].PaperName;
                                                info.PaperWidth = wholeData.printer[i].magazine[j].PaperWidth;
                                                info.Presence = wholeData.printer[i].magazine[j].Presence;
                                                info.Remaind = wholeData.printer[i].magazine[j].Remaind;
                                                info.Surface = wholeData.printer[i].magazine[j].Surface;
                                                paperSortValidMagazineGroup[nIdx].magazine.Add(info);
                                            }
                                        }
                                        else
                                        {
                                            // When the name is not yet present, the whole printer
                                            // is added at once. Example: with three magazines, the
                                            // j = 0 pass creates the group holding all three. On
                                            // the j = 1 and j = 2 passes the group is found and
                                            // their width and surface are already present, so
                                            // nothing more is added. A printer with no magazines
                                            // adds nothing on this path.
                                            CPaperSortValidMagazineGroup work = MakeValidMagazineListGroup(wholeData.printer[i], groupName);
                                            paperSortValidMagazineGroup.Add(work);
                                        }
                                    }
                                }
                                else
                                {
                                    // This path runs even for a printer with no magazines, leaving
                                    // an empty group that the pruning loop below then removes.
                                    CPaperSortValidMagazineGroup work = MakeValidMagazineListGroup(wholeData.printer[i], groupName);
                                    paperSortValidMagazineGroup.Add(work);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                // 用紙なしのグループなら削除
                int delEnd = paperSortValidMagazineGroup.Count - 1;
                // The list is walked backwards so that RemoveAt does not shift entries that have
                // not been visited yet.
                for (int i = delEnd; i >= 0; i--)
                {
                    if (paperSortValidMagazineGroup[i].magazine.Count == 0)
                    {
                        paperSortValidMagazineGroup.RemoveAt(i);
                    }
                }
                // プリンタに対応する情報の生成
                for (int i = 0; i < wholeData.printer.Count; i++)
                {
                    // The same status filter is applied, but printer entries need no group name,
                    // only at least one magazine.
                    switch (wholeData.printer[i].PrnStatus)
                    {
                        case eOpeScreenPrinterStatus.PRN_UNDEFINED:
                        case eOpeScreenPrinterStatus.PRN_READY:
                        case eOpeScreenPrinterStatus.PRN_BUSY:
                        case eOpeScreenPrinterStatus.PRN_ERROR:
                        case eOpeScreenPrinterStatus.PRN_WARNING:
                        case eOpeScreenPrinterStatus.PRN_DISCONNECTED:
                            break;
                        default:
                            continue;
                    }
                    if (wholeData.printer[i].magazine.Count > 0)
                    {
                        // Each qualifying printer gets its own entry, even when several printers
                        // share the same machine-type name.
                        CPaperSortValidMagazinePrinter work = MakeValidMagazineListPrinter(wholeData.printer[i]);
                        paperSortValidMagazinePrinter.Add(work);
                    }
                }

                // From here on wholeData holds the rebuilt lists, which are compared against the
                // earlier snapshot below.
                wholeData.paperSortValidMagazineGroup = paperSortValidMagazineGroup;
                wholeData.paperSortValidMagazinePrinter = paperSortValidMagazinePrinter;
            }

            // The rebuilt lists are serialized the same way as the snapshot, so that their strings
            // can be compared.
            byte[] byTarget1;
            XmlAccess.XMLStruct2Mem(wholeData.paperSortValidMagazineGroup, out byTarget1);
            byte[] byTarget2;
            XmlAccess.XMLStruct2Mem(wholeData.paperSortValidMagazinePrinter, out byTarget2);


            XmlAccess.XMLStruct2Mem(wholeData.paperSortValidMagazineGroup, out byTarget1);
            XmlAccess.XMLStruct2Mem(wholeData.paperSortValidMagazinePrinter, out byTarget2);

            // The comparison is exact string equality of the serialized XML. Any difference in
            // order or in any copied field, not only in paper names, counts as a change and causes
            // a log write.
            string xmlAfter1 = XmlAccess.XMLMem2String(byTarget1);
            string xmlAfter2 = XmlAccess.XMLMem2String(byTarget2);

            // A change in either list logs both lists in full.
            if (xmlBefor1 == xmlAfter1) //グループに使える用紙データに変化しない場合
            {
                if (xmlBefor2 == xmlAfter2) //プリンタに使える用紙データに変化しない場合
                {
                    //以降のログ出力を行わない
                    return true;
                }
                else //プリンタに使える用紙データに変化する場合
                {
                    paperSortLog(wholeData);
                    return false;
                }
            }
            else //グループに使える用紙データに変化する場合
            {
                paperSortLog(wholeData);
                return false;
            }
        }

        /// <summary>
        /// Writes one level-3 in-memory log line for each group entry and each printer entry. Each
        /// line lists the paper names, each followed by " , ". Example: group "A" with papers P1
        /// and P2 gives "A : P1 , P2 , ". Empty lists write nothing.
        /// </summary>
        private void paperSortLog(tWholeData wholeData)
        {
            if (wholeData.paperSortValidMagazineGroup.Count > 0)
            {
                for (int i = 0; i < wholeData.paperSortValidMagazineGroup.Count; i++)
                {
                    string strTemp = wholeData.paperSortValidMagazineGroup[i].GroupName + " : ";
                    for (int j = 0; j < wholeData.paperSortValidMagazineGroup[i].magazine.Count; j++)
                    {
                        strTemp += wholeData.paperSortValidMagazineGroup[i].magazine[j].PaperName + " , ";
                    }
                    m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog ValidMagazineGroup[{0}] : {1} ", i, strTemp));
                }
            }
            if (wholeData.paperSortValidMagazinePrinter.Count > 0)
            {
                for (int i = 0; i < wholeData.paperSortValidMagazinePrinter.Count; i++)
                {
                    string strTemp = wholeData.paperSortValidMagazinePrinter[i].Custom_MachineTypeName + " : ";
                    for (int j = 0; j < wholeData.paperSortValidMagazinePrinter[i].magazine.Count; j++)
                    {
                        strTemp += wholeData.paperSortValidMagazinePrinter[i].magazine[j].PaperName + " , ";
                    }
                    m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog ValidMagazinePrinter[{0}] : {1} ", i, strTemp));
                }
            }
        }

        /// <summary>
        /// Copies the printer's machine-type name and IP address into the new entry, the IP going
        /// into the field named IPAdress. Magazines are deduplicated by width and surface, keeping
        /// the first one seen. Example: magazines (width 152, glossy, "P1") then (width 152,
        /// glossy, "P2") keep only "P1", even though the names differ.
        /// </summary>
        private CPaperSortValidMagazinePrinter MakeValidMagazineListPrinter(OpeScreenPrinter_Item printer)
        {
            CPaperSortValidMagazinePrinter paperSortValidMagazinePrinter = new CPaperSortValidMagazinePrinter();
            paperSortValidMagazinePrinter.Custom_MachineTypeName = printer.Custom_MachineTypeName;
            paperSortValidMagazinePrinter.IPAdress = printer.IPAddress;

            for (int j = 0; j < printer.magazine.Count; j++)
            {
                CPaperSortMagazineInfo info = new CPaperSortMagazineInfo();
                info.Feed = printer.magazine[j].Feed;
                info.PaperName = printer.magazine[j].PaperName;
                info.PaperWidth = printer.magazine[j].PaperWidth;
                info.Presence = printer.magazine[j].Presence;
                info.Remaind = printer.magazine[j].Remaind;
                info.Surface = printer.magazine[j].Surface;
                bool bExist = false;
                // Only magazines already accepted for this printer are checked, so duplicates are
                // detected within one printer only.
                for (int k = 0; k < paperSortValidMagazinePrinter.magazine.Count; k++)
                {
                    if (paperSortValidMagazinePrinter.magazine[k].PaperWidth == printer.magazine[j].PaperWidth &&
                    paperSortValidMagazinePrinter.magazine[k].Surface == printer.magazine[j].Surface)
                    {
                        bExist = true;
                        break;
                    }
                }
                if (bExist == false)
                {
                    paperSortValidMagazinePrinter.magazine.Add(info);
                }
            }
            return paperSortValidMagazinePrinter;
        }

        /// <summary>
        /// Builds a group entry from one printer's magazines, keeping the first magazine for each
        /// width and surface pair. Here bExist starts true and is set false when a match is found,
        /// so true means the magazine is added.
        /// </summary>
        private CPaperSortValidMagazineGroup MakeValidMagazineListGroup(OpeScreenPrinter_Item printer, String groupName)
        {
            CPaperSortValidMagazineGroup paperSortValidMagazineGroup = new CPaperSortValidMagazineGroup();
            paperSortValidMagazineGroup.GroupName = groupName;
            for (int j = 0; j < printer.magazine.Count; j++)
            {
                bool bExist = true;
                for (int k = 0; k < paperSortValidMagazineGroup.magazine.Count; k++)
                {
                    if (paperSortValidMagazineGroup.magazine[k].PaperWidth == printer.magazine[j].PaperWidth &&
                    paperSortValidMagazineGroup.magazine[k].Surface == printer.magazine[j].Surface)
                    {
                        bExist = false;
                        break;
                    }
                }
                if (bExist == true)
                {
                    CPaperSortMagazineInfo info = new CPaperSortMagazineInfo();
                    info.Feed = printer.magazine[j].Feed;
                    info.PaperName = printer.magazine[j].PaperName;
                    info.PaperWidth = printer.magazine[j].PaperWidth;
                    info.Presence = printer.magazine[j].Presence;
                    info.Remaind = printer.magazine[j].Remaind;
                    info.Surface = printer.magazine[j].Surface;
                    paperSortValidMagazineGroup.magazine.Add(info);
                }
            }
            return paperSortValidMagazineGroup;
        }


        /// <summary>
        /// プリンターエラー終了処理
        /// </summary>
        /// <param name="orderData"></param>
        private void procPrinterError(tOrderData orderData)
        {
            //切出し、最終プリントエラー終了の場合
            if (orderData.printError == true)
            {
                // An error end shows the order as finished, marks processing as
                // stopped-unprintable and sets errFlag to 1.
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.ORDER_PROCESS_END;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.ORDER_PROCESS_STOP_UNPRINTABLE;
                orderData.dispData.errFlag = 1; // 2014.08.28 オートトリミングエラー判別用に設定

            }
            //切出し、最終プリントが得意先止めで中断した場合
            else
            {
                // Otherwise both display and process status become stopped-unprintable, and
                // errFlag is left as it was.
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.ORDER_PROCESS_STOP_UNPRINTABLE;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.ORDER_PROCESS_STOP_UNPRINTABLE;
            }
        }

        /// <summary>
        /// SaveResult→診断察　両数セルのindex
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private uint SaveResult2ErrorTableIndex(eSaveResult result)
        {
            // Values outside the Undefined..Bcngj_SaveBad range return 0 instead of indexing the
            // table.
            if (eSaveResult.Undefined > result || eSaveResult.Bcngj_SaveBad < result)
            {
                return 0;
            }

            // The table is indexed by (int)result, so its order must follow the enum's integer
            // values, from Undefined at 0 through Bcngj_SaveBad at 5. Undefined and OK both map to
            // 0.
            uint[] uiErr10038Table =
            {
                0,          //　Undefined
                0,          //　OK	
                10029,      //　SaveBad	
                10030,      //　DestroyBad
                10031,      //　RenewBad
                10032       //  Bcngj_SaveBad
            };

            return uiErr10038Table[(int)result];
        }

        /// <summary>
        /// Returns null when IsExistBackupPath is false, so callers must handle a null path.
        /// Otherwise it returns the first writing path from the common configuration.
        /// </summary>
        private string GetBackupPath()
        {
            string strBackPath = null;

            if (IsExistBackupPath() == true)  // 2014.11.19
            {
                strBackPath = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FReading_and_Writing_Data.m_VWriting_Path[0]; // 2014-06-26 平台SanMUに対応する
            }
            return strBackPath;
        }


        /// <summary>
        /// event message EVENT_END_REQUEST 送信
        /// </summary>
        private void SendEVENT_END_REQUEST()
        {
            // The end request is only enqueued on m_Queue. Whatever reacts to it runs when the
            // queue consumer takes the event.
            ManageQueue.EventMessage evtMsg = new ZENROTIX.Controller.ManageQueue.EventMessage();
            evtMsg.MessageID = ManageQueue.EvtMsg.EVENT_END_REQUEST;
            m_Queue.EnqueueEvent(evtMsg);
        }

        /// <summary>
        /// ErrorAttention10037関連 exe調整プリントする制御
        /// </summary>
        private bool ReciveEventPrinterCheckAdjusting(tWholeData wholeData)
        {
            // Looks for the first entry in the shared semaphore-result list whose strIP equals the
            // IP address of any printer in wholeData. It returns true whenever such a match
            // exists, whether or not the error is then shown. The lock serializes access to that
            // shared list and to the global display flag and XML file written below.
            bool rtnVal;
            rtnVal = false;
            lock (ZENROTIX.Controller.Common.commonGlobal.ErrAttn10037LockObject)
            {
                bool bFind;
                bFind = false;
                // iMatchIndex holds the index of the matching printer, not the index of the
                // semaphore entry.
                int iMatchIndex = 0;
                for (int i = 0; i < ZENROTIX.Controller.Common.commonGlobal.ErrAttn10037SemaphoreResult.Count; ++i)
                {
                    for (int j = 0; j < wholeData.printer.Count; ++j)
                    {
                        if (ZENROTIX.Controller.Common.commonGlobal.ErrAttn10037SemaphoreResult[i].strIP.Equals(wholeData.printer[j].IPAddress) == true)
                        {
                            bFind = true;
                            iMatchIndex = j;
                            break;
                        }
                    }
                    // The inner break leaves only the printer loop, so this check is what stops
                    // the outer loop at the first match.
                    if (bFind == true) break;
                }
                if (bFind == true)
                {
                    rtnVal = true;
                    //Stateの情報より、10037エラーを立てるか決定し、それに対する処理を行う
                    if (ZENROTIX.Controller.Common.CtrlCommon.IsDispError10037((int)wholeData.printer[iMatchIndex].PrnStatus) == true)
                    {
                        ZENROTIX.Controller.Common.CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.eDebugLv.LV2, "ReciveEventPrinterCheckAdjusting()：Occure Error10037");
                        ZENROTIX.Controller.Common.commonGlobal.ErrAttn10037SemaphoeDispFlg = true;
                        ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(COMMON_DEF.ERRORATTENTION_ID_10037, 0, out ZENROTIX.Controller.Common.commonGlobal.ErrAttn10037XMLFile);
                    }
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// 状態変更(前状態への戻り対応のため引数で次状態を指定するものに変更) 2008-2-7
        /// </summary>
        /// <param name="screenEvent"></param>
        private void changeBootState(ref List<object> screenEvent)
        {
            // Registers every whole-machine state through changeStateW and starts the timers whose
            // messages drive them. In each call the second argument groups a family, such as 1 for
            // judge, 2 for print-outimage and 3 for print. The first argument selects the base
            // (1), loop (2) or loop-stop (3) variant within that family. Message objects are
            // created first because each TimerStart call receives the message it will deliver.
            ManageQueue.EventMessage evtMsg001 = new ManageQueue.EventMessage();
            ManageQueue.EventMessage evtMsg002 = new ManageQueue.EventMessage();
            ManageQueue.EventMessage evtMsg003 = new ManageQueue.EventMessage();
            ManageQueue.EventMessage evtMsg005 = new ManageQueue.EventMessage();
            ManageQueue.EventMessage evtMsg008 = new ManageQueue.EventMessage();
            ManageQueue.EventMessage evtMsg009 = new ManageQueue.EventMessage();
            ManageQueue.EventMessageTestPrint evtMsg010 = new ManageQueue.EventMessageTestPrint();



            // Boot itself is the only registration using (0, 0).
            changeStateW(0, 0, eWholeState.RUN);//		BOOT			

            changeStateW(1, 1, eWholeState.JUDGE);//		JUDGE			判定状態
            changeStateW(2, 1, eWholeState.JUDGE_LOOP);//		JUDGE			
            changeStateW(3, 1, eWholeState.JUDGE_LOOP_STOP);//		JUDGE			

            // 判定状態は 1秒間隔でチェック
            evtMsg001.MessageID = ManageQueue.EvtMsg.TIMEOUT_JUDGE_ORDER;
            // Each timer has its own eTimerNumber and its own message object. Most run at 1000,
            // the result watch at 5000 and the price-sheet screen at 3000.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_JUDGE_ORDER, 1000, evtMsg001);

            changeStateW(1, 2, eWholeState.PRINT_OUTIMAGE);//	  JUDGE	    仕事状態,仕事状態の初回
            changeStateW(2, 2, eWholeState.PRINT_OUTIMAGE_LOOP);//	  JUDGE	    仕事状態,仕事状態の初回				
            changeStateW(3, 2, eWholeState.PRINT_OUTIMAGE_LOOP_STOP);//	  JUDGE	    仕事状態,仕事状態の初回							

            evtMsg002.MessageID = ManageQueue.EvtMsg.TIMEOUT_PRINT_OUTIMAGE_ORDER;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER, 1000, evtMsg002);

            changeStateW(1, 3, eWholeState.PRINT);//	  JUDGE	    仕事状態,仕事状態の初回
            changeStateW(2, 3, eWholeState.PRINT_LOOP);//	  JUDGE	    仕事状態,仕事状態の初回				
            changeStateW(3, 3, eWholeState.PRINT_LOOP_STOP);//	  JUDGE	    仕事状態,仕事状態の初回							

            evtMsg003.MessageID = ManageQueue.EvtMsg.TIMEOUT_PRINT_ORDER;
            // The print timer uses the PRINT_INTERVAL constant rather than a literal interval.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRINT_ORDER, PRINT_INTERVAL, evtMsg003);	//	仕事状態の初回（２回目以降は、右記の待ちルーチン）		
            ManageQueue.EventMessage evtMsg004_ = new ManageQueue.EventMessage();
            evtMsg004_.MessageID = ManageQueue.EvtMsg.EVENT_PRINTRESULT_WATCH;
            m_Timer.TimerStart(eTimerNumber.Timer_EVENT_PRINT_WATCH, 5000, evtMsg004_);	//	サーバ情報最終追加時間監視		

            changeStateW(1, 4, eWholeState.MEDIA_OUTIMAGE);//	「S11-2-5」受付契機変更対応
            changeStateW(2, 4, eWholeState.MEDIA_OUTIMAGE_LOOP);//	「S11-2-5」受付契機変更対応
            changeStateW(3, 4, eWholeState.MEDIA_OUTIMAGE_LOOP_STOP);//	「S11-2-5」受付契機変更対応

            evtMsg005.MessageID = ManageQueue.EvtMsg.TIMEOUT_MEDIA_OUTIMAGE_ORDER;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER, 1000, evtMsg005);	//	「S11-2-5」受付契機変更対応		

            changeStateW(1, 5, eWholeState.MEDIA);									//媒体管理

            changeStateW(1, 6, eWholeState.FILM_SCAN);		//受付スキャン
            changeStateW(1, 7, eWholeState.PRINTER);		//受付プリンタ

			// Family 7 has a second variant but no loop-stop state.
			changeStateW(2, 7, eWholeState.PRINTER_DSP_INFO);

            changeStateW(1, 8, eWholeState.INP_C_MANAGEMENT);//		C.H管理
            changeStateW(1, 9, eWholeState.CONFIG_MANAGEMENT);//		コンフィグ管理
            changeStateW(2, 9, eWholeState.CONFIG_MANAGEMENT_UNSTART); //		//	コンフィグ管理（動作系準備中	設定系	メッセージ送信			
            changeStateW(1, 10, eWholeState.CLOSE_CONFIRMATION);				//	閉局確認処理	2013-07-11				
            changeStateW(2, 10, eWholeState.CLOSE_CONFIRMATION_WAIT);				//						
            changeStateW(1, 11, eWholeState.ACQUIRE_IMAGE_MANAGEMENT);	// 動作系画質データ取得I/F               
            changeStateW(2, 11, eWholeState.ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE); // 応答待ち状態（タイムアウト等）
            evtMsg008.MessageID = ManageQueue.EvtMsg.TIMEOUT_ACQUIRE_IMAGE_ORDER;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_ACQUIRE_IMAGE_ORDER, 1000, evtMsg008);
            changeStateW(1, 12, eWholeState.ZENROTIX_HELPER_MANAGEMENT);	// 動作系アプリ間通信I/F               
            changeStateW(2, 12, eWholeState.ZENROTIX_HELPER_MANAGEMENT_CMD_RESPONSE); // 応答待ち状態（タイムアウト等）

            changeStateW(1, 13, eWholeState.MEDIA_OUT_MANAGEMENT);									//媒体排出受付  2008-3-6
            changeStateW(2, 13, eWholeState.MEDIA_OUT_MANAGEMENT_LOOP);							//媒体排出受付  2008-3-6
            changeStateW(3, 13, eWholeState.MEDIA_OUT_MANAGEMENT_LOOP_STOP);							//媒体排出受付  2008-3-6

            evtMsg009.MessageID = ManageQueue.EvtMsg.TIMEOUT_MEDIA_MANAGE;
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_MANAGE, 1000, evtMsg009);	//	SCANからのIN_OUT完待 1秒以上のSCANはsyotiで通知

            //テストプリント再発行2008-6-21============================================================== 
            changeStateW(1, 14, eWholeState.REORDER_MANAGEMENT);	//テストプリント再発行管理						
            // The test-print timer below uses EventMessageTestPrint rather than the plain
            // EventMessage type.
            changeStateW(2, 14, eWholeState.REORDER_MANAGEMENT_LOOP); //	テストプリント再発行管理	ループ	
            changeStateW(1, 15, eWholeState.TESTPRINT_MANAGEMENT);					//TESTプリント管理		    	
            changeStateW(2, 15, eWholeState.TESTPRINT_LOOP);			//TESTプリント管理		ループ	
            changeStateW(3, 15, eWholeState.TESTPRINT_STOP);			//TESTプリント管理		ループ止					
            evtMsg010.MessageID = ManageQueue.EvtMsg.TIMEOUT_TESTPRINT_ORDER;	//	TESTプリントイベントからの発生 
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, evtMsg010);
            //上記タイマーは　パネルオーダ投入があれば、破棄する。				



            //プライスシートプリント管理	2013-06-25=====================================================================
            changeStateW(1, 16, eWholeState.PRICESHEET_MANAGEMENT);					//プライスシートプリント管理	  
            changeStateW(2, 16, eWholeState.PRICESHEETPRINT_LOOP);				//プライスシートプリント管理	ループ
            changeStateW(3, 16, eWholeState.PRICESHEETPRINT_STOP);				//	プライスシートプリント管理	ループ止

            ManageQueue.EventMessagePriceSheet evtMsg018_ = new ManageQueue.EventMessagePriceSheet();
            evtMsg018_.MessageID = ManageQueue.EvtMsg.TIMEOUT_PRICESHEET_ORDER;	//	プライスシートイベントからの発生 
            // Like the test-print timer, the price-sheet timer uses its own message subtype,
            // EventMessagePriceSheet.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_PRICESHEET_ORDER, 1000, evtMsg018_);

            ManageQueue.EventMessage evtMsg018_2 = new ManageQueue.EventMessage();
            evtMsg018_2.MessageID = ManageQueue.EvtMsg.IS_DISP_PRICE_SHEET_SCREEN;	//	プライスシート発行画面更新
            m_Timer.TimerStart(eTimerNumber.Timer_IS_DISP_PRICE_SHEET_SCREEN, 3000, evtMsg018_2);

            //============================================================================================


            changeStateW(1, 17, eWholeState.WGPOS_MANAGEMENT);							//WgPos管理　2012-02-22
            changeStateW(2, 17, eWholeState.WGPOS_MANAGEMENT_PROCESSING);							//WgPos管理　2012-02-22


            ManageQueue.EventMessage evtMsg017_ = new ManageQueue.EventMessage();
            evtMsg017_.MessageID = ManageQueue.EvtMsg.EVENT_WATCH_FINISHTINE;	//いただいた受注の仕上り情報を更新するタイミング 
            // 3 * 60 * 1000 is 180000, three times the 1000 used by the one-second timers.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_FINISHTIME_UPDATE, 3 * 60 * 1000, evtMsg017_);

            // label mng 2014.04.03
            changeStateW(1, 18, eWholeState.LABEL_INDEX_MANAGEMENT);                       //「HotFolder_Ex」ラベリング
            changeStateW(2, 18, eWholeState.LABEL_INDEX_MANAGEMENT_LOOP);                       //「HotFolder_Ex」ラベリング

            // keyチェック関連
            sendScannerDataToScreen(ref screenEvent);

            //Smallbug対策の為、EzofficeでMEDIAタイマーを定期的に流すように変更(2014-04-24)

            ManageQueue.EventMessage evtMsg016_ = new ManageQueue.EventMessage();

            evtMsg016_.MessageID = ManageQueue.EvtMsg.TIMEOUT_MEDIA_CHECK_HARDKEY;

            // This interval is taken from the debug configuration instead of being fixed here.
            m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_MEDIA_CHECK_HARDKEY, CCommonCtrlConfig.contConfig.Debug.IntervalOfUsbHardwareKeyUndetection, evtMsg016_);

            //================================================================================================				

            // EZOM オーダー開始通知ファイルの監視開始（監視スレッドは MainControl.ThreadStart で同じ条件のときに作成される）
            if (!StatusFileManagement.IsSchedulerInstalled() && StatusFileManagement.IsSettingFileExists())
            {
                // The watch thread starts only when no scheduler is installed and the setting file
                // exists. Both conditions must hold.
                m_ezom.StartThread();
            }

            // After boot setup, a generation-0 collection runs and pending finalizers finish.
            // Passing -1 for both sizes to SetProcessWorkingSetSize then asks Windows to trim the
            // process's working set.
            System.GC.Collect(0);
            System.GC.WaitForPendingFinalizers();
            SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
        }

        /// <summary>
        /// Returns true only when the debug setting equals "Yes" exactly (a case-sensitive Equals),
        /// the process is not in the EZLab mode checked below, and at least one printer is known.
        /// </summary>
        private bool isStartingCheckShow(tWholeData wholeData)
        {
            if (CCommonCtrlConfig.contConfig.Debug.DispStartingCheck.Equals("Yes"))
            {
                if (Common.RunningMode.IsEZLabMode() == true)
                {
                    return false;
                }
                else
                {
                    if (wholeData.printer.Count > 0) //玉の始動確認をいれたのでプリンターの情報があるかチェックする
                    {
                        return true;
                    }
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the 03002 OK message to the OPE and OUTWATCH modules. When a PCP install path is
        /// configured, it also sends 3C51 to the WGPos interface, marks the WGPos connection
        /// initialized, calls SendIpc3C57h and enqueues the interactive-message event. Any
        /// exception is logged at LV0 and swallowed, so sends made before the failure are not
        /// undone.
        /// </summary>
        private void SendMessage3002(ref tWholeData wholeData)
        {
            try
            {
                Common.XMLACC.Xmlfile xmlfile = new Common.XMLACC.Xmlfile();

                xmlfile.Version = 1.0;
                xmlfile.Command = "03002";
                xmlfile.Result = "OK";
                xmlfile.ResultMessage = string.Empty;

                byte[] byTarget;
                XmlAccess.XMLStruct2Mem(xmlfile, out byTarget);

                String strTarget;
                strTarget = XmlAccess.XMLMem2String(byTarget);
                // This is the reverse of the "NPXML" to "NPXML_2" rename done in Analysis2001 and
                // Analysis4001 before they deserialize.
                strTarget = strTarget.Replace("NPXML_2", "NPXML");
                byTarget = XmlAccess.XMLString2Mem(strTarget);

                // The buffer is one byte longer than the XML and ends with a 0 byte after it. The
                // 3C51 and 3C03 buffers are built the same way.
                byte[] byTarget2 = new byte[byTarget.Length + 1];
                System.Buffer.BlockCopy(byTarget, 0, byTarget2, 0, byTarget.Length);
                byTarget2[byTarget.Length] = 0;

                sendIpcMessage(byTarget2, (uint)COMMON_DEF.IPCMESSAGEID_3002, CRegAcc.getIpcName(ZENROTIX.Controller.Common.eRegAcc_MODULE.OPE));
                sendIpcMessage(byTarget2, (uint)COMMON_DEF.IPCMESSAGEID_3002, CRegAcc.getIpcName(ZENROTIX.Controller.Common.eRegAcc_MODULE.OUTWATCH));
                if (CRegAcc.getPCPInstallPath() != string.Empty)
                {
                    // WGPos I/Fモジュールへ対ハートビートのIPC送信
                    ZENROTIX.Controller.Common.XMLACC.IPC_3C51 xmlfile3C51 = new ZENROTIX.Controller.Common.XMLACC.IPC_3C51();
                    xmlfile3C51.m_FIPC_Header.m_FMessageID = "0x3C51";
                    xmlfile3C51.m_FIPC_Body_3C51.m_FTalmevexXMLVersion = 1;

                    byte[] byTarget3C51;
                    XmlAccess.XMLStruct2Mem(xmlfile3C51, out byTarget3C51);

                    byte[] byTarget3C51_2 = new byte[byTarget3C51.Length + 1];
                    System.Buffer.BlockCopy(byTarget3C51, 0, byTarget3C51_2, 0, byTarget3C51.Length);
                    byTarget3C51_2[byTarget3C51.Length] = 0;

                    sendIpcMessage(byTarget3C51_2, (uint)COMMON_DEF.IPCMESSAGEID_3C51, Common.CRegAcc.getIpcName(eRegAcc_MODULE.WGPOS_INFO_IF));

                    // This is reached only if the 3C51 send returned without throwing.
                    wholeData.wgPos.bPosConnectInitComplete = true;

                    // 指示線描画有効の救済=========================================================================
                    SendIpc3C57h();

                    // 対話メッセージIPC送信
                    ManageQueue.EventMessage evtMsg001 = new ManageQueue.EventMessage();
                    evtMsg001.MessageID = ManageQueue.EvtMsg.TIMEOUT_WGPOS_INTERACTIVEMESSAGE;
                    m_Queue.EnqueueEvent(evtMsg001);
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(ZENROTIX.COMMON.LOG.eDebugLv.LV0, "SendMessage3002() Exception : " + ex.Message + " : " + ex.GetType());
            }
        }

        /// <summary>
        /// Sends a 3C03 message with XML version 1 to the OUTPUTPRN module. On an exception it logs
        /// the message and stack trace and calls FileOut on m_OrderLog.
        /// </summary>
        private void SendMessage3C03()
        {
            try
            {
                ZENROTIX.Controller.Common.XMLACC.IPC_3C03 xmlfile3C03 = new ZENROTIX.Controller.Common.XMLACC.IPC_3C03();
                xmlfile3C03.m_FIPC_Body_3C03.m_FTalmevexXMLVersion = 1;
                xmlfile3C03.m_FIPC_Header.m_FMessageID = "0x3c03";
                byte[] byTarget;
                XmlAccess.XMLStruct2Mem(xmlfile3C03, out byTarget);
                byte[] byTarget2 = new byte[byTarget.Length + 1];
                System.Buffer.BlockCopy(byTarget, 0, byTarget2, 0, byTarget.Length);
                byTarget2[byTarget.Length] = 0;

                sendIpcMessage(byTarget2, (uint)COMMON_DEF.IPCMESSAGEID_3C03, CRegAcc.getIpcName(ZENROTIX.Controller.Common.eRegAcc_MODULE.OUTPUTPRN));
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(ZENROTIX.COMMON.LOG.eDebugLv.LV0, "SendMessage3C03() Exception : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();
            }
        }





        /// <summary>
        /// The cast throws if rcvMessage is not a TEventIPC. The received text has every "NPXML"
        /// renamed to "NPXML_2" before being deserialized into Xmlfile. The method returns true
        /// only when Result is exactly "OK".
        /// </summary>
        public bool Analysis2001(object rcvMessage)
        {
            ManageQueue.TEventIPC eventIPC = (ManageQueue.TEventIPC)rcvMessage;
            ZENROTIX.Controller.Common.XMLACC.Xmlfile xmlfile;

            String strTarget;
            strTarget = XmlAccess.XMLMem2String(eventIPC.IpcData.data);
            strTarget = strTarget.Replace("NPXML", "NPXML_2");
            byte[] byTarget;
            byTarget = XmlAccess.XMLString2Mem(strTarget);

            XmlAccess.XMLMem2Struct(byTarget, out xmlfile);

            if (xmlfile.Result == "OK")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Parses the same way as Analysis2001 and likewise returns true only for a Result of
        /// exactly "OK".
        /// </summary>
        public bool Analysis4001(object rcvMessage)
        {
            ManageQueue.TEventIPC eventIPC = (ManageQueue.TEventIPC)rcvMessage;
            ZENROTIX.Controller.Common.XMLACC.Xmlfile xmlfile;

            String strTarget;
            strTarget = XmlAccess.XMLMem2String(eventIPC.IpcData.data);
            strTarget = strTarget.Replace("NPXML", "NPXML_2");
            byte[] byTarget;
            byTarget = XmlAccess.XMLString2Mem(strTarget);

            XmlAccess.XMLMem2Struct(byTarget, out xmlfile);
            if (xmlfile.Result == "OK")
                return true;
            else
                return false;
        }

        /// <summary>
        /// EventCommand EventData受信OK
        /// </summary>
        /// <returns></returns>
        private bool checkResponceTable()
        {
            // Entries 0, 1, 2 and 6 of m_ResponceTable must all be true, and entries 3 to 5 are
            // not checked. In EZSM mode, entry 7 must also be true before this returns true.
            if (m_ResponceTable[0] == true
                && m_ResponceTable[1] == true
                && m_ResponceTable[2] == true
                && m_ResponceTable[6] == true)
            {
                // Each call that waits here writes the same LV0 log line again.
                if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode() == true && m_ResponceTable[7] == false)
                {
                    // 情報情報読込が終わっていなければ、終わるまで待つ
                    m_OrderLog.LogToMemory(ZENROTIX.COMMON.LOG.eDebugLv.LV0, "checkResponceTable() 設定モジュール  情報情報更新処理終了待ち");
                    return false;
                }
                else
                {
                    // On success with no PCP install path, entry 6 is reset to false. Later calls
                    // then return false until something sets entry 6 again.
                    if (CRegAcc.getPCPInstallPath() == String.Empty)
                    {
                        m_ResponceTable[6] = false;
                    }
                    return true;
                }
            }

            return false;
        }
    }
}
