/*
 * Shows a modal message whose text depends on the system mode: message 42330 in backup mode and
 * 1115 otherwise. It closes when frmEndingCheck.MsgBoxDspFlg turns false, which is checked once a
 * second. When boot mode is false, a second timer also closes it after two seconds and clears that
 * flag itself. The constructor ends in ShowDialog, so creating the object blocks the caller until
 * the dialog closes.
 */
namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class EndCheckMessage : Form
    {
        private IContainer components;
        private Label label1;
        private Timer timer1;

        public EndCheckMessage(ref bool MsgBoxDspFlg)
        {
            this.InitializeComponent();
            string strMessage = ZENROTIX.Controller.Common.CMessageMan.getMessage((ZENROTIX.Controller.Common.CRegAcc.System == SYSTEM_MODE.BACKUP) ? 42330 : 1115);
            strMessage = strMessage.Replace("\\n", "\n");
            this.label1.Text = strMessage;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            // Both timers are started before ShowDialog so they tick inside its modal loop.
            Timer timer = new Timer();
            timer.Tick += new EventHandler(this.FlagCheckTimer);
            timer.Interval = 1000;
            timer.Start();
            bool bootMode = ZENROTIX.Controller.Common.DisplaySoft.GetBootMode();
            if (!bootMode)
            {
                Timer timer2 = new Timer();
                timer2.Tick += new EventHandler(this.CloseMessagebox_Localize);
                timer2.Interval = 2000;
                timer2.Start();
            }
            base.ShowDialog();
        }

        public void FlagCheckTimer(object sender, EventArgs e)
        {
            if (!frmEndingCheck.MsgBoxDspFlg)
            {
                base.Close();
                this.timer1.Stop();
                this.timer1.Enabled = false;
                // The sender here is the one-second timer made in the constructor, so stopping it
                // ends the polling after the close.
                Timer tickTimer = sender as Timer;
                if (tickTimer != null)
                {
                    tickTimer.Stop();
                }
            }
        }

        private void CloseMessagebox_Localize(object sender, EventArgs e)
        {
            Timer tickTimer = sender as Timer;
            if (tickTimer != null)
            {
                tickTimer.Stop();
            }
            // Clearing the shared flag tells frmEndingCheck the message is gone, and makes the
            // one-second check see false as well.
            frmEndingCheck.MsgBoxDspFlg = false;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.label1 = new Label();
            this.timer1 = new Timer(this.components);
            base.SuspendLayout();
            this.label1.AutoEllipsis = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x111, 0x6a);
            this.label1.TabIndex = 0;
            this.label1.Text = "しばらくお待ちください";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.timer1.Tick += new EventHandler(this.FlagCheckTimer);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x129, 0x7c);
            base.ControlBox = false;
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EndCheckMessage";
            this.ShowIcon = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Controller";
            base.ResumeLayout(false);
        }
    }
}
