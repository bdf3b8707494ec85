/*
 * Shows a centered, fixed-size wait dialog whose text comes from the message table. It then polls
 * the static m_bIsClose flag once a second and closes itself once another part of the program sets
 * the flag; CloseDialog closes it at once without the flag.
 */
namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class EndCheckDataWritting : Form
    {
        /// <summary>
        /// Shared by every instance and never reset here, so a dialog opened while it is still true
        /// closes on its first tick.
        /// </summary>
        public static bool m_bIsClose;
        private IContainer components;
        private Label labelProcessing;
        private Timer m_Timer = new Timer();

        public EndCheckDataWritting()
        {
            this.InitializeComponent();
            string strMessage = ZENROTIX.Controller.Common.CMessageMan.getMessage(42499);
            // Stored messages hold a literal backslash-n, which is turned into a real line break
            // here.
            this.labelProcessing.Text = strMessage.Replace("\\n", "\n");
            base.StartPosition = FormStartPosition.CenterScreen;
            this.m_Timer.Tick += new EventHandler(this.FlagCheckTimer);
            this.m_Timer.Interval = 1000;
            this.m_Timer.Start();
        }

        public void FlagCheckTimer(object sender, EventArgs e)
        {
            if (m_bIsClose)
            {
                ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(3, "[EndingCheck         ]  「機器データを書き込んでいます」ダイアログを閉じる");
                this.m_Timer.Stop();
                this.m_Timer.Enabled = false;
                base.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void CloseDialog()
        {
            base.Close();
        }

        private void InitializeComponent()
        {
            this.labelProcessing = new Label();
            base.SuspendLayout();
            this.labelProcessing.Font = new Font("ＭＳ Ｐゴシック", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x80);
            this.labelProcessing.Location = new Point(12, 9);
            this.labelProcessing.Name = "labelProcessing";
            this.labelProcessing.Size = new Size(0x10f, 0x68);
            this.labelProcessing.TabIndex = 0;
            this.labelProcessing.Text = "@機器データを書き込んでいますしばらくお待ちください";
            this.labelProcessing.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x127, 0x7a);
            base.ControlBox = false;
            base.Controls.Add(this.labelProcessing);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EndCheckDataWritting";
            this.Text = "Controller";
            base.ResumeLayout(false);
        }
    }
}
