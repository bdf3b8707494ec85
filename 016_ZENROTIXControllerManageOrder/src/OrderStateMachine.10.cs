using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.ManageOrder {

    /// <summary>
    /// オーダー状態を管理するクラス
    /// </summary>
    public partial class OrderStateMachine {
        private void procEVENT_NHF_PLUS_OUTPUT_I_REASON_Media(tOrderData orderData, ManageQueue.EventMessageInpIReason mes, ref List<object> screenEvent,
                                                         uint pieceID, Common.eAcquireItemMedia media
        ) {
            bool isCreateReceipt;
            Common.XMLACC.Order_Info orderInfo;
            m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out  orderInfo);
            if (orderData.acquireTblEndMark == eEndMark.COMPLETION) {
                isCreateReceipt = true;
            } else {
                isCreateReceipt = false;
                if (orderInfo.m_VReOrder_Count.Count > 0 && orderInfo.m_VReOrder_Count[0] == 0) {
                    orderData.orderData.Order_Memory = 1u;
                }
            }
            //フォトブック以外の場合
            if (orderData.orderData.Printtype != 4u) {
                if (media == Common.eAcquireItemMedia.PRM_MEDIA) {
                    //中止を送ります
                    setCancel_I_Xml(orderData);
                    sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1u, 0u),
                                IPC_ID_3402,
                                orderData.orderData.Order_No_Disp);
                }
            }
            //中止の処理を実行
            m_outImageCreate.AbortMedia(orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp);
            changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_MEDIA_TRANS_START, orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.FREE_FROM_SUSPEND_RES);
            for (int pieceCnt = 0; pieceCnt < orderData.acquireTbl.Count; pieceCnt++) {
                orderData.acquireTbl[pieceCnt].AcquireEndMark = eEndMark.COMPLETION;
            }
            orderData.acquireTblEndMark = eEndMark.COMPLETION;
            changeState(2, 0, eOrderState.ACQUIRE_IMAGE_COMPLETION, ref orderData);
            ManageQueue.EventMessageOrderID piceMediaCpmpEvt = new ManageQueue.EventMessageOrderID();
            piceMediaCpmpEvt.MessageID = ManageQueue.EvtMsg.Q_EVENT_PIECE_MEDIA_COMP;
            piceMediaCpmpEvt.Order_ID = orderData.orderData.Order_ID;
            m_Queue.EnqueueEvent(piceMediaCpmpEvt);
            //アルバム印画
            if (orderData.orderData.Printtype == 4u) {
                uint retFrameNo = makeAlbumPrintInfoEnd2(ref orderData);
                if (retFrameNo == 0u) {
                    orderData.orderData.inpIInfo.InpCancel_ReqFrameNo = 0;
                    for (int i = 0; i < orderData.judgeTbl[orderData.judgeTbl.Count - 1].item.Count; ++i) {
                        if (orderData.judgeTbl[orderData.judgeTbl.Count - 1].item[i].Frame_No > orderData.orderData.inpIInfo.InpCancel_ReqFrameNo) {
                            orderData.orderData.inpIInfo.InpCancel_ReqFrameNo = (int)orderData.judgeTbl[orderData.judgeTbl.Count - 1].item[i].Frame_No;
                        }
                    }
                } else {
                    orderData.orderData.inpIInfo.InpCancel_ReqFrameNo = (int)retFrameNo;
                }
                for (int pieceCnt = 0; pieceCnt < orderData.judgeTbl.Count; pieceCnt++) {
                    var v = orderData.judgeTbl[pieceCnt];
                    v.judgeEndMark = eEndMark.COMPLETION;
                    orderData.judgeTbl[pieceCnt] = v;

                    //WD注文情報は無く時
                    //当該工程コマ完了信号受信コマは置き換える
                    if (isCreateReceipt == false &&
                        orderInfo.m_VReOrder_Count.Count > 0 && orderInfo.m_VReOrder_Count[0] == 0 && //PMでない場合
                         orderData.judgeTbl[pieceCnt].Piece_ID == orderData.AlbumLastRecvPieceID) { //当該工程がメディア取得と当該工程コマ完了信号受信の一致する工程
                        orderData.acquireTbl[pieceCnt].Frame_Amount = orderData.AlbumlastRecvFrameNo;
                        List<tOrderDataAcquire_Item> newAcquierItem = new List<tOrderDataAcquire_Item>();
                        for (int frame = 0; frame < orderData.acquireTbl[pieceCnt].Frame_Amount; frame++) {
                            newAcquierItem.Add(orderData.acquireTbl[pieceCnt].item[frame]);
                        }
                        orderData.acquireTbl[pieceCnt].item = newAcquierItem;
                        //当該工程の情報を取得
                        Common.XMLACC.Piece_Info currentPieceInfo = new Common.XMLACC.Piece_Info();
                        string ganPath;
                        m_ManageOrderData.selectPiece_InfoToStruct(orderData.orderData.Order_ID, orderData.acquireTbl[pieceCnt].Piece_ID, out ganPath, ref currentPieceInfo);
                        currentPieceInfo.m_FFrame_Amount = orderData.acquireTbl[pieceCnt].Frame_Amount;
                        m_ManageOrderData.UpdatePiece_Info(orderData.orderData.Order_ID, ganPath, orderData.acquireTbl[pieceCnt].Piece_ID, currentPieceInfo);
                        orderData.orderData.TotalFrameCount = 0;
                        for (int ppCnt = 0; ppCnt < orderData.acquireTbl.Count; ppCnt++) {
                            orderData.orderData.TotalFrameCount += orderData.acquireTbl[ppCnt].Frame_Amount;
                        }
                    }
                }

                orderData.judgeTblEndMark = eEndMark.COMPLETION;

                if (media == Common.eAcquireItemMedia.PRM_MEDIA) {
                    //中止を送ります
                    setCancel_I_Xml(orderData);
                    sendDataToPRM(m_ManageOrderData.Make3402Data(0, "0", 1u, 0u),
                                IPC_ID_3402,
                                orderData.orderData.Order_No_Disp);
                }
                //PDFが読み込まれている時
                if (orderData.m_PrintChData3401[0].m_VIsReadPDF.Count > 0) {
                    List<uint> framAmount = new List<uint>();
                    for (int pieceCnt = 0; pieceCnt < orderData.acquireTbl.Count; pieceCnt++) {
                        if (orderData.acquireTbl[pieceCnt].Piece_ID == orderData.AlbumLastRecvPieceID) {
                            framAmount.Add(orderData.AlbumlastRecvFrameNo);
                        } else {
                            framAmount.Add(orderData.acquireTbl[pieceCnt].Frame_Amount);
                        }
                    }
                    m_outImageCreate.RepInputAbort(orderData.orderData.Order_ID, framAmount);
                }
            } else {
                for (int pieceCnt = 0; pieceCnt < orderData.judgeTbl.Count; pieceCnt++) {
                    var v = orderData.judgeTbl[pieceCnt];
                    v.judgeEndMark = eEndMark.COMPLETION;
                    //最後の工程の場合は、工程Sw=0にで写真造り完了にする
                    if (pieceCnt == (orderData.judgeTbl.Count - 1)) {
                        v.OutIndexSw = 0u;
                    }
                    orderData.judgeTbl[pieceCnt] = v;

                    //WD注文情報は無く時
                    //当該工程コマ完了信号受信コマは置き換える
                    if (isCreateReceipt == false &&
                        orderInfo.m_VReOrder_Count.Count > 0 && orderInfo.m_VReOrder_Count[0] == 0 && //PMでない場合
                         orderData.judgeTbl[pieceCnt].Piece_ID == orderData.NormalRecvPieceID) { //当該工程がメディア取得と当該工程コマ完了信号受信の一致する工程
                        orderData.acquireTbl[pieceCnt].Frame_Amount = orderData.NormalRecvFrameNo;
                        List<tOrderDataAcquire_Item> newAcquierItem = new List<tOrderDataAcquire_Item>();
                        for (int frame = 0; frame < orderData.acquireTbl[pieceCnt].Frame_Amount; frame++) {
                            newAcquierItem.Add(orderData.acquireTbl[pieceCnt].item[frame]);
                        }
                        orderData.acquireTbl[pieceCnt].item = newAcquierItem;
                        //当該工程の情報を取得
                        Common.XMLACC.Piece_Info currentPieceInfo = new Common.XMLACC.Piece_Info();
                        string ganPath;
                        m_ManageOrderData.selectPiece_InfoToStruct(orderData.orderData.Order_ID, orderData.acquireTbl[pieceCnt].Piece_ID, out ganPath, ref currentPieceInfo);
                        currentPieceInfo.m_FFrame_Amount = orderData.acquireTbl[pieceCnt].Frame_Amount;
                        m_ManageOrderData.UpdatePiece_Info(orderData.orderData.Order_ID, ganPath, orderData.acquireTbl[pieceCnt].Piece_ID, currentPieceInfo);
                        orderData.orderData.TotalFrameCount = 0;
                        for (int ppCnt = 0; ppCnt < orderData.acquireTbl.Count; ppCnt++) {
                            orderData.orderData.TotalFrameCount += orderData.acquireTbl[ppCnt].Frame_Amount;
                        }
                    }
                }

                orderData.judgeTblEndMark = eEndMark.COMPLETION;
                ///********焼増し、追加焼き時用の処理(片面/両面でR.40~R.head表の印刷開始)********
                bool firstProcfinish = false;
                if (orderData.orderData.DuplexPrintingInfo.Count > 0 && orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.UNDEFINED) {
                    for (int pieceCnt = orderData.judgeTbl.Count - 1; pieceCnt >= 0; --pieceCnt) {
                        if (orderData.judgeTbl[pieceCnt].item.Count > 0) {
                            for (int itemCnt = orderData.judgeTbl[pieceCnt].item.Count - 1; itemCnt >= 0; --itemCnt) {
                                if ((orderData.judgeTbl[pieceCnt].item[itemCnt].Duplex_Printing_Side != null) && (orderData.judgeTbl[pieceCnt].item[itemCnt].Duplex_Printing_Side.Count > 0)) {
                                    Common.XMLACC.Print_Info currentPrintInfo = new Common.XMLACC.Print_Info();
                                    if (m_ManageOrderData.selectPrintInfoToStruct(orderData.orderData.Order_ID, orderData.judgeTbl[pieceCnt].Piece_ID, orderData.judgeTbl[pieceCnt].item[itemCnt].Judge_No, orderData.judgeTbl[pieceCnt].item[itemCnt].ReplyNum, orderData.judgeTbl[pieceCnt].item[itemCnt].ReplyAllNum, ref currentPrintInfo)) {
                                        AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, orderData.judgeTbl[pieceCnt].Piece_ID, true, currentPrintInfo, true);
                                    }
                                    firstProcfinish = true;
                                    break;
                                }
                            }
                        }
                        if (firstProcfinish) {
                            break;
                        }
                    }
                }
                ///********焼増し、追加焼き時用の処理(片面/両面でR.40~R.head表の印刷開始)********

                //PDFが読み込まれている時
                if (orderData.m_PrintChData3401[0].m_VIsReadPDF.Count > 0) {
                    List<uint> framAmount = new List<uint>();
                    for (int pieceCnt = 0; pieceCnt < orderData.acquireTbl.Count; pieceCnt++) {
                        if (orderData.acquireTbl[pieceCnt].Piece_ID == orderData.NormalRecvPieceID) {
                            framAmount.Add(orderData.NormalRecvFrameNo);
                        } else {
                            framAmount.Add(orderData.acquireTbl[pieceCnt].Frame_Amount);
                        }
                    }
                    m_outImageCreate.RepInputAbort(orderData.orderData.Order_ID, framAmount);
                }
            }


            //ジャッジ完了ステータスに遷移
            changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);

            //変換完了ﾌﾟﾘｾｯﾄのｲﾍﾞﾝﾄを登録
            ManageQueue.EventMessageOrderID judgeOkEvt = new ManageQueue.EventMessageOrderID();
            judgeOkEvt.MessageID = ManageQueue.EvtMsg.Q_EVENT_JUDGE_RESPONSE_ERR_END__COMP_JUDGE;
            judgeOkEvt.Order_ID = orderData.evtData.Order_ID;
            m_Queue.EnqueueEvent(judgeOkEvt);


            changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_JUDGE_COMP, orderData.orderData.Order_ID, orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.FREE_FROM_PRINT_COMP);

            //転送装置起動中で転送確認送信前に処理続行ボタンを押した時の処理
            if (orderData.orderData.OutMediaSw == eOnOff.ON) {
                ManageQueue.EventMessageInpIReason mesOutP = new ManageQueue.EventMessageInpIReason();
                mesOutP.MessageID = ManageQueue.EvtMsg.Q_EVENT_NHF_PLUS_INP_I_PROC;
                mesOutP.Order_ID = orderData.orderData.Order_ID;
                m_Queue.EnqueueEvent(mesOutP);
            }

            ///****変換完了^から次の注文可能なように工程SW=0、OutIndexSw,OutPriceSheetSw=0にする****
            orderData.orderData.OutIndexSw = eOnOff.OFF;
            orderData.orderData.OutMediaSw = eOnOff.OFF;
            orderData.orderData.OutPriceSheetSw = eOnOff.OFF;

            //プリセット条件のPiece_Info.Xmlへ反映
            Common.XMLACC.Piece_Info orgPieceInfo = new Common.XMLACC.Piece_Info();
            string ganPath2;
            if (m_ManageOrderData.selectPiece_InfoToStruct(orderData.orderData.Order_ID, pieceID, out ganPath2, ref orgPieceInfo)) {
                orgPieceInfo.m_VIndex_Info[0].m_FOutIndexSw = 0u;
                m_ManageOrderData.UpdatePiece_Info(orderData.orderData.Order_ID, ganPath2, pieceID, orgPieceInfo);
            }

            ///******フロント停止エラー時に行服番号がずれていたことがあったので******
            Common.XMLACC.PrintCH_Settings prChData = new Common.XMLACC.PrintCH_Settings();
            m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref prChData);
            if (prChData.m_VPricingSheetPrintSetting.Count == 0) {
                prChData.m_VPricingSheetPrintSetting.Add(new ZENROTIX.Controller.Common.XMLACC.PricingSheetPrintSetting());
            } else {
                if ((orderInfo.m_VReOrder_Count.Count > 0 && orderInfo.m_VReOrder_Count[0] == 0) && prChData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == 1u) {
                    orderData.OrgPriceSheetSw.Add(true);
                }
            }
            prChData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = 0u;
            m_ManageOrderData.UpdatePrintCH_Settings(orderData.orderData.Order_ID, prChData);
            orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw = 0u;
            m_ManageOrderData.UpdateOrder_Info(orderData.orderData.Order_ID, orderInfo);
            orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
            orderData.dispData.MEDIA.dispFlag = false;
            orderData.dispData.mediaGroup = Common.eOpeScreenOrderMediaGroup.TAKINGIN_WAIT;

            disp_0x0010(orderData, ref screenEvent, true);
        }

        #region メソッド

        /// <summary>
        /// 処理中断時、注文データ削除処理
        /// ハンガリー:stateJUDGE_EVENT_INP_I_IN_PROCESS_ORDER_DELETE
        /// MEDIA_EVENT_INP_I_IN_PROCESS_ORDER_DELETE
        /// 	JUDGE_EVENT_INP_I_IN_PROCESS_ORDER_DELETE		
        /// </summary>
        /// <param name="orderData"></param>
        private void inpI_InProcessOrderDelete(tOrderData orderData) {
            if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode()) {
                ManageQueue.EventMessageOrderID evt = new ManageQueue.EventMessageOrderID();
                evt.MessageID = ManageQueue.EvtMsg.Q_EVENT_MANAGE_ORDER_PROCESS_DELETE_TO_METHOD;
                evt.Order_ID = orderData.evtData.Order_ID;
                m_Queue.EnqueueEvent(evt);
                return;
            }
            
            if (orderData.orderData.Printtype == 4u) {
                uint pieceId = orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID;
                Common.eAcquireItemMedia mediatype = Common.eAcquireItemMedia.NONE_MEDIA;
                for (int tabelCnt = 0; tabelCnt < orderData.acquireTbl.Count; tabelCnt++) {
                    if (orderData.acquireTbl[tabelCnt].Piece_ID == pieceId) {
                        mediatype = orderData.acquireTbl[tabelCnt].media;
                        break;
                    }
                }
                if (mediatype == Common.eAcquireItemMedia.NONE_MEDIA) {
                    //中止を送る
                    setCancelXml(orderData);
                    sendDataToPRM(
                        m_ManageOrderData.Make3402Data(0,
                                                      "0",
                                                      1u,
                                                      0u),
                        IPC_ID_3402,
                        orderData.orderData.Order_No_Disp
                    );
                }

                if (orderData.orderData.IsPhotoBookCorrectOrder) {
                    ManageQueue.EventMessageOrderID evt = new ManageQueue.EventMessageOrderID();
                    evt.MessageID = ManageQueue.EvtMsg.Q_EVENT_MANAGE_ORDER_PROCESS_DELETE_TO_METHOD;
                    evt.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(evt);
                    return;
                }
                //タオルのフォトブック用　PMが1以上あるかをPrint_Info.Xmlで判定する
                int maxPrintNo = m_ManageOrderData.SelectPrint_Info_MaxPrintNo(orderData.evtData.Order_ID, 1u);
                if (maxPrintNo >= 0) {
                    //１以上の場合はエラーを出す 
                    Common.CtrlCommon.DispErrorAttention(10018u, 0u);
                    orderData.orderData.inpIInfo.IsInpIFlg = true;
                    return;
                }
                //0の場合は行服番号＝０(９９９９のまま)で処理注文削除を行う
                ManageQueue.EventMessageOrderID mes = new ManageQueue.EventMessageOrderID();
                mes.MessageID = ManageQueue.EvtMsg.Q_EVENT_MANAGE_ORDER_PROCESS_DELETE_TO_METHOD;
                mes.Order_ID = orderData.evtData.Order_ID;
                m_Queue.EnqueueEvent(mes);
            } else {
                uint pieceId = orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID;
                Common.eAcquireItemMedia mediatype = Common.eAcquireItemMedia.NONE_MEDIA;
                for (int tabelCnt = 0; tabelCnt < orderData.acquireTbl.Count; tabelCnt++) {
                    if (orderData.acquireTbl[tabelCnt].Piece_ID == pieceId) {
                        mediatype = orderData.acquireTbl[tabelCnt].media;
                        break;
                    }
                }
                if (mediatype == Common.eAcquireItemMedia.NONE_MEDIA) {
                    //中止を送る
                    setCancelXml(orderData);
                    sendDataToPRM(
                        m_ManageOrderData.Make3402Data(0,
                                                      "0",
                                                      1u,
                                                      0u),
                        IPC_ID_3402,
                        orderData.orderData.Order_No_Disp
                    );
                }

                if (orderData.orderData.IsPhotoBookCorrectOrder) {
                    ManageQueue.EventMessageOrderID evt = new ManageQueue.EventMessageOrderID();
                    evt.MessageID = ManageQueue.EvtMsg.Q_EVENT_MANAGE_ORDER_PROCESS_DELETE_TO_METHOD;
                    evt.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(evt);
                    return;
                }

                //当該オーダの行服枚数を取得
                uint nowSheetNum = 0u;
                if (orderData.judgeTbl.Count > 0) {
                    for (int tableCnt = 0; tableCnt < orderData.judgeTbl.Count; tableCnt++) {
                        for (int itemCnt = 0; itemCnt < orderData.judgeTbl[tableCnt].item.Count; itemCnt++) {
                            nowSheetNum += orderData.judgeTbl[tableCnt].item[itemCnt].PrintRept;
                        }
                    }
                }

                if (nowSheetNum > 0) {
                    //1以上の場合はエラーを出す 
                    Common.CtrlCommon.DispErrorAttention(10018u, 0u);
                    orderData.orderData.inpIInfo.IsInpIFlg = true;
                    return;
                }
                //0の場合は行服番号＝０(９９９９のまま)で処理注文削除を行う
                ManageQueue.EventMessageOrderID mes = new ManageQueue.EventMessageOrderID();
                mes.MessageID = ManageQueue.EvtMsg.Q_EVENT_MANAGE_ORDER_PROCESS_DELETE_TO_METHOD;
                mes.Order_ID = orderData.evtData.Order_ID;
                m_Queue.EnqueueEvent(mes);
            }
        }

        #region 指定ピース終了待ち状態のメソッド

        /// <summary>
        /// ジャッジ指定ピース終了状態で、ジャッジ指定ピース終了になったイベントを受けたときに実行するメソッド
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        private void JUDGE_PARAM_PIECE_END_WAITING__EVENT_PRM_COMPLETE_JUDGE(object inEvent, ref tOrderData orderData, ref List<object> screenEvent) {
            #region 962DPEBSF013415 「ID」追加
            //Add Start BUG_962DPEBSF013415 2018-04-06 "IDも作成する"
            if (orderData.orderData.IsFAD) {
                changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_JUDGE_START, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.JUDGE_PROCESSING);
            }
            //Add End BUG_962DPEBSF013415 2018-04-06
            #endregion

            //Add Start FTPEBS2090
            //IPC416のXML詳細を出力
            System.Text.StringBuilder orderId = new System.Text.StringBuilder();
            uint pieceId = (uint)0;
            uint getPieceID = (uint)0;
            uint getReceiptID = (uint)0;
            Anaraiz4305((ManageQueue.TEventIPC)inEvent, ref orderId, ref pieceId);
            //Add Start FTPEBS2090

            //ADD Start VOYAGEALPHA-70
            orderData.OpenJudgeWindow = false;//VOYAGEALPHA-70
            //ADD End VOYAGEALPHA-70

            //Add Start BUG_201809_01_01 2018-07-28 "No Print時セットアップ選択できないことに伴う修正"                       
            if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrint_Kind != 1u) {
                //2018/07/28 ADD START TRD20071
                if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image.Count > 0 &&
                    m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_FUse_Composite == 1u &&
                    m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VTemplete_Info.Count == 0) {
                    ManageQueue.EventMessageOrderID errResEvt = new ManageQueue.EventMessageOrderID();
                    errResEvt.MessageID = ManageQueue.EvtMsg.Q_EVENT_PRM_JUDGE_RESPONSE_ERR_END__SETUP_ERROR;
                    errResEvt.Order_ID = orderData.orderData.Order_ID;
                    m_Queue.EnqueueEvent(errResEvt);
                    Common.CtrlCommon.DispErrorAttention(6932u, 0u);
                }
                //2018/07/28 ADD END TRD20071
                //ピース終了にする
                setJudgePieceEndMark(ref orderData, pieceId);

                //次ピース存在確認
                if (chekcNextJudgePiece(orderData, ref getPieceID, ref getReceiptID)) {
                    //次ピースのジャッジ開始送信
                    if (judgeStartSend(orderId.ToString(),
                                       getPieceID,
                                       getReceiptID,
                                       ref orderData)) {
#if DEBUG
                        System.Diagnostics.Debug.Write(
                            "フロント停止の原因(1):JUDGE_PARAM_PIECE_END_WAITING__EVENT_PRM_COMPLETE_JUDGE:judgeStartSend:"
                             + getPieceID
                             + ":状態をJUDGE_WAIT_RESPONSEに遷移"
                             + System.Environment.NewLine
                            );
#endif
                        orderData.judgeProcessingPieceID = getPieceID;
                        //JUDGE_WAIT_RESPONSE()状態へ遷移
                        changeState(2, 1, eOrderState.JUDGE_WAIT_RESPONSE, ref orderData);
                    } else {
#if DEBUG
                        System.Diagnostics.Debug.Write(
                            "フロント停止の原因(2)JUDGE_PARAM_PIECE_END_WAITING__EVENT_PRM_COMPLETE_JUDGE:judgeStartSend:状態をJUDGE_PARAM_NEXT_PIECE_WAITINGに遷移"
                            + System.Environment.NewLine
                            );
#endif
                        //JUDGE_PARAM_NEXT_PIECE_WAITING状態へ遷移
                        changeState(3, 1, eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING, ref orderData);
                    }
                } else {
#if	DEBUG
				    System.Diagnostics.Debug.WriteLine(
					    "NKCSM::OrderStateMachine::JUDGE_PARAM_NEXT_PIECE_WAITING::EVENT_ACQUIRE_CORRECT_PARAMETERイベント取得。"
					    +	"次のピースは存在しないので、ジャッジ注文完了"
				    );
#endif

                    //ジャッジ注文完了
                    if (checkJudgeOrderEndMark(ref orderData)) {
                        m_OrderLog.LogToMemory((int)eLOG.NORMAL, "[" + orderData.orderData.Order_No_Disp + "]ジャッジ完了");
                        //変換完了ステータスに遷移
                        changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_JUDGE_COMP, orderId.ToString(), orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.FREE_FROM_PRINT_COMP);
                        changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);

                        orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
                        disp_0x0010(orderData, ref screenEvent, true);

                        //アルバム印画
                        if (orderData.orderData.Printtype == 4u) {
                            makeAlbumPrintInfoEnd2(ref orderData);
                        }

                        //2018/07/28 ADD START TRD20071
                        if (orderData.orderData.DuplexPrintingInfo.Count > 0) {
                            if (orderData.orderData.OutPrintSw == eOnOff.ON) {
                                if (orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.UNDEFINED) {
                                    AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID, true, true);
                                }
                            } else if (orderData.orderData.OutIndexSw == eOnOff.ON) {
                                if (orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.UNDEFINED) {
                                    AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID, false, true);
                                }
                            }
                        }
                        //2018/07/28 ADD END TRD20071

                        //変換完了ﾌﾟﾘｾｯﾄのｲﾍﾞﾝﾄを登録
                        ManageQueue.EventMessageOrderID convertEndEvt = new ManageQueue.EventMessageOrderID();
                        convertEndEvt.MessageID = ManageQueue.EvtMsg.Q_EVENT_JUDGE_RESPONSE_ERR_END__COMP_JUDGE;
                        convertEndEvt.Order_ID = orderData.evtData.Order_ID;
                        m_Queue.EnqueueEvent(convertEndEvt);

                    } else {
#if DEBUG
                        System.Diagnostics.Debug.Write(
                            "フロント停止の原因(3)JUDGE_PARAM_PIECE_END_WAITING__EVENT_PRM_COMPLETE_JUDGE:[" + orderData.orderData.Order_No_Disp + "]の終了イベントが全て取得出来ていません"
                            + System.Environment.NewLine
                            );
#endif

                        //JUDGE_PARAM_NEXT_PIECE_WAITING状態へ遷移
                        changeState(3, 1, eOrderState.JUDGE_PARAM_NEXT_PIECE_WAITING, ref orderData);
                    }
                }
            }
        }

        #endregion

        #region 次ピース処理待ち状態のメソッド

        /// <summary>
        /// 次ピース待ち状態で、次ピース送信イベントを受けたときに実行するメソッド
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        private void JUDGE_PARAM_NEXT_PIECE_WAITING__EVENT_ACQUIRE_CORRECT_PARAMETER(object inEvent, ref tOrderData orderData, ref List<object> screenEvent) {
            ManageQueue.EventMessageJudge mes = (ManageQueue.EventMessageJudge)inEvent;
            uint nextPieceID = 0;
            uint nextReceiptID = 0;
            //次ピースある場合

            if (chekcNextJudgePiece(orderData, ref nextPieceID, ref nextReceiptID)) {
                //ジャッジパラメータ送信
                if (judgeStartSend(
                                   mes.Order_ID,
                                   nextPieceID,
                                   nextReceiptID,
                                   ref orderData)) {
#if DEBUG
                    System.Diagnostics.Debug.Write(
                        "フロント停止の原因(4)JUDGE_PARAM_NEXT_PIECE_WAITING__EVENT_ACQUIRE_CORRECT_PARAMETER:judgeStartSend:"
                        + nextPieceID
                        + ":状態をJUDGE_WAIT_RESPONSEに遷移"
                        + System.Environment.NewLine
                        );
#endif
                    orderData.judgeProcessingPieceID = nextPieceID;
                    //JUDGE_WAIT_RESPONSE()状態へ遷移
                    changeState(
                               2,
                               1,
                               eOrderState.JUDGE_WAIT_RESPONSE,
                               ref orderData
                               );
                }
            } else {
                //JUDGE_PARAM_PIECE_END_WAITING__EVENT_PRM_COMPLETE_JUDGE内とかぶるのでメソッドかしてるだけ
                //orderTableStateJudge[ ].judgeEndMarkへの書き込みメソッド
                //ピース終了フラグテーブルに領域確保し更新
                //次工程がない場合にorderTableStateJudge[ ]._eJudgeEndMark, _xPieceEndTableEndMarkをセットする
                setJudgeOrderEndMark(ref orderData);

                //ジャッジ注文完了
                if (checkJudgeOrderEndMark(ref orderData)) {
                    m_OrderLog.LogToMemory((int)eLOG.NORMAL, "[" + orderData.orderData.Order_No_Disp + "]ジャッジ完了");
                    //変換完了ステータスに遷移
                    changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_JUDGE_COMP, mes.Order_ID, orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.FREE_FROM_PRINT_COMP);
                    changeState(2, 1, eOrderState.JUDGE_COMPLETION, ref orderData);

                    orderData.dispData.JUDGE.value = orderData.dispData.JUDGE.maxValue;
                    disp_0x0010(orderData, ref screenEvent, true);

                    //アルバム印画
                    if (orderData.orderData.Printtype == 4u) {
                        makeAlbumPrintInfoEnd2(ref orderData);
                    }

                    //2018/07/28 ADD START TRD20071
                    if (orderData.orderData.DuplexPrintingInfo.Count > 0) {
                        if (orderData.orderData.OutPrintSw == eOnOff.ON) {
                            if (orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.UNDEFINED) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID, true, true);
                            }
                        } else if (orderData.orderData.OutIndexSw == eOnOff.ON) {
                            if (orderData.CurrentDuplexPrintingSide == eDuplexPrintingSide.UNDEFINED) {
                                AddDuplexPrintingSide_Sub1(orderData, eDuplexPrintingSide.BACK_SIDE, orderData.judgeTbl[orderData.judgeTbl.Count - 1].Piece_ID, false, true);
                            }
                        }
                    }
                    //2018/07/28 ADD END TRD20071

                    //変換完了ﾌﾟﾘｾｯﾄのｲﾍﾞﾝﾄを登録
                    ManageQueue.EventMessageOrderID convertEndEvt = new ManageQueue.EventMessageOrderID();
                    convertEndEvt.MessageID = ManageQueue.EvtMsg.Q_EVENT_JUDGE_RESPONSE_ERR_END__COMP_JUDGE;
                    convertEndEvt.Order_ID = orderData.evtData.Order_ID;
                    m_Queue.EnqueueEvent(convertEndEvt);
                }
            }
        }

        #endregion

        #region ジャッジ持ち状態で、コマ処理結果を受けたときに実行するメソッド

        /// <summary>
        ///  NKCSM::OrderStateMachine::stateJUDGE_EVENT_PRM_CORRECT_KOMAに対する重複メソッド添付
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="orderData"></param>
        private void stateJUDGE_EVENT_PRM_CORRECT_KOMA(object inEvent, ref tOrderData orderData, ref List<object> screenEvent, bool deleteFlg) {
            if (ValidIPC4302(orderData)) {
                //アルバム時は常に0
                if (orderData.orderData.Printtype == 4u) {
                    #region 962DPSJPIT015337 取得
                    //Add Start 2018-03-27 BUG_962DPSJPIT015337
                    try {
                        orderData.AlbumlastRecvFrameNo = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        orderData.AlbumLastRecvPieceID = m_data4302.m_FIPC_Body_4302.m_FPiece_ID;
                    } catch (Exception e) {
                        // よくわからないが、ココダイのサイズを0で返してきた場合、ここに来る
                        m_OrderLog.LogToMemory((int)eLOG.DETAIL, e.Message);
                        Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    }
                    //Add End 2018-03-27 BUG_962DPSJPIT015337
                    #endregion
                } else {
                    if (m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_FPrint_Kind != 1u) {
                        orderData.NormalRecvFrameNo = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        if (orderData.NormalRecvFrameNo > 10000u) {
                            //UMトリミングなど実績コマが１０００００の時があった為
                            //値の保護(1を代わりに用いる)
                            orderData.NormalRecvFrameNo = 1;
                        }
                        orderData.NormalRecvPieceID = m_data4302.m_FIPC_Body_4302.m_FPiece_ID;
                    }
                }

                bool firstProcfinish = checkKomaResponseFirst(orderData);//初回の正常終了かどうか判定(voyageα-17)
                //注文情報の中にDuplexPrintingInfoが1つでもあるなら、プリントフラグ、処理面情報を作る
                if (orderData.orderData.DuplexPrintingInfo.Count > 0) {
                    if (orderData.orderData.OutPrintSw == eOnOff.ON) {
                        AddDuplexPrintingSide(orderData, true);
                    } else if (orderData.orderData.OutIndexSw == eOnOff.ON) {
                        AddDuplexPrintingSide(orderData, false);
                    }
                }

                //工程情報保持呼出し
                Anaraiz4302((ManageQueue.TEventIPC)inEvent, ref orderData);

                if (orderData.orderData.TestPrintSw == eOnOff.ON) {//主に無印画とかのテストパターン印画系の時はここへ
                    if (deleteFlg) {//注文削除して処理の続きをしない時
                        orderData.orderData.TestPrintSw = eOnOff.OFF;
                    }
                } else {
                    if (firstProcfinish) {//初回の終了時のみ
                        //出力Swを持っていれば
                        if (orderData.orderData.OutPrintSw == eOnOff.ON || orderData.orderData.OutIndexSw == eOnOff.ON) {
                            if (!orderData.orderData.IsFAD) {
                                changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_JUDGE_START, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.JUDGE_PROCESSING);
                            }
                        }

                        if (orderData.orderData.OutMediaSw == eOnOff.ON) {
                            changeWholeState(ManageQueue.EvtMsg.Q_EVENT_ORDER_MEDIA_TRANS_START, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, ManageQueue.eWholeDataState.MEDIA_TRANS_PROCESSING);
                        }

                        /// VOYAGEⅡα-320 メモリ情報変更ボタンを処理中に押してしまう件対応 →
                        orderData.dispData.IsEnableChangeJudgeMode = false;
                        /// VOYAGEⅡα-320 →

                    }
                    orderData.dispData.JUDGE.value++;
                    disp_0x0010(orderData, ref screenEvent, true);
                }
            }
        }


        /// <summary>
        ///  NKCSM::OrderStateMachine::stateJUDGE_EVENT_PRM_CORRECT_KOMAに対する重複メソッド添付
        ///  ＰＭボタン時の特殊処理
        /// </summary>
        /// <param name="orderData"></param>
        private void stateJUDGE_EVENT_PRM_CORRECT_KOMA(tOrderData orderData) {
            if (ValidIPC4302(orderData)) {
                if (m_data4302.m_FIPC_Body_4302.m_VSaveGuiInfoOnlySW.Count > 0) {
                    if (m_data4302.m_FIPC_Body_4302.m_VSaveGuiInfoOnlySW[0] == 1) {//PM	絞り込みﾀｲﾌﾟ
                        string oderID = m_data4302.m_FIPC_Body_4302.m_FOrder_ID;
                        uint savePieceID = m_data4302.m_FIPC_Body_4302.m_FPiece_ID;
                        uint saveFrameNo = m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;

                        //前の情報を拾ってForm3401.XMLのFrame_InfoGUI情報更新
                        Common.XMLACC.Frame_Info tFrameInfo = new Common.XMLACC.Frame_Info();
                        m_ManageOrderData.selectFrameInfoToStruct(oderID, savePieceID, saveFrameNo, ref tFrameInfo);
                        tFrameInfo.m_VGui_Info.Clear();
                        tFrameInfo.m_VGui_Info.Add(m_data4302.m_FIPC_Body_4302.m_FPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0]);
                        m_ManageOrderData.UpdateFrame_Info(oderID, savePieceID, saveFrameNo, tFrameInfo);

                        for (int acquireNum = 0; acquireNum < orderData.acquireTbl.Count; acquireNum++) {
                            if (orderData.acquireTbl[acquireNum].Piece_ID == savePieceID) {
                                for (int frameCnt = 0; frameCnt < orderData.acquireTbl[acquireNum].item.Count; frameCnt++) {
                                    if (orderData.acquireTbl[acquireNum].item[frameCnt].Frame_No == saveFrameNo) {
                                        string CommandFile = orderData.acquireTbl[acquireNum].item[frameCnt].judgeReqCommandPath;
                                        //③IPC Datafile Read
                                        Common.XMLACC.IPC_3401 m_IPC_Data;
                                        Common.XMLACC.XmlAccess.XMLFile2Struct(CommandFile, out m_IPC_Data);
                                        //④3401再送信 …読み出したxmlファイルのGUI情報を書き換えて,上書き
                                        m_IPC_Data.m_FIPC_Body_3401.m_FFrame_Info = tFrameInfo;
                                        Common.XMLACC.XmlAccess.XMLStruct2File(m_IPC_Data, CommandFile);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
