/*
 * Shows a modal dialog of sixteen shortcut buttons: eight preset slots filled from the screen list
 * by each entry's ButtonPosition, and eight custom slots loaded from the custom shortcut settings.
 * The constructor gathers the designer controls into arrays and calls SetMessages, which binds
 * screen info to the buttons and sets all texts. Load refreshes those texts if the language or
 * EZOrder setting has changed since they were last set. It then enables each button by service
 * level and applies the EZSM restrictions. Each config button opens a picker for its own custom
 * slot and saves the choice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using System.Xml;

namespace ZENROTIX.Controller.ShortCut
{
	/// <summary>
	/// ショートカット機能フォーム
	/// </summary>
	internal partial class CShortCutFuncForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// プリセットボタン数
		/// </summary>
		private const int m_nPreSetButtons = 8;
		/// <summary>
		/// カスタムボタン数
		/// </summary>
		private const int m_nCustomButtons = 8;

		/// <summary>
		/// プリセットボタン
		/// </summary>
		private CSCButton[] m_preSetButtons = new CSCButton[m_nPreSetButtons];
		/// <summary>
		/// カスタムボタン
		/// </summary>
		private CSCButton[] m_customButtons = new CSCButton[m_nCustomButtons];
		/// <summary>
		/// 全ボタン
		/// </summary>
		private CSCButton[] m_buttons = new CSCButton[m_nPreSetButtons + m_nCustomButtons];
		/// <summary>
		/// プリセットボタンテキスト
		/// </summary>
		private System.Windows.Forms.Label[] m_preSetLabels = new System.Windows.Forms.Label[m_nPreSetButtons];
		/// <summary>
		/// プリセットボタンにキーコードに対応するテキスト
		/// </summary>
		private static Dictionary<Keys, int> m_labelMap;
		/// <summary>
		/// カスタムボタンの設定ボタン
		/// </summary>
		private Button[] m_configButtons = new Button[m_nCustomButtons];
		/// <summary>
		/// ショートカット情報のリスト
		/// </summary>
		private List<CShortCutScreenInfo> m_screenList;
		/// <summary>
		/// カスタムショートカット設定ファイル
		/// </summary>
		private CCustomShortCutCtrl m_customXml;
		/// <summary>
		/// 現在の画面キー参照用
		/// </summary>
		private ZENROTIX.Controller.Common.OprationScreenValue m_opeScrnVal;
		/// <summary>
		/// メッセージ設定時の言語
		/// </summary>
		private static string m_strLanguage;
		/// <summary>
		/// メッセージ設定時のEZOrder設定
		/// </summary>
		private static uint m_IsEZOrder;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="screenList">ショートカット情報のリスト</param>
		/// <param name="customXml">カスタムショートカット設定ファイル</param>
		/// <param name="opeScrnVal">現在の画面キー参照用</param>
		public CShortCutFuncForm( List<CShortCutScreenInfo> screenList,
									CCustomShortCutCtrl customXml,
									ZENROTIX.Controller.Common.OprationScreenValue opeScrnVal )
		{
			// Must run first, because the designer fields gathered into arrays below are null
			// until it creates them.
			InitializeComponent();

			// 並びの左右で高さ異なるので取りあえず大きい方に合わせる
			this.groupBox1.Size = new System.Drawing.Size( 460, 259 );

			// スレッドチェック無効
			Control.CheckForIllegalCrossThreadCalls = false;

			// ショートカット情報
			m_screenList = screenList;

			// ユーザーカスタムショートカット情報
			m_customXml = customXml;

			// 操作画面情報
			m_opeScrnVal = opeScrnVal;

			m_preSetButtons[0] = this.button_preSet0;
			m_preSetButtons[1] = this.button_preSet1;
			m_preSetButtons[2] = this.button_preSet2;
			m_preSetButtons[3] = this.button_preSet3;
			m_preSetButtons[4] = this.button_preSet4;
			m_preSetButtons[5] = this.button_preSet5;
			m_preSetButtons[6] = this.button_preSet6;
			m_preSetButtons[7] = this.button_preSet7;

			m_customButtons[0] = this.button_custom0;
			m_customButtons[1] = this.button_custom1;
			m_customButtons[2] = this.button_custom2;
			m_customButtons[3] = this.button_custom3;
			m_customButtons[4] = this.button_custom4;
			m_customButtons[5] = this.button_custom5;
			m_customButtons[6] = this.button_custom6;
			m_customButtons[7] = this.button_custom7;

			// m_buttons holds presets at indexes 0 to 7 and custom buttons at 8 to 15, which is
			// the order Load walks when enabling.
			for ( int i = 0; i < m_nPreSetButtons; i++ ) m_buttons[i] = m_preSetButtons[i];
			for ( int i = 0; i < m_nCustomButtons; i++ ) m_buttons[m_nPreSetButtons + i] = m_customButtons[i];

			m_preSetLabels[0] = this.label_preSet0;
			m_preSetLabels[1] = this.label_preSet1;
			m_preSetLabels[2] = this.label_preSet2;
			m_preSetLabels[3] = this.label_preSet3;
			m_preSetLabels[4] = this.label_preSet4;
			m_preSetLabels[5] = this.label_preSet5;
			m_preSetLabels[6] = this.label_preSet6;
			m_preSetLabels[7] = this.label_preSet7;

			// The map is static, so it is built by the first form created and shared by every
			// later instance.
			if ( m_labelMap == null )
			{
				// Each function key maps to a number passed to CMessageMan.getMessage for the
				// label beside the preset button bound to that key.
				m_labelMap = new Dictionary<Keys, int>();
				m_labelMap.Add( Keys.F2, 42172 );			// 写真台
				m_labelMap.Add( Keys.F5, 42173 );			// 仕上げ機
				m_labelMap.Add( Keys.F6, 42174 );			// インデックスプリンタ
				m_labelMap.Add( Keys.F7, 42175 );			// POS、ビジュアルスキャン
				m_labelMap.Add( Keys.F8, 42176 );			// 銀塩原板ストック情報
				m_labelMap.Add( Keys.F9, 42177 );			// デフォルト値変更
				m_labelMap.Add( Keys.F4, 42178 );			// オーダ情報
				m_labelMap.Add( Keys.F10, 42179 );			// 入力設定情報
			}

			m_configButtons[0] = this.button_config0;
			m_configButtons[1] = this.button_config1;
			m_configButtons[2] = this.button_config2;
			m_configButtons[3] = this.button_config3;
			m_configButtons[4] = this.button_config4;
			m_configButtons[5] = this.button_config5;
			m_configButtons[6] = this.button_config6;
			m_configButtons[7] = this.button_config7;

			// These statics record the settings in force when the texts were set, so Load can tell
			// whether they need refreshing.
			m_strLanguage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[(int)( CCommonConfigXml.TYPE_MESSAGEID.LANGUAGE )];
			m_IsEZOrder = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FDisplay_Operation.m_FIsEZOrder;

			SetMessages();
		}

		/// <summary>
		/// switch to new language
		/// </summary>
		private void ChangeLanguage()
		{
			// SetMessages does not read the two statics, so they are re-recorded afterwards to
			// mark the texts as current.
			SetMessages();
			m_strLanguage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[(int)( CCommonConfigXml.TYPE_MESSAGEID.LANGUAGE )];
			m_IsEZOrder = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FDisplay_Operation.m_FIsEZOrder;
		}

		/// <summary>
		/// Set messages for current language
		/// </summary>
		private void SetMessages()
		{
			this.Text = "M5003 " + CMessageMan.getMessage( 7528 );

			foreach ( CShortCutScreenInfo scrInfo in m_screenList )
			{
				// Entries whose ButtonPosition falls outside 0 to 7 get no preset button. If two
				// entries share a position, the later one in the list wins.
				if ( 0 <= scrInfo.ButtonPosition && scrInfo.ButtonPosition < m_nPreSetButtons )
				{
					// The ScreenInfo setter also copies OpeInfo.Name into the button text, so
					// repeating this step re-labels the button.
					m_preSetButtons[scrInfo.ButtonPosition].ScreenInfo = scrInfo;
				}
			}

			for ( int i = 0; i < m_nPreSetButtons; i++ )
			{
				// Empty slots get a blank CShortCutScreenInfo so that Enable, Click and the label
				// lookup below have an object to read. On a later call, slots already filled keep
				// what they hold.
				if ( m_preSetButtons[i].ScreenInfo == null )
				{
					m_preSetButtons[i].ScreenInfo = new CShortCutScreenInfo();
				}
			}

			for ( int i = 0; i < m_nCustomButtons; i++ )
			{
				m_customButtons[i].ScreenInfo = m_customXml.Xml.GetScreenInfo( i, m_screenList );
			}

			for ( int i = 0; i < m_nPreSetButtons; i++ )
			{
				try
				{
					// An indexer lookup on a key that is absent from m_labelMap throws. The catch
					// logs the error and leaves that label's previous text, and the loop goes on
					// to the next label.
					m_preSetLabels[i].Text = CMessageMan.getMessage( m_labelMap[m_preSetButtons[i].ScreenInfo.Key] );
				}
				catch ( System.Exception e )
				{
					CCommonLog.opeLog.LogToMemory( (int)CCommonLog.TraceLevel.Controller,
						string.Format( "Exception : {0} : {1}", e.Message, e.GetType().ToString() ) );
					CCommonLog.putLogStackTrace( CCommonLog.opeLog, e.StackTrace );
				}
			}

			foreach ( Button config in m_configButtons )
			{
				config.Text = CMessageMan.getMessage( 7530 ) + "...";
			}

			this.button_Cancel.Text = CMessageMan.getMessage( 20018 );
		}

		/// <summary>
		/// 画面読み込み時の処理
		/// </summary>
		/// <param name="sender">イベントソース</param>
		/// <param name="e">イベントデータ</param>
		private void CShortCutFuncForm_Load( object sender, EventArgs e )
		{
			// Refreshes texts only when the language or EZOrder value differs from the one
			// recorded at the last SetMessages.
			if ( m_strLanguage != CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[(int)( CCommonConfigXml.TYPE_MESSAGEID.LANGUAGE )] ||
				m_IsEZOrder != CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FDisplay_Operation.m_FIsEZOrder )
			{
				ChangeLanguage();
			}

			// Enable reads ScreenInfo.OpeInfo on every button, so each one needs its ScreenInfo
			// set before this point. A button is enabled when its password level is within the
			// current service level or below LEVEL_CSENGROOM.
			foreach ( CSCButton b in m_buttons )
			{
				b.Enable( m_opeScrnVal );
			}

			// The native call and the two WinForms calls after it both raise the dialog, in case
			// it opened behind other windows.
			CShortCutCtrl.BringToFront2( this.Handle );

			// 台車上昇等で、ショートカット機能が表示できていない場合に備える
			this.BringToFront();
			this.Activate();

			// ショートカット制限
			if ( RunningMode.IsEZSMMode() )
			{
				// プリセット[F2][F5][F7][N/S]
				// 写真台, 仕上げ機, POS, ビジュアルスキャン
				this.button_preSet0.Enabled = false;
				// This runs after the level-based Enable loop, so it overrides it. Slots 0, 1, 2
				// and 7 are disabled and their labels dimmed; each button is reached through its
				// field and through both arrays.
				this.m_preSetButtons[0].Enabled = false;
				m_buttons[0].Enabled = false;
				this.m_preSetLabels[0].Enabled = false;
				this.button_preSet1.Enabled = false;
				this.m_preSetButtons[1].Enabled = false;
				m_buttons[1].Enabled = false;
				this.m_preSetLabels[1].Enabled = false;
				this.button_preSet2.Enabled = false;
				this.m_preSetButtons[2].Enabled = false;
				m_buttons[2].Enabled = false;
				this.m_preSetLabels[2].Enabled = false;
				this.button_preSet7.Enabled = false;
				this.m_preSetButtons[7].Enabled = false;
				m_buttons[7].Enabled = false;
				this.m_preSetLabels[7].Enabled = false;
			}

			// Gives initial focus to the first preset button.
			m_buttons[0].Select();
		}

		/// <summary>
		/// 設定変更ボタンクリック時の処理
		/// </summary>
		/// <param name="sender">イベントソース</param>
		/// <param name="e">イベントデータ</param>
		private void button_config_Click( object sender, EventArgs e )
		{
			Button button = (Button)sender;
			// The Tag strings "0" to "7" set in the designer tie each config button to the custom
			// button with the same index.
			int i = int.Parse( button.Tag.ToString() );
			CSCButton configButton = m_customButtons[i];
			// The picker starts on the slot's current selection and is disposed when the block
			// ends.
			using ( CCustomSettingForm form = new CCustomSettingForm( m_screenList ) )
			{
				form.SelectedItem = configButton.ScreenInfo;
				DialogResult result = form.ShowDialog();

				// Any result other than OK leaves the button, the stored ID and the file
				// unchanged.
				if ( result == DialogResult.OK )
				{
					// Re-evaluates Enable because the new shortcut may need a different password
					// level.
					configButton.ScreenInfo = form.SelectedItem;
					configButton.Enable( m_opeScrnVal );
					// The ID is written into slot i and the settings are saved at once, so later
					// forms load the new choice.
					m_customXml.Xml.ShortCutIDs[i] = form.SelectedItem.ID;
					m_customXml.Write();
				}
			}
		}

		/// <summary>
		/// ショートカット機能キーを破棄する
		/// </summary>
		/// <param name="sender">イベントソース</param>
		/// <param name="e">イベントデータ</param>
		private void CShortCutFuncForm_KeyDown( object sender, KeyEventArgs e )
		{
			// KeyPreview is set in the designer, so F12 reaches the form even when a button has
			// focus. Setting DialogResult closes the modal dialog, the same outcome as the Cancel
			// button.
			if ( e.KeyCode == Keys.F12 )
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

	}
}
