/*
 * Sorts SORTING_KOMA_INFO entries by i_OrderNo and then by the first Media_No element of the
 * wrapped item, which may be an M_CREATEIMAGE_INFO or an M_CREATE_PRINTIMAGE_INFO. Each side's
 * type is checked on its own, so a pair of mixed types can still be compared. Like the other
 * OrderComparer subclass, it logs any failure and reports it as 0.
 */
using System;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.OutImageCreate
{
    public class MediaOrderComparer : OrderComparer
    {
        // 比較
        public override int Compare(object objX, object objY)
        {
            try
            {
                int iResult = 0;
                int iXOrderNo = ((SORTING_KOMA_INFO)objX).i_OrderNo;
                int iYOrderNo = ((SORTING_KOMA_INFO)objY).i_OrderNo;
                int iXMediaNo = 0;
                int iYMediaNo = 0;

                // The exact runtime type decides the cast: anything other than M_CREATEIMAGE_INFO
                // itself is cast to M_CREATE_PRINTIMAGE_INFO, and a null or unrelated oKoma throws
                // into the catch.
                if (((SORTING_KOMA_INFO)objX).oKoma.GetType() == typeof(M_CREATEIMAGE_INFO))
                {
                    iXMediaNo = ((M_CREATEIMAGE_INFO)((SORTING_KOMA_INFO)objX).oKoma).Media_No[0];
                }
                else
                {
                    iXMediaNo = ((M_CREATE_PRINTIMAGE_INFO)((SORTING_KOMA_INFO)objX).oKoma).Media_No[0];
                }
                if (((SORTING_KOMA_INFO)objY).oKoma.GetType() == typeof(M_CREATEIMAGE_INFO))
                {
                    iYMediaNo = ((M_CREATEIMAGE_INFO)((SORTING_KOMA_INFO)objY).oKoma).Media_No[0];
                }
                else
                {
                    iYMediaNo = ((M_CREATE_PRINTIMAGE_INFO)((SORTING_KOMA_INFO)objY).oKoma).Media_No[0];
                }

                if (iXOrderNo < iYOrderNo)
                {
                    iResult = -1;
                }
                else if (iXOrderNo == iYOrderNo)
                {
                    // This is reached only on equal order numbers; for example, with order 7 on
                    // both sides, media 1 sorts before media 4.
                    if (iXMediaNo < iYMediaNo)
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
                // Logging and returning 0 keep any cast or index exception inside Compare.
                return 0;
            }
        }
    }
}
