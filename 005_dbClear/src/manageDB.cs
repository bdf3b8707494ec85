/*
 * Wraps one PostgreSQL connection for running commands that return no rows. Connect builds a
 * connection string and creates the connection, Open and Close then act on it, and ExecuteNonQuery
 * runs each statement on it one thread at a time. Connect must run before the others, since they
 * all use the connection it creates. Every method catches and ignores any exception, so callers
 * get no error back.
 */
using System;
using System.Text;
using Npgsql;

namespace dbClear
{
    public class manageDB
    {
  #region Variaveis Privadas

        /// <summary>
        /// Null until Connect runs and succeeds; Open, Close and ExecuteNonQuery all use this one
        /// instance.
        /// </summary>
        private NpgsqlConnection conn;
        
        /// <summary>
        /// Only ExecuteNonQuery takes this lock, so Open and Close can run alongside a command.
        /// </summary>
        private Object executeNonQueryLock = new Object();

  #endregion

        // ---------------------------------------------    
        public manageDB()
        {
        }

        // ---------------------------------------------
        public void Connect(String server, String port, String database, String encoding, String userid, String password)
        {
            StringBuilder connectionParams = new StringBuilder();
            
            connectionParams.Append("Server=" + server + ";");
            connectionParams.Append("Port=" + port + ";");
            connectionParams.Append("Database=" + database + ";");                   
            // "UNICODE" is PostgreSQL's name for UTF8 (Npgsql 2 read it so; later Npgsql takes it as UTF-16).
            connectionParams.Append("Encoding=" + (String.Equals(encoding, "UNICODE", StringComparison.OrdinalIgnoreCase) ? "UTF8" : encoding) + ";");

            connectionParams.Append("User Id=" + userid + ";");
            connectionParams.Append("Password=" + password + ";");
            // Npgsql reads this as seconds, so a statement may run up to 40 seconds.
            connectionParams.Append("CommandTimeout=40;");

            try
            {
                // Creating the connection does not open it; Open must follow before any command.
                conn = new NpgsqlConnection(connectionParams.ToString());
            }
            catch (Exception)
            {
            }
        }

        // ---------------------------------------------
        public void Open()
        {
            try
            {
                // If Connect never ran or failed, conn is null and the exception is ignored.
                conn.Open();
            }
            catch(Exception)
            {
            }
        }

        // ---------------------------------------------
        public void Close()
        {
            try
            {
                conn.Close();
            }
            catch (Exception)
            {
            }
        }

        // ---------------------------------------------
        public void ExecuteNonQuery(string command)
        {
            try
            {
                // Protege a execução deste método contra o acesso de threads.
                lock (executeNonQueryLock)
                {

                    // If the connection is not open, the statement fails and is silently skipped.
                    using (NpgsqlCommand npgcmd = new NpgsqlCommand(command, conn))
                    {
                        npgcmd.ExecuteNonQuery();

                    }

                }
            }
            catch (Exception)
            {
            }
        }
    
 
    }
}
