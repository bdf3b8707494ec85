/*
 * Watches global keystrokes through a low-level keyboard hook and turns an F11-then-key chord into
 * a shortcut from the settings XML: the function menu form, the settings module process, or a
 * per-printer maintenance app. StartHook builds the key dictionary and the static
 * module-to-handler table before it starts the hook. HookCallback calls the key's RunShortCut only
 * after IsShortCut accepts the current windows, processes and orders. A static one-slot semaphore,
 * taken without waiting and released in ShortCutClosed or on an exception, keeps key-started
 * shortcuts from overlapping. Handlers pause running orders, disable the operation form while
 * external programs run, then resume orders and restore focus.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Xml;
using Microsoft.VisualBasic;
using AMNameSpace;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;


namespace ZENROTIX.Controller.ShortCut
{
	/// <summary>
	/// ショートカットキー対応機能提供クラス
	/// [FUNCTIONの機能] 画面の表示、透過制御および各特殊メンテ機能の呼出しを行う
	/// </summary>
	public class CShortCutCtrl
	{
		// 操作画面に関する情報
		private OprationScreenValue m_opeScrnVal = null;

		// 操作画面（ZENROTIX.Controller.OperationScreen.proOperationFrm）
		private proOperationFrm m_proOpeFrm = null;

		// 操作画面キュー管理クラスインスタンスと同一のインスタンスを使用する
		// 画面情報更新をイベント経由で行うために使用する
		// これにより停復電時の排他も行われる
		private ManageQueueBuffer m_queueBuffer = null;

		// ショートカットキーおよびメンテ機能が記述されているXML
		private CShortCutSettingsCtrl m_settingsXml = new CShortCutSettingsCtrl();

		// 設定M モジュール名
		private static string m_strSettingModulePath;
		// 「FUNCTIONの機能」メニュー画面のタイトル
		private static string m_strFunctionFormCaption;

		// [FUNCTIONの機能]画面クラスのインスタンス
		private CShortCutFuncForm m_funcForm = null;

		// プリンタリスト選択ウインドウ
		private CPrinterListForm m_printerForm = null;

		// キーボードフック用インスタンス
		private CKeyboardLLHook m_hook = null;

		// ショートカットキー動作用セマフォ
		// 排他用セマフォ生成時に最大1の排他が可能になるように設定する
		// タイムアウトは 0にして呼出し時にタイムアウトするようにする．
		private static System.Threading.Semaphore m_semaphore = new System.Threading.Semaphore(1, 1);

		/// <summary>
		/// Static and shared by every instance. HookCallback sets it to true right after taking
		/// m_semaphore, and it goes back to false wherever the semaphore is released, so other code
		/// can see whether a key-started shortcut is in progress.
		/// </summary>
		public static bool IsShortCutRunning
		{
			get { return m_bShortCutRunning; }
			set { m_bShortCutRunning = value; }
		}

		private static bool m_bShortCutRunning = false;

		/// <summary>
		/// Tracks the F11 chord across hook events. Trace: F11 down gives F11_KEY_DOWN, and
		/// repeated F11 downs from auto-repeat keep it there. F5 down then gives SECOND_KEY_DOWN,
		/// where later key downs and the F11 release are ignored. The F5 release runs the shortcut
		/// for F5. Any other event in F11_KEY_DOWN, such as releasing F11 first, returns to NONE.
		/// </summary>
		private enum KeyState
		{
			NONE			= 0,
			F11_KEY_DOWN	= 1,
			SECOND_KEY_DOWN	= 2
		};

		// キーボードフック状態
		private CShortCutCtrl.KeyState m_keyState = CShortCutCtrl.KeyState.NONE;

		// 設定MのXML
		private Dictionary<Keys, CShortCutScreenInfo> m_keyDictionary = new Dictionary<Keys, CShortCutScreenInfo>();

		// 前回の言語設定
		private static string m_strLanguage;

		// 前景ウィンドウ情報
		private CForegroundWndInfo m_fwInfo = new CForegroundWndInfo();

		// 設定M・メンテアプリ起動中はそこにフォーカスを移す
		private Process m_foregroundProc = null;

		// 操作画面アクティブ化時にフォーカスを戻す
		private EventHandler m_proOpeFrm_Activated = null;

		// カスタム情報書込/読込
		private CCustomShortCutCtrl m_customXml = new CCustomShortCutCtrl();

		// 操作画面にオーダがあるか・あるならそのオーダ情報
		public delegate bool IsOrderUppedDelegate(string strOrderID);
		private IsOrderUppedDelegate IsOrderUpped = null;

		/// <summary>
		/// 認証レベル確認 デリゲート
		/// </summary>
		/// <remarks>
		/// 認証レベル確認処理がMainCに存在するため 通知を行うための付属情報
		/// </remarks>
		public delegate bool CheckPasswordLevelDelegate( CShortCutScreenOpeInfo.ePasswordLevel level );

		/// <summary>
		/// 認証レベル確認結果NKC 列挙型
		/// </summary>
		/// <remarks>
		/// 認証レベル確認処理呼出時のNKC戻り値
		/// </remarks>
		/// 
		public enum eTalmevexCore2RetVal
		{
			/// <summary>
			/// Only OK and UNFINED let CheckPasswordLevel go on and store the level the native call
			/// wrote back; every other value makes it return false.
			/// </summary>
			TALMEVEX_CORE2_OK = 0,		//処理正常
			TALMEVEX_CORE2_NG = 1,		//11.5以前の旧日時フォルダ検出失敗（コードの統一を行った)
			TALMEVEX_CORE2_UNFINED = 2,	//パス認証失敗
			TALMEVEX_CORE2_CANCEL = 3,	//キャンセル
			TALMEVEX_CORE2_TIMEOUT = 4,	//タイムアウト
			TALMEVEX_CORE2_FILEERR = 5	//ファイルの読み書きが失敗（主にパス認証ファイル、再設定が必要）
		}

		/// <summary>
		/// 認証レベル確認・新NKC Win32版
		/// </summary>
		[DllImport("talmevexCore280.dll")]
		private static extern eTalmevexCore2RetVal talmevexCore2_CheckPass(string strPassName, string strFolderName, ref CShortCutScreenOpeInfo.ePasswordLevel serviceLevel, string strLocalName);
		
		/// <summary>
		/// The user32 and kernel32 imports below serve the focus handling in BringToFront2 and the
		/// window checks in IsShortCut.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		
		[DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
		
		[DllImport("user32.dll")]
		private static extern IntPtr GetForegroundWindow();
		
		/// <summary>
		/// Joining this thread's input queue to the foreground window's thread is what lets
		/// SetForegroundWindow in BringToFront2 take focus from another process; the two are
		/// detached again right after.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);
		
		[DllImport("Kernel32.dll")]
		private static extern uint GetCurrentThreadId();
		
		[DllImport("user32.dll")]
		private static extern IntPtr SetActiveWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern bool BringWindowToTop(IntPtr hWnd);

		/// <summary>
		/// Called in IsShortCut with nCmdShow 1, the Win32 value that shows a window and restores
		/// it to its normal size and position.
		/// </summary>
		[DllImport("USER32.DLL", CharSet = CharSet.Auto)]
		private static extern int ShowWindow(
			IntPtr hWnd,    // ウィンドウのハンドル
			int nCmdShow  // 表示状態を定義
		);

		/// <summary>
		/// Used with a null class name, so the match is by window title alone; a non-zero handle
		/// means a window with exactly that title exists.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(
			string lpClassName,	// １つ目の項目のクラス名
			string lpWindowName	// ウィンドウ名
		);

		/// <summary>
		/// Called by UpdateAllPrinterInfoXml, which treats any non-zero result as failure; the file
		/// at lpFileName is read back right after the call.
		/// </summary>
		[DllImport("APCM.DLL")]
		public static extern int GetPaperInfo(
			int  nIfKind,			// インターフェース種別
			string lpIPAddress,		// プリンタのIP アドレス
			string lpMachineTypeName,// 機種名
			string lpFileName		// ファイル名
		);

		/// <summary>
		/// メイン処理 コンストラクタ
		/// </summary>
		/// <param name="opeScrnVal"></param>
		/// <param name="proOpeFrm"></param>
		/// <param name="queueBuffer"></param>
		public CShortCutCtrl( OprationScreenValue opeScrnVal, proOperationFrm proOpeFrm, ManageQueueBuffer queueBuffer, IsOrderUppedDelegate lpfn )
		{
			// OperationScreenの情報
			m_opeScrnVal = opeScrnVal;

			// 操作画面（ZENROTIX.Controller.OperationScreen.proOperationFrm）
			m_proOpeFrm = proOpeFrm;

			// 操作画面キュー管理クラスインスタンスと同一のインスタンスを使用する
			// 画面情報更新をイベント経由で行うために使用する
			// これにより停復電時の排他も行われる
			m_queueBuffer = queueBuffer;

			// 操作画面にオーダがあるか・あるならそのオーダ情報
			IsOrderUpped = lpfn;

			// 設定M モジュール名
			m_strSettingModulePath = CRegAcc.getExeName( eRegAcc_MODULE.SETTING );
		}

		/// <summary>
		/// フック開始
		/// </summary>
		/// <returns>true : 成功, false : 失敗</returns>
		public bool StartHook()
		{
			// The settings XML must load, because both the menu form and the key dictionary are
			// built from its ScreenList. A failure returns false before any event is subscribed or
			// the hook is started. The form and the hook are created only while null, so after
			// StopHook nulls them a later call rebuilds both.
			try
			{
				// XML読み進める
				if( !m_settingsXml.Read() )
				{
					CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]m_settingsXml.Read() failed" );
					return false;
				}

				// カスタム関係XMLを読み込む
				m_customXml.Read();

				// メニュー画面を作る
				if( m_funcForm == null )
				{
					// Built once from the same ScreenList that feeds the key dictionary, together
					// with the custom XML and the screen values.
					m_funcForm = new CShortCutFuncForm( m_settingsXml.Xml.ScreenList, m_customXml, m_opeScrnVal );
				}

				// フォーカス変更用デリゲート
				if( m_proOpeFrm_Activated == null )
				{
					// A single delegate instance is kept so that StopHook can detach exactly the
					// object attached here; it is attached to both the operation form and the menu
					// form.
					m_proOpeFrm_Activated = new EventHandler( this.proOpeFrm_Activated );
				}

				// イベント登録
				m_proOpeFrm.Activated += m_proOpeFrm_Activated;

				// フォーカス変更用デリゲート
				m_funcForm.Activated += m_proOpeFrm_Activated;

				// フック対象ウィンドウ確認用リストを作る
				ChangeLanguage();

				// 設定MのXMLのリストから辞書を作る
				CreateKeyDictionary();

				// ショートカットキーから呼ばれる関数の辞書を作る
				CreateFuncDictionary();

				// Hook開始
				if( m_hook == null )
				{
					// The callback is subscribed only when the hook object is first created, so a
					// call with an existing hook does not add a second handler.
					m_hook = new CKeyboardLLHook();
					m_hook.OnKeyboardHooked += new CKeyboardLLHook.KeyboardHookedEventHandler( this.HookCallback );
				}

				// start Filter
				bool bRet = m_hook.Start();
				CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]m_hook.Start ret:" + bRet );

				return bRet;
			}
			catch (Exception exp)
			{
				// Any exception while reading, building or starting is logged with its stack
				// trace, and FileOut flushes the in-memory log. The caller then gets false, as for
				// a failed Read.
				CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]CShortCutCtrl() : " + exp.Message + " : " + exp.GetType().ToString());
				CCommonLog.putLogStackTrace( CCommonLog.opeLog, exp.StackTrace );
				CCommonLog.opeLog.FileOut();

				// 異常終了
				return false;
			}
		}

		/// <summary>
		/// フック停止
		/// </summary>
		/// <returns></returns>
		public bool StopHook()
		{
			// Stays true when no hook exists, so calling StopHook before StartHook or twice
			// reports success; otherwise it carries the result of Stop. Disposing and nulling the
			// menu form lets the next StartHook build a fresh one from the reloaded XML.
			bool bRet = true;
			// フック停止
			if( m_hook != null )
			{
				// ショートカットキー認識を停止させる
				bRet = m_hook.Stop();

				// メッセージループ停止
				m_hook.Dispose();
				m_hook = null;
			}

			// ショートカットキー機能選択画面を閉じる
			// メモリリーク回避
			if( m_funcForm != null )
			{
				m_funcForm.Dispose();
				m_funcForm = null;
			}

			// イベントに登録したデリゲート破棄
			m_proOpeFrm.Activated -= m_proOpeFrm_Activated;

			return bRet;
		}

		/// <summary>
		/// キーボードイベントのCallBack
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HookCallback( object sender, CKeyboardLLHook.KeyboardHookedEventArgs e )
		{
			// Every hooked keyboard message passes through this state machine. Only a non-F11 key
			// release seen in SECOND_KEY_DOWN can run a shortcut.
			switch ( m_keyState )
			{
				case KeyState.NONE:
				{
					if( ( e.KbdHookStruct.vkCode == Keys.F11 ) &&
						( e.KeyBoardMsg == CKeyboardLLHook.eKeyboardMessage.WM_KEYDOWN ) )
					{
						m_keyState = KeyState.F11_KEY_DOWN;
					}
					break;
				}
				case KeyState.F11_KEY_DOWN:
				{
					if( ( e.KbdHookStruct.vkCode == Keys.F11 ) &&
						( e.KeyBoardMsg == CKeyboardLLHook.eKeyboardMessage.WM_KEYDOWN ) )
					{
						m_keyState = KeyState.F11_KEY_DOWN;
					}
					else if( ( e.KbdHookStruct.vkCode != Keys.F11 ) &&
							( e.KeyBoardMsg == CKeyboardLLHook.eKeyboardMessage.WM_KEYDOWN ) )
					{
						// F11キーの次の入力はF11キー以外のキーであることを保持
						// 次のキーダウンは無視する
						m_keyState = KeyState.SECOND_KEY_DOWN;
					}
					else
					{
						// Any message other than another key down here, including releasing F11
						// before a second key is pressed, cancels the chord.
						m_keyState = KeyState.NONE;
					}
					break;
				}
				case KeyState.SECOND_KEY_DOWN:
				{
					// キーダウンは無視
					if( e.KeyBoardMsg == CKeyboardLLHook.eKeyboardMessage.WM_KEYDOWN )
					{
						// Further key downs, a third key for example, leave the state unchanged.
						// The shortcut is therefore decided by the first non-F11 key released, not
						// by the key pressed second: F11, F5, F6 down and then F6 up runs F6.
						m_keyState = KeyState.SECOND_KEY_DOWN;
					}
					// F11キーのキーアップは無視する
					else if( ( e.KbdHookStruct.vkCode == Keys.F11 ) &&
							( e.KeyBoardMsg == CKeyboardLLHook.eKeyboardMessage.WM_KEYUP ) )
					{
						m_keyState = KeyState.SECOND_KEY_DOWN;
					}
					else if( ( e.KbdHookStruct.vkCode != Keys.F11 ) &&
							( e.KeyBoardMsg == CKeyboardLLHook.eKeyboardMessage.WM_KEYUP ) &&
							IsShortCut( e.KbdHookStruct.vkCode ) )
					{
						// 初期状態に戻す
						m_keyState = KeyState.NONE;

						// モードによってはショートカットを停止する
						if( RunningMode.IsEZSMMode() )
						{
							// EZ-SMでは"画面停止"、"フィルソートテスト"、"標準状態に戻す"を無効とする
							if( e.KbdHookStruct.vkCode == Keys.F5 ||	// 画面停止
								e.KbdHookStruct.vkCode == Keys.F10 ||	// フィルソートテスト
								e.KbdHookStruct.vkCode == Keys.F2 )		// 標準状態に戻す
							{
								// In EZ-SM mode, F5, F10 and F2 leave the switch here, and F6
								// leaves the method just below. Either way the state is already
								// NONE and nothing runs.
								break;
							}
							else if( e.KbdHookStruct.vkCode == Keys.F6 )
							{
								return;
							}
						}

						// ショートカットキーが有効な状態であれば機能を呼び出す
						try
						{
							// セマフォ取得
							if( m_semaphore.WaitOne( 0, true ) )
							{
								// WaitOne with a zero timeout does not block, so if an earlier
								// key-started shortcut still holds the slot, this press is dropped
								// without any message. The indexer cannot miss, because IsShortCut
								// already required the key in m_keyDictionary. ShortCutClosed
								// gives the slot back when called with bRunByKey true.
								m_bShortCutRunning = true;
								// ショートカットキーが押下された
								m_keyDictionary[e.KbdHookStruct.vkCode].OpeInfo.RunShortCut( true );
							}
						}
						catch( Exception exp )
						{
							// If RunShortCut throws, the slot is given back here so later
							// shortcuts are not blocked. The nested try keeps a failing Release,
							// for example a SemaphoreFullException when the slot was already
							// released, from escaping the hook callback.
							try
							{
								// セマフォ開放
								m_semaphore.Release();
								m_bShortCutRunning = false;
							}
							catch( Exception exp2 )
							{
								CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]HookCallback() : 8");
								CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]HookCallback() : " + exp2.Message + " : " + exp2.GetType().ToString());
							}
							CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]HookCallback() : " + exp.Message + " : " + exp.GetType().ToString());
						}
					}
					else
					{
						// 初期状態に戻す
						m_keyState = KeyState.NONE;
						// Reached when the released key fails IsShortCut, or for any message that
						// is neither a key down nor a key up. IsShortCut is evaluated only for a
						// non-F11 key release, and some of its refusals have already raised
						// another window or shown an error.
						CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]HookCallback() : 9");
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// 設定MのXMLのリストから辞書を作る
		/// </summary>
		private void CreateKeyDictionary()
		{
			// Rebuilt from scratch on each StartHook. Dictionary.Add throws on a duplicate key, so
			// the first screen with a given key wins. Duplicates of Keys.None, screens without a
			// shortcut, are dropped silently, while other duplicates are logged. Example: two
			// screens both on F3 keep the first one and log one exception.
			m_keyDictionary.Clear();

			List<CShortCutScreenInfo> screenList = m_settingsXml.Xml.ScreenList;
			foreach ( CShortCutScreenInfo _screenInfo in screenList )
			{
				try
				{
					m_keyDictionary.Add( _screenInfo.Key, _screenInfo );
				}
				catch ( Exception exp )
				{
					if ( _screenInfo.Key != Keys.None )
					{
						CCommonLog.opeLog.LogToMemory( 0, string.Format( "Exception : {0} : {1}", exp.Message, exp.GetType().ToString() ) );
						CCommonLog.putLogStackTrace( CCommonLog.opeLog, exp.StackTrace );
					}
				}
			}
		}

		/// <summary>
		/// ショートカット可否を判定する
		/// </summary>
		/// <param name="keyCode"></param>
		/// <returns></returns>
		private bool IsShortCut(Keys keyCode)
		{
			// Checks run in a fixed order, and the first refusal returns false. Several refusals
			// act before they return, raising another program's window or showing an error
			// attention, so a rejected key press can still change the screen.
			try
			{
				// サーバー(EZLabなど)画面で機能ダイアログを出せるように言語設定が変わったとき、対象ウィンドウ名を再取得
				if( m_strLanguage != CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[ 0 ] )
				{
					// The menu caption and the target window titles come from localized messages,
					// so they are rebuilt whenever the language entry differs from the one
					// ChangeLanguage recorded last.
					ChangeLanguage();
				}

				// F11キーの認識情報にキーが存在するか
				if ( !m_keyDictionary.ContainsKey( keyCode ) )
				{
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:キーが対象外" );
					return false;
				}

				// 対象ウィンドウがフォアグラウンドウィンドウかどうか
				if ( !m_fwInfo.IsForegroundWndTarget() )
				{
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:前景ウィンドウが対象外" );
					return false;
				}

				// [FUNCTIONの機能]画面が表示されているか
				// ★★ 今回作業しているSWからF11を押すため、表示されているかだけを判別するように修正（2007/08/28）
				if ( FindWindow(null, m_strFunctionFormCaption) != IntPtr.Zero )
				{
					// [FUNCTIONの機能]画面表示中であった
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:[FUNCTIONの機能]画面表示中" );
					return false;
				}

				// 他のModuleが起動していないか
				// （１）設定M
				Process[] moduleProceses = Process.GetProcessesByName( Path.GetFileNameWithoutExtension(m_strSettingModulePath) );
				// The settings module is matched by its executable name without extension; a path
				// ending in X.exe, for example, is looked up as process X. Only the first match is
				// shown and raised, and the shortcut is refused so the user goes back to the
				// instance that is already open.
				if ( moduleProceses.Length > 0 )
				{
					// 起動中の設定Mを最前面にもってくる
					ShowWindow( moduleProceses[0].MainWindowHandle, 1 );
					BringToFront2( moduleProceses[0].MainWindowHandle );
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:設定M起動中" + " 起動中の設定Mを最前面へ移動" );
					return false;
				}
				// （２）メール
				moduleProceses = Process.GetProcessesByName( "Mail_Disp" );
				if ( moduleProceses.Length > 0 )
				{
					// 起動中のメールを最前面にもってくる
					ShowWindow( moduleProceses[0].MainWindowHandle, 1 );
					BringToFront2( moduleProceses[0].MainWindowHandle );
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:メール起動中" + " 起動中のメールを最前面へ移動" );
					return false;
				}

                // A processing order whose job is not exposed on the form blocks every shortcut,
                // whatever its module. Orders in any other status do not block here.
                foreach ( OpeScreenOrder_Item _item in m_opeScrnVal.opeScrnData.orderInProcess )
                {
                    if (_item.status_Proc == eOpeScreenOrderStatus.Processing)
                    {
                        if (!m_proOpeFrm.OD4P.IsJobExposed(_item.Order_ID))
                        {
                            CtrlCommon.DispErrorAttention(1903, 0);
                            CCommonLog.opeLog.LogToMemory(3, "[ShortCut            ]ショートカット不可:処理中 " + _item.Order_No_Disp);
                            return false;
                        }
                    }
                }

				// オーダリスト機能、ショートカットキー機能、メンテナンス機能では
				// 操作画面にオーダがあって起動されているときはショートカットキーを無効にする。
				if ( ( m_keyDictionary[keyCode].OpeInfo.Module == CShortCutScreenOpeInfo.eModuleType.QSS )
					|| ( m_keyDictionary[keyCode].OpeInfo.Module == CShortCutScreenOpeInfo.eModuleType.IJ ) )
				{
					// EZLabモード中は起動不可
					if ( RunningMode.IsEZLabMode() )
					{
						CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:EZLabモード" );
						return false;
					}
					// オーダリスト機能、メンテナンス機能はオーダがあったら実行を中止する
					if ( m_opeScrnVal.opeScrnData.orderInProcess.Count > 0 )
					{
						// For QSS and IJ modules, any entry in orderInProcess refuses the
						// shortcut, whatever its status. RunShortCutMaintenanceApp repeats this
						// check and the EZLab one itself when it is started from the menu instead
						// of by a key.
						CtrlCommon.DispErrorAttention( 1903, 0 );
						CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:登録オーダー有り" );
						return false;
					}
				}
			}
			catch (Exception exp)
			{
				// Any exception, from the config lookup or process enumeration for example,
				// refuses the shortcut instead of escaping into the hook callback.
				CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]ショートカット不可:" + exp.Message + " : " + exp.GetType().ToString());
				return false;
			}

			// いずれのケースにも該当しなかったので、OKとする
			return true;
		}

		/// <summary>
		/// 「FUNCTIONの機能」画面タイトル設定
		/// 多言語対応
		/// </summary>
		private void ChangeLanguage()
		{
			// [FUNCTIONの機能]画面タイトル
			m_strFunctionFormCaption = CMessageMan.getMessage(2736);

			// 対象ウィンドウ名を設定
			SetTargetWnd();

			// 言語設定更新
			m_strLanguage = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[ 0 ];
		}

		/// <summary>
		/// 対象ウィンドウ名を設定
		/// </summary>
		private void SetTargetWnd()
		{
			// 設定 M
			this.m_fwInfo.ClearTargetWndList();
			// The list is cleared first, so a language change replaces the titles instead of
			// adding to them. Each title is assembled from localized message texts plus fixed
			// parts, which is why ChangeLanguage rebuilds the list. The [SP] and [PP] entries
			// below are suffixed variants of this first title.
			this.m_fwInfo.AddTargetWnd( "M5001 " + CMessageMan.getMessage( 40553 ) );
			// QSS
			this.m_fwInfo.AddTargetWnd( CMessageMan.getMessage( 5570 ) + "        " + CMessageMan.getMessage( 6795 ) + " [ 5020 - 00 ]" );
			this.m_fwInfo.AddTargetWnd( "M5001 " + CMessageMan.getMessage( 40553 ) + "[SP]" );
			this.m_fwInfo.AddTargetWnd( "M5001 " + CMessageMan.getMessage( 40553 ) + "[PP]" );
			// EZ-SorterMonitor
            this.m_fwInfo.AddTargetWnd(CMessageMan.getMessage(5667) + "        " + CMessageMan.getMessage(6795) + " [ 5022 - 00 ]");
			// 入荷仕分けアプリ
			this.m_fwInfo.AddTargetWnd( CMessageMan.getMessage( 5570 ) + "        " + CMessageMan.getMessage( 6795 ) + " [ 5021 - 00 ]" );
		}

		/// <summary>
		/// ショートカットキーから呼ばれる関数の辞書を作成する
		/// </summary>
		private void CreateFuncDictionary()
		{
			// FuncDictionary is static on CShortCutScreenOpeInfo, so it is cleared before the
			// adds. Without the clear, a second StartHook would throw on the first duplicate Add
			// and the catch would leave the table half built. QSS and IJ share one delegate, so
			// both reach RunShortCutMaintenanceApp.
			try
			{
				// 辞書をクリアしてからデータを入れる
				CShortCutScreenOpeInfo.FuncDictionary.Clear();

				CShortCutScreenOpeInfo.FuncDictionary.Add( CShortCutScreenOpeInfo.eModuleType.MAIN, new CShortCutScreenOpeInfo.LPFNRunShortCut( RunShortCutMainC ) );
				CShortCutScreenOpeInfo.FuncDictionary.Add( CShortCutScreenOpeInfo.eModuleType.SETTING, new CShortCutScreenOpeInfo.LPFNRunShortCut( RunShortCutSettingM ) );

				CShortCutScreenOpeInfo.LPFNRunShortCut run = new CShortCutScreenOpeInfo.LPFNRunShortCut( RunShortCutMaintenanceApp );
				CShortCutScreenOpeInfo.FuncDictionary.Add( CShortCutScreenOpeInfo.eModuleType.QSS, run );
				CShortCutScreenOpeInfo.FuncDictionary.Add( CShortCutScreenOpeInfo.eModuleType.IJ, run );
			}
			catch ( Exception exp )
			{
				CCommonLog.opeLog.LogToMemory( 0, string.Format( "Exception : {0} : {1}", exp.Message, exp.GetType().ToString() ) );
				CCommonLog.putLogStackTrace( CCommonLog.opeLog, exp.StackTrace );
			}
		}

		// Level2，Owner認証処理はMainC.csに関数として
		// 存在するので、認証の状態を受け取るデリゲートを定義
		// メモリ保持のためにメンバ化
		/// <summary>
		/// 認証レベル確認
		/// </summary>
		/// <remarks>
		/// 認証レベルが未認証の場合に認証レベルの変更を行う
		/// </remarks>
		/// <param name="level"></param>
		/// <returns></returns>
		public bool CheckPasswordLevel( CShortCutScreenOpeInfo.ePasswordLevel level )
		{
			// ★★ 設定Mへの遷移中にフォーカスが変わらないように一応ここにフォーカス合わせを入れておく
			BringToFront2( m_proOpeFrm.Handle );
			// The IntPtr overload above forces focus to the operation form's window; this int
			// overload then activates the current process by its ID through AppActivate.
			BringToFront2( Process.GetCurrentProcess().Id );

			// すでに認証されていたらアクセスレベル変更の必要性なし
			if ( level >= CShortCutScreenOpeInfo.ePasswordLevel.LEVEL2 && m_opeScrnVal.ServiceLevel < 132 )
			{
				// パスチェック
				CShortCutScreenOpeInfo.ePasswordLevel serviceLvl = CShortCutScreenOpeInfo.ePasswordLevel.NOT_SPECIFIED;
				// Reached only when LEVEL2 or higher is requested and ServiceLevel is below 132.
				// Otherwise the method returns true without touching ServiceLevel.
				eTalmevexCore2RetVal ret;
				string localName = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[ 0 ];
				if( level == CShortCutScreenOpeInfo.ePasswordLevel.OWNER )
				{
					// OWNER is checked against the backup folder path. Every other level is
					// checked as SERVICE with a null folder. Both calls pass the first language
					// entry as the local name.
					ret = talmevexCore2_CheckPass( "OWNER", CRegAcc.getBackupPath(), ref serviceLvl, localName );
				}
				else
				{
					// ★★現行システムではバックアップフォルダ名をしているしてのせいで、SERVICEレベルのパスチェックからエラーが返ってきてしまう。
					// 設定Mで使用しているSampleSetting.comに合わせてnull渡しとする
					ret = talmevexCore2_CheckPass( "SERVICE", null, ref serviceLvl, localName );
				}

				// UNFINED is let through like OK, so ServiceLevel is then overwritten with
				// serviceLvl, which is still NOT_SPECIFIED unless the call wrote to it. NG,
				// CANCEL, TIMEOUT and FILEERR return false and leave ServiceLevel unchanged.
				if(ret != eTalmevexCore2RetVal.TALMEVEX_CORE2_OK && ret != eTalmevexCore2RetVal.TALMEVEX_CORE2_UNFINED)
				{
					//OK、UNFINED以外(NG,キャンセルなど)は異常終了
					return false;
				}

				m_opeScrnVal.ServiceLevel = (int)serviceLvl;
			}

			// Also true when no check was needed, so callers see false only for a failed or
			// cancelled authentication.
			return true;
		}

		/// <summary>
		/// オーダ処理を中止させる
		/// </summary>
		private bool StopOrderProc()
		{
			// The return value tells whether something was actually stopped. Callers keep it and
			// call StartOrderProc in their finally only when it was true, so orders that were
			// never running are not restarted.
			if ( m_proOpeFrm.IsStartButtonOff() )
			{
				// 処理の中止は不要
				return false;
			}

			// スタートが押されているので処理を停止させる
			m_opeScrnVal.StartingCheckFlg = false;

			// ダイアログを出して処理が止まるのを待つ
			EventMessage sendMsg = new EventMessage();
			// The stop is only requested through the shared queue buffer, not performed here,
			// which is why a waiting dialog follows.
			sendMsg.MessageID = EvtMsg.TOP_START_OFF_REQ;

			// キューにメッセージ設定
			m_queueBuffer.EnqueueEvent( sendMsg );

			// 処理の中止待ちダイアログ
			// Made, shown and disposed on the screen's thread (Mono's forms share their mouse timers between threads).
			m_proOpeFrm.Invoke( (MethodInvoker)delegate
			{
			// Opacity 0 keeps the dialog invisible while ShowDialog still blocks. Invoke is
			// synchronous, so StopOrderProc returns only after the dialog has closed.
			frmWaitingDialog dlg = new frmWaitingDialog( m_opeScrnVal, true );
			dlg.Opacity = 0;
			dlg.ShowDialog();

			dlg.Dispose();
			} );

			return true;
		}

		/// <summary>
		/// オーダ処理を開始させる
		/// </summary>
		private void StartOrderProc()
		{
			// 中止させた処理を再開する
			m_proOpeFrm.threadAllStop( true );
		}

		//=======================================================
		//            ショートカットキーでの表示関数
		//=======================================================

		/// <summary>
		/// 機能割り当て
		///		「ショートカットキー対応一覧」のショートカットキー対応モジュール
		///		が全て無い場合、この関数が呼出される
		/// </summary>
		/// <param name="screenOpeInfo">ショートカットキー情報</param>
		/// <param name="bRunByKey"     >ショートキー（キーボード実行）で呼出している場合はtrue</param>
		/// <returns>処理結果 （本処理は常にtrue）</returns>
		private bool RunShortCutNone( CShortCutScreenOpeInfo screenOpeInfo, bool bRunByKey )
		{
			// Does nothing and reports success.
			return true;
		}

		/// <summary>
		/// [FUNCTIONの機能]メニュー画面処理
		///		「ショートカットキー対応一覧」のショートカットキー対応モジュール
		///		が「MAIN　C」の場合、この関数が呼出される
		/// </summary>
		/// <param name="screenOpeInfo">ショートカットキー情報</param>
		/// <param name="bRunByKey"     >ショートキー（キーボード実行）で呼出している場合はtrue</param>
		/// <returns>処理結果</returns>
		private bool RunShortCutMainC( CShortCutScreenOpeInfo screenOpeInfo, bool bRunByKey )
		{
			CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]RunShortCutMainC: Name=" + screenOpeInfo.Name + ", bRunByKey=" + bRunByKey.ToString() );

			// 登録したオーダを停止させる
			bool bOrderStopped = StopOrderProc();

			// Captured before the menu opens so that ShortCutClosed can hand focus back to
			// whatever window had it when the shortcut started.
			IntPtr infosForegroundWnd = GetForegroundWindow();

			try
			{
				// If the menu is already open, only its window is raised by title, with no
				// password check. An early return false after a failed check still runs the
				// finally, so stopped orders resume and a key-started run releases the semaphore.
				if ( !m_funcForm.Visible )
				{
					if ( !CheckPasswordLevel( screenOpeInfo.PasswordLevel ) )
					{
						return false;
					}

					// タイトルバーを青くする
					BringToFront2( m_proOpeFrm.Handle );
					BringToFront2( Process.GetCurrentProcess().Id );

					// ShowDialog runs on the operation form's thread through Invoke, so this call
					// blocks until the menu closes; CPrinterListForm's ShowWindowDelegate type is
					// used to wrap it.
					m_proOpeFrm.Invoke( new CPrinterListForm.ShowWindowDelegate( m_funcForm.ShowDialog ) );
				}
				else
				{
					BringToFront2( m_funcForm.Text );
				}
			}
			catch (Exception exp)
			{
				CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]RunShortCutMainC() : " + exp.Message + " : " + exp.GetType().ToString());
				CCommonLog.putLogStackTrace( CCommonLog.opeLog, exp.StackTrace );
				CCommonLog.opeLog.FileOut();
			}
			finally
			{
				// 中止させたオーダを処理させる
				if ( bOrderStopped )
				{
					StartOrderProc();
				}

				ShortCutClosed( infosForegroundWnd, bRunByKey );

				CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]return RunShortCutMainC" );
			}
			// Returns true even when an exception was caught and logged above.
			return true;
		}
		
		//操作画面を有効・無効にする
		private void EnableProOpeFrm( bool bEnable )
		{
			// Invoke is synchronous, so the controls are already enabled or disabled when the
			// caller continues.
			m_proOpeFrm.Invoke( new EnableProOpeFrmDelegate( this.EnableProOpeFrm2 ),new object[] { bEnable } );
		}

		private delegate void EnableProOpeFrmDelegate( bool bEnable );
		private void EnableProOpeFrm2( bool bEnable )
		{
            // Only the form's direct child controls are changed; under WinForms rules, nested
            // controls follow their parent's Enabled state. A control whose setter throws is
            // retried up to five times with 400 ms pauses. One such control can therefore hold the
            // UI thread for about 2 seconds before it is left as it is.
            foreach (Control c in m_proOpeFrm.Controls)
            {
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        c.Enabled = bEnable;
                        break;
                    }
                    catch
                    {
                        CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]EnableProOpeFrm2失敗: " + c.Text);
                        System.Threading.Thread.Sleep(400);
                    }
                }
            }


		}

		/// <summary>
		/// 設定M起動処理
		///		「ショートカットキー対応一覧」のショートカットキー対応モジュール
		///		が「設定Ｍ」の場合、この関数が呼出される
		/// </summary>
		/// <param name="screenOpeInfo">ショートカットキー情報</param>
		/// <param name="bRunByKey"     >ショートキー（キーボード実行）で呼出している場合はtrue</param>
		/// <returns>処理結果</returns>
		private bool RunShortCutSettingM( CShortCutScreenOpeInfo screenOpeInfo, bool bRunByKey )
		{
			CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]RunShortCutSettingM: Name=" + screenOpeInfo.Name + ", bRunByKey=" + bRunByKey.ToString() );

			// 登録したオーダを停止させる
			bool bOrderStopped = StopOrderProc();
			
			//全て無効化
			EnableProOpeFrm(false);

			IntPtr hReturnWnd = IntPtr.Zero;
			// From a key, focus later returns to the window that was in front at this point; from
			// the menu, it returns to the menu form.
			hReturnWnd = ( bRunByKey ) ? GetForegroundWindow() : m_funcForm.Handle;
            
            try
			{
                // CheckPasswordLevel runs on the operation form's thread and its bool comes back
                // through Invoke. A refusal returns false, but the finally still re-enables the
                // form and resumes any stopped orders.
                if ( (bool)m_proOpeFrm.Invoke( new CheckPasswordLevelDelegate( CheckPasswordLevel ),
												new object[] { screenOpeInfo.PasswordLevel } ) == false )
				{
				    return false;
				}

				// App.XMLに設定されたファイルを起動する
				m_foregroundProc = Process.Start( m_strSettingModulePath, screenOpeInfo.Option + " " + m_opeScrnVal.ServiceLevel );

				// The process gets the screen's Option, a space and the current ServiceLevel;
				// Option "-a" with level 2 gives "-a 2". m_foregroundProc is also what
				// proOpeFrm_Activated uses to send focus to this program while it runs.
				if ( m_foregroundProc == null )
				{
					// 起動に失敗した場合の処理
					CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]設定M起動失敗" );
					return false;
				}
				// 調整M起動中を通知
				SendSettingMStartedMsg(true);
				// The started notice goes out only after a successful start. The matching ended
				// notice is sent only when the process is seen to have exited.
				m_foregroundProc.WaitForInputIdle();

				BringToFront2(m_foregroundProc.Id);

				// 設定Mが終了するか
				// システムが停止するまで待つ
				while ( !m_foregroundProc.WaitForExit( 0 ) && !commonGlobal.m_systemStoppedEvent.WaitOne( 0, false ) )
				{
					// Polls every 10 ms instead of blocking on WaitForExit, so the wait also ends
					// when the system-stopped event is set. In that case the process may still be
					// running and no ended notice is sent.
					Thread.Sleep( 10 );
				}

				if( m_foregroundProc.HasExited )
				{
					// 調整M終了を通知
					SendSettingMStartedMsg(false);
				}
            }
			catch (Exception exp)
			{
				CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]RunShortCutSettingM() : " + exp.Message + " : " + exp.GetType().ToString());
				CCommonLog.putLogStackTrace( CCommonLog.opeLog, exp.StackTrace );
				CCommonLog.opeLog.FileOut();
			}
			finally
			{
				// The form is re-enabled even during a system stop. Resuming orders and
				// ShortCutClosed are skipped then, so focus is not moved and, for a key-started
				// run, the semaphore stays taken.
				EnableProOpeFrm( true );
				// システム停止中は後処理を行わない
				if ( !commonGlobal.m_systemStoppedEvent.WaitOne( 0, false ) )
				{
					// 中止させたオーダを処理させる
					if ( bOrderStopped )
					{
						StartOrderProc();
					}

					ShortCutClosed( hReturnWnd, bRunByKey );
				}
				CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]return RunShortCutSettingM" );
			}
			return true;
		}
		/// <summary>
		/// 設定Mの起動終了状態を通知
		/// </summary>
		/// <param name="bStarted">起動中：true 終了：false</param>
		private void SendSettingMStartedMsg( bool bStarted )
		{
			// Queues EVT_USER_SETMODES with true when the settings module starts and false once it
			// has ended. Callers send these in pairs, including NotifyPrinterChanged for its
			// UPDATE run.
			EventMessageBool sendMsg = new EventMessageBool();
			sendMsg.MessageID = EvtMsg.EVT_USER_SETMODES;
			sendMsg.Value = bStarted;

			// キューにメッセージ設定
			m_queueBuffer.EnqueueEvent( sendMsg );
		}


		/// <summary>
		/// メンテアプリ起動処理
		///		「ショートカットキー対応一覧」のショートカットキー対応モジュール
		///		が「QSS」or「IJ」の場合、この関数が呼出される
		/// </summary>
		/// <param name="screenOpeInfo">ショートカットキー情報</param>
		/// <param name="bRunByKey"     >ショートキー（キーボード実行）で呼出している場合はtrue</param>
		/// <returns>処理結果</returns>
		private bool RunShortCutMaintenanceApp( CShortCutScreenOpeInfo screenOpeInfo, bool bRunByKey )
		{
			CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]RunShortCutMaintenanceApp: Name=" + screenOpeInfo.Name + ", bRunByKey=" + bRunByKey.ToString() );

			// These stay false and IntPtr.Zero until the checks pass. An early refusal then makes
			// the finally neither resume orders nor move focus.
			bool bOrderStopped = false;
			IntPtr hReturnWnd = IntPtr.Zero;
			
			try
			{
				// メンテナンス機能(QSS and IJ)の起動時にサーバー状態の判定を行う
				if ( !bRunByKey )
				{
					// From the menu, the key-press checks in IsShortCut were never made, so the
					// EZLab and pending-order refusals are repeated here.
					if ( RunningMode.IsEZLabMode() )
					{
						CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:EZLabモード2" );
						return false;
					}
					// オーダリスト機能、メンテナンス機能はオーダがあったら実行を中止する
					if ( m_opeScrnVal.opeScrnData.orderInProcess.Count > 0 )
					{
						CtrlCommon.DispErrorAttention( 1903, 0 );
						CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]ショートカット不可:登録オーダー有り2" );
						return false;
					}
				}

				// 登録したオーダを停止させる
				bOrderStopped = StopOrderProc();

				//全て無効化
				EnableProOpeFrm(false);

				//ショートカット後に戻る場所の判断
				hReturnWnd = ( bRunByKey ) ? GetForegroundWindow() : m_funcForm.Handle;

                ///ショートカットでメンテ出したときも画面のパスワードを見る
                if ( (bool)m_proOpeFrm.Invoke( new CheckPasswordLevelDelegate( CheckPasswordLevel ),
                    new object[] { screenOpeInfo.PasswordLevel } ) == false )
                {
                    CCommonLog.opeLog.LogToMemory(3, "[ShortCut            ]ショートカット不可:screenOpeInfo.PasswordLevel");
                    return false;
                }

				// Exactly one printer is chosen. No valid printer ends quietly with true, several
				// open the selection dialog, and a single one is used directly.
				OpeScreenPrinter_Item _item;

				// 表示中のプリンタのリストを取得
				List<OpeScreenPrinter_Item> printers = GetValidPrintersList( m_opeScrnVal.opeScrnData.printer );
				if ( printers.Count == 0 )
				{
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]printers.Count == 0" );
					return true;
				}
				// 有効なプリンタが複数存在する : プリンタリスト表示
				else if ( printers.Count > 1 )
				{
					// m_printerForm is set while the dialog is up so that proOpeFrm_Activated can
					// put focus back on it. The using disposes it, and the finally nulls it again
					// after the early return on a non-OK result.
					using ( m_printerForm = new CPrinterListForm( printers ) )
					{
						if ( (DialogResult)m_proOpeFrm.Invoke( 
								new CPrinterListForm.ShowWindowDelegate( m_printerForm.ShowDialog ) )
								!= DialogResult.OK )
						{
							return true;
						}
						_item = m_printerForm.SelectedItem;
					}
					// ダイアログの解放
					m_printerForm = null;
				}
				// 有効なプリンタが１つのみ存在 : プリンタ選択なしで実行
				else
				{
					_item = printers[ 0 ];
				}

				CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]対象プリンタ: " + _item.MachineTypeName + "/" + _item.IPAddress );

				// メンテアプリ起動
				m_foregroundProc = CMaintenanceAppCtrl.Run( m_opeScrnVal, _item, screenOpeInfo.Option );


				// 起動に失敗した場合の処理
				if ( m_foregroundProc == null )
				{
					// 起動に失敗した場合の処理
					CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]メンテアプリ起動失敗" );
					return false;
				}

				// WaitForInputIdle lets the app finish starting its window before BringToFront2
				// activates it by process ID.
				m_foregroundProc.WaitForInputIdle();

				BringToFront2( m_foregroundProc.Id );

				// Has no timeout and, unlike the settings module path, ignores the system-stopped
				// event, so this thread stays here until the maintenance app exits.
				m_foregroundProc.WaitForExit();

				// アプリ終了時にプリンタ情報再取得
                bool bConnectionChanged;
                // Printer data is re-read after the app exits. A failed re-read shows a short
                // error popup on the form's thread and returns false.
                if (!UpdateAllPrinterInfoXml(_item, out bConnectionChanged))
				{
					m_proOpeFrm.Invoke( new EventHandler( this.ShowPrinterError ) );
					return false;
				}

				// Only a real change to the stored printer info runs NotifyPrinterChanged, which
				// starts the settings module in UPDATE mode on the operation form's thread.
				if ( bConnectionChanged )
				{
					// 画面起動中はここで希望用紙サイズ再取得依頼
					if ( !(bool)m_proOpeFrm.Invoke( new NotifyPrinterChangedDelegate( this.NotifyPrinterChanged ) ) )
					{
						return false;
					}
				}


			}
			catch (Exception exp)
			{
				CCommonLog.opeLog.LogToMemory(0, "[ShortCut            ]RunShortCutMaintenanceApp() : " + exp.Message + " : " + exp.GetType().ToString());
				CCommonLog.putLogStackTrace( CCommonLog.opeLog, exp.StackTrace );
				CCommonLog.opeLog.FileOut();
			}
			finally
			{
				// プリンタリスト選択ウィンドウを解放する(DialogResult != OK時にも解放する)
				m_printerForm = null;

				// Runs on every exit from the try, including the early returns and a cancelled
				// printer selection, so the form is re-enabled and ShortCutClosed releases the
				// semaphore for key-started runs.
				EnableProOpeFrm( true );
				// 中止させたオーダを処理させる
				if ( bOrderStopped )
				{
					StartOrderProc();
				}

				ShortCutClosed( hReturnWnd, bRunByKey );
				CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]return RunShortCutMaintenanceApp" );
			}
			return true;
		}

		/// <summary>
		/// プリンタリスト取得時のエラーの表示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ShowPrinterError( object sender, EventArgs e )
		{
			// The EventHandler signature lets Control.Invoke call it; with no arguments, Invoke
			// passes the control and EventArgs.Empty.
			using( CTimerForm messageBox = new CTimerForm( CMessageMan.getMessage( 41643 ), 1500 ) )
			{
				// 1.5秒後にメッセージボックス閉じる
				// キーボード入力待ち解除
				messageBox.ShowDialog();
			}
		}

		/// <summary>
		/// プリンタを更新したことを通知
		/// </summary>
		/// <returns>処理継続: true, 処理中止: false</returns>
		private delegate bool NotifyPrinterChangedDelegate();
		/// <summary>
		/// Runs on the operation form's thread through Invoke. While the UPDATE run lasts, the loop
		/// pumps messages with Application.DoEvents so the screen and the modeless timer form keep
		/// painting. The timer form is closed explicitly after the process exits. False is returned
		/// only when Process.Start yields no process, and the wait itself has no timeout.
		/// </summary>
		private bool NotifyPrinterChanged()
		{
			// 待機が発生するのでTimerFormを起動
			using ( CTimerForm messageBox = new CTimerForm( CMessageMan.getMessage( 3785 ), -1 ) )
			{
				SendSettingMStartedMsg( true );
				messageBox.Show();
				// UPDATEモードで設定Mを起動し、ファイルのアップデート処理 (MainCに必要)
				Process proc = Process.Start( m_strSettingModulePath, "UPDATE" );
				// A failed start sends the ended notice to match the started notice sent just
				// above.
				if ( proc == null )
				{
					SendSettingMStartedMsg( false );
					CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]設定M(UPDATE)起動失敗" );
					return false;
				}
				CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]設定M(UPDATE)起動成功" );

				// 設定M(UPDATE)が終了するまで待つ
				while ( !proc.WaitForExit( 0 ) )
				{
					Application.DoEvents();
					Thread.Sleep( 10 );
				}

				if ( proc.HasExited )
				{
					SendSettingMStartedMsg( false );
				}
				proc.Dispose();
				// TimerForm終了
				messageBox.Close();
			}

			return true;
		}

		/// <summary>
		/// プリンタ情報を再取得し、ALLPRNXMLの変更を確認する
		/// </summary>
		/// <param name="item">対象プリンタ</param>
		/// <param name="bChanged">変更あり: true</param>
		/// <returns>成功: true, 失敗: false</returns>
		private bool UpdateAllPrinterInfoXml(OpeScreenPrinter_Item item, out bool bChanged)
		{
			// bChanged starts false, so every failure path reports no change. The printer is found
			// by comparing item.IPAddress with the first address of each ALLPRNXML entry, and the
			// first match wins. No match, or an entry without an address or machine type name,
			// fails the update.
			bChanged = false;

			// ALLPRNXML.xml読込
			ALLPRNXML allPrnXml = ALLPRNXMLMan.get();

			// 引数をALLPRNXMLから検索 (ICE検出に使用する機種名はALLPRNXMLから追跡する)
			Printers_Info json = null;
			foreach ( Printers_Info v in allPrnXml.m_VPrinters_Info )
			{
				if ( v.m_VIPAddress.Count > 0 &&
					 v.m_VIPAddress[ 0 ] == item.IPAddress )
				{
					json = v;
					break;
				}
			}

			if ( json == null || json.m_VIPAddress.Count < 1 || json.m_VMachineTypeName.Count < 1 )
			{
				CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]AllPrinterInfoXmlにプリンタが見つかりませんでした" );
				return false;
			}

			// IF種別による引数を変更可
			int ifKind = json.m_FIF_Kind;
			// The native call takes the IF kind, address and machine type from the stored entry,
			// not from the screen item.
			string host = json.m_VIPAddress[ 0 ];
			string machineTypeName = json.m_VMachineTypeName[ 0 ];
            string filePath = CRegAcc.getAllPrinterInfoPath();

			// プリンタ引数取得用AP呼出し
			// 正常戻り値:0 異常戻り値:1以上
            int iRet;
            iRet = GetPaperInfo(ifKind, host, machineTypeName, filePath);
            if(iRet !=0)
			{
				CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]GetPaperInfo failed" );
				return false;
			}
			// 読込 --> 変更確認 --> 再設定
			ALLPRNXML newAllPrnXml;

			if ( !XmlAccess.XMLFile2Struct<ALLPRNXML>( filePath, out newAllPrnXml ) )
			{
				CCommonLog.opeLog.LogToMemory( 1, "[ShortCut            ]XMLFile2Struct failed" );
				return false;
			}

			// The new data is stored through ALLPRNXMLMan.set only when its content differs, so a
			// true bChanged always comes with the new data in place.
			if ( IsAllPrinterInfoChanged( allPrnXml, newAllPrnXml ) )
			{
				CCommonLog.opeLog.LogToMemory( 2, "[ShortCut            ]AllPrinterInfo変更あり" );
				bChanged = true;
				ALLPRNXMLMan.set( newAllPrnXml );	// 変更ありの場合のみセット
			}
			else
			{
				CCommonLog.opeLog.LogToMemory( 2, "[ShortCut            ]AllPrinterInfo変更なし" );
			}

			return true;
		}

		/// <summary>
		/// ALLPRNXMLに変更があるか
		/// </summary>
		/// <param name="oldInfo"></param>
		/// <param name="newInfo"></param>
		/// <returns></returns>
		private bool IsAllPrinterInfoChanged( ALLPRNXML oldInfo, ALLPRNXML newInfo )
		{
			// Both structures are serialized to XML text and compared as strings, so a difference
			// in any serialized field counts as a change. A serialization failure on either side
			// also counts as changed, which leads the caller to store the new data and run
			// NotifyPrinterChanged.
			byte[] memOld;
			if ( !XmlAccess.XMLStruct2Mem<ALLPRNXML>( oldInfo, out memOld ) )
			{
				// 比較でエラーが発生する場合は変更ありと判定
				return true;
			}
			string strOld = XmlAccess.XMLMem2String( memOld );

			byte[] memNew;
			if ( !XmlAccess.XMLStruct2Mem<ALLPRNXML>( newInfo, out memNew ) )
			{
				// 比較でエラーが発生する場合は変更ありと判定
				return true;
			}
			string strNew = XmlAccess.XMLMem2String( memNew );

			return ( strOld != strNew );
		}

		/// <summary>
		/// 有効なプリンタリストを取得する
		/// </summary>
		/// <returns>プリンタリスト（0件の可能性あり）</returns>
		private List<OpeScreenPrinter_Item> GetValidPrintersList( List<OpeScreenPrinter_Item> printers )
		{
			// Skips printers that are disabled, have no maintenance app path, or are commercial.
			// Example: three screen printers with one disabled give a two-item list.
			List<OpeScreenPrinter_Item> outputList = new List<OpeScreenPrinter_Item>();

			foreach ( OpeScreenPrinter_Item _item in printers )
			{
				if ( _item.PrnStatus == eOpeScreenPrinterStatus.Disable )
				{
					continue;
				}

				if ( String.IsNullOrEmpty( CMaintenanceAppCtrl.GetAppPath( _item ) ) )
				{
					continue;
				}

				if ( _item.IsCommercialPrinter )
				{
					continue;
				}

				outputList.Add( _item );
			}

			// ダミーのプリンタを追加
			if ( !DisplaySoft.GetBootMode() && outputList.Count < 2 )
			{
				// 1号機
				OpeScreenPrinter_Item dummy1 = new OpeScreenPrinter_Item();
				// Added only when GetBootMode is false and fewer than two printers qualified, and
				// both items are always added. One valid printer becomes three entries, so the
				// selection dialog is shown; zero valid printers become two. Only
				// Custom_MachineTypeName is set on these items.
				dummy1.Custom_MachineTypeName = "QSS-3501PLUS-1";
				outputList.Add( dummy1 );

				// 2号機
				OpeScreenPrinter_Item dummy2 = new OpeScreenPrinter_Item();
				dummy2.Custom_MachineTypeName = "QSS-3501PLUS-2";
				outputList.Add( dummy2 );
			}

			return outputList;
		}


		/// <summary>
		/// ショートカットキー実行後の終了処理を行う
		/// </summary>
		private void ShortCutClosed( IntPtr hReturnWnd, bool bRunByKey )
		{
			// The two parts have separate catch blocks, so a failure while restoring the menu or
			// the focus cannot stop the semaphore from being released.
			try
			{
				// [FUNCTIONの機能]画面を表示しており、アイコンから実行している場合のみ、「FUNCTIONの機能」画面を不透明に戻す。
				if ( !bRunByKey )
				{
					m_proOpeFrm.Invoke( (MethodInvoker)delegate
					{
					// Only for menu-started runs: the menu form's Opacity is set back and the form
					// repainted, on the operation form's thread.
					m_funcForm.Opacity = 100;
					m_funcForm.Refresh();
					} );
				}

				// プロセスクリアし次回起動したとき前回起動プロセスが優先起動してしまわないように
				m_foregroundProc = null;

				// m_foregroundProc is cleared just before this, so proOpeFrm_Activated stops
				// steering focus to the finished program. IntPtr.Zero, as left by an early refusal
				// in RunShortCutMaintenanceApp, skips the focus move.
				if ( hReturnWnd != IntPtr.Zero )
				{
					BringToFront2( hReturnWnd );
				}
			}
			catch { }

			// セマフォ開放
			try
			{
				// Only key-started runs took the semaphore in HookCallback, so only they release
				// it; menu-started runs pass false and leave it alone.
				if ( bRunByKey )
				{
					// 最後にセマフォ開放
					m_semaphore.Release();
					CCommonLog.opeLog.LogToMemory( 3, "[ShortCut            ]m_semaphore.Release()" );
					m_bShortCutRunning = false;
				}
			}
			catch { }
		}

		/// <summary>
		/// proOperationFrmアクティブ化時にフォーカスを戻す
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void proOpeFrm_Activated( object sender, EventArgs e )
		{
			try
			{
				// Subscribed on both the operation form and the menu form. Focus goes to the first
				// target that applies: a settings or maintenance program that is still running and
				// has a main window, then the printer selection dialog, then the visible menu
				// form.
				Trace.WriteLine( "proOpeFrm_Activated" );

				// 設定・メンテ起動中はそちらに持っていく
				if ( m_foregroundProc != null
					&& !m_foregroundProc.HasExited
					&& m_foregroundProc.MainWindowHandle != IntPtr.Zero )
				{
					BringToFront2( m_foregroundProc.MainWindowHandle );
				}
				// プリンタリストが出ていたらそこにフォーカスを移す
				else if ( m_printerForm != null )
				{
					m_printerForm.BringToFront();
					m_printerForm.Activate();
				}
				// 設定・メンテが起動中でない場合、かつFUNCFormが出ていたらそちらにフォーカスを移す
				else if( m_funcForm.Visible )
				{
					m_funcForm.BringToFront();
					m_funcForm.Activate();
				}
			}
			catch { }
		}
		/// <summary>
		/// ウィンドウを前面に出す
		/// </summary>
		/// <param name="hWnd"></param>
		public static void BringToFront2( IntPtr hWnd )
		{
			try
			{
				// Windows lets a process take the foreground only under certain conditions. This
				// thread therefore first attaches to the input of the thread owning the current
				// foreground window. With no foreground window or a zero target, this part is
				// skipped.
				IntPtr fwindow = GetForegroundWindow();
				if ( fwindow != IntPtr.Zero )
				{
					// 前景ウィンドウを作成したスレッドのIDを取得
					uint pid;
					uint btid = GetWindowThreadProcessId( fwindow, out pid );

					// このスレッドのIDを取得
					uint ftid = GetCurrentThreadId();

					// AttachThreadInputでフォーカスを取得する権利を得る
					if ( hWnd != IntPtr.Zero )
					{
						if ( AttachThreadInput( ftid, btid, true ) )
						{
							SetForegroundWindow( hWnd );
							SetActiveWindow( hWnd );
							BringWindowToTop( hWnd );
							AttachThreadInput( ftid, btid, false );
						}
					}
				}

				// This second pass runs whether or not the first pass worked. It activates the
				// target's process through AppActivate by process ID, then repeats the three
				// window calls.
				if ( hWnd != IntPtr.Zero )
				{
					// 設定M・メンテ用 //
					// 上記でフォーカスが上手く行かなかった場合に備えた処理
					// ウィンドウのプロセスIDを取得し、フォーカスを移す処理
					uint pid;
					GetWindowThreadProcessId( hWnd, out pid );
					Interaction.AppActivate( (int)pid );
					SetForegroundWindow( hWnd );
					SetActiveWindow( hWnd );
					BringWindowToTop( hWnd );
				}
			}
			catch { }
		}

		/// <summary>
		/// PID指定でウィンドウをアクティブにする
		/// </summary>
		/// <param name="processID">PID</param>
		public static void BringToFront2( int processID )
		{
			try
			{
				// AppActivate throws when no process with this ID is found. The exception is
				// swallowed, so a missing window simply leaves focus where it was.
				Interaction.AppActivate( processID );
			}
			catch { }
		}

		/// <summary>
		/// ウィンドウタイトル指定でウィンドウをアクティブにする
		/// </summary>
		/// <param name="strWndTitle">String  ウィンドウタイトル</param>
		public static void BringToFront2( string strWndTitle )
		{
			try
			{
				// Title-based activation, used for the menu form when it is already open; a title
				// that is not found is ignored the same way.
				Interaction.AppActivate( strWndTitle );
			}
			catch { }
		}
	}
}
