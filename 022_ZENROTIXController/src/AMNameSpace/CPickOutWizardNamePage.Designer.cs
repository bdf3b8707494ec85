using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using ZENROTIX.Controller.Common;

namespace AMNameSpace
{
    public class CPickOutWizardNamePage : CPickOutWizardBasePage
    {
        private IContainer components;
        private RadioButton radioButtonCtrl;
        private RadioButton radioButtonCtrlOrg;

        private string m_strCtrl = string.Empty;
        private string m_strCtrlOrg = string.Empty;

        public enum eNameFormat
        {
            Ctrl = 0,//オーダー番号 + 連番
            CtrlOrg = 1,//連番 + オリジナルファイル名
        };


        //* Function *
        //コンストラクタ
        public CPickOutWizardNamePage()
        {
            //デザイナの構築メソッド
            InitializeComponent();
        }

        //ファイル名フォーマット取得
        public eNameFormat NameFormat
        {
            get
            {
                if (radioButtonCtrl.Checked) return eNameFormat.Ctrl;
                
                return eNameFormat.CtrlOrg;
            }
        }

        /// <summary>
        /// ファイル名フォーマットの文言取得
        /// </summary>
        public string GetNameFormatString()
        {
            if (radioButtonCtrl.Checked) return m_strCtrl;
            return m_strCtrlOrg;
        }

        //言語モード設定
        protected override void SetMessages()
        {
            //label
            labelTitle.Text = CMessageMan.getMessage(3042);
            labelDescription.Text = CMessageMan.getMessage(42053);

            radioButtonCtrl.Text = CMessageMan.getMessage(42054);
            radioButtonCtrlOrg.Text = CMessageMan.getMessage(42055);

            m_strCtrl = CMessageMan.getMessage(42054);
            m_strCtrlOrg = CMessageMan.getMessage(42055);
        }

        // データ読込
        protected override void LoadData()
        {
            if (CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.m_pickOutNameFomrat == 0)
            {
                radioButtonCtrl.Checked = true;
            }
            else
            {
                radioButtonCtrlOrg.Checked = true;
            }
        }

        public override void SaveData()
        {
            CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.m_pickOutNameFomrat = (int)NameFormat;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.radioButtonCtrl = new System.Windows.Forms.RadioButton();
            this.radioButtonCtrlOrg = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Size = new System.Drawing.Size(187, 12);
            this.labelDescription.Text = "ファイル名の付け方を選択してください。";
            // 
            // labelTitle
            // 
            this.labelTitle.Size = new System.Drawing.Size(56, 12);
            this.labelTitle.Text = "ファイル名";
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Image = global::OperationScreen.Properties.Resources.ICON_PICKOUT;
            // 
            // radioButtonCtrl
            // 
            this.radioButtonCtrl.AutoSize = true;
            this.radioButtonCtrl.Checked = true;
            this.radioButtonCtrl.Location = new System.Drawing.Point(62, 150);
            this.radioButtonCtrl.Name = "radioButtonCtrl";
            this.radioButtonCtrl.Size = new System.Drawing.Size(139, 16);
            this.radioButtonCtrl.TabIndex = 0;
            this.radioButtonCtrl.TabStop = true;
            this.radioButtonCtrl.Text = "オーダー番号 + 連番(&O)";
            this.radioButtonCtrl.UseVisualStyleBackColor = true;
            // 
            // radioButtonCtrlOrg
            // 
            this.radioButtonCtrlOrg.AutoSize = true;
            this.radioButtonCtrlOrg.Location = new System.Drawing.Point(62, 172);
            this.radioButtonCtrlOrg.Name = "radioButtonCtrlOrg";
            this.radioButtonCtrlOrg.Size = new System.Drawing.Size(134, 16);
            this.radioButtonCtrlOrg.TabIndex = 1;
            this.radioButtonCtrlOrg.Text = "連番 + オリジナル名(&S)";
            this.radioButtonCtrlOrg.UseVisualStyleBackColor = true;
            // 
            // CPickOutWizardNamePage
            // 
            this.Controls.Add(this.radioButtonCtrlOrg);
            this.Controls.Add(this.radioButtonCtrl);
            this.Description = "ファイル名の付け方を選択してください。";
            this.Icon = global::OperationScreen.Properties.Resources.ICON_PICKOUT;
            this.Name = "CPickOutWizardNamePage";
            this.Title = "ファイル名";
            this.Controls.SetChildIndex(this.radioButtonCtrl, 0);
            this.Controls.SetChildIndex(this.radioButtonCtrlOrg, 0);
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
    }
}
