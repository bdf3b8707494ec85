/*
 * Loads a log configuration from the [log] section of an ini file into a TLogIniInfo,
 * range-checking each value, and can derive a time-stamped name for the file to write. readIniFile
 * fills m_iniInfo; when called with version 2 it calls CreateLogFileName before the configured
 * name is made absolute, so the derived name is built from the name as read. The class also
 * declares shared-memory and security interop, used by getOsVersion to test whether a named file
 * mapping can be created in the global namespace.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using ZENROTIX.WIN32API;
using System.IO;

namespace ZENROTIX.COMMON.LOG
{
    /** CTalmevexLogCommon 関するログクラスの名前空間 */

    public class CTalmevexLogCommonBase
    {
        /// <summary>
        /// Holds the [log] values after readIniFile has read and corrected them.
        /// </summary>
        public class TLogIniInfo
        {
            /* ログ出力モジュール名称 */
            public string logger;

            /* ログ行数maxline */
            public uint maxline;

            /* ログファイル名filename */
            public string filename;

            /* ログfatalon */
            public uint levelfatal;

            /* ログwarnon */
            public uint levelwarn;

            /* ログinfoon */
            public uint levelinfo;

            /* ログdebugon */
            public uint leveldebug;


            /// <summary>
            /// Read as 0 or 1; readIniFile turns any other value into 0.
            /// </summary>
            public uint memorysize;

            /// <summary>
            /// Time-stamped write name set by CreateLogFileName; stays empty until that runs.
            /// </summary>
            public string writeFileName;

            /// <summary>
            /// バックアップファイルの最大数
            /// </summary>
            public uint maxfilenum;

            public TLogIniInfo()
            {
                writeFileName = string.Empty;
            }
        }

        /* ログメッセージのログレベル(FATAL) */
        public const int LOG_FATAL = 0;

        /* ログメッセージのログレベル(WARN ) */
        public const int LOG_WARN = 1;

        /* ログメッセージのログレベル(INFO ) */
        public const int LOG_INFO = 2;

        /* ログメッセージのログレベル(DEBUG) */
        public const int LOG_DEBUG = 3;

        /* ログ行数の最小値 */
        public const int LOG_MAXLINE_LOW = 100;

        /* ログ行数の最大値 */
        public const int LOG_MAXLINE_HIGH = 3000;

        /* グローバルサフィックス文字列 */
        protected const string GLOBAL_SUFFIX = "Global\\";
        /// <summary>
        /// Same text as GLOBAL_SUFFIX; a kernel object name starting with it lives in the global
        /// namespace shared by all sessions.
        /// </summary>
        protected const string g_sGlobal = GLOBAL_SUFFIX;

        /// <summary>
        /// Output setting of a level in the ini file: 0 writes, 1 suppresses (readIniFile forces
        /// any other value to 1).
        /// </summary>
        protected static class OutputMode
        {
            /// <summary>
            /// Only the writing value is named here; the suppressing value 1 appears as a literal
            /// in readIniFile.
            /// </summary>
            public const uint eOutputModeNomalOut = 0;
        }

        /// <summary>
        /// One record of the list file: an ini file and the prefix of its log files.
        /// </summary>
        public class LOGINIFILE_STATE
        {
            public string szIniFileFullPath;
            public string szLogFileFullPath;
            /// <summary>
            /// Both paths start empty, so they are never null before being assigned.
            /// </summary>
            public LOGINIFILE_STATE()
            {
                szIniFileFullPath = string.Empty;
                szLogFileFullPath = string.Empty;
            }
        };

        /* ログのレベルの文字列 */
        protected string[] levelStr = new string[] { "FATAL", "WARN ", "INFO ", "DEBUG" };

        /* 一般ロガーの情報 */
        protected TLogIniInfo m_iniInfo = new TLogIniInfo();

        /* ログファイルのミューテックス */
        protected System.Threading.Mutex m_LogFileMutex;

        /* ログファイルのファイルマッピングオブジェクト */
        protected IntPtr m_LogFileMapping;

        /* ログファイルのファイルマッピングビュー */
        protected IntPtr m_LogFileMappingView;

        //##########################################################################################
        // 　クラス内呼出し可能API
        //##########################################################################################

        // #################################################
        // 　TalmevexIpcSharedMemory.DLLから読み込む処理
        // #################################################
        // 名前：TalmevexIpcSharedMemoryAllCopy
        // 読み込む先：TalmevexIpcSharedMemory.DLL
        [DllImport("TalmevexIpcSharedMemory.DLL")]
        public static extern bool TalmevexIpcSharedMemoryAllCopy(IntPtr pSmAdr, byte[] pData, uint dataLen);

        // 名前：TalmevexIpcSharedMemoryWrite
        // 読み込む先：TalmevexIpcSharedMemory.DLL
        [DllImport("TalmevexIpcSharedMemory.DLL")]
        public static extern bool TalmevexIpcSharedMemoryWrite(IntPtr pSmAdr, uint offsetAdr, byte[] pData, uint dataLen);

        // 名前：TalmevexIpcSharedMemoryOneCopy
        // 読み込む先：TalmevexIpcSharedMemory.DLL
        [DllImport("TalmevexIpcSharedMemory.DLL")]
        public static extern bool TalmevexIpcSharedMemoryOneCopy(IntPtr pSmAdr, uint offserAdr, byte data);


        // 名前：TalmevexIpcSharedMemoryOneRead
        // 読み込む先：TalmevexIpcSharedMemory.DLL
        [DllImport("TalmevexIpcSharedMemory.DLL")]
        public static extern byte TalmevexIpcSharedMemoryOneRead(IntPtr pSmAdr, uint offserAdr);

        // 名前：TalmevexIpcSharedMemoryAllRead
        // 読み込む先：TalmevexIpcSharedMemory.DLL
        [DllImport("TalmevexIpcSharedMemory.DLL")]
        public static extern void TalmevexIpcSharedMemoryAllRead(IntPtr pSmAdr, uint offserAdr, uint len, byte[] resultData);

        /// <summary>
        /// Sequential layout keeps the field order of the Win32 structure it is passed as.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_ATTRIBUTES
        {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;
        }
        /// <summary>
        /// Field order mirrors the Win32 descriptor so advapi32 can fill it through the ref
        /// parameter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_DESCRIPTOR
        {
            public byte revision;
            public byte size;
            public short control;
            public IntPtr owner;
            public IntPtr group;
            public IntPtr sacl;
            public IntPtr dacl;
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool InitializeSecurityDescriptor(
                [MarshalAs(UnmanagedType.Struct)]ref SECURITY_DESCRIPTOR pSecurityDescriptor,
                uint dwRevision);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetSecurityDescriptorDacl(
                [MarshalAs(UnmanagedType.Struct)]ref SECURITY_DESCRIPTOR pSecurityDescriptor,
                int bDaclPresent, IntPtr pDacl, int bDaclDefaulted);

        /// <summary>
        /// Builds security attributes with a null DACL and returns the address of the pinned
        /// attribute structure.
        /// </summary>
        private IntPtr getSecurity()
        {
            SECURITY_ATTRIBUTES lpSecurity = new SECURITY_ATTRIBUTES();
            SECURITY_DESCRIPTOR lpSecurityDesArrtibutes = new SECURITY_DESCRIPTOR();

            GCHandle hSecAttr = GCHandle.Alloc(lpSecurity, GCHandleType.Pinned);
            GCHandle hSecDes = GCHandle.Alloc(lpSecurityDesArrtibutes, GCHandleType.Pinned);
            
            InitializeSecurityDescriptor(ref lpSecurityDesArrtibutes, (uint)1);
            // A present but null DACL is what Windows treats as granting access to everyone.
            SetSecurityDescriptorDacl(ref lpSecurityDesArrtibutes, 1, IntPtr.Zero, 0);

            // The API needs nLength set to the marshalled size of the structure.
            lpSecurity.nLength = Marshal.SizeOf(lpSecurity);

            lpSecurity.lpSecurityDescriptor = hSecDes.AddrOfPinnedObject();
            // Handles created with these attributes can be inherited by child processes.
            lpSecurity.bInheritHandle = 1;

            IntPtr ret = hSecAttr.AddrOfPinnedObject();
            hSecDes.Free();
            hSecAttr.Free();
            
            return ret;

        }

        /// <summary>
        /// Returns true only on an NT platform whose major version is exactly 6 and where a global
        /// mapping can be created; a major version of 10, or the Win32Windows platform, yields
        /// false.
        /// </summary>
        protected Boolean getOsVersion()
        {
            Boolean ret = false;

            OperatingSystem osInfo = Environment.OSVersion;

            switch (osInfo.Platform)
            {
                case PlatformID.Win32NT:
                    // NT系
                    if (6 == osInfo.Version.Major)
                    {
                        Boolean req = true;
                        try
                        {
                            // A fresh GUID in the name keeps the test from opening an object that
                            // already exists.
                            Guid gid = Guid.NewGuid();

                            string mapName = GLOBAL_SUFFIX + gid.ToString();
                            IntPtr mObj = CTalmevexWin32API.CreateFileMapping(
                                    CTalmevexWin32API.InvalidHandleValue,
                                    getSecurity(),
                                    (uint)4,
                                    (uint)0,
                                    (uint)10,
                                    mapName);
                            // A zero handle is taken as failure to create a mapping in the global
                            // namespace.
                            if (IntPtr.Zero == mObj)
                            {
                                req = false;
                            }
                            else
                            {
                                // The mapping is only a probe, so it is closed at once.
                                CTalmevexWin32API.CloseHandle(mObj);
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception during the probe also counts as failure.
                            req = false;
                        }

                        ret = req;
                    }

                    break;
                case PlatformID.Win32Windows:
                    break;
            }

            return ret;
        }

        /**
         * iniファイルから、ログの情報を読み込み
         * @param VerNo : ログバージョン
         */
        protected void readIniFile(string configFile, int VerNo)
        {
            StringBuilder logger  = new StringBuilder(1024);
            StringBuilder filename = new StringBuilder(1024);

            // Each read supplies a default used when the key is absent: logger "controller",
            // filename "default.log", maxline 1000.
            CTalmevexWin32API.GetPrivateProfileString("log", "logger", "controller", logger, (uint)1024, configFile);
            m_iniInfo.logger = logger.ToString();

            m_iniInfo.maxline = CTalmevexWin32API.GetPrivateProfileInt("log", "maxline", 1000, configFile);

            CTalmevexWin32API.GetPrivateProfileString("log", "filename", "default.log", filename, (uint)1024, configFile);
            m_iniInfo.filename = filename.ToString();

            m_iniInfo.levelfatal = CTalmevexWin32API.GetPrivateProfileInt("log", "levelfatal", 1, configFile);
            m_iniInfo.levelwarn = CTalmevexWin32API.GetPrivateProfileInt("log", "levelwarn", 1, configFile);
            m_iniInfo.levelinfo = CTalmevexWin32API.GetPrivateProfileInt("log", "levelinfo", 1, configFile);
            m_iniInfo.leveldebug = CTalmevexWin32API.GetPrivateProfileInt("log", "leveldebug", 1, configFile);
            // Level flags default to 1 (suppress) and memorysize to 0 when the key is missing.
            m_iniInfo.memorysize = CTalmevexWin32API.GetPrivateProfileInt("log", "memorysize", 0, configFile);

            // maxfilenum defaults to 4 and is not range-checked below.
            m_iniInfo.maxfilenum = CTalmevexWin32API.GetPrivateProfileInt("log", "maxfilenum", 4, configFile);

            /* 上限と下限のチェック */
            if (LOG_MAXLINE_LOW > m_iniInfo.maxline)
            {
                // A maxline of 50 becomes 100.
                m_iniInfo.maxline = LOG_MAXLINE_LOW;
            }
            else if (LOG_MAXLINE_HIGH < m_iniInfo.maxline)
            {
                // A maxline of 5000 becomes 3000; values from 100 to 3000 are kept.
                m_iniInfo.maxline = LOG_MAXLINE_HIGH;
            }

            // Any flag other than 0 or 1, such as 2, becomes 1, so the level is suppressed.
            if (0 != m_iniInfo.levelfatal && 1 != m_iniInfo.levelfatal)
            {
                m_iniInfo.levelfatal = 1;
            }

            if (0 != m_iniInfo.levelwarn && 1 != m_iniInfo.levelwarn)
            {
                m_iniInfo.levelwarn = 1;
            }

            if (0 != m_iniInfo.levelinfo && 1 != m_iniInfo.levelinfo)
            {
                m_iniInfo.levelinfo = 1;
            }

            if (0 != m_iniInfo.leveldebug && 1 != m_iniInfo.leveldebug)
            {
                m_iniInfo.leveldebug = 1;
            }

            // Unlike the level flags, an invalid memorysize falls back to 0.
            if (0 != m_iniInfo.memorysize && 1 != m_iniInfo.memorysize)
            {
                m_iniInfo.memorysize = 0;
            }

            if (2 == VerNo)
            {
                // Runs before the full-path conversion, so writeFileName keeps the relative
                // directory given in the ini file.
                CreateLogFileName();

                // C#の場合には、フルパスに変換
                m_iniInfo.filename = Path.GetFullPath(m_iniInfo.filename);
            }

            /* 文字数のチェック */
            if (32 < m_iniInfo.logger.Length)
            {
                // The test counts characters but the cut counts UTF-8 bytes; a 40-character ASCII
                // name keeps its first 32 characters.
                byte[] tmp = Encoding.UTF8.GetBytes(m_iniInfo.logger);
                m_iniInfo.logger = Encoding.UTF8.GetString(tmp, 0, 32);
            }
        }

        /**
         * テンポラリの書込みファイル名を作成
         */
        protected void CreateLogFileName()
        {
            // For a bare name such as default.log the directory is empty, so the result begins
            // with the separator.
            string dir = Path.GetDirectoryName(m_iniInfo.filename);
            string orgFileName = Path.GetFileNameWithoutExtension(m_iniInfo.filename);

            // Replaces the extension: logs\app.txt becomes logs\app_ plus a 14-digit
            // second-resolution timestamp plus .log, so two calls within the same second give the
            // same name.
            m_iniInfo.writeFileName = dir + Path.DirectorySeparatorChar + orgFileName + "_"
                    + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
        }
    }
}
