/*
 * Moves captured frame images to the paths stored in the database, and keeps order-level counters
 * and reorder settings in tables reached through m_DB. saveCommandFrame2 reads a piece XML file,
 * or a copy in a sibling folder, and looks up the stored Frame_Info for its first frame. It then
 * moves the source image onto the stored full-scan path and reports the frame's identifiers and
 * size through a ref result. The counter methods share tbl_order_counter: each Update method reads
 * the current count, adds to it, and then updates the row or inserts a new one, while the matching
 * Select methods sum rows per kind. Query failures mostly come back as empty outputs, -1, 0 or
 * false rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System.Threading;

namespace ZENROTIX.DB.manageOrder
{
    public partial class manageOrderData
    {
        #region commandFrameXmlData射影メソッド
        /// <summary>
        /// Frame_Infoを保存するメソッド
        /// </summary>
        /// <param name="pathName">Frame_Info(NHF_Plus_Piece_Info)のフルパス</param>
        /// <param name="frameXmlData">結果</param>
        /// <remarks>
        /// Frame_Infoを保存するメソッド
        /// </remarks>
        public bool saveCommandFrame2(string pathName, ref commandFrameXmlData frameXmlData)
        {
            // The piece XML supplies the order ID, piece ID and first frame number, and the
            // database Frame_Info for that frame supplies the destination path, so the lookup must
            // come before the move. Reading the XML and indexing m_VFrame_Info[0] happen outside
            // the try block, so failures there reach the caller.
            NHF_Plus_Piece_Info pPieceInfo;
            if (System.IO.File.Exists(pathName))
            {
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<NHF_Plus_Piece_Info>(pathName, out pPieceInfo);
            }
            else
            {
                // QDはないので、通常のフォルダのパスを求める
                string[] pathq = pathName.Substring(0).Split(System.IO.Path.DirectorySeparatorChar);
                // The folder two levels above the file has its last character replaced by "c";
                // e.g. D:\data\A01x\sub\p.xml becomes D:\data\A01c\sub\p.xml. The path needs at
                // least three segments and that folder name must be non-empty, or the indexing and
                // Remove throw.
                string orderExactFolder = pathq[pathq.Length - 3];
                System.Text.StringBuilder plusDatafile = new System.Text.StringBuilder();
                string o1q = orderExactFolder.Remove(orderExactFolder.Length - 1);
                string o2q = o1q + "c";
                pathq[pathq.Length - 3] = o2q;
                // Segments are rejoined with a backslash between each pair and none at the end, so
                // the rebuilt path has the same number of segments as the input.
                for (int idx = 0; idx < pathq.Length; idx++)
                {
                    plusDatafile.Append(pathq[idx]);
                    if (idx < pathq.Length - 1)
                    {
                        plusDatafile.Append(@"\");
                    }
                }
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<NHF_Plus_Piece_Info>(plusDatafile.ToString(), out pPieceInfo);
            }

            string strOrderID = pPieceInfo.m_FOrder_ID;
            uint pieceID = pPieceInfo.m_FPiece_ID;
            // Only the first entry of m_VFrame_Info is used; its frame number keys the database
            // lookup together with the order and piece IDs.
            uint frameNo = pPieceInfo.m_VFrame_Info[0].m_FFrame_No;
            ZENROTIX.Controller.Common.XMLACC.Frame_Info frameInfo = new ZENROTIX.Controller.Common.XMLACC.Frame_Info();
            this.selectFrameInfoToStruct(strOrderID, pieceID, frameNo, ref frameInfo);

            // path is where the piece XML says the image sits now; pathW is the first full-scan
            // path stored in the database and is where the image is moved to.
            string path = pPieceInfo.m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
            string pathW = frameInfo.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];


            try
            {
                // Any existing file at the destination is removed first, because the two-argument
                // File.Move throws when the destination already exists.
                if (System.IO.File.Exists(pathW))
                {
                    System.IO.File.Delete(pathW);
                }

                // When the source exists it is moved directly, and this branch leaves
                // frameXmlData.FileSize unchanged; only the fallback branch below adds to it.
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Move(path, pathW);
                }
                else
                {
                    // QDはないので、通常のフォルダのパスを求める
                    string[] pathq = path.Substring(0).Split(System.IO.Path.DirectorySeparatorChar);
                    System.Text.StringBuilder orderfile = new System.Text.StringBuilder();
                    string[] pathqW = pathW.Substring(0).Split(System.IO.Path.DirectorySeparatorChar);
                    // The fallback source is derived from path by changing the last character of
                    // two folders: the folder two levels above the file gets "i" and the file's
                    // own folder gets "q". For example E:\img\A01x\B02y\f001.jpg becomes
                    // E:\img\A01i\B02q\f001.jpg.
                    string orderExactFolder = pathq[pathq.Length - 3];
                    string orderIccFolder = pathq[pathq.Length - 2];
                    string o1q = orderExactFolder.Remove(orderExactFolder.Length - 1);
                    string o2q = o1q + "i";
                    pathq[pathq.Length - 3] = o2q;
                    string o3q = orderIccFolder.Remove(orderIccFolder.Length - 1);
                    string o4q = o3q + "q";
                    pathq[pathq.Length - 2] = o4q;
                    for (int idx = 0; idx < pathq.Length; idx++)
                    {
                        orderfile.Append(pathq[idx]);
                        if (idx < pathq.Length - 1)
                        {
                            orderfile.Append(@"\");
                        }
                    }

                    // QDフォルダのファイルのコピーが完了するまで待つ
                    int loopCnt = 0;
                    // Polls for the derived file, and each miss logs, counts and sleeps 500 ms.
                    // The check runs at most eleven times, so after ten sleeps, about five
                    // seconds, the method returns false.
                    while(true)
                    {
                        if (System.IO.File.Exists(orderfile.ToString()))
                        {
                            // The move is inside the try, so if it throws, the catch below logs
                            // the error and the method still returns true.
                            System.IO.File.Move(orderfile.ToString(), pathW);
                            break;
                        }
                        else
                        {
                            CCommonLog.aqulog.LogToMemory(0, $"[AcquireImage][{pPieceInfo.m_FOrder_No_Disp}]saveCommandFrame2 画像ファイルが見つかりません : {orderfile.ToString()}");
                            loopCnt++;
                            if (loopCnt > 10)
                            {
                                // On timeout the identifiers and frame amount are still copied
                                // into frameXmlData before returning false; FileSize is not
                                // touched.
                                frameXmlData.Order_ID = strOrderID;
                                frameXmlData.Piece_ID = pieceID;
                                frameXmlData.Frame_No = frameNo;
                                frameXmlData.Frame_Amount = pPieceInfo.m_FFrame_Amount;
                                return false;
                            }
                            Thread.Sleep(500);
                        }
                    }

                    uint secPerClst = 0;
                    uint bytePerSec = 0;
                    string targetDrive;
                    // The drive for cluster information comes from the first configured
                    // image-keeping path, e.g. E:\keep gives "E:". With none configured, it comes
                    // from pathW and a level-2 log line records the fallback.
                    if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive.Count > 0)
                    {
                        targetDrive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0].Split('\\')[0];
                    }
                    else
                    {
                        targetDrive = pathW.Split('\\')[0];
                        CCommonLog.dbLog.LogToMemory(2, "saveCommandFrame2() m_VImg_Keeping_Drive.Count == 0");
                    }
                    // GetClusterInfo fills secPerClst and bytePerSec, and GetDiskSize receives the
                    // file length with those two values. Its result is added to
                    // frameXmlData.FileSize, not assigned, so repeated calls with the same result
                    // object accumulate.
                    CDiskManagement.GetClusterInfo(targetDrive, ref secPerClst, ref bytePerSec);
                    if (System.IO.File.Exists(pathW))
                    {
                        System.IO.FileInfo fImageInfo = new System.IO.FileInfo(pathW);
                        frameXmlData.FileSize += CDiskManagement.GetDiskSize(fImageInfo.Length, secPerClst, bytePerSec);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the move logic is logged with its message, type and stack
                // trace and then swallowed, and execution continues to fill in the result.
                CCommonLog.dbLog.LogToMemory(0, "saveCommandFrame2()_2" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
            }

            // Reached after success or after a caught exception, so a return of true does not by
            // itself mean the image was moved.
            frameXmlData.Order_ID = strOrderID;
            frameXmlData.Piece_ID = pieceID;
            frameXmlData.Frame_No = frameNo;
            frameXmlData.Frame_Amount = pPieceInfo.m_FFrame_Amount;

            return true;
        }
        #endregion
        /// <summary>
        /// Returns the sum of imagesize over tbl_orderdata, or -1 when the query fails or the table
        /// is empty. SQL SUM over no rows yields NULL, which arrives as DBNull whose ToString is
        /// empty, so sbVal stays empty and -1 is returned.
        /// </summary>
        public long SelectOrderdataImageSum()
        {

            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbVal = new System.Text.StringBuilder();

            string strSQL = "select sum(imagesize) from tbl_orderdata";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    // Only the first column of the first row is read; the loop exits after one
                    // pass.
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        sbVal.Append(dr[0].ToString());
                        break;
                    }
                }
            }

            if (sbVal.Length > 0)
            {
                dt.Dispose();
                return Int64.Parse(sbVal.ToString());
            }
            else
            {
                dt.Dispose(); 
                return -1;
            }
        }

        /// <summary>
        /// Returns the imagesize of the first row matching Order_ID, or -1 when the query fails, no
        /// row matches or the value is NULL. The same -1 covers all three cases, so the caller
        /// cannot tell them apart.
        /// </summary>
        public long SelectOrderdataImage(string Order_ID)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbVal = new System.Text.StringBuilder();

            string strSQL = "select imagesize from tbl_orderdata where Order_ID='" + escapeSqlText(Order_ID) + "'";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        sbVal.Append(dr[0].ToString());
                        break;
                    }
                }

                if (sbVal.Length > 0)
                {
                    dt.Dispose();
                    return Int64.Parse(sbVal.ToString());
                }
                else
                {
                    dt.Dispose();
                    return -1;
                }
            }
            else
            {
                dt.Dispose();
                return -1;
            }
        }

        /// <summary>
        /// Fills two parallel lists with one entry per tbl_orderdata row, so Order_IDs[i] and
        /// ImageSize[i] describe the same row. Both lists are created before the query and stay
        /// empty if it fails. A NULL imagesize gives an empty string that Int64.Parse throws on.
        /// </summary>
        public void SelectOrderdataImageSize(out System.Collections.Generic.List<string> Order_IDs, out System.Collections.Generic.List<Int64> ImageSize)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Text.StringBuilder sbVal = new System.Text.StringBuilder();

            Order_IDs = new List<string>();
            ImageSize = new List<long>();

            string strSQL = "select Order_ID,imagesize from tbl_orderdata";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach(System.Data.DataRow dr in dt.Rows)
                    {
                        Order_IDs.Add(dr[0].ToString());
                        ImageSize.Add(Int64.Parse(dr[1].ToString()));
                    }
                }
            }
            dt.Dispose();
        }

        /// <summary>
        /// Adds PrintCount to today's row in tbl_order_counter, keyed by the local date text. In
        /// the format string, "/" is replaced by the current culture's date separator, so the key
        /// text depends on culture settings.
        /// </summary>
        public void UpdateDailyCounter(int PrintCount)
        {
            string day = System.DateTime.Now.ToString("yyyy/MM/dd");
            int cntDays = 0;
            bool bUpdate = false;
            System.Data.DataTable dt = new System.Data.DataTable();
            string strSQL = "select counter from tbl_order_counter where keyvalue='" + day + "';";


            // まずはSELECT
            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                // Only the first matching row is read, and bUpdate records that a row exists so
                // the next step chooses UPDATE over INSERT.
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        {
                            bUpdate = true;
                            cntDays = int.Parse(dr[0].ToString());
                        }
                        break;
                    }
                }
            }

            // 継続データがあれば再開してプラス
            cntDays = cntDays + PrintCount;

            // Example: a stored counter of 12 and PrintCount 3 give an UPDATE to 15. With no row
            // for today, the INSERT writes 3 because cntDays starts at 0. A failed SELECT also
            // leads to the INSERT path.
            if (bUpdate)
            {
                // SELECT悪存在あり→ UPDATE
                strSQL = "update tbl_order_counter set counter=" + cntDays + " where keyvalue='" + day + "';";

                // The result of ExecuteNonQuery is not passed back to the caller.
                m_DB.ExecuteNonQuery(strSQL);
            }
            else
            {
                // SELECT存在なし → INSERT
                System.Text.StringBuilder strSQL2 = new System.Text.StringBuilder();
                // The values are positional and must follow the column order of tbl_order_counter.
                // The daily row has "-" in the fourth and fifth places, where Paper, Printer and
                // Media rows hold their kind markers, and the new total in the sixth. getIpAddress
                // supplies the inet literal, and the last two values are the literal 'now'.
                strSQL2.Append("insert into tbl_order_counter values(");
                strSQL2.Append("'" + day + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,");
                strSQL2.Append("'-',");
                strSQL2.Append("'-',");
                strSQL2.Append(cntDays + ",");
                strSQL2.Append("'-',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,0,");
                strSQL2.Append("inet'" + getIpAddress() + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("'now',");
                strSQL2.Append("'now')");

                m_DB.ExecuteNonQuery(strSQL2.ToString());
            }

            dt.Dispose();
        }

        /// <summary>
        /// Returns today's count using the same date key as UpdateDailyCounter; 0 is returned both
        /// when no row exists and when the query fails.
        /// </summary>
        public int SelectDailyCounter()
        {
            string day = System.DateTime.Now.ToString("yyyy/MM/dd");
            int cntDays = 0;


            System.Data.DataTable dt = new System.Data.DataTable();
            string strSQL = "select counter from tbl_order_counter where keyvalue='" + day + "';";


            // まずはSELECT
            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        {
                            cntDays = int.Parse(dr[0].ToString());
                        }
                        break;
                    }
                }
            }

            dt.Dispose();

            return cntDays;
        }

        /// <summary>
        /// Same read-add-write as UpdateDailyCounter, but the row is found by order ID, eachkind
        /// 'Paper' and the paper name in kind. The SELECT prepares the name with escapeSqlText,
        /// while the UPDATE and INSERT prepare it with m_DB.addYen.
        /// </summary>
        public void UpdatePaperCounter(string Order_ID, string paperName, int PrintCount)
        {
            int cntPaper = 0;
            bool bUpdate = false;
            System.Data.DataTable dt = new System.Data.DataTable();

            string strSQL = "select counter from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Paper' and kind='" + escapeSqlText(paperName) + "';";


            // まずはSELECT
            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        {
                            bUpdate = true;
                            cntPaper = int.Parse(dr[0].ToString());
                        }
                        break;
                    }
                }
            }

            // 継続データがあれば再開してプラス
            cntPaper = cntPaper + PrintCount;


            // Example: a stored 'A4' row of 20 and PrintCount 5 update that row to 25, while the
            // first print on a new paper inserts a row with 5.
            if (bUpdate)
            {
                // SELECT悪存在あり→ UPDATE
                strSQL = "update tbl_order_counter set counter=" + cntPaper + " where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Paper' and kind='" + m_DB.addYen(paperName) + "';";

                m_DB.ExecuteNonQuery(strSQL);
            }
            else
            {
                // SELECT存在なし → INSERT
                System.Text.StringBuilder strSQL2 = new System.Text.StringBuilder();
                // Same positional layout as the daily insert, with 'Paper' in the fourth place,
                // the paper name in the fifth and the total in the sixth.
                strSQL2.Append("insert into tbl_order_counter values(");
                strSQL2.Append("'" + escapeSqlText(Order_ID) + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,");
                strSQL2.Append("'Paper',");
                strSQL2.Append("'" + m_DB.addYen(paperName) + "',");
                strSQL2.Append(cntPaper + ",");
                strSQL2.Append("'-',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,0,");
                strSQL2.Append("inet'" + getIpAddress() + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("'now',");
                strSQL2.Append("'now')");

                m_DB.ExecuteNonQuery(strSQL2.ToString());
            }

            dt.Dispose();
        }

        /// <summary>
        /// Returns the order's Paper rows as two parallel lists, summing counters of rows that
        /// share a kind, in order of first appearance. For example, rows (5, A4), (2, L), (3, A4)
        /// give paperName [A4, L] and counter [8, 2]. Both lists stay empty if the query fails.
        /// </summary>
        public void SelectPaperCounter(string Order_ID, out System.Collections.Generic.List<string> paperName, out System.Collections.Generic.List<int> counter)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            paperName = new List<string>();
            counter = new List<int>();

            string strSQL = "select counter,kind from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Paper';";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // The linear search keeps names unique; when the list is empty the else
                        // branch adds directly, which matches what a search that finds nothing
                        // would do.
                        if (paperName.Count > 0)
                        {
                            bool bChk = false;
                            for (int i = 0; i < paperName.Count; i++)
                            {
                                if (paperName[i] == dr[1].ToString())
                                {
                                    counter[i] = counter[i] + int.Parse(dr[0].ToString());
                                    bChk = true;
                                    break;
                                }
                            }
                            if (!bChk)
                            {
                                paperName.Add(dr[1].ToString());
                                counter.Add(int.Parse(dr[0].ToString()));
                            }
                        }
                        else
                        {
                            paperName.Add(dr[1].ToString());
                            counter.Add(int.Parse(dr[0].ToString()));
                        }
                    }
                }
            }
            dt.Dispose();
        }


        /// <summary>
        /// Printer form of UpdatePaperCounter: eachkind 'Printer' with the machine type name in
        /// kind, using the same read-add-write and the same positional insert.
        /// </summary>
        public void UpdatePrinterCounter(string Order_ID, string Custom_MachineTypeName, int PrintCount)
        {
            int cntPrinter = 0;
            bool bUpdate = false;
            System.Data.DataTable dt = new System.Data.DataTable();

            string strSQL = "select counter from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Printer' and kind='" + escapeSqlText(Custom_MachineTypeName) + "';";


            // まずはSELECT
            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        {
                            bUpdate = true;
                            cntPrinter = int.Parse(dr[0].ToString());
                        }
                        break;
                    }
                }
            }


            // Example: with no existing row, PrintCount 4 gives cntPrinter 4 and an INSERT; with a
            // stored 10 it gives an UPDATE to 14.
            cntPrinter = cntPrinter + PrintCount;


            if (bUpdate)
            {
                // SELECT悪存在あり→ UPDATE
                strSQL = "update tbl_order_counter set counter=" + cntPrinter + " where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Printer' and kind='" + m_DB.addYen(Custom_MachineTypeName) + "';";

                m_DB.ExecuteNonQuery(strSQL);
            }
            else
            {
                // SELECT存在なし → INSERT
                System.Text.StringBuilder strSQL2 = new System.Text.StringBuilder();
                strSQL2.Append("insert into tbl_order_counter values(");
                strSQL2.Append("'" + escapeSqlText(Order_ID) + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,");
                strSQL2.Append("'Printer',");
                strSQL2.Append("'" + m_DB.addYen(Custom_MachineTypeName) + "',");
                strSQL2.Append(cntPrinter + ",");
                strSQL2.Append("'-',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,0,");
                strSQL2.Append("inet'" + getIpAddress() + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("'now',");
                strSQL2.Append("'now')");

                m_DB.ExecuteNonQuery(strSQL2.ToString());
            }

            dt.Dispose();
        }

        /// <summary>
        /// Returns the order's Printer rows summed per machine type name, in order of first
        /// appearance, as two parallel lists that stay empty if the query fails.
        /// </summary>
        public void SelectPrinterCounter(string Order_ID, out System.Collections.Generic.List<string> printerName, out System.Collections.Generic.List<int> counter)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            printerName = new List<string>();
            counter = new List<int>();

            //検索はIDで行います。
            string strSQL = "select counter,kind from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Printer';";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        if (printerName.Count > 0)
                        {
                            bool bChk = false;
                            for (int i = 0; i < printerName.Count; i++)
                            {
                                // Names are compared with ==, an exact case-sensitive match, so
                                // names that differ only in case stay separate entries.
                                if (printerName[i] == dr[1].ToString())
                                {
                                    counter[i] = counter[i] + int.Parse(dr[0].ToString());
                                    bChk = true;
                                    break;
                                }
                            }
                            if (!bChk)
                            {
                                printerName.Add(dr[1].ToString());
                                counter.Add(int.Parse(dr[0].ToString()));
                            }
                        }
                        else
                        {
                            printerName.Add(dr[1].ToString());
                            counter.Add(int.Parse(dr[0].ToString()));
                        }
                    }
                }
            }
            dt.Dispose();
        }


        /// <summary>
        /// Media form of UpdatePaperCounter: eachkind 'Media' with the service name in kind; here
        /// cntPaper holds the media count.
        /// </summary>
        public void UpdateMediaCounter(string Order_ID, string serviceName, int PrintCount)
        {
            int cntPaper = 0;
            bool bUpdate = false;
            System.Data.DataTable dt = new System.Data.DataTable();

            string strSQL = "select counter from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Media' and kind='" + escapeSqlText(serviceName) + "';";


            // まずはSELECT
            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        {
                            bUpdate = true;
                            cntPaper = int.Parse(dr[0].ToString());
                        }
                        break;
                    }
                }
            }


            cntPaper = cntPaper + PrintCount;


            // Example: a stored 7 plus PrintCount 1 update the row to 8; with no row, a new row
            // with 1 is inserted, with 'Media' in the fourth place.
            if (bUpdate)
            {
                // SELECT悪存在あり→ UPDATE
                strSQL = "update tbl_order_counter set counter=" + cntPaper + " where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Media' and kind='" + m_DB.addYen(serviceName) + "';";

                m_DB.ExecuteNonQuery(strSQL);
            }
            else
            {
                // SELECT存在なし → INSERT
                System.Text.StringBuilder strSQL2 = new System.Text.StringBuilder();
                strSQL2.Append("insert into tbl_order_counter values(");
                strSQL2.Append("'" + escapeSqlText(Order_ID) + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,");
                strSQL2.Append("'Media',");
                strSQL2.Append("'" + m_DB.addYen(serviceName) + "',");
                strSQL2.Append(cntPaper + ",");
                strSQL2.Append("'-',");
                strSQL2.Append("'-',");
                strSQL2.Append("0,0,");
                strSQL2.Append("inet'" + getIpAddress() + "',");
                strSQL2.Append("'-',");
                strSQL2.Append("'now',");
                strSQL2.Append("'now')");

                m_DB.ExecuteNonQuery(strSQL2.ToString());
            }

            dt.Dispose();
        }

        /// <summary>
        /// Returns the order's Media rows summed per service name, in order of first appearance;
        /// several rows for one service are merged by adding their counters.
        /// </summary>
        public void SelectMediaCounter(string Order_ID, out System.Collections.Generic.List<string> serviceName, out System.Collections.Generic.List<int> counter)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            serviceName = new List<string>();
            counter = new List<int>();

            string strSQL = "select counter,kind from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "' and eachkind='Media';";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {

                        if (serviceName.Count > 0)
                        {
                            bool bChk = false;
                            for (int i = 0; i < serviceName.Count; i++)
                            {
                                if (serviceName[i] == dr[1].ToString())
                                {
                                    counter[i] = counter[i] + int.Parse(dr[0].ToString());
                                    bChk = true;
                                    break;
                                }
                            }
                            if (!bChk)
                            {
                                serviceName.Add(dr[1].ToString());
                                counter.Add(int.Parse(dr[0].ToString()));
                            }
                        }
                        else
                        {
                            serviceName.Add(dr[1].ToString());
                            counter.Add(int.Parse(dr[0].ToString()));
                        }
                    }
                }
            }
            dt.Dispose();
        }


        /// <summary>
        /// Deletes every tbl_order_counter row keyed by this order ID, so its Paper, Printer and
        /// Media rows go together. Returns true only when ExecuteNonQuery reports SUCCESS.
        /// </summary>
        public bool deleteCounter(string Order_ID)
        {
            string strSQL = "delete from tbl_order_counter where keyvalue='" + escapeSqlText(Order_ID) + "';";

            if (m_DB.ExecuteNonQuery(strSQL) == manageDB.RESULT.SUCCESS)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs one query per order ID and appends every matching row, parsed from XML, to one list
        /// in Order_IDs order. An ID with no rows, or whose query fails, adds nothing, so list
        /// positions do not match positions in Order_IDs.
        /// </summary>
        public void selectMediaOutSaveImageInfo(List<string> Order_IDs, out List<SaveImage_Info> saveImageInfoDatas)
        {
            SaveImage_Info pSaveImageInfo;
            string strXmlData;
            Byte[] bXmlData;
            //
            saveImageInfoDatas = new List<SaveImage_Info>();
            for (int i = 0; i < Order_IDs.Count; i++ )
            {
                string strSql = "select xmlData from tbl_saveimage_outimage_info where order_id='" + escapeSqlText(Order_IDs[i]) + "';";
                System.Data.DataTable dt = new System.Data.DataTable();

                if (m_DB.Select(strSql, ref dt) == manageDB.RESULT.SUCCESS)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            strXmlData = dr[0].ToString();
                            // The XML text is turned into UTF-8 bytes for XMLMem2Struct. The
                            // placeholder added first is then overwritten with the parsed struct,
                            // which leaves exactly one entry per row.
                            bXmlData = System.Text.Encoding.UTF8.GetBytes(strXmlData);
                            saveImageInfoDatas.Add(new SaveImage_Info());
                            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<SaveImage_Info>(bXmlData, out pSaveImageInfo);
                            saveImageInfoDatas[saveImageInfoDatas.Count - 1] = pSaveImageInfo;
                        }
                    }
                }

                dt.Dispose();
            }
        }

        /// <summary>
        /// Single-order form of selectMediaOutSaveImageInfo, with rows ordered by order_id, job_id
        /// and media_no. An empty list covers both no rows and a failed query.
        /// </summary>
        public void selectMediaOutSaveImageInfoByOrder(string strOrderID, out List<SaveImage_Info> saveImageInfoDatas)
        {
            SaveImage_Info pSaveImageInfo;
            string strXmlData;
            Byte[] bXmlData;
            System.Data.DataTable dt = new System.Data.DataTable();
            //
            saveImageInfoDatas = new List<SaveImage_Info>();
            string strSql = "select xmlData from tbl_saveimage_outimage_info where order_id='" + escapeSqlText(strOrderID) + "' order by order_id,job_id,media_no;";

            if (m_DB.Select(strSql, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        strXmlData = dr[0].ToString();
                        bXmlData = System.Text.Encoding.UTF8.GetBytes(strXmlData);
                        saveImageInfoDatas.Add(new SaveImage_Info());
                        ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<SaveImage_Info>(bXmlData, out pSaveImageInfo);
                        saveImageInfoDatas[saveImageInfoDatas.Count - 1] = pSaveImageInfo;
                    }
                }
            }

            dt.Dispose();
        }

        /// <summary>
        /// Reads m_FOutPrintSw from the order's PrintCH_Settings XML and casts it to eOnOff. It
        /// stays 0 when no row exists or the query fails; with several rows, the last row read
        /// wins.
        /// </summary>
        public void selectMediaOutOutPrintSw(string strOrderId, out eOnOff eOutPrintSw)
        {
            eOutPrintSw = 0;
            PrintCH_Settings pPrintCHSetting;
            string strXmlData;
            Byte[] bXmlData;
            System.Data.DataTable dt = new System.Data.DataTable();
            //
            string strSql = "select xmlData from tbl_print_ch_settings where order_id='" + escapeSqlText(strOrderId) + "';";

            if (m_DB.Select(strSql, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        strXmlData = dr[0].ToString();
                        bXmlData = System.Text.Encoding.UTF8.GetBytes(strXmlData);
                        ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<PrintCH_Settings>(bXmlData, out pPrintCHSetting);
                        eOutPrintSw = (eOnOff)pPrintCHSetting.m_FPrint_Setting.m_FOutPrintSw;
                    }
                }
            }

            dt.Dispose();
        }

        /// <summary>
        /// Builds four parallel lists, one entry per frame, from the order's tbl_print_info rows
        /// ordered by piece_id, judge_no and updatedate. Returns false only when the query fails;
        /// an order with no rows returns true with empty lists.
        /// </summary>
        public bool selectReorderGuiInfo(string Order_ID, out List<uint> Piece_ID, out List<uint> Frame_No, out List<ZENROTIX.Controller.Common.XMLACC.Gui_Info> GuiInfoData, out List<Original_Image_Source> originalImageSource)
        {
            Piece_ID = new List<uint>();
            Frame_No = new List<uint>();
            GuiInfoData = new List<Gui_Info>();
            originalImageSource = new List<Original_Image_Source>();
            System.Data.DataTable dt = new System.Data.DataTable();
            var result = true;

            string strSQL = "select xmlData,piece_id from tbl_print_info where order_id='" + escapeSqlText(Order_ID) + "' order by piece_id,judge_no,updatedate;";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo;
                        string strXmlData = dr[0].ToString();
                        byte[] bXmlData = System.Text.Encoding.UTF8.GetBytes(strXmlData);
                        // Each row must hold at least one created image. If that image carries
                        // frame info directly, only its first frame is taken; within a frame only
                        // the first Gui_Info is kept.
                        ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<Print_Info>(bXmlData, out printInfo);
                        //
                        if (printInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                        {
                            Frame_No.Add(printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No);
                            Piece_ID.Add(uint.Parse(dr[1].ToString()));
                            GuiInfoData.Add(printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0]);
                            originalImageSource.Add(printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source);
                        }
                        else
                        {
                            // Otherwise each nested created image adds the first frame of its own,
                            // so one row can add several entries, all with the row's piece_id.
                            for (int j = 0; j < printInfo.m_VCreated_Image[0].m_VCreated_Image.Count; j++)
                            {
                                Frame_No.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[j].m_VFrame_Info[0].m_FFrame_No);
                                Piece_ID.Add(uint.Parse(dr[1].ToString()));
                                GuiInfoData.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[j].m_VFrame_Info[0].m_VGui_Info[0]);
                                originalImageSource.Add(printInfo.m_VCreated_Image[0].m_VCreated_Image[j].m_VFrame_Info[0].m_FOriginal_Image_Source);
                            }
                        }
                    }
                }
            }
            else
            {
                result = false;
            }
            dt.Dispose();

            return result;
        }

        /// <summary>
        /// Sets the repeat count of each frame of the order to nRepeat and writes each changed
        /// Frame_Info back with UpdateFrame_Info, whose result is not used. Returns false only when
        /// the query fails; an order with no frames still returns true.
        /// </summary>
        public bool SetReorderPrintRepeat(string Order_ID, uint nRepeat, bool DuplexPrinting)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            string strSQL = "select xmldata, piece_id, frame_no from tbl_frame_info where order_ID='" + escapeSqlText(Order_ID) + "'";

            if (m_DB.Select(strSQL, ref dt) == manageDB.RESULT.SUCCESS)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        //
                        string strXmlData = dr[0].ToString();
                        byte[] bXmlData = XmlAccess.XMLString2Mem(strXmlData);
                        ZENROTIX.Controller.Common.XMLACC.Frame_Info frameInfo;
                        XmlAccess.XMLMem2Struct<Frame_Info>(bXmlData, out frameInfo);
                        //
                        if (frameInfo.m_VGui_Info.Count > 0 && frameInfo.m_VGui_Info[0].m_Vrept.Count > 0)
                        {
                            // Frames that already have m_Vrept get their first entry replaced;
                            // when DuplexPrinting is set, m_VDBLRept is cleared and given the
                            // single value nRepeat.
                            frameInfo.m_VGui_Info[0].m_Vrept[0] = nRepeat;
                            if (DuplexPrinting)
                            {
                                frameInfo.m_VGui_Info[0].m_VDBLRept.Clear();
                                frameInfo.m_VGui_Info[0].m_VDBLRept.Add(nRepeat);
                            }
                            UpdateFrame_Info(Order_ID, uint.Parse(dr[1].ToString()), uint.Parse(dr[2].ToString()), frameInfo);
                        }
                        else if (frameInfo.m_VGui_Info.Count > 0)
                        {
                            // A frame with Gui_Info but an empty m_Vrept gets nRepeat appended,
                            // and this branch leaves m_VDBLRept as it is even when DuplexPrinting
                            // is set. Frames without any Gui_Info are not written back.
                            frameInfo.m_VGui_Info[0].m_Vrept.Add(nRepeat);
                            UpdateFrame_Info(Order_ID, uint.Parse(dr[1].ToString()), uint.Parse(dr[2].ToString()), frameInfo);
                        }
                    }
                }
            }
            else
            {
                dt.Dispose();
                return false;
            }
            dt.Dispose();

            return true;
        }

        /// <summary>
        /// Loads the order's PrintCH_Settings, copies the reorder switches into it as 1 or 0, and
        /// saves it with UpdatePrintCH_Settings. Returns false only when loading fails; the result
        /// of the save is not used.
        /// </summary>
        public bool ChangePrintChSettings(string Order_ID, T_REORDER_REGIST_SETTINGS ReorderSettings)
        {
            PrintCH_Settings pchData = new PrintCH_Settings();
            if (this.selectPrintCH_SettingsToStruct(Order_ID, ref pchData) == false)
            {
                return false;
            }

            pchData.m_FPrint_Setting.m_FOutPrintSw = (uint)(ReorderSettings.bPrint ? 1 : 0);
            pchData.m_FIndex_Print_Setting.m_FOutIndexSw = (uint)(ReorderSettings.bIndex ? 1 : 0);
            pchData.m_FOutput_Media_Setting.m_FOutMediaSw = (uint)(ReorderSettings.bMedia ? 1 : 0);
            // The media count is overwritten only when media output is on; otherwise the stored
            // count is kept. Only the first pricing-sheet entry is set, and none is set when the
            // list is empty.
            if (ReorderSettings.bMedia)
            {
                pchData.m_FOutput_Media_Setting.m_FOutMediaCount = ReorderSettings.nMediaRept;
            }
            pchData.m_FOutput_Media_Setting.m_FLabelIndexSw = (uint)(ReorderSettings.bLabel ? 1 : 0);
            if (pchData.m_VPricingSheetPrintSetting.Count > 0)
            {
                pchData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw = (uint)(ReorderSettings.bPriceSheet_Org ? 1 : 0);
            }
            this.UpdatePrintCH_Settings(Order_ID, pchData);

            return true;
        }

        /// <summary>
        /// Loads the order info, print settings and piece infos for Order_ID, and tries all three
        /// even after one fails. The result is false if either of the first two loads fails, or if
        /// the piece load fails and yields no pieces. A piece load that fails but still returns
        /// pieces counts as success.
        /// </summary>
        public bool GetSettings(string Order_ID, out PrintCH_Settings pchData, out Order_Info OrderInfo, out List<Piece_Info> pieceInfoData)
        {
            bool result = true;
            pchData = new PrintCH_Settings();
            if (this.selectOrder_InfoToStruct(Order_ID, out OrderInfo) == false)
            {
                result = false;
            }
            if (this.selectPrintCH_SettingsToStruct(Order_ID, ref pchData) == false)
            {
                result = false;
            }
            if (this.selectPiece_InfosToStruct(Order_ID, out pieceInfoData, false) == false)
            {
                if (pieceInfoData.Count <= 0)
                {
                    result = false;
                }
            }
            return result;
        }
    }
}
