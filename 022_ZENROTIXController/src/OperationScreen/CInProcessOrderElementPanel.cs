/*
 * Paints one row of the in-process order list and answers questions about that row's order for its
 * context menu. A row maps to orderInProcess at index m_panelID plus the scroll bar's value.
 * OrderTbl_Paint picks a background and a colour index from the order's flags, then passes that
 * index to the icon helpers, which read images from tables indexed [value, colour]. It also sizes
 * and fills three progress bars and draws the order's text. GetOrderID, IsEnableChangeJudgeMode
 * and GetSelectedOrderJudgeMode read the shared screen data under a lock on m_opeScrnVal.
 * ChangeJudgeMode shows a dialog, then re-checks IsEnableChangeJudgeMode before asking the main
 * form to send the new mode.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class proOperationFrm : Form
    {
        /// <summary>
        /// 処理中オーダーの View クラス。
        /// </summary>
        protected partial class CInProcessOrderElementPanel : COrderElementPanel
        {
            /// <summary>
            /// パネルの描画を行う<br/>
            /// 表示するオーダーが存在していない場合は空白で表示する
            /// </summary>
            /// <param name="sender">イベント発生元</param>
            /// <param name="e">ペイントイベント引数</param>
            protected override void OrderTbl_Paint(object sender, PaintEventArgs e)
            {
                // The row's index into orderInProcess is the panel slot plus the scroll offset.
                // For example, slot 2 with the bar at 5 shows order 7. Indexes at or past the
                // list's count fall to the else branch and paint an empty black row.
                int panelNo = (m_panelID + m_mainForm.barOrderCount.Value);
                try
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess.Count > panelNo)
                    {
                        OpeScreenOrder_Item order = m_opeScrnVal.opeScrnData.orderInProcess[panelNo];

                        // 選択状態による色指定
                        int colorNo = 0;
                        // The checks run in priority order. A selected order keeps colour 0 even
                        // if its attention or error flag is also set. The resulting colorNo is the
                        // second index into every image table the helpers below use, and it also
                        // picks the lock-number text colour.
                        if (order.SelectFlag >= 1)
                        {
                            colorNo = 0;
                            this.BackColor = System.Drawing.Color.FromArgb(158, 202, 34);
                        }
                        else if (order.attnFlag == 1)
                        {
                            colorNo = 1;
                            this.BackColor = System.Drawing.Color.FromArgb(230, 218, 37);
                        }
                        else if (order.errFlag == 1)
                        {
                            colorNo = 2;
                            this.BackColor = System.Drawing.Color.FromArgb(240, 174, 24);
                        }
                        else
                        {
                            colorNo = 3;
                            this.BackColor = System.Drawing.Color.FromArgb(237, 237, 237);
                        }
                        // Height and Top are reset on every paint so that slot n sits at n times
                        // the row height.
                        this.Height = RunningMode.msf(40);
                        this.Top = (m_panelID * (RunningMode.msf(40)));
                        e.Graphics.DrawRectangle(m_pen, 0, 0, this.Width, this.Height);

                        //ロック アイコン表示
                        if (order.printOrder > 0 && eIsPrintLockEnabled.Enabled == order.isLockIcon)
                        {
                            // The lock number is drawn only for an order with a positive
                            // printOrder whose lock flag is enabled. It shows the order's rank
                            // among all print orders in the list.
                            DrawProcessOrder(panelNo, colorNo, e);
                        }
                        //status ステータス
                        DrawImage_Status(e.Graphics, (int)order.status_Disp, colorNo);
                        DrawImage_Priority(e.Graphics, (int)order.priority, colorNo);

                   
                        // インデックスプリント、プライスシートアイコン
                        if (order.isIndexIcon == eIsIndexPrintEnabled.Enabled) DrawImage_IndexPrint(e.Graphics, 0, colorNo);
                        // The price-sheet helper is told whether the index-print icon was drawn,
                        // so it can move right of it instead of drawing at the same spot.
                        if (order.isPriceIcon == eIsPriceSheetEnabled.Enabled) DrawImage_PriceSheet(e.Graphics, 0, colorNo, order.isIndexIcon == eIsIndexPrintEnabled.Enabled);

                        // 仕上がり予定時刻
                        if (order.scheduleTime != DateTime.MinValue)
                        {
                            // ケアプラの時は表示しない
                            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0)
                            {
                                // With the m_VPicture_Care_Plus list empty, the finish time is
                                // always drawn. Otherwise it is drawn only when the first entry's
                                // m_FPCP_SW is 0. An unset scheduleTime (DateTime.MinValue) skips
                                // both cases.
                                if (0 == CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW)
                                {
                                    DispFinishTime(e, panelNo, colorNo);
                                }
                            }
                            else
                            {
                                DispFinishTime(e, panelNo, colorNo);
                            }
                        }
                        // プログレスバー表示
                        if ((0 < order.ReorderSettings.Count) && (null != order.ReorderSettings[0].m_pickingOutSettings) && (order.MEDIA.dispFlag))
                        {
                            // For a package order, the media bar is widened to start at the judge
                            // bar's left edge while keeping its own right edge. A package order is
                            // one whose first reorder setting has picking-out settings and whose
                            // media bar is shown. Width must be computed before Left moves,
                            // because Right shifts with Left.
                            m_barInProcessTbl[2].Width = m_barInProcessTbl[2].Right - m_barInProcessTbl[0].Left;    //メディアバーの大きさを横幅を変える
                            m_barInProcessTbl[2].Left = m_barInProcessTbl[0].Left;                                  //メディアバーの大きさを横幅を変える
                        }
                        else
                        {
                            // Otherwise the media bar gets the judge bar's width and sits one bar
                            // spacing after the print bar. For example, judge at 100 and print at
                            // 180 put media at 260. This undoes the widening when a row is reused
                            // for a different order.
                            m_barInProcessTbl[2].Width = m_barInProcessTbl[0].Width;                                //メディアバーの大きさを横幅を変える
                            m_barInProcessTbl[2].Left  = m_barInProcessTbl[1].Left + (m_barInProcessTbl[1].Left - m_barInProcessTbl[0].Left); //メディアバーの大きさを横幅を変える
                        }
                        //ジャッジモード表示
                        if (eOrderKind.PhotobookOrder != order.OrderKind && eOrderKind.PhotobookPageOrder != order.OrderKind // フォトブック以外、追加フォトブック以外であり、
                            && eOrderKind.LabellizeOrder != order.OrderKind && eOrderKind.LabellizeAdditionalOrder != order.OrderKind // ラベルプリント以外、追加ラベルプリント以外であり、
                            && false == order.IsWGDVDOrder)                     // WEBGATE DVDオーダー以外で、
                        {
                            // プレジャッジオーダー以外で表示
                            if (false == order.RESERVE.dispFlag)
                            {
                                // Judge-mode text is drawn only for orders that are not photobook,
                                // label-print or IsWGDVDOrder orders, and only while the reserve
                                // status box is not shown.
                                Draw_JudgeMode(e.Graphics, order.JudgeMode, colorNo);
                            }
                        }

                        // All three bars go through ShowProgressBar. It hides a bar whose data is
                        // not flagged for display, and hides every bar of an order showing reserve
                        // status.
                        ShowProgressBar(order, order.JUDGE, m_barInProcessTbl[0], true);
                        ShowProgressBar(order, order.PRINT, m_barInProcessTbl[1], true);
                        ShowProgressBar(order, order.MEDIA, m_barInProcessTbl[2], true);

                        DrawImage_MediaGroup(e.Graphics, (int)order.mediaGroup, colorNo);

                        // オーダーID
                        if (string.IsNullOrEmpty(order.m_strRefIdDisp) == true)
                        {
                            // リファレンスIDが無いか、入っていない場合はオーダーIDを表示
                            e.Graphics.DrawString(order.Order_No_Disp,
                                        m_fnt09,
                                        Brushes.Black,
                                        (float)RunningMode.msf(354), (float)RunningMode.msf(10));
                        }
                        else if (order.m_strRefIdDisp.Length <= 8)
                        {   // 8文字以下
                                // A reference ID of up to 8 characters is drawn as is in m_fnt09.
                                // Longer IDs go through GetLimitString. An empty or null reference
                                // ID falls back to Order_No_Disp.
                                e.Graphics.DrawString(order.m_strRefIdDisp,
                                    m_fnt09,
                                     Brushes.Black,
                                    (float)RunningMode.msf(354), (float)RunningMode.msf(10));
                        }
                        else
                        {   // 9文字以上
                            int nFontIndex;
                            string strLimited;
                            // GetLimitString is given a width of 120 and returns two things: the
                            // text to draw, through strLimited, and the index into m_fntTbl of the
                            // font to draw it in.
                            nFontIndex = GetLimitString(order.m_strRefIdDisp, 120, out strLimited, e.Graphics);
                            e.Graphics.DrawString(strLimited,
                                m_fntTbl[nFontIndex],
                                Brushes.Black,
                                (float)RunningMode.msf(354), (float)RunningMode.msf(10));
                        }

                        // ホスト名 or PC名
                        {
                            string strTarget;
                            int nFontIndex;

                            // The source host name is always fitted the same way, at the same x as
                            // the ID but on the lower line.
                            nFontIndex = GetLimitString(order.Src_Host_Name, 120, out strTarget, e.Graphics);
                            e.Graphics.DrawString(strTarget,
                                m_fntTbl[nFontIndex],
                                Brushes.Black,
                                (float)RunningMode.msf(354), (float)RunningMode.msf(22));
                        }

                        {
                            // 公通NETMessage指定分類分け番号.
                            int nDisplayRightX = RunningMode.msf(495);
                            // nDisplayRightX is passed by ref, so DrawOutput receives whatever
                            // value DrawOrderCommonInfo leaves in it. Both draw on the same two
                            // text lines as the ID and host name.
                            DrawOrderCommonInfo(e.Graphics, order, ref nDisplayRightX, RunningMode.msf(10), RunningMode.msf(22), Brushes.Black);
                            DrawOutput(e.Graphics, order, ref nDisplayRightX, RunningMode.msf(10), RunningMode.msf(22), Brushes.Black);
                        }

                        // (廃止)プレジャッジ用の表示
                        if (order.RESERVE.dispFlag)
                        {
                            // The reserve status is a child text control rather than painted text,
                            // so each paint has to show it with its message or hide and clear it.
                            m_txtReserveStatusTbl.Text = CMessageMan.getMessage(order.RESERVE.StateMessageID);
                            m_txtReserveStatusTbl.Visible = true;
                        }
                        else
                        {
                            m_txtReserveStatusTbl.Visible = false;
                            m_txtReserveStatusTbl.Text = string.Empty;
                        }
                    }
                    else
                    {
                        // 表示するオーダーが無い場合
                        m_barInProcessTbl[0].Visible = false;
                        // An empty row must hide all three bars and the reserve box explicitly.
                        // These controls keep their last state from whatever order the row showed
                        // before.
                        m_barInProcessTbl[1].Visible = false;
                        m_barInProcessTbl[2].Visible = false;
                        // (廃止)プレジャッジ用の表示
                        m_txtReserveStatusTbl.Visible = false;

                        this.BackColor = System.Drawing.Color.Black;
                    }

                    // Called with the row index whether or not an order exists at that index.
                    m_mainForm.UpdateIProcessScreen(panelNo);
                }
                catch (Exception ex)
                {
                    // Any exception while painting is logged with its stack trace and flushed to
                    // file. The handler then returns normally, so the row may be left partly
                    // drawn.
                    CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]pnlInProcessOrderTbl_Paint() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    CCommonLog.opeLog.FileOut();
                }
            }

            /// <summary>
            /// ロック アイコン表示
            /// </summary>
            /// <param name="tagCount">該当オーダーの物理的配列インデックス</param>
            /// <param name="colorNo">描画色 0:選択色, 1:エラー色, 2:入り待ち色, 3:未選択色</param>
            /// <param name="e">ペイントイベントクラス</param>
            private void DrawProcessOrder(int tagCount, int colorNo, PaintEventArgs e)
            {
                string msg = string.Empty;

                // プロセスオーダー番号のオーダーリスト
                System.Collections.Generic.List<int> printOrders = new System.Collections.Generic.List<int>();
                // Collects every non-zero printOrder in the whole list. The number drawn is this
                // order's 1-based rank among them.
                for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                {
                    if (0 != m_opeScrnVal.opeScrnData.orderInProcess[i].printOrder)
                    {
                        printOrders.Add((int)m_opeScrnVal.opeScrnData.orderInProcess[i].printOrder);
                    }
                }

                // This is an ascending bubble sort: each outer pass moves the smallest remaining
                // value down to position j. For example, [30, 10, 20] becomes [10, 30, 20] after
                // the first pass and [10, 20, 30] after the second.
                for (int j = 0; j < printOrders.Count; j++)
                {
                    for (int k = printOrders.Count - 1; k > j; k--)
                    {
                        int m = printOrders[k - 1];
                        int n = printOrders[k];
                        if (m > n)
                        {
                            // Swaps the adjacent out-of-order pair through temporaries.
                            int t = printOrders[k - 1];
                            int v = printOrders[k];
                            int vt = v;
                            v = t;
                            t = vt;
                            printOrders[k - 1] = t;
                            printOrders[k] = v;
                        }
                    }
                }

                // The loop does not break, so the last matching position wins. Equal printOrder
                // values therefore show the higher rank. For example, printOrder 20 in [10, 20,
                // 30] draws "2".
                for (int l = 0; l < printOrders.Count; l++)
                {
                    if ((long)m_opeScrnVal.opeScrnData.orderInProcess[tagCount].printOrder == printOrders[l])
                    {
                        msg = (l + 1).ToString();
                    }
                }

                SizeF size = e.Graphics.MeasureString(msg, m_fnt30);
                // Centres the number horizontally on x = 415 using its measured width in m_fnt30.
                int x = (int)(415 - (size.Width / 2));

                SolidBrush brs;
                // Each case creates a new brush whose colour pairs with the row's background for
                // that colorNo. The brush is disposed right after drawing.
                switch (colorNo)	//色決め 緑、黄、オレンジ、グレー
                {
                    case 0:
                        brs = new SolidBrush(Color.FromArgb(122, 147, 56));
                        break;
                    case 1:
                        brs = new SolidBrush(Color.FromArgb(161, 155, 57));
                        break;
                    case 2:
                        brs = new SolidBrush(Color.FromArgb(167, 131, 50));
                        break;
                    default:
                        brs = new SolidBrush(Color.FromArgb(165, 166, 167));
                        break;
                }

                e.Graphics.DrawString(msg, m_fnt30, brs, (float)RunningMode.msf(x), (float)RunningMode.msf(2));
                brs.Dispose();
            }

            /// <summary>
            /// プロセスバーの表示ハンドル
            /// </summary>
            /// <param name="item">オーダー情報アイテム</param>
            /// <param name="progBarData">プログレスバー情報</param>
            /// <param name="bar">プログレスバー</param>
            /// <param name="visible">trueの場合、下の表示条件を判定し表示を決定する</param>
            private void ShowProgressBar(OpeScreenOrder_Item item, OpeScreenOrderProgressBar progBarData, ProgressBar bar, bool visible)
            {
                // With visible false the bar is hidden unconditionally. Every call in
                // OrderTbl_Paint passes true.
                if (visible)
                {
                    // 表示フラグチェック
                    if (progBarData.dispFlag && (false == item.RESERVE.dispFlag))
                    {
                        // Maximum is set before Value, and Value is clamped to it. Assigning a
                        // ProgressBar value above Maximum throws ArgumentOutOfRangeException. For
                        // example, value 120 with maxValue 100 draws a full bar.
                        bar.Maximum = progBarData.maxValue;
                        bar.Minimum = 0;
                        if (progBarData.value <= bar.Maximum)
                        {
                            bar.Value = progBarData.value;
                        }
                        else
                        {
                            bar.Value = bar.Maximum;
                        }

                        // ステータス(ジョブ完了)チェック
                        if (eOpeScreenOrderStatus.JobFinish != item.status_Disp)
                        {
                            // 運転ボタンの状態色をセット
                            if (m_mainForm.picStartStop.Image == m_mainForm.bitmap_BTN_START_ON)
                            {
                                bar.ForeColor = Color.MediumBlue;
                            }
                            else
                            {
                                bar.ForeColor = Color.DarkGray;
                            }
                        }
                        else
                        {
                            // ジョブ完了であれば灰色で表示
                            bar.ForeColor = Color.DarkGray;
                        }
                        bar.Visible = true;
                    }
                    else
                    {
                        // プログレスバー非表示
                        bar.Visible = false;
                    }
                }
                else
                {
                    // プログレスバー非表示
                    bar.Visible = false;
                }
            }

            /// <summary>
            /// 仕上がり予定時刻を表示する。
            /// </summary>
            /// <param name="e">ペイントイベントクラス</param>
            /// <param name="tagCount">該当オーダーの物理的配列インデックス</param>            
            /// <param name="colorNo">描画色 0:選択色, 1:エラー色, 2:入り待ち色, 3:未選択色</param>
            private void DispFinishTime(PaintEventArgs e, int tagCount, int colorNo)
            {
                // EZOSTのモードの場合は表示しない。＜現実としては異常なオーダーしか存在しない＞
                if (RunningMode.IsEZSMMode())
                {
                    return;
                }

                try
                {
                    // 仕上がり時間表示の ON / OFF を見て表示をどうするか判別する
                    if ((0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VFinishTime_ONOFF.Count)
                        && (1 == CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VFinishTime_ONOFF[0]))
                    {
                        // finishTime is a local enum value, so raising it to Late below changes
                        // only the icon drawn here, not the order in the list.
                        eOpeScreenOrderFinishTime finishTime = m_opeScrnVal.opeScrnData.orderInProcess[tagCount].finishTime;
                        //設定カレンダーの判定
                        switch (CCommonConfigXml.configXml.m_FSystem_Settings.m_FCal_Dsp_Style)
                        {
                            // Styles 0 and 1 share a month-first short date. A style outside 0 to
                            // 2 draws no date, but the estimate and the icon are still drawn.
                            case 0:     // yyyy/mm/dd HH:mm
                            case 1:     // mm/dd/yyyy HH:mm
                                e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("MM/dd HH:mm"), m_fnt09, Brushes.Black, (float)RunningMode.msf(56), (float)RunningMode.msf(6));
                                break;
                            case 2:     // dd/mm/yyyy HH:mm
                                e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("dd/MM HH:mm"), m_fnt09, Brushes.Black, (float)RunningMode.msf(56), (float)RunningMode.msf(6));
                                break;
                        }
                        // The estimate is drawn in parentheses only when estimatedTime is set. It
                        // shows "(--:--)" until acquired, then HH:mm. Any other finishTimeState
                        // draws nothing on that line.
                        if (m_opeScrnVal.opeScrnData.orderInProcess[tagCount].estimatedTime != DateTime.MinValue)
                        {
                            if (m_opeScrnVal.opeScrnData.orderInProcess[tagCount].finishTimeState == eFinishTimeState.NotAcquired) // 仕上がり予定時刻は未取得
                            {
                                e.Graphics.DrawString("(--:--)", m_fnt09, Brushes.Black, (float)RunningMode.msf(64), (float)RunningMode.msf(22));
                            }
                            else if (m_opeScrnVal.opeScrnData.orderInProcess[tagCount].finishTimeState == eFinishTimeState.Acquired) // 仕上がり予定時刻を取得済み
                            {
                                string estimatedTime = m_opeScrnVal.opeScrnData.orderInProcess[tagCount].estimatedTime.ToString("yyyy/MM/dd HH:mm");
                                string scheduleTime = m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("yyyy/MM/dd HH:mm");
                                // Both times are formatted and parsed back at minute precision,
                                // which drops seconds from the comparison. For example, estimate
                                // 10:30:45 against schedule 10:30:10 compares equal and is drawn
                                // in black.
                                if ((0 < DateTime.ParseExact(estimatedTime, "yyyy/MM/dd HH:mm", null).CompareTo(DateTime.ParseExact(scheduleTime, "yyyy/MM/dd HH:mm", null))))       // NS上と制御のCPUの時間差を考慮
                                {
                                    // 約束時間超過
                                    if (finishTime == eOpeScreenOrderFinishTime.Normal)
                                    {
                                        // Only a Normal state is raised to Late when the estimate
                                        // is later than the schedule. Other states keep their own
                                        // icon.
                                        finishTime = eOpeScreenOrderFinishTime.Late;
                                    }
                                    // 予定時刻は赤色表示
                                    System.Drawing.Color rColor = System.Drawing.Color.FromArgb(0xFE, 0x00, 0x00);
                                    SolidBrush brs1 = new SolidBrush(rColor);
                                    e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].estimatedTime.ToString("(HH:mm)"), m_fnt09, brs1, (float)RunningMode.msf(64), (float)RunningMode.msf(22));
                                }
                                else
                                {
                                    e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].estimatedTime.ToString("(HH:mm)"), m_fnt09, Brushes.Black, (float)RunningMode.msf(64), (float)RunningMode.msf(22));
                                }
                            }
                        }
                        // Draws the icon for the possibly raised state.
                        DrawImage_FinishTime(e.Graphics, (int)finishTime, colorNo);
                    }
                    else
                    {
                        // 設定カレンダーの判定
                        switch (CCommonConfigXml.configXml.m_FSystem_Settings.m_FCal_Dsp_Style)
                        {
                            case 0:     // yyyy/mm/dd
                                // With finish-time display off, the full date goes on the upper
                                // line and the time in the larger m_fnt15 below it. The icon uses
                                // the stored finishTime unchanged.
                                e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("yyyy/MM/dd"), m_fnt09, Brushes.Black, (float)RunningMode.msf(56), (float)RunningMode.msf(3));
                                break;
                            case 1:     // mm/dd/yyyy
                                e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("MM/dd/yyyy"), m_fnt09, Brushes.Black, (float)RunningMode.msf(56), (float)RunningMode.msf(3));
                                break;
                            case 2:     // dd/mm/yyyy
                                e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("dd/MM/yyyy"), m_fnt09, Brushes.Black, (float)RunningMode.msf(56), (float)RunningMode.msf(3));
                                break;
                        }
                        e.Graphics.DrawString(m_opeScrnVal.opeScrnData.orderInProcess[tagCount].scheduleTime.ToString("HH:mm"), m_fnt15, Brushes.Black, (float)RunningMode.msf(56), (float)RunningMode.msf(16));
                        DrawImage_FinishTime(e.Graphics, (int)m_opeScrnVal.opeScrnData.orderInProcess[tagCount].finishTime, colorNo);
                    }
                }
                catch (Exception ex)
                {
                    // Failures here are logged in memory only. Unlike OrderTbl_Paint's handler,
                    // this one does not flush to file.
                    CCommonLog.opeLog.LogToMemory(0, "ShowProgressBar() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                }
            }

            /// <summary>
            /// ステータスの描画を行う<br/>
            /// ※オペレーション側ではDGLと描画色(4色)の対応が以下の通りである<br/>
            /// ・0 : 選択(緑) ・1 : エラー(黄) ・2 : 入り待ち(オレンジ) ・3 : 未選択(薄い灰)<br/>
            /// ※ステータスはDGLは8色用意されているが、オペレーション側で用意されている画像は4色分しかない。
            /// </summary>
            private void DrawImage_Status(System.Drawing.Graphics g, int state, int colorNo)
            {
                // A null table entry means no image for that pair and is skipped. An index outside
                // the table's bounds throws, and the exception reaches OrderTbl_Paint's catch.
                if (null != m_statusImage[state, colorNo])
                {
                    // Like the other image helpers, this draws at a fixed position, with the
                    // image's own width and height passed through RunningMode.msf.
                    g.DrawImage(m_statusImage[state, colorNo], RunningMode.msf(5), RunningMode.msf(9), RunningMode.msf(m_statusImage[state, colorNo].Width), RunningMode.msf(m_statusImage[state, colorNo].Height));
                }
            }

            /// <summary>優先度の描画を行う</summary>
            private void DrawImage_Priority(System.Drawing.Graphics g, int priority, int colorNo)
            {
                if (null != m_priorityImage[priority, colorNo])
                {
                    g.DrawImage(m_priorityImage[priority, colorNo], RunningMode.msf(32), RunningMode.msf(12), RunningMode.msf(m_priorityImage[priority, colorNo].Width), RunningMode.msf(m_priorityImage[priority, colorNo].Height));
                }
            }

            /// <summary>仕上がりのイメージを描画にセット</summary>
            /// <param name="g"></param>
            /// <param name="finishTime"></param>
            /// <param name="colorNo"></param>
            private void DrawImage_FinishTime(System.Drawing.Graphics g, int finishTime, int colorNo)
            {
                if (null != m_finishTimeImage[finishTime, colorNo])
                {
                    g.DrawImage(m_finishTimeImage[finishTime, colorNo], RunningMode.msf(113), RunningMode.msf(19), RunningMode.msf(m_finishTimeImage[finishTime, colorNo].Width), RunningMode.msf(m_finishTimeImage[finishTime, colorNo].Height));
                }
            }

            /// <summary>メディアグループのイメージを描画にセットする</summary>
            /// <param name="g">グラフィックス</param>
            /// <param name="mediaGroup">メディアグループのインデックス</param>
            /// <param name="colorNo">色のインデックス</param>
            private void DrawImage_MediaGroup(System.Drawing.Graphics g, int mediaGroup, int colorNo)
            {
                if (null != m_mediaGroupImage[mediaGroup, colorNo])
                {
                    g.DrawImage(m_mediaGroupImage[mediaGroup, colorNo], RunningMode.msf(316), RunningMode.msf(13), RunningMode.msf(m_mediaGroupImage[mediaGroup, colorNo].Width), RunningMode.msf(m_mediaGroupImage[mediaGroup, colorNo].Height));
                }
            }

            /// <summary>インデックスプリントアイコンの画像描画を行う。</summary>
            /// <param name="g">グラフィック</param>
            /// <param name="isIndexIcon">アイコンが選択されていればTrueを指定する。</param>
            /// <param name="colorNo">色インデックス</param>
            private void DrawImage_IndexPrint(System.Drawing.Graphics g, int isIndexIcon, int colorNo)
            {
                if (null != m_indexPrintImage[isIndexIcon, colorNo])
                {
                    // The index-print icon sits at x 200, the same spot the price sheet takes when
                    // drawn alone.
                    g.DrawImage(m_indexPrintImage[isIndexIcon, colorNo], RunningMode.msf(200), RunningMode.msf(27), RunningMode.msf(m_indexPrintImage[isIndexIcon, colorNo].Width), RunningMode.msf(m_indexPrintImage[isIndexIcon, colorNo].Height));
                }
            }

            /// <summary>プライスシートアイコンの画像描画を行う。</summary>
            /// <param name="g">グラフィック</param>
            /// <param name="isPriceIcon">アイコンが選択されていればTrueを指定する。</param>
            /// <param name="colorNo">色インデックス</param>
            /// <param name="isIndex">インデックスプリントがあるときtrueを指定する。</param>
            private void DrawImage_PriceSheet(System.Drawing.Graphics g, int isPriceIcon, int colorNo, bool isIndex)
            {
                if (null != m_priceSheetImage[isPriceIcon, colorNo])
                {
                    // The price sheet goes at x 200 when alone and at x 215 when the index-print
                    // icon already occupies 200.
                    if (false == isIndex)
                    {
                        g.DrawImage(m_priceSheetImage[isPriceIcon, colorNo], RunningMode.msf(200), RunningMode.msf(27), RunningMode.msf(m_priceSheetImage[isPriceIcon, colorNo].Width), RunningMode.msf(m_priceSheetImage[isPriceIcon, colorNo].Height));
                    }
                    else
                    {
                        g.DrawImage(m_priceSheetImage[isPriceIcon, colorNo], RunningMode.msf(215), RunningMode.msf(27), RunningMode.msf(m_priceSheetImage[isPriceIcon, colorNo].Width), RunningMode.msf(m_priceSheetImage[isPriceIcon, colorNo].Height));
                    }
                }
            }

            /// <summary>
            /// ジャッジモードを表示する<br/>
            /// </summary>
            /// <param name="g">Graphicsクラスの参照</param>
            /// <param name="nJudgeMode">全体または削除ジャッジマークのいずれか</param>
            /// <param name="colorNo">描画色 0:選択色, 1:エラー色, 2:入り待ち色, 3:未選択色</param>
            private void Draw_JudgeMode(System.Drawing.Graphics g, eAcquireItemJudgeMode nJudgeMode, int colorNo)
            {
                // fX sets the text's x position for each mode. Only the three listed modes draw
                // anything.
                float fX = 150;
                SolidBrush brs;
                switch (nJudgeMode)
                {
                    case eAcquireItemJudgeMode.ManualSenpinJudge:   // 手動選品ジャッジ
                        {
                            fX = 155;
                            brs = new SolidBrush(Color.FromArgb(255, 0, 0, 255));
                            break;
                        }
                    case eAcquireItemJudgeMode.OffLineJudge:        // OFFライン
                        {
                            fX = 156;
                            brs = new SolidBrush(Color.FromArgb(255, 0, 100, 0));
                            break;
                        }
                    case eAcquireItemJudgeMode.AllOrderJudge:       // 全コマジャッジ
                        {
                            fX = 150;
                            brs = new SolidBrush(Color.FromArgb(255, 255, 0, 100));
                            break;
                        }
                    default:                                        // ジャッジなしは表示しない
                        {
                            return;
                        }
                }

                // The displayed text is the enum member's name, for example "OffLineJudge".
                g.DrawString(nJudgeMode.ToString(), m_judgeFont, brs, (float)RunningMode.msf(fX), (float)RunningMode.msf(28));
            }

            /// <summary>
            /// オーダーIDの取得を行なう<br/>
            /// 選択されているパネルにおいて、当該パネルに該当するオーダーが無い場合は<br/>
            /// 空文字列にしている
            /// </summary>
            public override string GetOrderID()
            {
                // Uses the same row-to-index mapping as OrderTbl_Paint. An empty row, or an
                // exception caught below, yields an empty string.
                int panelNo = (m_panelID + m_mainForm.barOrderCount.Value);
                // Locks m_opeScrnVal so the count check and the indexed read see the same list.
                lock (m_opeScrnVal)
                {
                    try
                    {
                        if (m_opeScrnVal.opeScrnData.orderInProcess.Count > panelNo)
                        {
                            return m_opeScrnVal.opeScrnData.orderInProcess[panelNo].Order_ID;
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.opeLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    }
                }
                return string.Empty;
            }

            /// <summary>
            /// ジャッジ方法の変更が可能かを判定
            /// </summary>
            /// <param name="strOrderID">オーダーID。右クリックしたパネルのオーダーID。</param>
            /// <returns>
            /// true：変更可能。<br/>
            /// ・オーダー選択数 ＝ 1<br/>
            /// ・オペレーション画面右クリックメニューのオーダーとオーダー選択したオーダーが同一<br/>
            /// ・オーダー選択数ジャッジ方法 ∈ {全コマジャッジ, OFFラインジャッジ,手動選品ジャッジ }<br/>
            /// </returns>
            public bool IsEnableChangeJudgeMode(string strOrderID)
            {
                // 選択オーダー数を数える
                int nOpeScreenOrder_ItemCount = 0;
                // Counts every selected order while looking for the clicked one. The result is
                // true only if exactly one order is selected, that order is the clicked one, and
                // its checks pass. If the clicked order is not selected, the flag stays false.
                bool isEnableChangeJudgeMode = false;
                lock (m_opeScrnVal)
                {
                    foreach (OpeScreenOrder_Item opeScreenOrder_Item in m_opeScrnVal.opeScrnData.orderInProcess)
                    {
                        // 右クリックしたオーダーが選択されているか
                        if (0 < opeScreenOrder_Item.SelectFlag)
                        {
                            nOpeScreenOrder_ItemCount++;
                            if (strOrderID == opeScreenOrder_Item.Order_ID)
                            {
                                // Starts from the order's own flag, then vetoes IsWGDVDOrder
                                // orders and package orders. The package test is the same one
                                // OrderTbl_Paint uses to widen the media bar.
                                isEnableChangeJudgeMode = opeScreenOrder_Item.IsEnableChangeJudgeMode;
                                if (opeScreenOrder_Item.IsWGDVDOrder)
                                {   // WEBGATE DVDオーダーかどうか
                                    isEnableChangeJudgeMode = false;
                                }
                                if ((0 < opeScreenOrder_Item.ReorderSettings.Count) && (null != opeScreenOrder_Item.ReorderSettings[0].m_pickingOutSettings) && (opeScreenOrder_Item.MEDIA.dispFlag))
                                {   // パッケージオーダー(後段側のオーダー)の場合
                                    isEnableChangeJudgeMode = false;
                                }
                            }
                        }
                    }
                }

                // 選択オーダー数が1なら、ジャッジ方法の変更が可能かを返却する
                if (1 == nOpeScreenOrder_ItemCount)
                {
                    // For example, two selected orders including the clicked one give a count of 2
                    // and return false, even if the order's flag allows the change.
                    if (isEnableChangeJudgeMode)
                    {
                        CCommonLog.opeLog.LogToMemory(3, string.Format("[{0}]ジャッジ方法変更有効", strOrderID));
                        return true;
                    }
                }

                // ジャッジ方法の変更が不可能
                CCommonLog.opeLog.LogToMemory(3, string.Format("[{0}]ジャッジ方法変更無効 !!! (選択オーダー数={1}, ジャッジ方法変更可否={2})", strOrderID, nOpeScreenOrder_ItemCount.ToString(), isEnableChangeJudgeMode.ToString()));
                // Every refusal is logged with the selection count and the flag, so the log shows
                // which condition failed.
                return false;
            }

            /// <summary>
            /// ジャッジ方法の変更
            /// </summary>
            /// <param name="strOrderID">オーダーID。右クリックしたパネルのオーダーID。</param>
            public void ChangeJudgeMode(string strOrderID)
            {
                // eNONE skips the dialog entirely. It is returned when the clicked order is not
                // selected, when it is blocked or an IsWGDVDOrder order, or when its own JudgeMode
                // is eNONE.
                eAcquireItemJudgeMode selectedOrerJudge = GetSelectedOrderJudgeMode(strOrderID);
                if (eAcquireItemJudgeMode.eNONE != selectedOrerJudge)
                {
                    // 変更ダイアログ表示
                    CCommonLog.opeLog.LogToMemory(3, string.Format("[{0}]ジャッジ方法変更ダイアログ表示 JudgeMode={1}", strOrderID, selectedOrerJudge.ToString()));
                    // The using block disposes the modal dialog after its result and its chosen
                    // JudgeMode have been read for logging and comparison.
                    using (ChangeJudgeModeForm frmChangeJudgeMode = new ChangeJudgeModeForm(selectedOrerJudge))
                    {
                        System.Windows.Forms.DialogResult dr = frmChangeJudgeMode.ShowDialog();
                        CCommonLog.opeLog.LogToMemory(3, string.Format("[{0}]ジャッジ方法変更ダイアログ消去 DialogResult = {1}, ジャッジ方法 [{2} -> {3}]", strOrderID, dr.ToString(), selectedOrerJudge.ToString(), frmChangeJudgeMode.JudgeMode.ToString()));
                        if (System.Windows.Forms.DialogResult.OK == dr)
                        {   // OK押しのとき
                            // Re-checks after the modal dialog closes, because selection or order
                            // state can change while it is open. A message is sent only if the
                            // change is still allowed and the chosen mode differs from the one
                            // shown at opening.
                            if (IsEnableChangeJudgeMode(strOrderID))
                            {   // 変更可能か
                                if (selectedOrerJudge != frmChangeJudgeMode.JudgeMode)
                                {   // ジャッジ方法が変更したとき
                                    CCommonLog.opeLog.LogToMemory(3, string.Format("[{0}]ジャッジ方法変更 [{1} -> {2}]", strOrderID, selectedOrerJudge.ToString(), frmChangeJudgeMode.JudgeMode.ToString()));
                                    // Hands the new mode for this order ID to the main form to
                                    // send. The screen data is not changed here.
                                    m_mainForm.SendChangeJudgeModeMessage(strOrderID, frmChangeJudgeMode.JudgeMode);
                                }
                            }
                            else
                            {   // NetMessage受信してここまでくるまで1秒以上かかり、変更不可になったとき
                                CCommonLog.opeLog.LogToMemory(3, string.Format("[{0}]ジャッジ方法変更不可になったためジャッジ方法を変更しない.", strOrderID));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// 選択しているオーダーのジャッジ方法を返却
            /// </summary>
            /// <param name="strOrderID">オーダーID。右クリックしたパネルのオーダーID。</param>
            /// <returns>
            /// eAcquireItemJudgeMode。<br/>
            /// ・オーダー選択数 ＝ 1<br/>
            /// ・右クリックメニューのオーダーとオーダー選択したオーダーが同一のとき<br/>
            ///   のみオーダーのジャッジ方法を返却。これ以外は eNONE。<br/>
            /// </returns>
            private eAcquireItemJudgeMode GetSelectedOrderJudgeMode(string strOrderID)
            {
                // Unlike IsEnableChangeJudgeMode, this method neither counts selections nor
                // applies the package-order test. It looks only at the first selected entry whose
                // Order_ID matches.
                eAcquireItemJudgeMode selectedOrderJudge = eAcquireItemJudgeMode.eNONE;       // 右クリックしたオーダー
                lock (m_opeScrnVal)
                {
                    foreach (OpeScreenOrder_Item opeScreenOrder_Item in m_opeScrnVal.opeScrnData.orderInProcess)
                    {
                        // 右クリックしたオーダーが選択されているか
                        if ((0 < opeScreenOrder_Item.SelectFlag) &&
                            (strOrderID == opeScreenOrder_Item.Order_ID))
                        {
                            // Orders that forbid the change or are IsWGDVDOrder orders report
                            // eNONE. Otherwise the order's current JudgeMode is returned.
                            if ((!opeScreenOrder_Item.IsEnableChangeJudgeMode) || (opeScreenOrder_Item.IsWGDVDOrder))
                            {   // ジャッジ方法変更可裏判定フラグの判定 ・フォトブック、追加フォトブックオーダー ・入り待ち中オーダー ・ネガスキップ中オーダー(未作成)
                                selectedOrderJudge = eAcquireItemJudgeMode.eNONE;
                            }
                            else
                            {
                                selectedOrderJudge = opeScreenOrder_Item.JudgeMode;
                            }
                            // break stops at the first match, so a later entry with the same
                            // Order_ID is never examined.
                            break;
                        }
                    }
                }
                return selectedOrderJudge;
            }
        }
    }
}
