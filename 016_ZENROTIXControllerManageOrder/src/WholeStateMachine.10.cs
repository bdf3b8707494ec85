/*
 * Chooses the output printer, paper entry, file extension and paper width for one order and paper
 * type, and keeps the dispenser (FAD) bookkeeping in the shared tWholeData in step with that
 * choice. GetOutputPrinterIndexNew loads the all-printer XML and refreshes the order's priority
 * list. It then tries, in order: a printer already used by the order's image rows (only when
 * distribution is per order), a designated special printer, a kiosk dispenser printer recorded for
 * the order, and finally the first priority-list printer whose magazine fits the paper. For FAD
 * orders, each candidate must be an online dispenser printer, absent from the full and error
 * lists, with a valid attach number and an idle FasState; failures surface as dispenser
 * exceptions. For kiosk orders, the chosen address is recorded against the order's CID in
 * wholeData.FAD_OrderInfo and removed again once the division counts match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// マスタ単位で出力プリンタを決める処理のクラス(通常印画)(ラベル印画)(価格シート印画)
    /// </summary>
    public partial class WholeStateMachine
    {
        // ****************************************
        // * オーダー単位で出力するプリンタを振り分ける
        // ****************************************
        // updatePriorityList: the order state machine's update of the priority list (index prints), else this class's.
        internal void GetOutputPrinterIndexNew(ref tOrderData orderData, out ALLPRNXML apcmXmlStruct, uint Paper_Type_No, out int printInfoNo, out int paperInfoNo,
            PrintCH_Settings printChStruct, out string ipAddress, out string ext, out int PaperW, tWholeData wholeData, Action<ALLPRNXML> updatePriorityList = null
        )
        {
            //ALLPRN.XML
            XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out apcmXmlStruct);

            // Defaults returned when no branch assigns a value: info indexes 0, extension ".bmp",
            // width 0 and an empty address. The last catch handler does not rethrow, so a caller
            // can get these defaults, or values set partway through, without seeing an error.
            printInfoNo = 0;
            paperInfoNo = 0;
            ext = new string(".bmp".ToCharArray());
            PaperW = 0;
            ipAddress = string.Empty;

            // The four exception types named in the catch clauses are rethrown as new instances.
            // Any other exception is logged and ends the method normally.
            try
            {
                //優先順位リスト更新
                if (updatePriorityList != null) updatePriorityList(apcmXmlStruct);
                else UpdatePriorityList(ref orderData, apcmXmlStruct, printChStruct);

                //全プリンタの中から出力を決める(今のトコ単純に優先順に決めている)
                string printerType = "";
                // Scans every paper type in the channel settings; the first paper name of an entry
                // whose number equals Paper_Type_No becomes printerType, and if several entries
                // share that number the last one wins. With no match, printerType stays empty and
                // is still passed to GetPrintAndPaperInfo.
                for (int i = 0; i < printChStruct.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    if (printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == Paper_Type_No)
                    {
                        if (0 < printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count)
                        {
                            printerType = printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0];
                        }
                        else
                        {
                            // A matching paper type without any paper name stops distribution for
                            // this order, with a CHECK-level log entry before the throw.
                            m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.CHECK,
                                "★[MEDIA_OUT_MANAGEMENT][" + orderData.orderData.Order_No_Disp + 
                                "]printChStruct.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count == 0");
                            // This is caught by the talmevexIndexPrintLengthException handler below,
                            // logged with its stack trace, and rethrown.
                            throw new talmevexIndexPrintLengthException();
                        }
                    }
                }

                string special = string.Empty;

                // Paper types 1, 2 and 3 read the order's matching special-printer field; for
                // example, Paper_Type_No 2 reads PrtSpecial2. Any other number leaves special
                // empty, so the group path below decides.
                switch (Paper_Type_No)
                {
                    case 1:
                        special = orderData.PrtSpecial1;
                        break;

                    case 2:  //ラベルプリンタ
                        special = orderData.PrtSpecial2;
                        break;

                    case 3:  //価格シート
                        special = orderData.PrtSpecial3;
                        break;
                }



                //********************************************************
                //振り分け対象の先頭プリンタのIPアドレスをセットする 
                //********************************************************
                if (0 == CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit)
                {
                    //オーダー単位（現状、価格シートのみ）
                    if (string.Empty != orderData.orderData.changePrinterManagement.changedPriceIPAddress)
                    {
                        // With per-order distribution (unit 0), a changed price-sheet address
                        // replaces the special printer from the paper type, which sends the order
                        // down the designated-printer path.
                        special = orderData.orderData.changePrinterManagement.changedPriceIPAddress;
                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "["+ orderData.orderData.Order_No_Disp + "]振り分け－価格シート[オーダー単位] 出力先変更 : " + special);
                    }

                    // Only when no special printer is set: the first image row's address is reused
                    // if it appears in PrtPriorityList, which was refreshed just above. For
                    // example, image row on X and PrtPriorityList [Y, X] matches at index 1, so X
                    // is chosen.
                    if ((orderData.printOutImageTbl.Count > 0) && (special == string.Empty))
                    {
                        // Only the first image row is considered; later rows never influence the
                        // choice.
                        ipAddress = orderData.printOutImageTbl[0].ipAddress;

                        //価格シートの出力プリンタが、
                        //対象のプリンタグループに含まれている場合、出力決定
                        //対象のプリンタグループに含まれていない場合、通常の手順で決定
                        for (int index = 0; index < orderData.PrtPriorityList.Count; index++)
                        {
                            if (ipAddress == orderData.PrtPriorityList[index])
                            {
                                GetPrintAndPaperInfo(ipAddress, apcmXmlStruct, printerType, out printInfoNo, out paperInfoNo, out ext);
                                PaperW = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide;

                                m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "[" + orderData.orderData.Order_No_Disp + "]振り分け－価格シート[オーダー単位] 通常プリントのコマと同じ : " + ipAddress);
                                // This early return skips the FAD kiosk bookkeeping and the
                                // MasterPrtPriorityList update at the end of the method.
                                return;
                            }
                        }

                        // When the address is not in the group, ipAddress keeps the image row's
                        // address. Selection falls through to the normal steps, which may
                        // overwrite it.
                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "[" + orderData.orderData.Order_No_Disp + "]振り分け－価格シート[オーダー単位] 出力先未決定 ( グループに含まれていない ) : " + ipAddress);
                    }
                }
                else
                {
                    //FADの場合
                    if (orderData.orderData.IsFAD)
                    {
                        // Outside per-order distribution, FAD orders are refused here; the
                        // matching catch clause rethrows the same exception type.
                        throw new talmevexOrderDispenserDistributionException("NOT_Dispenser_Distribution");
                    }
                }


                // Set only for kiosk orders. It later decides whether the dispenser records in
                // wholeData are written and cleared.
                bool fAD_KioskOrder = false;

                //オーダー情報を構造体に格納
                Order_Info orderInfo = new Order_Info();
                // The stored order record supplies the FAD order info (CID and division counts)
                // used by the kiosk helpers and by the final bookkeeping.
                m_manageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);


                // A null or empty special printer means none was designated, so the priority-list
                // path in the else branch decides.
                if ((special != string.Empty) && (special != null))  //特定のプリンタが指定されている
                {
                    //********************************************************
                    //特定のプリンタが指定されている
                    //********************************************************
                    ipAddress = special;

                    //FADの場合
                    if (orderData.orderData.IsFAD)
                    {
                        // For a designated FAD printer, the kiosk flag comes from
                        // MainControl.IsKioskDevOrder rather than FAD_KioskOrder_Printer. Each
                        // check below must pass in turn, and the first failure throws a dispenser
                        // exception.
                        fAD_KioskOrder = MainControl.IsKioskDevOrder(orderInfo);

                        //FADエラー判定
                        if(!SearchOnlineDispenserPrinter(ipAddress))
                        {
                            m_OrderLog.LogToMemory(
                                    (int)CTalmevexLogCommon2.Level.ATTENTION,
                                    "お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。");
                            // Attention 10034 is shown to the operator before throwing. The
                            // attach-number and idle checks below raise the same notice; the
                            // error-list check does not.
                            CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException("No match Printer");
                        }
                        
                        // A printer in the whole-state error list is rejected, with the order
                        // number and address in the exception message.
                        if (wholeData.DispenserInfo.ErrorDispenserIPList.Contains(ipAddress))
                        {
                            //機器トラブル等で出力できないのでエラーとしログを出す
                            string strErrorLog = string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ 価格シート : {1}",
                                                orderData.orderData.Order_No_Disp, ipAddress);

                            throw new talmevexOrderNotExistsDistributionDispenserException(strErrorLog);
                        }

                        //FADの接続番号がおかしいといけない
                        uint fadAttachNo = IsFadAttach(ipAddress, wholeData);

                        // uint.MaxValue is treated as an invalid attach number. IsFadAttach
                        // returns 0 both for an unattached printer and for an address missing from
                        // wholeData.printer.
                        if (uint.MaxValue == fadAttachNo)
                        {
                            //無効の場合
                            string invalidWarnningMessage = string.Format("[{0}][FAD] FAD接続番号が無効のため出力できない！！！ プリンタ指定 : {1}",
                                                                           orderData.orderData.Order_No_Disp, ipAddress);
                            CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);

                            // The invalid-number case passes the formatted warning as the
                            // exception message.
                            throw new talmevexOrderNotExistsDistributionDispenserException(invalidWarnningMessage);

                        }

                        //FADの接続番号がおかしいといけない
                        if (0 == fadAttachNo)
                        {
                            //未接続の場合
                            string unconnectWarnningMessage = string.Format("[{0}][FAD] FAD接続番号が未接続のため出力できない！！！ プリンタ指定 : {1}",
                                                                             orderData.orderData.Order_No_Disp, ipAddress);
                            CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);

                            // The unattached case passes the order ID as the exception message.
                            throw new talmevexOrderNotExistsDistributionDispenserException(orderData.orderData.Order_ID);

                        }

                        // Only a FasState of 4 in wholeData.printer counts as idle; an address
                        // missing from that list also fails this check.
                        if (!IsFasIdoling(ipAddress, wholeData))
                        {
                            //アイドル中でなかったら出力できない
                            string nonIdolWarnningMessage = string.Format("[{0}][FAS] アイドル中でないため出力できない！！！ プリンタ指定 : {1}",
                                                                          orderData.orderData.Order_No_Disp, ipAddress);
                            CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException(orderData.orderData.Order_ID);
                        }

                        //指定プリンターがNGでないのにFAD_OrderInfo.AssignPrinterIPに含まれていないことはあるか？
                        if (!orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Contains(special))
                        {
                            //fadに出力を聞いていると再振り分け可能供給待ちになることがあるので再振り分けできるようにする
                            orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Add(ipAddress);
                        }

                        // キオスク　スペシャル 対応
                        special = ipAddress;
                    }
                    // Resolves the printer and paper entry for the designated address, then uses
                    // the indexes GetPrintAndPaperInfo writes to read the paper width.
                    GetPrintAndPaperInfo(special, apcmXmlStruct, printerType, out printInfoNo, out paperInfoNo, out ext);
                    PaperW = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide;

                    m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "★[MEDIA_OUT_MANAGEMENT][" + orderData.orderData.Order_No_Disp +
                        "]振り分け－ラベル or 価格－特定プリンタ : " + ipAddress);

                }
                else
                {
                    //********************************************************
                    //振り分け対象のプリンタグループ全体から対象のプリンタを決める
                    //********************************************************
                    int col_prn = 0;
                    int index_paper = 0;
                    bool createMag = false;
                    // prn_ip, col_prn, index_paper, createMag and prn_ext go by ref to
                    // OrderStateMachine.GetOnlinePrinterInfo for each checked printer. They become
                    // the fallback output when no magazine matches.
                    string prn_ext = ".jpg";
                    string prn_ip = string.Empty;
                    bool sheetPaper = false; // シート紙判定
                    bool isAttachState = false; // なんでもいいので、1個でもペーパー装着してればTrue
                    bool isNoErrorFadPrinter = false;       //エラではないFad接続プリンターが見つかったか判定用

                    // キオスク　標準
                    if (orderData.orderData.IsFAD)
                    {
                        string specialPrinter = "";
                        // Returns true when the order has a CID. It sets specialPrinter only when
                        // the recorded address fails DispenserInfo.IsIncludeIPAddress; with no
                        // specialPrinter, the block below is skipped and the priority list
                        // decides.
                        fAD_KioskOrder = FAD_KioskOrder_Printer(orderData, ref wholeData, orderInfo, ref specialPrinter);
                        
                        // Short-circuit order matters: GetPrintAndPaperInfo runs only for a
                        // non-empty specialPrinter, and its true result is required before its
                        // indexes are used.
                        if(fAD_KioskOrder &&
                            (null != specialPrinter) && (string.Empty != specialPrinter) &&
                            GetPrintAndPaperInfo(specialPrinter, apcmXmlStruct, printerType, out printInfoNo, out paperInfoNo, out ext))
                        {
                            PaperW = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide;

                            ipAddress = String.Copy(specialPrinter);

                            // An address unknown to m_OD4P yields -1, which skips all checks and
                            // leaves sheetPaper false, so the priority-list walk runs.
                            int index = m_OD4P.GetPrinterIndex(specialPrinter);
                            if (-1 != index)
                            {
                                // Unlike the designated-printer path, failures here only clear
                                // hitPrinter and never throw, so the priority-list loop still gets
                                // its turn.
                                bool hitPrinter = true;

                                if (!SearchOnlineDispenserPrinter(specialPrinter))
                                {
                                    hitPrinter = false;

                                }
                                else
                                {
                                    // A printer in the order's FullPrinterIPs is excluded first.
                                    // The whole-state error list is consulted only when the
                                    // printer is not full, and that case alone writes a log line.
                                    if (orderData.orderData.DispenserInfo.FullPrinterIPs.Contains(specialPrinter))
                                    {
                                        //対象外
                                        hitPrinter = false;
                                    }
                                    else
                                    if (wholeData.DispenserInfo.ErrorDispenserIPList.Contains(specialPrinter))
                                    {
                                        //機器トラブル等で出力できないのでエラーとしログを出す
                                        string strErrorLog = string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ ラベルインデックス グループ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);
                                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, strErrorLog);
                                        hitPrinter = false;
                                    }

                                    //FADの接続番号がおかしいといけない
                                    uint fadAttachNo = IsFadAttach(specialPrinter, wholeData);

                                    // The attach and idle checks run whatever the two list checks
                                    // found; any failure leaves hitPrinter false.
                                    if ((uint.MaxValue == fadAttachNo) || (0 == fadAttachNo))
                                    {
                                        //無効か未接続
                                        hitPrinter = false;
                                    }

                                    // ipAddress was copied from specialPrinter above, so this idle
                                    // test checks the same printer.
                                    if (!IsFasIdoling(ipAddress, wholeData))
                                    {
                                        //アイドル中でなかったら出力できない
                                        hitPrinter = false;
                                    }
                                }

                                if (hitPrinter)
                                {
                                    isNoErrorFadPrinter = true;
                                    isAttachState = true;

                                    // Passes this printer's indexes and extension and updates the
                                    // ref fallback values. Those values are used only if no
                                    // magazine match sets sheetPaper.
                                    OrderStateMachine.GetOnlinePrinterInfo(
                                                            printInfoNo,
                                                            paperInfoNo,
                                                            ext,
                                                            ref prn_ip,
                                                            ref col_prn,
                                                            ref index_paper,
                                                            ref createMag,
                                                            ref prn_ext,
                                                            specialPrinter,
                                                            index,
                                                            m_OD4P);

                                    // Offline printers are logged as not eligible and leave
                                    // sheetPaper false; the log text lists the prnState codes 0 to
                                    // 5.
                                    if (m_OD4P.MultiPrnInf[index].prnState != (int)OutDevice4TalmevexPrinter.PRN_STATE.PRN_OFFLINE)
                                    {
                                        if (null != m_OD4P.MultiPrnInf[index].Out_Magagine)
                                        {
                                            for (int m = 0; m < m_OD4P.MultiPrnInf[index].Out_Magagine.Count; m++)
                                            {
                                                // A magazine matches when its width equals the paper
                                                // entry's m_FWide and its surface equals the entry's
                                                // first surface. A match with m_FFeed 0 is accepted
                                                // at once; otherwise its first paper name must equal
                                                // m_FPaperName. A nonzero-feed match with no paper
                                                // names is only logged, and the scan goes on.
                                                if (m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_FPaperWidth == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide &&
                                                    m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_FSurface == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VSurface[0]) 
                                                {
                                                    // 退避回収マガジンでない場合は、定着振分優先度を無視して振り分ける
                                                    if (0 == m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_FFeed)
                                                    {
                                                        sheetPaper = true;
                                                        break;
                                                    }

                                                    if (0 < m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_VPaperName.Count)
                                                    {
                                                        if (m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_VPaperName[0] == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName)
                                                        {
                                                            sheetPaper = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "ペーパーが一致しない  ペーパー名称 : " + m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_VPaperName[0] + ", IP Address : " + prn_ip);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "シート紙だけど、ペーパー名称が取得できないため、 CheckFeedAttach をコールします");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        m_OrderLog.LogToMemory(
                                            (int)CTalmevexLogCommon2.Level.INFORM,
                                            "[" + orderData.orderData.Order_No_Disp + "]振り分け－ラベル or 価格 出力候補外　IPAddress : " + ipAddress +
                                            "  prnState : " + m_OD4P.MultiPrnInf[index].prnState.ToString() +
                                            "   0 : オフライン  1 : 調整中  2 : アイドル中  3 : プリント中  4 : お知らせ発生中  5 : エラー発生中");
                                    }

                                }
                            }
                        }
                    }

                    //--------------------------------------------------------------------------
                    // シート紙だった場合の処理
                    //--------------------------------------------------------------------------
                    if (!sheetPaper)
                    {
                        // Runs when the kiosk printer gave no magazine match, and for every other
                        // order. The flags are reset so that only this loop's findings decide the
                        // FAD errors below.
                        isNoErrorFadPrinter = false;
                        isAttachState = false;

                        //優先順位が最も高くて対象のプリンター群に含まれるプリンターに決めてしまう
                        foreach (string ip in orderData.PrtPriorityList)
                        {
                            // Walks PrtPriorityList in order and stops at the first printer with a
                            // matching magazine. For example, [A, B, C] where A has no paper entry
                            // for printerType, B is offline and C holds a feed-0 magazine of the
                            // right width and surface ends with ipAddress C. PaperW and ipAddress
                            // are written before the later checks, so a rejected candidate's
                            // values remain unless a later one replaces them.
                            if (GetPrintAndPaperInfo(ip, apcmXmlStruct, printerType, out printInfoNo, out paperInfoNo, out ext))
                            {
                                PaperW = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide;

                                ipAddress = String.Copy(ip);

                                int index = m_OD4P.GetPrinterIndex(ipAddress);

                                if (-1 != index)
                                {
                                    if(orderData.orderData.IsFAD)
                                    {
                                        //FADの場合
                                        if (!SearchOnlineDispenserPrinter(ip))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            // This flag only records that some online dispenser
                                            // printer was seen, even if that printer is then
                                            // skipped as full, in error or not idle.
                                            isNoErrorFadPrinter = true;
                                        }
                                        // Addresses in the order's FullPrinterIPs are skipped
                                        // without logging; error-list addresses are logged before
                                        // being skipped.
                                        if (orderData.orderData.DispenserInfo.FullPrinterIPs.Contains(ip))
                                        {
                                            //対象外
                                            continue;
                                        }
                                        else
                                        if (wholeData.DispenserInfo.ErrorDispenserIPList.Contains(ip))
                                        {
                                            //機器トラブル等で出力できないのでエラーとしログを出す
                                            string strErrorLog = string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ 価格シート グループ指定 : {1}", orderData.orderData.Order_No_Disp, ipAddress);
                                            m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, strErrorLog);
                                            continue;
                                        }

                                        //FADの接続番号がおかしいといけない
                                        uint fadAttachNo = IsFadAttach(ip, wholeData);

                                        // ipAddress equals ip at this point, so the idle test
                                        // checks this candidate. isAttachState is set only when
                                        // both the attach number and the idle state pass.
                                        if ((uint.MaxValue == fadAttachNo) ||
                                            (0 == fadAttachNo) ||
                                            !IsFasIdoling(ipAddress, wholeData))
                                        {
                                            //無効or未接続or非アイドル
                                            continue;
                                        }
                                        else
                                        {
                                            isAttachState = true;
                                        }
                                    }

                                    // Non-FAD candidates reach this call without any dispenser
                                    // checks.
                                    OrderStateMachine.GetOnlinePrinterInfo(printInfoNo,
                                                                           paperInfoNo,
                                                                           ext,
                                                                           ref prn_ip,
                                                                           ref col_prn,
                                                                           ref index_paper,
                                                                           ref createMag,
                                                                           ref prn_ext,
                                                                           ip,
                                                                           index,
                                                                           m_OD4P);
                                    if (m_OD4P.MultiPrnInf[index].prnState != (int)OutDevice4TalmevexPrinter.PRN_STATE.PRN_OFFLINE)
                                    {
                                        if (null != m_OD4P.MultiPrnInf[index].Out_Magagine)
                                        {
                                            for (int m = 0; m < m_OD4P.MultiPrnInf[index].Out_Magagine.Count; m++)
                                            {
                                                if (m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_FPaperWidth == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide &&
                                                    m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_FSurface == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VSurface[0]) 
                                                {
                                                    // 退避回収マガジンでない場合は、定着振分優先度を無視して振り分ける
                                                    if (0 == m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_FFeed)
                                                    {
                                                        sheetPaper = true;
                                                        break;
                                                    }

                                                    if (0 < m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_VPaperName.Count)
                                                    {
                                                        if (m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_VPaperName[0] == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName)
                                                        {
                                                            sheetPaper = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "ペーパーが一致しない  ペーパー名称 : " + m_OD4P.MultiPrnInf[index].Out_Magagine[m].m_VPaperName[0] + ", IP Address : " + prn_ip);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "シート紙だけど、ペーパー名称が取得できないため、 CheckFeedAttach をコールします");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "★[MEDIA_OUT_MANAGEMENT][" + orderData.orderData.Order_No_Disp + "]振り分け－ラベル or 価格 出力候補外　IPAddress : " + ipAddress +
                                            "  prnState : " + m_OD4P.MultiPrnInf[index].prnState.ToString() +
                                            "   0 : オフライン  1 : 調整中  2 : アイドル中  3 : プリント中  4 : お知らせ発生中  5 : エラー発生中");
                                    }


                                }

                                // Ends the priority walk once a magazine matched; otherwise the
                                // next address is tried.
                                if (sheetPaper)
                                {
                                    break;
                                }

                            }
                        }
                        // For a FAD order, the method throws if no online dispenser printer was
                        // seen at all, and otherwise if none was both attached and idle; both
                        // cases raise notice 10034 first. A candidate that passed both checks but
                        // had no matching magazine does not throw and falls back below.
                        if (orderData.orderData.IsFAD)
                        {
                            if (!isNoErrorFadPrinter)
                            {
                                m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.ATTENTION,
                                    "お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。");
                                CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);
                                throw new talmevexOrderNotExistsDistributionDispenserException(orderData.orderData.Order_ID);
                            }
                            if (!isAttachState)
                            {
                                m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.ATTENTION,
                                    "お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。" + "NoStatus");

                                CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);
                                throw new talmevexOrderNotExistsDistributionDispenserException(orderData.orderData.Order_ID);
                            }
                        }
                    }

                    // Without a magazine match, the output falls back to what GetOnlinePrinterInfo
                    // last wrote, provided it set an address. Otherwise the last values from the
                    // loop, or the defaults, remain.
                    if (!sheetPaper)
                    {
                        if (prn_ip != string.Empty)
                        {
                            // col_prn and index_paper become the output indexes, so PaperW is read
                            // from the fallback printer's paper entry.
                            printInfoNo = col_prn;
                            paperInfoNo = index_paper;
                            ext = prn_ext;
                            ipAddress = String.Copy(prn_ip);
                            PaperW = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide;

                            m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "★[MEDIA_OUT_MANAGEMENT][" + orderData.orderData.Order_No_Disp + "]振り分け－ラベル or 価格－マガジン装着プリンタなしで強制 : " + ipAddress);
                        }
                    }
                    else
                    {
                        // sheetPaper is true here, so the outputs already hold the matching
                        // printer's values.
                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "★[MEDIA_OUT_MANAGEMENT][" + orderData.orderData.Order_No_Disp + "]振り分け－ラベル or 価格－マガジン装着プリンタ : " + ipAddress);
                    }


                }


                // Kiosk FAD orders record the chosen printer against the order's first CID. The
                // record is then dropped if the division counts show the order is complete.
                if (orderData.orderData.IsFAD)
                {
                    if (fAD_KioskOrder)
                    {
                        // orderInfo must hold at least one FAD order info with a CID, since both
                        // are indexed at [0] without checks. An empty address here means no
                        // printer was chosen for a kiosk order, which is reported as notice 10034.
                        if ((null != ipAddress) && (string.Empty != ipAddress))
                        {
                            //このオーダーでキオスク供給機を使うことを記録しておく
                            //対消し時の解放のため＆完了通知が飛んでこなかった場合のタイムアウト合わせ

                            string orderCID = orderInfo.m_VFAD_Order_Info[0].m_VCID[0];

                            //振り分けが終わったところで供給機のＩＰアドレスを確定したので
                            //それをFAD_OrderInfoに書込む
                            AddWholeData_FADOrderInfo(ref wholeData, ipAddress, orderCID);

                        }
                        else
                        {
                            m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.ATTENTION,
                                "お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。");
                            CtrlCommon.DispErrorAttention((uint)CommonValue.errorAttentionNumber.TP_BrkSts_STOP10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException(orderData.orderData.Order_ID);
                        }


                        //割り当て完了数量と割り当て数量が一致していたら
                        //wholedataからこのオーダーを消す
                        DeleteWholeDataFAD_OrderInfo(orderData, ref wholeData, orderInfo);
                    }

                }

                //
                // TRC_ForMaster  ２台以上登録できるので リストで管理する
                if (0 == CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit)
                {
                    // Removing and then adding puts the address at the end of
                    // MasterPrtPriorityList, after the other printers; an address not yet present
                    // is simply added.
                    m_OD4P.MasterPrtPriorityList.Remove(ipAddress);
                    m_OD4P.MasterPrtPriorityList.Add(ipAddress);
                }
            }
            catch (talmevexIndexPrintLengthException ex)
            {
                // Logs the message, type and stack trace, then throws a fresh exception, so
                // callers see a new stack trace.
                m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.CHECK, "★[MEDIA_OUT_MANAGEMENT]" + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                throw new talmevexIndexPrintLengthException();
            }
            catch (talmevexOrderDispenserDistributionException nex)
            {
                // This handler and the two below keep only the message when rethrowing.
                throw new talmevexOrderDispenserDistributionException(nex.Message);
            }
            catch (talmevexOrderStateMachineException nex)
            {
                throw new talmevexOrderStateMachineException(nex.Message);
            }
            catch (talmevexOrderNotExistsDistributionDispenserException nex)
            {
                throw new talmevexOrderNotExistsDistributionDispenserException(nex.Message);
            }
            catch(Exception e)
            {
                // Any other exception is logged with its stack trace and not rethrown; the out
                // values keep whatever they held when it was raised.
                m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.CHECK, "★[MEDIA_OUT_MANAGEMENT][" + orderData.orderData.Order_No_Disp + "]GetOutputPrinterIndexNew() Exception " + e.Message);
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Returns true only when the printer's first IsDispenserConnect value is 1; an empty list
        /// or any other value gives false. It reads the ALLPRN printer entry, whereas
        /// SearchDispenserPrinter reads m_OD4P.
        /// </summary>
        private bool IsDispenserConnectPrinter(Printers_Info printersInfo)
        {
            bool result = false;
            if (0 < printersInfo.m_VIsDispenserConnect.Count)
            {
                if (1 == printersInfo.m_VIsDispenserConnect[0])
                {
                    result = true;
                }
            }

            return result;
        }

         /// <summary>
         /// Returns false only when orderInfo has no FAD order info or its first entry has no CID.
         /// If wholeData.FAD_OrderInfo is non-empty, it finds the first entry whose sCID equals
         /// that CID: when DispenserInfo.IsIncludeIPAddress accepts the entry's printer, it returns
         /// true without touching specialPrinter; otherwise it sets specialPrinter to that printer.
         /// If FAD_OrderInfo is empty, the order's first DispenserInfo address is handled the same
         /// way.
         /// </summary>
         private bool FAD_KioskOrder_Printer(tOrderData orderData, ref tWholeData wholeData, Order_Info orderInfo, ref string specialPrinter)
        {
            bool result = false;
            int index = 0;

            if ((0 < orderInfo.m_VFAD_Order_Info.Count)
                && (0 < orderInfo.m_VFAD_Order_Info[0].m_VCID.Count))
            {
                result = true;

                // A CID not found in a non-empty FAD_OrderInfo leaves specialPrinter unchanged and
                // still returns true; the order's own address list is then not consulted.
                if (0 < wholeData.FAD_OrderInfo.Count)
                {
                    for (index = 0; index < wholeData.FAD_OrderInfo.Count; index++)
                    {
                        if (wholeData.FAD_OrderInfo[index].sCID
                             == orderInfo.m_VFAD_Order_Info[0].m_VCID[0])
                        {
                            if (wholeData.DispenserInfo.IsIncludeIPAddress(wholeData.FAD_OrderInfo[index].sPrinterIP))
                            {
                                return true;
                            }
                            else
                            {
                                specialPrinter = wholeData.FAD_OrderInfo[index].sPrinterIP;
                            }
                            break;
                        }
                    }
                }
                else if (0 < orderData.orderData.DispenserInfo.IpAddress.Count)
                {
                    if (wholeData.DispenserInfo.IsIncludeIPAddress(orderData.orderData.DispenserInfo.IpAddress[0]))
                    {
                        return true;
                    }

                    specialPrinter = orderData.orderData.DispenserInfo.IpAddress[0];
                }
            }

            return result;
        }

        /// <summary>
        /// Appends an entry pairing ipAddress with orderCID when FAD_OrderInfo is empty or holds no
        /// entry with that CID. An existing entry for the CID is left as it is, so its recorded
        /// printer is not replaced.
        /// </summary>
        private void AddWholeData_FADOrderInfo(
            ref tWholeData wholeData,
            string ipAddress,
            string orderCID)
        {

            bool addStructFlag = false;

            int i_max = wholeData.FAD_OrderInfo.Count;
            if (0 == i_max)
            {
                addStructFlag = true;
            }
            else
            {
                bool foundCIDFlg = false;
                //WholeData.FAD_OrderInfoからオーダーをさがす
                for (int index = 0; index < i_max; index++)
                {
                    // CID matching here uses string.CompareTo, a culture-sensitive comparison,
                    // while the other helpers compare CIDs with ==.
                    if (0 == wholeData.FAD_OrderInfo[index].sCID.CompareTo(orderCID))
                    {
                        foundCIDFlg = true;
                        string printerIp = wholeData.FAD_OrderInfo[index].sPrinterIP;
                    }
                }
                if (!foundCIDFlg)
                {
                    addStructFlag = true;
                }
            }

            if (addStructFlag)
            {
                //なんかまずいことがあって削除されたorderを知らないとき
                tWholeData_FAD value = new tWholeData_FAD();

                value.sPrinterIP = ipAddress;
                value.sCID = orderCID;
                wholeData.FAD_OrderInfo.Add(value);
           }
        }

        /// <summary>
        /// Requires orderInfo.m_VFAD_Order_Info to have at least one element, since [0] is read
        /// before any count check. It acts only when the first DivAll equals the first DivNum and a
        /// CID exists; for example, DivAll 3 and DivNum 3 qualifies, while 3 and 2 leaves
        /// everything unchanged.
        /// </summary>
        internal void DeleteWholeDataFAD_OrderInfo(
            tOrderData orderData,
            ref tWholeData wholeData,
            Order_Info orderInfo)
        {
            //drop化＝全数受注数になったとき情報を削除する
            if ((0 < orderInfo.m_VFAD_Order_Info[0].m_VDivAll.Count)
                     && (0 < orderInfo.m_VFAD_Order_Info[0].m_VDivNum.Count)
                     && (orderInfo.m_VFAD_Order_Info[0].m_VDivAll[0] == orderInfo.m_VFAD_Order_Info[0].m_VDivNum[0])
                     && (0 < orderInfo.m_VFAD_Order_Info[0].m_VCID.Count))
            {
                int index = 0;

                // Clearing first makes the order's address list hold only the printer moved out of
                // FAD_OrderInfo below. If no entry matches, the list ends up empty.
                orderData.orderData.DispenserInfo.IpAddress.Clear();

                //WholeData.FAD_OrderInfoからオーダーをさがす
                for (index = 0; index < wholeData.FAD_OrderInfo.Count; index++)
                {
                    if (wholeData.FAD_OrderInfo[index].sCID
                         == orderInfo.m_VFAD_Order_Info[0].m_VCID[0])
                    {
                        orderData.orderData.DispenserInfo.IpAddress.Add(wholeData.FAD_OrderInfo[index].sPrinterIP);
                        // RemoveAt is followed by break, so the loop never continues over shifted
                        // indexes; only the first entry with the CID is removed.
                        wholeData.FAD_OrderInfo.RemoveAt(index);
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Returns true only for a printer that SearchDispenserPrinter reports as
        /// dispenser-connected and whose m_OD4P state is not PRN_OFFLINE. Every other state,
        /// including error states, counts as online here, and an unknown address returns false.
        /// </summary>
        private bool SearchOnlineDispenserPrinter(string sIpAddress)
        {
            bool isFadPrinter = false;
            if (SearchDispenserPrinter(sIpAddress))
            {
                int printerIndex = m_OD4P.GetPrinterIndex(sIpAddress);
                if (-1 != printerIndex)
                {
                    if(m_OD4P.MultiPrnInf[printerIndex].prnState != (int)OutDevice4TalmevexPrinter.PRN_STATE.PRN_OFFLINE)
                    {
                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "          オンライン: " + sIpAddress);
                        isFadPrinter = true;
                    }
                    else
                    {
                        m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "          オフライン: " + sIpAddress);
                        isFadPrinter = false;
                    }
                }
            }

            return isFadPrinter;
        }

        /// <summary>
        /// Looks the address up in m_OD4P and returns true when its IsDispenserConnect is nonzero.
        /// An address m_OD4P does not know returns false without a log line.
        /// </summary>
        private bool SearchDispenserPrinter(string sIpAddress)
        {
            bool isFadPrinter = false;
            int printerIndex = m_OD4P.GetPrinterIndex(sIpAddress);
            if (-1 != printerIndex)
            {
                if (0 != m_OD4P.MultiPrnInf[printerIndex].IsDispenserConnect)
                {
                    //FADプリンター
                    isFadPrinter = true;
                    m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "          Dispenser接続有り: " + sIpAddress);
                }
                else
                {
                    //通常
                    isFadPrinter = false;
                    m_OrderLog.LogToMemory((int)CTalmevexLogCommon2.Level.INFORM, "          Dispenser接続なし: " + sIpAddress);
               }
            }

            return isFadPrinter;
        }

        /// <summary>
        /// Returns FadAttachNo of the first wholeData.printer entry with this address, or 0 when
        /// none matches. Callers reject both 0 and uint.MaxValue.
        /// </summary>
        private uint IsFadAttach(string ipAddress, tWholeData wholeData)
        {
            uint result = 0;	//デフォルト値.接続なし(互換用)

            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                if (ipAddress == wholeData.printer[i].IPAddress)
                {
                    result = wholeData.printer[i].FadAttachNo;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the first wholeData.printer entry with this address has FasState
        /// 4. A different state or a missing address gives false, and later entries with the same
        /// address are never consulted.
        /// </summary>
        private bool IsFasIdoling(string ipAddress, tWholeData wholeData)
        {
            bool result = false;

            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                if (ipAddress == wholeData.printer[i].IPAddress)
                {

                    if (4 != wholeData.printer[i].FasState)
                    {
                        //アイドリング中でなければ出力不可
                        break;
                    }
                    else
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
 
        //価格シート印画について、明示的に設定されていない場合に、グループ名から特定する
        public static void EZSMDistributePriceSheet(ref PrintCH_Settings PrintCH)
        {
            // グループ分けは、印画処理(XX_CH.xml)がどう設定されているかで決まる 
            bool UnSetCustomMachineTypeName =
                (PrintCH.m_FPaper_Setting.m_VPaper_Type[0].m_VCustom_MachineTypeName.Count == 0);

            // m_VPaper_Type[0] is read before any count check, so PrintCH must hold at least one
            // paper type. Nothing changes outside EZSM mode, or when the first paper type already
            // has a custom machine type name.
            if (RunningMode.IsEZSMMode() && UnSetCustomMachineTypeName)
            {
                string wkPrintGroup = string.Empty;
                string wkMachineTypeName = string.Empty;

                // Without a paper type and a group name, wkPrintGroup stays empty and is compared
                // as such against each printer's first group name.
                if ((0 < PrintCH.m_FPaper_Setting.m_VPaper_Type.Count) &&
                    (0 < PrintCH.m_FPaper_Setting.m_VGroup_Name.Count))
                {
                    wkPrintGroup = PrintCH.m_FPaper_Setting.m_VGroup_Name[0];
                }

                ALLPRNXML allprn;
                // Takes the custom machine type name of the first printer that has an interface
                // kind below 3, the same first group name and a first master flag of 1. Each
                // printer's first group, master and machine type entries are indexed without count
                // checks.
                UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out allprn);
                for (int i = 0; i < allprn.m_VPrinters_Info.Count; i++)
                {
                    if ((allprn.m_VPrinters_Info[i].m_FIF_Kind < 3) && 	// プリンタ or キャビとして振り分けしているものだけ対象
                        (wkPrintGroup == allprn.m_VPrinters_Info[i].m_VGroupName[0]) &&
                        (1 == allprn.m_VPrinters_Info[i].m_VIsMasterPrinter[0])
                    	)
                    {
                        wkMachineTypeName = allprn.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                        break;
                    }
                }

                //元構造体汚さないように、コピーを渡す
                PrintCH_Settings newPrintCH = new PrintCH_Settings();
                byte[] mem;
                // Serializing to memory and reading back yields a separate object, so the caller's
                // original settings object is not modified even though the ref parameter is
                // replaced.
                XmlAccess.XMLStruct2Mem<PrintCH_Settings>(PrintCH, out mem);
                XmlAccess.XMLMem2Struct<PrintCH_Settings>(mem, out newPrintCH);

                // From here on, the caller's variable refers to the copy.
                PrintCH = newPrintCH;

                for (int i = 0; i < PrintCH.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                {
                    // Every paper type lacking a custom machine type name receives the found name,
                    // not just the first one; for example, two unnamed types out of three both get
                    // the master printer's name. If no printer matched, an empty name is added.
                    if (0 == PrintCH.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count)
                    {
                        PrintCH.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Add(wkMachineTypeName);
                    }
                }
            }

        }

    }
}
