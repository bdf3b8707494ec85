/*
 * Deletes aged orders automatically on a timer. The constructor reads the retention period and
 * starts a timer that fires five minutes later and then every hour. Each tick reads the period
 * again and scans the operation screen's order results. It picks out each order received longer
 * ago than that period and not set to HOS_HOLD. For each one it removes the stored order data and
 * posts delete events to the operation screen and to the queue buffer. A period of -1 disables
 * deletion, and while IsWGPOSMode is true nothing happens until wgPos.bPosConnectInitComplete is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// オーダの自動削除を行います
    /// </summary>
    class COrderDisposer
    {
        /// <summary>
        /// Sentinel meaning "never delete": GetPeriod returns it when automatic deletion is off,
        /// and OnTimer stops on any negative period.
        /// </summary>
        private const long INFINITE = -1;
        /// <summary>
        /// Retention in days used when deletion is enabled but no keeping-days value is configured;
        /// 2 days becomes 2 × 24 × 60 = 2880 minutes.
        /// </summary>
        private const long DEFAULT_PERIOD = 2;

        /// <summary>
        /// Only its wgPos connection flag is read here.
        /// </summary>
        private tWholeData m_wholeData;
        private ManageQueueBuffer m_queueBuffer;
        /// <summary>
        /// Supplies the order list scanned on each tick and receives the screen-side delete event.
        /// </summary>
        private OperationScreen.OperationScreen m_opeScreen;
        private CTalmevexLogCommon2 m_log;
        /// <summary>
        /// Kept in a field so the timer stays referenced for the life of this object and keeps
        /// firing.
        /// </summary>
        private Timer m_timer;

        /// <summary>
        /// Read from the configuration again on every tick rather than fixed at construction.
        /// </summary>
        private long m_period = INFINITE;  // 分指定 : -1で無効

        /// <summary>
        /// COrderDisposer のインスタンスを初期化する
        /// </summary>
        /// <param name="wholeData">wholeData</param>
        /// <param name="queueBuffer">queueBuffer</param>
        /// <param name="opeScreen">opeScreen</param>
        /// <param name="log">log</param>
        public COrderDisposer(tWholeData wholeData, ManageQueueBuffer queueBuffer, OperationScreen.OperationScreen opeScreen, CTalmevexLogCommon2 log)
        {
            m_wholeData = wholeData;
            m_queueBuffer = queueBuffer;
            m_opeScreen = opeScreen;
            m_log = log;
            m_period = GetPeriod();

            // First callback after 300000 ms (5 minutes), then every 3600000 ms (1 hour);
            // callbacks run on thread-pool threads, not on the UI thread.
            m_timer = new Timer(new TimerCallback(OnTimer), null, 300000, 3600000);
        }

        /// <summary>
        /// 設定から期間を取得する
        /// </summary>
        /// <returns>分単位の期間</returns>
        private long GetPeriod()
        {
            // Stays -1 when the switch list is empty, its first value is 0 or below, or reading
            // the configuration throws.
            long ret = INFINITE;
            try
            {
                Order_Control data = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control;
                // Deletion counts as enabled only when the switch list has a first entry greater
                // than zero.
                if (data.m_VImg_Automatic_Deletion.Count > 0 && data.m_VImg_Automatic_Deletion[0] > 0)
                {
                    if (data.m_VImg_Keeping_Days.Count > 0)
                    {
                        // Only the first keeping-days entry is used, taken as a day count.
                        ret = data.m_VImg_Keeping_Days[0];
                    }
                    else
                    {
                        ret = DEFAULT_PERIOD;
                    }
                }
            }
            catch (Exception ex)
            {
                // A configuration read failure is logged to the common log, and the method falls
                // through with ret still -1, which disables deletion.
                CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }

            m_log.LogToMemory(3, "[Disposer] Period : " + ret);
            // Days become minutes: 3 days gives 4320. A configured 0 gives 0, so any order older
            // than zero minutes qualifies; a negative count collapses to -1.
            if (ret >= 0)
            {
                return ret * 24 * 60;
            }
            return INFINITE;
        }

        private static bool IsWGPOSMode()
        {
            // True only when the list exists, is non-empty and its first entry's m_FPCP_SW is 1.
            if(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus != null
                && CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0 
                && CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW == 1)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// タイマーイベント
        /// </summary>
        /// <param name="state">state</param>
        private void OnTimer(object state)
        {
            try
            {
                m_log.LogToMemory(3, "[Disposer] OnTimer");

                // In WG POS mode the tick is skipped until the POS connection reports
                // initialization complete; the next hourly tick checks again.
                if (IsWGPOSMode() && !m_wholeData.wgPos.bPosConnectInitComplete)
                {
                    m_log.LogToMemory(3, "[Disposer] 固有P未起動");
                    return;
                }

                m_period = GetPeriod();
                if (m_period < 0)
                {
                    return;
                }

                // 削除対象取得
                DateTime now = DateTime.Now;
                // Candidates are gathered first and deleted afterwards, so the scan over
                // orderResult finishes before any delete call or event is issued.
                List<OpeScreenOrder_Item> deleteList = new List<OpeScreenOrder_Item>();
                // Example: with a 2880-minute period, an order received 49 hours ago (2940
                // minutes) is selected unless held. One received exactly 2880 minutes ago is not,
                // because the test is strictly greater.
                for (int i = 0; i < m_opeScreen.m_opeScrnVal.opeScrnData.orderResult.Count; i++)
                {
                    // 比較は 「Now - receipt > 期間」
                    if ((now - m_opeScreen.m_opeScrnVal.opeScrnData.orderResult[i].receipt).TotalMinutes > m_period
                        && m_opeScreen.m_opeScrnVal.opeScrnData.orderResult[i].HoldOnSave != eOpeScreenHoldOnSave.HOS_HOLD)
                    {
                        m_log.LogToMemory(3, "[Disposer]" + m_opeScreen.m_opeScrnVal.opeScrnData.orderResult[i].Order_ID + "/" + m_opeScreen.m_opeScrnVal.opeScrnData.orderResult[i].Order_No_Disp
                            + " receive:" + m_opeScreen.m_opeScrnVal.opeScrnData.orderResult[i].receipt);

                        deleteList.Add(m_opeScreen.m_opeScrnVal.opeScrnData.orderResult[i]);
                    }
                }

                // オーダIDごとにイベント発行 
                foreach (OpeScreenOrder_Item item in deleteList)
                {
                    // Each selected order is deleted and announced separately, carrying its ID and
                    // display number.
                    SendDeleteOrderMsg(item.Order_ID, item.Order_No_Disp);
                }
            }
            catch (Exception ex)
            {
                // An exception ends only this tick; the timer keeps its schedule and tries again
                // an hour later.
                m_log.LogToMemory(0, "[Disposer] " + ex.Message + " : " + ex.GetType());
            }
        }


        /// <summary>
        /// Expire確認
        /// </summary>
        /// <param name="currentDateTime">Current DateTimer</param>
        /// <param name="order">Order</param>
        /// <returns>true:Expired</returns>
        private bool IsExpired(ref DateTime currentDateTime, tWholeData_ACQUIRE_IMAGE_ITEM order)
        {
            try
            {
                tOrderData orderData;
                // If the stored order cannot be loaded, the order is treated as not expired.
                if (!OrderDataAcc.LoadOrderData(order.Order_ID, out orderData))
                {
                    m_log.LogToMemory(1, "[Disposer] LoadOrderData failed. : " + order.OrderNoDisp + "/" + order.Order_ID);
                    return false;
                }
                // In system check mode, an order whose receipt is after its nowTime, or whose
                // nowTime is not before finished, raises a modal warning. The expiry result is
                // computed either way.
                if (CRegAcc.GetSystemCheckMode)
                {
                    if (orderData.dispData.receipt > orderData.orderData.nowTime || orderData.orderData.nowTime >= orderData.dispData.finished)
                    {
                        System.Windows.Forms.MessageBox.Show("時系列に矛盾があります: order " + orderData.dispData.Order_No_Disp, "システムチェックモード[メインC-006]", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }

                // Same rule as in OnTimer, but it uses the stored order's receipt time and hold
                // state against the caller's current time.
                return (currentDateTime - orderData.dispData.receipt).TotalMinutes > m_period && orderData.dispData.HoldOnSave != eOpeScreenHoldOnSave.HOS_HOLD;
            }
            catch (Exception ex)
            {
                m_log.LogToMemory(0, "[Disposer] " + ex.Message + " : " + ex.GetType());
            }
            // Reached only after an exception, which also counts as not expired.
            return false;
        }

        /// <summary>
        /// 指定オーダを削除
        /// </summary>
        /// <param name="strOrderID">Order ID</param>
        /// <param name="strOrderNoDisp">Order NO.</param>
        private void SendDeleteOrderMsg(string strOrderID, string strOrderNoDisp)
        {
            // The stored order data is deleted before either event is queued.
            OrderDataAcc.DeleteOrderData(strOrderID);

            OpeScreenOrderID opeEvt = new OpeScreenOrderID();
            opeEvt.messageID = eOpeScrnMessage.ID_ORDER_DEL;
            opeEvt.Order_ID = strOrderID;
            // The operation screen receives ID_ORDER_DEL carrying only the order ID.
            m_opeScreen.EnqueueEvent(opeEvt);

            EventMessageOrderID evt = new EventMessageOrderID();
            evt.MessageID = EvtMsg.ID_ORDER_DELETE;
            evt.Order_ID = strOrderID;
            evt.Order_No_Disp = strOrderNoDisp;
            // The queue buffer receives ID_ORDER_DELETE carrying both the ID and the display
            // number.
            m_queueBuffer.EnqueueEvent(evt);
        }
    }
}
