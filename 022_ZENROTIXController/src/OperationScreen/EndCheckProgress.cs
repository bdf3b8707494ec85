/*
 * A centered progress dialog with a bar fixed to 0..100 under a message from the message table.
 * The caller advances it with SetProgress, reads it with GetProgress, and uses CloseDialog to
 * close it and put the bar back to 0.
 */
namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class EndCheckProgress : Form
    {
        private IContainer components;
        private Label labelWaitMessage;
        private ProgressBar progressBarGetData;

        public EndCheckProgress()
        {
            this.InitializeComponent();
            this.progressBarGetData.Minimum = (int) eProgress.PROGRESS_MIN;
            this.progressBarGetData.Maximum = (int) eProgress.PROGRESS_MAX;
            this.labelWaitMessage.Text = ZENROTIX.Controller.Common.CMessageMan.getMessage(0x45b);
            base.StartPosition = FormStartPosition.CenterScreen;
        }

        public void SetProgress(double dStep)
        {
            // Fractional steps round up, so 2.1 adds 3; Increment keeps the value within 0..100.
            double num = Math.Ceiling(dStep);
            this.progressBarGetData.Increment((int) num);
        }

        public double GetProgress()
        {
            return (double) this.progressBarGetData.Value;
        }

        public void CloseDialog()
        {
            base.Close();
            // The reset comes after closing, so a reused instance starts empty.
            this.progressBarGetData.Value = (int) eProgress.PROGRESS_MIN;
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
            this.progressBarGetData = new ProgressBar();
            this.labelWaitMessage = new Label();
            base.SuspendLayout();
            this.progressBarGetData.Location = new Point(12, 0x45);
            this.progressBarGetData.Name = "progressBarGetData";
            this.progressBarGetData.Size = new Size(0x10f, 0x1a);
            this.progressBarGetData.TabIndex = 0;
            this.labelWaitMessage.Font = new Font("ＭＳ Ｐゴシック", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x80);
            this.labelWaitMessage.Location = new Point(12, 9);
            this.labelWaitMessage.Name = "labelWaitMessage";
            this.labelWaitMessage.Size = new Size(0x10f, 0x39);
            this.labelWaitMessage.TabIndex = 1;
            this.labelWaitMessage.Text = "@しばらくお待ちください";
            this.labelWaitMessage.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x127, 0x7a);
            base.ControlBox = false;
            base.Controls.Add(this.labelWaitMessage);
            base.Controls.Add(this.progressBarGetData);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EndCheckProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Controller";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Gives the bar its range, with PROGRESS_MIN equal to 0.
        /// </summary>
        private enum eProgress
        {
            PROGRESS_MIN,
            PROGRESS_MAX = 100
        }
    }
}
