/*
 * Holds printer information read from the file at CRegAcc.getAllPrinterInfoPath as a static list
 * of snapshots, where the last entry is the current value. The static constructor reads the file
 * once and stores the result as the first entry. get returns the newest entry. set and
 * setWithoutBuffer append a new entry under the list's lock and then write that entry back to the
 * same file. No code here removes entries, so the list grows by one on every set call.
 */
namespace ZENROTIX.Controller.Common
{
    using ZENROTIX.Controller.Common.XMLACC;
    using System;
    using ZENROTIX.COMMON.LOG;
    using System.Collections.Generic;

    /// <summary>
    /// ALLPRN.XML管理クラス
    /// </summary>
    public class ALLPRNXMLMan
    {
        #region メンバ変数
        /// <summary>
        /// Shared by all callers and also used as the lock object. Each element is one snapshot,
        /// and only the last one is ever read.
        /// </summary>
        static List<ALLPRNXML> m_allPrinterInfo;   // ALLPRN.XML
        #endregion

        static ALLPRNXMLMan()
        {
            CCommonLog.ctrCommonLog.LogToMemory(3, "ALLPRNXMLコンストラクタ");
            m_allPrinterInfo = new System.Collections.Generic.List<ALLPRNXML>();
            ALLPRNXML tmp;
            XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out tmp);
            // The entry is added whatever XMLFile2Struct returns, so the list starts with one
            // element from the first use of the class.
            m_allPrinterInfo.Add(tmp);
        }
        /// <summary>
        /// プリンタ情報取得
        /// </summary>
        /// <returns>プリンタ情報XMLの構造体</returns>
        public static ALLPRNXML get()
        {
            ALLPRNXML rtnVal = null;
            lock (m_allPrinterInfo)
            {
                try
                {
                    // Count - 1 selects the newest snapshot. On an empty list the index is -1, the
                    // exception is logged, and null is returned.
                    rtnVal = m_allPrinterInfo[m_allPrinterInfo.Count - 1];
                }
                catch (System.Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "ALLPRNXML.get() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }
            return rtnVal;
        }
        /// <summary>
        /// プリンタ情報設定
        /// </summary>
        /// <param name="allPrinterInfo">プリンタ情報XMLの構造体</param>
        public static void set(ALLPRNXML allPrinterInfo)
        {
            lock (m_allPrinterInfo)
            {
                try
                {
                    m_allPrinterInfo.Add(allPrinterInfo);
                    CCommonLog.ctrCommonLog.LogToMemory(3, "ALLPRNXML.set() : count = " + m_allPrinterInfo.Count.ToString());
                }
                catch (System.Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "ALLPRNXML.get() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }

            // The write runs after the lock is released. The list has already been updated, even
            // if this write fails.
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2File<ALLPRNXML>(allPrinterInfo, CRegAcc.getAllPrinterInfoPath());
        }
        /// <summary>
        /// プリンタ情報設定 (バッファ利用せず書き込み)
        /// </summary>
        /// <param name="allPrinterInfo">プリンタ情報XMLの構造体</param>
        public static void setWithoutBuffer(ALLPRNXML allPrinterInfo)
        {
            lock (m_allPrinterInfo)
            {
                try
                {
                    m_allPrinterInfo.Add(allPrinterInfo);
                    CCommonLog.ctrCommonLog.LogToMemory(3, "ALLPRNXML.setWithoutBuffer() : count = " + m_allPrinterInfo.Count.ToString());
                }
                catch (System.Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "ALLPRNXML.setWithoutBuffer() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }
            // Works like set, but writes through XMLStruct2FileWithoutBuffer. The in-memory list
            // is updated the same way.
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2FileWithoutBuffer<ALLPRNXML>(allPrinterInfo, CRegAcc.getAllPrinterInfoPath());
        }
    }
}
