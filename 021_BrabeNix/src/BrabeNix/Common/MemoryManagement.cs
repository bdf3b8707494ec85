/*
 * Probes how much memory can be reserved by asking MemoryFailPoint for one more megabyte on each
 * step, from minValue to maxValue, and stopping at the first refusal. Nothing is returned or kept,
 * and each reservation is released at once.
 */
using System;

namespace BrabeNix.Common
{
    public class MemoryManagement
    {
        #region コンストラクタ
        public MemoryManagement()
        {

        }
        #endregion
        #region メソッド

        public void CheckMemorySize(int minValue, int maxValue)
        {
            // A reversed range or any value below 1 does nothing.
            if (minValue > maxValue) return;
            if (minValue < 1 || maxValue < 1) return;
            // Both ends are included: CheckMemorySize(1, 10) makes at most ten probes, for 1, 2,
            // up to 10 MB.
            for (int megaBytes = minValue; megaBytes < maxValue + 1; megaBytes++)
            {
                System.Runtime.MemoryFailPoint memFailPoint = null;
                try
                {
                    memFailPoint = new System.Runtime.MemoryFailPoint(megaBytes);
                }
                catch (System.InsufficientMemoryException)
                {
                    // メモリからの例外を受け付けた場合は取得を終了する。
                    break;
                }
                catch (Exception ex)
                {
                    // その他の例外を受け付けた場合はログを取り、終了する。
                    CCommonLog.logger.Fatal(string.Format("CheckMemorySize() MESSAGE : {0}, TYPE : {1}", ex.Message, ex.GetType().ToString()));
                    CCommonLog.putLogStackTrace(ex.StackTrace);
                    break;
                }
                finally
                {
                    if (memFailPoint != null)
                    {
                        // memFailPointのメモリを確実に解放
                        memFailPoint.Dispose();
                        memFailPoint = null;
                    }
                }
            }
        }
        #endregion
    }
}
