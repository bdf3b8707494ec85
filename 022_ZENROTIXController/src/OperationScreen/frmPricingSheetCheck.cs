/*
 * Shows a confirmation dialog for printing pricing sheets for one order, and reports the
 * operator's choice by putting an EventMessageCloseDisp on a ManageQueueBuffer. The caller builds
 * the form with the shared screen state, then calls SetData before showing it. SetData stores the
 * queue, order ID and output type, fills the count labels, and preselects a price radio button and
 * a sheet count. Execute sends EXEC with the selected price setting and sheet count; Cancel sends
 * CANCEL, or just closes for the simulation order outside boot mode. Shown and a 30-second timer
 * briefly set TopMost to lift the window, and VisibleChanged copies its visibility into the shared
 * screen data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.OperationScreen
{
	public class frmPricingSheetCheck : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by SetData; both button handlers enqueue their reply here, so SetData must run
		/// before either button is pressed.
		/// </summary>
		public ManageQueueBuffer m_QueueBuffer;
		/// <summary>
		/// Copied into every reply and compared with ViewerCommon.SimOrderID in Load and Cancel, so
		/// it must be set before the form loads.
		/// </summary>
		private string m_OrderID;
		/// <summary>
		/// Stays 0 until SetData runs; it is passed into the reply unchanged.
		/// </summary>
		private UInt32 m_outPutType = 0;
		#region 表示部品
		private System.Windows.Forms.Button buttonExecute;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBoxOrderStatus;
		private System.Windows.Forms.GroupBox groupBoxPriceSelection;
		private System.Windows.Forms.GroupBox groupBoxPricingSheetSetting;
		private System.Windows.Forms.GroupBox groupBoxMediaOutput;
		private System.Windows.Forms.GroupBox groupBoxIndexPrintOutput;
		private System.Windows.Forms.GroupBox groupBoxPrintCounts;
		private System.Windows.Forms.RadioButton radioButtonREP2;
		private System.Windows.Forms.RadioButton radioButtonC2;
		private System.Windows.Forms.RadioButton radioButtonB2;
		private System.Windows.Forms.RadioButton radioButtonA2;
		private System.Windows.Forms.RadioButton radioButtonREP1;
		private System.Windows.Forms.RadioButton radioButtonC1;
		private System.Windows.Forms.RadioButton radioButtonB1;
		private System.Windows.Forms.RadioButton radioButtonA1;
		private System.Windows.Forms.Label labelOrderNo;
		private System.Windows.Forms.Label labelOrderNumber;
		private System.Windows.Forms.Label labelMediaOutNum;
		private System.Windows.Forms.Label labelIndexPrintNum;
		private System.Windows.Forms.Label labelPrintNumTotal;
		private System.Windows.Forms.Label labelPrintNumH;
		private System.Windows.Forms.Label labelH;
		private System.Windows.Forms.Label labelPrintNumP;
		private System.Windows.Forms.Label labelP;
		private System.Windows.Forms.Label labelC;
		private System.Windows.Forms.Label labelPrintNumC;
		private System.Windows.Forms.Label labelTotalPrintCounts;
		private System.Windows.Forms.Label labelCounts;
		private System.Windows.Forms.NumericUpDown numericUpDownPricingSheetNum;

		/// <summary>
		/// Shared screen state; the VisibleChanged handler writes the dialog's visibility flag into
		/// it.
		/// </summary>
		public OprationScreenValue m_opeScrnVal;
		/// <summary>
		/// Ticks every 30000 ms; it is started in Shown and stopped at the start of both button
		/// handlers.
		/// </summary>
		private Timer timer1;
		private System.ComponentModel.IContainer components;

		#endregion


		public frmPricingSheetCheck(OprationScreenValue _opeScrnVal)
		{
			m_opeScrnVal = _opeScrnVal;

			InitializeComponent();

			CCommonLog.opeLog.LogToMemory(3, "[PricingSheetCheck   ]価格シート打ち出し確認ダイアログ　コンストラクタ");

		}

		/// <summary>フォーム上のラジオボタンと整数値を整合する
		/// 
		/// </summary>
		/// <param name="bSet">true:Noに基づいてラジオボタンを設定、false:ラジオボタンの状態を整数値にして返却</param>
		/// <param name="No">フォーム上のラジオボタングループと一致するように並べた時の値</param>
		/// <returns>bSet==true:指定Noが正しいか、false:ラジオボタンが選択されているか</returns>
		private Boolean CheckRadioButton(Boolean bSet, ref UInt32 No)
		{
			Boolean bRet = false;
			System.Windows.Forms.RadioButton[] rb = {
								radioButtonA1,
								radioButtonA2,
								radioButtonB1,
								radioButtonB2,
								radioButtonC1,
								radioButtonC2,
								radioButtonREP1,
								radioButtonREP2};
			if (bSet) // 表示設定
			{
				// An index of 8 or more changes no button and returns false. Checking one button
				// unchecks the others because all eight share one group box.
				if (No < (UInt32)rb.Length)
				{
					rb[No].Checked = bRet = true;
				}
			}
			else // ラジオボタンチェック
			{
				// Returns the first checked index. If none is checked, No keeps the caller's value
				// and the result is false.
				for (UInt32 i = 0; i < rb.Length; i++)
				{
					if (rb[i].Checked)
					{
						No = i;
						bRet = true;
						break;
					}
				}
			}
			return bRet;
		}


		/// <summary>
		/// フォームの起動初期パラメータ
		/// </summary>
		/// <param name="OrderNo">表示するOrder番号</param>
		/// <param name="PrintNumTotal">表示するトータルのプリント枚数</param>
		/// <param name="PrintNumC">表示するCのプリント枚数</param>
		/// <param name="PrintNumP">表示するPのプリント枚数</param>
		/// <param name="PrintNumH">表示するHのプリント枚数</param>
		/// <param name="IndexPrintNum">表示するインデックス出力数</param>
		/// <param name="MediaOutNum">表示するメディア出力数</param>
		/// <param name="PricingSheetNum">デフォルトで表示する価格シートの設定枚数</param>
		/// <param name="outPutType">出力元格納（OutDeviceからなのか、それ以外からなのかを格納する）</param>
		/// <returns>正しく表示できたか</returns>
		public Boolean SetData(ManageQueueBuffer QueueBuffer,
							  string OrderID,
							  string OrderNo,
							  UInt32 PrintNumTotal,
							  UInt32 PrintNumC,
							  UInt32 PrintNumP,
							  UInt32 PrintNumH,
							  UInt32 IndexPrintNum,
							  UInt32 MediaOutNum,
							  UInt32 PricingSelect,
							  UInt32 PricingSheetNum,
							  UInt32 outPutType)
		{
			m_QueueBuffer = QueueBuffer;
			m_OrderID = OrderID;
			m_outPutType = outPutType;
			labelOrderNo.Text = OrderNo;
			labelPrintNumTotal.Text = PrintNumTotal.ToString();
			labelPrintNumC.Text = PrintNumC.ToString();
			labelPrintNumP.Text = PrintNumP.ToString();
			labelPrintNumH.Text = PrintNumH.ToString();
			labelIndexPrintNum.Text = IndexPrintNum.ToString();
			labelMediaOutNum.Text = MediaOutNum.ToString();
			// The result is not checked, so an index such as 8 leaves the radio buttons as they
			// were.
			this.CheckRadioButton(true, ref PricingSelect);
			// The control allows 1 to 99, so a value outside that range, such as 0, makes the
			// NumericUpDown throw ArgumentOutOfRangeException.
			numericUpDownPricingSheetNum.Value = PricingSheetNum;

			return true;
		}

		/// <summary>現在のGUIで選択されている料金体系をenumにして返却</summary>
		/// <returns>料金体系を整数値にしたもの</returns>
		public UInt32 GetPricingSelect()
		{
			// Starts at 0 so that, with no button checked, the result is 0, the same as A1.
			UInt32 PricingSelect = 0;
			this.CheckRadioButton(false, ref PricingSelect);

			return PricingSelect;
		}
		/// <summary>現在の設定中の価格シートの打ち出し枚数を取得</summary>
		/// <returns>打ち出し枚数</returns>
		public UInt32 GetPricingSheetNum()
		{
			// The decimal value fits in uint because the control limits it to 1 to 99.
			return (uint)numericUpDownPricingSheetNum.Value;
		}

		#region イベント関係


		private void buttonExecute_Click(object sender, System.EventArgs e)
		{
			CCommonLog.opeLog.LogToMemory(3, "[PricingSheetCheck   ]価格シート打ち出し確認操作 : 実行ボタン押下[" + labelOrderNo.Text + "]");
			// Stops the periodic bring-to-front before the dialog closes.
			timer1.Enabled = false;

			DialogResult = DialogResult.OK;
			// Server送信メッセージ作成
			EventMessageCloseDisp msgToServer = default(EventMessageCloseDisp);
			msgToServer.MessageID = EvtMsg.pricesheetchk_r;
			msgToServer.Order_ID = m_OrderID;
			msgToServer.outPutType = m_outPutType;
			msgToServer.execOrCancel=eExecCancel.EXEC;
			// Indexed by the radio position from CheckRadioButton; for example, C1 checked gives
			// index 4, which maps to PRC_C_TYPE1.
			ePriceSetting[] result = {
					ePriceSetting.PRC_A_TYPE1,//PRC_A_TYPE1
					ePriceSetting.PRC_A_TYPE2,//PRC_A_TYPE2
					ePriceSetting.PRC_B_TYPE1,//PRC_B_TYPE1
					ePriceSetting.PRC_B_TYPE2,//PRC_B_TYPE2
					ePriceSetting.PRC_C_TYPE1,//PRC_C_TYPE1
					ePriceSetting.PRC_C_TYPE2,//PRC_C_TYPE2
					ePriceSetting.PRC_REPTYPE1, //PRC_REPTYPE1
					ePriceSetting.PRC_REPTYPE2  //PRC_REPTYPE2
				};
			//ラジオボタンの結果をnORiMSBackで使用できる値に変換。
			msgToServer.priceSetting = result[GetPricingSelect()];
			// The sheet count chosen in the spin box, from 1 to 99.
			msgToServer.PrintRept = this.GetPricingSheetNum();
			// The reply is queued before Close, so the queue receives it even though the form is
			// being dismissed.
			m_QueueBuffer.EnqueueEvent(msgToServer);
			
			this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			CCommonLog.opeLog.LogToMemory(3, "[PricingSheetCheck   ]価格シート打ち出し確認操作 : 中止ボタン押下[" + labelOrderNo.Text + "]");
			// Stops the timer, as Execute does.
			timer1.Enabled = false;
			DialogResult = DialogResult.Cancel;

			//デバッグ起動のときだけはオペレーションシミュレーション時は表示されないので特別。
			if (!DisplaySoft.GetBootMode() && ViewerCommon.SimOrderID == m_OrderID)
			{
				// In this case the dialog closes without queuing any reply.
				Close();
				return;
			}

			// Server送信メッセージ作成
			EventMessageCloseDisp msgToServer = default(EventMessageCloseDisp);
			// Same reply as Execute but marked CANCEL; priceSetting and PrintRept keep their
			// default(EventMessageCloseDisp) values.
			msgToServer.MessageID = EvtMsg.pricesheetchk_r;
			msgToServer.Order_ID = m_OrderID;
			msgToServer.outPutType = m_outPutType;
			msgToServer.execOrCancel = eExecCancel.CANCEL;
			m_QueueBuffer.EnqueueEvent(msgToServer);

			Close();

		}


		private void frmPricingSheetCheck_Load(object sender, System.EventArgs e)
		{
			// データベースを参照し表示言語を決定する
			string language = CMessageMan.getMessage(3000);
			// Message 3000 supplies only the font family name; the designer's point size is kept.
			// Each control below is then given this font.
			this.Font = new Font(language, this.Font.Size);
			groupBoxOrderStatus.Font = this.Font;
			groupBoxIndexPrintOutput.Font = this.Font;
			groupBoxMediaOutput.Font = this.Font;
			groupBoxPriceSelection.Font = this.Font;
			groupBoxPricingSheetSetting.Font = this.Font;	
			labelOrderNumber.Font = this.Font;
			labelOrderNo.Font = this.Font;
			labelTotalPrintCounts.Font = this.Font;
			labelPrintNumTotal.Font = this.Font;
			labelC.Font = this.Font;
			labelP.Font = this.Font;
			labelH.Font = this.Font;
			labelPrintNumC.Font = this.Font;
			labelPrintNumP.Font = this.Font;
			labelPrintNumH.Font = this.Font;
			labelIndexPrintNum.Font = this.Font;
			labelMediaOutNum.Font = this.Font;
			labelCounts.Font = this.Font;
			radioButtonA1.Font = this.Font;
			radioButtonB1.Font = this.Font;
			radioButtonC1.Font = this.Font;
			radioButtonREP1.Font = this.Font;
			radioButtonA2.Font = this.Font;
			radioButtonB2.Font = this.Font;
			radioButtonC2.Font = this.Font;
			radioButtonREP2.Font = this.Font;
			numericUpDownPricingSheetNum.Font = this.Font;
			buttonExecute.Font = this.Font;
			buttonCancel.Font = this.Font;
		
			#region メッセージ取得
			// Replaces the designer's placeholder captions with texts looked up by message number.
			this.Text = CMessageMan.getMessage(41483);
			groupBoxOrderStatus.Text = CMessageMan.getMessage(6672);
			groupBoxPrintCounts.Text = CMessageMan.getMessage(3084);
			groupBoxIndexPrintOutput.Text = CMessageMan.getMessage(6703);
			groupBoxMediaOutput.Text = CMessageMan.getMessage(6704);
			groupBoxPriceSelection.Text = CMessageMan.getMessage(2059);
			groupBoxPricingSheetSetting.Text = CMessageMan.getMessage(41484);
			labelOrderNumber.Text = CMessageMan.getMessage(3081);
			labelTotalPrintCounts.Text = CMessageMan.getMessage(6674);
			labelC.Text = CMessageMan.getMessage(2243);
			labelP.Text = CMessageMan.getMessage(2244);
			labelH.Text = CMessageMan.getMessage(2245);
			labelCounts.Text = CMessageMan.getMessage(3090);
			radioButtonA1.Text = CMessageMan.getMessage(2682);
			radioButtonA2.Text = CMessageMan.getMessage(2683);
			radioButtonB1.Text = CMessageMan.getMessage(2684);
			radioButtonB2.Text = CMessageMan.getMessage(2685);
			radioButtonC1.Text = CMessageMan.getMessage(2686);
			radioButtonC2.Text = CMessageMan.getMessage(2687);
			radioButtonREP1.Text = CMessageMan.getMessage(6716);
			radioButtonREP2.Text = CMessageMan.getMessage(6717);
			buttonExecute.Text = CMessageMan.getMessage(9095);
			buttonCancel.Text = CMessageMan.getMessage(9161);
			#endregion メッセージ取得

			// ORCAニーズ取込み：PRP-Dを起動後、X-EventDisplay上の「技術者モード」を実施後、
			//                   価格シート打出し操作で「実行」ボタンをタッチすると、
			//                   全プロセスがタイムアウトにより強制終了する。
			// バグNo  ：     ST200905_0491
			if (!DisplaySoft.GetBootMode() && ViewerCommon.SimOrderID == m_OrderID)
			{
				// Uses the same condition as the Cancel bypass, so the simulation order can only
				// be cancelled, and then without a reply.
				buttonExecute.Enabled = false;
			}
			
			this.BringToFront();
		}

		//フォームロード終了後、ウィンドウの最前面に表示される。
		private void frmPricingSheetCheck_Shown(object sender, System.EventArgs e)
		{
			// Setting TopMost and clearing it again brings the window to the front without leaving
			// it topmost, even though the designer starts it as TopMost.
			this.TopMost = true;
			this.TopMost = false;

			// The timer starts only once the form is shown, so the repeated raise never runs
			// before the first display.
			timer1.Enabled = true;
		}
		#endregion



		#region Windowsフォーム デザイナで生成されたコード 
		/// <summary>
		/// Disposing components also releases timer1, which was created inside that container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Repeats the TopMost toggle every 30 seconds so other windows that open over the dialog
		/// do not hide it for long.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Y-Scopeなどが重なったときも最前面に持ってくる。
			this.TopMost = true;
			this.TopMost = false;
		}

		private void frmPricingSheetCheck_VisibleChanged(object sender, EventArgs e)
		{
			// Runs on every show and hide, so the shared flag follows the dialog's actual
			// visibility.
			m_opeScrnVal.opeScrnData.m_bIsPriceSheetCheckVisible = this.Visible;
		}
		#region Windows フォーム デザイナーで生成されたコード
		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPricingSheetCheck));
            this.buttonExecute = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxOrderStatus = new System.Windows.Forms.GroupBox();
            this.labelOrderNo = new System.Windows.Forms.Label();
            this.labelOrderNumber = new System.Windows.Forms.Label();
            this.groupBoxMediaOutput = new System.Windows.Forms.GroupBox();
            this.labelMediaOutNum = new System.Windows.Forms.Label();
            this.groupBoxIndexPrintOutput = new System.Windows.Forms.GroupBox();
            this.labelIndexPrintNum = new System.Windows.Forms.Label();
            this.groupBoxPrintCounts = new System.Windows.Forms.GroupBox();
            this.labelPrintNumTotal = new System.Windows.Forms.Label();
            this.labelPrintNumH = new System.Windows.Forms.Label();
            this.labelH = new System.Windows.Forms.Label();
            this.labelPrintNumP = new System.Windows.Forms.Label();
            this.labelP = new System.Windows.Forms.Label();
            this.labelC = new System.Windows.Forms.Label();
            this.labelPrintNumC = new System.Windows.Forms.Label();
            this.labelTotalPrintCounts = new System.Windows.Forms.Label();
            this.groupBoxPriceSelection = new System.Windows.Forms.GroupBox();
            this.groupBoxPricingSheetSetting = new System.Windows.Forms.GroupBox();
            this.radioButtonREP2 = new System.Windows.Forms.RadioButton();
            this.radioButtonC2 = new System.Windows.Forms.RadioButton();
            this.radioButtonB2 = new System.Windows.Forms.RadioButton();
            this.radioButtonA2 = new System.Windows.Forms.RadioButton();
            this.radioButtonREP1 = new System.Windows.Forms.RadioButton();
            this.radioButtonC1 = new System.Windows.Forms.RadioButton();
            this.radioButtonB1 = new System.Windows.Forms.RadioButton();
            this.radioButtonA1 = new System.Windows.Forms.RadioButton();
            this.labelCounts = new System.Windows.Forms.Label();
            this.numericUpDownPricingSheetNum = new System.Windows.Forms.NumericUpDown();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBoxOrderStatus.SuspendLayout();
            this.groupBoxMediaOutput.SuspendLayout();
            this.groupBoxIndexPrintOutput.SuspendLayout();
            this.groupBoxPrintCounts.SuspendLayout();
            this.groupBoxPriceSelection.SuspendLayout();
            this.groupBoxPricingSheetSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPricingSheetNum)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonExecute
            // 
            this.buttonExecute.Location = new System.Drawing.Point(427, 352);
            this.buttonExecute.Name = "buttonExecute";
            this.buttonExecute.Size = new System.Drawing.Size(102, 28);
            this.buttonExecute.TabIndex = 0;
            this.buttonExecute.Text = "*実行";
            this.buttonExecute.UseVisualStyleBackColor = true;
            this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(427, 386);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(102, 28);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "*中止";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxOrderStatus
            // 
            this.groupBoxOrderStatus.Controls.Add(this.labelOrderNo);
            this.groupBoxOrderStatus.Controls.Add(this.labelOrderNumber);
            this.groupBoxOrderStatus.Controls.Add(this.groupBoxMediaOutput);
            this.groupBoxOrderStatus.Controls.Add(this.groupBoxIndexPrintOutput);
            this.groupBoxOrderStatus.Controls.Add(this.groupBoxPrintCounts);
            this.groupBoxOrderStatus.Location = new System.Drawing.Point(12, 12);
            this.groupBoxOrderStatus.Name = "groupBoxOrderStatus";
            this.groupBoxOrderStatus.Size = new System.Drawing.Size(470, 248);
            this.groupBoxOrderStatus.TabIndex = 2;
            this.groupBoxOrderStatus.TabStop = false;
            this.groupBoxOrderStatus.Text = "*オーダー情報";
            // 
            // labelOrderNo
            // 
            this.labelOrderNo.AutoSize = true;
            this.labelOrderNo.Location = new System.Drawing.Point(51, 45);
            this.labelOrderNo.Name = "labelOrderNo";
            this.labelOrderNo.Size = new System.Drawing.Size(80, 16);
            this.labelOrderNo.TabIndex = 4;
            this.labelOrderNo.Text = "*12345678";
            // 
            // labelOrderNumber
            // 
            this.labelOrderNumber.AutoSize = true;
            this.labelOrderNumber.Location = new System.Drawing.Point(22, 25);
            this.labelOrderNumber.Name = "labelOrderNumber";
            this.labelOrderNumber.Size = new System.Drawing.Size(118, 16);
            this.labelOrderNumber.TabIndex = 3;
            this.labelOrderNumber.Text = "*オーダーナンバー";
            // 
            // groupBoxMediaOutput
            // 
            this.groupBoxMediaOutput.Controls.Add(this.labelMediaOutNum);
            this.groupBoxMediaOutput.Location = new System.Drawing.Point(252, 161);
            this.groupBoxMediaOutput.Name = "groupBoxMediaOutput";
            this.groupBoxMediaOutput.Size = new System.Drawing.Size(196, 68);
            this.groupBoxMediaOutput.TabIndex = 2;
            this.groupBoxMediaOutput.TabStop = false;
            this.groupBoxMediaOutput.Text = "*メディア出力数";
            // 
            // labelMediaOutNum
            // 
            this.labelMediaOutNum.AutoSize = true;
            this.labelMediaOutNum.Location = new System.Drawing.Point(29, 30);
            this.labelMediaOutNum.Name = "labelMediaOutNum";
            this.labelMediaOutNum.Size = new System.Drawing.Size(48, 16);
            this.labelMediaOutNum.TabIndex = 8;
            this.labelMediaOutNum.Text = "*9999";
            // 
            // groupBoxIndexPrintOutput
            // 
            this.groupBoxIndexPrintOutput.Controls.Add(this.labelIndexPrintNum);
            this.groupBoxIndexPrintOutput.Location = new System.Drawing.Point(252, 77);
            this.groupBoxIndexPrintOutput.Name = "groupBoxIndexPrintOutput";
            this.groupBoxIndexPrintOutput.Size = new System.Drawing.Size(196, 68);
            this.groupBoxIndexPrintOutput.TabIndex = 1;
            this.groupBoxIndexPrintOutput.TabStop = false;
            this.groupBoxIndexPrintOutput.Text = "*インデックス出力数";
            // 
            // labelIndexPrintNum
            // 
            this.labelIndexPrintNum.AutoSize = true;
            this.labelIndexPrintNum.Location = new System.Drawing.Point(29, 29);
            this.labelIndexPrintNum.Name = "labelIndexPrintNum";
            this.labelIndexPrintNum.Size = new System.Drawing.Size(48, 16);
            this.labelIndexPrintNum.TabIndex = 7;
            this.labelIndexPrintNum.Text = "*9999";
            // 
            // groupBoxPrintCounts
            // 
            this.groupBoxPrintCounts.Controls.Add(this.labelPrintNumTotal);
            this.groupBoxPrintCounts.Controls.Add(this.labelPrintNumH);
            this.groupBoxPrintCounts.Controls.Add(this.labelH);
            this.groupBoxPrintCounts.Controls.Add(this.labelPrintNumP);
            this.groupBoxPrintCounts.Controls.Add(this.labelP);
            this.groupBoxPrintCounts.Controls.Add(this.labelC);
            this.groupBoxPrintCounts.Controls.Add(this.labelPrintNumC);
            this.groupBoxPrintCounts.Controls.Add(this.labelTotalPrintCounts);
            this.groupBoxPrintCounts.Location = new System.Drawing.Point(21, 77);
            this.groupBoxPrintCounts.Name = "groupBoxPrintCounts";
            this.groupBoxPrintCounts.Size = new System.Drawing.Size(196, 152);
            this.groupBoxPrintCounts.TabIndex = 0;
            this.groupBoxPrintCounts.TabStop = false;
            this.groupBoxPrintCounts.Text = "*プリント枚数";
            // 
            // labelPrintNumTotal
            // 
            this.labelPrintNumTotal.AutoSize = true;
            this.labelPrintNumTotal.Location = new System.Drawing.Point(48, 45);
            this.labelPrintNumTotal.Name = "labelPrintNumTotal";
            this.labelPrintNumTotal.Size = new System.Drawing.Size(48, 16);
            this.labelPrintNumTotal.TabIndex = 7;
            this.labelPrintNumTotal.Text = "*9999";
            // 
            // labelPrintNumH
            // 
            this.labelPrintNumH.AutoSize = true;
            this.labelPrintNumH.Location = new System.Drawing.Point(83, 119);
            this.labelPrintNumH.Name = "labelPrintNumH";
            this.labelPrintNumH.Size = new System.Drawing.Size(48, 16);
            this.labelPrintNumH.TabIndex = 6;
            this.labelPrintNumH.Text = "*9999";
            // 
            // labelH
            // 
            this.labelH.AutoSize = true;
            this.labelH.Location = new System.Drawing.Point(19, 119);
            this.labelH.Name = "labelH";
            this.labelH.Size = new System.Drawing.Size(26, 16);
            this.labelH.TabIndex = 5;
            this.labelH.Text = "*H";
            // 
            // labelPrintNumP
            // 
            this.labelPrintNumP.AutoSize = true;
            this.labelPrintNumP.Location = new System.Drawing.Point(83, 98);
            this.labelPrintNumP.Name = "labelPrintNumP";
            this.labelPrintNumP.Size = new System.Drawing.Size(48, 16);
            this.labelPrintNumP.TabIndex = 4;
            this.labelPrintNumP.Text = "*9999";
            // 
            // labelP
            // 
            this.labelP.AutoSize = true;
            this.labelP.Location = new System.Drawing.Point(19, 98);
            this.labelP.Name = "labelP";
            this.labelP.Size = new System.Drawing.Size(26, 16);
            this.labelP.TabIndex = 3;
            this.labelP.Text = "*P";
            // 
            // labelC
            // 
            this.labelC.AutoSize = true;
            this.labelC.Location = new System.Drawing.Point(19, 76);
            this.labelC.Name = "labelC";
            this.labelC.Size = new System.Drawing.Size(27, 16);
            this.labelC.TabIndex = 2;
            this.labelC.Text = "*C";
            // 
            // labelPrintNumC
            // 
            this.labelPrintNumC.AutoSize = true;
            this.labelPrintNumC.Location = new System.Drawing.Point(83, 76);
            this.labelPrintNumC.Name = "labelPrintNumC";
            this.labelPrintNumC.Size = new System.Drawing.Size(48, 16);
            this.labelPrintNumC.TabIndex = 1;
            this.labelPrintNumC.Text = "*9999";
            // 
            // labelTotalPrintCounts
            // 
            this.labelTotalPrintCounts.AutoSize = true;
            this.labelTotalPrintCounts.Location = new System.Drawing.Point(19, 25);
            this.labelTotalPrintCounts.Name = "labelTotalPrintCounts";
            this.labelTotalPrintCounts.Size = new System.Drawing.Size(140, 16);
            this.labelTotalPrintCounts.TabIndex = 0;
            this.labelTotalPrintCounts.Text = "*トータルプリント枚数";
            // 
            // groupBoxPriceSelection
            // 
            this.groupBoxPriceSelection.Controls.Add(this.groupBoxPricingSheetSetting);
            this.groupBoxPriceSelection.Location = new System.Drawing.Point(12, 266);
            this.groupBoxPriceSelection.Name = "groupBoxPriceSelection";
            this.groupBoxPriceSelection.Size = new System.Drawing.Size(374, 122);
            this.groupBoxPriceSelection.TabIndex = 3;
            this.groupBoxPriceSelection.TabStop = false;
            this.groupBoxPriceSelection.Text = "*料金設定";
            // 
            // groupBoxPricingSheetSetting
            // 
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonREP2);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonC2);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonB2);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonA2);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonREP1);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonC1);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonB1);
            this.groupBoxPricingSheetSetting.Controls.Add(this.radioButtonA1);
            this.groupBoxPricingSheetSetting.Location = new System.Drawing.Point(21, 22);
            this.groupBoxPricingSheetSetting.Name = "groupBoxPricingSheetSetting";
            this.groupBoxPricingSheetSetting.Size = new System.Drawing.Size(329, 85);
            this.groupBoxPricingSheetSetting.TabIndex = 0;
            this.groupBoxPricingSheetSetting.TabStop = false;
            this.groupBoxPricingSheetSetting.Text = "*価格シートの発行設定";
            // 
            // radioButtonREP2
            // 
            this.radioButtonREP2.AutoSize = true;
            this.radioButtonREP2.Location = new System.Drawing.Point(231, 48);
            this.radioButtonREP2.Name = "radioButtonREP2";
            this.radioButtonREP2.Size = new System.Drawing.Size(79, 20);
            this.radioButtonREP2.TabIndex = 7;
            this.radioButtonREP2.TabStop = true;
            this.radioButtonREP2.Text = "*REP-2";
            this.radioButtonREP2.UseVisualStyleBackColor = true;
            // 
            // radioButtonC2
            // 
            this.radioButtonC2.AutoSize = true;
            this.radioButtonC2.Location = new System.Drawing.Point(165, 48);
            this.radioButtonC2.Name = "radioButtonC2";
            this.radioButtonC2.Size = new System.Drawing.Size(61, 20);
            this.radioButtonC2.TabIndex = 6;
            this.radioButtonC2.TabStop = true;
            this.radioButtonC2.Text = "*C-2";
            this.radioButtonC2.UseVisualStyleBackColor = true;
            // 
            // radioButtonB2
            // 
            this.radioButtonB2.AutoSize = true;
            this.radioButtonB2.Location = new System.Drawing.Point(99, 48);
            this.radioButtonB2.Name = "radioButtonB2";
            this.radioButtonB2.Size = new System.Drawing.Size(60, 20);
            this.radioButtonB2.TabIndex = 5;
            this.radioButtonB2.TabStop = true;
            this.radioButtonB2.Text = "*B-2";
            this.radioButtonB2.UseVisualStyleBackColor = true;
            // 
            // radioButtonA2
            // 
            this.radioButtonA2.AutoSize = true;
            this.radioButtonA2.Location = new System.Drawing.Point(33, 48);
            this.radioButtonA2.Name = "radioButtonA2";
            this.radioButtonA2.Size = new System.Drawing.Size(60, 20);
            this.radioButtonA2.TabIndex = 4;
            this.radioButtonA2.TabStop = true;
            this.radioButtonA2.Text = "*A-2";
            this.radioButtonA2.UseVisualStyleBackColor = true;
            // 
            // radioButtonREP1
            // 
            this.radioButtonREP1.AutoSize = true;
            this.radioButtonREP1.Location = new System.Drawing.Point(231, 22);
            this.radioButtonREP1.Name = "radioButtonREP1";
            this.radioButtonREP1.Size = new System.Drawing.Size(79, 20);
            this.radioButtonREP1.TabIndex = 3;
            this.radioButtonREP1.TabStop = true;
            this.radioButtonREP1.Text = "*REP-1";
            this.radioButtonREP1.UseVisualStyleBackColor = true;
            // 
            // radioButtonC1
            // 
            this.radioButtonC1.AutoSize = true;
            this.radioButtonC1.Location = new System.Drawing.Point(165, 22);
            this.radioButtonC1.Name = "radioButtonC1";
            this.radioButtonC1.Size = new System.Drawing.Size(61, 20);
            this.radioButtonC1.TabIndex = 2;
            this.radioButtonC1.TabStop = true;
            this.radioButtonC1.Text = "*C-1";
            this.radioButtonC1.UseVisualStyleBackColor = true;
            // 
            // radioButtonB1
            // 
            this.radioButtonB1.AutoSize = true;
            this.radioButtonB1.Location = new System.Drawing.Point(99, 22);
            this.radioButtonB1.Name = "radioButtonB1";
            this.radioButtonB1.Size = new System.Drawing.Size(60, 20);
            this.radioButtonB1.TabIndex = 1;
            this.radioButtonB1.TabStop = true;
            this.radioButtonB1.Text = "*B-1";
            this.radioButtonB1.UseVisualStyleBackColor = true;
            // 
            // radioButtonA1
            // 
            this.radioButtonA1.AutoSize = true;
            this.radioButtonA1.Location = new System.Drawing.Point(33, 22);
            this.radioButtonA1.Name = "radioButtonA1";
            this.radioButtonA1.Size = new System.Drawing.Size(60, 20);
            this.radioButtonA1.TabIndex = 0;
            this.radioButtonA1.TabStop = true;
            this.radioButtonA1.Text = "*A-1";
            this.radioButtonA1.UseVisualStyleBackColor = true;
            // 
            // labelCounts
            // 
            this.labelCounts.AutoSize = true;
            this.labelCounts.Location = new System.Drawing.Point(412, 279);
            this.labelCounts.Name = "labelCounts";
            this.labelCounts.Size = new System.Drawing.Size(48, 16);
            this.labelCounts.TabIndex = 9;
            this.labelCounts.Text = "*枚数";
            // 
            // numericUpDownPricingSheetNum
            // 
            this.numericUpDownPricingSheetNum.Location = new System.Drawing.Point(435, 307);
            this.numericUpDownPricingSheetNum.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownPricingSheetNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPricingSheetNum.Name = "numericUpDownPricingSheetNum";
            this.numericUpDownPricingSheetNum.Size = new System.Drawing.Size(82, 23);
            this.numericUpDownPricingSheetNum.TabIndex = 10;
            this.numericUpDownPricingSheetNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmPricingSheetCheck
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(542, 423);
            this.ControlBox = false;
            this.Controls.Add(this.numericUpDownPricingSheetNum);
            this.Controls.Add(this.labelCounts);
            this.Controls.Add(this.groupBoxPriceSelection);
            this.Controls.Add(this.groupBoxOrderStatus);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonExecute);
            this.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPricingSheetCheck";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "*価格シート打ち出し確認";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.frmPricingSheetCheck_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmPricingSheetCheck_VisibleChanged);
            this.Load += new System.EventHandler(this.frmPricingSheetCheck_Load);
            this.groupBoxOrderStatus.ResumeLayout(false);
            this.groupBoxOrderStatus.PerformLayout();
            this.groupBoxMediaOutput.ResumeLayout(false);
            this.groupBoxMediaOutput.PerformLayout();
            this.groupBoxIndexPrintOutput.ResumeLayout(false);
            this.groupBoxIndexPrintOutput.PerformLayout();
            this.groupBoxPrintCounts.ResumeLayout(false);
            this.groupBoxPrintCounts.PerformLayout();
            this.groupBoxPriceSelection.ResumeLayout(false);
            this.groupBoxPricingSheetSetting.ResumeLayout(false);
            this.groupBoxPricingSheetSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPricingSheetNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion


	}
}
