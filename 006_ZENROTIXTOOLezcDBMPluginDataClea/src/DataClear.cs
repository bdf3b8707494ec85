/*
 * After an OK/Cancel confirmation, Run deletes every row from each listed table in a local
 * PostgreSQL database, then resets an EZController_Orders folder at the root of each fixed drive
 * by deleting and recreating it. Table names pass through IsValidTableName before being
 * concatenated into the SQL text. Run returns 2 on cancel and 0 after finishing.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess;
using System.Windows.Forms;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.DataClear
{
    public class DataClear : IPlugin
    {
        public DataClear()
        {

        }


        public int Run(List<string> dbList, List<string> idxList, object data)
        {
            if (MessageBox.Show(CMessageMan.getMessage(40476),
                "",MessageBoxButtons.OKCancel)
                == DialogResult.Cancel)
            {
                // Returning here happens before any connection, so nothing is deleted.
                return 2;
            }

            manageDB db = new manageDB();

            db.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "0");
            db.Open();

            for(int i = 0; i < dbList.Count; i++)
            {
                // Names are appended straight into the SQL, so any failing the character check are
                // skipped silently, e.g. "orders;drop".
                if (!IsValidTableName(dbList[i]))
                {
                    continue;
                }
                //全てのデータが対象
                db.ExecuteNonQuery( "delete from " + dbList[i]);
            }

            System.IO.DriveInfo[] dvs = System.IO.DriveInfo.GetDrives();

            foreach (System.IO.DriveInfo di in dvs)
            {
                if (di.DriveType == System.IO.DriveType.Fixed)
                {
                    // Drive names end with a separator, so "C:\" gives "C:\EZController_Orders".
                    string path = di.Name + "EZController_Orders";
                    if (System.IO.Directory.Exists(path))
                    {
                        try
                        {
                            // Delete errors are swallowed, so the folder may survive partly and
                            // still exist afterwards.
                            System.IO.Directory.Delete(path, true);
                        }
                        catch (Exception)
                        { }

                        System.Threading.Thread.Sleep(100);

                        try
                        {
                            System.IO.Directory.CreateDirectory(path);

                        }
                        catch (Exception)
                        { }

                    }
                }
            }
            db.Close();
            return 0;
        }

        private static bool IsValidTableName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char ch in name)
            {
                // Only letters, digits, underscore and dot pass, which still admits
                // schema-qualified names like public.orders.
                if (!(char.IsLetterOrDigit(ch) || ch == '_' || ch == '.'))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
