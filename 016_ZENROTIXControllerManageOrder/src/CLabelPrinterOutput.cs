/*
 * Prepares and drives label printing for an order through the native LabelPrinterOutput.dll.
 * AddLabelPrintInfo registers an order with the native side once CheckLabelPrintOutput passes.
 * ExecuteLabelPrint later runs the same checks, builds a T_LABEL_PRINT_INFO from the database, the
 * machine configuration and the order data, and hands it to the native print call;
 * DeleteLabelPrintInfo removes the registration. Most fields are filled by small getters that
 * return an empty string or zero when an output switch is off or a source list is empty, so a
 * missing value leaves a blank entry rather than stopping the build. The instance keeps an
 * optional copy result, given to the second constructor, and an all-pass flag, set through
 * SetAllPassFlg; both change only the media count, so the flag must be set before
 * ExecuteLabelPrint for it to matter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZENROTIX.DB.manageOrder;
using ZENROTIX.COMMON.LOG;
using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

using Microsoft.Win32;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// Every native call is keyed only by the order ID string taken from tOrderData, so the native
    /// registration of an order is found by that string and not by the instance that added it.
    /// </summary>
    public class CLabelPrinterOutput
    {
        #region ErrorCode

        /// <summary>
        /// エラーコード定義
        /// </summary>
        public enum eLPOMErrorCode
        {
            /// <summary>
            /// Zero is the only value that AddLabelPrintInfo, DeleteLabelPrintInfo and
            /// ExecuteLabelPrint treat as success.
            /// </summary>
            LPOM_ERROR_CODE_SUCCESS = 0,                //処理成功
            LPOM_ERROR_CODE_FAIL,                       //処理失敗
            /// <summary>
            /// ExecuteLabelPrint logs this to the key log as a wait, not as an error, and keeps the
            /// registration.
            /// </summary>
            LPOM_ERROR_CODE_EXECUTE_WAIT,               //処理中
            /// <summary>
            /// No case in ExecuteLabelPrint matches this value, so it falls into the default branch
            /// and is logged as an error with its name.
            /// </summary>
            LPOM_ERROR_CODE_ORDER_NONE,                 //オーダーなし
        }

        #endregion

        #region Structure

        /// <summary>
        /// バーコード情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto, Pack = 2)]
        public struct T_BARCODE_INFO
        {
            /// <summary>
            /// Filled from IsBarcodePrint: 1 when the configuration asks for a barcode, 0 in every
            /// other case.
            /// </summary>
            public uint BarcodePrint;
            /// <summary>
            /// Both barcode strings are marshalled inline as fixed 260-character buffers and are
            /// left empty when barcodes are off.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string BarcodeFormat;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string BarcodeSettingFile;
        };

        /// <summary>
        /// ラベル印刷情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto, Pack = 2)]
        public struct T_PRODUCT_INFO
        {
            /// <summary>
            /// GetLabelPrintInfo sets 1 for the three print sizes, 2 for the index entry and 3 for
            /// the media entry.
            /// </summary>
            public uint ProductType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string ProductName;
            /// <summary>
            /// IsExecuteLabelPrint adds this count over all five entries to decide whether a label
            /// is sent at all.
            /// </summary>
            public uint ProductNum;
            /// <summary>
            /// Width and length are set only for the three print entries, and the index and media
            /// entries keep 0. A print name built from them divides each by ten, so 890 and 1270
            /// give "89x127".
            /// </summary>
            public uint PaperWidth;
            public uint PaperLength;
        };

        /// <summary>
        /// ラベル印刷情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto, Pack = 2)]
        public struct T_LABEL_PRINT_INFO
        {
            /// <summary>
            /// The font name gets a 32-character inline buffer, smaller than the 260 used for the
            /// other strings, and is filled from message 3000.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FontName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string CustomerNameLarge;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string CustomerNameSmall;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string PhoneNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string OrderNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string ReceiptDate;
            /// <summary>
            /// Marshalled as exactly five inline entries, so the managed array must hold five
            /// elements before the struct is passed. GetLabelPrintInfo allocates it that way, and
            /// IsExecuteLabelPrint reads indexes 0 to 4.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public T_PRODUCT_INFO[] ProductInfo;
            /// <summary>
            /// Embedded by value, so it follows the five product entries in the native layout with
            /// the same 2-byte packing.
            /// </summary>
            public T_BARCODE_INFO BarcodeInfo;
        };

        #endregion

        #region Prepare

        /// <summary>
        /// ログ書式
        /// </summary>
        private const string strLogFormat = "[LABELPRINT][{0}] {1}";

        /// <summary>
        /// データベースクラス
        /// </summary>
        private manageOrderData m_ManageOrderData;

        /// <summary>
        /// コピー完了データ
        /// </summary>
        private PT_NKPB_COPYRESULT m_CopyResult;
        /// <summary>
        /// コピー完了データ要否
        /// </summary>
        private bool m_bExistCopyResult;

        /// <summary>
        /// パパラルール対応
        /// 1社コールドプリント時ディスク枚数と全パス判定
        /// </summary>
        private bool m_bAllPassFlg;

        /// <summary>
        /// ログファイル
        /// </summary>
        private CTalmevexLogCommon2 m_OrderLog;

        #endregion

        #region LabelPrinterOutput.dll

        /// <summary>
        /// ラベル印刷情報を追加
        /// </summary>
        /// <param name="lpszOrderID">オーダーID</param>
        [DllImport("LabelPrinterOutput.dll", CharSet = CharSet.Auto)]
        private static extern eLPOMErrorCode AddLabelPrintInfo(string lpszOrderID);

        /// <summary>
        /// ラベル印刷情報を削除
        /// </summary>
        /// <param name="lpszOrderID">オーダーID</param>
        [DllImport("LabelPrinterOutput.dll", CharSet = CharSet.Auto)]
        private static extern eLPOMErrorCode DeleteLabelPrintInfo(string lpszOrderID);

        /// <summary>
        /// ラベル印刷を実施
        /// </summary>
        /// <param name="lpszOrderID">オーダーID</param>
        /// <param name="lpszPrinterName">プリンタ名</param>
        /// <param name="lpszPaperName">プリンタ紙名</param>
        /// <param name="LabelPrintInfo">ラベル印刷情報</param>
        [DllImport("LabelPrinterOutput.dll", CharSet = CharSet.Auto)]
        private static extern eLPOMErrorCode ExecuteLabelPrint(string lpszOrderID, string lpszPrinterName, string lpszPaperName, T_LABEL_PRINT_INFO LabelPrintInfo);

        /// <summary>
        /// オーダーのラベル印刷情報の存在確認
        /// </summary>
        /// <param name="lpszOrderID">オーダーID</param>
        [DllImport("LabelPrinterOutput.dll", CharSet = CharSet.Auto)]
        private static extern bool IsExistLabelPrintInfo(string lpszOrderID);

        #endregion

        #region 初期化処理

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ManageOrderData">データベースクラス</param>
        public CLabelPrinterOutput(manageOrderData ManageOrderData, CTalmevexLogCommon2 OrderLog)
        {
            m_ManageOrderData = ManageOrderData;
            m_OrderLog = OrderLog;
            // With no copy result, GetMediaOutputNum takes the CT media or print-channel branches
            // instead of reading a frame sort folder.
            m_bExistCopyResult = false;
            // The all-pass flag starts false, and only SetAllPassFlg changes it afterwards.
            m_bAllPassFlg = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ManageOrderData">データベースクラス</param>
        public CLabelPrinterOutput(manageOrderData ManageOrderData, CTalmevexLogCommon2 OrderLog,  PT_NKPB_COPYRESULT CopyResult)
        {
            m_ManageOrderData = ManageOrderData;
            m_OrderLog = OrderLog;
            m_CopyResult = CopyResult;
            // Marks m_CopyResult as valid, so GetMediaOutputNum reads the disc count from the
            // folder it names instead of from the print channel settings.
            m_bExistCopyResult = true;
            m_bAllPassFlg = false;
        }

        /// <summary>
        /// パパラルール対応
        /// 1社コールドプリント時ディスク枚数と全パス判定
        /// </summary>
        /// <param name="bAllPassFlg">全パス判定</param>
        public void SetAllPassFlg(bool bAllPassFlg)
        {
            // Read only by GetMediaOutputNum. True together with a SavePassFrame of 0 gives a
            // media count of 0.
            m_bAllPassFlg = bAllPassFlg;
        }

        #endregion

        #region ラベル印刷情報を追加

        /// <summary>
        /// ラベル印刷情報追加
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        public void AddLabelPrintInfo(ref tOrderData OrderData)
        {
            // The shared machine configuration is read again on each call rather than stored, so
            // Execute sees the configuration as it is at print time.
            CONFIGXML ConfigXml = CCommonConfigXml.configXml;
            PrintCH_Settings PrintChSettings = null;
            // A fresh settings object is passed by ref. The method stops only when the select
            // fails and the reference comes back null; a failed select that leaves the object in
            // place goes on to the checks with that object.
            PrintChSettings = new PrintCH_Settings();
            if (!m_ManageOrderData.selectPrintCH_SettingsToStruct(GetOrderID(ref OrderData), ref PrintChSettings))
            {
                if (null == PrintChSettings)
                {
                    m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_ERRORLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Execute error."));
                    return;
                }
            }
            // When the checks fail nothing is registered and nothing is logged here.
            // CheckLabelPrintOutput writes its own log for the cases that explain a skip.
            if (!CheckLabelPrintOutput(ref OrderData, ConfigXml, PrintChSettings))
            {
                return;
            }

            // The native call registers the order by ID. Its result is only logged, and the caller
            // is not told whether the add worked.
            eLPOMErrorCode ErrorCode = AddLabelPrintInfo(GetOrderID(ref OrderData));
            if (eLPOMErrorCode.LPOM_ERROR_CODE_SUCCESS == ErrorCode)
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Add success."));
            }
            else
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_ERRORLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), string.Format("Add error. [ErrorCode:{0}]", ErrorCode)));
            }
        }

        #endregion

        #region ラベル印刷情報を削除

        /// <summary>
        /// ラベル印刷情報削除
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        public void DeleteLabelPrintInfo(ref tOrderData OrderData)
        {
            // Asking the native side first keeps orders that were never added away from the delete
            // call, so they leave no log entry.
            if (!IsExistLabelPrintInfo(GetOrderID(ref OrderData)))
            {
                return;
            }
            eLPOMErrorCode ErrorCode = DeleteLabelPrintInfo(GetOrderID(ref OrderData));

            // Only success is logged. A failing delete is silent and leaves the registration as it
            // was.
            if (eLPOMErrorCode.LPOM_ERROR_CODE_SUCCESS == ErrorCode)
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Delete success."));
            }
        }

        #endregion

        #region ラベル印刷を実施

        /// <summary>
        /// ラベル印刷実施
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        public void ExecuteLabelPrint(ref tOrderData OrderData)
        {
            // Printing only goes ahead for orders registered earlier through AddLabelPrintInfo;
            // any other order returns here with no log.
            if (!IsExistLabelPrintInfo(GetOrderID(ref OrderData)))
            {
                return;
            }

            CONFIGXML ConfigXml = CCommonConfigXml.configXml;
            PrintCH_Settings PrintChSettings = null;
            PrintChSettings = new PrintCH_Settings();
            // Same settings read as in AddLabelPrintInfo, but on this error the registration is
            // also removed.
            if (!m_ManageOrderData.selectPrintCH_SettingsToStruct(GetOrderID(ref OrderData), ref PrintChSettings))
            {
                if (null == PrintChSettings)
                {
                    m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_ERRORLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Execute error."));
                    // Removing the registration means a later ExecuteLabelPrint for this order
                    // returns at the existence check.
                    this.DeleteLabelPrintInfo(ref OrderData);
                    return;
                }
            }
            // The checks run again because the registry, the configuration or the order may have
            // changed since the add. A failure now also drops the registration.
            if (!CheckLabelPrintOutput(ref OrderData, ConfigXml, PrintChSettings))
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "No execute."));
                this.DeleteLabelPrintInfo(ref OrderData);
                return;
            }

            T_LABEL_PRINT_INFO LabelPrintInfo;
            // GetLabelPrintInfo always returns true, so its result is not tested and the struct is
            // used as built.
            GetLabelPrintInfo(ref OrderData, ConfigXml, PrintChSettings, out LabelPrintInfo);
            // A label is sent only when at least one of the five entries has a nonzero count. For
            // example, prints 0, index 0 and media 1 still print a label.
            if (IsExecuteLabelPrint(LabelPrintInfo))
            {
                // Printer and paper names come from the first label printer setting in the
                // configuration and are empty strings when that setting has none.
                eLPOMErrorCode ErrorCode = ExecuteLabelPrint(GetOrderID(ref OrderData), GetPrinterName(ConfigXml), GetPaperName(ConfigXml), LabelPrintInfo);
                // Every result of this switch keeps the registration; only the skip and
                // settings-error paths delete it.
                switch (ErrorCode)
                {
                    case eLPOMErrorCode.LPOM_ERROR_CODE_SUCCESS:
                        m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Execute success."));
                        break;
                    // A wait result goes to the key log as a normal state, not to the error log.
                    case eLPOMErrorCode.LPOM_ERROR_CODE_EXECUTE_WAIT:
                        m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Execute wait."));
                        break;
                    case eLPOMErrorCode.LPOM_ERROR_CODE_FAIL:
                    default:
                        // An explicit fail and any value not listed end up here, and the numeric
                        // result is logged by name.
                        m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_ERRORLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), string.Format("Execute error. [ErrorCode:{0}]", ErrorCode)));
                        break;
                }
            }
            else
            {
                // Nothing would be counted on the label, so the registration is removed, as in the
                // other skip paths.
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "No execute."));
                this.DeleteLabelPrintInfo(ref OrderData);
            }
        }

        #endregion

        #region 条件チェック

        /// <summary>
        /// ラベル印刷実施
        /// </summary>
        /// <param name="OrderData">オーダーデータ/param>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        public bool CheckLabelPrintOutput(ref tOrderData OrderData, CONFIGXML ConfigXml, PrintCH_Settings PrintChSettings)
        {
            // The cheap registry and configuration checks come first and fail without logging. The
            // later checks read the database and log why the order is skipped.
            if (!this.IsExistRegKeyLabelPrinter())
            {
                return false;
            }

            if (!IsLabelPrinter(ConfigXml))
            {
                return false;
            }

            Order_Info OrderInfo;
            // The order record is read here only for its host type, and a failed read is logged as
            // an execute error.
            if (!m_ManageOrderData.selectOrder_InfoToStruct(GetOrderID(ref OrderData), out OrderInfo))
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_ERRORLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "Execute error."));
                return false;
            }

            // An order with a paper fitting code of 3 or 4 in its print channel settings gets no
            // label, whatever its other settings are.
            if ((0x03 == PrintChSettings.m_FPrint_Setting.m_FPaperFitting) || (0x04 == PrintChSettings.m_FPrint_Setting.m_FPaperFitting))   //3:可変長切替フィット 4:可変長切替ズーム
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "No execute for Variable."));
                return false;
            }

            // Only the first host type entry is tested. An empty list counts as not NetOrder, so
            // such an order passes the check.
            if ((0 < OrderInfo.m_VSrc_Host_Type.Count) && (0x00 == OrderInfo.m_VSrc_Host_Type[0]))  //オーダー種別:NetOrder
            {
                m_OrderLog.LogToMemory((UInt32)COrderLogKind.ORDER_KEYLOG, string.Format(strLogFormat, GetOrderNo(ref OrderData), "No execute for NetOrder."));
                return false;
            }
            
            return true;
        }
        /// <summary>
        /// ラベルプリンターオプションレジストリキー存在確認
        /// </summary>
        /// <returns>Ture:存在する　False:存在しない</returns>
        public bool IsExistRegKeyLabelPrinter()
        {
            // Starts false, so a missing key and an exception both report the option as absent.
            bool bRetFlg = false;

            try
            {
                string SubKey = "SOFTWARE\\Talnovex\\QSS-32_33\\OptionInfo\\LabelPrinter";
                // Only whether the key exists under HKEY_LOCAL_MACHINE matters; no value inside it
                // is read.
                RegistryKey regWin32API = Registry.LocalMachine.OpenSubKey(SubKey);
                if (regWin32API != null)
                {
                    bRetFlg = true;
                    // The key is closed straight away because only its presence was needed.
                    regWin32API.Close();
                }
            }
            catch (Exception ex)
            {
                bRetFlg = false;
                // Registry errors go to the common system log with their stack trace, not to the
                // order log, and the method still returns false.
                CCommonLog.ctrCommonLog.LogToMemory((UInt32)CCommonLog.ELogKind.KND_SYSERR, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }

            return bRetFlg;
        }
        /// <summary>
        /// ラベル印刷情報取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ/param>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <param name="LabelPrintInfo">ラベル印刷情報</param>
        public bool GetLabelPrintInfo(ref tOrderData OrderData, CONFIGXML ConfigXml, PrintCH_Settings PrintChSettings, out T_LABEL_PRINT_INFO LabelPrintInfo)
        {
            // Builds a new struct on each call. Every string and count comes from a getter that
            // returns empty or zero when its source is missing, so a missing source leaves a blank
            // field rather than stopping the build.
            LabelPrintInfo = new T_LABEL_PRINT_INFO();

            LabelPrintInfo.FontName = CMessageMan.getMessage(3000);
            // The customer name, the small name and the phone number each read the order record
            // again by ID, so one label build runs three separate order selects.
            LabelPrintInfo.CustomerNameLarge = GetCustomerNameLarge(GetOrderID(ref OrderData));
            LabelPrintInfo.CustomerNameSmall = GetCustomerNameSmall(GetOrderID(ref OrderData));
            LabelPrintInfo.PhoneNo = GetPhoneNo(GetOrderID(ref OrderData));
            LabelPrintInfo.OrderNo = GetOrderNo(ref OrderData);
            LabelPrintInfo.ReceiptDate = GetReceiptDate(ref OrderData);
            // Exactly five entries, matching the SizeConst of the marshalled array.
            LabelPrintInfo.ProductInfo = new T_PRODUCT_INFO[5];
            UInt32 uiPrintNumC, uiPrintNumP, uiPrintNumH;
            // The counts for the three print sizes are computed once from all print records and
            // then placed into entries 0, 1 and 2.
            GetPrintNum(ref OrderData, out uiPrintNumC, out uiPrintNumP, out uiPrintNumH);
            // Entries 0 to 2 are the print sizes, with the index passed as uiPrintSize: 0 reads
            // the C size, 1 the P size and 2 the H size.
            LabelPrintInfo.ProductInfo[0].ProductType = 0x1;
            LabelPrintInfo.ProductInfo[0].ProductName = GetPrintName(ref OrderData, PrintChSettings, 0);
            LabelPrintInfo.ProductInfo[0].ProductNum = uiPrintNumC;
            LabelPrintInfo.ProductInfo[0].PaperWidth = GetPaperWidth(ref OrderData, PrintChSettings, 0);
            LabelPrintInfo.ProductInfo[0].PaperLength = GetPaperLength(ref OrderData, PrintChSettings, 0);
            LabelPrintInfo.ProductInfo[1].ProductType = 0x01;
            LabelPrintInfo.ProductInfo[1].ProductName = GetPrintName(ref OrderData, PrintChSettings, 1);
            LabelPrintInfo.ProductInfo[1].ProductNum = uiPrintNumP;
            LabelPrintInfo.ProductInfo[1].PaperWidth = GetPaperWidth(ref OrderData, PrintChSettings, 1);
            LabelPrintInfo.ProductInfo[1].PaperLength = GetPaperLength(ref OrderData, PrintChSettings, 1);
            LabelPrintInfo.ProductInfo[2].ProductType = 0x1;
            LabelPrintInfo.ProductInfo[2].ProductName = GetPrintName(ref OrderData, PrintChSettings, 2);
            LabelPrintInfo.ProductInfo[2].ProductNum = uiPrintNumH;
            LabelPrintInfo.ProductInfo[2].PaperWidth = GetPaperWidth(ref OrderData, PrintChSettings, 2);
            LabelPrintInfo.ProductInfo[2].PaperLength = GetPaperLength(ref OrderData, PrintChSettings, 2);
            // Entry 3 is the index print. It carries only a name and a count, so its width and
            // length stay 0.
            LabelPrintInfo.ProductInfo[3].ProductType = 0x02;
            LabelPrintInfo.ProductInfo[3].ProductName = GetIndexName(ref OrderData, ConfigXml, PrintChSettings);
            LabelPrintInfo.ProductInfo[3].ProductNum = GetIndexNum(ref OrderData, PrintChSettings, ConfigXml);
            // Entry 4 is media output, again with only a name and a count.
            LabelPrintInfo.ProductInfo[4].ProductType = 0x03;
            LabelPrintInfo.ProductInfo[4].ProductName = GetMediaOutputName(ref OrderData, PrintChSettings);
            LabelPrintInfo.ProductInfo[4].ProductNum = GetMediaOutputNum(ref OrderData, PrintChSettings);
            // Each barcode getter checks the label printer setting again, so a configuration
            // without one gives 0 and empty strings.
            LabelPrintInfo.BarcodeInfo.BarcodePrint = IsBarcodePrint(ConfigXml);
            LabelPrintInfo.BarcodeInfo.BarcodeFormat = GetBarcodeForm(ConfigXml);
            LabelPrintInfo.BarcodeInfo.BarcodeSettingFile = GetBarcodeSettingsFileName(ConfigXml);

            return true;
        }
        /// <summary>
        /// ラベルプリンター使用の有無確認
        /// </summary>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>True:ラベルプリンター使用する False:ラベルプリンター使用しない</returns>
        public bool IsLabelPrinter(CONFIGXML ConfigXml)
        {
            // Only the first label printer setting in the list is used, here and in every other
            // configuration getter of this class.
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings.Count)
            {
                return false;
            }
            // Any value other than 1 counts as not using the label printer.
            if (0x01 != ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_FIsLabelPrinter)   //0x00:ラベルプリンターを使用しない, 0x01:ラベルプリンターを使用する
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ラベルプリンター名称(OS登録)取得
        /// </summary>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>OS登録しているプリンタ名称</returns>
        public string GetPrinterName(CONFIGXML ConfigXml)
        {
            // Returns an empty string whenever no name is available, and ExecuteLabelPrint passes
            // that result to the native call unchanged.
            string strPrinterName = string.Empty;

            if (!IsLabelPrinter(ConfigXml))
            {
                return strPrinterName;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings.Count)
            {
                return strPrinterName;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VLabel_PrinterName.Count)
            {
                return strPrinterName;
            }

            // Takes only the first name in the list, even when more are configured.
            strPrinterName = ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VLabel_PrinterName[0];

            return strPrinterName;
        }

        /// <summary>
        /// プリンター紙付け合わせ設定(ラベル用紙)取得
        /// </summary>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>プリンター紙付け合わせ設定</returns>
        public string GetPaperName(CONFIGXML ConfigXml)
        {
            // Follows the same pattern as GetPrinterName, reading the first paper name of the
            // first label printer setting.
            string strPaperName = string.Empty;

            if (!IsLabelPrinter(ConfigXml))
            {
                return strPaperName;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings.Count)
            {
                return strPaperName;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VLabel_PaperName.Count)
            {
                return strPaperName;
            }

            strPaperName = ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VLabel_PaperName[0];

            return strPaperName;
        }

        /// <summary>
        /// バーコードの印刷の有無取得
        /// </summary>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>バーコード印刷</returns>
        public UInt32 IsBarcodePrint(CONFIGXML ConfigXml)
        {
            // Returns UInt32 rather than bool because the value goes straight into
            // T_BARCODE_INFO.BarcodePrint. 1 means print, and 0 covers every other case.
            if (!IsLabelPrinter(ConfigXml))
            {
                return 0;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings.Count)
            {
                return 0;
            }
            if (0x01 != ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_FIsBarcodePrint)   //0x00:バーコードを印刷しない, 0x01:バーコードを印刷する
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// バーコードの形式取得
        /// </summary>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>バーコードの形式</returns>
        public string GetBarcodeForm(CONFIGXML ConfigXml)
        {
            string strBarcodeForm = string.Empty;

            if (!IsLabelPrinter(ConfigXml))
            {
                return strBarcodeForm;
            }
            // A format is returned only when barcodes are on, so a configured format is ignored
            // when IsBarcodePrint gives 0.
            if (0 == IsBarcodePrint(ConfigXml))
            {
                return strBarcodeForm;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings.Count)
            {
                return strBarcodeForm;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VBarcodeForm.Count)
            {
                return strBarcodeForm;
            }

            strBarcodeForm = ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VBarcodeForm[0];

            return strBarcodeForm;
        }

        /// <summary>
        /// バーコードの設定ファイル名取得
        /// </summary>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>バーコードの設定ファイル名</returns>
        public string GetBarcodeSettingsFileName(CONFIGXML ConfigXml)
        {
            string strBarcodeSettingFile_name = string.Empty;

            if (!IsLabelPrinter(ConfigXml))
            {
                return strBarcodeSettingFile_name;
            }
            // As with the format, the settings file name is dropped when barcodes are off, even if
            // one is configured.
            if (0 == IsBarcodePrint(ConfigXml))
            {
                return strBarcodeSettingFile_name;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings.Count)
            {
                return strBarcodeSettingFile_name;
            }
            if (0 == ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VBarcode_Settings_FileName.Count)
            {
                return strBarcodeSettingFile_name;
            }

            strBarcodeSettingFile_name = ConfigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings[0].m_VBarcode_Settings_FileName[0];

            return strBarcodeSettingFile_name;
        }

        /// <summary>
        /// プリント名称取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <param name="uiPrintSize">サイズ</param>
        /// <returns>プリント名称名称</returns>
        public string GetPrintName(ref tOrderData OrderData, PrintCH_Settings PrintChSettings, UInt32 uiPrintSize)
        {
            string strPrintName = string.Empty;

            // With print output off every size gets an empty name. GetPaperWidth, GetPaperLength
            // and GetPrintNum return 0 under the same switch.
            if (eOnOff.OFF == OrderData.orderData.OutPrintSw)
            {
                return strPrintName;
            }

            UInt32 uiPaperWidth = 0;
            UInt32 uiPaperLength = 0;
            // uiPrintSize selects the C, P or H size setting, and any other value gives an empty
            // name.
            switch (uiPrintSize)
            {
                case 0:
                    // A configured print name takes priority. Otherwise the name is built from
                    // width and length divided by ten, for example 890 and 1270 give "89x127".
                    if (0 < PrintChSettings.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name.Count)
                    {
                        strPrintName = PrintChSettings.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name[0];
                    }
                    else
                    {
                        uiPaperWidth = GetPaperWidth(ref OrderData, PrintChSettings, 0);
                        uiPaperLength = GetPaperLength(ref OrderData, PrintChSettings, 0);
                        strPrintName = string.Format("{0}x{1}", uiPaperWidth / 10d, uiPaperLength / 10d);
                    }
                    break;
                case 1:
                    if (0 < PrintChSettings.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name.Count)
                    {
                        strPrintName = PrintChSettings.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name[0];
                    }
                    else
                    {
                        uiPaperWidth = GetPaperWidth(ref OrderData, PrintChSettings, 1);
                        uiPaperLength = GetPaperLength(ref OrderData, PrintChSettings, 1);
                        strPrintName = string.Format("{0}x{1}", uiPaperWidth / 10d, uiPaperLength / 10d);
                    }
                    break;
                case 2:
                    if (0 < PrintChSettings.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name.Count)
                    {
                        strPrintName = PrintChSettings.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name[0];
                    }
                    else
                    {
                        uiPaperWidth = GetPaperWidth(ref OrderData, PrintChSettings, 2);
                        uiPaperLength = GetPaperLength(ref OrderData, PrintChSettings, 2);
                        strPrintName = string.Format("{0}x{1}", uiPaperWidth / 10d, uiPaperLength / 10d);
                    }
                    break;
                default:
                    strPrintName = string.Empty;
                    break;
            }

            return strPrintName;
        }

        /// <summary>
        /// プリント幅取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <param name="uiPrintSize">サイズ</param>
        /// <returns>プリント幅</returns>
        public UInt32 GetPaperWidth(ref tOrderData OrderData, PrintCH_Settings PrintChSettings, UInt32 uiPrintSize)
        {
            UInt32 uiPaperWidth = 0;
            if (eOnOff.OFF == OrderData.orderData.OutPrintSw)
            {
                return 0;
            }

            UInt32 PaperNo = 0;
            // Each size uses its own virtual width when that is nonzero; otherwise the width comes
            // from the paper type table.
            switch (uiPrintSize)
            {
                case 0:
                    if (0 != PrintChSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FVirHaba)
                    {
                        uiPaperWidth = PrintChSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FVirHaba;
                    }
                    else
                    {
                        // Looks up this size's paper type number in the paper type list. The first
                        // matching entry wins, and if none matches the width stays 0.
                        PaperNo = PrintChSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                        for (int i = 0; i < PrintChSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            if (PaperNo == PrintChSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                            {
                                uiPaperWidth = PrintChSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                                break;
                            }
                        }
                    }
                    break;
                case 1:
                    if (0 != PrintChSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FVirHaba)
                    {
                        uiPaperWidth = PrintChSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FVirHaba;
                    }
                    else
                    {
                        // Same lookup as for size 0, using the paper type number of the P size.
                        PaperNo = PrintChSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                        for (int i = 0; i < PrintChSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            if (PaperNo == PrintChSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                            {
                                uiPaperWidth = PrintChSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                                break;
                            }
                        }
                    }
                    break;
                case 2:
                    if (0 != PrintChSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FVirHaba)
                    {
                        uiPaperWidth = PrintChSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FVirHaba;
                    }
                    else
                    {
                        // Same lookup again, using the paper type number of the H size.
                        PaperNo = PrintChSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                        for (int i = 0; i < PrintChSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            if (PaperNo == PrintChSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                            {
                                uiPaperWidth = PrintChSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FHaba;
                                break;
                            }
                        }
                    }
                    break;
                default:
                    uiPaperWidth = 0;
                    break;
            }

            return uiPaperWidth;
        }

        /// <summary>
        /// プリント長取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <param name="uiPrintSize">サイズ</param>
        /// <returns>プリント長</returns>
        public UInt32 GetPaperLength(ref tOrderData OrderData, PrintCH_Settings PrintChSettings, UInt32 uiPrintSize)
        {
            UInt32 uiPaperLength = 0;
            if (eOnOff.OFF == OrderData.orderData.OutPrintSw)
            {
                return 0;
            }
            // Length is simply the feed value of the chosen size. Unlike the width, it has no
            // fallback to the paper type table.
            switch (uiPrintSize)
            {
                case 0:
                    uiPaperLength = PrintChSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed;
                    break;
                case 1:
                    uiPaperLength = PrintChSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;
                    break;
                case 2:
                    uiPaperLength = PrintChSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed;
                    break;
                default:
                    uiPaperLength = 0;
                    break;
            }

            return uiPaperLength;
        }

        /// <summary>
        /// プリント数取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="uiPrintNumC">プリント枚数C</param>
        /// <param name="uiPrintNumP">プリント枚数P</param>
        /// <param name="uiPrintNumH">プリント枚数H</param>
        public void GetPrintNum(ref tOrderData OrderData, out UInt32 uiPrintNumC, out UInt32 uiPrintNumP, out UInt32 uiPrintNumH)
        {
            // All three counts start at 0, so every early return leaves them at 0.
            uiPrintNumC = 0;
            uiPrintNumP = 0;
            uiPrintNumH = 0;
            if (eOnOff.OFF == OrderData.orderData.OutPrintSw)
            {
                return;
            }

            List<string> PrintXml = new List<string>();
            // Loads every print record of the order as an XML string; each one is parsed into a
            // Print_Info before its frame is inspected.
            if (!m_ManageOrderData.selectPrintInfoAll(GetOrderID(ref OrderData), ref PrintXml))
            {
                return;
            }
            for (int i = 0; i < PrintXml.Count; i++)
            {
                Print_Info PrintInfo;
                byte[] MemBuff = XmlAccess.XMLString2Mem(PrintXml[i]);
                XmlAccess.XMLMem2Struct<Print_Info>(MemBuff, out PrintInfo);

                Frame_Info FrameInfo = GetFrameInfo(PrintInfo);

                // Records with print kind 1 are left out of the counts, and so are records for
                // which GetFrameInfo finds no frame.
                if ((0x01 != PrintInfo.m_FPrint_Kind) && (null != FrameInfo))
                {
                    if (0 < FrameInfo.m_VGui_Info.Count)
                    {
                        // Only the first GUI info entry is used. Its first print size picks C, P
                        // or H, and its first repeat value is added to that count; other sizes add
                        // nothing.
                        if ((0 < FrameInfo.m_VGui_Info[0].m_Vprintsize.Count) && (0 < FrameInfo.m_VGui_Info[0].m_Vrept.Count))
                        {
                            switch (FrameInfo.m_VGui_Info[0].m_Vprintsize[0])
                            {
                                case 0:
                                    uiPrintNumC += FrameInfo.m_VGui_Info[0].m_Vrept[0];
                                    break;
                                case 1:
                                    uiPrintNumP += FrameInfo.m_VGui_Info[0].m_Vrept[0];
                                    break;
                                case 2:
                                    uiPrintNumH += FrameInfo.m_VGui_Info[0].m_Vrept[0];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            // For a duplex order each count is halved, and adding 0.5 before the truncating cast
            // rounds halves up: 5 becomes 3 and 4 becomes 2.
            if (IsDuplexPrint(ref OrderData))
            {
                uiPrintNumC = (UInt32)((double)uiPrintNumC / 2.0 + 0.5);
                uiPrintNumP = (UInt32)((double)uiPrintNumP / 2.0 + 0.5);
                uiPrintNumH = (UInt32)((double)uiPrintNumH / 2.0 + 0.5);
            }
        }

        /// <summary>
        /// 両面印刷指定取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <returns>両面印刷指定</returns>
        public bool IsDuplexPrint(ref tOrderData OrderData)
        {
            // Any entry in the duplex display info marks the order as duplex; the contents of the
            // entries are not inspected.
            if (0 == OrderData.dispData.DuplexPrintingDispInfo.Count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// インデックス名取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <returns>インデックス名</returns>
        public string GetIndexName(ref tOrderData OrderData, CONFIGXML ConfigXml, PrintCH_Settings PrintChSettings)
        {
            string strIndexName = string.Empty;

            // With index output off the name is empty, and GetIndexNum returns 0 under the same
            // switch.
            if (eOnOff.OFF == OrderData.orderData.OutIndexSw)
            {
                return strIndexName;
            }

            // When barcodes are printed, the name is the first index name of the first piece;
            // otherwise the fixed text "Index" is used.
            if (0 != IsBarcodePrint(ConfigXml))
            {
                List<Piece_Info> PieceInfolist;
                if (!m_ManageOrderData.selectPiece_InfosToStruct(GetOrderID(ref OrderData), out PieceInfolist, false))
                {
                    return strIndexName;
                }
                // Only the first piece is consulted, and an empty index info or index name list
                // leaves the name empty.
                if (0 == PieceInfolist[0].m_VIndex_Info.Count)
                {
                    return strIndexName;
                }
                if (0 == PieceInfolist[0].m_VIndex_Info[0].m_VIndex_Name.Count)
                {
                    return strIndexName;
                }
                strIndexName = PieceInfolist[0].m_VIndex_Info[0].m_VIndex_Name[0];
            }
            else
            {
                strIndexName = "Index";
            }

            return strIndexName;
        }

        /// <summary>
        /// インデックス枚数取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <param name="ConfigXml">機械設定CONFIG</param>
        /// <returns>インデックス名枚数</returns>
        public UInt32 GetIndexNum(ref tOrderData OrderData, PrintCH_Settings PrintChSettings, CONFIGXML ConfigXml)
        {
            UInt32 uiIndexNum = 0;

            if (eOnOff.OFF == OrderData.orderData.OutIndexSw)
            {
                return uiIndexNum;
            }

            List<Piece_Info> PieceInfolist;
            if (!m_ManageOrderData.selectPiece_InfosToStruct(GetOrderID(ref OrderData), out PieceInfolist, false))
            {
                return uiIndexNum;
            }

            // Adds the index print count that MainControl.GetIndexPrintNum returns for each piece;
            // an order with no pieces gives 0.
            for (int i = 0; i < PieceInfolist.Count; i++)
            {
                uiIndexNum += MainControl.GetIndexPrintNum(ref OrderData, PrintChSettings, PieceInfolist[i], ConfigXml, m_ManageOrderData);
            }

            return uiIndexNum;
        }

        /// <summary>
        /// メディア名取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <returns>メディア名</returns>
        public string GetMediaOutputName(ref tOrderData OrderData, PrintCH_Settings PrintChSettings)
        {
            string strMediaOutputName = string.Empty;

            if (eOnOff.OFF == OrderData.orderData.OutMediaSw)
            {
                return strMediaOutputName;
            }
            // Only the first service name is used, and an empty list gives an empty name.
            if (0 == PrintChSettings.m_FOutput_Media_Setting.m_VOutMediaServiceName.Count)
            {
                return strMediaOutputName;
            }

            strMediaOutputName = PrintChSettings.m_FOutput_Media_Setting.m_VOutMediaServiceName[0];

            return strMediaOutputName;
        }

        /// <summary>
        /// メディア枚数取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <param name="PrintChSettings">ジョブ内容CONFIG</param>
        /// <returns>メディア枚数</returns>
        public UInt32 GetMediaOutputNum(ref tOrderData OrderData, PrintCH_Settings PrintChSettings)
        {
            UInt32 uiMediaOutputNum = 0;
            if (eOnOff.OFF == OrderData.orderData.OutMediaSw)
            {
                return uiMediaOutputNum;
            }

            //コールドプリント時
            if (m_bExistCopyResult)
            {
                // This path applies only when the copy result names a frame sort folder. The first
                // file listed there is read as a MediaOutInfo, and the disc count of its first
                // price entry is used; with no such entry the count stays 0.
                if ((null != m_CopyResult.szFrameSortXmlPath) && (0 < m_CopyResult.szFrameSortXmlPath.Length))
                {
                    string buf = m_CopyResult.szFrameSortXmlPath;
                    System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(buf);
                    // GetFiles returns the folder's files, and index 0 is the one read; no sort is
                    // applied here.
                    System.IO.FileInfo[] fileInfo = dirInfo.GetFiles();
                    MediaOutInfo MediaOutputInfo = null;
                    XmlAccess.XMLFile2Struct(fileInfo[0].FullName, out MediaOutputInfo);
                    if (0 < MediaOutputInfo.m_VMediaOutOrderPriceInfo.Count)
                    {
                        uiMediaOutputNum = MediaOutputInfo.m_VMediaOutOrderPriceInfo[0].m_FOutDiskNum;
                    }
                }
            }
            //CDからor
            else if (OrderData.orderData.OutCTMediaSW)
            { 
                // When the CT media switch is on, the count is fixed at 1, regardless of the
                // configured media count.
                uiMediaOutputNum = 1;
            }
            //パパ対応デジタルデータ出力
            else
            {
                //1注文：全パス,SavePassがTrue
                if (m_bAllPassFlg && (OrderData.orderData.SavePassFrame == 0))
                {
                    // All frames pass and SavePassFrame is 0, so no media is counted for this
                    // order.
                    uiMediaOutputNum = 0;
                }
                else
                {
                    // Otherwise the configured media count is used, but only when a media service
                    // name exists; for example, a count of 2 with no service name gives 0.
                    uiMediaOutputNum = ((0 < PrintChSettings.m_FOutput_Media_Setting.m_VOutMediaServiceName.Count) ? PrintChSettings.m_FOutput_Media_Setting.m_FOutMediaCount : 0);
                }
            }
            return uiMediaOutputNum;
        }

        /// <summary>
        /// 顧客名称(大)取得
        /// </summary>
        /// <param name="OrderID">オーダーID</param>
        /// <returns>顧客名称(大)</returns>
        public string GetCustomerNameLarge(string OrderID)
        {
            string strCustomerNameLarge = string.Empty;

            Order_Info OrderInfo;
            // Reads the order record by ID on every call. A failed read or a missing customer
            // entry gives an empty string.
            if (!m_ManageOrderData.selectOrder_InfoToStruct(OrderID, out OrderInfo))
            {
                return strCustomerNameLarge;
            }
            if (0 == OrderInfo.m_VCustomer_Info.Count)
            {
                return strCustomerNameLarge;
            }

            // Uses the plain name field of the first customer, whereas the small name and the
            // phone number come from lists.
            strCustomerNameLarge = OrderInfo.m_VCustomer_Info[0].m_FName;

            return strCustomerNameLarge;
        }

        /// <summary>
        /// 顧客名称(小)取得
        /// </summary>
        /// <param name="OrderID">オーダーID</param>
        /// <returns>顧客名称(小)</returns>
        public string GetCustomerNameSmall(string OrderID)
        {
            string strCustomerNameSmall = string.Empty;

            Order_Info OrderInfo;
            if (!m_ManageOrderData.selectOrder_InfoToStruct(OrderID, out OrderInfo))
            {
                return strCustomerNameSmall;
            }
            if (0 == OrderInfo.m_VCustomer_Info.Count)
            {
                return strCustomerNameSmall;
            }
            // The small name is the first entry of m_VName2 and is empty when that list is empty.
            if (0 == OrderInfo.m_VCustomer_Info[0].m_VName2.Count)
            {
                return strCustomerNameSmall;
            }

            strCustomerNameSmall = OrderInfo.m_VCustomer_Info[0].m_VName2[0];

            return strCustomerNameSmall;
        }

        /// <summary>
        /// 電話番号取得
        /// </summary>
        /// <param name="OrderID">オーダーID</param>
        /// <returns>電話番号</returns>
        public string GetPhoneNo(string OrderID)
        {
            string strPhoneNo = string.Empty;

            Order_Info OrderInfo;
            if (!m_ManageOrderData.selectOrder_InfoToStruct(OrderID, out OrderInfo))
            {
                return strPhoneNo;
            }
            if (0 == OrderInfo.m_VCustomer_Info.Count)
            {
                return strPhoneNo;
            }
            // The phone number is the first entry of the first customer's phone list, and an empty
            // list gives an empty string.
            if (0 == OrderInfo.m_VCustomer_Info[0].m_VPhone_Number.Count)
            {
                return strPhoneNo;
            }

            strPhoneNo = OrderInfo.m_VCustomer_Info[0].m_VPhone_Number[0];

            return strPhoneNo;
        }

        /// <summary>
        /// オーダーID取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <returns>オーダーID</returns>
        public string GetOrderID(ref tOrderData OrderData)
        {
            // The ID keys every database select and every native call. The display number from
            // GetOrderNo is used only for log text and the label.
            return OrderData.orderData.Order_ID;
        }

        /// <summary>
        /// オーダー番号取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <returns>オーダー番号</returns>
        public string GetOrderNo(ref tOrderData OrderData)
        {
            return OrderData.orderData.Order_No_Disp;
        }

        /// <summary>
        /// 受付日時取得
        /// </summary>
        /// <param name="OrderData">オーダーデータ</param>
        /// <returns>受付日時</returns>
        public string GetReceiptDate(ref tOrderData OrderData)
        {
            // Formats the receipt time as year/month/day and hours:minutes on a 24-hour clock. In
            // .NET custom formats, '/' and ':' are replaced by the current culture's date and time
            // separators.
            return OrderData.dispData.receipt.ToString("yyyy/MM/dd HH:mm");
        }

        #endregion

        #region フレーム情報取得

        /// <summary>
        /// フレーム情報取得
        /// </summary>
        /// <param name="PrintInfo">プリント情報</param>
        /// <returns>フレーム情報</returns>
        public Frame_Info GetFrameInfo(Print_Info PrintInfo)
        {
            // No created image means no frame. Every branch reads only the first element of each
            // list it touches.
            if (0 == PrintInfo.m_VCreated_Image.Count)
            {
                return null;
            }
            // Print kind 1 takes the frame from the nested created image. GetPrintNum excludes
            // this kind anyway, so this branch does not change the counts there.
            if (0x01 == PrintInfo.m_FPrint_Kind)
            {
                if (0 == PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count)
                {
                    return null;
                }
                if (0 == PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count)
                {
                    return null;
                }
                return PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }

            // When a template is present, a nested created image is preferred and its frame
            // returned; without one, the frame of the outer created image is used.
            if (0 < PrintInfo.m_VCreated_Image[0].m_VTemplete_Info.Count)
            {
                if (0 != PrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count)
                {
                    if (0 == PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count)
                    {
                        return null;
                    }
                    return PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                }
                if (0 == PrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count)
                {
                    return null;
                }
                return PrintInfo.m_VCreated_Image[0].m_VFrame_Info[0];
            }

            // Without a template, the frame comes straight from the first created image, or null
            // if it has none.
            if (0 == PrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count)
            {
                return null;
            }
            return PrintInfo.m_VCreated_Image[0].m_VFrame_Info[0];
        }

        #endregion

        #region ラベル印刷有無

        /// <summary>
        /// ラベル印刷
        /// </summary>
        /// <param name="LabelPrintInfo">ラベル印刷情報</param>
        /// <returns>Ture :印刷要 False :印刷不要</returns>
        public bool IsExecuteLabelPrint(T_LABEL_PRINT_INFO LabelPrintInfo)
        {
            UInt32 uiTotalPrintNum = 0;

            // Adds the counts of all five entries, so ProductInfo must hold at least five
            // elements, as GetLabelPrintInfo provides.
            for (int i = 0; i < 5; i++)
            {
                uiTotalPrintNum += LabelPrintInfo.ProductInfo[i].ProductNum;
            }

            // A total of zero means nothing on the label would be counted, and ExecuteLabelPrint
            // then deletes the registration instead of printing.
            if (0 == uiTotalPrintNum)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
