/*
 * Converts XmlSerializer-mapped objects to and from XML files, byte arrays and strings, logging
 * every failure through CCommonLog. File writes go through retry wrappers that make up to 21
 * attempts with 500 ms pauses: XMLStruct2File either writes to a uniquely named temporary file and
 * copies it over the target or writes the target directly, while XMLStruct2FileWithoutBuffer backs
 * up the current file and then writes through Win32 calls that bypass the system cache.
 * XMLFile2Struct retries reads the same way, and XMLStruct2Mem retries only on
 * OutOfMemoryException after forcing garbage collections. Most methods report failure through a
 * bool with a default or null output instead of an exception.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices; //DLL使用しないの場合はOFF
using System.Xml.Serialization; //Xmlオブジェクトの場合はON
using System.Xml.Schema; //Xmlオブジェクトの場合はON
using System.Xml; //Xmlオブジェクトの場合はON


namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// XMLのアクセスをサポートするクラス
    /// </summary>
    public class XmlAccess
    {

         #region --- PInvoke宣言
        /// <summary>
        /// Win32 access, creation-disposition and flag values for CreateFile and SetFilePointerEx,
        /// written in decimal; WriteStreamWithoutBuffer ORs the attribute and flag values together.
        /// </summary>
        const uint GENERIC_WRITE = 1073741824;
        const uint CREATE_ALWAYS = 2;
        const uint OPEN_EXISTING = 3;
 
        const uint FILE_ATTRIBUTE_NORMAL = 128;
        const uint FILE_FLAG_WRITE_THROUGH = 2147483648;
        const uint FILE_FLAG_NO_BUFFERING = 536870912;

        const uint INVALID_HANDLE_VALUE = 0xFFFFFFFF;
        const uint FILE_BEGIN = 0;

        /// <summary>
        /// Only the bytes-per-sector output is used, to size unbuffered writes; the cluster outputs
        /// are discarded, and one of them later doubles as WriteFile's byte-count output.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool GetDiskFreeSpace(
            string lpRootPathName, out uint lpSectorsPerCluster, out uint lpBytesPerSector, out uint lpNumberOfFreeClusters, out uint lpTotalNumberOfClusters);

        [DllImport("Kernel32.dll")]
        private static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("Kernel32.dll")]
        private static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("Kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hFile);

        /// <summary>
        /// Passing IntPtr.Zero for lpNewFilePointer means the new position is not returned.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool SetFilePointerEx(
           IntPtr hFile, long liDistanceToMove, IntPtr lpNewFilePointer, uint dwMoveMethod);

        [DllImport("Kernel32.dll")]
        private static extern bool SetEndOfFile(IntPtr hFile);
        #endregion

        #region --- Struct MemMem関数 ---
        /// <summary>
        /// ファイルを指定したディレクトリに書き込むメソッド
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="structMem">メモリを保存したXMLオブジェクト</param>
        /// <param name="xmlPath">保存するXMLのメモリ</param>
        /// <returns>変換が成功したか失敗したか</returns>
        public static bool XMLStruct2File<XMLType>(XMLType structMem, string xmlPath)
        {
            // Defaults to the temporary-file-and-copy path, so the target is replaced only after
            // serialization has completed.
            return XMLStruct2File(structMem, xmlPath, true); 
        }

        /// <summary>
        /// ファイルを指定したディレクトリに書き込むメソッド
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="structMem">メモリを保存したXMLオブジェクト</param>
        /// <param name="xmlPath">保存するXMLのメモリ</param>
        /// <param name="FileCopy">True:ファイルコピー False:直接書き込み</param>
        /// <returns>変換が成功したか失敗したか</returns>
        public static bool XMLStruct2File<XMLType>(XMLType structMem, string xmlPath, bool FileCopy)
        {
            // Attempts run for count 0 through 20, so a write that keeps failing is tried 21 times
            // with a 500 ms pause after each failure, about 10.5 seconds in all.
            int count = 0;
            do
            {
                if (FileCopy)
                {
                    // ファイルコピーを行う
                    if (XMLStruct2FileSub<XMLType>(structMem, xmlPath) == true)
                    {
                        break;
                    }
                }
                else
                {
                    // 直接書き込みを行う
                    if (XMLStruct2FileSub2<XMLType>(structMem, xmlPath) == true)
                    {
                        break;
                    }
                }

                System.Threading.Thread.Sleep(500);
                count++;

            } while (count <= 20);
            return true;
        }

        /// <summary>
        /// ファイル書込みメッソド
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="structMem"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public static bool XMLStruct2FileSub2<XMLType>(XMLType structMem, string xmlPath)
        {

            // Writes the target in place: FileMode.Create creates or truncates it before
            // serialization starts, so unlike XMLStruct2FileSub the target itself is being
            // rewritten while the serializer runs.
            FileStream stream = null;
            try
            {
                // A bare file name yields an empty directory string, which CreateDirectory
                // rejects, so such a path fails through the catch; an existing folder is left as
                // is.
                string dirPath = Path.GetDirectoryName(xmlPath);
                Directory.CreateDirectory(dirPath);     // 親ディレクトリがなければ作成

                //ファイル出力の作成
                stream = new FileStream(xmlPath, FileMode.Create);

                //MS-XMLシリアライズ処理の作成
                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));

                serializer.Serialize(stream, structMem);

                stream.Flush();
                stream.Close();

                //FileStreamとSerializerの解放
                stream = null;
                serializer = null;

            }
            catch (System.Exception e)
            {
                // Exceptions are logged and turned into false so the loop in XMLStruct2File can
                // try again; the stream is closed only if it was opened before the failure.
                CCommonLog.ctrCommonLog.LogToMemory(
                   0, "XMLStruct2FileSub()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);


                if (stream != null)
                {
                    stream.Flush();
                    stream.Close();
                }

                return false;
            }

            return true;
        }


        /// <summary>
        /// ファイル書込みメッソド
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="structMem"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public static bool XMLStruct2FileSub<XMLType>(XMLType structMem, string xmlPath)
        {
            // Serializes into a temporary file first, so the target is touched only by one
            // overwriting copy after the XML is complete.
            FileStream stream = null;
            try
            {
                //MS-XMLシリアライズ処理の作成
                Guid guid = System.Guid.NewGuid();
                // The temporary name joins the target's base name and a fresh GUID under ..\tmp
                // relative to the current directory; for C:\Data\Order.xml it is
                // ..\tmp\Struct2File_Order followed by the 36-character GUID, with no extension.
                // Only the target's folder is created below, so a missing ..\tmp makes opening the
                // stream throw and this attempt return false.
                string xmlPath_tmp = "..\\tmp\\Struct2File_" + Path.GetFileNameWithoutExtension(xmlPath) + guid.ToString();

                string dirPath = Path.GetDirectoryName(xmlPath);
                Directory.CreateDirectory(dirPath);     // 親ディレクトリがなければ作成

                //ファイル出力の作成
                stream = new FileStream(xmlPath_tmp, FileMode.Create);

                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));

                serializer.Serialize(stream, structMem);

                stream.Flush();
                stream.Close();


                //FileStreamとSerializerの解放
                stream = null;
                serializer = null;


                // Copy with overwrite replaces the target in one step, and deleting the temporary
                // file afterwards keeps ..\tmp from gathering one file per save.
                System.IO.File.Copy(xmlPath_tmp, xmlPath, true);                    // <--- ここでファイル出力！(追記より書込みが早いと想定)
                System.IO.File.Delete(xmlPath_tmp);

                //gdmのキャッシュ更新のため、最終更新日だけ更新する。
                FileStream stream2 = new FileStream(xmlPath, FileMode.Append);
                // No bytes are written through this stream; the copy above already holds the full
                // content.
                stream2.Flush();
                stream2.Close();

            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(
                   0, "XMLStruct2FileSub()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);


                if (stream != null)
                {
                    stream.Flush();
                    stream.Close();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// XMLオブジェクトをXMLメモリに変換するメソッド
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="structMem">メモリを保存したXMLオブジェクト</param>
        /// <param name="xmlMem">保存するXMLのメモリ</param>
        /// <returns>変換が成功したか失敗したか</returns>
        public static bool XMLStruct2Mem<XMLType>(XMLType structMem, out byte[] xmlMem)
        {
            // count counts only OutOfMemoryException retries; any other failure ends the loop at
            // once with false.
            int count = 0;
            bool ret = false;

            // Each pass serializes into a new MemoryStream; the break at the bottom ends the loop
            // after success or an ordinary failure, and only the continue in the
            // OutOfMemoryException handler repeats it.
            while (true)
            {
                try
                {
                    MemoryStream stream = new MemoryStream();

                    XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
                    try
                    {
                        serializer.Serialize(stream, structMem);
                    }
                    catch (OutOfMemoryException)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(
                           0, "XMLStruct2Mem() OutOfMemoryException");
                        stream.Close();
                        stream.Dispose();
                        xmlMem = null;
                        // Rethrowing hands the OutOfMemoryException to the outer handler below,
                        // which owns the retry; every other serializer exception is handled
                        // locally and stops the loop.
                        throw;
                    }
                    catch (System.Exception e)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(
                           0, "XMLStruct2Mem()_2 : " + e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                        stream.Close();

                        xmlMem = null;
                        ret = false;

                        break;
                    }

                    // ToArray copies only the written length, so the result holds exactly the
                    // serialized bytes even when the stream's internal buffer is larger.
                    xmlMem = stream.ToArray();
                    stream.Close();

                    //XmlSerializerの解放
                    stream = null;
                    serializer = null;

                    ret = true;
                }
                catch (OutOfMemoryException odmE)
                {
                    // Trace: the first nine OutOfMemoryExceptions each sleep 500 ms, run the
                    // memory checks and collections, and retry; the tenth returns false with
                    // xmlMem null, so at most 10 serialization attempts are made.
                    count++;
                    CCommonLog.ctrCommonLog.LogToMemory(
                       0, string.Format("XMLStruct2Mem() OutOfMemoryException リトライ処理開始 loopCount : {0}", count));
                    System.Threading.Thread.Sleep(500);

                    if (count == 10)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(
                           0, "XMLStruct2Mem() OutOfMemoryException リトライ失敗");
                        CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, odmE.StackTrace);
                        xmlMem = null;
                        ret = false;
                        break;
                    }

                    // メモリを解放してからリトライする
                    CCommonLog.ctrCommonLog.LogToMemory(
                       3, string.Format("XMLStruct2Mem() before check start Conunt : {0}", count));
                    // CheckMemorySize is called before and after the collections with the same
                    // arguments, bracketing them with level-3 log lines.
                    MemoryManagement memManage = new MemoryManagement();
                    memManage.CheckMemorySize(1, 10);
                    // Collect, wait for finalizers, then collect again: the second pass reclaims
                    // objects whose finalizers have just run.
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                    CCommonLog.ctrCommonLog.LogToMemory(
                       3, string.Format("[TALMEVEXImgIFCs ]CorrectImg() after check start Conunt : {0}", count));
                    memManage.CheckMemorySize(1, 10);
                    continue;
                }
                catch (System.Exception e)
                {
                    // Reached for failures outside the inner try, such as the XmlSerializer
                    // constructor rejecting a type it cannot map; the result is false with xmlMem
                    // null.
                    xmlMem = null;
                    CCommonLog.ctrCommonLog.LogToMemory(
                       0, "XMLStruct2Mem()_3 : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    ret = false;
                }
                break;
            }

            return ret;
        }

        /// <summary>
        /// XMLオブジェクトをXMLメモリに変換するメソッド(UTF16-NoBom)
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="structMem">メモリを保存したXMLオブジェクト</param>
        /// <param name="xmlMem">保存するXMLのメモリ</param>
        /// <returns>変換が成功したか失敗したか</returns>
        public static bool XMLStruct2MemUTF16NoBOM<XMLType>(XMLType structMem, out byte[] xmlMem)
        {
            //エンコーディング処理の作成
            System.Text.UnicodeEncoding setUTF16 = new System.Text.UnicodeEncoding(false, false);
            // UnicodeEncoding(false, false) selects little-endian UTF-16 without a byte order
            // mark, so no BOM precedes the XML and each character takes at least two bytes.
            System.Xml.XmlWriterSettings setting = new System.Xml.XmlWriterSettings();
            setting.Encoding = setUTF16;

            System.IO.MemoryStream stream = new MemoryStream();

            System.Xml.XmlWriter writer;
            writer = System.Xml.XmlWriter.Create(stream, setting);

            // Unlike the Serialize call, constructing the XmlSerializer sits outside the try, so a
            // type it cannot map throws to the caller instead of returning false.
            XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
            try
            {
                serializer.Serialize(writer, structMem);
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(
                   0, "XMLStruct2MemUTF16NoBOM()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);

                stream.Close();
                xmlMem = null;

                return false;
            }

            // ToArray returns only the written bytes, so closing the stream afterwards does not
            // affect the result.
            xmlMem = stream.ToArray();
            stream.Close();

            //XmlSerializerの解放
            setUTF16 = null;
            setting = null;
            stream = null;
            serializer = null;

            return true;
        }

        /// <summary>
        /// XMLメモリをXMLオブジェクトに変換するメソッド
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <param name="structMem">変換したXMLオブジェクト</param>
        /// <returns>変換が成功したか失敗したか</returns>
        /// 
        public static bool XMLMem2Struct<XMLType>(byte[] xmlMem, out XMLType structMem)
            where XMLType : new()
        {
            MemoryStream stream = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));

                // Scans backwards for the last non-zero byte so trailing zero bytes are cut off
                // before parsing; for the four bytes <a/> followed by three zeros, index ends at 3
                // and four bytes are kept.
                int index = 0;
                for (int i = xmlMem.Length - 1; i >= 0; i--)
                {
                    if (xmlMem[i] != '\0')
                    {
                        index = i;
                        break;
                    }
                }

                // When every byte is zero, index stays 0 and a single zero byte is passed on,
                // which fails to parse; an empty array makes the one-byte BlockCopy throw. Both
                // cases end in the catch.
                byte[] xmlMem2 = new byte[index + 1];
                System.Buffer.BlockCopy(xmlMem, 0, xmlMem2, 0, index + 1);

                stream = new MemoryStream(xmlMem2);

                structMem = (XMLType)serializer.Deserialize(stream);

                stream.Close();
                stream = null;
                serializer = null;

                return true;
            }
            catch (System.Exception e)
            {

                // On failure the untrimmed input is dumped for diagnosis: each byte becomes one
                // char, so ASCII reads as is, a multi-byte UTF-8 sequence shows as several
                // characters, and trailing zeros appear as NUL characters.
                char[] wkXMLMem = new char[xmlMem.Length];
                for (int i = 0; i < xmlMem.Length; i++)
                {
                    wkXMLMem[i] = (char)xmlMem[i];
                }
                // GetTempFileName creates a new empty file in the user's temp folder and returns
                // its path; the dump overwrites it and the path is logged so the file can be
                // found.
                string xmlPath = Path.GetTempFileName() ;
                StreamWriter sw = new StreamWriter(
                    xmlPath);
                sw.Write(wkXMLMem);
                sw.Close();
                CCommonLog.ctrCommonLog.LogToMemory(0,
"XMLMem2Struct()_1 : xml file = " + xmlPath);
                CCommonLog.ctrCommonLog.LogToMemory(
                   0, "XMLMem2Struct()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                // The caller gets a default-constructed object rather than null, together with
                // false.
                structMem = new XMLType();

                if (stream != null)
                {
                    stream.Close();
                }

                return false;
            }
        }

        /// <summary>
        /// XMLメモリをstringに変換するメソッド
        /// </summary>
        /// <param name="xmlMem">XMLメモリ</param>
        /// <returns>string型。変換に失敗したら空文字を返却する</returns>
        public static string XMLMem2String(
              byte[] xmlMem
        )
        {
            // Encoding.UTF8 replaces invalid sequences with U+FFFD instead of throwing, and a
            // leading UTF-8 BOM is kept as U+FEFF; a null array throws ArgumentNullException,
            // which the catch turns into an empty string.
            try
            {
                return System.Text.Encoding.UTF8.GetString(xmlMem);
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(
                   0, "XMLMem2String()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);

                return string.Empty;
            }
        }

        /// <summary>
        /// stringをXMLメモリに変換するメソッド
        /// </summary>
        /// <param name="xmlString">XMLメモリ（string型）</param>
        /// <returns>byte[]型。変換に失敗したらnullを返却する</returns>
        public static byte[] XMLString2Mem(
              string xmlString
        )
        {
            try
            {
                // GetBytes adds no byte order mark, so the result starts with the first
                // character's bytes; a null string throws ArgumentNullException, which the catch
                // turns into null.
                return System.Text.Encoding.UTF8.GetBytes(xmlString);
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(
                   0, "XMLString2Mem()_1 : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);

                return null;
            }
        }
        #endregion
        #region --- File XMLファイル関数 ---

        /// <summary>
        /// XMLファイルをXMLオブジェクトに変換するメソッド
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="xmlPath">XMLオブジェクトが保存されているファイルパス</param>
        /// <param name="structMem">変換したXMLオブジェクト</param>
        /// <returns>変換が成功したか失敗したか</returns>
        public static bool XMLFile2Struct<XMLType>(string xmlPath, out XMLType structMem)
            where XMLType : new()
        {
            int count = 0;
            bool retRet = true;

            // A missing file is reported at once with a default object and false, without going
            // through the retries.
            if (System.IO.File.Exists(xmlPath) == false)
            {
                structMem = new XMLType();
                return false;
            }

            // count reaches 21 after the 21st failed read, so a file that keeps failing gets 21
            // attempts and about 10.5 seconds of 500 ms pauses before false.
            while (true)
            {
                // An ApplicationException thrown by XMLFile2StructSub for an ExternalException is
                // not caught here, so it leaves the loop and reaches the caller immediately; after
                // the last failed attempt structMem holds that attempt's default object.
                if (XMLFile2StructSub<XMLType>(xmlPath, out structMem))
                {
                    break;
                }

                System.Threading.Thread.Sleep(500);
                count++;
                if (count > 20)
                {
                    retRet = false;
                    break;
                }
            }
            return retRet;
        }

        /// <summary>
        /// XMLファイル読み込みメッソド
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="xmlPath"></param>
        /// <param name="structMem"></param>
        /// <returns></returns>
        public static bool XMLFile2StructSub<XMLType>(string xmlPath, out XMLType structMem)
            where XMLType : new()
        {
            FileStream stream = null;
            bool isReadOnly = false;

            try
            {
                // If the file vanishes after the existence check, GetAttributes throws
                // FileNotFoundException and the general catch turns it into false.
                var tmpattr = System.IO.File.GetAttributes(xmlPath);
                // The read-only flag is cleared for the read and restored in the finally block,
                // which runs on success, on the false return and when the ApplicationException is
                // thrown.
                if ((tmpattr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    //読み取り専用属性を一時的に解除する
                    System.IO.File.SetAttributes(xmlPath, System.IO.File.GetAttributes(xmlPath) & ~FileAttributes.ReadOnly);
                    isReadOnly = true;
                }

                //ファイル読込処理を作成
                stream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read);

                //MS-XMLデシリアラズ処理
                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));

                // A document whose root element or structure does not match XMLType makes
                // Deserialize throw InvalidOperationException, handled by the general catch below.
                structMem = (XMLType)serializer.Deserialize(stream);

                //FileStreamとSerializerの解放
                stream.Close();
                stream = null;
                serializer = null;
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                // ExternalException and its subclasses are logged and replaced by a bare
                // ApplicationException with no inner exception, so only the log keeps the original
                // message and stack; this catch has to stay above the general Exception catch.
                CCommonLog.ctrCommonLog.LogToMemory(0,
                    String.Format("XMLFile2StructSub()_System.Runtime.InteropServices.ExternalException : {0} : {1} : {2}",
                                  xmlPath, e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);

                // 外部エラーの場合ログを残して、例外を通知する
                throw new System.ApplicationException();
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(0,
                                                    String.Format("XMLFile2StructSub()_Exception : {0} : {1} : {2}",
                                                                  xmlPath, e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);


                // The output is default-constructed, so this method never hands back null together
                // with false.
                structMem = new XMLType();

                if (stream != null)
                {
                    stream.Close();
                }

                return false;
            }
            finally
            {
                if (isReadOnly == true)
                {
                    //読み取り専用属性を元に戻す
                    System.IO.File.SetAttributes(xmlPath, System.IO.File.GetAttributes(xmlPath) | FileAttributes.ReadOnly);
                }
            }

            return true;
        }

        /// <summary>
        /// ファイルを指定したディレクトリに書き込むメソッド(FILE_FLAG_NO_BUFFERINGを考慮して)
        /// </summary>
        /// <typeparam name="XMLType">XMLオブジェクト型</typeparam>
        /// <param name="structMem">メモリを保存したXMLオブジェクト</param>
        /// <param name="xmlPath">保存するXMLのメモリ</param>
        /// <returns>変換が成功したか失敗したか</returns>
        public static bool XMLStruct2FileWithoutBuffer<XMLType>(XMLType structMem, string xmlPath)
        {
            // Same 21-attempt, 500 ms retry pattern as XMLStruct2File, but each attempt first
            // backs up the current file and then writes with the system cache bypassed.
            int count = 0;
            do
            {
                // ファイルコピーを行う
                if (XMLStruct2FileSubWithoutBuffer<XMLType>(structMem, xmlPath) == true)
                {
                    break;
                }

                System.Threading.Thread.Sleep(500);
                count++;

            } while (count <= 20);
            return true;
        }

        private static void WriteStreamWithoutBuffer(MemoryStream stream, string strDst)
        {
            IntPtr fileHande = IntPtr.Zero;

            try
            {
                // FILE_FLAG_NO_BUFFERINGを使用する時はセクタサイズで書き込む必要がある
                // パスからドライブを取得する
                // ドライブからディスク情報を取得する
                uint dwSectorsPerCluster, dwBytesPerSector;
                uint dwFreeClusters, dwTotalClusters;
                // GetPathRoot gives the volume root, for example C:\ for C:\Data\Order.xml, whose
                // sector size governs the padding below.
                if (GetDiskFreeSpace(System.IO.Path.GetPathRoot(strDst),
                                     out dwSectorsPerCluster, out dwBytesPerSector,
                                     out dwFreeClusters, out dwTotalClusters) != true)
                {
                    // FILE_FLAG_NO_BUFFERINGのためにドライブ情報の取得に失敗した
                    throw new System.ApplicationException("GetDiskFreeSpace failed.");
                }

                // lSize keeps the real XML length for the final truncation after the padded write.
                long lSize = stream.Length;
                long writeSize;
                // An empty stream skips the rounding, which would otherwise give (-1 / sector) + 1
                // = 1 whole sector, because integer division truncates toward zero.
                if (lSize == 0)
                {
                    writeSize = 0;
                    stream.SetLength(writeSize);
                }
                else
                {
                    // Rounds up to a whole number of sectors: with 512-byte sectors a 1000-byte
                    // stream gives ((999 / 512) + 1) * 512 = 1024, while exactly 1024 bytes stays
                    // 1024; SetLength fills the added bytes with zeros.
                    writeSize = ((((lSize - 1) / dwBytesPerSector) + 1) * dwBytesPerSector);
                    stream.SetLength(writeSize);
                }

                stream.Flush();
                stream.Close();

                // CreateFile
                fileHande = CreateFile(strDst,
                                       GENERIC_WRITE,
                                       0,
                                       IntPtr.Zero,
                                       CREATE_ALWAYS,
                                       FILE_ATTRIBUTE_NORMAL | FILE_FLAG_WRITE_THROUGH | FILE_FLAG_NO_BUFFERING,
                                       IntPtr.Zero);

                // CreateFile returns INVALID_HANDLE_VALUE, -1 as a signed value, on failure; share
                // mode 0 keeps other opens out while the handle is held, and CREATE_ALWAYS
                // truncates any existing file. WriteFile then sends writeSize bytes straight from
                // the stream's internal array via GetBuffer, reusing dwFreeClusters only to
                // receive the byte count.
                if (fileHande.ToInt32() == -1)
                {
                    throw new System.ApplicationException("CreateFile failed.");
                }

                // 書込み
                if (WriteFile(fileHande, stream.GetBuffer(), (uint)writeSize, out dwFreeClusters, IntPtr.Zero) != true)
                {
                    throw new System.ApplicationException("WriteFile failed.");
                }

                // The handle must be closed before reopening, because share mode 0 would make the
                // second CreateFile fail while it is still open.
                CloseHandle(fileHande);

                fileHande = IntPtr.Zero;

                //FILE_FLAG_WRITE_THROUGH, FILE_FLAG_NO_BUFFERINGを使用して
                // 初期化したあとは元のサイズにもどす必要がある
                // 再度OPEN_EXISTING以外を指定して初期化をさせない

                // CreateFile
                fileHande = CreateFile(strDst,
                                       GENERIC_WRITE,
                                       0,
                                       IntPtr.Zero,
                                       OPEN_EXISTING,
                                       FILE_ATTRIBUTE_NORMAL | FILE_FLAG_WRITE_THROUGH,
                                       IntPtr.Zero);

                // The second open drops FILE_FLAG_NO_BUFFERING, because an unbuffered handle can
                // only seek to sector-aligned offsets and lSize usually is not one.
                if (fileHande.ToInt32() == -1)
                {
                    throw new System.ApplicationException("CreateFile failed. 2");
                }

                //元のファイルサイズの位置までシーク
                if (SetFilePointerEx(fileHande, lSize, IntPtr.Zero, FILE_BEGIN) != true)
                {
                    throw new System.ApplicationException("SetFilePointerEx failed.");
                }

                //そこからファイルサイズを現在の位置に変更
                if (SetEndOfFile(fileHande) != true)
                {
                    throw new System.ApplicationException("SetEndOfFile failed.");
                }

                // Traced through: a 1000-byte XML was written as 1024 bytes and has now been cut
                // back to 1000, so no padding zeros remain in the file.
                CloseHandle(fileHande);
                fileHande = IntPtr.Zero;
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown unchanged; XMLStruct2FileSubWithoutBuffer turns
                // them into false for its retry loop.
                CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("Exception : {0} : {1}",
                                                                     ex.Message,
                                                                     ex.GetType().ToString()
                                                                    )
                                                   );
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);

                throw;
            }
            finally
            {
                // Releases a handle left open by a failed step; after a normal close the variable
                // is already IntPtr.Zero.
                CloseHandle(fileHande);
                fileHande = IntPtr.Zero;
            }
        }

        private static void CopyFileWithoutBuffer(string strSrc, string strDst)
        {
            // ストリームに読み込んで使用する
            MemoryStream stream = new MemoryStream();
            // The whole source is read into memory, and a missing source throws
            // FileNotFoundException to the caller.
            byte[] readBuf = System.IO.File.ReadAllBytes(strSrc);

            stream.Write(readBuf, 0, readBuf.Length);

            // The destination ends up the same length as the source, because
            // WriteStreamWithoutBuffer trims its sector padding.
            WriteStreamWithoutBuffer(stream, strDst);
        }

        /// <summary>
        /// ファイル書込みメッソド
        /// </summary>
        /// <typeparam name="XMLType"></typeparam>
        /// <param name="structMem"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        private static bool XMLStruct2FileSubWithoutBuffer<XMLType>(XMLType structMem, string xmlPath)
        {
            // The backup reads the current target first, so the target must already exist, or
            // every attempt fails in the backup step and returns false. The backup goes to ..\tmp
            // under the same file name, resolved against the current directory, and each call
            // overwrites the previous one.
            try
            {
                // ストリームに書き込んだあとにHDDへ書き込む（FILE_FLAG_NO_BUFFERING対応のため蓄積してから書き込む）
                // 書き込み前のファイルのバックアップを取る
                CopyFileWithoutBuffer(xmlPath, Path.GetFullPath("..\\tmp\\" + Path.GetFileName(xmlPath)));

                //ストリームの作成
                MemoryStream stream = new MemoryStream();

                //MS-XMLシリアライズ処理の作成
                XmlSerializer serializer = new XmlSerializer(typeof(XMLType));
                // Serialization fills the MemoryStream completely before any disk write, so a
                // serialization failure leaves the target untouched.
                serializer.Serialize(stream, structMem);

                WriteStreamWithoutBuffer(stream, xmlPath);
            }
            catch (System.Exception e)
            {
                // Any failure, whether in the backup, the serialization or the native write, is
                // logged with the path and becomes false so the caller can retry.
                CCommonLog.ctrCommonLog.LogToMemory(0,
                                                    string.Format("XMLStruct2FileSubWithoutBuffer()_1 : {0} : {1} : {2}",
                                                    xmlPath,
                                                    e.Message,
                                                    e.GetType().ToString()
                                                    )
                                                   );
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                return false;
            }

            return true;
        }

        #endregion

    }
}
