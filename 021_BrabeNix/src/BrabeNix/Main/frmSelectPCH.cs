using System;
using System.Windows.Forms;
using BrabeNix.Common;

namespace BrabeNix.Main
{
    /// <summary>
    /// Print-channel dialog of the channel-select output: on OK the chosen number goes to the owner
    /// (frmMain.setSelectedPCHNo), which outputs the order with it.
    /// </summary>
    public partial class frmSelectPCH : Form
    {
        public frmSelectPCH()
        {
            InitializeComponent();

            //プリントチャンネル指定
            this.Text = CMessageMan.getMessage(43453);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ((frmMain)this.Owner).setSelectedPCHNo = this.nudPCHNo.Value.ToString();
            this.DialogResult = DialogResult.OK;
        }
    }
}
