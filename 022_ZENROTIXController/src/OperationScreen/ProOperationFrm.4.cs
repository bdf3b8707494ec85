/*
 * Draws the caption text on the operation screen's in-process and finished-order panels and
 * handles several of its controls: printer selection, a free-space timer, reorder Up/Down buttons
 * with press-and-hold repeat, the order information button and the start/pause button image. Both
 * paint handlers compute two baselines from measured text heights and pass them to
 * drawPnlOrderString, which draws the labels the two views share. The Up/Down path runs MouseDown
 * → orderUpDown, then timUpDown_Tick repeats orderUpDown until MouseUp stops the timer;
 * m_tagCountUpDown carries the pressed button between these handlers. Order data comes from
 * m_opeScrnVal.opeScrnData, and reorder requests leave through m_QueueBuffer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// オペレーション画面
    /// </summary>
    public partial class proOperationFrm : Form
    {
        #region コントロール描画

        /// <summary>
        /// 処理中オーダー領域描画処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlInProcess_Paint(object sender, PaintEventArgs e)
        {
            // Each baseline is the top of a reference control minus the measured height of a
            // caption and a small gap. For example, with picReorderR.Top at 400 and a text height
            // of 15, y2 = 400 - 15 - 6 = 379, so the text sits just above that control.
            SizeF sz;
            // Language resource of R-book
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(9014), Font);
            int y1 = (int)(pnlInProcessOrderBase.Top - sz.Height - 3);
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(10471), Font);
            int y2 = (int)(picReorderR.Top - sz.Height - 6);
            // The shared labels are drawn first, and then the in-process list control draws its
            // own captions onto the same Graphics.
            drawPnlOrderString(e.Graphics, y1, y2, Font);
            pnlInProcessOrderBase.DrawCaptions(e.Graphics);

            e.Graphics.DrawString(CMessageMan.getMessage(6650), Font, Brushes.White, 
                msf(832), msf(67));
            e.Graphics.DrawString(CMessageMan.getMessage(3942), Font, Brushes.White, 
                picStartPause.Left, y2);

            // Right-aligns this caption with the right edge of picStartPause by subtracting the
            // measured text width from that edge.
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(9212), Font);
            int x = (int)(picStartPause.Left + picStartPause.Width - sz.Width);
            e.Graphics.DrawString(CMessageMan.getMessage(9212), Font, Brushes.White, 
                x, y2);

            e.Graphics.DrawString(CMessageMan.getMessage(10490), Font, Brushes.White,
                msf(832), msf(393));

            // 処理順番号変更
            // 上ボタン上ラベル  
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(25124), Font);
            // Centers the Up caption horizontally over picUp and places it 3 pixels above the
            // button. For example, with Left 100, Width 60 and a text width of 40, x = 130 - 20 =
            // 110.
            int nCenter = picUp.Width / 2 + picUp.Left;
            int pointX = (int)(nCenter - sz.Width / 2);
            int pointY = (int)(picUp.Top - sz.Height - 3);
            e.Graphics.DrawString(CMessageMan.getMessage(25124), Font, Brushes.White, pointX, pointY);

            //下ボタン下ラベル  
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(25125), Font);            
            nCenter = picDown.Width / 2 + picDown.Left;
            pointX = (int)(nCenter - sz.Width / 2);
            // The Down caption goes 5 pixels below the bottom of picDown, centered the same way as
            // the Up caption.
            pointY = picDown.Top + picDown.Height + 5;
            e.Graphics.DrawString(CMessageMan.getMessage(25125), Font, Brushes.White, pointX, pointY);

            //システムチェック中かを確認する
            lblSystemCheck.Visible = CRegAcc.GetSystemCheckMode;
            lblSystemCheckR.Visible = CRegAcc.GetSystemCheckMode;
        }

        /// <summary>
        /// 完成済みオーダー領域描画処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlResult_Paint(object sender, PaintEventArgs e)
        {
            SizeF sz;
            // Uses the same baseline calculation as the in-process panel, so labels drawn by
            // drawPnlOrderString appear at the same positions in both views.
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(9014), Font);
            int y1 = (int)(pnlInProcessOrderBase.Top - sz.Height - 3);
            sz = e.Graphics.MeasureString(CMessageMan.getMessage(10471), Font);
            int y2 = (int)(picReorderR.Top - sz.Height - 6);
            drawPnlOrderString(e.Graphics, y1, y2, Font);
            pnlResultOrderBase.DrawCaptions(e.Graphics);
            // sz still holds the size of message 10471 measured above, so this centers that text
            // over picReorderR. picReorderR.Width / 2 is integer division before the float
            // subtraction; for example, Left 100, Width 81 and a text width of 40 give 100 + 40 -
            // 20 = 120.
            int x = (int)(picReorderR.Left + picReorderR.Width / 2 - sz.Width / 2);
            e.Graphics.DrawString(CMessageMan.getMessage(10471), Font, Brushes.White, x, y2);

            // 現像・ﾌﾟﾘﾝﾄ待ち
            e.Graphics.DrawString(CMessageMan.getMessage(40564), Font, Brushes.White,
                msf(832), msf(409));

            // 処理順
            e.Graphics.DrawString(CMessageMan.getMessage(40985), Font, Brushes.White,
                msf(832), y1);

            // 処理開始準備できました
            e.Graphics.DrawString(CMessageMan.getMessage(40982), Font, Brushes.White,
                msf(832), msf(90));
            // 30秒後にオーダーは待機状態になります
            e.Graphics.DrawString(CMessageMan.getMessage(40983), Font, Brushes.White,
                msf(832), msf(130));
            // システム停止が設定されています
            e.Graphics.DrawString(CMessageMan.getMessage(42277), Font, Brushes.White,
                msf(832), msf(354));

            //システムチェック中かを確認する
            lblSystemCheck.Visible = CRegAcc.GetSystemCheckMode;
            // As on the in-process panel, both system-check labels are shown or hidden from the
            // registry-backed flag on each paint.
            lblSystemCheckR.Visible = CRegAcc.GetSystemCheckMode;
        }
        /// <summary>
        /// 処理中及び完成オーダー領域中ラベル描画処理
        /// </summary>
        /// <param name="g"></param>
        /// <param name="y1"></param>
        /// <param name="y2"></param>
        /// <param name="font"></param>
        private void drawPnlOrderString(Graphics g, int y1, int y2, Font font)
        {
            // y2 is the caption baseline computed by the caller, so this label lines up with the
            // other captions drawn on that row.
            g.DrawString(CMessageMan.getMessage(40653), font, Brushes.White,
                msf(826), y2);
            g.DrawString(CMessageMan.getMessage(20127), font, Brushes.White,
                msf(832), msf(464));

            SizeF szF;
            string str;
            //総注文数
            str = CMessageMan.getMessage(3247);
            szF = g.MeasureString(str, font);
            // Each caption is right-aligned to end a fixed gap before the value label it
            // describes: x = value control Left - gap - measured width, so a longer translated
            // text grows to the left.
            g.DrawString(str, font, Brushes.White,
                lblNumberOfOrdersR.Left - msf(18) - szF.Width, msf(475));
            str = CMessageMan.getMessage(6674);
            szF = g.MeasureString(str, font);
            g.DrawString(str, font, Brushes.White,
                picDailyCounterR.Left - msf(7) - szF.Width, msf(685));
            //空き容量
            str = CMessageMan.getMessage(40556);
            szF = g.MeasureString(str, font);
            g.DrawString(str, font, Brushes.White, 
                lblFreeSpaceR.Left - msf(30) - szF.Width, msf(685));

        }

        /// <summary>
        /// Returns the left x that centers the text on centerPos. For example, centerPos 200 and a
        /// measured width of 50 give 175, and the cast truncates any fraction toward zero.
        /// </summary>
        private int getCenteringPos(Graphics g, string mozi, Font font, int centerPos)
        {
            SizeF sz;
            sz = g.MeasureString(mozi, font);
            int x = (int)(centerPos - sz.Width / 2);
            return x;
        }


        #endregion


        #region イベント

        private void barOrderCountR_Scroll(object sender, ScrollEventArgs e)
        {
            // Refresh repaints the result list immediately rather than waiting for a queued
            // invalidate, so the rows follow the scrollbar while it is dragged.
            pnlResultOrderBase.Refresh();
        }

        #region メモ入力関係
        void btnPrinter04_Enter(object sender, EventArgs e)
        {
            // Any memo being edited in the result list is committed before the printer selection
            // changes.
            pnlResultOrderBase.FixMemo();
            Label l = sender as Label;
            // The label's Tag holds the printer index as text; it becomes the new selectedPrinter.
            int n = int.Parse(l.Tag.ToString());
            int befSelPrinter = m_opeScrnVal.opeScrnData.selectedPrinter;
            m_opeScrnVal.opeScrnData.selectedPrinter = n;
            // The previously selected printer button is redrawn first so it loses its selected
            // look; the Count check skips it when that index no longer exists in the printer list.
            if (m_opeScrnVal.opeScrnData.printer.Count > befSelPrinter)
            {
                dispPrinterItem(befSelPrinter, m_opeScrnVal.opeScrnData.printer[befSelPrinter]);
            }
            // 新規選択状態で、ボタン表示更新
            try
            {
                // The button is redrawn only when the index exists in the printer list, but the
                // detail area is refreshed in both branches.
                if (m_opeScrnVal.opeScrnData.printer.Count > n)
                {
                    dispPrinterItem(n, m_opeScrnVal.opeScrnData.printer[n]);
                    DispPrinterItemDetails(n);
                }
                else
                {
                    DispPrinterItemDetails(n);
                }
            }
            catch (Exception e1)
            {
                // Failures are written to the operation log in memory, followed by the stack
                // trace, and FileOut then writes the log out.
                CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]btnPrinter04_Enter() : " + e1.Message + " : " + e1.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e1.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }
        #endregion

        private void timFreeSpace_Tick(object sender, EventArgs e)
        {
            try
            {
                System.IO.DriveInfo[] di = System.IO.DriveInfo.GetDrives();

                // Builds a root name such as "D" + separator from the first character of the
                // configured image-keeping drive, for comparison with DriveInfo.Name.
                string strDrive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0] + System.IO.Path.DirectorySeparatorChar;
                bool isFix = false;
                for (int idx = 0; idx < di.Length; idx++)
                {
                    // The loop stops at the first drive whose upper-cased name matches. isFix
                    // becomes true only when that drive is a fixed disk, so removable, network or
                    // missing drives leave the label unchanged.
                    if (di[idx].Name.ToUpper() == strDrive)
                    {
                        if (di[idx].DriveType != System.IO.DriveType.Fixed)
                        {
                            break;
                        }
                        else
                        {
                            isFix = true;
                        }
                        break;
                    }
                }
                if (isFix == true)
                {
                    string drive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0];

                    // Once a fixed drive is confirmed, the timer interval is set to 30 seconds for
                    // later checks.
                    timFreeSpace.Interval = 30 * 1000;

                    System.IO.DriveInfo drvInfo = new System.IO.DriveInfo(drive);
                    // GBに変換
                    double dblFSpace = drvInfo.TotalFreeSpace / 1024d / 1024d / 1024d;
                    string strFSpace = dblFSpace.ToString("0.0") + "GB";
                    // Both labels are written only when the formatted text differs from what is
                    // shown, which avoids a redraw on every tick when nothing has changed.
                    if (strFSpace != lblFreeSpace.Text)
                    {
                        lblFreeSpace.Text = strFSpace;
                        lblFreeSpaceR.Text = strFSpace;
                    }
                }
            }
            catch (Exception e1)
            {
                CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]timFreeSpace_Tick() : " + e1.Message + " : " + e1.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e1.StackTrace);
                CCommonLog.opeLog.FileOut();
            }
        }


        private void picUp_MouseDown(object sender, MouseEventArgs e)
        {
            // 左クリック時
            if (e.Button == MouseButtons.Left && m_opeScrnVal.OrderStartStop)
            {                
                PictureBox p = sender as PictureBox;
                // Tag 0 marks the Up button and any other value marks Down. The value is stored in
                // m_tagCountUpDown so that the repeat timer and MouseUp act on the same button.
                int  n = int.Parse(p.Tag.ToString());
                m_tagCountUpDown = n;
                try
                {
                    if (n == 0)
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Upボタン押下");

                        // Shows the pressed image at once; Refresh paints it before the reorder
                        // work below runs.
                        picUp.Image = (Image)bitmap_BTN_UP_P;
                        picUp.Refresh();

                    }
                    else
                    {
                        CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Downボタン押下");
                        picDown.Image = (Image)bitmap_BTN_DOWN_P;
                        picDown.Refresh();
                    }
                }
                catch
                {
                }
                // One reorder request is sent immediately on press. The timer then repeats it
                // every 500 ms for as long as the button is held.
                orderUpDown(n);

                timUpDown.Interval = 500;
                timUpDown.Enabled = true;
            }
        }

        private void timUpDown_Tick(object sender, EventArgs e)
        {
            CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : Up/Downボタンリピート");

            // Each tick sends the same reorder request again, using the button recorded at
            // MouseDown.
            orderUpDown(m_tagCountUpDown);
        }

        private void picUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_opeScrnVal.OrderStartStop)
            {
                // Stopping the timer ends the repeat before the normal button image is restored.
                timUpDown.Enabled = false;

                try
            {
                    if (m_tagCountUpDown == 0)
                {
                        picUp.Image = (Image)bitmap_BTN_UP_N;
                    }
                    else
                    {
                        picDown.Image = (Image)bitmap_BTN_DOWN_N;
                }
                }
                catch
                {
                }
                    
                }
        }

        /// <summary>
        /// Sends the reorder request for the in-process order chosen for Up (tagCount 0) or Down
        /// (any other tag). Nothing is sent unless exactly one order is selected and that order may
        /// still be interrupted (is_High_Priority_Enabled, not yet prioritised). The list is not changed
        /// here; the request goes through m_QueueBuffer as a normal message plus an HP message, both
        /// with the same Order_ID.
        /// </summary>
        private void orderUpDown(int tagCount)
        {
            int selectCount = 0;
            int ordeIndex = 0;
            string ordernumber = string.Empty;

            EventMessageOrderID eventMSGOrderID = new EventMessageOrderID();
            EventMessageOrderID eventMSGOrderID_HP = new EventMessageOrderID();
            EventMessageOrderID eventMSGOrderID_FPPAP = new EventMessageOrderID();
            EventMessageOrderID eventMSGOrderID_ABHAND = new EventMessageOrderID();
            EventMessageOrderID eventMSGOrderID_ABHAND_HP = new EventMessageOrderID();
            EventMessageOrderID eventMSGOrderID_FPPAP_HP = new EventMessageOrderID();

            // The loop records the Order_ID, index and display number of the last selected row it
            // sees and stops as soon as a second selection is found, so selectCount ends as 0, 1
            // or 2.
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                if (m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1)
                {
                    selectCount++;
                    eventMSGOrderID.Order_ID = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                    eventMSGOrderID_HP.Order_ID = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                    eventMSGOrderID_FPPAP.Order_ID = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                    eventMSGOrderID_ABHAND.Order_ID = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                    eventMSGOrderID_ABHAND_HP.Order_ID = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                    eventMSGOrderID_FPPAP_HP.Order_ID = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID;
                    ordeIndex = i;
                    ordernumber = m_opeScrnVal.opeScrnData.orderInProcess[i].Order_No_Disp;
                    if (selectCount > 1)
                    {
                        break;
                    }
                }
            }
            if (tagCount == 0)
            {
                // Up needs a row above (index > 0) and that row must also be one not yet prioritised.
                // This keeps an order from passing one already prioritised. Example: with selection
                // at index 3 and index 2 prioritised, nothing is sent.
                if (selectCount==1 && ordeIndex>0
                    && m_opeScrnVal.opeScrnData.orderInProcess[ordeIndex - 1].eIsHghPrrtyEnbld == eIsHighPriorityEnabled.is_High_Priority_Enabled)
                {
                    CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]orderUpDown() : Up [" + ordernumber + "]");
                    // Besides the row above, the selected order itself must still be high-priority
                    // enabled before both Up messages are queued.
                    if (m_opeScrnVal.opeScrnData.orderInProcess[ordeIndex].eIsHghPrrtyEnbld == eIsHighPriorityEnabled.is_High_Priority_Enabled)
                    {
                        eventMSGOrderID.MessageID = EvtMsg.ReorderOrderUP;
                        eventMSGOrderID_HP.MessageID = EvtMsg.ReorderOrderUPHP;
                        m_QueueBuffer.EnqueueEvent(eventMSGOrderID, true);
                        m_QueueBuffer.EnqueueEvent(eventMSGOrderID_HP, true);
                    }

                }
            }
            else
            {
                // Down needs a row below, so a selection on the last row sends nothing. For
                // example, with 5 orders and the selection at index 4, 4 < 4 fails.
                if (selectCount==1 && ordeIndex<m_opeScrnVal.opeScrnData.orderInProcess.Count-1)
            {
                CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]orderUpDown() : Down [" + ordernumber + "]");
                
                // Unlike Up, Down checks only the selected order's own state and not the state of
                // the row below it.
                if (m_opeScrnVal.opeScrnData.orderInProcess[ordeIndex].eIsHghPrrtyEnbld == eIsHighPriorityEnabled.is_High_Priority_Enabled)
                {
                    eventMSGOrderID.MessageID = EvtMsg.ReorderOrderDown;
                    eventMSGOrderID_HP.MessageID = EvtMsg.ReorderOrderDownHP;
                    m_QueueBuffer.EnqueueEvent(eventMSGOrderID, true);
                    m_QueueBuffer.EnqueueEvent(eventMSGOrderID_HP, true);
                }
            }
        }
        }

        private void picOrderInformation_MouseDown(object sender, MouseEventArgs e)
        {
            // 左クリック時
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // Only the button image changes on press; the dialog opens on MouseUp.
                    picOrderInformation.Image = (Image)bitmap_BTN_info_P;
                }
                catch
                {
                }
            }
        }

        private void picOrderInformation_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //処理中オーダーの中で最上段を表示
                int i1 = int.MaxValue;
                int p1 = 0;
                if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 0)
                {
                    // Among selected rows, excluding cancel, add-print and photobooth kinds, this
                    // keeps the one with the smallest SelectFlag. The strict < keeps the earlier
                    // index on a tie. For example, flags 0, 3, 1 at indices 0 to 2 give i1 = 1 and
                    // p1 = 2, because flag 0 means the row is not selected.
                    for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag >= 1
                            && m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind != eOrderKind.OrderCancel_HandScan
                            && m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind != eOrderKind.FDFP_Add_Print
                            && m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind != eOrderKind.FPPAP_Add_Print
                            && m_opeScrnVal.opeScrnData.orderInProcess[i].OrderKind != eOrderKind.Photobooth_Order
                            && m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag < i1)
                        {
                            i1 = m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag;
                            p1 = i;
                        }
                    }
                    if (i1 < int.MaxValue)
                    {
                        try
                        {
                            CCommonLog.opeLog.LogToMemory(3, "[ProOperation        ]メインダイアログ : オーダー詳細ボタン押下[" + m_opeScrnVal.opeScrnData.orderInProcess[p1].Order_No_Disp + "]");
                                // The details dialog is modal; it is given the printer-change
                                // controller and disposed after it closes.
                                frmOrderInformation dlgInfo = new frmOrderInformation(true, m_opeScrnVal.opeScrnData.orderInProcess[p1]);
                                dlgInfo.SetChangePrinterCtrl(m_changePrinterCtrl);
                                dlgInfo.ShowDialog();
                                dlgInfo.Dispose();

                        }
                        catch (Exception e1)
                        {
                            CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]picOrderInformation_MouseUp() : " + e1.Message + " : " + e1.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.opeLog, e1.StackTrace);
                            CCommonLog.opeLog.FileOut();
                        }
                    }
                }
                // When no eligible order was found, i1 is still int.MaxValue. In that case, unless
                // boot mode is set, a viewer dialog owned by this form opens instead.
                if (!DisplaySoft.GetBootMode())
                {
                    if (i1 == int.MaxValue)
                    {
                    ViewerDlgForOrderInfo m_ViewerDlgForOrderInfo = new ViewerDlgForOrderInfo(true);
                    m_ViewerDlgForOrderInfo.Owner = this;
                    m_ViewerDlgForOrderInfo.ShowDialog();
                }
                }
                try
                {
                    // The normal image is restored after any dialog closes, whichever path was
                    // taken.
                    picOrderInformation.Image = (Image)bitmap_BTN_info_N;
                }
                catch
                {
                }
            }
        }

        private void picStartPause_MouseDown(object sender, MouseEventArgs e)
        {
                // 左クリック時
                if (e.Button == MouseButtons.Left && m_opeScrnVal.OrderStartStop)
                {
                        try
                        {
                            // The pressed image is loaded from the project resources, and any
                            // failure is ignored so that the click itself is not affected.
                            picStartPause.Image = (Image)global::OperationScreen.Properties.Resources.BTN_Play_Pause_P;
                        }
                        catch
                        {
                        }
                }
        }
        #endregion

    }
}
