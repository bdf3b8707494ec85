/*
 * Empties a folder in one of two ways. Both methods first require the folder to exist. They then
 * set every file in the whole tree to Normal attributes so that read-only files can be deleted,
 * and then delete the files directly in the folder. DeleteAllFile also deletes every subdirectory
 * recursively. DeleteNonProcessFile keeps .log files that parse as OrderStateAdvice and mention an
 * order in OpeScrnInfo's in-process list, resetting that order's status to NONE when it is not
 * UNDONE. It deletes every other top-level file and leaves subdirectories alone. Both stop at the
 * first failed deletion and return false, and files removed before that point stay deleted.
 */
namespace ZENROTIX.Controller.Common
{
    using System;
    using ZENROTIX.COMMON.LOG;
    using System.Collections;
    using System.IO;
    using ZENROTIX.Controller.Common.XMLACC;

    /// <summary>
    /// ディレクトリ下のファイルに関してアクセス管理するクラス
    /// </summary>
    public class DirectoryAccessManagement
    {
        #region 公開メソッド
        /// <summary>
        /// 指定したディレクトリ下のファイルをすべて削除する
        /// </summary>
        /// <param name="DirPath">指定するディレクトリのパス</param>
        /// <returns>true:成功   false:失敗</returns>
        public static bool DeleteAllFile(String DirPath)
        {
            //共有フォルダ無い場合に、ログはいちいち落とさない
            if (Directory.Exists(DirPath) == false)
            {
                // A missing folder is logged at level 3 and gives false, the same result as a
                // failed deletion.
                CCommonLog.ctrCommonLog.LogToMemory(3, "DeleteAllFile()  共有フォルダが存在しない");
                return false;
            }

            string[] filePaths;

            try
            {
                // AllDirectories includes files in every subfolder, so attributes are cleared
                // across the tree before the recursive Directory.Delete below.
                filePaths = Directory.GetFiles(DirPath, "*", SearchOption.AllDirectories);
                foreach (string path in filePaths)
                {
                    // Normal clears ReadOnly. Without this, deleting a read-only file throws.
                    File.SetAttributes(path, FileAttributes.Normal);
                }
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "DeleteAllFile()  読み取り専用をはずす処理で例外");
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "MESSAGE : " + e.Message + ",  TYPE : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                // A failure here returns before anything has been deleted.
                return false;
            }

            DirectoryInfo dInfo = new DirectoryInfo(DirPath);

            // ファイルの削除
            FileInfo[] fileInfos = dInfo.GetFiles();

            //対象ディレクトリ内の全ファイル
            for (int i = 0; i < fileInfos.Length; i++)
            {
                try
                {
                    // Only files directly in DirPath are deleted here. Nested files go with their
                    // subdirectory in the next loop.
                    File.Delete(fileInfos[i].FullName);
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "DeleteAllFile() ファイルの削除処理で例外");
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "MESSAGE : " + e.Message + ",  TYPE : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    // Returns on the first failure, so later files and all subdirectories are left
                    // in place.
                    return false;
                }
            }

