/*
 * Keeps the acqImage list of a tWholeData in order. A new item is placed either by priority or,
 * after a paper-out, just behind the last order raised by hand; in the paper-out case PaperAllSort
 * then rebuilds the whole list. GetUsePaperList works out which paper types an order's print
 * channel settings use and encodes them as a four-slot key string. PaperAllSort_sub1 matches each
 * paper against the magazine groups and printers held in wholeData, so that PaperAllSort can
 * split, sort and regroup the queue and send the final order ID sequence to m_OD4P. The ascending
 * or descending variant is chosen on every call by CCommonConfigXml.getOrderPriority().
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.Controller.Common.XMLACC;



namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 管理オーダー 内包フェーズに対するDLL処理定義
    /// </summary>
    public partial class WholeStateMachine
    {
        #region 定数
        //プリント停止基準値
        private const int PRICE_PRINT_NO = 35000;
        // モード名称
        private const string NEGA = "Nega";
        private const string POSI = "Posi";
        private const string MEDIA = "Media";
        private const string FLATBEDSCANNER = "FlatbedScanner";
        private const string NETORDER = "NetOrder";
        private const string RAWMEDIA = "RawMedia";

        // フィルム
        private const string FILM110 = "110";
        private const string FILM120 = "120";
        private const string FILM135 = "135";
        private const string FILM240 = "240";
        private const string STANDARD = "Standard";
        private const string DIGICAME = "DigitalCamera";

        public const uint Judge_Upper = 44999;
        public const uint Judge_Lower = 40000;
        // 受注NO.55001以降、カラーサイズ表示、55000まではオーダーNo.表示
        public const uint JobID_Upper = 55100;
        public const uint JobID_Lower = 55001;

        private const int TEST_PRINT_NO = 40000;
        private const int m_ciMacAddrLen = 12;
        private const int m_ciEZCSerialPlusIPAddrLen = 16;
        /// <summary>
        /// These are the nCmdShow values of the Win32 ShowWindow call imported below: 1 shows and
        /// restores a window, 5 shows it at its current size and position.
        /// </summary>
        private const int SW_NORMAL = 1;
        private const int SW_SHOW = 5;
        private const int PRICESHEET_TRY_COUNT = 10;
        private const int PRICESHEET_TRY_TIMEOUT = 500;
        private const int STATE_COUNT1 = 6;
        private const int STATE_COUNT2 = 19;
        /// <summary>
        /// Both paths are relative, so they resolve against the process's current working directory
        /// and not against the executable's own folder.
        /// </summary>
        private const string wholeStateDataPath = "..\\data\\wholeStateData.xml";
        private const string BackupWholeStateDataPath = "..\\data\\bk_wholeStateData.xml";
        private const int AQUIRE_IMAGE_INTERVAL = 1000;
        private const int JUDGE_INTERVAL = 1000;
        private const int PRINT_OUTIMAGE_INTERVAL = 1000;
        private const int PRINT_INTERVAL = 2000;
        private const int MEDIA_OUTIMAGE_INTERVAL = 1000;
        #endregion




        #region 変数
        // PSにPrinterが応答送信したか
        bool IsDispPriceSheetScreen = false;

        // 応答フラグ
        bool[] m_ResponceTable;
        
		// タイマー監視
        ManageTimer m_Timer;

        // オーダキュー
        ManageQueueBuffer m_Queue;
        
        // 画像データ作成クラス 
        ZENROTIX.OutImageCreate.OutImageCreate m_outImageCreate;

        /// <summary>
        /// Of these output-device objects, PaperAllSort uses m_OD4P: it receives the final order ID
        /// sequence after every sort.
        /// </summary>
        OutDevice4TalmevexPrinter m_OD4P;
        OutDeviceRenveRex m_OD4Pub;
        OutDevice4EZLab m_OD4EZLab;
        OutDevice4EZSM m_OD4EZSM;

        frmSplashScreen m_splashFrm;            // 大画面
        proOperationFrm m_proOpeFrm;            // ブランク画面
        OprationScreenValue m_opeScrnVal;

        // オペレーション画面       
        OperationScreen.OperationScreen m_OpeScreen;

        // ジョブ管理
        COMMON.LOG.CTalmevexLogCommon2 m_OrderLog;
        // manage_orderデータ
        ZENROTIX.DB.manageOrder.manageOrderData m_manageOrderData;
        // observeFolder
        ZENROTIX.NHFplus.ObserveFolder m_obf;
        // ManageOrderProcスレッド
        ManageOrderProc m_orderSubThread = null;

        //manage_totalデータ
        ZENROTIX.DB.manageTotalData.manageTotalData m_manageTotalData;

        // NKCIF
        TALMEVEXImgIFCs.TALMEVEXImgIFCs m_TalmevexImgIfCs = null;

        private System.Diagnostics.Process m_InpcProcess;

        /// <summary>
        /// (pic)defaultsetting-04にLinkButtonから遷移した際に使用するプロセスID保持用
        /// </summary>
        private System.Diagnostics.Process m_settingModuleProc;

        // manage_EZiSClickデータ
        ZENROTIX.DB.manageEZiSClickData.manageEZiSClickData m_manageEZiSClickData;

        public manageEZOM m_ezom;

        /// <summary>
        /// パス型ラボがスプラッシュ表示回数
        /// </summary>
        private int PassingTimeIconCount = 0;
        #endregion 変数

        /// <summary>
        /// プリント用：nKPrinterControllerへの応答
        /// </summary>
        private int m_nPRINT_LOOP_CHANGE_PRINTER;              // talmevexPrinterへ送信回数

        /// <summary>
        /// プリント用：プリント状態変更に対する応答
        /// </summary>
        private int m_nEVENT_STATE_INITIALIZE_print;

        /// <summary>
        /// プリント用プリント画像作成：nKPrinterControllerへの応答
        /// </summary>
        private int m_nPRINT_OUTIMAGE_LOOP_CHANGE_PRINTER;              // talmevexPrinterへ送信回数

        /// <summary>
        /// プリント用画像作成：プリント状態変更に対する応答
        /// </summary>
        private int m_nEVENT_STATE_INITIALIZE_outimage;

        private bool m_bPOI_STATE_INITIALIZE_received;

        #region 外部関数
        [DllImport("talmevexCore280.dll", EntryPoint = "talmevexCore2_CheckHeadKey")]
        private static extern int talmevexCore2_CheckHeadKey(int num, int tim, int ADType);

        /// <summary>
        /// Win32 ShowWindow and SetForegroundWindow take a window handle. Here nCmdShow is one of
        /// the SW_ constants above.
        /// </summary>
        [DllImport("USER32.DLL", EntryPoint = "ShowWindow", CharSet = CharSet.Auto)]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow", CharSet = CharSet.Auto)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Win32 call that sets the minimum and maximum working-set sizes of the given process.
        /// With SetLastError the failure code can be read through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);
        #endregion 外部関数

        #region === メソッド ===

        #region privateメソッド

        /// <summary>
        /// オーダー優先フラグ判定(オーダー時）
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="addItem"></param>
        /// <returns></returns>
        private bool AquuireOrderPriority_Order(tWholeData wholeData, tWholeData_ACQUIRE_IMAGE_ITEM addItem)
        {
            // Inserts addItem before the first item whose priority value is strictly greater, so
            // the list stays sorted by ascending priority value.
            bool add_ok = false;
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                // Because the test is strict, a new item goes behind every item of equal priority,
                // so equal priorities keep their arrival order. Example: priority values [0, 0, 2]
                // and a new value of 1 insert at index 2, giving [0, 0, 1, 2].
                if (wholeData.acqImage[i].priority > addItem.priority)
                {
                    wholeData.acqImage.Insert(i, addItem);
                    add_ok = true;
                    break;
                }
            }
            // False means nothing was inserted, either because the list is empty or no item has a
            // greater value. The caller must then append addItem itself, or it is lost.
            return add_ok;
        }

        /// <summary>
        /// オーダー優先フラグ判定(ペーパー切れ時）
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="addItem"></param>
        /// <returns></returns>
        private bool AquuireOrderPriority_Paper(tWholeData wholeData, tWholeData_ACQUIRE_IMAGE_ITEM addItem)
        {
            bool add_ok = false;
            // Walking from the tail finds the last item raised by hand, so the new item goes after
            // every manually raised order but ahead of the rest.
            for (int i = wholeData.acqImage.Count - 1; i >= 0; i--)
            {   // 最後尾から逆順LOOP：OrderOperationUpDown判定１回目
                if (eOperationUpDown.OPERATED_UP == wholeData.acqImage[i].OrderOperationUpDown)
                {   // OrderOperationUpDownがOPERATED_UPならループを脱ける
                    int iNextPos = i + 1;
                    // An index equal to Count can only be reached with Add. Both branches place
                    // addItem directly after item i.
                    if (iNextPos >= wholeData.acqImage.Count)
                    {   // 添字がItem数を超えている場合
                        wholeData.acqImage.Add(addItem);                        
                    }
                    else
                    {   // 添字がItem数以内
                        wholeData.acqImage.Insert(i + 1, addItem);
                    }
                    add_ok = true;
                    break;
                }
            }
            // With no manually raised order in the list, the paper-out order goes to the very
            // front.
            if (false == add_ok)
            {   // 挿入できなかった場合
                if (wholeData.acqImage.Count == 0)
                {   // Itemが0の場合
                    wholeData.acqImage.Add(addItem);                    
                }
                else
                {   // Itemが1個以上ある場合
                    wholeData.acqImage.Insert(0, addItem);                    
                }
            }
            // Every paper-out insertion triggers a full regroup and a resend of the order to
            // m_OD4P, so the result is always true, unlike AquuireOrderPriority_Order.
            PaperAllSort(wholeData);
            return true;
        }

        /// <summary>
        /// オーダーから使用用紙を算出
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <returns></returns>
        private bool GetUsePaperList(string Order_ID, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChInfo
            , out string UsePaperListAsc, out string UsePaperListDesc
            , ref ZENROTIX.Controller.Common.XMLACC.Paper_Setting PaperSetting
            ,ManageQueue.eRegOrderType regOrderType)
        {
            // There are four paper slots. Paper type numbers in the settings are 1-based and are
            // used as No-1, so each must be 1 to 4 or the array index throws.
            int paperTypeOnOrderCount = 4;

            bool[] usePaper = new bool[paperTypeOnOrderCount];
            List<string> useList = new List<string>();
            int offSwCount = 0;
            bool useAll = false;
            // The group name is copied into the caller's PaperSetting, because PaperAllSort_sub1
            // later matches m_VGroup_Name[0] against the loaded magazine groups.
            PaperSetting.m_VGroup_Name = printChInfo.m_FPaper_Setting.m_VGroup_Name;            
            // Price sheet and media label orders look only at their own switch. They never count
            // off switches, so useAll stays false for them.
            if (regOrderType == ZENROTIX.Controller.ManageQueue.eRegOrderType.PriceSheet) 
            {
                // プライスシートオーダーには発注枚数があるため、搭載カラーサイズオーダーだが出力しない場合があるため個別に扱う。                
                if(printChInfo.m_VPricingSheetPrintSetting.Count > 0 )
                {
                    if (printChInfo.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON)
                    {
                        // Only the first entry of m_VPricingSheetPrintSetting is looked at, both
                        // here and in the general branch below.
                        usePaper[printChInfo.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No - 1] = true;
                    }
                }
            }
            else if (regOrderType == ZENROTIX.Controller.ManageQueue.eRegOrderType.MediaLabel) 
            {
                // 台紙ラベル情報には発注枚数があるため、搭載カラーサイズオーダーだが出力しない場合があるため個別に扱う。
                
                if (printChInfo.m_FOutput_Media_Setting.m_FLabelIndexSw == (uint)eOnOff.ON)
                {
                    usePaper[printChInfo.m_FOutput_Media_Setting.m_FPaper_Type_No - 1] = true;
                }
            }
            else
            {
                // Each of the four output kinds either marks its papers or adds one to offSwCount.
                // The C, P and H print sizes may share a paper type number, which just sets the
                // same slot again.
                if (printChInfo.m_FPrint_Setting.m_FOutPrintSw == (uint)eOnOff.ON)
                {
                    usePaper[printChInfo.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No-1] = true;
                    usePaper[printChInfo.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No-1] = true;
                    usePaper[printChInfo.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No-1] = true;
                }
                else
                {   // SW off=1個 
                    offSwCount++;
                }
                // Index prints mark the papers for 135, 240 and media; any that share a slot
                // collapse into one.
                if (printChInfo.m_FIndex_Print_Setting.m_FOutIndexSw == (uint)eOnOff.ON)
                {
                    usePaper[printChInfo.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No-1] = true;
                    usePaper[printChInfo.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No-1] = true;
                    usePaper[printChInfo.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No-1] = true;
                }
                else
                {   // SW off=1個 
                    offSwCount++;
                }
                // If the label switch is on but the order lookup fails, or the launch value is not
                // 1, no paper is marked and offSwCount is not raised either, so the all-papers
                // fallback below cannot be reached for this order.
                if (printChInfo.m_FOutput_Media_Setting.m_FLabelIndexSw == (uint)eOnOff.ON)
                {
                    ZENROTIX.Controller.Common.XMLACC.Order_Info order_Data;
                    if (m_manageOrderData.selectOrder_InfoToStruct(Order_ID, out order_Data))
                    {   // オーダーデータから台紙ラベル情報取得
                        // Only the first media-out entry and its first launch value decide whether
                        // the media label paper is needed.
                        if (order_Data.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] == 1)
                        {   // 従来はfor文でm_VOutMeidaLaunch(LaunchCountの数分まわっていたが、求めたいのは一つ目の値なので簡略化
                            usePaper[printChInfo.m_FOutput_Media_Setting.m_FPaper_Type_No-1] = true;
                        }
                    }
                }
                else
                {   // SW off=1個 
                    offSwCount++;
                }
                // When the pricing sheet list is empty nothing is counted, so offSwCount can reach
                // at most 3 and useAll is never set.
                if (printChInfo.m_VPricingSheetPrintSetting.Count > 0)
                {
                    if (printChInfo.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)eOnOff.ON)
                    {
                        usePaper[printChInfo.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No-1] = true;
                    }
                    else
                    {   // SW off=1個 
                        offSwCount++;
                    }
                }
                // Example: print, index, label and pricing sheet all off gives offSwCount = 4.
                // Every configured paper type then counts as used, and true is returned to the
                // caller.
                if (offSwCount >= 4)
                {
                    // 印一枚も出力しない場合、上位都合で印刷してしまう可能性があるため
                    // 全ての使用用紙を使用可能に指定する
                    useAll = true;
                    // Slots are marked for as many entries as m_VPaper_Type holds, starting at
                    // slot 0, independent of the type numbers used above.
                    for (int i = 0; i < printChInfo.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                    {
                        usePaper[i] = true;
                    }
                }
            }

            for (int i = 0; i < usePaper.Length; i++)
            {   // 使用する用紙の数だけ
                if (usePaper[i] == true)
                {   // 使用する用紙の場合
                    // The key is m_FHaba padded to eight digits and m_FMensitu padded to two, for
                    // example 89 and 5 giving "00000089_05". With fixed widths, string order
                    // matches numeric order for values that fit.
                    string strUsePaperList = string.Format("{0:00000000}_{1:00}", printChInfo.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba, printChInfo.m_FPaper_Setting.m_VPaper_Type[i].m_FMensitu);
                    bool sameListFlag = false;
                    for (int j = 0; j < useList.Count; j++)
                    {   // 使用用紙リストの登録数だけ
                        if (strUsePaperList == useList[j])
                        {   // 用紙が登録されている場合
                            sameListFlag = true;
                            break;
                        }
                    }
                    // Two slots whose papers give the same key count once. Only the paper type of
                    // the lower slot index is copied into PaperSetting.
                    if (sameListFlag == false)
                    {   // 用紙が登録されていない場合
                        // Appends to the caller's ref list. Nothing here clears it first, so the
                        // caller decides whether it starts empty.
                        PaperSetting.m_VPaper_Type.Add(printChInfo.m_FPaper_Setting.m_VPaper_Type[i]);
                        bool newFlag = true;// オーダーの印刷に使用する用紙は、「幅・人数」が等しい場合、新規追加しない                                            
                        for (int n = 0; n < useList.Count; n++)
                        {   // リスト数だけ
                            if (useList[n] == strUsePaperList)
                            {   // 幅・人数が等しい場合
                                newFlag = false;
                                break;
                            }
                        }
                        if (newFlag == true)
                        {   // 幅・人数が新規の場合
                            useList.Add(strUsePaperList);// リストに追加
                        }
                    }
                }
            }
            // The sort runs before the strings are built, so both outputs list keys in ascending
            // order, and the Desc output receives the same text as the Asc output.
            useList.Sort();
            UsePaperListAsc = string.Empty;
            UsePaperListDesc = string.Empty;
            // Each key gets a leading underscore. For example, keys A and B give "_A_B".
            for (int i = 0; i < useList.Count; i++)
            {
                UsePaperListAsc = UsePaperListAsc + "_" + useList[i];
                UsePaperListDesc = UsePaperListDesc + "_" + useList[i];
            }
            // Empty slots are padded at the front up to four. The first pad has no trailing
            // underscore because the built string already starts with one. Example with two keys:
            // "_A_B" becomes "00000000_00_A_B", then "00000000_00_00000000_00_A_B". With no keys
            // the result is four zero keys joined by underscores.
            for (int i = 0; i < usePaper.Length - useList.Count; i++)
            {
                if (i == 0)
                {
                    UsePaperListAsc = "00000000_00" + UsePaperListAsc;
                    UsePaperListDesc = "00000000_00" + UsePaperListDesc;
                }
                else
                {
                    UsePaperListAsc = "00000000_00_" + UsePaperListAsc;
                    UsePaperListDesc = "00000000_00_" + UsePaperListDesc;
                }
            }
            return useAll;
        }

        /// <summary>
        /// ペーパーソート
        /// </summary>
        /// <param name="wholeData"></param>
        private void PaperAllSort(tWholeData wholeData)
        {
            // The first pass sorts every queue item into one group: paper-out, print-locked,
            // constancy, or sort target. Only sort targets get fresh paper information from
            // PaperAllSort_sub1.
            m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog ()■■"));
            List<string> holdOrders = new List<string>();
            List<string> interruptOrders = new List<string>();
            List<string> sortTargetOrders = new List<string>();
            List<string> constancyOrders = new List<string>();
            List<string> sortZeroOrders = new List<string>();
            List<string> sortNotZeroOrders = new List<string>();
            List<int> opeZeroOrdersPos = new List<int>();
            List<string> opeZeroOrders = new List<string>();
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                // An order counts as paper-out only when it is HIGH priority with the PAPER_OUT
                // reason. Such orders keep whatever paperResInfo they already had.
                if (wholeData.acqImage[i].priority != eWholeDataPriority.HIGH
                    || wholeData.acqImage[i].highPriorityReason != eHighPriorityReason.PAPER_OUT)
                {// ペーパー切れ発生オーダー以外
                    tOrderData order_Data;
                    if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out order_Data))
                    {
                        // The reset means held and constancy items carry no paper information.
                        // PaperAllSort_sub2 then leaves them out of both sort lists.
                        wholeData.acqImage[i].paperResInfo = null;
                        // Orders showing the print lock icon keep their relative order and are
                        // placed first by PaperAllSort_sub5.
                        if (order_Data.dispData.isLockIcon != eIsPrintLockEnabled.IS_ENABLED)
                        {
                            // Orders in CONSTANCY or CONSTANCY_STOP are not sorted. They go after
                            // the sorted orders.
                            if (wholeData.acqImage[i].state != eWholeDataState.CONSTANCY
                                && wholeData.acqImage[i].state != eWholeDataState.CONSTANCY_STOP)
                            {// 恒常状態以外
                                sortTargetOrders.Add(wholeData.acqImage[i].Order_ID);

                                // Usable and unusable paper counts and key strings are worked out
                                // against the magazine state stored in wholeData.
                                PaperAllSort_sub1(wholeData.paperSortValidMagazineGroup
                                    , wholeData.paperSortValidMagazinePrinter,wholeData.acqImage[i]);
                            }
                            else
                            {// 恒常状態
                                constancyOrders.Add(wholeData.acqImage[i].Order_ID);
                            }                            
                        }
                        else
                        {// プリントロックありオーダー
                            holdOrders.Add(wholeData.acqImage[i].Order_ID);
                        }
                    }
                }
                else
                {// ペーパー切れ発生オーダー
                    interruptOrders.Add(wholeData.acqImage[i].Order_ID);
                }
            }
            // This records which sort targets were moved up or down by hand, and at what position,
            // so the paper sort cannot move them.
            for (int i = 0; i < sortTargetOrders.Count; i++)
            {
                for (int j = 0; j < wholeData.acqImage.Count; j++)
                {
                    if (sortTargetOrders[i] == wholeData.acqImage[j].Order_ID)
                    {
                        if (                            
                            (wholeData.acqImage[j].OrderOperationUpDown == eOperationUpDown.OPERATED_UP
                                || wholeData.acqImage[j].OrderOperationUpDown == eOperationUpDown.OPERATED_DOWN)
                        )
                        {// 手動・優先操作オーダー
                            // i is the order's index within sortTargetOrders, not within acqImage.
                            // It is used later as the reinsert position in the merged result.
                            opeZeroOrdersPos.Add(i);
                            opeZeroOrders.Add(sortTargetOrders[i]);
                            break;
                        }
                    }
                }
            }            
            // Any item that still has paperResInfo is split into the sort lists, including
            // paper-out items that kept earlier information. PaperAllSort_sub5 later places each
            // ID only once, at its first group.
            PaperAllSort_sub2(wholeData.acqImage,sortZeroOrders,sortNotZeroOrders);            
            // The comparison rules of the sort types order orders that have at least one paper
            // loaded in a magazine.
            List<string> result1 = PaperAllSort_sub4(wholeData.acqImage, sortNotZeroOrders);            
            // Orders with no usable paper are ordered only by the key string chosen in
            // PaperAllSort_sub6.
            List<string> result2 = PaperAllSort_sub6(wholeData.acqImage, sortZeroOrders);            
            if (result1.Count > 0)
            {
                for (int i = 0; i < result1.Count; i++)
                {
                    m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog 装着マガジン数>0のオーダーについてソートを行う■■{0} : OrderID={1}", i, result1[i]));
                }
            }
            if (result2.Count > 0)
            {
                for (int i = 0; i < result2.Count; i++)
                {
                    m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog 装着マガジン数=0のオーダーについてソートを行う■■{0} : OrderID={1}", i, result2[i]));
                }
            }
            // Orders with usable paper come before orders with none.
            for (int i = 0; i < result2.Count; i++)
            {
                result1.Add(result2[i]);
            }
            // Manually moved orders are taken out of the sorted result before being put back at
            // fixed places.
            for (int i = 0; i < opeZeroOrders.Count; i++)
            {
                for (int j = 0; j < result1.Count; j++)
                {
                    if (opeZeroOrders[i] == result1[j])
                    {
                        result1.RemoveAt(j);
                        break;
                    }
                }
            }            
            // Positions are filled in ascending order. Example: targets [A, B, C] with B moved by
            // hand at index 1 and sorted result [B, C, A]. Removing B gives [C, A], and inserting
            // B at 1 gives [C, B, A].
            for (int i = 0; i < opeZeroOrders.Count; i++)
            {
                result1.Insert(opeZeroOrdersPos[i],opeZeroOrders[i]);
            }

            // The final order is: print-locked, paper-out, sorted targets, then constancy orders.
            wholeData.acqImage = PaperAllSort_sub5(wholeData.acqImage
                , holdOrders
                , interruptOrders
                , result1
                , constancyOrders);

            if (wholeData.acqImage.Count > 0)
            {
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    // Items with no paperResInfo, such as held and constancy orders, throw on this
                    // log line. The catch keeps the loop going for the rest.
                    try
                    {
                        // A value of 1 selects the ascending strings. The sort helpers test the
                        // same setting against eOnOff.ON.
                        if ( 1 == CCommonConfigXml.getOrderPriority())
                        {
                            m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog ソート結果(小さい順)■■{0} : OrderID={1} : OrderNoDisp={2} : ASC = [{3}],[{4}]", i, wholeData.acqImage[i].Order_ID, wholeData.acqImage[i].OrderNoDisp, wholeData.acqImage[i].paperResInfo.validPaperAscStr, wholeData.acqImage[i].paperResInfo.invalidPaperAscStr));
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(3, string.Format("■■PaperSortLog ソート結果(大きい順)■■{0} : OrderID={1} : OrderNoDisp={2} : ASC = [{3}],[{4}]", i, wholeData.acqImage[i].Order_ID, wholeData.acqImage[i].OrderNoDisp, wholeData.acqImage[i].paperResInfo.validPaperDescStr, wholeData.acqImage[i].paperResInfo.invalidPaperDescStr));
                        }
                    }
                    catch(Exception e)
                    {
                        m_OrderLog.LogToMemory(0, "PaperAllSort()_1 Exception : " + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    }
                }
            }

            // The full ID sequence, not just the changed part, is passed on so the device side can
            // take the new queue order as a whole.
            List<string> otherChange = new List<string>();
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                otherChange.Add(wholeData.acqImage[i].Order_ID);
            }
            m_OD4P.ChangeOrder(otherChange, string.Empty);
        }
        /// <summary>
        /// Builds the new list group by group, in the order the four lists are given. Every matched
        /// item is removed from acqImage, so an ID named in two lists appears only in the first.
        /// The result holds only items named in one of the lists; IDs not found are skipped.
        /// </summary>
        private List<tWholeData_ACQUIRE_IMAGE_ITEM> PaperAllSort_sub5(List<tWholeData_ACQUIRE_IMAGE_ITEM> acqImage
            , List<string> printingOrders
            , List<string> interruptOrders
            , List<string> sortOrdersResult
            , List<string> etcOrders)
        {
            List<tWholeData_ACQUIRE_IMAGE_ITEM> result = new List<tWholeData_ACQUIRE_IMAGE_ITEM>();
            for (int i = 0; i < printingOrders.Count; i++)
            {// 印刷中オーダー
                for (int j = 0; j < acqImage.Count; j++)
                {
                    if (printingOrders[i] == acqImage[j].Order_ID)
                    {
                        result.Add(acqImage[j]);
                        // Removing also shrinks the list that was passed in. PaperAllSort replaces
                        // wholeData.acqImage with the returned list.
                        acqImage.RemoveAt(j);
                        break;
                    }
                }
            }            
            for (int i = 0; i < interruptOrders.Count; i++)
            {// ペーパー切れ割りこ発生オーダー
                for (int j = 0; j < acqImage.Count; j++)
                {
                    if (interruptOrders[i] == acqImage[j].Order_ID)
                    {
                        result.Add(acqImage[j]);
                        acqImage.RemoveAt(j);
                        break;
                    }
                }
            }
            for (int i = 0; i < sortOrdersResult.Count; i++)
            {// 印刷待機中オーダー(プリロック解除)
                for (int j = 0; j < acqImage.Count; j++)
                {
                    if (sortOrdersResult[i] == acqImage[j].Order_ID)
                    {
                        result.Add(acqImage[j]);
                        acqImage.RemoveAt(j);
                        break;
                    }
                }
            }
            for (int i = 0; i < etcOrders.Count; i++)
            {// その他オーダー
                for (int j = 0; j < acqImage.Count; j++)
                {
                    if (etcOrders[i] == acqImage[j].Order_ID)
                    {
                        result.Add(acqImage[j]);
                        acqImage.RemoveAt(j);
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds one sort entry per order with usable paper, carrying its counts, key strings, its
        /// index within sortOrders, and its ID. The order comes from the comparison defined by
        /// paperSortAsc or paperSortDesc.
        /// </summary>
        private List<string> PaperAllSort_sub4(List<tWholeData_ACQUIRE_IMAGE_ITEM> aquImage, List<string> sortOrders)
        {
            List<string> result = new List<string>();

            List<paperSortAsc> paperSortAsc = new List<paperSortAsc>();
            List<paperSortDesc> paperSortDesc = new List<paperSortDesc>();

            for (int i = 0; i < sortOrders.Count; i++)
            {
                for (int j = 0; j < aquImage.Count; j++)
                {
                    if (aquImage[j].Order_ID == sortOrders[i])
                    {
                        // The setting is read again for every item and again before sorting.
                        // Ascending entries are built only when it equals eOnOff.ON.
                        if (CCommonConfigXml.getOrderPriority() == (uint)eOnOff.ON)
                        {
                            paperSortAsc.Add(new paperSortAsc(
                                    aquImage[j].paperResInfo.validPaperNum,
                                    aquImage[j].paperResInfo.invalidPaperNum,
                                    aquImage[j].paperResInfo.validPaperAscStr,
                                    aquImage[j].paperResInfo.invalidPaperAscStr,
                                    i,
                                    sortOrders[i]));
                        }
                        else
                        {
                            paperSortDesc.Add(new paperSortDesc(
                                    aquImage[j].paperResInfo.validPaperNum,
                                    aquImage[j].paperResInfo.invalidPaperNum,
                                    aquImage[j].paperResInfo.validPaperDescStr,
                                    aquImage[j].paperResInfo.invalidPaperDescStr,
                                    i,
                                    sortOrders[i]));
                        }
                        // Stops at the first item with a matching ID, so a duplicate ID in the
                        // queue gives only one entry.
                        break;
                    }
                }
            }

            if (CCommonConfigXml.getOrderPriority() == (uint)eOnOff.ON)
            {
                paperSortAsc.Sort();
                for (int i = 0; i < paperSortAsc.Count; i++)
                {
                    result.Add(paperSortAsc[i].Order_ID);
                }
            }
            else
            {
                paperSortDesc.Sort();
                for (int i = 0; i < paperSortDesc.Count; i++)
                {
                    result.Add(paperSortDesc[i].Order_ID);
                }
            }
            return result;
        }
        /// <summary>
        /// Orders with no usable paper are sorted by a single key string. That string always lists
        /// every paper of the order, because PaperAllSort_sub1 puts all papers of a media-only
        /// order in the valid strings and, with no usable paper, all papers of any other order in
        /// the invalid strings.
        /// </summary>
        private List<string> PaperAllSort_sub6(List<tWholeData_ACQUIRE_IMAGE_ITEM> aquImage, List<string> sortOrders)
        {
            List<string> result = new List<string>();

            List<paperZeroSortAsc> paperSortAsc = new List<paperZeroSortAsc>();
            List<paperZeroSortDesc> paperSortDesc = new List<paperZeroSortDesc>();
            for (int i = 0; i < sortOrders.Count; i++)
            {
                for (int j = 0; j < aquImage.Count; j++)
                {
                    if (aquImage[j].Order_ID == sortOrders[i])
                    {
                        // The index i is kept in each entry alongside the key string and ID, as in
                        // PaperAllSort_sub4.
                        if (CCommonConfigXml.getOrderPriority() == (uint)eOnOff.ON)
                        {
                            if (true == aquImage[j].MediaOnlyFlg)
                            {
                                paperSortAsc.Add(new paperZeroSortAsc(
                                   aquImage[j].paperResInfo.validPaperAscStr,
                                   i,
                                   sortOrders[i]));
                            }
                            else
                            {
                                paperSortAsc.Add(new paperZeroSortAsc(
                                   aquImage[j].paperResInfo.invalidPaperAscStr,
                                   i,
                                   sortOrders[i]));
                            }
                        }
                        else
                        {
                            if (true == aquImage[j].MediaOnlyFlg)
                            {
                                paperSortDesc.Add(new paperZeroSortDesc(
                                      aquImage[j].paperResInfo.validPaperDescStr,
                                      i,
                                      sortOrders[i]));
                            }
                            else
                            {
                                paperSortDesc.Add(new paperZeroSortDesc(
                                    aquImage[j].paperResInfo.invalidPaperDescStr,
                                    i,
                                    sortOrders[i]));
                            }
                        }
                        break;
                    }
                }
            }

            if (CCommonConfigXml.getOrderPriority() == (uint)eOnOff.ON)
            {
                paperSortAsc.Sort();
                for (int i = 0; i < paperSortAsc.Count; i++)
                {
                    result.Add(paperSortAsc[i].Order_ID);
                }
            }
            else
            {
                paperSortDesc.Sort();
                for (int i = 0; i < paperSortDesc.Count; i++)
                {
                    result.Add(paperSortDesc[i].Order_ID);
                }
            }

            return result;
        }
        /// <summary>
        /// Splits items by their usable paper count. An item whose paperResInfo is null is in
        /// neither list.
        /// </summary>
        private void PaperAllSort_sub2(List<tWholeData_ACQUIRE_IMAGE_ITEM> aquImage, List<string> sortZeroOrders, List<string> sortNotZeroOrders)
        {
            for (int i = 0; i < aquImage.Count; i++)
            {
                // Held and constancy items were reset to null by PaperAllSort. Paper-out items are
                // included only if they still carry older information.
                if (aquImage[i].paperResInfo != null)
                {
                    if (aquImage[i].paperResInfo.validPaperNum == 0)
                    {
                        sortZeroOrders.Add(aquImage[i].Order_ID);
                    }
                    else
                    {
                        sortNotZeroOrders.Add(aquImage[i].Order_ID);
                    }
                }
            }
        }
        /// <summary>
        /// Fills a new CSortResInfo for one order: how many of its papers are usable in currently
        /// loaded magazines, and four-slot key strings for usable and unusable papers in ascending
        /// and descending order.
        /// </summary>
        private void PaperAllSort_sub1(List<CPaperSortValidMagazineGroup> paperSortValidMagazineGroup, List<CPaperSortValidMagazinePrinter> paperSortValidMagazinePrinter, tWholeData_ACQUIRE_IMAGE_ITEM item)
        {
            item.paperResInfo = new CSortResInfo();
            // The total is the number of paper types GetUsePaperList copied into PaperSetting for
            // this order.
            item.paperResInfo.usePaperNum = item.PaperSetting.m_VPaper_Type.Count;

            List<int> validPaper = new List<int>();
            List<string> validAscPaper = new List<string>();
            List<string> invalidAscPaper = new List<string>();

            // With no magazine group loaded, every paper counts as unusable, and the printer check
            // below is skipped even for papers with an extended machine type.
            if (paperSortValidMagazineGroup.Count == 0)
            {// 装着されているマガジン台数が0の場合
                item.paperResInfo.invalidPaperNum = item.paperResInfo.usePaperNum;
                item.paperResInfo.validPaperNum = 0;
            }
            else
            {// 装着されているマガジン台数が0以上の場合
                for (int i = 0; i < item.PaperSetting.m_VPaper_Type.Count; i++)
                {
                    // Papers with an extended machine type are matched by their first machine type
                    // name against each printer, and by their first paper name against that
                    // printer's magazines. Each printer that matches adds one to the usable count.
                    if (item.PaperSetting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count > 0)
                    {// 拡張仕様有りの場合
                        for (int j = 0; j < paperSortValidMagazinePrinter.Count; j++)
                        {//  プリンタ情報ループ
                            if (item.PaperSetting.m_VPaper_Type[i].m_VCustom_MachineTypeName[0] == paperSortValidMagazinePrinter[j].Custom_MachineTypeName)
                            {// 拡張仕様が等しい場合
                                for (int k = 0; k < paperSortValidMagazinePrinter[j].magazine.Count; k++)
                                {// マガジンループ
                                    // The break leaves only the magazine loop, so the search goes
                                    // on with the next printer.
                                    if (item.PaperSetting.m_VPaper_Type[i].m_VPaperName[0] == paperSortValidMagazinePrinter[j].magazine[k].PaperName)
                                    {// 用紙名が等しい場合
                                        item.paperResInfo.validPaperNum++;
                                        validPaper.Add(i);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {// 拡張仕様無しの場合
                        // Papers without an extended type are matched against magazines in groups
                        // named like the order's first group name. However many groups match, the
                        // paper counts once.
                        int cnt = 0;
                        int val = 0;
                        for (int j = 0; j < paperSortValidMagazineGroup.Count; j++)
                        {
                            if (item.PaperSetting.m_VGroup_Name[0] == paperSortValidMagazineGroup[j].GroupName)
                            {
                                for (int k = 0; k < paperSortValidMagazineGroup[j].magazine.Count; k++)
                                {
                                    if (item.PaperSetting.m_VPaper_Type[i].m_VPaperName[0] == paperSortValidMagazineGroup[j].magazine[k].PaperName)
                                    {
                                        cnt++;
                                        val = i;
                                        break;
                                    }
                                }
                            }
                        }
                        if (cnt > 0)
                        {
                            item.paperResInfo.validPaperNum++;
                            validPaper.Add(val);
                        }
                    }
                }
                // The unusable count is the order's paper total minus the usable count.
                item.paperResInfo.invalidPaperNum = item.paperResInfo.usePaperNum - item.paperResInfo.validPaperNum;
            }
            // 優先マガジン適合用紙
            for (int i = 0; i < item.PaperSetting.m_VPaper_Type.Count; i++)
            {
                bool flg = false;
                // バイ台紙のオーダーについてはmagazine対象として取扱う
                if (item.MediaOnlyFlg)
                {// バイ台紙のみオーダーの場合　
                    flg = true;
                }
                else
                {
                    for (int j = 0; j < validPaper.Count; j++)
                    {
                        if (i == validPaper[j])
                        {
                            flg = true;
                            break;
                        }
                    }
                }
                if (flg == true)
                {
                    // The same zero-padded m_FHaba and m_FMensitu key as in GetUsePaperList.
                    validAscPaper.Add(string.Format("{0:00000000}_{1:00}", item.PaperSetting.m_VPaper_Type[i].m_FHaba, item.PaperSetting.m_VPaper_Type[i].m_FMensitu));
                }
                else
                {
                    invalidAscPaper.Add(string.Format("{0:00000000}_{1:00}", item.PaperSetting.m_VPaper_Type[i].m_FHaba, item.PaperSetting.m_VPaper_Type[i].m_FMensitu));
                }
            }
            // Each list is sorted on its own, so the usable and unusable strings are each in
            // ascending key order.
            validAscPaper.Sort();
            invalidAscPaper.Sort();
            // Each key is followed by an underscore. For example, keys A and B give "A_B_".
            for (int i = 0; i < validAscPaper.Count; i++)
            {
                item.paperResInfo.validPaperAscStr = item.paperResInfo.validPaperAscStr + validAscPaper[i] + "_";
            }
            // Pads at the end, unlike GetUsePaperList, up to four slots; the last pad has no
            // trailing underscore. Example with one key A: "A_" then three pads gives
            // "A_00000000_00_00000000_00_00000000_00". With no keys the result is four zero keys
            // joined by underscores.
            for (int i = 0; i < 4 - validAscPaper.Count; i++)
            {
                if (i == 3 - validAscPaper.Count)
                {
                    item.paperResInfo.validPaperAscStr = item.paperResInfo.validPaperAscStr + "00000000_00";
                }
                else
                {
                    item.paperResInfo.validPaperAscStr = item.paperResInfo.validPaperAscStr + "00000000_00_";
                }
            }
            for (int i = 0; i < invalidAscPaper.Count; i++)
            {
                item.paperResInfo.invalidPaperAscStr = item.paperResInfo.invalidPaperAscStr + invalidAscPaper[i] + "_";
            }
            // The same end padding is applied to the unusable keys, so both ascending strings
            // always hold four slots when fewer than four keys exist.
            for (int i = 0; i < 4 - invalidAscPaper.Count; i++)
            {
                if (i == 3 - invalidAscPaper.Count)
                {
                    item.paperResInfo.invalidPaperAscStr = item.paperResInfo.invalidPaperAscStr + "00000000_00";
                }
                else
                {
                    item.paperResInfo.invalidPaperAscStr = item.paperResInfo.invalidPaperAscStr + "00000000_00_";
                }
            }
            if (validAscPaper.Count > 0)
            {
                // The descending string reuses the ascending list read backwards, so keys B and A
                // give "B_A_" before padding.
                for (int i = validAscPaper.Count - 1; i >= 0; i--)
                {
                    item.paperResInfo.validPaperDescStr = item.paperResInfo.validPaperDescStr + validAscPaper[i] + "_";
                }
            }
            // Padding stays at the end in the descending strings too, so empty slots always come
            // after the real keys.
            for (int i = 0; i < 4 - validAscPaper.Count; i++)
            {
                if (i == 3 - validAscPaper.Count)
                {
                    item.paperResInfo.validPaperDescStr = item.paperResInfo.validPaperDescStr + "00000000_00";
                }
                else
                {
                    item.paperResInfo.validPaperDescStr = item.paperResInfo.validPaperDescStr + "00000000_00_";
                }
            }
            if (invalidAscPaper.Count > 0)
            {
                // Unusable keys are reversed the same way to give the descending unusable string.
                for (int i = invalidAscPaper.Count - 1; i >= 0; i--)
                {
                    item.paperResInfo.invalidPaperDescStr = item.paperResInfo.invalidPaperDescStr + invalidAscPaper[i] + "_";
                }
            }
            // The descending unusable string is padded like the others, finishing the four strings
            // that PaperAllSort_sub4 and PaperAllSort_sub6 read.
            for (int i = 0; i < 4 - invalidAscPaper.Count; i++)
            {
                if (i == 3 - invalidAscPaper.Count)
                {
                    item.paperResInfo.invalidPaperDescStr = item.paperResInfo.invalidPaperDescStr + "00000000_00";
                }
                else
                {
                    item.paperResInfo.invalidPaperDescStr = item.paperResInfo.invalidPaperDescStr + "00000000_00_";
                }
            }
        }
        #endregion

        #endregion  //メソッド
    }
}
