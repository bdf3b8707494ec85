using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.ShortCut
{
	internal partial class CShortCutFuncForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// ボタン
		/// </summary>
		private CSCButton button_custom0;
		private CSCButton button_custom1;
		private CSCButton button_custom2;
		private CSCButton button_custom3;
		private CSCButton button_custom4;
		private CSCButton button_custom5;
		private CSCButton button_custom6;
		private CSCButton button_custom7;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Button button_config0;
		private System.Windows.Forms.Button button_config1;
		private System.Windows.Forms.Button button_config2;
		private System.Windows.Forms.Button button_config3;
		private System.Windows.Forms.Button button_config4;
		private System.Windows.Forms.Button button_config5;
		private System.Windows.Forms.Button button_config6;
		private System.Windows.Forms.Button button_config7;
		private System.Windows.Forms.Label label1;
		private CSCButton button_preSet7;
		private System.Windows.Forms.Label label_preSet0;
		private CSCButton button_preSet6;
		private System.Windows.Forms.Label label_preSet1;
		private CSCButton button_preSet5;
		private System.Windows.Forms.Label label_preSet2;
		private CSCButton button_preSet4;
		private System.Windows.Forms.Label label_preSet3;
		private CSCButton button_preSet3;
		private System.Windows.Forms.Label label_preSet4;
		private System.Windows.Forms.Label label_preSet5;
		private CSCButton button_preSet2;
		private System.Windows.Forms.Label label_preSet6;
		private CSCButton button_preSet0;
		private System.Windows.Forms.Label label_preSet7;
		private CSCButton button_preSet1;
		private GroupBox groupBox1;
		private Panel panel1;
		private Panel panel2;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CShortCutFuncForm));
			this.button_custom0 = new CShortCutFuncForm.CSCButton();
			this.button_custom1 = new CShortCutFuncForm.CSCButton();
			this.button_custom2 = new CShortCutFuncForm.CSCButton();
			this.button_custom3 = new CShortCutFuncForm.CSCButton();
			this.button_custom4 = new CShortCutFuncForm.CSCButton();
			this.button_custom5 = new CShortCutFuncForm.CSCButton();
			this.button_custom6 = new CShortCutFuncForm.CSCButton();
			this.button_custom7 = new CShortCutFuncForm.CSCButton();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.button_config0 = new System.Windows.Forms.Button();
			this.button_config1 = new System.Windows.Forms.Button();
			this.button_config2 = new System.Windows.Forms.Button();
			this.button_config3 = new System.Windows.Forms.Button();
			this.button_config4 = new System.Windows.Forms.Button();
			this.button_config5 = new System.Windows.Forms.Button();
			this.button_config6 = new System.Windows.Forms.Button();
			this.button_config7 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.button_preSet7 = new CShortCutFuncForm.CSCButton();
			this.label_preSet0 = new System.Windows.Forms.Label();
			this.button_preSet6 = new CShortCutFuncForm.CSCButton();
			this.label_preSet1 = new System.Windows.Forms.Label();
			this.button_preSet5 = new CShortCutFuncForm.CSCButton();
			this.label_preSet2 = new System.Windows.Forms.Label();
			this.button_preSet4 = new CShortCutFuncForm.CSCButton();
			this.label_preSet3 = new System.Windows.Forms.Label();
			this.button_preSet3 = new CShortCutFuncForm.CSCButton();
			this.label_preSet4 = new System.Windows.Forms.Label();
			this.label_preSet5 = new System.Windows.Forms.Label();
			this.button_preSet2 = new CShortCutFuncForm.CSCButton();
			this.label_preSet6 = new System.Windows.Forms.Label();
			this.button_preSet0 = new CShortCutFuncForm.CSCButton();
			this.label_preSet7 = new System.Windows.Forms.Label();
			this.button_preSet1 = new CShortCutFuncForm.CSCButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_custom0
			// 
			this.button_custom0.Location = new System.Drawing.Point(28, 286);
			this.button_custom0.Name = "button_custom0";
			this.button_custom0.ScreenInfo = null;
			this.button_custom0.Size = new System.Drawing.Size(298, 23);
			this.button_custom0.TabIndex = 8;
			this.button_custom0.TabStop = false;
			this.button_custom0.Tag = "";
			this.button_custom0.UseVisualStyleBackColor = true;
			// 
			// button_custom1
			// 
			this.button_custom1.Location = new System.Drawing.Point(28, 315);
			this.button_custom1.Name = "button_custom1";
			this.button_custom1.ScreenInfo = null;
			this.button_custom1.Size = new System.Drawing.Size(298, 23);
			this.button_custom1.TabIndex = 10;
			this.button_custom1.TabStop = false;
			this.button_custom1.Tag = "";
			this.button_custom1.UseVisualStyleBackColor = true;
			// 
			// button_custom2
			// 
			this.button_custom2.Location = new System.Drawing.Point(28, 344);
			this.button_custom2.Name = "button_custom2";
			this.button_custom2.ScreenInfo = null;
			this.button_custom2.Size = new System.Drawing.Size(298, 23);
			this.button_custom2.TabIndex = 12;
			this.button_custom2.TabStop = false;
			this.button_custom2.Tag = "";
			this.button_custom2.UseVisualStyleBackColor = true;
			// 
			// button_custom3
			// 
			this.button_custom3.Location = new System.Drawing.Point(28, 373);
			this.button_custom3.Name = "button_custom3";
			this.button_custom3.ScreenInfo = null;
			this.button_custom3.Size = new System.Drawing.Size(298, 23);
			this.button_custom3.TabIndex = 14;
			this.button_custom3.TabStop = false;
			this.button_custom3.Tag = "";
			this.button_custom3.UseVisualStyleBackColor = true;
			// 
			// button_custom4
			// 
			this.button_custom4.Location = new System.Drawing.Point(28, 402);
			this.button_custom4.Name = "button_custom4";
			this.button_custom4.ScreenInfo = null;
			this.button_custom4.Size = new System.Drawing.Size(298, 23);
			this.button_custom4.TabIndex = 16;
			this.button_custom4.TabStop = false;
			this.button_custom4.Tag = "";
			this.button_custom4.UseVisualStyleBackColor = true;
			// 
			// button_custom5
			// 
			this.button_custom5.Location = new System.Drawing.Point(28, 431);
			this.button_custom5.Name = "button_custom5";
			this.button_custom5.ScreenInfo = null;
			this.button_custom5.Size = new System.Drawing.Size(298, 23);
			this.button_custom5.TabIndex = 18;
			this.button_custom5.TabStop = false;
			this.button_custom5.Tag = "";
			this.button_custom5.UseVisualStyleBackColor = true;
			// 
			// button_custom6
			// 
			this.button_custom6.Location = new System.Drawing.Point(28, 460);
			this.button_custom6.Name = "button_custom6";
			this.button_custom6.ScreenInfo = null;
			this.button_custom6.Size = new System.Drawing.Size(298, 23);
			this.button_custom6.TabIndex = 20;
			this.button_custom6.TabStop = false;
			this.button_custom6.Tag = "";
			this.button_custom6.UseVisualStyleBackColor = true;
			// 
			// button_custom7
			// 
			this.button_custom7.Location = new System.Drawing.Point(28, 489);
			this.button_custom7.Name = "button_custom7";
			this.button_custom7.ScreenInfo = null;
			this.button_custom7.Size = new System.Drawing.Size(298, 23);
			this.button_custom7.TabIndex = 22;
			this.button_custom7.TabStop = false;
			this.button_custom7.Tag = "";
			this.button_custom7.UseVisualStyleBackColor = true;
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Location = new System.Drawing.Point(4, 5);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(123, 23);
			this.button_Cancel.TabIndex = 24;
			this.button_Cancel.Text = "Cancel";
			this.button_Cancel.UseVisualStyleBackColor = true;
			// 
			// button_config0
			// 
			this.button_config0.Location = new System.Drawing.Point(4, 6);
			this.button_config0.Name = "button_config0";
			this.button_config0.Size = new System.Drawing.Size(123, 23);
			this.button_config0.TabIndex = 9;
			this.button_config0.Tag = "0";
			this.button_config0.Text = "設定変更";
			this.button_config0.UseVisualStyleBackColor = true;
			this.button_config0.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config1
			// 
			this.button_config1.Location = new System.Drawing.Point(4, 35);
			this.button_config1.Name = "button_config1";
			this.button_config1.Size = new System.Drawing.Size(123, 23);
			this.button_config1.TabIndex = 11;
			this.button_config1.TabStop = false;
			this.button_config1.Tag = "1";
			this.button_config1.Text = "設定変更";
			this.button_config1.UseVisualStyleBackColor = true;
			this.button_config1.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config2
			// 
			this.button_config2.Location = new System.Drawing.Point(4, 64);
			this.button_config2.Name = "button_config2";
			this.button_config2.Size = new System.Drawing.Size(123, 23);
			this.button_config2.TabIndex = 13;
			this.button_config2.TabStop = false;
			this.button_config2.Tag = "2";
			this.button_config2.Text = "設定変更";
			this.button_config2.UseVisualStyleBackColor = true;
			this.button_config2.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config3
			// 
			this.button_config3.Location = new System.Drawing.Point(4, 93);
			this.button_config3.Name = "button_config3";
			this.button_config3.Size = new System.Drawing.Size(123, 23);
			this.button_config3.TabIndex = 15;
			this.button_config3.TabStop = false;
			this.button_config3.Tag = "3";
			this.button_config3.Text = "設定変更";
			this.button_config3.UseVisualStyleBackColor = true;
			this.button_config3.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config4
			// 
			this.button_config4.Location = new System.Drawing.Point(4, 122);
			this.button_config4.Name = "button_config4";
			this.button_config4.Size = new System.Drawing.Size(123, 23);
			this.button_config4.TabIndex = 17;
			this.button_config4.TabStop = false;
			this.button_config4.Tag = "4";
			this.button_config4.Text = "設定変更";
			this.button_config4.UseVisualStyleBackColor = true;
			this.button_config4.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config5
			// 
			this.button_config5.Location = new System.Drawing.Point(4, 151);
			this.button_config5.Name = "button_config5";
			this.button_config5.Size = new System.Drawing.Size(123, 23);
			this.button_config5.TabIndex = 19;
			this.button_config5.TabStop = false;
			this.button_config5.Tag = "5";
			this.button_config5.Text = "設定変更";
			this.button_config5.UseVisualStyleBackColor = true;
			this.button_config5.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config6
			// 
			this.button_config6.Location = new System.Drawing.Point(4, 180);
			this.button_config6.Name = "button_config6";
			this.button_config6.Size = new System.Drawing.Size(123, 23);
			this.button_config6.TabIndex = 21;
			this.button_config6.TabStop = false;
			this.button_config6.Tag = "6";
			this.button_config6.Text = "設定変更";
			this.button_config6.UseVisualStyleBackColor = true;
			this.button_config6.Click += new EventHandler( this.button_config_Click );
			// 
			// button_config7
			// 
			this.button_config7.Location = new System.Drawing.Point(4, 209);
			this.button_config7.Name = "button_config7";
			this.button_config7.Size = new System.Drawing.Size(123, 23);
			this.button_config7.TabIndex = 23;
			this.button_config7.TabStop = false;
			this.button_config7.Tag = "7";
			this.button_config7.Text = "設定変更";
			this.button_config7.UseVisualStyleBackColor = true;
			this.button_config7.Click += new EventHandler( this.button_config_Click );
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(12, 524);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(460, 2);
			this.label1.TabIndex = 25;
			// 
			// button_preSet7
			// 
			this.button_preSet7.Location = new System.Drawing.Point(28, 234);
			this.button_preSet7.Name = "button_preSet7";
			this.button_preSet7.ScreenInfo = null;
			this.button_preSet7.Size = new System.Drawing.Size(298, 23);
			this.button_preSet7.TabIndex = 7;
			this.button_preSet7.TabStop = false;
			this.button_preSet7.Tag = "";
			this.button_preSet7.UseVisualStyleBackColor = true;
			// 
			// label_preSet0
			// 
			this.label_preSet0.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet0.Location = new System.Drawing.Point(332, 31);
			this.label_preSet0.Name = "label_preSet0";
			this.label_preSet0.Size = new System.Drawing.Size(123, 23);
			this.label_preSet0.TabIndex = 25;
			this.label_preSet0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet6
			// 
			this.button_preSet6.Location = new System.Drawing.Point(28, 205);
			this.button_preSet6.Name = "button_preSet6";
			this.button_preSet6.ScreenInfo = null;
			this.button_preSet6.Size = new System.Drawing.Size(298, 23);
			this.button_preSet6.TabIndex = 6;
			this.button_preSet6.TabStop = false;
			this.button_preSet6.Tag = "";
			this.button_preSet6.UseVisualStyleBackColor = true;
			// 
			// label_preSet1
			// 
			this.label_preSet1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet1.Location = new System.Drawing.Point(332, 60);
			this.label_preSet1.Name = "label_preSet1";
			this.label_preSet1.Size = new System.Drawing.Size(123, 23);
			this.label_preSet1.TabIndex = 25;
			this.label_preSet1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet5
			// 
			this.button_preSet5.Location = new System.Drawing.Point(28, 176);
			this.button_preSet5.Name = "button_preSet5";
			this.button_preSet5.ScreenInfo = null;
			this.button_preSet5.Size = new System.Drawing.Size(298, 23);
			this.button_preSet5.TabIndex = 5;
			this.button_preSet5.TabStop = false;
			this.button_preSet5.Tag = "";
			this.button_preSet5.UseVisualStyleBackColor = true;
			// 
			// label_preSet2
			// 
			this.label_preSet2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet2.Location = new System.Drawing.Point(332, 89);
			this.label_preSet2.Name = "label_preSet2";
			this.label_preSet2.Size = new System.Drawing.Size(123, 23);
			this.label_preSet2.TabIndex = 25;
			this.label_preSet2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet4
			// 
			this.button_preSet4.Location = new System.Drawing.Point(28, 147);
			this.button_preSet4.Name = "button_preSet4";
			this.button_preSet4.ScreenInfo = null;
			this.button_preSet4.Size = new System.Drawing.Size(298, 23);
			this.button_preSet4.TabIndex = 4;
			this.button_preSet4.TabStop = false;
			this.button_preSet4.Tag = "";
			this.button_preSet4.UseVisualStyleBackColor = true;
			// 
			// label_preSet3
			// 
			this.label_preSet3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet3.Location = new System.Drawing.Point(332, 118);
			this.label_preSet3.Name = "label_preSet3";
			this.label_preSet3.Size = new System.Drawing.Size(123, 23);
			this.label_preSet3.TabIndex = 25;
			this.label_preSet3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet3
			// 
			this.button_preSet3.Location = new System.Drawing.Point(28, 118);
			this.button_preSet3.Name = "button_preSet3";
			this.button_preSet3.ScreenInfo = null;
			this.button_preSet3.Size = new System.Drawing.Size(298, 23);
			this.button_preSet3.TabIndex = 3;
			this.button_preSet3.TabStop = false;
			this.button_preSet3.Tag = "";
			this.button_preSet3.UseVisualStyleBackColor = true;
			// 
			// label_preSet4
			// 
			this.label_preSet4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet4.Location = new System.Drawing.Point(332, 147);
			this.label_preSet4.Name = "label_preSet4";
			this.label_preSet4.Size = new System.Drawing.Size(123, 23);
			this.label_preSet4.TabIndex = 25;
			this.label_preSet4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_preSet5
			// 
			this.label_preSet5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet5.Location = new System.Drawing.Point(332, 176);
			this.label_preSet5.Name = "label_preSet5";
			this.label_preSet5.Size = new System.Drawing.Size(123, 23);
			this.label_preSet5.TabIndex = 25;
			this.label_preSet5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet2
			// 
			this.button_preSet2.Location = new System.Drawing.Point(28, 89);
			this.button_preSet2.Name = "button_preSet2";
			this.button_preSet2.ScreenInfo = null;
			this.button_preSet2.Size = new System.Drawing.Size(298, 23);
			this.button_preSet2.TabIndex = 2;
			this.button_preSet2.TabStop = false;
			this.button_preSet2.Tag = "";
			this.button_preSet2.UseVisualStyleBackColor = true;
			// 
			// label_preSet6
			// 
			this.label_preSet6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet6.Location = new System.Drawing.Point(332, 205);
			this.label_preSet6.Name = "label_preSet6";
			this.label_preSet6.Size = new System.Drawing.Size(123, 23);
			this.label_preSet6.TabIndex = 25;
			this.label_preSet6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet0
			// 
			this.button_preSet0.Location = new System.Drawing.Point(28, 31);
			this.button_preSet0.Name = "button_preSet0";
			this.button_preSet0.ScreenInfo = null;
			this.button_preSet0.Size = new System.Drawing.Size(298, 23);
			this.button_preSet0.TabIndex = 0;
			this.button_preSet0.Tag = "";
			this.button_preSet0.UseVisualStyleBackColor = true;
			// 
			// label_preSet7
			// 
			this.label_preSet7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_preSet7.Location = new System.Drawing.Point(332, 234);
			this.label_preSet7.Name = "label_preSet7";
			this.label_preSet7.Size = new System.Drawing.Size(123, 23);
			this.label_preSet7.TabIndex = 25;
			this.label_preSet7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_preSet1
			// 
			this.button_preSet1.Location = new System.Drawing.Point(28, 60);
			this.button_preSet1.Name = "button_preSet1";
			this.button_preSet1.ScreenInfo = null;
			this.button_preSet1.Size = new System.Drawing.Size(298, 23);
			this.button_preSet1.TabIndex = 1;
			this.button_preSet1.TabStop = false;
			this.button_preSet1.Tag = "";
			this.button_preSet1.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(273, 259);
			this.groupBox1.TabIndex = 26;
			this.groupBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add( this.button_config7 );
			this.panel1.Controls.Add( this.button_config6 );
			this.panel1.Controls.Add( this.button_config5 );
			this.panel1.Controls.Add( this.button_config4 );
			this.panel1.Controls.Add( this.button_config3 );
			this.panel1.Controls.Add( this.button_config2 );
			this.panel1.Controls.Add( this.button_config1 );
			this.panel1.Controls.Add( this.button_config0 );
			this.panel1.Location = new System.Drawing.Point(328, 280);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(138, 240);
			this.panel1.TabIndex = 27;
			// 
			// panel2
			// 
			this.panel2.Controls.Add( this.button_Cancel );
			this.panel2.Location = new System.Drawing.Point(328, 536);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(138, 32);
			this.panel2.TabIndex = 28;
			// 
			// CShortCutFuncForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(484, 576);
			this.ControlBox = false;
			this.Controls.Add( this.panel2 );
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.button_preSet1 );
			this.Controls.Add( this.label_preSet7 );
			this.Controls.Add( this.button_preSet0 );
			this.Controls.Add( this.label_preSet6 );
			this.Controls.Add( this.button_preSet2 );
			this.Controls.Add( this.label_preSet5 );
			this.Controls.Add( this.label_preSet4 );
			this.Controls.Add( this.button_preSet3 );
			this.Controls.Add( this.label_preSet3 );
			this.Controls.Add( this.button_preSet4 );
			this.Controls.Add( this.label_preSet2 );
			this.Controls.Add( this.button_preSet5 );
			this.Controls.Add( this.label_preSet1 );
			this.Controls.Add( this.button_preSet6 );
			this.Controls.Add( this.label_preSet0 );
			this.Controls.Add( this.button_preSet7 );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.button_custom7 );
			this.Controls.Add( this.button_custom6 );
			this.Controls.Add( this.button_custom5 );
			this.Controls.Add( this.button_custom4 );
			this.Controls.Add( this.button_custom3 );
			this.Controls.Add( this.button_custom2 );
			this.Controls.Add( this.button_custom1 );
			this.Controls.Add( this.button_custom0 );
			this.Controls.Add( this.groupBox1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CShortCutFuncForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ショートカット機能";
			this.Load += new EventHandler( this.CShortCutFuncForm_Load );
			this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CShortCutFuncForm_KeyDown );
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// ボタンのベースクラス
		/// </summary>
		private class CSCButton : System.Windows.Forms.Button
		{
			/// <summary>
			/// ショートカット情報
			/// </summary>
			private CShortCutScreenInfo m_screenInfo;

			/// <summary>
			/// ショートカット情報へのアクセサ
			/// </summary>
			[Browsable( false )]
			public CShortCutScreenInfo ScreenInfo
			{
				get
				{
					return m_screenInfo;
				}

				set
				{
					m_screenInfo = value;
					if ( m_screenInfo != null )
					{
						this.Text = m_screenInfo.OpeInfo.Name;
					}
				}
			}

			/// <summary>
			/// コンストラクタ
			/// </summary>
			public CSCButton() : base()
			{
				this.Enter += new System.EventHandler( this.button_Enter );
				this.Leave += new System.EventHandler( this.button_Enter );
				this.Click += new System.EventHandler( this.button_Click );
			}

			/// <summary>
			/// Enterイベント＆Leaveイベント処理
			/// </summary>
			/// <param name="sender">イベントソース</param>
			/// <param name="e">イベントデータ</param>
			private void button_Enter( object sender, EventArgs e )
			{
			}

			/// <summary>
			/// Clickイベント処理
			/// </summary>
			/// <param name="sender">イベントソース</param>
			/// <param name="e">イベントデータ</param>
			private void button_Click( object sender, EventArgs e )
			{
				if ( m_screenInfo.OpeInfo.Module != CShortCutScreenOpeInfo.eModuleType.NONE )
				{
					((Form)this.Parent).Opacity = 0;
					m_screenInfo.OpeInfo.RunShortCut( false );
				}
			}

			/// <summary>
			/// ボタンの有効無効設定
			/// </summary>
			/// <param name="opeScrnVal">現在の画面キー参照用</param>
			public void Enable( OprationScreenValue opeScrnVal )
			{
				this.Enabled = ( (int)m_screenInfo.OpeInfo.PasswordLevel ) <= opeScrnVal.ServiceLevel ||
								( (int)m_screenInfo.OpeInfo.PasswordLevel ) < (int)OprationScreenValue.EM_SERVICE_LEVEL.LEVEL_CSENGROOM;
			}
		}
	}
}
