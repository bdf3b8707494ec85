namespace AMNameSpace
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZENROTIX.Controller.Common;

    /// <summary>Last page of the pick-out wizard: a summary of the folder, format and file naming chosen.</summary>
    public class CPickOutWizardFinishPage : CPickOutWizardBasePage
    {
        private Label labelSummary;

        public CPickOutWizardFinishPage()
        {
            this.labelSummary = new Label();
            this.SuspendLayout();
            this.labelSummary.Location = new Point(62, 100);
            this.labelSummary.Size = new Size(480, 120);
            this.Controls.Add(this.labelSummary);
            this.Icon = global::OperationScreen.Properties.Resources.ICON_PICKOUT;
            this.Name = "CPickOutWizardFinishPage";
            this.ResumeLayout(false);
        }

        public override bool OnSetActive()
        {
            CPickOutWizardSheet sheet = this.Parent as CPickOutWizardSheet;
            if (sheet != null)
            {
                this.labelSummary.Text = sheet.DstDir + Environment.NewLine + Environment.NewLine
                    + sheet.Format.ToString() + Environment.NewLine + Environment.NewLine
                    + sheet.GetNameFormatString();
            }
            return true;
        }

        protected override void SetMessages()
        {
            labelTitle.Text = CMessageMan.getMessage(42056);
            labelDescription.Text = CMessageMan.getMessage(42057);
        }
    }
}
