/*
 * Runs a modal dialog for choosing a print channel number. The number passed in decides which of
 * five number ranges (normal, edit, package, album, express) is listed. The list's columns, widths
 * and order come from stored per-type row data, and defaults are added for any type that has none.
 * After the form is shown, it loads channel view data behind a wait window, builds the columns and
 * fills one row per number in the range, colouring each row and greying out channels that fail the
 * enable checks. The spin box, digit buttons and list selection keep each other in step through
 * their change handlers, and clicking a filterable header opens a choice list that narrows the
 * rows. OK stores the selected number for GetSelectedPCH_SettingInfo, and IsDuplexPrinting and
 * InputMediaType_CHSID feed the enable checks, so they must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.OperationScreen
{
	/// <summary>
	/// Summary description for pchListFrm.
	/// </summary>
	public class pchListFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Channel number shown in the spin box and followed by list selection; it is set from the
		/// constructor, replaced by 1 when out of range, and updated by SelectListItem_PchNo and
		/// the list selection handler.
		/// </summary>
		private int m_SelectPchNo = 1;
		// ROLL,CUT     →  1 - 300:ノーマルチャンネル番号
		// EDIT         →301 - 400:フォトブック編集チャンネル番号
		// PACKAGE      →401 - 500:フォトパッケージチャンネル番号
		// ALBUM        →501 - 600:アルバムチャンネル番号
        // ROLL:LONG    →601 - 700:ロングノーマルチャンネル番号
        // 特急(SPC)    →701 - 900:特急チャンネル番号
		private const int DEF_PCH_NORM_MIN		=  1;
		private const int DEF_PCH_NORM_MAX		=300;
		private const int DEF_PCH_EDIT_MIN		=301;
		private const int DEF_PCH_EDIT_MAX		=400;
		private const int DEF_PCH_PACK_MIN		=401;
		private const int DEF_PCH_PACK_MAX		=500;
		private const int DEF_PCH_ALBUM_MIN		=501;
		private const int DEF_PCH_ALBUM_MAX		=600;
        private const int DEF_PCH_LONG_MIN      = 601;
        private const int DEF_PCH_LONG_MAX      = 700;
        private const int DEF_PCH_SPC_MIN       = 701;
        private const int DEF_PCH_SPC_MAX       = 900;

		private const int OFFSET_PCH_NORM           = 1; //pchNoからDB ディスクリプタ indexへの計算用オフセット
        private const int OFFSET_PCH_EDIT           = 1; //pchNoからDB ディスクリプタ indexへの計算用オフセット
        private const int OFFSET_PCH_PACK           = 301; //pchNoからDB ディスクリプタ indexへの計算用オフセット
        private const int OFFSET_PCH_ALBUM          = 401; //pchNoからDB ディスクリプタ indexへの計算用オフセット
        private const int OFFSET_PCH_LONG           = 601; //pchNoからDB ディスクリプタ indexへの計算用オフセット
        private const int OFFSET_PCH_SPC            = 601; //pchNoからDB ディスクリプタ indexへの計算用オフセット

		/// <summary>
		/// Decides which number range is listed, which catalogue columns qualify, which stored row
		/// data is applied, the spin box maximum and whether the digit buttons stay enabled.
		/// </summary>
		private ZENROTIX.Controller.Common.ePCH_PrintType	m_PchType = ePCH_PrintType.NORM;

		/// <summary>
		/// Full column catalogue (t_listinfoAll); GetPchListRowData writes stored widths, display
		/// indices and show flags into it, and the column-setting dialog receives this same
		/// instance.
		/// </summary>
		private pchListInfo		pchListInfo = new pchListInfo();

        /// <summary>
        /// Choice list bound to listBox_SelectFilter; SetDataBindings rebuilds it for each opened
        /// column, and EraseFilterListBoxSelection clears it and sets it to null.
        /// </summary>
        private List<KeyValuePair<String, eFilterType>> listFilterSelectData;
        /// <summary>
        /// Compared with each channel's duplex attribute by IsCheckItemEnable_DuplexPrinter; row
        /// colours are computed when the list is filled, so IsDuplexPrinting must be set before the
        /// form is shown.
        /// </summary>
        private bool m_IsDuplexPrinting = false; //現在入力、コピー、右側で指定されているPCHが両面出力された場合のPCH情報
        private uint m_InputMediaType_CHSID; //現在入力、コピー、右側で指定している入力のチャンネルSID
        /// <summary>
        /// Changes from its constructor value only when OK closes the dialog with a row selected,
        /// so after Cancel GetSelectedPCH_SettingInfo looks up the number passed in, or 1 if that
        /// was out of range.
        /// </summary>
        private int m_SelectedPchNo;                        //選択したPCHの論理PCHNo。
        /// <summary>
        /// Created in pchListFrm_Shown for the current type; every row, filter and enable lookup
        /// goes through it, so nothing that uses it may run before the Shown event.
        /// </summary>
        private PCHViewDataList m_pchViewDataList;
        /// <summary>
        /// Visible columns in list view column order: element i describes column i, which
        /// SetColumnIcon, SetListViewPchData and the header click handler rely on.
        /// </summary>
        private ListInfo[] m_DspListInfo;


		#region 変数宣言
		private System.Windows.Forms.GroupBox groupBox_PchNoInp;
		private System.Windows.Forms.NumericUpDown numericUpDown_PchNoInp;
		private System.Windows.Forms.Label label_PchNo;
        private System.Windows.Forms.Button button_PchNoInp4;
        private System.Windows.Forms.Button button_PchNoInp3;
        private System.Windows.Forms.Button button_PchNoInp2;
        private System.Windows.Forms.Button button_PchNoInp1;
        private System.Windows.Forms.Button button_PchNoInp0;
        private System.Windows.Forms.Button button_PchNoInp6;
        private System.Windows.Forms.Button button_PchNoInp5;
        private System.Windows.Forms.Button button_PchNoInp9;
        private System.Windows.Forms.Button button_PchNoInp8;
        private System.Windows.Forms.Button button_PchNoInp7;
        private System.Windows.Forms.Button button_Clear;
		private pchListViewEx listView_PCH;
		private System.Windows.Forms.Button button_NoCancel;
		private System.Windows.Forms.Button button_YesOk;
        private System.Windows.Forms.ListBox listBox_SelectFilter;
        private System.Windows.Forms.ImageList imageList_DownAllow;
		private System.Windows.Forms.Button button_RowSetting;
		#endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        //-------------------------------
        // Event
        #region publicメソッド
		public void SetDataBindings(ePchListNo _pchListNo)
		{
	        if (listFilterSelectData != null)
	        {
	            listFilterSelectData.Clear();
	            listFilterSelectData = null;
	        }

	        // A new list is built on every call, and its first entry is always the ALL choice,
	        // which SetFilterData turns into clearing the column's filter.
	        listFilterSelectData = new List<KeyValuePair<string, eFilterType>>();
	        listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_ALL), eFilterType.ALL));

	        // Text columns offer INPUT for free text, while the other cases offer fixed choices
	        // whose displayed text becomes the filter value; a column not listed here gets only
	        // the ALL entry.
	        switch(_pchListNo)
	        {
	            case ePchListNo.PCH_NAME:
	            case ePchListNo.PACKAGE_NAME:
	            case ePchListNo.SIZE_RATE:
	            case ePchListNo.SERVICE_NAME:
	            case ePchListNo.FILE_PRINT:
	            case ePchListNo.SIGN_PRINT:
	            case ePchListNo.POUCH_PRINT:
	            case ePchListNo.INDEX_PRINT:
	            case ePchListNo.INDEX_SIZE:
	            case ePchListNo.SERVICE_PRINT:
	            case ePchListNo.LABEL_INDEX:
	            case ePchListNo.ALBUM_MOJI:
	            case ePchListNo.PRICING_SHEET:
	            case ePchListNo.MARGING_WIDTH:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_INPUT), eFilterType.INPUT));
	                break;
	            case ePchListNo.FORM_SETTING:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_SIZE_RATE), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_SIZE_ROKOU), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgMemId.MSG_ID_SCAN_RESO), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_PAPEROUTSIZE), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_NOT_SPECIFIED), eFilterType.OTHER));
	                break;
	            case ePchListNo.ALBUM_ID:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgDspId.MSG_ID_ONOFF_ON), eFilterType.ONOFF));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgDspId.MSG_ID_ONOFF_OFF), eFilterType.ONOFF));
	                break;
	            case ePchListNo.CVP:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_ONSEL), eFilterType.ONOFF));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_OFFSEL), eFilterType.ONOFF));
	                break;
	            case ePchListNo.FRONTOUT:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_OFFSEL), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_P_NMC_CHAN), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_P_LEFTBORDER), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_P_RIGHTBORDER), eFilterType.OTHER));
	                break;
	            case ePchListNo.JUDGE:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CART_MIX), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_SRT_PRI_COLOR), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CART_MIX_SIZE), eFilterType.OTHER));
	                // In R2 system mode the last two choices are left out, so this column offers
	                // three fixed choices plus ALL.
	                if (CRegAcc.System != SYSTEM_MODE.R2)
	                {
	                    listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CART_SORT), eFilterType.OTHER));
	                    listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CART_DIRECT), eFilterType.OTHER));
	                }
	                break;
	            case ePchListNo.PRIORITY:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_PRIORITY_ONLY), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_PRIORITY_NORMAL), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_PRIORITY_FIRST), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_PRIORITY_LAST), eFilterType.OTHER));
	                break;
	            case ePchListNo.IMG_Process:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CHN_OUT_METHOD_NORMAL), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_TONE_FIXED_AUTOGAMMA), eFilterType.OTHER));
                    listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_TONE_FIXED_CLIP), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_TONE_AUTO_ADJUST_SYSTEM), eFilterType.OTHER));
	                break;
                case ePchListNo.PRINT_METHOD:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CHN_OUT_METHOD_NORMAL), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CHN_OUT_METHOD_NORMAL_SELFDUPLEX), eFilterType.OTHER));
                    break;
                case ePchListNo.TONE_PRINT:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_OVERALL), eFilterType.OTHER));
	                // The literal dash is offered as a choice; like other OTHER entries, its text
	                // is used as the filter value.
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>("-", eFilterType.OTHER));
	                break;
	            case ePchListNo.DUPLEX_PRINT:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_ONSEL), eFilterType.ONOFF));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_OFFSEL), eFilterType.ONOFF));
	                break;
	            case ePchListNo.MARGING_DIRECTION:
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_MARGIN_DIR_TUME), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_MARGIN_DIR_YOKO), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_MARGIN_DIR_ORDER), eFilterType.OTHER));
	                listFilterSelectData.Add(new KeyValuePair<string, eFilterType>(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_MARGIN_DIR_NONE), eFilterType.OTHER));
	                break;
	        }

	        // When called from ShowFilterListBox the box is still hidden here, so any
	        // SelectedIndexChanged raised by binding is ignored by that handler's visibility
	        // check; Key is displayed and Value holds the eFilterType.
	        listBox_SelectFilter.DataSource = listFilterSelectData;
	        listBox_SelectFilter.DisplayMember = "Key";
	        listBox_SelectFilter.ValueMember = "Value";
	        //以下のイベントでDataBindingが解除されるので明示的に更新を行う
	        listBox_SelectFilter.Refresh();
		}
		#endregion

		#region constructor / destructor
		/// <summary>
		/// Only fields are set before InitializeComponent; Initial_PchType may replace an
		/// out-of-range number with 1 and fixes the type that the Load and Shown handlers use.
		/// </summary>
		public pchListFrm( int _nPchNo )
		{
			m_SelectPchNo = _nPchNo;
            m_SelectedPchNo = m_SelectPchNo;
            Initial_PchType();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion
		/// <summary>
		/// Intended for after the dialog closes: it looks up m_SelectedPchNo in the view data
		/// loaded at Shown, and m_pchViewDataList exists only after that event.
		/// </summary>
		public XMLACC.PrintCH_Settings GetSelectedPCH_SettingInfo()
		{
			XMLACC.PrintCH_Settings SelectedPCH_SettingInfo;
			m_pchViewDataList.GetPchDataXML((uint)m_SelectedPchNo, out SelectedPCH_SettingInfo);
			return SelectedPCH_SettingInfo;
		}

        #region 初期化処理
        /// <summary>
        /// PCH-Typeを初期化する
        /// </summary>
        private void Initial_PchType()
        {
            // Ranges are tested in order; for example 350 fails the normal test and matches EDIT.
            if (DEF_PCH_NORM_MIN <= m_SelectPchNo && m_SelectPchNo <= DEF_PCH_NORM_MAX)
            {
                m_PchType = ePCH_PrintType.NORM;
            }
            else if (DEF_PCH_EDIT_MIN <= m_SelectPchNo && m_SelectPchNo <= DEF_PCH_EDIT_MAX)
            {
                m_PchType = ePCH_PrintType.EDIT;
            }
            else if (DEF_PCH_PACK_MIN <= m_SelectPchNo && m_SelectPchNo <= DEF_PCH_PACK_MAX)
            {
                m_PchType = ePCH_PrintType.PACKAGE;
            }
            else if (DEF_PCH_ALBUM_MIN <= m_SelectPchNo && m_SelectPchNo <= DEF_PCH_ALBUM_MAX)
            {
                m_PchType = ePCH_PrintType.ALBUM;
            }
            else if (DEF_PCH_SPC_MIN <= m_SelectPchNo && m_SelectPchNo <= DEF_PCH_SPC_MAX)
            {
                m_PchType = ePCH_PrintType.SINGLE_PRINT;
            }
            else
            {
                // Any number not matched above, such as 0, 650 in the 601–700 block, or 901, is
                // logged and replaced by channel 1 with the NORM type.
                m_PchType = ePCH_PrintType.NORM;                //仮に丸め込む。
                string sWkStr = string.Format("[pchList] 指定されたpchNoが範囲外の為No.001に丸め込む。(指定pchNo[{0}])", m_SelectPchNo);
                CCommonLog.opeLog.LogToMemory(eLogKind.LVL_VALID, sWkStr);
                m_SelectPchNo = 1;
                m_SelectedPchNo = m_SelectPchNo;
            }
        }
        #endregion

        #region Load イベント

		/// <summary>
		/// Runs before Shown: texts and font are set and digit buttons disabled here, while the
		/// data-dependent setup waits for Shown so the wait window can appear first.
		/// </summary>
		private void pchListFrm_Load(object sender, System.EventArgs e)
		{
			SetFont();
			SetText();

            //1-300番チャンネル以外は特定の数値しか選択できないので、テンキーを操作できないようにしておく。
            DisableNumberBtn_OfType();

            // Hands the filter list box to the custom list view; what it does with it is handled
            // inside pchListViewEx.
            listView_PCH.SetFilterListBoxCtrl(this.listBox_SelectFilter);
		}
		/// <summary>
		/// テキスト(フォント・サイズ・太さ)を設定する
		/// </summary>
		private void SetFont()
		{
		    // Only the font family comes from the message table; the designer size of 12 points is
		    // kept.
		    this.Font = new Font(CMessageMan.getMessage((int)eMsgSetId.MSG_ID_FONT), this.Font.Size);
		}

		/// <summary>
		/// テキスト(言語)を設定する
		/// </summary>
		private void SetText()
		{
			// Every visible text, including the digit button captions, comes from the message
			// table and replaces the designer texts beginning with @.
			this.Text					= CMessageMan.getMessage((int)eMsgSetId.MSG_ID_PCH_LIST);
			label_PchNo.Text				= CMessageMan.getMessage((int)eMsgSetId.MSG_ID_CHANNEL_NUM);
			button_PchNoInp0.Text       	= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST000);
			button_PchNoInp1.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST150);
			button_PchNoInp2.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST151);
			button_PchNoInp3.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST152);
			button_PchNoInp4.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST153);
			button_PchNoInp5.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST154);
			button_PchNoInp6.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST155);
			button_PchNoInp7.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST156);
			button_PchNoInp8.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST157);
			button_PchNoInp9.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NUMLIST158);
			button_RowSetting.Text			= CMessageMan.getMessage((int)eMsgSetId.MSG_ID_COL_SETTING);
			button_Clear.Text				= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_DOUBLE_STOP);
			button_YesOk.Text				= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_YESOK);
			button_NoCancel.Text			= CMessageMan.getMessage((int)eMsgDspId.MSG_ID_NOCANCEL);
		}

		#endregion

		#region 表示内容設定
		/// <summary>
		/// WaitFrmを表示して強制再描画する
		/// </summary>
		pchListDspWaitFrm m_waitDspFrm;
		/// <summary>
		/// Any previous wait window is closed first, so at most one exists.
		/// </summary>
		private void WaitFrm_Show()
		{
			if( m_waitDspFrm != null )
			{
				m_waitDspFrm.Close();
				m_waitDspFrm = null;
			}
			m_waitDspFrm = new pchListDspWaitFrm();
			m_waitDspFrm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			// The CenterScreen value is immediately replaced by Manual, so the coordinates below
			// decide the position.
			m_waitDspFrm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			// Centres over this form: for Left 100, Width 886 and a wait window 300 wide, Left
			// becomes 100 + 293 = 393.
			m_waitDspFrm.Left = this.Left + (this.Width - m_waitDspFrm.Width) / 2;
			m_waitDspFrm.Top  = this.Top  + (this.Height  - m_waitDspFrm.Height) / 2;

			// Ownership keeps the wait window above this form; Refresh paints it at once because
			// the work that follows blocks the UI thread until DspWaitFrm_Close.
			m_waitDspFrm.Owner = this;
			m_waitDspFrm.Show();
			m_waitDspFrm.Refresh();
		}

		/// <summary>
		/// Does nothing when no wait window is open.
		/// </summary>
		private void DspWaitFrm_Close()
		{
			if( m_waitDspFrm != null )
			{
				m_waitDspFrm.Close();
				m_waitDspFrm = null;
			}
		}
		
		/// <summary>
		/// pchListの表示内容を設定する
		/// </summary>
		private void pchListFrm_Shown(object sender, System.EventArgs e)
		{
			//画面が表示されているように見せるため強制再描画
			this.Refresh();
			//待ち画面を表示する
			WaitFrm_Show();

			//待ち画面の中で重い処理を行うため、待ち画面を見えるようにしておく（表示させっぱなし）
            m_pchViewDataList = new PCHViewDataList(m_PchType);
			// Order matters here. The view data must exist before SetColumnIcon queries its
			// filter, and row data must reach pchListInfo before columns are built. Columns must
			// exist before rows add subitems, and the maximum must be raised before
			// Initial_DspPchNo sets the value, because a NumericUpDown throws when Value exceeds
			// Maximum (100 by default).
			GetPchListRowData();
			Initial_ListViewColumn();
			Initial_ListViewItemData();
			Initial_PchNumericUpDown();
			Initial_DspPchNo();

			DspWaitFrm_Close();
		}
		/// <summary>
		/// pchListの表示内容を再設定する
		/// </summary>
		private void ReSetListViewData()
		{
			//待ち画面を表示する
			WaitFrm_Show();

			// Skips creating view data and setting the spin box range, since the type does not
			// change; it is used after the column dialog returns OK.
			GetPchListRowData();
			Initial_ListViewColumn();
			Initial_ListViewItemData();
			Initial_DspPchNo();

			DspWaitFrm_Close();
		}
		/// <summary>
		/// LIST VIEWのカラム設定
		/// </summary>
		private void Initial_ListViewColumn()
		{
			if (this.pchListInfo == null)
			{
				return;
			}

			//カラム設定解除
			listView_PCH.Columns.Clear();

			if (m_DspListInfo != null)
			{
				// The old array is dropped; the new one holds exactly the catalogue entries that
				// qualify for this type and are shown.
				Array.Clear(m_DspListInfo, 0, m_DspListInfo.Length);
				m_DspListInfo = null;
			}

			//表示対象の行数の確認
			int totalDspColmun = 0;
			int i;
			// The first pass counts qualifying entries so the array can be sized, and the second
			// pass copies them in catalogue order.
			for(i = 0; i < this.pchListInfo.t_listinfoAll.Count; i++)
			{
				if( IsNecessity_ThisPchType(this.pchListInfo.t_listinfoAll[i], m_PchType) )
				{
					totalDspColmun++;
				}
			}

			//表示対象の行だけのデータを作る
			m_DspListInfo = new ListInfo[totalDspColmun];
			int DspRow = 0;
			for(i = 0; i < this.pchListInfo.t_listinfoAll.Count; i++)
			{
				if( IsNecessity_ThisPchType(this.pchListInfo.t_listinfoAll[i], m_PchType) )
				{
					ListInfo _listInfoWk = new ListInfo(this.pchListInfo.t_listinfoAll[i].PchListNo);
					//表示対象
					this.pchListInfo.Copy_listinfoNowDsp(ref _listInfoWk, this.pchListInfo.t_listinfoAll[i]);
					m_DspListInfo[DspRow] = _listInfoWk;
					DspRow++;
				}
			}

			//並べ替え
			this.pchListInfo.SortColumnIndex_listinfoNowDsp(ref m_DspListInfo);

			//ColumnHeaderの設定
			ColumnHeader[] colAry = new ColumnHeader[totalDspColmun];


			DspRow = 0;
			// Each header takes its text from the message table by StrID, plus the stored width
			// and display index; the array position, not the display index, gives its column
			// index.
			for (i = 0; i < m_DspListInfo.Length; i++)
			{
				//表示文字
				String wkStr = CMessageMan.getMessage(m_DspListInfo[i].StrID);
				ColumnHeader wkCol = new ColumnHeader();
				wkCol.Text = wkStr;
				wkCol.Width = m_DspListInfo[i].iWidth;
				wkCol.DisplayIndex = m_DspListInfo[i].iColumnIndex;
				//No以外中央寄せ
				if( 0 < i )
				{
					wkCol.TextAlign = HorizontalAlignment.Center;
				}
				colAry[DspRow] = wkCol;
				DspRow++;
			}
			// SetColumnIcon edits the native header columns, so it has to follow AddRange.
			listView_PCH.BeginUpdate();
			listView_PCH.Columns.AddRange(colAry);
			//アイコンを表示する場合は表示
			//フィルタ条件が設定されていれば呼ぶ
			SetColumnIcon();
			listView_PCH.EndUpdate();
		}
		/// <summary>
		/// 選択PCHタイプに紐づく場所に表示するように設定されているかの判定
		/// </summary>
		/// <param name="listinfo">確認するデータ</param>
		/// <param name="printType">指定PCHタイプ</param>
		/// <returns>true:指定PCHタイプで表示する false:指定PCHタイプでは表示しない</returns>
		private bool IsNecessity_ThisPchType(
			ListInfo listinfo, 
			ePCH_PrintType printType )
		{
			// Both the type flag and the show flag must be set; a print type not listed in the
			// switch leaves bWk false. For example, a column with bEdit true but bShow false is
			// not shown for EDIT.
			bool bWk = false;
			switch( printType )
			{
				case ePCH_PrintType.NORM:
				bWk = listinfo.bNormal;
				break;

				case ePCH_PrintType.EDIT:
				bWk = listinfo.bEdit;
				break;

				case ePCH_PrintType.PACKAGE:
				bWk = listinfo.bPackage;
				break;
				case ePCH_PrintType.ALBUM:
				bWk = listinfo.bAlbum;
				break;
                case ePCH_PrintType.SINGLE_PRINT:
                bWk = listinfo.bSPC;
                break;
			}

			if( bWk && listinfo.bShow )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// colmunHeaderをDisplayIndexで並べかえる
		/// </summary>
		/// <param name="colmunHeader">並べ替え対象</param>
		private void DisplayIndex_Sort(
			ref ColumnHeader[] colmunHeader
			)
		{
			//データ準備
			int[] indexs = new int[colmunHeader.Length];
			// Array.Sort with a key array reorders the headers by DisplayIndex, and the loop after
			// it renumbers them 0..n-1. For example, display indices {4, 0, 2} end up ordered as
			// the former 0, 2, 4 and numbered 0, 1, 2.
			for(int i = 0; i < indexs.Length; i++)
			{
				indexs[i] = colmunHeader[i].DisplayIndex;
			}
			//並べ替え
			Array.Sort(indexs, colmunHeader);
			//書き戻し
			for(int i = 0; i < colmunHeader.Length; i++)
			{
				colmunHeader[i].DisplayIndex = (int)i;
			}
		}
		/// <summary>
		/// アイコン表示を行うカラムに合ったアイコン表示を行う
		/// </summary>
		private void SetColumnIcon()
		{
			// The image list must be attached to the header before any column refers to an image
			// index.
			listView_PCH.SetListHeaderCtrl_ImageList(imageList_DownAllow.Handle);

			//表示対象である場合は下線付きにするかの制御
			pchListViewEx.LVCOLUMN newHeader = new pchListViewEx.LVCOLUMN();
			//フィルタ制御用情報設定 (LVCF_FMT | LVCF_IMAGE)
			newHeader.mask = 0x0011;
			//テキスト左寄せ、アイコン表示位置右寄せ
			newHeader.fmt =  0x1800;
			// Fields not named by the mask are zeroed; the same structure is reused for every
			// column in the loop below.
			newHeader.pszText = (IntPtr)0;
			newHeader.cchTextMax = 0;
			newHeader.cx = 0;
			newHeader.iSubItem = 0;
			newHeader.iOrder = 0;

			for(int i = 0; i < m_DspListInfo.Length; i++)
			{
				//先頭(No)は除外
				if( 0 < i )
				{

					// Stays -1 when the column is not found or no filter state exists. It becomes
					// 0 when filter state exists but this column has no field or no active filter,
					// and 1 when its filter is active; 0 and 1 index imageList_DownAllow.
					int iImgNo = -1;
					//CM(設計)設定を確認し該当する行を探す
					for(int j = 0; j < this.pchListInfo.t_listinfoAll.Count; j++)
					{
						if( m_DspListInfo[i].PchListNo == this.pchListInfo.t_listinfoAll[j].PchListNo )
						{
							//フィルタ表示の可がXMLに設定されているかの確認
							//ここまでくれば表示可能と判断しているので全NGが最優先
							PCHViewData _curState;
							m_pchViewDataList.GetFilter(out _curState);
							//フィルタ条件未設定
							if( _curState == null)
							{
								break;
							}
							iImgNo = 0;
							//フィルタ条件が設定状態かを確認する
							pchView1Data wkData = GetFilterData(_curState, this.pchListInfo.t_listinfoAll[j].PchListNo);
							//未設定
							if( wkData == null
								|| (wkData != null && !wkData.bFilter)
								)
							{
								break;
							}
							iImgNo = 1;
							break;
						}
					}
	    			// The flag is ORed into the shared structure on each pass, so it stays set for
	    			// every later column.
	    			newHeader.fmt  |= 0x0002;
					newHeader.iImage = iImgNo;
					// Column index i matches m_DspListInfo[i]; column 0 never gets an image.
					listView_PCH.SetListView_Column(listView_PCH.Handle, i, ref newHeader);
				}
			}
		}
		/// <summary>
		/// Channel設定NumericUpDownの初期化処理
		/// </summary>
		private void Initial_PchNumericUpDown()
		{
			// Minimum 0 lets the box hold the cleared state; Maximum is the top of the type's
			// range, so an EDIT dialog accepts 0–400 even though only 301–400 are listed.
			numericUpDown_PchNoInp.Minimum = 0;
			switch(m_PchType)
			{
				case ePCH_PrintType.NORM:
					numericUpDown_PchNoInp.Maximum = DEF_PCH_NORM_MAX;
					break;
				case ePCH_PrintType.EDIT:
					numericUpDown_PchNoInp.Maximum = DEF_PCH_EDIT_MAX;
					break;
				case ePCH_PrintType.PACKAGE:
					numericUpDown_PchNoInp.Maximum = DEF_PCH_PACK_MAX;
					break;
				case ePCH_PrintType.ALBUM:
					numericUpDown_PchNoInp.Maximum = DEF_PCH_ALBUM_MAX;
					break;
                case ePCH_PrintType.SINGLE_PRINT:
                    numericUpDown_PchNoInp.Maximum = DEF_PCH_SPC_MAX;
                    break;

			}
		}

		/// <summary>
		/// 選択しているPCH-Noを設定する
		/// </summary>
		private void Initial_DspPchNo()
		{
			//上下ボタンの設定
			numericUpDown_PchNoInp.Value = m_SelectPchNo;
			//リストViewでの選択を設定
			SelectListItem_PchNo((int)numericUpDown_PchNoInp.Value);
		}
		/// <summary>
		/// 上下によるチャンネル番号設定後の、リストViewのIndex変更処理
		/// </summary>
		private void SelectListItem_PchNo( int _nSpinValue )
		{
			// Rows are matched by their text, a zero-padded number such as "007" that parses to 7;
			// selecting a row raises the list's SelectedIndexChanged, which updates the spin box
			// and the OK button.
			for(int i = 0; i < listView_PCH.Items.Count; i++)
			{
				String wkStrPchNo = listView_PCH.Items[i].Text;
				int wkIntPchNo = Int32.Parse(wkStrPchNo);
				if( wkIntPchNo == _nSpinValue )
				{
					//カーソル位置を変更
					listView_PCH.Items[i].Selected = true;
					listView_PCH.Items[i].Focused = true;
					//見える位置へスクロール
					listView_PCH.Items[i].EnsureVisible();
					break;
				}
			}
			//フォーカスを移動する列データ表示でキーを打つと操作できなくなるので必須。
			listView_PCH.Focus();
			
			// Recorded even when no row matches, for example when a filter hides that channel.
			m_SelectPchNo = _nSpinValue;
		}

		#endregion

		#region GetPchListRowData
		//pchListRowData
		/// <summary>
		/// GetPchListRowData
		/// </summary>
		private void GetPchListRowData()
		{
			//設定を探す
			List<XMLACC.PCH_LIST_ROW_DATA> _pchListRowData = CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.PchListRowData;

			//設定が無い場合は追加する
			CheckAndSet_MainCBkData_PchListRowData(ref _pchListRowData);

			// After the defaults check every type has an entry, so one matches m_PchType; only the
			// first match is applied, row by row, to the catalogue.
			for(int i = 0; i < _pchListRowData.Count; i++)
			{
				if( m_PchType == _pchListRowData[i].PrintType )
				{
					for(int j = 0; j < _pchListRowData[i].RowData.Count; j++)
					{
						SetListInfoData(_pchListRowData[i].RowData[j]);
					}
					return;
				}
			}
		}
		/// <summary>
		/// MainCDataのDispPchListDataが無い場合はDefaultを追加する
		/// </summary>
		private void CheckAndSet_MainCBkData_PchListRowData(ref List<XMLACC.PCH_LIST_ROW_DATA> listData)
		{
			// Flags record which of the five types already have stored row data. Each missing type
			// is appended to the same list, so an empty list ends with five entries in the order
			// NORM, EDIT, PACKAGE, ALBUM, SINGLE_PRINT.
			bool bTypeNorm = false;
			bool bTypeEdit = false;
			bool bTypePackage = false;
			bool bTypeAlbum = false;
			bool bTypeSPC = false;
			for(int i = 0; i < listData.Count; i++)
			{
				switch(listData[i].PrintType)
				{
					case ePCH_PrintType.NORM:
						bTypeNorm = true;
						break;

					case ePCH_PrintType.EDIT:
						bTypeEdit = true;
						break;

					case ePCH_PrintType.PACKAGE:
						bTypePackage = true;
						break;

					case ePCH_PrintType.ALBUM:
						bTypeAlbum = true;
						break;
                    case ePCH_PrintType.SINGLE_PRINT:
						bTypeSPC = true;
						break;
				}
			}

			//ノーマルが無い場合は追加する
			if( !bTypeNorm )
			{
				AddPchListRowData(ref listData, ePCH_PrintType.NORM);
			}
			//編集が無い場合は追加する
			if( !bTypeEdit )
			{
				AddPchListRowData(ref listData, ePCH_PrintType.EDIT);
			}
			//パッケージが無い場合は追加する
			if( !bTypePackage )
			{
				AddPchListRowData(ref listData, ePCH_PrintType.PACKAGE);
			}
			//アルバムが無い場合は追加する
			if( !bTypeAlbum )
			{
				AddPchListRowData(ref listData, ePCH_PrintType.ALBUM);
			}
            //特急が無い場合は追加する
            if (!bTypeSPC)
            {
                AddPchListRowData(ref listData, ePCH_PrintType.SINGLE_PRINT);
            }
		}
		/// <summary>
		/// MainCBkDataにDefault状態のPchListRowDataを追加する
		/// </summary>
		/// <param name="listData">追加先のデータリスト</param>
		/// <param name="printType">追加するPCHタイプ</param>
		private void AddPchListRowData(
			ref List<XMLACC.PCH_LIST_ROW_DATA> listData,
			ePCH_PrintType printType)
		{
			// Defaults cover only columns that qualify for printType (type flag and current show
			// flag), with catalogue widths and Show true. They are numbered 0, 1, 2… in catalogue
			// order, so if A and C qualify out of A, B, C, they get display indices 0 and 1.
			XMLACC.PCH_LIST_ROW_DATA NewPchListRowData = new XMLACC.PCH_LIST_ROW_DATA();
			NewPchListRowData.RowData = new List<XMLACC.ROW_DATA>();
			NewPchListRowData.PrintType = printType;
			int dspIdx = 0;
			for(int i = 0; i < pchListInfo.t_listinfoAll.Count; i++)
			{
				//PCHタイプに紐づいた列のみ追加する
				if( IsNecessity_ThisPchType(pchListInfo.t_listinfoAll[i], printType) )
				{

					XMLACC.ROW_DATA wkRowData = new XMLACC.ROW_DATA();
					wkRowData.ListRowNo = pchListInfo.t_listinfoAll[i].PchListNo;
					wkRowData.DisplayIndex = (int)dspIdx;
					wkRowData.Width = (int)pchListInfo.t_listinfoAll[i].iWidth;
					wkRowData.Show = true;

					NewPchListRowData.RowData.Add(wkRowData);
					dspIdx++;
				}
			}
			listData.Add( NewPchListRowData );
		}

		/// <summary>
		/// RowDataを基にListInfoを初期化
		/// </summary>
		/// <param name="_RowData">RowData</param>
		private void SetListInfoData(XMLACC.ROW_DATA _RowData)
		{
			// Only the first catalogue entry with the same list number is updated; a stored row
			// whose number is not in the catalogue is ignored.
			for(int i = 0; i < this.pchListInfo.t_listinfoAll.Count; i++)
			{
				if( this.pchListInfo.t_listinfoAll[i].PchListNo == _RowData.ListRowNo )
				{
					this.pchListInfo.t_listinfoAll[i].iColumnIndex	= _RowData.DisplayIndex;
					this.pchListInfo.t_listinfoAll[i].iWidth		= _RowData.Width;
					this.pchListInfo.t_listinfoAll[i].bShow		    = _RowData.Show;
					return;
				}
			}
		}
		#endregion

		#region イベント関係
		#region フォームイベント
		private void button_NoCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void button_YesOk_Click(object sender, System.EventArgs e)
		{
            YesOk_FrmClose();
		}
        /// <summary>
        /// OKをしたときに呼ばれるイベント
        /// </summary>
        private void YesOk_FrmClose()
        {
            //フォーカスをテキスト欄に移動しておかないとタイミングによっては[OK]を
            //2度続けて押さないとEnter処理が行われないことがあるらしいので、
            //移動しておく。F2を長押ししていると、正しい値が入っていて、ボタンが
            //押せる状態となっていてもボタンが押された扱いになった。
            listView_PCH.Focus();

            // Without a selected row the dialog stays open. With one, the number is read back from
            // the row's first cell ("012" gives 12), and that number is what
            // GetSelectedPCH_SettingInfo looks up.
            if (0 < listView_PCH.SelectedItems.Count)
            {
                //選択したPCHの論理PCHNoを設定。
                m_SelectedPchNo = Int32.Parse(listView_PCH.SelectedItems[0].SubItems[0].Text);
                DialogResult = DialogResult.OK;
                Close();
            }
        }

		/// <summary>
		/// Each digit button appends its digit to the spin box value through
		/// SetNumericUpDown_Value.
		/// </summary>
		private void button_PchNoInp0_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(0);
		}
		private void button_PchNoInp1_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(1);
		}
		private void button_PchNoInp2_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(2);
		}
		private void button_PchNoInp3_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(3);
		}
		private void button_PchNoInp4_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(4);
		}
		private void button_PchNoInp5_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(5);
		}
		private void button_PchNoInp6_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(6);
		}
		private void button_PchNoInp7_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(7);
		}
		private void button_PchNoInp8_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(8);
		}
		private void button_PchNoInp9_Click(object sender, System.EventArgs e)
		{
			SetNumericUpDown_Value(9);
		}
        //Clear
        private void button1_Click(object sender, System.EventArgs e)
        {
            // -1 is the clear code recognised by SetNumericUpDown_Value.
            SetNumericUpDown_Value(-1);
        }
         
		private void SetNumericUpDown_Value(int _nSet)
		{
            // Any key press closes the filter choice list first.
            listBox_SelectFilter.Visible = false;
			//「クリア」クリック
			if( _nSet == -1 )
			{
				// Setting 0 raises ValueChanged, which deselects every row.
				numericUpDown_PchNoInp.Value = 0;
				numericUpDown_PchNoInp.Focus();
				return;
			}
			//-----------------
			//範囲を超える場合は数値入力の初期設定値に戻す。＝何も入力しない
			int intWkValue = (int)numericUpDown_PchNoInp.Value;
			// The digit is appended as text: value 12 and digit 3 give "123", that is 123, and
			// from 0 the digit 5 gives "05", that is 5.
			string strWk = string.Format("{0}{1}", intWkValue, _nSet);
			intWkValue = Int32.Parse(strWk);
			//0はNGとする
			if( intWkValue == 0 )
			{
				return;
			}
			
			// Each type accepts 1 up to the top of its own range; for NORM, 30 followed by 5 gives
			// 305, which is over 300, so 30 is kept.
			bool bErrWk = false;
			switch(m_PchType)
			{
				case ePCH_PrintType.NORM:
					if( intWkValue < DEF_PCH_NORM_MIN
						|| DEF_PCH_NORM_MAX < intWkValue )
					{
						bErrWk = true;
					}
					break;

				case ePCH_PrintType.EDIT:
					if( intWkValue < DEF_PCH_NORM_MIN
						|| DEF_PCH_EDIT_MAX < intWkValue )
					{
						bErrWk = true;
					}
					break;

				case ePCH_PrintType.PACKAGE:
					if( intWkValue < DEF_PCH_NORM_MIN
						|| DEF_PCH_PACK_MAX < intWkValue )
					{
						bErrWk = true;
					}
					break;

				case ePCH_PrintType.ALBUM:
					if( intWkValue < DEF_PCH_NORM_MIN
						|| DEF_PCH_ALBUM_MAX < intWkValue )
					{
						bErrWk = true;
					}
					break;

                case ePCH_PrintType.SINGLE_PRINT:
                    if (intWkValue < DEF_PCH_NORM_MIN
                        || DEF_PCH_SPC_MAX < intWkValue)
                    {
                        bErrWk = true;
                    }
                    break;
			}
			if( bErrWk )
			{
				//表示が空になるので再設定しておく。
				decimal decWkValue = numericUpDown_PchNoInp.Value;
				// Passing through 0 raises ValueChanged twice, clearing and then restoring the
				// selection, and redraws the box with the previous value.
				numericUpDown_PchNoInp.Value = 0;
				numericUpDown_PchNoInp.Value = decWkValue;
				SelectListItem_PchNo((int)numericUpDown_PchNoInp.Value);
				return;
			}
			//-----------------
			numericUpDown_PchNoInp.Value = intWkValue;
			SelectListItem_PchNo(intWkValue);
		}
		#endregion

		#region PCH LIST VIEWイベント
		private void listView_PCH_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// e.Column is compared with each entry's iColumnIndex; a matching entry whose bFilter
			// is false does nothing.
			int clickColumnIdx = e.Column;
			// 選択したカラムをチェックする。
			//フィルタ選択時以外は隠しておく
			bool bSelectOn = this.listBox_SelectFilter.Visible;
			// Visibility is read before the box is erased, so a second click on the same header
			// acts as a toggle.
			EraseFilterListBoxSelection();

			for (int i = 0; i < m_DspListInfo.Length; i++)
			{
				//表示位置の一致確認
				if( clickColumnIdx == m_DspListInfo[i].iColumnIndex )
				{
					if( !m_DspListInfo[i].bFilter )
					{
						break;
					}
					//すでに該当のLINEでフィルタ選択形式を表示しているならもう一度押す事で解除状態とする。
					if( bSelectOn && m_ShowFilterRowNo == m_DspListInfo[i].PchListNo )
					{
						listBox_SelectFilter.Visible = false;
						listView_PCH.Focus();
						return;
					}
					//カーソル移動をさせたところにフィルタ情報選択BOXを配置する。
					ShowFilterListBox(clickColumnIdx, m_DspListInfo[i].PchListNo);	
					return;
				}
			}
		}
		/// <summary>
		/// ShowFilterListBox
		/// カーソル移動させた列に属性フィルタ情報選択BOXを配置する。
		/// </summary>
		/// <param name="_ColumnIndex">選択した列の表示名(DspIndex)</param>
		/// <param name="_pchListNo">選択した列名</param>
		private void ShowFilterListBox(
			int				_ColumnIndex,
			ePchListNo		_pchListNo
			)
		{
			//本来出力するデータが無い項目で呼ばれた場合は何もしない
            if ( (int)_pchListNo >= (int)ePchListNo.XMLSETTING_MAX )
            {
				return;
			}
			// The list number is remembered, and the choices are rebuilt only if the catalogue
			// contains it; binding runs while the box is still hidden.
			int i;
			for( i = 0; i < this.pchListInfo.t_listinfoAll.Count; i++ )
			{
				if( _pchListNo == this.pchListInfo.t_listinfoAll[i].PchListNo)
				{
					//フィルタ選択で使用したListNoを記憶しておく
					m_ShowFilterRowNo = _pchListNo;
					SetFilterListBoxSelection(_pchListNo);
					break;
				}
			}

			//カーソルの位置を取る。
			pchListViewEx.RECT columnRect;
			// The header rectangle gives the header's offset and height; its left edge is added
			// below only when the call reports success.
			bool m_ColumnRectOK = listView_PCH.GetColumnHeaderMapWindowPoints(out columnRect);
			//指定の列までの列幅を合計して列の左端位置を求める
			int x, y, Width, Height;
			//listView_PCH.Location  //List全体の表示位置(フォーム内)
			x = listView_PCH.Location.X;
			// Left edge = list left + widths of columns 0 to _ColumnIndex-1 in index order; a list
			// at x 12 with columns 60 and 150 wide gives 222 for column 2, before the header
			// offset.
			for( i = 0; i < _ColumnIndex; i++)
			{
				x += listView_PCH.Columns[i].Width;
			}
			if (m_ColumnRectOK )
			{
				x += columnRect.left;
			}

			//y軸表示位置高さは、カラムヘッダ下部分
			y = listView_PCH.Location.Y + (columnRect.bottom - columnRect.top);

			//高さはフィルタ選択項目×18。
			Height = listBox_SelectFilter.Items.Count == 0 ? 18:18 * listBox_SelectFilter.Items.Count;
			//幅は列の設定幅
			Width = listView_PCH.Columns[_ColumnIndex].Width;

			// Height is 18 per choice (4 choices give 72) and 18 when empty, and the width matches
			// the clicked column.
			listBox_SelectFilter.SetBounds(x, y, Width, Height);
			listBox_SelectFilter.BringToFront();
			listBox_SelectFilter.Visible = true;
			// Focus moves to the box so a choice can be made with the keyboard.
			listBox_SelectFilter.Focus();
		}
		/// <summary>
		/// 表示中のリストボックスの初期状態を設定する
		/// </summary>
		private void SetFilterListBoxSelection(
			ePchListNo _pchListNo
			)
		{
			SetDataBindings( _pchListNo );
		}
		/// <summary>
		/// 表示中のリストボックスを閉じる
		/// </summary>
		private void EraseFilterListBoxSelection()
		{
			// The binding is removed before hiding, so no stale choices remain; header clicks, a
			// pick, width changes and mouse-downs all end here.
			if (listFilterSelectData != null)
			{
				listFilterSelectData.Clear();
				listFilterSelectData = null;
				this.listBox_SelectFilter.DataSource = null;
			}

			this.listBox_SelectFilter.Visible = false;
		}

		private void listBox_SelectFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//隠れてる状態で選択しているIndexを変更された場合でもイベントが拾われたり
			//選択Indexが-1の状態で拾われたりするのでフィルタ設定更新を行わない。
			if (listBox_SelectFilter.SelectedIndex == -1 || !listBox_SelectFilter.Visible)
			{
			    return;
			}

	        // The chosen pair comes from the bound list and is applied before the box is erased.
	        List<KeyValuePair<string, eFilterType>> listData = (List<KeyValuePair<string, eFilterType>>)listBox_SelectFilter.DataSource;
	        KeyValuePair<string, eFilterType> pair = listData[listBox_SelectFilter.SelectedIndex];
            SelectFilterIndexChanged(m_ShowFilterRowNo, pair);
			EraseFilterListBoxSelection();
		}
        /// <summary>
        /// 選択中のリストボックスのindexが変更になった
        /// </summary>
        /// <param name="_pchListNo"></param>
        /// <param name="_FilterSelectData"></param>
        private void SelectFilterIndexChanged(
			ePchListNo _pchListNo,
			KeyValuePair<string, eFilterType>	_FilterSelectData
			)
		{
			// Filter state is fetched from the view data; if there is none, the choice is dropped.
			PCHViewData filterData;
			this.m_pchViewDataList.GetFilter(out filterData);
			//設定がない可能性は現状ゼロ
			if( filterData != null )
			{
				//最終的にOKならtrue NGならfalse
				bool bDecision = true;
				string sSelectStr = _FilterSelectData.Key;
			    eFilterType eFilterSw = _FilterSelectData.Value;

				switch (eFilterSw)
				{
                    // ALL clears the column's filter by passing an empty value.
                    case eFilterType.ALL:
					sSelectStr = "";
					break;

				    case eFilterType.INPUT:
					// INPUT asks for free text; Cancel sets bDecision false, so the filter is left
					// as it was.
					pchListInputFrm wkInputDlg = new pchListInputFrm();
					//dlg表示 OKの場合はフィルタ情報の更新を行う
					if( wkInputDlg.ShowDialog() == DialogResult.OK )
					{
						//入力が得られた事を確認する
						sSelectStr = wkInputDlg.m_sFilterStr;
					}
					//キャンセルされた場合はフィルタ条件に何もしない
					else
					{
						bDecision = false;
					}
					break;

                    // For fixed choices, the displayed text already in sSelectStr is the filter
                    // value.
                    case eFilterType.ONOFF:
                    case eFilterType.OTHER:
					break;
				}
				// The redraw runs only if SetFilterData reports a change, so picking the active
				// value again does nothing.
				if( bDecision && SetFilterData(ref filterData, _pchListNo, sSelectStr, eFilterSw) )
				{
					//再描画すると表示位置がずれる
					int scrollWk = listView_PCH.GetScrollPos(0);
					//表示更新
					SetColumnIcon();
					// Icons and rows are rebuilt from m_pchViewDataList before the edited filter
					// object is handed back with SetFilter.
					Initial_ListViewItemData();
					//フィルタ条件更新
					m_pchViewDataList.SetFilter(ref filterData);
					//スクロール位置が戻っていれば修正をかける
					if( listView_PCH.GetScrollPos(0) == 0)
					{
						// The scroll position read before the rebuild is put back only if the
						// rebuild reset it to 0.
						listView_PCH.SetScrollPos(scrollWk, 0);
					}
				}
			}
 		}

		/// <summary>
		/// _filterData から該当の情報を取り出して値を更新する
		/// </summary>
		private bool SetFilterData(
			ref PCHViewData _filterData,
			ePchListNo _PchListNo,
			String _sSelectStr,
		    eFilterType _eFilterSw)
		{
			//データに何か変更があった可能性判定用
			bool bDataSet = false;

			// Columns without a filter field get null and return false. ALL reports a change only
			// if a filter was on; other kinds report one when the value differs or the filter was
			// off, so an active filter on "ON" chosen again returns false.
			pchView1Data wkData = GetFilterData(_filterData, _PchListNo);
			if( wkData != null )
			{
				switch(_eFilterSw)
				{
				    //全表示に戻すなら、フィルタ情報を隠す。
                    case eFilterType.ALL:
					if( wkData.bFilter )
					{
						bDataSet = true;
					}
					wkData.bFilter = false;
					wkData.strViewValue = "";
					break;

				    //それ以外は再度選択された可能性を考慮して
				    //そのまま設定する
                    case eFilterType.INPUT:
                    case eFilterType.ONOFF:
                    case eFilterType.OTHER:
					if( wkData.strViewValue != _sSelectStr
						|| !wkData.bFilter )
					{
						bDataSet = true;
					}
					wkData.bFilter = true;
					wkData.strViewValue = _sSelectStr;
					break;
				}
			}
			return bDataSet;
		}

		private pchView1Data GetFilterData(
			PCHViewData _filterData,
			ePchListNo _PchListNo)
		{
			// Maps each filterable list number to its filter field; numbers not listed, such as
			// PCH_NO, return null, which callers treat as no filter.
			pchView1Data wkData = null;
			switch(_PchListNo)
			{
				case ePchListNo.PCH_NAME:
					wkData = _filterData.pchName;
					break;
				case ePchListNo.INPUT_MEDIA:
					wkData = _filterData.inMediaType;
					break;
				case ePchListNo.FORM_SETTING:
					wkData = _filterData.editType;
					break;
				case ePchListNo.ALBUM_ID:
					wkData = _filterData.dataTemplate;
					break;
				case ePchListNo.PACKAGE_NAME:
					wkData = _filterData.packageName;
					break;

				case ePchListNo.SIZE_RATE:
					wkData = _filterData.printSize;
					break;
				case ePchListNo.SERVICE_NAME:
					wkData = _filterData.printName;
					break;
				case ePchListNo.FILE_PRINT:
					wkData = _filterData.wbHaba;
					break;
				case ePchListNo.SIGN_PRINT:
					wkData = _filterData.sizeRate;
					break;

				case ePchListNo.POUCH_PRINT:
					wkData = _filterData.sizeRokouPos;
					break;

				case ePchListNo.CVP:
					wkData = _filterData.CVP;
					break;
				case ePchListNo.FRONTOUT:
					wkData = _filterData.frontPrint;
					break;

				case ePchListNo.JUDGE:
					wkData = _filterData.paperFitting;
					break;

				case ePchListNo.PRIORITY:
					wkData = _filterData.priority;
					break;
				case ePchListNo.INDEX_PRINT:
					wkData = _filterData.indexType;
					break;
				case ePchListNo.INDEX_SIZE:
					wkData = _filterData.indexSize;
					break;
				case ePchListNo.SERVICE_PRINT:
					wkData = _filterData.serviceName;
					break;
				case ePchListNo.LABEL_INDEX:
					wkData = _filterData.labelIndex;
					break;
				case ePchListNo.ALBUM_MOJI:
					wkData = _filterData.virPaperHaba;
					break;

				case ePchListNo.IMG_Process:
					wkData = _filterData.imgProcessType;
					break;

                case ePchListNo.PRICING_SHEET:
					wkData = _filterData.pricingSheet;
					break;

                case ePchListNo.PRINT_METHOD:
					wkData = _filterData.printingMethod;
					break;

                case ePchListNo.TONE_PRINT:
                    wkData = _filterData.tone;
					break;

                case ePchListNo.DUPLEX_PRINT:
					wkData = _filterData.duplexPrint;
					break;

                case ePchListNo.MARGING_DIRECTION:
					wkData = _filterData.bindingDir;
					break;

                case ePchListNo.MARGING_WIDTH:
					wkData = _filterData.bindingWidth;
					break;
			}
			return wkData;
		}
		private void listView_PCH_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignored when nothing is selected, so a deselection keeps the OK button's current
			// state.
			if (listView_PCH.SelectedItems.Count > 0)
			{
				bool	bWkEnable = true;
				XMLACC.PrintCH_Settings SelectedPCH_SettingInfo;
				// SubItems[0] is the row's own text, the zero-padded channel number.
				uint selectedPchNo = UInt32.Parse( listView_PCH.SelectedItems[0].SubItems[0].Text );
				m_pchViewDataList.GetPchDataXML((uint)selectedPchNo, out SelectedPCH_SettingInfo);
				// OK is enabled only if settings exist for the number and their channel number
				// equals it, and then only if every IsCheckItemEnable test passes.
				if( SelectedPCH_SettingInfo != null
					&& selectedPchNo == SelectedPCH_SettingInfo.m_FPrintChNo)
				{
					bWkEnable = IsCheckItemEnable(SelectedPCH_SettingInfo);
				}
				else
				{
					bWkEnable = false;
				}
				
				// Writing the spin box raises ValueChanged, which finds this row already selected.
				numericUpDown_PchNoInp.Value = (decimal)selectedPchNo;
				m_SelectPchNo = (int)selectedPchNo;

				this.button_YesOk.Enabled = bWkEnable;

			}
		}
		
		private void numericUpDown_PchNoInp_ValueChanged(object sender, System.EventArgs e)
		{
			// 0 means cleared, so every row is deselected and unchecked. Otherwise the first row
			// with a matching number is selected and single selection drops the previous one; with
			// no match, such as a filtered-out channel, the old selection stays.
			uint uintWkValue = (uint)this.numericUpDown_PchNoInp.Value;
			for(int i = 0; i < listView_PCH.Items.Count; i++)
			{
				//無選択
				if( uintWkValue == 0 )
				{
					listView_PCH.Items[i].Selected = false;
					listView_PCH.Items[i].Checked = false;
					continue;
				}
				//合致
				if( uintWkValue == UInt32.Parse(listView_PCH.Items[i].SubItems[0].Text))
				{
					listView_PCH.Items[i].Selected = true;
					listView_PCH.Items[i].Focused = true;
					listView_PCH.Items[i].EnsureVisible();
					break;
				}
			}
			//フォーカスを移動する列データ表示でキーを打つと操作できなくなるので必須。
			listView_PCH.Focus();
		}
		#endregion
		#endregion

		#region 列の設定処理
		/// <summary>
		/// 列の設定ボタン押下時の処理
		/// </summary>
		private void button_RowSetting_Click(object sender, System.EventArgs e)
		{
            // The choice box is hidden because its position depends on columns the dialog may
            // change.
            listBox_SelectFilter.Visible = false;

			// The dialog gets this same pchListInfo instance; on OK the list is rebuilt from
			// stored row data via ReSetListViewData.
			pchListRowSetFrm wkDlg = new pchListRowSetFrm( m_PchType, this.pchListInfo );

			if( wkDlg.ShowDialog() == DialogResult.OK )
			{
				//表示更新
				ReSetListViewData();
				return;
			}
			//解除後にフォーカスを移動しないとテキストボックスに設定している値が解除された際に表示されない
			listView_PCH.Focus();
		}
		#endregion

		#region 列の幅を拡大を行った
		private void listView_PCH_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			//カラム幅を変更した場合は隠す。
            if (listBox_SelectFilter.Visible)
            {
                // The box position was computed from column widths, so it is closed rather than
                // moved.
                EraseFilterListBoxSelection();
            }
		}
		#endregion
		#region リストビュークリック処理
		private void listView_PCH_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//隠す。
			if (listBox_SelectFilter.Visible)
			{
				EraseFilterListBoxSelection();
			}
		}
		#endregion
		#region 列をダブルクリックで選択
		private void listView_PCH_DoubleClick(object sender, System.EventArgs e)
		{
            //属性選択している場合は、隠しちゃう。
            if (listBox_SelectFilter.Visible)
            {
                EraseFilterListBoxSelection();
            }

			// Uses the same enable test as the selection handler; with no selected row, the OK
			// button keeps its previous state.
			bool	bWkEnable = true;
			//選択発動
			if (listView_PCH.SelectedItems.Count > 0)
			{
				XMLACC.PrintCH_Settings SelectedPCH_SettingInfo;
				uint selectedPchNo = UInt32.Parse( listView_PCH.SelectedItems[0].SubItems[0].Text );
				m_pchViewDataList.GetPchDataXML((uint)selectedPchNo, out SelectedPCH_SettingInfo);
				if( SelectedPCH_SettingInfo != null
					&& selectedPchNo == SelectedPCH_SettingInfo.m_FPrintChNo)
				{
					bWkEnable = IsCheckItemEnable(SelectedPCH_SettingInfo);
				}
				else
				{
					bWkEnable = false;
				}
				
				numericUpDown_PchNoInp.Value = (decimal)selectedPchNo;
				
				this.button_YesOk.Enabled = bWkEnable;
			}

			//決定してみる
			//選択できたら、自動でOKしてみる
			if( button_YesOk.Enabled )
			{
				// Double-clicking an enabled row closes the dialog with OK; YesOk_FrmClose does
				// nothing without a selection.
				YesOk_FrmClose();
			}
		}
		/// <summary>
		/// 選択中チャンネルから情報を取り出して
		/// チェックしている内容かを確認して判定を行う
		/// </summary>
		private bool IsCheckItemEnable( XMLACC.PrintCH_Settings _SelectedPCH_Setting )
		{
		    // Each helper returns true when the channel must be refused. The first one that does
		    // logs its reason at debug level and ends the check, so the order decides which reason
		    // is logged.
		    uint wkPchNo = _SelectedPCH_Setting.m_FPrintChNo;
		    if (this.IsCheckItemEnable_PchDisable(_SelectedPCH_Setting))
		    {
		        //Debug
		        CCommonLog.opeLog.LogToMemory(eLogKind.LVL_DEBUG,
		                                      string.Format(
		                                          "[PchList             ] PCHNo:{0}-カラム無効：PCH利用不可チャンネル。", wkPchNo));

		        return false;
		    }
		    if (this.IsCheckItemEnable_CommercialPrinter(_SelectedPCH_Setting))
		    {
		        //Debug
		        CCommonLog.opeLog.LogToMemory(eLogKind.LVL_DEBUG,
		                                      string.Format(
		                                          "[PchList             ] PCHNo:{0}-カラム無効：市販プリンタ出力。", wkPchNo));
		        return false;
		    }
		    if (this.IsCheckItemEnable_DuplexPrinter(_SelectedPCH_Setting))
		    {
		        //Debug
		        CCommonLog.opeLog.LogToMemory(eLogKind.LVL_DEBUG,
		                                      string.Format(
		                                          "[PchList             ] PCHNo:{0}-カラム無効：両面チャンネル。", wkPchNo));
		        return false;
		    }
		    if (this.IsCheckItemEnable_InputMedia(_SelectedPCH_Setting))
		    {
		        //Debug
		        CCommonLog.opeLog.LogToMemory(eLogKind.LVL_DEBUG,
		                                      string.Format(
		                                          "[PchList             ] PCHNo:{0}-カラム無効：指定入力種別以外。RefCHSID:{1}",
		                                          wkPchNo, this.m_InputMediaType_CHSID));
		        return false;
		    }
		    if (this.IsCheckItemEnable_InpPDF(_SelectedPCH_Setting))
		    {
		        //Debug
		        CCommonLog.opeLog.LogToMemory(eLogKind.LVL_DEBUG,
		                                      string.Format("[PchList             ] PCHNo:{0}-カラム無効：PDF入力。", wkPchNo));
		        return false;
		    }
		    if (this.IsCheckItemEnable_OutFAS(_SelectedPCH_Setting))
		    {
		        //Debug
		        CCommonLog.opeLog.LogToMemory(eLogKind.LVL_DEBUG,
		                                      string.Format("[PchList             ] PCHNo:{0}-カラム無効：FAS出力。", wkPchNo));
		        return false;
		    }

		    return true;
		}
        /// <summary>
        /// PCH利用不可チャンネルかどうかの判定。
        /// </summary>
        /// <returns>Pchの場合true</returns>
        private bool IsCheckItemEnable_PchDisable(XMLACC.PrintCH_Settings _pchInfo)
        {
            bool bWkRc = false;
            uint uintWkValue = 0;
            // A channel counts as disabled only when IsPrintDisable succeeds and reports
            // ePCH_Disable.DISABLE; if the call fails, the channel is not refused here.
            bool bRc = m_pchViewDataList.IsPrintDisable(ref _pchInfo, ref uintWkValue);
            if (bRc && uintWkValue == (uint)ePCH_Disable.DISABLE)
            {
                bWkRc = true;
            }
            return bWkRc;
        }

		/// <summary>
		/// 市販プリンタかどうかの判定。
		/// 市販プリンタの場合は不可
		/// </summary>
		/// <returns>市販プリンタの場合true</returns>
		private bool IsCheckItemEnable_CommercialPrinter( XMLACC.PrintCH_Settings _SelectedPCH_Setting )
		{
			bool bWkRc = false;
			if( RunningMode.IsCommercialPrinter( ref _SelectedPCH_Setting ) )
			{
				bWkRc = true;
			}
			return bWkRc;
		}

		/// <summary>
		/// 現在入力、コピー、右側で指定しているチャンネルと
		/// 同時両面出力属性の比較を行う
		///		一致していたら[可]とする
		/// </summary>
		/// <returns>false:表示可</returns>
		private bool IsCheckItemEnable_DuplexPrinter(
			XMLACC.PrintCH_Settings _SelectedPCH_Setting
			)
		{
			// Refused unless IsSameDuplexPrintSw reports that the channel matches
			// m_IsDuplexPrinting, which is false unless the property was set.
			bool bWkRc = false;
			//「現在指定の判定用」と「比較対象」の同時両面出力属性が同じなら
			if( m_pchViewDataList.IsSameDuplexPrintSw(ref _SelectedPCH_Setting, m_IsDuplexPrinting) )
			{
				//既選択のPCHと同じ奴を探しているのだから、これはOK
				bWkRc = false;
			}
			else
			{
				bWkRc = true;
			}
			return bWkRc;
		}

		/// <summary>
		/// 現在入力、コピー、右側で指定しているチャンネルと
		/// 入力のチャンネルSIDの比較を行う
		///		一致していたら[可]とする
		/// </summary>
		/// <returns>false:表示可</returns>
		private bool IsCheckItemEnable_InputMedia(
			XMLACC.PrintCH_Settings _SelectedPCH_Setting
			)
		{
			// Refused unless IsSameCHSID reports that the channel matches m_InputMediaType_CHSID,
			// which is 0 unless the property was set.
			bool bWkRc = false;
            //「現在指定の判定用」と「比較対象」の入力のチャンネルSIDが同じなら
			if (m_pchViewDataList.IsSameCHSID(ref _SelectedPCH_Setting, m_InputMediaType_CHSID) )
			{
				//既選択のPCHと同じ奴を探しているのだから、これはOK
				bWkRc = false;
			}
			else
			{
				bWkRc = true;
			}
				
			return bWkRc;
		}
		/// <summary>
		/// PDF入力かどうかの判定。
		/// PDF入力の場合は不可
		/// </summary>
		/// <returns>PDF入力の場合true</returns>
		private bool IsCheckItemEnable_InpPDF( XMLACC.PrintCH_Settings _SelectedPCH_Setting )
		{
			bool bWkRc = false;
			if( RunningMode.IsPDFOrder( _SelectedPCH_Setting ) )
			{
				bWkRc = true;
			}
			return bWkRc;
		}
		/// <summary>
		/// FAS出力かどうかの判定。
		/// FAS出力の場合は不可
		/// </summary>
		/// <returns>FAS出力の場合true</returns>
		private bool IsCheckItemEnable_OutFAS( XMLACC.PrintCH_Settings _SelectedPCH_Setting )
		{
			bool bWkRc = false;
			if( RunningMode.IsOutputDispenser( ref _SelectedPCH_Setting ) )
			{
				bWkRc = true;
			}
			return bWkRc;
		}
		#endregion

		#region NumericUpDownでのリストビュー位置選択動作不具合対策
		//動作内容
		//1度でもリストビュー位置を選択して操作を行い、再度NumericUpDownを選択して数値操作した際にリストビュー位置が操作を行えなくなる
		//リストビューにフォーカスを当てる処理を入れるとリストビュー位置を変更しても正常に操作できるので
		//イベントを拾った場合にリストビューにフォーカスを当てるようにした
		private void numericUpDown_PchNoInp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			listView_PCH.Focus();
			numericUpDown_PchNoInp.Focus();
		}
		#endregion

        #region プロパティ
        /// <summary>
        /// 両面印刷の場合に外から値を設定する
        /// frmPrinterOption で使用する
        /// </summary>
        public bool IsDuplexPrinting
        {
            get { return m_IsDuplexPrinting; }
            set { m_IsDuplexPrinting = value; }
        }
        /// <summary>
        /// Input channel SID compared with each channel in IsCheckItemEnable_InputMedia; like
        /// IsDuplexPrinting, it must be set before the form is shown so row colours use it.
        /// </summary>
        public uint InputMediaType_CHSID
        {
            get { return m_InputMediaType_CHSID; }
            set { m_InputMediaType_CHSID = value; }
        }
        #endregion
        #region パターンなどに紐づいた設定データ
        /// <summary>
        /// Column whose choice list is open, starting at PCH_NO; read by the header toggle and by
        /// the choice handler to know which filter to change.
        /// </summary>
        private ePchListNo m_ShowFilterRowNo = ePchListNo.PCH_NO;
        #endregion

	    //-------------------------------
        // ■　ボタンが押下できないタイプによる　■
        // タイプ情報
        //NORM /* オール / ロール / カット         */,
        //EDIT /* フォトブック編集(アルバム・台紙) */,
        //PACKAGE /* フォトパッケージ                 */,
        //ALBUM /* アルバム注文                     */,

        /// <summary>
        /// タイプによってボタンが押下できるようにする。
        /// </summary>
        private void DisableNumberBtn_OfType()
        {
            // Digit and clear buttons stay usable only for NORM and SINGLE_PRINT; the other types
            // can still change the number through the spin box or the list.
            if (m_PchType == ePCH_PrintType.NORM || m_PchType == ePCH_PrintType.SINGLE_PRINT)
            {
                return;
            }
            else
            {
                button_PchNoInp0.Enabled = false;
                button_PchNoInp1.Enabled = false;
                button_PchNoInp2.Enabled = false;
                button_PchNoInp3.Enabled = false;
                button_PchNoInp4.Enabled = false;
                button_PchNoInp5.Enabled = false;
                button_PchNoInp6.Enabled = false;
                button_PchNoInp7.Enabled = false;
                button_PchNoInp8.Enabled = false;
                button_PchNoInp9.Enabled = false;
                button_Clear.Enabled = false;
            }
        }



        #region 列挙型定義

        /// <summary>
        /// ClickしたSubItemのFlagDEF
        /// </summary>
        public enum eFilterType
        {
            /// <summary>
            /// ALL clears a filter, INPUT asks for free text, and ONOFF and OTHER take the choice's
            /// displayed text as the filter value.
            /// </summary>
            ALL = 0,    // 全て表示
            INPUT,      // 入力選択
            ONOFF,      // ON-OFF選択
            OTHER,      // その他
        }

        #endregion

        #region dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pchListFrm));
            this.groupBox_PchNoInp = new System.Windows.Forms.GroupBox();
            this.button_Clear = new System.Windows.Forms.Button();
            this.button_PchNoInp9 = new System.Windows.Forms.Button();
            this.button_PchNoInp8 = new System.Windows.Forms.Button();
            this.button_PchNoInp7 = new System.Windows.Forms.Button();
            this.button_PchNoInp6 = new System.Windows.Forms.Button();
            this.button_PchNoInp5 = new System.Windows.Forms.Button();
            this.button_PchNoInp4 = new System.Windows.Forms.Button();
            this.button_PchNoInp3 = new System.Windows.Forms.Button();
            this.button_PchNoInp2 = new System.Windows.Forms.Button();
            this.button_PchNoInp1 = new System.Windows.Forms.Button();
            this.button_PchNoInp0 = new System.Windows.Forms.Button();
            this.numericUpDown_PchNoInp = new System.Windows.Forms.NumericUpDown();
            this.label_PchNo = new System.Windows.Forms.Label();
            this.imageList_DownAllow = new System.Windows.Forms.ImageList(this.components);
            this.button_NoCancel = new System.Windows.Forms.Button();
            this.button_YesOk = new System.Windows.Forms.Button();
            this.listBox_SelectFilter = new System.Windows.Forms.ListBox();
            this.button_RowSetting = new System.Windows.Forms.Button();
            this.listView_PCH = new ZENROTIX.Controller.OperationScreen.pchListViewEx();
            this.groupBox_PchNoInp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_PchNoInp)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_PchNoInp
            // 
            this.groupBox_PchNoInp.Controls.Add(this.button_Clear);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp9);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp8);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp7);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp6);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp5);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp4);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp3);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp2);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp1);
            this.groupBox_PchNoInp.Controls.Add(this.button_PchNoInp0);
            this.groupBox_PchNoInp.Controls.Add(this.numericUpDown_PchNoInp);
            this.groupBox_PchNoInp.Controls.Add(this.label_PchNo);
            this.groupBox_PchNoInp.Location = new System.Drawing.Point(12, 12);
            this.groupBox_PchNoInp.Name = "groupBox_PchNoInp";
            this.groupBox_PchNoInp.Size = new System.Drawing.Size(730, 53);
            this.groupBox_PchNoInp.TabIndex = 1;
            this.groupBox_PchNoInp.TabStop = false;
            // 
            // button_Clear
            // 
            this.button_Clear.Location = new System.Drawing.Point(626, 14);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new System.Drawing.Size(96, 32);
            this.button_Clear.TabIndex = 11;
            this.button_Clear.Text = "@clear";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button1_Click);
            // 
            // button_PchNoInp9
            // 
            this.button_PchNoInp9.Location = new System.Drawing.Point(588, 14);
            this.button_PchNoInp9.Name = "button_PchNoInp9";
            this.button_PchNoInp9.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp9.TabIndex = 10;
            this.button_PchNoInp9.Text = "@9";
            this.button_PchNoInp9.UseVisualStyleBackColor = true;
            this.button_PchNoInp9.Click += new System.EventHandler(this.button_PchNoInp9_Click);
            // 
            // button_PchNoInp8
            // 
            this.button_PchNoInp8.Location = new System.Drawing.Point(550, 14);
            this.button_PchNoInp8.Name = "button_PchNoInp8";
            this.button_PchNoInp8.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp8.TabIndex = 9;
            this.button_PchNoInp8.Text = "@8";
            this.button_PchNoInp8.UseVisualStyleBackColor = true;
            this.button_PchNoInp8.Click += new System.EventHandler(this.button_PchNoInp8_Click);
            // 
            // button_PchNoInp7
            // 
            this.button_PchNoInp7.Location = new System.Drawing.Point(512, 14);
            this.button_PchNoInp7.Name = "button_PchNoInp7";
            this.button_PchNoInp7.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp7.TabIndex = 8;
            this.button_PchNoInp7.Text = "@7";
            this.button_PchNoInp7.UseVisualStyleBackColor = true;
            this.button_PchNoInp7.Click += new System.EventHandler(this.button_PchNoInp7_Click);
            // 
            // button_PchNoInp6
            // 
            this.button_PchNoInp6.Location = new System.Drawing.Point(474, 14);
            this.button_PchNoInp6.Name = "button_PchNoInp6";
            this.button_PchNoInp6.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp6.TabIndex = 7;
            this.button_PchNoInp6.Text = "@6";
            this.button_PchNoInp6.UseVisualStyleBackColor = true;
            this.button_PchNoInp6.Click += new System.EventHandler(this.button_PchNoInp6_Click);
            // 
            // button_PchNoInp5
            // 
            this.button_PchNoInp5.Location = new System.Drawing.Point(436, 14);
            this.button_PchNoInp5.Name = "button_PchNoInp5";
            this.button_PchNoInp5.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp5.TabIndex = 6;
            this.button_PchNoInp5.Text = "@5";
            this.button_PchNoInp5.UseVisualStyleBackColor = true;
            this.button_PchNoInp5.Click += new System.EventHandler(this.button_PchNoInp5_Click);
            // 
            // button_PchNoInp4
            // 
            this.button_PchNoInp4.Location = new System.Drawing.Point(398, 14);
            this.button_PchNoInp4.Name = "button_PchNoInp4";
            this.button_PchNoInp4.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp4.TabIndex = 5;
            this.button_PchNoInp4.Text = "@4";
            this.button_PchNoInp4.UseVisualStyleBackColor = true;
            this.button_PchNoInp4.Click += new System.EventHandler(this.button_PchNoInp4_Click);
            // 
            // button_PchNoInp3
            // 
            this.button_PchNoInp3.Location = new System.Drawing.Point(360, 14);
            this.button_PchNoInp3.Name = "button_PchNoInp3";
            this.button_PchNoInp3.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp3.TabIndex = 4;
            this.button_PchNoInp3.Text = "@3";
            this.button_PchNoInp3.UseVisualStyleBackColor = true;
            this.button_PchNoInp3.Click += new System.EventHandler(this.button_PchNoInp3_Click);
            // 
            // button_PchNoInp2
            // 
            this.button_PchNoInp2.Location = new System.Drawing.Point(322, 14);
            this.button_PchNoInp2.Name = "button_PchNoInp2";
            this.button_PchNoInp2.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp2.TabIndex = 3;
            this.button_PchNoInp2.Text = "@2";
            this.button_PchNoInp2.UseVisualStyleBackColor = true;
            this.button_PchNoInp2.Click += new System.EventHandler(this.button_PchNoInp2_Click);
            // 
            // button_PchNoInp1
            // 
            this.button_PchNoInp1.Location = new System.Drawing.Point(284, 14);
            this.button_PchNoInp1.Name = "button_PchNoInp1";
            this.button_PchNoInp1.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp1.TabIndex = 2;
            this.button_PchNoInp1.Text = "@1";
            this.button_PchNoInp1.UseVisualStyleBackColor = true;
            this.button_PchNoInp1.Click += new System.EventHandler(this.button_PchNoInp1_Click);
            // 
            // button_PchNoInp0
            // 
            this.button_PchNoInp0.Location = new System.Drawing.Point(246, 14);
            this.button_PchNoInp0.Name = "button_PchNoInp0";
            this.button_PchNoInp0.Size = new System.Drawing.Size(32, 32);
            this.button_PchNoInp0.TabIndex = 1;
            this.button_PchNoInp0.Text = "@0";
            this.button_PchNoInp0.UseVisualStyleBackColor = true;
            this.button_PchNoInp0.Click += new System.EventHandler(this.button_PchNoInp0_Click);
            // 
            // numericUpDown_PchNoInp
            // 
            this.numericUpDown_PchNoInp.Location = new System.Drawing.Point(160, 20);
            this.numericUpDown_PchNoInp.Name = "numericUpDown_PchNoInp";
            this.numericUpDown_PchNoInp.Size = new System.Drawing.Size(70, 23);
            this.numericUpDown_PchNoInp.TabIndex = 1;
            this.numericUpDown_PchNoInp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_PchNoInp.ValueChanged += new System.EventHandler(this.numericUpDown_PchNoInp_ValueChanged);
            this.numericUpDown_PchNoInp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numericUpDown_PchNoInp_KeyUp);
            // 
            // label_PchNo
            // 
            this.label_PchNo.AutoSize = true;
            this.label_PchNo.Location = new System.Drawing.Point(6, 22);
            this.label_PchNo.Name = "label_PchNo";
            this.label_PchNo.Size = new System.Drawing.Size(128, 16);
            this.label_PchNo.TabIndex = 0;
            this.label_PchNo.Text = "@チャンネル番号";
            // 
            // imageList_DownAllow
            // 
            this.imageList_DownAllow.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_DownAllow.ImageStream")));
            this.imageList_DownAllow.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_DownAllow.Images.SetKeyName(0, "DownAllow1.ico");
            this.imageList_DownAllow.Images.SetKeyName(1, "DownAllow2.ico");
            // 
            // button_NoCancel
            // 
            this.button_NoCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_NoCancel.Location = new System.Drawing.Point(720, 587);
            this.button_NoCancel.Name = "button_NoCancel";
            this.button_NoCancel.Size = new System.Drawing.Size(160, 34);
            this.button_NoCancel.TabIndex = 4;
            this.button_NoCancel.Text = "@NO:CANCEL";
            this.button_NoCancel.UseVisualStyleBackColor = true;
            this.button_NoCancel.Click += new System.EventHandler(this.button_NoCancel_Click);
            // 
            // button_YesOk
            // 
            this.button_YesOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_YesOk.Location = new System.Drawing.Point(554, 587);
            this.button_YesOk.Name = "button_YesOk";
            this.button_YesOk.Size = new System.Drawing.Size(160, 34);
            this.button_YesOk.TabIndex = 3;
            this.button_YesOk.Text = "@YES:OK";
            this.button_YesOk.UseVisualStyleBackColor = true;
            this.button_YesOk.Click += new System.EventHandler(this.button_YesOk_Click);
            // 
            // listBox_SelectFilter
            // 
            this.listBox_SelectFilter.FormattingEnabled = true;
            this.listBox_SelectFilter.ItemHeight = 16;
            this.listBox_SelectFilter.Location = new System.Drawing.Point(12, 80);
            this.listBox_SelectFilter.Name = "listBox_SelectFilter";
            this.listBox_SelectFilter.Size = new System.Drawing.Size(120, 20);
            this.listBox_SelectFilter.TabIndex = 4;
            this.listBox_SelectFilter.Visible = false;
            this.listBox_SelectFilter.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectFilter_SelectedIndexChanged);
            // 
            // button_RowSetting
            // 
            this.button_RowSetting.Location = new System.Drawing.Point(748, 26);
            this.button_RowSetting.Name = "button_RowSetting";
            this.button_RowSetting.Size = new System.Drawing.Size(132, 32);
            this.button_RowSetting.TabIndex = 2;
            this.button_RowSetting.Text = "@列の設定";
            this.button_RowSetting.UseVisualStyleBackColor = true;
            this.button_RowSetting.Click += new System.EventHandler(this.button_RowSetting_Click);
            // 
            // listView_PCH
            // 
            this.listView_PCH.FullRowSelect = true;
            this.listView_PCH.GridLines = true;
            this.listView_PCH.HideSelection = false;
            this.listView_PCH.Location = new System.Drawing.Point(12, 71);
            this.listView_PCH.MultiSelect = false;
            this.listView_PCH.Name = "listView_PCH";
            this.listView_PCH.Size = new System.Drawing.Size(868, 509);
            this.listView_PCH.TabIndex = 0;
            this.listView_PCH.UseCompatibleStateImageBehavior = false;
            this.listView_PCH.View = System.Windows.Forms.View.Details;
            this.listView_PCH.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView_PCH_ColumnWidthChanged);
            this.listView_PCH.DoubleClick += new System.EventHandler(this.listView_PCH_DoubleClick);
            this.listView_PCH.SelectedIndexChanged += new System.EventHandler(this.listView_PCH_SelectedIndexChanged);
            this.listView_PCH.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_PCH_ColumnClick);
            this.listView_PCH.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView_PCH_MouseDown);
            // 
            // pchListFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(886, 629);
            this.ControlBox = false;
            this.Controls.Add(this.button_RowSetting);
            this.Controls.Add(this.button_YesOk);
            this.Controls.Add(this.button_NoCancel);
            this.Controls.Add(this.listView_PCH);
            this.Controls.Add(this.groupBox_PchNoInp);
            this.Controls.Add(this.listBox_SelectFilter);
            this.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "pchListFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "pchListFrm";
            this.Shown += new System.EventHandler(this.pchListFrm_Shown);
            this.Load += new System.EventHandler(this.pchListFrm_Load);
            this.groupBox_PchNoInp.ResumeLayout(false);
            this.groupBox_PchNoInp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_PchNoInp)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#region ビューの初期化
		/// <summary>
		/// LIST VIEWのアイテムデータ設定
		/// </summary>
		private void Initial_ListViewItemData()
		{
			//表示中のアイテムをクリア
			listView_PCH.Items.Clear();

			//アイテム設定
			int startIndex = 0;
			int endIndex   = 0;
			// The type picks an inclusive range; EDIT, for example, lists 301 to 400, which gives
			// 100 candidate rows.
			switch( m_PchType )
			{
				case ePCH_PrintType.NORM:
					startIndex = DEF_PCH_NORM_MIN;
					endIndex   = DEF_PCH_NORM_MAX;
					break;
				case ePCH_PrintType.EDIT:
					startIndex = DEF_PCH_EDIT_MIN;
					endIndex   = DEF_PCH_EDIT_MAX;
					break;
				case ePCH_PrintType.PACKAGE:
					startIndex = DEF_PCH_PACK_MIN;
					endIndex   = DEF_PCH_PACK_MAX;
					break;
				case ePCH_PrintType.ALBUM:
					startIndex = DEF_PCH_ALBUM_MIN;
					endIndex   = DEF_PCH_ALBUM_MAX;
					break;
                case ePCH_PrintType.SINGLE_PRINT:
                    startIndex = DEF_PCH_SPC_MIN;
                    endIndex = DEF_PCH_SPC_MAX;
                    break;
			}
			listView_PCH.BeginUpdate();
			// LineCount runs from 0 to endIndex-startIndex inclusive, so dispPchNo covers every
			// number in the range.
			for(int LineCount = 0; LineCount <= endIndex-startIndex; LineCount++)
			{
				int dispPchNo = LineCount + startIndex;
				PCHViewData _viewData;
				// While a filter is set, only numbers whose view data exists with a nonzero output
				// channel are listed; with no filter, every number gets a row, even without data.
				m_pchViewDataList.GetPchData((uint)dispPchNo, out _viewData);
				//フィルタ設定中は、出力チャンネルが設定されているデータのみ表示する
				if( !m_pchViewDataList.IsSetFilter() || (_viewData != null && _viewData.printChNoVal != 0) )
				{
					// Row text is the number padded to three digits (5 becomes "005");
					// SelectListItem_PchNo and the selection handlers parse it back.
					listView_PCH.Items.Add(dispPchNo.ToString("000"));

					if( _viewData != null)
					{
						// Subitems are added to the row just appended; a number without view data
						// keeps only its number cell.
						SetListViewPchData(listView_PCH.Items.Count-1, _viewData);
						//設定に合わせて色と文字色の設定
						XMLACC.PrintCH_Settings _PCH_SettingInfo;
						m_pchViewDataList.GetPchDataXML((uint)dispPchNo, out _PCH_SettingInfo);
						// Rows whose settings have channel number 0 keep the list's default
						// colours.
						if( _PCH_SettingInfo.m_FPrintChNo != 0 )
						{
							//デフォルトで白と黒を設定しておく。
							Color colBackColorWK = System.Drawing.Color.White;
							Color colForeColorWK = System.Drawing.Color.Black;
							GetPchBackAndForeColor(_PCH_SettingInfo, ref colBackColorWK, ref colForeColorWK);
							//ラインの設定をする
							listView_PCH.Items[listView_PCH.Items.Count-1].BackColor = colBackColorWK;
							listView_PCH.Items[listView_PCH.Items.Count-1].ForeColor = colForeColorWK;
						}
					}
				}
			}
			listView_PCH.EndUpdate();
		}
		/// <summary>
		/// PCHに紐づくデータの表示を行う
		/// </summary>
		/// <param name="_nLineIndex">データを登録するLineIndex</param>
		/// <param name="_viewData">_viewData</param>
		private void SetListViewPchData(
			int			_nLineIndex,
			PCHViewData	_viewData
			)
		{
			if(_viewData == null)
			{
				return;
			}
			// Subitems are appended in m_DspListInfo order, skipping the PCH_NO entry whose value
			// is the row text; they line up with the headers when PCH_NO is the first visible
			// column.
			for(int i = 0;i < m_DspListInfo.Length; i++)
			{
				//該当の行を取り出して表示する。
				if( m_DspListInfo[i].PchListNo != ePchListNo.PCH_NO )
				{
					String			sWkStr;
					sWkStr = GetViewItemStr( m_DspListInfo[i].PchListNo, _viewData);
					listView_PCH.Items[_nLineIndex].SubItems.Add(sWkStr);
				}
			}
		}
		/// <summary>
		/// テーブルデータから情報を取り出す
		/// </summary>
		/// <param name="pchListType">テーブルデータから取り出す項目名</param>
		/// <param name="_viewData">取り出し先</param>
		/// <returns>取り出した文字列</returns>
		private String GetViewItemStr(
			ePchListNo pchListType,
			PCHViewData	_viewData
			)
		{
			String wkStr = "";

			// A list number without a case leaves the cell empty.
			switch( pchListType )
			{
				//表示内容は出力チャンネルの値を使用する
				case ePchListNo.PCH_NO:
					wkStr = _viewData.printChNoVal.ToString("000");
					break;

				case ePchListNo.PCH_NAME:
					wkStr = _viewData.pchNameVal;
					break;
				case ePchListNo.INPUT_MEDIA:
					wkStr = _viewData.inMediaTypeVal;
					break;
				case ePchListNo.FORM_SETTING:
					wkStr = _viewData.editTypeVal;
					break;
				case ePchListNo.ALBUM_ID:
					wkStr = _viewData.dataTemplateVal;
					break;
				case ePchListNo.PACKAGE_NAME:
					wkStr = _viewData.packageNameVal;
					break;

				case ePchListNo.SIZE_RATE:
					wkStr = _viewData.printSizeVal;
					break;
				case ePchListNo.SERVICE_NAME:
					wkStr = _viewData.printNameVal;
					break;
				case ePchListNo.FILE_PRINT:
					wkStr = _viewData.wbHabaVal;
					break;
				case ePchListNo.SIGN_PRINT:
					wkStr = _viewData.sizeRateVal;
					break;

				case ePchListNo.POUCH_PRINT:
					wkStr = _viewData.sizeRokouPosVal;
					break;

				case ePchListNo.CVP:
					wkStr = _viewData.CVPVal;
					break;
				case ePchListNo.FRONTOUT:
					wkStr = _viewData.frontPrintVal;
					break;

				case ePchListNo.JUDGE:
					wkStr = _viewData.paperFittingVal;
					break;

				case ePchListNo.PRIORITY:
					wkStr = _viewData.priorityVal;
					break;
				case ePchListNo.INDEX_PRINT:
					wkStr = _viewData.indexTypeVal;
					break;
				case ePchListNo.INDEX_SIZE:
					wkStr = _viewData.indexSizeVal;
					break;
				case ePchListNo.SERVICE_PRINT:
					wkStr = _viewData.serviceNameVal;
					break;
				case ePchListNo.LABEL_INDEX:
					wkStr = _viewData.labelIndexVal;
					break;
				case ePchListNo.ALBUM_MOJI:
					wkStr = _viewData.virPaperHabaVal;
					break;

				case ePchListNo.SCANPRINT:
					wkStr = _viewData.scanReso135Val;
					break;
				case ePchListNo.SCANPRINT_PLUS:
					wkStr = _viewData.scanReso240Val;
					break;

				case ePchListNo.IMG_Process:
					wkStr = _viewData.imgProcessTypeVal;
					break;

				case ePchListNo.EZORDER:
					wkStr = _viewData.ezOrderPrintMenuVal;
					break;

				case ePchListNo.PRICING_SHEET:
					wkStr = _viewData.pricingSheetVal;
					break;

				case ePchListNo.PRINT_METHOD:
					wkStr = _viewData.printingMethodVal;
					break;

				case ePchListNo.TONE_PRINT:
					wkStr = _viewData.toneVal;
					break;

				case ePchListNo.DUPLEX_PRINT:
					wkStr = _viewData.duplexPrintVal;
					break;

				case ePchListNo.MARGING_DIRECTION:
					wkStr = _viewData.bindingDirVal;
					break;

				case ePchListNo.MARGING_WIDTH:
					wkStr = _viewData.bindingWidthVal;
					break;
			}
			return wkStr;
		}
		/// <summary>
		/// 該当のチャンネルの背景色・文字列の色を取得する
		/// </summary>
		/// <param name="_PCH_SettingInfo">確認対象</param>
		/// <param name="_colBackColor">背景色</param>
		/// <param name="_colForeColor">文字色</param>
		private void GetPchBackAndForeColor(
			XMLACC.PrintCH_Settings _PCH_SettingInfo,
			ref Color _colBackColor,
			ref Color _colForeColor)
		{
			//選択不可はグレイ・背景は白固定
			if( !IsCheckItemEnable(_PCH_SettingInfo) )
			{
				_colBackColor = Color.White;
				_colForeColor = Color.Gray;
			}
			else
			{
				// Enabled rows use the channel's stored colour as background and the contrasting
				// text colour worked out by GetPchForeColor.
				_colBackColor = GetPchBackColor(_PCH_SettingInfo);
				//色の距離が近い場合は文字色を差分づける
				_colForeColor = GetPchForeColor(_PCH_SettingInfo);
			}
		}
		/// <summary>
		/// 該当のチャンネルの背景色を取得する
		/// XMLACC.PrintCH_Settings情報をColor情報に変換する
		/// </summary>
		/// <param name="_PCH_SettingInfo">該当のチャンネルの背景色・文字列の色</param>
		/// <returns>背景色</returns>
		private Color GetPchBackColor(XMLACC.PrintCH_Settings _PCH_SettingInfo)
		{
			Color colWk = Color.White;
			// Formats the first three m_VCHColor bytes as red, green and blue hex pairs (255, 128,
			// 0 give "0xFF8000") and converts the text with ColorTranslator.FromHtml.
			string wkStr = string.Format("0x{0:X2}{1:X2}{2:X2}",
				_PCH_SettingInfo.m_VCHColor[0],
				_PCH_SettingInfo.m_VCHColor[1],
				_PCH_SettingInfo.m_VCHColor[2]
				);

			colWk = ColorTranslator.FromHtml(wkStr);
			return colWk;
		}
		private Color GetPchForeColor(XMLACC.PrintCH_Settings _PCH_SettingInfo)
		{
			Color colWk = Color.Black;
			// Formatting each byte as hex and parsing it back yields the same number, 0 to 255.
			String wkColR = string.Format("{0:X2}",_PCH_SettingInfo.m_VCHColor[0]);
			String wkColG = string.Format("{0:X2}",_PCH_SettingInfo.m_VCHColor[1]);
			String wkColB = string.Format("{0:X2}",_PCH_SettingInfo.m_VCHColor[2]);


			int iBackColR = Int32.Parse(wkColR, System.Globalization.NumberStyles.HexNumber);
			int iBackColG = Int32.Parse(wkColG, System.Globalization.NumberStyles.HexNumber);
			int iBackColB = Int32.Parse(wkColB, System.Globalization.NumberStyles.HexNumber);
			// ~v & 0xFF equals 255 - v, so the text colour is the inverse of the background; 0x30
			// (48) becomes 0xCF (207).
			int iForeColR = ~iBackColR & 0xFF;
			int iForeColG = ~iBackColG & 0xFF;
			int iForeColB = ~iBackColB & 0xFF;

			String wkStr = string.Format("0x{0:X2}{1:X2}{2:X2}",
				iForeColR,iForeColG,iForeColB
				);

			colWk = ColorTranslator.FromHtml(wkStr);

			//----
			int rWk = Math.Abs(iBackColR - iForeColR);
			int gWk = Math.Abs(iBackColG - iForeColG);
			int bWk = Math.Abs(iBackColB - iForeColB);

			// The per-channel distances between background and inverse are packed as hex pairs
			// into one integer with red most significant (distances 0x9F, 0x01, 0x20 give
			// 0x9F0120), and that integer is compared with 288 below.
			wkStr = string.Format("{0:X2}{1:X2}{2:X2}",rWk,gWk,bWk);

			int iWk = Int32.Parse(wkStr, System.Globalization.NumberStyles.HexNumber);

			//色が近い
			if( iWk < 288 )
			{
				byte byteWk;
				// The average of the three inverse components, 0 to 255, decides whether the
				// inverse is shifted down or up by 127.
				byteWk = (byte)((iForeColR + iForeColG + iForeColB) / 3);
				//平均値が大きい＝白っぽい=黒にレベルを合わせて
				if(byteWk > 127)
				{
					colWk = OffsetColor(iForeColR, iForeColG, iForeColB, -127);
				}
				//平均値が小さい＝黒に近い=白っぽくする
				else
				{
					colWk = OffsetColor(iForeColR, iForeColG, iForeColB,  127);
				}
			}
			return colWk;
		}
		private Color OffsetColor(
			int Color_R,
			int Color_G,
			int Color_B,
			int Offset)
		{
			//一時格納(byte範囲をはみ出す計算結果を丸めるためint型で扱う)
			int iWk = 0;
			// Sums are kept in int so they can be clamped: 200 + 127 = 327 becomes 255, and 100 -
			// 127 = -27 becomes 0.
			iWk = Color_R + Offset;
			Color_Marume(ref iWk, (byte)0, (byte)255);
			Color_R = iWk;
			iWk = Color_G + Offset;
			Color_Marume(ref iWk, (byte)0, (byte)255);
			Color_G = iWk;
			iWk = Color_B + Offset;
			Color_Marume(ref iWk, (byte)0, (byte)255);
			Color_B = iWk;

			String wkStr = string.Format("0x{0:X2}{1:X2}{2:X2}",
				Color_R,Color_G,Color_B
				);
		    
			return ColorTranslator.FromHtml(wkStr);
		}
		private void Color_Marume(ref int value, byte min, byte max)
		{
			// Clamps value into min..max in place; both checks run, and a value already in range
			// is left unchanged.
			if( value < min )
			{
				value = min;
			}
			if( value > max )
			{
				value = max;
			}
		}
		#endregion
	}
}
