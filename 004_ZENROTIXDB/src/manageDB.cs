/*
 * Wraps one Npgsql connection to a PostgreSQL database and the SQL run on it. Connect builds the
 * connection string and creates the connection object, Open opens it with retries, and Close
 * closes it once. Connect must come before Open, and Open before any query, because conn stays
 * null until Connect succeeds. Select, ExecuteNonQuery and ExecuteNonQueryEx run SQL text on that
 * shared connection under one lock. They retry IO and out-of-memory failures up to a limit and
 * turn server errors into an eTalmevexDbRes code plus an error attention on screen. Any other
 * exception shows a system error and is rethrown as talmevexOrderStateMachineException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using System.Windows.Forms;
namespace ZENROTIX.DB
{
    /// <summary>
    /// DB管理クラス
    /// </summary>
    public class manageDB
    {
        #region フィールド
        /// <summary>DBコネクション</summary>
        private Npgsql.NpgsqlConnection conn;

        /// <summary>
        /// Guards only addYen's shared m_toStr buffer. It is kept apart from the query lock, so
        /// escaping text never waits behind a running query.
        /// </summary>
        private readonly object m_lockObject = new object();

        /// <summary>
        /// Select, ExecuteNonQuery and ExecuteNonQueryEx share this lock: the connection runs one
        /// command at a time.
        /// </summary>
        private readonly object executeNonQueryLock = new object();

        /// <summary>
        /// Reusable buffer with an initial capacity of 1048576 characters. addYen clears and
        /// refills it on every call, so it must only be touched while m_lockObject is held.
        /// </summary>
        StringBuilder m_toStr = new StringBuilder(1048576);
        #endregion

        #region メソッド
        /// <summary>
        /// SELECT
        /// </summary>
        /// <param name="sql">SQL文</param>
        /// <param name="dt">取得データテーブル</param>
        /// <returns>処理結果</returns>
        public eTalmevexDbRes Select(string sql, ref System.Data.DataTable dt)
        {
            // Stays OK unless ProcNpgsqlException supplies a code. IO and out-of-memory failures
            // either retry or throw, so they never change it.
            eTalmevexDbRes res = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
            int loopCount;
            lock (executeNonQueryLock) // DBアクセスが重なると例外が発生することがあるためロックをかける
            {
                // The loop goes round again only after an IOException or OutOfMemoryException. The
                // helper raises loopCount and throws once it passes 10: it goes 0→1 on the first
                // failure and 10→11 on the eleventh, which throws. That allows at most 11
                // attempts.
                loopCount = 0;
                while (true)
                {
                    try
                    {
                        using (Npgsql.NpgsqlDataAdapter adapter = new Npgsql.NpgsqlDataAdapter(sql, conn))
                        {
                            // Fill adds rows to the table the caller passed in. The table is never
                            // replaced here, so the caller must pass a non-null DataTable.
                            adapter.Fill(dt);
                        }
                        break;
                    }
                    catch (Npgsql.NpgsqlException er)
                    {
                        // Server and provider errors are not retried. The code comes from
                        // ProcNpgsqlException, which may also have shown an error attention.
                        res = ProcNpgsqlException(er, sql);
                        break;
                    }
                    catch (System.IO.IOException er) { loopCount = ProcIOException(loopCount, er, sql); }
                    catch (OutOfMemoryException er) { loopCount = procOutOfMemoryException(loopCount, er, sql); }
                    catch (Exception er)
                    {
                        // procException shows the system error and blocks on its semaphore, with
                        // executeNonQueryLock still held. Every other query on this object waits
                        // until that semaphore is released.
                        procException("manageDB.Select()", er, sql);
                        throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
                    }
                }
                // Returning inside the lock block releases the lock as the method exits.
                return res;
            }
        }

        /// <summary>
        /// Runs a statement and returns its result. A row count of 0 or less is only logged; it
        /// does not change the returned value. A server error returns what ProcNpgsqlException
        /// gives (TABLE_EXISTS_ERR for 42P07, else EXCEPTION_ERR).
        /// </summary>
        public eTalmevexDbRes ExecuteNonQuery(string command)
        {
            // Success leaves OK even when no rows were affected. Only a server error replaces it.
            eTalmevexDbRes res = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
            int loopCount;
            lock (executeNonQueryLock) // DBアクセスが重なると例外が発生することがあるためロックをかける
            {
                loopCount = 0;
                while (true)
                {
                    try
                    {
                        // を実行して、影響を受けた行の数を取得する
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(command, conn))
                        {
                            // For an UPDATE or DELETE that matches nothing, the count is 0. The
                            // branch below logs that at error kind, but the returned code stays
                            // OK.
                            int res2 = cmd.ExecuteNonQuery();
                            if (res2 <= 0)
                            {
                                CCommonLog.dbLog.LogToMemory(
                                    (int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR,
                                    "manageDB.ExecuteNonQuery() : table update number was 0 : " + res2.ToString() + " : " + command);
                            }
                        }
                        break;
                    }
                    catch (Npgsql.NpgsqlException er)
                    {
                        // PostgreSQLのエラーメッセージ
                        //snippet error code response
                        //42804  "datatype mismatch"
                        //42P07  "relation already exists"
                        //42703  "column does not exist"
                        res = ProcNpgsqlException(er, command);
                        // Server errors end the loop at once with the mapped code and are never
                        // retried.
                        break;
                    }
                    catch (System.IO.IOException er) { loopCount = ProcIOException(loopCount, er, command); continue; }
                    catch (OutOfMemoryException er) { loopCount = procOutOfMemoryException(loopCount, er, command); continue; }
                    catch (System.FormatException er)
                    {
                        // Handled exactly like the general catch below: log, block on the
                        // system-error semaphore, then throw.
                        procException("manageDB.ExecuteNonQuery()", er, command);

                        throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
                    }
                    catch (Exception er)
                    {
                        procException("manageDB.ExecuteNonQuery()", er, command);
                        throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Differs from ExecuteNonQuery only in starting at ERR and setting OK after the command
        /// completes. Every exit either sets OK, takes the ProcNpgsqlException code or throws, so
        /// the returned value matches ExecuteNonQuery's for the same outcome. Its log lines carry
        /// ExecuteNonQuery's name.
        /// </summary>
        public eTalmevexDbRes ExecuteNonQueryEx(string command)
        {
            eTalmevexDbRes res = eTalmevexDbRes.TALMEVEX_DB_RES_ERR;
            int loopCount;
            lock (executeNonQueryLock) // DBアクセスが重なると例外が発生することがあるためロックをかける
            {
                loopCount = 0;
                while (true)
                {
                    try
                    {
                        // を実行して、影響を受けた行の数を取得する
                        using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(command, conn))
                        {
                            // クエリーを実行して、影響を受けた行の数を取得する
                            int res2 = cmd.ExecuteNonQuery();
                            if (res2 <= 0)
                            {
                                CCommonLog.dbLog.LogToMemory(
                                    (int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR,
                                    "manageDB.ExecuteNonQuery() : table update number was 0 : " + res2.ToString() + " : " + command);
                            }
                            // Reached only after cmd.ExecuteNonQuery returned without throwing,
                            // whatever the row count was.
                            res = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
                        }
                        break;
                    }
                    catch (Npgsql.NpgsqlException er)
                    {
                        // PostgreSQLのエラーメッセージ
                        //snippet error code response
                        //42804  "datatype mismatch"
                        //42P07  "relation already exists"
                        //42703  "column does not exist"
                        res = ProcNpgsqlException(er, command);
                        // The mapped code overwrites the initial ERR, so a duplicate table still
                        // gives TABLE_EXISTS_ERR here.
                        break;
                    }
                    catch (System.IO.IOException er) { loopCount = ProcIOException(loopCount, er, command); continue; }
                    catch (OutOfMemoryException er) { loopCount = procOutOfMemoryException(loopCount, er, command); continue; }
                    catch (System.FormatException er)
                    {
                        procException("manageDB.ExecuteNonQuery()", er, command);

                        throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
                    }
                    catch (Exception er)
                    {
                        procException("manageDB.ExecuteNonQuery()", er, command);
                        throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Records a failed statement and halts the calling thread until the system error is
        /// acknowledged elsewhere. The full command text goes to a new temp file whose path is
        /// logged, and the message, type, command and stack trace are logged too.
        /// </summary>
        private void procException(string FunctionName, Exception er, string command)
        {
            // GetTempFileName creates a new empty file on each call. The file is not deleted here.
            string fName = System.IO.Path.GetTempFileName();
            System.IO.StreamWriter sWrite = new System.IO.StreamWriter(fName);
            sWrite.Write(command);
            sWrite.Close();
            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, "procException() : クエリー = " + fName);
            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR, String.Format("{0} : {1} : {2} : {3}", FunctionName, er.Message, er.GetType().ToString(), command));
            CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
            // The SYSTEM_ERR slot gets a fresh named semaphore with count 0 and maximum 10 before
            // the attention is shown. The WaitOne below therefore waits on this new instance until
            // something releases it.
            commonGlobal.ErrAttn15010Semaphore[(int)CommDefine.ForceInDispType.SYSTEM_ERR] = new System.Threading.Semaphore(0, 10, "ErrAttn15010Semaphore_" + ((int)CommDefine.ForceInDispType.SYSTEM_ERR));
            CtrlCommon.DispErrorAttention(15010, ((uint)CommDefine.ForceInDispType.SYSTEM_ERR));
            // Blocks with no timeout. Callers hold executeNonQueryLock at this point, so all
            // database access through this object stops too.
            commonGlobal.ErrAttn15010Semaphore[(int)CommDefine.ForceInDispType.SYSTEM_ERR].WaitOne();
        }

        /// <summary>
        /// Logs every out-of-memory failure and sleeps 500 ms. It returns the incremented count so
        /// the caller's loop can retry. On the eleventh consecutive failure (count 10 → 11) it
        /// shows the system error, blocks on the semaphore and throws.
        /// </summary>
        private int procOutOfMemoryException(int loopCount, OutOfMemoryException er, string command)
        {
            loopCount++;
            System.Threading.Thread.Sleep(500);
            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR, String.Format("manageDB(OutOfMemoryException) : {0} : {1} : {2}", er.Message, er.GetType().ToString(), command));
            if (10 < loopCount)
            {
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                commonGlobal.ErrAttn15010Semaphore[(int)CommDefine.ForceInDispType.SYSTEM_ERR] = new System.Threading.Semaphore(0, 10, "ErrAttn15010Semaphore_" + ((int)CommDefine.ForceInDispType.SYSTEM_ERR));
                CtrlCommon.DispErrorAttention(15010, ((uint)CommDefine.ForceInDispType.SYSTEM_ERR));
                commonGlobal.ErrAttn15010Semaphore[(int)CommDefine.ForceInDispType.SYSTEM_ERR].WaitOne();
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
            }
            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR, "GC.Collect()");
            // A collection, a wait for finalizers, and a second collection, so objects freed by
            // finalizers are reclaimed before the retry.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            return loopCount;
        }

        /// <summary>
        /// Same counting as the out-of-memory handler, but it logs nothing until the limit is
        /// reached. Ten silent retries cost about 5 seconds of sleep, and the eleventh failure
        /// sleeps, logs, blocks and throws.
        /// </summary>
        private int ProcIOException(int loopCount, System.IO.IOException er, string command)
        {
            loopCount++;
            System.Threading.Thread.Sleep(500);
            // The limit test comes after the sleep, so the throwing call also waits 500 ms first.
            if (10 < loopCount)
            {
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR, String.Format("manageDB(IOException) : {0} : {1} : {2}", er.Message, er.GetType().ToString(), command));
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                commonGlobal.ErrAttn15010Semaphore[(int)CommDefine.ForceInDispType.SYSTEM_ERR] = new System.Threading.Semaphore(0, 10, "ErrAttn15010Semaphore_" + ((int)CommDefine.ForceInDispType.SYSTEM_ERR));
                CtrlCommon.DispErrorAttention(15010, ((uint)CommDefine.ForceInDispType.SYSTEM_ERR));
                commonGlobal.ErrAttn15010Semaphore[(int)CommDefine.ForceInDispType.SYSTEM_ERR].WaitOne();
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException();
            }
            return loopCount;
        }

        /// <summary>
        /// Escapes text for use inside a single-quoted SQL literal. Quotes are doubled, so "O'Neil"
        /// becomes "O''Neil"; a backslash stays as it is, which is right with the server's
        /// standard_conforming_strings = on (the default since PostgreSQL 9.1). An empty input
        /// returns an empty string.
        /// </summary>
        public string addYen(string fromStr)
        {
            int loopCount;
            string result;
            // The buffer is shared, so two threads escaping at once would otherwise mix their
            // text.
            lock (m_lockObject)
            {
                loopCount = 0;
                while (true)
                {
                    try
                    {
                        // Clearing first drops the previous call's text from the reused buffer.
                        m_toStr.Remove(0, m_toStr.Length);
                        // Appending a null string adds nothing, so null input also returns an
                        // empty string.
                        m_toStr.Append(fromStr);
                        // Only single quotes are changed; every other character is copied as it
                        // is.
                        m_toStr.Replace("'", "''");
                        result = m_toStr.ToString();
                        break;
                    }
                    catch (Exception er)
                    {
                        // Any exception retries the whole escape after a full garbage collection.
                        // The eleventh failure rethrows the original exception.
                        loopCount++;
                        if (loopCount > 10)
                        {
                            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, "addYen()  : " + er.Message + " : " + er.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                            throw;
                        }
                        else
                        {
                            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, "addYen()  : " + er.Message + " : " + loopCount.ToString() + ":" + er.GetType().ToString());
                            CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            GC.Collect();
                        }
                    }
                }
            }
            return result;
        }

        private eTalmevexDbRes ProcNpgsqlException(Npgsql.NpgsqlException er, string command)
        {
            // Stays EXCEPTION_ERR for every code except 42P07, so callers can tell only "table
            // already exists" apart from other failures.
            eTalmevexDbRes res = eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
            // サーバーのエラーは PostgresException で届き、SQLSTATE を持つ
            string code = (er as Npgsql.PostgresException)?.SqlState;
            CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR, String.Format("manageDB(NpgsqlException) : {0} : {1} : {2}", er.Message, code, command));
            CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);

            // コードに対応したエラーメッセージが表示されて、
            // エラーメッセージの内容により処理を起こすことができます。

            if (code == "42P07")
                res = eTalmevexDbRes.TALMEVEX_DB_RES_TABLE_EXISTS_ERR;
            else if (code == "57014")		//クエリーキャンセルした場合
            {
                // VACUUM関連以外はエラー表示
                string tmp_cmd = command.ToUpper();
                // The test is case-insensitive because the command is upper-cased. It matches
                // "VACUUM" anywhere in the text, including inside a table name or literal.
                if (!tmp_cmd.Contains("VACUUM"))
                    CtrlCommon.DispErrorAttention(15008, 1000u);
            }
            else if (code == "XX000")		//internal_errorの場合
                CtrlCommon.DispErrorAttention(15008, 0);
            else if (code == "XX001")		//data_corruptedの場合
                CtrlCommon.DispErrorAttention(15009, 1);
            else if (code == "XX002")		//index_corruptedの場合
                CtrlCommon.DispErrorAttention(15009, 2);
            else
            {
                // VACUUM関連以外はエラー表示
                string tmp_cmd = command.ToUpper();
                // Same rule as the 57014 branch: unknown codes, and a null code, show attention
                // 15008 unless the command mentions VACUUM.
                if (!tmp_cmd.Contains("VACUUM"))
                    CtrlCommon.DispErrorAttention(15008, 1000u);
            }

            return res;
        }

        /// <summary>
        /// Returns OK when at least one row in information_schema.tables has this exact name, in
        /// any schema the login can see. An empty result or a non-OK Select gives ERR. An
        /// exception, including the talmevexOrderStateMachineException that Select throws, gives
        /// EXCEPTION_ERR after the log is written out.
        /// </summary>
        public eTalmevexDbRes IsTableExists(string tblName)
        {
            eTalmevexDbRes res = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
            try
            {
                DataTable dt = new DataTable();
                // The comparison is case-sensitive against the stored name. PostgreSQL stores
                // unquoted identifiers in lower case, so "MyTable" will not match a table created
                // unquoted as MyTable. Quotes in the name are doubled by addYen so they stay
                // inside the literal.
                string cmd = String.Format("select * from information_schema.tables where table_name='{0}';", addYen(tblName));
                {
                    if (Select(cmd, ref dt) == eTalmevexDbRes.TALMEVEX_DB_RES_OK)
                    {
                        if (dt.Rows.Count == 0)
                        {
                            res = eTalmevexDbRes.TALMEVEX_DB_RES_ERR;
                        }
                    }
                    else
                    {
                        res = eTalmevexDbRes.TALMEVEX_DB_RES_ERR;
                    }
                }
            }
            catch (Exception er)
            {
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("manageDB.IsTableExists({0}) : {1} : {2}", tblName, er.Message, er.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                // FileOut is called only on this path, so the log reaches its file even though the
                // error is not thrown further.
                CCommonLog.dbLog.FileOut();
                res = eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
            }
            return res;
        }

        /// <summary>
        /// Both out lists are created before anything can fail, so callers always get non-null
        /// lists. They may be empty on error.
        /// </summary>
        public eTalmevexDbRes GetTableList(out List<string> tableList, out List<string> indexList)
        {
            eTalmevexDbRes res = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
            tableList = new List<string>();
            indexList = new List<string>();
            try
            {
                // relkind 'r' selects ordinary tables and 'i' selects indexes. pg_class covers
                // every schema, system catalogs included.
                string cmd = String.Format("select relname from pg_class where relkind='r';");
                string cmd2 = String.Format("select relname from pg_class where relkind='i';");
                DataTable dt = new DataTable();
                DataTable dt2 = new DataTable();

                // DBからテーブル一覧とインデックス一覧を取得する
                {
                    // A non-OK first query does not stop the second. Non-OK results leave res at
                    // OK with that list empty; only an exception changes res.
                    if (Select(cmd, ref dt) == eTalmevexDbRes.TALMEVEX_DB_RES_OK)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Names are lower-cased, so comparisons against these lists should
                                // use lower-case names.
                                tableList.Add(dr[0].ToString().ToLower());
                            }
                        }
                    }
                    if (Select(cmd2, ref dt2) == eTalmevexDbRes.TALMEVEX_DB_RES_OK)
                    {
                        if (dt2.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt2.Rows)
                            {
                                indexList.Add(dr[0].ToString().ToLower());
                            }
                        }
                    }
                }
                // Skipped when an exception jumps to the catch.
                dt.Dispose();
                dt2.Dispose();
            }
            catch (Exception er)
            {
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("GetTableList() Exception : {0} : {1}", er.Message, er.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                res = eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
            }
            return res;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// データベースのコネクション取得プロパティ
        /// </summary>
        public Npgsql.NpgsqlConnection Conn
        {
            // Returns null before Connect. Commands run directly on this connection do not take
            // executeNonQueryLock.
            get
            {
                return conn;
            }
        }

        #endregion

        #region 列挙体

        /// <summary>
        /// クエリ処理結果
        /// </summary>
        public enum eTalmevexDbRes : int
        {
            /// <summary>正常終了</summary>
            TALMEVEX_DB_RES_OK,
            /// <summary>クエリ処理エラー</summary>
            TALMEVEX_DB_RES_ERR,
            /// <summary>クエリ処理発生時の例外エラー</summary>
            TALMEVEX_DB_RES_EXCEPTION_ERR,
            /// <summary>テーブルが既に存在する場合のエラー</summary>
            TALMEVEX_DB_RES_TABLE_EXISTS_ERR,
            /// <summary>
            /// The enum has no explicit values, so reordering the members changes their integer
            /// values. TALMEVEX_DB_RES_COUNT stays equal to the number of members before it, currently
            /// 5.
            /// </summary>
            TALMEVEX_DB_RES_TABLE_UPDATE_NUMBER_WA_ZERO_ERR,
            TALMEVEX_DB_RES_COUNT,

            // 呼び出し側が使う別名（成功と、テーブルが既にある場合）
            TALMEVEX_DB_RES_SUCCESS = TALMEVEX_DB_RES_OK,
            /// <summary>
            /// Aliases share OK's value and compare equal to it. They are declared after
            /// TALMEVEX_DB_RES_COUNT, so they do not shift the numbered members.
            /// </summary>
            NKCDB_SUCCESS = TALMEVEX_DB_RES_OK,
            Ok = TALMEVEX_DB_RES_OK,
            RES_OK = TALMEVEX_DB_RES_OK,
            RES_DB_NO_ERROR = TALMEVEX_DB_RES_OK,
            DBR_OK = TALMEVEX_DB_RES_OK,
            /// <summary>
            /// Equal to TALMEVEX_DB_RES_TABLE_EXISTS_ERR, the code ProcNpgsqlException returns for
            /// SQLSTATE 42P07.
            /// </summary>
            RES_NG_EXIST_TABLE = TALMEVEX_DB_RES_TABLE_EXISTS_ERR,
        }

        /// <summary>クエリ処理結果の成功値（別名）</summary>
        public static class RESULT
        {
            /// <summary>
            /// As a const of the enum type it can be used as a case label in a switch on
            /// eTalmevexDbRes.
            /// </summary>
            public const eTalmevexDbRes SUCCESS = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }

        /// <summary>クエリ処理結果の成功値（別名）</summary>
        public static class ProcResult
        {
            public const eTalmevexDbRes Success = eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// DBに接続する
        /// </summary>
        /// <param name="server">サーバ名</param>
        /// <param name="port">ポート番号</param>
        /// <param name="database">データベース名</param>
        /// <param name="encoding">文字コード方式指定</param>
        /// <param name="userid">ユーザID</param>
        /// <param name="password">パスワード</param>
        /// <returns>処理結果</returns>
        public eTalmevexDbRes Connect(string server, string port, string database, string encoding,
                                   string userid, string password)
        {
            // The default command timeout is 80 seconds.
            return Connect(server, port, database, encoding, userid, password, 80);
        }

        /// <summary>
        /// DBに接続する
        /// </summary>
        /// <param name="server">サーバ名</param>
        /// <param name="port">ポート番号</param>
        /// <param name="database">データベース名</param>
        /// <param name="encoding">文字コード方式指定</param>
        /// <param name="userid">ユーザID</param>
        /// <param name="password">パスワード</param>
        /// <param name="commandTimeout">コマンドタイムアウト時間(s)</param>
        /// <returns>処理結果</returns>
        public eTalmevexDbRes Connect(string server, string port, string database, string encoding,
                                   string userid, string password, int commandTimeout)
        {
            // Values are joined as key=value pairs ended by ';', in the order shown.
            StringBuilder sb = new StringBuilder();
            sb.Append("Server=" + server + ";");
            sb.Append("Port=" + port + ";");
            // The environment variable ZENROTIX_DATABASE, when set, names the database instead of the caller (e.g. a scratch database).
            sb.Append("Database=" + (Environment.GetEnvironmentVariable("ZENROTIX_DATABASE") ?? database) + ";");
            // "UNICODE" is PostgreSQL's name for UTF8 (Npgsql 2 read it so; later Npgsql takes it as UTF-16).
            sb.Append("Encoding=" + (String.Equals(encoding, "UNICODE", StringComparison.OrdinalIgnoreCase) ? "UTF8" : encoding) + ";");
            sb.Append("User Id=" + userid + ";");
            sb.Append("Password=" + password + ";");
            // The caller's commandTimeout is written as given, in seconds.
            sb.Append("CommandTimeout=" + commandTimeout + ";");

            try
            {
                // The password is masked by replacing its exact "Password=…;" text. The rest of
                // the string, user id included, is logged as it is.
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_ERROR, "manageDB.Connect() : param = " + sb.ToString().Replace("Password=" + password + ";", "Password=****;"));
                // Creating the connection object does not open it. Only errors raised while
                // building it are caught here, and Open does the network work.
                conn = new Npgsql.NpgsqlConnection(sb.ToString());
            }
            catch (Exception er)
            {
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("manageDB.Connect() Exception : {0} : {1}", er.GetType(), er.Message));
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                return eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
            }
            // OK here means the connection object exists, not that the server was reached.
            return eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }

        /// <summary>
        /// DBをオープン
        /// </summary>
        /// <returns>処理結果</returns>
        public eTalmevexDbRes Open()
        {
            // Up to 11 attempts, with every failure logged. After each of the first ten failures
            // it waits 1 second and tries again. The eleventh failure returns EXCEPTION_ERR, about
            // 10 seconds after the first attempt.
            int loopCount = 0;
            while (true)
            {
                try
                {
                    // Called before Connect, conn is null, so this throws; the general catch
                    // retries it and it ends in EXCEPTION_ERR. Open does not take
                    // executeNonQueryLock.
                    conn.Open();
                    break;
                }
                catch (Npgsql.NpgsqlException er)
                {
                    CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("manageDB.Open()_1 Exception : {0} : {1}", er.Message, er.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                    loopCount++;
                    // The eleventh failure makes loopCount 11 and returns. Failures one to ten
                    // sleep and retry.
                    if (!(loopCount <= 10))
                    {
                        return eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
                    }
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
                catch (Exception er)
                {
                    // Non-Npgsql failures follow the same count and wait as the branch above and
                    // share the same loopCount.
                    CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("manageDB.Open()_2 Exception : {0} : {1}", er.Message, er.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                    loopCount++;
                    if (!(loopCount <= 10))
                    {
                        return eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
                    }
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
            }
            return eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }

        /// <summary>
        /// DBをクローズ（リトライ処理無し）
        /// </summary>
        /// <returns>処理結果</returns>
        public eTalmevexDbRes Close()
        {
            // A single attempt with no retry and no lock. Any exception is logged and reported as
            // EXCEPTION_ERR.
            try
            {
                conn.Close();
            }
            catch (Npgsql.NpgsqlException er)
            {
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("manageDB.Close()_1 Exception : {0} : {1}", er.Message, er.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                return eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
            }
            catch (Exception er)
            {
                CCommonLog.dbLog.LogToMemory((int)CTalmevexLogCommon2.eLogKind.ELOG_KIND_MEMORY, String.Format("manageDB.Close()_2 Exception : {0} : {1}", er.Message, er.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.dbLog, er.StackTrace);
                return eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
            }
            return eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }

        #endregion
    }
}
