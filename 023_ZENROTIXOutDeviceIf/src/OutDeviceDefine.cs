using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX
{
    /// <summary>
    /// Log levels for LogToMemory (0 FATAL, 1 WARN, 2 INFO, 3 DEBUG), chosen by the meaning of
    /// each name; they are passed without a cast, so they are int constants.
    /// </summary>
    public static class LogMsg
    {
        public static class Level
        {
            public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int WARN = CTalmevexLogCommonBase.LOG_WARN;
            public const int INFO = CTalmevexLogCommonBase.LOG_INFO;
            public const int TRACE = CTalmevexLogCommonBase.LOG_DEBUG;
        }

        public static class LogId
        {
            public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
            public const int TRACE = CTalmevexLogCommonBase.LOG_DEBUG;
            public const int DEBUG = CTalmevexLogCommonBase.LOG_DEBUG;
        }
    }
}

namespace ZENROTIX.OutDeviceIf
{
    /// <summary>Log levels of the printer callbacks.</summary>
    public static class LogManagerDefC
    {
        public const int ERROR = CTalmevexLogCommonBase.LOG_FATAL;
        public const int INFO = CTalmevexLogCommonBase.LOG_INFO;
    }

    /// <summary>Value the printer IPC callbacks return when a message was handled.</summary>
    public enum ERROR_CODE
    {
        SUCCESS = 0,
    }

    /// <summary>
    /// Job end status of 0xA006 (m_FStatus). 2 is the end the controller itself sends after an
    /// abort (Abort, OutDevice4TalmevexPrinter.7.cs); ABORT is the printer's own abort, which the
    /// controller answers with an abort request.
    /// </summary>
    public enum eStatus : uint
    {
        SUCCESS = 0,
        PAUSE = 1,
        ERROR = 3,
        ABORT = 4,
    }

    /// <summary>Connection state of a printer (MultiPrinterInf.Out_Result).</summary>
    public static class TALMEVEX_CommonDefC
    {
        public enum eCONNECT_RESULT : uint
        {
            PRINTER_CONNECT_SUCCESS = 0,
            PRINTER_CONNECT_FAILED = 1,
            /// <summary>Set by Initialize until the print-output program reports its start.</summary>
            PRINTER_CONNECT_UNCONFIRM = 3,
        }
    }

    /// <summary>Printer state of 0xA002 (MultiPrinterInf.prnState); 0 is offline.</summary>
    public static class PrinterState
    {
        public const int PSE_OFFLINE = 0;
    }

    /// <summary>Printers_Info.IsExist of the printer list: 0 offline, 1 online.</summary>
    public enum IS_EXIST
    {
        NOT_EXIST = 0,
        EXIST = 1,
    }

    public enum ePaperWBHaba
    {
        WIDTH0MM = 0,
    }

    /// <summary>Paper feed (Paper_Info.Feed): 0 roll, 1 sheet.</summary>
    public enum ePaperFeedType
    {
        ROLL = 0,
        SHEET = 1,
    }

    public enum E_MEDIA_FEED_TYPE : uint
    {
        E_Util_Printer_Media_Feed_Type_Roll = 0,
        E_Util_Printer_Media_Feed_Type_Sheet = 1,
    }

    public enum E_MEDIA_SURFACE_TYPE : uint
    {
        E_Util_Printer_Media_Surface_Type_Glossy = 0,
        E_Util_Printer_Media_Surface_Type_Lust = 1,
    }

    public enum E_NET_NETIGITAL_Attribute : uint
    {
        E_Net_3_1 = 1,
    }

    /// <summary>Error attentions shown for EZSM results (main numbers).</summary>
    public enum EZCMessageID : uint
    {
        RESULT_CONNECT_ERR = 10033,
        ERR_SUBFOLDER_NOT_FOUND = 10042,
        RESULT_EZSM_DATA_ERROR = 10043,
        RESULT_CLIENT_NOT_FOUND = 10044,
        RESULT_EZSM_OTHER_ERROR = 10045,
    }

    /// <summary>Result of an EZSM server reply; failures are other values (9999 ...).</summary>
    public enum ZenrotixResult
    {
        OUT_NORMAL = 0,
    }

    public enum EZSMBothSidePrint { Normal = 0, Duplex = 1 }

    public enum EZSMPaperFittingType { NormalPrint = 0, VarietySizePrint = 1, VarietySizePrintWithCut = 2 }

    public enum EZSMPriority { NORMAL = 0, EXPRESS = 1 }

    public enum EZSMOutdevCollate { NotCollate = 0, Collate = 1 }

    /// <summary>NoImageProcessing of addframe: 0 the server corrects, 1 already corrected.</summary>
    public enum EZSMNoImgProcessing { NPS = 0, ALREADY_PROCESSED = 1 }

    public enum EZSMFrameSortType { NotEachFrameSort = 0, EachFrameSort = 1 }

    public enum EZSMDistributionType { Auto = 0, Printer = 1 }

    /// <summary>CmsFlag of addframe: 0 OFF, 1 ON.</summary>
    public enum EZSMColorManagement { COLORMGMT_OFF = 0, COLORMGMT_ON = 1 }

    public enum EZSMCollateFrame { OFF = 0, ON = 1 }

    public enum EZSMBlankImage { OFF = 0, ON = 1 }

    /// <summary>Sub number of attention 15010 (index of commonGlobal.ErrAttn15010Semaphore).</summary>
    public enum eEZC_ERR_INDEX
    {
        OFFSET_8 = 8,
    }

    /// <summary>HTTP helpers of the EZSM client.</summary>
    public static class CnmpiHttpUtils
    {
        public const string HTTP_HEADER_CONTENT_TYPE = "Content-Type";
        public const string HTTP_HEADER_DATE = "Date";
        public const string HTTP_HEADER_AUTHORIZATION = "Authorization";

        /// <summary>MIME type of an image file by its extension (".jpg" ...).</summary>
        public static string ExtensionToMimeType(string ext)
        {
            switch ((ext ?? string.Empty).TrimStart('.').ToLower())
            {
                case "jpg":
                case "jpe":
                case "jpeg":
                    return "image/jpeg";
                case "bmp":
                    return "image/bmp";
                case "tif":
                case "tiff":
                    return "image/tiff";
                case "png":
                    return "image/png";
                case "xml":
                    return "text/xml";
                default:
                    return "application/octet-stream";
            }
        }

        public static SortedList GetHeaders(WebHeaderCollection headers)
        {
            SortedList list = new SortedList();
            foreach (string key in headers.AllKeys)
            {
                list[key] = headers[key];
            }
            return list;
        }

        public static string GetHeadersMessage(WebHeaderCollection headers)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in headers.AllKeys)
            {
                if (sb.Length > 0) sb.Append(", ");
                sb.Append(key).Append(": ").Append(headers[key]);
            }
            return sb.ToString();
        }

        public static string ResponseStreamToMessage(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

namespace ZENROTIX.Controller.ManageQueue
{
    /// <summary>
    /// Status of an EZLab job end (EventMessageCompleteJob.Status, a uint), read like the
    /// printer's 0xA006 status: 0 done, 2 stopped by the controller, 4 failed.
    /// </summary>
    public static class ORDER_JOB_COMP_STAT
    {
        public const uint ORDER_JOB_COMP_SUCESS = 0;
        public const uint ORDER_JOB_COMP_STOP = 2;
        public const uint ORDER_JOB_COMP_FAILURE = 4;
    }
}
