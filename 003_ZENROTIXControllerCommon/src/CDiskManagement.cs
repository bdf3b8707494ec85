/*
 * Estimates how much disk space an order's image folder occupies by rounding each file up to whole
 * clusters, and keeps a running total in a shared static field. GetClusterInfo asks the Win32
 * GetDiskFreeSpace call for the drive's sectors per cluster and the value in the next argument
 * slot, which is bytes per sector; their product is the cluster size. GetOrderDirectorySize and
 * the flag overload of UpdateTotalFileSize both build the order folder path under
 * CCommonConfigXml.getImageFolderPath and fetch cluster info for it. They then walk the folder
 * with GetDirectoryFileSize, which sums GetDiskSize for every file and recurses into subfolders.
 * m_TotalFileSize is lowered or overwritten by the UpdateTotalFileSize overloads and never goes
 * below zero. Only GetOrderDirectorySize takes m_CDiskManagementLockObject.
 */
namespace ZENROTIX.Controller.Common
{
    using System;
    using ZENROTIX.COMMON.LOG;
    using System.Runtime.InteropServices;
    using System.IO;
    using ZENROTIX.Controller.Common.XMLACC;

    /// <summary>
    /// HDの使用状況管理クラス
    /// </summary>
    public class CDiskManagement
    {
        #region メンバ変数

        /// <summary>
        /// 排他制御用オブジェクト
        /// </summary>
        public static object m_CDiskManagementLockObject = new object();

        /// <summary>
        /// 全体のファイルサイズ
        /// </summary>
        public static Int64 m_TotalFileSize = 0;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// ドライブ情報取得(win32API)
        /// </summary>
        /// <param name="lpDirectoryName">ドライブ名</param>
        /// <param name="lpSectorsPerCluster">クラスタ内セクター数</param>
        /// <param name="lpFreeBytesAvailable">クラスターサイズ取得</param>
        /// <param name="lpTotalNumberOfBytes">ボリュームの総バイト数</param>
        /// <param name="lpTotalNumberOfFreeBytes">ドライブ使用量</param>
        /// <returns>true:成功  false:失敗</returns>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public extern static bool GetDiskFreeSpace(string lpDirectoryName,
                                                    ref uint lpSectorsPerCluster,
                                                    ref uint lpFreeBytesAvailable,
                                                    ref uint lpTotalNumberOfBytes,
                                                    ref uint lpTotalNumberOfFreeBytes);

        /// <summary>
        /// GetLastError()を呼出して、直前に呼び出されたAPIのエラーコードの取得を行う。
        /// </summary>
        /// <returns>エラーコード</returns>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public extern static int GetLastError();


