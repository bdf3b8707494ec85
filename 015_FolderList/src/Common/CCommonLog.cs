using ZENROTIX.COMMON.LOG;

namespace FolderList.Common
{
    /// <summary>
    /// FolderList's log beside the controller's logs of 003's CCommonLog, whose putLogStackTrace it
    /// shares. Program.Main opens it with ..\data\FolderList.ini.
    /// </summary>
    public class CCommonLog : ZENROTIX.Controller.Common.CCommonLog
    {
        public static CTalmevexLogCommon2 FolderListLog;
    }
}
