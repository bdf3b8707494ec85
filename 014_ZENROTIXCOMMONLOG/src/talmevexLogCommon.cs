/*
 * Keeps a ring of fixed-size log records in a named shared-memory section, so every process that
 * opens the same log file name writes into one buffer, and dumps that buffer to the log file on
 * demand. The constructor reads the ini settings, opens or creates the section and a matching
 * named mutex, registers the config path in a separate startup section, and reloads the existing
 * log file into memory when the write position is 0. LogToMemory formats one 344-byte record and
 * stores it at the shared write position, which goes back to 0 at maxline and sets a wrapped flag;
 * FileOut rewrites the file oldest-first from that state. The section begins with a 5-byte header:
 * bytes 0 to 3 hold the write position as ASCII digits padded with zero bytes, and byte 4 is the
 * wrapped flag. EndLog closes the mutex and the section handles.
 */
using System;
using System.IO;	//System.IO.FileNotFoundException;
using System.Collections.Generic;
using System.Text;	//System.Text.Encoding
using ZENROTIX.WIN32API;	//ZENROTIX.WIN32API.CTalmevexWin32API
using System.Threading;	//System.Threading.Mutex
using System.Runtime.InteropServices;	//System.Runtime.InteropServices.Marshal;
using System.Diagnostics;	//System.Diagnostics.StackFrame;

namespace ZENROTIX.COMMON.LOG
{
	/// <summary>
	/// LOG出力共通クラス
	/// </summary>
    public class CTalmevexLogCommon :CTalmevexLogCommonBase
    {
		/// <summary>
		/// Size of the startup section: one count byte plus MAX_STARTUP_MEM_LINE blocks of
		/// STARTUP_LOG_BLOCK_SIZE bytes, so 1 + 50 * 260 = 13001.
		/// </summary>
		protected uint MEM_SIZE_STARTUP	= 13001 ;
		protected const string MEM_NAME_STARTUP = "StartUpLogInfo";
		/// <summary>
		/// Most config paths the startup section holds; CreateStartUpLogInfo stops adding once the
		/// count byte reaches this value.
		/// </summary>
		protected const uint MAX_STARTUP_MEM_LINE	= 50;
		/// <summary>
		/// Bytes per config-path entry in the startup section; longer paths are cut to this length
		/// and shorter ones are padded with zero bytes.
		/// </summary>
		protected const uint STARTUP_LOG_BLOCK_SIZE = 260;

        /// <summary>
        /// Record layout: date at 0-12, level at 13-17, logger at 18-49, program name at 50-81,
        /// right-aligned line number at 82-87, message at 88-343; 88 + 256 = 344.
        /// </summary>
        protected const int LOG_BLOCK_SIZE = 344;

        protected IntPtr m_hStartUpMapping;     /*共有メモリのハンドル*/
        protected IntPtr m_pStartUpMappingView; /*共有メモリのアドレスを保持するポインタ*/

        /// <summary>
        /// Equals the 5-byte header plus maxline records; for example, maxline 1000 gives 344 *
        /// 1000 + 5 = 344005 bytes.
        /// </summary>
        protected uint m_shareMemorySize;
        protected string m_mapName;     //共有メモリ名

        /// <summary>
        /// Gives 13 characters, which must match the 13 bytes LogToMemory copies and the slices
        /// makeFileOutLogStr reads back.
        /// </summary>
        protected string datePatt2 = "MMddHHmmssfff";

        // Level names passed to LogToMemory (0 FATAL, 1 WARN, 2 INFO, 3 DEBUG), by meaning.
        public static class LogLevel
        {
            public const int LOG_LEVEL_FATAL = LOG_FATAL;
            public const int LOG_LEVEL_WARN = LOG_WARN;
            public const int LOG_LEVEL_INFO = LOG_INFO;
            public const int LOG_LEVEL_DEBUG = LOG_DEBUG;
            public const int LOG_LEVEL_ERROR = LOG_FATAL;
        }

        /// <summary>
        /// Further alias sets for callers that use other level names; each constant maps onto one
        /// of the four base levels.
        /// </summary>
        public static class LOG_LEVEL
        {
            public const int ERROR = LOG_FATAL;
        }

        public const int LEVEL_ERROR = LOG_FATAL;
        public const int LEVEL_INFO = LOG_INFO;