        /// <summary>
        /// クラスタ情報取得
        /// </summary>
        /// <param name="directoryName">ドライブ名またはフォルダ名</param>
        /// <param name="sectorsPerCluster">クラスタ内セクター数</param>
        /// <param name="freeBytesAvailable">クラスターサイズ取得</param>
        /// <returns></returns>
        public static bool GetClusterInfo(string directoryName, ref uint sectorsPerCluster, ref uint freeBytesAvailable)
        {
            // The last two outputs of GetDiskFreeSpace land here and are not passed back to the
            // caller.
            uint totalNumberOfBytes = 0;
            uint totalNumberOfFreeBytes = 0;
            bool rtnStatus = true;

            //ドライブ名の取得
            String lpDirectoryName = System.IO.Path.GetPathRoot(directoryName);

            //最後に「\」が無い場合、取得に失敗するため、「\」を付加する
            if (lpDirectoryName.Contains("\\") == false)
            {
                // GetPathRoot of a path like "D:\Images\123\" already gives "D:\". This branch
                // covers roots without a backslash, for example "D:" from a drive-relative path,
                // which becomes "D:\". An empty root becomes "\".
                lpDirectoryName += "\\";
            }

            //ドライブ情報取得
            if (GetDiskFreeSpace(lpDirectoryName, ref sectorsPerCluster, ref freeBytesAvailable, ref totalNumberOfBytes, ref totalNumberOfFreeBytes) == false)
            {
                // Read right after the failed call and before any logging.
                int errCode = GetLastError();

                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "[HD_Management]  GetDiskFreeSpace() == false");
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, string.Format("[HD_Management]  GetLastError() : {0}", errCode.ToString()));
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, string.Format("[HD_Management]  Root Directory : {0}",lpDirectoryName));
                // The callers in this class ignore this result and pass the ref values on to
                // GetDiskSize as they are.
                rtnStatus = false;
            }

            return rtnStatus;
        }

        /// <summary>
        /// ディスク占有量取得
        /// </summary>
        /// <param name="size">取得したいファイルのサイズ</param>
        /// <param name="sectorsPerCluster">クラスタ内セクター数</param>
        /// <param name="freeBytesAvailable">クラスターサイズ取得</param>
        /// <returns>ディスク上でのサイズ</returns>
        public static Int64 GetDiskSize(Int64 size, uint sectorsPerCluster, uint freeBytesAvailable)
        {
            // The division is integer division on long, done before conversion to double. Example:
            // a cluster of 8 × 512 = 4096 bytes and size 10000 give 2 here. The remainder 1808 is
            // above 0, so cnt becomes 3 and the result is 12288. A size of 8192 stays 8192, and 0
            // stays 0. A cluster size of zero makes this division throw DivideByZeroException.
            double cnt = size / (sectorsPerCluster * freeBytesAvailable);
            if (0 < size % (sectorsPerCluster * freeBytesAvailable))
            {
                cnt += 1;
            }
            Int64 rtnSize = (Int64)(cnt * (sectorsPerCluster * freeBytesAvailable));
            return rtnSize;
        }
 
         /// <summary>
        /// ディレクトリ以下全てのファイルサイズを取得(サブディレクトリ含む)
        /// </summary>
        /// <param name="stDirPath">ディレクトリの完全パスを表す文字列</param>
        /// <param name="sectorsPerCluster">クラスタ内セクター数</param>
        /// <param name="freeBytesAvailable">クラスターサイズ取得</param>
        /// <returns>ファイルサイズ(byte)</returns>
        public static Int64 GetDirectoryFileSize(string stDirPath, uint sectorsPerCluster, uint freeBytesAvailable)
        {
           // A missing directory makes GetFiles in the overload below throw, and the exception
           // reaches the caller.
           return GetDirectoryFileSize( new DirectoryInfo(stDirPath), sectorsPerCluster, freeBytesAvailable );
        }

        /// <summary>
        /// ディレクトリ以下全てのファイルサイズを取得(サブディレクトリ含む)
        /// </summary>
        /// <param name="hDirectoryInfo">ディレクトリの完全パスを表す文字列</param>
        /// <param name="sectorsPerCluster">クラスタ内セクター数</param>
        /// <param name="freeBytesAvailable">クラスターサイズ取得</param>
        /// <returns>ファイルサイズ(byte)</returns>
        public static Int64 GetDirectoryFileSize(DirectoryInfo hDirectoryInfo, uint sectorsPerCluster, uint freeBytesAvailable)
        {
            // Adds the on-disk sizes of files directly in this folder, then each subfolder's total
            // by recursion, so the result covers the whole tree. An empty folder gives 0, and
            // folder entries themselves add nothing.
            long size = 0;
            // ディレクトリ直下のファイルを取得
            FileInfo[] aryFileInfos = hDirectoryInfo.GetFiles();
            // ディレクトリ直下のファイルを取得
            foreach (FileInfo hFileInfo in aryFileInfos)
            {
                size += GetDiskSize( hFileInfo.Length, sectorsPerCluster, freeBytesAvailable );
            }
            //ディレクトリ直下のディレクトリを取得
            DirectoryInfo[] aryDirInfos = hDirectoryInfo.GetDirectories();

            foreach (DirectoryInfo hDirInfo in aryDirInfos)
            {
                // An exception in any subfolder, such as denied access, ends the whole sum and is
                // passed up.
                size += GetDirectoryFileSize(hDirInfo,sectorsPerCluster, freeBytesAvailable); //再帰
            }
            return size;
        }

        /// <summary>
        /// 全体のファイルサイズから指定サイズを差し引く
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="imageSize">差し引くサイズ</param>
        public static void UpdateTotalFileSize(string orderID, Int64 imageSize)
        {
            try
            {
                m_TotalFileSize -= imageSize;
                // Clamps at zero: a total of 1000 minus 1500 gives 0, not -500. A negative
                // imageSize raises the total.
                if (m_TotalFileSize < 0)
                {
                    m_TotalFileSize = 0;
                }
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "[HD_Management]  UpdateTotalFileSize()  Exception");
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "[HD_Management]  MESSAGE : " + e.Message + ",  TYPE: " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            }
        }

        /// <summary>
        /// 全体のファイルサイズを更新する
        /// </summary>
        /// <param name="orderID">オーダーID</param>
        /// <param name="GetSizeFlg">true:オーダーフォルダのサイズを差し引く  false:指定サイズを設定する</param>
        /// <param name="totalFileSize">設定するサイズ</param>
        public static void UpdateTotalFileSize(string orderID, bool GetSizeFlg, Int64 totalFileSize)
        {
            try
            {
                // true measures the order folder now and subtracts its on-disk size. false
                // overwrites the total with totalFileSize and does not look at the folder.
                if (GetSizeFlg)
                {
                    uint sectorsPerCluster = 0;
                    uint freeBytesAvailable = 0;
                    Int64 orderSize;

                    // GetClusterInfo uses only the drive root of this path. Its return value is
                    // not checked, so the ref values go on to the size walk as GetDiskFreeSpace
                    // left them.
                    GetClusterInfo(string.Concat(CCommonConfigXml.getImageFolderPath(), Path.DirectorySeparatorChar, orderID, Path.DirectorySeparatorChar), ref sectorsPerCluster, ref freeBytesAvailable);
                    // If the order folder is missing or the cluster size is zero, this throws. The
                    // catch below logs it and m_TotalFileSize stays unchanged.
                    orderSize = GetDirectoryFileSize(string.Concat(CCommonConfigXml.getImageFolderPath(), Path.DirectorySeparatorChar, orderID), sectorsPerCluster, freeBytesAvailable);
                    m_TotalFileSize -= orderSize;
                    if (m_TotalFileSize < 0)
                    {
                        m_TotalFileSize = 0;
                    }
                }
                else
                {
                    m_TotalFileSize = totalFileSize;
                }
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "[HD_Management]  UpdateTotalFileSize()  Exception");
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "[HD_Management]  MESSAGE : " + e.Message + ",  TYPE: " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            }
        }

        /// <summary>
        /// オーダーフォルダのディスク上のサイズを取得する
        /// </summary>
        /// <param name="OrderID">オーダーID</param>
        /// <returns>ファイルサイズ(byte)</returns>
        public static Int64 GetOrderDirectorySize(string OrderID)
        {
            // Stays 0 when any step throws, such as a missing order folder, so an empty folder and
            // a failure give the same result.
            Int64 size = 0;
            // Serialises concurrent measurements. The UpdateTotalFileSize overloads do not take
            // this lock.
            lock (m_CDiskManagementLockObject)
            {
                try
                {
                    uint sectorsPerCluster = 0;
                    uint freeBytesAvailable = 0;

                    GetClusterInfo(string.Concat(CCommonConfigXml.getImageFolderPath(), Path.DirectorySeparatorChar, OrderID, Path.DirectorySeparatorChar), ref sectorsPerCluster, ref freeBytesAvailable);
                    size = GetDirectoryFileSize(string.Concat(CCommonConfigXml.getImageFolderPath(), Path.DirectorySeparatorChar, OrderID), sectorsPerCluster, freeBytesAvailable);
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "ProcReorder() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }
            return size;
        }

        #endregion
    }
}
