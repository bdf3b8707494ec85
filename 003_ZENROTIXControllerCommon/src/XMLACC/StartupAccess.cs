/*
 * Nested value types form one startup parameter tree: the root holds a version number and a
 * tStartupParam, which splits into common settings (mailslot names, error identity, printer count,
 * language), hot-folder receipt settings and one printer connection. The types only hold data;
 * nothing here reads, checks or fills them.
 */
using System;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public struct NQAXML
    {
        public double Version;
        /// <summary>
        /// Every type here is a struct, so reading this field into a local makes a copy. Changing
        /// that copy's nested fields leaves the root unchanged, so edits must be assigned back.
        /// </summary>
        public tStartupParam StartupParam;
    }

    public struct tStartupParam
    {
        public tCommon Common;

        public tReceiptInfo ReceiptInfo;
        public tPrinterInfo PrinterInfo;

    }

    public struct tCommon
    {
        public tIpcInfo IpcInfo;
        public tErrInfo ErrInfo;
        public tSystemInformation SysInfo;

        public tConfigInfo ConfigInfo;

    }

    public struct tConfigInfo
    {
        public string Language;
    }
    public struct tIpcInfo
    {
        public string SendMailslot;
        public string ReceiveMailslot;
        public int NotifyCheckInterval;

    }

    public struct tSystemInformation
    {
        public int NumberOfPrinter;
    }



    public struct tReceiptInfo
    {
        public tHotFolderInfo HotFolderInfo;
    }


    public struct tHotFolderInfo
    {
        public string Path;
        public string PathUrgent;
        public string PathFastest;
        public int Delete;
        public string Host;
        public string User;
        public int RetryCount;
        public int RetryInterval;
        public int DiskSpace;
        public int Report;
        public string ReportPath;
        public int CmdIntervalTimeOut;
        public string PomLogPath;
        public string NpsLogPath;
    }

    public struct tPrinterInfo
    {
        public tConnectionInfo ConnectionInfo;
    }
    public struct tConnectionInfo
    {
        public string PrinterVersion;
        public uint InterfaceKind;
        public string IPAddress;
        public string MachineType;
        public int NPS_Kind;
    }

    public struct tErrInfo
    {
        public uint SettingNumber;

        public string SerialNumber;
        public string UnitName;
        public string SoftName;
    }

}
