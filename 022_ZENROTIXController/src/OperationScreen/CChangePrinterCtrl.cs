/*
 * Decides whether an in-progress order on the operation screen may be moved to another printer,
 * and carries out that move. IsChangeableOrder runs the full set of checks against the shared
 * screen data. ChangePrinter stores the order ID and re-checks a shorter set, which also yields
 * the current printer IP. It then opens a modal printer-selection form, checks again once the form
 * closes, and queues the change events. Printer group and dispenser state come from the printer
 * XML through ALLPRNXMLMan, and per-order settings come through manageOrderData. The stored order
 * ID is shared state read by IsChangeableState, IsPrinting, the dialog and the event sender, so
 * ChangePrinter must set it first.
 */
namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.DB.manageOrder;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class CChangePrinterCtrl
    {
        /// <summary>
        /// Screen data shared with other code; the public checks lock on this object before walking
        /// its order and printer lists.
        /// </summary>
        private ZENROTIX.Controller.Common.OprationScreenValue m_opeScrnVal;
        /// <summary>
        /// Queue that receives the two change-printer events built in SendChangePrinterMsg.
        /// </summary>
        private ManageQueueBuffer m_queueBuffer;
        /// <summary>
        /// Source of per-order config and print-channel settings for the distribution-unit,
        /// price-sheet, PDF and print-type checks; also passed to the selection form.
        /// </summary>
        private manageOrderData m_manageOrderData;
        /// <summary>
        /// Order being changed; only ChangePrinter sets it, and it stays null until then.
        /// </summary>
        private string m_strOrderID;
        /// <summary>
        /// Queried for the Start/Stop button state; a disabled button blocks every change path.
        /// </summary>
        private proOperationFrm m_mainForm;
        /// <summary>
        /// A new instance replaces this on each queued change; this class creates it but does not
        /// display it.
        /// </summary>
        public ChangePrinterWaitMessage m_WaitMessageBox;

        /// <summary>
        /// Stores the collaborators as given without checking them for null.
        /// </summary>
        public CChangePrinterCtrl(ZENROTIX.Controller.Common.OprationScreenValue opeScrnVal, ManageQueueBuffer queueBuffer, manageOrderData mod, proOperationFrm mainForm)
        {
            this.m_opeScrnVal = opeScrnVal;
            this.m_queueBuffer = queueBuffer;
            this.m_manageOrderData = mod;
            this.m_mainForm = mainForm;
        }

        /// <summary>
        /// Returns true once two printers qualify as targets for the order. A printer qualifies if
        /// it is in one of five states and shares the group of the order's first printer. A
        /// non-duplex printer must also match the order's FAD setting. Example: a non-FAD order in
        /// group A, a non-FAD standby printer in group A (count 1), a printing printer in group B
        /// (skipped), and a duplex printer in group A in error (count 2) gives true.
        /// </summary>
        private bool CheckNPrinters(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            // Printers without a group entry in the XML get an empty name and so count as the same
            // group as each other.
            string groupName = GetGroupName(item.ipAddress[0]);
            int num = 0;
            foreach (ZENROTIX.Controller.Common.OpeScreenPrinter_Item item2 in this.m_opeScrnVal.opeScrnData.printer)
            {
                // Only printers in these five states count; any other status skips the printer.
                switch (item2.PrnStatus)
                {
                    case ZENROTIX.Controller.Common.eOpeScreenPrinterStatus.Standby:
                    case ZENROTIX.Controller.Common.eOpeScreenPrinterStatus.Error:
                    case ZENROTIX.Controller.Common.eOpeScreenPrinterStatus.Off_Line:
                    case ZENROTIX.Controller.Common.eOpeScreenPrinterStatus.StartPrinting:
                    case ZENROTIX.Controller.Common.eOpeScreenPrinterStatus.Printing:
                    {
                        // Non-duplex printers must also share the order's dispenser (FAD) setting;
                        // duplex printers are counted on group alone.
                        ushort isDuplexPrinter = (ushort)item2.IsDuplexPrinter;
                        if (isDuplexPrinter == 0)
                        {
                            if (GetGroupName(item2.IPAddress) != groupName)
                            {
                                continue;
                            }
                            // An FAD order counts only printers with a dispenser connected; a
                            // non-FAD order counts only those without one.
                            if (item.IsFAD)
                            {
                                if (CheckPrinterFAD(item2.IPAddress))
                                {
                                    num++;
                                }
                            }
                            else if (!CheckPrinterFAD(item2.IPAddress))
                            {
                                num++;
                            }
                            // Stops at the second match, because more printers would not change
                            // the answer.
                            if (num >= 2)
                            {
                                return true;
                            }
                        }
                        else if ((GetGroupName(item2.IPAddress) == groupName) && (++num >= 2))
                        {
                            // The pre-increment runs only when the group matches, because &&
                            // short-circuits.
                            return true;
                        }
                        // This break leaves the switch, not the foreach.
                        break;
                    }
                }
            }
            // The order's own printer is not excluded, so it counts if it qualifies; two
            // qualifying printers are needed to have an alternative.
            return false;
        }

        /// <summary>
        /// Finds the first printer entry whose first IP equals ipAddress and which has a dispenser
        /// flag, and returns whether that flag is nonzero. Entries with the IP but an empty flag
        /// list are passed over. An IP with no usable entry gives false.
        /// </summary>
        public bool CheckPrinterFAD(string ipAddress)
        {
            ALLPRNXML xml = ALLPRNXMLMan.get();
            foreach (Printers_Info info in xml.m_VPrinters_Info)
            {
                if (((info.m_VIPAddress.Count > 0) && (info.m_VIPAddress[0] == ipAddress)) && (info.m_VIsDispenserConnect.Count != 0))
                {
                    return (info.m_VIsDispenserConnect[0] != 0);
                }
            }
            return false;
        }

        /// <summary>
        /// Runs check, dialog, re-check and enqueue in that order for one order. A failed check or
        /// Abort gives ERROR, Cancel gives CANCEL, and reaching the end gives SUCCESS.
        /// </summary>
        public eChangePrinterResult ChangePrinter(string strOrderID)
        {
            string str;
            try
            {
                this.m_strOrderID = strOrderID;
                // The first pass also counts alternative printers and returns the current printer
                // IP, which seeds the dialog.
                if (!this.IsChangeableState(true, out str))
                {
                    return eChangePrinterResult.ERROR;
                }
                string str2;
                // Blocks until the modal form closes; str2 holds the chosen IP only after OK.
                switch (this.ShowPrinterSelectionDlg(str, out str2))
                {
                    case DialogResult.Cancel:
                        return eChangePrinterResult.CANCEL;

                    case DialogResult.Abort:
                        return eChangePrinterResult.ERROR;
                }
                // Checked again without the printer count, because the order may have finished or
                // failed while the dialog was open; a print that completed meanwhile now ends in
                // ERROR instead of queuing a change.
                if (!this.IsChangeableState(false, out str))
                {
                    return eChangePrinterResult.ERROR;
                }
                // SUCCESS after this line means the events were queued, not that the order has
                // already moved.
                this.SendChangePrinterMsg(str2);
            }
            catch (Exception exception)
            {
                // Any exception from the checks, the dialog or the enqueue is logged with its
                // message and becomes ERROR.
                CCommonLog.opeLog.LogToMemory(0, "[ChangePrinter       ]ChangePrinter: " + exception.Message);
                return eChangePrinterResult.ERROR;
            }
            return eChangePrinterResult.SUCCESS;
        }

        /// <summary>
        /// SUCCESS, ERROR and CANCEL take the values 0, 1 and 2. NONE is an alias of SUCCESS, so
        /// the two compare equal and cannot be told apart.
        /// </summary>
        public enum eChangePrinterResult
        {
            SUCCESS,
            ERROR,
            CANCEL,
            /// <summary>Nothing went wrong: the change was queued (frmOrderInformation closes on it).</summary>
            NONE = SUCCESS
        }

        /// <summary>
        /// Returns the first group name of the first printer entry whose first IP matches. Entries
        /// with the IP but no group are passed over, and an unknown IP gives string.Empty.
        /// </summary>
        public static string GetGroupName(string strPrinterIP)
        {
            ALLPRNXML xml = ALLPRNXMLMan.get();
            foreach (Printers_Info info in xml.m_VPrinters_Info)
            {
                if (((info.m_VIPAddress.Count > 0) && (info.m_VIPAddress[0] == strPrinterIP)) && (info.m_VGroupName.Count > 0))
                {
                    return info.m_VGroupName[0];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when the order's config loads and its distribution unit setting is 0; a failed
        /// load gives false.
        /// </summary>
        private bool IsDistirubtionUnitOrder(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            CONFIGXML configxml;
            return (this.m_manageOrderData.selectConfigXmlToStruct(item.Order_ID, out configxml) && (configxml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == 0));
        }

        /// <summary>
        /// Full check used before offering the change for one order. It takes the screen lock,
        /// tests each condition in turn, and returns false at the first one that fails, logging
        /// that condition. The conditions cover selection, order state, settings, printer count,
        /// screen state, run mode and button state.
        /// </summary>
        public bool IsChangeableOrder(string strOrderID)
        {
            // When GetBootMode returns false, every check is skipped and the order is reported
            // changeable.
            if (!DisplaySoft.GetBootMode())
            {
                return true;
            }
            bool flag = false;
            // Held across all checks so the order and printer lists cannot change between them;
            // the early returns release it as they leave the block.
            lock (this.m_opeScrnVal)
            {
                try
                {
                    if (string.IsNullOrEmpty(strOrderID))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:オーダーIDが空");
                        return false;
                    }
                    // Exactly one row in the in-process list must be selected, whichever row it
                    // is.
                    if (!this.IsSingleOrderSelected())
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:複数選択されている");
                        return false;
                    }
                    ZENROTIX.Controller.Common.OpeScreenOrder_Item orderItem = this.GetOrderItem(strOrderID);
                    if (orderItem == null)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:指定のオーダーが見つからない");
                        return false;
                    }
                    // Both lists must be non-empty, because CheckNPrinters reads ipAddress[0]
                    // further down.
                    if ((orderItem.Output.Count == 0) || (orderItem.ipAddress.Count == 0))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:プリンタ名が見つからない");
                        return false;
                    }
                    if (this.IsFatalErrorOrder(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:ゴミ箱アイコン");
                        return false;
                    }
                    if (!this.IsDistirubtionUnitOrder(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:振り分け単位がオーダー単位以外");
                        return false;
                    }
                    if (!this.IsPrintContained(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:振り分け単位がオーダー単位以外");
                        return false;
                    }
                    if (!this.IsNormalOrder(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:特殊オーダー");
                        return false;
                    }
                    if (!this.IsPrinterDecided(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:プリンタ未確定");
                        return false;
                    }
                    if (!this.IsProceeding(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:プリント完了済み");
                        return false;
                    }
                    if (!this.CheckNPrinters(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:プリンタ数が2未満");
                        return false;
                    }
                    // Refused while the price-sheet check is visible on the screen, and separately
                    // for price-sheet and PDF orders.
                    if (this.m_opeScrnVal.opeScrnData.m_bIsPriceSheetCheckVisible)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:価格シート打ち出し画面表示中");
                        return false;
                    }
                    if (this.IsPriceSheetOrder(strOrderID))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:価格シートオーダー");
                        return false;
                    }
                    if (this.IsPDFOrder(strOrderID))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可: PDF 読み込みオーダー");
                        return false;
                    }
                    // Refused when the plan setting is 1 and the first plan B entry is 1; the
                    // Count test keeps an empty plan B list from throwing.
                    if (((CCommonConfigXml.configXml.m_FSystem_Settings.m_FPlan_Setting == 1) && (CCommonConfigXml.configXml.m_FSystem_Settings.m_VPlanB_Setting.Count > 0)) && (CCommonConfigXml.configXml.m_FSystem_Settings.m_VPlanB_Setting[0] == 1))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:EZSMモードのため");
                        return false;
                    }
                    PrintCH_Settings print_ch_settings = new PrintCH_Settings();
                    // Print type 2 in the order's print-channel settings blocks the change.
                    this.m_manageOrderData.selectPrintCH_SettingsToStruct(strOrderID, ref print_ch_settings);
                    if (print_ch_settings.m_FPrinttype == 2)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:エディットチャンネルのため");
                        return false;
                    }
                    // In system check mode the message box is shown modally while the screen lock
                    // is still held.
                    if (this.m_mainForm.IsStartButtonDisable())
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可:Start/StopボタンがDisable");
                        if (CRegAcc.GetSystemCheckMode)
                        {
                            MessageBox.Show("Start/StopボタンがDisableのため出力先変更できません", "システムチェックモード[メインC-007]", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                    flag = true;
                }
                catch (Exception exception)
                {
                    // An exception inside the checks is logged with the order ID and treated as
                    // not changeable.
                    CCommonLog.opeLog.LogToMemory(0, string.Format("[ChangePrinter       ]IsChangeableOrder({0}):{1}", strOrderID, exception.Message));
                    flag = false;
                }
            }
            // Early returns inside the lock skip this summary line, so it is written only when all
            // checks pass or an exception occurs.
            CCommonLog.opeLog.LogToMemory(3, string.Format("[ChangePrinter       ]IsChangeableOrder({0})={1}", strOrderID, flag));
            return flag;
        }

        /// <summary>
        /// Shorter check used around the dialog for the stored order ID. It returns the order's
        /// first printer IP through strPrinterIP. A missing order and a finished print also raise
        /// error attention 10028; the other refusals are only logged.
        /// </summary>
        private bool IsChangeableState(bool bCheckNPrinters, out string strPrinterIP)
        {
            if (!DisplaySoft.GetBootMode())
            {
                strPrinterIP = string.Empty;
                return true;
            }
            bool flag = false;
            strPrinterIP = string.Empty;
            lock (this.m_opeScrnVal)
            {
                try
                {
                    ZENROTIX.Controller.Common.OpeScreenOrder_Item orderItem = this.GetOrderItem(this.m_strOrderID);
                    if (orderItem == null)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:指定のオーダーが見つからない");
                        CtrlCommon.DispErrorAttention(10028, 0);
                        return false;
                    }
                    if (orderItem.Output.Count == 0)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:プリンタ名が見つからない");
                        return false;
                    }
                    // The out value is set before the remaining checks, so a later refusal can
                    // leave it holding the current IP.
                    strPrinterIP = orderItem.ipAddress[0];
                    if (this.IsFatalErrorOrder(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:ゴミ箱アイコン");
                        return false;
                    }
                    if (!this.IsProceeding(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:プリント完了済み");
                        CtrlCommon.DispErrorAttention(10028, 0);
                        return false;
                    }
                    // Skipped on the post-dialog pass, when bCheckNPrinters is false.
                    if (bCheckNPrinters && !this.CheckNPrinters(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:プリンタ数が2未満");
                        return false;
                    }
                    if (this.m_mainForm.IsStartButtonDisable())
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:Start/StopボタンがDisable");
                        if (CRegAcc.GetSystemCheckMode)
                        {
                            MessageBox.Show("Start/StopボタンがDisableのため出力先変更できません", "システムチェックモード[メインC-007]", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                    if (this.m_opeScrnVal.opeScrnData.m_bIsPriceSheetCheckVisible)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:価格シート打ち出し画面表示中");
                        return false;
                    }
                    if (this.IsPriceSheetOrder(this.m_strOrderID))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2:価格シートオーダー");
                        return false;
                    }
                    if (this.IsPDFOrder(this.m_strOrderID))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可2: PDF 読み込みオーダー");
                        return false;
                    }
                    flag = true;
                }
                catch (Exception exception)
                {
                    CCommonLog.opeLog.LogToMemory(0, string.Format("[ChangePrinter       ]IsChangeableState({0}):{1}", this.m_strOrderID, exception.Message));
                    flag = false;
                }
            }
            CCommonLog.opeLog.LogToMemory(3, string.Format("[ChangePrinter       ]IsChangeableState({0})={1}", this.m_strOrderID, flag));
            return flag;
        }

        /// <summary>
        /// Loads the order's print-channel settings and leaves the PDF decision to
        /// RunningMode.IsPDFOrder.
        /// </summary>
        public bool IsPDFOrder(string orderID)
        {
            PrintCH_Settings print_ch_settings = new PrintCH_Settings();
            this.m_manageOrderData.selectPrintCH_SettingsToStruct(orderID, ref print_ch_settings);
            return RunningMode.IsPDFOrder(print_ch_settings);
        }

        /// <summary>
        /// True only when the first pricing-sheet setting exists and its output switch equals 1; an
        /// empty list or any other value gives false.
        /// </summary>
        public bool IsPriceSheetOrder(string orderID)
        {
            bool flag = false;
            PrintCH_Settings print_ch_settings = new PrintCH_Settings();
            this.m_manageOrderData.selectPrintCH_SettingsToStruct(orderID, ref print_ch_settings);
            if ((0 < print_ch_settings.m_VPricingSheetPrintSetting.Count) && (1 == print_ch_settings.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Reports whether the stored order is currently printing, under the screen lock. A
        /// missing, fatal-error or finished order returns false, and the missing and finished cases
        /// also raise error attention 10028.
        /// </summary>
        public bool IsPrinting()
        {
            bool flag;
            lock (this.m_opeScrnVal)
            {
                try
                {
                    ZENROTIX.Controller.Common.OpeScreenOrder_Item orderItem = this.GetOrderItem(this.m_strOrderID);
                    if (orderItem == null)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可3:指定のオーダーが見つからない");
                        CtrlCommon.DispErrorAttention(10028, 0);
                        return false;
                    }
                    if (this.IsFatalErrorOrder(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可3:ゴミ箱アイコン");
                        return false;
                    }
                    if (!this.IsProceeding(orderItem))
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]プリンタ変更不可3:プリント完了済み");
                        CtrlCommon.DispErrorAttention(10028, 0);
                        return false;
                    }
                    // Reached only for an order that exists, is not in fatal error and has not
                    // reached Printed.
                    flag = this.IsPrintingSub(orderItem);
                }
                catch (Exception exception)
                {
                    CCommonLog.opeLog.LogToMemory(0, string.Format("[ChangePrinter       ]IsPrinting({0}):{1}", this.m_strOrderID, exception.Message));
                    flag = false;
                }
            }
            CCommonLog.opeLog.LogToMemory(3, string.Format("[ChangePrinter       ]IsPrinting({0})={1}", this.m_strOrderID, flag));
            return flag;
        }

        private bool IsPrintingSub(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            return (ZENROTIX.Controller.Common.OpeScreenOrder_Item.ePrintState.Printing == item.m_printState);
        }

        /// <summary>
        /// Counts rows with SelectFlag of at least 1 and stops as soon as a second one is found.
        /// With flags 0, 1, 0 the count ends at 1, so the result is true; with no flag set it is 0,
        /// so the result is false.
        /// </summary>
        private bool IsSingleOrderSelected()
        {
            int num = 0;
            if (this.m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                for (int i = 0; i < this.m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                {
                    if (this.m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1)
                    {
                        num++;
                        if (num >= 2)
                        {
                            return false;
                        }
                    }
                }
            }
            return (num == 1);
        }

        /// <summary>
        /// A FatalError processing status blocks every change path here.
        /// </summary>
        private bool IsFatalErrorOrder(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            return (ZENROTIX.Controller.Common.eOpeScreenOrderStatus.FatalError == item.status_Proc);
        }

        private bool IsPrintContained(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            // The order's PRINT display flag must be set for the change to be allowed.
            return item.PRINT.dispFlag;
        }

        private bool IsNormalOrder(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            return (ZENROTIX.Controller.Common.eOrderKind.Normal == item.OrderKind);
        }

        private bool IsPrinterDecided(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            return (item.Output.Count > 0);
        }

        /// <summary>
        /// Relies on the ePrintState declaration order: any state declared before Printed counts as
        /// still in progress.
        /// </summary>
        private bool IsProceeding(ZENROTIX.Controller.Common.OpeScreenOrder_Item item)
        {
            return (item.m_printState < ZENROTIX.Controller.Common.OpeScreenOrder_Item.ePrintState.Printed);
        }

        /// <summary>
        /// Linear search of the in-process list that returns the first order with the ID, or null;
        /// every caller here holds the screen lock while using it.
        /// </summary>
        private ZENROTIX.Controller.Common.OpeScreenOrder_Item GetOrderItem(string strOrderID)
        {
            foreach (ZENROTIX.Controller.Common.OpeScreenOrder_Item item in this.m_opeScrnVal.opeScrnData.orderInProcess)
            {
                if (item.Order_ID == strOrderID)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Records the request time, creates a new wait message and raises the global wait-dialog
        /// flag, then queues the change.
        /// </summary>
        private void SendChangePrinterMsg(string strNewPrinterIP)
        {
            // The time and the flag are set before either event is queued.
            commonGlobal.sendEVENT_CHANGE_PRINTER_Time = DateTime.Now;
            CCommonLog.opeLog.LogToMemory(2, string.Format("[{0}]EVENT_CHANGE_PRINTERをEnqueueした", this.m_strOrderID));
            this.m_WaitMessageBox = new ChangePrinterWaitMessage();
            CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]  ShowDialog() ダイアログを表示し、操作を無効にします");
            commonGlobal.IsDispChangePrinterWaitDialog = true;
            // Two events go out in this order, both carrying the same order ID and new IP:
            // EVENT_CHANGE_PRINTER first, then EVENT_OPE_CHANGE_PRINTER.
            EventMessagePrinter printer = new EventMessagePrinter {
                MessageID = EvtMsg.EVENT_CHANGE_PRINTER,
                Order_ID = this.m_strOrderID,
                m_strPrinterIP = strNewPrinterIP
            };
            this.m_queueBuffer.EnqueueEvent(printer, true);
            EventMessagePrinter printer2 = new EventMessagePrinter {
                MessageID = EvtMsg.EVENT_OPE_CHANGE_PRINTER,
                Order_ID = this.m_strOrderID,
                m_strPrinterIP = strNewPrinterIP
            };
            this.m_queueBuffer.EnqueueEvent(printer2, true);
        }

        /// <summary>
        /// Shows the printer-selection form modally and returns its result. The new IP is read from
        /// the form only when the result is OK.
        /// </summary>
        private DialogResult ShowPrinterSelectionDlg(string strCurrentPrinterIP, out string strNewPrinterIP)
        {
            strNewPrinterIP = string.Empty;
            DialogResult abort = DialogResult.Abort;
            // The form gets this controller, the order ID, its current printer IP, the screen data
            // and the order data; the using block disposes it on every return.
            using (ChangePrinterForm form = new ChangePrinterForm(this, this.m_strOrderID, strCurrentPrinterIP, this.m_opeScrnVal, this.m_manageOrderData))
            {
                abort = form.ShowDialog();
                // Any result other than OK is passed back with the out IP still empty.
                if (abort != DialogResult.OK)
                {
                    return abort;
                }
                strNewPrinterIP = form.NewPrinterIP;
                CCommonLog.opeLog.LogToMemory(3, "[ChangePrinter       ]Change to: " + strNewPrinterIP);
            }
            return abort;
        }
    }
}
