using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using ZENROTIX.TOOL.ezcDBM.Plugin.Dialog;

namespace AMNameSpace
{
    //OK(フォルダを選択する押下後に發生するイベントの引数クラス。

    public class FolderBrowserDialogEx : System.Windows.Forms.CommonDialog
    {
        /// <summary>
        /// Arguments for OnSelChanged. Dir is fixed. IsEnableOK and IsEnableNewDir start with the
        /// values the dialog computed and are read back after all handlers return.
        /// </summary>
        public class SelChangedEventArgs : EventArgs
        {
            public string Dir
            {
                get
                {
                    return m_strDir;
                }
            }
            /// <summary>
            /// This starts true, because the event is raised only when Dir is a file-system path.
            /// Setting it false disables OK for that selection.
            /// </summary>
            public bool IsEnableOK
            {
                get
                {
                    return m_bEnableOK;
                }
                set
                {
                    m_bEnableOK = value;
                }
            }
            /// <summary>
            /// Setting this false disables the first "Button" child of the dialog window (see
            /// EnableNewDirButton). The button is enabled again on the next selection unless a
            /// handler clears it again.
            /// </summary>
            public bool IsEnableNewDir
            {
                get
                {
                    return m_bEnableNewDir;
                }
                set
                {
                    m_bEnableNewDir = value;
                }
            }

            /// <summary>
            /// パス
            /// </summary>
            protected string m_strDir        = string.Empty;
            /// <summary>
            /// OK使用可否
            /// </summary>
            protected bool m_bEnableOK = true;
            /// <summary>
            /// 新しいフォルダ
            /// </summary>
            protected bool m_bEnableNewDir = true;
            


            public SelChangedEventArgs(string strDir, bool bEnableOK, bool bEnableNewDir)
            {
                m_strDir        = strDir;
                m_bEnableOK     = bEnableOK;
                m_bEnableNewDir = bEnableNewDir;
            }

        }

        #region プロパティ
        /// <summary>
        /// ルートフォルダ
        /// </summary>
        public eCSIDL Root
        {
            // Until Reset runs, m_root holds 0, which is CSIDL_DESKTOP.
            get
            {
                return this.m_root;
            }

            // Demands UIPermission for all windows before storing. Without that permission it
            // throws SecurityException and Root stays unchanged.
            set
            {
                new System.Security.Permissions.UIPermission(
                       System.Security.Permissions.UIPermissionWindow.AllWindows).Demand();
                this.m_root = value;
            }
        }

        /// <summary>
        /// 指定されたフォルダ
        /// </summary>
        public string DisplayName
        {
            // Filled in RunDialog from the shell's display-name buffer after SHBrowseForFolder
            // returns, even when the user cancels. It holds the item's display name, not a full
            // path.
            get
            {
                return this.m_strDisplayName;
            }
        }

        /// <summary>
        ///  樹形ビューの上部に表示するテキストをが取得または设定
        /// </summary>
        public string Title
        {
            get
            {
                return this.m_strTitle;
            }

            // Read at each RunDialog call, so a change takes effect on the next ShowDialog.
            set
            {
                this.m_strTitle = value;
            }
        }

        /// <summary>
        ///  オプションを取得または设定
        /// </summary>
        public int Flags
        {
            // Holds the public bits only. RunDialog ORs in BIF_NEWDIALOGSTYLE from
            // m_privateOptions, so clearing that bit here has no effect. The default is
            // BIF_RETURNONLYFSDIRS | BIF_DONTGOBELOWDOMAIN = 0x3.
            get
            {
                return this.m_publicOptions;
            }

            set
            {
                this.m_publicOptions = value;
            }
        }

        /// <summary>
        /// 移动先フォルダのパス
        /// </summary>
        public string Path
        {
            // Written by the selection callback on every file-system selection and again when OK
            // is pressed. After a cancel it can still hold the last folder highlighted, so read it
            // only when ShowDialog returned OK.
            get
            {
                return this.m_strDirPath;
            }
        }

        /// <summary>
        /// 初期表示フォルダのパス
        /// </summary>
        public string IniPath
        {
            // Sent as the initial selection on BFFM_INITIALIZED; null or empty keeps the shell's
            // default. Reset does not clear it.
            get
            {
                return m_strIniPath;
            }

            set
            {
                m_strIniPath = value;
            }
        }
        #endregion

        /// <summary>
        /// ルートフォルダ定数保持
        /// </summary>
        protected eCSIDL m_root;

        /// <summary>
        /// フォルダ名１
        /// </summary>
        protected string m_strDisplayName = string.Empty;

        /// <summary>
        /// タイトル
        /// </summary>
        protected string m_strTitle       = string.Empty;

        /// <summary>
        /// オプション２
        /// </summary>
        protected int    m_privateOptions     = (int)Win32API.Shell32.eBIF.BIF_NEWDIALOGSTYLE;

        /// <summary>
        /// オプション１
        /// </summary>
        protected int    m_publicOptions      = (int)(Win32API.Shell32.eBIF.BIF_RETURNONLYFSDIRS
                                                      |Win32API.Shell32.eBIF.BIF_DONTGOBELOWDOMAIN);
        
        /// <summary>
        /// 移动到フォルダのパス
        /// </summary>
        protected string m_strDirPath     = string.Empty;
        
        
        /// <summary>
        /// 初期表示フォルダのパス
        /// </summary>
        protected string m_strIniPath     = string.Empty;

        /// <summary>
        /// 初めてフォルダ情報を保持している变数のサイズを取得する。
        /// 260バイトまでの保存とする。
        /// </summary>
        protected static readonly int MAX_PATH = 260;

        /// <summary>
        /// 選択変更イベント
        /// </summary>
        public event EventHandler OnSelChanged;

