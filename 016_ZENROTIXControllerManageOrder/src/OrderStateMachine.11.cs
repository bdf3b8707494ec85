/*
 * Handles judge-stage events for an order and inserts blank print frames so that duplex output
 * keeps its front/back pattern. AddDuplexPrintingSide compares the side requested in the current
 * 4302 print info (m_data4302) with the order's CurrentDuplexPrintingSide. When the pairing calls
 * for it, AddDuplexPrintingSide_Sub1 appends a completed blank judge item to the in-memory judge
 * table and inserts a matching Print_Info row through m_ManageOrderData. The other handlers react
 * to PRM start, completion and interruption replies and to correction-parameter and piece-end
 * events. They send end and fix data, try the next piece through judgeStartSend, move the order
 * through changeState, add operation-screen events to screenEvent and enqueue follow-up events on
 * m_Queue.
 */
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;

namespace ZENROTIX.Controller.ManageOrder {
    /// <summary>状態管理：状態別処理
    /// </summary>
    public partial class OrderStateMachine {
        /// <summary>
        /// Decides whether a blank frame must be inserted before the frame described by m_data4302.
        /// It uses the first duplex side value of the first image/frame/GUI entry, the repeat count
        /// m_FPrintRept and the order's CurrentDuplexPrintingSide. Piece 1 is handled on its own,
        /// and later pieces also check whether the medium changed from the previous judge piece.
        /// For later pieces, a blank needed before a piece's first item is attached to the
        /// preceding piece (addPiecePos false). Once the piece has items, the blank is attached to
        /// the piece itself.
        /// </summary>
        void AddDuplexPrintingSide(tOrderData orderData, bool IsPrint) {
            if(orderData.judgeProcessingPieceID == 1) {
                // First item of piece 1: there is no earlier side, so the starting side is set
                // here. With repeat 0 or side value 0 the order starts at BACK_SIDE and nothing is
                // inserted. Otherwise a FRONT_SIDE blank is added to piece 1 first.
                if(orderData.judgeTbl[0].item.Count == 0) {
                    if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept == 0) {
                        orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                        return;
                    }

                    if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side[0] == 0) {
                        orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                        return;
                    }
                    else {
                        AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.FRONT_SIDE, 1, IsPrint, true);
                        orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                        return;
                    }
                }
                else {
                    // Later frames of piece 1 count only when the repeat is not 0. Side value 0
                    // while current is FRONT_SIDE adds a BACK_SIDE blank, and a nonzero side while
                    // current is BACK_SIDE adds a FRONT_SIDE blank. Any other pairing leaves the
                    // state unchanged. Piece ID 1 with addPiecePos false still resolves to piece 1
                    // in Sub1, which only steps back when the ID is above 1.
                    if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept != 0) {
                        if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side[0] == 0) {
                            if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.FRONT_SIDE) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, 1, IsPrint, false);
                                orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                                return;
                            }
                        }
                        else {
                            if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.BACK_SIDE) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.FRONT_SIDE, 1, IsPrint, false);
                                orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                                return;
                            }
                        }
                    }
                }
            }
            else {
                bool changeMedia = false;
                bool changeDuplexPrintingSide = false;
                // The newest judge entry has no items yet, so a new piece is starting, and its
                // medium is compared with the previous entry's. This reads judgeTbl[Count - 2], so
                // at least two entries are needed here.
                if(orderData.judgeTbl[orderData.judgeTbl.Count - 1].item.Count == 0) {
                    // Both values stay done when no acquire entry matches a piece ID, so two
                    // unmatched pieces compare equal and count as no media change.
                    eAcquireItemMedia beforeMedia = eAcquireItemMedia.done;
                    eAcquireItemMedia currentMedia = eAcquireItemMedia.done;
                    for(int i = 0; i < orderData.acquireTbl.Count; i++) {
                        if(orderData.acquireTbl[i].Piece_ID == orderData.judgeTbl[orderData.judgeTbl.Count - 2].Piece_ID) {
                            beforeMedia = orderData.acquireTbl[i].media;
                            break;
                        }
                    }
                    for(int i = 0; i < orderData.acquireTbl.Count; i++) {
                        if(orderData.acquireTbl[i].Piece_ID == orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID) {
                            currentMedia = orderData.acquireTbl[i].media;
                            break;
                        }
                    }
                    // A media change always resets the side to BACK_SIDE. If the last side was
                    // FRONT_SIDE, a BACK_SIDE blank is still owed to the previous piece, and
                    // changeDuplexPrintingSide records this. changeMedia lets a nonzero side add a
                    // FRONT_SIDE blank below.
                    if(beforeMedia != currentMedia) {
                        if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.FRONT_SIDE) {
                            changeDuplexPrintingSide = true;
                        }
                        orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                        changeMedia = true;
                    }
                }
                // Position of the piece being judged. It stays 0 when the ID is missing, so the
                // first entry is used in that case.
                int judgePiecepos = 0;
                for(int i = 0; i < orderData.judgeTbl.Count; i++) {
                    if(orderData.judgeTbl[i].Piece_ID == orderData.judgeProcessingPieceID) {
                        judgePiecepos = i;
                        break;
                    }
                }
                // First frame of this piece: any blanks go to the preceding piece, because Sub1
                // with addPiecePos false steps the ID back by one.
                if(orderData.judgeTbl[judgePiecepos].item.Count == 0) {
                    // This blank is added even when the repeat count is 0.
                    // CurrentDuplexPrintingSide was already set to BACK_SIDE by the media check
                    // above.
                    if(changeDuplexPrintingSide) {
                        AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, (uint)orderData.judgeTbl[judgePiecepos].Piece_ID, IsPrint, false);
                    }
                    // Side 0 after FRONT_SIDE adds a BACK_SIDE blank. After a media change, a
                    // nonzero side always adds a FRONT_SIDE blank even though current is already
                    // BACK_SIDE. Otherwise a nonzero side after BACK_SIDE adds a FRONT_SIDE blank.
                    // Example: current FRONT_SIDE, medium changed, side value nonzero: a BACK_SIDE
                    // blank and then a FRONT_SIDE blank are both added to the previous piece, and
                    // the current side ends as FRONT_SIDE.
                    if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept != 0) {
                        if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side[0] == 0) {
                            if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.FRONT_SIDE) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, (uint)orderData.judgeTbl[judgePiecepos].Piece_ID, IsPrint, false);
                                orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                                return;
                            }
                        }
                        else if(changeMedia) {
                            AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.FRONT_SIDE, (uint)orderData.judgeTbl[judgePiecepos].Piece_ID, IsPrint, false);
                            orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                            return;
                        }
                        else {
                            if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.BACK_SIDE) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.FRONT_SIDE, (uint)orderData.judgeTbl[judgePiecepos].Piece_ID, IsPrint, false);
                                orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                                return;
                            }
                        }
                    }
                }
                else {
                    // Later frames of the same piece use the same side pairing as piece 1, with no
                    // media check. Blanks are attached to the current piece (addPiecePos true).
                    if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept != 0) {
                        if(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side[0] == 0) {
                            if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.FRONT_SIDE) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, (uint)orderData.judgeTbl[judgePiecepos].Piece_ID, IsPrint, true);
                                orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                                return;
                            }
                        }
                        else {
                            if(orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.BACK_SIDE) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.FRONT_SIDE, (uint)orderData.judgeTbl[judgePiecepos].Piece_ID, IsPrint, true);
                                orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes a null Print_Info, so the live m_data4302 print info serves as the template.
        /// </summary>
        void AddDuplexPrintingSide_Sub1(tOrderData orderData, eDuplexPrintingSide printingSide, uint pieceID, bool IsPrint, bool addPiecePos) {
            AddDuplexPrintingSide_Sub1(orderData, printingSide, pieceID, IsPrint, null, addPiecePos);
        }
        /// <summary>
        /// Appends one completed blank judge item to a piece in orderData.judgeTbl and inserts a
        /// matching Print_Info row. With addPiecePos false and a piece ID above 1, the target is
        /// the previous piece. The table lookup uses the pieceID argument, while the stored piece
        /// number is derived from judgeProcessingPieceID.
        /// </summary>
        void AddDuplexPrintingSide_Sub1(tOrderData orderData, eDuplexPrintingSide printingSide, uint pieceID, bool IsPrint, Print_Info printInfo, bool addPiecePos) {
            int judgePiecepos = 0;
            // Example: pieceID 3 with addPiecePos false becomes 2, while pieceID 1 stays 1. If no
            // entry matches, judgePiecepos stays 0.
            if(!addPiecePos && pieceID > 1) pieceID -= 1;
            for(int i = 0; i < orderData.judgeTbl.Count; i++) {
                if(orderData.judgeTbl[i].Piece_ID == pieceID) {
                    judgePiecepos = i;
                    break;
                }
            }

            // Judge_No continues from the highest print number already stored for the chosen
            // piece. Example: judgeProcessingPieceID 3, addPiecePos false, stored maximum 5: piece
            // 2 is queried and judgeCount becomes 6.
            int judgeCount;
            if(!addPiecePos) {
                if(orderData.judgeProcessingPieceID > 1) {
                    judgeCount = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID - 1) + 1;
                }
                else {
                    judgeCount = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID) + 1;
                }
            } else {
                judgeCount = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID) + 1;
            }
            tOrderDataJudge_Item judgeItem = new tOrderDataJudge_Item();
            judgeItem.IsBlankImage = new List<uint>();
            judgeItem.Duplex_Printing_Side = new List<uint>();
            judgeItem.IsSort = new List<bool>();

            judgeItem.Judge_No = judgeCount;

            // The blank enters the table with both print and media states already at
            // JUDGE_COMPLETION. PrintRept is 1 only when IsPrint is set.
            judgeItem.statePrint = eJudgeItemState.JUDGE_COMPLETION;
            judgeItem.stateMedia = eJudgeItemState.JUDGE_COMPLETION;
            if(IsPrint) {
                judgeItem.PrintRept = 1;
            }
            else {
                judgeItem.PrintRept = 0;
            }
            // Each per-image list gets a single entry: blank flag 1, the requested side, and sort
            // enabled.
            judgeItem.IsBlankImage.Add(1);
            judgeItem.Duplex_Printing_Side.Add((uint)printingSide);
            judgeItem.IsSort.Add(true);

            judgeItem.ReplyNum = (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum;
            judgeItem.ReplyAllNum = (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum;
            // Frame_No follows the piece's last item. For an empty piece it keeps the default
            // value of a new tOrderDataJudge_Item.
            if(orderData.judgeTbl[judgePiecepos].item.Count > 0) {
                judgeItem.Frame_No = orderData.judgeTbl[judgePiecepos].item[orderData.judgeTbl[judgePiecepos].item.Count - 1].Frame_No + 1;
            }
            orderData.judgeTbl[judgePiecepos].item.Add(judgeItem);
            m_OrderLog.LogToMemory(2, "[" + orderData.orderData.Order_No_Disp + "]メインCで空白プリントを追加 : PieceID=" + orderData.judgeTbl[judgePiecepos].Piece_ID + " : FrameNo=" + orderData.judgeTbl[judgePiecepos].item[orderData.judgeTbl[judgePiecepos].item.Count - 1].Frame_No + " : Duplex_Printing_Side=" + orderData.judgeTbl[judgePiecepos].item[orderData.judgeTbl[judgePiecepos].item.Count - 1].Duplex_Printing_Side[0]);
            byte[] judgeSetting;
            // The template (printInfo, or m_data4302's print info when null) is written to bytes
            // and read back as judgePrintInfo. judgePrintInfo is then edited for the blank and
            // stored.
            if(printInfo == null) {
                XmlAccess.XMLStruct2Mem(m_data4302.m_FIPC_Body_4302.m_FPrint_Info, out judgeSetting);
            }
            else {
                XmlAccess.XMLStruct2Mem(printInfo, out judgeSetting);
            }
            XmlAccess.XMLMem2Struct<Print_Info>(judgeSetting, out Print_Info judgePrintInfo);

            // Only the first image/frame/GUI entry is rewritten. Its side list becomes the single
            // blank side, and below, its frame number and blank-flag list are set to match the
            // appended item.
            judgePrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side.Clear();
            judgePrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side.Add((uint)printingSide);

            // A printed blank needs a nonzero repeat. If the template holds 0, the order's output
            // print count from PrintCH_Settings is used, raised to 1 if that is also 0.
            if(IsPrint && judgePrintInfo.m_FPrintRept == 0) {
                PrintCH_Settings printCH_Settings = new PrintCH_Settings();
                m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref printCH_Settings);
                judgePrintInfo.m_FPrintRept = printCH_Settings.m_FPrint_Setting.m_FOutPrintCount;
                if(judgePrintInfo.m_FPrintRept == 0) judgePrintInfo.m_FPrintRept = 1;
            }

            judgePrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No = orderData.judgeTbl[judgePiecepos].item[orderData.judgeTbl[judgePiecepos].item.Count - 1].Frame_No;
            judgePrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Clear();
            judgePrintInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Add(1);
            // A blank that is not printed always stores repeat 0, whatever the template held.
            if(!IsPrint) {
                judgePrintInfo.m_FPrintRept = 0;
            }
            // Uses the same piece choice as the judgeCount lookup, so the stored row's print
            // number matches the table item's Judge_No.
            if(!addPiecePos) {
                if(orderData.judgeProcessingPieceID > 1) {
                    m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.judgeProcessingPieceID - 1, judgeCount,
        (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, judgePrintInfo);
                }
                else {
                    m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.judgeProcessingPieceID, judgeCount,
        (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, judgePrintInfo);
                }
            }
            else {
                m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, orderData.judgeProcessingPieceID, judgeCount,
        (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, judgePrintInfo);
            }
        }

        /// <summary>
        /// Piece end while already waiting for the next piece: sends the end data for the judged
        /// piece and the second fix data without changing state. The calculating handler, by
        /// contrast, moves to JUDGE_EDIT_NEXT_PIECE_WAITING.
        /// </summary>
        tOrderData JUDGE_EDIT_NEXT_PIECE_WAITING__EVENT_PIECE_END_JUDGE(tOrderData orderData) {
            judgeEndSendData(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, orderData.orderData.Order_No_Disp);
            JudgeOrderFixSend2(ref orderData);
            return orderData;
        }

        /// <summary>
        /// After sending fix data and the wait-film image, starts the next piece if
        /// chekcNextJudgePiece finds one. judgeProcessingPieceID and JUDGE_WAIT_RESPONSE are set
        /// only when judgeStartSend succeeds; otherwise the state stays as it is.
        /// </summary>
        void JUDGE_EDIT_NEXT_PIECE_WAITING__EVENT_ACQUIRE_CORRECT_PARAMETER(object inEvent, ref tOrderData orderData, ref List<object> screenEvent) {
            JudgeOrderFixSend(ref orderData);
            sendWaitFilmImage(ref orderData);
            EventMessageJudge eventMessage = (EventMessageJudge)inEvent;
            uint judgePieceID = 0, frameNo = 0;
            if(chekcNextJudgePiece(orderData, ref judgePieceID, ref frameNo)) {
                if(judgeStartSend(eventMessage.Order_ID, judgePieceID, frameNo, ref orderData)) {
                    orderData.judgeProcessingPieceID = judgePieceID;
                    changeState(2, 1, eOrderState.JUDGE_WAIT_RESPONSE, ref orderData);
                }
            }
            else {
                // No piece is left, so the order end mark is set and checked. The completion state
                // and display are updated only while no judge window is open, but
                // EVENT_ORDER_JUDGE_FIN is queued whenever the check passes.
                setJudgeOrderEndMark(ref orderData);
                if(checkJudgeOrderEndMark(ref orderData)) {
                    if(orderData.OpenJudgeWindow == false) {
                        m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]ジャッジ完了");
                        changeWholeState(EvtMsg.EVENT_JUDGE_FIN, eventMessage.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.FIN_JUDGE);
                        changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);
                        orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
                        disp_0x0010(orderData, ref screenEvent, true);
                    }
                    EventMessageOrderID eventMessageJudgeFin = new EventMessageOrderID();
                    eventMessageJudgeFin.MessageID = EvtMsg.EVENT_ORDER_JUDGE_FIN;
                    eventMessageJudgeFin.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(eventMessageJudgeFin);
                }
            }
        }

        /// <summary>
        /// Same sends as the waiting handler, followed by a move to JUDGE_EDIT_NEXT_PIECE_WAITING.
        /// The next correction-parameter event is therefore handled by the waiting handler.
        /// </summary>
        tOrderData JUDGE_EDIT_CALCULATING__EVENT_PIECE_END_JUDGE(tOrderData orderData) {
            judgeEndSendData(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, orderData.orderData.Order_No_Disp);
            JudgeOrderFixSend2(ref orderData);
            changeState(3, 1, eOrderState.JUDGE_EDIT_NEXT_PIECE_WAITING, ref orderData);
            return orderData;
        }

        /// <summary>
        /// While calculating, a correction-parameter event sends fix data, processes the correction
        /// demand and sends the wait-film image. The state is unchanged.
        /// </summary>
        tOrderData JUDGE_EDIT_CALCULATING__EVENT_ACQUIRE_CORRECT_PARAMETER(tOrderData orderData) {
            JudgeOrderFixSend(ref orderData);
            processCorrDemand(ref orderData);
            sendWaitFilmImage(ref orderData);
            return orderData;
        }


        /// <summary>
        /// PRM reports a finished judge. For FAD orders the whole state is first set to NAK_CANCEL.
        /// The 4305 message supplies the machine ID and the piece ID; that piece gets its end mark,
        /// and its temporary print and media edit rows are deleted.
        /// </summary>
        void JUDGE_EDIT__EVENT_PRM_COMPLETE_JUDGE(object inEvent, ref tOrderData orderData, ref List<object> screenEvent) {
            if(orderData.orderData.IsFAD) {
                changeWholeState(EvtMsg.EVENT_PRT_JUDGE_FIN_NAK, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.NAK_CANCEL);
            }
            System.Text.StringBuilder chkMachineID = new System.Text.StringBuilder();
            uint pieceID = 0;
            Anaraiz4305((TEventIPC)inEvent, ref chkMachineID, ref pieceID);
            orderData.OpenJudgeWindow = false;
            setJudgePieceEndMark(ref orderData, pieceID);
            setJudgeOrderEndMark(ref orderData);
            DeleteInpTmp_Print_Edit(orderData, pieceID);
            DeleteInpTmp_Media_Edit(orderData, pieceID);
            // When every piece is finished, FIN_JUDGE is recorded under the machine ID string from
            // the message, not the Order_ID used in the other completion path. The order then
            // reaches JUDGE_COMPLETION, the progress value is set to its maximum and
            // EVENT_ORDER_JUDGE_FIN is queued.
            if(checkJudgeOrderEndMark(ref orderData)) {
                m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]ジャッジ完了");
                changeWholeState(
                    EvtMsg.EVENT_JUDGE_FIN,
                    chkMachineID.ToString(),
                    orderData.orderData.Order_No_Disp,
                    eWholeDataState.FIN_JUDGE);
                changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);
                orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
                disp_0x0010(orderData, ref screenEvent, true);
                EventMessageOrderID eventMessageJudgeFin = new EventMessageOrderID();
                eventMessageJudgeFin.MessageID = EvtMsg.EVENT_ORDER_JUDGE_FIN;
                eventMessageJudgeFin.Order_ID = orderData.evtData.Order_ID;
                m_Queue.EnqueueEvent(eventMessageJudgeFin);
            }
        }

        /// <summary>
        /// PRM reply while judging is interrupted. A SEND_IPC_JUDGE_ACQ_START message is acted on
        /// only if every acquired frame already has a correction request; otherwise it is logged
        /// and ignored. The rest of the method runs for any messageID.
        /// </summary>
        void stateJUDGE_JUDGE_INTERRUPTION_EVENT_PRM_COMPLTE_JUDGE(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, tWholeData wholeData) {
            if(EvtMsg.SEND_IPC_JUDGE_ACQ_START == messageID) {
                if(IsAllCorrectionIssueState(orderData)) {
                    IsJudgeCompleted(inEvent, ref orderData, ref screenEvent);
                }
                else {
                    m_OrderLog.LogToMemory(3, string.Format("[{0}]一時停止中に {1} を受信・・・一時停止中なので無視！",
                        orderData.orderData.Order_No_Disp, messageID));
                }
            }
            orderData.OpenJudgeWindow = false;
            m_OrderLog.LogToMemory(3, string.Format("[{0}]PRMからの中断応答(ジャッジ-中断状態)",
                orderData.orderData.Order_No_Disp)
            );


            // PRM is no longer awaited, so operation may be re-enabled. An all-stop needs the
            // whole-data WaitPOM clear and sends EV_ALL_STOP_CANCEL. A per-order pause needs the
            // order's WaitPOM clear; it then sends EV_ORDER_STOP_CANCEL, handles printer errors
            // and re-enables operation. While the relevant WaitPOM is still set, no screen event
            // is added.
            wholeData.WaitPRM = false;
            m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止応答 or 全体停止応答(WaitPRM:{1}, 全体WaitPOM:{2})",
                orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()
            ));
            if(opeScrnVal.AllStop == true && wholeData.WaitPOM == false) {
                m_OrderLog.LogToMemory(3, string.Format
                    ("[{0}]PRM 全体停止応答→操作許可(WaitPRM:{1}, 全体WaitPOM:{2})",
    orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()
    ));
                OpeScreenMessageOnly eventScreen = new OpeScreenMessageOnly();
                eventScreen.messageID = eOpeScrnMessage.EV_ALL_STOP_CANCEL;
                screenEvent.Add(eventScreen);
            } else
     if(opeScrnVal.AllStop == false && orderData.WaitPOM == false) {
                m_OrderLog.LogToMemory(3, string.Format
                    ("[{0}]PRM 一時停止応答→操作許可(WaitPRM:{1}, オーダーWaitPOM:{2})",
                        orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString()
                    ));
                OpeScreenOrderID eventScreen = new OpeScreenOrderID();
                eventScreen.Order_ID = orderData.evtData.Order_ID;
                eventScreen.messageID = eOpeScrnMessage.EV_ORDER_STOP_CANCEL;
                screenEvent.Add(eventScreen);
                procPrinterError(orderData);
                orderData.dispData.operationEnable = true;
                disp_0x0010(orderData, ref screenEvent, true);
            }
        }

        /// <summary>
        /// PRM reply while preparing immediate finishing. A SEND_IPC_JUDGE_ACQ_START message is
        /// only logged. For Printtype 4, an AlbumLastRecvPieceID of 0 becomes 1.
        /// </summary>
        void stateJUDGE_JUDGE_IMMEDIATE_PREPARING_EVENT_PRM_COMPLTE_JUDGE(EvtMsg messageID, object inEvent, ref List<object> screenEvent, ref tOrderData orderData, OprationScreenValue opeScrnVal, tWholeData wholeData) {
            if(EvtMsg.SEND_IPC_JUDGE_ACQ_START == messageID) {
                m_OrderLog.LogToMemory(3, string.Format("[{0}][即仕上げ準備中]  EVENT_PRM_COMPLTE_JUDGE を受信したが、処理しない", orderData.orderData.Order_No_Disp));
            }
            if(orderData.orderData.Printtype == 4) {
                if(orderData.AlbumLastRecvPieceID == 0) {
                    orderData.AlbumLastRecvPieceID = 1;
                }
            }
            orderData.OpenJudgeWindow = false;
            m_OrderLog.LogToMemory(3, string.Format("[{0}]PRMからの中断応答(ジャッジ-即仕上げ準備状態)", orderData.orderData.Order_No_Disp));
            wholeData.WaitPRM = false;

            m_OrderLog.LogToMemory(3, string.Format("[{0}]PRM 一時停止応答 or 全体停止応答(WaitPRM:{1}, 全体WaitPOM:{2})",
                orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()
            ));
            // Same stop-cancel choice as the interruption handler. The per-order path differs only
            // in that it clears the print error and resets both statuses directly instead of
            // calling procPrinterError.
            if(opeScrnVal.AllStop == true && wholeData.WaitPOM == false) {
                m_OrderLog.LogToMemory(3, string.Format
                    ("[{0}]PRM 全体停止応答→操作許可(WaitPRM:{1}, 全体WaitPOM:{2})",
    orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), wholeData.WaitPOM.ToString()
    ));
                OpeScreenMessageOnly eventScreen = new OpeScreenMessageOnly();
                eventScreen.messageID = eOpeScrnMessage.EV_ALL_STOP_CANCEL;
                screenEvent.Add(eventScreen);
            } else
     if(opeScrnVal.AllStop == false && orderData.WaitPOM == false) {
                m_OrderLog.LogToMemory(3, string.Format
                    ("[{0}]PRM 一時停止応答→操作許可(WaitPRM:{1}, オーダーWaitPOM:{2})",
                        orderData.orderData.Order_No_Disp, wholeData.WaitPRM.ToString(), orderData.WaitPOM.ToString()
                    ));
                OpeScreenOrderID eventScreen = new OpeScreenOrderID();
                eventScreen.Order_ID = orderData.evtData.Order_ID;
                eventScreen.messageID = eOpeScrnMessage.EV_ORDER_STOP_CANCEL;
                screenEvent.Add(eventScreen);
                orderData.printError = false;
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.normal;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.normal;
                orderData.dispData.operationEnable = true;
                disp_0x0010(orderData, ref screenEvent, true);
            }
            // Whatever the stop state, the next judge is requested with EVT_START_NEXT_JUDGE and
            // the order returns to JUDGE_UNPROCESSING.
            EventMessage nextMessage = new EventMessage();
            nextMessage.MessageID = EvtMsg.EVT_START_NEXT_JUDGE;
            m_Queue.EnqueueEvent(nextMessage);
            changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
        }

        /// <summary>全コマが補正要求済みならtrueを返す</summary>
        public bool IsAllCorrectionIssueState(tOrderData orderData) {
            // Checks every item of every acquire piece, so an empty table, or pieces with no
            // items, give true. The scan stops at the first frame not in CORRECTION_ISSUE, which
            // is the only one logged.
            bool IsAllIssue = true;
            for(int i = 0; i < orderData.acquireTbl.Count; i++) {
                if(orderData.acquireTbl[i].item.Count > 0) {
                    for(int j = 0; j < orderData.acquireTbl[i].item.Count; j++) {
                        if(orderData.acquireTbl[i].item[j].state != eAcquireItemState.CORRECTION_ISSUE) {
                            IsAllIssue = false;
                            {
                                string funcParam = "[{0}]  IsAllCorrectionIssue   コマ補正要求をしていないコマがある  state : {1}, PieceID : {2}, FrameNo : {3}";
                                string message =
                                string.Format(funcParam,
                                    orderData.orderData.Order_No_Disp,
                                    orderData.acquireTbl[i].item[j].state,
                                    orderData.acquireTbl[i].Piece_ID,
                                    orderData.acquireTbl[i].item[j].Frame_No);
                                m_OrderLog.LogToMemory(3, message);
                            }
                            break;
                        }
                    }
                    // Also ends the outer loop, since the inner break only leaves the item loop.
                    if(IsAllIssue == false) break;
                }
            }
            return IsAllIssue;
        }

        /// <summary>
        /// GetJudgePieceID returns 0 when no piece is ready. In that case, or when judgeStartSend
        /// fails, the order keeps its current state.
        /// </summary>
        tOrderData stateJUDGE2_JUDGE_UNPROCESSING_RESPONSE_EVENT_ACQUIRE_CORRECT_PARAMETERE(object inEvent, tOrderData orderData) {
            EventMessageJudge eventMessage = (EventMessageJudge)inEvent;
            uint nextFrame = 0;
            string orderID = eventMessage.Order_ID;
            uint nextPieceID = GetJudgePieceID(ref orderData, ref nextFrame);
            if(nextPieceID > 0) {
                if(judgeStartSend(orderID, nextPieceID, nextFrame, ref orderData)) {
                    orderData.judgeProcessingPieceID = nextPieceID;
                    changeState(2, 1, eOrderState.JUDGE_WAIT_RESPONSE, ref orderData);
                }
            }
            return orderData;
        }

        /// <summary>
        /// Handles PRM's answer to a judge start request held in m_data4300, where m_FResult 0
        /// means accepted. The judge-window flag is set first and cleared again on rejection.
        /// </summary>
        void stateJUDGE2_JUDGE_WAIT_RESPONSE_EVENT_PRM_START_JUDGE(ref List<object> screenEvent, ref tOrderData orderData, tWholeData wholeData) {
            orderData.OpenJudgeWindow = true;

            if(m_data4300.m_FIPC_Body_4300.m_FResult == 0) {
                m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]PRM開始OK通知受信 : PieceID = " + m_data4300.m_FIPC_Body_4300.m_FPiece_ID + " : Result = " + m_data4300.m_FIPC_Body_4300.m_FResult + " : Reason = " + m_data4300.m_FIPC_Body_4300.m_FReason);
                // Accepted: the judge type selects the state pair. COLOR_FIX and both KANSEI modes
                // go to JUDGE_PARAM with JUDGE_PARAM_CALCULATING, and EDIT goes to JUDGE_EDIT with
                // JUDGE_EDIT_CALCULATING. Any other value leaves the state as it was.
                switch(chekcJudgeType(orderData)) {
                    case eAcquireItemJudgeMode.COLOR_FIX:
                        changeState(2, 1, eOrderState.JUDGE_PARAM, ref orderData);
                        changeState(3, 1, eOrderState.JUDGE_PARAM_CALCULATING, ref orderData);
                        break;
                    case eAcquireItemJudgeMode.EDIT:
                        changeState(2, 1, eOrderState.JUDGE_EDIT, ref orderData);
                        changeState(3, 1, eOrderState.JUDGE_EDIT_CALCULATING, ref orderData);
                        break;
                    case eAcquireItemJudgeMode.KANSEI_COLOR_FIX:
                    case eAcquireItemJudgeMode.KANSEI_SORT_COLOR_FIX:
                        changeState(2, 1, eOrderState.JUDGE_PARAM, ref orderData);
                        changeState(3, 1, eOrderState.JUDGE_PARAM_CALCULATING, ref orderData);
                        break;
                }
                // A judge table entry is registered only when none exists for the piece PRM
                // reported, so a repeated start does not add a duplicate.
                bool check = false;
                if(orderData.judgeTbl.Count > 0) {
                    foreach(tOrderDataJudge judgeData in orderData.judgeTbl) {
                        if(judgeData.Piece_ID == m_data4300.m_FIPC_Body_4300.m_FPiece_ID) {
                            check = true;
                            break;
                        }
                    }
                }
                if(check == false) {
                    registOrderDataJudge(ref orderData);
                }
                orderData.printError = false;
                orderData.dispData.status_Disp = eOpeScreenOrderStatus.normal;
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.normal;
                orderData.dispData.OrderProcessing = true;
                disp_0x0010(orderData, ref screenEvent, true);
            }
            else {
                orderData.OpenJudgeWindow = false;
                m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]PRM開始NG通知受信 : PieceID = " + m_data4300.m_FIPC_Body_4300.m_FPiece_ID + " : Result = " + m_data4300.m_FIPC_Body_4300.m_FResult + " : Reason = " + m_data4300.m_FIPC_Body_4300.m_FReason);
                // Rejected: reasons 1 and 2 send an empty OK, clear the fix-send flag, mark every
                // whole-data judge entry for this order NAK_END and return to JUDGE_UNPROCESSING.
                // Reason 3 sends the empty OK and immediately tries the next judge piece. Any
                // other reason only updates the display.
                switch(m_data4300.m_FIPC_Body_4300.m_FReason) {
                    case 1:
                    case 2:
                        //ジャッジ空OKを送信
                        sendDataToPRM(
                        m_ManageOrderData.Make3402Data(0, "0", 1, 0),
                        IPC_ID_3402, orderData.orderData.Order_No_Disp);
                        orderData.judgeOrderFixSendFlg = false;
                        for(int i = 0; i < wholeData.judge.Count; i++) {
                            if(wholeData.judge[i].Order_ID == orderData.evtData.Order_ID) {
                                wholeData.judge[i].state = eWholeDataState.NAK_END;
                            }
                        }
                        changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
                        break;
                    case 3:
                        //ジャッジ空OKを送信
                        sendDataToPRM(
                        m_ManageOrderData.Make3402Data(0, "0", 1, 0),
                        IPC_ID_3402, orderData.orderData.Order_No_Disp);
                        uint nextFrame = 0;
                        uint nextPieceID = GetJudgePieceID(ref orderData, ref nextFrame);
                        if(nextPieceID > 0) {
                            // Takes the order ID from the order itself, since no event object is
                            // passed to this handler.
                            if(judgeStartSend(orderData.orderData.Order_ID, nextPieceID, nextFrame, ref orderData)) {
                                orderData.judgeProcessingPieceID = nextPieceID;
                                changeState(2, 1, eOrderState.JUDGE_WAIT_RESPONSE, ref orderData);
                            }
                        }
                        break;
                    default:
                        break;
                }
                // In every rejection case the order is shown as no longer processing.
                orderData.dispData.OrderProcessing = false;
                disp_0x0010(orderData, ref screenEvent, true);
            }
        }
    }
}
