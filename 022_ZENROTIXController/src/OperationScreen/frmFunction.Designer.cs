namespace ZENROTIX.Controller.OperationScreen
{
    partial class frmFunction
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnSettingModule;
		private System.Windows.Forms.Button btnSystemEnd;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Timer timEndCheckTimer;
        private System.Windows.Forms.Button btnStartingCheck;
        private System.Windows.Forms.Button btnDairySetup;
        private System.Windows.Forms.Button btnTools;
        private System.Windows.Forms.Button btnMail;
        private System.Windows.Forms.Button btnEndingCheck;
        private System.Windows.Forms.Button btnVersion;
        private System.Windows.Forms.Timer timFront;
        private System.Windows.Forms.Button btnResult;
        private System.Windows.Forms.Button btnPrinterSetting;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFunction));
            this.btnSettingModule = new System.Windows.Forms.Button();
            this.btnSystemEnd = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.timEndCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.btnStartingCheck = new System.Windows.Forms.Button();
            this.btnDairySetup = new System.Windows.Forms.Button();
            this.btnTools = new System.Windows.Forms.Button();
            this.btnMail = new System.Windows.Forms.Button();
            this.btnEndingCheck = new System.Windows.Forms.Button();
            this.btnVersion = new System.Windows.Forms.Button();
            this.timFront = new System.Windows.Forms.Timer(this.components);
            this.btnResult = new System.Windows.Forms.Button();
            this.btnPrinterSetting = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSettingModule
            // 
            this.btnSettingModule.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnSettingModule.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSettingModule, "btnSettingModule");
            this.btnSettingModule.Name = "btnSettingModule";
            this.btnSettingModule.Tag = "2";
            this.btnSettingModule.UseVisualStyleBackColor = false;
            this.btnSettingModule.Click += new System.EventHandler(this.btnSettingModule_Click);
            this.btnSettingModule.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnSettingModule.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnSystemEnd
            // 
            this.btnSystemEnd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnSystemEnd.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSystemEnd, "btnSystemEnd");
            this.btnSystemEnd.Name = "btnSystemEnd";
            this.btnSystemEnd.Tag = "6";
            this.btnSystemEnd.UseVisualStyleBackColor = false;
            this.btnSystemEnd.Click += new System.EventHandler(this.btnSystemEnd_Click);
            this.btnSystemEnd.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnSystemEnd.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Tag = "7";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnClose.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // timEndCheckTimer
            // 
            this.timEndCheckTimer.Tick += new System.EventHandler(this.timEndCheckTimer_Tick);
            // 
            // btnStartingCheck
            // 
            this.btnStartingCheck.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnStartingCheck.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnStartingCheck, "btnStartingCheck");
            this.btnStartingCheck.Name = "btnStartingCheck";
            this.btnStartingCheck.Tag = "0";
            this.btnStartingCheck.UseVisualStyleBackColor = false;
            this.btnStartingCheck.Click += new System.EventHandler(this.btnStartingCHeck_Click);
            this.btnStartingCheck.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnStartingCheck.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnDairySetup
            // 
            this.btnDairySetup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnDairySetup.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnDairySetup, "btnDairySetup");
            this.btnDairySetup.Name = "btnDairySetup";
            this.btnDairySetup.Tag = "1";
            this.btnDairySetup.UseVisualStyleBackColor = false;
            this.btnDairySetup.Click += new System.EventHandler(this.btnDairySetup_Click);
            this.btnDairySetup.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnDairySetup.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnTools
            // 
            this.btnTools.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnTools.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnTools, "btnTools");
            this.btnTools.Name = "btnTools";
            this.btnTools.Tag = "3";
            this.btnTools.UseVisualStyleBackColor = false;
            this.btnTools.Click += new System.EventHandler(this.btnTools_Click);
            this.btnTools.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnTools.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnMail
            // 
            this.btnMail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnMail.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnMail, "btnMail");
            this.btnMail.Name = "btnMail";
            this.btnMail.Tag = "5";
            this.btnMail.UseVisualStyleBackColor = false;
            this.btnMail.Click += new System.EventHandler(this.btnMail_Click);
            this.btnMail.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnMail.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnEndingCheck
            // 
            this.btnEndingCheck.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnEndingCheck.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnEndingCheck, "btnEndingCheck");
            this.btnEndingCheck.Name = "btnEndingCheck";
            this.btnEndingCheck.Tag = "4";
            this.btnEndingCheck.UseVisualStyleBackColor = false;
            this.btnEndingCheck.Click += new System.EventHandler(this.btnEndingCheck_Click);
            this.btnEndingCheck.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnEndingCheck.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnVersion
            // 
            this.btnVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnVersion.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnVersion, "btnVersion");
            this.btnVersion.Name = "btnVersion";
            this.btnVersion.Tag = "8";
            this.btnVersion.UseVisualStyleBackColor = false;
            this.btnVersion.Click += new System.EventHandler(this.btnVersion_Click);
            this.btnVersion.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnVersion.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // timFront
            // 
            this.timFront.Interval = 1000;
            this.timFront.Tick += new System.EventHandler(this.timFront_Tick);
            // 
            // btnResult
            // 
            this.btnResult.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnResult.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnResult, "btnResult");
            this.btnResult.Name = "btnResult";
            this.btnResult.Tag = "9";
            this.btnResult.UseVisualStyleBackColor = false;
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            this.btnResult.Leave += new System.EventHandler(this.btnStartingCheck_Leave);
            this.btnResult.Enter += new System.EventHandler(this.btnStartingCheck_Enter);
            // 
            // btnPrinterSetting
            // 
            this.btnPrinterSetting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnPrinterSetting.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnPrinterSetting, "btnPrinterSetting");
            this.btnPrinterSetting.Name = "btnPrinterSetting";
            this.btnPrinterSetting.Tag = "10";
            this.btnPrinterSetting.UseVisualStyleBackColor = false;
            this.btnPrinterSetting.Click += new System.EventHandler(this.btnPrinterSetting_Click);
            this.btnPrinterSetting.Leave += new System.EventHandler(this.btnPrinterSetting_Leave);
            this.btnPrinterSetting.Enter += new System.EventHandler(this.btnPrinterSetting_Enter);
            // 
            // frmFunction
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnPrinterSetting);
            this.Controls.Add(this.btnResult);
            this.Controls.Add(this.btnVersion);
            this.Controls.Add(this.btnEndingCheck);
            this.Controls.Add(this.btnMail);
            this.Controls.Add(this.btnTools);
            this.Controls.Add(this.btnDairySetup);
            this.Controls.Add(this.btnStartingCheck);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSystemEnd);
            this.Controls.Add(this.btnSettingModule);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFunction";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmFunction_Load);
            this.Shown += new System.EventHandler(this.frmFunction_Shown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