            // サブディレクトリの削除
            DirectoryInfo[] dInfos = dInfo.GetDirectories();
            for (int i = 0; i < dInfos.Length; i++)
            {
                try
                {
                    //対象ディレクトリ内の全ディレクトリ
                    Directory.Delete(dInfos[i].FullName, true);
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "DeleteAllFile() サブディレクトリの削除処理で例外");
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "MESSAGE : " + e.Message + ",  TYPE : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    // Stops at the first subdirectory that cannot be removed. The top-level files
                    // are already gone by then.
                    return false;
                }
            }
            // true only when every top-level file and subdirectory was removed.
            return true;
        }

        /// <summary>
        /// 指定したディレクトリ下のファイルの内、状態通知ファイルで、かつconfig画面で仕掛かり中にあるオーダーに関するものを除いて削除する
        /// </summary>
        /// <param name="DirPath">指定するディレクトリのパス</param>
        /// <param name="opeScrnData">config画面で仕掛かり中のメインオーダーに関する構造体データ</param>
        /// <returns>true:成功   false:失敗</returns>
        public static bool DeleteNonProcessFile(String DirPath, OpeScrnInfo opeScrnData)
        {
            // Replaced by the out parameter of each XMLFile2Struct call below.
            OrderStateAdvice orderStatus = new OrderStateAdvice();
            // Holds the Order_ID strings of opeScrnData.orderInProcess. Each one is compared with
            // the first order ID of every entry in a status file.
            ArrayList processOrder = new ArrayList();
            // Both flags describe the file being examined and are reset after a kept file. When a
            // file is deleted they are already false, because needChangeFile is only set together
            // with isProcessOrder.
            bool isProcessOrder = false;
            bool needChangeFile = false;

            // 共有フォルダ無い場合に、ログはいちいち落とさない
            if (Directory.Exists(DirPath) == false)
            {
                CCommonLog.ctrCommonLog.LogToMemory(3, "DeleteNonProcessFile()  共有フォルダが存在しない");
                return false;
            }

            string[] filePaths;

            try
            {
                // Lists files in every subfolder, although only top-level files are considered for
                // deletion later.
                filePaths = Directory.GetFiles(DirPath, "*", SearchOption.AllDirectories);
                foreach (string path in filePaths)
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                }
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "DeleteNonProcessFile()  読み取り専用をはずす処理で例外");
                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "MESSAGE : " + e.Message + ",  TYPE : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                // A failure here returns false before any file is deleted.
                return false;
            }

            DirectoryInfo dInfo = new DirectoryInfo(DirPath);

            // 処理中のオーダーリストを作成する
            for (int i = 0; i < opeScrnData.orderInProcess.Count; i++)
            {
                // opeScrnData and its orderInProcess list must not be null. An empty list means no
                // file qualifies to be kept, so every top-level file is deleted, .log files
                // included.
                processOrder.Add(opeScrnData.orderInProcess[i].Order_ID);
            }

            // ファイルの削除
            FileInfo[] fileInfos = dInfo.GetFiles();
            for (int i = 0; i < fileInfos.Length; i++)
            {
                try
                {
                    // 拡張子がlogではないファイルは削除
                    if (".log" != Path.GetExtension(fileInfos[i].FullName))
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(3, "DeleteNonProcessFile() : " + fileInfos[i].Name + "状態通知ファイルではありません");
                        File.Delete(fileInfos[i].FullName);
                        continue;
                    }

                    // xmlファイルから状態通知構造体を取得する
                    if (XmlAccess.XMLFile2Struct<OrderStateAdvice>(fileInfos[i].FullName, out orderStatus) == false)
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(3, "DeleteNonProcessFile() : " + fileInfos[i].Name + "状態通知ファイル取得失敗");
                        File.Delete(fileInfos[i].FullName);
                        continue;
                    }

                    // 状態通知ファイルに含まれる全オーダーを仕掛り中オーダーとチェックする
                    for (int j = 0; j < orderStatus.m_VOrderInfo.Count; j++)
                    {
                        for (int k = 0; k < processOrder.Count; k++)
                        {
                            // An entry without an order ID only breaks the inner loop, so the next
                            // entry in the file is still checked.
                            if (orderStatus.m_VOrderInfo[j].m_VOrderID.Count == 0)
                            {
                                CCommonLog.ctrCommonLog.LogToMemory(3, string.Format("DeleteNonProcessFile() : m_VOrderInfo[{0}] オーダーIDが見つかりませんでした。", j));
                                break;
                            }
                            // Only the first order ID of each entry is compared.
                            if (orderStatus.m_VOrderInfo[j].m_VOrderID[0] == (string)processOrder[k])
                            {
                                isProcessOrder = true;
                                // Example: an in-process entry with any status other than UNDONE
                                // is set to NONE and marks the file for rewriting. An UNDONE entry
                                // keeps its status, and the file is kept without a rewrite.
                                if (orderStatus.m_VOrderInfo[j].m_FOrderStatus != (uint)CCommonDefinition.Status.UNDONE)
                                {
                                    needChangeFile = true;
                                    orderStatus.m_VOrderInfo[j].m_FOrderStatus = (uint)CCommonDefinition.Status.NONE;
                                }
                            }
                        }
                    }

                    if (isProcessOrder == true)
                    {
                        // 状態通知ファイルのオーダー状態変更が必要ならばxmlファイルを書きかえる
                        if (needChangeFile == true)
                        {
                            try
                            {
                                // A failed rewrite is only logged. The file is still kept and the
                                // loop continues, unlike a failed delete.
                                XmlAccess.XMLStruct2File<OrderStateAdvice>(orderStatus, fileInfos[i].FullName);
                            }
                            catch (Exception e)
                            {
                                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "DeleteNonProcessFile() オーダー状態の変更に失敗しました。" + fileInfos[i].Name);
                                CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "MESSAGE : " + e.Message + ",  TYPE : " + e.GetType().ToString());
                                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                            }
                        }
                        needChangeFile = false;
                        isProcessOrder = false;
                        continue;
                    }
                    else
                    {
                        // Deletes files that mention no in-process order.
                        File.Delete(fileInfos[i].FullName);
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "DeleteNonProcessFile() ファイルの削除処理で例外");
                    CCommonLog.ctrCommonLog.LogToMemory(CTalmevexLogCommon.LOG_LEVEL.ERROR, "MESSAGE : " + e.Message + ",  TYPE : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                    // The first exception ends the whole pass with false, and files later in the
                    // list are left as they are.
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
