/*
 * モジュール仕様書
 *             EZiS Click用DB処理
 * 
 * 用語
 *	なし
 * 
 * 不明点
 *  特になし
 * 
 * 留意事項
 *  ・J074832 PostgreSQL情報DB改修
 */

using System;
using System.Text;				//StringBuilder用
using System.Windows.Forms;		//PCスペック取得用
using System.Data;
using Npgsql;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.DB.manageEZiSClickData
{
    /// <summary>
    /// データベース管理クラス(EZiS Click用)
    /// </summary>
    public class manageEZiSClickData
    {
        /// <summary>
        /// Single manageDB instance shared by every method. Each public operation opens it, runs
        /// its SQL and closes it again before returning. The helpers createNewTable,
        /// insertTable_SystemInfo and insertTable_StartClick do not open it themselves and rely on
        /// the calling method having already done so.
        /// </summary>
        private manageDB m_DB = new manageDB();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public manageEZiSClickData()
        {
            // Connect receives server, port, database, encoding, user and password in that order.
            // Its result is only logged below: no field keeps it, and nothing here stops later
            // operations from going ahead after a failed connect.
            manageDB.eTalmevexDbRes result = m_DB.Connect( "localhost",
                                                      "5432",
                                                      "db_talmevexCtrl",
                                                      "UNICODE",
                                                      "postgres",
                                                      "<db-password>");

            string LogStr = string.Format("manageEZiSClickData() コンストラクタ : Connect Result={0}", result.ToString());
            // Logged at LOG_LEVEL_2 whether the connect succeeded or not, while the insert, update
            // and select failures further down are logged at LOG_LEVEL_0.
            CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_2, LogStr);
       

        }
        
        /// <summary>
        /// DBのオープン
        /// </summary>
        private bool openDB()
        {
            // Returns true only for TALMEVEX_DB_RES_SUCCESS; any other result is logged and the caller
            // skips its statement.
            bool ret = false;
            manageDB.eTalmevexDbRes result = m_DB.Open();
            if (result == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
            {
                ret = true;
            }
            else
            {
                // Every caller of openDB also writes its own LOG_LEVEL_0 "Open失敗" entry in its
                // else branch, so a failed open leaves two log lines: this one with the result
                // code and the caller's one with its method name.
                string strLogStr = string.Format("manageEZiSClickData openDB : Result={0}", result.ToString());
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_2, strLogStr);
            }
                        
            return ret;
        }

        /// <summary>
        /// DBのクローズ
        /// </summary>
        private void closeDB()
        {
            manageDB.eTalmevexDbRes result = m_DB.Close();
            // The close result is not returned, so callers cannot react to it; only a non-success
            // result is logged.
            if (result != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
            {
                string strLogStr = string.Format("manageEZiSClickData closeDB : Result={0}", result.ToString());
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_2, strLogStr);
            }
        }

        /// <summary>
        /// 新規Table作成
        /// </summary>
        private bool createNewTable(string table, string raw)
        {
            bool ret = false;
            // Plain concatenation with no separator: table "tbl_start_click" and raw "(status
            // int4);" give "create table tbl_start_click(status int4);". The raw part must
            // therefore carry its own parentheses and closing semicolon. The statement runs on the
            // connection the caller already opened.
            string strSQL = "create table " + table + raw;
            if (m_DB.ExecuteNonQuery(strSQL) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Inserts one row by position, relying on the column order system_name, serial_no, pc_name
        /// used when createTable_SystemInfo creates the table. Called only from
        /// createTable_SystemInfo while that method holds the connection open. Returns false on a
        /// failed execute or an exception.
        /// </summary>
        private bool insertTable_SystemInfo(string serial_no, string pc_name)
        {
            bool ret = false;
            try
            {
                StringBuilder SB = new StringBuilder();
                SB.Append("insert into tbl_system_info values(");
                // system_name is always EZiSClick_Const.SystemName, which is the value
                // selectSerialNoAndPcNameFromTblSystemInfo filters on. A row written under any
                // other name would not be found there.
                SB.Append("'" + EZiSClick_Const.SystemName + "',");
                // Text values go through m_DB.addYen before being wrapped in single quotes; every
                // text value written into SQL in this class follows the same pattern.
                SB.Append("'" + m_DB.addYen(serial_no) + "',");
                SB.Append("'" + m_DB.addYen(pc_name) + "')");

                if (m_DB.ExecuteNonQuery(SB.ToString()) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのInsert失敗 insertTable_SystemInfo()");
                }
            }
            catch (Exception ex)
            {
                // An exception leaves ret false, so createTable_SystemInfo treats the insert as
                // failed and skips the serial number and PC name sync.
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]insertTable_SystemInfo() : " + ex.Message + " : " + ex.GetType());
            }
            return ret;
        }

        /// <summary>
        /// Brings the stored serial number and PC name in line with the current machine. It reads
        /// the stored pair, compares it with the configured serial and the local computer name, and
        /// writes only when either differs. The select and the update each open and close the
        /// connection separately.
        /// </summary>
        private void updateTable_SystemInfo()
        {
            // These stay "" when the select fails or finds no row. Any non-empty current value
            // then counts as a change, and the update is attempted.
            string dbSerialNo = "";
            string dbPcName = "";
            string mySerialNo = "";
            string myPcName = "";
            bool updateReq = false;
            
            //自分の値を取得
            selectSerialNoAndPcNameFromTblSystemInfo(ref dbSerialNo, ref dbPcName);
            
			// The serial comes from the first entry of the configured serial number list. With an
			// empty list mySerialNo stays "". Example: stored ("", ""), current ("S1", "PC1");
			// both comparisons differ, so updateReq becomes true.
			if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber.Count > 0)
			{
			    mySerialNo = CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0];
			}
			// SystemInformation.ComputerName is the local computer name from Windows Forms.
			myPcName = SystemInformation.ComputerName;
            
            //値の変更がないかチェック
            if ( dbSerialNo.CompareTo( mySerialNo) != 0 || dbPcName.CompareTo( myPcName) != 0)
            {
                //変更ある場合
                updateReq = true;
            }

            //値の変更があれば Update文 実施
            if (updateReq == true)
            {
                if (openDB() == true)
                {
                    //値の更新
                    try
                    {
                        // The update has no where clause, so it rewrites serial_no and pc_name on
                        // every row of tbl_system_info, not only the row with system_name =
                        // SystemName that the select read.
                        StringBuilder SB = new StringBuilder();
                        SB.Append("update tbl_system_info");
                        SB.Append(" set ");
                        SB.Append("serial_no='" + m_DB.addYen( mySerialNo) + "'");
                        SB.Append(",pc_name='" + m_DB.addYen( myPcName) + "'");
                        SB.Append(";");

                        // A failed update is only logged. The next call reads the old values
                        // again, sees the difference and tries the update once more.
                        if (m_DB.ExecuteNonQuery(SB.ToString()) != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                        {
                            CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのUpdate失敗 updateTable_SystemInfo()");
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]updateTable_SystemInfo() : " + ex.Message + " : " + ex.GetType());
                    }
                    //処理中に閉じるのでここでCloseを実行
                    closeDB();
                }
                else
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 updateTable_SystemInfo()");
                }
            }
        }

        /// <summary>
        /// Fills SerialNo and PcName from the first row whose system_name equals SystemName. The
        /// ref arguments keep whatever the caller passed when the open, the select, the row check
        /// or the column check fails. The method opens and closes the connection on its own.
        /// </summary>
        private void selectSerialNoAndPcNameFromTblSystemInfo(ref string SerialNo, ref string PcName)
        {
            if (openDB() == true)
            {
                //SELECT結果を格納するVariable
                System.Data.DataTable dTable = new System.Data.DataTable();
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("select ");
                    SB.Append("system_name");
                    SB.Append(",serial_no");
                    SB.Append(",pc_name");
                    SB.Append(" from ");
                    SB.Append("tbl_system_info");
                    SB.Append(" where ");
                    // SystemName is a constant literal, so it is embedded directly without addYen.
                    SB.Append("system_name='" + EZiSClick_Const.SystemName + "'");
                    SB.Append(";");

                    if (m_DB.Select(SB.ToString(), ref dTable) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        if (dTable.Rows.Count > 0)
                        {
                            // Checks that the row carries all three selected columns before
                            // reading indexes 1 and 2. Index 0 is system_name, which is only used
                            // for filtering and is not returned.
                            if (dTable.Rows[0].ItemArray.Length >= 3)
                            {
                                // DBNull.ToString() gives "", so a null serial_no or pc_name reads
                                // back as an empty string.
                                SerialNo = dTable.Rows[0][1].ToString();
                                PcName = dTable.Rows[0][2].ToString();
                            }
                            else
                            {
                                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのselect 取得データ異常 selectSerialNoAndPcNameFromTblSystemInfo()");
                                string LogStr = string.Format("[EZiS Click] select Rows count={0}", dTable.Rows[0].ItemArray.Length);
                                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, LogStr);
                            }
                        }
                    }
                    else
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのselect失敗 selectSerialNoAndPcNameFromTblSystemInfo()");
                        string LogStr = string.Format("[EZiS Click]DBのselect失敗 (sql={0})", SB);
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, LogStr);
                    }

                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]selectSerialNoAndPcNameFromTblSystemInfo() : " + ex.Message + " : " + ex.GetType());
                }

                // The catch does not rethrow, so disposal and close run after success and after an
                // exception alike. Keeping them inside the opened branch pairs every successful
                // openDB with one closeDB.
                dTable.Dispose();
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 selectSerialNoAndPcNameFromTblSystemInfo()");
            }

        }

        /// <summary>
        /// Seeds tbl_start_click with a single row whose status is 0. It does not open the
        /// connection and is called only by createTable_StartClick right after the table is
        /// created. A failure here is only logged; createTable_StartClick still returns true.
        /// </summary>
        private void insertTable_StartClick()
        {
            try
            {
                StringBuilder SB = new StringBuilder();
                SB.Append("insert into tbl_start_click values(");
                SB.Append(Convert.ToString(0));
                SB.Append(")");

                if (m_DB.ExecuteNonQuery(SB.ToString()) != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのInsert失敗 insertTable_StartClick()");
                }

            }
            catch (Exception ex)

            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]insertTable_StartClick() : " + ex.Message + " : " + ex.GetType());
            }
        }

        /// <summary>
        /// Changes every row of tbl_start_click from status 0 to status 1. Rows already at 1 are
        /// left alone, so a second call matches no rows.
        /// </summary>
        private void updateTable_StartClick_SetStatus()
        {
            if (openDB() == true)
            {
                //値の更新
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("update tbl_start_click");
                    SB.Append(" set ");
                    SB.Append("status=" + Convert.ToString(1));
                    SB.Append(" where ");
                    SB.Append("status=" + Convert.ToString(0));
                    SB.Append(";");

                    manageDB.eTalmevexDbRes result = m_DB.ExecuteNonQuery(SB.ToString());
                    // The message is built before the check so that the same text, including the
                    // result code, is logged at LOG_LEVEL_2 on success and at LOG_LEVEL_0 on
                    // failure.
                    string LogStr = string.Format("[EZiS Click]START_CLICK statusを1に変更(result = {0})", result.ToString());

                    if (result == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_2, LogStr);
                    }
                    else
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, LogStr);
                    }

                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]updateTable_StartClick_SetStatus() : " + ex.Message + " : " + ex.GetType());
                }
                //処理中に閉じるのでここでCloseを実行
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 updateTable_StartClick_SetStatus()");
            }
        }

        /// <summary>
        /// Returns the status of the first row that the select yields; there is no order by, and
        /// createTable_StartClick seeds exactly one row. It returns 0 when the open fails, the
        /// select fails, no row exists or the value cannot be parsed. A 0 from here therefore
        /// cannot be told apart from a stored status of 0.
        /// </summary>
        private int selectStatusFromTblStartClick()
        {
            int ret = 0;
            if (openDB() == true)
            {
                //SELECT結果を格納するVariable
                System.Data.DataTable dTable = new System.Data.DataTable();
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("select ");
                    SB.Append("status");
                    SB.Append(" from ");
                    SB.Append("tbl_start_click");
                    SB.Append(";");

                    if (m_DB.Select(SB.ToString(), ref dTable) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        if (dTable.Rows.Count > 0)
                        {
                            if (dTable.Rows[0].ItemArray.Length >= 1)
                            {
                                // A null status turns into "" and int.Parse throws a
                                // FormatException. The catch logs it and ret stays 0.
                                ret = int.Parse(dTable.Rows[0][0].ToString());
                            }
                            else
                            {
                                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのselect 取得データ異常 selectStatusFromTblStartClick()");
                                string LogStr = string.Format("[EZiS Click] select Rows count={0}", dTable.Rows[0].ItemArray.Length);
                                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, LogStr);
                            }
                        }
                    }
                    else
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]SELECT失敗 selectStatusFromTblStartClick()");
                    }

                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]selectStatusFromTblStartClick() : " + ex.Message + " : " + ex.GetType());
                }
                dTable.Dispose();
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 selectStatusFromTblStartClick()");
            }
            
            return ret;
        }
        
        /// <summary>
        /// Looks for a still-open row (ezc_end_flg=0) that matches the job on order, paper name,
        /// supply, width, height, print type, input source, printer, printer serial and print kind.
        /// It returns true when such a row exists and then sets PrintInfo.Print_Repeat to the
        /// stored print_repeat plus one.
        /// </summary>
        private bool selectTable_PrintInfoForClick(ref COutputInfoForClick PrintInfo)
        {
            bool ret = false;
            if (openDB() == true)
            {
                //SELECT結果を格納するVariable
                System.Data.DataTable dTable = new System.Data.DataTable();
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("select ");
                    // The selected column name is taken from EZiSClick_Const.PRINT_REPEAT.
                    SB.Append(EZiSClick_Const.PRINT_REPEAT);
                    SB.Append(" from ");
                    SB.Append("tbl_print_info_for_click");
                    SB.Append(" where ");
                    // This where clause must stay identical to the one in
                    // updateTable_PrintInfoForClick. If the two drift apart, a row found here may
                    // not be the row updated there. Numeric fields are appended through
                    // Convert.ToString without quotes.
                    SB.Append("order_id='" + m_DB.addYen(PrintInfo.Order_ID) + "'");
                    SB.Append(" and paper_name='" + m_DB.addYen(PrintInfo.Paper_Name) + "'");
                    SB.Append(" and paper_supply=" + Convert.ToString(PrintInfo.Paper_Supply));
                    SB.Append(" and paper_width=" + Convert.ToString(PrintInfo.Paper_Width));
                    SB.Append(" and paper_height=" + Convert.ToString(PrintInfo.Paper_Height));
                    SB.Append(" and print_type=" + Convert.ToString(PrintInfo.Print_Type));
                    SB.Append(" and input_source=" + Convert.ToString(PrintInfo.Input_Source));
                    SB.Append(" and printer='" + m_DB.addYen(PrintInfo.Printer) + "'");
                    SB.Append(" and printer_serial='" + m_DB.addYen(PrintInfo.Printer_Serial) + "'");
                    SB.Append(" and print_kind=" + Convert.ToString(PrintInfo.Print_Kind));
                    SB.Append(" and ezc_end_flg=0");
                    SB.Append(";");

                    if (m_DB.Select(SB.ToString(), ref dTable) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        if (dTable.Rows.Count > 0)
                        {
                            // ret is set before parsing. A matching row whose print_repeat cannot
                            // be parsed still returns true, because the exception is caught, while
                            // PrintInfo.Print_Repeat keeps the caller's value.
                            ret = true;
                            if (dTable.Rows[0].ItemArray.Length >= 1)
                            {
                                int Print_Repeat = int.Parse(dTable.Rows[0][0].ToString());
                                // Example: stored print_repeat 2 gives Print_Repeat 3, which
                                // updateTable_PrintInfoForClick then writes back. When several
                                // rows match, only the first is read.
                                PrintInfo.Print_Repeat = Print_Repeat + 1;
                            }
                            else
                            {
                                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのselect 取得データ異常 selectTable_PrintInfoForClick()");
                                string LogStr = string.Format("[EZiS Click] select Rows count={0}", dTable.Rows[0].ItemArray.Length);
                                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, LogStr);
                            }
                        }
                    }

                }
                catch(Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]selectTable_PrintInfoForClick() : " + ex.Message + " : " + ex.GetType());
                }
                dTable.Dispose();
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 selectTable_PrintInfoForClick()");
            }
            
            return ret;
        }

        /// <summary>
        /// Adds one new row for the job with an explicit column list. The values below must stay in
        /// exactly the same order as that list.
        /// </summary>
        private void insertTable_PrintInfoForClick(COutputInfoForClick PrintInfo)
        {
            if (openDB() == true)
            {
                //値の更新
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("insert into tbl_print_info_for_click");
                    SB.Append("(");
                    SB.Append("order_id");
                    SB.Append(",usr_cid");
                    SB.Append(",order_no_disp");
                    SB.Append(",print_datetime");
                    SB.Append(",paper_name");
                    SB.Append(",paper_supply");
                    SB.Append(",paper_width");
                    SB.Append(",paper_height");
                    SB.Append(",print_repeat");
                    SB.Append(",print_type");
                    SB.Append(",input_source");
                    SB.Append(",printer");
                    SB.Append(",printer_serial");
                    SB.Append(",print_kind");
                    SB.Append(",pch_no");
                    SB.Append(",pch_name");
                    SB.Append(",ezc_end_flg");
                    SB.Append(",output_flg");
                    SB.Append(",latest_update");
                    SB.Append(")");
                    SB.Append(" values(");
                    SB.Append("'" + m_DB.addYen(PrintInfo.Order_ID) + "'");
                    SB.Append(",'" + m_DB.addYen(PrintInfo.Usr_Cid) + "'");
                    SB.Append(",'" + m_DB.addYen(PrintInfo.Order_No_Disp) + "'");
                    // print_datetime is a timestamp column, and PostgreSQL rejects '' as a
                    // timestamp. An empty Print_Datetime is therefore written as '0001-01-01
                    // 00:00:00'; Latest_Update is handled the same way below.
                    if (PrintInfo.Print_Datetime == string.Empty)
                    {
                        SB.Append(",'0001-01-01 00:00:00'");
                    }
                    else
                    {
                        SB.Append(",'" + m_DB.addYen(PrintInfo.Print_Datetime) + "'");
                    }
                    SB.Append(",'" + m_DB.addYen(PrintInfo.Paper_Name) + "'");
                    SB.Append("," + Convert.ToString(PrintInfo.Paper_Supply));
                    SB.Append("," + Convert.ToString(PrintInfo.Paper_Width));
                    SB.Append("," + Convert.ToString(PrintInfo.Paper_Height));
                    // Written exactly as passed in. With no existing row,
                    // selectTable_PrintInfoForClick leaves Print_Repeat untouched, so the caller's
                    // value is what gets stored.
                    SB.Append("," + Convert.ToString(PrintInfo.Print_Repeat));
                    SB.Append("," + Convert.ToString(PrintInfo.Print_Type));
                    SB.Append("," + Convert.ToString(PrintInfo.Input_Source));
                    SB.Append(",'" + m_DB.addYen(PrintInfo.Printer) + "'");
                    SB.Append(",'" + m_DB.addYen(PrintInfo.Printer_Serial) + "'");
                    SB.Append("," + Convert.ToString(PrintInfo.Print_Kind));
                    SB.Append("," + Convert.ToString(PrintInfo.Pch_No));
                    SB.Append(",'" + m_DB.addYen(PrintInfo.Pch_Name) + "'");
                    // ezc_end_flg and output_flg both start at 0. The new row is therefore visible
                    // to the ezc_end_flg=0 lookup and update, and it is not removed by
                    // deleteTable_PrintInfoForClick, which deletes only rows where output_flg=1.
                    SB.Append("," + Convert.ToString(0));
                    SB.Append("," + Convert.ToString(0));
                    if (PrintInfo.Latest_Update == string.Empty)
                    {
                        SB.Append(",'0001-01-01 00:00:00'");
                    }
                    else
                    {
                        SB.Append(",'" + m_DB.addYen(PrintInfo.Latest_Update) + "'");
                    }
                    SB.Append(")");

                    if (m_DB.ExecuteNonQuery(SB.ToString()) != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのInsert失敗 insertTable_PrintInfoForClick()");
                    }

                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]insertTable_PrintInfoForClick() : " + ex.Message + " : " + ex.GetType());
                }
                //insertメソッド終了時にDBをCloseする
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 insertTable_PrintInfoForClick()");
            }
        }

        /// <summary>
        /// Writes print_datetime and print_repeat on every open row that matches the same key as
        /// selectTable_PrintInfoForClick, not only on the first row that select read.
        /// </summary>
        private void updateTable_PrintInfoForClick(COutputInfoForClick PrintInfo)
        {
            if (openDB() == true)
            {
                //値の更新
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("update tbl_print_info_for_click");
                    SB.Append(" set ");
                    // Print_Datetime is written as given. Here, unlike the insert, an empty value
                    // is not swapped for '0001-01-01 00:00:00'.
                    SB.Append("print_datetime='" + m_DB.addYen(PrintInfo.Print_Datetime) + "'");
                    // Convert.ToString on a string constant returns it unchanged, so this appends
                    // "print_repeat=" followed by the number.
                    SB.Append(", " + Convert.ToString(EZiSClick_Const.PRINT_REPEAT) + "=" + Convert.ToString(PrintInfo.Print_Repeat));
                    SB.Append(" where ");
                    SB.Append("order_id='" + m_DB.addYen(PrintInfo.Order_ID) + "'");
                    SB.Append(" and paper_name='" + m_DB.addYen(PrintInfo.Paper_Name) + "'");
                    SB.Append(" and paper_supply=" + Convert.ToString(PrintInfo.Paper_Supply));
                    SB.Append(" and paper_width=" + Convert.ToString(PrintInfo.Paper_Width));
                    SB.Append(" and paper_height=" + Convert.ToString(PrintInfo.Paper_Height));
                    SB.Append(" and print_type=" + Convert.ToString(PrintInfo.Print_Type));
                    SB.Append(" and input_source=" + Convert.ToString(PrintInfo.Input_Source));
                    SB.Append(" and printer='" + m_DB.addYen(PrintInfo.Printer) + "'");
                    SB.Append(" and printer_serial='" + m_DB.addYen(PrintInfo.Printer_Serial) + "'");
                    SB.Append(" and print_kind=" + Convert.ToString(PrintInfo.Print_Kind));
                    //ezc_end_flgが0のデータのみ対象にする
                    SB.Append(" and ezc_end_flg=0");
                    SB.Append(";");

                    if (m_DB.ExecuteNonQuery(SB.ToString()) != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのUpdate失敗 updateTable_PrintInfoForClick()");
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]updateTable_PrintInfoForClick() : " + ex.Message + " : " + ex.GetType());
                }
                //処理中に閉じるのでここでCloseを実行
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 updateTable_PrintInfoForClick()");
            }            
        }

        /// <summary>
        /// Removes every row of tbl_print_info_for_click whose output_flg is 1. Success and failure
        /// are both logged at LOG_LEVEL_0.
        /// </summary>
        private void deleteTable_PrintInfoForClick()
        {
            if (openDB() == true)
            {
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("delete from tbl_print_info_for_click");
                    SB.Append(" where ");
                    SB.Append("output_flg=1");
                    SB.Append(";");
                    
                    if (m_DB.ExecuteNonQuery(SB.ToString()) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのDelete成功 deleteTable_PrintInfoForClick()");
                    }
                    else
                    {
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのDelete失敗 deleteTable_PrintInfoForClick()");
                    }           
                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]deleteTable_PrintInfoForClick() : " + ex.Message + " : " + ex.GetType());
                }
                //処理中に閉じるのでここでCloseを実行
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 deleteTable_PrintInfoForClick()");
            }
        }

        /// <summary>
        /// When allUpdate is true, no where clause is added and ezc_end_flg becomes 1 on every row;
        /// otherwise only rows with the given order_id change. Rows set to 1 drop out of the
        /// ezc_end_flg=0 lookup, so the next PrintInfoUpdate for the same job inserts a fresh row.
        /// </summary>
        private void updateTable_PrintInfoForClick_SetEzcEndFlg(bool allUpdate, string order_id)
        {
            if (openDB() == true)
            {
                //値の更新
                try
                {
                    StringBuilder SB = new StringBuilder();
                    SB.Append("update tbl_print_info_for_click");
                    SB.Append(" set ");
                    SB.Append(EZiSClick_Const.EZC_END_FLG + "=" + Convert.ToString(1));
                    if(allUpdate == false)
                    {
                        SB.Append(" where ");
                        SB.Append("order_id='" + m_DB.addYen(order_id) + "'");
                    }
                    SB.Append(";");

                    if (m_DB.ExecuteNonQuery(SB.ToString()) != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                    {
                        // Both arguments are logged so a failed update can be tied to the
                        // whole-table case or to a specific order.
                        string LogStr = string.Format("[EZiS Click]DBのUpdate失敗 [allUpdate={0}, order_id={1}]", allUpdate.ToString(), order_id);
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのUpdate失敗 updateTable_PrintInfoForClick_SetEzcEndFlg()");
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, LogStr);
                    }
                }
                catch (Exception ex)
                {
                    CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click][Exception]updateTable_PrintInfoForClick_SetEzcEndFlg() : " + ex.Message + " : " + ex.GetType());
                }
                //処理中に閉じるのでここでCloseを実行
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 updateTable_PrintInfoForClick_SetEzcEndFlg()");
            }
        }

        /// <summary>
        /// Runs all three creations in order even when an earlier one fails, and returns false if
        /// any of them returned false.
        /// </summary>
        public bool createTable_EZiS_Click_DB()
        {
            bool ret = true;
            if (createTable_SystemInfo() == false)
            {
                ret = false;
            }
            if (createTable_PrintInfo() == false)
            {
                ret = false;
            }
            if (createTable_StartClick() == false)
            {
                ret = false;
            }

            return ret;
        }


        /// <summary>
        /// Creates tbl_system_info with an empty placeholder row when it is missing, closes the
        /// connection, and then syncs the serial number and PC name if the table is usable.
        /// </summary>
        public bool createTable_SystemInfo()
        {
            bool result = false;
            
            if (openDB() == true)
            {
                // Any result other than success counts as the table being missing, so a failed
                // existence check also leads to a create attempt.
                if (m_DB.IsTableExists("tbl_system_info") != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                {
                    if (createNewTable("tbl_system_info", "(system_name text,serial_no text,pc_name text);") == true)
                    {
                        // The placeholder row has empty serial and PC name, and the call to
                        // updateTable_SystemInfo below fills them in. result takes the insert's
                        // outcome.
                        result = insertTable_SystemInfo("", "");
                    }
                    else
                    {
                        result = false;
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]Tableの新規作成失敗 createTable_SystemInfo()");
                    }
                }
                else
                {
                    result = true;
                }
                // The connection is closed before updateTable_SystemInfo runs, because that method
                // opens and closes it itself; this keeps the two open/close pairs from nesting.
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 createTable_SystemInfo()");
                return false;
            }

            //Tableが使用可能な場合はserial_no、pc_nameの更新を行う
            if (result == true)
            {
                updateTable_SystemInfo();
            }

            // Returns true whenever the open succeeded, even if the create or insert left result
            // false. result only decides whether the sync runs, so createTable_EZiS_Click_DB sees
            // false from here only when the open fails.
            return true;
        }

        public bool createTable_PrintInfo()
        {
            //DBオープン
            if (openDB() == true)
            {
                // Creates tbl_print_info_for_click without any initial row. Its column list must
                // match the insert's column list and EZiSClick_Const.STR_TBL_01.
                if (m_DB.IsTableExists("tbl_print_info_for_click") != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                {
                    if (createNewTable("tbl_print_info_for_click", "(order_id text,usr_cid text,order_no_disp text,print_datetime timestamp,paper_name text,paper_supply int4,paper_width int4,paper_height int4,print_repeat int4,print_type int4,input_source int4,printer text,printer_serial text,print_kind int4,pch_no int4,pch_name text,ezc_end_flg int4,output_flg int4,latest_update timestamp);") == false)
                    {
                        // The connection is closed before the early return, so open and close stay
                        // paired on the failure path too.
                        closeDB();
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]Tableの新規作成失敗 createTable_PrintInfo()");
                        return false;
                    }
                }
                //DBクローズ
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 createTable_PrintInfo()");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates tbl_start_click with its single status column and seeds it with a status-0 row.
        /// An existing table, including its current status, is left untouched.
        /// </summary>
        public bool createTable_StartClick()
        {
            //DBオープン
            if (openDB() == true)
            {
                if (m_DB.IsTableExists("tbl_start_click") != manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_SUCCESS)
                {
                    if (createNewTable("tbl_start_click", "(status int4);") == true)
                    {
                        insertTable_StartClick();
                    }
                    else
                    {
                        closeDB();
                        CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]Tableの新規作成失敗 createTable_StartClick()");
                        return false;
                    }
                }

                //DBクローズ
                closeDB();
            }
            else
            {
                CCommonLog.dbLog.LogToMemory(LOG_LEVEL.LOG_LEVEL_0, "[EZiS Click]DBのOpen失敗 createTable_StartClick()");
                return false;
            }

            return true;
        }


        /// <summary>
        /// ステータス取得
        /// </summary>
        public int GetStatus()
        {
            // Each call opens and closes the connection once; see selectStatusFromTblStartClick
            // for why 0 is also the value returned on failure.
            return selectStatusFromTblStartClick();
        }

        /// <summary>
        /// 指定ステータスに更新
        /// </summary>
        public void SetStatus()
        {
            // Moves rows at status 0 to status 1; rows already at 1 stay as they are.
            updateTable_StartClick_SetStatus();
        }

        public void UpdateSystemInfo()
        {
            // Re-runs the serial number and PC name comparison, writing only when something
            // differs.
            updateTable_SystemInfo();
        }

        /// <summary>
        /// 印刷データ既存チェックつき
        /// </summary>
        public void PrintInfoUpdate(COutputInfoForClick PrintInfo)
        {
            bool DataExists = false;
            // PrintInfo is passed by ref so that the incremented Print_Repeat reaches the update
            // branch below.
            if (selectTable_PrintInfoForClick(ref PrintInfo) == true)
            {
                DataExists = true;
            }
            else
            {
                DataExists = false;
            }

            // Any lookup failure that leaves the result false, such as a failed open or select,
            // sends the job down the insert path. The lookup and the write each open their own
            // connection.
            PrintInfoUpdate(DataExists, PrintInfo);
        }

        /// <summary>
        /// 印刷データのInsert/Update
        /// </summary>
        public void PrintInfoUpdate(bool DataExists, COutputInfoForClick PrintInfo)
        {
            //Insert or Update
            if (DataExists)
            {
                // This overload does not read the database. When a caller passes DataExists true
                // directly, it must have set Print_Repeat itself.
                updateTable_PrintInfoForClick(PrintInfo);
            }
            else
            {
                insertTable_PrintInfoForClick(PrintInfo);
            }
        }

        public void SetEzcEndFlg()
        {
            string empty = "";
            // The order_id argument has no effect here, because allUpdate true leaves out the
            // where clause.
            updateTable_PrintInfoForClick_SetEzcEndFlg(true, empty);
        }

        public void SetEzcEndFlg(string order_id)
        {
            // An empty order_id does nothing, so this overload can never reach the all-rows
            // branch; marking every row needs the parameterless overload.
            if(order_id != string.Empty)
            {
                updateTable_PrintInfoForClick_SetEzcEndFlg(false, order_id);
            }
        }

        public void DeletePrintInfoForClickData()
        {
            // Deletes rows with output_flg=1, opening and closing the connection once.
            deleteTable_PrintInfoForClick();
        }

    }

    /// <summary>
    /// SPクリック用の定数
    /// </summary>
    public class EZiSClick_Const
    {
        //tbl_system_info
        public const string SYSTEM_NAME = "system_name";
        public const string SERIAL_NO = "serial_no";
        public const string PC_NAME = "pc_name";

        //tbl_print_info_for_click
        public const string ORDER_ID = "order_id";
        public const string USR_CID = "usr_cid";
        public const string ORDER_NO_DISP = "order_no_disp";
        public const string PRINT_DATETIME = "print_datetime";
        public const string PAPER_NAME = "paper_name";
        public const string PAPER_SUPPLY = "paper_supply";
        public const string PAPER_WIDTH = "paper_width";
        public const string PAPER_HEIGHT = "paper_height";
        /// <summary>
        /// Used as the column name for print_repeat in both the select and the update of
        /// tbl_print_info_for_click.
        /// </summary>
        public const string PRINT_REPEAT = "print_repeat";
        public const string PRINT_TYPE = "print_type";
        public const string INPUT_SOURCE = "input_source";
        public const string PRINTER = "printer";
        public const string PRINTER_SERIAL = "printer_serial";
        public const string PRINT_KIND = "print_kind";
        public const string PCH_NO = "pch_no";
        public const string PCH_NAME = "pch_name";
        /// <summary>
        /// Used by updateTable_PrintInfoForClick_SetEzcEndFlg. The where clauses in the select and
        /// update spell ezc_end_flg literally, so renaming one does not rename the other.
        /// </summary>
        public const string EZC_END_FLG = "ezc_end_flg";
        public const string OUTPUT_FLG = "output_flg";
        public const string LATEST_UPDATE = "latest_update";

        //tbl_start_click
        public const string STATUS = "status";

        //Table構築用
        public const string STR_TBL_00 = "(system_name text,serial_no text,pc_name text);";
        /// <summary>
        /// Same column list as the literal in createTable_PrintInfo; change both together, along
        /// with the insert's column list.
        /// </summary>
        public const string STR_TBL_01 = "(order_id text,usr_cid text,order_no_disp text,print_datetime timestamp,paper_name text,paper_supply int4,paper_width int4,paper_height int4,print_repeat int4,print_type int4,input_source int4,printer text,printer_serial text,print_kind int4,pch_no int4,pch_name text,ezc_end_flg int4,output_flg int4,latest_update timestamp);";
        /// <summary>
        /// Same column list as the literal in createTable_StartClick.
        /// </summary>
        public const string STR_TBL_02 = "(status int4);";

        //システム名
        public const string SystemName = "EZ Controller";

    }

}
