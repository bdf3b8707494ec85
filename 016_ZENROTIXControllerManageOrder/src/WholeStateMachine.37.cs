/*
 * Prepares an existing order to be processed again as a reorder, in shared queue state, in the
 * order record and in the stored print settings. ReorderChangeOrderState loads the order data and
 * puts every stage back to its first step. It clears the per-stage tables and flags, then takes
 * output switches, judge mode and priority from the reorder settings and derives the due time from
 * the priority type. ReorderMakeWholeState adds the order to the print, print-out-image and
 * media-out-image queues when those outputs are requested, skipping queues that already hold it.
 * The smaller helpers copy paper settings into matching acquire entries, rewrite index and label
 * slot values, decide whether media output can use the JPEG fast path, and swap in CD picking-out
 * parameters while keeping the old ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using System.Xml.Serialization;
using System.Security.Policy;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        #region PrintCH_Settings読込み

        /// <summary>
        /// Finds the paper setting for the order from its print channel settings and stores it on
        /// every acquire-queue entry with the same Order_ID. Because printChData is loaded by ref
        /// inside the method, the caller's instance is only a starting buffer.
        /// </summary>
        private void SetWholeDataPaperSetting(string Order_ID, ref tWholeData wholeData, PrintCH_Settings printChData)
        {
            // The fresh instance is what gets stored if the select fails, so matching entries then
            // receive an empty Paper_Setting rather than keeping their old one.
            Paper_Setting PaperSetting = new Paper_Setting();

            // Both IDs are out values filled by GetUsePaperList and are not used further here;
            // only PaperSetting, passed by ref, is carried forward.
            String UsePaperID;
            String UseRollPaperID;

            // PrintCH_Settings読込み
            if (m_manageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref printChData))
            {
                // 用紙ID追出し
                GetUsePaperList(Order_ID, printChData,
                                               out UsePaperID, out UseRollPaperID, ref PaperSetting, eRegOrderType.NORMAL);
            }

            // 注文情報を検索
            for (int ii = 0; ii < wholeData.acqImage.Count; ii++)
            {
                // The loop does not stop at the first match, so every entry for this order,
                // including duplicates, gets the same Paper_Setting object.
                if (wholeData.acqImage[ii].Order_ID == Order_ID)
                {
                    // 用紙情報をセット
                    wholeData.acqImage[ii].PaperSetting = PaperSetting;
                }
            }
        }

        #endregion

        #region ラベルインデック情報
        /// <summary>
        /// Writes the print channel's output paper type number into the first paper type slot of
        /// the first label of the first media output entry.
        /// </summary>
        private static void SetOrderInfoLabelIndexData(ref Order_Info orderInfoData, PrintCH_Settings printChData)
        {
            // All three levels must be non-empty before indexing [0]. If any list is empty the
            // method does nothing and the order info keeps its current value.
            if (0 < orderInfoData.m_VMediaOut_Info.Count &&
                0 < orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info.Count &&
                0 < orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VPaper_Type_No.Count)
            {
                // Only slot [0] is overwritten; any later label or paper type entries are left as
                // they were.
                orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VPaper_Type_No[0] = printChData.m_FOutput_Media_Setting.m_FPaper_Type_No;
            }
        }
        #endregion

        #region 再注文

        /// <summary>
        /// 再注文受付工程全体状態作成
        /// </summary>
        /// <param name="Order_ID"></param>
        private void ReorderMakeWholeState(String Order_ID, tWholeData wholeData, ref T_REORDER_REGIST RegistSettings)
        {
            #region プリント出力/インデックス出力
            // Print and index output both go through the print and print-out-image queues, so
            // either flag queues the order there. A label flag on its own adds nothing in this
            // method.
            if (RegistSettings.ReorderSettings.bPrint || RegistSettings.ReorderSettings.bIndex)
            {
                // Each of the three queues is checked for an existing entry with this Order_ID, so
                // calling the method again for the same order does not create duplicates.
                bool bExists = false;

                // すでにキューに存在してるか確認
                for (int ii = 0; ii < wholeData.printOutImage.Count; ii++)
                {
                    if (Order_ID == wholeData.printOutImage[ii].Order_ID)
                    {
                        bExists = true;
                        break;
                    }
                }

                // 存在しなかったらキューを追加
                if (false == bExists)
                {
                    // 注文検索
                    var newQueue = new tWholeData_PRINT_OUTIMAGE_ITEM();
                    // New entries start with oldState COMPLETE and state NONE at NORMAL priority,
                    // so the queue sees a finished-then-reset item and not one still in progress.
                    newQueue.Order_ID = Order_ID;
                    newQueue.oldState = eWholeDataState.COMPLETE;
                    newQueue.state = eWholeDataState.NONE;
                    newQueue.priority = eWholeDataPriority.NORMAL;

                    // The entry is added to the list held by wholeData, so the change shows up
                    // wherever the same list instance is shared.
                    wholeData.printOutImage.Add(newQueue);
                }

                // The flag is reused for the second queue and must be cleared, or a hit in
                // printOutImage would wrongly skip adding to print.
                bExists = false;

                // すでにキューに存在してるか確認
                for (int ii = 0; ii < wholeData.print.Count; ii++)
                {
                    if (Order_ID == wholeData.print[ii].Order_ID)
                    {
                        bExists = true;
                        break;
                    }
                }

                // 存在しなかったらキューを追加
                if (false == bExists)
                {
                    // Order data is loaded only when a print entry is actually created, because
                    // its display order number is needed for that entry's title.
                    tOrderData orderData;

                    //タイトルにordr0072などの様に表示される為。を得る
                    OrderDataAcc.LoadOrderData(Order_ID, out orderData);

                    var newQueue = new tWholeData_PRINT_ITEM();
                    newQueue.Order_ID = Order_ID;
                    newQueue.oldState = eWholeDataState.COMPLETE;
                    newQueue.state = eWholeDataState.NONE;
                    newQueue.priority = eWholeDataPriority.NORMAL;
                    // Order_No_Disp is copied once when the entry is created; it is not refreshed
                    // if the order data changes later.
                    newQueue.Order_No_Disp = orderData.dispData.Order_No_Disp;

                    wholeData.print.Add(newQueue);
                }
            }
            #endregion

            #region メディア
            // Media output needs only the media-out-image queue here, with the same duplicate
            // check and initial states as the print queues.
            if (RegistSettings.ReorderSettings.bMedia)
            {
                // すでにキューに存在してるか確認
                bool bExists = false;

                // 注文検索
                for (int ii = 0; ii < wholeData.mediaOutImage.Count; ii++)
                {
                    if (Order_ID == wholeData.mediaOutImage[ii].Order_ID)
                    {
                        bExists = true;
                        break;
                    }
                }

                // 存在しなかったらキューを追加
                if (false == bExists)
                {
                    // Initial values match the print queues: COMPLETE to NONE at NORMAL priority.
                    var newQueue = new tWholeData_MEDIA_OUTIMAGE_ITEM();
                    newQueue.Order_ID = Order_ID;
                    newQueue.oldState = eWholeDataState.COMPLETE;
                    newQueue.state = eWholeDataState.NONE;
                    newQueue.priority = eWholeDataPriority.NORMAL;

                    wholeData.mediaOutImage.Add(newQueue);
                }

            }
            #endregion
        }

        #endregion

        #region インデックス情報を更新

        /// <summary>
        /// 指定したinfoのIndexInfoを更新する。
        /// infoのPiece_InfoのIndexInfoはm_VIndex_InfoのリストのためpieceInfo.m_VIndex_Info[0]で固定
        /// </summary>
        /// <param name="indexID">更新するインデックスID</param>
        /// <param name="indexName">更新するインデックス名</param>
        /// <param name="paperTypeNo">更新する用紙番号</param>
        public void UpdateIndexInfo(ref Piece_Info pieceInfo, uint indexID, string indexName, uint paperTypeNo)
        {
            // Assumes m_VIndex_Info has at least one element; only entry [0] is rewritten. Each of
            // the three lists is cleared and then given exactly one value, so afterwards they each
            // hold one item, for example ID 3, its name and paper type 12.
            pieceInfo.m_VIndex_Info[0].m_VIndex_ID.Clear();
            pieceInfo.m_VIndex_Info[0].m_VIndex_Name.Clear();
            pieceInfo.m_VIndex_Info[0].m_VPaper_Type_No.Clear();
            pieceInfo.m_VIndex_Info[0].m_VIndex_ID.Add(indexID);
            pieceInfo.m_VIndex_Info[0].m_VIndex_Name.Add(indexName);
            pieceInfo.m_VIndex_Info[0].m_VPaper_Type_No.Add(paperTypeNo);
        }
        #endregion

        #region 再注文処理

        /// <summary>
        /// メディア出力を高速化するかを判定する
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool CheckMediaSpeedUp(tOrderData orderData, String File_Path)
        {
            // The fast path is taken only when the register kind is 4, input images are in use and
            // the file looks like a JPEG; every other combination returns false.
            if (4 == orderData.orderData.Order_Register_Kind)
            {
                // STATE_ON.Num is the "on" value for UseInputImage; any other value falls back to
                // the usual one-set mode.
                if (STATE_ON.Num == orderData.orderData.UseInputImage)
                {
                    // 入力画像登録時は、入力画像ファイルがjpegか判定
                    if (CheckJpeg(File_Path))
                    {
                        // 使う
                        return true;
                    }
                    else
                    {
                        // A non-JPEG input file, for example a .tif, disables the speed-up even
                        // when the register kind and input-image flag match.
                        return false;
                    }
                }
                else
                {
                    // 入力画像を使わない場合は従来通り1セットモード
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decides JPEG only from the file name's extension; the file content is never opened.
        /// </summary>
        private bool CheckJpeg(String fileName)
        {
            bool bReturn = false;

            // Path.GetExtension returns the extension with its leading dot, and ToUpper makes the
            // match case-insensitive. "photo.Jpg" becomes ".JPG" and matches, while a name with no
            // extension gives an empty string and stays false.
            switch (Path.GetExtension(fileName).ToUpper())
            {
                case ".JPEG":
                case ".JPG":
                case ".JPE":
                case ".JFIF":
                    {
                        // The four extensions share this one case body by falling through the
                        // stacked labels.
                        bReturn = true;
                        break;
                    }
            }

            // Anything not listed, such as ".PNG", leaves the initial false.
            return bReturn;
        }

        /// <summary>
        /// 再注文処理において、注文データの状態を変化させる
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="RegistSettings"></param>
        private void ReorderChangeOrderState(string Order_ID, out tOrderData orderData, ref tWholeData wholeData, T_REORDER_REGIST RegistSettings, Order_Info orderInfoData)
        {
            // 注文データ読み込み
            OrderDataAcc.LoadOrderData(Order_ID, out orderData);

            #region 出力系以外の工程状態
            // 出力系以外の工程は最初のステップからやり直す
            int nIndex;
            // All six state arrays are walked with state00's length, so they are assumed to be at
            // least that long; every slot is cleared to NONE first.
            for (nIndex = 0; nIndex < orderData.state00.Length; nIndex++)
            {
                orderData.state00[nIndex] = eOrderState.NONE;
                orderData.state01[nIndex] = eOrderState.NONE;
                orderData.state02[nIndex] = eOrderState.NONE;
                orderData.state03[nIndex] = eOrderState.NONE;
                orderData.state04[nIndex] = eOrderState.NONE;
                orderData.state05[nIndex] = eOrderState.NONE;
            }
            // The first six slots are rebuilt in a fixed order: overall PROCESSING, then acquire,
            // judge, print, media, print-out-image and media-out-image, each at its starting
            // sub-state. The order only moves forward once the acquire step starts again.
            orderData.state00[0] = eOrderState.PROCESSING;
            orderData.state01[0] = eOrderState.ACQUIRE_IMAGE;
            orderData.state02[0] = eOrderState.ACQUIRE_IMAGE_START;
            orderData.state01[1] = eOrderState.JUDGE;
            orderData.state02[1] = eOrderState.JUDGE_UNPROCESSING;
            orderData.state01[2] = eOrderState.PRINT;
            orderData.state02[2] = eOrderState.PRINT_UNPRINT;
            orderData.state01[3] = eOrderState.MEDIA;
            orderData.state02[3] = eOrderState.MEDIA_UNWRITING;
            orderData.state01[4] = eOrderState.PRINT_OUTIMAGE;
            orderData.state02[4] = eOrderState.PRINT_OUTIMAGE_UNMAKE;
            orderData.state01[5] = eOrderState.MEDIA_OUTIMAGE;
            orderData.state02[5] = eOrderState.MEDIA_OUTIMAGE_UNMAKE;
            #endregion

            #region 出力系工程
            // 取り込みリストの状態をリセット
            int aIndex;
            int pIndex;
            // Every acquired item is set back to CALCULATING and marked as a reorder, so all
            // pieces are computed again instead of reusing earlier results.
            for (aIndex = 0; aIndex < orderData.acquireTbl.Count; aIndex++)
            {
                for (pIndex = 0; pIndex < orderData.acquireTbl[aIndex].item.Count; pIndex++)
                {
                    orderData.acquireTbl[aIndex].item[pIndex].state = eAcquireItemState.CALCULATING;
                    orderData.acquireTbl[aIndex].item[pIndex].orderType = eOrderDataJudge_OrderType.REORDER; // 2011/09/22 適当

                    // GB向け対策　プレーンフラグは落とす
                    orderData.acquireTbl[aIndex].item[pIndex].PrintImageDeletePossibleFlg = false;
                    // The image delete flags are dropped so that images from the earlier run are
                    // neither counted as deletable nor as already deleted during the new run.
                    orderData.acquireTbl[aIndex].item[pIndex].MediaImageDeletePossibleFlg = false;
                    orderData.acquireTbl[aIndex].item[pIndex].AlredyImageDeleteFlg = false;
                }
            }

            // 判定リスト
            orderData.judgeTbl.Clear();

            // プリントリスト
            orderData.printTbl.Clear();

            // プリント出力リスト
            orderData.printOutImageTbl.Clear();

            // メディアリスト
            orderData.mediaTbl.Clear();

            // メディアリスト
            orderData.mediaOutImageTbl.Clear();

            //インデックスが空になってると、印刷しないのにインデックス印刷を始める事になるので消去して初期化（プリント印刷、メディア出力はしない可能性も有る）
            orderData.indexState.Clear();

            // 2009/05/19 フィルム入り待ち状態をクリア
            orderData.FilmImageWait.Clear();

            // Price print and index state from the previous run are cleared together with the
            // stage tables, so no output stage resumes with old entries.
            orderData.PricePrint.Clear();

            orderData.BetaIndexData.Clear();

            // フラグ関係をリセット
            orderData.judgeTblEndMark = eEndMark.PROCESSING;
            // Every table end mark goes back to PROCESSING, so no stage is seen as finished before
            // it runs again.
            orderData.printTblEndMark = eEndMark.PROCESSING;
            orderData.printOutImageTblEndMark = eEndMark.PROCESSING;
            orderData.mediaTblEndMark = eEndMark.PROCESSING;
            orderData.mediaOutImageTblEndMark = eEndMark.PROCESSING;
            orderData.mediaCompleteResult = eEndMark.PROCESSING;
            orderData.priceTblEndMark = eEndMark.PROCESSING;
            #endregion

            #region オプションチェック
            // Print channel settings are read again from the database so that the duplex and price
            // sheet options below reflect what is stored now.
            PrintCH_Settings printChData = new PrintCH_Settings();
            // PrintCH_Settings読込み
            m_manageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID,
                                                                         ref printChData);
            //制限付き再注文の対応で両面印刷をtOrderDataに退避するのでオプションチェックで取り除いた後の再注文に対応する
            if (orderData.orderData.DuplexPrintingInfo != null && 0 < orderData.orderData.DuplexPrintingInfo.Count)
            {
                // Old duplex info is always cleared first; it is added back only if the stored
                // option still asks for duplex printing, so an option removed since the last run
                // does not carry over.
                orderData.orderData.DuplexPrintingInfo.Clear();
            }

            // Duplex is on only when the first option setting holds exactly 1 in
            // m_FDuplex_Printing. Its sorting value becomes the new duplex entry.
            if ((0 < printChData.m_VOption_Setting.Count) && (1 == printChData.m_VOption_Setting[0].m_FDuplex_Printing))
            {
                orderData.orderData.DuplexPrintingInfo.Add(new CDuplexPrintingInfo(printChData.m_VOption_Setting[0].m_FSorting));
            }
            //ここまで

            if (0 < orderData.OrgPriceSheetSw.Count)
            {
                // もともと価格情報印刷機能があったので、場合もあるので、なかったら追加
                if (printChData.m_VPricingSheetPrintSetting.Count == 0)
                {
                    // Creates the pricing sheet entry when the stored settings have none, so index
                    // [0] below is valid.
                    PricingSheetPrintSetting pricingSheetPrintSetting = new PricingSheetPrintSetting();
                    printChData.m_VPricingSheetPrintSetting.Add(pricingSheetPrintSetting);
                }

                // The price sheet switch is turned on in the stored settings and written back, so
                // the original price sheet request survives into the reorder.
                printChData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = STATE_ON.Num;

                m_manageOrderData.UpdatePrintCH_Settings(orderData.orderData.Order_ID, printChData);
            }

            // The order-level price sheet switch and state are reset whether or not the stored
            // setting was turned on above.
            orderData.orderData.OutPriceSheetSw = eOnOff.NONE;
            orderData.PriceSheetState = ePriceState.NONE;

            // pass+Komma印刷OFF
            orderData.orderData.ePassKomaPrint = eAllPath.NORMAL;

            // オプション登録
            orderData.orderData.Order_Operation = 0;

            // The counters for received output-complete jobs and the piece being judged start from
            // zero for the new run.
            orderData.iEventOutputCompleteJobReceiveCount = 0;
            orderData.judgeProcessingPieceID = 0;

            //キャンセル注文の場合、抜けている。
            //どこかに残してないと判定の工程をエミュがつねにするため　つねに4487対応
            orderData.IsCancel = false;
            #endregion

            #region 取込み情報
            // 最終入力PIECE_ID
            orderData.AlbumLastRecvPieceID = 0;

            // 最終入力フレーム番号
            orderData.AlbumlastRecvFrameNo = 0;

            // 右カルパ対応
            orderData.NormalRecvFrameNo = 0;
            // Last received frame and piece IDs are zeroed, so incoming data is tracked from the
            // start again.
            orderData.NormalRecvPieceID = 0;

            orderData.listOrderIDs.Clear();

            orderData.strLabelIndexPrinterIpAdress = null;

            orderData.strOrderID = string.Empty;

            orderData.m_IndexPrintNum.Clear();

            orderData.m_ConfigXmlData3401.Clear();

            orderData.m_PrintChData3401.Clear();

            orderData.orderData.inpIInfo.IsInpIFlg = false;
            orderData.orderData.inpIInfo.IsInpRcvIFlg = false;

            // -1 marks the piece ID range as not yet known, and the count is 0 to match.
            orderData.orderData.PieceIDStart = -1;
            orderData.orderData.PieceIDEnd = -1;
            orderData.orderData.PieceIDCount = 0;

            orderData.orderData.diskManagement.IsErrOrder = false;

            orderData.orderData.diskManagement.IsDelete = false;
            // New instances replace the disk message list and the printer change data, so nothing
            // from the previous run stays reachable through them.
            orderData.orderData.diskManagement.AcquireMesInfo = new List<object>();

            orderData.orderData.changePrinterManagement = new CChangePrinterManagement();

            orderData.TestPrintNum = 0;
            

            // Only photo book correction orders have their saved pass frame reset here. For other
            // orders the value is left as loaded.
            if (orderData.orderData.IsPhotoBookCorrectOrder)
            {
                orderData.orderData.SavePassFrame = 0;
            }

            orderData.donePsDisp4MOut = false;

            orderData.judgeOrderFixSendFlg = false;	// 20150316 v13.5_G10内動作安定化対応_RedMine#3689 判定注文フィックス送信フラグ
            #endregion
            #region [to]変更通知の受信状態

            // 0から1に変更(WF5可変対応)
            for (int ii = 0; ii < wholeData.acqImage.Count; ii++)
            {
                // If the order is already in the acquire queue at HIGH priority, priority type 2
                // is set. The reorder settings branch further down can still overwrite it when
                // enabled.
                if (wholeData.acqImage[ii].Order_ID == Order_ID && wholeData.acqImage[ii].priority == eWholeDataPriority.HIGH)
                {
                    orderData.orderData.OcPriorityType = 2;
                    break;
                }
            }
            #endregion

            #region 表示注文情報をリセット
            // Counters, status, icons and flags shown on the operation screen are reset so the
            // order looks like a fresh one.
            orderData.dispData.JUDGE.value = 0;
            orderData.dispData.PRINT.value = 0;
            orderData.dispData.MEDIA.value = 0;
            orderData.dispData.RESERVE.dispFlag = false;
            orderData.dispData.printOrder = 0;

            orderData.dispData.count = 0;
            orderData.dispData.countAll = 0;
            orderData.dispData.paper.Clear();
            orderData.dispData.Output.Clear();

            orderData.dispData.status_Disp = eOpeScreenOrderStatus.NONE;
            orderData.dispData.status_Proc = eOpeScreenOrderStatus.NONE;

            orderData.dispData.finishTime = eOpeScreenOrderFinishTime.ISFIRST;
            // The high-priority control is reset to its unclickable state, and it is locked again
            // further down for FAD orders.
            orderData.dispData.eIsHghPrrtyEnbld = eIsHighPriorityEnabled.BUT_IT_IS_UNCLICKABLE;
            orderData.dispData.isLockIcon = eIsPrintLockEnabled.OFF;

            orderData.dispData.mediaGroupSelected = false;
            orderData.dispData.attnFlag = 0;
            orderData.dispData.errFlag = 0;
            orderData.dispData.HighPriorityReason = false;
            orderData.dispData.isPriceIcon = eIsPriceSheetEnabled.OFF;
            orderData.dispData.HighPriorityDisableFlg = false;

            // The all-pass state for media output is OFF rather than NONE at the start of a
            // reorder.
            orderData.eOON_MediaOutIsAllPass = eOnOffNone.OFF;

            orderData.orderData.LabelIndexPrintedNum = 0;
            orderData.LabelIndexItems.Clear();

            // Print completion goes back to PROCESSING, matching the table end marks cleared
            // above.
            orderData.printCompleteResult = eEndMark.PROCESSING;
            orderData.dispData.OrderProcessing = false;

            //フラグを切る
            orderData.dispData.IsEnableChangeJudgeMode = false;
            //モードを定義
            orderData.dispData.JudgeMode = RegistSettings.ReorderSettings.JudgeMode;

            // ネットワーク印刷情報クリア
            orderData.dispData.ipAddress.Clear();
            orderData.dispData.m_printState = ZENROTIX.Controller.Common.OpeScreenOrder_Item.ePrintState.NONE;

            orderData.dispData.OutputMediaNum = 0;
            #endregion

            #region NHFplusの工程状態をリセット
            // The NHFplus stage state is set to complete, and the all-pass dialog is allowed to
            // show again.
            orderData.IsNhfPlusCompleteOrder = true;                            // 工程状態が完了しているかどうか

            orderData.orderData.AlreadySaveCompositeImageAllPassDialog = false; // 全これアラートダイアログを表示したかどうか
            #endregion

            #region[to] 0011163の対応
            bool bPCP = false;
            // PCP counts as enabled only when the config list exists, is non-empty and its first
            // entry's switch equals STATE_ON.Num.
            if (null != CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus
                && 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count
                && STATE_ON.Num == CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW)
            {
                bPCP = true;
            }

            // The three branches are exclusive and checked in this order: PCP, then photo book
            // correction, then reorder settings. With PCP on, the reorder output switches and
            // priority are not applied.
            if (bPCP)
            {
                // Every non-TG acquire entry gets DP when the WG DVD display flag is set, and PP
                // otherwise. The judge column is hidden only for DP.
                bool bWG50 = orderData.dispData.IsWGDVDOrder;

                for (int kk = 0; kk < orderData.acquireTbl.Count; kk++)
                {
                    //判定では無い場合
                    if (eAcquireItemJudgeMode.TG != orderData.acquireTbl[kk].JudgeMode)
                    {
                        if (bWG50)
                        {
                            orderData.acquireTbl[kk].JudgeMode = eAcquireItemJudgeMode.DP;
                        }
                        else
                        {
                            orderData.acquireTbl[kk].JudgeMode = eAcquireItemJudgeMode.PP;
                        }
                    }
                }
                if (bWG50)
                {
                    orderData.dispData.JUDGE.dispFlag = false;
                }
                else
                {
                    orderData.dispData.JUDGE.dispFlag = true;
                }

            }
            else if (orderData.orderData.IsPhotoBookCorrectOrder)
            {
                // Photo book correction orders force PP on every entry, TG ones included, and
                // always show the judge column.
                for (int kk = 0; kk < orderData.acquireTbl.Count; kk++)
                {
                    //判定モードを強制的にPPにする。
                    orderData.acquireTbl[kk].JudgeMode = eAcquireItemJudgeMode.PP;
                }

                orderData.dispData.JUDGE.dispFlag = true;
                orderData.dispData.JudgeMode = eAcquireItemJudgeMode.PP;
            }
            else if (RegistSettings.bSettingsEnable)
            {
                #region 再注文の設定を利用
                // 再注文データ
                if (0 == orderData.dispData.ReorderSettings.Count)
                {
                    // The settings lists keep a single element. An empty list first gets a
                    // placeholder so index [0] can be overwritten with the incoming settings.
                    orderData.dispData.ReorderSettings.Add(new T_REORDER_REGIST_SETTINGS());
                }
                orderData.dispData.ReorderSettings[0] = RegistSettings.ReorderSettings;

                // 初注文データ
                if (0 == orderData.dispData.FirstOrderSettings.Count)
                {
                    orderData.dispData.FirstOrderSettings.Add(new T_REORDER_FIRST_ORDER_SETTINGS());
                }
                orderData.dispData.FirstOrderSettings[0] = RegistSettings.FirstOrderSettings;

                #region プリント出力
                // プリント出力
                if (RegistSettings.ReorderSettings.bPrint)
                {
                    // Print, index and media switches follow the reorder flags directly, ON when
                    // the flag is true and OFF otherwise.
                    orderData.orderData.OutPrintSw = eOnOff.ON;
                }
                else
                {
                    orderData.orderData.OutPrintSw = eOnOff.OFF;
                }
                #endregion

                #region インデックス出力
                // インデックス出力
                if (RegistSettings.ReorderSettings.bIndex)
                {
                    orderData.orderData.OutIndexSw = eOnOff.ON;
                }
                else
                {
                    orderData.orderData.OutIndexSw = eOnOff.OFF;
                }
                #endregion
                #region ラベルインデックス出力
                // ラベルインデックス出力
                if (RegistSettings.ReorderSettings.bIndex || RegistSettings.ReorderSettings.bLabel)
                {
                    // The index icon is shown when either index or label output is requested.
                    // Otherwise it is set to DONT_TOUCH.
                    orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.DISPLAY;

                }
                else
                {
                    orderData.dispData.isIndexIcon = eIsIndexPrintEnabled.DONT_TOUCH;

                }
                #endregion

                #region プリントフラグ
                // プリントフラグ
                if (RegistSettings.ReorderSettings.bPrint || RegistSettings.ReorderSettings.bIndex || RegistSettings.ReorderSettings.bLabel)
                {
                    // The print column is shown if any of print, index or label is requested.
                    orderData.dispData.PRINT.dispFlag = true;
                }
                else
                {
                    orderData.dispData.PRINT.dispFlag = false;
                }
                #endregion

                #region メディア出力
                // メディア出力
                if (RegistSettings.ReorderSettings.bMedia)
                {
                    // With media on, the repeat count and the launch flag come from the reorder
                    // settings. The launch flag also selects the media group, 1 for NOMALLY and 0
                    // for NOT_NOMALLY.
                    orderData.orderData.OutMediaSw = eOnOff.ON;
                    orderData.dispData.MEDIA.dispFlag = true;
                    orderData.orderData.OutMediaRept = RegistSettings.ReorderSettings.nMediaRept;
                    if (RegistSettings.ReorderSettings.bMediaLaunch)
                    {
                        orderData.orderData.OutMediaLaunch = 1;
                        orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.NOMALLY;
                    }
                    else
                    {
                        orderData.orderData.OutMediaLaunch = 0;
                        orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.NOT_NOMALLY;
                    }
                }
                else
                {
                    orderData.orderData.OutMediaSw = eOnOff.OFF;
                    orderData.dispData.MEDIA.dispFlag = false;
                    // With media off the repeat count and launch value are left as loaded, and
                    // only the group is reset to NOMALLY.
                    orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.NOMALLY;
                }
                #endregion

                #region EZ i-Lab printing用 制御 (EZ lab mediaは. )
                // In EZ Lab mode the switches just set are turned into EZ Lab switches. The print
                // and media columns are then worked out again from the final switch values.
                if (RunningMode.IsEZLabMode())
                {
                    // When the controller does media, EzLabOutMediaSW is 0 and EzLabOutPrintSW
                    // follows OutPrintSw. Both are computed before the forced print ON below, so a
                    // media-only order keeps EzLabOutPrintSW 0.
                    if (CCommonConfigXml.IsControllerMediaMode())
                    {
                        // EZ Lab media mode + Controllerがメディアの時の格納処理

                        // EZ lab media(EzLabOutMediaSW) 
                        orderData.orderData.EzLabOutMediaSW = 0;

                        // EZ lab print
                        orderData.orderData.EzLabOutPrintSW = (uint)(orderData.orderData.OutPrintSw == eOnOff.ON ? 1 : 0);

                        // A media-only order, with print and index OFF, gets OutPrintSw ON so that
                        // it can finish normally, as the comment below explains.
                        if (orderData.orderData.OutMediaSw == eOnOff.ON && orderData.orderData.OutPrintSw == eOnOff.OFF
                            && orderData.orderData.OutIndexSw == eOnOff.OFF
                            )
                        {
                            //元々印刷が入ってない場合、通常EZI LabはMixするので、本来印刷は出さないが、
                            //media only注文の場合、正常終了させないと始末するディレクトリ変わって
                            //印刷注文受信したように見えてしまうので、ここで印刷を入れる
                            orderData.orderData.OutPrintSw = eOnOff.ON;
                        }
                    }
                    else
                    {
                        // EZ Lab Media Mode + Controllerがメディアでない時の格納処理

                        // EZ lab media(EzLabOutMediaSW) 
                        orderData.orderData.EzLabOutMediaSW = (uint)(orderData.orderData.OutMediaSw == eOnOff.ON ? 1 : 0);

                        // メディアはi-Lab エンジン側で行われるのでControllerメディアをOFF
                        orderData.orderData.OutMediaSw = eOnOff.OFF;

                        // EZ lab print
                        orderData.orderData.EzLabOutPrintSW = (uint)(orderData.orderData.OutPrintSw == eOnOff.ON ? 1 : 0);

                        // Without controller media, media ON gives EzLabOutMediaSW 1 and
                        // OutMediaSw OFF. A media-only order then gets OutPrintSw ON, so it ends
                        // with the print column shown and the media column hidden.
                        if (orderData.orderData.EzLabOutMediaSW == 1 && orderData.orderData.OutPrintSw == eOnOff.OFF
                            && orderData.orderData.OutIndexSw == eOnOff.OFF)
                        {
                            //元々印刷が入ってない場合、通常EZI LabはMixするので、本来印刷は出さないが、
                            //media only注文の場合、正常終了させないと始末するディレクトリ変わって
                            //印刷注文受信したように見えてしまうので、ここで印刷を入れる
                            orderData.orderData.OutPrintSw = eOnOff.ON;
                        }
                    }

                    // Picking-out settings override both cases above and turn print OFF, even when
                    // the media-only rule has just turned it on.
                    if (0 < orderData.dispData.ReorderSettings.Count &&
                        null != orderData.dispData.ReorderSettings[0].m_pickingOutSettings)
                    {
                        //抜き取り出力設定の場合は印刷を出力しない
                        orderData.orderData.OutPrintSw = eOnOff.OFF;
                    }

                    // プリントフラグ EZ Lab
                    if (eOnOff.ON == orderData.orderData.OutPrintSw
                        || eOnOff.ON == orderData.orderData.OutIndexSw)
                    {
                        orderData.dispData.PRINT.dispFlag = true;
                    }
                    else
                    {
                        orderData.dispData.PRINT.dispFlag = false;
                    }

                    // メディアフラグ EZ Lab
                    if (eOnOff.ON == orderData.orderData.OutMediaSw)
                    {
                        orderData.dispData.MEDIA.dispFlag = true;
                    }
                    else
                    {
                        orderData.dispData.MEDIA.dispFlag = false;
                    }
                }
                #endregion

                // 処理対象の取込パーツを更新
                // 変更できないDVD
                for (int ii = 0; ii < orderData.acquireTbl.Count; ii++)
                {
                    // TG entries keep their judge mode; every other acquire entry takes the judge
                    // mode chosen in the reorder settings.
                    if (eAcquireItemJudgeMode.TG != orderData.acquireTbl[ii].JudgeMode)
                    {
                        orderData.acquireTbl[ii].JudgeMode = RegistSettings.ReorderSettings.JudgeMode;
                    }
                }

                // DP hides the judge column; every other mode shows it.
                if (eAcquireItemJudgeMode.DP == RegistSettings.ReorderSettings.JudgeMode)
                {
                    orderData.dispData.JUDGE.dispFlag = false;
                }
                else
                {
                    orderData.dispData.JUDGE.dispFlag = true;
                }

                #region 優先度
                // 優先度
                switch (RegistSettings.ReorderSettings.Priority)
                {
                    // Each reorder priority sets the priority type together with the matching
                    // queue and screen priorities. An unlisted value leaves all three as they
                    // were, including a type 2 set from the acquire queue.
                    case eReorderPriority.NORMAL:
                        {
                            orderData.orderData.OcPriorityType = 0;
                            orderData.orderData.priority = eWholeDataPriority.NORMAL;
                            orderData.dispData.priority = eOpeScreenOrderPriority.NORMAL;
                            break;
                        }
                    case eReorderPriority.IMMEDIATELY:
                        {
                            orderData.orderData.OcPriorityType = 2;
                            orderData.orderData.priority = eWholeDataPriority.HIGH;
                            orderData.dispData.priority = eOpeScreenOrderPriority.HIGH;
                            break;
                        }
                    case eReorderPriority.SLOW:
                        {
                            orderData.orderData.OcPriorityType = 3;
                            orderData.orderData.priority = eWholeDataPriority.LOW;
                            orderData.dispData.priority = eOpeScreenOrderPriority.LOW;
                            break;
                        }
                    case eReorderPriority.REJECT:
                        {
                            orderData.orderData.OcPriorityType = 4;
                            orderData.orderData.priority = eWholeDataPriority.NONE;
                            orderData.dispData.priority = eOpeScreenOrderPriority.NONE;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                #endregion
                #endregion
            }
            #endregion

            #region 処理優先度
            // 納品予定時刻
            switch (orderData.orderData.OcPriorityType)
            {
                // Priority and due time are derived again from the type. Type 2, for example,
                // gives HIGH with a due time of now plus m_FImmediately_Finish minutes, and type 1
                // is reached only from the loaded value.
                case 0:
                    {
                        orderData.orderData.priority = eWholeDataPriority.NORMAL;
                        orderData.orderData.scheduleTime = DateTime.Now.AddMinutes((double)CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FNormal_Finish);
                        break;
                    }
                case 1:
                    {
                        orderData.orderData.priority = eWholeDataPriority.MIDDLE;
                        orderData.orderData.scheduleTime = DateTime.Now.AddMinutes((double)CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSpecial_express_Finish);
                        break;
                    }
                case 2:
                    {
                        orderData.orderData.priority = eWholeDataPriority.HIGH;
                        orderData.orderData.scheduleTime = DateTime.Now.AddMinutes((double)CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImmediately_Finish);
                        break;
                    }
                case 3:
                    {
                        orderData.orderData.priority = eWholeDataPriority.LOW;
                        orderData.orderData.scheduleTime = DateTime.Now.AddMinutes((double)CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSlow_Finsh);
                        break;
                    }
                case 4:
                    {
                        orderData.orderData.priority = eWholeDataPriority.NONE;
                        // Type 4 has no configured minutes; its due time is fixed at one day from
                        // now. A type outside 0 to 4 keeps the loaded priority and due time.
                        orderData.orderData.scheduleTime = DateTime.Now.AddDays(1);
                        break;
                    }
            }
            #endregion
            // nowTime is read separately from the DateTime.Now used for scheduleTime, so the two
            // can differ slightly.
            orderData.orderData.nowTime = DateTime.Now;

            #region 注文キューマネージャの情報修正
            // Only the first acquire-queue entry for the order gets the new due time, because the
            // loop breaks after it.
            for (int nIndex2 = 0; nIndex2 < wholeData.acqImage.Count; nIndex2++)
            {
                if (wholeData.acqImage[nIndex2].Order_ID == Order_ID)
                {
                    wholeData.acqImage[nIndex2].scheduleTime = orderData.orderData.scheduleTime;
                    break;
                }
            }
            #endregion
            // The screen due time is copied after the queue update, so screen, queue and order all
            // share the derived value.
            orderData.dispData.scheduleTime = orderData.orderData.scheduleTime;

            #region メディア連続出力用
            orderData.orderData.OutCTMediaSW = false;
            // Continuous media output is enabled only when media output is on and the first
            // requested repeat count equals the first done count. For example 2 requested and 2
            // done gives true, while 2 and 1 gives false.
            if (0 < orderInfoData.m_VMediaOut_Info.Count &&
                    STATE_ON.Num == orderInfoData.m_VMediaOut_Info[0].m_FOutMediaSw &&
                        0 < orderInfoData.m_VMediaOut_Info[0].m_VOutMediaRept.Count &&
                        0 < orderInfoData.m_VMediaOut_Info[0].m_VOutMediaReptDone.Count &&
                     orderInfoData.m_VMediaOut_Info[0].m_VOutMediaRept[0] == orderInfoData.m_VMediaOut_Info[0].m_VOutMediaReptDone[0])
            {
                orderData.orderData.OutCTMediaSW = true;
            }
            #endregion
            #region ラベルインデック印刷数とジョブ希望枚数

            // Requested and completed label index counts both start from zero for the new run.
            orderData.LabelIndexInfo.ReqLabenIndexNum = 0;
            orderData.LabelIndexInfo.CompleteLabenIndexNum = 0;

            #endregion
            #region CD抜き取り出力情報
            // When picking-out settings are given, the order's media parameters are swapped for
            // them. IsCancel is then set true, after the false set earlier in this method, so this
            // later value is the one kept.
            if (null != RegistSettings.ReorderSettings.m_pickingOutSettings)
            {
                SetPickingOutSettings(ref orderData.orderData, RegistSettings.ReorderSettings.m_pickingOutSettings);
                orderData.IsCancel = true;
            }
            #endregion
            #region 表示情報
            // The finish-time state restarts at FIRST and the estimate is set to DateTime.MinValue
            // until a new one is calculated.
            orderData.dispData.finishTimeState = eFinishTimeState.FIRST;
            orderData.dispData.estimatedTime = DateTime.MinValue;
            #endregion
            // IsUpdateOrder is set so the changes made here are treated as an updated order.
            orderData.orderData.IsUpdateOrder = true;


            #region [to]2013/12/05 計算アプリで使う固定ロットメディア出力数、フォトブック登録から戻る対応、ExIT画像の保存、プリント／メディア完了時の入力データ削除
            // Fixed-lot media count, development-complete flag, media count and media error are
            // reset, and the media stage is marked finished on screen.
            orderData.orderData.FixedMediaOutNum = 0;
            orderData.orderData.IsDevelopmentComp = false;
            orderData.orderData.MediaOutNum = 0;
            orderData.orderData.IsMediaError = false;
            orderData.dispData.m_bMediaFinished = true;	// NHFplus RMRH-1372 対応
            #endregion

            // The printer priority list gets a new instance and all special printer strings are
            // emptied.
            orderData.PrtPriorityList = new List<string>();
            orderData.PrtSpecialC = string.Empty;
            orderData.PrtSpecialP = string.Empty;
            orderData.PrtSpecialH = string.Empty;
            orderData.PrtSpecial1 = string.Empty;
            orderData.PrtSpecial2 = string.Empty;
            orderData.PrtSpecial3 = string.Empty;
            orderData.PrtSpecialLabelIndex = string.Empty;
            orderData.PrtSpecialPricingSheet = string.Empty;

            orderData.orderData.PriceSheetTryCount = 0;

            // FAD orders copy the flag to the screen data and block the high-priority control.
            if (orderData.orderData.IsFAD)
            {
                orderData.dispData.IsFAD = orderData.orderData.IsFAD;
                orderData.dispData.HighPriorityDisableFlg = true;
            }

            // Sort job and dispenser info get new instances for the new run.
            orderData.orderData.SortJobInfos = new List<CSortJobInfo>();
            orderData.orderData.DispenserInfo = new CDispenserInfo();

            // Assumes m_VReOrder_Count holds at least one element; only its first value is copied.
            orderData.ReOrder_Count = orderInfoData.m_VReOrder_Count[0];

            orderData.UploadFileSize = 0;

            // Photo book correction orders always get media output ON at this point, even after
            // the reorder settings or EZ Lab handling above.
            if (orderData.orderData.IsPhotoBookCorrectOrder)
            {
                orderData.orderData.OutMediaSw = eOnOff.ON;
                orderData.dispData.MEDIA.dispFlag = true;
            }

            // The GUID list is cleared and then replaced with a new empty list.
            orderData.testPrntJudge.testprintGUID.Clear();
            orderData.testPrntJudge.testprintGUID = new List<tTestPrintGUID> { };

            orderData.orderData.EZiSClickInfo.MediaOut_OrderIDs.Clear();


            // When WG promo print is active and _ORG is set, the saved pricing sheet switch and
            // sheet are written back to the stored print settings. The promo is then turned off
            // and its format file cleared.
            if (orderData.orderData.WGPromoPrint.bEnable)
            {
                //WG用の印刷情報を差し替えた元の状態に戻す
                if (orderData.orderData.WGPromoPrint._ORG)
                {
                    //価格情報印刷オプション表示
                    PrintCH_Settings printChData3902 = new PrintCH_Settings();
                    m_manageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printChData3902);

                    // The saved values are restored only if a pricing sheet entry exists, but the
                    // settings are written back to the database either way.
                    if (printChData3902.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        printChData3902.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = orderData.orderData.WGPromoPrint._ORG_FOutPricingSheetSw;
                        printChData3902.m_VPricingSheetPrintSetting[0].m_FPricingSheet = orderData.orderData.WGPromoPrint._ORG_FPricingSheet;
                    }

                    m_manageOrderData.UpdatePrintCH_Settings(orderData.orderData.Order_ID, printChData3902);
                }

                //WG50DVD対応
                orderData.orderData.WGPromoPrint.bEnable = false;
                orderData.orderData.WGPromoPrint.FormatFile = "";
            }

            // WGPromoPrintCheck runs on the order data after the promo has been turned off and
            // cleared; the restart check flag is cleared right after.
            OrderStateMachine.WGPromoPrintCheck(ref orderData, m_OrderLog, m_manageOrderData);
            orderData.orderData.WGPromoPrint.bNeedCheckRestart = false;
        }

        /// <summary>
        /// CD抜き取り出力パラメータへ退避し、元々の値は上書きしていく
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="pickingOutSettings"></param>
        private void SetPickingOutSettings(ref tOrderData_OrderData orderData, CPickingOutSettings pickingOutSettings)
        {
            // 退避
            pickingOutSettings.m_orgOutImageForm = orderData.OutImageForm;
            // The original values are copied into the picking-out object before being overwritten,
            // so they can be restored later. The object receives whatever the order holds at the
            // moment of the call.
            pickingOutSettings.m_orgSize_W = orderData.Size_W;
            pickingOutSettings.m_orgSize_H = orderData.Size_H;
            pickingOutSettings.m_orgMediaOutFormat = orderData.MediaOutFormat;
            pickingOutSettings.m_orgMediaOutThumbnail = orderData.MediaOutThumbnail;
            pickingOutSettings.m_orgMediaOutimageQuality = orderData.MediaOutimageQuality;
            pickingOutSettings.m_orgIsPictureCD = orderData.IsPictureCD;                        // 2013/12/03
            pickingOutSettings.m_orgSavePassFrame = orderData.SavePassFrame;

            // 上書き
            orderData.OutImageForm = 0;
            // Output form, size and thumbnail are zeroed, the format comes from the picking-out
            // settings and image quality is fixed at 90.
            orderData.Size_W = 0;
            orderData.Size_H = 0;
            orderData.MediaOutFormat = (int)pickingOutSettings.m_eFormat;
            orderData.MediaOutThumbnail = 0;
            orderData.MediaOutimageQuality = 90;
            orderData.IsPictureCD = false;
            orderData.SavePassFrame = 0;
            // The price sheet is always switched OFF for picking-out output, and its earlier value
            // is not saved in the picking-out object.
            orderData.OutPriceSheetSw = eOnOff.OFF; // 価格表出力OFF
        }
        #endregion
    }
}
