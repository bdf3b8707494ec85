namespace BrabeNix.Main
{
    partial class frmMain
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuTool = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToolSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvOrderList = new System.Windows.Forms.DataGridView();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRegistrationDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnShortCut01 = new System.Windows.Forms.Button();
            this.btnShortCut02 = new System.Windows.Forms.Button();
            this.btnShortCut03 = new System.Windows.Forms.Button();
            this.btnShortCut04 = new System.Windows.Forms.Button();
            this.btnShortCut05 = new System.Windows.Forms.Button();
            this.btnShortCut06 = new System.Windows.Forms.Button();
            this.btnShortCut07 = new System.Windows.Forms.Button();
            this.btnShortCut08 = new System.Windows.Forms.Button();
            this.btnShortCut09 = new System.Windows.Forms.Button();
            this.btnShortCut10 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnFileExport = new System.Windows.Forms.Button();
            this.btnSelectPCH = new System.Windows.Forms.Button();
            this.dlgFileExport = new System.Windows.Forms.FolderBrowserDialog();
            this.txtSelectedPCHNo = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOrderList)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTool});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(735, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuTool
            // 
            this.mnuTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuToolSetting});
            this.mnuTool.Name = "mnuTool";
            this.mnuTool.Size = new System.Drawing.Size(58, 20);
            this.mnuTool.Text = "★ツール";
            // 
            // mnuToolSetting
            // 
            this.mnuToolSetting.Name = "mnuToolSetting";
            this.mnuToolSetting.Size = new System.Drawing.Size(110, 22);
            this.mnuToolSetting.Text = "★設定";
            this.mnuToolSetting.Click += new System.EventHandler(this.mnuToolSetting_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "★オーダーリスト";
            // 
            // dgvOrderList
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvOrderList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvOrderList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOrderList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colStatus,
            this.colOrderNumber,
            this.colRegistrationDateTime,
            this.colGUID});
            this.dgvOrderList.Location = new System.Drawing.Point(28, 51);
            this.dgvOrderList.MultiSelect = false;
            this.dgvOrderList.Name = "dgvOrderList";
            this.dgvOrderList.RowHeadersVisible = false;
            this.dgvOrderList.RowTemplate.Height = 21;
            this.dgvOrderList.Size = new System.Drawing.Size(695, 217);
            this.dgvOrderList.TabIndex = 2;
            // 
            // colStatus
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colStatus.DefaultCellStyle = dataGridViewCellStyle2;
            this.colStatus.HeaderText = "★ステイタス";
            this.colStatus.Name = "colStatus";
            // 
            // colOrderNumber
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colOrderNumber.DefaultCellStyle = dataGridViewCellStyle3;
            this.colOrderNumber.HeaderText = "★オーダー番号";
            this.colOrderNumber.Name = "colOrderNumber";
            this.colOrderNumber.Width = 120;
            // 
            // colRegistrationDateTime
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colRegistrationDateTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.colRegistrationDateTime.HeaderText = "★登録日時";
            this.colRegistrationDateTime.Name = "colRegistrationDateTime";
            this.colRegistrationDateTime.Width = 200;
            // 
            // colGUID
            // 
            this.colGUID.HeaderText = "★GUID";
            this.colGUID.Name = "colGUID";
            this.colGUID.Visible = false;
            // 
            // btnShortCut01
            // 
            this.btnShortCut01.Location = new System.Drawing.Point(14, 18);
            this.btnShortCut01.Name = "btnShortCut01";
            this.btnShortCut01.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut01.TabIndex = 4;
            this.btnShortCut01.Tag = "0";
            this.btnShortCut01.Text = "★ショートカット01";
            this.btnShortCut01.UseVisualStyleBackColor = true;
            this.btnShortCut01.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut02
            // 
            this.btnShortCut02.Location = new System.Drawing.Point(14, 47);
            this.btnShortCut02.Name = "btnShortCut02";
            this.btnShortCut02.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut02.TabIndex = 5;
            this.btnShortCut02.Tag = "1";
            this.btnShortCut02.Text = "★ショートカット02";
            this.btnShortCut02.UseVisualStyleBackColor = true;
            this.btnShortCut02.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut03
            // 
            this.btnShortCut03.Location = new System.Drawing.Point(14, 76);
            this.btnShortCut03.Name = "btnShortCut03";
            this.btnShortCut03.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut03.TabIndex = 6;
            this.btnShortCut03.Tag = "2";
            this.btnShortCut03.Text = "★ショートカット03";
            this.btnShortCut03.UseVisualStyleBackColor = true;
            this.btnShortCut03.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut04
            // 
            this.btnShortCut04.Location = new System.Drawing.Point(14, 105);
            this.btnShortCut04.Name = "btnShortCut04";
            this.btnShortCut04.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut04.TabIndex = 7;
            this.btnShortCut04.Tag = "3";
            this.btnShortCut04.Text = "★ショートカット04";
            this.btnShortCut04.UseVisualStyleBackColor = true;
            this.btnShortCut04.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut05
            // 
            this.btnShortCut05.Location = new System.Drawing.Point(14, 134);
            this.btnShortCut05.Name = "btnShortCut05";
            this.btnShortCut05.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut05.TabIndex = 8;
            this.btnShortCut05.Tag = "4";
            this.btnShortCut05.Text = "★ショートカット05";
            this.btnShortCut05.UseVisualStyleBackColor = true;
            this.btnShortCut05.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut06
            // 
            this.btnShortCut06.Location = new System.Drawing.Point(391, 18);
            this.btnShortCut06.Name = "btnShortCut06";
            this.btnShortCut06.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut06.TabIndex = 9;
            this.btnShortCut06.Tag = "5";
            this.btnShortCut06.Text = "★ショートカット06";
            this.btnShortCut06.UseVisualStyleBackColor = true;
            this.btnShortCut06.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut07
            // 
            this.btnShortCut07.Location = new System.Drawing.Point(391, 47);
            this.btnShortCut07.Name = "btnShortCut07";
            this.btnShortCut07.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut07.TabIndex = 10;
            this.btnShortCut07.Tag = "6";
            this.btnShortCut07.Text = "★ショートカット07";
            this.btnShortCut07.UseVisualStyleBackColor = true;
            this.btnShortCut07.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut08
            // 
            this.btnShortCut08.Location = new System.Drawing.Point(391, 76);
            this.btnShortCut08.Name = "btnShortCut08";
            this.btnShortCut08.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut08.TabIndex = 11;
            this.btnShortCut08.Tag = "7";
            this.btnShortCut08.Text = "★ショートカット08";
            this.btnShortCut08.UseVisualStyleBackColor = true;
            this.btnShortCut08.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut09
            // 
            this.btnShortCut09.Location = new System.Drawing.Point(391, 105);
            this.btnShortCut09.Name = "btnShortCut09";
            this.btnShortCut09.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut09.TabIndex = 12;
            this.btnShortCut09.Tag = "8";
            this.btnShortCut09.Text = "★ショートカット09";
            this.btnShortCut09.UseVisualStyleBackColor = true;
            this.btnShortCut09.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // btnShortCut10
            // 
            this.btnShortCut10.Location = new System.Drawing.Point(391, 134);
            this.btnShortCut10.Name = "btnShortCut10";
            this.btnShortCut10.Size = new System.Drawing.Size(298, 23);
            this.btnShortCut10.TabIndex = 13;
            this.btnShortCut10.Tag = "9";
            this.btnShortCut10.Text = "★ショートカット10";
            this.btnShortCut10.UseVisualStyleBackColor = true;
            this.btnShortCut10.Click += new System.EventHandler(this.btnShortCut01_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnShortCut01);
            this.groupBox1.Controls.Add(this.btnShortCut10);
            this.groupBox1.Controls.Add(this.btnShortCut02);
            this.groupBox1.Controls.Add(this.btnShortCut09);
            this.groupBox1.Controls.Add(this.btnShortCut03);
            this.groupBox1.Controls.Add(this.btnShortCut08);
            this.groupBox1.Controls.Add(this.btnShortCut04);
            this.groupBox1.Controls.Add(this.btnShortCut07);
            this.groupBox1.Controls.Add(this.btnShortCut05);
            this.groupBox1.Controls.Add(this.btnShortCut06);
            this.groupBox1.Location = new System.Drawing.Point(14, 364);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(709, 171);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "★プリセットメニュー";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnFileExport);
            this.groupBox2.Controls.Add(this.btnSelectPCH);
            this.groupBox2.Location = new System.Drawing.Point(14, 285);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(709, 64);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "★処理メニュー";
            // 
            // btnFileExport
            // 
            this.btnFileExport.Location = new System.Drawing.Point(391, 27);
            this.btnFileExport.Name = "btnFileExport";
            this.btnFileExport.Size = new System.Drawing.Size(298, 23);
            this.btnFileExport.TabIndex = 6;
            this.btnFileExport.Tag = "0";
            this.btnFileExport.Text = "★画像データの取り出し";
            this.btnFileExport.UseVisualStyleBackColor = true;
            this.btnFileExport.Click += new System.EventHandler(this.btnFileExport_Click);
            // 
            // btnSelectPCH
            // 
            this.btnSelectPCH.Location = new System.Drawing.Point(14, 27);
            this.btnSelectPCH.Name = "btnSelectPCH";
            this.btnSelectPCH.Size = new System.Drawing.Size(298, 23);
            this.btnSelectPCH.TabIndex = 5;
            this.btnSelectPCH.Tag = "0";
            this.btnSelectPCH.Text = "★プリントチャンネル指定";
            this.btnSelectPCH.UseVisualStyleBackColor = true;
            this.btnSelectPCH.Click += new System.EventHandler(this.btnSelectPCH_Click);
            // 
            // txtSelectedPCHNo
            // 
            this.txtSelectedPCHNo.Location = new System.Drawing.Point(531, 26);
            this.txtSelectedPCHNo.Name = "txtSelectedPCHNo";
            this.txtSelectedPCHNo.Size = new System.Drawing.Size(100, 19);
            this.txtSelectedPCHNo.TabIndex = 16;
            this.txtSelectedPCHNo.Visible = false;
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(735, 541);
            this.Controls.Add(this.txtSelectedPCHNo);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dgvOrderList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "★SPC受付オーダー変換ソフト";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOrderList)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuTool;
        private System.Windows.Forms.ToolStripMenuItem mnuToolSetting;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgvOrderList;
        private System.Windows.Forms.Button btnShortCut01;
        private System.Windows.Forms.Button btnShortCut02;
        private System.Windows.Forms.Button btnShortCut03;
        private System.Windows.Forms.Button btnShortCut04;
        private System.Windows.Forms.Button btnShortCut05;
        private System.Windows.Forms.Button btnShortCut06;
        private System.Windows.Forms.Button btnShortCut07;
        private System.Windows.Forms.Button btnShortCut08;
        private System.Windows.Forms.Button btnShortCut09;
        private System.Windows.Forms.Button btnShortCut10;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnFileExport;
        private System.Windows.Forms.Button btnSelectPCH;
        private System.Windows.Forms.FolderBrowserDialog dlgFileExport;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRegistrationDateTime;
        private System.Windows.Forms.TextBox txtSelectedPCHNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGUID;
    }
}
