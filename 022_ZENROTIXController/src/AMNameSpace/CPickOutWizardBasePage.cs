namespace AMNameSpace
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Common layout of the pick-out wizard's pages: a title band with the page title, its
    /// description and an icon, and a separator below it. Each page sets its texts
    /// (SetMessages) and its stored choice (LoadData) when it is first shown, and writes its
    /// choice back on SaveData.
    /// </summary>
    public class CPickOutWizardBasePage : CWizardPage
    {
        protected Label labelTitle;
        protected Label labelDescription;
        protected PictureBox pictureBoxTitle;
        protected PictureBox pictureBoxIcon;
        protected GroupBox separator2;

        public CPickOutWizardBasePage()
        {
            this.labelTitle = new Label();
            this.labelDescription = new Label();
            this.pictureBoxTitle = new PictureBox();
            this.pictureBoxIcon = new PictureBox();
            this.separator2 = new GroupBox();
            ((ISupportInitialize)this.pictureBoxTitle).BeginInit();
            ((ISupportInitialize)this.pictureBoxIcon).BeginInit();
            this.SuspendLayout();
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = Color.White;
            this.labelTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.labelTitle.Location = new Point(20, 14);
            this.labelDescription.AutoSize = true;
            this.labelDescription.BackColor = Color.White;
            this.labelDescription.Location = new Point(36, 36);
            this.pictureBoxTitle.BackColor = Color.White;
            this.pictureBoxTitle.Location = new Point(0, 0);
            this.pictureBoxTitle.Size = new Size(580, 60);
            this.pictureBoxIcon.BackColor = Color.White;
            this.pictureBoxIcon.Location = new Point(520, 10);
            this.pictureBoxIcon.Size = new Size(40, 40);
            this.pictureBoxIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this.separator2.Location = new Point(0, 60);
            this.separator2.Size = new Size(580, 2);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pictureBoxTitle);
            this.Controls.Add(this.separator2);
            this.Size = new Size(580, 294);
            ((ISupportInitialize)this.pictureBoxTitle).EndInit();
            ((ISupportInitialize)this.pictureBoxIcon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Title of the page.</summary>
        public string Title
        {
            get { return this.labelTitle.Text; }
            set { this.labelTitle.Text = value; }
        }

        /// <summary>Description under the title.</summary>
        public string Description
        {
            get { return this.labelDescription.Text; }
            set { this.labelDescription.Text = value; }
        }

        /// <summary>Icon of the title band.</summary>
        public Image Icon
        {
            get { return this.pictureBoxIcon.Image; }
            set { this.pictureBoxIcon.Image = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetMessages();
            LoadData();
        }

        /// <summary>Sets the page's texts in the current language.</summary>
        protected virtual void SetMessages()
        {
        }

        /// <summary>Shows the stored choice.</summary>
        protected virtual void LoadData()
        {
        }

        /// <summary>Stores the page's choice.</summary>
        public virtual void SaveData()
        {
        }
    }
}
