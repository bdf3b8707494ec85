namespace ZENROTIX.Controller.OperationScreen
{
	partial class frmPricingSheetCheckMediaCopy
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPricingSheetCheckMediaCopy));
			this.groupBoxMediaCopySetting = new System.Windows.Forms.GroupBox();
			this.groupBoxCopyCounts = new System.Windows.Forms.GroupBox();
			this.labelCopyNum = new System.Windows.Forms.Label();
			this.labelCounts = new System.Windows.Forms.Label();
			this.buttonExecute = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.numericUpDownPricingSheetNum = new System.Windows.Forms.NumericUpDown();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.groupBoxMediaCopySetting.SuspendLayout();
			this.groupBoxCopyCounts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPricingSheetNum)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxMediaCopySetting
			// 
			this.groupBoxMediaCopySetting.Controls.Add(this.groupBoxCopyCounts);
			this.groupBoxMediaCopySetting.Location = new System.Drawing.Point(17, 17);
			this.groupBoxMediaCopySetting.Name = "groupBoxMediaCopySetting";
			this.groupBoxMediaCopySetting.Size = new System.Drawing.Size(258, 148);
			this.groupBoxMediaCopySetting.TabIndex = 0;
			this.groupBoxMediaCopySetting.TabStop = false;
			this.groupBoxMediaCopySetting.Text = "*メディアコピー内容";
			// 
			// groupBoxCopyCounts
			// 
			this.groupBoxCopyCounts.Controls.Add(this.labelCopyNum);
			this.groupBoxCopyCounts.Location = new System.Drawing.Point(31, 33);
			this.groupBoxCopyCounts.Name = "groupBoxCopyCounts";
			this.groupBoxCopyCounts.Size = new System.Drawing.Size(192, 82);
			this.groupBoxCopyCounts.TabIndex = 0;
			this.groupBoxCopyCounts.TabStop = false;
			this.groupBoxCopyCounts.Text = "*コピー枚数";
			// 
			// labelCopyNum
			// 
			this.labelCopyNum.AutoSize = true;
			this.labelCopyNum.Location = new System.Drawing.Point(34, 36);
			this.labelCopyNum.Name = "labelCopyNum";
			this.labelCopyNum.Size = new System.Drawing.Size(32, 16);
			this.labelCopyNum.TabIndex = 0;
			this.labelCopyNum.Text = "*99";
			// 
			// labelCounts
			// 
			this.labelCounts.AutoSize = true;
			this.labelCounts.Location = new System.Drawing.Point(295, 44);
			this.labelCounts.Name = "labelCounts";
			this.labelCounts.Size = new System.Drawing.Size(48, 16);
			this.labelCounts.TabIndex = 1;
			this.labelCounts.Text = "*枚数";
			// 
			// buttonExecute
			// 
			this.buttonExecute.Location = new System.Drawing.Point(291, 168);
			this.buttonExecute.Name = "buttonExecute";
			this.buttonExecute.Size = new System.Drawing.Size(103, 30);
			this.buttonExecute.TabIndex = 2;
			this.buttonExecute.Text = "*実行";
			this.buttonExecute.UseVisualStyleBackColor = true;
			this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(291, 204);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(103, 30);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "*中止";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// numericUpDownPricingSheetNum
			// 
			this.numericUpDownPricingSheetNum.Location = new System.Drawing.Point(309, 63);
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
			this.numericUpDownPricingSheetNum.Size = new System.Drawing.Size(83, 23);
			this.numericUpDownPricingSheetNum.TabIndex = 4;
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
			// frmPricingSheetCheckMediaCopy
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(410, 244);
			this.ControlBox = false;
			this.Controls.Add(this.numericUpDownPricingSheetNum);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonExecute);
			this.Controls.Add(this.labelCounts);
			this.Controls.Add(this.groupBoxMediaCopySetting);
			this.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPricingSheetCheckMediaCopy";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "*価格シート打ち出し確認";
			this.TopMost = true;
			this.Shown += new System.EventHandler(this.frmPricingSheetCheckMediaCopy_Shown);
			this.Load += new System.EventHandler(this.frmPricingSheetCheckMediaCopy_Load);
			this.groupBoxMediaCopySetting.ResumeLayout(false);
			this.groupBoxCopyCounts.ResumeLayout(false);
			this.groupBoxCopyCounts.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPricingSheetNum)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.GroupBox groupBoxMediaCopySetting;
		private System.Windows.Forms.GroupBox groupBoxCopyCounts;
		private System.Windows.Forms.Label labelCopyNum;
		private System.Windows.Forms.Label labelCounts;
		private System.Windows.Forms.Button buttonExecute;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.NumericUpDown numericUpDownPricingSheetNum;
		private System.Windows.Forms.Timer timer1;
	}
}
