namespace AMNameSpace
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public class FolderBrowserDialogEx : CommonDialog
    {
        protected static readonly int MAX_PATH = 260;
        protected string m_strDisplayName = string.Empty;
        protected string m_strTitle = string.Empty;
        /// <summary>
        /// 0x40 is BIF_NEWDIALOGSTYLE. It is always added to Flags in RunDialog unless the thread
        /// is MTA.
        /// </summary>
        protected int m_privateOptions = 0x40;
        /// <summary>
        /// 3 is BIF_RETURNONLYFSDIRS plus BIF_DONTGOBELOWDOMAIN.
        /// </summary>
        protected int m_publicOptions = 3;
        protected string m_strDirPath = string.Empty;
        protected string m_strIniPath = string.Empty;
        /// <summary>
        /// The default value 0 is CSIDL_DESKTOP.
        /// </summary>
        protected FolderBrowserDialogEx.eCSIDL m_root;
        private EventHandler f;
        private EventHandler h;

        [Category("Behavior"), Description("初期表示ﾃﾞｨﾚｸﾄﾘ"), Browsable(true), DefaultValue("")]
        public string IniPath
        {
            get
            {
                return this.m_strIniPath;
            }
            set
            {
                this.m_strIniPath = value;
            }
        }

        [Category("Behavior"), Description("ﾃﾞｨﾚｸﾄﾘを選択した時に発生する"), Browsable(true)]
        public event EventHandler OnSelChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.f += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.f -= value;
            }
        }

        [Description("初期化時に発生する"), Browsable(true), Category("Behavior")]
        public event EventHandler OnInitialized
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.h += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.h -= value;
            }
        }

        /// <summary>
        /// Shell callback for the browse dialog. Message 1 is BFFM_INITIALIZED and message 2 is
        /// BFFM_SELCHANGED. Other messages are ignored, and the callback always returns 0.
        /// </summary>
        protected int BrowseCallbackProc(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData)
        {
            switch (uMsg)
            {
                case 1:
                    if (!string.IsNullOrEmpty(this.m_strIniPath))
                    {
                        // Sends BFFM_SETSELECTION with wParam 1, so lParam is taken as a path
                        // string and the dialog opens on IniPath.
                        FolderBrowserDialogEx.Win32API.SendMessage(hwnd, 0x467, 1, this.m_strIniPath);
                    }
                    if (this.h != null)
                    {
                        this.h(this, new InitializedEventArgs(hwnd, lpData));
                    }
                    break;

                case 2:
                    // A zero lParam carries no ID list, so neither button state is changed.
                    if (lParam != IntPtr.Zero)
                    {
                        StringBuilder path = new StringBuilder(MAX_PATH);
                        bool isEnableOK = FolderBrowserDialogEx.Win32API.Shell32.SHGetPathFromIDList(lParam, path) != 0;
                        bool bEnableNewDir = true;
                        // The OnSelChanged handlers are only consulted for items that have a
                        // file-system path. Other items leave OK disabled and the new-folder
                        // button enabled.
                        if (isEnableOK)
                        {
                            this.m_strDirPath = path.ToString();
                            if (this.f != null)
                            {
                                SelChangedEventArgs e = new SelChangedEventArgs(this.m_strDirPath, isEnableOK, bEnableNewDir);
                                this.f(this, e);
                                // Handlers may change both flags on the event args, and the values
                                // read back here decide the button states.
                                isEnableOK = e.IsEnableOK;
                                bEnableNewDir = e.IsEnableNewDir;
                            }
                        }
                        this.EnableNewDirButton(hwnd, bEnableNewDir);
                        // Posts BFFM_ENABLEOK with lParam 1 to enable OK or 0 to disable it.
                        FolderBrowserDialogEx.Win32API.PostMessage(hwnd, 0x465, 0, isEnableOK ? ((uint) 1) : ((uint) 0));
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Enables or disables the first child window of class "Button" in the dialog. If there is
        /// no such child, nothing happens.
        /// </summary>
        protected void EnableNewDirButton(IntPtr hwnd, bool bEnable)
        {
            // Only the first matching button is found, so this relies on that being the new-folder
            // button.
            IntPtr hwndParent = FolderBrowserDialogEx.Win32API.FindWindowEx(hwnd, IntPtr.Zero, "Button", null);
            if (hwndParent != IntPtr.Zero)
            {
                FolderBrowserDialogEx.Win32API.EnableWindow(hwndParent, bEnable ? 1 : 0);
            }
        }

        protected static FolderBrowserDialogEx.Win32API.IMalloc GetSHMalloc()
        {
            FolderBrowserDialogEx.Win32API.IMalloc malloc;
            FolderBrowserDialogEx.Win32API.Shell32.SHGetMalloc(out malloc);
            return malloc;
        }

        /// <summary>
        /// Restores the defaults: desktop root, Flags 3, and empty name, title and path. IniPath,
        /// the private options and the OnInitialized handlers are left unchanged.
        /// </summary>
        public override void Reset()
        {
            this.m_root = FolderBrowserDialogEx.eCSIDL.CSIDL_DESKTOP;
            this.m_strDisplayName = string.Empty;
            this.m_strTitle = string.Empty;
            this.m_publicOptions = 3;
            this.m_strDirPath = string.Empty;
            // Clears every OnSelChanged subscriber.
            this.f = null;
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            IntPtr pidlRoot = IntPtr.Zero;
            FolderBrowserDialogEx.Win32API.Shell32.SHGetSpecialFolderLocation(hwndOwner, (int) this.m_root, out pidlRoot);
            // If the root folder cannot be resolved, there is no ID list to browse from or free,
            // so the dialog is not shown at all.
            if (pidlRoot == IntPtr.Zero)
            {
                return false;
            }
            // The public flags are combined with the private ones, which always add 0x40
            // (BIF_NEWDIALOGSTYLE). For example, the default Flags of 3 give 0x43.
            int ulFlags = this.m_publicOptions | this.m_privateOptions;
            // The new dialog style needs an STA thread. When OLE reports MTA, bit 0x40 is cleared:
            // -65 is ~0x40, so 0x43 becomes 0x03 and the classic dialog is shown instead.
            if (((ulFlags & 0x40) != 0) && (ApartmentState.MTA == Application.OleRequired()))
            {
                ulFlags &= -65;
            }
            IntPtr zero = IntPtr.Zero;
            try
            {
                FolderBrowserDialogEx.Win32API.Shell32.BROWSEINFO bi = new FolderBrowserDialogEx.Win32API.Shell32.BROWSEINFO();
                // The buffer holds MAX_PATH characters, sized by the platform character width to
                // match the Auto marshalling of SHBrowseForFolder.
                IntPtr pszDisplayName = Marshal.AllocHGlobal(MAX_PATH * Marshal.SystemDefaultCharSize);
                bi.hwndOwner = hwndOwner;
                bi.pidlRoot = pidlRoot;
                bi.pszDisplayName = pszDisplayName;
                bi.lpszTitle = this.m_strTitle;
                bi.ulFlags = ulFlags;
                // The callback runs on this instance, so IniPath and the event handlers are read
                // while the dialog is open.
                bi.lpfn = new FolderBrowserDialogEx.Win32API.Shell32.BFFCALLBACK(this.BrowseCallbackProc);
                zero = FolderBrowserDialogEx.Win32API.Shell32.SHBrowseForFolder(ref bi);
                // The display name buffer is read and released before the result is checked, so
                // DisplayName is also updated when the user cancels.
                this.m_strDisplayName = Marshal.PtrToStringAuto(pszDisplayName);
                Marshal.FreeHGlobal(pszDisplayName);
                // A zero result means the user cancelled or closed the dialog, and Path keeps its
                // previous value.
                if (zero == IntPtr.Zero)
                {
                    return false;
                }
                StringBuilder path = new StringBuilder(MAX_PATH);
                // Selections that are not file-system folders have no path, so they count as a
                // failed run.
                if (FolderBrowserDialogEx.Win32API.Shell32.SHGetPathFromIDList(zero, path) == 0)
                {
                    return false;
                }
                this.m_strDirPath = path.ToString();
            }
            catch
            {
                return false;
            }
            finally
            {
                // Both the root ID list and the returned ID list belong to the shell allocator, so
                // they are freed with IMalloc rather than Marshal. The root is freed on every path
                // past the early return above.
                FolderBrowserDialogEx.Win32API.IMalloc sHMalloc = GetSHMalloc();
                sHMalloc.Free(pidlRoot);
                if (zero != IntPtr.Zero)
                {
                    sHMalloc.Free(zero);
                }
            }
            return true;
        }

        [Category("Behavior"), Description("ﾙｰﾄになるｶﾃｺﾞﾘを指定"), Browsable(true), DefaultValue("CSIDL_DESKTOP")]
        public FolderBrowserDialogEx.eCSIDL Root
        {
            get
            {
                return this.m_root;
            }
            set
            {
                // Setting the root demands permission for all windows, so callers without it get a
                // security exception.
                new UIPermission(UIPermissionWindow.AllWindows).Demand();
                this.m_root = value;
            }
        }

        [Browsable(false)]
        public string DisplayName
        {
            get
            {
                return this.m_strDisplayName;
            }
        }

        [Category("Appearance"), Description("ﾀｲﾄﾙ"), Browsable(true)]
        public string Title
        {
            get
            {
                return this.m_strTitle;
            }
            set
            {
                this.m_strTitle = value;
            }
        }

        /// <summary>
        /// A bit mask of eBIF values passed to the shell. It is combined with the private options
        /// when the dialog runs.
        /// </summary>
        [Description("ﾀﾞｲｱﾛｸﾞ表示時のｵﾌﾟｼｮﾝ"), Category("Behavior"), DefaultValue("BIF_RETURNONLYFSDIRS"), Browsable(true), Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
        public int Flags
        {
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
        /// The folder path of the last selection or confirmed result. It stays unchanged on cancel.
        /// </summary>
        [Browsable(false)]
        public string Path
        {
            get
            {
                return this.m_strDirPath;
            }
        }

        /// <summary>
        /// Lets OnSelChanged handlers inspect the highlighted folder and decide whether OK and
        /// new-folder are enabled.
        /// </summary>
        public class SelChangedEventArgs : EventArgs
        {
            protected string m_strDir = string.Empty;
            protected bool m_bEnableOK = true;
            protected bool m_bEnableNewDir = true;

            public SelChangedEventArgs(string strDir, bool bEnableOK, bool bEnableNewDir)
            {
                this.m_strDir = strDir;
                this.m_bEnableOK = bEnableOK;
                this.m_bEnableNewDir = bEnableNewDir;
            }

            public string Dir
            {
                [Browsable(false)]
                get
                {
                    return this.m_strDir;
                }
            }

            public bool IsEnableOK
            {
                get
                {
                    return this.m_bEnableOK;
                }
                set
                {
                    this.m_bEnableOK = value;
                }
            }

            public bool IsEnableNewDir
            {
                get
                {
                    return this.m_bEnableNewDir;
                }
                set
                {
                    this.m_bEnableNewDir = value;
                }
            }
        }

        /// <summary>
        /// Carries the dialog window handle and the callback data pointer given at initialization.
        /// </summary>
        public class InitializedEventArgs : EventArgs
        {
            protected IntPtr m_hwnd;
            protected IntPtr m_lpData;

            public InitializedEventArgs(IntPtr hwnd, IntPtr lpData)
            {
                this.m_hwnd = hwnd;
                this.m_lpData = lpData;
            }

            public IntPtr HWnd
            {
                [SecurityCritical, SecurityTreatAsSafe, SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
                get
                {
                    return this.m_hwnd;
                }
            }

            public IntPtr Data
            {
                [SecurityTreatAsSafe, SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode), SecurityCritical]
                get
                {
                    return this.m_lpData;
                }
            }
        }

        public class Win32API
        {
            [return: MarshalAs(UnmanagedType.SysUInt)]
            [DllImport("User32.DLL", EntryPoint="GetActiveWindow")]
            public static extern IntPtr GetActiveWindow();
            [DllImport("User32.dll", CharSet=CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, string lParam);
            [DllImport("User32.dll", CharSet=CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);
            [DllImport("User32.dll", CharSet=CharSet.Auto)]
            public static extern IntPtr PostMessage(IntPtr hWnd, uint msg, uint wParam, string lParam);
            [DllImport("User32.dll", CharSet=CharSet.Auto)]
            public static extern IntPtr PostMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);
            [DllImport("User32.dll", EntryPoint="FindWindowEx")]
            public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
            [DllImport("User32.dll", EntryPoint="EnableWindow")]
            public static extern int EnableWindow(IntPtr hWnd, int bEnable);

            public class Shell32
            {
                private const int WM_USER = 0x400;

                [return: MarshalAs(UnmanagedType.U4)]
                [DllImport("Shell32.DLL", EntryPoint="SHGetMalloc")]
                public static extern int SHGetMalloc(out FolderBrowserDialogEx.Win32API.IMalloc ppMalloc);
                [return: MarshalAs(UnmanagedType.U4)]
                [DllImport("Shell32.DLL", EntryPoint="SHGetSpecialFolderLocation")]
                public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);
                [DllImport("Shell32.DLL", EntryPoint="SHGetPathFromIDList")]
                public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);
                [DllImport("Shell32.DLL", EntryPoint="SHBrowseForFolder", CharSet=CharSet.Auto)]
                public static extern IntPtr SHBrowseForFolder(ref FolderBrowserDialogEx.Win32API.Shell32.BROWSEINFO bi);

                public delegate int BFFCALLBACK(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);

                public enum eBFFM
                {
                    BFFM_INITIALIZED = 1,
                    BFFM_SELCHANGED = 2,
                    BFFM_VALIDATEFAILED = 4,
                    BFFM_IUNKNOWN = 5,
                    BFFM_ENABLEOK = 0x465,
                    BFFM_SETSELECTION = 0x467,
                    BFFM_SETSTATUSTEXT = 0x468,
                    BFFM_SETOKTEXT = 0x469,
                    BFFM_SETEXPANDED = 0x46a
                }

                /// <summary>
                /// The field order and packing must match the native BROWSEINFO, because the shell
                /// reads this struct directly.
                /// </summary>
                [StructLayout(LayoutKind.Sequential, Pack=8)]
                public struct BROWSEINFO
                {
                    public IntPtr hwndOwner;
                    public IntPtr pidlRoot;
                    public IntPtr pszDisplayName;
                    [MarshalAs(UnmanagedType.LPTStr)]
                    public string lpszTitle;
                    public int ulFlags;
                    [MarshalAs(UnmanagedType.FunctionPtr)]
                    public FolderBrowserDialogEx.Win32API.Shell32.BFFCALLBACK lpfn;
                    public IntPtr lParam;
                    public int iImage;
                }

                [Flags]
                public enum eBIF
                {
                    BIF_RETURNONLYFSDIRS = 1,
                    BIF_DONTGOBELOWDOMAIN = 2,
                    BIF_STATUSTEXT = 4,
                    BIF_RETURNFSANCESTORS = 8,
                    BIF_EDITBOX = 0x10,
                    BIF_VALIDATE = 0x20,
                    BIF_NEWDIALOGSTYLE = 0x40,
                    BIF_USENEWUI = 80,
                    BIF_BROWSEINCLUDEURLS = 0x80,
                    BIF_UAHINT = 0x100,
                    BIF_NONEWFOLDERBUTTON = 0x200,
                    BIF_NOTRANSLATETARGETS = 0x400,
                    BIF_BROWSEFORCOMPUTER = 0x1000,
                    BIF_BROWSEFORPRINTER = 0x2000,
                    BIF_BROWSEINCLUDEFILES = 0x4000,
                    BIF_SHAREABLE = 0x8000
                }
            }

            /// <summary>
            /// The shell task allocator, used to free the ID lists returned by the shell.
            /// </summary>
            [Guid("00000002-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            public interface IMalloc
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                IntPtr Alloc([In] int cb);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                IntPtr Realloc([In] IntPtr pv, [In] int cb);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                void Free([In] IntPtr pv);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetSize([In] IntPtr pv);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int DidAlloc(IntPtr pv);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                void HeapMinimize();
            }
        }

        public enum eCSIDL
        {
            /// <summary>
            /// Flag values such as 0x8000 and 0x4000 are combined with a folder ID and are not
            /// folders on their own.
            /// </summary>
            CSIDL_FLAG_CREATE = 0x8000,
            CSIDL_ADMINTOOLS = 0x30,
            CSIDL_ALTSTARTUP = 0x1d,
            CSIDL_APPDATA = 0x1a,
            CSIDL_BITBUCKET = 10,
            CSIDL_CDBURN_AREA = 0x3b,
            CSIDL_COMMON_ADMINTOOLS = 0x2f,
            CSIDL_COMMON_ALTSTARTUP = 30,
            CSIDL_COMMON_APPDATA = 0x23,
            CSIDL_COMMON_DESKTOPDIRECTORY = 0x19,
            CSIDL_COMMON_DOCUMENTS = 0x2e,
            CSIDL_COMMON_FAVORITES = 0x1f,
            CSIDL_COMMON_MUSIC = 0x35,
            CSIDL_COMMON_PICTURES = 0x36,
            CSIDL_COMMON_PROGRAMS = 0x17,
            CSIDL_COMMON_STARTMENU = 0x16,
            CSIDL_COMMON_STARTUP = 0x18,
            CSIDL_COMMON_TEMPLATES = 0x2d,
            CSIDL_COMMON_VIDEO = 0x37,
            CSIDL_COMPUTERSNEARME = 0x3d,
            CSIDL_CONNECTIONS = 0x31,
            CSIDL_CONTROLS = 3,
            CSIDL_COOKIES = 0x21,
            CSIDL_DESKTOP = 0,
            CSIDL_DESKTOPDIRECTORY = 0x10,
            CSIDL_DRIVES = 0x11,
            CSIDL_FAVORITES = 6,
            CSIDL_FLAG_DONT_VERIFY = 0x4000,
            CSIDL_FONTS = 20,
            CSIDL_HISTORY = 0x22,
            CSIDL_INTERNET = 1,
            CSIDL_INTERNET_CACHE = 0x20,
            CSIDL_LOCAL_APPDATA = 0x1c,
            CSIDL_MYDOCUMENTS = 12,
            CSIDL_MYMUSIC = 13,
            CSIDL_MYPICTURES = 0x27,
            CSIDL_MYVIDEO = 14,
            CSIDL_NETHOOD = 0x13,
            CSIDL_NETWORK = 0x12,
            CSIDL_PERSONAL = 5,
            CSIDL_PHOTOALBUMS = 0x45,
            CSIDL_PLAYLISTS = 0x3f,
            CSIDL_PRINTERS = 4,
            CSIDL_PRINTHOOD = 0x1b,
            CSIDL_PROFILE = 40,
            CSIDL_PROGRAM_FILES = 0x26,
            CSIDL_PROGRAM_FILES_COMMON = 0x2b,
            CSIDL_PROGRAMS = 2,
            CSIDL_RECENT = 8,
            CSIDL_RESOURCES = 0x38,
            CSIDL_SAMPLE_MUSIC = 0x40,
            CSIDL_SAMPLE_PLAYLISTS = 0x41,
            CSIDL_SAMPLE_PICTURES = 0x42,
            CSIDL_SAMPLE_VIDEOS = 0x43,
            CSIDL_SENDTO = 9,
            CSIDL_STARTMENU = 11,
            CSIDL_STARTUP = 7,
            CSIDL_SYSTEM = 0x25,
            CSIDL_TEMPLATES = 0x15,
            CSIDL_WINDOWS = 0x24
        }
    }
}
