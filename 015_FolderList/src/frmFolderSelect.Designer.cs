namespace FolderList
{
    partial class frmFolderSelect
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
            this.dgvFolderPath = new System.Windows.Forms.DataGridView();
            this.colFolderPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDriveChange = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFolderPath)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvFolderPath
            // 
            this.dgvFolderPath.AllowUserToAddRows = false;
            this.dgvFolderPath.AllowUserToDeleteRows = false;
            this.dgvFolderPath.AllowUserToResizeColumns = false;
            this.dgvFolderPath.AllowUserToResizeRows = false;
            this.dgvFolderPath.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFolderPath.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFolderPath});
            this.dgvFolderPath.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgvFolderPath.Location = new System.Drawing.Point(0, 0);
            this.dgvFolderPath.MultiSelect = false;
            this.dgvFolderPath.Name = "dgvFolderPath";
            this.dgvFolderPath.ReadOnly = true;
            this.dgvFolderPath.RowHeadersVisible = false;
            this.dgvFolderPath.RowTemplate.Height = 21;
            this.dgvFolderPath.Size = new System.Drawing.Size(636, 150);
            this.dgvFolderPath.TabIndex = 2;
            this.dgvFolderPath.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFolderPath_CellDoubleClick);
            this.dgvFolderPath.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFolderPath_CellContentDoubleClick);
            // 
            // colFolderPath
            // 
            this.colFolderPath.HeaderText = "★フォルダ";
            this.colFolderPath.Name = "colFolderPath";
            this.colFolderPath.ReadOnly = true;
            this.colFolderPath.Width = 600;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(356, 205);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(131, 45);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "★OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(493, 205);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(131, 45);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "★戻る";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDriveChange
            // 
            this.btnDriveChange.Location = new System.Drawing.Point(12, 156);
            this.btnDriveChange.Name = "btnDriveChange";
            this.btnDriveChange.Size = new System.Drawing.Size(131, 45);
            this.btnDriveChange.TabIndex = 3;
            this.btnDriveChange.Text = "★ドライブ変更";
            this.btnDriveChange.UseVisualStyleBackColor = true;
            this.btnDriveChange.Click += new System.EventHandler(this.btnDriveChange_Click);
            // 
            // frmFolderSelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(636, 262);
            this.ControlBox = false;
            this.Controls.Add(this.btnDriveChange);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvFolderPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmFolderSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "★フォルダ選択";
            this.Load += new System.EventHandler(this.frmFolderRegist_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFolderPath)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dgvFolderPath;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDriveChange;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFolderPath;
    }
}
