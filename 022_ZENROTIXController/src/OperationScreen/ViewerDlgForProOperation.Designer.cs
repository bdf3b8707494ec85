namespace ZENROTIX.Controller.OperationScreen
{
	partial class ViewerDlgForProOperation
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Btn_Cancel = new System.Windows.Forms.Button();
			this.tab_ViewerProOperation = new System.Windows.Forms.TabControl();
			this.tabOrderItem = new System.Windows.Forms.TabPage();
			this.Gr_Proceeding = new System.Windows.Forms.GroupBox();
			this.lbl_FinishTime = new System.Windows.Forms.Label();
			this.Cmb_FinishTime = new System.Windows.Forms.ComboBox();
			this.Gr_Icon = new System.Windows.Forms.GroupBox();
			this.Chk_MediaGroupIcon = new System.Windows.Forms.CheckBox();
			this.Chk_PricingSheetIcon = new System.Windows.Forms.CheckBox();
			this.Chk_IndexIcon = new System.Windows.Forms.CheckBox();
			this.lbl_Priority = new System.Windows.Forms.Label();
			this.Cmb_Priority = new System.Windows.Forms.ComboBox();
			this.lbl_OrderState = new System.Windows.Forms.Label();
			this.Cmb_OrderState = new System.Windows.Forms.ComboBox();
			this.Gr_Reserve = new System.Windows.Forms.GroupBox();
			this.Chk_Reserve = new System.Windows.Forms.CheckBox();
			this.Cmb_OrderReserveState = new System.Windows.Forms.ComboBox();
			this.Gr_Processed = new System.Windows.Forms.GroupBox();
			this.lbl_ResultState = new System.Windows.Forms.Label();
			this.Cmb_ProseccedState = new System.Windows.Forms.ComboBox();
			this.tabPrinterInfo = new System.Windows.Forms.TabPage();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.textBox_PrinterName = new System.Windows.Forms.TextBox();
			this.textBox_MachineType = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox_Magazine4 = new System.Windows.Forms.TextBox();
			this.textBox_Magazine3 = new System.Windows.Forms.TextBox();
			this.textBox_Magazine2 = new System.Windows.Forms.TextBox();
			this.textBox_Magazine1 = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.Cmb_PrinterStatus = new System.Windows.Forms.ComboBox();
			this.tabPricingSheet = new System.Windows.Forms.TabPage();
			this.Check_ForMediaCopy = new System.Windows.Forms.CheckBox();
			this.tabMessage = new System.Windows.Forms.TabPage();
			this.Chk_waitingDialogCheck = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.Cmb_ButtonType = new System.Windows.Forms.ComboBox();
			this.Cmb_MessageText = new System.Windows.Forms.ComboBox();
			this.Cmb_MessageTitle = new System.Windows.Forms.ComboBox();
			this.Btn_Occur = new System.Windows.Forms.Button();
			this.checkBox_Retrieve = new System.Windows.Forms.CheckBox();
			this.tab_ViewerProOperation.SuspendLayout();
			this.tabOrderItem.SuspendLayout();
			this.Gr_Proceeding.SuspendLayout();
			this.Gr_Icon.SuspendLayout();
			this.Gr_Reserve.SuspendLayout();
			this.Gr_Processed.SuspendLayout();
			this.tabPrinterInfo.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPricingSheet.SuspendLayout();
			this.tabMessage.SuspendLayout();
			this.SuspendLayout();
			// 
			// Btn_Cancel
			// 
			this.Btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Btn_Cancel.Location = new System.Drawing.Point(244, 351);
			this.Btn_Cancel.Name = "Btn_Cancel";
			this.Btn_Cancel.Size = new System.Drawing.Size(65, 38);
			this.Btn_Cancel.TabIndex = 2;
			this.Btn_Cancel.Text = "Cancel";
			this.Btn_Cancel.UseVisualStyleBackColor = true;
			this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
			// 
			// tab_ViewerProOperation
			// 
			this.tab_ViewerProOperation.Controls.Add(this.tabOrderItem);
			this.tab_ViewerProOperation.Controls.Add(this.tabPrinterInfo);
			this.tab_ViewerProOperation.Controls.Add(this.tabPricingSheet);
			this.tab_ViewerProOperation.Controls.Add(this.tabMessage);
			this.tab_ViewerProOperation.Location = new System.Drawing.Point(8, 12);
			this.tab_ViewerProOperation.Name = "tab_ViewerProOperation";
			this.tab_ViewerProOperation.SelectedIndex = 0;
			this.tab_ViewerProOperation.Size = new System.Drawing.Size(305, 333);
			this.tab_ViewerProOperation.TabIndex = 0;
			// 
			// tabOrderItem
			// 
			this.tabOrderItem.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabOrderItem.Controls.Add(this.checkBox_Retrieve);
			this.tabOrderItem.Controls.Add(this.Gr_Proceeding);
			this.tabOrderItem.Controls.Add(this.Gr_Processed);
			this.tabOrderItem.Location = new System.Drawing.Point(4, 21);
			this.tabOrderItem.Name = "tabOrderItem";
			this.tabOrderItem.Padding = new System.Windows.Forms.Padding(3);
			this.tabOrderItem.Size = new System.Drawing.Size(297, 308);
			this.tabOrderItem.TabIndex = 0;
			this.tabOrderItem.Text = "OrderItem";
			// 
			// Gr_Proceeding
			// 
			this.Gr_Proceeding.Controls.Add(this.lbl_FinishTime);
			this.Gr_Proceeding.Controls.Add(this.Cmb_FinishTime);
			this.Gr_Proceeding.Controls.Add(this.Gr_Icon);
			this.Gr_Proceeding.Controls.Add(this.lbl_Priority);
			this.Gr_Proceeding.Controls.Add(this.Cmb_Priority);
			this.Gr_Proceeding.Controls.Add(this.lbl_OrderState);
			this.Gr_Proceeding.Controls.Add(this.Cmb_OrderState);
			this.Gr_Proceeding.Controls.Add(this.Gr_Reserve);
			this.Gr_Proceeding.Location = new System.Drawing.Point(6, 6);
			this.Gr_Proceeding.Name = "Gr_Proceeding";
			this.Gr_Proceeding.Size = new System.Drawing.Size(278, 206);
			this.Gr_Proceeding.TabIndex = 16;
			this.Gr_Proceeding.TabStop = false;
			this.Gr_Proceeding.Text = "Proceeding";
			// 
			// lbl_FinishTime
			// 
			this.lbl_FinishTime.AutoSize = true;
			this.lbl_FinishTime.Location = new System.Drawing.Point(199, 21);
			this.lbl_FinishTime.Name = "lbl_FinishTime";
			this.lbl_FinishTime.Size = new System.Drawing.Size(61, 12);
			this.lbl_FinishTime.TabIndex = 12;
			this.lbl_FinishTime.Text = "FinishTime";
			// 
			// Cmb_FinishTime
			// 
			this.Cmb_FinishTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_FinishTime.FormattingEnabled = true;
			this.Cmb_FinishTime.Location = new System.Drawing.Point(201, 36);
			this.Cmb_FinishTime.Name = "Cmb_FinishTime";
			this.Cmb_FinishTime.Size = new System.Drawing.Size(71, 20);
			this.Cmb_FinishTime.TabIndex = 11;
			// 
			// Gr_Icon
			// 
			this.Gr_Icon.Controls.Add(this.Chk_MediaGroupIcon);
			this.Gr_Icon.Controls.Add(this.Chk_PricingSheetIcon);
			this.Gr_Icon.Controls.Add(this.Chk_IndexIcon);
			this.Gr_Icon.Location = new System.Drawing.Point(12, 131);
			this.Gr_Icon.Name = "Gr_Icon";
			this.Gr_Icon.Size = new System.Drawing.Size(260, 62);
			this.Gr_Icon.TabIndex = 10;
			this.Gr_Icon.TabStop = false;
			this.Gr_Icon.Text = "Icon";
			// 
			// Chk_MediaGroupIcon
			// 
			this.Chk_MediaGroupIcon.AutoSize = true;
			this.Chk_MediaGroupIcon.Location = new System.Drawing.Point(48, 40);
			this.Chk_MediaGroupIcon.Name = "Chk_MediaGroupIcon";
			this.Chk_MediaGroupIcon.Size = new System.Drawing.Size(118, 16);
			this.Chk_MediaGroupIcon.TabIndex = 9;
			this.Chk_MediaGroupIcon.Text = "OutputMediaGroup";
			this.Chk_MediaGroupIcon.UseVisualStyleBackColor = true;
			// 
			// Chk_PricingSheetIcon
			// 
			this.Chk_PricingSheetIcon.AutoSize = true;
			this.Chk_PricingSheetIcon.Location = new System.Drawing.Point(138, 18);
			this.Chk_PricingSheetIcon.Name = "Chk_PricingSheetIcon";
			this.Chk_PricingSheetIcon.Size = new System.Drawing.Size(88, 16);
			this.Chk_PricingSheetIcon.TabIndex = 8;
			this.Chk_PricingSheetIcon.Text = "PricingSheet";
			this.Chk_PricingSheetIcon.UseVisualStyleBackColor = true;
			// 
			// Chk_IndexIcon
			// 
			this.Chk_IndexIcon.AutoSize = true;
			this.Chk_IndexIcon.Location = new System.Drawing.Point(48, 18);
			this.Chk_IndexIcon.Name = "Chk_IndexIcon";
			this.Chk_IndexIcon.Size = new System.Drawing.Size(51, 16);
			this.Chk_IndexIcon.TabIndex = 7;
			this.Chk_IndexIcon.Text = "Index";
			this.Chk_IndexIcon.UseVisualStyleBackColor = true;
			// 
			// lbl_Priority
			// 
			this.lbl_Priority.AutoSize = true;
			this.lbl_Priority.Location = new System.Drawing.Point(110, 21);
			this.lbl_Priority.Name = "lbl_Priority";
			this.lbl_Priority.Size = new System.Drawing.Size(42, 12);
			this.lbl_Priority.TabIndex = 6;
			this.lbl_Priority.Text = "Priority";
			// 
			// Cmb_Priority
			// 
			this.Cmb_Priority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_Priority.FormattingEnabled = true;
			this.Cmb_Priority.Location = new System.Drawing.Point(110, 36);
			this.Cmb_Priority.Name = "Cmb_Priority";
			this.Cmb_Priority.Size = new System.Drawing.Size(85, 20);
			this.Cmb_Priority.TabIndex = 5;
			// 
			// lbl_OrderState
			// 
			this.lbl_OrderState.AutoSize = true;
			this.lbl_OrderState.Location = new System.Drawing.Point(10, 21);
			this.lbl_OrderState.Name = "lbl_OrderState";
			this.lbl_OrderState.Size = new System.Drawing.Size(32, 12);
			this.lbl_OrderState.TabIndex = 4;
			this.lbl_OrderState.Text = "State";
			// 
			// Cmb_OrderState
			// 
			this.Cmb_OrderState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_OrderState.FormattingEnabled = true;
			this.Cmb_OrderState.Location = new System.Drawing.Point(12, 36);
			this.Cmb_OrderState.Name = "Cmb_OrderState";
			this.Cmb_OrderState.Size = new System.Drawing.Size(92, 20);
			this.Cmb_OrderState.TabIndex = 3;
			// 
			// Gr_Reserve
			// 
			this.Gr_Reserve.Controls.Add(this.Chk_Reserve);
			this.Gr_Reserve.Controls.Add(this.Cmb_OrderReserveState);
			this.Gr_Reserve.Location = new System.Drawing.Point(12, 75);
			this.Gr_Reserve.Name = "Gr_Reserve";
			this.Gr_Reserve.Size = new System.Drawing.Size(260, 50);
			this.Gr_Reserve.TabIndex = 2;
			this.Gr_Reserve.TabStop = false;
			// 
			// Chk_Reserve
			// 
			this.Chk_Reserve.AutoSize = true;
			this.Chk_Reserve.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.Chk_Reserve.Location = new System.Drawing.Point(6, 0);
			this.Chk_Reserve.Name = "Chk_Reserve";
			this.Chk_Reserve.Size = new System.Drawing.Size(93, 16);
			this.Chk_Reserve.TabIndex = 3;
			this.Chk_Reserve.Text = "ReserveState";
			this.Chk_Reserve.UseVisualStyleBackColor = true;
			this.Chk_Reserve.CheckedChanged += new System.EventHandler(this.Chk_Reserve_CheckedChanged);
			// 
			// Cmb_OrderReserveState
			// 
			this.Cmb_OrderReserveState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_OrderReserveState.FormattingEnabled = true;
			this.Cmb_OrderReserveState.Location = new System.Drawing.Point(62, 18);
			this.Cmb_OrderReserveState.Name = "Cmb_OrderReserveState";
			this.Cmb_OrderReserveState.Size = new System.Drawing.Size(186, 20);
			this.Cmb_OrderReserveState.TabIndex = 0;
			// 
			// Gr_Processed
			// 
			this.Gr_Processed.Controls.Add(this.lbl_ResultState);
			this.Gr_Processed.Controls.Add(this.Cmb_ProseccedState);
			this.Gr_Processed.Location = new System.Drawing.Point(6, 218);
			this.Gr_Processed.Name = "Gr_Processed";
			this.Gr_Processed.Size = new System.Drawing.Size(278, 63);
			this.Gr_Processed.TabIndex = 15;
			this.Gr_Processed.TabStop = false;
			this.Gr_Processed.Text = "Processed";
			// 
			// lbl_ResultState
			// 
			this.lbl_ResultState.AutoSize = true;
			this.lbl_ResultState.Location = new System.Drawing.Point(16, 25);
			this.lbl_ResultState.Name = "lbl_ResultState";
			this.lbl_ResultState.Size = new System.Drawing.Size(32, 12);
			this.lbl_ResultState.TabIndex = 14;
			this.lbl_ResultState.Text = "State";
			// 
			// Cmb_ProseccedState
			// 
			this.Cmb_ProseccedState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_ProseccedState.FormattingEnabled = true;
			this.Cmb_ProseccedState.Location = new System.Drawing.Point(74, 22);
			this.Cmb_ProseccedState.Name = "Cmb_ProseccedState";
			this.Cmb_ProseccedState.Size = new System.Drawing.Size(186, 20);
			this.Cmb_ProseccedState.TabIndex = 13;
			// 
			// tabPrinterInfo
			// 
			this.tabPrinterInfo.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPrinterInfo.Controls.Add(this.label6);
			this.tabPrinterInfo.Controls.Add(this.label5);
			this.tabPrinterInfo.Controls.Add(this.textBox_PrinterName);
			this.tabPrinterInfo.Controls.Add(this.textBox_MachineType);
			this.tabPrinterInfo.Controls.Add(this.groupBox1);
			this.tabPrinterInfo.Controls.Add(this.groupBox2);
			this.tabPrinterInfo.Location = new System.Drawing.Point(4, 21);
			this.tabPrinterInfo.Name = "tabPrinterInfo";
			this.tabPrinterInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tabPrinterInfo.Size = new System.Drawing.Size(297, 308);
			this.tabPrinterInfo.TabIndex = 1;
			this.tabPrinterInfo.Text = "PrinterInfo";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(36, 60);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(76, 12);
			this.label6.TabIndex = 10;
			this.label6.Text = "Machine Type";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(36, 29);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(70, 12);
			this.label5.TabIndex = 9;
			this.label5.Text = "Printer name";
			// 
			// textBox_PrinterName
			// 
			this.textBox_PrinterName.Location = new System.Drawing.Point(115, 24);
			this.textBox_PrinterName.Name = "textBox_PrinterName";
			this.textBox_PrinterName.Size = new System.Drawing.Size(112, 19);
			this.textBox_PrinterName.TabIndex = 8;
			this.textBox_PrinterName.Text = "Printer name";
			// 
			// textBox_MachineType
			// 
			this.textBox_MachineType.Location = new System.Drawing.Point(115, 57);
			this.textBox_MachineType.Name = "textBox_MachineType";
			this.textBox_MachineType.Size = new System.Drawing.Size(112, 19);
			this.textBox_MachineType.TabIndex = 0;
			this.textBox_MachineType.Text = "Machine Type";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textBox_Magazine4);
			this.groupBox1.Controls.Add(this.textBox_Magazine3);
			this.groupBox1.Controls.Add(this.textBox_Magazine2);
			this.groupBox1.Controls.Add(this.textBox_Magazine1);
			this.groupBox1.Location = new System.Drawing.Point(20, 151);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(237, 135);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Magazine";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(31, 105);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(58, 12);
			this.label4.TabIndex = 9;
			this.label4.Text = "Magazine4";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(31, 77);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(58, 12);
			this.label3.TabIndex = 8;
			this.label3.Text = "Magazine3";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(31, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 12);
			this.label2.TabIndex = 7;
			this.label2.Text = "Magazine2";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(31, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 12);
			this.label1.TabIndex = 6;
			this.label1.Text = "Magazine1";
			// 
			// textBox_Magazine4
			// 
			this.textBox_Magazine4.Location = new System.Drawing.Point(95, 102);
			this.textBox_Magazine4.Name = "textBox_Magazine4";
			this.textBox_Magazine4.Size = new System.Drawing.Size(112, 19);
			this.textBox_Magazine4.TabIndex = 5;
			this.textBox_Magazine4.Text = "203(4)";
			// 
			// textBox_Magazine3
			// 
			this.textBox_Magazine3.Location = new System.Drawing.Point(95, 74);
			this.textBox_Magazine3.Name = "textBox_Magazine3";
			this.textBox_Magazine3.Size = new System.Drawing.Size(112, 19);
			this.textBox_Magazine3.TabIndex = 4;
			this.textBox_Magazine3.Text = "152(3)";
			// 
			// textBox_Magazine2
			// 
			this.textBox_Magazine2.Location = new System.Drawing.Point(95, 46);
			this.textBox_Magazine2.Name = "textBox_Magazine2";
			this.textBox_Magazine2.Size = new System.Drawing.Size(112, 19);
			this.textBox_Magazine2.TabIndex = 3;
			this.textBox_Magazine2.Text = "127(2)";
			// 
			// textBox_Magazine1
			// 
			this.textBox_Magazine1.Location = new System.Drawing.Point(95, 18);
			this.textBox_Magazine1.Name = "textBox_Magazine1";
			this.textBox_Magazine1.Size = new System.Drawing.Size(112, 19);
			this.textBox_Magazine1.TabIndex = 2;
			this.textBox_Magazine1.Text = "89(1)";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.Cmb_PrinterStatus);
			this.groupBox2.Location = new System.Drawing.Point(20, 90);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(237, 47);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Status";
			// 
			// Cmb_PrinterStatus
			// 
			this.Cmb_PrinterStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_PrinterStatus.FormattingEnabled = true;
			this.Cmb_PrinterStatus.Location = new System.Drawing.Point(33, 18);
			this.Cmb_PrinterStatus.Name = "Cmb_PrinterStatus";
			this.Cmb_PrinterStatus.Size = new System.Drawing.Size(174, 20);
			this.Cmb_PrinterStatus.TabIndex = 0;
			// 
			// tabPricingSheet
			// 
			this.tabPricingSheet.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPricingSheet.Controls.Add(this.Check_ForMediaCopy);
			this.tabPricingSheet.Location = new System.Drawing.Point(4, 21);
			this.tabPricingSheet.Name = "tabPricingSheet";
			this.tabPricingSheet.Padding = new System.Windows.Forms.Padding(3);
			this.tabPricingSheet.Size = new System.Drawing.Size(297, 308);
			this.tabPricingSheet.TabIndex = 2;
			this.tabPricingSheet.Text = "PricingSheet";
			// 
			// Check_ForMediaCopy
			// 
			this.Check_ForMediaCopy.AutoSize = true;
			this.Check_ForMediaCopy.Location = new System.Drawing.Point(146, 251);
			this.Check_ForMediaCopy.Name = "Check_ForMediaCopy";
			this.Check_ForMediaCopy.Size = new System.Drawing.Size(94, 16);
			this.Check_ForMediaCopy.TabIndex = 0;
			this.Check_ForMediaCopy.Text = "forMediaCopy";
			this.Check_ForMediaCopy.UseVisualStyleBackColor = true;
			// 
			// tabMessage
			// 
			this.tabMessage.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabMessage.Controls.Add(this.Chk_waitingDialogCheck);
			this.tabMessage.Controls.Add(this.label9);
			this.tabMessage.Controls.Add(this.label8);
			this.tabMessage.Controls.Add(this.label7);
			this.tabMessage.Controls.Add(this.Cmb_ButtonType);
			this.tabMessage.Controls.Add(this.Cmb_MessageText);
			this.tabMessage.Controls.Add(this.Cmb_MessageTitle);
			this.tabMessage.Location = new System.Drawing.Point(4, 21);
			this.tabMessage.Name = "tabMessage";
			this.tabMessage.Padding = new System.Windows.Forms.Padding(3);
			this.tabMessage.Size = new System.Drawing.Size(297, 308);
			this.tabMessage.TabIndex = 3;
			this.tabMessage.Text = "Message";
			// 
			// Chk_waitingDialogCheck
			// 
			this.Chk_waitingDialogCheck.AutoSize = true;
			this.Chk_waitingDialogCheck.Location = new System.Drawing.Point(146, 252);
			this.Chk_waitingDialogCheck.Name = "Chk_waitingDialogCheck";
			this.Chk_waitingDialogCheck.Size = new System.Drawing.Size(124, 16);
			this.Chk_waitingDialogCheck.TabIndex = 6;
			this.Chk_waitingDialogCheck.Text = "waitingDialogCheck";
			this.Chk_waitingDialogCheck.UseVisualStyleBackColor = true;
			this.Chk_waitingDialogCheck.CheckedChanged += new System.EventHandler(this.Chk_waitingDialogCheck_CheckedChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(34, 135);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(68, 12);
			this.label9.TabIndex = 5;
			this.label9.Text = "Button Type";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(74, 53);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(28, 12);
			this.label8.TabIndex = 4;
			this.label8.Text = "Title";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(74, 94);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(28, 12);
			this.label7.TabIndex = 3;
			this.label7.Text = "Text";
			// 
			// Cmb_ButtonType
			// 
			this.Cmb_ButtonType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_ButtonType.FormattingEnabled = true;
			this.Cmb_ButtonType.Location = new System.Drawing.Point(108, 132);
			this.Cmb_ButtonType.Name = "Cmb_ButtonType";
			this.Cmb_ButtonType.Size = new System.Drawing.Size(125, 20);
			this.Cmb_ButtonType.TabIndex = 2;
			// 
			// Cmb_MessageText
			// 
			this.Cmb_MessageText.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_MessageText.FormattingEnabled = true;
			this.Cmb_MessageText.Location = new System.Drawing.Point(108, 91);
			this.Cmb_MessageText.Name = "Cmb_MessageText";
			this.Cmb_MessageText.Size = new System.Drawing.Size(125, 20);
			this.Cmb_MessageText.TabIndex = 1;
			// 
			// Cmb_MessageTitle
			// 
			this.Cmb_MessageTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_MessageTitle.FormattingEnabled = true;
			this.Cmb_MessageTitle.Location = new System.Drawing.Point(108, 50);
			this.Cmb_MessageTitle.Name = "Cmb_MessageTitle";
			this.Cmb_MessageTitle.Size = new System.Drawing.Size(125, 20);
			this.Cmb_MessageTitle.TabIndex = 0;
			// 
			// Btn_Occur
			// 
			this.Btn_Occur.Location = new System.Drawing.Point(172, 351);
			this.Btn_Occur.Name = "Btn_Occur";
			this.Btn_Occur.Size = new System.Drawing.Size(66, 38);
			this.Btn_Occur.TabIndex = 1;
			this.Btn_Occur.Text = "Occur";
			this.Btn_Occur.UseVisualStyleBackColor = true;
			this.Btn_Occur.Click += new System.EventHandler(this.Btn_Occur_Click);
			// 
			// checkBox_Retrieve
			// 
			this.checkBox_Retrieve.AutoSize = true;
			this.checkBox_Retrieve.Location = new System.Drawing.Point(18, 286);
			this.checkBox_Retrieve.Name = "checkBox_Retrieve";
			this.checkBox_Retrieve.Size = new System.Drawing.Size(67, 16);
			this.checkBox_Retrieve.TabIndex = 17;
			this.checkBox_Retrieve.Text = "Retrieve";
			this.checkBox_Retrieve.UseVisualStyleBackColor = true;
			this.checkBox_Retrieve.CheckedChanged += new System.EventHandler(this.checkBox_Retrieve_CheckedChanged);
			// 
			// ViewerDlgForProOperation
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ClientSize = new System.Drawing.Size(315, 396);
			this.ControlBox = false;
			this.Controls.Add(this.Btn_Occur);
			this.Controls.Add(this.tab_ViewerProOperation);
			this.Controls.Add(this.Btn_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewerDlgForProOperation";
			this.Opacity = 0.9;
			this.ShowIcon = false;
			this.Text = "@ViewerDlgForProOperation";
			this.Deactivate += new System.EventHandler(this.ViewerDlgForProOperation_Deactivate);
			this.Activated += new System.EventHandler(this.ViewerDlgForProOperation_Activated);
			this.VisibleChanged += new System.EventHandler(this.InvisibledDlg);
			this.Load += new System.EventHandler(this.ViewerDlgForProOperation_Load);
			this.tab_ViewerProOperation.ResumeLayout(false);
			this.tabOrderItem.ResumeLayout(false);
			this.tabOrderItem.PerformLayout();
			this.Gr_Proceeding.ResumeLayout(false);
			this.Gr_Proceeding.PerformLayout();
			this.Gr_Icon.ResumeLayout(false);
			this.Gr_Icon.PerformLayout();
			this.Gr_Reserve.ResumeLayout(false);
			this.Gr_Reserve.PerformLayout();
			this.Gr_Processed.ResumeLayout(false);
			this.Gr_Processed.PerformLayout();
			this.tabPrinterInfo.ResumeLayout(false);
			this.tabPrinterInfo.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.tabPricingSheet.ResumeLayout(false);
			this.tabPricingSheet.PerformLayout();
			this.tabMessage.ResumeLayout(false);
			this.tabMessage.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button Btn_Cancel;
		private System.Windows.Forms.TabControl tab_ViewerProOperation;
		private System.Windows.Forms.TabPage tabOrderItem;
		private System.Windows.Forms.TabPage tabPrinterInfo;
		private System.Windows.Forms.TabPage tabPricingSheet;
		private System.Windows.Forms.Button Btn_Occur;
		private System.Windows.Forms.ComboBox Cmb_PrinterStatus;
		private System.Windows.Forms.CheckBox Check_ForMediaCopy;
		private System.Windows.Forms.ComboBox Cmb_OrderReserveState;
		private System.Windows.Forms.GroupBox Gr_Reserve;
		private System.Windows.Forms.TextBox textBox_Magazine4;
		private System.Windows.Forms.TextBox textBox_Magazine3;
		private System.Windows.Forms.TextBox textBox_Magazine2;
		private System.Windows.Forms.TextBox textBox_Magazine1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox_PrinterName;
		private System.Windows.Forms.TextBox textBox_MachineType;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TabPage tabMessage;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox Cmb_ButtonType;
		private System.Windows.Forms.ComboBox Cmb_MessageText;
		private System.Windows.Forms.ComboBox Cmb_MessageTitle;
		private System.Windows.Forms.CheckBox Chk_waitingDialogCheck;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox Chk_Reserve;
		private System.Windows.Forms.Label lbl_OrderState;
		private System.Windows.Forms.ComboBox Cmb_OrderState;
		private System.Windows.Forms.ComboBox Cmb_Priority;
		private System.Windows.Forms.Label lbl_Priority;
		private System.Windows.Forms.CheckBox Chk_MediaGroupIcon;
		private System.Windows.Forms.CheckBox Chk_PricingSheetIcon;
		private System.Windows.Forms.CheckBox Chk_IndexIcon;
		private System.Windows.Forms.GroupBox Gr_Icon;
		private System.Windows.Forms.ComboBox Cmb_FinishTime;
		private System.Windows.Forms.Label lbl_FinishTime;
		private System.Windows.Forms.ComboBox Cmb_ProseccedState;
		private System.Windows.Forms.GroupBox Gr_Processed;
		private System.Windows.Forms.GroupBox Gr_Proceeding;
		private System.Windows.Forms.Label lbl_ResultState;
		private System.Windows.Forms.CheckBox checkBox_Retrieve;
	}
}
