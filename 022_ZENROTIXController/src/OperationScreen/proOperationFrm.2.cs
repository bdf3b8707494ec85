/*
 * Runs the search-and-undo cycle of the result pane, sets which buttons are enabled based on the
 * selected orders, and builds and lays out the printer, paper and daily-counter controls once at
 * start-up. resultSearch and resultClear switch m_opeScrnVal.opeScrnData.resultMode between
 * ORDER_RESULT and SEARCH_ORDER. Several methods here read that mode to pick orderResult or
 * orderSearch as the list they work on. MakeCtrlTbl must fill the control tables before the layout
 * methods index them, and initCtrlPositionResult copies geometry from the in-process controls, so
 * it takes whatever initCtrlPositionInProcess has set by then. Button images are assigned inside
 * empty catch blocks, so a failing resource leaves the previous image instead of aborting the
 * update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using Properties = OperationScreen.Properties;
using msg = ZENROTIX.Controller.Common.CMessageMan;

namespace ZENROTIX.Controller.OperationScreen
{
	#region proOperationFrm
	public partial class proOperationFrm : Form
	{
		#region Windows 標準メソッド
		//--------------------------------------------------------
        private void resultSearch()
        {
            // ﾒﾓﾘ修正通知ﾒｯｾｰｼﾞを送信する.
            pnlResultOrderBase.FixMemo();
            // 対象注文をドロワーから捜す.
            try
            {
                // The search icon goes back to its normal image before validation. Any exception
                // from the resource lookup is swallowed so the search still runs.
                picSearchR.Image = Properties.Resources.BTN_Search_N;
            }
            catch { }

            if (!m_searchOrder.CheckParameters(txtSearchR.Text, m_opeScrnVal.opeScrnData.orderResult))
			{
				// 入力検索キーワードが不正. 
				return;
			}
			// 注文ﾘｽｽﾄのIp選択状態をｸﾘｱする.
			ClearSelection();

            // In ORDER_RESULT mode this is a first search: orderResult is scanned and the hits go
            // into orderSearch. When already in SEARCH_ORDER, the one-argument overload is called
            // with no lists passed.
            if (m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.ORDER_RESULT)
            {
                m_searchOrder.Search(txtSearchR.Text, m_opeScrnVal.opeScrnData.orderResult, m_opeScrnVal.opeScrnData.orderSearch);
            }
            else
            {
                m_searchOrder.Search(txtSearchR.Text);
            }
			// Scroll position restarts at 0 because the new hit list can be shorter than the old
			// scroll offset.
			barOrderCountR.Value = 0;
			// 検索結果表示状態にする
			m_opeScrnVal.opeScrnData.resultMode = eOpeScreenOrderResultDispMode.SEARCH_ORDER;
            // クリアボタンの表示を変更する。
            try
            {
                // The red clear icon marks that a search is active. resultClear puts back
                // BTN_Clear_N once Undo leaves search mode.
                picClearR.Image = Properties.Resources.BTN_Clear_RED_N;
            }
            catch { }

            // Redraw after the mode switch. The tool tip is rebuilt because the search added a
            // keyword to m_searchOrder's history.
            pnlResultOrderBase.Refresh();
            CreateToolTip();
        }

        /// <summary>
        /// Enables the reorder button only when the live list (chosen by resultMode) has at most 10
        /// in the counter below. Each selected order adds 1, and outside boot mode the order whose
        /// Order_ID equals ViewerCommon.SimOrderID adds 10 whether or not it is selected.
        /// </summary>
        private void chekcReorderCount()
        {
            int countReorderSelectedOrders = 0;
            if (m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.ORDER_RESULT)
            {
                if (m_opeScrnVal.opeScrnData.orderResult.Count > 0)
                {
                    for (int i = 0; i < m_opeScrnVal.opeScrnData.orderResult.Count; i++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag > 0)
                            countReorderSelectedOrders++;
                        // Adding 10 pushes the total over the threshold as soon as one more order
                        // is selected. For example, the sim order present and selected gives 1 +
                        // 10 = 11, which disables the button. Present but unselected with nothing
                        // else selected gives 10, which leaves it enabled.
                        if (!DisplaySoft.GetBootMode() && m_opeScrnVal.opeScrnData.orderResult[i].Order_ID == ViewerCommon.SimOrderID)
                            countReorderSelectedOrders = countReorderSelectedOrders + 10;
                    }
                }
            }
            else
            {
                if (m_opeScrnVal.opeScrnData.orderSearch.Count > 0)
                {
                    for (int i = 0; i < m_opeScrnVal.opeScrnData.orderSearch.Count; i++)
                    {
                        if (m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag > 0)
                            countReorderSelectedOrders++;
                        if (!DisplaySoft.GetBootMode() && m_opeScrnVal.opeScrnData.orderSearch[i].Order_ID == ViewerCommon.SimOrderID)
                            countReorderSelectedOrders = countReorderSelectedOrders + 10;
                    }
                }
            }
            try
            {
                // Strictly greater than 10, so exactly ten selected ordinary orders still allow
                // reorder and eleven do not.
                if (countReorderSelectedOrders > 10)
                {
                    picReorderR.Enabled = false;
                    picReorderR.Image = Properties.Resources.BTN_Reorder_Gray;
                }
                else
                {
                    picReorderR.Enabled = true;
                    picReorderR.Image = Properties.Resources.BTN_Reorder_N;
                }
            }
            catch { }
        }

		//--------------------------------------------------------
		private void resultClear()
		{
			// Clear only has an effect in search mode. In plain result mode there is no search
			// history to step back through.
			if (m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.ORDER_RESULT)
			{
				// 検索注文結果表示状態にない
				return;
			}
			// メモリ修正通知メッセージを送信する
			pnlResultOrderBase.FixMemo();
			// 一つ前の検索結果を取り出し表示する.
			if (!m_searchOrder.Undo())
			{
				// 注文ﾘｽｽﾄのIp選択状態をｸﾘｱする.
				ClearSelection();
				// 検索ﾓｰﾄﾞを終了する.
				m_opeScrnVal.opeScrnData.resultMode = eOpeScreenOrderResultDispMode.ORDER_RESULT;
                // クリアボタンの表示を変更する。
                try
                {
                    // Undo returned false, so there is no earlier search to show. Selection is
                    // cleared, the pane goes back to the full result list, and the clear icon
                    // returns to normal.
                    picClearR.Image = Properties.Resources.BTN_Clear_N;
                }
                catch { }
            }
			else
			{
                // クリアボタンの表示を変更する。
                try
                {
                    // Undo restored an earlier search, so the pane stays in SEARCH_ORDER and the
                    // red icon stays.
                    picClearR.Image = Properties.Resources.BTN_Clear_RED_N;
                }
                catch { }
            }
			//検索でドロワーを再描画
            pnlResultOrderBase.Refresh();
            // Undo changes the keyword history, so the tool tip text is rebuilt after the redraw.
            CreateToolTip();
        }
        #endregion

		//-------------------------------------------------------
		private void ClearSelection()
		{
            // Puts the select-all toggle back to its initial state, shown with the plus image.
            selectAllMode = true;
            try
            {
                picSelectAllR.Image = Properties.Resources.BTN_Select_All_Plus;
            }
            catch { }
			// Only orderResult items have SelectFlag reset to 0. Items in orderSearch are not
			// touched here.
			foreach (OpeScreenOrder_Item order in m_opeScrnVal.opeScrnData.orderResult)
			{
				order.SelectFlag = 0;
			}

            // Both selection counters restart at 1, not 0.
            m_opeScrnVal.opeScrnData.selectCountResult = 1;
            m_opeScrnVal.opeScrnData.selectCountSerarch = 1;
        }
		//-------------------------------------------------------
        //[Tips] 検索テキストのツールチップを作成する
        private void CreateToolTip()
        {
            // The ToolTip is created once and reused on later calls. Zero delays and ShowAlways
            // make it appear at once, even when the form is not the active window.
            if (m_toolTipSearch == null)
            {
                this.m_toolTipSearch = new ToolTip();
                m_toolTipSearch.InitialDelay = 0;
                m_toolTipSearch.ReshowDelay = 0;
                m_toolTipSearch.ShowAlways = true;
            }
            // Keywords are joined in history order with single spaces, and the oldest characters
            // are dropped from the front to keep the text near 1000 characters.
            List<string> history = m_searchOrder.GetHistoryKeywordList();
            string toolTip = string.Empty;
            foreach (string s in history)
            {
                // Trim example: with toolTip at 995 characters and a 10-character keyword, 5
                // characters are removed from the front, leaving 990. Appending the keyword and a
                // space then gives 1001, so the limit is approximate.
                if (toolTip.Length + s.Length >= 1000)
                {
                    try
                    {
                        // When one keyword is itself longer than 1000 characters, the count to
                        // remove exceeds toolTip.Length and Remove throws. This is logged, and the
                        // keyword is still appended below.
                        toolTip = toolTip.Remove(0, (toolTip.Length + s.Length - 1000));
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.opeLog.LogToMemory(eLog_Level.ERROR, "Exception : CreateToolTip()");
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, string.Concat(ex.Message, " : ", ex.GetType()));
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    }
                }
                // Every keyword gets a trailing space, and Trim removes the last one.
                toolTip += (s + " ");
            }
            toolTip = toolTip.Trim();

            // The same history text is attached to the search box and to both the search and clear
            // icons.
            m_toolTipSearch.SetToolTip(this.txtSearchR, toolTip);
            m_toolTipSearch.SetToolTip(this.picSearchR, toolTip);
            m_toolTipSearch.SetToolTip(this.picClearR, toolTip);
        }
		//--------------------------------------------------------
		// ﾌﾟﾛﾊﾟﾃｨ.
		//-------------------------------------------------------
		/// <summary>
		/// ﾌﾟﾘﾝﾀ切替ｺﾝﾄﾛｰﾙﾌﾟﾛﾊﾟﾃｨ.
		/// </summary>
		public CChangePrinterCtrl ChangePrinterCtrl{ get { return m_changePrinterCtrl; }}
		//-------------------------------------------------------
        /// <summary>
        /// 全停止状態であるかものを返す
        /// </summary>
		/// <returns>全停止ならtrue、それ以外ならfalse</returns>
        public bool IsAllStopped()
        {
            // This compares references, so it is true only while the exact bitmap_BTN_START_OFF
            // object is the image assigned to picStartStop.
            return picStartStop.Image == bitmap_BTN_START_OFF;
        }
		//-------------------------------------------------------
        //[Tips] ResultのOperationScreenを更新する
        private void UpdateResultScreen(List<OpeScreenOrder_Item> orderList)
        {
            //件数更新
            lblNumberOfOrdersR.Text = (orderList.Count).ToString();
            // Scroll range is the count beyond the first ten rows. For example, 25 orders give a
            // Maximum of 15, and 10 or fewer disable the bar.
            if (orderList.Count > 10)
            {
                barOrderCountR.Maximum = orderList.Count - 10;
                barOrderCountR.Enabled = true;
            }
            else
            {
                barOrderCountR.Maximum = 0;
                barOrderCountR.Enabled = false;
            }
            // The reorder button is rechecked each time the count changes, because selection or
            // the sim order may have changed.
            chekcReorderCount();

            // ホールドオン保存状態更新
            eOpeScreenHoldOnSave holdonSave = eOpeScreenHoldOnSave.NOT_SAVE;
            List<eOpeScreenHoldOnSave> holdonSaveList = new List<eOpeScreenHoldOnSave>();
            List<int> selectFlagList = new List<int>();

            // The count above comes from orderList, but the lock state is taken from the list that
            // resultMode selects.
            if (m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.ORDER_RESULT)
            {
                for (int i = 0; i < m_opeScrnVal.opeScrnData.orderResult.Count; i++)
                {
                    if (m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag > 0)
                    {
                        selectFlagList.Add(m_opeScrnVal.opeScrnData.orderResult[i].SelectFlag);
                        holdonSaveList.Add(m_opeScrnVal.opeScrnData.orderResult[i].HoldOnSave);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_opeScrnVal.opeScrnData.orderSearch.Count; i++)
                {
                    if (m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag > 0)
                    {
                        selectFlagList.Add(m_opeScrnVal.opeScrnData.orderSearch[i].SelectFlag);
                        holdonSaveList.Add(m_opeScrnVal.opeScrnData.orderSearch[i].HoldOnSave);
                    }
                }
            }
            // Finds the selected order with the lowest SelectFlag and uses its HoldOnSave. Ties
            // keep the first one in list order. For example, flags [3, 1, 1] pick the item at
            // index 1. With no selection, holdonSave stays NOT_SAVE.
            if (selectFlagList.Count > 0)
            {
                int selectFlag = selectFlagList[0];
                holdonSave = holdonSaveList[0];
                for (int i = 0; i < selectFlagList.Count; i++)
                {
                    if (selectFlag > selectFlagList[i])
                    {
                        selectFlag = selectFlagList[i];
                        holdonSave = holdonSaveList[i];
                    }
                }
            }
            try
            {
                // Only SAVE shows the pressed lock image. NOT_SAVE and any other value show the
                // normal lock.
                switch (holdonSave)
                {
                    case eOpeScreenHoldOnSave.NOT_SAVE:
                        picFixedOrderR.Image = Properties.Resources.BTN_LOCK_N;
                        break;
                    case eOpeScreenHoldOnSave.SAVE:
                        picFixedOrderR.Image = Properties.Resources.BTN_LOCK_P;
                        break;
                    default:
                        picFixedOrderR.Image = Properties.Resources.BTN_LOCK_N;
                        break;
                }
            }
            catch { }

        }

		//--------------------------------------------------------
		#region ﾌﾟﾘﾝﾀと日計表のｴﾘｱﾃｰﾌﾞﾙ
        //--------------------------------------------------------
		/// <summary>
        /// ﾌﾟﾘﾝﾀと日計表のｴﾘｱﾃｰﾌﾞﾙを生成する.
		/// </summary>
        private void MakeCtrlTbl()
		{
			// --- 処理中 ---
			// 注文ﾘｽﾄの初期化処理.
            pnlInProcessOrderBase.Init(barOrderCount.Width, this, m_opeScrnVal);
            // Puts the designer controls into index-addressable tables: 8 printer buttons, 5 paper
            // icons and labels, and 8 daily-counter digits. The layout methods loop over these by
            // index, so this must run first.
            btnPrinterTbl[0] = btnPrinter00;
            btnPrinterTbl[1] = btnPrinter01;
            btnPrinterTbl[2] = btnPrinter02;
            btnPrinterTbl[3] = btnPrinter03;
            btnPrinterTbl[4] = btnPrinter04;
            btnPrinterTbl[5] = btnPrinter05;
            btnPrinterTbl[6] = btnPrinter06;
            btnPrinterTbl[7] = btnPrinter07;

			picPrinterPaperTbl[0] = picPrinterPaper00;
			picPrinterPaperTbl[1] = picPrinterPaper01;
			picPrinterPaperTbl[2] = picPrinterPaper02;
			picPrinterPaperTbl[3] = picPrinterPaper03;
            picPrinterPaperTbl[4] = picPrinterPaper04;
            lblPrinterPaperTbl[0] = lblPrinterPaper00;
            lblPrinterPaperTbl[1] = lblPrinterPaper01;
            lblPrinterPaperTbl[2] = lblPrinterPaper02;
            lblPrinterPaperTbl[3] = lblPrinterPaper03;
            lblPrinterPaperTbl[4] = lblPrinterPaper04;
            // All five paper labels get a fixed width of 120. initCtrlPositionResult later copies
            // this width to the result-pane labels.
            for (int index = 0; index < 5; index++)
            {
                lblPrinterPaperTbl[index].Width = 120;
            }
			lblDailyCounterTbl[0] = lblDailyCounter00;
			lblDailyCounterTbl[1] = lblDailyCounter01;
			lblDailyCounterTbl[2] = lblDailyCounter02;
			lblDailyCounterTbl[3] = lblDailyCounter03;
            lblDailyCounterTbl[4] = lblDailyCounter04;
            lblDailyCounterTbl[5] = lblDailyCounter05;
            lblDailyCounterTbl[6] = lblDailyCounter06;
            lblDailyCounterTbl[7] = lblDailyCounter07;

			// --- 検索結果 ---
			// 注文ﾘｽﾄの初期化処理.
			pnlResultOrderBase.Top = pnlInProcessOrderBase.Top;
			// The result-pane order list takes the in-process panel's exact bounds, so switching
			// panes swaps content in the same place.
			pnlResultOrderBase.Left = pnlInProcessOrderBase.Left;
			pnlResultOrderBase.Width = pnlInProcessOrderBase.Width;
			pnlResultOrderBase.Height = pnlInProcessOrderBase.Height;
			// Init runs after the bounds are copied, so it sees the final size of the panel.
			pnlResultOrderBase.Init(barOrderCountR.Width, this, m_opeScrnVal);
            // The result pane has its own set of tables, mirroring the in-process ones one-to-one
            // by index.
            btnPrinterRTbl[0] = btnPrinterR00;
            btnPrinterRTbl[1] = btnPrinterR01;
            btnPrinterRTbl[2] = btnPrinterR02;
            btnPrinterRTbl[3] = btnPrinterR03;
            btnPrinterRTbl[4] = btnPrinterR04;
            btnPrinterRTbl[5] = btnPrinterR05;
            btnPrinterRTbl[6] = btnPrinterR06;
            btnPrinterRTbl[7] = btnPrinterR07;

            picPrinterPaperRTbl[0] = picPrinterPaperR00;
            picPrinterPaperRTbl[1] = picPrinterPaperR01;
            picPrinterPaperRTbl[2] = picPrinterPaperR02;
            picPrinterPaperRTbl[3] = picPrinterPaperR03;
            picPrinterPaperRTbl[4] = picPrinterPaperR04;
            lblPrinterPaperRTbl[0] = lblPrinterPaperR00;
            lblPrinterPaperRTbl[1] = lblPrinterPaperR01;
            lblPrinterPaperRTbl[2] = lblPrinterPaperR02;
            lblPrinterPaperRTbl[3] = lblPrinterPaperR03;
            lblPrinterPaperRTbl[4] = lblPrinterPaperR04;
            lblDailyCounterRTbl[0] = lblDailyCounterR00;
            lblDailyCounterRTbl[1] = lblDailyCounterR01;
            lblDailyCounterRTbl[2] = lblDailyCounterR02;
            lblDailyCounterRTbl[3] = lblDailyCounterR03;
            lblDailyCounterRTbl[4] = lblDailyCounterR04;
            lblDailyCounterRTbl[5] = lblDailyCounterR05;
            lblDailyCounterRTbl[6] = lblDailyCounterR06;
            lblDailyCounterRTbl[7] = lblDailyCounterR07;
		}
        //--------------------------------------------------------
		/// <summary>
		/// 処理中画面とｽﾀｰﾄ画面に各ｺﾝﾄﾛｰﾙ配置処理
		/// </summary>
		private void initCtrlPositionInProcess()
		{
            // Each button is sized to its bitmap before the bitmap is assigned, so the picture box
            // exactly fits the image.
            try
            {
                //スタートボタン
                picStartStop.Size = bitmap_BTN_START_ON.Size;
                picStartStop.Image = (Image)bitmap_BTN_START_ON;
                //上へ
                picUp.Size = bitmap_BTN_UP_N.Size;
                picUp.Image = (Image)bitmap_BTN_UP_N;
                //下へ
                picDown.Size = bitmap_BTN_DOWN_N.Size;
                picDown.Image = (Image)bitmap_BTN_DOWN_N;
                // オーダー情報ボタン
                picOrderInformation.Size = bitmap_BTN_info_N.Size;
                picOrderInformation.Image = (Image)bitmap_BTN_info_N;
                //プリンタ情報ボタン
                picPrinterInformation.Size = bitmap_BTN_info_N.Size;
                picPrinterInformation.Image = (Image)bitmap_BTN_info_N;
                //オーダースタート
                picOrderStartStop.Visible = false;
            }
            catch { }

			// 表示ラベルの座標、サイズ設定
			picInProcess.Controls.Add(this.lblInProcess);
			// The pane title labels are reparented into their picture boxes, so Top and Left of 6
			// are relative to those boxes.
			lblInProcess.Top = 6;
			lblInProcess.Left = 6;
			// 表示ラベルの座標、サイズ設定
			picResult.Controls.Add(this.lblResult);
			lblResult.Top = 6;
			lblResult.Left = 6;

			// The eight counter digits go into picDailyCounter right to left, 13 pixels apart. For
			// example, i = 0 lands at Left 93 and i = 7 at Left 2.
			for (int i = 0; i < 8; i++)
			{
				// ラベル（日計表表示部）の座標設定
				picDailyCounter.Controls.Add(lblDailyCounterTbl[i]);
				lblDailyCounterTbl[i].Top = 4;
                lblDailyCounterTbl[i].Left = 93 - (i * 13);
			}

			// Printer buttons start with no text and disabled.
			for (int j = 0; j < 8; j++)
			{
				btnPrinterTbl[j].Text = string.Empty;
				btnPrinterTbl[j].Enabled = false;
			}
			// 注文件数が変わった時,件数とスクロールバー表示
			lblNumberOfOrders.Text = "0";
			// Order count and free space start at zero values before any data arrives.
			lblFreeSpace.Text = "0.0GB";

			// Title texts come from the message table, so they follow the selected language.
			lblInProcess.Text = msg.getMessage((int)ResCommonID.COMMON_ID_3829);

			lblResult.Text = msg.getMessage((int)ResOpeID.OPE_ID_40655 );
			//20220411 不具合精査_3-22
			if (CCommonCtrlConfig.contConfig.Debug.ONE_PASS_TEST_DLG_SW != 0)
			{
				btnOnePassTest.Visible = true;
			}
            // The viewer dialog button is shown only when not in boot mode, the same condition
            // under which the sim order is counted in chekcReorderCount.
            if (!DisplaySoft.GetBootMode())
            {
                Btn_ViewerDlg.Visible = true;
            }

			//プリンターインジケーター
			picPrinterIndicator.Left = 20;
			// The printer area uses fixed pixel positions. initCtrlPositionResult copies these to
			// the R controls, so moving one here also moves the result pane.
			picPrinterIndicator.Top = 543;
			//プリンター情報
			pnlPrinterInfo.Left = 32;
			pnlPrinterInfo.Top = 530;
			pnlPrinterInfo.Width = 260;	//BT#39433
			pnlPrinterInfo.Height = 108;
			//プリンター情報ボタン
			picPrinterInformation.Left = 302;
			picPrinterInformation.Top = 546;
			//プリンターパネル
			pnlPrinter.Left = 352;
			pnlPrinter.Top = 537;
			//ペーパーインジケーター
			picMediaOut.Top = 55;
        }

		//--------------------------------------------------------
		private void initCtrlPositionResult()
		{
			// 表示ラベルの座標、サイズ設定
			picInProcessR.Controls.Add(this.lblInProcessR);
			// The result-pane title labels are reparented the same way as the in-process ones
			// before their positions are copied.
			picResultR.Controls.Add(this.lblResultR);
			// ラベル（日計表表示部）の座標、サイズ設定
			for (int i = 0; i < 8; i++)
			{
				// Result-pane counter digits are reparented here. Their positions are copied from
				// the in-process digits in the loop further down.
				picDailyCounterR.Controls.Add(lblDailyCounterRTbl[i]);
			}

			// --- 検索画面の配置 ---
			// 注文情報ボタン
			picOrderInformationR.Top = picOrderInformation.Top;
			// The result pane reuses the in-process button slots: reorder takes the place of
			// start/pause, and delete takes the place of delete.
			picOrderInformationR.Left = picOrderInformation.Left;
			// ﾘｵｰﾀﾞﾎﾞﾀﾝ
			picReorderR.Top = picStartPause.Top;
			picReorderR.Left = picStartPause.Left;
			// 削除ﾎﾞﾀﾝ
			picDeleteR.Top = picDelete.Top;
			picDeleteR.Left = picDelete.Left;

			// ピクチャーボックス（処理中オーダー部）の座標、サイズ設定
			picInProcessR.Top = picInProcess.Top;
			picInProcessR.Left = picInProcess.Left;
			// 表示ラベルの座標、サイズ設定
			lblInProcessR.Top = lblInProcess.Top;
			lblInProcessR.Left = lblInProcess.Left;
			lblInProcessR.Width = lblInProcess.Width;
			lblInProcessR.Height = lblInProcess.Height;
			picResultR.Top = picResult.Top;
			picResultR.Left = picResult.Left;
			lblResultR.Top = lblResult.Top;
			lblResultR.Left = lblResult.Left;
			lblResultR.Width = lblResult.Width;
			lblResultR.Height = lblResult.Height;

			//テキスト再設定
			lblInProcessR.Text = msg.getMessage((int)ResCommonID.COMMON_ID_3829);
			// Texts are set again on the R labels with the same message IDs as the in-process
			// titles.
			lblResultR.Text = msg.getMessage((int)ResOpeID.OPE_ID_40655);

			// 注文件数表示部
			lblNumberOfOrdersR.Top = lblNumberOfOrders.Top;
			lblNumberOfOrdersR.Left = lblNumberOfOrders.Left;
			lblNumberOfOrdersR.Width = lblNumberOfOrders.Width;
			lblNumberOfOrdersR.Height = lblNumberOfOrders.Height;

            // The loop length comes from the R paper table, which has 5 entries, matching the
            // in-process paper table.
            for (int i = 0; i < picPrinterPaperRTbl.Length; i++)
            {
                picPrinterPaperRTbl[i].Top = picPrinterPaperTbl[i].Top;
                lblPrinterPaperRTbl[i].Top = lblPrinterPaperTbl[i].Top;
                
				picPrinterPaperRTbl[i].Left = picPrinterPaperTbl[i].Left;
                lblPrinterPaperRTbl[i].Left = lblPrinterPaperTbl[i].Left;

                lblPrinterPaperRTbl[i].Width = lblPrinterPaperTbl[i].Width;
                lblPrinterPaperRTbl[i].Height = lblPrinterPaperTbl[i].Height;
            }

            // Printer buttons and counter digits are mirrored for all 8 slots, so a reparented
            // counter digit lands at the same offset as its in-process twin.
            for (int i = 0; i < 8; i++)
            {
                btnPrinterRTbl[i].Top = btnPrinterTbl[i].Top;
                lblDailyCounterRTbl[i].Top = lblDailyCounterTbl[i].Top;

                btnPrinterRTbl[i].Left = btnPrinterTbl[i].Left;
                lblDailyCounterRTbl[i].Left = lblDailyCounterTbl[i].Left;

                // Size is a struct, so it is copied, changed and written back as a whole.
                System.Drawing.Size size = lblDailyCounterRTbl[i].Size;
                size.Width = lblDailyCounterTbl[i].Size.Width;
                size.Height = lblDailyCounterTbl[i].Size.Height;
                lblDailyCounterRTbl[i].Size = size;
            }
			// 機能ﾎﾞﾀﾝ
			picFunctionR.Top = picFunction.Top;
			picFunctionR.Left = picFunction.Left;

			// フリースペース表示部
			lblFreeSpaceR.Top = lblFreeSpace.Top;
			lblFreeSpaceR.Left = lblFreeSpace.Left;
			lblFreeSpaceR.Width = lblFreeSpace.Width;
			lblFreeSpaceR.Height = lblFreeSpace.Height;

            //スタートボタン
            try
            {
                picStartStopR.Size = bitmap_BTN_START_ON.Size;
                picStartStopR.Image = (Image)bitmap_BTN_START_ON;
                //オーダー情報ボタン
                picOrderInformationR.Size = bitmap_BTN_info_N.Size;
                picOrderInformationR.Image = (Image)bitmap_BTN_info_N;
                //プリンター情報ボタン
                picPrinterInformationR.Size = bitmap_BTN_info_N.Size;
                picPrinterInformationR.Image = (Image)bitmap_BTN_info_N;
            }
            catch { }

			// マシン名称
			lblCustomMachineNameR.Top = lblCustomMachineName.Top;
			lblMachineNameR.Top = lblMachineName.Top;
            // The printer state label is placed through RunningMode.msf, and the result copy then
            // takes the same values.
            lblPrinterState.Top = RunningMode.msf(53);
            lblPrinterState.Left = RunningMode.msf(3);
            lblPrinterStateR.Top = lblPrinterState.Top;
            lblPrinterStateR.Left = lblPrinterState.Left;


            lblCustomMachineNameR.Left = lblCustomMachineName.Left;
			lblMachineNameR.Left = lblMachineName.Left;

			// The result scroll bar starts disabled until UpdateResultScreen sees more than 10
			// orders.
			this.barOrderCountR.Maximum = 0;
			this.barOrderCountR.Enabled = false;

            // Result-pane printer buttons start blank and disabled, like the in-process ones.
            for (int j = 0; j < 8; j++)
            {
                btnPrinterRTbl[j].Text = string.Empty;
                btnPrinterRTbl[j].Enabled = false;
            }

            //プリンターインジケーター
            picPrinterIndicatorR.Width = picPrinterIndicator.Width;
            picPrinterIndicatorR.Height = picPrinterIndicator.Height;
            picPrinterIndicatorR.Top = picPrinterIndicator.Top;
            picPrinterIndicatorR.Left = picPrinterIndicator.Left;

            //プリンター情報
            pnlPrinterInfoR.Top = pnlPrinterInfo.Top;
            pnlPrinterInfoR.Left = pnlPrinterInfo.Left;
            pnlPrinterInfoR.Width = pnlPrinterInfo.Width;
            pnlPrinterInfoR.Height = pnlPrinterInfo.Height;
            //プリンターパネル
            pnlPrinterR.Top = pnlPrinter.Top;
            pnlPrinterR.Left = pnlPrinter.Left;
            pnlPrinterR.Width = pnlPrinter.Width;
            pnlPrinterR.Height = pnlPrinter.Height;


            //プリンター情報ボタン
            picPrinterInformationR.Left = picPrinterInformation.Left;
            picPrinterInformationR.Top = picPrinterInformation.Top;
        }
        //--------------------------------------------------------
        private bool isPlayBtnAvalable(int tagCount)
        {
            // Returns false as soon as any displayed reserve order is in one of the listed states.
            // For example, one displayed order in ORDER_PROCESSING blocks Play for the selected
            // reserve order. Orders with dispFlag off are ignored.
            bool retVal = true;
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                if (m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag) //表示中
                {
                    eNKRSVOrderStatus reserve_State = (eNKRSVOrderStatus)m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.State;
                    switch (reserve_State)
                    {
                        case eNKRSVOrderStatus.WAITING_MEDIA_IN: 
                        case eNKRSVOrderStatus.MEDIA_IN: 
                        case eNKRSVOrderStatus.ORDER_PROCESSING: 
                        case eNKRSVOrderStatus.HOLD_ON_CANCEL_IN_PROGRESS: 
                        case eNKRSVOrderStatus.HOLD_ON_SAVE_DONE: 
                        case eNKRSVOrderStatus.CONFIRM_CANCEL_END:
                            retVal = false;
                            break;
                        default:
                            break;
                    }
                    // Stops at the first blocking order, since later orders cannot change a false
                    // result.
                    if (!retVal)
                        break;
                }
            }
            return retVal;
        }
        //--------------------------------------------------------
        private void ChangePicDeleteImage_BTN_DELETE_N()
        {
            try
            {
                // Re-enables delete for a reserve order. Enabled is set outside the try, so it
                // takes effect even if the image lookup throws.
                picDelete.Image = Properties.Resources.BTN_DELETE_N;
            }
            catch { }
            picDelete.Enabled = true;
        }
        //--------------------------------------------------------
        //[TIPS] 操作画面（プロセス画面）の表示更新
        private void UpdateIProcessScreen(int tagCount)
        {
            //件数更新
            lblNumberOfOrders.Text = (m_opeScrnVal.opeScrnData.orderInProcess.Count).ToString();
            // Same scroll rule as the result pane: rows beyond the first ten. Here the bar is not
            // disabled when the count is 10 or fewer.
            if (m_opeScrnVal.opeScrnData.orderInProcess.Count > 10)
                barOrderCount.Maximum = m_opeScrnVal.opeScrnData.orderInProcess.Count - 10;
            else
                barOrderCount.Maximum = 0;
            

            // 予約オーダが選択されているか
            bool isReserveOrder = false;
            int  reserveProcessIndex=0;

            //選択されるオーダーが予約オーダーの場合は、ボタンを変更
            for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                // Only the first displayed reserve order that is selected drives the buttons.
                // Later selected reserve orders are not looked at.
                if (m_opeScrnVal.opeScrnData.orderInProcess[i].RESERVE.dispFlag
                    && m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag > 0)
                {
                    isReserveOrder = true;
                    reserveProcessIndex = i;
                    break;
                }
            }

            if (isReserveOrder)
            {
                // Every pass through the reserve branch writes an INFO line to the in-memory
                // operation log.
                CCommonLog.opeLog.LogToMemory(eLog_Level.INFO, "[ProOperation        ]pnlInProcessOrderTbl_Paint() : IsReserveOrderSelect == true");
                try
                {
                    //BT#29808/#31170 修正強化でlblStatusがわからなくなったので、Stateで判断する
                    picDelete.Image = Properties.Resources.BTN_DELETE_Gray;
                    // For a reserve order, all five buttons are greyed and disabled first. The two
                    // switches below then turn on only the ones the order's state allows.
                    picDelete.Enabled = false;
                    picStartPause.Image = Properties.Resources.BTN_Play_Pause_Gray;
                    picStartPause.Enabled = false;
                    picUp.Image = bitmap_BTN_UP_DISABLE;
                    picUp.Enabled = false;
                    picDown.Image = bitmap_BTN_DOWN_DISABLE;
                    picDown.Enabled = false;
                    picHighPriority.Enabled = false;
                    picHighPriority.Image = Properties.Resources.BTN_Interrrupt_Gray;


                    // The reserve order's state is read once and used by both switches.
                    eNKRSVOrderStatus reserve_State=(eNKRSVOrderStatus)m_opeScrnVal.opeScrnData.orderInProcess[reserveProcessIndex].RESERVE.State;

                    //[1]削除ボタンの表示
                    switch (reserve_State)
                    { 
                        // These states allow deletion. HOLD_ON_CANCEL_IN_PROGRESS,
                        // HOLD_ON_SAVE_DONE and every other state leave delete disabled.
                        case eNKRSVOrderStatus.TAGREAD_DONE:
                        case eNKRSVOrderStatus.TAGREAD_RETRY:
                        case eNKRSVOrderStatus.CONFIRM_SETTING:
                        case eNKRSVOrderStatus.ORDER_CANCEL:
                        case eNKRSVOrderStatus.CONFIRM_CANCEL:
                        case eNKRSVOrderStatus.CONFIRM_CANCEL_END:
                        case eNKRSVOrderStatus.HOLD_ON_SAVE_IN_PROGRESS:
                        case eNKRSVOrderStatus.HOLD_ON_SAVED:
                            ChangePicDeleteImage_BTN_DELETE_N();
                            break;
                        case eNKRSVOrderStatus.HOLD_ON_CANCEL_IN_PROGRESS:
                            break;
                        case eNKRSVOrderStatus.HOLD_ON_SAVE_DONE:
                            break;
                        default:
                            break;
                    }
                    //[2]キーの表示
                    switch (reserve_State)
                    {
                        // Running, paused or changing-setting orders show the Pause image,
                        // enabled.
                        case eNKRSVOrderStatus.ORDER_START:
                        case eNKRSVOrderStatus.ORDER_PAUSE:
                        case eNKRSVOrderStatus.CHANGE_SETTING:
                            picStartPause.Image = Properties.Resources.BTN_Pause_N;
                            picStartPause.Enabled = true;
                            break;
                        case eNKRSVOrderStatus.CONFIRM_SETTING:
                            // CONFIRM_SETTING offers Play only when no other displayed reserve
                            // order is in a busy state. Otherwise start/pause stays grey.
                            if (isPlayBtnAvalable(tagCount))
                            {
                                picStartPause.Image = Properties.Resources.BTN_Play_N;
                                picStartPause.Enabled = true;
                            }
                            break;
                        case eNKRSVOrderStatus.HOLD_ON_CANCEL_IN_PROGRESS:
                        case eNKRSVOrderStatus.HOLD_ON_SAVE_DONE:
                            // In the two hold-on states, Pause is offered only while the order is
                            // waiting for film insertion.
                            if (m_opeScrnVal.opeScrnData.orderInProcess[reserveProcessIndex].RESERVE.bWaitingFilmInsert)
                            {
                                picStartPause.Image = Properties.Resources.BTN_Pause_N;
                                picStartPause.Enabled = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch { }
            }
            else //通常のオーダー選択時
            {
                // For ordinary orders this starts enabled. The duplex and EZSM check at the end
                // may disable it again.
                picStartPause.Enabled = true;
                //UP DOWN ボタンの表示
                int countOrderSelect = 0;
                bool isHighPriority = false; //アイテム単位の選択による割り込み、アイテム受付で高優先のアイテムのある割り込み用
                bool isHighPriorityDisable = false;
                bool isDuplexPrinting = false;   //BT#23820
                for (int i = 0; i < m_opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                {
                    if (m_opeScrnVal.opeScrnData.orderInProcess[i].SelectFlag > 0)
                    {
                        countOrderSelect++;
                        // Any selected order that is already prioritized blocks Up and Down.
                        if (m_opeScrnVal.opeScrnData.orderInProcess[i].eIsHghPrrtyEnbld == eIsHighPriorityEnabled.IsAlreadyPrioritized)
                            isHighPriority = true;
                        // When getOrderPriority returns 0, any selected NORMAL-priority order
                        // blocks Up and Down. Otherwise a NORMAL order blocks them only when
                        // HighPriorityReason is also set.
                        if (CCommonConfigXml.getOrderPriority() == 0)
						// For considering ' index item mode '
                        {
                            if (m_opeScrnVal.opeScrnData.orderInProcess[i].priority == eOpeScreenOrderPriority.NORMAL)
                            {
                                isHighPriority = true;
                            }
                        }
                        else
                        {
                            if (m_opeScrnVal.opeScrnData.orderInProcess[i].priority == eOpeScreenOrderPriority.NORMAL && 
                                m_opeScrnVal.opeScrnData.orderInProcess[i].HighPriorityReason == true)
                            {
                                isHighPriority = true;
                            }
                        }

                        // One selected order with the disable flag greys the interrupt button for
                        // the whole selection.
                        if (m_opeScrnVal.opeScrnData.orderInProcess[i].HighPriorityDisableFlg)
                        {
                            isHighPriorityDisable = true;
                        }
                        // An order with duplex display entries always disables interrupt. It also
                        // disables start/pause unless its status is PROCESSED_ORDER or
                        // PROCESSED_MEDIAOUT.
                        if (m_opeScrnVal.opeScrnData.orderInProcess[i].DuplexPrintingDispInfo.Count > 0)  //BT#23820
                        {
                            if ((m_opeScrnVal.opeScrnData.orderInProcess[i].status_Proc != eOpeScreenOrderStatus.PROCESSED_ORDER )
                                && (m_opeScrnVal.opeScrnData.orderInProcess[i].status_Proc != eOpeScreenOrderStatus.PROCESSED_MEDIAOUT ) )
                            {
                                isDuplexPrinting = true;
                            }
                            isHighPriorityDisable = true;
                        }
                    }
                }

    			try
    			{
                    // Up and Down move a single order, so they need exactly one selection with no
                    // priority block. Zero selections also leave them enabled.
                    if (countOrderSelect > 1 || isHighPriority)
                    {
                        picUp.Image = bitmap_BTN_UP_DISABLE;
                        picDown.Image = bitmap_BTN_DOWN_DISABLE;
                        picUp.Enabled = false;
                        picDown.Enabled = false;
                    }
                    else
                    {
                        picUp.Image = bitmap_BTN_UP_N;
                        picDown.Image = bitmap_BTN_DOWN_N;
                        picUp.Enabled = true;
                        picDown.Enabled = true;
                    }

                    // EZSM mode disables interrupt no matter what is selected.
                    if (isHighPriorityDisable || RunningMode.IsEZSMMode())
                    {
                        picHighPriority.Image = Properties.Resources.BTN_Interrrupt_Gray;
                        picHighPriority.Enabled = false;
                    }
                    else
                    {
                        picHighPriority.Image = Properties.Resources.BTN_20061129_up;
                        picHighPriority.Enabled = true;
                    }

                    //Strat Pause 指定　
                    if (isDuplexPrinting || RunningMode.IsEZSMMode())
                    {
                        // Start/pause is greyed for an unfinished duplex order or in EZSM mode.
                        // Otherwise it shows the combined play/pause image.
                        picStartPause.Image = Properties.Resources.BTN_Play_Pause_Gray;
                        picStartPause.Enabled = false;
                    }
                    else
                    {
                        picStartPause.Image = Properties.Resources.BTN_Play_Pause_N;
                        picStartPause.Enabled = true;
                    }
    			}
    			catch { }
            }
        }

		//-------------------------------------------------------
		public void SendChangeJudgeModeMessage(string strOrderID,eAcquireItemJudgeMode nJudgeMode)
		{
			// Wraps the order ID and judge mode in an event and puts it on the shared queue
			// buffer. It returns without waiting for the event to be handled.
			EventMessageChangeJudgeMode Msg = 	new EventMessageChangeJudgeMode(strOrderID, nJudgeMode	);
			m_QueueBuffer.EnqueueEvent( Msg , true);
		}

		#endregion
	}
	#endregion
} // End of namespace
