/*
 * Shows a wizard page where the user chooses JPEG or bitmap as the image format, and stores that
 * choice in a shared settings field. LoadData copies the stored integer into the radio buttons,
 * and SaveData writes the enum value of the selection back.
 */
using System.Windows.Forms;

using ZENROTIX.Controller.Common;

namespace AMNameSpace
{
	public class CPickOutWizardFormatPage : CPickOutWizardBasePage
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton radioButtonJPEG;
		private System.Windows.Forms.RadioButton radioButtonBMP;

		/// <summary>
		/// These integer values are what SaveData writes to m_pickOutFormat, so changing them
		/// changes which stored value LoadData treats as bitmap.
		/// </summary>
		public enum eFormat : int
		{
			JPEG = 1,
			BMP  = 3
		}
		public CPickOutWizardFormatPage()
		{
			InitializeComponent();
		}
		
		public eFormat Format
		{
			get
			{
				// Anything other than the bitmap button being checked reads as JPEG, including the
				// state where neither button is checked.
				if(radioButtonBMP.Checked)
					return eFormat.BMP;
				else
					return eFormat.JPEG;
			}
		}
		protected override void SetMessages()
		{
			labelTitle.Text = CMessageMan.getMessage(42051);
			labelDescription.Text = CMessageMan.getMessage(42052);
			radioButtonJPEG.Text = CMessageMan.getMessage(6136);
			radioButtonBMP.Text = CMessageMan.getMessage(6138);
		}
		protected override void LoadData()
		{
			// Only the stored value 3 selects bitmap; any other value, such as 0 or 1, falls back
			// to JPEG.
			if (CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.m_pickOutFormat == 3)	// C_FTKD_BMP
				radioButtonBMP.Checked = true;
			else
				radioButtonJPEG.Checked = true;
		}
		public override void SaveData()
		{
			CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.m_pickOutFormat = (int)Format;
		}

		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.radioButtonJPEG = new System.Windows.Forms.RadioButton();
			this.radioButtonBMP = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.Size = new System.Drawing.Size(145, 12);
			this.labelDescription.Text = "画像形式を選択してください。";
			// 
			// labelTitle
			// 
			this.labelTitle.Size = new System.Drawing.Size(57, 12);
			this.labelTitle.Text = "画像形式";
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.Image = global::OperationScreen.Properties.Resources.ICON_PICKOUT;
			// 
			// radioButtonJPEG
			// 
			this.radioButtonJPEG.AutoSize = true;
			this.radioButtonJPEG.Checked = true;
			this.radioButtonJPEG.Location = new System.Drawing.Point(62, 150);
			this.radioButtonJPEG.Name = "radioButtonJPEG";
			this.radioButtonJPEG.Size = new System.Drawing.Size(52, 16);
			this.radioButtonJPEG.TabIndex = 0;
			this.radioButtonJPEG.TabStop = true;
			this.radioButtonJPEG.Text = "&JPEG";
			this.radioButtonJPEG.UseVisualStyleBackColor = true;
			// 
			// radioButtonBMP
			// 
			this.radioButtonBMP.AutoSize = true;
			this.radioButtonBMP.Location = new System.Drawing.Point(62, 172);
			this.radioButtonBMP.Name = "radioButtonBMP";
			this.radioButtonBMP.Size = new System.Drawing.Size(59, 16);
			this.radioButtonBMP.TabIndex = 1;
			this.radioButtonBMP.Text = "B&itmap";
			this.radioButtonBMP.UseVisualStyleBackColor = true;
			// 
			// CPickOutWizardFormatPage
			// 
			this.Controls.Add(this.radioButtonBMP);
			this.Controls.Add(this.radioButtonJPEG);
			this.Description = "画像形式を選択してください。";
			this.Icon = global::OperationScreen.Properties.Resources.ICON_PICKOUT;			
			this.Name = "CPickOutWizardFormatPage";
			this.Title = "画像形式";
			this.Controls.SetChildIndex(this.radioButtonJPEG, 0);
			this.Controls.SetChildIndex(this.radioButtonBMP, 0);
			this.Controls.SetChildIndex(this.separator2, 0);
			this.Controls.SetChildIndex(this.pictureBoxTitle, 0);
			this.Controls.SetChildIndex(this.labelTitle, 0);
			this.Controls.SetChildIndex(this.labelDescription, 0);
			this.Controls.SetChildIndex(this.pictureBoxIcon, 0);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
