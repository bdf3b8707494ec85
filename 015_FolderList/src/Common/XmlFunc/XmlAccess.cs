/*
 * Converts objects to and from XML with XmlSerializer, using either byte arrays in memory or files
 * on disk, and logs caught failures through CCommonLog.FolderListLog. When reading fails, the
 * reading methods return false and hand back a new default object. One exception is the file
 * reader: an ExternalException there is rethrown as an ApplicationException. The file readers and
 * writers run a single-attempt worker in a loop that sleeps 500 ms after each failure and makes up
 * to 21 attempts. A writer either serializes straight to the target, or goes through a GUID-named
 * temporary file under ..\tmp and then copies it, or pads the data to whole disk sectors, writes
 * it through Win32 with system buffering off and then trims the file back to its true length.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

/// <summary>
/// XML関連アクセスクラス
/// </summary>
/// <checkpoint>2016/12/12 ガベージ強制実行追加</checkpoint>
namespace FolderList.Common.XmlFunc
{
    /// <summary>
    /// XMLアクセスクラス
    /// </summary>
    public class XmlAccess
    {
        #region 定数

        /// <summary>
        /// Win32 values passed to CreateFile and SetFilePointerEx by WriteStreamWithoutBuffer:
        /// CREATE_ALWAYS replaces any existing file, OPEN_EXISTING fails if the file is absent, and
        /// FILE_BEGIN makes the seek distance count from the start of the file.
        /// </summary>
        private const UInt32 GENERIC_WRITE = 0x40000000;
        private const UInt32 CREATE_ALWAYS = 2; // 存在していても作成する
        private const UInt32 OPEN_EXISTING = 3;
        private const UInt32 FILE_ATTRIBUTE_NORMAL = 0x80;
        private const UInt32 FILE_FLAG_WRITE_THROUGH = 0x80000000; //書き込み完了を待つ
        /// <summary>
        /// With this flag Windows requires each write length to be a whole multiple of the volume's
        /// sector size, which is why WriteStreamWithoutBuffer pads the data before writing and
        /// trims it afterwards.
        /// </summary>
        private const UInt32 FILE_FLAG_NO_BUFFERING = 0x20000000; //ライトバッファ無効
        private const UInt32 INVALID_HANDLE_VALUE = 0xffffffff;
        private const UInt32 FILE_BEGIN = 0;

        #endregion


        #region  アンマネージド関数定義

        /// <summary>
        /// Only the bytes-per-sector output is used, to round the write size; the cluster counts
        /// are returned and ignored. With no CharSet given, strings are marshalled as ANSI.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool GetDiskFreeSpace(
            string lpRootPathName,
            out UInt32 lpSectorsPerCluster,
            out UInt32 lpBytesPerSector,
            out UInt32 lpNumberOfFreeClusters,
            out UInt32 lpTotalNumberOfClusters);

        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE, which the caller detects by comparing the
        /// handle with -1.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern IntPtr CreateFile(
            string lpFileName,
            UInt32 dwDesiredAccess,
            UInt32 dwShareMode,
            IntPtr lpSecurityAttributes,
            UInt32 dwCreationDisposition,
            UInt32 dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("Kernel32.dll")]
        private static extern bool WriteFile(
            IntPtr hFile,
            byte[] lpBuffer,
            UInt32 nNumberOfBytesToWrite,
            out UInt32 lpNumberOfBytesWritten,
            IntPtr lpOverlapped);

        [DllImport("Kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hFile);

        /// <summary>
        /// Passing IntPtr.Zero for the new-position pointer means the resulting position is not
        /// returned; only the success flag is checked.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool SetFilePointerEx(
            IntPtr hFile,
            Int64 liDistanceToMove,
            IntPtr lpNewFilePointer,
            UInt32 dwMoveMethod);

        [DllImport("Kernel32.dll")]
        private static extern bool SetEndOfFile(IntPtr hFile);

        #endregion

        #region メソッド

        #region XML関連変換

        /// <summary>
        /// XML変換(構造体→メモリ)
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="structMem">構造体メモリ</param>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <returns></returns> 
        public static bool XMLStruct2Mem<XMLType>(XMLType structMem, out byte[] xmlMem)
        {
            // Counts out-of-memory failures; when it reaches 10 the method gives up.
            int loopCount = 0;
            bool retvalue = false;

            // Each pass builds a fresh stream and serializer. Only the out-of-memory path loops
            // back with continue, and every other path leaves with break, so there are at most 10
            // attempts.
            while (true)
            {
                try
                {
                    MemoryStream writer = new MemoryStream();
                    XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
                    try
                    {
                        // Out-of-memory here is logged, the stream is disposed and the exception
                        // is rethrown so the outer catch can count it and retry. Any other
                        // serialization error ends the method with false at once, without a retry.
                        serializer.Serialize(writer, structMem);
                    }
                    catch (OutOfMemoryException)
                    {
                        CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2Mem() OutOfMemoryException");
                        writer.Close();
                        writer.Dispose();
                        xmlMem = null;
                        throw;
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2Mem()_2 : " + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, ex.StackTrace);
                        writer.Close();
                        xmlMem = null;
                        retvalue = false;
                        break;
                    }
                    // ToArray copies only the bytes written, not the stream's spare capacity.
                    xmlMem = writer.ToArray();
                    writer.Close();
                    // メモリ解放のため
                    writer = null;
                    serializer = null;
                    retvalue = true;
                    break;
                }
                catch (OutOfMemoryException ex)
                {
                    // Example: the first failure makes loopCount 1, sleeps 500 ms, forces a
                    // collection and retries. The tenth failure still sleeps, but then returns
                    // false with xmlMem null instead of retrying.
                    loopCount++;
                    CCommonLog.FolderListLog.LogToMemory(0, String.Format("XMLStruct2Mem() OutOfMemoryException リトライ処理開始 loopCount : {0}", loopCount));
                    System.Threading.Thread.Sleep(500);
                    if (10 == loopCount)
                    {
                        // リトライ回数を越えた場合 呼出し元の処理に戻す
                        CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2Mem() OutOfMemoryException リトライ失敗");
                        CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, ex.StackTrace);
                        xmlMem = null;
                        retvalue = false;
                        break;
                    }

                    CCommonLog.FolderListLog.LogToMemory(3, String.Format("XMLStruct2Mem() before check start Conunt : {0}", loopCount));
                    // Collect, wait for finalizers, then collect again, so that objects released
                    // by finalizers are also reclaimed before the next attempt.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    CCommonLog.FolderListLog.LogToMemory(3, String.Format("[TALMEVEXImgIFCs ]CorrectImg() after check start Conunt : {0}", loopCount));
                    continue;
                }
                catch (Exception ex)
                {
                    //other	
                    xmlMem = null;
                    // Reached for failures outside the Serialize call, such as building an
                    // XmlSerializer for a type it cannot handle; these are logged and not retried.
                    CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2Mem()_3 : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, ex.StackTrace);
                    retvalue = false;
                }
                // Exit for the generic catch; the success, inner-failure and retry-limit paths
                // have already left through their own break.
                break;
            }
            return (retvalue);
        }

        /// <summary>
        /// XML変換:構造体からメモリ(BOM無し、Encoding指定)
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="structMem">構造体メモリ</param>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <returns></returns>
        public static bool XMLStruct2MemUTF16NoBOM<XMLType>(XMLType structMem, out byte[] xmlMem)
        {
            // 1.UTF-16エンコード処理
            // バイトオーダマーク(BOM)を返さないUTF-16エンコードオブジェクトを初期化します
            UnicodeEncoding unicode = new UnicodeEncoding(false, false);
            // The first false selects little-endian byte order. Because the settings carry this
            // encoding, the XML declaration written by XmlWriter names utf-16.
            XmlWriterSettings settings = new XmlWriterSettings();

            // BOM削除
            settings.Encoding = unicode;

            MemoryStream writer = new MemoryStream();
            XmlWriter xmlWrite = XmlWriter.Create(writer, settings);

            XmlSerializer serializer = new XmlSerializer(typeof(XMLType));

            // Unlike XMLStruct2Mem there is no retry: any failure, out-of-memory included, returns
            // false with xmlMem null.
            try
            {
                serializer.Serialize(xmlWrite, structMem);
            }
            catch (Exception ex)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2MemUTF16NoBOM()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, ex.StackTrace);
                writer.Close();
                xmlMem = null;
                return false;
            }
            xmlMem = writer.ToArray();

            writer.Close();
            unicode = null;
            settings = null;
            writer = null;
            serializer = null;
            return true;
        }

        /// <summary>
        /// XML変換(メモリ→構造体)
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <param name="structMem">構造体メモリ</param>
        /// <returns></returns>
        public static bool XMLMem2Struct<XMLType>(byte[] xmlMem, out XMLType structMem) where XMLType : new()
        {
            MemoryStream mStream = null;
            try
            {
                // 終端のNullを除いたメモリを再度作成して XmlSerializerの範囲外参照エラーを回避する
                int EndPosition = 0;
                // Scans backward for the last non-zero byte, so trailing zero bytes are cut off
                // before parsing. Example: a 10-byte array whose last two bytes are 0 gives
                // EndPosition 7 and an 8-byte copy.
                for (int i = xmlMem.Length - 1; i >= 0; i--)
                {
                    if (xmlMem[i] != 0x00)
                    {
                        EndPosition = i;
                        break;
                    }
                }
                // If no byte is non-zero, EndPosition stays 0. An all-zero array then yields a
                // one-byte copy that fails to parse, and an empty array makes BlockCopy throw;
                // both cases end in the catch with false.
                byte[] newmenMem = new byte[EndPosition + 1];
                Buffer.BlockCopy(xmlMem, 0, newmenMem, 0, EndPosition + 1);

                mStream = new MemoryStream(newmenMem);

                // デシリアライズ
                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
                // DTDs are refused and no resolver is set, so the reader fetches no external
                // entities or documents while parsing.
                XmlReader xmlReader = XmlReader.Create(mStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                structMem = (XMLType)serializer.Deserialize(xmlReader);

                mStream.Close();

                // メモリ解放のため
                mStream = null;
                serializer = null;
                return true;
            }
            catch (Exception e)
            {
                // 変換したXMLをTempに吐く、エラー原因を調査するため

                char[] spaceChar = new char[xmlMem.Length];
                // On failure the raw input is dumped, not the trimmed copy. Each byte is widened
                // to one char, so a multi-byte UTF-8 sequence appears as separate characters in
                // the dump.
                for (int i = 0; i < xmlMem.Length; i++)
                {
                    spaceChar[i] = (char)xmlMem[i];
                }

                // GetTempFileName creates a new empty, uniquely named file in the user's temp
                // folder and returns its path. The dump overwrites that file, and its path is
                // logged so the data can be inspected.
                string xmlFile = Path.GetTempFileName();
                System.IO.StreamWriter writer = new System.IO.StreamWriter(xmlFile);
                writer.Write(spaceChar);
                writer.Close();
                CCommonLog.FolderListLog.LogToMemory(0, "XMLMem2Struct()_1 : xml file = " + xmlFile);

                CCommonLog.FolderListLog.LogToMemory(0, "XMLMem2Struct()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);

                // On failure callers get a new default instance rather than null, which is why
                // XMLType needs a parameterless constructor.
                structMem = new XMLType();
                if (mStream != null)
                {
                    mStream.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// XML変換(メモリ→string)
        /// </summary>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <returns>変換文字列</returns>
        /// <history>
        /// 2007/06/15作成
        /// </history>
        public static string XMLMem2String(byte[] xmlMem)
        {
            try
            {
                // A null array throws inside the try and yields string.Empty, the same result as
                // an empty array. A leading UTF-8 byte order mark, if present, stays in the string
                // as U+FEFF.
                return System.Text.Encoding.UTF8.GetString(xmlMem);
            }
            catch (Exception e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLMem2String()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// XML変換(string→メモリ)
        /// </summary>
        /// <param name="xmlString">XML格納文字列</param>
        /// <returns>変換メモリ</returns>
        /// <history>
        /// 2007/06/15作成
        /// </history>
        public static byte[] XMLString2Mem(string xmlString)
        {
            try
            {
                // Returns the UTF-8 bytes without a byte order mark; a null string is logged and
                // returns null.
                return System.Text.Encoding.UTF8.GetBytes(xmlString);
            }
            catch (Exception e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLString2Mem()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                return null;
            }
        }
        /// <summary>
        /// XML変換(XMLファイル→構造体)
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="xmlPath">XMLファイルパス</param>
        /// <param name="structMem">構造体メモリ</param>
        /// <returns>変換結果</returns>
        /// <history>
        /// 2007/06/15作成
        /// </history>
        public static bool XMLFile2Struct<XMLType>(string xmlPath, out XMLType structMem) where XMLType : new()
        {
            int tryCount = 0;
            bool retStatus = true;
            bool retValue;
            // A missing file is not retried: the method returns false at once with a default
            // object and logs nothing.
            if (!File.Exists(xmlPath))
            {
                structMem = new XMLType();
                return false;
            }
            // 2017-02-03 変換に失敗した場合はリトライを行う baseinfoを読むときに失敗しやすいため
            do
            {
                // Attempts run with tryCount 0 through 20. A file that never parses is therefore
                // tried 21 times, with a 500 ms sleep after each, about 10.5 seconds, before false
                // is returned. An ApplicationException from the worker is not caught here and ends
                // the loop at once.
                retValue = XMLFile2StructSub<XMLType>(xmlPath, out structMem);
                if (retValue) break;
                System.Threading.Thread.Sleep(500);
                tryCount++;
            } while (tryCount <= 20);
            // tryCount exceeds 20 only when every attempt failed; a success breaks out with
            // tryCount at most 20.
            if (tryCount > 20)
            {
                retStatus = false;
            }
            return retStatus;
        }
        public static bool XMLFile2StructSub<XMLType>(string xmlPath, out XMLType structMem) where XMLType : new()
        {
            FileStream fs = null;
            bool isRead = false;
            try
            { 
            //アトリビュートチェック
            if ((File.GetAttributes(xmlPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // A read-only file has the flag cleared for the duration of the read. isRead
                // records this so the finally block can set the flag back whether the read
                // succeeds, returns false or throws.
                File.SetAttributes(xmlPath, File.GetAttributes(xmlPath) & ~FileAttributes.ReadOnly);
                isRead = true;
            }

            // ファイル指定
            fs = new FileStream(xmlPath, FileMode.Open, FileAccess.Read);

            //XML⇒構造体変換
            XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
            // Same reader settings as XMLMem2Struct: DTDs are refused and no external resources
            // are resolved.
            XmlReader xmlReader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            structMem = (XMLType)serializer.Deserialize(xmlReader);
            fs.Close();

            fs = null;
            serializer = null;

            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLFile2StructSub()_System.Runtime.InteropServices.ExternalException : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                // This failure is turned into a new ApplicationException with no message or inner
                // exception. It is not retried: it escapes the loop in XMLFile2Struct.
                throw new ApplicationException();
            }
            catch (Exception e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLFile2StructSub()_Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                structMem = new XMLType();
                if (fs != null)
                {
                    fs.Close();
                }
                return false;
            }
            finally
            {
                if (isRead)
                {
                    // Restores the read-only flag cleared above, using the attributes as they are
                    // at this moment.
                    File.SetAttributes(xmlPath, File.GetAttributes(xmlPath) | FileAttributes.ReadOnly);
                }
            }
            return true;
        }
        /// <summary>
        /// XML変換(構造体→XMLファイル、バッファ無し)
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="structMem">構造体メモリ</param>
        /// <param name="xmlPath">XMLファイルパス</param>
        /// <returns>変換結果</returns>
        public static bool XMLStruct2FileWithoutBuffer<XMLType>(XMLType structMem, string xmlPath)
        {
            // Retries the unbuffered write up to 21 times with 500 ms after each failure, like
            // XMLStruct2File.
            int tryCount = 0;
            do
            {
                if (XMLStruct2FileSubWithoutBuffer<XMLType>(structMem, xmlPath))
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
                tryCount++;
            } while (tryCount <= 20);
            // True is returned even when all 21 attempts fail; failures show only in the log.
            return true;
        }

        private static void WriteStreamWithoutBuffer(MemoryStream stream, string strDst)
        {
            IntPtr handle = IntPtr.Zero; //!< ファイルハンドル

            try
            {
                uint bytesPerSector = 0;
                uint sectorsPerCluster = 0;
                uint numberOfFreeClusters = 0;
                uint totalNumberOfClusters = 0;

                //セクタサイズの取得
                if (GetDiskFreeSpace(
                    Path.GetPathRoot(strDst),
                    out sectorsPerCluster,
                    out bytesPerSector,
                    out numberOfFreeClusters,
                    out totalNumberOfClusters) == false)
                {
                    throw (new ApplicationException("GetDiskFreeSpace failed."));
                }

                // The true data size, kept so the padded file can be cut back to it at the end.
                Int64 length = stream.Length;
                // Rounds up to a whole number of sectors. Example with 512-byte sectors: length
                // 1000 gives ((999 / 512) + 1) * 512 = 1024, length 512 stays 512, and length 0
                // stays 0.
                Int64 lengthInSector = (length == 0) ? 0 : (((length - 1) / (Int64)bytesPerSector) + 1) * (Int64)(bytesPerSector);

                // SetLength fills the stream with zero bytes up to the sector boundary, so the
                // unbuffered write covers whole sectors.
                stream.SetLength(lengthInSector);
                stream.Flush();
                stream.Close();

                //セクタサイズ単位のバッファで管理しているデータを書き込む
                //ファイルを作る
                handle = CreateFile(strDst, GENERIC_WRITE, 0, IntPtr.Zero, CREATE_ALWAYS,
                    FILE_ATTRIBUTE_NORMAL | FILE_FLAG_NO_BUFFERING | FILE_FLAG_WRITE_THROUGH, IntPtr.Zero);
                // CREATE_ALWAYS replaces any existing file, and share mode 0 denies other opens
                // until CloseHandle. A handle equal to -1 is the failure value.
                if (unchecked((int)handle) == -1)
                {

                    throw (new ApplicationException("CreateFile failed."));

                }

                // Writes the whole padded buffer in one call. The count of bytes written lands in
                // numberOfFreeClusters and is not read.
                if (!WriteFile(handle, stream.GetBuffer(), (uint)lengthInSector, out numberOfFreeClusters, IntPtr.Zero))
                {

                    throw (new ApplicationException("WriteFile failed."));

                }
                //ファイルを閉じる
                CloseHandle(handle);
                handle = IntPtr.Zero;

                //ファイルを開いて本来のデータサイズに調整
                handle = CreateFile(strDst, GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING,
                FILE_ATTRIBUTE_NORMAL | FILE_FLAG_WRITE_THROUGH, IntPtr.Zero);

                // The file is reopened without FILE_FLAG_NO_BUFFERING, and the seek and
                // SetEndOfFile below cut off the zero padding. Example: the 1024 bytes written
                // shrink back to the original 1000.
                if (unchecked((int)handle) == -1)
                {

                    throw (new ApplicationException("CreateFile failed. 2"));

                }

                if (!SetFilePointerEx(handle, length, IntPtr.Zero, FILE_BEGIN))
                {

                    throw (new ApplicationException("SetFilePointerEx failed."));

                }
                if (!SetEndOfFile(handle))
                {

                    throw (new ApplicationException("SetEndOfFile failed."));

                }
                //閉じる
                CloseHandle(handle);
                handle = IntPtr.Zero;

            }
            catch (Exception e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                // Each failing step is logged and rethrown, so the caller sees the
                // ApplicationException naming that step.
                throw;
            }
            finally
            {//エラーの場合ハンドルはクローズする				
                // Releases the handle if an exception left it open; after a normal close it was
                // already reset to IntPtr.Zero.
                CloseHandle(handle);
                handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Reads the whole source file into memory and writes it to strDst through the same padded,
        /// unbuffered path. A missing source makes ReadAllBytes throw before strDst is touched.
        /// </summary>
        private static void CopyFileWithoutBuffer(string strSrc, string strDst)
        {
            //バッファを使わないコピーを行う
            MemoryStream stream = new MemoryStream();

            //ファイルを一括読込み
            byte[] buffer = File.ReadAllBytes(strSrc);

            //ストリームに書き込み
            stream.Write(buffer, 0, buffer.Length);

            WriteStreamWithoutBuffer(stream, strDst);
        }

        private static bool XMLStruct2FileSubWithoutBuffer<XMLType>(XMLType structMem, string xmlPath)
        {
            // Before serializing, the current file at xmlPath is copied to ..\tmp\ under its own
            // file name, resolved against the process's current directory, which replaces any
            // earlier copy there. If xmlPath does not exist yet or the copy fails, the attempt
            // returns false before any new data is written.
            try
            {
                //コピー処理
                //過去履歴用としてコピーしておく
                CopyFileWithoutBuffer(xmlPath, System.IO.Path.GetFullPath(String.Format("..\\tmp\\{0}", System.IO.Path.GetFileName(xmlPath))));

                //バッファを使わない書き込みを行う
                MemoryStream fileStream = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));

                // シリアライズしてストリームに格納
                serializer.Serialize(fileStream, structMem);

                // The position left by Serialize does not matter, because WriteStreamWithoutBuffer
                // works from the stream's Length and its backing buffer.
                WriteStreamWithoutBuffer(fileStream, xmlPath);
            }
            catch (Exception ex)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2FileSubWithoutBuffer()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, ex.StackTrace);
                return false;
            }


            return true;
        }

        /// <summary>
        /// XML変換(構造体→XMLファイル)
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="structMem">構造体メモリ</param>
        /// <param name="xmlPath">XMLファイルパス</param>
        /// <returns>変換結果</returns>
        public static bool XMLStruct2File<XMLType>(XMLType structMem, string xmlPath)
        {
            // Defaults to the temporary-file route of XMLStruct2FileSub.
            return XMLStruct2File<XMLType>(structMem, xmlPath, true);
        }

        public static bool XMLStruct2File<XMLType>(XMLType structMem, string xmlPath, bool FileCopy)
        {
            //リトライの最大値も決めておく
            int tryCount = 0;
            do
            {
                bool retValue;
                // FileCopy true writes through a temporary file and copies it over xmlPath; false
                // serializes directly onto xmlPath with XMLStruct2FileSub2.
                if (FileCopy)
                {
                    retValue = XMLStruct2FileSub<XMLType>(structMem, xmlPath);
                }
                else
                {
                    retValue = XMLStruct2FileSub2<XMLType>(structMem, xmlPath);
                }
                if (retValue)
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
                tryCount++;
            } while (tryCount <= 20);

            // Returns true in every case, even after 21 failed attempts 500 ms apart, so only the
            // log shows a failed write.
            return true;
        }


        /// <summary>
        /// XML変換(構造体→XMLファイル) 処理詳細
        /// </summary>
        /// <typeparam name="XMLType">XMLタイプ</typeparam>
        /// <param name="structMem">構造体メモリ</param>
        /// <param name="xmlPath">XMLファイルパス</param>
        /// <returns>変換結果</returns>
        public static bool XMLStruct2FileSub2<XMLType>(XMLType structMem, string xmlPath)
        {
            FileStream fs = null;
            try
            {
                // ディレクトリが未作成の場合はここで作成を行う
                string XMLDirectory = System.IO.Path.GetDirectoryName(xmlPath);
                // For a bare file name, GetDirectoryName returns an empty string, which
                // CreateDirectory rejects. That attempt then fails and returns false.
                System.IO.Directory.CreateDirectory(XMLDirectory);
                // ファイル指定
                fs = new FileStream(xmlPath, FileMode.Create);


                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
                // FileMode.Create truncates an existing target as soon as it is opened, before any
                // XML is written to it.
                serializer.Serialize(fs, structMem);
                fs.Flush();
                fs.Close();

                fs = null;
                serializer = null;
            }
            catch (Exception e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2FileSub()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                if (fs != null)
                {
                    fs.Flush();
                    fs.Close();
                }
                return false;
            }
            return true;
        }

            /// <summary>
            /// XML変換(構造体→XMLファイル)
            /// </summary>
            /// <typeparam name="XMLType">XMLタイプ</typeparam>
            /// <param name="structMem">構造体メモリ</param>
            /// <param name="xmlPath">XMLファイルパス</param>
            /// <returns>変換結果</returns>
        public static bool XMLStruct2FileSub<XMLType>(XMLType structMem, string xmlPath)
        {
            //ファイル直接処理をなくす
            //テンポラリを作成して、テンポラリに保存を行い、出来上がったファイルをコピーする
            FileStream fs = null;
            try
            {
                //----------------------------------------------------------
                //ローカルファイルを作成してそこに書き込む
                Guid dirGUID = Guid.NewGuid();
                // The temporary name joins the target's base name and a new GUID with no separator
                // or extension, in ..\tmp relative to the current directory, so concurrent writers
                // of the same target do not share a temp file. Only the target's folder is created
                // below, so ..\tmp must already exist. After serializing, File.Copy overwrites
                // xmlPath and the temp file is deleted.
                string TmpFilePath = String.Format("..\\tmp\\Struct2File_{0}{1}",
                    System.IO.Path.GetFileNameWithoutExtension(xmlPath), dirGUID.ToString());

                // ディレクトリが未作成の場合はここで作成を行う
                string XMLDirectory = System.IO.Path.GetDirectoryName(xmlPath);
                System.IO.Directory.CreateDirectory(XMLDirectory);


                // ファイル指定
                fs = new FileStream(TmpFilePath, FileMode.Create);

                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
                serializer.Serialize(fs, structMem);
                fs.Flush();
                fs.Close();

                fs = null;
                serializer = null;

                // ----------
                //コピー処理
                File.Copy(TmpFilePath, xmlPath, true);
                // 不要なTmpファイルは削除を行う
                File.Delete(TmpFilePath);
                // Opening the target in Append mode and closing it without writing leaves its
                // content unchanged.
                FileStream fs2 = new FileStream(xmlPath, FileMode.Append);
                fs2.Flush();
                fs2.Close();
                // ----------
            }
            catch (Exception e)
            {
                CCommonLog.FolderListLog.LogToMemory(0, "XMLStruct2FileSub()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.FolderListLog, e.StackTrace);
                if (fs != null)
                {
                    fs.Flush();
                    fs.Close();
                }
                return false;
            }



            return true;

        }
        #endregion
#endregion

    }
}
