/*
 * Declares a form whose setup only creates a component container, sets font-based autoscaling and
 * a caption. Dispose releases that container when disposing.
 */
namespace ZENROTIX.TOOL.ezcDBM.Plugin.Dialog
{
    public class frmProgressBar : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;



        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "frmProgressBar";
        }

        public frmProgressBar()
        {
            InitializeComponent();
        }

    }
}
