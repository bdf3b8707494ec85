/*
 * Reindexes each table named in dbList over one database connection opened on localhost port 5432,
 * skipping names that fail a pattern check, then closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZENROTIX.TOOL.ezcDBM.Plugin;
using ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.RestructuringIndex
{
    public class RestructuringIndex : IPlugin
    {
        /// <summary>
        /// Matches a name like public.orders: a letter or underscore first, then letters, digits,
        /// underscores or $, with at most one dot.
        /// </summary>
        private static readonly Regex TableNamePattern =
            new Regex(@"^[A-Za-z_][A-Za-z0-9_$]*(\.[A-Za-z_][A-Za-z0-9_$]*)?$");

        public Int32 Run(List<string> dbList, List<string> idxList, Object data)
        {
            //***************************************************************
            // DB connect
            //***************************************************************
            manageDB cManageDB = new manageDB();
            cManageDB.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<db-password>");
            cManageDB.Open();

            for (Int32 inum = 0; inum < dbList.Count; inum++)
            {
                // Names are pasted straight into the SQL text, so null or nonmatching entries such
                // as "a.b.c" are skipped.
                if (dbList[inum] == null || !TableNamePattern.IsMatch(dbList[inum]))
                {
                    continue;
                }
                cManageDB.ExecuteNonQuery("reindex table " + dbList[inum]);
            }

            //***************************************************************
            // DB disconnect
            //***************************************************************
            cManageDB.Close();
            // Returns 0 regardless of how many tables were reindexed.
            return 0;
        }
    }
}