        /// <summary>
        /// The error name maps to LOG_FATAL, the four announce-style names share LOG_INFO, and
        /// NEGLIGIBLE maps to LOG_DEBUG.
        /// </summary>
        public static class NKCLOG_LEVEL
        {
            public const int LOG_ERROR = LOG_FATAL;
            public const int LOG_TERSE = LOG_INFO;
            public const int LOG_ANNOUNCE = LOG_INFO;
            public const int NOTIFY = LOG_INFO;
            public const int INFORM = LOG_INFO;
            public const int NEGLIGIBLE = LOG_DEBUG;
        }

        public static class peLogType
        {
            public const int ERR = LOG_FATAL;
            public const int INF = LOG_INFO;
            public const int TMP = LOG_DEBUG;
        }

        /// <summary>
        /// Every failure inside the try is swallowed, so a failed setup leaves the handles unset,
        /// and later calls end in their own catch blocks.
        /// </summary>
        public CTalmevexLogCommon(string configFile)
        {
            // ini ファイル,ログ件数が共有メモリにコピーされる
            readIniFile(configFile, 1);

            try
            {
                bool isCreateMutMame = false;

                // Computed after readIniFile because maxline comes from the ini file; the extra 5
                // bytes hold the header.
                m_shareMemorySize = (uint)LOG_BLOCK_SIZE * m_iniInfo.maxline +5;

                if (!getOsVersion())
                {
                    m_mapName = Path.GetFileNameWithoutExtension(m_iniInfo.filename.ToString());
                }
                else
                {
                    m_mapName = Path.GetFileNameWithoutExtension(m_iniInfo.filename.ToString());
                }

                // The section name is the log file name without its extension, so every instance
                // that logs to the same file shares one buffer; an existing section is reused as
                // is.
                m_LogFileMapping = CTalmevexWin32API.OpenFileMapping(CTalmevexWin32API.FILE_MAP_ALL_ACCESS, false, m_mapName);

                if (IntPtr.Zero == m_LogFileMapping)
                {
                    m_LogFileMapping = CTalmevexWin32API.CreateFileMapping(
                                                                        CTalmevexWin32API.InvalidHandleValue,
                                                                        IntPtr.Zero,
                                                                        CTalmevexWin32API.PAGE_READWRITE,
                                                                        0,
                                                                        m_shareMemorySize,
                                                                        m_mapName);

                    // Marks that this instance made the section, so only the creator writes the
                    // initial header below.
                    isCreateMutMame = true;
                }

                // A length of 0 maps the whole section, so an opened section is mapped at whatever
                // size its creator gave it.
                m_LogFileMappingView = CTalmevexWin32API.MapViewOfFile(m_LogFileMapping, CTalmevexWin32API.FILE_MAP_ALL_ACCESS, 0, 0, 0);

                string strMutexName;
                if (!getOsVersion())
                {
                    strMutexName = "talmevexCommonlog_" + Path.GetFileNameWithoutExtension(m_iniInfo.filename.ToString()) + "_mutex";
                }
                else
                {
                    // The Global\ prefix is added only when getOsVersion returns true; the name
                    // still comes from the log file name, so processes sharing a buffer also share
                    // this lock.
                    strMutexName = "Global\\talmevexCommonlog_" + Path.GetFileNameWithoutExtension(m_iniInfo.filename.ToString()) + "_mutex";
                }
                m_LogFileMutex = new Mutex(false, strMutexName);

                if (isCreateMutMame)
                {
                    // Header reset: '0' followed by zero bytes reads back as position 0, and byte
                    // 4 = 0 means the buffer has not wrapped yet.
                    Marshal.WriteByte(m_LogFileMappingView, 0, (byte)'0');
                    Marshal.WriteByte(m_LogFileMappingView, 1, 0);
                    Marshal.WriteByte(m_LogFileMappingView, 2, 0);
                    Marshal.WriteByte(m_LogFileMappingView, 3, 0);
                    Marshal.WriteByte(m_LogFileMappingView, 4, 0);
                }

                // Runs before the file is reloaded; it uses its own mutex and section, apart from
                // the log buffer.
                CreateStartUpLogInfo(configFile);

                // Must come after the mutex exists, because the reload takes that mutex.
                loadLogFileToShaerdMemory();
            }
            catch (Exception)
            {
            }
        }

        public void LogToMemory(int level, string mes)
        {
            // Frame level 2 skips this overload and the three-argument method, so the recorded
            // file and line belong to whoever called this overload.
            LogToMemory(level, mes, 2);
        }