        /// <summary>
        /// コールバック関数
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="uMsg"></param>
        /// <param name="lParam"></param>
        /// <param name="lpData"></param>
        /// <returns></returns>
        protected int BrowseCallbackProc(IntPtr hwnd,
            uint uMsg,
            IntPtr lParam,
            IntPtr lpData)
        {


            // Called by the shell on the dialog's thread while SHBrowseForFolder runs. Messages
            // other than these two are ignored, and every path returns 0.
            switch (uMsg)
            {
                // Sent once when the dialog window exists, before any selection change. wParam 1
                // tells BFFM_SETSELECTION that lParam is a path string, not a PIDL.
                case (uint)Win32API.Shell32.eBFFM.BFFM_INITIALIZED:

                    //パスを指定する。
                    if (!(string.IsNullOrEmpty(this.m_strIniPath)))
                    {
                        //フォルダを指定する。
                        Win32API.SendMessage((IntPtr)hwnd,
                                             (uint)Win32API.Shell32.eBFFM.BFFM_SETSELECTION,
                                             1,
                                             m_strIniPath);
                    }
                    break;

                // lParam is the PIDL of the newly selected item. The shell owns it, so it is only
                // read here and never freed.
                case (uint)Win32API.Shell32.eBFFM.BFFM_SELCHANGED:
                    // A zero PIDL leaves both buttons as they were.
                    if (lParam != IntPtr.Zero)
                    {

                        // SHGetPathFromIDList writes up to MAX_PATH characters, so the buffer
                        // needs a capacity of at least 260.
                        StringBuilder buff = new StringBuilder(MAX_PATH);
                        // SHGetPathFromIDList returns 0 for items with no file-system path, such
                        // as Control Panel. Those items get OK disabled, and no event is raised.
                        bool bEnableOK    = (Win32API.Shell32.SHGetPathFromIDList(lParam, buff) == 0)
                                                 ? false
                                                 : true;
                        // New-folder stays enabled by default, even for items without a
                        // file-system path; only a handler can turn it off.
                        bool bEnableNewDir = true;

                        if (bEnableOK)
                        {
                            // パスを代入する。
                            this.m_strDirPath = buff.ToString();

                            // With no subscribers the defaults stand: OK follows the path lookup
                            // and new-folder stays enabled. The null check is needed because
                            // invoking an empty event throws NullReferenceException.
                            if (OnSelChanged != null)
                            {
                                //イベントインスタンス
                                SelChangedEventArgs selChanged
                                    = new SelChangedEventArgs(m_strDirPath, bEnableOK, bEnableNewDir);

                                // イベントを呼び出す
                                OnSelChanged(this, selChanged);

                                // フォームから戻される情报を反映させる
                                bEnableOK     = selChanged.IsEnableOK;
                                // All handlers share one args object, so each handler sees the
                                // previous one's changes and the last value written decides.
                                // Handlers must not throw, because the exception would leave
                                // through the native callback.
                                bEnableNewDir = selChanged.IsEnableNewDir;
                            }
                        }


                        // Applied on every selection change, so a folder on a writable drive
                        // enables again a button that a CD-ROM selection disabled. OK is set
                        // afterwards by a posted BFFM_ENABLEOK, which the dialog handles only
                        // after this callback returns.
                        EnableNewDirButton(hwnd, bEnableNewDir);


                        // WindowsAPIにファイルが指定されているかを设定する
                        Win32API.PostMessage((IntPtr)hwnd,
                                             (uint)Win32API.Shell32.eBFFM.BFFM_ENABLEOK,
                                             0,
                                             (uint)((bEnableOK) ? 1:0));
                     }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// FindWindowEx with a zero hwndChildAfter returns the first direct child of class
        /// "Button"; it does not search grandchildren. If there is none, nothing changes.
        /// </summary>
        protected void EnableNewDirButton(IntPtr hwnd, bool bEnable)
        {
            //指定した子ウィンドウがあるならを取得する
            IntPtr hwndCtl = Win32API.FindWindowEx(hwnd,
                                                    System.IntPtr.Zero,
                                                    "Button",
                                                    null);

            if (hwndCtl != System.IntPtr.Zero)
            {
                //指定したウィンドウとその子ウィンドウを使用不可にする
                Win32API.EnableWindow(hwndCtl, (bEnable)? 1:0 );
            }
        }

        /// <summary>
        /// 初めてインターフェイスを取得する。
        /// </summary>
        /// <returns></returns>
        protected static Win32API.IMalloc GetSHMalloc()
        {
            // The HRESULT is ignored. The returned IMalloc is the shell allocator, and the PIDLs
            // from SHGetSpecialFolderLocation and SHBrowseForFolder are released through it.
            Win32API.IMalloc pSHMalloc;
            Win32API.Shell32.SHGetMalloc(out pSHMalloc);

            return pSHMalloc;

        }

        /// <summary>
        /// プロパティを初期化する。
        /// </summary>
        public override void Reset()
        {
            // Restores Root, DisplayName, Title, Flags and Path to their defaults. IniPath and
            // m_privateOptions keep their values.
            m_root           = eCSIDL.CSIDL_DESKTOP;
            m_strDisplayName = string.Empty;
            m_strTitle       = string.Empty;
            m_publicOptions  = (int)(Win32API.Shell32.eBIF.BIF_RETURNONLYFSDIRS
                                     | Win32API.Shell32.eBIF.BIF_DONTGOBELOWDOMAIN);
            m_strDirPath     = string.Empty;
            
            // Assigning null removes every subscriber at once, so call Reset before subscribing,
            // not after.
            this.OnSelChanged = null;
        }

        /// <summary>
        /// ダイアログを表示する。
        /// </summary>
        /// <param name="hwndOwner"></param>
        /// <returns></returns>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            // Order: resolve the root PIDL, build the flags, show the dialog, read the result,
            // then free both PIDLs in finally. It returns true only when a file-system path was
            // chosen; CommonDialog.ShowDialog maps true to DialogResult.OK and false to Cancel.
            IntPtr pidlRoot = System.IntPtr.Zero;            

            //ルートフォルダのITEMIDLISTを取得する
            Win32API.Shell32.SHGetSpecialFolderLocation(hwndOwner, 
                                                        (int)m_root, 
                                                        out pidlRoot);
            // The HRESULT is ignored, and a zero PIDL is the failure sign. Returning here, before
            // the try, means the finally never calls Free on a zero root.
            if (pidlRoot == System.IntPtr.Zero)
            {
                return false;
            }



            // With the defaults, 0x01 | 0x02 from Flags plus 0x40 from m_privateOptions gives
            // 0x43.
            int intDetailFlg =    this.m_publicOptions 
                                | this.m_privateOptions;

            // MTAスレッドでは新しいダイアログスタイルを使用できないため、フラグを外す
            if ((intDetailFlg 
                 & (int)Win32API.Shell32.eBIF.BIF_NEWDIALOGSTYLE) != 0)
            {
                // Application.OleRequired initializes OLE on this thread if needed and returns its
                // apartment. On an MTA thread 0x43 becomes 0x03, and the old-style dialog is
                // shown.
                if (System.Threading.ApartmentState.MTA ==
                    Application.OleRequired())
                {
                     intDetailFlg = intDetailFlg 
                                    & ~(int)Win32API.Shell32.eBIF.BIF_NEWDIALOGSTYLE; 
                }
            }


            //戻り値保存变数
            IntPtr pidlRet = IntPtr.Zero;

            // Stays zero unless SHBrowseForFolder returns a PIDL; the finally frees it only when
            // it is non-zero.
            IntPtr resdlg       = IntPtr.Zero;

            try
            {
                // Every return inside this try still runs the finally, so the root PIDL is freed
                // on success, on cancel and on failure.
                Win32API.Shell32.BROWSEINFO browseInfo = new Win32API.Shell32.BROWSEINFO();
                //表示文字列で使用するためのメモリ確保する
                IntPtr pszDisplayName = Marshal.AllocHGlobal(MAX_PATH);

                // 設定値
                browseInfo.hwndOwner      = hwndOwner;
                // The root limits the tree, so items above it cannot be selected. CSIDL_DESKTOP
                // (0) shows the whole namespace.
                browseInfo.pidlRoot       = pidlRoot;
                // The shell fills this buffer with the selected item's display name, which is read
                // back into DisplayName after the call.
                browseInfo.pszDisplayName = pszDisplayName;
                browseInfo.lpszTitle      = m_strTitle;
                // The flags computed above, including the MTA adjustment.
                browseInfo.ulFlags        = intDetailFlg;
                // The delegate must stay referenced until SHBrowseForFolder returns, and
                // browseInfo holds it for the whole call. It calls BrowseCallbackProc on this
                // instance, so the callback updates this dialog's Path and raises its
                // OnSelChanged.
                browseInfo.lpfn           = new Win32API.Shell32.BFFCALLBACK(this.BrowseCallbackProc);
                // lpData in the callback is therefore zero, and the callback does not read it.
                browseInfo.lParam         = IntPtr.Zero;

                // フォルダを选択するダイアログを开く
                resdlg = Win32API.Shell32.SHBrowseForFolder(ref browseInfo);

                // 表示文字列を取得する
                this.m_strDisplayName = Marshal.PtrToStringAuto(pszDisplayName);

                // 表示文字列用のメモリを解放する
                Marshal.FreeHGlobal(pszDisplayName);

                // ダイアログでキャンセルボタンを押された句ュ障、戻り值がnullになる
                if (resdlg == System.IntPtr.Zero)
                {
                    // The display name was read and its buffer freed before this check, so
                    // cancelling does not keep the allocation. Path may still hold the last folder
                    // seen by the selection callback.
                    return false;
                }


                // 文字列格纳クラス
                StringBuilder strbSelDir = new StringBuilder(MAX_PATH);

                //ItemIDListの情报から文字列を取得する
                int intMsg = Win32API.Shell32.SHGetPathFromIDList(resdlg,
                                                   strbSelDir);
                // 0 means the chosen PIDL has no file-system path, which is reported as false, the
                // same as a cancel.
                if (intMsg == 0)
                {
                    return false;
                }

                // 選択されたパスを保持する
                this.m_strDirPath = strbSelDir.ToString();
            }
            catch
            {
                // Any exception makes ShowDialog report Cancel, and the finally still runs.
                return false;
            }

            finally
            {
                // pidlRoot is non-zero here, because the zero case returned before the try. Both
                // PIDLs come from the shell and go back through its IMalloc.
                Win32API.IMalloc malloc = GetSHMalloc();
                // ITEMIDLISTメモリを解放する
                malloc.Free(pidlRoot);
                // フォルダメモリを解放する
                if (resdlg != System.IntPtr.Zero)
                {
                    malloc.Free(resdlg);
                }

            }

            //正常終了する
            return true;
        }

        /// <summary>
        /// WindowsAPIを使用するための集まり
        /// </summary>
        public class Win32API
        {
            /// <summary>
            /// コモンダイアログのハンドルを取得する。
            /// </summary>
            /// <returns></returns>
            [DllImport("User32.DLL")]
            public static extern IntPtr GetActiveWindow();


            /// <summary>
            /// ココモダイア＾ログを使う
            /// </summary>
            [ComImportAttribute(), GuidAttribute("00000002-0000-0000-C000-000000000046")]
            [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
            public interface IMalloc
            {
                /// <summary>
                /// The members follow the COM IMalloc vtable order after IUnknown. Reordering or
                /// removing one shifts the slots, so calls reach the wrong method. PreserveSig
                /// passes return values through unchanged.
                /// </summary>
                [MethodImplAttribute(MethodImplOptions.PreserveSig)]
                IntPtr Alloc([InAttribute()] int cb);

                [MethodImplAttribute(MethodImplOptions.PreserveSig)]
                IntPtr Realloc([InAttribute()] IntPtr pv, [InAttribute()] int cb);

                [MethodImplAttribute(MethodImplOptions.PreserveSig)]
                void Free([InAttribute()] IntPtr pv);

                [MethodImplAttribute(MethodImplOptions.PreserveSig)]
                int GetSize([InAttribute()] IntPtr pv);

                [MethodImplAttribute(MethodImplOptions.PreserveSig)]
                int DidAlloc(IntPtr pv);

                [MethodImplAttribute(MethodImplOptions.PreserveSig)]
                void HeapMinimize();
            }

            /// <summary>
            /// P/Invoke and message definitions for SHBrowseForFolder. The eBIF and eBFFM values
            /// are passed straight to the shell, so they must keep their numeric values.
            /// </summary>
            public class Shell32
            {

                //ウィンドウメッセージの定义
                private const int WM_USER = 0x400;

                /// <summary>
                /// コールバックメソッドの定义
                /// </summary>
                /// <param name="hwnd"></param>
                /// <param name="uMsg"></param>
                /// <param name="lParam"></param>
                /// <param name="lpData"></param>
                /// <returns></returns>
                public delegate int BFFCALLBACK(
                                    IntPtr hwnd,
                                    uint uMsg,
                                    IntPtr lParam,
                                    IntPtr lpData);

                /// <summary>
                /// BrowseForFolderメソッドで使用するパラメータ
                /// </summary>
                [StructLayout(LayoutKind.Sequential, Pack = 8)]
                public struct BROWSEINFO
                {
                    /// <summary>
                    /// 親ウィンドウのウィンドウハンドル
                    /// </summary>
                    public IntPtr         hwndOwner;

                    /// <summary>
                    /// ルートフォルダのITEMIDLISTを指すポインタ
                    /// </summary>
                    public IntPtr         pidlRoot;      

                    /// <summary>
                    /// 選択されたフォルダの表示名へのポインタ
                    /// </summary>
                    public IntPtr         pszDisplayName;

                    /// <summary>
                    /// 樹形ビューの上部に表示するテキスト
                    /// </summary>
                    [MarshalAs(UnmanagedType.LPTStr)] 
                    public string         lpszTitle;

                    /// <summary>
                    /// フォルダ情報
                    /// </summary>
                    public int            ulFlags;

                    /// <summary>
                    /// 独自のコールバック関数へのアドレス
                    /// </summary>
                    [MarshalAs(UnmanagedType.FunctionPtr)]
                    public BFFCALLBACK    lpfn;

                    /// <summary>
                    /// コールバック関数に通知するパラメータ
                    /// </summary>
                    public IntPtr         lParam;
                    
                    /// <summary>
                    /// 選択されたフォルダと関連づけるイメージの拡張イメージリストないの簡易インデックス
                    /// </summary>
                    public int            iImage;
                }

                /// <summary>
                /// ブラウズ情报
                /// </summary>
                [Flags]
                public enum eBIF : int
                {
                    ///<summary>
                    /// フォルダ選択専用
                    ///</summary>
                    BIF_RETURNONLYFSDIRS    = 0x00000001,

                    ///<summary>
                    /// ドメインレベルより下のネットワークフォルダを表示しない
                    ///</summary>
                    BIF_DONTGOBELOWDOMAIN   = 0x00000002, 
                    
                    ///<summary>
                    /// 状态テキスト表示
                    ///</summary>
                    BIF_STATUSTEXT          = 0x00000004, 

                    ///<summary>
                    /// ファイルシステムの祖先以外は选択できない
                    ///</summary>
                    BIF_RETURNFSANCESTORS   = 0x00000008, 

                    ///<summary>
                    /// パスを入力する入力ボックス表示する
                    ///</summary>
                    BIF_EDITBOX             = 0x00000010, 

                    ///<summary>
                    /// 入力名が不正时に、エラーメッセージをダイアログさせる
                    ///</summary>
                    BIF_VALIDATE            = 0x00000020, 

                    ///<summary>
                    /// 拡张性を有したダイアログを利用する。
                    ///</summary>
                    BIF_NEWDIALOGSTYLE      = 0x00000040, 

                    ///<summary>
                    /// 入力ボックスを表示した拡张性を有するダイアログを利用する。
                    ///</summary>
                    BIF_USENEWUI            = BIF_NEWDIALOGSTYLE | BIF_EDITBOX,

                    ///<summary>
                    /// URLを表示できる
                    ///</summary>
                    BIF_BROWSEINCLUDEURLS   = 0x00000080,

                    ///<summary>
                    /// バナー表示する。
                    ///</summary>
                    BIF_UAHINT              = 0x00000100, 
                    
                    ///<summary>
                    /// []（新規作成）ボタンを表示しない。
                    ///</summary>
                    BIF_NONEWFOLDERBUTTON   = 0x00000200, 

                    ///<summary>
                    /// ショートカットを対象を経由したPIDLでは返さない。
                    ///</summary>    
                    BIF_NOTRANSLATETARGETS  = 0x00000400,

                    ///<summary>
                    /// コンピュータのみを選択できる
                    ///</summary>
                    BIF_BROWSEFORCOMPUTER   = 0x00001000,

                    ///<summary>
                    /// プリンタのフォルダのみを選択できる
                    ///</summary>
                    BIF_BROWSEFORPRINTER    = 0x00002000,

                    ///<summary>
                    /// フォルダ以外にファイルを選択できる
                    ///</summary>
                    BIF_BROWSEINCLUDEFILES  = 0x00004000,

                    ///<summary>
                    /// 共有ファイルに対応していないフォルダの接続を、遮断して表示する
                    ///</summary>
                    BIF_SHAREABLE           = 0x00008000,

                }

                /// <summary>
                /// フォルダ閲览がWindowsメッセージ
                /// </summary>
                public enum eBFFM : int
                {
                    /// <summary>
                    /// 初期化しているときに表示されます。
                    /// フォルダの选択をセットします。
                    /// パス情报を引数に加える。
                    /// strlparam = lpDataのポインタ
                    /// </summary>
                    BFFM_INITIALIZED        = 1,

                    /// <summary>
                    /// []フォルダが选択された时に発生します。
                    /// パス情报を引数に加える。
                    /// lparam = ITEMIDLISTのポインタ
                    /// </summary>
                    BFFM_SELCHANGED         = 2,

                    /// <summary>
                    /// []入力欄に入力された名称が不正时に表示する。
                    /// パス情报を引数に加える。
                    /// strlparam = 文字列のポインタ
                    /// </summary>
                    BFFM_VALIDATEFAILED     = 4,
                    
                    /// <summary>
                    /// 不明メッセージ
                    /// </summary>
                    BFFM_IUNKNOWN           = 5, // provides IUnknown to client. lParam: IUnknown*

                    /// <summary>
                    /// 確定ボタンのメッセージ
                    /// 确定ボタンを使用不可にする
                    /// パス情报を引数に加える。
                    /// lparam = TRUE(使用可能)/ FALSE(使用不可)
                    /// </summary>
                    BFFM_ENABLEOK           = WM_USER + 101, // enable OK button
                    
                    /// <summary>
                    /// フォルダを选択する
                    /// パス情报を引数に加える。
                    /// strlparam= TRUE(选択状态で選択し直す)FALSE or ITEMIDLISTへのポインタ
                    /// </summary>
                    BFFM_SETSELECTION       = WM_USER + 103, // select the specified folder

                    /// <summary>
                    /// WM_USER is 0x400, so this is 0x468; BFFM_ENABLEOK above is 0x465 and
                    /// BFFM_SETSELECTION is 0x467.
                    /// </summary>
                    BFFM_SETSTATUSTEXT      = WM_USER + 104, // set the status text to the specified text
                    
                    BFFM_SETOKTEXT          = WM_USER + 105, // Unicode only
                    
                    BFFM_SETEXPANDED        = WM_USER + 106, // Unicode only
                }

                /// <summary>
                /// SHGetMallocを使用するための集まり
                /// </summary>
                /// <param name="ppMalloc"></param>
                /// <returns></returns>
                [DllImport("Shell32.DLL")]
                public static extern int SHGetMalloc(out IMalloc ppMalloc);

                /// <summary>
                /// SHGetSpecialFolderLocationを使用するための集まり
                /// </summary>
                /// <param name="hwndOwner"></param>
                /// <param name="nFolder"></param>
                /// <param name="ppidl"></param>
                /// <returns></returns>
                [DllImport("Shell32.DLL")]
                public static extern int SHGetSpecialFolderLocation(
                                            IntPtr hwndOwner,
                                            int nFolder, 
                                            out IntPtr ppidl);
                
                /// <summary>
                /// SHGetPathFromIDListを使用するための集まり
                /// </summary>
                /// <param name="pidl"></param>
                /// <param name="Path"></param>
                /// <returns></returns>
                [DllImport("Shell32.DLL")]
                public static extern int SHGetPathFromIDList(
                                                    IntPtr pidl,
                                                    StringBuilder Path);
                
                /// <summary>
                /// SHBrowseForFolderを使用するための集まり
                /// </summary>
                /// <param name="bi"></param>
                /// <returns></returns>
                [DllImport("Shell32.DLL", CharSet = CharSet.Auto)]
                public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO bi);
            }

            /// <summary>
            /// フォルダへメッセージを送る。
            /// </summary>
            /// <param name="hwnd">フォルダのハンドル</param>
            /// <param name="msg">メッセージ</param>
            /// <param name="wParam">引数</param>
            /// <param name="lParam">パス</param>
            /// <returns>パス</returns>
            [DllImport("User32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(
                                        IntPtr hWnd,
                                        uint msg,
                                        uint wParam,
                                        string lParam
            );
            /// <summary>
            /// フォルダへメッセージを送る。
            /// </summary>
            /// <param name="hwnd">フォルダのハンドル</param>
            /// <param name="msg">メッセージ</param>
            /// <param name="wParam">引数</param>
            /// <param name="lParam">パス</param>
            /// <returns>パス</returns>
            [DllImport("User32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(
                                        IntPtr hWnd,
                                        uint msg,
                                        uint wParam,
                                        uint lParam
            );

            /// <summary>
            /// エクスプローラの「移动先フォルダを选択」メッセージ処理後の最终状态
            /// </summary>
            /// <param name="hwnd">ウィンドウハンドル</param>
            /// <param name="msg">メッセージ</param>
            /// <param name="wParam">引数</param>
            /// <param name="lParam">パスの数</param>
            /// <returns></returns>
            [DllImport("User32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr PostMessage(
                                        IntPtr hWnd,
                                        uint msg,
                                        uint wParam,
                                        string lParam
            );
            /// <summary>
            /// エクスプローラの「移动先フォルダを选択」メッセージ処理後の最终状态
            /// </summary>
            /// <param name="hwnd">ウィンドウハンドル</param>
            /// <param name="msg">メッセージ</param>
            /// <param name="wParam">引数</param>
            /// <param name="lParam">パスの数</param>
            /// <returns></returns>
            [DllImport("User32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr PostMessage(
                                        IntPtr hWnd,
                                        uint msg,
                                        uint wParam,
                                        uint lParam
            );

            /// <summary>
            /// 指定したウィンドウの子オブジェクトを返す
            /// </summary>
            /// <param name="hwndParent">親ウィンドウのウィンドウハンドル</param>
            /// <param name="hwndChildAfter">検索対象となる子オブジェクトの次から検索を開始するウィンドウの、子オブジェイクトのウィンドウハンドル</param>
            /// <param name="lpszClass">オブジェクトのクラス名</param>
            /// <param name="lpszWindow">オブジェクトの名前</param>
            /// <returns>指定したオブジェクトのウィンドウハンドル</returns>
            [DllImport("User32.dll")]
            public static extern IntPtr FindWindowEx(
                                        IntPtr hwndParent,
                                        IntPtr hwndChildAfter,
                                        string lpszClass,
                                        string lpszWindow);

            /// <summary>
            /// 指定したウィンドウとその子ウィンドウを使用不可にする。
            /// FindWindowとSendMessageでオブジェクトの位置と名前を取得できない。
            /// </summary>
            /// <param name="hWnd">選択したオブジェクトのウィンドウハンドル</param>
            /// <param name="bEnable">TRUE(使用可能)/ FALSE(使用不可)</param>
            /// <returns></returns>
            [DllImport("User32.dll")]
            public static extern int EnableWindow(
                                        IntPtr hWnd,
                                        int bEnable);

        }

        /// <summary>
        /// 树状表示（フォルダブラウザ）に表示に关连した列挙型
        /// </summary>
        public enum eCSIDL : int
        {
            /// <summary>
            /// Use in combination with other CSIDL constants that specify a folder that does not exist
            /// to create it. For more information, see SHGetFolderPath. 
            /// </summary>
            CSIDL_FLAG_CREATE                       = 0x8000, 

            /// <summary>
            /// The file system directory that is used to store administrative tools for an individual user.
            /// The Microsoft Management Console (MMC) will save customized consoles to this directory, and 
            /// it will roam with the user. Value is 48. Minimum operating systems Windows 2000, Windows XP  
            /// </summary>
            CSIDL_ADMINTOOLS                        = 0x0030, 

            /// <summary>
            /// The file system directory that corresponds to the user's nonlocalized Startup program group.
            /// Value is 29. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_ALTSTARTUP                        = 0x001d, 

            /// <summary>
            /// The file system directory that serves as a common repository for application-specific data.
            /// A typical path is C:\Documents and Settings\username\Application Data. This CSIDL is 
            /// supported by the redistributable Shfolder.dll for systems that do not have the Microsoft[?] 
            /// Internet Explorer 4.0 integrated Shell installed.
            /// Value is 26. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_APPDATA                           = 0x001a, 

            /// <summary>
            /// The virtual folder containing the objects in the user's Recycle Bin.
            /// Value is 10. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_BITBUCKET                         = 0x000a, 

            /// <summary>
            /// The file system directory acting as a staging area for files waiting to be written to CD.
            /// A typical path is C:\Documents and Settings\username\Local Settings\Application 
            /// Data\Microsoft\CD Burning. Value is 59. Minimum operating systems Windows XP 
            /// </summary>
            CSIDL_CDBURN_AREA                       = 0x003b, 

            /// <summary>
            /// The file system directory containing administrative tools for all users of the computer.
            /// Value is 47. Minimum operating systems Windows 2000, Windows XP 
            /// </summary>
            CSIDL_COMMON_ADMINTOOLS                 = 0x002f, 

            /// <summary>
            /// The file system directory that corresponds to the nonlocalized Startup program group for all users.
            /// Valid only for Microsoft Windows NT[?] systems. Value is 30. Minimum operating systems Windows 95,
            /// Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_ALTSTARTUP                 = 0x001e, 

            /// <summary>
            /// The file system directory containing application data for all users. 
            /// A typical path is C:\Documents And Settings\All Users\Application Data. Value is 35. Minimum
            /// operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_APPDATA                    = 0x0023, 

            /// <summary>
            /// The file system directory that contains files and folders that appear on the desktop for all users.
            /// Valid only for Windows NT systems. A typical path is C:\Documents and Settings\All Users\Desktop.
            /// Value is 25. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_DESKTOPDIRECTORY           = 0x0019, 

            /// <summary>
            /// The file system directory containing documents that are common to all users.
            /// A typical paths is C:\Documents and Settings\All Users\Documents. Valid for Windows NT systems
            /// and Microsoft Windows 95 and Windows 98 systems with Shfolder.dll installed. Value is 46. Minimum
            /// operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_DOCUMENTS                  = 0x002e, 

            /// <summary>
            /// The file system directory that serves as a common repository for all users' favorite items.
            /// Valid only for Windows NT systems. A typical path is C:\Documents and Settings\All Users\Favorites.
            /// Value is 31. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_FAVORITES                  = 0x001f, 

            /// <summary>
            /// The file system directory that serves as a repository for music files common to all users.
            /// A typical path is C:\Documents and Settings\All Users\Documents\My Music. Value is 53. Minimum
            /// operating systems Windows XP 
            /// </summary>
            CSIDL_COMMON_MUSIC                      = 0x0035, 

            /// <summary>
            /// The file system directory that serves as a repository for image files common to all users.
            /// A typical path is C:\Documents and Settings\All Users\Documents\My Pictures. Value is 54. 
            /// Minimum operating systems Windows XP 
            /// </summary>
            CSIDL_COMMON_PICTURES                   = 0x0036, 

            /// <summary>
            /// The file system directory that contains the directories for the common program groups that appear on the Start
            /// menu for all users. A typical path is C:\Documents and Settings\All Users\Start Menu\Programs.
            /// Value is 23. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_PROGRAMS                   = 0x0017, 

            /// <summary>
            /// The file system directory that contains the programs and folders that appear on the Start menu for all users. 
            /// A typical path is C:\Documents and Settings\All Users\Start Menu. Valid only for Windows NT systems. 
            /// Value is 22. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_STARTMENU                  = 0x0016, 

            /// <summary>
            /// The file system directory that contains the programs that appear in the Startup folder for all users.
            /// A typical path is C:\Documents and Settings\All Users\Start Menu\Programs\Startup. Valid only for
            /// Windows NT systems. Value is 24. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_STARTUP                    = 0x0018, 

            /// <summary>
            /// The file system directory that contains the templates that are available to all users. A typical path is
            /// C:\Documents and Settings\All Users\Templates. Valid only for Windows NT systems. Value is 45. 
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COMMON_TEMPLATES                  = 0x002d, 

            /// <summary>
            /// The file system directory that serves as a repository for video files common to all users.
            /// A typical path is C:\Documents and Settings\All Users\Documents\My Videos.
            /// Value is 55. Minimum operating systems Windows XP 
            /// </summary>
            CSIDL_COMMON_VIDEO                      = 0x0037, 
            
            /// <summary>
            /// The virtual folder containing icons for computers in the current user's neighborhood. Use this folder only
            /// if your Active Directory domain contains one or more published printers. The WAB calls the WNetEnumResource
            /// function to determine whether there are published printers in the domain. Value is 61. 
            /// Note  This value should be used with ILCombine. 
            /// Minimum operating systems Windows 2000, Windows XP 
            /// </summary>
            CSIDL_COMPUTERSNEARME                   = 0x003d, 

            /// <summary>
            /// A virtual folder that represents the Network Connections folder, which contains all network connections. 
            /// For more information, see the following Remarks section. Value is 49. Minimum operating systems Windows XP 
            /// </summary>
            CSIDL_CONNECTIONS                       = 0x0031, 

            /// <summary>
            /// The virtual folder representing Control Panel, which contains programs and folders that allow the user
            /// to modify device and program settings. Value is 3 Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_CONTROLS                          = 0x0003, 

            /// <summary>
            /// The file system directory that serves as a common repository for Internet cookies.
            /// A typical path is C:\Documents and Settings\username\Cookies. 
            /// Value is 33. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_COOKIES                           = 0x0021, 

            /// <summary>
            /// The virtual folder representing the Windows desktop, the root of the namespace.
            /// Value is 0. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_DESKTOP                           = 0x0000, 

            /// <summary>
            /// The virtual folder representing the Desktop folder, which is the desktop itself.
            /// Value is 16. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_DESKTOPDIRECTORY                  = 0x0010, 

            /// <summary>
            /// The virtual folder representing My Computer, containing everything on the local computer: storage devices,
            /// printers, and Control Panel. The folder may also contain mapped network drives. Value is 17.
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_DRIVES                            = 0x0011, 

            /// <summary>
            /// The file system directory that serves as a common repository for the user's favorite items.
            /// A typical path is C:\Documents and Settings\username\Favorites  
            /// Value is 6. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_FAVORITES                         = 0x0006, 

            /// <summary>
            /// Combine with another CSIDL constant to ensure the retrieval of the correct directory if the folder is being
            /// relocated and the existing directory needs to be moved to the new location.
            /// For more information, see the remarks in SHGetFolderPath. 
            /// </summary>
            CSIDL_FLAG_DONT_VERIFY                  = 0x4000, 

                                                        /// <summary>
            /// A virtual folder containing fonts. For more information, see Fonts. 
            /// Value is 20. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_FONTS                             = 0x0014, 

            /// <summary>
            /// The file system directory that serves as a common repository for Internet history items.
            /// Value is 34. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_HISTORY                           = 0x0022, 

            /// <summary>
            /// A virtual folder for Internet Explorer (icon on Windows desktop). Value is 1. 
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_INTERNET                          = 0x0001, 

            /// <summary>
            /// The file system directory that serves as a common repository for temporary Internet files.
            /// A typical path is C:\Documents And Settings\username\Local Settings\Temporary Internet Files. 
            /// Value is 32. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_INTERNET_CACHE                    = 0x0020, 

            /// <summary>
            /// The file system directory that serves as a data repository for local (nonroaming) applications. 
            /// A typical path is C:\Documents and Settings\username\Local Settings\Application Data. 
            /// Value is 28. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_LOCAL_APPDATA                     = 0x001c, 

            /// <summary>
            /// The virtual folder representing the My Documents desktop item. This value is equivalent to CSIDL_PERSONAL.
            /// Value is 12. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_MYDOCUMENTS                       = 0x000c, 

            /// <summary>
            /// The file system directory that serves as a common repository for music files. A typical path is 
            /// C:\Documents and Settings\User\My Documents\My Music. Value is 13. 
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_MYMUSIC                           = 0x000d, 

            /// <summary>
            /// The file system directory that serves as a common repository for image files. A typical path is
            /// C:\Documents and Settings\username\My Documents\My Pictures. 
            /// Value is 39. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_MYPICTURES                        = 0x0027, 

            /// <summary>
            /// The file system directory that serves as a common repository for video files. A typical path is
            /// C:\Documents and Settings\username\My Documents\My Videos. 
            /// Value is 14. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_MYVIDEO                           = 0x000e, 

            /// <summary>
            /// The file system directory containing objects that appear in the network neighborhood. A typical path
            /// is C:\Documents and Settings\username\NetHood. Value is 19. 
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_NETHOOD                           = 0x0013, 

            /// <summary>
            /// A virtual folder representing Network Neighborhood, the root of the network namespace hierarchy.
            /// Value is 18. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_NETWORK                           = 0x0012, 

            /// <summary>
            /// The file system directory used to physically store a user's common repository of documents. A typical path is
            /// C:\Documents and Settings\username\My Documents. This should be distinguished from the directory specified by
            /// CSIDL_COMMON_DOCUMENTS. Value is 5. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PERSONAL                          = 0x0005, 

            /// <summary>
            /// The file system directory that serves as a repository for photographs. A typical path is C:\Documents
            /// and Settings\username\My Documents\My Pictures\Photo Albums.
            /// Value is 69.
            /// Minimum operating systems Windows Vista 
            /// </summary>
            CSIDL_PHOTOALBUMS                       = 0x0045, 

            /// <summary>
            /// The file system directory that serves as a repository for music playlists. A typical path is
            /// C:\Documents and Settings\username\My Documents\My Music\Playlists. 
            /// Value is 63. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PLAYLISTS                         = 0x003f, 

            /// <summary>
            /// The virtual folder representing the Printers folder, which contains installed printers.
            /// Value is 4. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PRINTERS                          = 0x0004, 

            /// <summary>
            /// The file system directory that contains the link objects that may exist in the Printers virtual folder.
            /// A typical path is C:\Documents and Settings\username\PrintHood. 
            /// Value is 27. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PRINTHOOD                         = 0x001b, 

            /// <summary>
            /// The user's profile folder. A typical path is C:\Documents and Settings\username. 
            /// Applications should not create files or folders at this level. Value is 40. 
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PROFILE                           = 0x0028, 

            /// <summary>
            /// The Program Files folder. A typical path is C:\Program Files. 
            /// Value is 38. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PROGRAM_FILES                     = 0x0026, 
            
            /// <summary>
            /// A folder for components that are shared across applications. A typical path is
            /// C:\Program Files\Common. Valid only for 32-bit Windows systems.
            /// Value is 43.
            /// Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PROGRAM_FILES_COMMON              = 0x002b, 

            /// <summary>
            /// The file system directory that contains the user's program groups (which are themselves file
            /// system directories). A typical path is C:\Documents and Settings\username\Start
            /// Menu\Programs. Value is 2. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_PROGRAMS                          = 0x0002, 

            /// <summary>
            /// The file system directory that contains shortcuts to the user's most recently used documents.
            /// A typical path is C:\Documents and Settings\username\My Recent Documents. 
            /// To create a shortcut in this folder, use SHAddToRecentDocs. In addition to creating the shortcut, this
            /// function updates the Shell's list of recent documents and adds the shortcut to the
            /// My Recent Documents submenu of the Start menu. 
            /// Value is 8. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_RECENT                            = 0x0008, 
            
            /// <summary>
            /// The file system directory that contains resource data.
            /// Value is 56. Minimum operating systems Windows Vista 
            /// </summary>
            CSIDL_RESOURCES                         = 0x0038, 

            /// <summary>
            /// The file system directory that contains sample music. 
            /// Value is 64. Minimum operating systems Windows Vista 
            /// </summary>
            CSIDL_SAMPLE_MUSIC                      = 0x0040, 

            /// <summary>
            /// The file system directory that contains sample playlists. 
            /// Value is 65. Minimum operating systems Windows Vista 
            /// </summary>
            CSIDL_SAMPLE_PLAYLISTS                  = 0x0041, 

            /// <summary>
            /// The file system directory that contains sample pictures. 
            /// Value is 66. Minimum operating systems Windows Vista 
            /// </summary>
            CSIDL_SAMPLE_PICTURES                   = 0x0042, 

            /// <summary>
            /// The file system directory that contains sample videos. 
            /// Value is 67. Minimum operating systems Windows Vista 
            /// </summary>
            CSIDL_SAMPLE_VIDEOS                     = 0x0043, 

            /// <summary>
            /// The file system directory that contains Send To menu items. A typical path is
            /// C:\Documents and Settings\username\SendTo. 
            /// Value is 9. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_SENDTO                            = 0x0009, 
            
            /// <summary>
            /// The file system directory that contains Start menu items. A typical path is
            /// C:\Documents and Settings\username\Start Menu. 
            /// Value is 11. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_STARTMENU                         = 0x000b, 

            /// <summary>
            /// The file system directory that corresponds to the user's Startup program group.
            /// The system starts these programs whenever the associated user logs on. A typical path is
            /// C:\Documents and Settings\username\Start Menu\Programs\Startup. 
            /// Value is 7. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_STARTUP                           = 0x0007, 

            /// <summary>
            /// The Windows System folder. A typical path is C:\Windows\System32. 
            /// Value is 37. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_SYSTEM                            = 0x0025, 

            /// <summary>
            /// The file system directory that serves as a common repository for document templates.
            /// A typical path is C:\Documents and Settings\username\Templates. 
            /// Value is 21. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_TEMPLATES                         = 0x0015, 

            /// <summary>
            /// The Windows directory or SYSROOT. This corresponds to the %windir% or %SYSTEMROOT% environment
            /// variables. A typical path is C:\Windows. 
            /// Value is 36. Minimum operating systems Windows 95, Windows NT 4.0 
            /// </summary>
            CSIDL_WINDOWS                           = 0x0024, 
        }

    }
}
