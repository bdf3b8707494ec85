namespace FolderList.Common
{
    /// <summary>
    /// Values shared by the dialog and Program.Main.
    /// </summary>
    public static class commonValue
    {
        /// <summary>
        /// The dialog's result, returned as the exit code: 0 back, 1 OK, 2 change drive.
        /// </summary>
        public static int selectResultCode;
    }
}
