namespace ZENROTIX.Controller.OperationScreen
{
    partial class ViewerDlgForOrderInfo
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
            this.Btn_Occer = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.Cmd_Priority = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Cmd_StateMessageID = new System.Windows.Forms.ComboBox();
            this.Cmd_ReasonMessageID = new System.Windows.Forms.ComboBox();
            this.Cmd_FileTypeMessageID = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Cmb_resultReason = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBoxReorder = new System.Windows.Forms.GroupBox();
            this.labelReorderPrintType = new System.Windows.Forms.Label();
            this.Cmb_reorderPrintType = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBoxReorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // Btn_Occer
            // 
            this.Btn_Occer.Location = new System.Drawing.Point(156, 395);
            this.Btn_Occer.Name = "Btn_Occer";
            this.Btn_Occer.Size = new System.Drawing.Size(72, 33);
            this.Btn_Occer.TabIndex = 3;
            this.Btn_Occer.Text = "Occur";
            this.Btn_Occer.UseVisualStyleBackColor = true;
            this.Btn_Occer.Click += new System.EventHandler(this.Btn_Occer_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Btn_Cancel.Location = new System.Drawing.Point(234, 395);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(72, 33);
            this.Btn_Cancel.TabIndex = 4;
            this.Btn_Cancel.Text = "Cancel";
            this.Btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // Cmd_Priority
            // 
            this.Cmd_Priority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmd_Priority.FormattingEnabled = true;
            this.Cmd_Priority.Location = new System.Drawing.Point(70, 16);
            this.Cmd_Priority.Name = "Cmd_Priority";
            this.Cmd_Priority.Size = new System.Drawing.Size(210, 20);
            this.Cmd_Priority.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "Priority";
            // 
            // Cmd_StateMessageID
            // 
            this.Cmd_StateMessageID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmd_StateMessageID.FormattingEnabled = true;
            this.Cmd_StateMessageID.Location = new System.Drawing.Point(72, 36);
            this.Cmd_StateMessageID.Name = "Cmd_StateMessageID";
            this.Cmd_StateMessageID.Size = new System.Drawing.Size(210, 20);
            this.Cmd_StateMessageID.TabIndex = 4;
            // 
            // Cmd_ReasonMessageID
            // 
            this.Cmd_ReasonMessageID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmd_ReasonMessageID.FormattingEnabled = true;
            this.Cmd_ReasonMessageID.Location = new System.Drawing.Point(72, 71);
            this.Cmd_ReasonMessageID.Name = "Cmd_ReasonMessageID";
            this.Cmd_ReasonMessageID.Size = new System.Drawing.Size(210, 20);
            this.Cmd_ReasonMessageID.TabIndex = 5;
            // 
            // Cmd_FileTypeMessageID
            // 
            this.Cmd_FileTypeMessageID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmd_FileTypeMessageID.FormattingEnabled = true;
            this.Cmd_FileTypeMessageID.Location = new System.Drawing.Point(72, 101);
            this.Cmd_FileTypeMessageID.Name = "Cmd_FileTypeMessageID";
            this.Cmd_FileTypeMessageID.Size = new System.Drawing.Size(210, 20);
            this.Cmd_FileTypeMessageID.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "FileType";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "Reason";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(34, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "State";
            // 
            // Cmb_resultReason
            // 
            this.Cmb_resultReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_resultReason.FormattingEnabled = true;
            this.Cmb_resultReason.Location = new System.Drawing.Point(75, 18);
            this.Cmb_resultReason.Name = "Cmb_resultReason";
            this.Cmb_resultReason.Size = new System.Drawing.Size(210, 20);
            this.Cmb_resultReason.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "Reason";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.Cmb_resultReason);
            this.groupBox1.Location = new System.Drawing.Point(26, 264);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(305, 47);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Result";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.Cmd_FileTypeMessageID);
            this.groupBox2.Controls.Add(this.Cmd_ReasonMessageID);
            this.groupBox2.Controls.Add(this.Cmd_StateMessageID);
            this.groupBox2.Location = new System.Drawing.Point(26, 104);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(305, 142);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Reserve";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.Cmd_Priority);
            this.groupBox3.Location = new System.Drawing.Point(26, 34);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(305, 47);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "OrderInfo";
            // 
            // groupBoxReorder
            // 
            this.groupBoxReorder.Controls.Add(this.labelReorderPrintType);
            this.groupBoxReorder.Controls.Add(this.Cmb_reorderPrintType);
            this.groupBoxReorder.Location = new System.Drawing.Point(26, 332);
            this.groupBoxReorder.Name = "groupBoxReorder";
            this.groupBoxReorder.Size = new System.Drawing.Size(305, 47);
            this.groupBoxReorder.TabIndex = 12;
            this.groupBoxReorder.TabStop = false;
            this.groupBoxReorder.Text = "Reorder";
            // 
            // labelReorderPrintType
            // 
            this.labelReorderPrintType.AutoSize = true;
            this.labelReorderPrintType.Location = new System.Drawing.Point(14, 21);
            this.labelReorderPrintType.Name = "labelReorderPrintType";
            this.labelReorderPrintType.Size = new System.Drawing.Size(54, 12);
            this.labelReorderPrintType.TabIndex = 11;
            this.labelReorderPrintType.Text = "PrintType";
            // 
            // Cmb_reorderPrintType
            // 
            this.Cmb_reorderPrintType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_reorderPrintType.FormattingEnabled = true;
            this.Cmb_reorderPrintType.Location = new System.Drawing.Point(75, 18);
            this.Cmb_reorderPrintType.Name = "Cmb_reorderPrintType";
            this.Cmb_reorderPrintType.Size = new System.Drawing.Size(210, 20);
            this.Cmb_reorderPrintType.TabIndex = 10;
            // 
            // ViewerDlgForOrderInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(339, 440);
            this.ControlBox = false;
            this.Controls.Add(this.groupBoxReorder);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_Occer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewerDlgForOrderInfo";
            this.ShowIcon = false;
            this.Text = "@ViewerDlgForOrderInfo";
            this.Load += new System.EventHandler(this.ViewerDlgForOrderInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBoxReorder.ResumeLayout(false);
            this.groupBoxReorder.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button Btn_Occer;
        private System.Windows.Forms.Button Btn_Cancel;
        private System.Windows.Forms.ComboBox Cmd_Priority;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox Cmd_StateMessageID;
        private System.Windows.Forms.ComboBox Cmd_ReasonMessageID;
        private System.Windows.Forms.ComboBox Cmd_FileTypeMessageID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox Cmb_resultReason;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBoxReorder;
        private System.Windows.Forms.Label labelReorderPrintType;
        private System.Windows.Forms.ComboBox Cmb_reorderPrintType;
    }
}
