/*
 * Probes how much memory can be reserved, using MemoryFailPoint checks of increasing megabyte
 * sizes and logging each success and the first failure. Nothing is kept afterward, because each
 * reservation is disposed before the next, larger one is tried.
 */
using System;
using System.Runtime;            // MemoryFailPoint, InsufficientMemoryException

namespace ZENROTIX.Controller.Common
{
    public class MemoryManagement
    {
        public MemoryManagement()
        {
        }

        public void CheckMemorySize(int minValue, int maxValue)
        {
            // A reversed range, or a bound below 1, is only logged and no check runs.
            if (minValue > maxValue)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_FLOW, string.Format("CheckMemorySize() minValue : {0}, maxValue : {1}", minValue, maxValue));
                return;
            }

            if (1 > minValue || 1 > maxValue)
            {
                CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_FLOW, string.Format("CheckMemorySize() minValue : {0}, maxValue : {1}", minValue, maxValue));
                return;
            }

            // Both bounds are inclusive and the step is 1 MB, so minValue 100 and maxValue 102 try
            // 100, 101 and 102, stopping at the first size that fails.
            for (int i = minValue; (i < maxValue + 1); i++)
            {
                MemoryFailPoint memFailPt = null;
                try
                {
                    memFailPt = new MemoryFailPoint(i);                       // 指定MByteの確保を試みる。
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_FLOW, string.Format("CheckMemorySize() {0} MByte 確保", i));
                }
                catch (InsufficientMemoryException)   // できなければ、
                {
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_ERR, string.Format("CheckMemorySize() {0} MByte 確保失敗", i));
                    break;
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_ERR, string.Format("CheckMemorySize() MESSAGE : {0}, TYPE : {1}", e.Message, e.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    break;
                }
                finally
                {
                    if (memFailPt != null)
                    {
                        // Disposing releases the reservation, so the next size is measured alone
                        // rather than added to the previous one.
                        memFailPt.Dispose();
                        memFailPt = null;
                    }
                }
            }
        }

    }
}
