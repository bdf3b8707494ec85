using System;
using System.IO;
using System.Windows.Forms;
using FolderList.Common;
using ZENROTIX.COMMON.LOG;

namespace FolderList
{
    static class Program
    {
        /// <summary>
        /// Shows the folder-select dialog. The exit code hands the choice to the input controller that
        /// started it: 0 back, 1 OK (the folder is in the hand-over file), 2 change drive.
        /// </summary>
        [STAThread]
        static int Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CCommonLog.FolderListLog = new CTalmevexLogCommon2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "data", "FolderList.ini"));
            Application.Run(new frmFolderSelect());
            CCommonLog.FolderListLog.FileOut();

            return commonValue.selectResultCode;
        }
    }
}
