namespace ZENROTIX.Controller.OperationScreen
{
    partial class pchListRowSetFrm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.listView_RowDsp = new System.Windows.Forms.ListView();
            this.button_NoCancel = new System.Windows.Forms.Button();
            this.button_YesOk = new System.Windows.Forms.Button();
            this.button_Up = new System.Windows.Forms.Button();
            this.button_Down = new System.Windows.Forms.Button();
            this.button_Dsp = new System.Windows.Forms.Button();
            this.button_NoDsp = new System.Windows.Forms.Button();
            this.label_RowWide1 = new System.Windows.Forms.Label();
            this.textBox_RowWide = new System.Windows.Forms.TextBox();
            this.label_RowWide2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listView_RowDsp
            // 
            this.listView_RowDsp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_RowDsp.CheckBoxes = true;
            this.listView_RowDsp.FullRowSelect = true;
            this.listView_RowDsp.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView_RowDsp.HideSelection = false;
            this.listView_RowDsp.Location = new System.Drawing.Point(16, 16);
            this.listView_RowDsp.Margin = new System.Windows.Forms.Padding(4);
            this.listView_RowDsp.MultiSelect = false;
            this.listView_RowDsp.Name = "listView_RowDsp";
            this.listView_RowDsp.Size = new System.Drawing.Size(433, 210);
            this.listView_RowDsp.TabIndex = 0;
            this.listView_RowDsp.UseCompatibleStateImageBehavior = false;
            this.listView_RowDsp.View = System.Windows.Forms.View.Details;
            this.listView_RowDsp.SelectedIndexChanged += new System.EventHandler(this.listView_RowDsp_SelectedIndexChanged);
            this.listView_RowDsp.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_RowDsp_ItemCheck);
            // 
            // button_NoCancel
            // 
            this.button_NoCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_NoCancel.Location = new System.Drawing.Point(417, 261);
            this.button_NoCancel.Margin = new System.Windows.Forms.Padding(4);
            this.button_NoCancel.Name = "button_NoCancel";
            this.button_NoCancel.Size = new System.Drawing.Size(160, 34);
            this.button_NoCancel.TabIndex = 1;
            this.button_NoCancel.Text = "@No:Cancel";
            this.button_NoCancel.UseVisualStyleBackColor = true;
            this.button_NoCancel.Click += new System.EventHandler(this.button_NoCancel_Click);
            // 
            // button_YesOk
            // 
            this.button_YesOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_YesOk.Location = new System.Drawing.Point(249, 261);
            this.button_YesOk.Margin = new System.Windows.Forms.Padding(4);
            this.button_YesOk.Name = "button_YesOk";
            this.button_YesOk.Size = new System.Drawing.Size(160, 34);
            this.button_YesOk.TabIndex = 2;
            this.button_YesOk.Text = "@Yes:Ok";
            this.button_YesOk.UseVisualStyleBackColor = true;
            this.button_YesOk.Click += new System.EventHandler(this.button_YesOk_Click);
            // 
            // button_Up
            // 
            this.button_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Up.Location = new System.Drawing.Point(457, 16);
            this.button_Up.Margin = new System.Windows.Forms.Padding(4);
            this.button_Up.Name = "button_Up";
            this.button_Up.Size = new System.Drawing.Size(120, 34);
            this.button_Up.TabIndex = 3;
            this.button_Up.Text = "@上へ";
            this.button_Up.UseVisualStyleBackColor = true;
            this.button_Up.Click += new System.EventHandler(this.button_Up_Click);
            // 
            // button_Down
            // 
            this.button_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Down.Location = new System.Drawing.Point(457, 58);
            this.button_Down.Margin = new System.Windows.Forms.Padding(4);
            this.button_Down.Name = "button_Down";
            this.button_Down.Size = new System.Drawing.Size(120, 34);
            this.button_Down.TabIndex = 4;
            this.button_Down.Text = "@下へ";
            this.button_Down.UseVisualStyleBackColor = true;
            this.button_Down.Click += new System.EventHandler(this.button_Down_Click);
            // 
            // button_Dsp
            // 
            this.button_Dsp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Dsp.Location = new System.Drawing.Point(457, 100);
            this.button_Dsp.Margin = new System.Windows.Forms.Padding(4);
            this.button_Dsp.Name = "button_Dsp";
            this.button_Dsp.Size = new System.Drawing.Size(120, 34);
            this.button_Dsp.TabIndex = 5;
            this.button_Dsp.Text = "@表示";
            this.button_Dsp.UseVisualStyleBackColor = true;
            this.button_Dsp.Click += new System.EventHandler(this.button_Dsp_Click);
            // 
            // button_NoDsp
            // 
            this.button_NoDsp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_NoDsp.Location = new System.Drawing.Point(457, 142);
            this.button_NoDsp.Margin = new System.Windows.Forms.Padding(4);
            this.button_NoDsp.Name = "button_NoDsp";
            this.button_NoDsp.Size = new System.Drawing.Size(120, 34);
            this.button_NoDsp.TabIndex = 6;
            this.button_NoDsp.Text = "@非表示";
            this.button_NoDsp.UseVisualStyleBackColor = true;
            this.button_NoDsp.Click += new System.EventHandler(this.button_NoDsp_Click);
            // 
            // label_RowWide1
            // 
            this.label_RowWide1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.label_RowWide1.AutoSize = true;
            this.label_RowWide1.Location = new System.Drawing.Point(13, 236);
            this.label_RowWide1.Name = "label_RowWide1";
            this.label_RowWide1.Size = new System.Drawing.Size(64, 16);
            this.label_RowWide1.TabIndex = 7;
            this.label_RowWide1.Text = "@列の幅";
            // 
            // textBox_RowWide
            // 
            this.textBox_RowWide.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox_RowWide.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBox_RowWide.Location = new System.Drawing.Point(116, 233);
            this.textBox_RowWide.Name = "textBox_RowWide";
            this.textBox_RowWide.ShortcutsEnabled = false;
            this.textBox_RowWide.Size = new System.Drawing.Size(80, 23);
            this.textBox_RowWide.TabIndex = 8;
            this.textBox_RowWide.Leave += new System.EventHandler(this.textBox_RowWide_Leave);
            this.textBox_RowWide.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_RowWide_KeyPress);
            this.textBox_RowWide.TextChanged += new System.EventHandler(this.textBox_RowWide_TextChanged);
            // 
            // label_RowWide2
            // 
            this.label_RowWide2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.label_RowWide2.AutoSize = true;
            this.label_RowWide2.Location = new System.Drawing.Point(202, 236);
            this.label_RowWide2.Name = "label_RowWide2";
            this.label_RowWide2.Size = new System.Drawing.Size(80, 16);
            this.label_RowWide2.TabIndex = 9;
            this.label_RowWide2.Text = "@ピクセル";
            // 
            // pchListRowSetFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(590, 308);
            this.ControlBox = false;
            this.Controls.Add(this.label_RowWide2);
            this.Controls.Add(this.textBox_RowWide);
            this.Controls.Add(this.label_RowWide1);
            this.Controls.Add(this.button_NoDsp);
            this.Controls.Add(this.button_Dsp);
            this.Controls.Add(this.button_Down);
            this.Controls.Add(this.button_Up);
            this.Controls.Add(this.button_YesOk);
            this.Controls.Add(this.button_NoCancel);
            this.Controls.Add(this.listView_RowDsp);
            this.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "pchListRowSetFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "pchListRowSetFrm";
            this.Load += new System.EventHandler(this.pchListRowSetFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView listView_RowDsp;
        private System.Windows.Forms.Button button_NoCancel;
        private System.Windows.Forms.Button button_YesOk;
        private System.Windows.Forms.Button button_Up;
        private System.Windows.Forms.Button button_Down;
        private System.Windows.Forms.Button button_Dsp;
        private System.Windows.Forms.Button button_NoDsp;
        private System.Windows.Forms.Label label_RowWide1;
        private System.Windows.Forms.TextBox textBox_RowWide;
        private System.Windows.Forms.Label label_RowWide2;
    }
}
