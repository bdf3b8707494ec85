namespace ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess
{
    /// <summary>
    /// Sizes of the last backup, written by a plug-in and shown by the menu when a run returns 4.
    /// </summary>
    public static class dumpVar
    {
        public static long backupSrcSize;
        public static long backupDestSize;
        public static string backupDestDrive = string.Empty;
    }
}
