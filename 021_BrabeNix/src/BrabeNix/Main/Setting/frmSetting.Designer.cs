namespace BrabeNix.Main.Setting
{
    partial class frmSetting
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

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.lblOrderFolderForPrintAcceptance = new System.Windows.Forms.Label();
            this.lblTargetDPOFType = new System.Windows.Forms.Label();
            this.lblExcludedDPOFFile = new System.Windows.Forms.Label();
            this.lblExcludedNetwork = new System.Windows.Forms.Label();
            this.lblImageFileExportRootFolder = new System.Windows.Forms.Label();
            this.txtOrderFolderForPrintAcceptance = new System.Windows.Forms.TextBox();
            this.txtExcludedDPOFFile = new System.Windows.Forms.TextBox();
            this.txtExcludedNetworkName = new System.Windows.Forms.TextBox();
            this.txtExcludedNetworkPassword = new System.Windows.Forms.TextBox();
            this.txtImageFileExportRootFolder = new System.Windows.Forms.TextBox();
            this.cmbTargetDPOFType = new System.Windows.Forms.ComboBox();
            this.dgvTargetDPOF = new System.Windows.Forms.DataGridView();
            this.colTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIsUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPCHNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOutputFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIsSort = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colIsRename = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colNetworkName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetworkPassword = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTargetDPOF)).BeginInit();
            this.SuspendLayout();
            // 
            // lblOrderFolderForPrintAcceptance
            // 
            this.lblOrderFolderForPrintAcceptance.AutoSize = true;
            this.lblOrderFolderForPrintAcceptance.Location = new System.Drawing.Point(12, 15);
            this.lblOrderFolderForPrintAcceptance.Name = "lblOrderFolderForPrintAcceptance";
            this.lblOrderFolderForPrintAcceptance.Text = "Order folder (print acceptance)";
            // 
            // lblTargetDPOFType
            // 
            this.lblTargetDPOFType.AutoSize = true;
            this.lblTargetDPOFType.Location = new System.Drawing.Point(12, 42);
            this.lblTargetDPOFType.Name = "lblTargetDPOFType";
            this.lblTargetDPOFType.Text = "Orders taken in";
            // 
            // lblExcludedDPOFFile
            // 
            this.lblExcludedDPOFFile.AutoSize = true;
            this.lblExcludedDPOFFile.Location = new System.Drawing.Point(12, 69);
            this.lblExcludedDPOFFile.Name = "lblExcludedDPOFFile";
            this.lblExcludedDPOFFile.Text = "Output folder for orders with a PCH";
            // 
            // lblExcludedNetwork
            // 
            this.lblExcludedNetwork.AutoSize = true;
            this.lblExcludedNetwork.Location = new System.Drawing.Point(12, 96);
            this.lblExcludedNetwork.Name = "lblExcludedNetwork";
            this.lblExcludedNetwork.Text = "Network user / password";
            // 
            // lblImageFileExportRootFolder
            // 
            this.lblImageFileExportRootFolder.AutoSize = true;
            this.lblImageFileExportRootFolder.Location = new System.Drawing.Point(12, 123);
            this.lblImageFileExportRootFolder.Name = "lblImageFileExportRootFolder";
            this.lblImageFileExportRootFolder.Text = "Image export folder";
            // 
            // txtOrderFolderForPrintAcceptance
            // 
            this.txtOrderFolderForPrintAcceptance.Location = new System.Drawing.Point(230, 12);
            this.txtOrderFolderForPrintAcceptance.Name = "txtOrderFolderForPrintAcceptance";
            this.txtOrderFolderForPrintAcceptance.Size = new System.Drawing.Size(520, 19);
            this.txtOrderFolderForPrintAcceptance.TabIndex = 0;
            // 
            // txtExcludedDPOFFile
            // 
            this.txtExcludedDPOFFile.Location = new System.Drawing.Point(230, 66);
            this.txtExcludedDPOFFile.Name = "txtExcludedDPOFFile";
            this.txtExcludedDPOFFile.Size = new System.Drawing.Size(520, 19);
            this.txtExcludedDPOFFile.TabIndex = 1;
            // 
            // txtExcludedNetworkName
            // 
            this.txtExcludedNetworkName.Location = new System.Drawing.Point(230, 93);
            this.txtExcludedNetworkName.Name = "txtExcludedNetworkName";
            this.txtExcludedNetworkName.Size = new System.Drawing.Size(200, 19);
            this.txtExcludedNetworkName.TabIndex = 2;
            // 
            // txtExcludedNetworkPassword
            // 
            this.txtExcludedNetworkPassword.Location = new System.Drawing.Point(440, 93);
            this.txtExcludedNetworkPassword.Name = "txtExcludedNetworkPassword";
            this.txtExcludedNetworkPassword.Size = new System.Drawing.Size(200, 19);
            this.txtExcludedNetworkPassword.TabIndex = 3;
            // 
            // txtImageFileExportRootFolder
            // 
            this.txtImageFileExportRootFolder.Location = new System.Drawing.Point(230, 120);
            this.txtImageFileExportRootFolder.Name = "txtImageFileExportRootFolder";
            this.txtImageFileExportRootFolder.Size = new System.Drawing.Size(520, 19);
            this.txtImageFileExportRootFolder.TabIndex = 4;
            // 
            // cmbTargetDPOFType
            // 
            this.cmbTargetDPOFType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTargetDPOFType.Location = new System.Drawing.Point(230, 39);
            this.cmbTargetDPOFType.Name = "cmbTargetDPOFType";
            this.cmbTargetDPOFType.Size = new System.Drawing.Size(200, 20);
            this.cmbTargetDPOFType.TabIndex = 5;
            // 
            // dgvTargetDPOF
            // 
            this.dgvTargetDPOF.AllowUserToAddRows = false;
            this.dgvTargetDPOF.AllowUserToDeleteRows = false;
            this.dgvTargetDPOF.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTargetDPOF.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTitle,
            this.colIsUse,
            this.colName,
            this.colPCHNumber,
            this.colOutputFolder,
            this.colIsSort,
            this.colIsRename,
            this.colNetworkName,
            this.colNetworkPassword});
            this.dgvTargetDPOF.Location = new System.Drawing.Point(12, 152);
            this.dgvTargetDPOF.Name = "dgvTargetDPOF";
            this.dgvTargetDPOF.RowHeadersVisible = false;
            this.dgvTargetDPOF.RowTemplate.Height = 21;
            this.dgvTargetDPOF.Size = new System.Drawing.Size(740, 290);
            this.dgvTargetDPOF.TabIndex = 6;
            // 
            // colTitle
            // 
            this.colTitle.HeaderText = "No.";
            this.colTitle.Name = "colTitle";
            this.colTitle.ReadOnly = true;
            this.colTitle.Width = 40;
            // 
            // colIsUse
            // 
            this.colIsUse.HeaderText = "Use";
            this.colIsUse.Name = "colIsUse";
            this.colIsUse.Width = 40;
            // 
            // colName
            // 
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.Width = 110;
            // 
            // colPCHNumber
            // 
            this.colPCHNumber.HeaderText = "PCH";
            this.colPCHNumber.Name = "colPCHNumber";
            this.colPCHNumber.ValueType = typeof(int);
            this.colPCHNumber.Width = 50;
            // 
            // colOutputFolder
            // 
            this.colOutputFolder.HeaderText = "Output folder";
            this.colOutputFolder.Name = "colOutputFolder";
            this.colOutputFolder.Width = 200;
            // 
            // colIsSort
            // 
            this.colIsSort.HeaderText = "Sort";
            this.colIsSort.Name = "colIsSort";
            this.colIsSort.Width = 45;
            // 
            // colIsRename
            // 
            this.colIsRename.HeaderText = "Rename";
            this.colIsRename.Name = "colIsRename";
            this.colIsRename.Width = 55;
            // 
            // colNetworkName
            // 
            this.colNetworkName.HeaderText = "Network user";
            this.colNetworkName.Name = "colNetworkName";
            this.colNetworkName.Width = 90;
            // 
            // colNetworkPassword
            // 
            this.colNetworkPassword.HeaderText = "Password";
            this.colNetworkPassword.Name = "colNetworkPassword";
            this.colNetworkPassword.Width = 90;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(586, 452);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(672, 452);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(766, 487);
            this.Controls.Add(this.lblOrderFolderForPrintAcceptance);
            this.Controls.Add(this.lblTargetDPOFType);
            this.Controls.Add(this.lblExcludedDPOFFile);
            this.Controls.Add(this.lblExcludedNetwork);
            this.Controls.Add(this.lblImageFileExportRootFolder);
            this.Controls.Add(this.txtOrderFolderForPrintAcceptance);
            this.Controls.Add(this.txtExcludedDPOFFile);
            this.Controls.Add(this.txtExcludedNetworkName);
            this.Controls.Add(this.txtExcludedNetworkPassword);
            this.Controls.Add(this.txtImageFileExportRootFolder);
            this.Controls.Add(this.cmbTargetDPOFType);
            this.Controls.Add(this.dgvTargetDPOF);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "★設定";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTargetDPOF)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblOrderFolderForPrintAcceptance;
        private System.Windows.Forms.Label lblTargetDPOFType;
        private System.Windows.Forms.Label lblExcludedDPOFFile;
        private System.Windows.Forms.Label lblExcludedNetwork;
        private System.Windows.Forms.Label lblImageFileExportRootFolder;
        private System.Windows.Forms.TextBox txtOrderFolderForPrintAcceptance;
        private System.Windows.Forms.TextBox txtExcludedDPOFFile;
        private System.Windows.Forms.TextBox txtExcludedNetworkName;
        private System.Windows.Forms.TextBox txtExcludedNetworkPassword;
        private System.Windows.Forms.TextBox txtImageFileExportRootFolder;
        private System.Windows.Forms.ComboBox cmbTargetDPOFType;
        private System.Windows.Forms.DataGridView dgvTargetDPOF;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTitle;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsUse;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPCHNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOutputFolder;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsSort;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsRename;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNetworkName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNetworkPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
