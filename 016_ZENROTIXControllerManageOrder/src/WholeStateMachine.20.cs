/*
 * Derives image-correction (DSA) values by adding print-channel quality settings to a base DSAData
 * and clamping each sum with DsaValue, and handles the stop event of a test print. GetInitDsaDataH
 * picks one per-media H-size corrector by input media type, and each corrector fills a fresh
 * DSAData without changing its input. The test-print handler matches the event to an entry in
 * wholeData.ResultTestPrintImage and loads that order. It then looks for a test print still to be
 * made, gives it a job ID, merges its print-info rows into one Print_Info and sends the image
 * request. When there is nothing to make it re-arms a timer, and when the request fails it
 * re-queues the event, so the work is tried again later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageAPCM;
using ZENROTIX.DB.manageOrder;
using Microsoft.VisualBasic.CompilerServices;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// Stateアイテム管理プロセス用状態マシン
    /// </summary>
    /// <remarks>
    /// 【機能説明】
    /// Stateアイテム管理プロセス用状態マシンのクラスです。
    /// <br />
    /// 【特記事項】
    /// <br />
    /// WholeState_NotPowerOn,WholeState_Idle,WholeState_Working,WholeState_NeedCassetteEject,WholeState_CassetteEjectProcessing,WholeState_CassetteCleaningReq,WholeState_ReadyToBanishment
    /// 　CHERRY_PICK_STATE_UNAVAILABLE,CHERRY_PICK_STATE_UNRECEIVED,CHERRY_PICK_STATE_WAITING_SEND,CHERRY_PICK_STATE_WAITING_RESPONSE,
    ///  CHERRY_PICK_STATE_SENDING,CHERRY_PICK_STATE_RESPONSE_CORRECT,CHERRY_PICK_STATE_RESPONSE_ERROR,CHERRY_PICK_STATE_RESPONSE,CHERRY_PICK_STATE_RESPONSE_FF
    /// </remarks>
    public partial class WholeStateMachine
    {
        #region RAWMediaDsa補正

        /// <summary>
        /// RAWMediaDsa補正
        /// </summary>
        public DSAData GetRAWMediaDsaDataPSize(Quality_P_Size QualityPSize, DSAData DsaData)
        {
            // Only fields whose quality list has an element are set here. A field with an empty
            // list keeps whatever a new DSAData holds, so the base DsaData value is not carried
            // over for it.
            DSAData dsaData = new DSAData();
            if (0 < QualityPSize.m_VRawMedia_AcHilight.Count)
            {
                // Only the first list element counts. It is added to the base value and the sum is
                // clamped from -10 up to PRICESHEET_TRY_COUNT, so -7 plus -6 gives -13, which
                // becomes -10.
                int value = QualityPSize.m_VRawMedia_AcHilight[0] + DsaData.AcHVal;
                dsaData.AcHVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityPSize.m_VRawMedia_AcShadow.Count)
            {
                int value = QualityPSize.m_VRawMedia_AcShadow[0] + DsaData.AcSVal;
                dsaData.AcSVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityPSize.m_VRawMedia_AcAll.Count)
            {
                int value = QualityPSize.m_VRawMedia_AcAll[0] + DsaData.AcVal;
                dsaData.AcVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityPSize.m_VRawMedia_As.Count)
            {
                // AsVal has its own fixed range of -99 to 99, independent of PRICESHEET_TRY_COUNT.
                int value = QualityPSize.m_VRawMedia_As[0] + DsaData.AsVal;
                dsaData.AsVal = DsaValue(value, -99, 99);
            }
            if (0 < QualityPSize.m_VRawMedia_AutoDodge.Count)
            {
                int value = QualityPSize.m_VRawMedia_AutoDodge[0] + DsaData.Dodge;
                dsaData.Dodge = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityPSize.m_VRawMedia_GraCtrl.Count)
            {
                // Gain gets a wider range than the accent fields: -50 up to five times
                // PRICESHEET_TRY_COUNT.
                int value = QualityPSize.m_VRawMedia_GraCtrl[0] + DsaData.Gain;
                dsaData.Gain = DsaValue(value, -50, PRICESHEET_TRY_COUNT * 5);
            }
            if (0 < QualityPSize.m_VRawMedia_Sat.Count)
            {
                // Saturation is scaled, not added, because the quality value acts as a percentage
                // of the base. For example, 80 with a base Sat of 150 gives 80 * 150 / 100 = 120.
                // The int cast drops any fraction, and the result is clamped between
                // PRICESHEET_TRY_COUNT * 5 and 200.
                int value = (int)(((double)QualityPSize.m_VRawMedia_Sat[0]) * DsaData.Sat / 100);
                dsaData.Sat = DsaValue(value, PRICESHEET_TRY_COUNT * 5, 200);
            }

            return dsaData;
        }

        /// <summary>
        /// 初期登録のDsaDataを取得
        /// </summary>
        public DSAData GetInitDsaDataH(PrintCH_Settings printCHSettings, DSAData DsaData, string inputMediaType)
        {
            // Only the H-size block of the channel's quality settings is read. The fresh dsaData
            // is also what the NETORDER case returns unchanged.
            DSAData dsaData = new DSAData();
            Quality_H_Size quality = printCHSettings.m_FImage_Quality_Setting.m_FQuality_H_Size;

            switch (inputMediaType)
            {
                // Net orders get a new, uncorrected DSAData, and the base DsaData is ignored
                // entirely.
                case NETORDER:
                    return dsaData;
                case NEGA:
                    dsaData = GetNegaDsaDataHSize(quality, DsaData);
                    break;
                case POSI:
                    dsaData = GetPosiDsaDataHSize(quality, DsaData);
                    break;
                case FLATBEDSCANNER:
                    dsaData = GetFbDsaDataHSize(quality, DsaData);
                    break;
                case RAWMEDIA:
                    dsaData = GetRAWMediaDsaDataHSize(quality, DsaData);
                    break;
                // Any media type not listed, including an unknown string or null, falls to the
                // generic media corrector.
                default:
                    dsaData = GetMediaDsaDataHSize(quality, DsaData);
                    break;
            }
            return dsaData;
        }

        /// <summary>
        /// NegaDsa補正
        /// </summary>
        public DSAData GetNegaDsaDataHSize(Quality_H_Size QualityHSize, DSAData DsaData)
        {
            // Unlike the RAW correctors, every scalar field is always written, since the Nega
            // settings here are plain values rather than lists.
            DSAData dsaData = new DSAData();

            int value = QualityHSize.m_FNega_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FNega_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FNega_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FNega_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(value, -99, 99);

            value = QualityHSize.m_FNega_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            // In the Nega path Gain is clamped to -10 through PRICESHEET_TRY_COUNT, narrower than
            // in the media, flatbed and RAW paths.
            value = QualityHSize.m_FNega_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            // Each slope starts at 0, and each side is added only when its list has an element, so
            // empty quality and base lists give 0. The sum is clamped to -100..100 and appended to
            // dsaData.SlopeR; for example, 60 plus 55 is 115, which becomes 100.
            value = 0;
            if (QualityHSize.m_VNega_SlopeR.Count > 0)
            {
                value = QualityHSize.m_VNega_SlopeR[0];
            }
            if (DsaData.SlopeR.Count > 0)
            {
                value += DsaData.SlopeR[0];
            }
            dsaData.SlopeR.Add(DsaValue(value, -100, 100));

            // The blue slope follows the same steps as the red slope, reading the SlopeB lists.
            value = 0;
            if (QualityHSize.m_VNega_SlopeB.Count > 0)
            {
                value = QualityHSize.m_VNega_SlopeB[0];
            }
            if (DsaData.SlopeB.Count > 0)
            {
                value += DsaData.SlopeB[0];
            }
            dsaData.SlopeB.Add(DsaValue(value, -100, 100));

            // The base Sat is scaled by the quality percentage. A base Sat of 0 gives 0, which the
            // clamp then raises to PRICESHEET_TRY_COUNT * 5.
            value = (int)(((double)QualityHSize.m_FNega_Sat) * DsaData.Sat / 100);
            dsaData.Sat = DsaValue(value, PRICESHEET_TRY_COUNT * 5, 200);

            return dsaData;
        }

        /// <summary>
        /// PosiDsa補正
        /// </summary>
        public DSAData GetPosiDsaDataHSize(Quality_H_Size QualityHSize, DSAData DsaData)
        {
            // Same steps and ranges as the Nega corrector, including both slope lists, but reading
            // the Posi settings.
            DSAData dsaData = new DSAData();

            int value = QualityHSize.m_FPosi_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FPosi_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FPosi_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FPosi_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(value, -99, 99);

            value = QualityHSize.m_FPosi_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FPosi_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = 0;
            if (QualityHSize.m_VPosi_SlopeR.Count > 0)
            {
                value = QualityHSize.m_VPosi_SlopeR[0];
            }
            if (DsaData.SlopeR.Count > 0)
            {
                value += DsaData.SlopeR[0];
            }
            dsaData.SlopeR.Add(DsaValue(value, -100, 100));

            value = 0;
            if (QualityHSize.m_VPosi_SlopeB.Count > 0)
            {
                value = QualityHSize.m_VPosi_SlopeB[0];
            }
            if (DsaData.SlopeB.Count > 0)
            {
                value += DsaData.SlopeB[0];
            }
            dsaData.SlopeB.Add(DsaValue(value, -100, 100));

            value = (int)(((double)QualityHSize.m_FPosi_Sat) * DsaData.Sat / 100);
            dsaData.Sat = DsaValue(value, PRICESHEET_TRY_COUNT * 5, 200);

            return dsaData;
        }

        /// <summary>
        /// その他メディアDsa補正
        /// </summary>
        public DSAData GetMediaDsaDataHSize(Quality_H_Size QualityHSize, DSAData DsaData)
        {
            // Generic media correction writes no slopes and uses the wider -50 to
            // PRICESHEET_TRY_COUNT * 5 Gain range.
            DSAData dsaData = new DSAData();

            int value = QualityHSize.m_FMedia_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FMedia_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FMedia_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FMedia_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(value, -99, 99);

            value = QualityHSize.m_FMedia_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FMedia_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(value, -50, PRICESHEET_TRY_COUNT * 5);

            value = (int)(((double)QualityHSize.m_FMedia_Sat) * DsaData.Sat / 100);
            dsaData.Sat = DsaValue(value, PRICESHEET_TRY_COUNT * 5, 200);

            return dsaData;
        }

        /// <summary>
        /// FBDsa補正
        /// </summary>
        public DSAData GetFbDsaDataHSize(Quality_H_Size QualityHSize, DSAData DsaData)
        {
            // Flatbed correction matches the generic media corrector field for field, reading the
            // Fb settings instead.
            DSAData dsaData = new DSAData();

            int value = QualityHSize.m_FFb_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FFb_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FFb_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FFb_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(value, -99, 99);

            value = QualityHSize.m_FFb_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(value, -10, PRICESHEET_TRY_COUNT);

            value = QualityHSize.m_FFb_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(value, -50, PRICESHEET_TRY_COUNT * 5);

            value = (int)(((double)QualityHSize.m_FFb_Sat) * DsaData.Sat / 100);
            dsaData.Sat = DsaValue(value, PRICESHEET_TRY_COUNT * 5, 200);

            return dsaData;
        }

        /// <summary>
        /// RAWMediaDsa補正
        /// </summary>
        public DSAData GetRAWMediaDsaDataHSize(Quality_H_Size QualityHSize, DSAData DsaData)
        {
            // Same rules as the P-size RAW corrector but reading the H-size lists. A field whose
            // list is empty is not set from DsaData.
            DSAData dsaData = new DSAData();
            if (0 < QualityHSize.m_VRawMedia_AcHilight.Count)
            {
                int value = QualityHSize.m_VRawMedia_AcHilight[0] + DsaData.AcHVal;
                dsaData.AcHVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityHSize.m_VRawMedia_AcShadow.Count)
            {
                int value = QualityHSize.m_VRawMedia_AcShadow[0] + DsaData.AcSVal;
                dsaData.AcSVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityHSize.m_VRawMedia_AcAll.Count)
            {
                int value = QualityHSize.m_VRawMedia_AcAll[0] + DsaData.AcVal;
                dsaData.AcVal = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityHSize.m_VRawMedia_As.Count)
            {
                int value = QualityHSize.m_VRawMedia_As[0] + DsaData.AsVal;
                dsaData.AsVal = DsaValue(value, -99, 99);
            }
            if (0 < QualityHSize.m_VRawMedia_AutoDodge.Count)
            {
                int value = QualityHSize.m_VRawMedia_AutoDodge[0] + DsaData.Dodge;
                dsaData.Dodge = DsaValue(value, -10, PRICESHEET_TRY_COUNT);
            }
            if (0 < QualityHSize.m_VRawMedia_GraCtrl.Count)
            {
                int value = QualityHSize.m_VRawMedia_GraCtrl[0] + DsaData.Gain;
                dsaData.Gain = DsaValue(value, -50, PRICESHEET_TRY_COUNT * 5);
            }
            if (0 < QualityHSize.m_VRawMedia_Sat.Count)
            {
                int value = (int)(((double)QualityHSize.m_VRawMedia_Sat[0]) * DsaData.Sat / 100);
                dsaData.Sat = DsaValue(value, PRICESHEET_TRY_COUNT * 5, 200);
            }
            return dsaData;
        }

        /// <summary>
        /// 値の範囲を制限する
        /// </summary>
        public int DsaValue(int Value, int MinValue, int MaxValue)
        {
            // The value is clamped into MinValue..MaxValue: with -99 and 99, 150 gives 99, -120
            // gives -99 and 42 is returned as is. The lower bound is tested first, and the bounds
            // are not compared with each other.
            int value = Value;
            if (Value < MinValue)
            {
                value = MinValue;
            }
            else if (MaxValue < Value)
            {
                value = MaxValue;
            }
            return value;
        }
        #endregion

        #region TESTPRINT
        /// <summary>
        /// EVENT_TESTPRINT_STOP（イベントID=38FF） 《イベント処理メソッド》
        /// </summary>
        private void TESTPRINT_STOP__EVENT_38FF(
            object inEvent,                                                     // 受信イベント
            ref tWholeData wholeData,                                           // Orderデータ配列
            ref List<object> screenEvent                                        // 画面イベント
            )
        {
            // Any exception is logged with its message, type and stack trace and then swallowed.
            // No timer or re-queue is set up from that path.
            try
            {
                EventMessageTestPrint e = (EventMessageTestPrint)inEvent;
                int array_key = 0;
                m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT]  RECV EvtMsg.EVENT_38FF  TotalPrintNum : {0}", e.TotalPrintNum));
                tOrderData orderData;
                // A TotalPrintNum of zero means there is no target order, and that branch only
                // re-arms the order timer.
                if (e.TotalPrintNum != 0)
                {
                    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT]  問題点 04505  RECV EvtMsg.EVENT_38FF << 1 >>   Order ID : {0},  Judge No : {1}", wholeData.ResultTestPrintImage[i].Order_ID, wholeData.ResultTestPrintImage[i].Judge_No));
                    }
                    if (wholeData.ResultTestPrintImage.Count > 0)
                    {
                        // The scan runs from the last entry back, so RemoveAt never shifts entries
                        // still to be visited. Entries with the event's Judge_No but a different
                        // Order_ID are dropped. The first entry matching both ends the scan and
                        // becomes array_key; if none matches, array_key stays 0.
                        for (int i = wholeData.ResultTestPrintImage.Count - 1; i >= 0; i--)
                        {
                            if (e.Judge_No == wholeData.ResultTestPrintImage[i].Judge_No)
                            {
                                if (wholeData.ResultTestPrintImage[i].Order_ID != e.Order_ID)
                                {//同じジャッジNoで処理順が逆転した場合
                                    wholeData.ResultTestPrintImage.RemoveAt(i);
                                }
                                else
                                {//順番通りの場合
                                    array_key = i;
                                    break;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
                    {
                        m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT]  問題点 04505  RECV EvtMsg.EVENT_38FF << 2 >>   Order ID : {0},  Judge No : {1}", wholeData.ResultTestPrintImage[i].Order_ID, wholeData.ResultTestPrintImage[i].Judge_No));
                    }
                    // The order is loaded by the Order_ID of the chosen entry. If loading fails,
                    // that entry is removed and nothing more is done for this event.
                    if (!OrderDataAcc.LoadOrderData(wholeData.ResultTestPrintImage[array_key].Order_ID, out orderData))
                    {
                        m_OrderLog.LogToMemory(0, string.Format("\t\t\tERROR : [TESTPRINT]  OrderDataLoad Error  Order_ID = {0}", wholeData.ResultTestPrintImage[array_key].Order_ID));
                        wholeData.ResultTestPrintImage.RemoveAt(array_key);
                        return;
                    }
                    // An order flagged as deleted ends the handler here, without starting a test
                    // print or re-arming the timer.
                    if (orderData.orderData.diskManagement.IsDelete)
                    {
                        orderData.orderData.diskManagement.IsDelete = true;
                        m_OrderLog.LogToMemory(2, "[TESTPRINT]  DeleteOrder");
                        return;
                    }
                    m_OrderLog.LogToMemory(3, string.Format("[{0}]\t[TESTPRINT]  EvtMsg.EVENT_38FF  JudgeNo : {1}  OrderID : {2}"
                        , orderData.dispData.Order_No_Disp, wholeData.ResultTestPrintImage[array_key].Judge_No, wholeData.ResultTestPrintImage[array_key].Order_ID));
                    // The order's stored test-print judge state is copied into the matched entry.
                    wholeData.ResultTestPrintImage[array_key].state = orderData.testPrntJudge.state;
                }
                else
                {//対象注文無し
                    // An EVENT_3B0D test-print order event is handed to the TESTPRINT_ORDER
                    // timeout timer, so the order search is raised again later.
                    EventMessageTestPrint reEventMessageTestPrint = new EventMessageTestPrint();
                    reEventMessageTestPrint.MessageID = EvtMsg.EVENT_3B0D_TESTPRINT_ORDER;
                    this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, reEventMessageTestPrint);
                    return;
                }
                #region Testprint原稿作成リクエスト
                string testPrintOrderID = string.Empty;
                UInt32 testPrintJobId = 0;
                UInt32 testPrintJudgeNo = 0;
                UInt32 testPrintPieceId = 0;
                // IsTestPrintUnmakeOrder fills the judge number, order ID and piece ID of a test
                // print not yet created. When it returns false, only the timer is re-armed.
                if (this.IsTestPrintUnmakeOrder(wholeData, ref testPrintJudgeNo, ref testPrintOrderID, ref testPrintPieceId))
                {
                    // Every entry with the same judge number, order ID and piece ID gets a new job
                    // ID from wholeData. testPrintJobId keeps the last one given, or stays 0 if no
                    // entry matched.
                    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
                    {
                        if (wholeData.ResultTestPrintImage[i].Judge_No == testPrintJudgeNo && wholeData.ResultTestPrintImage[i].Order_ID == testPrintOrderID)
                        {
                            if (wholeData.ResultTestPrintImage[i].Piece_ID == testPrintPieceId)
                            {
                                wholeData.ResultTestPrintImage[i].Job_ID = wholeData.GetJobID_TestPrint();
                                testPrintJobId = wholeData.ResultTestPrintImage[i].Job_ID;
                            }
                        }
                    }
                    // Out-of-range IDs become JobID_Lower: one above JobID_Upper wraps back to the
                    // lower bound, and one below it is raised to it. Only the local copy is
                    // changed; the Job_ID stored in the entry keeps the unclamped value.
                    if (testPrintJobId > JobID_Upper)
                    {
                        testPrintJobId = JobID_Lower;
                    }
                    else if (testPrintJobId < JobID_Lower)
                    {
                        testPrintJobId = JobID_Lower;
                    }
                    Print_Info print_Info = new Print_Info();
                    List<string> printInfos = new List<string>();
                    // Every print-info XML row for this order, piece and judge number is fetched
                    // into printInfos.
                    m_manageOrderData.selectPrintInfoAllFromJudgeNo(testPrintOrderID, testPrintPieceId, testPrintJudgeNo, ref printInfos);
                    // The rows come in no set order: pattern 1's, the only one with the composite's path
                    // (OrderStateMachine.19 CreateNewTestPrintInfo), goes first, to be taken whole below.
                    printInfos = printInfos.OrderBy(p => { Print_Info info; XmlAccess.XMLMem2Struct(XmlAccess.XMLString2Mem(p), out info); return string.IsNullOrEmpty(info.m_VCreated_Image[0].m_FCreated_Image_Path); }).ToList();

                    m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT][{0}]  問題点 04505  printInfos  Count : {1}", orderData.orderData.Order_No_Disp, printInfos.Count));

                    // Only rows with m_FPrint_Kind 1 are merged. The first such row becomes
                    // print_Info whole. Each later one adds just the first inner image of its
                    // first created image to print_Info's first created image, so the order set
                    // above decides which row is the base.
                    for (int j = 0; j < printInfos.Count; j++)
                    {
                        Print_Info tmp_print_Info;
                        byte[] bytes_print_Info = XmlAccess.XMLString2Mem(printInfos[j]);
                        XmlAccess.XMLMem2Struct(bytes_print_Info, out tmp_print_Info);
                        if (tmp_print_Info.m_FPrint_Kind == 1)
                        {
                            if (print_Info.m_VCreated_Image.Count == 0)
                            {
                                print_Info = tmp_print_Info;
                                m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT][{0}]  問題点 04505  Add Created_Image_1  Count : {1}", orderData.orderData.Order_No_Disp, print_Info.m_VCreated_Image[0].m_VCreated_Image.Count));
                            }
                            else
                            {
                                print_Info.m_VCreated_Image[0].m_VCreated_Image.Add(tmp_print_Info.m_VCreated_Image[0].m_VCreated_Image[0]);
                                m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT][{0}]  問題点 04505  Add Created_Image_2  Count : {1}", orderData.orderData.Order_No_Disp, print_Info.m_VCreated_Image[0].m_VCreated_Image.Count));
                            }
                        }
                    }

                    // The merged Print_Info is sent with the order, piece and clamped job ID. Its
                    // result decides between advancing the state and re-queuing the event.
                    if (this.MakeTestPrintImageRequest(print_Info, testPrintOrderID, ref wholeData, ref screenEvent, testPrintPieceId, testPrintJobId))
                    {
                        // On success, slot 1 of the level-4 test-print status moves to CREATED.
                        eTestPrintStatus4[1] = eTestPrintStateLevel4.TESTPRINT_STATE_CREATED;
                        m_OrderLog.LogToMemory(3, string.Format("[{0}]\t[TESTPRINT]  eTestPrintStatus4 -> TESTPRINT_STATE_CREATED", orderData.dispData.Order_No_Disp));

                        // The operation screen is told a test print was requested, with both
                        // receive flags cleared for the new request.
                        OpeScreenTestPrint tmpTastPrint = new OpeScreenTestPrint();
                        tmpTastPrint.messageID = eOpeScrnMessage.EVT_SCRN_TESTPRINT_ETRCTRLPRNT;
                        tmpTastPrint.Order_ID = testPrintOrderID;
                        tmpTastPrint.IsRecv0xA005 = false;
                        tmpTastPrint.IsRecv0xA006 = false;
                        m_OpeScreen.EnqueueEvent(tmpTastPrint);
                        m_OrderLog.LogToMemory(3, string.Format("[{0}]\t[TESTPRINT]  MakeTestPrintImageRequest() == true  Send 0x0500  Order_ID = {1},  Job_ID = {2}", orderData.dispData.Order_No_Disp, testPrintOrderID, testPrintJobId));
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(2, "[TESTPRINT]  ◆◆◆ MakeTestPrintImageRequest() == false");
                        // On failure the same event object is re-queued as
                        // EVENT_38FF_TESTPRINT_STOP, so this handler runs again for it.
                        e.MessageID = EvtMsg.EVENT_38FF_TESTPRINT_STOP;
                        this.m_Queue.EnqueueEvent(e);
                        return;
                    }
                }
                else
                {
                    // No unmade test print was found, so the order timer is re-armed in the same
                    // way as in the zero-count branch.
                    EventMessageTestPrint reEventMessageTestPrint = new EventMessageTestPrint();
                    reEventMessageTestPrint.MessageID = EvtMsg.EVENT_3B0D_TESTPRINT_ORDER;
                    this.m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, reEventMessageTestPrint);
                }
                #endregion
                return;
            }
            catch (Exception ex)
            {
                // The handler's log tag is written first, then the exception details, so the
                // failure can be traced to test-print handling.
                m_OrderLog.LogToMemory(0, "[TESTPRINT]  Exception : eWholeState.TESTPRINT_MANAGEMENT_PROCESSING");
                m_OrderLog.LogToMemory(0, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                return;
            }
        }

        #endregion TESTPRINT
    }
}
