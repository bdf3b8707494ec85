/*
 * Wraps a single Npgsql connection for a PostgreSQL database. Calls must come in order: Connect
 * builds the connection object, Open opens it, Select and ExecuteNonQuery run SQL on it, and Close
 * closes it. Results come back as eTalmevexDbRes codes: ExecuteNonQuery turns Npgsql errors into
 * codes, Select swallows them, and other exceptions are rethrown to the caller.
 */
using System;
using System.Data;
using System.Text;
using Npgsql;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess
{
    public class manageDB
    {
        /// <summary>
        /// 実行結果のEnum
        /// </summary>
        public enum eTalmevexDbRes {
        TALMEVEX_DB_RES_OK,                                  //正常時
        TALMEVEX_DB_RES_ERR,                                 //エラー発生時（引数エラー等）
        TALMEVEX_DB_RES_EXCEPTION_ERR,                       //例外発生時（SQLの不備等）
        TALMEVEX_DB_RES_TABLE_EXISTS_ERR,                    //テーブル作成中の同時アクセス時
        /// <summary>
        /// Equals the number of values before it, which is 4.
        /// </summary>
        TALMEVEX_DB_RES_COUNT            
       };
       
       //DB Conection
       NpgsqlConnection conn;

       /// <summary>
       /// コンストラクタ
       /// </summary>
       public manageDB() {
           
       }

        /// <summary>
        ///   接続
        /// </summary>
        /// <param name="server">接続するPgSQLが有るサーバー名（IPアドレス）</param>
        /// <param name="port">ポート番号</param>
        /// <param name="userid">接続するユーザー名</param>
        /// <param name="password">パスワード</param>
        /// <param name="database">データベース名</param>
        /// <param name="encoding">エンコード</param>
        /// <returns>成功：TALMEVEX_DB_RES_OK</returns>
        public eTalmevexDbRes Connect(string server, string port, string database, string encoding, string userid, string password)
        {
            // The values are joined as given, with no quoting or escaping, into key=value; pairs.
            StringBuilder s = new StringBuilder();

            s.Append("Server=" + server + ";");
            s.Append("Port=" + port + ";");
            s.Append("Database=" + database + ";");
            // "UNICODE" is PostgreSQL's name for UTF8 (Npgsql 2 read it so; later Npgsql takes it as UTF-16).
            s.Append("Encoding=" + (string.Equals(encoding, "UNICODE", StringComparison.OrdinalIgnoreCase) ? "UTF8" : encoding) + ";");
            s.Append("User Id=" + userid + ";");
            s.Append("Password=" + password + ";");
            // Npgsql reads CommandTimeout in seconds, so commands may run for up to 80 seconds.
            s.Append("CommandTimeout=80;");

            //指定したログインに基づいてコネクションオブジェクトを生成
            try
            {
                // Only builds the connection object; nothing reaches the server until Open is
                // called.
                conn = new NpgsqlConnection(s.ToString());
            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch(Exception ex)
            {
                throw ex;
            }

            return eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }

        /// <summary>
        ///   接続を開く
        /// </summary>
        /// <returns>成功：TALMEVEX_DB_RES_OK</returns>
        public eTalmevexDbRes Open()
        {
            //接続
            try
            {
                // Npgsql needs the connection to be open before Select or ExecuteNonQuery can run.
                conn.Open();
            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
            catch (Exception ex) {
                throw ex;
            }

            return eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }

        /// <summary>
        ///   接続を閉じる
        /// </summary>
        /// <returns>成功：TALMEVEX_DB_RES_OK</returns>
        public eTalmevexDbRes Close()
        {
            //切断
            try
            {
                conn.Close();
            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return eTalmevexDbRes.TALMEVEX_DB_RES_OK;
        }
        /// <summary>
        /// SELECT文を実行し、指定したDataTableにNpgsqlDataReaderから読み込んだ値を挿入します。
        /// </summary>
        /// <param name="sql">SELECT文</param>
        /// <param name="dt">指定したDataTable</param>
        /// <returns>成功：TALMEVEX_DB_RES_OK</returns>
        public eTalmevexDbRes Select(String sql, ref DataTable dt) {
            eTalmevexDbRes ret = eTalmevexDbRes.TALMEVEX_DB_RES_OK;

            try
            {
                //Execuete Select Statement
                using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                {
                    NpgsqlDataReader reader = command.ExecuteReader();
                    // Load adds the rows to whatever the table already holds. A null dt throws
                    // here and is rethrown by the general catch.
                    dt.Load(reader);
                }
            }
            catch (NpgsqlException)
            {
                //テーブル新規作成時の同時アクセス要求があった場合に
                //処理中止しないため、ここではExceptionのスローはしないこと
            }
            catch (Exception ex) {
                throw ex;
            }

            // Always returns OK, even when a database error was swallowed, so callers cannot tell
            // an empty result from a failed query.
            return ret;
        }

        /// <summary>
        /// 指定したコネクションが有効であるときに、そのコネクションに対してデータ定義文あるいは、
        /// データ操作文を実行します。
        /// </summary>
        /// <param name="command">文 </param>
        /// <returns>成功：TALMEVEX_DB_RES_OK</returns>
        public eTalmevexDbRes ExecuteNonQuery(String command)
        {
            eTalmevexDbRes ret = eTalmevexDbRes.TALMEVEX_DB_RES_OK;

            //INSERT,UPDATE,DELETE,CREATE文
            try
            {
                using (NpgsqlCommand npgcommand = new NpgsqlCommand(command, conn))
                {
                    npgcommand.ExecuteNonQuery();
                }
            }
            catch (NpgsqlException ex)
            {

                // SQLSTATE 42P07 is PostgreSQL's duplicate_table error, raised when CREATE TABLE
                // names a table that already exists.
                if ((ex as PostgresException)?.SqlState == "42P07")
                {
                    ret = eTalmevexDbRes.TALMEVEX_DB_RES_TABLE_EXISTS_ERR;
                }
                else
                {
                    // Every other server or protocol error becomes a return code instead of an
                    // exception.
                    ret = eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR;
                }
            }
            catch (Exception ex)
            {
                // Errors that are not Npgsql errors, such as a null connection, still reach the
                // caller as exceptions.
                throw ex;
            }

            return ret;
        }
    }
}
