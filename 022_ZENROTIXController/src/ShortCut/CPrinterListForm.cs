namespace ZENROTIX.Controller.ShortCut
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Printer choice of a maintenance shortcut when several printers can run it; OK leaves the
    /// printer in SelectedItem. The shortcut shows it on the operation screen's thread
    /// (ShowWindowDelegate).
    /// </summary>
    public class CPrinterListForm : Form
    {
        /// <summary>ShowDialog, invoked on the operation screen's thread.</summary>
        public delegate DialogResult ShowWindowDelegate();

        private ListBox lstPrinter;
        private Button btnOk;
        private Button btnCancel;
        private List<OpeScreenPrinter_Item> m_printers;
        private OpeScreenPrinter_Item m_selectedItem;

        public CPrinterListForm(List<OpeScreenPrinter_Item> printers)
        {
            m_printers = printers;
            this.InitializeComponent();
            this.Text = CMessageMan.getMessage(40555);
            foreach (OpeScreenPrinter_Item printer in printers)
            {
                this.lstPrinter.Items.Add(printer.Custom_MachineTypeName);
            }
            this.btnOk.Enabled = false;
        }

        /// <summary>The printer chosen (null until OK).</summary>
        public OpeScreenPrinter_Item SelectedItem
        {
            get { return m_selectedItem; }
        }

        private void lstPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOk.Enabled = this.lstPrinter.SelectedIndex >= 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            m_selectedItem = m_printers[this.lstPrinter.SelectedIndex];
        }

        private void InitializeComponent()
        {
            this.lstPrinter = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lstPrinter.Location = new Point(16, 16);
            this.lstPrinter.Size = new Size(280, 160);
            this.lstPrinter.SelectedIndexChanged += new EventHandler(this.lstPrinter_SelectedIndexChanged);
            this.btnOk.Location = new Point(100, 188);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.Text = "OK";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(206, 188);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(312, 230);
            base.Controls.AddRange(new Control[] { this.lstPrinter, this.btnOk, this.btnCancel });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.TopMost = true;
            base.Name = "CPrinterListForm";
            base.ResumeLayout(false);
        }
    }
}
