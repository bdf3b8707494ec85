using System.Data;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess
{
    public static class manageDBExtensions
    {
        /// <summary>
        /// Select into a new DataTable (the out form the plug-ins call).
        /// </summary>
        public static manageDB.eTalmevexDbRes Select(this manageDB db, string sql, out DataTable dt)
        {
            dt = new DataTable();
            return db.Select(sql, ref dt);
        }
    }
}
