/*
 * Reads PostgreSQL installation details from HKEY_LOCAL_MACHINE and writes a libpq password file
 * for the current user. Both registry readers lock the same object, and the version reader also
 * writes the shared db_version_ field, so registry access is serialized. Lookup failures are
 * swallowed: the install path falls back to an empty string, and the version falls back to
 * whatever was stored before (null at first). CreatePasswordFile is separate from both readers and
 * reports success as a bool.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Threading;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess
{
    /// <summary>
    /// PostgreSQLに関する情報を集計するクラス
    /// </summary>
    public static class PostgresqlProperty
    {
        /// <summary>バージョン用の文固有オブジェクト</summary>
        static readonly object m_LockObj = new object();
        /// <summary>
        /// Starts as null and is written only inside getDbVersion while the lock is held.
        /// </summary>
        static string db_version_;

        /// <summary>
        /// バージョン取得プロパティ。
        /// DBのバージョンを検索して返します。
        /// </summary>
        public static string GetVersion
        {
            get
            {
                // The field starts as null, which is not equal to "", so the first read always
                // reaches getDbVersion.
                if (!string.Equals(db_version_, ""))
                {
                    db_version_ = getDbVersion();
                }
                return db_version_;
            }
        }

        /// <summary>
        /// インストールパスを取得する
        /// </summary>
        /// <returns>インストールパス</returns>
        public static string GetInstallPath()
        {
            string path = string.Empty;
            string keyPath = "SOFTWARE\\Postgresql\\Installations";

            lock (m_LockObj)
            {
                try
                {
                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyPath);
                    string[] subKeys = regKey.GetSubKeyNames();
                    // Uses only the first installation subkey. If there is none, the index throws
                    // and the caught exception leaves path empty.
                    RegistryKey regKey2 = regKey.OpenSubKey(subKeys[0]);
                    // A missing "Base Directory" value returns null rather than an empty string.
                    path = (string)regKey2.GetValue("Base Directory");
                    regKey.Close();
                    regKey2.Close();
                }
                catch (Exception)
                {
                }
            }
            return path;
        }

        /// <summary>
        /// バージョン番号を取得する非公開用メソッド
        /// </summary>
        /// <returns>DBのバージョン</returns>
        static string getDbVersion()
        {
            string keyPath = "SOFTWARE\\Postgresql\\Installations";

            lock (m_LockObj)
            {
                try
                {
                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyPath);
                    String[] subKeys = regKey.GetSubKeyNames();
                    bool flag = false;

                    // Stops at the first installation that has a "Version" value; later
                    // installations are ignored.
                    foreach (var key in subKeys)
                    {
                        RegistryKey config = regKey.OpenSubKey(key);
                        String[] vals = config.GetValueNames();
                        foreach (var val in vals)
                        {
                            //serverのバージョンを取得
                            if (val == "Version")
                            {
                                db_version_ = (string)config.GetValue(val);
                                // DBのバージョン検索完了
                                flag = true;
                                break;
                            }
                        }
                        config.Close();
                        if (flag) break;
                    }
                    regKey.Close();
                }
                catch (Exception)
                {
                }
            }
            // When no installation has a "Version" value, or an exception occurs, the previously
            // stored value is returned.
            return db_version_;
        }

        /// <summary>
        /// パスワード登録ファイルを作成するメソッド
        /// </summary>
        /// <returns>成功：true</returns>
        public static bool CreatePasswordFile()
        {
            bool ret = true;
            try
            {
                const string db_port = ":5432";
                const string db_name = ":db_talmevexCtrl:";
                const string db_user = "postgres:";
                const string db_pass = "YOUR_DB_PASSWORD";
                string db_host;
                string db_info;
                string file_path;

                db_host = "localhost";
                string conn = Environment.GetEnvironmentVariable("APPDATA");
                conn += "\\postgresql";
                if (!Directory.Exists(conn))
                {
                    Directory.CreateDirectory(conn);
                    System.Threading.Thread.Sleep(200);
                }
                //パスワード登録ファイルを作成＆保存
                db_info = db_host + db_port + db_name + db_user + db_pass;
                file_path = conn + "\\pgpass.conf";
                // The false argument overwrites any existing pgpass.conf, so the file ends up
                // holding only this one line.
                StreamWriter sw = new StreamWriter(file_path, false);
                sw.WriteLine(db_info);
                sw.Close();
            }
            catch(Exception)
            {
                //エラー処理
                ret = false;
            }

            return ret;
        }
    }
}
