/*
 * Holds the order-management controller's shared in-memory state: per-stage work lists for
 * analysis, judging, output-image making, printing and media, plus matching display lists,
 * price-sheet tables, printer and media-output settings, label index grouping, developer machine
 * status and dispenser bookkeeping. The constructor gives most lists an empty instance, so code
 * reading them after construction finds them non-null. Job IDs come from counters kept here. The
 * print ID is read with GetJobID_Print and advanced by a separate AddJobID_Print call, while test
 * print and price print IDs are advanced and returned in one call, each cycling inside its own
 * fixed range. The helper classes after tWholeData carry label index grouping, machine status with
 * busy-time accounting, and the mapping from dispenser IP addresses to order IDs.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 単体データ管理クラス
    /// </summary>
    public class tWholeData
    {
        /// <summary>
        /// Inclusive bounds for two job ID cycles: test print IDs stay in 55001..55100 and price
        /// print IDs in 55101..55200. The two ranges do not overlap, and both lie above the 50000
        /// ceiling where the print ID wraps.
        /// </summary>
        public const uint JobID_Upper = 55100;
        public const uint JobID_Lower = 55001;
        public const uint PriceJobID_Upper = 55200;
        public const uint PriceJobID_Lower = 55101;


        #region "判定処理用データ"

        /// <summary>再注文データ</summary>
        public List<tWholeData_REORDER_ITEM> reorder;

        /// <summary>画像解析処理を行うためのデータ</summary>
        public List<tWholeData_ACQUIRE_IMAGE_ITEM> acqImage;

        /// <summary>判定処理を行うためのデータ</summary>
        public List<tWholeData_JUDGE_ITEM> judge;

        #endregion
        #region "プリント/メディアデータ"

        /// <summary>プリント用出力イメージデータ</summary>
        public List<tWholeData_PRINT_OUTIMAGE_ITEM> printOutImage;

        /// <summary>プリンタ書込み処理を行うためのデータ</summary>
        public List<tWholeData_PRINT_ITEM> print;

        /// <summary>メディア用出力イメージデータ</summary>
        public List<tWholeData_MEDIA_OUTIMAGE_ITEM> mediaOutImage;

        #endregion
        #region "表示用画像解析データ"

        /// <summary>リストに表示するための画像解析処理を行うためのエリア</summary>
        public List<tWholeData_ACQUIRE_IMAGE_ITEM> ResultAcqImage;

        /// <summary>リストに表示するための判定処理を行うためのエリア</summary>
        public List<tWholeData_JUDGE_ITEM> ResultJudge;

        /// <summary>リストに表示するためのプリンタ用イメージ作成処理を行うためのエリア</summary>
        public List<tWholeData_PRINT_OUTIMAGE_ITEM> ResultPrintOutImage;

        /// <summary>リストに表示するための印刷処理を行うためのエリア</summary>
        public List<tWholeData_PRINT_ITEM> ResultPrint;

        /// <summary>リストに表示するためのメディア用イメージ作成処理を行うためのエリア</summary>
        public List<tWholeData_MEDIA_OUTIMAGE_ITEM> ResultMediaOutImage;

        /// <summary>リストに表示するためのテストプリントエリア</summary>
        public List<tWholeData_TESTPRINT_ITEM> ResultTestPrintImage;

        /// <summary>リストに表示するためのテストプリント印刷イメージ作成エリア</summary>
        public List<tWholeData_TESTPRINT_OUTIMAGE_ITEM> ResultTestPrint;

        #endregion

        #region "DPオーダー用データ"

        /// <summary>価格表テーブルデータ</summary>
        public List<tWholeDataPriceImage> PriceImageData;

        /// <summary>表示用テーブルデータ</summary>
        public List<tWholeDataPricePrint> PricePrintData;

        /// <summary>表示用テーブルデータ</summary>
        public List<tWholePriceDispData> PriceDispData;


        #endregion
        #region "現像機情報データ"

        /// <summary>
        /// Status and identity values for the developer machine, including busy-time accounting;
        /// the constructor creates the single instance.
        /// </summary>
        public tWholeData_WGPOS wgPos;

        #endregion

        /// <summary>Auto Start SW値</summary>
        public eAutoOnOffSW AutoSW;


        /// <summary>プリンタ、NullPrinterを含むプリンタの設定を格納する</summary>
        public List<OpeScreenPrinter_Item> printer;

        /// <summary>Media出力の状態</summary>
        public List<CWholeData_MEDIA_OUT_ITEM> mediaOut;
        /// <summary>
        /// Counters and a path used while tracking media output. Their initializers give zero or
        /// empty, and the constructor sets most of them to the same values again.
        /// </summary>
        public int mediaOutRecieveCount = 0;
        public int iMediaOutXmlRecieveCount = 0;
        public int iMediaOutXmlFilesCount = 0;
        public string FrameSortXmlPath = string.Empty;
        public int iMediaOutDoneCompleteRecieveCount = 0;

        /// <summary>オーダーNoごとのラベルインデックス印刷情報</summary>
        public List<CLabelIndexOutImageInfo> labelIndexOutImageInfo;

        /// <summary>オーダーPriorityごとのラベルインデックス印刷情報</summary>
        public List<CLabelIndexGroupInfo> labelIndexGroupInfo;

        /// <summary>ラベルインデックス印刷データ</summary>
        public List<tWholeData_LABELINDEX_ITEM> listLabelIndexItem;

        /// <summary>ラベルインデックス印刷カウント</summary>
        public int labelIndexCount;


        /// <summary>パスワードレベル</summary>
        public int PasswordLevel;

        /// <summary>終了モード</summary>
        public uint End_Mode;

        /// <summary>Defragモード</summary>
        public uint Defrag_Mode;

        /// <summary>
        /// プリント MasterJobID
        /// </summary>
        public uint Master_Job_ID_Print;
        /// <summary>
        /// メディア MasterJobID
        /// </summary>
        public uint Master_Job_ID_Media;
        /// <summary>
        /// テストプリント MasterJobID
        /// </summary>
        public uint Master_Job_ID_TestPrint;
        /// <summary>
        /// 価格表プリント MasterJobID
        /// </summary>
        public uint Master_Job_ID_PricePrint;

        /// <summary>NEX-Fクローズモード(ST903)</summary>
        public bool closeMode;

        /// <summary>All Stop</summary>
        public bool AllStop;

        /// <summary>印刷情報作成終了待ちか？</summary>
        public bool WaitPOM;

        /// <summary>印刷レベルラベル作成終了待ちか？</summary>
        public bool WaitPRM;

        /// <summary>3836受信後の再開状態管理</summary>
        public string JudgeProcOrder;

        /// <summary>HDDの起動時間</summary>
        public string bootDate;

        /// <summary>
        /// Paper sort magazine validity by group and by printer; the constructor creates both lists
        /// empty.
        /// </summary>
        public List<CPaperSortValidMagazineGroup> paperSortValidMagazineGroup;
        public List<CPaperSortValidMagazinePrinter> paperSortValidMagazinePrinter;

        /// <summary>
        /// 待機時間
        /// </summary>
        public uint TotalWasteTime;


        public bool bCheckHDPause = false;

        public string AcquireImageOrder_ID;

        /// <summary>
        /// Pairs of printer IP and CID strings, created empty by the constructor.
        /// </summary>
        public List<tWholeData_FAD> FAD_OrderInfo;

        public CDisepneserInfo DispenserInfo;

        /// <summary>
        /// Groups of order IDs keyed by DPOF CID and division, created empty by the constructor.
        /// </summary>
        public List<OrderIDinCID> OrderIDstringCID;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public tWholeData()
        {
            //判定処理用データ
            reorder = new List<tWholeData_REORDER_ITEM>();
            acqImage = new List<tWholeData_ACQUIRE_IMAGE_ITEM>();
            judge = new List<tWholeData_JUDGE_ITEM>();

            //プリント/メディアデータ
            print = new List<tWholeData_PRINT_ITEM>();
            printOutImage = new List<tWholeData_PRINT_OUTIMAGE_ITEM>();
            labelIndexOutImageInfo = new List<CLabelIndexOutImageInfo>();
            labelIndexGroupInfo = new List<CLabelIndexGroupInfo>();
            mediaOutImage = new List<tWholeData_MEDIA_OUTIMAGE_ITEM>();

            //表示用画像解析データ
            ResultAcqImage = new List<tWholeData_ACQUIRE_IMAGE_ITEM>();
            ResultJudge = new List<tWholeData_JUDGE_ITEM>();
            ResultPrint = new List<tWholeData_PRINT_ITEM>();
            ResultPrintOutImage = new List<tWholeData_PRINT_OUTIMAGE_ITEM>();
            ResultMediaOutImage = new List<tWholeData_MEDIA_OUTIMAGE_ITEM>();
            ResultTestPrintImage = new List<tWholeData_TESTPRINT_ITEM>();

            //DPオーダー用データ
            PriceImageData = new List<tWholeDataPriceImage>();
            PriceDispData = new List<tWholePriceDispData>();

            //現像機情報データ
            AutoSW = eAutoOnOffSW.eStop;
            printer = new List<OpeScreenPrinter_Item>();
            mediaOut = new List<CWholeData_MEDIA_OUT_ITEM>();

            iMediaOutXmlRecieveCount = 0;
            iMediaOutXmlFilesCount = 0;
            FrameSortXmlPath = string.Empty;
            iMediaOutDoneCompleteRecieveCount = 0;
            listLabelIndexItem = new List<tWholeData_LABELINDEX_ITEM>();
            // Print and media IDs start at 0, so GetJobID_Print returns 0 until AddJobID_Print has
            // run at least once.
            Master_Job_ID_Print = 0;
            Master_Job_ID_Media = 0;
            // The test and price counters start at their lower bounds, and each getter increments
            // before returning. The first calls therefore return 55002 and 55102, and the lower
            // bound itself is issued only after a wrap.
            Master_Job_ID_TestPrint = JobID_Lower;
            Master_Job_ID_PricePrint = PriceJobID_Lower;
            PasswordLevel = 0;
            WaitPOM = false;
            JudgeProcOrder = string.Empty;
            Defrag_Mode = 0;
            wgPos = new tWholeData_WGPOS();
            paperSortValidMagazineGroup = new List<CPaperSortValidMagazineGroup>();
            paperSortValidMagazinePrinter = new List<CPaperSortValidMagazinePrinter>();

            TotalWasteTime = 0;

            bCheckHDPause = false;
            AcquireImageOrder_ID = string.Empty;

            FAD_OrderInfo = new List<tWholeData_FAD>();

            DispenserInfo = new CDisepneserInfo();

            OrderIDstringCID = new List<OrderIDinCID>();
        }
        
        #endregion

        #region ジョブID発番や加算するメソッド

        /// <summary>
        /// Returns the current print job ID without changing it. Two calls with no AddJobID_Print
        /// between them return the same value.
        /// </summary>
        public uint GetJobID_Print()
        {
            return Master_Job_ID_Print;
        }

        /// <summary>
        /// ジョブIDを加算する。
        /// </summary>
        /// <returns></returns>
        public void AddJobID_Print()
        {
            // Steps by 20 and restarts at 1 once the value passes 50000. From 0 the sequence is
            // 20, 40, … 50000; 50000 is kept because the test is strictly greater. The next step
            // gives 50020, which resets to 1, after which the values run 21, 41 and so on.
            this.Master_Job_ID_Print += 20;

            if (this.Master_Job_ID_Print > 50000)
            {
                this.Master_Job_ID_Print = 1;
            }
        }

        /// <summary>
        /// ジョブIDを指定加算する。
        /// </summary>
        /// <returns></returns>
        public void AddJobID_Print(uint plusNum)
        {
            // Same wrap as the fixed step, but with a caller-chosen increment. The overshoot is
            // dropped rather than carried, so 49990 plus 30 gives 50020, which becomes 1, not 10.
            this.Master_Job_ID_Print += plusNum;

            if (this.Master_Job_ID_Print > 50000)
            {
                this.Master_Job_ID_Print = 1;
            }
        }

        public uint GetJobID_TestPrint()
        {
            // Increments first and then clamps, so the returned ID is always within
            // JobID_Lower..JobID_Upper. For example, 55100 becomes 55101, which is above the upper
            // bound, so 55001 is returned. A counter below the range, such as 0 set elsewhere,
            // becomes 1 and is raised to 55001.
            Master_Job_ID_TestPrint++;

            if (Master_Job_ID_TestPrint > JobID_Upper)
            {
                Master_Job_ID_TestPrint = JobID_Lower;
            }
            else if (Master_Job_ID_TestPrint < JobID_Lower)
            {
                Master_Job_ID_TestPrint = JobID_Lower;
            }

            return Master_Job_ID_TestPrint;
        }

        public uint GetJobID_PricePrint()
        {
            // Same cycle as the test print counter over 55101..55200. For example, 55200 becomes
            // 55201, which wraps, so 55101 is returned.
            Master_Job_ID_PricePrint++;

            if (Master_Job_ID_PricePrint > PriceJobID_Upper)
            {
                Master_Job_ID_PricePrint = PriceJobID_Lower;
            }
            else if (Master_Job_ID_PricePrint < PriceJobID_Lower)
            {
                Master_Job_ID_PricePrint = PriceJobID_Lower;
            }

            return Master_Job_ID_PricePrint;
        }


        #endregion
    }

    /// <summary>
    /// Links one order's ID and display number to its label index message. The parameterless
    /// constructor leaves info null.
    /// </summary>
    public class CLabelIndexOutImageInfo
    {
        /// <summary>オーダーを一意に識別するためのオーダー管理ID</summary>
        public string Order_ID;

        /// <summary>オーダー番号</summary>
        public string Order_No_Disp;

        /// <summary>MES電文の入力/ディスクの格納場所情報</summary>
        public ManageQueue.EventMessagePrintLabelindexByOrder info;

        public CLabelIndexOutImageInfo()
        {
            Order_ID = string.Empty;
            Order_No_Disp = string.Empty;
        }

        public CLabelIndexOutImageInfo(string pOrder_ID, string pOrder_No_Disp, ManageQueue.EventMessagePrintLabelindexByOrder pInfo)
        {
            Order_ID = pOrder_ID;
            Order_No_Disp = pOrder_No_Disp;
            info = pInfo;
        }
    }

    /// <summary>
    /// One order's entry inside a priority group. Both constructors start IsExist at false, so an
    /// entry counts as unreceived until code elsewhere sets it.
    /// </summary>
    public class CLabelIndexGroupInfo_Item
    {
        /// <summary>オーダーを一意に識別するためのオーダー管理ID</summary>
        public string Order_ID;

        /// <summary>オーダー番号</summary>
        public string Order_No_Disp;

        /// <summary>MES電文が受信済みか</summary>
        public bool IsExist;

        public CLabelIndexGroupInfo_Item()
        {
            Order_ID = string.Empty;
            Order_No_Disp = string.Empty;
            IsExist = false;
        }

        public CLabelIndexGroupInfo_Item(string pOrder_ID, string pOrder_No_Disp)
        {
            Order_ID = pOrder_ID;
            Order_No_Disp = pOrder_No_Disp;
            IsExist = false;
        }
    }

    /// <summary>
    /// A set of orders sharing one priority. The item list is created empty, and priority stays at
    /// the enum's default of 0 until it is assigned.
    /// </summary>
    public class CLabelIndexGroupInfo
    {
        public List<CLabelIndexGroupInfo_Item> item;

        /// <summary>オーダーのプライオリティ</summary>
        public ManageQueue.eWholeDataPriority priority;

        public CLabelIndexGroupInfo()
        {
            item = new List<CLabelIndexGroupInfo_Item>();
        }
    }

    public class tWholeData_WGPOS
    {
        public uint State01 = 0;

        public uint State02 = 0;

        public uint State03 = 0;

        /// <summary>
        /// StartCountDateTime starts at DateTime.MinValue. RunningTimeCheckPoint starts at the
        /// moment the object is created, so the first RunningTimeCheck measures from construction.
        /// </summary>
        public DateTime StartCountDateTime = DateTime.MinValue;

        public uint RunningTime = 0;

        public DateTime RunningTimeCheckPoint = DateTime.Now;

        /// <summary>
        /// Printer_Status is compared with e_READY_BUSY.eBusy in RunningTimeCheck, and only that
        /// value makes running time accumulate.
        /// </summary>
        public uint Printer_Status = 2;

        public uint Paper_Processor_Status = 2;

        public uint Film_Processer_Status = 1;

        public uint Store_Number = 0;

        public string Machine_Type = string.Empty;

        public uint Serial_Number = 0;

        public string filmProcVer = string.Empty;

        public string filmProcChemical = string.Empty;

        public bool bPosConnectInitComplete = false;

        public bool bControllerInitComplete = false;

        public bool bRecvFilmDevReady = false;

        public bool bNexLab = false;

        /// <summary>
        /// 印画紙現像機から受信したレディー以外の連続回数(0530)
        /// </summary>
        public int iPR_Ng_Cnt = 0;

        /// <summary>
        /// 印画紙自動現像機のプロセサ動作に直接関係該当するエラーの連続回数(0530)
        /// </summary>
        public int iPP_Ng_Cnt = 0;

        /// <summary>
        /// フィルム現像機から受信したレディー以外の連続連続回数(0530)
        /// </summary>
        public int iFP_Ng_Cnt = 0;

        /// <summary>
        /// ラン時間のチェック
        /// </summary>
        public void RunningTimeCheck()
        {
            // Only time while the printer status equals busy is added. The checkpoint moves to now
            // in every case, so idle time since the last check is discarded instead of counted
            // later.
            if (this.Printer_Status == (uint)e_READY_BUSY.eBusy)
            {
                TimeSpan ts = DateTime.Now - this.RunningTimeCheckPoint;
                // The cast to uint truncates fractional seconds on every call. For example, three
                // busy checks 1.7 s apart add 1 s each, 3 s in total instead of 5.1 s, so frequent
                // checks undercount.
                this.RunningTime += (uint)ts.TotalSeconds;
            }

            RunningTimeCheckPoint = DateTime.Now;
        }

        /// <summary>
        /// ラン時間を返す。
        /// </summary>
        /// <returns></returns>
        public uint GetRunningTime()
        {
            // Reading the time also folds in the interval since the last checkpoint and moves the
            // checkpoint, so each read changes state.
            RunningTimeCheck();

            return RunningTime;
        }

    }

    public class tWholeData_FAD
    {

        public string sPrinterIP;

        public string sCID;

        public tWholeData_FAD()
        {
            sPrinterIP = string.Empty;

            sCID = string.Empty;
        }
    }

    /// <summary>
    /// Tracks which order IDs were sent to each dispenser IP, keeping at most one entry per IP
    /// through AddDispenserIPAddressList.
    /// </summary>
    public class CDisepneserInfo
    {
        public List<CDispenserIPAddressList> DispenserIPAddressList;

        public List<string> ErrorDispenserIPList;

        public CDisepneserInfo()
        {
            DispenserIPAddressList = new List<CDispenserIPAddressList>();
            ErrorDispenserIPList = new List<string>();
        }

        /// <summary>
        /// Adds Order_ID under ipAddress. If the IP has no entry yet, a new entry holding just this
        /// order is created. If the IP exists and already lists the order, nothing changes, so
        /// repeated calls do not duplicate IDs. For example, adding A then B for the same IP, and A
        /// again, leaves one entry with [A, B].
        /// </summary>
        public void AddDispenserIPAddressList(string ipAddress, string Order_ID)
        {
            // Recreates the list if it was set to null from outside, so the add always has a list
            // to work on.
            if (DispenserIPAddressList == null)
            {
                DispenserIPAddressList = new List<CDispenserIPAddressList>();
            }

            bool found = false;
            for (int ii = 0; ii < DispenserIPAddressList.Count; ii++)
            {
                if (DispenserIPAddressList[ii].IPAddress == ipAddress)
                {
                    for (int jj = 0; jj < DispenserIPAddressList[ii].Order_IDs.Count; jj++)
                    {
                        if (DispenserIPAddressList[ii].Order_IDs[jj] == Order_ID)
                        {
                            found = true;
                            break;
                        }
                    }
                    
                    // The IP matched and already holds this order, so the loop ends with found
                    // still true and no entry is added.
                    if(found == true)
                    {
                        break;
                    }

                    // The IP matched but the order is new, so it is appended to that entry.
                    // Setting found stops a second entry from being created for the same IP below.
                    DispenserIPAddressList[ii].Order_IDs.Add(Order_ID);

                    found = true;
                    break;
                }
            }

            if(found == false)
            {
                DispenserIPAddressList.Add(new CDispenserIPAddressList(ipAddress, Order_ID));
            }
        }

        /// <summary>
        /// Drops the whole entry for the IP together with all of its order IDs. The loop stops at
        /// the first match, which is enough because adding keeps one entry per IP. An unknown IP or
        /// a null list leaves everything unchanged.
        /// </summary>
        public void RemoveFullIPAddressList(string ipAddress)
        {
            if (DispenserIPAddressList == null)
            {
                return;
            }

            for (int ii = 0; ii < DispenserIPAddressList.Count; ii++)
            {
                if (DispenserIPAddressList[ii].IPAddress == ipAddress)
                {
                    DispenserIPAddressList.RemoveAt(ii);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true if any entry has this IP, and false for a null list or no match.
        /// </summary>
        public bool IsIncludeIPAddress(string ipAddress)
        {
            bool found = false;

            if (DispenserIPAddressList == null)
            {
                return found;
            }

            for (int ii = 0; ii < DispenserIPAddressList.Count; ii++)
            {
                if (DispenserIPAddressList[ii].IPAddress == ipAddress)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// The out list is never null. On a match it is the entry's own Order_IDs list rather than
        /// a copy, so changes the caller makes alter the stored entry. With no match, or a null
        /// list, it is a fresh empty list and the method returns false.
        /// </summary>
        public bool GetOrderIDs(string strIPAddress, out List<string> strOrderIDs)
        {
            bool found = false;
            strOrderIDs = new List<string>();
            if (DispenserIPAddressList == null)
            {
                return found;
            }

            for (int ii = 0; ii < DispenserIPAddressList.Count; ii++)
            {
                if (strIPAddress == DispenserIPAddressList[ii].IPAddress)
                {
                    strOrderIDs = DispenserIPAddressList[ii].Order_IDs;
                    found = true;
                    break;
                }
            }

            return found;
        }
    }

    public class CDispenserIPAddressList
    {
        public string IPAddress;

        public List<string> Order_IDs;

        public CDispenserIPAddressList()
        {
            IPAddress = string.Empty;
            Order_IDs = new List<string>();
        }

        /// <summary>
        /// Order_IDs has no field initializer, so at this point it is still null and the check
        /// always creates the list before the first order ID is added.
        /// </summary>
        public CDispenserIPAddressList(string strIPAddress, string strOrderID)
        {
            IPAddress = strIPAddress;
            
            if(Order_IDs == null)
            {
                Order_IDs = new List<string>();
            }

            Order_IDs.Add(strOrderID);
        }
    }

    public class OrderIDinCID
    {
        public string DPOF_CID;

        public int Division;

        public List<string> Order_ID;

        public OrderIDinCID()
        {
            DPOF_CID = string.Empty;
            Division = 0;
            Order_ID = new List<string>();
        }

    }
}
