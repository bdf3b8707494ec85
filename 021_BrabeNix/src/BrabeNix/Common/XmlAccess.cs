/*
 * Converts objects to and from XML with XmlSerializer, in memory, as strings and as files, and
 * logs every failure through CCommonLog. File reads and writes are retried up to 21 times, 500 ms
 * apart. XMLFile2Struct repeats XMLFile2StructSub, and XMLStruct2File repeats either
 * XMLStruct2FileSub, which writes a temporary file under ..\tmp and copies it over the target, or
 * XMLStruct2FileSub2, which writes the target directly. XMLStruct2FileWithoutBuffer goes through
 * Win32 calls: it writes a sector-padded buffer with write-through and no buffering, then cuts the
 * file back to its real length. The ..\tmp paths are relative to the current working directory.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace BrabeNix.Common
{
    public class XmlAccess
    {
        #region DLLimport
        #region メンバ宣言
        // ファイルの書き込みアクセス
        private const uint GENERIC_WRITE                 = 0x40000000;
        // 常に作成
        private const uint CREATE_ALWAYS                 = 2;
        // 存在するファイルを開く
        private const uint OPEN_EXISTING                 = 3;
        // ファイル属性なし
        private const uint FILE_ATTRIBUTE_NORMAL         = 0x80;
        // 書き込み後フラッシュするよう要求する
        private const uint FILE_FLAG_WRITE_THROUGH       = 0x80000000;
        // キャッシュしない
        private const uint FILE_FLAG_NO_BUFFERING        = 0x20000000;
        // 無効なハンドル値
        private const uint INVALID_HANDLE_VALUE          = 0xffffffff;
        // ファイルの先頭
        private const uint FILE_BEGIN                    = 0;
        #endregion

        /// <summary>
        /// Kernel32 GetDiskFreeSpace; only the bytes per sector are used, to size unbuffered
        /// writes.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError=false)]
        private static extern bool GetDiskFreeSpace(
            string lpRootPathName,
            out uint lpSectorsPerCluster,
            out uint lpBytesPerSector,
            out uint lpNumberOfFreeClusters,
            out uint lpTotalNumberOfClusters);

        /// <summary>
        /// Kernel32 CreateFile returns INVALID_HANDLE_VALUE, which is -1, on failure, and the
        /// callers test for that value.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = false)]
        private static extern IntPtr CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        /// <summary>
        /// With FILE_FLAG_NO_BUFFERING, Windows requires the byte count to be a multiple of the
        /// sector size, which is why the data is padded before this call.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = false)]
        private static extern bool WriteFile(
            IntPtr hFile,
            byte[] lpBuffer,
            uint nNumberOfBytesToWrite,
            out uint lpNumberOfBytesWritten,
            IntPtr lpOverlapped);

        [DllImport("Kernel32.dll", SetLastError = false)]
        private static extern bool CloseHandle(IntPtr hFile);

        /// <summary>
        /// Moves the file pointer; used with SetEndOfFile to cut a file to an exact length.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = false)]
        private static extern bool SetFilePointerEx(
            IntPtr hFile,
            long liDistanceToMove,
            IntPtr lpNewFilePointer,
            uint dwMoveMethod);

        [DllImport("Kernel32.dll", SetLastError = false)]
        private static extern bool SetEndOfFile(IntPtr hFile);

        #endregion
        #region メソッド

        /// <summary>
        /// 構造体をXMLメモリに変換する
        /// </summary>
        /// <typeparam name="XMLType">XMLに変換する構造体の型</typeparam>
        /// <param name="structMem">構造体</param>
        /// <param name="xmlMem">XMLデータ格納先byte型メモリ</param>
        /// <returns>成功：true　失敗:false</returns>
        public static bool XMLStruct2Mem<XMLType>(
            XMLType structMem,
            out Byte[] xmlMem)
        {
            // Counts out-of-memory failures; after the tenth the method gives up with false.
            int loopCount = 0;
            bool bResult = false;
            // Every path leaves the loop by break except the out-of-memory retry, which continues.
            while (true)
            {
                try
                {
                    // A new stream and serializer are built on every attempt, so each retry starts
                    // from nothing.
                    System.IO.MemoryStream mStreamObj = new MemoryStream();
                    System.Xml.Serialization.XmlSerializer xmlSerObj = new XmlSerializer(typeof(XMLType));

                    try
                    {
                        // An out-of-memory error here closes the stream and is rethrown to the
                        // outer handler, which retries. Any other serializer error ends the method
                        // with false and no retry.
                        xmlSerObj.Serialize(mStreamObj, structMem);
                    }
                    catch (OutOfMemoryException)
                    {
                        // 必要なメモリサイズがほしい
                        mStreamObj.Close();
                        mStreamObj.Dispose();
                        xmlMem = null;
                        throw;                                          // --> 外に投げる
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.logger.Fatal("XMLStruct2Mem()_2 : " + ex.Message + " : " + ex.GetType().ToString());
                        CCommonLog.putLogStackTrace(ex.StackTrace);
                        mStreamObj.Close();
                        xmlMem = null;
                        bResult = false;
                        break;
                    }

                    // ToArray copies only the bytes written, not the stream's whole capacity.
                    xmlMem = mStreamObj.ToArray();
                    mStreamObj.Close();
                    mStreamObj = null;
                    xmlSerObj = null;
                    bResult = true;
                }
                catch (OutOfMemoryException memoryEx)
                {
                    // メモリ確保についてリトライ処理をする
                    ++loopCount;
                    CCommonLog.logger.Fatal("XMLStruct2Mem() OutOfMemoryException リトライ処理開始 loopCount : " + loopCount);
                    System.Threading.Thread.Sleep(500);
                    // Every failure waits 500 ms first, so at most ten attempts are made and the
                    // tenth failure logs the trace and stops.
                    if (10 == loopCount)
                    {
                        // ログを取って終了
                        CCommonLog.logger.Fatal("XMLStruct2Mem() OutOfMemoryException リトライ失敗");
                        CCommonLog.putLogStackTrace(memoryEx.StackTrace);
                        xmlMem = null;
                        bResult = false;
                        break;
                    }

                    // ゴミ掃除を行うルーチンを呼び出す
                    CCommonLog.logger.Fatal(string.Format("XMLStruct2Mem() before check start Conunt : {0}", loopCount));
                    MemoryManagement memorymanager = new MemoryManagement();
                    // Probes up to 10 MB before and after a full collection. Finalizers run
                    // between the two GC.Collect calls, so objects they release can be collected
                    // by the second.
                    memorymanager.CheckMemorySize(1, 10);   // 実メモリが足りるかどうか調査する
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    CCommonLog.logger.Fatal(string.Format("[TALMEVEXImgIFCs ]CorrectImg() after check start Conunt : {0}", loopCount));
                    memorymanager.CheckMemorySize(1, 10);   // 実メモリが足りるかどうか調査する
                    continue;
                }
                catch (Exception ex)
                {
                    xmlMem = null;
                    CCommonLog.logger.Fatal("XMLStruct2Mem()_3 : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(ex.StackTrace);
                    bResult = false;
                }
                break;
            }

            // True only after a completed serialization; xmlMem is null on every failure path.
            return (bResult);
        }
        /// <summary>
        /// 構造体をBOMなしUTF16エンコードにしてXMLメモリに変換する。
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="structMem"></param>
        /// <param name="xmlMem"></param>
        /// <returns></returns>
        public static bool XMLStruct2MemUTF16NoBOM<XMLType>(
            XMLType structMem,
            out Byte[] xmlMem)
        {
            // Little-endian UTF-16 with the byte order mark turned off.
            UnicodeEncoding uniEncoding = new UnicodeEncoding(false, false);
            XmlWriterSettings settings = new XmlWriterSettings();
            
            // 文字コードをUTF16(BOMなし)にすればいい模様。
            // でもこれでもバイト配列見るとBOMありと同じ気がするのは気のせいだろうか。
            // とりあえず、そのままXmlWriterで出すと、BOMも出力してしまうので、MemoryStreamに出力して、
            // のっとる形にした。
            settings.Encoding = uniEncoding;

            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            // The writer targets a MemoryStream, so the bytes come back through ToArray rather
            // than from a file.
            XmlWriter xw = XmlWriter.Create(memStream, settings);
            XmlSerializer xmlSer = new XmlSerializer(typeof(XMLType));

            try
            {
                xmlSer.Serialize(xw, structMem);
            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLStruct2MemUTF16NoBOM()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                memStream.Close();
                xmlMem = null;
                return (false);
            }

            // The returned bytes are UTF-16, so read them back with a UTF-16 encoding, not with
            // XMLMem2String, which decodes UTF-8.
            xmlMem = memStream.ToArray();
            memStream.Close();
            uniEncoding = null;
            settings = null;
            memStream = null;
            xmlSer = null;
            return (true);
        }


        /// <summary>
        /// XMLメモリを構造体に変換する
        /// </summary>
        /// <typeparam name="XMLType">構造体の型</typeparam>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <param name="structMem">変換する構造体</param>
        /// <returns>成功:true 失敗:false</returns>
        public static bool XMLMem2Struct<XMLType>(
            Byte[] xmlMem,
            out XMLType structMem)
            where
            XMLType: new()
        {
            MemoryStream mStreamObj = null;
            try
            {
                // Trailing zero bytes are cut off before parsing: a 10-byte array holding 7 bytes
                // of XML then 3 zeros gives a 7-byte copy. An all-zero array leaves index 0, so
                // one zero byte is parsed and fails.
                int lastXmlMemIndex = 0;
                for (int i = xmlMem.Length - 1; i >= 0; i--)
                {
                    if (xmlMem[i] != 0)
                    {
                        lastXmlMemIndex = i;
                        break;
                    }
                }
                Byte[] xmlMemWk;
                xmlMemWk = new byte[lastXmlMemIndex + 1];
                System.Buffer.BlockCopy(xmlMem, 0, xmlMemWk, 0, lastXmlMemIndex + 1);
                mStreamObj = new MemoryStream(xmlMemWk);

                XmlSerializer xmlSerObj = new XmlSerializer(typeof(XMLType));
                structMem = (XMLType)xmlSerObj.Deserialize(mStreamObj);
           
                mStreamObj.Close();
                mStreamObj = null;
                xmlSerObj = null;
                return (true);
            }
            catch (Exception ex)
            {
                // On failure the raw bytes are dumped to a new temporary file named in the log,
                // each byte widened to one char, so multi-byte characters appear byte by byte. The
                // caller gets a default-constructed object and false.
                char[] tmpCh = new char[xmlMem.Length];
                for (int i = 0; i < xmlMem.Length; i++)
                {
                    tmpCh[i] = (char)(xmlMem[i]);
                }
                string path = Path.GetTempFileName();
                StreamWriter xmlFileObj = new StreamWriter(path);
                xmlFileObj.Write(tmpCh);
                xmlFileObj.Close();

                CCommonLog.logger.Fatal("XMLMem2Struct()_1 : xml file = "+path);
                CCommonLog.logger.Fatal("XMLMem2Struct()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                structMem = new XMLType();
                if (mStreamObj != null)
                {
                    mStreamObj.Close();
                }
                return (false);
            }
        }
        /// <summary>
        /// XMLメモリを文字列に変換する。
        /// </summary>
        /// <param name="xmlMem"></param>
        /// <returns></returns>
        public static string XMLMem2String(Byte[] xmlMem)
        {
            try
            {
                // Decodes as UTF-8; a null array throws inside the try, so the result is an empty
                // string.
                string str = System.Text.Encoding.UTF8.GetString(xmlMem);
                return (str);
            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLMem2String()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                return (string.Empty);
            }
        }
        /// <summary>
        /// 文字列をXMLメモリに変換する
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public static Byte[] XMLString2Mem(string xmlString)
        {
            try
            {
                // Encodes as UTF-8 without a byte order mark; a null string gives null.
                Byte[] xmlMem = System.Text.Encoding.UTF8.GetBytes(xmlString);
                return (xmlMem);
            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLString2Mem()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                return (null);
            }
        }
        /// <summary>
        /// ファイルをXMLメモリに変換する。
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="xmlPath"></param>
        /// <param name="structMem"></param>
        /// <returns></returns>
        public static bool XMLFile2Struct<XMLType>(
            string xmlPath,
            out XMLType structMem)
            where 
            XMLType: new()
        {
            int loopCount = 0;
            bool retry = true;

            // A missing file fails at once, with a default object and no retries.
            if (false == File.Exists(xmlPath))
            {
                structMem = new XMLType();
                return (false);
            }

            // Up to 21 attempts: each failure sleeps 500 ms and increments loopCount, and the loop
            // stops once it passes 20, so a file that never parses costs about 10.5 s. An
            // ApplicationException from XMLFile2StructSub is not caught here and ends the loop.
            while (true)
            {
                if (XMLFile2StructSub<XMLType>(xmlPath, out structMem))
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
                loopCount++;
                if (loopCount > 20)
                {
                    retry = false;
                    break;
                }
            }
            // Despite the name, true means an attempt succeeded.
            return (retry);
        }
        public static bool XMLFile2StructSub<XMLType>(
            string xmlPath,
            out XMLType structMem)
            where
            XMLType : new()
        {
            FileStream xmlFileObj = null;
            bool changeAttributeFlg = false;

            try
            {
                // A read-only flag is cleared for the read and set again in the finally block,
                // whether or not the read succeeds.
                if ((File.GetAttributes(xmlPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(xmlPath, File.GetAttributes(xmlPath) & ~FileAttributes.ReadOnly);
                    changeAttributeFlg = true;
                }

                xmlFileObj = new FileStream(xmlPath, FileMode.Open, FileAccess.Read);

                XmlSerializer xmlSerObj = new XmlSerializer(typeof(XMLType));
                structMem = (XMLType)xmlSerObj.Deserialize(xmlFileObj);
               
                xmlFileObj.Close();
                xmlFileObj = null;
                xmlSerObj = null;
                return (true);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                // External errors such as COM or SEH exceptions are logged and rethrown as a bare
                // ApplicationException, which XMLFile2Struct does not retry.
                CCommonLog.logger.Fatal("XMLFile2StructSub()_System.Runtime.InteropServices.ExternalException : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                throw (new ApplicationException());
            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLFile2StructSub()_Exception : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                // Any other failure returns a default object and false, so XMLFile2Struct tries
                // again.
                structMem = new XMLType();

                if (xmlFileObj != null)
                {
                    xmlFileObj.Close();
                }
                return(false);
            }
            finally
            {
                if (changeAttributeFlg)
                {
                    File.SetAttributes(xmlPath, File.GetAttributes(xmlPath) | FileAttributes.ReadOnly);
                }
            }
        }

        /// <summary>
        /// XMLメモリをファイルに変換する。（生書き込み。発熱問題への対応）
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="structMem"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public static bool XMLStruct2FileWithoutBuffer<XMLType>(
            XMLType structMem,
            string xmlPath)
        {
            int loopCount = 0;
            // Up to 21 attempts, 500 ms apart. True is returned after the loop whether or not an
            // attempt succeeded, so failures show only in the log.
            do
            {
                if (XMLStruct2FileSubWithoutBuffer<XMLType>(structMem, xmlPath))
                {
                    // 書き込み成功
                    break;
                }
                System.Threading.Thread.Sleep(500);
            }while (++loopCount <= 20);
            return (true);
        }
        /// <summary>
        /// Writes the whole MemoryStream to strDst and closes the stream, so the caller cannot use
        /// it afterwards.
        /// </summary>
        private static void WriteStreamWithoutBuffer(MemoryStream stream, string strDst)
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                // The sector size comes from the root of strDst, such as C:\ for a full path on
                // drive C.
                uint SectorsPerCluster, BytesPerSector;
                uint NumberOfFreeClusters, TotalNumberOfClusters;
                // ディスクのセクタ情報を取得
                if (false == GetDiskFreeSpace(
                    Path.GetPathRoot(strDst),
                    out SectorsPerCluster,
                    out BytesPerSector,
                    out NumberOfFreeClusters,
                    out TotalNumberOfClusters))
                {
                    // 取得失敗時は例外
                    throw (new ApplicationException("GetDiskFreeSpace failed."));
                }

                // バイト数
                long dwFileSize = stream.Length;
                /* セクタの整数倍に調整 */
                long dwWriteSize = dwFileSize == 0
                    ? 0 // ファイルサイズが0だった場合は0
                    : ((dwFileSize - 1) / BytesPerSector + 1) * BytesPerSector;
                // Rounded up to whole sectors: 1000 bytes with 512-byte sectors gives
                // ((1000-1)/512+1)*512 = 1024, and zero stays zero. SetLength fills the added
                // bytes with zeros.
                stream.SetLength(dwWriteSize);

                // これも意味がないかもしれない
                stream.Flush();
                stream.Close();
                // ベタに書いている部分
                // ファイル作成
                handle = CreateFile(
                    strDst,
                    GENERIC_WRITE,
                    0,
                    IntPtr.Zero,
                    CREATE_ALWAYS,
                    FILE_ATTRIBUTE_NORMAL
                    | FILE_FLAG_WRITE_THROUGH
                    | FILE_FLAG_NO_BUFFERING,
                    IntPtr.Zero);
                // A value of -1 is INVALID_HANDLE_VALUE. Sharing mode 0 keeps any other opener out
                // while the handle is held.
                if (handle.ToInt32() == -1)
                {
                    throw (new ApplicationException("CreateFile failed."));
                }
                // ファイルへ書き込み
                if (false == WriteFile(
                    handle,
                    stream.GetBuffer(),
                    (uint)dwWriteSize,
                    out NumberOfFreeClusters,
                    IntPtr.Zero))
                {
                    throw (new ApplicationException("WriteFile failed."));
                }
                // ファイルをクローズする
                CloseHandle(handle);
                // The first handle must be closed before the reopen, because its sharing mode 0
                // would make the second CreateFile fail.
                handle = IntPtr.Zero;

                // ファイルのサイズを変更する
                handle = CreateFile(
                    strDst,
                    GENERIC_WRITE,
                    0,
                    IntPtr.Zero,
                    OPEN_EXISTING,
                    FILE_ATTRIBUTE_NORMAL
                    | FILE_FLAG_WRITE_THROUGH,
                    IntPtr.Zero);
                // The reopen drops FILE_FLAG_NO_BUFFERING and only sets the end of file at
                // dwFileSize, cutting the zero padding so the file has its real length.
                if (handle.ToInt32() == -1)
                {
                    throw (new ApplicationException("CreateFile failed. 2"));
                }
                // 指定位置にファイルポインタを動かす
                if (false == SetFilePointerEx(
                    handle,
                    dwFileSize,
                    IntPtr.Zero,
                    FILE_BEGIN))
                {
                    throw (new ApplicationException("SetFilePointerEx failed."));
                }
                // ファイルサイズを設定する
                if (false == SetEndOfFile(handle))
                {
                    throw (new ApplicationException("SetEndOfFile failed."));
                }
                CloseHandle(handle);
                handle = IntPtr.Zero;
                return;
            }
            catch (Exception ex)
            {
                // Logged and rethrown; the finally block still closes any open handle.
                CCommonLog.logger.Fatal(string.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(ex.StackTrace);
                throw;
            }
            finally
            {
                CloseHandle(handle);
                handle = IntPtr.Zero;
            }
        }
        private static void CopyFileWithoutBuffer(string strSrc, string strDst)
        {
            MemoryStream mms = new MemoryStream();
            // The whole source is read into memory and written through the same unbuffered path; a
            // missing source throws FileNotFoundException.
            Byte[] writeData = File.ReadAllBytes(strSrc);
            mms.Write(writeData, 0, writeData.Length);
            WriteStreamWithoutBuffer(mms, strDst);
        }
        private static bool XMLStruct2FileSubWithoutBuffer<XMLType>(
            XMLType structMem,
            string xmlPath)
        {
            // The current file is first copied to ..\tmp under its own name. If xmlPath does not
            // exist yet, that copy throws, false is returned and nothing is written.
            try
            {
                // 除房バックアップ
                CopyFileWithoutBuffer(xmlPath, Path.GetFullPath("..\\tmp\\" + Path.GetFileName(xmlPath)));
                MemoryStream mms = new MemoryStream();
                XmlSerializer xmlSerObj = new XmlSerializer(typeof(XMLType));
                // The new XML is complete in memory before xmlPath is opened for writing.
                xmlSerObj.Serialize(mms, structMem);

                WriteStreamWithoutBuffer(mms, xmlPath);
            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLStruct2FileSubWithoutBuffer()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                return (false);
            }
            return (true);
        }


        /// <summary>
        /// XMLメモリをファイルに変換する。
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="structMem"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public static bool XMLStruct2File<XMLType>(
            XMLType structMem,
            string xmlPath)
        {
            // Defaults to the temporary-file route.
            return (XMLStruct2File<XMLType>(structMem, xmlPath, true));
        }
        /// <summary>
        /// FileCopy picks the route: true writes a temporary file and copies it over xmlPath, false
        /// serializes straight into xmlPath.
        /// </summary>
        public static bool XMLStruct2File<XMLType>(
            XMLType structMem,
            string xmlPath,
            bool FileCopy)
        {
            int loopCount = 0;
            // Up to 21 attempts, 500 ms apart, and true in every case, as in
            // XMLStruct2FileWithoutBuffer.
            do
            {
                bool result;

                if (FileCopy == true)
                {
                    result = XMLStruct2FileSub<XMLType>(structMem, xmlPath);
                }
                else
                {
                    result = XMLStruct2FileSub2<XMLType>(structMem, xmlPath);
                }
                if (result)
                {
                    break;
                }
                System.Threading.Thread.Sleep(500);
            }while (++loopCount <= 20);
            return (true);
        }
        public static bool XMLStruct2FileSub2<XMLType>(
            XMLType structMem,
            string xmlPath)
        {
            FileStream xmlFileObj = null;

            try
            {
                // Creates any missing folders of xmlPath. FileMode.Create then truncates an
                // existing file, so a failure during serialization leaves the target partly
                // written.
                Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));
                xmlFileObj = new FileStream(xmlPath, FileMode.Create);           // FileにWrite
                XmlSerializer xmlSerObj = new XmlSerializer(typeof(XMLType));
                xmlSerObj.Serialize(xmlFileObj, structMem);
                xmlFileObj.Flush();
                xmlFileObj.Close();
                xmlFileObj = null;
            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLStruct2FileSub()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                if (xmlFileObj != null)
                {
                    xmlFileObj.Flush();
                    xmlFileObj.Close();
                }
                return (false);
            }
            return (true);
        }
        public static bool XMLStruct2FileSub<XMLType>(
            XMLType structMem,
            string xmlPath)
        {
            FileStream xmlFileObj = null;

            try
            {
                System.Guid GetGuid = System.Guid.NewGuid();
                // The temporary name is the target's base name plus a new GUID, relative to the
                // working directory. ..\tmp is not created here, so it must already exist.
                string tmpFilePath = @"..\tmp\Struct2File_" + Path.GetFileNameWithoutExtension(xmlPath) + GetGuid.ToString();

                Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));

                xmlFileObj = new FileStream(tmpFilePath, FileMode.Create);           // FileにWrite
                XmlSerializer xmlSerObj = new XmlSerializer(typeof(XMLType));
                xmlSerObj.Serialize(xmlFileObj, structMem);
                xmlFileObj.Flush();
                xmlFileObj.Close();
                xmlFileObj = null;

                // Only the finished temporary file is copied over the target, so a serializer
                // failure leaves the old target unchanged.
                File.Copy(tmpFilePath, xmlPath, true);
                File.Delete(tmpFilePath);

                // 現ファイルもフラッシュしちゃう
                FileStream xmlFlushObj = new FileStream(xmlPath, FileMode.Append);
                xmlFlushObj.Flush();
                xmlFlushObj.Close();

            }
            catch (Exception ex)
            {
                CCommonLog.logger.Fatal("XMLStruct2FileSub()_1 : " + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(ex.StackTrace);
                if (xmlFileObj != null)
                {
                    xmlFileObj.Flush();
                    xmlFileObj.Close();
                }
                return (false);
            }
            return (true);
        }

        #endregion
    }
}
