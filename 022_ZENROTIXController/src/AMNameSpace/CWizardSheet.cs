/*
 * A modal dialog that hosts an ordered list of wizard pages and shows one page at a time above a
 * separator, with Back, Next, Finish and Cancel buttons below it. AddPage sizes each page to the
 * area above the separator and hides it, and the Load handler activates page 0. SetActivePage
 * first asks the outgoing page to allow leaving through OnKillActive, then sets the buttons from
 * the target's position, then asks the incoming page through OnSetActive before showing it. The
 * Back and Next handlers ask the current page where to go, and Finish closes with OK only when the
 * page agrees.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;

using ZENROTIX.Controller.Common;

namespace AMNameSpace
{
	public class CWizardSheet : System.Windows.Forms.Form
	{
		public enum eWizardButton : int
		{
			PSWIZB_BACK           = 0x00000001,
			PSWIZB_NEXT           = 0x00000002,
			PSWIZB_FINISH         = 0x00000004,
			PSWIZB_DISABLEDFINISH = 0x00000008
		}

		/// <summary>
		/// Page height is the separator's Y position, 294 in the designer layout, so pages never
		/// cover the buttons. The page stays hidden until SetActivePage shows it.
		/// </summary>
		public void AddPage(CWizardPage page)
		{
			this.Controls.Add(page);
			page.Hide();
			page.Location = new Point(0,0);			
			page.Size = new Size(Width,separator.Location.Y);
			m_pageList.Add(page);
		}
		/// <summary>
		/// -1 means no page has been activated yet, and every button handler does nothing in that
		/// state.
		/// </summary>
		protected int m_activeIndex = -1;
		/// <summary>
		/// Get page index of active page
		/// </summary>
		public int ActiveIndex
		{
			get
			{
				return m_activeIndex;
			}
		}
		/// <summary>
		/// Get active page
		/// </summary>		
		public CWizardPage ActivePage
		{
			get
			{
				return m_activePage;
			}
		}
		/// <summary>
		/// Get page indexed by nPage
		/// </summary>
		/// <param name="nPage">Page index</param>
		public CWizardPage GetPage(int nPage)
		{
			// Returns null for any index outside 0 to Count-1.
			if(nPage<0 || nPage>=m_pageList.Count)
				return null;
			if(nPage>=0 && nPage<m_pageList.Count)
				return m_pageList[nPage];
			return null;
		}
		/// <summary>
		/// Get page count
		/// </summary>
		public int GetPageCount()
		{
			return m_pageList.Count;
		}
		/// <summary>
		/// Get page index
		/// </summary>
		public int GetPageIndex(CWizardPage page)
		{
			// Returns -1 when the page is not in the list, and SetActivePage then rejects that
			// index.
			for(int i=0;i<m_pageList.Count;i++)
			{
				if(page.Equals(m_pageList[i]))
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Remove a page
		/// </summary>
		/// <param name="page">Page to be removed</param>
		public void RemovePage(CWizardPage page)
		{
			m_pageList.Remove(page);
		}
		/// <summary>
		/// Remove a page
		/// </summary>
		/// <param name="nPage">Page index</param>
		public void RemovePage(int nPage)
		{
			if(nPage<0 || nPage>=m_pageList.Count)
				return;
			m_pageList.RemoveAt(nPage);
		}
		/// <summary>
		/// Activate the specified wizard page
		/// </summary>
		/// <param name="index">Page index</param>
		/// <returns>True if successfull</returns>
		public bool SetActivePage(int index)
        {
			if (index < 0 || index >= m_pageList.Count)
				return false;
			if (m_activeIndex >= 0)
			{
				if (!m_pageList[m_activeIndex].OnKillActive())
					return false;
				m_pageList[m_activeIndex].Hide();
			}
			// With three pages, index 0 gets Next only, index 1 gets Back and Next, and index 2
			// gets Back and Finish. A single page gets Finish only.
			eWizardButton flag = eWizardButton.PSWIZB_NEXT | eWizardButton.PSWIZB_BACK;	// middle
			if (m_pageList.Count == 1)
				flag = eWizardButton.PSWIZB_FINISH;
			else if (index == 0)
				flag = eWizardButton.PSWIZB_NEXT;
			else if (index == m_pageList.Count - 1)
				flag = eWizardButton.PSWIZB_BACK | eWizardButton.PSWIZB_FINISH;
			SetWizardButtons(flag);
			if (!m_pageList[index].OnSetActive())
				return false;
			m_pageList[index].Show();
			m_activeIndex = index;
			m_activePage = m_pageList[m_activeIndex];
			return true;
		}
		/// <summary>
		/// Activate the specified wizard page
		/// </summary>
		/// <param name="page">Page to be activated</param>
		/// <returns>True if successfull</returns>
		public bool SetActivePage(CWizardPage page)
		{
			return SetActivePage(GetPageIndex(page));
		}
		/// <summary>
		/// Set the caption text of the finish button
		/// </summary>
		/// <param name="strText">New caption text</param>
		public void SetFinishText(string strText)
		{
			buttonFinish.Text = strText;
		}
		/// <summary>
		/// Set visibility and state of wizard buttons
		/// </summary>
		/// <param name="flags">Button states combined with bitwise OR</param>
		public void SetWizardButtons(eWizardButton flags)
		{
			// Finish and Next share one position, which the constructor sets, and the flags decide
			// which one shows. For example, BACK|FINISH enables Back, hides Next and shows an
			// enabled Finish, while DISABLEDFINISH shows Finish but greys it out.
			buttonBack.Enabled   = ((flags&eWizardButton.PSWIZB_BACK)==0) ? false : true;
			buttonNext.Enabled   = ((flags&eWizardButton.PSWIZB_NEXT)==0) ? false : true;
			buttonFinish.Enabled = ((flags&eWizardButton.PSWIZB_DISABLEDFINISH)!=0) ? false : true;

			buttonNext.Visible   = ((flags&eWizardButton.PSWIZB_FINISH)==0 && (flags&eWizardButton.PSWIZB_DISABLEDFINISH)==0) ? true : false;
			buttonFinish.Visible = ((flags&eWizardButton.PSWIZB_FINISH)!=0 || (flags&eWizardButton.PSWIZB_DISABLEDFINISH)!=0) ? true : false;

			// Pressing Enter triggers whichever of Finish or Next is currently visible.
			if(buttonFinish.Visible)
			{
				AcceptButton = buttonFinish;
				buttonFinish.Focus();
			} else {
				AcceptButton = buttonNext;
			}
		}
		
		protected List<CWizardPage> m_pageList = new List<CWizardPage>();
		protected CWizardPage m_activePage;

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Button buttonBack;
		protected System.Windows.Forms.Button buttonNext;
		protected System.Windows.Forms.Button buttonCancel;
		protected System.Windows.Forms.Button buttonFinish;
		protected System.Windows.Forms.GroupBox separator;
		#endregion

		public CWizardSheet()
		{
			InitializeComponent();
			AcceptButton = buttonNext;
			CancelButton = buttonCancel;

			// finish button の位置を next button にあわせておく
			buttonFinish.Location = buttonNext.Location;
		}
		
		protected void buttonBack_Click(object sender, System.EventArgs e)
		{
			if (m_activeIndex >= 0)
			{
				// A return of 0 moves to the neighbouring page, a positive value jumps to that
				// index, and a negative value stays. Index 0 cannot be a jump target, because 0
				// means the neighbour.
				int nRet = m_activePage.OnWizardBack();
				if (nRet == 0)
					SetActivePage(m_activeIndex - 1);
				else if (nRet > 0)
					SetActivePage(nRet);
			}
		}
		
		protected void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (m_activeIndex >= 0)
			{
				int nRet = m_activePage.OnWizardNext();
				if (nRet == 0)
					SetActivePage(m_activeIndex + 1);
				else if (nRet > 0)
					SetActivePage(nRet);
			}
		}

		protected void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form.
			DialogResult = DialogResult.Cancel;
		}
		
		protected void buttonFinish_Click(object sender, System.EventArgs e)
		{
			if (m_activeIndex >= 0)
			{
				// Because of short-circuit evaluation, OnKillActive runs only after OnWizardFinish
				// returns true. The dialog closes only when both succeed.
				if (m_activePage.OnWizardFinish() && m_activePage.OnKillActive())
				{
					DialogResult = DialogResult.OK;
				}
			}
		}

		protected void CWizardSheet_Load(object sender, System.EventArgs e)
		{
			// If no pages were added, SetActivePage returns false and the form opens with no page
			// shown.
			SetActivePage(0);
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonFinish = new System.Windows.Forms.Button();
			this.separator = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			//
			// buttonBack
			//
			this.buttonBack.Location = new System.Drawing.Point(292, 308);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(88, 21);
			this.buttonBack.TabIndex = 0;
			this.buttonBack.Text = "< 戻る(&B)";
			this.buttonBack.UseVisualStyleBackColor = true;
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			//
			// buttonNext
			//
			this.buttonNext.Location = new System.Drawing.Point(380, 308);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(88, 21);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "次へ(&N) >";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			//
			// buttonCancel
			//
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(480, 308);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 21);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			//
			// buttonFinish
			//
			this.buttonFinish.Location = new System.Drawing.Point(182, 308);
			this.buttonFinish.Name = "buttonFinish";
			this.buttonFinish.Size = new System.Drawing.Size(88, 21);
			this.buttonFinish.TabIndex = 2;
			this.buttonFinish.Text = "完了";
			this.buttonFinish.UseVisualStyleBackColor = true;
			this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
			//
			// separator
			//
			this.separator.Location = new System.Drawing.Point(0, 294);
			this.separator.Name = "separator";
			this.separator.Size = new System.Drawing.Size(581, 2);
			this.separator.TabIndex = 5;
			this.separator.TabStop = false;
			//
			// CWizardSheet
			//
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.buttonNext;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(580, 337);
			this.Controls.Add(this.separator);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.buttonFinish);
			this.Controls.Add(this.buttonNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CWizardSheet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.CWizardSheet_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}	
}
