namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.DB.manageOrder;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Printer choice of a printer change: the printers of the current printer's group (as
    /// CChangePrinterCtrl counts them) other than the current one, with the same FAD attachment.
    /// OK leaves the chosen printer's address in NewPrinterIP.
    /// </summary>
    public class ChangePrinterForm : Form
    {
        private Label lblOrder;
        private ListBox lstPrinter;
        private Button btnOk;
        private Button btnCancel;
        private List<string> m_printerIPs = new List<string>();
        private string m_newPrinterIP = string.Empty;

        public ChangePrinterForm(CChangePrinterCtrl changePrinterCtrl, string strOrderID, string strCurrentPrinterIP, OprationScreenValue opeScrnVal, manageOrderData manageOrderData)
        {
            this.InitializeComponent();
            this.Text = CMessageMan.getMessage((int)UINoMessageID.ChangePrinter);
            this.lblOrder.Text = strOrderID;
            string groupName = CChangePrinterCtrl.GetGroupName(strCurrentPrinterIP);
            bool currentFAD = changePrinterCtrl.CheckPrinterFAD(strCurrentPrinterIP);
            foreach (OpeScreenPrinter_Item printer in opeScrnVal.opeScrnData.printer)
            {
                if (printer.IPAddress == strCurrentPrinterIP || CChangePrinterCtrl.GetGroupName(printer.IPAddress) != groupName)
                {
                    continue;
                }
                if (printer.IsDuplexPrinter == 0 && changePrinterCtrl.CheckPrinterFAD(printer.IPAddress) != currentFAD)
                {
                    continue;
                }
                m_printerIPs.Add(printer.IPAddress);
                this.lstPrinter.Items.Add(printer.Custom_MachineTypeName + "  (" + printer.IPAddress + ")");
            }
            this.btnOk.Enabled = false;
        }

        /// <summary>Address of the printer chosen; empty until OK.</summary>
        public string NewPrinterIP
        {
            get { return m_newPrinterIP; }
        }

        private void lstPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOk.Enabled = this.lstPrinter.SelectedIndex >= 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            m_newPrinterIP = m_printerIPs[this.lstPrinter.SelectedIndex];
        }

        private void InitializeComponent()
        {
            this.lblOrder = new Label();
            this.lstPrinter = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lblOrder.Location = new Point(16, 12);
            this.lblOrder.Size = new Size(320, 20);
            this.lstPrinter.Location = new Point(16, 36);
            this.lstPrinter.Size = new Size(320, 160);
            this.lstPrinter.SelectedIndexChanged += new EventHandler(this.lstPrinter_SelectedIndexChanged);
            this.btnOk.Location = new Point(140, 208);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.Text = "OK";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(246, 208);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(352, 250);
            base.Controls.AddRange(new Control[] { this.lblOrder, this.lstPrinter, this.btnOk, this.btnCancel });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "ChangePrinterForm";
            base.ResumeLayout(false);
        }
    }
}
