/*
 * Builds a simulated order item from the dialog's enum-filled combo boxes and opens
 * frmOrderInformation modally with it. The constructor's flag picks one of two modes, reserve
 * fields or a result reason, and both the Load handler and the Occur click branch on it.
 * SetReorder has to be called before the dialog is shown, because Load reads the reorder flag once
 * to fill or hide the reorder section. Any exception in Load or in the click is written to the
 * operation log and flushed to file instead of being rethrown.
 */
using ZENROTIX.Controller.OperationScreen;
using System;
using System.Windows.Forms;


namespace ZENROTIX.Controller.OperationScreen
{
    public partial class ViewerDlgForOrderInfo : Form
    {
        #region プライベート変数

        /// <summary>
        /// True means reserve mode, where State, Reason and FileType are editable and copied into
        /// RESERVE. False means result mode, where only the result reason is used.
        /// </summary>
        private bool m_ProcType;
        /// <summary>
        /// Starts false and only SetReorder sets it true. No method clears it again.
        /// </summary>
        private bool m_bReorder;

        #endregion

        #region プライベートメソッド

        public ViewerDlgForOrderInfo(bool procType)
        {
            InitializeComponent();

            // 引数を反映
            m_ProcType = procType;
            // Reorder stays off unless the caller calls SetReorder after construction and before
            // the Load event runs.
            m_bReorder = false;
        }

        /// <summary>
        /// One-way switch. Calling it after Load has run leaves the reorder section hidden but
        /// still attaches reorder data on click.
        /// </summary>
        public void SetReorder()
        {
            m_bReorder = true;
        }

        #endregion

        #region フォームイベント処理

        private void ViewerDlgForOrderInfo_Load(object sender, EventArgs e)
        {
            try
            {
                string[] enumNames;

                //オーダー優先度
                enumNames = Enum.GetNames(typeof(ZENROTIX.Controller.Common.eOpeScreenOrderPriority));
                // Each combo box holds enum member names as strings, so the click handler can turn
                // SelectedItem back into the enum with Enum.Parse.
                ViewerCommon.CmbBox_Load(Cmd_Priority, enumNames);

                //予約状態
                enumNames = Enum.GetNames(typeof(ZENROTIX.Controller.Common.eNKRSVOrderStatus));
                ViewerCommon.CmbBox_Load(Cmd_StateMessageID, enumNames);

                //予約理由
                enumNames = Enum.GetNames(typeof(ZENROTIX.Controller.Common.eNKRSVReason));
                ViewerCommon.CmbBox_Load(Cmd_ReasonMessageID, enumNames);

                //フィルムタイプ
                enumNames = Enum.GetNames(typeof(ZENROTIX.Controller.Common.eNKRSVFilmType));
                ViewerCommon.CmbBox_Load(Cmd_FileTypeMessageID, enumNames);

                //リザルト理由
                enumNames = Enum.GetNames(typeof(ZENROTIX.Controller.Common.eOpeScreenOrderResultReason));
                ViewerCommon.CmbBox_Load(Cmb_resultReason, enumNames);


                // Priority stays enabled in both modes. The other four boxes flip so that only the
                // fields of the current mode can be edited.
                if (m_ProcType)
                {
                    Cmd_Priority.Enabled = true;
                    Cmd_StateMessageID.Enabled = true;
                    Cmd_ReasonMessageID.Enabled = true;
                    Cmd_FileTypeMessageID.Enabled = true;
                    Cmb_resultReason.Enabled = false;
                }
                else
                {
                    Cmd_Priority.Enabled = true;
                    Cmd_StateMessageID.Enabled = false;
                    Cmd_ReasonMessageID.Enabled = false;
                    Cmd_FileTypeMessageID.Enabled = false;
                    Cmb_resultReason.Enabled = true;
                }

                // The order of these six items must match the SelectedIndex cases in
                // Btn_Occer_Click, which map each position to a print channel number.
                if(m_bReorder)
                {
                    Cmb_reorderPrintType.Items.Add("001 : Normal Print");
                    Cmb_reorderPrintType.Items.Add("301 : Edit");
                    Cmb_reorderPrintType.Items.Add("401 : Package");
                    Cmb_reorderPrintType.Items.Add("501 : Album");
                    Cmb_reorderPrintType.Items.Add("701 : SPC");
                    Cmb_reorderPrintType.Items.Add("Net Order");
                    Cmb_reorderPrintType.SelectedIndex = 0;
                }
                else
                {
                    // The group and its child controls are hidden separately. The dialog keeps its
                    // fixed size either way.
                    groupBoxReorder.Visible = false;

                    labelReorderPrintType.Visible = false;
                    Cmb_reorderPrintType.Visible = false;
                }
            }
            catch (Exception exc)
            {
                // On failure the handler logs the message and exception type, then the stack
                // trace, and finally FileOut writes the log. The dialog stays open, possibly with
                // only some boxes filled.
                Common.CCommonLog.opeLog.LogToMemory(0, "[DisplayViewer       ]" + "ViewerDlgForOrderInfo_Load() : " + exc.Message + " : " + exc.GetType().ToString());
                Common.CCommonLog.putLogStackTrace(Common.CCommonLog.opeLog, exc.StackTrace);
                Common.CCommonLog.opeLog.FileOut();
            }
        }

