/*
 * Runs the media-output steps of the order state machine for three events: all media images done,
 * waiting for the frame-sort XML, and waiting for the label index once a copy result arrives. Each
 * step works on the tOrderData passed by ref, reads stored order settings through
 * m_ManageOrderData, and ends by calling changeState with the stage it handled. Follow-up work is
 * posted as events to m_Queue or m_orderSubThread, or handed to CReqLabelIndex. In the label-index
 * step, MakeLabelIndexItems must run before MakeListMediaOutXml, and Send38E5Request and
 * CallNoticeReceiptResult handle pricing-sheet output. IsNoMediaOutOrder, IsSingleOrder and
 * IsAllPass only read data and return a flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.IPC;
using ZENROTIX.NHFplus;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutDeviceIf;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// オーダー処理ステートマシン
    /// </summary>
    public partial class OrderStateMachine
    {
        /// <summary>
        /// 媒体出力全画像完了イベントプロセス
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="screenEvent"></param>
        private void mediaOutImageCompletion(ref tOrderData orderData,ref List<object> screenEvent)
        {
            // The count goes up before disp_0x0010 is called, so that call gets the new value.
            orderData.dispData.MEDIA.value++;               // 媒体出力済数インクリメント
            disp_0x0010(orderData, ref screenEvent, true);
            // Marks the media image table complete before the whole-data state is moved to MEDIA.
            orderData.mediaOutImageTblEndMark = eEndMark.COMPLETION;

            changeWholeState(EvtMsg.EVENT_3E85, 
                orderData.evtData.Order_ID, 
                orderData.orderData.Order_No_Disp, 
                eWholeDataState.MEDIA);

            // 媒体起動
            if (orderData.orderData.OutMediaLaunch == 1)
            {

                //写真帳ではない場合はPhotoCD起動にリクエストを送る
                //写真帳の場合はインポート用のクラスで別途インポートを行うので
                // PhotoCD起動にリクエストは送らない

                if (orderData.orderData.IsPhotoBookCorrectOrder == false)
                {
                    // Queues EVENT_3B39 with the order ID, display number and priority.
                    // mediaOutImageWaitingFrameSortXML builds the same message.
                    EventMessageOrderID ev = new EventMessageOrderID();
                    ev.MessageID = EvtMsg.EVENT_3B39;
                    ev.Order_ID = orderData.evtData.Order_ID;
                    ev.Order_No_Disp = orderData.orderData.Order_No_Disp;
                    ev.priority = orderData.orderData.priority;
                    m_Queue.EnqueueEvent(ev);
                }
                else
                {
                    //当該PIDのxmlファイルを取得して
                    // 画像ファイル名, ファイルパスの情報を写真帳保存処理用クラスにコピーする。

                    ProcPhotoBookCorrectImageCopy evProcPhotoBookCorrectImageCopy = new ProcPhotoBookCorrectImageCopy();
                    // The copy job gets the order identity, the order folder, the INI path and the
                    // reorder count, so it can work without this tOrderData.
                    evProcPhotoBookCorrectImageCopy.m_Order_ID = orderData.orderData.Order_ID;
                    evProcPhotoBookCorrectImageCopy.m_CT_Order_Folder = orderData.orderData.CT_Order_Folder;
                    evProcPhotoBookCorrectImageCopy.m_CT_Order_Info_INI_Path = orderData.orderData.CT_Order_Info_INI_Path;
                    evProcPhotoBookCorrectImageCopy.m_ReOrder_Count = orderData.ReOrder_Count;

                    // Only mediaOutImageTbl[0] is walked, so that table must have at least one
                    // entry. Each item adds exactly one CopyInfo.
                    foreach (tOrderDataMediaOutImage_Item Item in orderData.mediaOutImageTbl[0].item)
                    {
                        XMLACC.SaveImage_Info savedInfo = new XMLACC.SaveImage_Info();

                        //コピー対象のみなので必ず1件しか取れないはず。
                        m_ManageOrderData.selectSaveImageInfoOutImage(orderData.evtData.Order_ID, 0, Item.Media_No, ref savedInfo);

                        // DST_FILENAME takes the base name of the first frame's original source
                        // file and the extension of the created image. For example, source
                        // IMG_001.JPG and created image out\x.png give IMG_001.png. Both lookups
                        // use index 0, so they need a created image with at least one frame.
                        ProcPhotoBookCorrectImageCopy.CopyInfo CurCopyInfo = new ProcPhotoBookCorrectImageCopy.CopyInfo();

                        //Copy元ファイル名の取得
                        CurCopyInfo.SRC_PATH = savedInfo.m_VCreated_Image[0].m_FCreated_Image_Path;

                        //Copy元のファイル名をデコードして姑息に拡張子を取得
                        CurCopyInfo.DST_FILENAME = Path.GetFileNameWithoutExtension(savedInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Name) + Path.GetExtension(savedInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
   
                        // The pass-frame flag comes from the stored save info when it is there.
                        if(savedInfo.m_VIsSavePassFrame.Count > 0)
                        {
                            CurCopyInfo.IsSavePassFrame = savedInfo.m_VIsSavePassFrame[0];
                        }
                        else
                        {
                            // If no flag is stored, the image is treated as a pass frame (1).
                            CurCopyInfo.IsSavePassFrame = 1;
                        }
                        // m_listCopyInfo keeps the order of the items in mediaOutImageTbl[0].
                        evProcPhotoBookCorrectImageCopy.m_listCopyInfo.Add(CurCopyInfo);
                    }

                    //child threadに渡す。
                    changeState(2, 3, eOrderState.MEDIA_WRITING, ref orderData);
                    // The copy job runs on the sub-thread queue, not on this thread. The state was
                    // set to MEDIA_WRITING just before it was queued.
                    m_orderSubThread.EnqueueEvent(evProcPhotoBookCorrectImageCopy, true);
                }
            }
            // Every path reaches this call, including the photo-book branch after its
            // MEDIA_WRITING call. DeleteInpTmp_Media_Complete then runs for every order.
            changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_COMPLETION, ref orderData);
            DeleteInpTmp_Media_Complete(orderData);
        }

        /// <summary>
        /// 媒体出力フレームソートXML待ちイベントプロセス
        /// </summary>
        /// <param name="orderData"></param>
        private void mediaOutImageWaitingFrameSortXML(ref tOrderData orderData)
        {
            // The EVENT_3B39 launch request is sent before the repeat counts are checked, so it
            // goes out on both branches below.
            if (orderData.orderData.OutMediaLaunch == 1)
            {
                //媒体起動 (コントローラ->PhotoCD起動（画像操作情報リスト出力）)
                EventMessageOrderID ev = new EventMessageOrderID();
                ev.MessageID = EvtMsg.EVENT_3B39;
                ev.Order_ID = orderData.evtData.Order_ID;
                ev.Order_No_Disp = orderData.orderData.Order_No_Disp;
                ev.priority = orderData.orderData.priority;
                m_Queue.EnqueueEvent(ev);
            }

            XMLACC.Order_Info tOrderInfo;
            // The stored Order_Info decides which branch runs. Index 0 of both repeat lists must
            // exist.
            m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out tOrderInfo);

            // If the requested media repeat count equals the done count, pass images are output
            // one by one with a count of 1. Otherwise the order's full OutMediaRept count goes
            // through OutImageMediaReq.
            if (tOrderInfo.m_VMediaOut_Info[0].m_VOutMediaRept[0] == tOrderInfo.m_VMediaOut_Info[0].m_VOutMediaReptDone[0])
            {
                uint pallet;                             // パレットNo
                int k;                                  // パレット情報ループ

                // Neither value changes in this method. Pallet 0 goes to every
                // ProcSaveMediaOutImage call, and the log reports k as 0.
                pallet = 0;
                k = 0;

                // With no reorder settings the media output is marked FIRST. One or more settings
                // mark it REORDER.
                if(orderData.dispData.ReorderSettings.Count == 0)
                {
                    orderData.orderData.mediaOutOrderType = OutDeviceIf.OutDeviceIf.eMediaOutOrderType.FIRST;
                }
                else
                {
                    orderData.orderData.mediaOutOrderType = OutDeviceIf.OutDeviceIf.eMediaOutOrderType.REORDER;
                }

                // StartMeidaReq is paired with EndMediaReq on both branches. This branch requests
                // one copy.
                StartMeidaReq(orderData.orderData.Order_ID, 1, orderData);

                List<XMLACC.SaveImage_Info> SaveImages;
                List<uint> PIDs;
                List<uint> MediaIDs;
                // GetSaveImages fills three parallel lists, so index i in SaveImages, MediaIDs and
                // PIDs refers to the same image.
                GetSaveImages(orderData.evtData.Order_ID, orderData.mediaOutImageTbl[0], out SaveImages, out MediaIDs, out PIDs, orderData.orderData.OutImageForm);

                if (SaveImages.Count > 0)
                {

                    // Print and config settings are loaded once and shared by every image in the
                    // loop.
                    XMLACC.PrintCH_Settings tPrintCH_Settings = new XMLACC.PrintCH_Settings();
                    m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref tPrintCH_Settings);

                    XMLACC.CONFIGXML tConfigInfo;
                    m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out tConfigInfo);

                    // Only images whose first pass-frame flag is 1 are output. All others are
                    // skipped.
                    for (int i = 0; i < SaveImages.Count; i++)
                    {
                        #region パス画像を出力する場合
                        //パス画像を出力する場合
                        if (SaveImages[i].m_VIsSavePassFrame[0] == 1)//パス画像だった場合
                        {
                            // The frame number comes from the first frame of the created image, or
                            // else from the first frame of its first nested created image. If
                            // neither exists it stays 0.
                            uint FrameNo = 0;
                            if (SaveImages[i].m_VCreated_Image.Count > 0)
                            {
                                if(SaveImages[i].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                {
                                    FrameNo = SaveImages[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                }
                                else if (SaveImages[i].m_VCreated_Image[0].m_VCreated_Image.Count > 0 &&
                                    SaveImages[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                {
                                    FrameNo = SaveImages[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                }
                            }
                            // CheckNonImage decides per media ID and frame number. The pass image
                            // and its extra information file are made only when it returns false.
                            if (false == CheckNonImage(orderData, MediaIDs[i], FrameNo))
                            {
                                //印刷用pass画像ファイル + 付加情報ファイル 作成
                                ProcSaveMediaOutImage(ref orderData, MediaIDs[i], PIDs[i], pallet,
                                    SaveImages[i], tPrintCH_Settings, tConfigInfo);
                            }
                        }
                        #endregion
                    }
                }
                // EndMediaReq runs even when SaveImages is empty, so every StartMeidaReq is
                // closed.
                EndMediaReq(orderData,true);

                // ログ出力
                m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_1,
                    string.Format("★[MEDIA_OUT_IMAGE][{0}]  mediaOutImageWaitingFrameSortXML() komaNum : {1}", orderData.dispData.Order_No_Disp, k));

            }
            else
            {
                //指定媒体が存在する場合

                StartMeidaReq(orderData.orderData.Order_ID, (int)orderData.orderData.OutMediaRept, orderData);

                // The false argument is passed to OutImageMediaReq for the case where repeats are
                // still due.
                OutImageMediaReq(ref orderData, false);

                EndMediaReq(orderData,true);
            }

            // Both branches end with the state recorded as MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML.
            changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML, ref orderData);
        }

        /// <summary>
        /// 媒体出力全画像完了_ラベルINDEX待ちイベントプロセス
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="wholeData"></param>
        /// <param name="screenEvent"></param>
        /// <param name="inEvent"></param>
        private void mediaOutImageWaitingLabelIndex(ref tOrderData orderData, ref tWholeData wholeData, ref List<object> screenEvent, object inEvent)
        {
            // The incoming event must be a copy-result message. Any other type makes this cast
            // throw InvalidCastException.
            OutDeviceRenveRex.EventMessageCopyResult copyResult = (OutDeviceRenveRex.EventMessageCopyResult)inEvent;

            // For FAD orders every copy result is collected. The method returns early, with no
            // state change, until IsDistributeOK reports that distribution can go on.
            if (orderData.orderData.IsFAD)
            {
                orderData.orderData.DispenserInfo.tEventMessageCopyResult.Add(copyResult);
                if (!IsDistributeOK(ref orderData, ref wholeData))
                {
                    return;
                }
            }
            else if (orderData.orderData.changePrinterManagement.tEventMessageCopyResult.Count == 0)
            {
                // For other orders the result is stored here only when none is stored yet. It is
                // added again further down before the label index request.
                orderData.orderData.changePrinterManagement.tEventMessageCopyResult.Add(copyResult);
            }

            // The check for an undecided print destination applies only when the distribution unit
            // setting is 0.
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 0)
            {
                if (eOnOff.ON == orderData.orderData.OutPrintSw || eOnOff.ON == orderData.orderData.OutIndexSw)
                {
                    // プリント出力先が未決定の場合は待つ
                    if (orderData.printOutImageTbl.Count == 0 || string.Empty == orderData.printOutImageTbl[0].ipAddress)
                    {
                        // While waiting, only the newest collected result is kept: the oldest is
                        // removed once the list holds two or more.
                        if (orderData.orderData.IsFAD && 1 < orderData.orderData.DispenserInfo.tEventMessageCopyResult.Count)
                        {
                            orderData.orderData.DispenserInfo.tEventMessageCopyResult.RemoveAt(0);
                        }
                        if (1 < orderData.orderData.changePrinterManagement.tEventMessageCopyResult.Count)
                        {
                            orderData.orderData.changePrinterManagement.tEventMessageCopyResult.RemoveAt(0);
                        }

                        // EVENT_389B is queued with the copy result's order ID. The method then
                        // returns without changing state, and the log records that the destination
                        // is still undecided.
                        EventMessageOrderID ev = new EventMessageOrderID();
                        ev.MessageID = EvtMsg.EVENT_389B;
                        ev.Order_ID = copyResult.OrderID;
                        m_Queue.EnqueueEvent(ev);

                        m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3,
                            string.Format("[FAD LABEL][{0}] 通常プリント出力先未決定 :  Order_ID = {1}", orderData.dispData.Order_No_Disp, orderData.evtData.Order_ID));
                        return;
                    }
                    m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3,
                        string.Format("[FAD LABEL][{0}] 通常プリント出力先決定 : IPAddress = {1}, Order_ID = {2}", orderData.dispData.Order_No_Disp, orderData.printOutImageTbl[0].ipAddress, orderData.evtData.Order_ID));
                }
            }

            // The label index items must exist before MakeListMediaOutXml fills their XML paths.
            // Both use the folder from the copy result.
            MakeLabelIndexItems(ref orderData, wholeData);
            MakeListMediaOutXml(copyResult.pCopyResult.szFrameSortXmlPath, ref orderData);

            // IsNoMediaOutOrder is true when every requested media repeat is done. Only then is
            // the pricing-sheet request sent and the label switch checked.
            if (IsNoMediaOutOrder(copyResult.OrderID))
            {
                XMLACC.Order_Info orderInfo;
                m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out orderInfo);
                // The Order_Info loaded just above is passed by ref, so Send38E5Request reads the
                // same label settings as the check below.
                Send38E5Request(orderData.evtData.Order_ID, ref orderData, ref wholeData, copyResult.pCopyResult.szFrameSortXmlPath, ref orderInfo);

                // ラベル出力なしの場合はここで完了
                if (orderInfo.m_VMediaOut_Info.Count > 0 &&
                    orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0 &&
                    orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 0)
                {
                    // When the label output switch is 0, the order ends here as
                    // MEDIA_OUTIMAGE_COMPLETION, and no label index request or extra copy result
                    // is recorded.
                    changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_COMPLETION, ref orderData);
                    orderData.mediaCompleteResult = eEndMark.COMPLETION;
                    return;
                }
            }

            // The copy result is added to the printer management list before CReqLabelIndex is
            // created, so that list already holds it when ReqImage runs.
            orderData.orderData.changePrinterManagement.tEventMessageCopyResult.Add(copyResult);

            // CReqLabelIndex gets the whole data, the order data, the service objects and this
            // state machine. ReqImage then works from LabelIndexInfo and the copy result.
            CReqLabelIndex reqLabelIndex = new CReqLabelIndex(wholeData, orderData, m_outImageCreate, m_ManageOrderData, m_OD4P, screenEvent, m_OrderLog, this);
            reqLabelIndex.ReqImage(orderData.LabelIndexInfo, orderData, copyResult);

            // Reached only when a label index was requested, so the state becomes
            // MEDIA_OUTIMAGE_WAITING_LABEL_INDEX.
            changeState(2, 5, eOrderState.MEDIA_OUTIMAGE_WAITING_LABEL_INDEX, ref orderData);
        }

        /// <summary>
        /// Does nothing when the order has no pricing sheet setting. If the sheet switch is on and
        /// it has not been shown for this media output yet, it queues EVENT_38E5. Otherwise it
        /// records the price setting and reports the receipt result through
        /// CallNoticeReceiptResult.
        /// </summary>
        public void Send38E5Request(string orderID, ref tOrderData orderData, ref tWholeData wholeData, string sortXmlPath, ref  XMLACC.Order_Info orderInfo)
        {
            bool isMediaCopy = false;

            XMLACC.PrintCH_Settings tPrintCH_Settings = new XMLACC.PrintCH_Settings();
            m_ManageOrderData.selectPrintCH_SettingsToStruct(orderID, ref tPrintCH_Settings);

            if (tPrintCH_Settings.m_VPricingSheetPrintSetting.Count > 0)
            {
                if (tPrintCH_Settings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON &&
                    orderData.donePsDisp4MOut == false)
                {
                    //姑息策
                    string strLabelIndex;
                    // Order_ID is first set to an empty string and then to orderID. The queued
                    // event carries orderID, which is also the only entry in orderIDs.
                    strLabelIndex = string.Empty;
                    EventMessageConfirmationDisp EvtPriceExe = new EventMessageConfirmationDisp();
                    EvtPriceExe.Order_ID = strLabelIndex;
                    EvtPriceExe.MessageID = EvtMsg.EVENT_38E5;
                    EvtPriceExe.IsMedia = true;
                    EvtPriceExe.IsMediaCopy = false;
                    EvtPriceExe.SortXmlPath = sortXmlPath;
                    EvtPriceExe.IsSingleLabel = false;
                    EvtPriceExe.Order_ID = orderID;

                    EvtPriceExe.orderIDs.Add(orderID);

                    //価格表出力オンの場合にラベルインデックス出力を行うので
                    // ここで通知しておく　その際の37F9にBoth指定する為のフラグ
                    if (orderData.orderData.DuplexPrintingInfo.Count > 0)
                    {
                        // Any duplex printing info sets BothOrderIDDelete on the event.
                        EvtPriceExe.BothOrderIDDelete = true;
                    }

                    // IsSingleLabel is true only for the NORMAL media group with a first label
                    // setting whose switch is 1.
                    EvtPriceExe.IsSingleLabel = false;
                    if (orderData.dispData.mediaGroup == eOpeScreenOrderMediaGroup.NORMAL)
                    {
                        if (orderInfo.m_VMediaOut_Info.Count > 0 && orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0)
                        {
                            if (orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw == 1)
                            {
                                EvtPriceExe.IsSingleLabel = true;
                            }
                        }
                    }
                    else
                    {
                        // For any other media group it returns before queuing. donePsDisp4MOut
                        // stays false and the price-print branch below is skipped.
                        return;
                    }
                    m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3, "★[MEDIA_OUT_IMAGE][" + orderData.dispData.Order_No_Disp + "]  Send38E5Request()  Send EvtMsg.EVENT_38E5  orderID : " + orderID + "  IsLabelIndex == " + EvtPriceExe.IsSingleLabel);
                    m_Queue.EnqueueEvent(EvtPriceExe);

                    // Setting this flag stops a later call for the same order from sending
                    // EVENT_38E5 again. That later call takes the price-print branch instead.
                    orderData.donePsDisp4MOut = true;
                    isMediaCopy = true;
                }

                // Runs when the pricing sheet switch is off or the sheet was already shown.
                if (isMediaCopy == false)
                {
                    // PricePrint is created when missing. Its first entry is made only once and
                    // holds this order ID.
                    if (orderData.PricePrint == null)
                    {
                        orderData.PricePrint = new List<tOrderDataPricePrint>();
                    }
                    if (orderData.PricePrint.Count == 0)
                    {
                        orderData.PricePrint.Add(new tOrderDataPricePrint());
                        orderData.PricePrint[0].OrderID = orderID;
                    }
                    if (tPrintCH_Settings.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        // The stored price system value is cast straight to ePriceSetting.
                        orderData.PricePrint[0].PriceSetting = (ePriceSetting)tPrintCH_Settings.m_VPricingSheetPrintSetting[0].m_FPriceSystem;
                    }
                    // The order's price-sheet switch is turned off before the receipt result is
                    // reported, with isPriceExe false.
                    orderData.orderData.OutPriceSheetSw = eOnOff.OFF;

                    if (tPrintCH_Settings.m_VPricingSheetPrintSetting.Count > 0)
                    {
                        CallNoticeReceiptResult(orderID, (ePriceSetting)tPrintCH_Settings.m_VPricingSheetPrintSetting[0].m_FPriceSystem, false, orderData.orderData.Order_No_Disp);
                    }

                }
            }
        }


        /// <summary>
        /// Reports the receipt result with an offset of 0 when isPriceExe is true and 8 when it is
        /// false. For example, PS_Middle with isPriceExe false gives priceSystemOne + 8, and any
        /// value not listed gives priceSystemTwo + 8.
        /// </summary>
        public void CallNoticeReceiptResult(string orderID, ePriceSetting priceSetting, bool isPriceExe, string Order_No_Disp)
        {
            this.m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3, string.Format("[MEDIA_OUT_IMAGE][{0}] OrderStateMachine CallNoticeReceiptResult() : PriceSetting={1}", Order_No_Disp, (int)priceSetting));
            int iAdd;

            if (isPriceExe)
            {
                iAdd = 0;
            }
            else
            {
                iAdd = 8;
            }

            // The four listed settings share priceSystemOne. Every other ePriceSetting value uses
            // priceSystemTwo.
            switch (priceSetting)
            {
                case ePriceSetting.PS_Low:
                case ePriceSetting.PS_Middle:
                case ePriceSetting.PS_High:
                case ePriceSetting.PS_Default:
                    m_OD4Pub.NoticeReceiptResult(orderID,
                        (int)CalcPrice4TalmevexPrinter.eReciptResult.priceSystemOne + iAdd,
                        Order_No_Disp);
                    break;

                default:
                    m_OD4Pub.NoticeReceiptResult(orderID,
                        (int)CalcPrice4TalmevexPrinter.eReciptResult.priceSystemTwo + iAdd,
                        Order_No_Disp);
                    break;
            }

        }


        /// <summary>
        /// Looks through each media-out group for orderID. It returns true as soon as the order is
        /// found in a SINGLE_ORDER group, and false if it is never found in one.
        /// </summary>
        public bool IsSingleOrder(string orderID, ref tWholeData wholeData)
        {
            for (int i = 0; i < wholeData.mediaOut.Count; i++)
            {
                for (int j = 0; j < wholeData.mediaOut[i].Order_IDs.Count; j++)
                {
                    if (orderID == wholeData.mediaOut[i].Order_IDs[j])
                    {
                        if (wholeData.mediaOut[i].outputType == eMEDIA_OUT_ITEM_OUTPUT_TYPE.SINGLE_ORDER)
                        {
                            return true;
                        }
                        // A match in a group of another type stops that group's inner loop only,
                        // so later groups are still searched.
                        break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// フォアピース数分のすべての画像のうち、パスフレーム保存が1のものがあった場合はtrueを返す
        /// </summary>
        /// <returns></returns>
        private bool IsAllPass(tOrderData orderData)
        {
            // Returns true when no save images are stored for the order, or when at least one
            // frame run ends with a pass-frame flag of 1. Otherwise it returns false.
            bool result = false;

            List<XMLACC.SaveImage_Info> tSaveImageInfo;
            m_ManageOrderData.selectSaveImageInfoAll(orderData.orderData.Order_ID, out tSaveImageInfo);


            if (tSaveImageInfo.Count > 0)
            {
                int NotPassCount = 0;
                // Table item i and save-image entry i are paired by index. The first item's piece
                // ID and the first image's frame number start the run.
                uint bfPID = orderData.mediaOutImageTbl[0].item[0].Piece_ID;
                uint bfRotationNo;
                uint IsSavePassFrame;

                // Frame numbers come from the first frame of the created image, or else from its
                // first nested created image.
                if (tSaveImageInfo[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    bfRotationNo = tSaveImageInfo[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                }
                else
                {
                    bfRotationNo = tSaveImageInfo[0].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                }

                // IsSavePassFrame holds the flag of the most recent image in the current run.
                IsSavePassFrame = tSaveImageInfo[0].m_VIsSavePassFrame[0];

                //コピー親画像に対して生成された子画像を全部取り出す
                for (int i = 0; i < orderData.mediaOutImageTbl[0].item.Count; i++)
                {
                    //コピー出力対象
                    if (orderData.mediaOutImageTbl[0].item[i].Piece_ID == bfPID)
                    {
                        uint IsBlankImage;
                        uint FrameNo;
                        {
                            // Blank-image status comes from the same frame as the frame number and
                            // is taken as 0 when no value is stored.
                            if (tSaveImageInfo[i].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                            {
                                FrameNo = tSaveImageInfo[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                if (tSaveImageInfo[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                                {
                                    IsBlankImage =
                                        tSaveImageInfo[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];
                                }
                                else
                                {
                                    IsBlankImage = 0;
                                }
                            }
                            else
                            {
                                FrameNo = tSaveImageInfo[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                if (tSaveImageInfo[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                                {
                                    IsBlankImage = tSaveImageInfo[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];
                                }
                                else
                                {
                                    IsBlankImage = 0;
                                }
                            }
                        }

                        //ブランク画像だった場合は、パス画像になっているものがあるみたいだが
                        //無視されて合いてしまうので、カウントしないように修正
                        if (IsBlankImage == 0)
                        {
                            // Within the same piece and frame, the run's flag is replaced by each
                            // later non-blank image, so only the last one counts.
                            if (FrameNo == bfRotationNo)
                            {
                                IsSavePassFrame = tSaveImageInfo[i].m_VIsSavePassFrame[0];
                            }
                            else
                            {
                                // When the frame number changes inside a piece, the previous run
                                // is counted if its flag was 1. bfRotationNo keeps its old value
                                // here.
                                if (IsSavePassFrame == 1)
                                {
                                    NotPassCount++;
                                }
                                IsSavePassFrame = tSaveImageInfo[i].m_VIsSavePassFrame[0];
                            }
                        }
                    }
                    else
                    {
                        //違うPIDを見つけたので、その前の画像がパスフレームの場合、カウントをインクリメント
                        if (IsSavePassFrame == 1)
                        {
                            // A new piece ID closes the previous run. That run is counted if its
                            // last flag was 1, and the new piece's flag and frame start a new run.
                            NotPassCount++;
                        }
                        //新しいPID、フレーム、パスフレームに入れ換える
                        IsSavePassFrame = tSaveImageInfo[i].m_VIsSavePassFrame[0];
                        //新しいPIDに記録しなおす。
                        bfPID = orderData.mediaOutImageTbl[0].item[i].Piece_ID;
                        // The frame number that starts the new run uses the same first-frame or
                        // nested-frame lookup as above.
                        if (tSaveImageInfo[i].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                        {
                            bfRotationNo = tSaveImageInfo[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        }
                        else
                        {
                            bfRotationNo = tSaveImageInfo[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                        }
                    }
                }

                //最後のコマだけ判定されずにループを抜けているので、最後の判定をし、結果を出力する。
                if (IsSavePassFrame == 1)
                {
                    // The final run is never closed inside the loop, so it is counted here. For
                    // example, pieces 5, 5, 7 with flags 0, 0, 1 give one count and a result of
                    // true.
                    NotPassCount++;
                }
                if (NotPassCount > 0)
                {
                    result = true;
                }
            }
            else
            {
                // With no save images at all the result is true.
                result = true;
            }

            return result;
        }


        /// <summary>
        /// ラベルインデックス用データの作成
        /// </summary>
        /// <remarks>この関数ではラベルインデックスリストの作成を行います</remarks>
        public void MakeLabelIndexItems(ref tOrderData orderData, tWholeData wholeData)
        {
            // Each call appends one item. Its XML path stays empty until MakeListMediaOutXml finds
            // a matching file.
            tOrderDataLabelIndexItems itmLabelIndexItem = new tOrderDataLabelIndexItems();
            itmLabelIndexItem.strOrderID = orderData.evtData.Order_ID;                            // オーダーＩＤ
            //姑息な手段
            if (orderData.orderData.IsFAD && string.Empty != orderData.orderData.OriginalOrderID)
            {
                // For FAD orders with an original order ID, the item uses that ID, so it matches
                // media-out XML files by that ID.
                itmLabelIndexItem.strOrderID = orderData.orderData.OriginalOrderID;                            // オーダーＩＤ
            }
            itmLabelIndexItem.Order_No_Disp = orderData.dispData.Order_No_Disp;      // オーダーNoDisp
            itmLabelIndexItem.strMediaOutXmlFilePath = string.Empty;

            orderData.LabelIndexItems.Add(itmLabelIndexItem);//リストに追加
        }

        /// <summary>
        /// Every file in the folder is read as a MediaOutOrder. A missing folder makes GetFiles
        /// throw DirectoryNotFoundException.
        /// </summary>
        private void MakeListMediaOutXml(string strFolderPath, ref tOrderData orderData)
        {
            //mediaOut.xmlのあるフォルダパス
            DirectoryInfo tMdeiaXmlDi = new DirectoryInfo(strFolderPath);
            FileInfo[] FileInfo = tMdeiaXmlDi.GetFiles();

            m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3,
                "★[MEDIA_OUT_MANAGEMENT]" + "subFileDi.Length==[" + FileInfo.Length.ToString() + "].");

            for (int i = 0; i < FileInfo.Length; i++)//mediaXmlファイルの数
            {
                OutDeviceRenveRex.MediaOutOrder mediaOutOrder;
                // Each file is parsed once and then checked against all label index items.
                XMLACC.XmlAccess.XMLFile2Struct<OutDeviceRenveRex.MediaOutOrder>(FileInfo[i].FullName, out mediaOutOrder);

                m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3,
                    "★[MEDIA_OUT_MANAGEMENT]" + "listLabelIndexItem.Count==[" + orderData.LabelIndexItems.Count.ToString() + "].");

                for (int j = 0; j < orderData.LabelIndexItems.Count; j++)//ラベルインデックスIEMの数ループ
                {
                    m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3,
                        "★[MEDIA_OUT_MANAGEMENT][" + orderData.LabelIndexItems[j].Order_No_Disp + "]" + "listLabelIndexItem[j].strOrderID==[" + orderData.LabelIndexItems[j].strOrderID + "], mediaOutOrder.strOrderNo==[" + mediaOutOrder.strOrderNo + "].");

                    // Items are matched by order ID, and a later matching file overwrites the path
                    // set by an earlier one. Items with no match keep an empty path.
                    if (orderData.LabelIndexItems[j].strOrderID == mediaOutOrder.strOrderNo)
                    {
                        orderData.LabelIndexItems[j].strMediaOutXmlFilePath = FileInfo[i].FullName;
                        m_OrderLog.LogToMemory((int)LOGLEVEL.LOG_INFO_LEVEL_3,
                            "★[MEDIA_OUT_MANAGEMENT][" + orderData.LabelIndexItems[j].Order_No_Disp + "]" + "listLabelIndexItem[j].strMediaOutXmlFilePath==[" + orderData.LabelIndexItems[j].strMediaOutXmlFilePath + "]");
                    }
                }

            }

        }

        /// <summary>
        /// Returns true only when the first media-out entry's requested repeat count equals its
        /// done count. For example, 2 and 2 give true and 3 and 2 give false. An order with no
        /// media-out info gives false.
        /// </summary>
        private bool IsNoMediaOutOrder(string Order_ID)
        {
            XMLACC.Order_Info tOrderInfo;
            m_ManageOrderData.selectOrder_InfoToStruct(Order_ID, out tOrderInfo);

            if (tOrderInfo.m_VMediaOut_Info.Count > 0)
            {
                if (tOrderInfo.m_VMediaOut_Info.Count > 0)
                {
                    // The difference is zero only when the two counts are equal. Index 0 of both
                    // lists must exist.
                    if (tOrderInfo.m_VMediaOut_Info[0].m_VOutMediaRept[0] - tOrderInfo.m_VMediaOut_Info[0].m_VOutMediaReptDone[0] == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }

}
