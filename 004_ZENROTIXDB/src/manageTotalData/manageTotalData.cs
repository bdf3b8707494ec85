/*
 * Keeps running print and sales totals in a PostgreSQL database and writes them out as an XML
 * file. The constructor connects and creates any missing tables and indexes. Each public CountUp
 * method then opens the connection, adds the same increments to every counter type in TypeList
 * through the protected countup helpers, and closes the connection. Each helper reads the current
 * value with GetCurrentValue, adds the increment in C#, and writes the sum back with an update, or
 * with an insert when no matching row exists. MakeXMLFile reads one counter type back into nested
 * XML, and Reset clears that type's detail rows and zeroes its base row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.IO;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.DB.manageTotalData
{
    /// <summary>
    /// Holds one database connection object per instance. The protected helpers expect m_DB to be
    /// open already. Only the public methods call Open and Close around their work.
    /// </summary>
    public class manageTotalData
    {
        /// <summary>
        /// Returns the SQL literal 'now' whatever DateTime is passed in, so every timereset,
        /// timeget and timestamp column gets the database server's clock at the moment the
        /// statement runs, not the client's time.
        /// </summary>
        protected static string getTimeStamp(DateTime dt)
        {
            return "'now'";
        }

        /// <summary>
        /// Maps a price setting to the printpricetype key stored in tbl_total_print. Retail,
        /// overhead and OTHER_EXPENCE11 give 1; wholesale, person and other expense give 2; FRAN1
        /// gives 3; FRAN2 gives 4; anything else falls back to 1. MakeXMLFile reads price types 0
        /// through 4, so a new key added here above 4 would be stored but never exported.
        /// </summary>
        protected uint GetPrintPriceType(ZENROTIX.Controller.Common.ePriceSetting PriceSetting)
        {
            switch (PriceSetting)
            {
                case Controller.Common.ePriceSetting.TALMEVEX_PS_RETAIL:
                case Controller.Common.ePriceSetting.TALMEVEX_PS_OVERHEAD:
                case Controller.Common.ePriceSetting.TALMEVEX_PS_OTHER_EXPENCE11:
                    {
                        return 1u;
                    }

                case Controller.Common.ePriceSetting.TALMEVEX_PS_WHOLESALE:
                case Controller.Common.ePriceSetting.TALMEVEX_PS_PERSON_EXPENCE:
                case Controller.Common.ePriceSetting.TALMEVEX_PS_OTHER_EXPENCE:
                    {
                        return 2u;
                    }

                case Controller.Common.ePriceSetting.TALMEVEX_PS_FRAN1:
                    {
                        return 3u;
                    }

                case Controller.Common.ePriceSetting.TALMEVEX_PS_FRAN2:
                    {
                        return 4u;
                    }
                default:
                    {
                        return 1u;
                    }
            }

        }

        /// <summary>
        /// Reads one unsigned number from the first row of a single-column query. It returns true
        /// only when the select succeeds and yields at least one row. Value is zeroed first, so a
        /// caller that reuses one variable never sees a stale result after a miss. Example: for
        /// tbl_total_base with reorder 5 at type=1, Value becomes 5 and the result is true.
        /// </summary>
        protected bool GetCurrentValue(ref uint Value, string strTable, string strColumn, string sqlwhere)
        {
            Value = 0;

            DataTable dt = new DataTable();
            // strColumn, strTable and sqlwhere are pasted in as they are. sqlwhere must therefore
            // begin with " where" or be empty, as every caller here builds it.
            string sql = "select " + strColumn + " from " + strTable + " " + sqlwhere + ";";
            if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == m_DB.Select(sql, ref dt))
            {
                if (0 < dt.Rows.Count)
                {
                    foreach (DataRow dt2 in dt.Rows)
                    {
                        // The value is parsed from its text form. uint.Parse throws when the
                        // column is null (empty text) or when the stored int8 does not fit in a
                        // uint, and nothing here catches that exception.
                        Value = uint.Parse(dt2[0].ToString());
                        dt.Dispose();
                        return true;
                    }
                }
            }
            dt.Dispose();
            return false;
        }

        /// <summary>
        /// Names the six detail tables. The numeric order 0 to 5 matters: createNewTable and Reset
        /// cast a loop index to this enum, and sqltables in createNewTable lists its definitions in
        /// the same order.
        /// </summary>
        protected enum eTalmevexDbTotalType2
        {
            TALMEVEX_DB_TOTAL_PRINT,     //プリント
            TALMEVEX_DB_TOTAL_INPUTMEDIAEXTRA,   //入力メディア付加価値
            TALMEVEX_DB_TOTAL_INDEXPRINT,    //インデックスプリント
            TALMEVEX_DB_TOTAL_LABELINDEXPRINT,   //ラベルインデックスプリント
            TALMEVEX_DB_TOTAL_PRICINGSHEETPRINT, //プライシングシートプリント
            TALMEVEX_DB_TOTAL_TESTPRINT, //テストプリント

            /// <summary>
            /// Used as the count of detail tables. Reset loops from 0 up to this value, so it must
            /// stay last.
            /// </summary>
            TALMEVEX_DB_TOTAL_NUM
        };

        /// <summary>
        /// Returns the detail table name for a table kind, or an empty string for any value outside
        /// the six listed kinds, including TALMEVEX_DB_TOTAL_NUM.
        /// </summary>
        protected string getTableName(eTalmevexDbTotalType2 nType2)
        {
            string strTable = string.Empty;
            switch (nType2)
            {
                case eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRINT:
                    strTable = "tbl_total_print";
                    break;
                case eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INPUTMEDIAEXTRA:
                    strTable = "tbl_total_inputmediaextra";
                    break;
                case eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INDEXPRINT:
                    strTable = "tbl_total_indexprint";
                    break;
                case eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_LABELINDEXPRINT:
                    strTable = "tbl_total_labelindexprint";
                    break;
                case eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRICINGSHEETPRINT:
                    strTable = "tbl_total_pricingsheetprint";
                    break;
                case eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_TESTPRINT:
                    strTable = "tbl_total_testprint";
                    break;
                default:
                    break;
            }
            return strTable;
        }

        /// <summary>
        /// The numbers 1, 2 and 3 are written into the type column of every total table, and they
        /// are the rows that createNewTable seeds in tbl_total_base. The aliases share those
        /// numbers, so casting an alias gives the same stored type.
        /// </summary>
        public enum eTalmevexDbTotalType
        {
            TALMEVEX_DB_TOTAL_DAILY = 1, //当日分集計
            TALMEVEX_DB_TOTAL_TOTALCOUNTER = 2,  //トータルカウンター
            TALMEVEX_DB_TOTAL_TOTALCOUNTER2 = 3,  //トータルカウンター2

            // 呼び出し側が使う別名
            NKCDB_DAILY_TOTAL = TALMEVEX_DB_TOTAL_DAILY,
            CHANGE_DAY_RESET = TALMEVEX_DB_TOTAL_DAILY,         //日付が変わった時のリセット（当日分）
            NKCDB_COUNTER1 = TALMEVEX_DB_TOTAL_TOTALCOUNTER,
            NKCDB_COUNTER2 = TALMEVEX_DB_TOTAL_TOTALCOUNTER2,
            ME_ND_DB_TOTALTYPE_FDEV = TALMEVEX_DB_TOTAL_TOTALCOUNTER2   //Total_Counter2.XML に書く集計
        };

        /// <summary>
        /// The constructor opens the connection details on this object. Each public method then
        /// opens and closes it around its own work.
        /// </summary>
        private manageDB m_DB = new manageDB();
        /// <summary>
        /// Lists every counter type that a count-up touches. Each CountUp method adds the same
        /// increment once per entry, so daily, total counter and total counter 2 grow in step until
        /// one of them is Reset.
        /// </summary>
        protected eTalmevexDbTotalType[] TypeList = new eTalmevexDbTotalType[]
        {
            eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_DAILY,
            eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_TOTALCOUNTER,
            eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_TOTALCOUNTER2
        };
        /// <summary>
        /// Connection settings are fixed: the local server, port 5432, database db_talmevexCtrl,
        /// and a 180 timeout value passed to manageDB. Table creation runs on every construction.
        /// Its bool result is discarded, so a failed setup does not stop the object from being
        /// built.
        /// </summary>
        public manageTotalData()
        {
            m_DB.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<db-password>", 180);
            this.createNewTable();
        }

        /// <summary>
        /// Runs in three stages on one open connection: it ensures tbl_total_base with its seed
        /// rows, then the six detail tables, then the type indexes. A failure in the first two
        /// stages closes the connection and returns false at once. Index problems are only logged,
        /// and the method then returns true.
        /// </summary>
        private bool createNewTable()
        {
            // Every early return below closes the connection again, so each path leaves it closed.
            m_DB.Open();

            // tbl_total_baseがなかったら作る(データが無ければ入れる)
            string tableName = "tbl_total_base";
            if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.IsTableExists(tableName))
            {
                // This creates one base row per counter type: 1 daily, 2 total counter, 3 total
                // counter 2. These values match eTalmevexDbTotalType. The countupReOrder and
                // countupTax methods only update rows and never insert them, so these rows must
                // exist.
                string strSQL = "create table " + tableName + "(type int4, timereset timestamp, timeget timestamp, reorder int8, tax int8);";
                // Seed rows are inserted only right after a successful create. An existing
                // tbl_total_base that lacks a type row does not get one here.
                if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == m_DB.ExecuteNonQuery(strSQL))
                {
                    // The two string pieces wrap each type number into a full row: type, timereset
                    // and timeget set to 'now', and reorder and tax set to 0. For example, "2"
                    // gives values(2,'now','now',0,0).
                    string strSQL2 = "insert into " + tableName + " values(";
                    string strSQL3 = "," + getTimeStamp(DateTime.Now) + "," + getTimeStamp(DateTime.Now) + ",0,0);";
                    m_DB.ExecuteNonQuery(strSQL2 + "1" + strSQL3);
                    m_DB.ExecuteNonQuery(strSQL2 + "2" + strSQL3);
                    m_DB.ExecuteNonQuery(strSQL2 + "3" + strSQL3);
                }
                else
                {
                    m_DB.Close();
                    return false;
                }
            }
            else
            {
                //8.05対応
                string strSQL = "select tax from " + tableName + ";";
                // Selecting the tax column through ExecuteNonQuery acts as an existence probe. A
                // non-OK result is taken to mean the column is missing. The column is then added
                // and set to 0 on all rows, so countupTax finds a number to add to.
                manageDB.eTalmevexDbRes nRes = m_DB.ExecuteNonQuery(strSQL);
                if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != nRes)
                {
                    strSQL = "alter table " + tableName + " add column tax int8;";
                    if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == m_DB.ExecuteNonQuery(strSQL))
                    {
                        strSQL = "update " + tableName + " set tax = 0;";
                        m_DB.ExecuteNonQuery(strSQL);
                    }
                    else
                    {
                        m_DB.Close();
                        return false;
                    }
                }
            }

            // tbl_total_系(プリント、出力メディア、インデックスプリント、ラベルインデックスプリント)がなかったら作る
            string[] sqltables = 
            {
                getTableName( eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRINT ) + "(type int4, printch int4, inputmediakind int4, printsize int4, printpricetype int4, sold int8, printed int8, sales int8, timestamp timestamp);",
                getTableName( eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INPUTMEDIAEXTRA ) + "(type int4, inputmediakind int4, inputmediaextrapricetype int4, sold int8, printed int8, sales int8, timestamp timestamp);",
                getTableName( eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INDEXPRINT ) + "(type int4, indexprintkind int4, indexprintpricetype int4, sold int8, printed int8, sales int8, timestamp timestamp);",
                getTableName( eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_LABELINDEXPRINT ) + "(type int4, printed int8, timestamp timestamp);",
                getTableName( eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRICINGSHEETPRINT ) + "(type int4, printed int8, timestamp timestamp);",
                getTableName( eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_TESTPRINT ) + "(type int4, printed int8, timestamp timestamp);"
            };
            for (int i = 0; i < sqltables.Length; i++)
            {
                // The cast from i to eTalmevexDbTotalType2 relies on sqltables listing the tables
                // in the same order as the enum values. Reordering either one would check one
                // table's existence but create another.
                if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.IsTableExists(getTableName((eTalmevexDbTotalType2)i)))
                {
                    string strSQL = "create table " + sqltables[i];
                    if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.ExecuteNonQuery(strSQL))
                    {
                        m_DB.Close();
                        return false;
                    }
                }
            }

            // 集計用インデックスがなかったら作る
            string[] indexCreateSql =
            {
                "CREATE INDEX idx_tbl_total_base1 ON tbl_total_base USING btree (type);",
                "CREATE INDEX idx_tbl_total_indexprint_1 ON tbl_total_indexprint USING btree (type);",
                "CREATE INDEX idx_tbl_total_inputmediaextra_1 ON tbl_total_inputmediaextra USING btree (type);",
                string.Concat(
                    "CREATE INDEX idx_tbl_total_print_1 ON tbl_total_print USING btree (type);",
                    "CREATE INDEX idx_tbl_total_print_2 ON tbl_total_print USING btree (type, printch);",
                    "CREATE INDEX idx_tbl_total_print_3 ON tbl_total_print USING btree (type, printch, inputmediakind, printsize, printpricetype);")
            };
            // The three arrays are parallel. Entry i of indexSelectSql, indexCreateSql and
            // reindexSql all refer to the same table, and the loop walks them by one shared index.
            string[] indexSelectSql =
            {
                "select * from pg_indexes where tablename = 'tbl_total_base';",
                "select * from pg_indexes where tablename = 'tbl_total_indexprint';",
                "select * from pg_indexes where tablename = 'tbl_total_inputmediaextra';",
                "select * from pg_indexes where tablename = 'tbl_total_print';"
            };
            // Each table is rebuilt with a reindex only right after its create statement
            // succeeded.
            string[] reindexSql =
            {
                "reindex table tbl_total_base;",
                "reindex table tbl_total_indexprint;",
                "reindex table tbl_total_inputmediaextra;",
                "reindex table tbl_total_print;"
            };

            // The loop stops at the first exception, so any later tables in the list are skipped
            // for this run. The exception is logged, and the method still closes the connection
            // and returns true.
            try
            {
                for (int i = 0; i < indexCreateSql.Length; i++)
                {
                    DataTable dataTable = new DataTable();

                    // An index is created only when pg_indexes reports no index at all for the
                    // table. For tbl_total_print the single entry holds three CREATE INDEX
                    // statements, so all three are tried together, and only when the table has
                    // none. A table that already has any index is left as it is.
                    if ((m_DB.Select(indexSelectSql[i], ref dataTable) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK) &&
                        (dataTable.Rows.Count == 0))
                    {
                        CCommonLog.dbLog.LogToMemory(2, string.Format("集計用のインデックスを作成する : {0}", indexSelectSql[i]));
                        // The failure log for creation names the pg_indexes query, not the create
                        // statement that failed.
                        if (m_DB.ExecuteNonQuery(indexCreateSql[i]) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK)
                        {
                            CCommonLog.dbLog.LogToMemory(2, string.Format("集計用のインデックスを再構築する : {0}", indexCreateSql[i]));
                            if (m_DB.ExecuteNonQuery(reindexSql[i]) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK)
                            {
                                CCommonLog.dbLog.LogToMemory(2, string.Format("集計用のインデックスの再構築成功 : {0}", reindexSql[i]));
                            }
                            else
                            {
                                CCommonLog.dbLog.LogToMemory(2, string.Format("集計用のインデックスの再構築失敗 : {0}", reindexSql[i]));
                            }
                        }
                        else
                        {
                            CCommonLog.dbLog.LogToMemory(2, string.Format("集計用のインデックスを作成失敗 : {0}", indexSelectSql[i]));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.dbLog.LogToMemory(0, e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, e.StackTrace);
            }

            // Setup leaves the connection closed, so the first CountUp or MakeXMLFile call must
            // open it itself.
            m_DB.Close();

            return true;
        }

        /// <summary>
        /// Adds Printed to the reorder column of the tbl_total_base row for nType. It only updates,
        /// so it depends on the seeded base rows. When the lookup finds no row, no update runs, and
        /// the method still returns true because nRes keeps its initial OK value. Date is not used
        /// in the SQL. Example: stored 4, Printed 1, giving reorder=5.
        /// </summary>
        protected bool countupReOrder(manageTotalData.eTalmevexDbTotalType nType, uint Printed, DateTime Date)
        {
            uint Sold = 0;
            bool bRet = false;
            manageDB.eTalmevexDbRes nRes = manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK;
            string sql;

            string sqlwhere = " where type=" + ((int)nType).ToString();
            // The column name is written in mixed case. PostgreSQL folds unquoted names to lower
            // case, so this reads the reorder column.
            bRet = this.GetCurrentValue(ref Sold, "tbl_total_base", "ReOrder", sqlwhere);

            Sold = Sold + Printed;

            // The update is written only when the read succeeded. A failed read leaves Sold equal
            // to the increment alone, and that value is never stored.
            if (bRet)
            {
                sql = "update tbl_total_base set ReOrder=" + Sold.ToString() + sqlwhere + ";";
                nRes = this.m_DB.ExecuteNonQuery(sql);
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Works like countupReOrder but on the tax column. When no base row exists for nType, it
        /// writes nothing and returns true. Example: stored 120 and Tax 30 give tax=150.
        /// </summary>
        protected bool countupTax(manageTotalData.eTalmevexDbTotalType nType, uint Tax, DateTime Date)
        {
            uint Sold = 0;
            bool bRet = false;
            manageDB.eTalmevexDbRes nRes = manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK;
            string sql;

            string sqlwhere = " where type=" + ((int)nType).ToString();
            bRet = this.GetCurrentValue(ref Sold, "tbl_total_base", "Tax", sqlwhere);

            Sold = Sold + Tax;

            if (bRet)
            {
                sql = "update tbl_total_base set Tax=" + Sold.ToString() + sqlwhere + ";";
                nRes = this.m_DB.ExecuteNonQuery(sql);
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Accumulates one print line keyed by type, print channel, input media kind, print size
        /// and price type. It reads Sold, Printed and Sales, adds the arguments, and updates that
        /// row, or inserts a new row holding the bare arguments. Example: stored 10/10/500 plus
        /// 2/2/100 becomes 12/12/600. Two rows with the same key are never merged; only the first
        /// row returned is read and summed.
        /// </summary>
        protected bool countupPrint(manageTotalData.eTalmevexDbTotalType nType,
            uint PrintCH, uint InputMediaKind, uint PrintSize, uint PrintPriceType, uint Sold, uint Printed, uint Sales,
            DateTime Date)
        {
            uint ExistSold = 0;
            uint ExistPrinted = 0;
            uint ExistSales = 0;
            bool bExist = false;

            manageDB.eTalmevexDbRes nRes;
            string sql;
            string tableName = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRINT);

            // where文
            string sqlwhere = " where type=" + ((int)nType).ToString() +
                " and printch=" + PrintCH.ToString() +
                " and inputmediakind=" + InputMediaKind.ToString() +
                " and printsize=" + PrintSize.ToString() +
                " and printpricetype=" + PrintPriceType.ToString();

            // The three reads share one where clause. bExist keeps only the result of the last
            // read (Sales), and that decides between update and insert.
            bExist = this.GetCurrentValue(ref ExistSold, tableName, "Sold", sqlwhere);
            bExist = this.GetCurrentValue(ref ExistPrinted, tableName, "Printed", sqlwhere);
            bExist = this.GetCurrentValue(ref ExistSales, tableName, "Sales", sqlwhere);

            // The sums are unsigned 32-bit values, so the stored totals are limited to what uint
            // can hold even though the columns are int8.
            ExistSold = ExistSold + Sold;
            ExistPrinted = ExistPrinted + Printed;
            ExistSales = ExistSales + Sales;

            if (bExist)
            {
                sql = "update " + tableName + 
                " set Sold=" + ExistSold.ToString() +
                ", Printed=" + ExistPrinted.ToString() +
                ", Sales=" + ExistSales.ToString() +
                ", timestamp=" + getTimeStamp(Date) + sqlwhere + ";";

                nRes = m_DB.ExecuteNonQuery(sql);
            }
            else
            {
                // Values go in positional order: type, printch, inputmediakind, printsize,
                // printpricetype, sold, printed, sales, timestamp. This must match the column
                // order in the create statement for tbl_total_print.
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into " + tableName + " values(");
                sb.Append((int)nType);
                sb.Append(",");
                sb.Append(PrintCH.ToString());
                sb.Append(",");
                sb.Append(InputMediaKind.ToString());
                sb.Append(",");
                sb.Append(PrintSize.ToString());
                sb.Append(",");
                sb.Append(PrintPriceType.ToString());
                sb.Append(",");
                sb.Append(Sold.ToString());
                sb.Append(",");
                sb.Append(Printed.ToString());
                sb.Append(",");
                sb.Append(Sales.ToString());
                sb.Append(",");
                sb.Append(getTimeStamp(Date));
                sb.Append(")");

                nRes = m_DB.ExecuteNonQuery(sb.ToString());
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Works the same way as countupPrint for tbl_total_input media extra rows, keyed by type,
        /// input media kind and extra price type. It updates the summed Sold, Printed and Sales, or
        /// inserts the arguments in table column order.
        /// </summary>
        protected bool countupInputMediaExtra(manageTotalData.eTalmevexDbTotalType nType,
            uint InputMediaKind, uint InputMediaExtraPriceType, uint Sold, uint Printed, uint Sales, DateTime Date)
        {
            uint ExistSold = 0;
            uint ExistPrinted = 0;
            uint ExistSales = 0;
            bool bExist = false;

            manageDB.eTalmevexDbRes nRes;
            string sql;
            string tableName = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INPUTMEDIAEXTRA);

            // where文
            string sqlwhere = " where type=" + ((int)nType).ToString() +
                " and inputmediakind=" + InputMediaKind.ToString() +
                " and inputmediaextrapricetype=" + InputMediaExtraPriceType.ToString();

            bExist = this.GetCurrentValue(ref ExistSold, tableName, "Sold", sqlwhere);
            bExist = this.GetCurrentValue(ref ExistPrinted, tableName, "Printed", sqlwhere);
            bExist = this.GetCurrentValue(ref ExistSales, tableName, "Sales", sqlwhere);

            ExistSold = ExistSold + Sold;
            ExistPrinted = ExistPrinted + Printed;
            ExistSales = ExistSales + Sales;

            if (bExist)
            {
                sql = "update " + tableName +
                " set Sold=" + ExistSold.ToString() +
                ", Printed=" + ExistPrinted.ToString() +
                ", Sales=" + ExistSales.ToString() +
                ", timestamp=" + getTimeStamp(Date) + sqlwhere + ";";

                nRes = m_DB.ExecuteNonQuery(sql);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into " + tableName + " values(");
                sb.Append((int)nType);
                sb.Append(",");
                sb.Append(InputMediaKind.ToString());
                sb.Append(",");
                sb.Append(InputMediaExtraPriceType.ToString());
                sb.Append(",");
                sb.Append(Sold.ToString());
                sb.Append(",");
                sb.Append(Printed.ToString());
                sb.Append(",");
                sb.Append(Sales.ToString());
                sb.Append(",");
                sb.Append(getTimeStamp(Date));
                sb.Append(")");

                nRes = m_DB.ExecuteNonQuery(sb.ToString());
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Works the same way as countupPrint for tbl_total_indexprint, keyed by type, index print
        /// kind and index price type. The insert order type, kind, price type, sold, printed,
        /// sales, timestamp follows that table's definition.
        /// </summary>
        protected bool countupIndexPrint(manageTotalData.eTalmevexDbTotalType nType,
            uint IndexPrintKind, uint IndexPrintPriceType, uint Sold, uint Printed, uint Sales, DateTime Date)
        {
            uint ExistSold = 0;
            uint ExistPrinted = 0;
            uint ExistSales = 0;
            bool bExist = false;

            manageDB.eTalmevexDbRes nRes;
            string sql;
            string tableName = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INDEXPRINT);

            // where文
            string sqlwhere = " where type=" + ((int)nType).ToString() +
                " and indexprintkind=" + IndexPrintKind.ToString() +
                " and indexprintpricetype=" + IndexPrintPriceType.ToString();

            bExist = this.GetCurrentValue(ref ExistSold, tableName, "Sold", sqlwhere);
            bExist = this.GetCurrentValue(ref ExistPrinted, tableName, "Printed", sqlwhere);
            bExist = this.GetCurrentValue(ref ExistSales, tableName, "Sales", sqlwhere);

            ExistSold = ExistSold + Sold;
            ExistPrinted = ExistPrinted + Printed;
            ExistSales = ExistSales + Sales;

            if (bExist)
            {
                sql = "update " + tableName +
                " set Sold=" + ExistSold.ToString() +
                ", Printed=" + ExistPrinted.ToString() +
                ", Sales=" + ExistSales.ToString() +
                ", timestamp=" + getTimeStamp(Date) + sqlwhere + ";";

                nRes = m_DB.ExecuteNonQuery(sql);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into " + tableName + " values(");
                sb.Append((int)nType);
                sb.Append(",");
                sb.Append(IndexPrintKind.ToString());
                sb.Append(",");
                sb.Append(IndexPrintPriceType.ToString());
                sb.Append(",");
                sb.Append(Sold.ToString());
                sb.Append(",");
                sb.Append(Printed.ToString());
                sb.Append(",");
                sb.Append(Sales.ToString());
                sb.Append(",");
                sb.Append(getTimeStamp(Date));
                sb.Append(")");

                nRes = m_DB.ExecuteNonQuery(sb.ToString());
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Keeps a single printed total per counter type for label index prints. It updates the
        /// existing row for nType, or inserts (type, Printed, 'now') when no row exists yet.
        /// </summary>
        protected bool countupLabelIndexPrint(manageTotalData.eTalmevexDbTotalType nType,
            uint Printed, DateTime Date)
        {
            uint ExistPrinted = 0;
            bool bExist = false;

            manageDB.eTalmevexDbRes nRes;
            string sql;
            string tableName = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_LABELINDEXPRINT);

            // where文
            string sqlwhere = " where type=" + ((int)nType).ToString();

            // The where clause has only the type, so each counter type has at most one row that
            // this method uses.
            bExist = this.GetCurrentValue(ref ExistPrinted, tableName, "Printed", sqlwhere);

            ExistPrinted = ExistPrinted + Printed;

            if (bExist)
            {
                sql = "update " + tableName +
                " set printed=" + ExistPrinted.ToString() +
                ", timestamp=" + getTimeStamp(Date) + sqlwhere + ";";

                nRes = m_DB.ExecuteNonQuery(sql);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into " + tableName + " values(");
                sb.Append((int)nType);
                sb.Append(",");
                sb.Append(Printed.ToString());
                sb.Append(",");
                sb.Append(getTimeStamp(Date));
                sb.Append(")");

                nRes = m_DB.ExecuteNonQuery(sb.ToString());
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Works the same way as countupLabelIndexPrint but on tbl_total_pricingsheetprint: one
        /// printed total per counter type, updated or inserted.
        /// </summary>
        protected bool countupPricingSheetPrint(manageTotalData.eTalmevexDbTotalType nType,
            uint Printed, DateTime Date)
        {
            uint ExistPrinted = 0;
            bool bExist = false;

            manageDB.eTalmevexDbRes nRes;
            string sql;
            string tableName = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRICINGSHEETPRINT);

            // where文
            string sqlwhere = " where type=" + ((int)nType).ToString();

            bExist = this.GetCurrentValue(ref ExistPrinted, tableName, "Printed", sqlwhere);

            ExistPrinted = ExistPrinted + Printed;

            if (bExist)
            {
                sql = "update " + tableName +
                " set printed=" + ExistPrinted.ToString() +
                ", timestamp=" + getTimeStamp(Date) + sqlwhere + ";";

                nRes = m_DB.ExecuteNonQuery(sql);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into " + tableName + " values(");
                sb.Append((int)nType);
                sb.Append(",");
                sb.Append(Printed.ToString());
                sb.Append(",");
                sb.Append(getTimeStamp(Date));
                sb.Append(")");

                nRes = m_DB.ExecuteNonQuery(sb.ToString());
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Works the same way as countupLabelIndexPrint but on tbl_total_testprint, the table that
        /// CountUpTestPrint feeds.
        /// </summary>
        protected bool countupTestPrint(manageTotalData.eTalmevexDbTotalType nType,
            uint Printed, DateTime Date)
        {
            uint ExistPrinted = 0;
            bool bExist = false;

            manageDB.eTalmevexDbRes nRes;
            string sql;
            string tableName = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_TESTPRINT);

            // where文
            string sqlwhere = " where type=" + ((int)nType).ToString();

            bExist = this.GetCurrentValue(ref ExistPrinted, tableName, "Printed", sqlwhere);

            ExistPrinted = ExistPrinted + Printed;

            if (bExist)
            {
                sql = "update " + tableName +
                " set printed=" + ExistPrinted.ToString() +
                ", timestamp=" + getTimeStamp(Date) + sqlwhere + ";";

                nRes = m_DB.ExecuteNonQuery(sql);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("insert into " + tableName + " values(");
                sb.Append((int)nType);
                sb.Append(",");
                sb.Append(Printed.ToString());
                sb.Append(",");
                sb.Append(getTimeStamp(Date));
                sb.Append(")");

                nRes = m_DB.ExecuteNonQuery(sb.ToString());
            }

            return (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == nRes);
        }

        /// <summary>
        /// Records one job across all totals. It handles reorders, tax, the print grid, the input
        /// media extra, index prints, label index prints and pricing sheets in that order. Each
        /// section is applied to every entry in TypeList. The helper results are ignored and the
        /// method returns true whenever it reaches the end. PricingSheetPrintNum doubles as the
        /// switch for whether prices and sales are counted.
        /// </summary>
        public bool CountUp(
		    UInt32 PrintCH,                 //プリントＣＨ
		    UInt32 CHSID,                   //出力メディア
		    UInt32 InputMediaExtraPriceType,//入力メディア付加価値価格種別
		    UInt32 InputMediaExtraSales, //出力メディア売上
		    UInt32[,,] PrintNum,
	        List<tTotalIndexPrintData> listIndexPrintData,
		    UInt32 LabelIndexPrintNum,
		    UInt32 PricingSheetPrintNum,
            ePriceSetting PriceSetting,
            UInt32 Tax,
            bool bEZLab
	        )
        {
            // One timestamp is taken for the whole call. The helpers pass it along, but the SQL
            // writes 'now' through getTimeStamp.
            DateTime cur = DateTime.Now;

            m_DB.Open();

            // 再注文枚数
            //priceSettingIndex.retail/wholesaleの時＝プリント再発行をしていない
            //priceSettingIndex.person/otherの時＝プリント再発行をした
            if ((ePriceSetting.TALMEVEX_PS_FRAN1 == PriceSetting) ||
                (ePriceSetting.TALMEVEX_PS_FRAN2 == PriceSetting))
            {
                // FRAN1 and FRAN2 jobs add exactly 1 to reorder for each counter type, however
                // many prints the job holds.
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupReOrder(TypeList[Item], (uint)1, cur);
                }
            }
            // 課税枚数
            if (0 != PricingSheetPrintNum)
            {
                // Tax is added only for jobs that printed a pricing sheet. A Tax of 0 still runs
                // the three updates, and each of them adds nothing.
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupTax(TypeList[Item], Tax, cur);
                }
            }
            // プリント
            uint Print;
            uint PrintSold;
            uint PrintSales;
            // The price type is worked out once for the whole grid, so every cell of the job is
            // stored under the same printpricetype.
            uint PricePriceType = GetPrintPriceType(PriceSetting);
            // The first grid dimension is the input media kind key and the second is the print
            // size key. The array positions themselves are stored as keys, so a size at index 3 is
            // always saved as printsize=3.
            for (uint mediakind = 0; mediakind < PrintNum.GetLength(0); mediakind++)     //メディア種別
            {
                for (uint printsize = 0; printsize < PrintNum.GetLength(1); printsize++) //プリントサイズ
                {
                    // Only the third dimension is read at indexes 0, 1 and 2, so it needs a length
                    // of at least 3. Index 0 is passed as the Sold argument, index 2 as Printed,
                    // and index 1 as Sales.
                    Print = PrintNum[mediakind, printsize, 0];
                    PrintSold = PrintNum[mediakind, printsize, 2];
                    // A cell is skipped entirely when its index 0 count is zero, even when its
                    // index 2 count is not.
                    if (0 < Print)
                    {
                        // With no pricing sheet, EZLab keeps the sold count and drops only sales.
                        // The other mode drops both sold and sales. Example: cell {3,900,3}
                        // without a pricing sheet stores 3/3/0 under EZLab and 0/3/0 otherwise.
                        if (bEZLab)
                        {
                            //EZLABの時はプリント料金、売上なしが指定されたら売上にしない
                            if (0 != PricingSheetPrintNum)
                            {
                                PrintSales = PrintNum[mediakind, printsize, 1];
                            }
                            else
                            {
                                PrintSales = 0;
                            }
                        }
                        else
                        {
                            //プライシングシート発行なしが指定されたら料金/売上にしない
                            if (0 != PricingSheetPrintNum)
                            {
                                PrintSales = PrintNum[mediakind, printsize, 1];
                            }
                            else
                            {
                                Print = 0;
                                PrintSales = 0;
                            }
                        }
                        // Each counter type gets the same three amounts, so the daily total and
                        // both total counters stay in step.
                        for (uint Item = 0; Item < TypeList.Length; Item++)
                        {
                            countupPrint(TypeList[Item],
                                PrintCH, mediakind, printsize, PricePriceType, 
                                Print, PrintSold, PrintSales, cur);
                        }
                    }
                }
            }
            //
            // 入力メディア付加価値
            // 
            uint InputMediaExtraSold;
            // The flag starts at 1 and is passed as the Printed amount. Once set to 0 it stays 0
            // for the rest of the loop; that is consistent here because InputMediaExtraPriceType
            // does not change between iterations.
            uint InputMediaExtraPrince = 1;

            // Worked cases: EZLab with price type 3 records sold 1, printed 1 and the given sales.
            // Non-EZLab without a pricing sheet and price type 3 records sold 0, printed 1 and the
            // given sales. Any mode with price type 0 records nothing.
            for (uint Item = 0; Item < TypeList.Length; Item++)
            {
                //EZLABの時はプリント料金、売上なしが指定されたら料金/売上にしない
                if (bEZLab)
                {
                    if (0 == InputMediaExtraPriceType)
                    {
                        InputMediaExtraPrince = 0;
                        InputMediaExtraSold = 0;
                    }
                    else
                    {
                        InputMediaExtraSold = InputMediaExtraPrince;
                    }
                }
                else
                {
                    //プライシングシート発行なしが指定されたら料金/売上にしない
                    if (0 != PricingSheetPrintNum)
                    {
                        if (0 == InputMediaExtraPriceType)
                        {
                            InputMediaExtraPrince = 0;
                            InputMediaExtraSold = 0;
                        }
                        else
                        {
                            InputMediaExtraSold = InputMediaExtraPrince;
                        }
                    }
                    else
                    {
                        if (0 == InputMediaExtraPriceType)
                        {
                            InputMediaExtraPrince = 0;
                        }
                        InputMediaExtraSold = 0;
                    }
                }
                // When the extra's price type is 0, nothing is written to
                // tbl_total_inputmediaextra for this job.
                if (0 < InputMediaExtraPrince)
                {
                    // CHSID is stored as the inputmediakind key of the extra row.
                    // InputMediaExtraSales is passed through as sales in every branch.
                    countupInputMediaExtra(TypeList[Item],
                        CHSID, InputMediaExtraPriceType,
                        InputMediaExtraSold, InputMediaExtraPrince, InputMediaExtraSales,
                        cur);
                }
            }
            //
            // インデックスプリント
            //
            uint IndexPrint;
            uint IndexPrintSold;
            uint IndexPrintSales;
            // Each list entry becomes one index print row keyed by its IndexID and
            // IndexPrintPriceType. Entries with equal keys are summed into one row by the helper.
            for (int i = 0; i < listIndexPrintData.Count; i++)
            {
                // Printed is passed to the helper as Sold, and TotalPrintedNum as Printed.
                IndexPrint = listIndexPrintData[i].Printed;
                IndexPrintSold = listIndexPrintData[i].TotalPrintedNum;
                // The gate uses TotalPrintedNum. An entry whose TotalPrintedNum is 0 is skipped
                // even when Printed is not.
                if (0 < IndexPrintSold)
                {
                    if (bEZLab)
                    {
                        //EZLABの時はプリント料金、売上なしが指定されたら売上にしない
                        if (0 != PricingSheetPrintNum)
                        {
                            IndexPrintSales = listIndexPrintData[i].Sales;
                        }
                        else
                        {
                            IndexPrintSales = 0;
                        }
                    }
                    else
                    {
                        //プライシングシート発行なしが指定されたら料金/売上にしない
                        if (0 != PricingSheetPrintNum)
                        {
                            IndexPrintSales = listIndexPrintData[i].Sales;
                        }
                        else
                        {
                            // Without a pricing sheet, only this non-EZLab branch zeroes the sold
                            // amount. TotalPrintedNum is still counted as printed.
                            IndexPrint = 0;
                            IndexPrintSales = 0;
                        }
                    }
                    for (uint Item = 0; Item < TypeList.Length; Item++)
                    {
                        countupIndexPrint(TypeList[Item],
                            listIndexPrintData[i].IndexID, listIndexPrintData[i].IndexPrintPriceType,
                            IndexPrint, IndexPrintSold, IndexPrintSales,
                            cur);
                    }
                }
            }
            //
            // ラベルインデックスプリント
            // 
            if (0 < LabelIndexPrintNum)
            {
                // The label index count is added as a whole to each counter type. A count of zero
                // writes nothing, so no row is created for that type.
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupLabelIndexPrint(TypeList[Item], LabelIndexPrintNum, cur);
                }
            }
            // プライシングシート
            if (0 < PricingSheetPrintNum)
            {
                // This section is the same as CountUpPricingSheet, which calls
                // countupPricingSheetPrint the same way for jobs that print only a sheet.
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupPricingSheetPrint(TypeList[Item], PricingSheetPrintNum, cur);
                }
            }
            // The connection is closed on the normal path only. An exception from a helper, such
            // as a parse failure in GetCurrentValue, leaves it open.
            m_DB.Close();
            return true;
        }

        /// <summary>
        /// Adds a pricing sheet count to each counter type without touching tax or the other
        /// tables. It returns true even when nothing is written, for example when the count is 0.
        /// </summary>
        public bool CountUpPricingSheet(
		    UInt32 PricingSheetPrintNum
	        )
        {
            DateTime cur = DateTime.Now;

            m_DB.Open();

            // プライシングシート
            if (0 < PricingSheetPrintNum)
            {
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupPricingSheetPrint(TypeList[Item], PricingSheetPrintNum, cur);
                }
            }
            m_DB.Close();
            return true;
        }

        /// <summary>
        /// Adds test print counts to each counter type in tbl_total_testprint, which MakeXMLFile
        /// exports as TestPrint. A count of 0 writes nothing, and the result is true either way.
        /// </summary>
        public bool CountUpTestPrint(
            UInt32 TestPrintNum
            )
        {
            DateTime cur = DateTime.Now;

            m_DB.Open();

            // テスト印刷
            if (0 < TestPrintNum)
            {
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupTestPrint(TypeList[Item], TestPrintNum, cur);
                }
            }
            m_DB.Close();
            return true;
        }

        /// <summary>
        /// Adds Tax to the tax column for each counter type on its own, without the pricing sheet
        /// condition that CountUp uses. A Tax of 0 skips the updates.
        /// </summary>
        public bool CountUpTax(
            UInt32 Tax
            )
        {
            DateTime cur = DateTime.Now;

            m_DB.Open();

            if (0 != Tax)
            {
                for (uint Item = 0; Item < TypeList.Length; Item++)
                {
                    countupTax(TypeList[Item], Tax, cur);
                }
            }
            m_DB.Close();
            return true;
        }

        //
        // XMLファイル作成
        //
        public bool MakeXMLFile(manageTotalData.eTalmevexDbTotalType nType, string TotalXMLPath)
        {
            // Exports one counter type into a TOTALXML document. The document holds the header
            // values and then four sections: Print, InputMediaExtra, IndexPrint and Special. It
            // writes the file and then records the export time in timeget. Detail rows are found
            // by walking distinct key values downward, and for each key only the first matching
            // row is read.
            m_DB.Open();

            //TotalXMLファイル作成
            string wherewk;
            string wkwhere;
            string sql,sqlwk;
            // dtPrint is a scratch table shared by every query below. It is Reset before each
            // reuse so that the columns and rows of the earlier query do not mix with the new
            // result.
            XmlDocument Doc = new XmlDocument();
            DataTable dtPrint = new DataTable();

            XmlElement xelRoot = Doc.CreateElement("TOTALXML");
            XmlElement xel,xel1;
            XmlNode xnd,xnd1,xnd2,xnd3;

            string strSQL;
            // wherewk filters every query in this method to the requested counter type.
            wherewk = " where type=" + ((int)nType).ToString();

            //トータル情報
            xel = Doc.CreateElement("TalmevexXMLVersion");
            xel.AppendChild(Doc.CreateTextNode("1"));
            xelRoot.AppendChild(xel);
            xel = Doc.CreateElement("Type");
            xel.AppendChild(Doc.CreateTextNode(((int)nType).ToString()));
            xelRoot.AppendChild(xel);
            // TimeStart comes from the timereset of the base row. It is formatted by DataRow text
            // conversion and has '/' replaced with '-'. When no base row exists, the element is
            // written empty.
            strSQL = "select timereset from tbl_total_base" + wherewk + ";";
            String wkTimeStart = String.Empty;
            if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK == m_DB.Select(strSQL, ref dtPrint))
            {
                if (0 < dtPrint.Rows.Count)
                {
                    foreach (DataRow dtRow in dtPrint.Rows)
                    {
                        wkTimeStart = dtRow[0].ToString();
                        break;
                    }
                }
            }
            xel = Doc.CreateElement("TimeStart");
            xel.AppendChild(Doc.CreateTextNode(wkTimeStart.Replace("/", "-")));
            xelRoot.AppendChild(xel);

            // TimeGet is taken from the client clock. The timeget column written at the end uses
            // the server's 'now' instead.
            DateTime wkTimeGet = DateTime.Now;
            xel = Doc.CreateElement("TimeGet");
            xel.AppendChild(Doc.CreateTextNode(wkTimeGet.ToString("yyyy-MM-dd HH:mm:ss")));
            xelRoot.AppendChild(xel);

            // wkcvalue is reused for both reads. GetCurrentValue zeroes it first, so a missing row
            // shows as 0 and not as the earlier value.
            uint wkcvalue = 0;
            GetCurrentValue(ref wkcvalue, "tbl_total_base", "ReOrder", wherewk);
            xel = Doc.CreateElement("ReOrder");
            xel.AppendChild(Doc.CreateTextNode(wkcvalue.ToString()));
            xelRoot.AppendChild(xel);
            GetCurrentValue(ref wkcvalue, "tbl_total_base", "Tax", wherewk);
            xel = Doc.CreateElement("Tax");
            xel.AppendChild(Doc.CreateTextNode(wkcvalue.ToString()));
            xelRoot.AppendChild(xel);

            //トータルプリント情報の作成
            string tablename = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRINT);
            // The Print section nests PrintCH, then TotalPrintInputMediaKind, then TotalPrintKind,
            // then TotalPrintPriceType. Each level is found with a select distinct inside the
            // filter built by the level above it.
            xel = Doc.CreateElement("Print");
            xnd = xelRoot.AppendChild(xel);
            sql = "select * from " + tablename;
            string cntselect = "select count(*) from " + tablename;
            DataTable dt = new DataTable();
            strSQL = "select distinct printch from " + tablename + wherewk + ";";
            m_DB.Select(strSQL, ref dt);
            uint w_PrintCH;
            int w_PrintCHCount;
            // Each distinct printch value is parsed with uint.Parse, which throws on a null key.
            for (int wkCh = 0; wkCh < dt.Rows.Count; ++wkCh)
            {
                w_PrintCH = uint.Parse(dt.Rows[wkCh][0].ToString());
                wkwhere = wherewk + " and printch=" + w_PrintCH.ToString();

                //0ではないトータル印刷のＣＨを出力する
                sqlwk = sql + wkwhere + ";";
                // The count query decides whether this channel gets an element. The distinct
                // values come from the same filtered table, so a channel listed here has at least
                // one row when the queries run together.
                cntselect = "select count(*) from " + tablename + wkwhere + ";";
                dtPrint.Reset();
                m_DB.Select(cntselect, ref dtPrint);
                w_PrintCHCount = 0;
                if (0 < dtPrint.Rows.Count)
                {
                    w_PrintCHCount = int.Parse(dtPrint.Rows[0][0].ToString());
                }
                // The level's filter is saved before the inner loop adds to it. wkwhere is then
                // rebuilt from the saved copy on every pass instead of growing.
                if (0 < w_PrintCHCount)
                {
                    xel = Doc.CreateElement("PrintCH");
                    xel1 = Doc.CreateElement("PrintCHNo");
                    xel1.AppendChild(Doc.CreateTextNode(w_PrintCH.ToString()));
                    xel.AppendChild(xel1);
                    xnd1 = xnd.AppendChild(xel);
                    String wkwhere1;
                    wkwhere1 = wkwhere;
                    DataTable dt1 = new DataTable();
                    strSQL = "select distinct inputmediakind from " + tablename + wkwhere1 + ";";
                    m_DB.Select(strSQL, ref dt1);
                    uint w_TotalPrintInputMediaKind;
                    int w_TotalPrintInputMediaKindCount;
                    for (int wkInput = 0; wkInput < dt1.Rows.Count; ++wkInput)
                    {
                        w_TotalPrintInputMediaKind = uint.Parse(dt1.Rows[wkInput][0].ToString());
                        wkwhere = wkwhere1 + " and inputmediakind=" + w_TotalPrintInputMediaKind.ToString();

                        //0ではないトータル印刷の入力メディアを出力する
                        sqlwk = sql + wkwhere + ";";
                        cntselect = "select count(*) from " + tablename + wkwhere + ";";
                        dtPrint.Reset();
                        m_DB.Select(cntselect, ref dtPrint);
                        w_TotalPrintInputMediaKindCount = 0;
                        if (0 < dtPrint.Rows.Count)
                        {
                            w_TotalPrintInputMediaKindCount = int.Parse(dtPrint.Rows[0][0].ToString());
                        }
                        if (0 < w_TotalPrintInputMediaKindCount)
                        {
                            xel = Doc.CreateElement("TotalPrintInputMediaKind");
                            xel1 = Doc.CreateElement("TotalPrintInputMediaKindNo");
                            xel1.AppendChild(Doc.CreateTextNode(w_TotalPrintInputMediaKind.ToString()));
                            xel.AppendChild(xel1);
                            xnd2 = xnd1.AppendChild(xel);
                            String wkwhere2;
                            wkwhere2 = wkwhere;
                            DataTable dt2 = new DataTable();
                            strSQL = "select distinct printsize from " + tablename + wkwhere2 + ";";
                            m_DB.Select(strSQL, ref dt2);
                            uint w_TotalPrintKind;
                            int w_TotalPrintKindCount;
                            for (int wkKind = 0; wkKind < dt2.Rows.Count; ++wkKind)
                            {
                                w_TotalPrintKind = uint.Parse(dt2.Rows[wkKind][0].ToString());
                                wkwhere = wkwhere2 + " and printsize=" + w_TotalPrintKind.ToString();

                                //0ではないトータル印刷の種別を出力する
                                sqlwk = sql + wkwhere + ";";
                                cntselect = "select count(*) from " + tablename + wkwhere + ";";
                                dtPrint.Reset();
                                m_DB.Select(cntselect, ref dtPrint);
                                w_TotalPrintKindCount = 0;
                                if (0 < dtPrint.Rows.Count)
                                {
                                    w_TotalPrintKindCount = int.Parse(dtPrint.Rows[0][0].ToString());
                                }
                                if (0 < w_TotalPrintKindCount)
                                {
                                    xel = Doc.CreateElement("TotalPrintKind");
                                    xel1 = Doc.CreateElement("TotalPrintKindNo");
                                    xel1.AppendChild(Doc.CreateTextNode(w_TotalPrintKind.ToString()));
                                    xel.AppendChild(xel1);
                                    xnd3 = xnd2.AppendChild(xel);
                                    String wkwhere3;
                                    wkwhere3 = wkwhere;
                                    // Price types 0 to 4 are probed one by one, which covers the
                                    // keys 1 to 4 that GetPrintPriceType can produce plus 0. Rows
                                    // stored under any other price type are not exported.
                                    for (uint w_TotalPrintPriceType = 0;
                                            w_TotalPrintPriceType <= 4;
                                            ++w_TotalPrintPriceType)
                                    {
                                        //料金種別
                                        wkwhere = wkwhere3 + " and printpricetype=" + w_TotalPrintPriceType.ToString();
                                        String wk;
                                        //枚数
                                        wk = " from " + tablename + wkwhere + ";";
                                        // Sold, Printed and Sales are taken from the first row
                                        // only. A second row with the same five keys would be left
                                        // out.
                                        strSQL = "select sold,printed,sales " + wk;
                                        dtPrint.Reset();
                                        m_DB.Select(strSQL, ref dtPrint);
                                        if (0 < dtPrint.Rows.Count)
                                        {
                                            xel = Doc.CreateElement("TotalPrintPriceType");
                                            xel1 = Doc.CreateElement("TotalPrintPriceTypeNo");
                                            xel1.AppendChild(Doc.CreateTextNode(w_TotalPrintPriceType.ToString()));
                                            xel.AppendChild(xel1);
                                            xel1 = Doc.CreateElement("Sold");
                                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[0].ToString()));
                                            xel.AppendChild(xel1);
                                            xel1 = Doc.CreateElement("Printed");
                                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[1].ToString()));
                                            xel.AppendChild(xel1);
                                            xel1 = Doc.CreateElement("Sales");
                                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[2].ToString()));
                                            xel.AppendChild(xel1);
                                            xnd3.AppendChild(xel);
                                        }
                                    }
                                }
                            }
                            dt2.Dispose();
                        }
                    }
                    dt1.Dispose();
                }
            }
            dt.Dispose();
            //トータル入力メディア情報の作成
            tablename = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INPUTMEDIAEXTRA);
            xel = Doc.CreateElement("InputMediaExtra");
            xnd = xelRoot.AppendChild(xel);
            // InputMediaExtra has two levels: the distinct input media kind, then extra price
            // types probed from 0 to 31. Rows with a price type above 31 are not exported.
            sql = "select * from " + tablename;
            DataTable dtMedia = new DataTable();
            strSQL = "select distinct inputmediakind from " + tablename + wherewk + ";";
            m_DB.Select(strSQL, ref dtMedia);
            for (int wkch = 0; wkch < dtMedia.Rows.Count; ++wkch)
            {
                uint w_MediaKind = uint.Parse(dtMedia.Rows[wkch][0].ToString());
                wkwhere = wherewk + " and inputmediakind=" + w_MediaKind.ToString();
                sqlwk = sql + wkwhere + ";";
                dtPrint.Reset();
                m_DB.Select(sqlwk, ref dtPrint);
                if (0 < dtPrint.Rows.Count)
                {
                    xel = Doc.CreateElement("InputMediaExtraKind");
                    xel1 = Doc.CreateElement("InputMediaExtraKindNo");
                    xel1.AppendChild(Doc.CreateTextNode(w_MediaKind.ToString()));
                    xel.AppendChild(xel1);
                    xnd1 = xnd.AppendChild(xel);
                    String wkwhere1;
                    wkwhere1 = wkwhere;
                    for (uint w_TotalCHSPriceType = 0;
                            w_TotalCHSPriceType <= 31;
                            ++w_TotalCHSPriceType)
                    {
                        //料金種別
                        wkwhere = wkwhere1 + " and inputmediaextrapricetype=" + w_TotalCHSPriceType.ToString();
                        //枚数
                        string wk;
                        wk = " from " + tablename + wkwhere + ";";
                        // The select * only checks whether a row exists. The three column values
                        // are then read with three more queries, and each one uses the first row.
                        strSQL = "select *" + wk;
                        dtPrint.Reset();
                        m_DB.Select(strSQL, ref dtPrint);
                        if (0 < dtPrint.Rows.Count)
                        {
                            xel = Doc.CreateElement("InputMediaExtraPriceType");
                            xel1 = Doc.CreateElement("InputMediaExtraPriceTypeNo");
                            xel1.AppendChild(Doc.CreateTextNode(w_TotalCHSPriceType.ToString()));
                            xel.AppendChild(xel1);
                            strSQL = "select sold" + wk;
                            dtPrint.Reset();
                            m_DB.Select(strSQL, ref dtPrint);
                            xel1 = Doc.CreateElement("Sold");
                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[0].ToString()));
                            xel.AppendChild(xel1);
                            strSQL = "select printed" + wk;
                            dtPrint.Reset();
                            m_DB.Select(strSQL, ref dtPrint);
                            xel1 = Doc.CreateElement("Printed");
                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[0].ToString()));
                            xel.AppendChild(xel1);
                            strSQL = "select sales" + wk;
                            dtPrint.Reset();
                            m_DB.Select(strSQL, ref dtPrint);
                            xel1 = Doc.CreateElement("Sales");
                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[0].ToString()));
                            xel.AppendChild(xel1);
                            xnd1.AppendChild(xel);
                        }
                    }
                }
            }
            dtMedia.Dispose();
            //トータルインデックスプリント情報の作成
            tablename = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_INDEXPRINT);
            xel = Doc.CreateElement("IndexPrint");
            xnd = xelRoot.AppendChild(xel);
            // IndexPrint has two levels: the distinct index print kind, then index price types
            // probed from 0 to 19. Rows outside 0 to 19 are left out of the file.
            sql = "select * from " + tablename;
            DataTable dtIndex = new DataTable();
            strSQL = "select distinct indexprintkind from " + tablename + wherewk + ";";
            m_DB.Select(strSQL, ref dtIndex);
            for (int wkind = 0; wkind < dtIndex.Rows.Count; ++wkind)
            {
                uint w_IndexPrintKind = uint.Parse(dtIndex.Rows[wkind][0].ToString());
                wkwhere = wherewk + " and IndexPrintKind=" + w_IndexPrintKind.ToString();
                sqlwk = sql + wkwhere + ";";
                dtPrint.Reset();
                m_DB.Select(sqlwk, ref dtPrint);
                if (0 < dtPrint.Rows.Count)
                {
                    xel = Doc.CreateElement("TotalIndexPrintKind");
                    xel1 = Doc.CreateElement("TotalIndexPrintKindNo");
                    xel1.AppendChild(Doc.CreateTextNode(w_IndexPrintKind.ToString()));
                    xel.AppendChild(xel1);
                    xnd1 = xnd.AppendChild(xel);
                    string wkwhere1;
                    wkwhere1 = wkwhere;
                    for (uint w_TotalIndexCHSPriceType = 0;
                            w_TotalIndexCHSPriceType <= 19;
                            ++w_TotalIndexCHSPriceType)
                    {
                        //料金種別
                        wkwhere = wkwhere1 + " and IndexPrintPriceType=" + w_TotalIndexCHSPriceType.ToString();
                        string wk;
                        //枚数
                        wk = " from " + tablename + wkwhere + ";";
                        strSQL = "select sold,printed,sales " + wk;
                        dtPrint.Reset();
                        m_DB.Select(strSQL, ref dtPrint);
                        if (0 < dtPrint.Rows.Count)
                        {
                            xel = Doc.CreateElement("TotalIndexPrintPriceType");
                            xel1 = Doc.CreateElement("TotalIndexPrintPriceTypeNo");
                            xel1.AppendChild(Doc.CreateTextNode(w_TotalIndexCHSPriceType.ToString()));
                            xel.AppendChild(xel1);
                            xel1 = Doc.CreateElement("Sold");
                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[0].ToString()));
                            xel.AppendChild(xel1);
                            xel1 = Doc.CreateElement("Printed");
                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[1].ToString()));
                            xel.AppendChild(xel1);
                            xel1 = Doc.CreateElement("Sales");
                            xel1.AppendChild(Doc.CreateTextNode(dtPrint.Rows[0].ItemArray[2].ToString()));
                            xel.AppendChild(xel1);
                            xnd1.AppendChild(xel);
                        }
                    }
                }
            }
            dtIndex.Dispose();
            //トータルスペシャルプリント情報の作成
            xel = Doc.CreateElement("Special");
            // Each of the three special counters defaults to "0" when its table has no row for
            // this type. That way the elements always carry a number, even before any count-up.
            xnd = xelRoot.AppendChild(xel);
            wherewk = " where type=" + ((int)nType).ToString();
            string wkprinted;

            //ラベルインデックス
            wkprinted = "0";
            tablename = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_LABELINDEXPRINT);
            sql = "select printed from " + tablename;
            sqlwk = sql + wherewk + ";";
            dtPrint.Reset();
            m_DB.Select(sqlwk, ref dtPrint);
            if (0 < dtPrint.Rows.Count)
            {
                wkprinted = dtPrint.Rows[0].ItemArray[0].ToString();
            }
            //プライシングシート
            String wkprinted2;
            wkprinted2 = "0";
            tablename = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_PRICINGSHEETPRINT);
            sql = "select printed from " + tablename;
            sqlwk = sql + wherewk + ";";
            dtPrint.Reset();
            m_DB.Select(sqlwk, ref dtPrint);
            if (0 < dtPrint.Rows.Count)
            {
                wkprinted2 = dtPrint.Rows[0].ItemArray[0].ToString();
            }
            //テストプリント
            String wkprinted3;
            wkprinted3 = "0";
            tablename = getTableName(eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_TESTPRINT);
            sql = "select printed from " + tablename;
            sqlwk = sql + wherewk + ";";
            dtPrint.Reset();
            m_DB.Select(sqlwk, ref dtPrint);
            if (0 < dtPrint.Rows.Count)
            {
                wkprinted3 = dtPrint.Rows[0].ItemArray[0].ToString();
            }

            //ラベルインデックス
            xel = Doc.CreateElement("LabelIndexPrint");
            xel.AppendChild(Doc.CreateTextNode(wkprinted));
            xnd.AppendChild(xel);
            //プライシングシート
            xel = Doc.CreateElement("PricingSheetPrint");
            xel.AppendChild(Doc.CreateTextNode(wkprinted2));
            xnd.AppendChild(xel);
            //テストプリント
            xel = Doc.CreateElement("TestPrint");
            xel.AppendChild(Doc.CreateTextNode(wkprinted3));
            xnd.AppendChild(xel);
            //ファイル作成
            Doc.AppendChild(xelRoot);
            // The file is opened with append set to false, so an existing file at TotalXMLPath is
            // overwritten. It is written as UTF-8.
            StreamWriter wsw = new System.IO.StreamWriter(
                TotalXMLPath,
                false,
                System.Text.Encoding.GetEncoding("utf-8"));
            Doc.Save(wsw);
            wsw.Close();
            //最終取得時間を更新する
            string wk1 = "update tbl_total_base set timeget=" + getTimeStamp(wkTimeGet) + " where type=" + ((int)nType).ToString() + ";";
            // timeget is updated only after the file has been saved. An exception while saving
            // skips this update and leaves the connection open.
            m_DB.ExecuteNonQuery(wk1);

            dtPrint.Dispose();
            m_DB.Close();
            return true;
        }

        //
        // 再計数
        //
        public bool Reset(manageTotalData.eTalmevexDbTotalType nType)
        {
            // Clears one counter type. It deletes that type's rows from all six detail tables,
            // zeroes reorder and tax, and sets timereset to 'now' in its base row, keeping the row
            // itself so the count-up updates still find it. The daily type also empties
            // tbl_order_counter. On the first failing step it closes the connection and returns
            // false.
            DataTable dt = new DataTable();
            m_DB.Open();

            // The loop covers table kinds 0 to 5 through the enum cast, so a new detail table is
            // cleared only when it is added to eTalmevexDbTotalType2 before TALMEVEX_DB_TOTAL_NUM.
            for (int i = 0; i < (int)eTalmevexDbTotalType2.TALMEVEX_DB_TOTAL_NUM; i++)
            {
                string sql = "delete from " + getTableName((eTalmevexDbTotalType2)i)
                    + " where type="
                    + ((int)nType).ToString() + ";";
                if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.Select(sql, ref dt))
                {
                    m_DB.Close();
                    dt.Dispose();
                    return false;
                }
            }
            // The zeroing and the new reset time are two separate statements. If the second fails,
            // the counters are already zero while timereset keeps its old value.
            string sql2 = "update tbl_total_base set reorder=0, tax=0 where type=" + ((int)nType).ToString() + ";";
            if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.ExecuteNonQueryEx(sql2))
            {
                m_DB.Close();
                dt.Dispose();
                return false;
            }
            sql2 = "update tbl_total_base set timereset=" + getTimeStamp(DateTime.Now) + " where type="
                + ((int)nType).ToString() + ";";
            if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.ExecuteNonQueryEx(sql2))
            {
                m_DB.Close();
                dt.Dispose();
                return false;
            }
            //当日分集計クリア時にOrder_Counterテーブルを削除
            if (nType == eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_DAILY)
            {
                // This delete has no where clause, so every row of tbl_order_counter is removed,
                // not only rows tied to this counter type.
                sql2 = "delete from tbl_order_counter" + ";";
                if (manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK != m_DB.ExecuteNonQueryEx(sql2))
                {
                    m_DB.Close();
                    dt.Dispose();
                    return false;
                }
            }

            // dt is used only as the required output argument of Select during the deletes, and it
            // is disposed on every return path.
            m_DB.Close();
            dt.Dispose();
            return true;
        }
    }
}
