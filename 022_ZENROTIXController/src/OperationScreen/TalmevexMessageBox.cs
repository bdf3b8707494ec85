namespace ZENROTIX.Controller.OperationScreen
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The controller's message box: a title, a text whose lines may be separated by "&lt;BR&gt;"
    /// (as the message files write them) and one of the button layouts of
    /// eTalmevexMessageBoxButtonType. ShowDialog returns Yes/No/OK/Cancel for the button pressed.
    /// </summary>
    public class TalmevexMessageBox : Form
    {
        private Label lblMessage;
        private Button btnFirst;
        private Button btnSecond;

        public TalmevexMessageBox(string title, string text, eTalmevexMessageBoxButtonType buttonType)
        {
            this.InitializeComponent();
            this.Text = title;
            this.lblMessage.Text = (text ?? string.Empty).Replace("<BR>", Environment.NewLine).Replace("\\n", Environment.NewLine);
            switch (buttonType)
            {
                case eTalmevexMessageBoxButtonType.YES_NO:
                    SetButtons("Yes", DialogResult.Yes, "No", DialogResult.No);
                    break;
                case eTalmevexMessageBoxButtonType.YES_ONLY:
                    SetButtons("Yes", DialogResult.Yes, null, DialogResult.None);
                    break;
                case eTalmevexMessageBoxButtonType.OK_CANCEL:
                    SetButtons("OK", DialogResult.OK, "Cancel", DialogResult.Cancel);
                    break;
                default:
                    SetButtons("OK", DialogResult.OK, null, DialogResult.None);
                    break;
            }
        }

        private void SetButtons(string first, DialogResult firstResult, string second, DialogResult secondResult)
        {
            this.btnFirst.Text = first;
            this.btnFirst.DialogResult = firstResult;
            this.AcceptButton = this.btnFirst;
            if (second == null)
            {
                this.btnSecond.Visible = false;
                this.btnFirst.Left = (this.ClientSize.Width - this.btnFirst.Width) / 2;
                this.CancelButton = this.btnFirst;
            }
            else
            {
                this.btnSecond.Text = second;
                this.btnSecond.DialogResult = secondResult;
                this.CancelButton = this.btnSecond;
            }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnFirst = new Button();
            this.btnSecond = new Button();
            base.SuspendLayout();
            this.lblMessage.Location = new Point(16, 16);
            this.lblMessage.Size = new Size(408, 110);
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.btnFirst.Location = new Point(120, 140);
            this.btnFirst.Size = new Size(90, 30);
            this.btnSecond.Location = new Point(230, 140);
            this.btnSecond.Size = new Size(90, 30);
            base.ClientSize = new Size(440, 186);
            base.Controls.Add(this.lblMessage);
            base.Controls.Add(this.btnFirst);
            base.Controls.Add(this.btnSecond);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "TalmevexMessageBox";
            base.ResumeLayout(false);
        }
    }
}
