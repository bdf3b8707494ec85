/*
 * Holds a test-print judge unit with its number, total print count, whole-data state and job ID,
 * plus a list of judge-number and GUID pairs.
 */
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// ジャッジ実行単位
    /// </summary>
    public class tTestPrintJudge
    {
        public uint TstPrntJudge_No;
        public uint TotalPrintNum;
        public eWholeDataState state;
        public uint JobID;
        public List<tTestPrintGUID> testprintGUID;

        public tTestPrintJudge()
        {
            // Each new unit starts numbered 20001 with an empty GUID list; JobID and TotalPrintNum
            // stay 0.
            TstPrntJudge_No = 20001;
            testprintGUID = new List<tTestPrintGUID>();
        }
    }

    public class tTestPrintGUID
    {
        public uint Judge_No;
        public string GUID;

        public tTestPrintGUID()
        {
            Judge_No = 0;
            GUID = string.Empty;
        }
    }
}
