using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ShortCut;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// The operation screen's callbacks whose delegates stand in proOperationFrmFunc.cs: the
    /// screen-event consumer (OperationScreen), the function menu and the shortcut call them from
    /// other threads, so each one re-posts itself to the UI thread like threadVisible.
    /// </summary>
    public partial class proOperationFrm : Form
    {
        /// <summary>WM_SYSCOMMAND code of a window move (WndProc blocks it).</summary>
        private const int SC_MOVE = 0xF010;

        /// <summary>Screen ID passed to a printer's maintenance application (as frmDailySetup does).</summary>
        private const string PRINTER_INFO_SCREEN_ID = "98";

        #region Helpers

        /// <summary>Scales a coordinate by the window rate (RunningMode.msf).</summary>
        private static int msf(int x)
        {
            return RunningMode.msf(x);
        }

        /// <summary>
        /// Reads one of the screen's bitmaps from the data folder. The path goes through the file
        /// API, which takes its backslashes as separators under Mono too (GDI+ would not), and the
        /// bitmap is copied so that no file stays open.
        /// </summary>
        private static Bitmap LoadBitmap(string path)
        {
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        #endregion

        #region Properties

        /// <summary>Printer output device, set by MainControl once it has started.</summary>
        public OutDevice4TalmevexPrinter OD4P
        {
            get { return m_OD4P; }
            set { m_OD4P = value; }
        }

        /// <summary>Number of orders in the list of the given screen state.</summary>
        public int GetOrderItemCount(eProOperationScreenState state)
        {
            switch (state)
            {
                case eProOperationScreenState.ProOpeInProcess:
                    return m_opeScrnVal.opeScrnData.orderInProcess.Count;
                case eProOperationScreenState.ProOpeResult:
                    return m_opeScrnVal.opeScrnData.orderResult.Count;
                default:
                    return 0;
            }
        }

        /// <summary>Number of printers on the screen.</summary>
        public int GetPrinterItemCount()
        {
            return m_opeScrnVal.opeScrnData.printer.Count;
        }

        /// <summary>True while the start/stop button shows "stopped".</summary>
        public bool IsStartButtonOff()
        {
            return picStartStop.Image == bitmap_BTN_START_OFF;
        }

        /// <summary>True while the start/stop button cannot be used (stop under way).</summary>
        public bool IsStartButtonDisable()
        {
            return !picStartStop.Enabled || picStartStop.Image == bitmap_BTN_START_DISABLE;
        }

        #endregion

        #region Start / stop

        /// <summary>Shows the given start/stop image on both pages (the handlers compare by reference).</summary>
        private void changePicStartStopImage(ref Bitmap bitmap)
        {
            picStartStop.Image = bitmap;
            picStartStopR.Image = bitmap;
        }

        /// <summary>
        /// Enables or disables the start/stop button while an all-stop request is under way; when
        /// it comes back after an all-stop, the button shows "stopped".
        /// </summary>
        public void threadStartStop(bool b)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new threaStartStop_Callback(threadStartStop), new object[] { b });
                return;
            }
            picStartStop.Enabled = b;
            picStartStopR.Enabled = b;
            if (b && m_opeScrnVal.AllStop)
            {
                changePicStartStopImage(ref bitmap_BTN_START_OFF);
            }
            pnlInProcess.Refresh();
        }

        /// <summary>
        /// Puts the screen into the all-stopped state (true) or back into the running state
        /// (false): start/stop image, counter lamp and order processing flag.
        /// </summary>
        public void threadAllStop(bool b)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new threadAllStop_Callback(threadAllStop), new object[] { b });
                return;
            }
            try
            {
                if (b)
                {
                    changePicStartStopImage(ref bitmap_BTN_START_OFF);
                    picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
                    picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
                    lblFreeSpace.ForeColor = Color.LightGray;
                    lblFreeSpaceR.ForeColor = Color.LightGray;
                }
                else
                {
                    changePicStartStopImage(ref bitmap_BTN_START_ON);
                    picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
                    picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
                    lblFreeSpace.ForeColor = Color.FromArgb(149, 190, 36);
                    lblFreeSpaceR.ForeColor = Color.FromArgb(149, 190, 36);
                }
            }
            catch (Exception ex)
            {
                CCommonLog.opeLog.LogToMemory(eLogLevel.ERROR, "[ProOperation        ]threadAllStop() : " + ex.Message + " : " + ex.GetType().ToString());
            }
            picStartStop.Enabled = true;
            picStartStopR.Enabled = true;
            m_opeScrnVal.AllStop = b;
            m_opeScrnVal.setOrderStartStop(!b, "threadAllStop");
            pnlInProcess.Refresh();
        }

        /// <summary>
        /// The USB hardware key was found again: processing starts as if Start had been pressed.
        /// A press in progress is consumed, so its MouseUp sends nothing twice.
        /// </summary>
        public void AllStartByUsbHardwareKeyDetected()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AllStartByUsbHardwareKeyDetected_Callback(AllStartByUsbHardwareKeyDetected));
                return;
            }
            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]AllStartByUsbHardwareKeyDetected()");
            changePicStartStopImage(ref bitmap_BTN_START_ON);
            picStartStop.Enabled = true;
            picStartStopR.Enabled = true;
            try
            {
                if (RunningMode.IsEZLabMode() && !CCommonConfigXml.IsControllerMediaMode())
                {
                    picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt;
                }
                else
                {
                    picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_mediaout_up;
                }
                picUp.Image = bitmap_BTN_UP_N;
                picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_N;
                picDown.Image = bitmap_BTN_DOWN_N;
                picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_20061129_up;
                picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
                picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
            }
            catch
            {
            }
            ChangePicDeleteImage_BTN_DELETE_N();
            lblFreeSpace.ForeColor = Color.FromArgb(149, 190, 36);
            lblFreeSpaceR.ForeColor = Color.FromArgb(149, 190, 36);
            m_opeScrnVal.setOrderStartStop(true, "AllStartByUsbHardwareKeyDetected");
            m_opeScrnVal.AllStop = false;

            EventMessage duplexCheck = new EventMessage();
            duplexCheck.MessageID = EvtMsg.CHECK_DUPLEX_REGIST_COMP;
            m_QueueBuffer.EnqueueEvent(duplexCheck);
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                if (m_opeScrnVal.opeScrnData.orderInProcess[i].status_Proc != eOpeScreenOrderStatus.DardError)
                {
                    m_QueueBuffer.EnqueueEvent(new EventMessageFASHeatupPrinter(m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID));
                }
            }
            EventMessageOrderID paperEndEject = new EventMessageOrderID();
            paperEndEject.MessageID = EvtMsg.DAEWOO_OUT_PAPER_END_EJECT;
            m_QueueBuffer.EnqueueEvent(paperEndEject);

            OperationScreen.CheckProcessingStatus(ref m_opeScrnVal);
            SwitcherIcon.BlinkMainControllerIcon(SwitcherIcon.BLINK_STATE.OFF);
            m_StartMousePosFlg = 0;
            pnlInProcess.Refresh();
        }

        /// <summary>
        /// The USB hardware key is gone: every order is stopped as if Stop had been pressed, with
        /// the stop mode the event carries.
        /// </summary>
        public void AllStopByUsbHardwareKeyUndetected(OpeScreenMessageStopAll eventStopAll)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AllStopByUsbHardwareKeyUndetected_Callback(AllStopByUsbHardwareKeyUndetected), new object[] { eventStopAll });
                return;
            }
            CCommonLog.opeLog.LogToMemory(CCommonLog.ID_OPERATION, "[ProOperation        ]AllStopByUsbHardwareKeyUndetected()");
            // Already stopped or stopping: nothing to send.
            if (picStartStop.Image != bitmap_BTN_START_ON)
            {
                return;
            }
            changePicStartStopImage(ref bitmap_BTN_START_DISABLE);
            try
            {
                picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt;
                picUp.Image = bitmap_BTN_UP_DISABLE;
                picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_Gray;
                picDown.Image = bitmap_BTN_DOWN_DISABLE;
                picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_Interrrupt_Gray;
                picDelete.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_Gray;
                picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
                picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_OFF;
            }
            catch
            {
            }
            lblFreeSpace.ForeColor = Color.LightGray;
            lblFreeSpaceR.ForeColor = Color.LightGray;
            m_opeScrnVal.setOrderStartStop(false, "AllStopByUsbHardwareKeyUndetected");
            m_opeScrnVal.AllStop = true;

            EventMessageStopAll.eModeStopAll mode = EventMessageStopAll.eModeStopAll.Normal;
            if (eventStopAll != null && eventStopAll.StopAllMode == OpeScreenMessageStopAll.eModeStopAll.EndOrder)
            {
                mode = EventMessageStopAll.eModeStopAll.EndOrder;
            }
            m_QueueBuffer.EnqueueEvent(new EventMessageStopAll(mode));
            m_StartMousePosFlg = 0;
            pnlInProcess.Refresh();
        }

        #endregion

        #region Operation buttons

        /// <summary>Enables or disables the order operation buttons while an order waits for its answer.</summary>
        public void threadOperationEnable(bool b)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new threadOperationEnable_Callback(threadOperationEnable), new object[] { b });
                return;
            }
            picStartPause.Enabled = b;
            picDelete.Enabled = b;
            picUp.Enabled = b;
            picDown.Enabled = b;
            picHighPriority.Enabled = b;
            if (b)
            {
                // The list repaint sets the buttons' images from the selection again.
                pnlInProcessOrderBase.Refresh();
                // オーダー一時停止（picStartPause_MouseUp）で止めたオーダー操作と Start/Stop ボタンを操作許可で戻す
                if (!m_opeScrnVal.OrderStartStop && !m_opeScrnVal.AllStop)
                {
                    m_opeScrnVal.setOrderStartStop(true, "threadOperationEnable");
                    picStartStop.Enabled = true;
                    picStartStopR.Enabled = true;
                    changePicStartStopImage(ref bitmap_BTN_START_ON);
                }
            }
        }

        /// <summary>Enables or disables the Start/Pause button alone.</summary>
        public void threadStartPauseEnable(bool b)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new threaStartPauseEnable_Callback(threadStartPauseEnable), new object[] { b });
                return;
            }
            picStartPause.Enabled = b;
        }

        /// <summary>Shows or greys the media-out [OUTPUT] button as the media destination setting says.</summary>
        public void EnableMediaOutputBtn(bool bEnable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EnableMediaOutputBtn_Callback(EnableMediaOutputBtn), new object[] { bEnable });
                return;
            }
            try
            {
                picMediaOut.Image = bEnable ? global::OperationScreen.Properties.Resources.BTN_mediaout_up
                                            : global::OperationScreen.Properties.Resources.BTN_Interrrupt;
            }
            catch
            {
            }
            picMediaOut.Enabled = bEnable;
        }

        /// <summary>Shows the total waiting time of the queued orders (hours:minutes) in the status bar; 0:00 while
        /// the screen data is not loaded yet (the screen's Load runs before MainControl loads it).</summary>
        public void dispBarStatusStatus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dispBarStatusStatus_Callback(dispBarStatusStatus));
                return;
            }
            uint minutes = (m_opeScrnVal.opeScrnData == null ? 0 : m_opeScrnVal.opeScrnData.TotalWaitTime) / MSECOND_PER_MINUTE;
            barStatusStatus.Text = string.Format("{0}:{1:00}", minutes / MINUTE_PER_HOUR, minutes % MINUTE_PER_HOUR);
        }

        /// <summary>Brings the operation screen to the front (after the setting module has ended).</summary>
        public void FormActivate(bool bEnable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new FormActivate_Callback(FormActivate), new object[] { bEnable });
                return;
            }
            if (bEnable && this.Visible)
            {
                this.Activate();
            }
        }

        /// <summary>Opens the Function menu (M5003) over the screen.</summary>
        public void ShowProcess()
        {
            pnlResultOrderBase.FixMemo();
            using (frmFunction dialog = new frmFunction(m_QueueBuffer, m_opeScrnVal, !IsStartButtonOff(), this))
            {
                dialog.ShowDialog(this);
            }
        }

        #endregion

        #region Printer details

        /// <summary>
        /// Shows the selected printer's name, state and papers in the printer-information frame of
        /// both pages; an index outside the printer list empties the frame.
        /// </summary>
        public void DispPrinterItemDetails(int PrinterItemNo)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DispPrinterItemDetails_Callback(DispPrinterItemDetails), new object[] { PrinterItemNo });
                return;
            }
            OpeScreenPrinter_Item item = null;
            if (0 <= PrinterItemNo && PrinterItemNo < m_opeScrnVal.opeScrnData.printer.Count)
            {
                item = m_opeScrnVal.opeScrnData.printer[PrinterItemNo];
            }

            string customName = (item == null) ? string.Empty : m_cFunc.getDispString(item.Custom_MachineTypeName, 20);
            string machineName = (item == null) ? string.Empty : item.MachineTypeName;
            string state = (item == null) ? string.Empty : CMessageMan.getMessage(CtrlCommon.GetPrinterStatusMessageID(item.PrnStatus));
            lblCustomMachineName.Text = customName;
            lblCustomMachineNameR.Text = customName;
            lblMachineName.Text = machineName;
            lblMachineNameR.Text = machineName;
            lblPrinterState.Text = state;
            lblPrinterStateR.Text = state;

            for (int i = 0; i < picPrinterPaperTbl.Length; i++)
            {
                bool shown = item != null && item.magazine != null && i < item.magazine.Count;
                string paper = shown ? item.magazine[i].PaperName : string.Empty;
                picPrinterPaperTbl[i].Visible = shown;
                picPrinterPaperRTbl[i].Visible = shown;
                lblPrinterPaperTbl[i].Visible = shown;
                lblPrinterPaperRTbl[i].Visible = shown;
                lblPrinterPaperTbl[i].Text = paper;
                lblPrinterPaperRTbl[i].Text = paper;
            }

            bool infoEnabled = item != null && !RunningMode.IsEZLabMode();
            try
            {
                picPrinterInformation.Image = infoEnabled ? bitmap_BTN_info_N : bitmap_BTN_info_Gray;
                picPrinterInformationR.Image = picPrinterInformation.Image;
            }
            catch
            {
            }
            picPrinterInformation.Enabled = infoEnabled;
            picPrinterInformationR.Enabled = infoEnabled;
        }

        /// <summary>Starts the printer's maintenance application on its status screen.</summary>
        private Process dispPrinterInfo(OpeScreenPrinter_Item item)
        {
            return CMaintenanceAppCtrl.Run(m_opeScrnVal, item, PRINTER_INFO_SCREEN_ID);
        }

        #endregion

        #region Designer handlers

        /// <summary>The Result tab of the result page is the page shown: there is nothing to switch.</summary>
        private void picResultR_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void picResultR_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>The per-order start/stop button stays hidden (initCtrlPositionInProcess).</summary>
        private void picOrderStartStop_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void picOrderStartStop_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>The delete button greys out while it is disabled.</summary>
        private void picDelete_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                picDelete.Image = picDelete.Enabled ? global::OperationScreen.Properties.Resources.BTN_DELETE_N
                                                    : global::OperationScreen.Properties.Resources.BTN_DELETE_Gray;
            }
            catch
            {
            }
        }

        /// <summary>Keys are handled in ProcessCmdKey.</summary>
        private void proOperationFrm_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        #endregion
    }
}
