/*
 * Reconciles the order-management state with the database and the image folders: orders whose
 * database rows, image folders and in-memory entries no longer agree are removed, and the
 * tWholeData lists are kept in line with the operation-screen lists. deleteDbAndFolderData_sub1 is
 * the deletion path used by every cleanup method here. It clears many per-order database tables,
 * the order's folder under the configured image path, and the first matching entry in each
 * in-process and result list. wholeDataValidityCheck rebuilds the data lists using the screen
 * lists as the reference, and opeScrnValValidityCheck prunes the screen lists using the
 * acquire-image lists as the reference. checkInProcessOrder sorts in-process orders into delete,
 * temporary-stop and move-to-result groups, checkResultOrder marks result orders as
 * media-finished, setPassingTimeIcon updates due-date icons, and WGOrderStart picks one waiting
 * order and queues an enable event for it.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.NHFplus;
using ZENROTIX.Controller.Common;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// おまとめ管理のステートマシン
    /// </summary>
    public partial class WholeStateMachine
    {
        #region 変数
        /// <summary>
        /// ステートマシン
        /// </summary>
        /// <example>
        ///                                           END  情報サーバーwait掃除完了
        ///         <-+-------------------------------+----------------+-------------------------------------------------------------------+
        ///           |                               |                |                                                                   |
        ///     +--------------+               +------------+       +--------+    FINISH      +--------------+      CHECK       +--------------+       +--------+    START   +----------+   START  +-------------+   START   +-------------+
        /// -> ||  SYUTOKU_0H || -------------> |  SYUTOKU_4 | ----> |  WAIT  | -------------> |  SYUTOKU_5H  | ---------------> |  SYUTOKU_5   | ----> |  WAIT  |----------> |  SYUTOKU_7 | | -------> |  SHORI_9H |--------> |  SHORI_11 |  |
        ///     +--------------+       |       +------------+       +--------+                +--------------+                  +--------------+       +--------+            +----------+          +-------------+           +-------------+
        ///                            |                                                                                                                               /   ^
        ///                            |                                 <--+-------------------------------------+-------- CHECK+--------------+                /    |  data整合性
        ///                            |                                    |                                     |            情報サーバー掃除完了                       /     |
        ///                            |                             +--------------+      下流側排出        +-----------+                                           /      |
        ///                            |                             |  SHORYUZUMI  | ------------------> |    END    | -------------------------------------------     /       |
        ///                            |                             +--------------+                     +-----------+                                                /        |
        ///                             \-----------------------------------/------------------------------------/                                                       /
        ///                                               |                 |                                                                                        /
        ///                                         +-----------+     すべてクリア状態でCHECK                                                                          /
        ///                                         |    DEL    |                                                                                                   /
        ///                                         +-----------+                                                                                                  /
        ///                                                                                                                                                         /
        ///                                                                                                                                                        /
        ///                                                             +------------+           +----------+          +-------------+           +-------------+
        ///                                                             |  SYUTOKU_7 |---------->|  WAIT    |--------> |  SHORI_9H   |---------> |  SHORI_11   |
        ///                                                             +------------+           +----------+          +-------------+           +-----ﾜ--------+
        ///                                                                        WG開始                                   WG終了かIDXｻｲｽﾞReceive受信完了          ^　へ戻る
        /// </example>
        private eWholeState[,] state;

        #endregion

        /// <summary>
        /// DBに対し要らなくなったデータの削除
        /// </summary>
        private void deleteDbAndFolderData(ref tWholeData wholeData,OprationScreenValue opeScrnVal, manageOrderData deleteDB)
        {
            // Collects the IDs of every in-process and result acquire-image entry into a separate
            // list first. deleteDbAndFolderData_sub1 removes entries from those wholeData lists,
            // so looping over them directly while deleting would skip elements.
            List<string> targetList = new List<string>();

            for (int i = 0; i < wholeData.acqImage.Count; i++) 
            {
                targetList.Add(wholeData.acqImage[i].Order_ID);
            }

            for (int i = 0; i < wholeData.ResultAcqImage.Count; i++) 
            {
                targetList.Add(wholeData.ResultAcqImage[i].Order_ID);
            }

            for (int i = 0; i < targetList.Count; i++) 
            {
                string stTmp;

                // An order is kept only if its order data is found in the database and its folder
                // exists under the image folder path. A database hit without a folder is deleted
                // with ProcessType 3, and a database miss is deleted with ProcessType 4. The
                // ProcessType number only appears in the INFO log line written by the sub routine,
                // so it shows which rule removed an order.
                if (deleteDB.selectOrderdata(targetList[i], out stTmp)) 
                {
                    // The folder path is built as image root plus separator plus Order_ID, which
                    // is the same path deleteDbAndFolderData_sub1 deletes.
                    if (!Directory.Exists(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + targetList[i])) 
                    {
                        deleteDbAndFolderData_sub1(deleteDB, targetList[i],ref wholeData,opeScrnVal, 3);
                        m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.EDEBUG, "deleteDbAndFolderData_sub1()_1");
                    }
                }
                else
                {
                    deleteDbAndFolderData_sub1(deleteDB, targetList[i],ref wholeData,opeScrnVal, 4);
                    m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.EDEBUG, "deleteDbAndFolderData_sub1()_2");
                }
            }

            /* オーダー登録 02-00-01-0044*/

            DirectoryInfo di = new DirectoryInfo(CCommonConfigXml.getImageFolderPath());

            // Loop through the results
            DirectoryInfo[] directoryInfo = di.GetDirectories();
            // Second pass, from the disk side: each subfolder of the image folder, except the one
            // named Tmp, must match an Order_ID in acqImage or ResultAcqImage. Otherwise that
            // folder, and any database rows under the same ID, are removed with ProcessType 5.
            if (directoryInfo.Length > 0) 
            {
                for (int i = 0; i < directoryInfo.Length; i++) 
                {
                    bool chkFLg = false;
                    // The folder name is taken as the last segment of the full path split on a
                    // backslash, so this match relies on Windows-style separators; for example a
                    // folder at D:\img\A123 yields A123.
                    string[] splitArray = directoryInfo[i].FullName.Split('\\');
                    string splitDirectoryPath = splitArray[(splitArray.Length - 1)];

                    // Tmp is skipped, so this pass never hands it to the deletion routine.
                    if (directoryInfo[i].Name != "Tmp") {

                        for (int j = 0; j < wholeData.acqImage.Count; j++) 
                        {
                            if (splitDirectoryPath == wholeData.acqImage[j].Order_ID) 
                            {
                                chkFLg = true;
                                break;
                            }
                        }

                        for (int j = 0; j < wholeData.ResultAcqImage.Count; j++) 
                        {
                            if (splitDirectoryPath == wholeData.ResultAcqImage[j].Order_ID) 
                            {
                                chkFLg = true;
                                break;
                            }
                        }

                        // chkFLg stays false only when neither list contains the folder name. Both
                        // inner loops run, because each break only leaves its own loop.
                        if (!chkFLg) 
                        {
                            deleteDbAndFolderData_sub1(deleteDB, splitDirectoryPath, ref wholeData, opeScrnVal, 5);
                            m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.EDEBUG, "deleteDbAndFolderData_sub1()_3");
                        }
                    }
                }
            }

            List<string> orderDataList;
            // Third pass, from the order-data store side: every Order_ID that
            // OrderDataAcc.SelectOrderDataAll returns but that neither acqImage nor ResultAcqImage
            // references is deleted with ProcessType 6.
            OrderDataAcc.SelectOrderDataAll(out orderDataList);
            if (orderDataList.Count > 0)
            {
                for (int i = 0; i < orderDataList.Count; i++)
                {
                    bool chkFLg = false;

                    for (int j = 0; j < wholeData.acqImage.Count; j++)
                    {
                        if (orderDataList[i] == wholeData.acqImage[j].Order_ID)
                        {
                            chkFLg = true;
                            break;
                        }
                    }

                    for (int j = 0; j < wholeData.ResultAcqImage.Count; j++)
                    {
                        if (orderDataList[i] == wholeData.ResultAcqImage[j].Order_ID)
                        {
                            chkFLg = true;
                            break;
                        }
                    }

                    if (!chkFLg)
                    {
                        deleteDbAndFolderData_sub1(deleteDB, orderDataList[i], ref wholeData, opeScrnVal, 6);
                        m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.EDEBUG, "deleteDbAndFolderData_sub1()_4");
                    }
                }
            }

             /* オーダー登録 02-00-01-0044*/
        }

        /// <summary>
        /// DBに対し要らなくなったデータの削除サブ処理　
        /// </summary>
        /// <param name="deleteDB">削除DB</param>
        /// <param name="Order_ID">プロダクトオーダはIDにて指定</param>
        /// <param name="wholeData">データ統括データ</param>
        /// <param name="opeScrnVal">操作画面の値</param>
        private void deleteDbAndFolderData_sub1(manageOrderData deleteDB, string Order_ID,ref tWholeData wholeData, OprationScreenValue opeScrnVal,int ProcessType)
        {
            // Removes one order from everywhere this class tracks it: the database tables and
            // counter, the OrderDataAcc record, the order's image folder, the first entry with
            // this Order_ID in each of the ten wholeData lists, and the first such entry in both
            // operation-screen lists. Nothing checks beforehand that the order exists, so it can
            // be called for IDs found only on disk or only in the database. List searches that
            // find no match simply change nothing.
            m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.INFO, string.Format("deleteDbAndFolderData_sub1() ProcessType={0}",ProcessType));

            /* オーダー登録 02-00-01-0044*/
            deleteDB.deleteTable(Order_ID, "tbl_APSFilm_Mag_Info");
            deleteDB.deleteTable(Order_ID, "tbl_configxml");
            deleteDB.deleteTable(Order_ID, "tbl_customer_Info");
            deleteDB.deleteTable(Order_ID, "tbl_dpof_info");
            deleteDB.deleteTable(Order_ID, "tbl_frame_info");
            deleteDB.deleteTable(Order_ID, "tbl_ics");

            deleteDB.deleteTable(Order_ID, "tbl_order_info");
            deleteDB.deleteTable(Order_ID, "tbl_order_info_wgpos");
            // The order's record held by OrderDataAcc is deleted here, between the table
            // deletions, through OrderDataAcc rather than through deleteDB.
            OrderDataAcc.DeleteOrderData(Order_ID);

            deleteDB.deleteTable(Order_ID, "tbl_piece_info");
            deleteDB.deleteTable(Order_ID, "tbl_pricelist_info");
            deleteDB.deleteTable(Order_ID, "tbl_print_ch_settings");
            deleteDB.deleteTable(Order_ID, "tbl_print_info");
            deleteDB.deleteTable(Order_ID, "tbl_print_outimage_info");
            deleteDB.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info");
            deleteDB.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info_disp");
            deleteDB.deleteTable(Order_ID, "tbl_saveimage_outimage_info");
            deleteDB.deleteTable(Order_ID, "tbl_scanning_info");

            // オーダー単位カウンター情報
            deleteDB.deleteCounter(Order_ID);
            /* オーダー登録 02-00-01-0044*/
            


            try
            {
                // The existence check is on the image root, not on the order's own folder. When
                // the order folder is absent, Directory.Delete throws, and the catch below logs
                // the error so that the in-memory cleanup that follows still runs.
                if (Directory.Exists(CCommonConfigXml.getImageFolderPath()))
                {
                    //OE防御で、ロック解除
                    RemoveReadonlyDirectory(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID);
                    // Read-only attributes are cleared first because a recursive Directory.Delete
                    // fails on read-only files; the true argument deletes all contents of the
                    // folder.
                    Directory.Delete(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID, true);
                }
            }
            catch (Exception e)
            {
                // The log line includes the full folder path and the exception type; the stack
                // trace is written separately through CCommonLog.
                m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.ERROR, "deleteDbAndFolderData_sub1() : folder=" + CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID + " : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }

            // Each loop removes only the first entry with this Order_ID and then breaks, which
            // keeps the index valid after RemoveAt. A second entry with the same ID in a list
            // would stay.
            for (int i = 0; i < wholeData.acqImage.Count; i++) 
            {
                if (wholeData.acqImage[i].Order_ID == Order_ID) 
                {
                    wholeData.acqImage.RemoveAt(i);
                    break;   
                }
            }
            for (int i = 0; i < wholeData.judge.Count; i++) 
            {
                if (wholeData.judge[i].Order_ID == Order_ID) 
                {
                    wholeData.judge.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.printOutImage.Count; i++)
            {
                if (wholeData.printOutImage[i].Order_ID == Order_ID) {
                    wholeData.printOutImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.print.Count; i++) 
            {
                if (wholeData.print[i].Order_ID == Order_ID) 
                {
                    wholeData.print.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.mediaOutImage.Count; i++) 
            {
                if (wholeData.mediaOutImage[i].Order_ID == Order_ID) 
                {
                    wholeData.mediaOutImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.ResultAcqImage.Count; i++)
            {
                if (wholeData.ResultAcqImage[i].Order_ID == Order_ID) 
                {
                    wholeData.ResultAcqImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.ResultJudge.Count; i++) 
            {
                if (wholeData.ResultJudge[i].Order_ID == Order_ID) 
                {
                    wholeData.ResultJudge.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.ResultPrintOutImage.Count; i++) 
            {
                if (wholeData.ResultPrintOutImage[i].Order_ID == Order_ID) 
                {
                    wholeData.ResultPrintOutImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.ResultPrint.Count; i++) 
            {
                if (wholeData.ResultPrint[i].Order_ID == Order_ID) 
                {
                    wholeData.ResultPrint.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.ResultMediaOutImage.Count; i++)
            {
                if (wholeData.ResultMediaOutImage[i].Order_ID == Order_ID) 
                {
                    wholeData.ResultMediaOutImage.RemoveAt(i);
                    break;
                }
            }
            // The operation-screen lists are pruned too, so the deleted order disappears both from
            // the in-process items and from the result items.
            for (int i = 0; i < opeScrnVal.opeScrnData.orderInProcess.Count; i++) 
            {
                if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == Order_ID) 
                {
                    opeScrnVal.opeScrnData.orderInProcess.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < opeScrnVal.opeScrnData.orderResult.Count; i++)
            {
                if (opeScrnVal.opeScrnData.orderResult[i].Order_ID == Order_ID) 
                {
                    opeScrnVal.opeScrnData.orderResult.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 操作画面状態に対応するデータが存在するか確認し中にはデータなしのものを消す
        /// </summary>
        private void opeScrnValValidityCheck(tWholeData wholeData, OprationScreenValue opeScrnVal)
        {
            // Flags, for each index of the two screen lists, whether that entry still has
            // acquire-image data. orderInProcess is checked against acqImage and orderResult
            // against ResultAcqImage, and unflagged entries are dropped. The wholeData lists are
            // only read here.
            bool[] orderInProcessLstCheck = new bool[opeScrnVal.opeScrnData.orderInProcess.Count];
            bool[] orderResultLstCheck = new bool[opeScrnVal.opeScrnData.orderResult.Count];

            for (int i = 0; i < opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                orderInProcessLstCheck[i] = false;
            }
            for (int i = 0; i < opeScrnVal.opeScrnData.orderResult.Count; i++)
            {
                orderResultLstCheck[i] = false;
            }

            // If acqImage is empty, no flag is set and every orderInProcess entry is removed in
            // the next step.
            if (wholeData.acqImage.Count > 0) 
            {
                for (int i = 0; i < wholeData.acqImage.Count; i++) 
                {
                    for (int j = 0; j < opeScrnVal.opeScrnData.orderInProcess.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderInProcess[j].Order_ID == wholeData.acqImage[i].Order_ID) 
                        {
                            orderInProcessLstCheck[j] = true;
                        }
                    }
                }
            }

            // Removal walks from the end so that RemoveAt does not shift indexes still to be
            // visited. For example, with orderInProcess A, B, C and only B in acqImage, the flags
            // are false, true, false; index 2 is removed, then index 0, leaving B.
            if (orderInProcessLstCheck.Length > 0) 
            {
                for (int i = (orderInProcessLstCheck.Length - 1); i >= 0; i--) 
                {
                    if (orderInProcessLstCheck[i] == false) 
                    {
                        opeScrnVal.opeScrnData.orderInProcess.RemoveAt(i);
                    }
                }
            }

            // Same matching and backward removal for the result side, where an empty
            // ResultAcqImage clears all of orderResult.
            if (wholeData.ResultAcqImage.Count > 0) 
            {
                for (int i = 0; i < wholeData.ResultAcqImage.Count; i++) 
                {
                    for (int j = 0; j < opeScrnVal.opeScrnData.orderResult.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderResult[j].Order_ID == wholeData.ResultAcqImage[i].Order_ID) 
                        {
                            orderResultLstCheck[j] = true;
                        }
                    }
                }
            }

            if (orderResultLstCheck.Length > 0) 
            {
                for (int i = (orderResultLstCheck.Length - 1); i >= 0; i--) 
                {
                    if (orderResultLstCheck[i] == false) 
                    {
                        opeScrnVal.opeScrnData.orderResult.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// 処理中のオーダーデータのみ統括データに残す
        /// </summary>
        private void wholeDataValidityCheck(out tWholeData wholeData, OprationScreenValue opeScrnVal, tWholeData tmpWholeData)
        {
            // Builds a fresh tWholeData and copies over only the master job IDs, boot date and WG
            // timing, plus the entries whose Order_ID is listed on the operation screen. List
            // entries that no screen item references are dropped.
            wholeData = new tWholeData();

            wholeData.Master_Job_ID_Media = tmpWholeData.Master_Job_ID_Media;
            wholeData.Master_Job_ID_Print = tmpWholeData.Master_Job_ID_Print;

            wholeData.bootDate = tmpWholeData.bootDate;

            // A StartCountDateTime of DateTime.MinValue means no count start was recorded, so
            // counting starts from the current time; otherwise the saved start carries over
            // together with RunningTime.
            if (tmpWholeData.wgPos.StartCountDateTime == DateTime.MinValue)
            {
                wholeData.wgPos.StartCountDateTime = DateTime.Now;
            }
            else
            {
                wholeData.wgPos.StartCountDateTime = tmpWholeData.wgPos.StartCountDateTime;
            }

            wholeData.wgPos.RunningTime = tmpWholeData.wgPos.RunningTime;

            if (opeScrnVal.opeScrnData.orderInProcess.Count > 0)
            {
                // The new lists follow the order of the screen lists, not the order in
                // tmpWholeData, because entries are appended as each screen item is visited.
                for (int i = 0; i < opeScrnVal.opeScrnData.orderInProcess.Count; i++)
                {
                    for (int j = 0; j < tmpWholeData.acqImage.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == tmpWholeData.acqImage[j].Order_ID) 
                        {
                            wholeData.acqImage.Add(tmpWholeData.acqImage[j]);
                            // The matched entry is removed from tmpWholeData's list. If the same
                            // Order_ID appears twice on the screen, the second visit therefore
                            // picks up the next matching entry instead of copying the first one
                            // again. This also empties those entries out of the lists of the
                            // tmpWholeData that was passed in.
                            tmpWholeData.acqImage.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.judge.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == tmpWholeData.judge[j].Order_ID)
                        {
                            // Adding a new item and then overwriting the last slot gives the same
                            // list as adding the matched entry directly.
                            wholeData.judge.Add(new tWholeData_JUDGE_ITEM());
                            wholeData.judge[wholeData.judge.Count - 1] = tmpWholeData.judge[j];
                            tmpWholeData.judge.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.printOutImage.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == tmpWholeData.printOutImage[j].Order_ID) 
                        {
                            wholeData.printOutImage.Add(new tWholeData_PRINT_OUTIMAGE_ITEM());
                            wholeData.printOutImage[wholeData.printOutImage.Count - 1] = tmpWholeData.printOutImage[j];
                            tmpWholeData.printOutImage.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.print.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == tmpWholeData.print[j].Order_ID) 
                        {
                            wholeData.print.Add(new tWholeData_PRINT_ITEM());
                            wholeData.print[wholeData.print.Count - 1] = tmpWholeData.print[j];
                            tmpWholeData.print.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.mediaOutImage.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == tmpWholeData.mediaOutImage[j].Order_ID) 
                        {
                            wholeData.mediaOutImage.Add(new tWholeData_MEDIA_OUTIMAGE_ITEM());
                            wholeData.mediaOutImage[wholeData.mediaOutImage.Count - 1] = tmpWholeData.mediaOutImage[j];
                            tmpWholeData.mediaOutImage.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            if (opeScrnVal.opeScrnData.orderResult.Count > 0)
            { 
                // Result entries are moved the same way, keyed by the orderResult screen list.
                for (int i = 0; i < opeScrnVal.opeScrnData.orderResult.Count; i++)
                {
                    for (int j = 0; j < tmpWholeData.ResultAcqImage.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderResult[i].Order_ID == tmpWholeData.ResultAcqImage[j].Order_ID) 
                        {
                            wholeData.ResultAcqImage.Add(tmpWholeData.ResultAcqImage[j]);
                            tmpWholeData.ResultAcqImage.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.ResultJudge.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderResult[i].Order_ID == tmpWholeData.ResultJudge[j].Order_ID) 
                        {
                            wholeData.ResultJudge.Add(new tWholeData_JUDGE_ITEM());
                            wholeData.ResultJudge[wholeData.ResultJudge.Count - 1] = tmpWholeData.ResultJudge[j];
                            tmpWholeData.ResultJudge.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.ResultPrintOutImage.Count; j++)
                    {
                        if (opeScrnVal.opeScrnData.orderResult[i].Order_ID == tmpWholeData.ResultPrintOutImage[j].Order_ID) 
                        {
                            wholeData.ResultPrintOutImage.Add(new tWholeData_PRINT_OUTIMAGE_ITEM());
                            wholeData.ResultPrintOutImage[wholeData.ResultPrintOutImage.Count - 1] = tmpWholeData.ResultPrintOutImage[j];
                            tmpWholeData.ResultPrintOutImage.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.ResultPrint.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderResult[i].Order_ID == tmpWholeData.ResultPrint[j].Order_ID) 
                        {
                            wholeData.ResultPrint.Add(new tWholeData_PRINT_ITEM());
                            wholeData.ResultPrint[wholeData.ResultPrint.Count - 1] = tmpWholeData.ResultPrint[j];
                            tmpWholeData.ResultPrint.RemoveAt(j);
                            break;
                        }
                    }
                    for (int j = 0; j < tmpWholeData.ResultMediaOutImage.Count; j++) 
                    {
                        if (opeScrnVal.opeScrnData.orderResult[i].Order_ID == tmpWholeData.ResultMediaOutImage[j].Order_ID) 
                        {
                            wholeData.ResultMediaOutImage.Add(new tWholeData_MEDIA_OUTIMAGE_ITEM());
                            wholeData.ResultMediaOutImage[wholeData.ResultMediaOutImage.Count - 1] = tmpWholeData.ResultMediaOutImage[j];
                            tmpWholeData.ResultMediaOutImage.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OEによって、個々のファイルを読み取り専用属性にされた場合に親Directoryが残ります。
        /// 以下にその解除をします。
        /// </summary>
        /// <param name="dir">読み取り専用属性のディレクトリ</param>
        private void RemoveReadonlyDirectory(string dir)
        {
            // Wraps the path in a DirectoryInfo and starts the recursive attribute reset at that
            // folder, covering the folder itself, its files and all subfolders.
            DirectoryInfo di1 = new DirectoryInfo(dir);
            RemoveReadonlyAttribute(di1);
        }

        /// <summary>
        /// 読み取り専用属性のディレクトリもしくはファイルの属性を元に戻します。
        /// </summary>
        /// <param name="dirInfo"></param>
        private void RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            //ディレクトリの属性を調べる
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                //読み取り専用属性がついていたら、属性を削除
                dirInfo.Attributes = FileAttributes.Normal;
            }

            //ディレクトリ内のすべてのファイルとディレクトリを取得
            //ファイルの属性を調べる
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                // Setting Attributes to Normal clears every attribute, not only ReadOnly, so
                // hidden or archive flags on these files are removed as well. The only caller here
                // deletes the whole tree right after this reset.
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    //読み取り専用属性がついていたら、属性を削除
                    fileInfo.Attributes = FileAttributes.Normal;
                }
            }

            //サブディレクトリに対して再帰的に呼び出す
            foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories())
            {
                // Recursion goes one level per subfolder, so the call depth equals how deeply
                // folders are nested below the order folder.
                RemoveReadonlyAttribute(subDirInfo);
            }
        }

        /// <summary>
        /// 処理途中のイメージなどが選択されていないか確認しもし選択されていたばあい
        /// 処理途中のイメージを含むすべての情報を消す
        /// </summary>
        private void checkInProcessOrder(tWholeData wholeData, OprationScreenValue opeScrnVal,WholeStateMachine WSM,manageOrderData deleteDB)
        {
            // Decides, for each in-process acquire-image order, whether to delete it, stop it
            // temporarily as a WG order, or move it to the result lists. The three ID lists are
            // filled first and acted on afterwards, because the actions remove entries from
            // acqImage and would disturb the loop over it.
            List<string> WgPosOrder_ID = new List<string>();
            List<string> deleteOrder_ID = new List<string>();
            List<string> displayOrder_ID = new List<string>();

            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                tOrderData tmpOrderData;

                // An order goes straight to deletion if it cannot be loaded, has no dispData, or
                // is not of kind NORMAL.
                if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out tmpOrderData))
                {
                    if (tmpOrderData.dispData != null)
                    {
                        if (tmpOrderData.dispData.OrderKind == eOrderKind.NORMAL)
                        {
                            // An order already in WGORDER status is kept for a temporary stop only
                            // while its acquire state is PROCESSING; any other state deletes it.
                            if (tmpOrderData.dispData.status_Proc == eOpeScreenOrderStatus.WGORDER)
                            {
                                if (wholeData.acqImage[i].state == eWholeDataState.PROCESSING)
                                {
                                    WgPosOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                                }
                                else
                                {
                                    deleteOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                                }
                            }
                            else
                            {
                                if (wholeData.acqImage[i].state == eWholeDataState.PROCESSING)
                                {
                                    // For other PROCESSING orders, checkInProcessOrderSub1
                                    // inspects the acquired data. A result of 0 keeps the order
                                    // for a temporary stop, 1 deletes it, and 2 moves it to the
                                    // result display; that method returns no other value.
                                    switch (checkInProcessOrderSub1(wholeData.acqImage[i].Order_ID, deleteDB))
                                    {
                                        case 0: // 正常
                                            WgPosOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                                            break;
                                        case 1: // 削除
                                            deleteOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                                            break;
                                        case 2: // 処理結果表示へ
                                            displayOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                                            break;
                                    }
                                }
                                else
                                {
                                    deleteOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                                }
                            }
                        }
                        else
                        {
                            deleteOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                        }
                    }
                    else
                    {
                        deleteOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                    }
                }
                else
                {
                    deleteOrder_ID.Add(wholeData.acqImage[i].Order_ID);
                }
            }

            // Every acqImage entry was placed in exactly one of the three lists, so a given entry
            // gets only one of the three actions below.
            for (int i = 0; i < deleteOrder_ID.Count; i++)
            {
                deleteDbAndFolderData_sub1(deleteDB,deleteOrder_ID[i], ref wholeData, opeScrnVal, 7);
            }

            for (int i = 0; i < WgPosOrder_ID.Count; i++)
            {
                // ProcOrderTempStop is called on the WholeStateMachine instance passed in as WSM,
                // with the WGORDER status, for each order kept above.
                WSM.ProcOrderTempStop(ref wholeData, WgPosOrder_ID[i], eOpeScreenOrderStatus.WGORDER);
            }

            for (int i = 0; i < displayOrder_ID.Count; i++)
            {
                checkInProcessOrderSub2(wholeData, opeScrnVal, displayOrder_ID[i]);
            }
        }

        /// <summary>
        /// Classifies an in-process order by its acquired data and returns one of three values. It
        /// returns 1 if the order cannot be loaded, if any FILM acquire table still has an item in
        /// NOT_ACQUIRED state, or if anything throws. It returns 2 if an INDEX table has a frame
        /// whose first full-scan image path names a missing file, and 0 otherwise. The film check
        /// covers all tables before the index check starts, so an unacquired film item returns 1
        /// even when an index file is also missing.
        /// </summary>
        private int checkInProcessOrderSub1(string Order_ID, manageOrderData deleteDB)
        {
            try
            {
                tOrderData tmpOrderData;

                if (OrderDataAcc.LoadOrderData(Order_ID, out tmpOrderData))
                {
                    for (int tblCounter = 0; tblCounter < tmpOrderData.acquireTbl.Count; tblCounter++)
                    {
                        if (tmpOrderData.acquireTbl[tblCounter].media == eAcquireItemMedia.FILM)
                        {
                            for (int itemCounter = 0; itemCounter < tmpOrderData.acquireTbl[tblCounter].item.Count; itemCounter++)
                            {
                                if (tmpOrderData.acquireTbl[tblCounter].item[itemCounter].filmImageStatus == eAcquireFilmImageStatus.NOT_ACQUIRED)
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                }
                else
                {
                    return 1;
                }

                // Frame information is read from the database for the piece of each INDEX table.
                // Only the first path of m_VFullScan_Image_Path is checked, and frames with an
                // empty path list are ignored.
                for (int tblCounter = 0; tblCounter < tmpOrderData.acquireTbl.Count; tblCounter++)
                {
                    if (tmpOrderData.acquireTbl[tblCounter].media == eAcquireItemMedia.INDEX)
                    {
                        List<Frame_Info> frInfo;
                        deleteDB.selectFrame_InfosToStruct(Order_ID, tmpOrderData.acquireTbl[tblCounter].Piece_ID, out frInfo);

                        for (int i = 0; i < frInfo.Count; i++)
                        {
                            if (frInfo[i].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Count > 0)
                            {
                                if (!File.Exists(frInfo[i].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]))
                                {
                                    return 2;
                                }
                            }
                        }
                    }
                }

                return 0;
            }
            catch (Exception e)
            {
                // Any exception is logged with its stack trace and treated as 1, so a failing
                // check leads the caller to delete the order.
                m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.ERROR, string.Format("checkInProcessOrderSub1() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);

                return 1;
            }
        }

        /// <summary>
        /// Moves one order from the in-process lists to the result lists. The first matching entry
        /// of each of the five wholeData lists is inserted at index 0 of its Result counterpart and
        /// removed from its source, and the screen item moves from orderInProcess to the front of
        /// orderResult. Inserting at the front puts the moved order ahead of the existing results.
        /// </summary>
        private void checkInProcessOrderSub2(tWholeData wholeData, OprationScreenValue opeScrnVal,string Order_ID)
        {
            for (int i = 0; i < wholeData.acqImage.Count; i++)
            {
                if (wholeData.acqImage[i].Order_ID == Order_ID)
                {
                    wholeData.ResultAcqImage.Insert(0, wholeData.acqImage[i]);
                    wholeData.acqImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.judge.Count; i++)
            {
                if (wholeData.judge[i].Order_ID == Order_ID)
                {
                    wholeData.ResultJudge.Insert(0, wholeData.judge[i]);
                    wholeData.judge.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.printOutImage.Count; i++)
            {
                if (wholeData.printOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.ResultPrintOutImage.Insert(0, wholeData.printOutImage[i]);
                    wholeData.printOutImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.print.Count; i++)
            {
                if(wholeData.print[i].Order_ID == Order_ID)
                {
                    wholeData.ResultPrint.Insert(0, wholeData.print[i]);
                    wholeData.print.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
            {
                if (wholeData.mediaOutImage[i].Order_ID == Order_ID)
                {
                    wholeData.ResultMediaOutImage.Insert(0, wholeData.mediaOutImage[i]);
                    wholeData.mediaOutImage.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < opeScrnVal.opeScrnData.orderInProcess.Count; i++)
            {
                if (opeScrnVal.opeScrnData.orderInProcess[i].Order_ID == Order_ID)
                {
                    opeScrnVal.opeScrnData.orderResult.Insert(0, opeScrnVal.opeScrnData.orderInProcess[i]);
                    opeScrnVal.opeScrnData.orderInProcess.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 削除途中に電源が落ちる等の原因で削除されていないオーダーを削除する
        /// </summary>
        private void deleteUndeltedOrder(tWholeData wholeData, OprationScreenValue opeScrnVal,manageOrderData deleteDB)
        {
            // Repeats a scan of orderInProcess until one full pass finds no loadable order whose
            // state00[0] is COMPLETION. After each deletion the scan restarts, because
            // deleteDbAndFolderData_sub1 removes the screen item and shifts the list under the
            // index. Every restart follows a removal from orderInProcess, so the list shrinks and
            // the loop ends; with n completed orders the scan runs n + 1 times.
            bool endCommand;
            do
            {
                tOrderData ord;
                endCommand = true;

                for (int ctr = 0; ctr < opeScrnVal.opeScrnData.orderInProcess.Count; ctr++)
                {
                    // Orders that fail to load are left in place; only loaded orders marked
                    // completed in the first state00 element are deleted.
                    if (OrderDataAcc.LoadOrderData(opeScrnVal.opeScrnData.orderInProcess[ctr].Order_ID, out ord))
                    {
                        if (ord.state00[0] == eOrderState.COMPLETION)
                        {
                            deleteDbAndFolderData_sub1(deleteDB, opeScrnVal.opeScrnData.orderInProcess[ctr].Order_ID,ref wholeData,opeScrnVal, 8);
                            endCommand = false;
                            break;
                        }
                    }

                }
            } while (!endCommand);
        }

        /// <summary>
        /// 処理結果表示のものはメディア処理済みとしておく
        /// </summary>
        private void checkResultOrder(tWholeData wholeData,OprationScreenValue opeScrnVal, manageOrderData deleteDB)
        {
            // For each result order, the order XML is read from the database, parsed into
            // tOrderData, and written back with m_bMediaFinished set to true. This happens only
            // when dispData exists and the flag was still false, so orders already marked finished
            // cause no database write.
            foreach (tWholeData_ACQUIRE_IMAGE_ITEM tmpAcqImageItem in wholeData.ResultAcqImage)
            {
                string FileData;
                tOrderData ord;
                bool sts;

                sts = deleteDB.selectOrderdata(tmpAcqImageItem.Order_ID,out FileData);

                // Orders whose data is not found in the database are skipped here, yet their
                // screen items are still marked below.
                if (sts == true)
                {
                    byte[] memData = XmlAccess.XMLString2Mem(FileData);
                    XmlAccess.XMLMem2Struct<tOrderData>(memData, out ord);

                    if (ord.dispData != null)
                    {
                        if (ord.dispData.m_bMediaFinished == false)
                        {
                            ord.dispData.m_bMediaFinished = true;

                            byte[] saveData;

                            sts = XmlAccess.XMLStruct2Mem<tOrderData>(ord, out saveData);

                            // The serialized bytes are stored with DateTime.Now as the create
                            // date, so each updated order's create date becomes the time of this
                            // check.
                            deleteDB.UpdateOrderDataWithCreateDate(tmpAcqImageItem.Order_ID, saveData,DateTime.Now);
                        }
                    }
                }
            }

            // Every orderResult screen item is marked media-finished, whatever the database
            // outcome above was.
            foreach (OpeScreenOrder_Item tmpKeyItem in opeScrnVal.opeScrnData.orderResult)
            {
                tmpKeyItem.m_bMediaFinished = true;
            }
        }

        /// <summary>
        /// 納期オーバー時の納期アイコンのセット
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="screenEvent"></param>
        private void setPassingTimeIcon(tWholeData wholeData, ref List<object> screenEvent)
        {

            // Runs only when the due-date information option equals 1. m_FPrior_Information_Time
            // is used as a number of minutes before the due time at which the warning starts.
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FPrior_Information == 1)  //納期情報の利用ありON
            {
                double priorInfoTime = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FPrior_Information_Time;

                if (wholeData.acqImage.Count > 0)
                {
                    for (int i = 0; i < wholeData.acqImage.Count; i++)
                    {
                        // DateTime.MinValue and DateTime.MaxValue mark an order without a due time
                        // and are skipped. This also keeps AddMinutes below from running on
                        // MinValue, where subtracting a positive number of minutes would throw
                        // ArgumentOutOfRangeException.
                        if ((wholeData.acqImage[i].scheduleTime != DateTime.MinValue) &&
                        (wholeData.acqImage[i].scheduleTime != DateTime.MaxValue))
                        {
                            // Example: with a due time of 15:00 and a window of 30 minutes,
                            // tmpDateTime is 14:30. At 14:40 the order gets ALMOST, at 15:05 it
                            // gets OVER because that test comes first, and at 14:20 nothing is
                            // sent. Orders still before the window are not reset by this method.
                            DateTime tmpDateTime = wholeData.acqImage[i].scheduleTime.AddMinutes(-priorInfoTime);

                            // 納期超過
                            if (wholeData.acqImage[i].scheduleTime < DateTime.Now)
                            {
                                setPassingTimeIcon_sub1(wholeData.acqImage[i].Order_ID, ref screenEvent,
                                                        eOpeScreenOrderFinishTime.OVER);
                            }
                            // 納期直前
                            else if (tmpDateTime < DateTime.Now)
                            {
                                setPassingTimeIcon_sub1(wholeData.acqImage[i].Order_ID, ref screenEvent,
                                                        eOpeScreenOrderFinishTime.ALMOST);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the order and updates it only when its finishTime differs from finishType. It then
        /// passes the order and the screen event list to disp_0x0010_WholeStateMachine, so calling
        /// this on every cycle does not repeat an unchanged icon. The result of LoadOrderData is
        /// not checked, and any exception, such as one from a missing dispData, is logged and
        /// swallowed.
        /// </summary>
        private void setPassingTimeIcon_sub1(string Order_ID, ref List<object> screenEvent,
                                            eOpeScreenOrderFinishTime finishType)
        {
            try
            {
                tOrderData ord;
                OrderDataAcc.LoadOrderData(Order_ID, out ord);

                if (ord.dispData.finishTime != finishType)
                {
                    ord.dispData.finishTime = finishType;
                    disp_0x0010_WholeStateMachine(ord, ref screenEvent, true);
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory((int)LOGMESSAGETYPE.ERROR, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Picks at most one order when none is selected. AcquireImageOrder_ID must be empty; the
        /// first acqImage order, in list order, that loads, has Order_Register_Kind 4, is not
        /// IsNhfPlusCompleteOrder and has status WGORDER_NONE becomes the selected order. An
        /// F37_ENABLE event carrying that ID is then queued on m_obf. A null AcquireImageOrder_ID
        /// fails both empty comparisons, so in that case, as with an ID already set, the whole body
        /// is skipped.
        /// </summary>
        private void WGOrderStart(tWholeData wholeData)
        {
            tOrderData odr;

            if (wholeData.AcquireImageOrder_ID == "" || wholeData.AcquireImageOrder_ID == string.Empty)
            {
                for (int i = 0; i < wholeData.acqImage.Count; i++)
                {
                    if (OrderDataAcc.LoadOrderData(wholeData.acqImage[i].Order_ID, out odr))
                    {
                        if (odr.orderData.Order_Register_Kind == 4)
                        {
                            if (!odr.IsNhfPlusCompleteOrder)
                            {
                                if (odr.AcquireImageWGOrderStatus == eOpeScreenOrderStatus.WGORDER_NONE)
                                {
                                    wholeData.AcquireImageOrder_ID = wholeData.acqImage[i].Order_ID;
                                    break;
                                }
                            }
                        }
                    }
                }

                // If no candidate was found, the ID is still empty and no event is queued.
                if(wholeData.AcquireImageOrder_ID != string.Empty)
                {
                    if (OrderDataAcc.LoadOrderData(wholeData.AcquireImageOrder_ID, out odr))
                    {
                        odr.orderData.Order_Operation = 0;
                    }

                    NhfPlusEventMessage nhfEventMsg;
                    nhfEventMsg = new NhfPlusEventMessage();
                    // The message is built with only its MessageID and the Order_ID of the
                    // selected order before it is queued.
                    nhfEventMsg.MessageID = eNhfPlusMessage.F37_ENABLE;

                    nhfEventMsg.Order_ID = wholeData.AcquireImageOrder_ID;

                    m_obf.EnqueueEvent(nhfEventMsg);
                }
            }
        }
    }
}
