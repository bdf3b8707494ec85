/*
 * Sorts SORTING_KOMA_INFO entries by i_OrderNo and, within the same order number, by the first
 * Print_No element of the wrapped T_CREATEIMAGE_INFO, acting as an IComparer through the
 * OrderComparer base.
 */
using System;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.OutImageCreate
{
    public class ComOrderComparer : OrderComparer
    {
        // 比較
        public override int Compare(object objX, object objY)
        {
            try
            {
                int iResult = 0;
                int iXOrderNo = ((SORTING_KOMA_INFO)objX).i_OrderNo;
                int iYOrderNo = ((SORTING_KOMA_INFO)objY).i_OrderNo;
                // Only element 0 of Print_No takes part, and an oKoma that is not a
                // T_CREATEIMAGE_INFO, or an empty Print_No, throws here and lands in the catch.
                int iXPrintNo = ((T_CREATEIMAGE_INFO)((SORTING_KOMA_INFO)objX).oKoma).Print_No[0];
                int iYPrintNo = ((T_CREATEIMAGE_INFO)((SORTING_KOMA_INFO)objY).oKoma).Print_No[0];

                if (iXOrderNo < iYOrderNo)
                {
                    iResult = -1;
                }
                else if (iXOrderNo == iYOrderNo)
                {
                    // This is reached only when the order numbers are equal; for example, order 5
                    // with print 2 sorts before order 5 with print 3.
                    if (iXPrintNo < iYPrintNo)
                    {
                        iResult = -1;
                    }
                    else
                    {
                        iResult = 1;
                    }
                }
                else if (iXOrderNo > iYOrderNo)
                {
                    iResult = 1;
                }

                return iResult;
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)LOG_LEVEL.LOG_INFO,
                    string.Format("Compare() : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
                // Any failure is logged with its stack trace and returned as 0, so the exception
                // never leaves Compare.
                return 0;
            }
        }
    }
}
