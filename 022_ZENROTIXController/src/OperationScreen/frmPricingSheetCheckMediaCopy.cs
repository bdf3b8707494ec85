/*
 * Shows a dialog that confirms pricing-sheet printing for a media copy. The caller passes the
 * queue, the order ID, the copy count and the starting sheet count through SetData before showing
 * the dialog, and the operator then executes or cancels. Each button stops the timer, sets
 * DialogResult and enqueues a close event carrying the order ID and an exec or cancel flag. On
 * cancel, a simulator-matched order skips the event. Load sets fonts and captions, and Shown plus
 * the timer keep raising the window to the front.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
	public partial class frmPricingSheetCheckMediaCopy : Form
	{
		public ManageQueueBuffer m_QueueBuffer;

		string m_OrderID;

		public frmPricingSheetCheckMediaCopy()
		{
			InitializeComponent();
			CCommonLog.opeLog.LogToMemory(EVENT_LOG_LEVEL.Ope,
            "[PricingSheetCheck   ]価格シート打ち出し確認(メディア)ダイアログ　コンストラクタ");
		}

		/// <summary>
		/// Must run before the form loads, because Load compares m_OrderID. PricingSheetNum must
		/// lie within the control's 1 to 99 range, or assigning Value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public bool SetData(ManageQueueBuffer QueueBuffer, string OrderID, uint CopyNum, uint PricingSheetNum)
		{
			m_QueueBuffer = QueueBuffer;
			m_OrderID = OrderID;
			labelCopyNum.Text = CopyNum.ToString();
			numericUpDownPricingSheetNum.Value = PricingSheetNum;
			return true;
		}

		public uint GetPricingSheetNum()
		{
			// The control's 1 to 99 range keeps this cast from overflowing.
			return (uint)numericUpDownPricingSheetNum.Value;
		}

		private void buttonExecute_Click(object sender, EventArgs e)
		{
			CCommonLog.opeLog.LogToMemory(EVENT_LOG_LEVEL.Ope,
				"[PricingSheetCheck   ]価格シート打ち出し確認(メディア)操作 : 実行ボタン押下");
			// Stops the periodic raise before the dialog closes.
			timer1.Enabled = false;
			DialogResult = DialogResult.OK;

			EventMessageCloseDispMCopy evmsg = new EventMessageCloseDispMCopy();
			evmsg.MessageID = EvtMsg.MEDIACOPY_CHK_OK;
			evmsg.Order_ID = m_OrderID;
			evmsg.execOrCancel = eExecCancel.EXEC;
			// PrintRept carries the operator's chosen sheet count; the cancel path leaves it
			// unset.
			evmsg.PrintRept = GetPricingSheetNum();
			m_QueueBuffer.EnqueueEvent(evmsg);
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			CCommonLog.opeLog.LogToMemory(EVENT_LOG_LEVEL.Ope,
				"[PricingSheetCheck   ]価格シート打ち出し確認(メディア)操作 : 実行ボタン押下");
			timer1.Enabled = false;
			DialogResult = DialogResult.Cancel;

			//コントローラエミュレータ立ち上げではない　かつ　操作中確認のオーダーIDとシミュレーターボタンのオーダーIDが同じ
			if (!DisplaySoft.GetBootMode() && ViewerCommon.SimOrderID == m_OrderID)
			{
				// When not in emulator boot mode and the order matches the simulator's, the dialog
				// closes without queuing any event.
				this.Close();
				return;
			}

			EventMessageCloseDispMCopy evmsg = new EventMessageCloseDispMCopy();
			evmsg.MessageID = EvtMsg.MEDIACOPY_CHK_OK;
			evmsg.Order_ID = m_OrderID;
			evmsg.execOrCancel = eExecCancel.CANCEL;
			m_QueueBuffer.EnqueueEvent(evmsg);
			this.Close();
		}

		private void frmPricingSheetCheckMediaCopy_Load(object sender, EventArgs e)
		{
			string FontPath;
			FontPath = CMessageMan.getMessage(OPSC_MessageID.PRICINGM_FONT);
			this.Font = new Font(FontPath, this.Font.Size);
			/////////メッセージ追加、フォント設定/////////////////////////////
			groupBoxMediaCopySetting.Font = this.Font;
			groupBoxCopyCounts.Font = this.Font;
			labelCopyNum.Font = this.Font;
			labelCounts.Font = this.Font;
			numericUpDownPricingSheetNum.Font = this.Font;
			buttonExecute.Font = this.Font;
			buttonCancel.Font = this.Font;


			this.Text = CMessageMan.getMessage(OPSC_MessageID.PRICINGM_TITLE);
			groupBoxMediaCopySetting.Text = CMessageMan.getMessage(OPSC_MessageID.PRICINGM_MEDIACOPYSET);
			groupBoxCopyCounts.Text = CMessageMan.getMessage(OPSC_MessageID.PRICING_COPYNUM);
			labelCounts.Text = CMessageMan.getMessage(OPSC_MessageID.PRICING_SHEET_COUNT);
			buttonExecute.Text = CMessageMan.getMessage(OPSC_MessageID.BUTTON_PRINT_EXE);
			buttonCancel.Text = CMessageMan.getMessage(OPSC_MessageID.BUTTON_PRINT_ABORT);
			/////////メッセージ追加/////////////////////////////

			//コントローラエミュレータ立ち上げではない　かつ　操作中確認のオーダーIDとシミュレーターボタンのオーダーIDが同じ
			if (!DisplaySoft.GetBootMode() && ViewerCommon.SimOrderID == m_OrderID)
			{
				// Uses the same condition as the cancel shortcut, so such an order can only be
				// cancelled from this dialog.
				buttonExecute.Enabled = false;
			}

			//優先
			this.BringToFront();
		}

		private void frmPricingSheetCheckMediaCopy_Shown(object sender, EventArgs e)
		{
			//優先
			this.TopMost = true;
			// Setting and then clearing TopMost raises the window once without keeping it above
			// other windows.
			this.TopMost = false;
			// Starts repeating the raise every 30 seconds, the interval set in the designer.
			timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			//優先
			this.TopMost = true;
			// Repeats the one-time raise on each tick until a button stops the timer.
			this.TopMost = false;
		}
	}
}
