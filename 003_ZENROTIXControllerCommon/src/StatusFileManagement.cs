/*
 * Decides whether order status files and the shared status folder should be produced, and builds
 * paths under the LogExtern\OrderStatus folder of the install path. Production is enabled when
 * CRegAcc returns a non-empty exe name for the scheduler module, or when OrderConfirm.txt exists
 * in the common data path. IsMakeFolderOrFile is true when either test holds, and
 * IsDeleteShareFolder is its exact opposite. Registry values and file existence are read fresh on
 * every call, and nothing is cached.
 */
namespace ZENROTIX.Controller.Common
{
    using System;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.Controller.Common.XMLACC;

    /// <summary>
    /// ステータス通知機能情報
    /// </summary>
    public class StatusFileManagement
    {
        /// <summary>
        /// 状態通知をインストールしているかどうか判定
        /// コントローラインストール中は、通知ファイル
        /// </summary>
        /// <returns>インストールされているかどうか</returns>
        public static bool IsSchedulerInstalled()
        {
            bool rtnFlg = false;

            // A null or empty exe name counts as not installed.
            if (false == string.IsNullOrEmpty(CRegAcc.getExeName(eRegAcc_MODULE.PIXOLOGY)))
            {
                rtnFlg = true;
            }
            return rtnFlg;
        }

        /// <summary>
        /// 設定ファイルで、ステータスファイルを作成する設定になっているかどうか確認する
        /// </summary>
        /// <returns>作成する設定ならtrue</returns>
        public static bool IsSettingFileExists()
        {
            bool rtnFlg = false;
            // Only the presence of the file matters, and its content is never read.
            string setfileName = CRegAcc.GetCommonDataPath() + "\\OrderConfirm.txt";

            if (System.IO.File.Exists(setfileName))
            {
                rtnFlg = true;
            }
           return rtnFlg;
        }

        /// <summary>
        /// ファイル・フォルダを作成する設定になっているかどうか判定
        /// </summary>
        /// <returns>作成する設定の時はTrue</returns>
        public static bool IsMakeFolderOrFile()
        {
            bool rtnFlg = false;

            // The scheduler test runs first, and the settings file is checked only when that test
            // is false.
            if (true == StatusFileManagement.IsSchedulerInstalled())
            {
                rtnFlg = true;
            }
            else if (true == StatusFileManagement.IsSettingFileExists())
            {
                rtnFlg = true;
            }
            return rtnFlg;
        }

        /// <summary>
        /// ファイルが存在するかどうか判定
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>存在する場合はTrue</returns>
        public static bool IsFileExists(String fileName)
        {
            bool rtnFlg = false;
            // fileName is appended with no separator, so it must start with "\". For example,
            // "\A.xml" gives ...\LogExtern\OrderStatus\A.xml.
            String fullPath = CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus" + fileName;

            if (System.IO.File.Exists(fullPath))
            {
                rtnFlg = true;
            }
            return rtnFlg;
        }

        /// <summary>
        /// ステータスファイルを作成したかどうか確認する
        /// </summary>
        /// <param name="allNum">オーダー・フレーム情報数</param>
        /// <param name="OrderIDs">オーダーIDのリスト</param>
        /// <returns>作成した場合はTrue</returns>
        public static bool IsMakeFileOK(int allNum, System.Collections.Generic.List<string> OrderIDs)
        {
            bool rtnFlg = true;   

            //ステータスファイル作成数カウント
            if (allNum != OrderIDs.Count)
            {
                // Passes only when exactly allNum order IDs were collected. For example, 3
                // expected and 2 listed gives false. OrderIDs must not be null.
                rtnFlg = false;
            }
            return rtnFlg;
        }
        /// <summary>
        /// 共有フォルダを削除するかどうか
        /// </summary>
        /// <returns>削除する場合はTrue</returns>
        public static bool IsDeleteShareFolder()
        {
            bool rtnFlg = false;

            if (false == StatusFileManagement.IsSchedulerInstalled()
                && false == StatusFileManagement.IsSettingFileExists())
            {
                // Reached only when both tests are false, which makes this the negation of
                // IsMakeFolderOrFile.
                rtnFlg = true;
            }
            return rtnFlg;
        }
        /// <summary>
        /// 共有フォルダが存在するかどうか確認する
        /// </summary>
        /// <returns>存在するならtrue</returns>
        public static bool IsShareFolderExists()
        {
            bool rtnFlg = false;
            try
            {
                // An empty name from GetShareFolderName makes Directory.Exists return false rather
                // than throw.
                rtnFlg = System.IO.Directory.Exists(StatusFileManagement.GetShareFolderName());
            }
            catch (System.Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, " IsShareFolderExists()");
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, " MESSAGE : " + e.Message);
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            }
            return rtnFlg;
        }
        /// <summary>
        /// 共有フォルダ名を取得する
        /// </summary>
        /// <returns>共有フォルダ名</returns>
        public static string GetShareFolderName()
        {
            string rtnFlg = string.Empty;
            string installPath = CRegAcc.getInstallPath();
            if (string.Empty == installPath)
            {
                // An empty install path gives an empty folder name instead of a relative path.
                return rtnFlg;
            }
            // IsFileExists builds its paths from this same folder.
            rtnFlg = installPath + "\\LogExtern\\OrderStatus";
            return rtnFlg;
        }
    }
}