        public void LogToMemory(uint level, string mes)
        {
            LogToMemory((int)level, mes, 2);
        }


        /// <summary>
        /// A caller of this overload picks the frame depth itself; 1 points at its own call site.
        /// </summary>
        public void LogToMemory(int level, string mes, int stackFrameLevel)
        {
            // Each of the four known levels is written only when its ini output mode is
            // eOutputModeNomalOut; other level values are not filtered here.
            if (level == (int)LogLevel.LOG_LEVEL_FATAL && m_iniInfo.levelfatal != OutputMode.eOutputModeNomalOut)
            {
                return;
            }
            if (level == (int)LogLevel.LOG_LEVEL_WARN && m_iniInfo.levelwarn != OutputMode.eOutputModeNomalOut)
            {
                return;
            }
            if (level == (int)LogLevel.LOG_LEVEL_INFO && m_iniInfo.levelinfo != OutputMode.eOutputModeNomalOut)
            {
                return;
            }
            if (level == (int)LogLevel.LOG_LEVEL_DEBUG && m_iniInfo.leveldebug != OutputMode.eOutputModeNomalOut)
            {
                return;
            }

            try
            {
                // The block starts as all spaces so that short fields are space-padded;
                // WriteLogDataOneLine later turns the trailing run of spaces into zero bytes.
                byte[] logBuf = new byte[LOG_BLOCK_SIZE];
                for (int count = 0; count < LOG_BLOCK_SIZE; count++)
                {
                    logBuf[count] = (byte)' ';
                }

                byte[] DateBuf = System.Text.Encoding.Default.GetBytes(DateTime.Now.ToString(datePatt2));
                byte[] LevelBuf = System.Text.Encoding.Default.GetBytes(levelStr[level]);
                byte[] LoggerBuf = System.Text.Encoding.Default.GetBytes(m_iniInfo.logger);

                byte[] ProgramNameBuf;
                byte[] LineNoBuf;
                StackFrame Frame = new StackFrame(stackFrameLevel, true);
                string fileName = Frame.GetFileName();
                // With no source file information for the frame, the placeholders "----" and
                // "9999" fill the program and line fields.
                if (fileName == null)
                {
        	        ProgramNameBuf = System.Text.Encoding.Default.GetBytes("----");
			        LineNoBuf = System.Text.Encoding.Default.GetBytes("9999");
                }
                else
                {
                    ProgramNameBuf = System.Text.Encoding.Default.GetBytes(Path.GetFileName(Frame.GetFileName()));
                    LineNoBuf = System.Text.Encoding.Default.GetBytes(Frame.GetFileLineNumber().ToString());
                }

                int s_count = 0;
                // Only the exact Environment.NewLine sequence is replaced, so a record stays on
                // one line when it is written to the file; the counter caps the loop at about 100
                // passes.
                while (mes.Contains (Environment.NewLine))
                {
                    mes = mes.Replace(Environment.NewLine, " ");
                    s_count++;
                    if (s_count > 100) break;
                }
                byte[] MessageBuf = System.Text.Encoding.Default.GetBytes (mes);

                // Exactly 13 bytes are copied, the length of the MMddHHmmssfff text.
                Buffer.BlockCopy(DateBuf, 0, logBuf, 0, 13);
                Buffer.BlockCopy(LevelBuf, 0, logBuf, 13, LevelBuf.Length);
                Buffer.BlockCopy(LoggerBuf, 0, logBuf, 18, LoggerBuf.Length);
                Buffer.BlockCopy(ProgramNameBuf, 0, logBuf, (18 + 32), ProgramNameBuf.Length);

                if (LineNoBuf.Length < 6)
                {
                    for (int count = 0; count < (6 - LineNoBuf.Length); count++)
                    {
                        logBuf[((18 + 32 + 32) + count)] = (byte)' ';
                    }
                    Buffer.BlockCopy(LineNoBuf, 0, logBuf, (18 + 32 + 32 + 6) - LineNoBuf.Length, LineNoBuf.Length);
                }
                else
                {
                    Buffer.BlockCopy(LineNoBuf, 0, logBuf, (18 + 32 + 32), LineNoBuf.Length);
                }

                // The message field has 256 bytes, but longer messages are cut to 255.
                if (MessageBuf.Length < 256)
                {
                    Buffer.BlockCopy(MessageBuf, 0, logBuf, (18 + 32 + 32 + 6), MessageBuf.Length);
                }
                else
                {
                    Buffer.BlockCopy(MessageBuf, 0, logBuf, (18 + 32 + 32 + 6), 255);
                }

                // Reading the position, writing the block and storing the next position must
                // happen under the shared mutex so that two processes never take the same slot.
                m_LogFileMutex.WaitOne();
                int linePos = GetWritePos();
                WriteLogDataOneLine(logBuf, linePos);
                linePos++;
                // SetWritePos handles the wrap when the new position reaches maxline.
                SetWritePos(linePos);
                logBuf = null;
                Frame = null;
                DateBuf = null;
                LevelBuf = null;
                LoggerBuf = null;
                ProgramNameBuf = null;
                LineNoBuf = null;
                MessageBuf = null;
                m_LogFileMutex.ReleaseMutex();

            }
            catch (Exception)
            {
            }
        }

