/*
 * Chooses the output printer for an order's image jobs and hands each choice to DistributePrinter,
 * with one method for the per-frame unit and one for the per-print unit. Both walk
 * orderData.PrtPriorityList, use GetPrintAndPaperInf to look up a printer's settings for the
 * requested paper, and read live printer state and magazines from m_OD4P. A non-empty
 * specialPrinter bypasses the search. The per-frame method picks one printer, or defers the frame
 * by queueing the mounted paper in ForcingKomaList and marking its judge item OUTIMAGE_RESERVED,
 * then reuses or allocates a job ID. The per-print method can pick several printers and splits the
 * repeat count across them, with a new job ID for each. Chosen printers move to the end of the
 * priority lists so later work rotates across printers.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.ManageQueue;


namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 注文管理のステートマシン
    /// 全てページ数の情報は1～の数値が入る。状態管理用のみ0スタートの数値
    /// 0<list<切り出すページ数
    /// </summary>
    public partial class OrderStateMachine
    {
        // 以下の振り分け単位だけをご用意するので、あとはSPのPasserでよろしく
        #region 振り分け単位
        /// <summary>
        /// 振り分け - 単位 : コマ
        /// </summary>
        private void Distribution_Unit_1(ref tOrderData orderData,
                                               int piecePos,
                                               int JudgePos,
                                               eOrderDataJudge_PrintType printType,
                                               bool forcePrint,
                                               tWholeData wholeData,
                                               ref UInt32 Job_ID,
                                               ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStrct,
                                               string Order_ID, UInt32 Piece_ID, int Judge_No,
                                               ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct,
                                               ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct,
                                               ref tOrderDataJudge_Item tmp1,
                                               string specialPrinter,
                                               ref int printInfoNo, ref int paperInfoNo, ref string ipAddress, ref string ext,
                                               ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml,
                                               ref bool result)
        {
            // Sends the frame at judgeTbl[piecePos].item[JudgePos] to one printer through
            // DistributePrinter, or defers it. Each GetPrintAndPaperInf call overwrites the ref
            // outputs printInfoNo, paperInfoNo and ext, so after the search they hold the values
            // from the last call. result keeps whatever value the caller passed in until
            // IsMagagineSupport assigns it.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位", orderData.orderData.Order_No_Disp));
            #region 振り分けロジック（特定プリンタ→コマ枚数込→強制印刷→マガジン装着）
            // A named special printer skips every state, magazine and forced-print check. Its
            // GetPrintAndPaperInf return value is ignored and result is set to true regardless.
            if (specialPrinter != String.Empty)
            {
                ipAddress = specialPrinter;            // 特定プリンタ
                GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType);
                result = true;
                m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位－特定プリンタ : {1}", orderData.orderData.Order_No_Disp, ipAddress));
            }
            else
            {
                // tmpIpAdd remembers a printer that passed GetPrintAndPaperInf and is known to
                // m_OD4P, whatever its state. The forced-print path falls back on it after the
                // loop.
                string tmpIpAdd = string.Empty;
                int prrIndex;

                // コマ枚数込で出力するプリンタを決定する
                foreach (string IPAddress in orderData.PrtPriorityList)
                {
                    // A printer is a candidate only when GetPrintAndPaperInf returns true when
                    // called with the first requested paper name and the print type. A false
                    // return is logged and the printer is skipped.
                    if (false != GetPrintAndPaperInf(IPAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType))
                    {
                        prrIndex = m_OD4P.GetPrinterIndex(IPAddress);
                        if (-1 != prrIndex)
                        {
                            tmpIpAdd = IPAddress;
                            // The status legend in the log below gives prnState 0 as offline, so
                            // any other state (adjusting, idle, printing, notice, error) counts as
                            // a usable output target.
                            if (m_OD4P.MultiPrnInf[prrIndex].prnState != 0)
                            {
                                //お知らせ発生中又はスクリーンセーバーの場合でも特定の紙が装着済みの場合は特に強制印刷とかは考えず割り付ける
                                if (forcePrint == true)
                                {
                                    //インラインの出力キューがある物なら出力する
                                    if ((orderData.ForcingKomaList.Count > 0) && (orderData.ForcingKomaList[0].OutIPAddress != null))
                                    {
                                        // When the head of the forced-print queue already has an
                                        // output printer, that entry's printer, printer number,
                                        // paper number and extension replace whatever the search
                                        // found, and the loop stops.
                                        tmpIpAdd = orderData.ForcingKomaList[0].OutIPAddress;
                                        printInfoNo = orderData.ForcingKomaList[0].PrinterNo;
                                        paperInfoNo = orderData.ForcingKomaList[0].PaperNo;
                                        ext = orderData.ForcingKomaList[0].Ext;
                                        break;
                                    }

                                    #region 装着紙幅を取得&同紙幅の出力キューが複数あるならプリント数を集計して一枚にまとめる
                                    // This point is reached when the queue is empty or its head
                                    // has no destination. The head's paper name and width become
                                    // the reference, and later entries with no destination and the
                                    // same name and width are given the current candidate printer
                                    // and its paper settings.
                                    string AttachPaperName = String.Empty;
                                    int NgtWide = 0;

                                    for (int num = 0; orderData.ForcingKomaList.Count > num; num++)
                                    {
                                        if (0 == num)
                                        {
                                            AttachPaperName = orderData.ForcingKomaList[num].PaperName;
                                            NgtWide = orderData.ForcingKomaList[num].PaperWidth;       // 幅違いに割り付け値を加算しない処理
                                        }
                                        else
                                        {
                                            //以下は現在の実装だと到達しない条件、botボタン→強制印刷　から出力するために必要
                                            if ((null == orderData.ForcingKomaList[num].OutIPAddress) &&
                                                (AttachPaperName == orderData.ForcingKomaList[num].PaperName) &&
                                                (NgtWide == orderData.ForcingKomaList[num].PaperWidth))
                                            {
                                                // Once the head is removed below, a filled entry
                                                // moves to the head, and a later call takes the
                                                // early exit above with these stored values.
                                                orderData.ForcingKomaList[num].OutIPAddress = tmpIpAdd;       //　OutIPAddressは強制印刷キューの出力先がまだ決まっていないことを意味する。
                                                orderData.ForcingKomaList[num].PaperNo = paperInfoNo;
                                                orderData.ForcingKomaList[num].PrinterNo = printInfoNo;
                                                orderData.ForcingKomaList[num].Ext = ext;
                                            }
                                        }
                                    }
                                    #endregion

                                    // In forced-print mode the first printer that is not offline
                                    // ends the search without the magazine check, and tmpIpAdd
                                    // holds it.
                                    break;
                                }
                                // Outside forced printing, the candidate must also pass
                                // IsMagagineSupport. If that returns false, the loop moves on to
                                // the next printer in priority order.
                                ipAddress = String.Copy(IPAddress);
                                //マガジンが見つかったと思ったけどマガジン対応が無しだったら使えない
                                result = IsMagagineSupport(printInfoStrct, printChStruct, apcmXmlStruct, printInfoNo, paperInfoNo, IPAddress, prrIndex);
                            }
                            else
                            {
                                //プリンタステータス調査用
                                m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位 出力候補外　IPAddress : {1}  prnState : {2}   0 : オフライン  1 : 調整中  2 : アイドル中  3 : プリント中  4 : お知らせ発生中  5 : エラー発生中", orderData.orderData.Order_No_Disp, ipAddress, m_OD4P.MultiPrnInf[prrIndex].prnState));
                            }
                        }

                        // The loop stops at the first printer for which result is true. Otherwise
                        // it continues, and the out values stay as set by the last printer tried.
                        if (result == true)
                        {
                            break;
                        }
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位－IPアドレス : {1}  Printer 情報取得失敗  GetPrintAndPaperInf() == false  ", orderData.orderData.Order_No_Disp, IPAddress));
                    }
                }

                // Forced printing always ends with a destination. It is the remembered candidate,
                // or, when none was found, the first priority entry with its settings looked up
                // again. A failed lookup there is only logged, at level 1. PrtPriorityList[0]
                // throws ArgumentOutOfRangeException if the list is empty.
                if (forcePrint == true)
                {
                    if (tmpIpAdd != String.Empty)
                    {
                        ipAddress = String.Copy(tmpIpAdd);
                    }
                    else
                    {
                        ipAddress = String.Copy(orderData.PrtPriorityList[0]);
                        if (false == GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType))
                        {
                            m_OrderLog.LogToMemory(1, String.Format("[{0}]振り分け－コマ単位－強制印刷 : {1}  Printer 情報取得失敗  GetPrintAndPaperInf() == false  ", orderData.orderData.Order_No_Disp, ipAddress));
                        }
                    }

                    // This frame consumes the head of the forced-print queue whenever the queue is
                    // non-empty, whether or not that entry supplied the destination.
                    if (orderData.ForcingKomaList.Count > 0)
                    {
                        orderData.ForcingKomaList.RemoveAt(0);
                    }
                    m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位－強制印刷 : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                }
                else if (result == false)
                {
                    //装着されている紙幅を出力キューに保存
                    orderData.ForcingKomaList.Add(new ForcingOutKomaList(apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName, apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide));

                    // No magazine-capable printer was found, so a destination-less queue entry was
                    // just added, using the paper name and width at the last looked-up printer and
                    // paper numbers. The judge item is read into tmp1, set to OUTIMAGE_RESERVED
                    // and written back into judgeTbl. The return skips priority rotation and job
                    // creation, so nothing is sent for this frame now.
                    tmp1 = orderData.judgeTbl[piecePos].item[JudgePos];
                    tmp1.statePrint = eJudgeItemState.OUTIMAGE_RESERVED;
                    orderData.judgeTbl[piecePos].item[JudgePos] = tmp1;
                    m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位－マガジン装着プリンタなしでやりなおし", orderData.orderData.Order_No_Disp));
                    return;
                }
                else
                {
                    m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－コマ単位－マガジン装着プリンタ : {1}", orderData.orderData.Order_No_Disp, ipAddress));
                }
            }
            #endregion

            // The chosen printer moves to the end of both the order's list and the shared master
            // list. Remove drops only the first match, and Add appends even if the address was
            // absent. For [A, B, C], choosing A gives [B, C, A], so the next frame tries B first.
            orderData.PrtPriorityList.Remove(ipAddress);
            orderData.PrtPriorityList.Add(ipAddress);
            m_OD4P.MasterPrtPriorityList.Remove(ipAddress);
            m_OD4P.MasterPrtPriorityList.Add(ipAddress);

            //このオーダーで進行中のジョブリストの中に同じIPのJobIDがあるか
            if (orderData.printOutImageTbl.Count > 0)   //進行中のジョブリストの件数が0件じゃないなら・・・
            {
                // A frame for a printer that already has an in-progress job in this order joins
                // that job's ID instead of starting a new job.
                for (int num = 0; orderData.printOutImageTbl.Count > num; num++)
                {
                    if (orderData.printOutImageTbl[num].ipAddress == ipAddress) //進行中のジョブリストに同じIPがいるなら
                    {
                        Job_ID = orderData.printOutImageTbl[num].Job_ID;
                        break;
                    }
                }
            }

            // Otherwise the order's counter advances: with orderData.JobID at 4, Job_ID becomes 5
            // and the counter is stored as 5. A non-zero Job_ID passed in with no matching job is
            // kept as is.
            if (Job_ID == 0)
            {
                Job_ID = orderData.JobID + 1;
                orderData.JobID++;
            }

            DistributePrinter(
                ref orderData,
                Order_ID, Piece_ID, Job_ID,
                printType,
                printInfoStrct,
                printChStruct,
                ipAddress,
                printInfoNo, paperInfoNo,
                apcmXmlStruct,
                ext,
                Judge_No,
                configXml,
                wholeData,
                piecePos,
                JudgePos);
        }

        /// <summary>
        /// 振り分け - 単位 : プリント
        /// </summary>
        private void Distribution_Unit_2(ref tOrderData orderData,
                                               eOrderDataJudge_PrintType printType,
                                               tWholeData wholeData,
                                               ref UInt32 Job_ID,
                                               ref ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStrct,
                                               string Order_ID, UInt32 Piece_ID, int Judge_No,
                                               ref ZENROTIX.Controller.Common.XMLACC.Print_Info outPrintInfo,
                                               ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct,
                                               ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct,
                                               string specialPrinter,
                                               ref int printInfoNo, ref int paperInfoNo, ref string ipAddress, ref string ext,
                                               ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml,
                                               int piecePos,
                                               int JudgePos)
        {
            // Splits one print's repeat count (printInfoStrct.m_FPrintRept) across the matching
            // printers and sends each share through DistributePrinter under a new job ID. Unlike
            // the per-frame method it never defers. There is always at least one destination, and
            // a failed lookup in the sending loop throws instead.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－プリント単位", orderData.orderData.Order_No_Disp));

            // outIpAddress collects destinations in priority order. A printer is added once for
            // each matching magazine, so it can appear more than once, and each appearance gets
            // its own share.
            List<string> outIpAddress = new List<string>();

            // 振り分けロジック（特定プリンタ→強制印刷→マガジン装着）
            if (specialPrinter != String.Empty)
            {
                // The special printer becomes the only destination, with no state or magazine
                // check.
                ipAddress = specialPrinter;            // 特定プリンタ
                GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType);
                outIpAddress.Add(String.Copy(ipAddress));
                m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－プリント単位－特定プリンタで印刷", orderData.orderData.Order_No_Disp));
            }
            else
            {
                // マガジン装着チェック
                foreach (string IPAddress in orderData.PrtPriorityList)
                {
                    if (false != GetPrintAndPaperInf(IPAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType))
                    {
                        // ipAddress is overwritten for every candidate that passes the lookup, so
                        // after the search it holds the last one tried. The sending loop sets it
                        // again from outIpAddress.
                        ipAddress = String.Copy(IPAddress);
                        int prrIndex = m_OD4P.GetPrinterIndex(ipAddress);

                        if (prrIndex != -1)
                        {
                            //インラインで他にも紙サイズが使われていたプリンタだとここで上書きされてしまいTrueなる。
                            //アイドル中でマガジン装着で対応サイズの紙が入っていたから選ばれた事は変えようのない事実だし、アイドルじゃなかったら戻すので変でもなかろう・・・
                            if (m_OD4P.MultiPrnInf[prrIndex].prnState != 0)
                            {
                                //マガジン有なら出力先に入れてあげる
                                if (m_OD4P.MultiPrnInf[prrIndex].Out_Magagine != null)
                                {
                                    for (int num = 0; num < m_OD4P.MultiPrnInf[prrIndex].Out_Magagine.Count; num++)
                                    {
                                        // A magazine qualifies when its width equals the requested
                                        // paper's m_FWide and its surface equals the first surface
                                        // listed for that paper.
                                        if (m_OD4P.MultiPrnInf[prrIndex].Out_Magagine[num].m_FPaperWidth == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide)  //希望サイズ一致
                                        {
                                            if (m_OD4P.MultiPrnInf[prrIndex].Out_Magagine[num].m_FSurface == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VSurface[0])    //希望フェース一致
                                            {
                                                // A feed value of 0 is accepted on width and surface
                                                // alone. Any other feed value also needs the
                                                // magazine's first paper name to equal the requested
                                                // paper name. A magazine with no names is only
                                                // logged and never added.
                                                if (m_OD4P.MultiPrnInf[prrIndex].Out_Magagine[num].m_FFeed == 0) //perfの知りたいならHP Scitex FB550 COD Printer のFteed情報
                                                {
                                                    outIpAddress.Add(String.Copy(IPAddress));
                                                }
                                                else
                                                {
                                                    if (0 < m_OD4P.MultiPrnInf[prrIndex].Out_Magagine[num].m_VPaperName.Count)
                                                    {
                                                        if (m_OD4P.MultiPrnInf[prrIndex].Out_Magagine[num].m_VPaperName[0] == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName)  //perfの場合はペーパーが一致している必要がある
                                                        {
                                                            outIpAddress.Add(String.Copy(IPAddress));
                                                        }
                                                        else
                                                        {
                                                            m_OrderLog.LogToMemory(3, String.Format("ペーパーが一致しない  ペーパー名称 : {0}, IP Address : {1}",
                                                                m_OD4P.MultiPrnInf[prrIndex].Out_Magagine[num].m_VPaperName[0], IPAddress));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        m_OrderLog.LogToMemory(3, "シート紙だけど、ペーパー名称が取得できないため、 CheckFeedAttach をコールします");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //プリンタステータス調査用
                                m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－プリント単位 出力候補外　IPAddress : {1}  prnState : {2}   0 : オフライン  1 : 調整中  2 : アイドル中  3 : プリント中  4 : お知らせ発生中  5 : エラー発生中", orderData.orderData.Order_No_Disp, ipAddress, m_OD4P.MultiPrnInf[prrIndex].prnState));
                            }
                        }
                        else
                        {
                            // A candidate missing from m_OD4P is logged together with every known
                            // printer address, and it does not become a destination.
                            m_OrderLog.LogToMemory(3, String.Format("###Error[振り分け]プリンタ情報が見つからない:{0}", ipAddress));
                            foreach (MultiPrinterInf mpi in m_OD4P.MultiPrnInf)
                            {
                                m_OrderLog.LogToMemory(3, String.Format("###[プリンタ情報列挙]:{0}", mpi.IN_IpAddr));

                            }
                        }
                    }
                }
            }

            // When no magazine matched, every candidate that is not offline becomes a destination
            // without any magazine check. Failing that, the first priority entry is used, which
            // throws ArgumentOutOfRangeException if PrtPriorityList is empty. Either way
            // outIpAddress is never empty below, so the division cannot be by zero.
            if (outIpAddress.Count == 0)
            {
                //なかった。オフラインまで探す
                foreach (string address in orderData.PrtPriorityList)
                {
                    if (false != GetPrintAndPaperInf(address, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType))
                    {
                        int printerIndex = m_OD4P.GetPrinterIndex(address);
                        if (printerIndex != -1)
                        {
                            if (m_OD4P.MultiPrnInf[printerIndex].prnState != 0)
                            {
                                outIpAddress.Add(String.Copy(address));
                            }
                        }
                    }
                }


                //仕方がない　やりもらし
                if (outIpAddress.Count == 0)
                {
                    outIpAddress.Add(orderData.PrtPriorityList[0]);
                    m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－全プリンタオフライン OutPut IPAddress = {1}", orderData.orderData.Order_No_Disp, orderData.PrtPriorityList[0]));
                }

                m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－全プリンタ一斉送信", orderData.orderData.Order_No_Disp));

                // The requested width is read at the printer and paper numbers left by the last
                // lookup. Each printer's magazines are then logged for diagnosis.
                m_OrderLog.LogToMemory(3, String.Format("###[要求用紙]:{0}", apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide));
                foreach (MultiPrinterInf mpi in m_OD4P.MultiPrnInf)
                {
                    m_OrderLog.LogToMemory(3, String.Format("###[プリンタ情報列挙]:{0}", mpi.IN_IpAddr));
                    if (mpi.Out_Magagine == null)
                    {
                        m_OrderLog.LogToMemory(3, String.Format("###[マガジン情報なし]"));
                    }
                    else
                    {
                        for (int j = 0; j < mpi.Out_Magagine.Count; j++)
                        {
                            m_OrderLog.LogToMemory(3, String.Format("###[マガジン情報列挙]  PaperWidth : {0}  Surface : {1}", mpi.Out_Magagine[j].m_FPaperWidth, mpi.Out_Magagine[j].m_FSurface));
                        }
                    }
                }


            }
            else
            {
                m_OrderLog.LogToMemory(3, String.Format("[{0}]振り分け－マガジン装着プリンタに送信", orderData.orderData.Order_No_Disp));
            }

            // The first mod destinations get one extra copy. For 7 copies over 3 destinations,
            // count is 2 and mod is 1, so the shares are 3, 2, 2. For 2 copies over 3 destinations
            // the shares are 1, 1, 0.
            int count = (int)printInfoStrct.m_FPrintRept / outIpAddress.Count;
            int mod = (int)printInfoStrct.m_FPrintRept % outIpAddress.Count;

            for (int num = 0; num < outIpAddress.Count; num++)
            {
                byte[] byteData;
                // A new job ID is taken for every destination before its share is known, so a zero
                // share still advances orderData.JobID.
                Job_ID = orderData.JobID + 1;
                ipAddress = String.Copy(outIpAddress[num]);
                orderData.JobID++;

                // The settings are looked up again for each destination. If a destination fails,
                // the exception aborts the remaining shares, but earlier shares have already been
                // passed to DistributePrinter.
                if (false == GetPrintAndPaperInf(ipAddress, apcmXmlStruct, printInfoStrct.m_VPaperName[0], printChStruct, out printInfoNo, out paperInfoNo, out ext, printInfoStrct, printType))
                {
                    System.Exception exS = new System.Exception("ProcCreateOutImage : No match Printer");
                    throw exS;
                }
                m_OrderLog.LogToMemory(3, String.Format("[{1}]振り分け－プリント単位－{0}回目 : {2}", (num + 1), orderData.orderData.Order_No_Disp, ipAddress));

                // printInfoStrct is rebuilt from its serialized bytes before its repeat count is
                // changed. Because it is a ref parameter, the caller ends up with the last rebuilt
                // Print_Info carrying the last share, and outPrintInfo is set to the same result.
                XmlAccess.XMLStruct2Mem<Print_Info>(printInfoStrct, out byteData);
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<Print_Info>(byteData, out outPrintInfo);

                printInfoStrct = outPrintInfo;

                if (mod > num)
                {
                    printInfoStrct.m_FPrintRept = (uint)count + 1;
                }
                else
                {
                    printInfoStrct.m_FPrintRept = (uint)count;
                }

                // A destination with a zero share gets no DistributePrinter call and keeps its
                // place in the priority list.
                if (printInfoStrct.m_FPrintRept != 0)
                {
                    DistributePrinter(
                        ref orderData,
                        Order_ID, Piece_ID, Job_ID,
                        printType,
                        printInfoStrct,
                        printChStruct,
                        ipAddress,
                        printInfoNo, paperInfoNo,
                        apcmXmlStruct,
                        ext,
                        Judge_No,
                        configXml,
                        wholeData,
                        piecePos,
                        JudgePos);

                    // Only the order's own priority list rotates here. MasterPrtPriorityList is
                    // left unchanged, unlike in the per-frame method.
                    orderData.PrtPriorityList.Remove(ipAddress);
                    orderData.PrtPriorityList.Add(ipAddress);
                }
            }
        }
        #endregion
    }
}
