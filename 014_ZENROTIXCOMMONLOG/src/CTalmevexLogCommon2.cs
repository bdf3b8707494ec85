/*
 * Keeps each configured log in named shared memory, so every process whose ini file has the same
 * base name appends to one in-memory text buffer, and copies that buffer to a log file on demand
 * or when it fills. The constructor holds a named mutex while it opens or creates a small count
 * block, finds a per-log block whose stored ini name matches or creates a new numbered one, writes
 * that block's header, preloads the newest log file, raises the stored count and records the ini
 * and log paths in a list file. LogToMemory formats one line with the caller's file and line and
 * appends it under the per-log mutex. When the area is full, writeLogString flushes it through
 * WriteFile and rotates to a new file. FileOut rewrites the current file from memory, and EndLog
 * closes the handles, so it comes after all other calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

using ZENROTIX.WIN32API;

#pragma warning disable 1591

namespace ZENROTIX.COMMON.LOG
{
    /// <summary>
    /// Each instance is tied to one per-log block through the inherited m_LogFileMapping,
    /// m_LogFileMappingView and m_LogFileMutex. setLog or GetLogMemoryHandle sets these, and every
    /// later header or data access goes through that view.
    /// </summary>
    public class CTalmevexLogCommon2 : CTalmevexLogCommonBase
    {
        /// <summary>
        /// sharedMemory Name font(Global\)
        /// </summary>
        const string LOG2_NAME_LOGCOUNT = "TalmevexLogCount";			// ログ数ファイル名
        const string LOG2_NAME_LOGCOUNT_MUT = "Mutex_TalmevexLogCount";	// ログ数ファイルミューテックス名

        /// <summary>
        /// The slot number is appended to the mapping and mutex names as four digits, optionally
        /// after g_sGlobal; slot 3 gives TalmevexLogFile_0003 and Mutex_TalmevexLogFile_0003.
        /// </summary>
        const string LOG2_NAME_LOGFILE = "TalmevexLogFile_";			// 個別ファイル名
        const string LOG2_NAME_LOGFILE_MUT = "Mutex_TalmevexLogFile_";	// 個別ファイルのミューテックス名

        /// <summary>
        /// MemorySize
        /// </summary>
        const int LOG2_SIZE_LOGCOUNT = 4;             // 総数記録部のデータ長
        /// <summary>
        /// If the stored count is above this, the constructor throws before choosing a slot, and
        /// LogToMemory and FileOut then return without writing; four-digit slot names also end at
        /// 9999.
        /// </summary>
        const int LOG2_LOGCOUNT_MAX = 9999;           // 総数記録部の値の最大値

        /// <summary>
        /// Header integers are written and read with BitConverter, so they use the machine's byte
        /// order.
        /// </summary>
        const int LOG2_SIZE_LOGLENGTH = 4;             // データ収納部サイズ記録部のデータ長
        const int LOG2_SIZE_WRITEPOINT = 4;            // 書き込みポイント記録部のデータ長
        /// <summary>
        /// Both path fields are fixed 260-byte slots that hold Encoding.Default bytes padded with
        /// zeros.
        /// </summary>
        const int LOG2_SIZE_INIFPATH = MAX_PATH;        // iniファイルパス
        const int LOG2_SIZE_FILEPATH = MAX_PATH;        // ファイルパス

        /// <summary>
        /// Each per-log block is created as the 528-byte header plus one of these capacities.
        /// </summary>
        const int LOG2_SIZE_LOGFILE_MIN = 256000;      // ログファイル制限下限
        const int LOG2_SIZE_LOGFILE_MAX = 512000;      // ログファイル制限上限


        /// <summary>
        /// MemoryPoint
        /// </summary>
        const int LOG2_POINT_LOGLENGTH = 0;                                         // データ収納部サイズ記録部のポインタ
        const int LOG2_POINT_WRITEPOINT = 4;                                         // 書き込みポイント記録部のポインタ
        const int LOG2_POINT_INIFPATH = 8;                    // iniファイルパスのポインタ
        const int LOG2_POINT_FILEPATH = LOG2_POINT_INIFPATH + LOG2_SIZE_INIFPATH;                    // ファイルパス記録部のポインタ
        /// <summary>
        /// Offsets run capacity at 0, write point at 4, ini path at 8 to 267 and log path at 268 to
        /// 527, so log text starts at 8 + 260 + 260 = 528. A block with the 256000-byte area is
        /// therefore created with 256528 bytes.
        /// </summary>
        const int LOG2_POINT_LOGMEMORY = LOG2_POINT_FILEPATH + LOG2_SIZE_FILEPATH;        // データ収納部領域のポインタ

        /// <summary>
        /// MAX_PATH also sets the record layout of the ini list file, where each entry takes 2 ×
        /// 260 = 520 bytes.
        /// </summary>
        const int MAX_PATH = 260;

        /// <summary>
        /// 総数を記録する共有メモリー
        /// </summary>
        private int m_dLogCount;

        /// <summary>
        /// 個別5Mを記録する共有メモリの総数
        /// </summary>
        private int m_dRecodeMemorySize;

        /// <summary>
        /// ロギングカウント用メモリ
        /// </summary>
        IntPtr m_hLogCountMapping = IntPtr.Zero;

        /// <summary>
        /// ロギングカウント用メモリーハンドル
        /// </summary>
        IntPtr m_hLogCountMappingView = IntPtr.Zero;

        /// <summary>
        /// 空きロギングメモリー番号
        /// </summary>
        int m_dEmptyMemoryNum = -1;

        /// <summary>
        /// メモリロギング用の日時を文字列のフォーマット(小数点付き)を指定します。
        /// </summary>
        /// <remarks>
        /// "MM/dd HH:mm:ss.fff" のなかに入る文字は自由に変更できます。
        /// 但し、画面の表示上、変更後の文字列は全角で13文字程度にする必要があります。
        /// また変更する場合はスペースを前後につけてください。
        /// </remarks>
        protected string datePatt3 = "MM/dd HH:mm:ss.fff";

        // Level names passed to LogToMemory (0 FATAL, 1 WARN, 2 INFO, 3 DEBUG), by meaning; the
        // names some callers use only for exceptions are error levels.
        public const int ERR = LOG_FATAL;
        public const int INF = LOG_INFO;
        public const int ALL = LOG_DEBUG;
        public const int FATALLEVEL_ERROR = LOG_FATAL;
        public const int FATALLEVEL_INFORMATION = LOG_INFO;
        public const int LOGLEVEL_ERROR = LOG_FATAL;
        public const int LOGLEVEL_DETAIL = LOG_DEBUG;

        /// <summary>
        /// The nested classes hold only constants that alias the base-class level values, so
        /// callers written against other naming schemes can pass them to LogToMemory. Several names
        /// share one value; enmLogFile.LOG2 and Level.ATTENTION are both LOG_WARN.
        /// </summary>
        public static class Level
        {
            public const int FATAL = LOG_FATAL;
            public const int CHECK = LOG_FATAL;
            public const int WARN = LOG_WARN;
            public const int ATTENTION = LOG_WARN;
            public const int INFO = LOG_INFO;
            public const int INFORM = LOG_INFO;
        }

        public static class eLogLevel
        {
            public const int ERROR = LOG_FATAL;
        }

        public static class TLogLevel
        {
            public const int ERROR = LOG_FATAL;
        }

        public static class ELogType
        {
            public const int ERROR = LOG_FATAL;
            public const int HARDWARE = LOG_FATAL;
        }

        public static class LogKind
        {
            public const int ERR = LOG_FATAL;
            public const int SUM = LOG_FATAL;
        }

        public static class eLogKind
        {
            public const int ELOG_KIND_ERROR = LOG_FATAL;
            public const int ELOG_KIND_MEMORY = LOG_INFO;
        }

        public static class eVERBOS_LEVEL
        {
            public const int WARN = LOG_WARN;
            public const int INFO = LOG_INFO;
            public const int DBG = LOG_DEBUG;
        }

        public static class enmLogFile
        {
            public const int LOG1 = LOG_FATAL;
            public const int LOG2 = LOG_WARN;
            public const int LOG3 = LOG_INFO;
        }

        public static class enumLogLevel
        {
            public const int COMMON_PATH = LOG_FATAL;
            public const int SIGNIFICANT_PATH = LOG_INFO;
            public const int NOTIFY_VERBOSE_PATH = LOG_DEBUG;
        }

        public static class enumType
        {
            public const int 定番 = LOG_FATAL;
            public const int 制御 = LOG_INFO;
            public const int 操作 = LOG_INFO;
        }

        /// <summary>
        /// Every exception inside the try below is swallowed, so construction never reports
        /// failure. Handles that were not reached stay zero or null, and LogToMemory and FileOut
        /// catch the errors this later causes.
        /// </summary>
        public CTalmevexLogCommon2(String configFile)
            : base()
        {
            // The full path is stored in the shared header and compared in the ini list file, so a
            // relative path would make the same ini look different from another process.
            configFile = Path.GetFullPath(configFile);
            readIniFile(configFile, 2);

            string strLogMappingName;
            string strMutexName;

            // getOsVersion decides whether names carry the g_sGlobal prefix; processes that decide
            // differently open different objects and don't share logs.
            if (getOsVersion())
            {
                strLogMappingName = g_sGlobal + LOG2_NAME_LOGCOUNT;			// ログ数ファイル名
                strMutexName = g_sGlobal + LOG2_NAME_LOGCOUNT_MUT;	// ログ数ファイルミューテックス名
            }
            else
            {
                strLogMappingName = LOG2_NAME_LOGCOUNT;			// ログ数ファイル名
                strMutexName = LOG2_NAME_LOGCOUNT_MUT;	// ログ数ファイルミューテックス名
            }

            // This mutex covers the whole registration, from reading the count through choosing or
            // creating a slot to raising the count, so two processes starting together cannot pick
            // the same new slot number.
            Mutex mutex = new Mutex(false, strMutexName);

            try
            {
                bool checkAdd = true;

                mutex.WaitOne();

                // Opening first shows whether another process already created the count block;
                // checkAdd stays true only in that case.
                m_hLogCountMapping = CTalmevexWin32API.OpenFileMapping(CTalmevexWin32API.FILE_MAP_READ | CTalmevexWin32API.FILE_MAP_WRITE, false, strLogMappingName);
                if (IntPtr.Zero == m_hLogCountMapping)
                {
                    // A newly created page-file mapping starts zeroed, so the count is 0 and
                    // m_dLogCount keeps its default 0 without a read.
                    m_hLogCountMapping = CTalmevexWin32API.CreateFileMapping(CTalmevexWin32API.InvalidHandleValue, IntPtr.Zero, CTalmevexWin32API.PAGE_READWRITE, 0, LOG2_SIZE_LOGCOUNT, strLogMappingName);
                    checkAdd = false;
                }

                if (m_hLogCountMapping == IntPtr.Zero)
                {
                    throw new Exception("m_hLogCountMapping Error");
                }

                m_hLogCountMappingView = CTalmevexWin32API.MapViewOfFile(m_hLogCountMapping, CTalmevexWin32API.FILE_MAP_ALL_ACCESS, 0, 0, 0);
                if (m_hLogCountMappingView == IntPtr.Zero)
                {
                    throw new Exception("m_hLogCountMappingView Error");
                }

                // 現在記録回数の読み込み
                if (checkAdd)
                {
                    byte[] readBuf = new byte[LOG2_SIZE_LOGCOUNT];
                    TalmevexIpcSharedMemoryAllRead(m_hLogCountMappingView, 0, LOG2_SIZE_LOGCOUNT, readBuf);
                    // Bytes 03 00 00 00 give a count of 3, meaning slots 0001 to 0003 may exist.
                    m_dLogCount = BitConverter.ToInt32(readBuf, 0);

                    if (LOG2_LOGCOUNT_MAX < m_dLogCount)
                    {
                        throw new Exception("LOG2_LOGCOUNT_MAX < LogCount : " + m_dLogCount.ToString());
                    }
                }

                // setLog returns true only when it created a slot, which then needs its header
                // written. When it found an existing slot for this ini name, the header and
                // contents stay as they are.
                if (setLog(configFile))
                {
                    // The capacity must be in the header before clearMessageArea runs, because
                    // that method reads the capacity back from offset 0 to know how much to zero.
                    WriteLogMemorySize(m_dRecodeMemorySize);			// データ収納部サイズ記録部のサイズ
                    WriteLogWritePoint(0);					// 書き込みポイント記録部のサイズ
                    WriteIniFileName(configFile);	// iniファイルパス記録部のサイズ
                    WriteLogFileName(m_iniInfo.writeFileName); // ログファイルパス記録部のサイズ

                    // 個別更新メモリーを初期化
                    clearMessageArea();

                    // The preload keeps the file's old text, because later flushes rewrite the
                    // whole file from memory.
                    ReadLogFile();

                    // After setLog, m_dEmptyMemoryNum holds the slot number just used, and the
                    // count is raised only when that slot lies beyond it. With count 3, live slots
                    // 1 to 3 and no match, slot 4 is used and the count becomes 4; recreating a
                    // vanished slot 2 leaves it at 3.
                    if (m_dEmptyMemoryNum > m_dLogCount)
                    {
                        // カウント数を更新
                        byte[] writeData = BitConverter.GetBytes(m_dEmptyMemoryNum);
                        TalmevexIpcSharedMemoryWrite(m_hLogCountMappingView, 0, writeData, LOG2_SIZE_LOGCOUNT);
                    }
                }
                else
                {
                    // For a found slot, m_dEmptyMemoryNum here is one past the last missing slot
                    // index seen before the match, or 0 when none was missing.
                    if (m_dEmptyMemoryNum > m_dLogCount)
                    {
                        // カウント数を更新
                        byte[] writeData = BitConverter.GetBytes(m_dEmptyMemoryNum);
                        TalmevexIpcSharedMemoryWrite(m_hLogCountMappingView, 0, writeData, LOG2_SIZE_LOGCOUNT);
                    }
                }

                // ini, Logファイル登録
                CTalmevexLogCommonBase.LOGINIFILE_STATE tLoginiState = new CTalmevexLogCommonBase.LOGINIFILE_STATE();
                tLoginiState.szIniFileFullPath = configFile;
                // The stored log path is a prefix, not a file: the directory and base name of
                // m_iniInfo.filename plus an underscore. D:\Logs\app.log gives D:\Logs\app_, the
                // same stem that WriteFile's app_*.log pattern matches.
                tLoginiState.szLogFileFullPath = Path.GetFullPath(
                    Path.GetDirectoryName(m_iniInfo.filename) + Path.DirectorySeparatorChar +
                    Path.GetFileNameWithoutExtension(m_iniInfo.filename) + "_");

                string szFilePath = this.MakeIniFileListPath();

                // A newly created count block means no process had it open, so the old list is
                // deleted and rebuilt as processes register from now on.
                if (!checkAdd)
                {
                    if (File.Exists(szFilePath))
                    {
                        File.Delete(szFilePath);
                    }
                }
                // The pair is added only if the exact pair is not already listed, so repeated
                // starts don't grow the file.
                this.regLogIniFileList(szFilePath, tLoginiState);

            }
            catch (Exception)
            {
                /* nkTrapModuleJPNからコールされる並列起動の時なので、ハンドル作成時の並列制御用Mutexを
                    取得出来ずに失敗するのは通常。無視する */
            }
            finally
            {
                // Releasing here covers both the normal path and the swallowed failures, so the
                // count mutex is not left held.
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }


        /// <summary>
        /// ログを書き込む関数。ファイル名と行数を自動的に記録する。
        /// メモリーに１行ずつ保存。<br/>
        /// メモリー領域が足りない場合は自動的に一時ファイルに書き出すため、
        /// 本来必要なFileOut関数を呼び出すことなく、永久にメモリーに書き出すことができる。
        /// </summary>
        /// <param name="level">FATAL=0,WARN=1,INFO=2,DEBUG=3の4段階。</param>
        /// <param name="mes">記録する文字列。</param>
        public void LogToMemory(int level, string mes)
        {
            // makeLogString skips one more frame than it is given, so 2 + 1 = 3 skips
            // makeLogString, the three-argument overload and this overload, and the caller of this
            // method is recorded.
            LogToMemory(level, mes, 2);
        }

        public void LogToMemory(uint level, string mes)
        {
            // The extra overload frame matches the int version, so 2 still records this method's
            // caller. The unchecked cast turns values above int.MaxValue negative, and such levels
            // pass the filters below.
            LogToMemory((int)level, mes, 2);
        }


        /// <summary>
        /// ログを書き込む関数。スタックのレベルを指定してファイル名と行数を記録する。
        /// </summary>
        /// <param name="level">FATAL=0,WARN=1,INFO=2,DEBUG=3の4段階。</param>
        /// <param name="mes">記録する文字列。</param>
        /// <param name="stackFrameLevel">スタックのレベル</param>
        public void LogToMemory(int level, string mes, int stackFrameLevel)
        {
            try
            {
                // Holding the per-log mutex makes the level filter, the formatting and the append
                // one unit against other processes writing the same block. The early returns still
                // reach the finally that releases it.
                m_LogFileMutex.WaitOne();
                if (m_dLogCount > LOG2_LOGCOUNT_MAX)
                {
                    return;
                }

                // 出力しないレベルの場合は記録しない
                if (level == 0 && m_iniInfo.levelfatal == 1)
                {
                    return;
                }
                if (level == 1 && m_iniInfo.levelwarn == 1)
                {
                    return;
                }
                if (level == 2 && m_iniInfo.levelinfo == 1)
                {
                    return;
                }
                if (level == 3 && m_iniInfo.leveldebug == 1)
                {
                    return;
                }

                // Only a level flag equal to 1 suppresses a level above; other flag values, and
                // levels outside 0 to 3, reach formatting.
                string logString = makeLogString(level, mes, stackFrameLevel);
                writeLogString(logString);
            }
            catch (Exception)
            {
                /* nkTrapModuleJPNからコールされる並列起動の時なので、ハンドル作成時の並列制御用Mutexを
                    取得出来ずに失敗するのは通常。無視する */
            }
            finally
            {
                // m_LogFileMutex is null when the constructor failed before choosing a slot.
                // WaitOne then throws inside the try, and this check keeps the finally from
                // throwing as well.
                if (m_LogFileMutex != null)
                {
                    m_LogFileMutex.ReleaseMutex();
                }
            }
        }


        /// <summary>
        /// FileOut関数により一時的に記録されたメモリーデータをファイルに書き出す。
        /// LogToMemoryにより記録を行った場合、いつでもこの関数を呼んで記録を保存しなければならない。
        /// パフォーマンスを考慮し、FileOutはプロセスが終了する時以外は「ログ開始関数, ログ終了関数以外からは絶対に呼ばない」事。
        /// </summary>
        public void FileOut()
        {
            try
            {
                m_LogFileMutex.WaitOne();
                if (m_dLogCount > LOG2_LOGCOUNT_MAX)
                {
                    return;
                }
                // With false, the current file is rewritten from the whole data area, but nothing
                // is rotated or cleared. Each FileOut therefore rewrites the same file with
                // everything logged since the last rotation.
                WriteFile(false);
            }
            catch (Exception)
            {
                /* nkTrapModuleJPNからコールされる並列起動の時なので、ハンドル作成時の並列制御用Mutexを
                    取得出来ずに失敗するのは通常。無視する */
            }
            finally
            {
                if (m_LogFileMutex != null)
                {
                    m_LogFileMutex.ReleaseMutex();
                }
            }
        }


        /// <summary>
        /// ログ終了処理。ファイル破棄を行う。
        /// </summary>
        public void EndLog()
        {
            // EndLog writes nothing to disk; data still in the block reaches a file only through a
            // later FileOut or rotation, possibly from another process sharing the block. This
            // instance cannot log afterwards, since its mutex and views are closed.
            m_LogFileMutex.Close();


            CTalmevexWin32API.UnmapViewOfFile(m_hLogCountMappingView);			// 共有メモリのポインタを開放
            CTalmevexWin32API.CloseHandle(m_hLogCountMapping);					// 共有メモリを開放

            CTalmevexWin32API.UnmapViewOfFile(m_LogFileMappingView);			// 共有メモリのポインタを開放
            CTalmevexWin32API.CloseHandle(m_LogFileMappingView);				// 共有メモリを開放

            CTalmevexWin32API.CloseHandle(m_LogFileMapping);					// 共有メモリーファイルを開放
        }

        /// <summary>
        /// logini登録Fileネーム作成
        /// </summary>
        /// <returns>パス</returns>
        string MakeIniFileListPath()
        {
            // The list file sits in Tmp beside the ZenrotixHelper install directory, found through
            // the registry value read below.
            return Path.GetFullPath(Path.GetDirectoryName(getZenrotixHelperInstallPath()) + "\\..\\Tmp\\LogIniFileList.dat");
        }

        /// <summary>
        /// ZenrotixHelperのInstallPath 取得
        /// </summary>
        /// <returns>ZenrotixHelperのInstallPath</returns>
        string getZenrotixHelperInstallPath()
        {
            string strRet;

            try
            {
                // A missing key leaves key null, and the resulting exception is caught, so any
                // registry failure returns an empty string instead of throwing.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Talnovex\\EZ Controller\\Common\\ZenrotixHelper\\InstallInfo");
                strRet = (string)key.GetValue("InstallPath");
                key.Close();
            }
            catch (Exception)
            {
                strRet = String.Empty;
            }

            return strRet;
        }
        
        /// <summary>
        /// 引数のパスにログのiniファイルとログファイルのパスを登録する
        /// </summary>
        /// <param name="strIniFileListPath">登録先ファイルのパス</param>
        /// <param name="tLoginiState_Save">登録するiniファイルとログファイルのパス</param>
        void regLogIniFileList(string strIniFileListPath, LOGINIFILE_STATE tLoginiState_Save)
        {
            // The list file is a flat array of 520-byte records. Each holds the ini full path in
            // its first 260 bytes and the log prefix in the next 260, in Encoding.Default and
            // zero-padded.
            if (File.Exists(strIniFileListPath))
            {
                List<CTalmevexLogCommonBase.LOGINIFILE_STATE> tLoginiStateList = new List<CTalmevexLogCommonBase.LOGINIFILE_STATE>();
                byte[] readData;

                using (FileStream fs = new FileStream(strIniFileListPath, FileMode.Open, FileAccess.Read))
                {
                    readData = new byte[fs.Length];
                    fs.Read(readData, 0, readData.Length);
                }

                // Trailing bytes short of a full record are ignored; a 1100-byte file gives 1100 /
                // 260 / 2 = 2 records.
                int num = (int)readData.Length / MAX_PATH / 2;

                for (int i = 0; i < num; ++i)
                {
                    CTalmevexLogCommonBase.LOGINIFILE_STATE tLoginiState = new CTalmevexLogCommonBase.LOGINIFILE_STATE();

                    string strfullpath = Encoding.Default.GetString(readData, i * MAX_PATH * 2, MAX_PATH);
                    string strlogfullpath = Encoding.Default.GetString(readData, i * MAX_PATH * 2 + MAX_PATH, MAX_PATH);

                    // Splitting at the first zero keeps the path text and drops the padding.
                    string[] pathBuff = strfullpath.Split('\0');
                    string[] pathLogBuff = strlogfullpath.Split('\0');

                    tLoginiState.szIniFileFullPath = pathBuff[0];
                    tLoginiState.szLogFileFullPath = pathLogBuff[0];

                    tLoginiStateList.Add(tLoginiState);
                }

                bool bInList = false;

                for ( int i = 0; i < tLoginiStateList.Count; ++i )
                {
                    // Both paths are compared ordinally and case-sensitively, so the same ini
                    // written with different casing is added as a new record.
                    if ( tLoginiStateList[i].szIniFileFullPath == tLoginiState_Save.szIniFileFullPath &&
                        tLoginiStateList[i].szLogFileFullPath == tLoginiState_Save.szLogFileFullPath )
                    {
                        bInList = true;
                        break;
                    }
                }

                // The whole file is rewritten with the new record appended; when the pair is
                // already present, nothing is written.
                if ( !bInList )
                {
                    tLoginiStateList.Add(tLoginiState_Save);

                    byte[] writeData = new byte[tLoginiStateList.Count * MAX_PATH * 2];

                    for (int i = 0; i < tLoginiStateList.Count; ++i)
                    {
                        byte[] byte_Buff = new byte[MAX_PATH];
                        byte[] byte_logBuff = new byte[MAX_PATH];

                        byte_Buff = Encoding.Default.GetBytes(tLoginiStateList[i].szIniFileFullPath);
                        byte_logBuff = Encoding.Default.GetBytes(tLoginiStateList[i].szLogFileFullPath);

                        // Each path is copied into its zero-filled half of the record. A path that
                        // encodes to more than 260 bytes makes BlockCopy throw before the file is
                        // opened; the constructor's catch swallows this, and the list file stays
                        // unchanged.
                        Buffer.BlockCopy(byte_Buff, 0, writeData, i * MAX_PATH * 2, byte_Buff.Length);
                        Buffer.BlockCopy(byte_logBuff, 0, writeData, i * MAX_PATH * 2 + MAX_PATH, byte_logBuff.Length);
                    }

                    using (FileStream fs = new FileStream(strIniFileListPath, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(writeData, 0, writeData.Length);
                    }
                }
            }
            else
            {
                byte[] strIniFullPathBuff = new byte[MAX_PATH];
                byte[] strLogFullPathBuff = new byte[MAX_PATH];
                // 520 bytes is one record, 2 × MAX_PATH.
                byte[] writeData = new byte[520];

                strIniFullPathBuff = Encoding.Default.GetBytes(tLoginiState_Save.szIniFileFullPath);
                strLogFullPathBuff = Encoding.Default.GetBytes(tLoginiState_Save.szLogFileFullPath);

                Buffer.BlockCopy(strIniFullPathBuff, 0, writeData, 0, strIniFullPathBuff.Length);
                Buffer.BlockCopy(strLogFullPathBuff, 0, writeData, 0 + MAX_PATH, strLogFullPathBuff.Length);

                using (FileStream fs = new FileStream(strIniFileListPath, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(writeData, 0, writeData.Length);
                }
            }
        }

        /// <summary>
        /// 個別メモリサイズを共有メモリーへ保存する
        /// </summary>
        void WriteLogMemorySize(int memorySize)
        {
            // clearMessageArea and writeLogString read the capacity back from this header field,
            // not from m_dRecodeMemorySize.
            byte[] writeData = BitConverter.GetBytes(memorySize);
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_LOGLENGTH, writeData, (uint)writeData.Length);

            writeData = null;
        }

        /// <summary>
        /// 個別メモリサイズを共有メモリーから取得する
        /// </summary>
        int ReadLogMemorySize()
        {
            // A process that joins an existing slot uses the capacity its creator stored, even if
            // its own ini asks for another size.
            byte[] readData = new byte[LOG2_SIZE_LOGLENGTH];
            TalmevexIpcSharedMemoryAllRead(m_LogFileMappingView, LOG2_POINT_LOGLENGTH, LOG2_SIZE_LOGLENGTH, readData);

            int memorySize = BitConverter.ToInt32(readData, 0);

            readData = null;

            return memorySize;
        }

        /// <summary>
        /// ログを書き込むポイントを共有メモリーへ保存する
        /// </summary>
        void WriteLogWritePoint(int writePoint)
        {
            // The write point is the number of data-area bytes already used, counted from offset
            // 528.
            byte[] writeData = BitConverter.GetBytes(writePoint);
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_WRITEPOINT, writeData, (uint)writeData.Length);

            writeData = null;
        }

        /// <summary>
        /// ログを書き込むポイントを共有メモリーから読み込む
        /// </summary>
        int ReadLogWritePoint()
        {
            byte[] readData = new byte[LOG2_SIZE_WRITEPOINT];
            TalmevexIpcSharedMemoryAllRead(m_LogFileMappingView, LOG2_POINT_WRITEPOINT, LOG2_SIZE_WRITEPOINT, readData);

            int writePoint = BitConverter.ToInt32(readData, 0);

            readData = null;

            return writePoint;
        }

        /// <summary>
        /// iniファイルの名前を共有メモリーへ保存する
        /// </summary>
        void WriteIniFileName(string iniFileName)
        {
            byte[] setData = new byte[LOG2_SIZE_INIFPATH];

            for (int i = 0; i < setData.Length; i++)
            {
                setData[i] = 0;
            }
            // Zeroing the whole 260-byte field first keeps a shorter new path from leaving the
            // tail of an older one.
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_INIFPATH, setData, (uint)setData.Length);

            byte[] writeData = Encoding.Default.GetBytes(iniFileName);
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_INIFPATH, writeData, (uint)writeData.Length);

            setData = null;
            writeData = null;
        }

        /// <summary>
        /// iniファイルの名前を共有メモリーから読み込む
        /// </summary>
        string ReadIniFileName(IntPtr hLogFileMapView)
        {
            char[] chrTrim = { '\0' };
            byte[] readData;
            string iniFileName;

            readData = new byte[LOG2_SIZE_INIFPATH];
            TalmevexIpcSharedMemoryAllRead(hLogFileMapView, LOG2_POINT_INIFPATH, LOG2_SIZE_INIFPATH, readData);

            iniFileName = Encoding.Default.GetString(readData);
            // Trimming zeros recovers the path because the writer zero-fills the field before
            // storing it.
            iniFileName = iniFileName.Trim(chrTrim);

            chrTrim = null;
            readData = null;

            return iniFileName;
        }

        /// <summary>
        /// ログを保存するファイルの名前を共有メモリーへ保存する
        /// </summary>
        void WriteLogFileName(string logFileName)
        {
            byte[] setData = new byte[LOG2_SIZE_FILEPATH];

            for (int i = 0; i < setData.Length; i++)
            {
                setData[i] = 0;
            }
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_FILEPATH, setData, (uint)setData.Length);

            byte[] writeData = Encoding.Default.GetBytes(logFileName);
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_FILEPATH, writeData, (uint)writeData.Length);

            setData = null;
            writeData = null;
        }

        /// <summary>
        /// ログを保存するファイルの名前を共有メモリーから読み込む
        /// </summary>
        string ReadLogFileName(IntPtr LogFileMappingView)
        {
            char[] chrTrim = { '\0' };
            byte[] readData;
            string logFileName;

            readData = new byte[LOG2_SIZE_FILEPATH];
            TalmevexIpcSharedMemoryAllRead(LogFileMappingView, LOG2_POINT_FILEPATH, LOG2_SIZE_FILEPATH, readData);

            logFileName = Encoding.Default.GetString(readData);
            logFileName = logFileName.Trim(chrTrim);

            chrTrim = null;
            readData = null;

            return logFileName;
        }


        /// <summary>
        /// 共有メモリー上のメッセージ領域をクリアする
        /// </summary>
        void clearMessageArea()
        {
            // This zeroes exactly the capacity stored in the header, so that header field must be
            // written before the call.
            byte[] clearData = new byte[ReadLogMemorySize()];
            for (int i = 0; i < clearData.Length; i++)
            {
                clearData[i] = 0;
            }
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_LOGMEMORY, clearData, (uint)clearData.Length);

            clearData = null;
        }


        /// <summary>
        /// ロギング文字列を作成する
        /// </summary>
        /// <param name="level">ログのレベル</param>
        /// <param name="mes">記録する文字列</param>
        /// <param name="stackFrameLevel">スタックのレベル</param>
        /// <returns></returns>
        string makeLogString(int level, string mes, int stackFrameLevel)
        {
            // スタック情報の取得
            StackFrame sf = new StackFrame(stackFrameLevel + 1, true);
            string stackFileName;
            string stackLine;
            // Without debug symbols the frame has no file name, and the placeholders ---- and 9999
            // are logged instead.
            if (sf.GetFileName() == null)
            {
                stackFileName = "----";
                stackLine = "9999";
            }
            else
            {
                stackFileName = Path.GetFileName(sf.GetFileName());
                stackLine = sf.GetFileLineNumber().ToString();

                // モジュール名が長すぎる場合は先頭32バイトで切り取り
                if (stackFileName.Length > 32)
                {
                    // The test counts characters while the cut counts UTF-8 bytes; a 40-character
                    // ASCII name keeps its first 32 characters.
                    byte[] buff = Encoding.UTF8.GetBytes(stackFileName);
                    stackFileName = Encoding.UTF8.GetString(buff, 0, 32);
                }
            }

            // ログ文字列中の改行を禁止する
            int count = 0;
            // Replace removes every occurrence in one call, so the loop normally runs once. Only
            // the full Environment.NewLine sequence is replaced; a lone line feed stays in the
            // text.
            while (mes.Contains(Environment.NewLine))
            {
                mes = mes.Replace(Environment.NewLine, " ");

                count++;
                if (count > 100)
                {
                    break;
                }

            }
            // 文字列が長すぎる場合は先頭1022バイトで切り取り
            if (mes.Length > 1022)
            {
                // This uses the same byte-based cut: a message over 1022 characters keeps its
                // first 1022 UTF-8 bytes, so non-ASCII text ends up with fewer than 1022
                // characters.
                byte[] buff = Encoding.UTF8.GetBytes(mes);
                mes = Encoding.UTF8.GetString(buff, 0, 1022);
            }

            // ログ文字列を作成する。
            string log = string.Format("{0}[{1,-6}] [{2,-32}] [{3,-32}] [{4,6}] - {5,-1024}",
                DateTime.Now.ToString(datePatt3), levelStr[level],
                m_iniInfo.logger, stackFileName, stackLine, mes);

            // The format pads the level to 6, the logger and file name to 32, right-aligns the
            // line number in 6 and pads the message to 1024. Trim then strips the message's
            // trailing padding, so entries are fixed-width up to the message but vary in length
            // after it.
            string reMake = log.Trim();

            return reMake;
        }


        /// <summary>
        /// 共有メモリーにログを書き込む
        /// </summary>
        void writeLogString(string logString)
        {
            // Each entry is stored as UTF-8 with Environment.NewLine appended, so the data area
            // stays plain text that WriteFile can decode in one piece.
            byte[] text1 = Encoding.UTF8.GetBytes(logString);
            byte[] text2 = Encoding.UTF8.GetBytes(Environment.NewLine);
            byte[] writeData = new byte[text1.Length + text2.Length];
            Buffer.BlockCopy(text1, 0, writeData, 0, text1.Length);
            Buffer.BlockCopy(text2, 0, writeData, text1.Length, text2.Length);

            int offset = ReadLogWritePoint();

            // データを保存するメモリーが足りない場合は
            // メモリーに記録されているログをファイルに書き出し
            // メモリーをクリアしてから書き込み
            if (ReadLogMemorySize() < (offset + writeData.Length))
            {
                // With capacity 256000, write point 255900 and a 150-byte entry, 256050 > 256000.
                // The area is flushed to the current file, a new file is started, the area is
                // zeroed and the entry goes in at offset 0.
                WriteFile(true);

                clearMessageArea();

                offset = 0;
            }

            // The offset is relative to the data area, so the absolute position is 528 plus the
            // write point.
            TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, (uint)(LOG2_POINT_LOGMEMORY + offset), writeData, (uint)writeData.Length);

            // Storing the new end in shared memory lets every process sharing the slot append
            // after this entry.
            WriteLogWritePoint(offset + writeData.Length);

            text1 = null;
            text2 = null;
            writeData = null;
        }


        /// <summary>
        /// メモリーに記録されているログをファイルに書き出す。
        /// </summary>
        void WriteFile(bool MemSizeFlow)
        {
            int writePoint = ReadLogWritePoint();

            // An empty area, with write point 0, writes no file and skips the pruning as well.
            if (writePoint > 0)
            {
                byte[] writeData = new byte[writePoint];
                TalmevexIpcSharedMemoryAllRead(m_LogFileMappingView, LOG2_POINT_LOGMEMORY, (uint)writeData.Length, writeData);

                // The whole area is decoded, including text preloaded by ReadLogFile. Deleting and
                // then appending replaces the file with exactly the memory contents instead of
                // adding to it.
                string writeString = Encoding.UTF8.GetString(writeData);

                // 書き込み先ファイルが存在している場合は
                if (File.Exists(m_iniInfo.writeFileName))
                {
                    // 該当ファイルを削除して
                    File.Delete(m_iniInfo.writeFileName);
                }

                // 書き込み先ファイルへ文字列を追加をする。
                File.AppendAllText(m_iniInfo.writeFileName, writeString);



                // メモリーに記録されているログをファイルに書き出しが
                // メモリーの再利用のために行うことであった場合
                if (MemSizeFlow)
                {
                    // 書き込み先ファイル名を作成して
                    CreateLogFileName();

                    // ログファイル名を共有メモリー上に書き込む
                    WriteLogFileName(m_iniInfo.writeFileName);

                    // 作成したファイル名でファイルを作成する。
                    FileStream fs = File.Create(m_iniInfo.writeFileName);
                    // After rotation the new name is in both m_iniInfo and the shared header, so a
                    // process that joins the slot later through GetLogMemoryHandle picks it up.
                    fs.Close();
                }

                string dirName = Path.GetDirectoryName(m_iniInfo.filename);
                string prefix = Path.GetFileNameWithoutExtension(m_iniInfo.filename);
                // Pruning counts every base_*.log file beside m_iniInfo.filename, the same stem
                // that the ini list records.
                string[] root = Directory.GetFiles(dirName, prefix + "_*.log");

                // 書き込み先ファイルの数が制限数を超えている場合は超過分ファイルを削除する
                if ((uint)root.Length > m_iniInfo.maxfilenum)
                {
                    // Names are sorted and the lowest ones are deleted; with maxfilenum 5 and 7
                    // files, the first 2 in sort order go.
                    Array.Sort(root);
                    //上限数-保存ファイル数 = 削除ファイル数
                    for (int i = 0; i <  ((long)root.Length - (long)m_iniInfo.maxfilenum); i++)
                    {
                        if (File.Exists(root[i]))
                        {
                            File.Delete(root[i]);
                        }
                    }
                }
            }
        }




        /// <summary>
        /// ログメモリーハンドルの生成
        /// </summary>
        bool setLog(string configFile)
        {
            // ログメモリファイルを作成する。
            string iniFileName = Path.GetFileNameWithoutExtension(configFile);

            // Capacity comes from ini memorysize: 0 selects 256000 bytes and 1 selects 512000,
            // while any other value leaves m_dRecodeMemorySize as it was.
            switch (m_iniInfo.memorysize)
            {
                case 0:
                    m_dRecodeMemorySize = LOG2_SIZE_LOGFILE_MIN;  //256kb
                    break;
                case 1:
                    m_dRecodeMemorySize = LOG2_SIZE_LOGFILE_MAX;  //512kb
                    break;
            }

            string strLogMappingName;
            string strMutexName;

            // A false result means no live slot stores this ini base name, and m_dEmptyMemoryNum
            // then holds the last missing slot index or the count.
            if (!this.GetLogMemoryHandle(iniFileName))
            {
                // This converts the index to a slot number: a missing slot 0002 was stored as
                // index 1 and gives 2, and a count of 3 with no gap gives 4.
                m_dEmptyMemoryNum = m_dEmptyMemoryNum + 1;

                if (this.getOsVersion())
                {
                    strLogMappingName = g_sGlobal + LOG2_NAME_LOGFILE + m_dEmptyMemoryNum.ToString("0000");			// 個別ファイル名
                    strMutexName = g_sGlobal + LOG2_NAME_LOGFILE_MUT + m_dEmptyMemoryNum.ToString("0000");		// 個別ファイルのミューテックス名
                }
                else
                {
                    strLogMappingName = LOG2_NAME_LOGFILE + m_dEmptyMemoryNum.ToString("0000");			// 個別ファイル名
                    strMutexName = LOG2_NAME_LOGFILE_MUT + m_dEmptyMemoryNum.ToString("0000");       // 個別ファイルのミューテックス名
                }

                // This mutex becomes the lock that LogToMemory and FileOut take for this slot.
                m_LogFileMutex = new Mutex(false, strMutexName);

                try
                {
                    m_LogFileMutex.WaitOne();

                    // The size is the header plus capacity, such as 512528 bytes for memorysize 1.
                    // If a mapping of that name already exists, CreateFileMapping returns it
                    // instead of failing.
                    m_LogFileMapping = CTalmevexWin32API.CreateFileMapping(
                        CTalmevexWin32API.InvalidHandleValue
                       , IntPtr.Zero
                       , CTalmevexWin32API.PAGE_READWRITE
                       , 0
                       , (uint)(LOG2_POINT_LOGMEMORY + m_dRecodeMemorySize)
                       , strLogMappingName
                           );

                    // メモリハンドルの作成に失敗した場合、終了
                    if (m_LogFileMapping == IntPtr.Zero)
                    {
                        throw new Exception();
                    }

                    // メモリハンドルの取得に失敗した場合、終了
                    m_LogFileMappingView = CTalmevexWin32API.MapViewOfFile(m_LogFileMapping, CTalmevexWin32API.FILE_MAP_ALL_ACCESS, 0, 0, 0);
                    if (m_LogFileMappingView == IntPtr.Zero)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception)
                {
                    /* nkTrapModuleJPNからコールされる並列起動の時なので、ハンドル作成時の並列制御用Mutexを
                        取得出来ずに失敗するのは通常。無視する */
                    m_LogFileMutex.ReleaseMutex();
                    throw;
                }
                finally
                {
                    m_LogFileMutex.ReleaseMutex();
                }

                // Returning true tells the constructor to write the header and preload the newest
                // log file.
                return true;
            }

            // This point is reached when GetLogMemoryHandle found a matching slot and already
            // stored its mapping and view.
            m_dEmptyMemoryNum = m_dEmptyMemoryNum + 1;

            if (this.getOsVersion())
            {
                strLogMappingName = g_sGlobal + LOG2_NAME_LOGFILE + m_dEmptyMemoryNum.ToString("0000");			// 個別ファイル名
                strMutexName = g_sGlobal + LOG2_NAME_LOGFILE_MUT + m_dEmptyMemoryNum.ToString("0000");		// 個別ファイルのミューテックス名
            }
            else
            {
                strLogMappingName = LOG2_NAME_LOGFILE + m_dEmptyMemoryNum.ToString("0000");			// 個別ファイル名
                strMutexName = LOG2_NAME_LOGFILE_MUT + m_dEmptyMemoryNum.ToString("0000");       // 個別ファイルのミューテックス名
            }

            // This replaces the mutex object stored by GetLogMemoryHandle with one named from
            // m_dEmptyMemoryNum, which here is 0 or one past the last missing slot seen before the
            // match.
            m_LogFileMutex = new Mutex(false, strMutexName);
            // A joining process takes the capacity from the slot's header rather than from its own
            // ini setting.
            m_dRecodeMemorySize = ReadLogMemorySize();

            return false;


        }


        /// <summary>
        /// Scans slots 0001 up to the stored count for one whose header ini path has the given base
        /// name, and on a match adopts that slot's handles and log file name. Each missing slot's
        /// zero-based index goes into m_dEmptyMemoryNum, so the last one found wins. Slots whose
        /// view cannot be mapped are skipped and are not counted as missing.
        /// </summary>
        bool GetLogMemoryHandle(string configFileName)
        {
            // The loop index is zero-based while slot names are one-based, hence i + 1 in the
            // names.
            for (int i = 0; i < m_dLogCount; i++)
            {
                string strLogMappingName;
                string strMutexName;

                if (this.getOsVersion())
                {
                    strLogMappingName = g_sGlobal + LOG2_NAME_LOGFILE + (i + 1).ToString("0000");			// 個別ファイル名
                    strMutexName = g_sGlobal + LOG2_NAME_LOGFILE_MUT + (i + 1).ToString("0000");		// 個別ファイルのミューテックス名
                }
                else
                {
                    strLogMappingName = LOG2_NAME_LOGFILE + (i + 1).ToString("0000");			// 個別ファイル名
                    strMutexName = LOG2_NAME_LOGFILE_MUT + (i + 1).ToString("0000");       // 個別ファイルのミューテックス名
                }

                // Each header is read under the slot's own mutex, the same one LogToMemory holds
                // while appending.
                Mutex mutex = new Mutex(false, strMutexName);

                try
                {
                    mutex.WaitOne();

                    // 共有メモリの復元
                    IntPtr hLogMapping = CTalmevexWin32API.OpenFileMapping(CTalmevexWin32API.FILE_MAP_READ | CTalmevexWin32API.FILE_MAP_WRITE, false, strLogMappingName);

                    // 共有メモリの復元に失敗した時は、現在生成しているメモリの一つ上の番号をセットしてから
                    // 共有メモリの生成を行う。
                    if (IntPtr.Zero == hLogMapping)
                    {
                        // Remembering i means setLog later adds 1 and recreates exactly this slot
                        // number.
                        m_dEmptyMemoryNum = i;
                        mutex.ReleaseMutex();
                        mutex.Close();
                        continue;
                    }

                    IntPtr hLogMappingView = CTalmevexWin32API.MapViewOfFile(hLogMapping, CTalmevexWin32API.FILE_MAP_ALL_ACCESS, 0, 0, 0);

                    if (hLogMappingView == IntPtr.Zero)
                    {
                        CTalmevexWin32API.CloseHandle(hLogMapping);
                        mutex.ReleaseMutex();
                        mutex.Close();
                        CTalmevexWin32API.CloseHandle(hLogMapping);
                        continue;
                    }
                    // Only the base name is compared, so ini files with the same name in different
                    // directories share one slot.
                    string readIniFileName = Path.GetFileNameWithoutExtension(ReadIniFileName(hLogMappingView));
                    if (readIniFileName == configFileName)
                    {
                        // Adopting the stored name makes this process flush into the file chosen
                        // by the slot's creator or by the latest rotation.
                        m_iniInfo.writeFileName = ReadLogFileName(hLogMappingView);

                        m_LogFileMutex = mutex;
                        m_LogFileMapping = hLogMapping;
                        m_LogFileMappingView = hLogMappingView;

                        // The mutex object is closed after being stored; setLog replaces
                        // m_LogFileMutex right after this returns true.
                        mutex.ReleaseMutex();
                        mutex.Close();
                        return true;
                    }

                    mutex.ReleaseMutex();
                    mutex.Close();

                    // A non-matching slot's view and mapping are released before the next slot is
                    // tried.
                    CTalmevexWin32API.UnmapViewOfFile(hLogMappingView);			// 共有メモリのポインタを開放
                    CTalmevexWin32API.CloseHandle(hLogMappingView);				// 共有メモリを開放
                    CTalmevexWin32API.CloseHandle(hLogMapping);					// 共有メモリーファイルを開放
                }
                catch (Exception)
                {
                    /* nkTrapModuleJPNからコールされる並列起動の時なので、ハンドル作成時の並列制御用Mutexを
                        取得出来ずに失敗するのは通常。無視する */
                    mutex.ReleaseMutex();
                }

            }

            // 最後に保存した共有メモリーがまだ空いていない場合は
            // ログカウントを記録しているメモリーの書き込み数をセットして
            // 共有メモリーを生成する。
            if (m_dEmptyMemoryNum == -1)
            {
                // When no gap was found, the count itself becomes the index, so the new slot
                // number is count + 1.
                m_dEmptyMemoryNum = m_dLogCount;
            }

            return false;

        }

        /// <summary>
        /// ログファイルリード
        /// </summary>
        void ReadLogFile()
        {
            // モジュール毎のログフォルダー直下の最終ログファイルを取得し未書き込みのデータを再読み込み。
            string dirName = Path.GetDirectoryName(m_iniInfo.filename);
            string prefix = Path.GetFileNameWithoutExtension(m_iniInfo.filename);

            // Takes the last base_*.log file in sort order beside m_iniInfo.filename as the
            // current file.
            string[] root = Directory.GetFiles(dirName, prefix + "_*.log");
            if (root.Length > 0)
            {
                Array.Sort(root);

                if (File.Exists(root[root.Length - 1]))
                {
                    FileInfo getFileInfo = new FileInfo(root[root.Length - 1]);

                    //上記未書き込みファイルが存在している場合読み込み
                    FileStream fs = new FileStream(root[root.Length - 1], FileMode.Open, FileAccess.Read);
                    // Even an empty file becomes the write target below. Otherwise the whole file
                    // is copied into the data area and the write point is set to its length; a
                    // 1200-byte file puts the next entry at 528 + 1200, and the next flush
                    // rewrites the file with old and new text.
                    if (getFileInfo.Length > 0)
                    {
                        byte[] readData = new byte[getFileInfo.Length];
                        fs.Read(readData, 0, (int)getFileInfo.Length);

                        TalmevexIpcSharedMemoryWrite(m_LogFileMappingView, LOG2_POINT_LOGMEMORY, readData, (uint)readData.Length);

                        WriteLogWritePoint(readData.Length);
                    }

                    // 書き込み先ファイル名を作成して
                    m_iniInfo.writeFileName = root[root.Length - 1];

                    // ログファイル名を共有メモリー上に書き込む
                    WriteLogFileName(m_iniInfo.writeFileName);

                    fs.Close();
                }
            }
        }

    };
}