        public void FileOut()
        {
            // Holds the shared mutex for the whole dump so that no record is written while the
            // file is rebuilt; the release sits after the catch so it also runs after a failure.
            m_LogFileMutex.WaitOne();
            try
            {
                int linePos;

                List<string> outFileLogs = new List<string>();
    
		        linePos = GetWritePos();
                // A non-zero wrapped flag means every slot holds a record, so the oldest ones
                // start at the current write position.
                byte lastEndCount = Marshal.ReadByte(m_LogFileMappingView, 4);

				if (File.Exists(m_iniInfo.filename.ToString()))
				{
					File.Delete(m_iniInfo.filename.ToString());
				}

                // With maxline 5, write position 2 and the flag set, the file gets slots 2, 3, 4,
                // 0 and 1 in that order; without the flag only slots 0 and 1 are written.
                if (lastEndCount > 0)
                {
                    for (int line = linePos; line < m_iniInfo.maxline; line++)
                    {
                        outFileLogs.Add(makeFileOutLogStr(line));
                    }
                }
                for (int line = 0; line < linePos; line++)
                {
                    outFileLogs.Add(makeFileOutLogStr(line));
                }
                string[] outputStr = new string[outFileLogs.Count];
                for (int count = 0; count < outFileLogs.Count; count++)
                {
                    outputStr[count] = outFileLogs[count];
                }
                // The file is deleted first and then written in full, so it always mirrors the
                // buffer and holds no older lines.
                File.WriteAllLines(m_iniInfo.filename.ToString(), outputStr, System.Text.Encoding.Default);

			}
            catch (Exception)
            {
            }
            m_LogFileMutex.ReleaseMutex();
        }

        public void EndLog()
        {
            m_LogFileMutex.Close();
            CTalmevexWin32API.CloseHandle(m_LogFileMappingView);
            CTalmevexWin32API.CloseHandle(m_LogFileMapping);
         }

        //#########################################################################
        //##private メソッド
        //#########################################################################

        /// <summary> 
        /// ファイルから共有メモリに読込んで
        /// </summary> 
        private void loadLogFileToShaerdMemory()
        {
            // Reloads only when the write position is 0, such as in a new section, so a section
            // that already holds records is not overwritten by the file.
            m_LogFileMutex.WaitOne();
            try
            {
                if (GetWritePos() == 0 && File.Exists(m_iniInfo.filename.ToString()))
                {
                    string[] lines = File.ReadAllLines(m_iniInfo.filename.ToString(), System.Text.Encoding.Default);
                
                    int linePos = 0;
                
                    for (int count = 0; count < lines.Length; count++)
                    {
                        // Empty lines and lines that fail to parse do not take a slot; the next
                        // good line goes into the same slot.
                        if (lines[count].Length > 0 && WriteLogDataToSheredMemory(lines[count], linePos))
                        {
                           linePos++;
                        }
                    
                    }
                    // Stores the number of lines loaded, and SetWritePos sets the wrapped flag if
                    // that number reaches maxline.
                    SetWritePos(linePos);
                }
            }
            catch (Exception)
            {
            }
            m_LogFileMutex.ReleaseMutex();
        }

