/*
 * Draws the column captions above the in-process and result order lists, builds ten row panels for
 * each list, and handles mouse clicks on in-process rows. COrderBasePanel holds a ten-slot row
 * array and the shared caption helpers. Each list subclass fills that array in Init and draws its
 * own header row in DrawCaptions, passing a running x offset by ref through DrawPnlOrderString and
 * DrawOutput so each caption lands after the previous column. The in-process row class loads a
 * static icon table and context menu once, gives each row three hidden progress bars and a hidden
 * reserve-status label, and changes selection flags in the shared screen data while holding a lock
 * on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Printing;
using ZENROTIX.Controller.Common;
using Properties = global::OperationScreen.Properties;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class proOperationFrm : Form
    {
        protected abstract partial class COrderBasePanel : System.Windows.Forms.Panel
        {
            /// <summary>
            /// Draws the order-ID, No. and Size captions. Offsets are added to Left, so positions
            /// are relative to this panel's left edge in the coordinate space of g. On return, x
            /// points just past the Size column, ready for the next caption.
            /// </summary>
            protected void DrawPnlOrderString(System.Drawing.Graphics g, ref int x, int y1)
            {
                //注文ID
                int i_pos = GetCenteringPos(g, CMessageMan.getMessage(9014), Font, RunningMode.msf(15));
                g.DrawString( CMessageMan.getMessage(9014), Font, System.Drawing.Brushes.White, Left + i_pos, y1);

                //No.
                i_pos = GetCenteringPos(g, CMessageMan.getMessage(6124), Font, x);
                g.DrawString( CMessageMan.getMessage(6124), Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                // Moves x one scaled item height to the right, so the Size caption starts after
                // the No. column.
                x += RunningMode.msf(m_itemHeight);

                //Size
                g.DrawString(CMessageMan.getMessage(3521), Font, System.Drawing.Brushes.White, Left + x, y1);
                // The scaled constant MINUTE_PER_HOUR is the width reserved for the Size column; x
                // ends after it.
                x += RunningMode.msf(MINUTE_PER_HOUR);
            }

            /// <summary>
            /// Draws the Output caption left-aligned at x and does not advance x, so it has to be
            /// the last caption drawn in the row.
            /// </summary>
            protected void DrawOutput(System.Drawing.Graphics g, ref int x, int y1)
            {
                //Output
                g.DrawString( CMessageMan.getMessage(40555), Font, System.Drawing.Brushes.White, Left + x, y1);
            }

            /// <summary>
            /// Returns the left coordinate that centres str on centerPos: centerPos minus half the
            /// measured width, truncated by the int cast. For example, centerPos 100 and width 41
            /// give 100 - 20.5 = 79.5, which becomes 79. The result is negative when the text is
            /// more than twice as wide as centerPos.
            /// </summary>
            protected int GetCenteringPos(System.Drawing.Graphics g, string str, System.Drawing.Font font, int centerPos)
            {
                System.Drawing.SizeF measure = g.MeasureString( str, font);
                return (int)( (float)centerPos - measure.Width / 2.0f);
            }

            /// <summary>
            /// Ten row panels, one per visible line. Each subclass's Init fills all ten, and the
            /// UpdateFont loops index every slot, so those loops throw on a null slot if they run
            /// before Init.
            /// </summary>
            protected COrderElementPanel[] m_pnlOrderTbl = new COrderElementPanel[10];
        }

        /// <summary>
        ///処理中注文一覧の描画用パネル
        /// </summary>
        protected class CInProcessOrderBasePanel : COrderBasePanel
        {
            /// <summary>
            ///初期化用
            /// </summary>
            /// <param name="scrollBarWidth">スクロールパーの幅</param>
            /// <param name="mainForm">フォームへの参照</param>
            public override
            void Init( int scrollBarWidth, proOperationFrm mainForm, OprationScreenValue opeScrnVal)
            {
                // Base initialisation runs before the rows are created.
                base.Init( scrollBarWidth, mainForm, opeScrnVal);
                // Rows are narrower than the list panel by the scroll bar width, so they do not
                // sit under the scroll bar.
                int i_width = mainForm.pnlInProcessOrderBase.Width - scrollBarWidth;

                // Row i is placed at i times the scaled item height, so the rows stack with no
                // gaps. With a scaled height of 40, for example, row 3 has a top of 120.
                for( int i = 0; i < 10; ++i)
                {
                    m_pnlOrderTbl[i] = new CInProcessOrderElementPanel( i_width, i * RunningMode.msf( m_itemHeight), i, mainForm, opeScrnVal);
                    this.Controls.Add( m_pnlOrderTbl[i]);
                }
            }

            public override
            void DrawCaptions( System.Drawing.Graphics g)
            {
                // y1 places the caption baseline the text height plus 3 pixels above this panel's
                // Top, so the captions are drawn above the panel rather than inside it. The
                // order-ID message is used only to measure that height.
                System.Drawing.SizeF measure = g.MeasureString( CMessageMan.getMessage(9014), Font);
                int y1 = (int)(Top - measure.Height - 3);
                int x1 = RunningMode.msf(MINUTE_PER_HOUR);

                //Order edit
                if (!RunningMode.IsEZSMMode())
                {
                    // The Order edit caption is skipped in EZSM mode. When the Care+ selection
                    // list has entries, it is drawn only if the first entry's m_FPCP_SW is 0. When
                    // the list is empty, it is always drawn.
                    if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0)
                    {
                        //Care+情報登録で変更可能に設定されている場合
                        if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW == 0)
                        {
                            g.DrawString( CMessageMan.getMessage(10484), Font, System.Drawing.Brushes.White, Left + x1, y1);
                        }
                    }
                    else
                    {
                        g.DrawString(CMessageMan.getMessage(10484), Font, System.Drawing.Brushes.White, Left + x1, y1);
                    }
                }
                // x1 advances whether or not the caption was drawn, so the later columns keep
                // fixed positions.
                x1 += RunningMode.msf(108);

                // Scan Barcode
                int i_pos = GetCenteringPos(g, CMessageMan.getMessage(40654), Font, x1);
                g.DrawString( CMessageMan.getMessage(40654), Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                // Each centred caption is centred on the current x1, and x1 then moves by that
                // column's scaled width.
                x1 += RunningMode.msf(58);

                //Attribute
                i_pos = GetCenteringPos(g, CMessageMan.getMessage(20123), Font, x1);
                g.DrawString( CMessageMan.getMessage(20123).ToUpper(), Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                x1 += RunningMode.msf(58);

                //Alarm
                i_pos = GetCenteringPos(g, CMessageMan.getMessage(2196), Font, x1);
                g.DrawString( CMessageMan.getMessage(2196).ToUpper(), Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                x1 += RunningMode.msf(70);

                //State
                g.DrawString(CMessageMan.getMessage(4838), Font, System.Drawing.Brushes.White, Left + x1, y1);
                // After the State column, which is 141 wide when scaled, the shared order captions
                // and then Output continue from x1.
                x1 += RunningMode.msf(141);

                DrawPnlOrderString( g, ref x1, y1);
                DrawOutput(g, ref x1, y1);
            }

            /// <summary>
            /// Passes the font rate on to all ten rows. Init must already have filled the row
            /// array.
            /// </summary>
            public void UpdateFont(float rate)
            {
                for (int i = 0; i < 10; i++)
                {
                    m_pnlOrderTbl[i].UpdateFont(rate);
                }
            }

        }

        /// <summary>
        ///エラーが発生しても落ちないようにする工夫パネル
        /// </summary>
        protected class TalmevexPanel : System.Windows.Forms.Panel
        {
            /// <summary>
            /// Any exception thrown while painting the background is caught and written to the
            /// operation log in memory, with its stack trace. The exception does not leave the
            /// paint call, and it is not written to file here.
            /// </summary>
            protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
            {
                try
                {
                    base.OnPaintBackground(e);
                }
                catch (Exception err)
                {
                    CCommonLog.opeLog.LogToMemory(0, string.Format("Exception : {0} : {1}", err.Message, err.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, err.StackTrace);
                }
            }
        }

        /// <summary>
        ///完成注文一覧の描画用パネル
        /// </summary>
        protected class CResultOrderBasePanel : COrderBasePanel
        {
            /// <summary>
            ///初期化用
            /// </summary>
            /// <param name="scrollBarWidth">スクロールパーの幅</param>
            /// <param name="mainForm">フォームへの参照</param>
            public override
            void Init( int scrollBarWidth, proOperationFrm mainForm, OprationScreenValue opeScrnVal)
            {
                //黒いバックグラウンド用
                BackColor = System.Drawing.Color.Black;
                // The black background is set before base initialisation and before the rows are
                // added.
                base.Init( scrollBarWidth, mainForm, opeScrnVal);
                // The row width comes from the result list panel, not the in-process one.
                int i_width = mainForm.pnlResultOrderBase.Width - scrollBarWidth;

                for( int i = 0; i < 10; ++i)
                {
                    m_pnlOrderTbl[i] = new CResultOrderElementPanel( i_width, i * RunningMode.msf( m_itemHeight), i, mainForm, opeScrnVal);
                    this.Controls.Add( m_pnlOrderTbl[i]);
                }

            }

            public override
            void DrawCaptions( System.Drawing.Graphics g)
            {
                System.Drawing.SizeF measure = g.MeasureString( CMessageMan.getMessage(9014), Font);
                // Same baseline rule as the in-process captions: text height plus 3 pixels above
                // this panel's Top.
                int y1 = (int)(Top - measure.Height - 3);
                int x0 = RunningMode.msf(50);

                //state
                g.DrawString(CMessageMan.getMessage(4838), Font, System.Drawing.Brushes.White, Left + x0, y1);
                x0 += RunningMode.msf(155);

                // size
                int i_pos = GetCenteringPos(g, CMessageMan.getMessage(7175), Font, x0);
                g.DrawString( CMessageMan.getMessage(7175), Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                x0 += RunningMode.msf(115);

                // media
                i_pos = GetCenteringPos(g, CMessageMan.getMessage(40562), Font, x0);
                // The media position is computed and x0 is advanced even in EZSM mode, where the
                // caption is hidden, so the following columns do not shift.
                if (!RunningMode.IsEZSMMode())
                {
                    g.DrawString( CMessageMan.getMessage(40562), Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                }
                x0 += RunningMode.msf(80);

                // In memo mode, the memo caption is drawn where x0 ends after the order captions,
                // with no MB-size column and no Output. In normal mode, a size column 95 wide when
                // scaled, labelled with "(MB)", comes before the order captions, followed by
                // Output.
                if (m_opeScrnVal.opeScrnData.m_bMemoMode == true)
                {
                    DrawPnlOrderString(g, ref x0, y1);
                    g.DrawString(CMessageMan.getMessage(7456), Font, System.Drawing.Brushes.White, Left + x0, y1);
                }
                else
                {
                    i_pos = GetCenteringPos(g, CMessageMan.getMessage(20228) + "(MB)", Font, x0);
                    g.DrawString( CMessageMan.getMessage(20228) + "(MB)", Font, System.Drawing.Brushes.White, Left + i_pos, y1);
                    x0 += RunningMode.msf(95);

                    DrawPnlOrderString(g, ref x0, y1);
                    DrawOutput(g, ref x0, y1);
                }
            }

            /// <summary>
            /// 表示モードを変更。
            /// </summary>
            public void ChangeDispMode()
            {
                FixMemo();
                m_opeScrnVal.opeScrnData.m_bMemoMode = !m_opeScrnVal.opeScrnData.m_bMemoMode;
                Parent.Refresh();
            }

            public void FixMemo()
            {
                // This is a static call on the row class, not a loop over the rows.
                CResultOrderElementPanel.FixMemo();
            }

            public void UpdateFont(float rate)
            {
                for (int i = 0; i < 10; i++)
                {
                    m_pnlOrderTbl[i].UpdateFont(rate);
                }
            }
        }

        /// <summary>
        ///処理中注文１オーダー分表示用
        /// </summary>
        protected partial class CInProcessOrderElementPanel : COrderElementPanel
        {
            /// <summary>
            /// Three progress bars per row, created hidden in the constructor.
            /// </summary>
            private System.Windows.Forms.ProgressBar[]   m_barInProcessTbl = new System.Windows.Forms.ProgressBar[3];
            private System.Windows.Forms.Label           m_txtReserveStatusTbl;

            /// <summary>
            /// Icon tables are indexed by kind and then by variant. From the resource names,
            /// columns 0 to 3 are the sel, att, err and plain variants. Rows left unset stay null:
            /// status row 1, priority row 2, finish-time row 0, media-group row 0, and index and
            /// price row 1. The index and price tables have six columns, but only 0 to 3 are
            /// filled.
            /// </summary>
            private static System.Drawing.Image[,] m_statusImage = new System.Drawing.Image[7, 4];
            private static System.Drawing.Image[,] m_priorityImage = new System.Drawing.Image[6, 4];
            private static System.Drawing.Image[,] m_finishTimeImage = new System.Drawing.Image[3, 4];
            private static System.Drawing.Image[,] m_mediaGroupImage = new System.Drawing.Image[2, 4];
            private static System.Drawing.Image[,] m_indexPrintImage = new System.Drawing.Image[2, 6];
            private static System.Drawing.Image[,] m_priceSheetImage = new System.Drawing.Image[2, 6];

            //  static constructor:
            static CInProcessOrderElementPanel()
            {
                // The static constructor runs once, before the first use of the class, so every
                // row shares one set of images.
                m_statusImage[0, 0] = Properties.Resources.ICON_LIST_Status_read_sel;
                m_statusImage[0, 1] = Properties.Resources.ICON_LIST_Status_read_att;
                m_statusImage[0, 2] = Properties.Resources.ICON_LIST_Status_read_err;
                m_statusImage[0, 3] = Properties.Resources.ICON_LIST_Status_read;

                m_statusImage[2, 0] = Properties.Resources.ICON_LIST_Status_proc_sel;
                m_statusImage[2, 1] = Properties.Resources.ICON_LIST_Status_proc_att;
                m_statusImage[2, 2] = Properties.Resources.ICON_LIST_Status_proc_err;
                m_statusImage[2, 3] = Properties.Resources.ICON_LIST_Status_proc;

                m_statusImage[3, 0] = Properties.Resources.ICON_LIST_Status_stop_sel;
                m_statusImage[3, 1] = Properties.Resources.ICON_LIST_Status_stop_att;
                m_statusImage[3, 2] = Properties.Resources.ICON_LIST_Status_stop_err;
                m_statusImage[3, 3] = Properties.Resources.ICON_LIST_Status_stop;

                m_statusImage[4, 0] = Properties.Resources.ICON_LIST_Status_Trash_Sel;
                m_statusImage[4, 1] = Properties.Resources.ICON_LIST_Status_Trash_Att;
                m_statusImage[4, 2] = Properties.Resources.ICON_LIST_Status_Trash_Err;
                m_statusImage[4, 3] = Properties.Resources.ICON_LIST_Status_Trash_N;

                m_statusImage[5, 0] = Properties.Resources.ICON_LIST_Status_Reserve_sel;
                m_statusImage[5, 1] = Properties.Resources.ICON_LIST_Status_Reserve_att;
                m_statusImage[5, 2] = Properties.Resources.ICON_LIST_Status_Reserve_err;
                m_statusImage[5, 3] = Properties.Resources.ICON_LIST_Status_Reserve;

                m_statusImage[6, 0] = Properties.Resources.ICON_LIST_Status_error_sel;
                m_statusImage[6, 1] = Properties.Resources.ICON_LIST_Status_error_att;
                m_statusImage[6, 2] = Properties.Resources.ICON_LIST_Status_error_err;
                m_statusImage[6, 3] = Properties.Resources.ICON_LIST_Status_error;

                m_priorityImage[0, 0] = Properties.Resources.ICON_LIST_PriorityG_exp_sel;
                m_priorityImage[0, 1] = Properties.Resources.ICON_LIST_PriorityG_exp_att;
                m_priorityImage[0, 2] = Properties.Resources.ICON_LIST_PriorityG_exp_err;
                m_priorityImage[0, 3] = Properties.Resources.ICON_LIST_PriorityG_exp;

                m_priorityImage[1, 0] = Properties.Resources.ICON_LIST_PriorityG_fast_sel;
                m_priorityImage[1, 1] = Properties.Resources.ICON_LIST_PriorityG_fast_att;
                m_priorityImage[1, 2] = Properties.Resources.ICON_LIST_PriorityG_fast_err;
                m_priorityImage[1, 3] = Properties.Resources.ICON_LIST_PriorityG_fast;

                m_priorityImage[3, 0] = Properties.Resources.ICON_LIST_PriorityG_slow_sel;
                m_priorityImage[3, 1] = Properties.Resources.ICON_LIST_PriorityG_slow_att;
                m_priorityImage[3, 2] = Properties.Resources.ICON_LIST_PriorityG_slow_err;
                m_priorityImage[3, 3] = Properties.Resources.ICON_LIST_PriorityG_slow;

                m_priorityImage[4, 0] = Properties.Resources.ICON_LIST_NoPriority_sel;
                m_priorityImage[4, 1] = Properties.Resources.ICON_LIST_NoPriority_att;
                m_priorityImage[4, 2] = Properties.Resources.ICON_LIST_NoPriority_err;
                m_priorityImage[4, 3] = Properties.Resources.ICON_LIST_NoPriority;

                m_priorityImage[5, 0] = Properties.Resources.ICON_LIST_ReservePriority_sel;
                m_priorityImage[5, 1] = Properties.Resources.ICON_LIST_ReservePriority_att;
                m_priorityImage[5, 2] = Properties.Resources.ICON_LIST_ReservePriority_err;
                m_priorityImage[5, 3] = Properties.Resources.ICON_LIST_ReservePriority;

                m_finishTimeImage[1, 0] = Properties.Resources.ICON_LIST_Alarm_sel;
                m_finishTimeImage[1, 1] = Properties.Resources.ICON_LIST_Alarm_att;
                m_finishTimeImage[1, 2] = Properties.Resources.ICON_LIST_Alarm_err;
                m_finishTimeImage[1, 3] = Properties.Resources.ICON_LIST_Alarm;

                m_finishTimeImage[2, 0] = Properties.Resources.ICON_LIST_AlarmR_sel;
                m_finishTimeImage[2, 1] = Properties.Resources.ICON_LIST_AlarmR_att;
                m_finishTimeImage[2, 2] = Properties.Resources.ICON_LIST_AlarmR_err;
                m_finishTimeImage[2, 3] = Properties.Resources.ICON_LIST_AlarmR;

                m_mediaGroupImage[1, 0] = Properties.Resources.ICON_LIST_Group_sel;
                m_mediaGroupImage[1, 1] = Properties.Resources.ICON_LIST_Group_att;
                m_mediaGroupImage[1, 2] = Properties.Resources.ICON_LIST_Group_err;
                m_mediaGroupImage[1, 3] = Properties.Resources.ICON_LIST_Group;

                m_indexPrintImage[0, 0] = Properties.Resources.ICON_LIST_PI_Index_Sel;
                m_indexPrintImage[0, 1] = Properties.Resources.ICON_LIST_PI_Index_Att;
                m_indexPrintImage[0, 2] = Properties.Resources.ICON_LIST_PI_Index_Err;
                m_indexPrintImage[0, 3] = Properties.Resources.ICON_LIST_PI_Index_N;

                m_priceSheetImage[0, 0] = Properties.Resources.ICON_LIST_PI_Price_Sel;
                m_priceSheetImage[0, 1] = Properties.Resources.ICON_LIST_PI_Price_Att;
                m_priceSheetImage[0, 2] = Properties.Resources.ICON_LIST_PI_Price_Err;
                m_priceSheetImage[0, 3] = Properties.Resources.ICON_LIST_PI_Price_N;

                // One context menu is shared by every row. The click handler points its Panel at
                // the clicked row before showing it.
                m_contextMenuStrip = new CInProcessOrderElementPanel.CInProcessContextMenuStrip();
            }

            /// <summary>
            /// Shared fonts, created by the first instance that finds them null and reused by all
            /// later rows.
            /// </summary>
            static System.Drawing.Font m_fnt30 = null;
            static System.Drawing.Font m_judgeFont = null;

            /// <summary>
            ///初期化用
            /// </summary>
            /// <param name="width">パネルの幅</param>
            /// <param name="top">パネルの縦線座標</param>
            /// <param name="index">表示番号</param>
            /// <param name="mainForm">フォームへの参照</param>
            public CInProcessOrderElementPanel(int width, int top, int index, proOperationFrm mainForm, OprationScreenValue opeScrnVal) : base(width, top, index, mainForm, opeScrnVal)
            {
                //文字列の表示されていないフォントを今後はローカル変数保持ではなく、
                //static変数保持にしてメモリの確保、フォントの再保持を行わないようにする。
                if (m_fnt30 == null)
                {
                    // f only supplies the family and the scaled size of 30. m_fnt30 is a bold
                    // italic copy of it.
                    Font f = new Font(Font.FontFamily, RunningMode.msf(30));
                    m_fnt30 = new Font(f, FontStyle.Bold | FontStyle.Italic);
                }

                //  progressbarを３つ生成。
                for (int i = 0; i < 3; ++i)
                {
                    m_barInProcessTbl[i] = new System.Windows.Forms.ProgressBar();
                    m_barInProcessTbl[i].Top = RunningMode.msf(13);
                    // Bars sit 58 apart and are 56 wide, which leaves a scaled gap of 2. Their
                    // left edges are 140, 198 and 256, and the last bar ends at 312.
                    m_barInProcessTbl[i].Left = RunningMode.msf(140 + i * 58);	//横幅に合わせて調整。
                    m_barInProcessTbl[i].Width = RunningMode.msf(56);
                    m_barInProcessTbl[i].Height = RunningMode.msf(13);
                    m_barInProcessTbl[i].BackColor = System.Drawing.Color.LightGray;//背景はなんとなくグレー。
                    m_barInProcessTbl[i].ForeColor = System.Drawing.Color.MediumBlue;//進捗部のイメージ用。性能面で問題になるならシステムカラー設定の方がいいかも。
                    m_barInProcessTbl[i].Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                    m_barInProcessTbl[i].Visible = false;
                    Controls.Add(m_barInProcessTbl[i]);
                }

                // The reserve-status label spans from 140 to 312, the same horizontal range as the
                // three bars, and starts hidden.
                m_txtReserveStatusTbl = new System.Windows.Forms.Label();
                m_txtReserveStatusTbl.Top = RunningMode.msf(6);
                m_txtReserveStatusTbl.Left = RunningMode.msf(140);
                m_txtReserveStatusTbl.Width = RunningMode.msf(172);
                m_txtReserveStatusTbl.Height = RunningMode.msf(30);
                m_txtReserveStatusTbl.BorderStyle = BorderStyle.Fixed3D;
                m_txtReserveStatusTbl.BackColor = System.Drawing.Color.LightGray;
                m_txtReserveStatusTbl.Visible = false;
                Controls.Add(m_txtReserveStatusTbl);

                if (m_judgeFont == null)
                {
                    m_judgeFont = new Font(Font.FontFamily, RunningMode.msf(8), FontStyle.Bold);
                }

            }

            protected override void OrderTbl_MouseClick(object sender, MouseEventArgs e)
            {
                // The row's order index is its panel slot plus the scroll bar value. For example,
                // panel 2 with a scroll value of 15 refers to order 17.
                int i_orderIndex = m_panelID + m_mainForm.barOrderCount.Value;
                // Selection flags and the shared selection counter are read and changed only while
                // holding the lock on the shared screen value.
                lock (m_opeScrnVal)
                {
                    try
                    {
                        // Clicks on rows below the end of the order list are ignored.
                        if (m_opeScrnVal.opeScrnData.orderInProcess.Count > i_orderIndex)
                        {
                            bool b_refreshAll = false;
                            // A left click toggles selection. A right click on an unselected row
                            // selects it first, and a right click on a selected row leaves the
                            // flags unchanged and only opens the menu.
                            if (e.Button != MouseButtons.Right || m_opeScrnVal.opeScrnData.orderInProcess[i_orderIndex].SelectFlag == 0)
                            {
                                if (m_opeScrnVal.opeScrnData.orderInProcess[i_orderIndex].SelectFlag == 0)
                                {
                                    // Post-increment: the row receives the current counter value
                                    // and the counter then moves on. For example, with a counter
                                    // of 5 the row's flag becomes 5 and the counter becomes 6. The
                                    // flag therefore records the order in which rows were
                                    // selected.
                                    m_opeScrnVal.opeScrnData.orderInProcess[i_orderIndex].SelectFlag = m_opeScrnVal.opeScrnData.selectCountInProcess++;
                                    // Reserve rows and normal rows are not selected together.
                                    // Selecting a reserve row clears every row whose Order_ID
                                    // differs from it, while rows that share its ID keep their
                                    // flags. Selecting a normal row clears every reserve row.
                                    if (m_opeScrnVal.opeScrnData.orderInProcess[i_orderIndex].RESERVE.dispFlag)
                                    {
                                        string orderId = m_opeScrnVal.opeScrnData.orderInProcess[i_orderIndex].Order_ID;
                                        for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                                        {
                                            if (m_opeScrnVal.opeScrnData.orderInProcess[i].Order_ID != orderId)
                                            {
                                                m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag = 0;
                                                // The flag is set whenever a row matches, even if
                                                // that row was already unselected, so this click
                                                // repaints the whole list.
                                                b_refreshAll = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                                        {
                                            if (m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag)
                                            {
                                                m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag = 0;
                                                b_refreshAll = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    m_opeScrnVal.opeScrnData.orderInProcess[i_orderIndex].SelectFlag = 0;
                                }

                            }

                            // The context menu opens after the selection update, so the menu acts
                            // on the selection as it now stands.
                            if (e.Button == MouseButtons.Right)
                            {
                                CInProcessOrderElementPanel.m_contextMenuStrip.Panel = this;
                                CInProcessOrderElementPanel.m_contextMenuStrip.Show(PointToScreen(e.Location));
                            }
                            // The whole list is repainted when other rows may have changed;
                            // otherwise only this row is repainted.
                            if (b_refreshAll)
                            {
                                Parent.Refresh();
                            }
                            else
                            {
                                Refresh();
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // The error is logged with the handler name and stack trace and flushed to
                        // file. It is not rethrown, and leaving the lock block releases the lock.
                        CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]pnlInProcessOrderTbl_Click() : " + err.Message + " : " + err.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, err.StackTrace);
                        CCommonLog.opeLog.FileOut();
                    }
                }
            }
        }
    }
}
