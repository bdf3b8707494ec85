/*
 * Turns print-definition replies received over IPC into judge records, print-info rows and piece
 * updates for an order, and reads the order, piece and frame keys out of three other reply types.
 * Anaraiz4302 works on the reply already parsed into the m_data4302 field, not on its ipcData
 * argument. It first copies the special adjustment file to a fresh name and checks whether the
 * piece's acquire items allow output. It then records one judge item under the matching
 * judge-table entry and stores the print definition through m_ManageOrderData, either by print
 * type or as a duplicate/test print. Anaraiz4305 also keeps its parsed reply in the m_data4305
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.COMMON;
using ZENROTIX.DB.manageOrder;
using System.Diagnostics;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 注文オーダ管理 オブジェクト
    /// </summary>
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Reads everything from m_data4302, so that field must hold the parsed 4302 reply for
        /// orderData before this call. Every access to m_VCreated_Image[0], m_VFrame_Info[0] and
        /// m_VGui_Info[0] assumes those lists are non-empty. The method may return before anything
        /// is recorded: on a non-image duplicate, when no judge entry matches the piece, or while
        /// an acquire item of the frame is not yet in CORRECTION_ISSUE.
        /// </summary>
        public void Anaraiz4302(TEventIPC ipcData, ref tOrderData orderData)
        {
            // Runs first so that every print-info insert below stores the path of the copied
            // adjustment file, not the name the reply came with.
            SwapSpecialAdjFileName(orderData);

            int lastPrintNo;
            // Album prints number their print-info rows under piece 1 for the whole order. Other
            // types number per piece being judged.
            if (orderData.orderData.Printtype == (uint)CCommonConfigXml.PrintType.AlbumPrint)
            {
                lastPrintNo = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, 1);
            }
            else
            {
                lastPrintNo = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID);
            }
            // The next print number is one past the current maximum. For example, a maximum of 7
            // gives 8 for this reply.
            lastPrintNo+=1;

            Boolean bNeedDuplicate = false;
            // A duplicate print kind takes the test-print branch further down instead of the
            // switch on print type.
            if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrint_Kind == (uint)CCommonConfigXml.Print_Kind.Duplicate)
            {
                bNeedDuplicate = true; //通常複写
                // ノンフロート対応 Append Start
                if (CheckNonImage(orderData, orderData.judgeProcessingPieceID, m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No))
                {
                    // When CheckNonImage reports the duplicated frame as having no image, the
                    // reply is dropped. No judge item, print info or piece update is made.
                    return;
                }
                // ノンフロート対応 Append End
            }

            // Only the first judge entry whose Piece_ID equals the piece being judged is handled.
            // The break at the end of the block stops the search.
            if (orderData.judgeTbl.Count > 0) {
                for (int i = 0; i < orderData.judgeTbl.Count; i++) {
                    if (orderData.judgeTbl[i].Piece_ID == orderData.judgeProcessingPieceID) {
                        tOrderDataJudge_Item judgeItem = new tOrderDataJudge_Item();
                        judgeItem.Judge_No = lastPrintNo;
                        judgeItem.ReplyNum = (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum;
                        judgeItem.ReplyAllNum = (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum;
                        // MultiPrint is true whenever the reply lists any one-pass print numbers.
                        judgeItem.MultiPrint = (m_data4302.m_FIPC_Body_4302.m_VOnePassPrintNo.Count == 0 ? false : true);
                        // The frame number always comes from the first frame of the first created
                        // image. It is also the key for the acquire-table check and the frame-info
                        // update below.
                        judgeItem.Frame_No = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        Frame_Info m_FrameInfo = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0];
                        // Both the GUI list and its print-size list must be non-empty before index
                        // 0 is read.
                        if (m_FrameInfo.m_VGui_Info.Count > 0 && m_FrameInfo.m_VGui_Info[0].m_Vprintsize.Count > 0)
                        {
                            // Print sizes 0, 1 and 2 are copied through as they are. Any other
                            // value leaves CPHSize at the default of a new tOrderDataJudge_Item.
                            switch (m_FrameInfo.m_VGui_Info[0].m_Vprintsize[0])
                            {
                                case 0:
                                    judgeItem.CPHSize = 0;
                                    break;
                                case 1:
                                    judgeItem.CPHSize = 1;
                                    break;
                                case 2:
                                    judgeItem.CPHSize = 2;
                                    break;
                                default:
                                    break;
                            }
                        }
                        // LE20120730 両面サイズの排出情報追加 Start -->
                        if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                        {
                            if (orderData.orderData.OutPrintSw == eOnOff.ON)
                            {
                                // With print output on but zero copies, the lists are not built,
                                // and the index branch below is not tried because it sits in the
                                // else.
                                if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept != 0)
                                {
                                    judgeItem.IsBlankImage = new List<uint>();
                                    judgeItem.Duplex_Printing_Side = new List<uint>();
                                    judgeItem.IsSort = new List<Boolean>();
                                    // A missing blank-image flag is recorded as 0, so the list
                                    // always gets exactly one entry.
                                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                                    {
                                        judgeItem.IsBlankImage.Add(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0]);
                                    }
                                    else
                                    {
                                        judgeItem.IsBlankImage.Add(0);
                                    }
                                    // Unlike the blank flag, the duplex side has no fallback. The
                                    // first GUI info must carry at least one side value.
                                    judgeItem.Duplex_Printing_Side.Add(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side[0]);
                                    judgeItem.IsSort.Add(true);
                                    // Side value 0 means front. Any other value is treated as
                                    // back, and the order's current side follows it.
                                    if (judgeItem.Duplex_Printing_Side[0] == 0)
                                    {
                                        orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                                    }
                                    else
                                    {
                                        orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                                    }
                                }
                            }
                            else if (orderData.orderData.OutIndexSw == eOnOff.ON)
                            {
                                judgeItem.IsBlankImage = new List<uint>();
                                judgeItem.Duplex_Printing_Side = new List<uint>();
                                judgeItem.IsSort = new List<Boolean>();
                                if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                                {
                                    judgeItem.IsBlankImage.Add(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0]);
                                }
                                else
                                {
                                    judgeItem.IsBlankImage.Add(0);
                                }
                                judgeItem.Duplex_Printing_Side.Add(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VDuplex_Printing_Side[0]);
                                judgeItem.IsSort.Add(true);
                                if (judgeItem.Duplex_Printing_Side[0] == 0)
                                {
                                    orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.FRONT_SIDE;
                                }
                                else
                                {
                                    orderData.CurrentDuplexPrintingSide = eDuplexPrintingSide.BACK_SIDE;
                                }
                            }
                        }
                        // LE20120730 両面サイズの排出情報追加 End --<

                        // dN終了後コンプリートして1枚ずつ印刷させる場合の判定 beging

                        bool commplete = true;
                        // The acquire table is matched on the piece ID carried in the reply, while
                        // the judge table above is matched on judgeProcessingPieceID.
                        for (int j = 0; j < orderData.acquireTbl.Count; j++)
                        {
                            if (orderData.acquireTbl[j].Piece_ID == m_data4302.m_FIPC_Body_4302.m_FPiece_ID)
                            {
                                for (int k = 0; k < orderData.acquireTbl[j].item.Count; k++)
                                {
                                    if (orderData.acquireTbl[j].item[k].Frame_No == judgeItem.Frame_No)
                                    {
                                        //Ne+指示補正バックアップ対応 Start
                                        if (orderData.acquireTbl[j].item[k].IsNoneImage)
                                        {
                                            // Zeroing the count on the reply itself carries
                                            // through to judgeItem.PrintRept and to the stored
                                            // print info. It happens even if the method returns at
                                            // the check just below.
                                            m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept = 0;
                                        }
                                        //Ne+指示補正バックアップ対応 End
                                        // dN終了待ちの時は判定中状態なので、1枚印刷する場合の
                                        // 判定通過をさせない。指示補正の時も出力をしないように修正
                                        if (orderData.acquireTbl[j].item[k].state != eAcquireItemState.CORRECTION_ISSUE)
                                        {
                                            // The break leaves only the item loop. The flag stays
                                            // false, so one matching item outside CORRECTION_ISSUE
                                            // is enough to stop the reply. A piece with no
                                            // matching items passes.
                                            commplete = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (!commplete)
                        {
                            // Stopping here adds no judge item and writes nothing, so the reply
                            // has no effect apart from the file swap and any count zeroed above.
                            return;
                        }
                        // dN終了後コンプリートして1枚ずつ印刷させる場合の判定 end

                        // IOSYS#6499対応（コマサイズ設定） Start

                        try
                        {
                            Frame_Info bkFrameInfo = new Frame_Info();

                            uint uiFrameNo = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                            // Frame numbers above 10000 skip the stored frame-info update.
                            if (uiFrameNo <= 10000)
                            {
                                // The stored frame row is loaded first so that only its GUI info
                                // is replaced. Its other fields are written back unchanged.
                                m_ManageOrderData.selectFrameInfoToStruct(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, uiFrameNo, ref bkFrameInfo);

                                //選択しないアドレスの情報をDBに保存してしまうので、GUI情報だけ入れる
                                bkFrameInfo.m_VGui_Info.Clear();//念のために
                                // After the clear, exactly one GUI entry, taken from the reply, is
                                // saved for the frame.
                                bkFrameInfo.m_VGui_Info.Add(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0]);

                                //バックアップしたアドレスで更新
                                m_ManageOrderData.UpdateFrame_Info(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, uiFrameNo, bkFrameInfo);
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failed frame-info update is logged with its stack trace and does
                            // not stop the reply from being recorded.
                            m_OrderLog.LogToMemory(0, "Exception : stateJUDGE_sub1 Anaraiz4302() " + ex.Message + " : " + ex.GetType().ToString());
                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                        }

                        // IOSYS#6499対応（コマサイズ設定） end

                        if (orderData.orderData.OutPrintSw == eOnOff.ON || orderData.orderData.OutIndexSw == eOnOff.ON)
                        {
                            judgeItem.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                        }
                        else
                        {
                            judgeItem.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                        }
                        if (orderData.orderData.OutMediaSw == eOnOff.ON)
                        {
                            judgeItem.stateMedia = eJudgeItemState.JUDGE_COMPLETION;
                        }
                        else
                        {
                            judgeItem.stateMedia = eJudgeItemState.JUDGE_COMPLETION;
                        }

                        Piece_Info pieceInfo = new Piece_Info();
                        string orderID;
                        // The piece row is read for evtData.Piece_ID. The orderID it returns is
                        // passed to every InsertPrint_Info call below.
                        m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, orderData.evtData.Piece_ID, out orderID, ref pieceInfo);

                        // Taken before the zeroing just below, so the judge item keeps the
                        // requested copy count even when the stored print info gets 0.
                        judgeItem.PrintRept = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept;

                        if (!RunningMode.IsEZLabMode())
                        {
                            // Outside EZLab mode, turning print output off stores the print
                            // definition with zero copies.
                            if (orderData.orderData.OutPrintSw == eOnOff.OFF)
                            {
                                m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept = 0;

                            }
                        }
                        else
                        {
                            // In EZLab mode the count is zeroed only when print and media output
                            // are both 0, index output is on, and the first EZLab setting has
                            // index type 0.
                            if ((orderData.orderData.EzLabOutPrintSW == 0)
                                && (orderData.orderData.EzLabOutMediaSW == 0)
                                && (orderData.orderData.OutIndexSw == eOnOff.ON)
                                && (CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0)
                                && (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsMakeIndexType == 0))
                            {
                                m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept = 0;     // 制御が変わるので、印刷部数0に
                            }
                        }

                        // 印刷定義XMLが無い場合
                        Boolean bNeedUpdatePrintInfo = false;
                        // A piece without print info gets one empty entry. Only in that case is
                        // pieceInfo written back at the end, so the print kind set below is saved
                        // only for such pieces.
                        if (pieceInfo.m_VPrint_Info.Count == 0)
                        {
                            pieceInfo.m_VPrint_Info.Add(new Print_Info());
                            bNeedUpdatePrintInfo = true;
                        }

                        if (!bNeedDuplicate)//通常(複写は上でつくっておくので)
                        {
                            // A frame's own reply is no test print, though an earlier reply of the order was one.
                            orderData.orderData.TestPrintSw = eOnOff.OFF;
                            // Each handled case adds the judge item to the judge entry before the
                            // print info is stored, except album prints, which hand judgeItem to
                            // makeAlbumPrintInfo.
                            switch (orderData.orderData.Printtype)
                            {
                                //通常印刷
                                case (uint)CCommonConfigXml.PrintType.Normal:
                                case (uint)CCommonConfigXml.PrintType.EZLab:

                                case (uint)CCommonConfigXml.PrintType.UnNormal:
                                    // Without template info the reply is a plain print. With
                                    // templates it is stored as a frame print.
                                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info.Count == 0)
                                    {
                                        judgeItem.printType = eOrderDataJudge_PrintType.NORMAL_PRINT;
                                        orderData.judgeTbl[i].item.Add(judgeItem);
                                        m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderID, orderData.judgeProcessingPieceID, lastPrintNo, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, m_data4302.m_FIPC_Body_4302.m_FPrint_Info);
                                    }
                                    else
                                    {
                                        judgeItem.printType = eOrderDataJudge_PrintType.FRAME_PRINT;
                                        orderData.judgeTbl[i].item.Add(judgeItem);
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_FUse_Composite = 1; //フレーム印刷時は常に合成モード１
                                        // The first template-kind slot is created if it is
                                        // missing, so the kind is always set to 1 at index 0.
                                        if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count > 0)
                                        {
                                            m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] = 1;
                                        }
                                        else
                                        {
                                            m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Add(0);
                                            m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] = 1;
                                        }
                                        m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderID, orderData.judgeProcessingPieceID, lastPrintNo, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, m_data4302.m_FIPC_Body_4302.m_FPrint_Info);
                                    }
                                    // Print kind 0 goes to the piece row for normal, frame,
                                    // package and album prints.
                                    pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 0;
                                    break;

                                //編集印刷
                                case (uint)CCommonConfigXml.PrintType.EditPrint:
                                    judgeItem.printType = eOrderDataJudge_PrintType.EDIT_PRINT;
                                    orderData.judgeTbl[i].item.Add(judgeItem);
                                    ICCS oneICCS = new ICCS();

                                    string orderID2 = m_data4302.m_FIPC_Body_4302.m_FOrder_ID;
                                    uint pieceID2 = m_data4302.m_FIPC_Body_4302.m_FPiece_ID;
                                    // The ICCS row is looked up with the order and piece IDs from
                                    // the reply, not the event. m_VFramPara[0] must exist in the
                                    // result.
                                    m_ManageOrderData.selectIccsToStruct(orderID2, pieceID2, 1, ref oneICCS);
                                    if (oneICCS.m_VFramPara[0].m_VCFName.Count > 0)
                                    {
                                        // When a CF name is found, it is carried into the print
                                        // definition as a new ICCS with one FramPara holding that
                                        // name.
                                        string pCFName = oneICCS.m_VFramPara[0].m_VCFName[0];
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS.Add(new ICCS());
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS[0].m_VFramPara.Add(new FramPara());
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VCFName.Add(pCFName); //編集プリントの場合はICCSの情報を印刷定義ファイルに記載
                                    }
                                    else
                                    {
                                        // Without a CF name, an empty ICCS and FramPara are still
                                        // added, so the GUI info always gets a new ICCS entry
                                        // here.
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS.Add(new ICCS()); //編集プリント時はガンマ補正がいらないので空白を入れる
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VICCS[0].m_VFramPara.Add(new FramPara()); //編集プリント時はガンマ補正がいらないので空白を入れる
                                    }
                                    m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderID, orderData.judgeProcessingPieceID, lastPrintNo, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, m_data4302.m_FIPC_Body_4302.m_FPrint_Info);
                                    // Edit prints mark the piece row with print kind 3.
                                    pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 3;
                                    break;

                                case (uint)CCommonConfigXml.PrintType.PackagePrint:
                                    judgeItem.printType = eOrderDataJudge_PrintType.PACKAGE_PRINT;
                                    orderData.judgeTbl[i].item.Add(judgeItem);
                                    // Package prints always get at least one template, and its
                                    // first kind is set to 3.
                                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info.Count == 0)
                                    {
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info.Add(new Templete_Info());
                                    }
                                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count > 0)
                                    {
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] = 3;
                                    }
                                    else
                                    {
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Add(0);
                                        m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] = 3;
                                    }
                                    m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_FUse_Composite = 1; //フレーム印刷時は常に合成モード１
                                    m_ManageOrderData.InsertPrint_Info(orderData.evtData.Order_ID, orderID, orderData.judgeProcessingPieceID, lastPrintNo, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyNum, (uint)m_data4302.m_FIPC_Body_4302.m_FReplyAllNum, m_data4302.m_FIPC_Body_4302.m_FPrint_Info);
                                    pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 0;
                                    break;

                                case (uint)CCommonConfigXml.PrintType.AlbumPrint:
                                    m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_FUse_Composite = 1; //フレーム印刷時は常に合成モード１
                                    // Album replies with zero copies record no judge item or print
                                    // info. Instead DeleteFilmFullScanImage is called for the
                                    // frame.
                                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept > 0)
                                    { 
                                        judgeItem.printType = eOrderDataJudge_PrintType.ALBUM_PRINT;

                                        bool bEachKomaPrintCount = false;//ラベルの露光ブレ防止のための処理

                                        // Separate prints per frame are used only when the first
                                        // 3401 print setting has a non-zero first per-frame count.
                                        if ((orderData.m_PrintChData3401.Count > 0)
                                            && (orderData.m_PrintChData3401[0].m_FPrint_Setting.m_VEach_Koma_PrintCount.Count > 0)
                                            && (orderData.m_PrintChData3401[0].m_FPrint_Setting.m_VEach_Koma_PrintCount[0] != 0))
                                        {
                                            bEachKomaPrintCount = true;
                                        }

                                        if (bEachKomaPrintCount)
                                        {
                                            // The reply's copy count is saved, and the reply is
                                            // then reduced to one copy, so each pass stores a
                                            // single-copy definition.
                                            uint uiOrgPrintRept = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept;

                                            //印刷数代入前にプリント数を１に強制変更する
                                            m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrintRept = 1;

                                            // One makeAlbumPrintInfo call is made per copy, with
                                            // the print number read again from the piece-1 maximum
                                            // after each pass. For example, 3 copies starting at
                                            // number 8 give three calls, the first using 8 and
                                            // each later one using the new maximum plus 1.
                                            for (uint ii = 0; ii < uiOrgPrintRept; ii++)
                                            {
                                                //印刷部数の分だけ印刷情報
                                                makeAlbumPrintInfo(ref orderData, lastPrintNo, judgeItem, true, ii);
                                                lastPrintNo = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, 1);
                                                lastPrintNo += 1;
                                            }
                                        }
                                        else
                                        {
                                            // With per-frame counts off, one call stores the album
                                            // print with the reply's full copy count.
                                            makeAlbumPrintInfo(ref orderData, lastPrintNo, judgeItem, false, 1);
                                        }
                                    }
                                    else
                                    {
                                        //印刷部数が０の場合のフィルムフルスキャン対応
                                        DeleteFilmFullScanImage(orderData, false, orderData.judgeProcessingPieceID, m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No);
                                    }

                                    pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 0;
                                    break;

                                // For any other print type, no judge item is added and no print
                                // info is inserted.
                                default:
                                    break;
                            }
                        }
                        else if (bNeedDuplicate)//テストプリントは4302も使うから。
                        {
                            // 複写印刷用印刷定義XML

                            // 複写（テストプリント）印刷の場合は 常に ラベル印刷 とて考える
                            orderData.orderData.TestPrintSw = eOnOff.ON;

                            // Test-print numbers are taken per piece and then forced into their
                            // own range starting at 20001.
                            int maxprintno = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID);
                            if (maxprintno == -1)
                            {
                                // With no existing print info, later pieces continue from the last
                                // test-print judge number. Piece 1 keeps -1, which the lower clamp
                                // raises to 20001.
                                if (orderData.judgeProcessingPieceID > 1) {
                                    maxprintno = (int)orderData.testPrntJudge.TstPrntJudge_No;
                                }
                            }
                            else
                            {
                                if (m_data4302.m_FIPC_Body_4302.m_FReplyNum == 1)
                                {
                                    // Only the first reply of a set moves to a new number. Later
                                    // replies with ReplyNum above 1 reuse the current maximum.
                                    maxprintno++;
                                }
                            }
                            /* 個別設定対応バージョン G230_01 Modify Start */
                            if (maxprintno > LABEL_INDEX_PRINT_NO)
                            {
                                // Any value above LABEL_INDEX_PRINT_NO or below 20001 becomes
                                // 20001. For example, -1 becomes 20001, and a maximum of 20005
                                // with ReplyNum 1 becomes 20006 when that stays within the limit.
                                maxprintno = 20001;
                            }
                            if (maxprintno < 20001)
                            {
                                maxprintno = 20001;
                            }
                            /* 個別設定対応バージョン G230_01 Modify End   */

                            m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_FUse_Composite = 1; //テストプリントとか詰め合わせは常に合成モード１
                            // The judge-table index i is passed on so that makeTestPrintInfo can
                            // work on the same judge entry.
                            makeTestPrintInfo(ipcData, ref orderData, maxprintno, i, judgeItem);
                            // Print kind 1 marks the piece row as a test print.
                            pieceInfo.m_VPrint_Info[0].m_FPrint_Kind = 1;
                        }

                        if (bNeedUpdatePrintInfo)
                        {
                            // The piece row is updated under the event's piece ID, the same key it
                            // was read with.
                            m_ManageOrderData.UpdatePiece_Info(orderData.evtData.Order_ID, orderID, orderData.evtData.Piece_ID, pieceInfo);
                        }
                        // Stops after the first matching judge entry, so a reply is never recorded
                        // twice.
                        break;
                    }
                }
            }
        }

        // 4303を受信した時の処理
        public void Anaraiz4303(TEventIPC ipcData, out String Order_ID)
        {
            // Decodes exactly dataLen bytes of the IPC buffer with Encoding.Default and parses the
            // XML into a local object. Only the order ID is returned and nothing is kept.
            IPC_4303 objXml;
            string reccvData;
            byte[] bytes;
            bytes = new byte[ipcData.IpcData.dataLen];
            Buffer.BlockCopy(ipcData.IpcData.data, 0, bytes, 0, (int)ipcData.IpcData.dataLen);
            reccvData = System.Text.Encoding.Default.GetString(bytes);
            XmlAccess.XMLFile2Struct<IPC_4303>(reccvData, out objXml);
            Order_ID = objXml.m_FIPC_Body_4303.m_FOrder_ID;
        }

        public void Anaraiz4305(TEventIPC ipcData, ref StringBuilder Order_ID, ref uint Piece_ID)
        {

            //Byte配列→文字列
            byte[] bytes;
            bytes = new byte[ipcData.IpcData.dataLen];
            Buffer.BlockCopy(ipcData.IpcData.data, 0, bytes, 0, (int)ipcData.IpcData.dataLen);
            string reccvData = System.Text.Encoding.Default.GetString(bytes);
            // Unlike the 4303 and 4307 handlers, the parsed reply is kept in the m_data4305 field,
            // where other code of this class can read it.
            XmlAccess.XMLFile2Struct<IPC_4305>(reccvData, out m_data4305);

            // The order ID is appended, so the caller must pass an empty builder to get only this
            // ID.
            Order_ID.Append(m_data4305.m_FIPC_Body_4305.m_FOrder_ID);
            Piece_ID = m_data4305.m_FIPC_Body_4305.m_FPiece_ID;
        }

        /// <summary>
        /// hm65用ＬＳＰ受信
        /// </summary>
        /// <param name="ipcData"></param>
        /// <param name="Order_ID"></param>
        /// <param name="Piece_ID"></param>
        /// <param name="Frame_No"></param>
        public void Anaraiz4307(TEventIPC ipcData, out String Order_ID, out uint Piece_ID, out uint Frame_No)
        {

            //Byte配列→文字列
            IPC_4307 objXml;
            byte[] bytes;
            // Decodes exactly dataLen bytes with Encoding.Default, parses them as a 4307 reply,
            // and returns its order ID, piece ID and frame number. No state is kept.
            bytes = new byte[ipcData.IpcData.dataLen];
            Buffer.BlockCopy(ipcData.IpcData.data, 0, bytes, 0, (int)ipcData.IpcData.dataLen);
            string reccvData = System.Text.Encoding.Default.GetString(bytes);
            XmlAccess.XMLFile2Struct<IPC_4307>(reccvData, out objXml);
            Order_ID = objXml.m_FIPC_Body_4307.m_FOrder_ID;
            Piece_ID = objXml.m_FIPC_Body_4307.m_FPiece_ID;
            Frame_No = objXml.m_FIPC_Body_4307.m_FFrame_No;

        }

        /// <summary>
        /// 動的シェーディング補正用テンポラリファイルをスワップする
        /// </summary>
        private void SwapSpecialAdjFileName(tOrderData orderData) {

            // Copies the adjustment file of the 4302 reply to a random name under the order's
            // SpecialAdjFile folder and points the reply at the copy. GetRandomFileName gives a
            // new name on each call, so each reply gets its own copy.
            String mTempName = System.IO.Path.GetRandomFileName();
            String mPath;
            String mImageName;
            // The folder is the image folder plus the order ID, with SpecialAdjFile joined by a
            // literal backslash instead of DirectorySeparatorChar.
            mPath = CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + orderData.evtData.Order_ID + "\\SpecialAdjFile";

            try {

                // Replies whose first created image has frames must list a file name, or no copy
                // is made. Replies without frames read the name from the nested created image
                // without any count check.
                if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VSpecialAdjFileName.Count > 0)
                    {
                        mImageName = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VSpecialAdjFileName[0];
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    mImageName = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VSpecialAdjFileName[0];
                }

                // ディレクトリがなければ作成
                System.IO.Directory.CreateDirectory(mPath);

                // コピー
                System.IO.File.Copy(mImageName, mPath + System.IO.Path.DirectorySeparatorChar + mTempName, true);

                // 印刷情報へアサイン
                if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    // The new path is written to the same slot the name was read from, frame-level
                    // or nested.
                    m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VSpecialAdjFileName[0] = (mPath + System.IO.Path.DirectorySeparatorChar + mTempName);
                }
                else {
                    // Any exception, from a missing list entry or a failed copy, is swallowed.
                    // Anaraiz4302 then carries on with whatever path the reply holds.
                    m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VSpecialAdjFileName[0] = (mPath + System.IO.Path.DirectorySeparatorChar + mTempName);
                }
            } catch (Exception) {
                // 例外は無視
            }
        }
    }
}
