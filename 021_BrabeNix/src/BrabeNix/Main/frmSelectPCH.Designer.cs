namespace BrabeNix.Main
{
    partial class frmSelectPCH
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
            this.lblPCHNo = new System.Windows.Forms.Label();
            this.nudPCHNo = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPCHNo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPCHNo
            // 
            this.lblPCHNo.AutoSize = true;
            this.lblPCHNo.Location = new System.Drawing.Point(12, 20);
            this.lblPCHNo.Name = "lblPCHNo";
            this.lblPCHNo.Size = new System.Drawing.Size(90, 12);
            this.lblPCHNo.TabIndex = 1;
            this.lblPCHNo.Text = "PCH";
            // 
            // nudPCHNo
            // 
            this.nudPCHNo.Location = new System.Drawing.Point(110, 16);
            this.nudPCHNo.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudPCHNo.Name = "nudPCHNo";
            this.nudPCHNo.Size = new System.Drawing.Size(80, 19);
            this.nudPCHNo.TabIndex = 0;
            this.nudPCHNo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(14, 54);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(105, 54);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSelectPCH
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(206, 91);
            this.Controls.Add(this.lblPCHNo);
            this.Controls.Add(this.nudPCHNo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectPCH";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "★プリントチャンネル指定";
            ((System.ComponentModel.ISupportInitialize)(this.nudPCHNo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblPCHNo;
        private System.Windows.Forms.NumericUpDown nudPCHNo;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