        /// <summary> 
        /// 1行の文字列をLog用の共有メモリに書込む
        /// </summary>
        private bool WriteLogDataToSheredMemory(string s, int linePos)
        {
            // Returns false instead of throwing, so loadLogFileToShaerdMemory can skip a line that
            // is not in the file format.
            bool ret = true;
            try
            {
                byte[] logBuf = WriteLogDataToSheredMemory_Sub1(s);
                
                WriteLogDataOneLine(logBuf, linePos);
                
            }
			catch (Exception)
            {
				ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Reverses makeFileOutLogStr: it drops the separators from a file line and copies each
        /// field to its offset in the block. In the line, the date parts sit at 0, 3, 6, 9, 12 and
        /// 15, then level at 19, logger at 27, program at 62, line at 97 and message from 107. A
        /// line shorter than 107 bytes, or with a message longer than 256 bytes, makes BlockCopy
        /// throw.
        /// </summary>
        private byte[] WriteLogDataToSheredMemory_Sub1(string s)
        {
			byte[] tmpBuf = System.Text.Encoding.Default.GetBytes(s);
            byte[] logBuf = new byte[LOG_BLOCK_SIZE];

            // Zero fill, so padding in a reloaded block is zero bytes and makeFileOutLogStr finds
            // the message end the same way as for new records.
            for (int count = 0; count < logBuf.Length; count++)
            {
                logBuf[count] = 0;
            }

            Buffer.BlockCopy(tmpBuf, 0, logBuf,0,2);
            Buffer.BlockCopy(tmpBuf, 3, logBuf, 2, 2);
            Buffer.BlockCopy(tmpBuf, 6, logBuf, 4, 2);
            Buffer.BlockCopy(tmpBuf, 9, logBuf, 6, 2);
            Buffer.BlockCopy(tmpBuf, 12, logBuf, 8, 2);
            Buffer.BlockCopy(tmpBuf, 15, logBuf, 10, 3);
            Buffer.BlockCopy(tmpBuf, 19, logBuf, 13, 5);
            Buffer.BlockCopy(tmpBuf, 27, logBuf, 18, 32);
            Buffer.BlockCopy(tmpBuf, 62, logBuf, 50, 32);
            Buffer.BlockCopy(tmpBuf, 97, logBuf, 82, 6);
            Buffer.BlockCopy(tmpBuf, 107, logBuf, 88, tmpBuf.Length-107);

            return logBuf;
        }

        /// <summary> 
        /// 出力位置を取得
        /// </summary>
        private int GetWritePos()
        {
            int pos;
            byte[] tmpBuf = new byte[4];
            
            try
            {
                for (int count = 0; count < 4; count++)
                {
                    tmpBuf[count] = Marshal.ReadByte(m_LogFileMappingView,count);
                }
                // Any read or parse failure gives position 0.
                pos = System.Int32.Parse(System.Text.Encoding.Default.GetString(tmpBuf));
                
            }
            catch (Exception)
            {
				pos = 0;
            }

            return pos;
        }

        /// <summary> 
        /// 出力位置を次に進める
        /// </summary> 
        private void SetWritePos(int linePos)
        {
           
            // Reaching maxline resets the digits to "0" and sets the wrapped flag in byte 4, which
            // stays set from then on.
            if (linePos >= m_iniInfo.maxline)
            {
                Marshal.WriteByte(m_LogFileMappingView, 0, (byte)'0');
                Marshal.WriteByte(m_LogFileMappingView, 1, 0);
                Marshal.WriteByte(m_LogFileMappingView, 2, 0);
                Marshal.WriteByte(m_LogFileMappingView, 3, 0);
                Marshal.WriteByte(m_LogFileMappingView, 4, 1);
                
            }
            else
            {
                // Only the digit bytes are written and stale bytes are not cleared; positions only
                // grow between resets, so each new value has at least as many digits as the last.
                string s = linePos.ToString();
                byte[] tmpBuf = System.Text.Encoding.Default.GetBytes(s);
                
                for (int count = 0; count < tmpBuf.Length; count++)
                {
                    Marshal.WriteByte(m_LogFileMappingView, count, tmpBuf[count]);
                }
            }
        }

        /// <summary> 
        /// Log用の共有メモリに1行の文字列を書込む
        /// </summary> 
        private void WriteLogDataOneLine(byte[] logBuf, int linePos)
        {
			// Skips the 5-byte header; for example, slot 2 starts at 2 * 344 + 5 = 693.
			int index = linePos * LOG_BLOCK_SIZE + 5;

            // Turns the trailing run of spaces into zero bytes, which makeFileOutLogStr uses to
            // find where the message ends; the right-aligned line number at 82-87 stops the scan
            // there at the latest.
            for (int count = LOG_BLOCK_SIZE-1; count >= 0; count--)
            {
                if (logBuf [count] != (byte)' ')
                {
                    break;
                }
                logBuf [count] = 0;
            }
            IntPtr temp = IntPtr.Add(m_LogFileMappingView, index);
            //ディスティネーションのアドレスを直値で指定して配列で書き込み
            TalmevexIpcSharedMemoryAllCopy(temp, logBuf, (uint)logBuf.Length);
        }

		/// <summary>
		/// Records each distinct config path in a section shared by all instances: byte 0 counts
		/// the entries and entry i starts at 1 + i * 260. The section name and mutex do not depend
		/// on the log file, so every instance uses the same list.
		/// </summary>
		private void CreateStartUpLogInfo(string configFile)
		{
            try
            {
                string strMutexName;
    		    if (!getOsVersion())
                {
                    strMutexName = "talmevexCommonlog_StartUpLogInfo_mutex";
                }
                else
                {
                    strMutexName = "Global\\talmevexCommonlog_StartUpLogInfo_mutex";
                }

                Mutex mut = new Mutex(false, strMutexName);

                // The count and entries are read and updated only while this mutex is held; each
                // return path releases it first.
                mut.WaitOne();

                if (!getOsVersion())
                {
                    m_hStartUpMapping = CTalmevexWin32API.OpenFileMapping(CTalmevexWin32API.FILE_MAP_ALL_ACCESS, false, MEM_NAME_STARTUP);
                }
                else
                {
                    m_hStartUpMapping = CTalmevexWin32API.OpenFileMapping(CTalmevexWin32API.FILE_MAP_ALL_ACCESS, false, "Global\\StartUpLogInfo");
                }

                if (IntPtr.Zero == m_hStartUpMapping)
                {
                    m_hStartUpMapping = CTalmevexWin32API.CreateFileMapping(CTalmevexWin32API.InvalidHandleValue,IntPtr.Zero,CTalmevexWin32API.PAGE_READWRITE,0,MEM_SIZE_STARTUP,MEM_NAME_STARTUP);
                    m_pStartUpMappingView = CTalmevexWin32API.MapViewOfFile(m_hStartUpMapping,CTalmevexWin32API.FILE_MAP_ALL_ACCESS,0,0,0);
                    // A new section starts with count 0.
                    Marshal.WriteByte(m_pStartUpMappingView, (byte)0);                                                          
                }
                else
                {
                    m_pStartUpMappingView = CTalmevexWin32API.MapViewOfFile(m_hStartUpMapping,CTalmevexWin32API.FILE_MAP_ALL_ACCESS,0,0,0);
                }

                if (m_pStartUpMappingView != IntPtr.Zero)
                {
                    Encoding enc = System.Text.Encoding.Default;
                    byte[] curStateLogBuf = new byte[STARTUP_LOG_BLOCK_SIZE];
                    byte[] writeSJISBuff = enc.GetBytes(configFile);
                    uint readPos;
                    byte topPos;
                    
                    topPos = Marshal.ReadByte(m_pStartUpMappingView);
                    // The duplicate scan runs only when at least two entries exist, so with zero
                    // or one entry the path is added without comparing.
                    if (topPos >= 2)
                    {
                        for (int i = 0; i < topPos; i++)
                        {
                            byte[] readSJISBuff = new byte[STARTUP_LOG_BLOCK_SIZE];
                            readPos = (uint)(i * STARTUP_LOG_BLOCK_SIZE) + 1;
                            for (int u = 0; u < STARTUP_LOG_BLOCK_SIZE; u++)
                            {
                                readSJISBuff[u] = Marshal.ReadByte(m_pStartUpMappingView, (int)readPos);
                                readPos++;
                            }
                            int readCount = 0;
                            // Finds the last non-zero byte so that the padding is not part of the
                            // compared text.
                            for (int u = readSJISBuff.Length - 1; u > 0; u--)
                            {
                                if (readSJISBuff[u] != 0)
                                {
                                    readCount = u + 1;
                                    break;
                                }
                            }
                            string sText = enc.GetString(readSJISBuff, 0, readCount);
                            // Compares upper-cased text, so paths that differ only in letter case
                            // count as the same entry.
                            sText = sText.ToUpper();
                            configFile = configFile.ToUpper();
                            if (sText.CompareTo(configFile) == 0)
                            {
                                mut.ReleaseMutex(); 
                                return;
                            }
                        }
                    }
                    // Once 50 entries are stored, further paths are not recorded.
                    if (topPos >= MAX_STARTUP_MEM_LINE)
                    {
                        mut.ReleaseMutex(); 
                        return;
                    }
                    if (writeSJISBuff.Length <= STARTUP_LOG_BLOCK_SIZE)
                    {
                        for (int i = 0; i < STARTUP_LOG_BLOCK_SIZE; i++)
                        {
                            curStateLogBuf[i] = 0;
                        }
                        Buffer.BlockCopy(writeSJISBuff, 0, curStateLogBuf, 0, writeSJISBuff.Length);
                    }
                    else
                    {
                        Buffer.BlockCopy(writeSJISBuff, 0, curStateLogBuf, 0, (int)STARTUP_LOG_BLOCK_SIZE);
                    }
                    // Writes the new entry after the last one; for example, count 3 gives offset 3
                    // * 260 + 1 = 781.
                    readPos = (uint)topPos * STARTUP_LOG_BLOCK_SIZE + 1;
                    for (int i = 0; i < STARTUP_LOG_BLOCK_SIZE; i++)
                    {
                        Marshal.WriteByte(m_pStartUpMappingView, (int)readPos, curStateLogBuf[i]);
                        readPos++;
                    }
                    topPos++;
                    if (topPos > MAX_STARTUP_MEM_LINE)
                    {
                        topPos = (byte)MAX_STARTUP_MEM_LINE;
                    }
                    // Stores the new count last, after the entry bytes are written.
                    Marshal.WriteByte(m_pStartUpMappingView, topPos);
                }

                mut.ReleaseMutex(); 
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 
        /// 1行の文字列を作る
        /// </summary> 
        private string makeFileOutLogStr(int linePos)
        {
			StringBuilder s = new StringBuilder();

			int count;
			byte[] logBuf = new byte[LOG_BLOCK_SIZE];

    		// Reads one whole block at offset 5 + linePos * 344.
    		CTalmevexLogCommonBase.TalmevexIpcSharedMemoryAllRead(m_LogFileMappingView, (uint)(5 + linePos * LOG_BLOCK_SIZE), LOG_BLOCK_SIZE, logBuf);

            // Builds "MM/dd HH:mm:ss.fff" from the first 13 bytes, then the level, logger, program
            // and line fields in brackets, followed by " - " and the message;
            // WriteLogDataToSheredMemory_Sub1 expects exactly this layout.
            s.Append(System.Text.Encoding.Default.GetString(logBuf, 0 * 1, 1 * 2) + "/");
            s.Append(System.Text.Encoding.Default.GetString(logBuf, 1 * 2, 1 * 2) + " ");
            s.Append(System.Text.Encoding.Default.GetString(logBuf, 2 * 2, 1 * 2) + ":");
            s.Append(System.Text.Encoding.Default.GetString(logBuf, 3 * 2, 1 * 2) + ":");
            s.Append(System.Text.Encoding.Default.GetString(logBuf, 4 * 2, 1 * 2) + ".");
            s.Append(System.Text.Encoding.Default.GetString(logBuf, 5 * 2, 1 * 3));
            s.Append("[" + System.Text.Encoding.Default.GetString(logBuf, 13, 5) + "] ");
            s.Append("[" + System.Text.Encoding.Default.GetString(logBuf, 18, 32) + "] ");
            s.Append("[" + System.Text.Encoding.Default.GetString(logBuf, 50, 32) + "] ");
            s.Append("[" + System.Text.Encoding.Default.GetString(logBuf, 82, 6) + "] - ");

			// Searches from the end of the block for the last non-zero message byte.
			for (count = (LOG_BLOCK_SIZE - 1); count >= 88; count--)
			{
				if (logBuf[count] != 0)
                {
					break;
                }
			}
            // Turns that index into a length from offset 88: a last byte at 99 gives 99 - 87 = 12
            // bytes, and an empty message ends with count 87, giving 0.
            count -= 87;
			// Caps the length at 256 bytes, the size of the message field.
			if (count > 256)
			{
				count = 256;
			}
			s.Append(System.Text.Encoding.Default.GetString(logBuf,88,count));

            return s.ToString();
        }
    }
    
}
