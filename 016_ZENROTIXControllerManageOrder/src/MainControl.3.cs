/*
 * Static helpers on MainControl that work out label sheet counts and total print counts and build
 * the order record handed to a dispenser. Label sheet counts come from one of two sources, either
 * the judge table items or the image count in merge data read from disk. Each source is divided by
 * the per-sheet COUNT read from the label template's profile section and rounded up.
 * GetDispenserOrderInfo loads Order_Info from the database and combines it with the start job's
 * priority, the order's sort jobs and the total from GetTotalPrintSence. The remaining helpers map
 * price order IDs through PriceImageData, compare the printer priority list against dispenser
 * info, and test for a customer ID.
 */
using System;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.WIN32API;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 制御に関するモジュール群
    /// </summary>
    public partial class MainControl
    {
        #region IPラベルのインデックス印刷枚数算出
        /// <summary>
        /// IPラベルのインデックス印刷枚数算出
        /// </summary>
        /// <param name="orderData"></param>
        /// <returns></returns>
        public static uint GetLabelIndexPrintNum(ref tOrderData orderData, Order_Info orderInfo)
        {
            // LabelCount collects the number of label entries, and LabelNum is the number of
            // sheets derived from it.
            uint LabelNum = 0;
            uint LabelCount = 0;
            int i;
            int j;
            int k;
            int l;
            int m;
            int n;

            // When SavePassFrame is 0, only items with PrintRept above 0 are counted. Any other
            // value takes the pass-through branch, which counts items regardless of PrintRept.
            if (orderData.orderData.SavePassFrame == 0)
            {
                for (i = 0; i < orderData.judgeTbl.Count; i++)
                {
                    for (j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                    {
                        // For text-only orders an item is counted once for each acquireTbl row
                        // with the same Piece_ID for which IsCheckNonImageData returns false for
                        // the item's frame number. Rows with other Piece_IDs contribute nothing.
                        if (orderData.dispData.IsNoneImageOrder == true)
                        {
                            // テキストだけ取り込み、ラベル除外データかどうか
                            for (k = 0; k < orderData.acquireTbl.Count; k++)
                            {
                                if (orderData.acquireTbl[k].Piece_ID == orderData.judgeTbl[i].Piece_ID
                                    && IsCheckNonImageData(orderData.acquireTbl[k], (int)orderData.judgeTbl[i].item[j].Frame_No) == false)
                                {
                                    if(orderData.judgeTbl[i].item[j].PrintRept > 0)
                                    {
                                        LabelCount++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Image orders need no acquireTbl lookup; a positive repeat count is
                            // enough.
                            if (orderData.judgeTbl[i].item[j].PrintRept > 0)
                            {
                                LabelCount++;
                            }
                        }
                    }
                }
            }
            else
            {
                //前面パススルー有りのオーダー
                for (l = 0; l < orderData.judgeTbl.Count; l++)
                {
                    // The pass-through branch ignores PrintRept, so items with zero repeats are
                    // still given a label.
                    if (orderData.dispData.IsNoneImageOrder == true)
                    {
                        // テキストだけ取り込み、ラベル除外データかどうか
                        for (m = 0; m < orderData.judgeTbl[l].item.Count; m++)
                        {
                            for (n = 0; n < orderData.acquireTbl.Count; n++)
                            {
                                if (orderData.acquireTbl[n].Piece_ID == orderData.judgeTbl[l].Piece_ID
                                    && IsCheckNonImageData(orderData.acquireTbl[n], (int)orderData.judgeTbl[l].item[m].Frame_No) == false)
                                {
                                    LabelCount++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every item of the entry is counted, e.g. judge entries holding 3 and 2
                        // items give 5.
                        LabelCount = LabelCount + (uint)orderData.judgeTbl[l].item.Count;
                    }
                }
            }

            // Reads the COUNT key from the LabelSection section of the LabelTemplateName file,
            // passing 0 as the default, so a missing key or file section lands in the error branch
            // below.
            UInt32 PerLabelPrintCount = CTalmevexWin32API.PreGetPrivateProfileInt(orderData.orderData.LabelSection, "COUNT", 0, orderData.orderData.LabelTemplateName);
            if (PerLabelPrintCount != 0)
            { //1枚に印刷できるラベル数
                //インデックス分計算
                if (LabelCount % PerLabelPrintCount == 0)
                {
                    // This rounds up to whole sheets: 7 labels at 3 per sheet gives 7/3 = 2 with
                    // remainder 1, so 3 sheets. Exactly 6 labels gives 2 sheets.
                    LabelNum = LabelCount / PerLabelPrintCount; //各レジスターの印刷枚数 = ラベル数 / １枚に全部のラベルを印刷できるまでの枚数
                }
                else
                {
                    LabelNum = LabelCount / PerLabelPrintCount + 1;
                }

                // The sheet count is multiplied by the first output label repeat only when the
                // media-out list, its label list and that label's repeat list are all non-empty.
                // Otherwise the rounded count is returned as is.
                if (0 < orderInfo.m_VMediaOut_Info.Count && 0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count && 0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count)
                {
                    LabelNum *= orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
                }
            }
            else
            {
                // A COUNT of 0 means labels per sheet is unknown, so the error is logged and 0
                // sheets are returned instead of dividing by zero.
                CCommonLog.ctrCommonLog.LogToMemory((uint)eLogLev_L.Error, string.Format("[{0}] [FAD]  GetLabelIndexPrintNum() : ラベルインデックス情報取得失敗", orderData.dispData.Order_No_Disp));
                LabelNum = 0;
            }
            return LabelNum;
        }
        #endregion

        #region　ラベル印刷枚数算出
        /// <summary>
        /// ラベル印刷枚数算出
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static uint GetLabelIndexNum(ref tOrderData orderData, string strPath)
        {
            // Any exception, including a missing or empty merge directory raised inside
            // GetMediaOutImageNum, is logged with the order ID, message and stack trace, and 0 is
            // returned.
            try
            {
                UInt32 areaNum = 0;
                UInt32 mod = 0;

                // This is the same per-sheet COUNT lookup as in GetLabelIndexPrintNum, with 0 as
                // the default.
                UInt32 labelNum = CTalmevexWin32API.PreGetPrivateProfileInt(orderData.orderData.LabelSection, "COUNT", 0, orderData.orderData.LabelTemplateName);

                // ラベル項目数が０の場合は印刷しない
                if (labelNum == 0)
                {
                    // A zero COUNT returns 0 before the frame count is read, so the merge
                    // directory is not touched.
                    CCommonLog.ctrCommonLog.LogToMemory((uint)eLogLev_L.Information, "GetLabelIndexNum()  areaNum = 0");
                    return 0;
                }

                // マージングデータから框番号を取得
                UInt32 frameNum = GetMediaOutImageNum(strPath);

                // ラベル印刷枚数算出
                if (labelNum < frameNum)
                {
                    // Ceiling division: 10 frames at 4 per sheet gives 10/4 = 2 with remainder 2,
                    // so 3 sheets.
                    areaNum = frameNum / labelNum;
                    mod = frameNum % labelNum;
                    if (0 < mod)
                    {
                        areaNum++;
                    }
                }
                else
                {
                    // When frames fit on one sheet the result is 1. This includes a frame count of
                    // 0, which GetMediaOutImageNum returns on conversion failure, so that failure
                    // still yields one sheet.
                    areaNum++;
                }

                return areaNum;
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory((uint)eLogLev_L.Error, string.Format("GetLabelIndexNum()  << EXCEPTION >> OrderID : {0}", orderData.evtData.Order_ID));
                CCommonLog.ctrCommonLog.LogToMemory((uint)eLogLev_L.Error, string.Format("GetLabelIndexNum()  MESSAGE : {0}", e.Message));
                CCommonLog.ctrCommonLog.LogToMemory((uint)eLogLev_L.Error, string.Format("GetLabelIndexNum()  TRACE : {0}", e.StackTrace));
                return 0;
            }
        }
        #endregion

        #region マージング枚数取得
        /// <summary>
        /// マージング枚数取得
        /// </summary>
        /// <param name="mediaSortPath">マージングデータのパス</param>
        /// <returns>0:取得失敗、1以上:取得成功</returns>
        public static UInt32 GetMediaOutImageNum(string mediaSortPath)
        {
            // マージング情報のパス取得
            DirectoryInfo dirInfo = new DirectoryInfo(mediaSortPath);
            // Only the first file returned by GetFiles is read and any others are ignored. An
            // empty directory makes files[0] throw, and this method does not catch it.
            FileInfo[] files = dirInfo.GetFiles();
            MediaOutInfo pMediaOutInfo;

            // マージング情報を構造体に変換
            if (false == XmlAccess.XMLFile2Struct(files[0].FullName, out pMediaOutInfo))
            {
                // Conversion failure is reported as 0, matching the documented 0-means-failure
                // return.
                CCommonLog.ctrCommonLog.LogToMemory((UInt32)eLogLev_L.Error, string.Format("GetMediaOutImageNum()  MediaOutInfo 取得失敗  PATH : {0}", mediaSortPath));
                return 0;
            }

            return pMediaOutInfo.m_FImageNum;
        }
        #endregion

        #region 紙最大出力サイズ取得
        /// <summary>
        /// 紙最大出力サイズ取得
        /// </summary>
        /// <param name="OrderData"></param>
        /// <param name="pManageOrderData"></param>
        /// <param name="nWidth"></param>
        /// <param name="nFeed"></param>
        public static void GetOrderMaxWidthAndFeed(
            tOrderData OrderData,
            manageOrderData pManageOrderData,
            out UInt32 nWidth,
            out UInt32 nFeed)
        {
            // Both outputs start at 0, so an order with no SortJobInfos reports 0 for width and
            // feed.
            nWidth = 0;
            nFeed = 0;

            // The width maximum and the length maximum are tracked separately and may come from
            // different jobs. For example, jobs of 6×4 and 5×8 give width 6 and feed 8.
            for (int i = 0; i < OrderData.orderData.SortJobInfos.Count; i++)
            {
                // 幅
                if (nWidth < OrderData.orderData.SortJobInfos[i].nPaperWidth)
                {
                    nWidth = OrderData.orderData.SortJobInfos[i].nPaperWidth;
                }

                // 送り
                if (nFeed < OrderData.orderData.SortJobInfos[i].nPaperLength)
                {
                    nFeed = OrderData.orderData.SortJobInfos[i].nPaperLength;
                }
            }

            // 最大サイズデータチェック
            if (nWidth == 0 || nFeed == 0)
            {
                // A zero result is only logged at Information level. The zeros are still returned
                // and the caller is not stopped.
                string message;
                message = string.Format("ペーパーの出力最大サイズ情報異常[幅:{0}, 送り:{1}]", nWidth, nFeed);
                CCommonLog.ctrCommonLog.LogToMemory((UInt32)eLogLev_L.Information, message);
            }
        }

        #endregion

        #region ディスペンサ連携用オーダー情報取得
        /// <summary>
        /// ディスペンサ連携用オーダー情報取得
        /// </summary>
        /// <param name="manageOrderData"></param>
        /// <param name="StartJob"></param>
        /// <param name="OrderData"></param>
        /// <returns></returns>
        public static DispenserOrderData GetDispenserOrderInfo(
            manageOrderData manageOrderData,
            ZENROTIX.OutDeviceIf.OutDeviceIf.T_START_JOB StartJob,
            tOrderData OrderData)
        {
            DispenserOrderData dispenserOrderData = new DispenserOrderData();

            // The object created here is replaced by the out parameter of
            // selectOrder_InfoToStruct.
            Order_Info OrderInfo = new Order_Info();
            manageOrderData.selectOrder_InfoToStruct(OrderData.orderData.Order_ID, out OrderInfo);

            uint nMaxWidth;
            uint nMaxFeed;

            GetOrderMaxWidthAndFeed(OrderData, manageOrderData, out nMaxWidth, out nMaxFeed);

            dispenserOrderData.m_FDispenserOrderInfo.m_FODR_GUID = StartJob.Order_ID;
            // Start job priorities 0–4 (A, B, C, P, S) map to dispenser priorities 2, 1, 0, 3, 4.
            // Any other value leaves m_FODR_PRI as DispenserOrderData initialised it.
            switch (StartJob.priority)
            {
                case 0: // プライオリティA
                    dispenserOrderData.m_FDispenserOrderInfo.m_FODR_PRI = 2;
                    break;
                case 1: // プライオリティB
                    dispenserOrderData.m_FDispenserOrderInfo.m_FODR_PRI = 1;
                    break;
                case 2: // プライオリティC
                    dispenserOrderData.m_FDispenserOrderInfo.m_FODR_PRI = 0;
                    break;
                case 3: // プライオリティP
                    dispenserOrderData.m_FDispenserOrderInfo.m_FODR_PRI = 3;
                    break;
                case 4: // プライオリティS
                    dispenserOrderData.m_FDispenserOrderInfo.m_FODR_PRI = 4;
                    break;
                default: // その他
                    break;
            }

            dispenserOrderData.m_FDispenserOrderInfo.m_FODR_HOST = OrderData.dispData.Src_Host_Name;
            // Only an empty host name falls back to the local machine name; a null name is kept.
            if (string.Empty == dispenserOrderData.m_FDispenserOrderInfo.m_FODR_HOST)
            {
                dispenserOrderData.m_FDispenserOrderInfo.m_FODR_HOST = System.Environment.MachineName;
            }

            // accept原票出力印刷時刻
            if (OrderInfo.m_VAccept_Time.Count > 0)
            {
                // The first stored accept time is preferred. Without one, the receipt time is
                // formatted as a 24-hour "yyyy-MM-dd HH:mm:ss" string.
                dispenserOrderData.m_FDispenserOrderInfo.m_FODR_ACCEPT = OrderInfo.m_VAccept_Time[0];
            }
            else
            {
                dispenserOrderData.m_FDispenserOrderInfo.m_FODR_ACCEPT = OrderData.dispData.receipt.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // 顧客番号（顧客ID）
            dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_CID = OrderData.dispData.Order_No_Disp;
            // 分割No.
            dispenserOrderData.m_FDispenserOrderInfo.m_FDIV_NUM = 1;
            // 分割Total
            dispenserOrderData.m_FDispenserOrderInfo.m_FDIV_ALL = 1;

            // 顧客名
            dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_NAM = "Unknown";
            // 顧客TEL
            dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_TEL = "Unknown";
            // 住所
            dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_ADR = "Unknown";

            // FADオーダー情報
            if (OrderInfo.m_VFAD_Order_Info.Count > 0)
            {
                // 顧客ID
                if (0 < OrderInfo.m_VFAD_Order_Info[0].m_VCID.Count)
                {
                    dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_CID = OrderInfo.m_VFAD_Order_Info[0].m_VCID[0];
                }
            }

            // A ReOrder_Count of 0 marks a first submission. Only then are division and customer
            // details copied, each guarded by its own list count.
            if (OrderData.ReOrder_Count == 0)
            {
                // 初回オーダー
                // 再投入回数
                dispenserOrderData.m_FDispenserOrderInfo.m_FRE_ORDER = 0;

                if (OrderInfo.m_VFAD_Order_Info.Count > 0)
                {
                    // 分割No.
                    if (0 < OrderInfo.m_VFAD_Order_Info[0].m_VDivNum.Count)
                    {
                        dispenserOrderData.m_FDispenserOrderInfo.m_FDIV_NUM = OrderInfo.m_VFAD_Order_Info[0].m_VDivNum[0];
                    }

                    // 分割Total
                    if (0 < OrderInfo.m_VFAD_Order_Info[0].m_VDivAll.Count)
                    {
                        dispenserOrderData.m_FDispenserOrderInfo.m_FDIV_ALL = OrderInfo.m_VFAD_Order_Info[0].m_VDivAll[0];
                    }

                    // 顧客名
                    if (0 < OrderInfo.m_VFAD_Order_Info[0].m_VUsr.Count)
                    {
                        dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_NAM = OrderInfo.m_VFAD_Order_Info[0].m_VUsr[0];
                    }

                    // 顧客TEL
                    if (0 < OrderInfo.m_VFAD_Order_Info[0].m_VTel.Count)
                    {
                        dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_TEL = OrderInfo.m_VFAD_Order_Info[0].m_VTel[0];
                    }

                    // 住所
                    if (0 < OrderInfo.m_VCustomer_Info.Count && 0 < OrderInfo.m_VCustomer_Info[0].m_VAddress.Count)
                    {
                        // The address is taken from the first customer info rather than the FAD
                        // order info. It is only reached when FAD order info exists.
                        dispenserOrderData.m_FDispenserOrderInfo.m_FUSR_ADR = OrderInfo.m_VCustomer_Info[0].m_VAddress[0];
                    }
                }
            }
            else
            {
                // リオーダー
                // 再投入回数
                dispenserOrderData.m_FDispenserOrderInfo.m_FRE_ORDER = OrderData.ReOrder_Count;
            }

            // プリント総数
            dispenserOrderData.m_FDispenserOrderInfo.m_FODR_TOTAL = GetTotalPrintSence(OrderData);
            // The processing total is set to the same value as the order total.
            dispenserOrderData.m_FDispenserOrderInfo.m_FPRC_TOTAL = dispenserOrderData.m_FDispenserOrderInfo.m_FODR_TOTAL;

            if (OrderData.orderData.SortJobInfos.Count > 0)
            {
                for (int i = 0; i < OrderData.orderData.SortJobInfos.Count; i++)
                {
                    // Frame infos are added in the same order as the SortJobInfos, carrying that
                    // job's repeat count, paper length and paper width. Indexing by i after each
                    // Add relies on the list starting empty.
                    dispenserOrderData.m_FDispenserOrderInfo.m_VDispenserFrameInfo.Add(new DispenserFrameInfo());
                    // No.n 繰り返し数
                    dispenserOrderData.m_FDispenserOrderInfo.m_VDispenserFrameInfo[i].m_FFRM_REPEAT = OrderData.orderData.SortJobInfos[i].nPrintRept;
                    // No.n インチ送り
                    dispenserOrderData.m_FDispenserOrderInfo.m_VDispenserFrameInfo[i].m_FFRM_SIZE_H = OrderData.orderData.SortJobInfos[i].nPaperLength;
                    // No.n 紙サイズ幅
                    dispenserOrderData.m_FDispenserOrderInfo.m_VDispenserFrameInfo[i].m_FFRM_SIZE_W = OrderData.orderData.SortJobInfos[i].nPaperWidth;
                }
            }

            return dispenserOrderData;
        }
        #endregion

        #region プリントセンス取得
        /// <summary>
        /// プリントセンス取得（dev→is送信）
        /// </summary>
        /// <param name="OrderData"></param>
        /// <returns></returns>
        public static UInt32 GetTotalPrintSence(tOrderData OrderData)
        {
            UInt32 retSence = 0;
            UInt32 indexSence = 0;
            UInt32 labelSence = 0;
            UInt32 priceListSence = 0;

            // Index, label index and price sheet counts are always added to the total, whether or
            // not output printing is on.
            indexSence = OrderData.orderData.DispenserInfo.IndexNum;
            labelSence = OrderData.orderData.DispenserInfo.LabelIndexNum;
            priceListSence = OrderData.orderData.DispenserInfo.PriceSheetNum;

            // Print repeats are summed only when OutPrintSw is eON. For example, repeats 2 and 3
            // with index 1, label 2 and price sheet 1 give 9; with the switch off the same order
            // gives 4.
            if (OrderData.orderData.OutPrintSw == eOnOff.eON)
            {
                for (int i = 0; i < OrderData.judgeTbl.Count; i++)
                {
                    for (int j = 0; j < OrderData.judgeTbl[i].item.Count; j++)
                    {
                        retSence += OrderData.judgeTbl[i].item[j].PrintRept;
                    }
                }
            }

            retSence += indexSence + labelSence + priceListSence;

            return retSence;
        }
        #endregion

        #region PriceのOrder_IDを取得
        /// <summary>
        /// PriceのOrder_IDを取得
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="OrderID"></param>
        /// <returns></returns>
        public static string GetPriceOrderID(ref tWholeData wholeData, string OrderID)
        {
            string strRet = OrderID;

            // The first entry whose Order_ID matches ends the search. Its SubOrder_ID is returned
            // if non-empty; otherwise, or with no match, the given ID is returned.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].Order_ID == OrderID)
                {
                    if (wholeData.PriceImageData[i].SubOrder_ID != null &&
                        wholeData.PriceImageData[i].SubOrder_ID != string.Empty)
                        strRet = wholeData.PriceImageData[i].SubOrder_ID;
                    break;
                }
            }

            return strRet;
        }
        #endregion

        #region 全ディスペンサのHD残量を調査(残量満杯かどうか)
        /// <summary>
        /// 全ディスペンサのHD残量を調査(残量満杯かどうか)
        /// </summary>
        public static bool IsAllDispenserFull(ref tWholeData wholeData, ref tOrderData orderData)
        {
            bool bret = false;
            int count = 0;

            // Counts the priority list entries that IsIncludeIPAddress finds in the whole-data
            // dispenser info, with duplicates counted each time.
            for (int i = 0; i < orderData.PrtPriorityList.Count; i++)
            {
                if (wholeData.DispenserInfo.IsIncludeIPAddress(orderData.PrtPriorityList[i]) == true)
                    count++;
            }

            // True only when every entry was found. An empty priority list makes both counts 0, so
            // the result is true.
            if (count == orderData.PrtPriorityList.Count)
                bret = true;

            return bret;
        }
        #endregion

        /// <summary>
        /// Kiosk画像オーダーかどうか判断
        /// </summary>
        public static bool IsKioskDevOrder(Order_Info orderInfo)
        {
            bool bRet = false;

            // The result is true only when the first FAD order info holds at least one CID; the
            // CID value itself is not examined.
            if (orderInfo.m_VFAD_Order_Info.Count > 0)
            {
                if (orderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0)
                    bRet = true;
            }

            return bRet;
        }

        #region PriceのFirstOrderIDを取得
        /// <summary>
        /// PriceのFirstOrderIDを取得
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="OrderID"></param>
        /// <returns></returns>
        public static string GetFirstOrderIDForPrice(ref tWholeData wholeData, string OrderID)
        {
            string strRet = OrderID;

            // This is the reverse of GetPriceOrderID. It finds an entry whose SubOrder_ID equals
            // the given ID and returns that entry's first orderID. Matching entries with an empty
            // orderIDs list are skipped, and without any usable match the given ID is returned.
            for (int i = 0; i < wholeData.PriceImageData.Count; i++)
            {
                if (wholeData.PriceImageData[i].SubOrder_ID == OrderID)
                {
                    if (wholeData.PriceImageData[i].orderIDs.Count > 0)
                    {
                        strRet = wholeData.PriceImageData[i].orderIDs[0];
                        break;
                    }
                }
            }

            return strRet;
        }
        #endregion
    }
}