        private void Btn_Occer_Click(object sender, EventArgs e)
        {
            try
            {
                //オーダー情報作成
                ZENROTIX.Controller.Common.OpeScreenOrder_Item orderItem = new ZENROTIX.Controller.Common.OpeScreenOrder_Item();

                // The display order number and source host pass through ViewerCommon.AddAt, while
                // Order_ID gets SimOrderID unchanged.
                orderItem.Order_No_Disp   = ViewerCommon.AddAt(ViewerCommon.SimOrderID);
                orderItem.Src_Host_Name   = ViewerCommon.AddAt(ViewerCommon.TestDeviceStr);
                orderItem.priority        = (ZENROTIX.Controller.Common.eOpeScreenOrderPriority)Enum.Parse(typeof(ZENROTIX.Controller.Common.eOpeScreenOrderPriority), this.Cmd_Priority.SelectedItem.ToString());
                // Receipt, finish and schedule times each come from a separate DateTime.Now call,
                // so they agree only to within the time between the calls.
                orderItem.receipt         = DateTime.Now;
                orderItem.finished        = DateTime.Now;
                orderItem.scheduleTime    = DateTime.Now;
                orderItem.Order_ID        = ViewerCommon.SimOrderID;
                if (m_ProcType)
                {
                    orderItem.RESERVE.dispFlag           = true;
                    // The selected name is parsed to its enum value and cast to int, and
                    // CtrlCommon then maps that integer to the message ID stored in RESERVE.
                    orderItem.RESERVE.StateMessageID     = ZENROTIX.Controller.Common.CtrlCommon.GetReserveStatusMessageID((int)Enum.Parse(typeof(ZENROTIX.Controller.Common.eNKRSVOrderStatus), this.Cmd_StateMessageID.SelectedItem.ToString()), true);
                    orderItem.RESERVE.nReason            = 1;
                    orderItem.RESERVE.ReasonMessageID    = (uint)ZENROTIX.Controller.Common.CtrlCommon.GetReserveEjectReasonMessageID((int)Enum.Parse(typeof(ZENROTIX.Controller.Common.eNKRSVReason),this.Cmd_ReasonMessageID.SelectedItem.ToString()));
                    orderItem.RESERVE.FileTypeMessageID  = (uint)ZENROTIX.Controller.Common.CtrlCommon.GetReserveFilmTypeMessageID((int)Enum.Parse(typeof(ZENROTIX.Controller.Common.eNKRSVFilmType),this.Cmd_FileTypeMessageID.SelectedItem.ToString()));
                }
                else
                {
                    // In result mode RESERVE is marked not to display, and only the parsed result
                    // reason is filled in.
                    orderItem.RESERVE.dispFlag = false;
                    orderItem.resultReason = (ZENROTIX.Controller.Common.eOpeScreenOrderResultReason)Enum.Parse(typeof(ZENROTIX.Controller.Common.eOpeScreenOrderResultReason), this.Cmb_resultReason.SelectedItem.ToString());
                }

                // The order form gets the same mode flag as this dialog, together with the
                // finished item.
                frmOrderInformation frmOrder = new frmOrderInformation(m_ProcType, orderItem);

                if (m_bReorder)
                {
                    ZENROTIX.Controller.Common.T_REORDER_REGIST_SETTINGS reorderData = new ZENROTIX.Controller.Common.T_REORDER_REGIST_SETTINGS();
                    // Preset to 1 before the switch, so a SelectedIndex outside 0 to 5, such as -1
                    // with nothing selected, still yields 1. For example, index 4 ("701 : SPC")
                    // gives 701 and index 5 ("Net Order") gives 9999.
                    reorderData.nPrintChNo = 1;
                    switch (Cmb_reorderPrintType.SelectedIndex)
                    {
                        case 0:
                            {
                                reorderData.nPrintChNo = 1;
                                break;
                            }
                        case 1:
                            {
                                reorderData.nPrintChNo = 301;
                                break;
                            }
                        case 2:
                            {
                                reorderData.nPrintChNo = 401;
                                break;
                            }
                        case 3:
                            {
                                reorderData.nPrintChNo = 501;
                                break;
                            }
                        case 4:
                            {
                                reorderData.nPrintChNo = 701;
                                break;
                            }
                        case 5:
                            {
                                reorderData.nPrintChNo = 9999;
                                break;
                            }
                    }
                    // All remaining reorder settings are fixed rather than read from the dialog:
                    // every original and current print, index, media and label flag is true, every
                    // repeat count is 1, and print repeat is off.
                    reorderData.bPrint_Org = true;
                    reorderData.bPrint = true;
                    reorderData.bPrintRept = false;
                    reorderData.nPrintRept = 1;
                    reorderData.bIndex_Org = true;
                    reorderData.bIndex = true;
                    reorderData.nIndexRept = 1;
                    reorderData.bMedia_Org = true;
                    reorderData.bMedia = true;
                    reorderData.nMediaRept_Org = 1;
                    reorderData.nMediaRept = 1;
                    reorderData.bMediaLaunch = true;
                    reorderData.bLabel_Org = true;
                    reorderData.bLabel = true;
                    reorderData.nLabelRept = 1;
                    reorderData.JudgeMode = Common.eAcquireItemJudgeMode.ACQUIRE_JUDGE_MODE_REGIST;
                    reorderData.Priority = Common.eReorderPriority.ORDER_PRI_NORMAL;
                    // The reorder data is attached before ShowDialog so the order form already has
                    // it when it opens.
                    frmOrder.SetReorderData(reorderData, true);
                }
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // explicitly after the modal loop returns.
                frmOrder.ShowDialog();
                frmOrder.Dispose();
            }
            catch (Exception exc)
            {
                // A parse failure or an error from the order form is logged the same way as in
                // Load, and the dialog stays open for another try.
                Common.CCommonLog.opeLog.LogToMemory(0, "[DisplayViewer       ]" + "Btn_Occer_Click() : " + exc.Message + " : " + exc.GetType().ToString());
                Common.CCommonLog.putLogStackTrace(Common.CCommonLog.opeLog, exc.StackTrace);
                Common.CCommonLog.opeLog.FileOut();
            }
        }

        #endregion
    }
}
