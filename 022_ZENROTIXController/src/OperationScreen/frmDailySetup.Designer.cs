using System;
using System.ComponentModel;
using System.Windows.Forms;

using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    partial class frmDailySetup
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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDailySetup));
            this.label1 = new System.Windows.Forms.Label();
            this.lbl11 = new System.Windows.Forms.Label();
            this.lbl12 = new System.Windows.Forms.Label();
            this.lbl13 = new System.Windows.Forms.Label();
            this.lbl14 = new System.Windows.Forms.Label();
            this.lbl15 = new System.Windows.Forms.Label();
            this.lbl16 = new System.Windows.Forms.Label();
            this.lbl17 = new System.Windows.Forms.Label();
            this.lbl01 = new LabelFitting();
            this.lbl02 = new LabelFitting();
            this.lbl03 = new LabelFitting();
            this.lbl04 = new LabelFitting();
            this.lbl05 = new LabelFitting();
            this.lbl06 = new LabelFitting();
            this.lbl07 = new LabelFitting();
            this.lbl10 = new System.Windows.Forms.Label();
            this.lbl00 = new LabelFitting();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new Button();
            this.btnExe = new Button();
            this.btnOutput7 = new System.Windows.Forms.RadioButton();
            this.btnOutput6 = new System.Windows.Forms.RadioButton();
            this.btnOutput5 = new System.Windows.Forms.RadioButton();
            this.btnOutput4 = new System.Windows.Forms.RadioButton();
            this.btnOutput3 = new System.Windows.Forms.RadioButton();
            this.btnOutput2 = new System.Windows.Forms.RadioButton();
            this.btnOutput1 = new System.Windows.Forms.RadioButton();
            this.btnOutput0 = new System.Windows.Forms.RadioButton();
            this.timCheck = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 24);
            this.label1.TabIndex = 8;
            this.label1.Text = "出力機器";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl11
            // 
            this.lbl11.Location = new System.Drawing.Point(352, 88);
            this.lbl11.Name = "lbl11";
            this.lbl11.Size = new System.Drawing.Size(120, 34);
            this.lbl11.TabIndex = 47;
            this.lbl11.Text = "完了";
            this.lbl11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl12
            // 
            this.lbl12.Location = new System.Drawing.Point(352, 128);
            this.lbl12.Name = "lbl12";
            this.lbl12.Size = new System.Drawing.Size(120, 34);
            this.lbl12.TabIndex = 46;
            this.lbl12.Text = "完了";
            this.lbl12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl13
            // 
            this.lbl13.Location = new System.Drawing.Point(352, 168);
            this.lbl13.Name = "lbl13";
            this.lbl13.Size = new System.Drawing.Size(120, 34);
            this.lbl13.TabIndex = 45;
            this.lbl13.Text = "完了";
            this.lbl13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl14
            // 
            this.lbl14.Location = new System.Drawing.Point(352, 208);
            this.lbl14.Name = "lbl14";
            this.lbl14.Size = new System.Drawing.Size(120, 34);
            this.lbl14.TabIndex = 44;
            this.lbl14.Text = "完了";
            this.lbl14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl15
            // 
            this.lbl15.Location = new System.Drawing.Point(352, 248);
            this.lbl15.Name = "lbl15";
            this.lbl15.Size = new System.Drawing.Size(120, 34);
            this.lbl15.TabIndex = 43;
            this.lbl15.Text = "完了";
            this.lbl15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl16
            // 
            this.lbl16.Location = new System.Drawing.Point(352, 288);
            this.lbl16.Name = "lbl16";
            this.lbl16.Size = new System.Drawing.Size(120, 34);
            this.lbl16.TabIndex = 42;
            this.lbl16.Text = "完了";
            this.lbl16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl17
            // 
            this.lbl17.Location = new System.Drawing.Point(352, 328);
            this.lbl17.Name = "lbl17";
            this.lbl17.Size = new System.Drawing.Size(120, 34);
            this.lbl17.TabIndex = 41;
            this.lbl17.Text = "完了";
            this.lbl17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl01
            // 
            this.lbl01.Location = new System.Drawing.Point(224, 88);
            this.lbl01.Name = "lbl01";
            this.lbl01.Size = new System.Drawing.Size(120, 34);
            this.lbl01.TabIndex = 40;
            this.lbl01.Text = "オンライン";
            this.lbl01.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl02
            // 
            this.lbl02.Location = new System.Drawing.Point(224, 128);
            this.lbl02.Name = "lbl02";
            this.lbl02.Size = new System.Drawing.Size(120, 34);
            this.lbl02.TabIndex = 39;
            this.lbl02.Text = "オンライン";
            this.lbl02.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl03
            // 
            this.lbl03.Location = new System.Drawing.Point(224, 168);
            this.lbl03.Name = "lbl03";
            this.lbl03.Size = new System.Drawing.Size(120, 34);
            this.lbl03.TabIndex = 38;
            this.lbl03.Text = "オンライン";
            this.lbl03.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl04
            // 
            this.lbl04.Location = new System.Drawing.Point(224, 208);
            this.lbl04.Name = "lbl04";
            this.lbl04.Size = new System.Drawing.Size(120, 34);
            this.lbl04.TabIndex = 37;
            this.lbl04.Text = "オンライン";
            this.lbl04.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl05
            // 
            this.lbl05.Location = new System.Drawing.Point(224, 248);
            this.lbl05.Name = "lbl05";
            this.lbl05.Size = new System.Drawing.Size(120, 34);
            this.lbl05.TabIndex = 36;
            this.lbl05.Text = "オンライン";
            this.lbl05.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl06
            // 
            this.lbl06.Location = new System.Drawing.Point(224, 288);
            this.lbl06.Name = "lbl06";
            this.lbl06.Size = new System.Drawing.Size(120, 34);
            this.lbl06.TabIndex = 35;
            this.lbl06.Text = "オンライン";
            this.lbl06.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl07
            // 
            this.lbl07.Location = new System.Drawing.Point(224, 328);
            this.lbl07.Name = "lbl07";
            this.lbl07.Size = new System.Drawing.Size(120, 34);
            this.lbl07.TabIndex = 34;
            this.lbl07.Text = "オンライン";
            this.lbl07.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl10
            // 
            this.lbl10.Location = new System.Drawing.Point(352, 48);
            this.lbl10.Name = "lbl10";
            this.lbl10.Size = new System.Drawing.Size(120, 34);
            this.lbl10.TabIndex = 33;
            this.lbl10.Text = "完了";
            this.lbl10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl00
            // 
            this.lbl00.Location = new System.Drawing.Point(224, 48);
            this.lbl00.Name = "lbl00";
            this.lbl00.Size = new System.Drawing.Size(120, 34);
            this.lbl00.TabIndex = 32;
            this.lbl00.Text = "オンライン";
            this.lbl00.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(352, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 24);
            this.label2.TabIndex = 31;
            this.label2.Text = "状態";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(361, 404);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 34);
            this.btnCancel.TabIndex = 49;
            this.btnCancel.Text = "中止";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnExe
            // 
            this.btnExe.Location = new System.Drawing.Point(224, 404);
            this.btnExe.Name = "btnExe";
            this.btnExe.Size = new System.Drawing.Size(120, 34);
            this.btnExe.TabIndex = 48;
            this.btnExe.Text = "実行";
            this.btnExe.UseVisualStyleBackColor = true;
            this.btnExe.Click += new System.EventHandler(this.btnExe_Click);
            // btnOutput7
            this.btnOutput7.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput7.AutoCheck = false;
            this.btnOutput7.Location = new System.Drawing.Point(18, 328);
            this.btnOutput7.Name = "btnOutput7";
            this.btnOutput7.Size = new System.Drawing.Size(200, 34);
            this.btnOutput7.TabIndex = 57;
            this.btnOutput7.TabStop = true;
            this.btnOutput7.Tag = "7";
            this.btnOutput7.Text = "QSS-3320";
            this.btnOutput7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput7.UseMnemonic = false;
            this.btnOutput7.UseVisualStyleBackColor = true;
            this.btnOutput7.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput6
            this.btnOutput6.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput6.AutoCheck = false;
            this.btnOutput6.Location = new System.Drawing.Point(18, 288);
            this.btnOutput6.Name = "btnOutput6";
            this.btnOutput6.Size = new System.Drawing.Size(200, 34);
            this.btnOutput6.TabIndex = 56;
            this.btnOutput6.TabStop = true;
            this.btnOutput6.Tag = "6";
            this.btnOutput6.Text = "QSS-3320";
            this.btnOutput6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput6.UseMnemonic = false;
            this.btnOutput6.UseVisualStyleBackColor = true;
            this.btnOutput6.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput5
            this.btnOutput5.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput5.AutoCheck = false;
            this.btnOutput5.Location = new System.Drawing.Point(18, 248);
            this.btnOutput5.Name = "btnOutput5";
            this.btnOutput5.Size = new System.Drawing.Size(200, 34);
            this.btnOutput5.TabIndex = 55;
            this.btnOutput5.TabStop = true;
            this.btnOutput5.Tag = "5";
            this.btnOutput5.Text = "QSS-3320";
            this.btnOutput5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput5.UseMnemonic = false;
            this.btnOutput5.UseVisualStyleBackColor = true;
            this.btnOutput5.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput4
            this.btnOutput4.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput4.AutoCheck = false;
            this.btnOutput4.Location = new System.Drawing.Point(18, 208);
            this.btnOutput4.Name = "btnOutput4";
            this.btnOutput4.Size = new System.Drawing.Size(200, 34);
            this.btnOutput4.TabIndex = 54;
            this.btnOutput4.TabStop = true;
            this.btnOutput4.Tag = "4";
            this.btnOutput4.Text = "QSS-3320";
            this.btnOutput4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput4.UseMnemonic = false;
            this.btnOutput4.UseVisualStyleBackColor = true;
            this.btnOutput4.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput3
            this.btnOutput3.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput3.AutoCheck = false;
            this.btnOutput3.Location = new System.Drawing.Point(18, 168);
            this.btnOutput3.Name = "btnOutput3";
            this.btnOutput3.Size = new System.Drawing.Size(200, 34);
            this.btnOutput3.TabIndex = 53;
            this.btnOutput3.TabStop = true;
            this.btnOutput3.Tag = "3";
            this.btnOutput3.Text = "QSS-3320";
            this.btnOutput3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput3.UseMnemonic = false;
            this.btnOutput3.UseVisualStyleBackColor = true;
            this.btnOutput3.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput2
            this.btnOutput2.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput2.AutoCheck = false;
            this.btnOutput2.Location = new System.Drawing.Point(18, 128);
            this.btnOutput2.Name = "btnOutput2";
            this.btnOutput2.Size = new System.Drawing.Size(200, 34);
            this.btnOutput2.TabIndex = 52;
            this.btnOutput2.TabStop = true;
            this.btnOutput2.Tag = "2";
            this.btnOutput2.Text = "QSS-3320";
            this.btnOutput2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput2.UseMnemonic = false;
            this.btnOutput2.UseVisualStyleBackColor = true;
            this.btnOutput2.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput1
            this.btnOutput1.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput1.AutoCheck = false;
            this.btnOutput1.Location = new System.Drawing.Point(18, 88);
            this.btnOutput1.Name = "btnOutput1";
            this.btnOutput1.Size = new System.Drawing.Size(200, 34);
            this.btnOutput1.TabIndex = 51;
            this.btnOutput1.TabStop = true;
            this.btnOutput1.Tag = "1";
            this.btnOutput1.Text = "QSS-3320";
            this.btnOutput1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput1.UseMnemonic = false;
            this.btnOutput1.UseVisualStyleBackColor = true;
            this.btnOutput1.Click += new System.EventHandler(this.btnOutput0_Click);
            // btnOutput0
            this.btnOutput0.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnOutput0.AutoCheck = false;
            this.btnOutput0.Location = new System.Drawing.Point(18, 48);
            this.btnOutput0.Name = "btnOutput0";
            this.btnOutput0.Size = new System.Drawing.Size(200, 34);
            this.btnOutput0.TabIndex = 50;
            this.btnOutput0.TabStop = true;
            this.btnOutput0.Tag = "0";
            this.btnOutput0.Text = "QSS-3320";
            this.btnOutput0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOutput0.UseMnemonic = false;
            this.btnOutput0.UseVisualStyleBackColor = true;
            this.btnOutput0.Click += new System.EventHandler(this.btnOutput0_Click);
            // 
            // timCheck
            // 
            this.timCheck.Interval = 1000;
            this.timCheck.Tick += new System.EventHandler(this.timCheck_Tick);
            // 
            // frmDailySetup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(502, 450);
            this.ControlBox = false;
            this.Controls.Add(btnOutput7);
            this.Controls.Add(btnOutput6);
            this.Controls.Add(btnOutput5);
            this.Controls.Add(btnOutput4);
            this.Controls.Add(btnOutput3);
            this.Controls.Add(btnOutput2);
            this.Controls.Add(btnOutput1);
            this.Controls.Add(btnOutput0);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnExe);
            this.Controls.Add(lbl11);
            this.Controls.Add(lbl12);
            this.Controls.Add(lbl13);
            this.Controls.Add(lbl14);
            this.Controls.Add(lbl15);
            this.Controls.Add(lbl16);
            this.Controls.Add(lbl17);
            this.Controls.Add(lbl01);
            this.Controls.Add(lbl02);
            this.Controls.Add(lbl03);
            this.Controls.Add(lbl04);
            this.Controls.Add(lbl05);
            this.Controls.Add(lbl06);
            this.Controls.Add(lbl07);
            this.Controls.Add(lbl10);
            this.Controls.Add(lbl00);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDailySetup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "デイリーセットアップ";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDailySetup_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmDailySetup_MouseClick);
            this.Enter += new System.EventHandler(this.frmDailySetup_Enter);
            this.Activated += new System.EventHandler(this.frmDailySetup_Activated);
            this.Click += new System.EventHandler(this.frmDailySetup_Click);
            this.Load += new System.EventHandler(this.frmDailySetup_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl11;
        private System.Windows.Forms.Label lbl12;
        private System.Windows.Forms.Label lbl13;
        private System.Windows.Forms.Label lbl14;
        private System.Windows.Forms.Label lbl15;
        private System.Windows.Forms.Label lbl16;
        private System.Windows.Forms.Label lbl17;
        private System.Windows.Forms.Label lbl01;
        private System.Windows.Forms.Label lbl02;
        private System.Windows.Forms.Label lbl03;
        private System.Windows.Forms.Label lbl04;
        private System.Windows.Forms.Label lbl05;
        private System.Windows.Forms.Label lbl06;
        private System.Windows.Forms.Label lbl07;
        private System.Windows.Forms.Label lbl10;
        private System.Windows.Forms.Label lbl00;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExe;
        private RadioButton btnOutput7;
        private RadioButton btnOutput6;
        private RadioButton btnOutput5;
        private RadioButton btnOutput4;
        private RadioButton btnOutput3;
        private RadioButton btnOutput2;
        private RadioButton btnOutput1;
        private RadioButton btnOutput0;
        private System.Windows.Forms.Timer timCheck;

    }
}
