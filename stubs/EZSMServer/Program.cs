/*
 * Stand-in for the EZSM server that the ZENROTIX controller's EZSM output (023 OutDevice4EZSM,
 * PrinterInfoPolling) calls under /ezsmapi/. A small local HTTP listener: it keeps the orders it is
 * given in memory and answers each call from the request (the XML classes of 003 XMLACC and 023).
 *
 *   EZSMServer.exe <port> <printer list xml> [<upload folder>] [<profile folder>]
 *
 * The controller's Config.xml EZSM_URL points at http://127.0.0.1:<port> (or the [PJPServer] URI of
 * EZ_RemotePJP.ini in remote mode). The printer list is an AllPrinterInfo.xml (ALLPRNXML); getprinterinfo
 * answers it as it is (request type 1001) or its printers' states and papers (request type 1). Uploaded
 * images (startupload, PUT, endupload) are stored in the upload folder; getprofiledata answers a ZIP of
 * the profile folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Stubs.EZSMServer
{
    public static class Program
    {
        const int RESULT_OK = 0;
        const int RESULT_NG = 9999;

        class Order
        {
            public string Id;
            public string ClientName;
            public readonly List<string> Frames = new List<string>();
            public bool Ended;
            public bool Cancelled;
        }

        static int s_port;
        static string s_printerList;
        static string s_uploadFolder;
        static string s_profileFolder;
        static int s_lastOrderId;
        static int s_lastUploadId;
        static readonly Dictionary<string, Order> s_orders = new Dictionary<string, Order>();
        static readonly Dictionary<string, string> s_uploads = new Dictionary<string, string>();   // path ID -> file

        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out s_port))
            {
                Console.Error.WriteLine("usage: EZSMServer.exe <port> <printer list xml> [<upload folder>] [<profile folder>]");
                return 2;
            }
            s_printerList = args[1];
            s_uploadFolder = Path.GetFullPath(args.Length > 2 ? args[2] : "ezsm_upload");
            s_profileFolder = args.Length > 3 ? args[3] : null;
            Directory.CreateDirectory(s_uploadFolder);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + s_port + "/");
            listener.Start();
            Log("listening on http://127.0.0.1:" + s_port + "/ezsmapi/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Log("error: " + ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            byte[] body = ReadAll(context.Request.InputStream);
            Log(context.Request.HttpMethod + " " + path + " (" + body.Length + " bytes)");

            if (context.Request.HttpMethod == "PUT")
            {
                Upload(context, path, body);
                return;
            }
            switch (path.Substring(path.LastIndexOf('/') + 1).ToLowerInvariant())
            {
                case "getsysteminfo":
                    Reply(context, SystemInfo());
                    break;
                case "getprinterinfo":
                    // Request type 1001 asks for the printer list itself (the controller reads it as its
                    // AllPrinterInfo.xml: 016 GetAllPrinterInfo, 023 ChangeAllPrinterInfoStatus); 1 for the
                    // printers' states and magazines (023 ChangeAllPrinterInfoStatus2).
                    if (Encoding.UTF8.GetString(body).Contains("<RequestType>1001</RequestType>"))
                        PrinterList(context);
                    else
                        Reply(context, PrinterInfo());
                    break;
                case "getprofiledata":
                    ProfileData(context);
                    break;
                case "startorder":
                    Reply(context, StartOrder(Parse<ZenrotixStartOrder>(body)));
                    break;
                case "addframe":
                    Reply(context, AddFrame(Parse<ZenrotixAddFrame>(body)));
                    break;
                case "endorder":
                    Reply(context, EndOrder(Parse<ZenrotixEndOrder>(body)));
                    break;
                case "cancelorder":
                    Reply(context, CancelOrder(Parse<OutDeviceIf.OutDeviceIf.ZenrotixCancelOrder>(body)));
                    break;
                case "startupload":
                    Reply(context, StartUpload(context, Parse<ZenrotixStartUpload>(body)));
                    break;
                case "endupload":
                    Reply(context, EndUpload(Parse<ZenrotixEndUpload>(body)));
                    break;
                default:
                    context.Response.StatusCode = 404;
                    break;
            }
        }

        static OutDeviceIf.OutDeviceIf.ZenrotixSystemInfo SystemInfo()
        {
            OutDeviceIf.OutDeviceIf.ZenrotixSystemInfo info = new OutDeviceIf.OutDeviceIf.ZenrotixSystemInfo();
            Stamp(out info.m_strGenerator, out info.m_DateTime, out info.m_strVersion);
            info.m_iResult = RESULT_OK;
            info.m_strSystemName = "EZSMServer";
            info.m_strSystemVersion = "1.00.00";
            info.m_strInterfaceVersion = "1.00.00";
            info.m_OrderFreeSpace = new DriveInfo(Path.GetPathRoot(s_uploadFolder)).AvailableFreeSpace.ToString();
            info.m_SupportedImageFileType = new OutDeviceIf.OutDeviceIf.SupportedImageFileType();
            info.m_SupportedImageFileType.m_strImageFileExtension = new List<string> { "JPG", "BMP", "TIF" };
            return info;
        }

        /// <summary>The printer list as it is.</summary>
        static void PrinterList(HttpListenerContext context)
        {
            ALLPRNXML all;
            if (XmlAccess.XMLFile2Struct(s_printerList, out all))
                Reply(context, all);
            else
                context.Response.StatusCode = 500;
        }

        /// <summary>The printers of the printer list, each with the papers of its magazines.</summary>
        static ZenrotixPrinterInfo PrinterInfo()
        {
            ZenrotixPrinterInfo reply = new ZenrotixPrinterInfo();
            string generator, version;
            Stamp(out generator, out reply.m_DateTime, out version);
            reply.m_Generator = generator;
            reply.m_Version = version;
            reply.m_VPrinterInfo = new List<PrinterInfo>();
            ALLPRNXML all;
            if (!XmlAccess.XMLFile2Struct(s_printerList, out all))
            {
                reply.m_iResult = RESULT_NG;
                reply.m_ResultLog = "printer list unreadable: " + s_printerList;
                return reply;
            }
            reply.m_iResult = RESULT_OK;
            foreach (Printers_Info printer in all.m_VPrinters_Info)
            {
                PrinterInfo info = new PrinterInfo();
                info.m_PrinterName = printer.m_VCustom_MachineTypeName.Count > 0 ? printer.m_VCustom_MachineTypeName[0] : string.Empty;
                info.m_PrinterGroup = printer.m_VGroupName.Count > 0 ? printer.m_VGroupName[0] : string.Empty;
                info.m_PrinterState = printer.m_FIsExist == 1 ? 2 : 0;
                info.m_VPaperInfo = new List<PaperInfo>();
                foreach (Paper_Info paper in printer.m_VPaper_Info)
                {
                    PaperInfo p = new PaperInfo();
                    p.m_VPaperName = new List<string> { paper.m_FPaperName };
                    p.m_PaperWidth = (uint)paper.m_FWide;
                    p.m_PaperSurface = paper.m_VSurface.Count > 0 ? (uint)paper.m_VSurface[0] : 0;
                    p.m_PaperFeed = (uint)paper.m_FFeed;
                    p.m_PaperRemain = (uint)paper.m_FRemain;
                    p.m_Magzine = 1;
                    info.m_VPaperInfo.Add(p);
                }
                reply.m_VPrinterInfo.Add(info);
            }
            return reply;
        }

        static void ProfileData(HttpListenerContext context)
        {
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                if (s_profileFolder != null && Directory.Exists(s_profileFolder))
                {
                    foreach (string file in Directory.GetFiles(s_profileFolder, "*", SearchOption.AllDirectories))
                    {
                        string name = file.Substring(s_profileFolder.Length).TrimStart('/', '\\');
                        ZipArchiveEntry entry = archive.CreateEntry(name);
                        using (Stream s = entry.Open())
                        {
                            byte[] data = File.ReadAllBytes(file);
                            s.Write(data, 0, data.Length);
                        }
                    }
                }
            }
            byte[] bytes = zip.ToArray();
            context.Response.ContentType = "application/zip";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static ZenrotixStartOrder StartOrder(ZenrotixStartOrder request)
        {
            ZenrotixStartOrder reply = new ZenrotixStartOrder();
            Stamp(out reply.m_strGenerator, out reply.m_DateTime, out reply.m_strVersion);
            if (request == null)
            {
                reply.m_iResult = RESULT_NG;
                reply.m_strResultLog = "startorder: no order";
                return reply;
            }
            Order order = new Order();
            order.Id = (++s_lastOrderId).ToString();
            order.ClientName = request.m_FClientName;
            s_orders[order.Id] = order;
            reply.m_iResult = RESULT_OK;
            reply.m_strOrderID = order.Id;
            reply.m_FClientName = request.m_FClientName;
            reply.m_FExternalOrderID = request.m_FExternalOrderID;
            Log("order " + order.Id + " started for " + request.m_FExternalOrderID + " (" + request.m_FClientName + ")");
            return reply;
        }

        /// <summary>A frame of a running order; its image must exist (a share path or an uploaded file).</summary>
        static ZenrotixAddFrame AddFrame(ZenrotixAddFrame request)
        {
            ZenrotixAddFrame reply = new ZenrotixAddFrame();
            Stamp(out reply.m_strGenerator, out reply.m_DateTime, out reply.m_strVersion);
            Order order = Running(request == null ? null : request.m_FOrderID, out reply.m_strResultLog);
            if (order == null)
            {
                reply.m_iResult = RESULT_NG;
                return reply;
            }
            reply.m_FOrderID = order.Id;
            string image = request.m_FImageFilePath;
            if (!string.IsNullOrEmpty(image) && !ImageExists(image))
            {
                reply.m_iResult = RESULT_NG;
                reply.m_strResultLog = "image not found: " + image;
                return reply;
            }
            order.Frames.Add(string.IsNullOrEmpty(image) ? request.m_FImageFileName : image);
            reply.m_iResult = RESULT_OK;
            Log("order " + order.Id + " frame " + order.Frames.Count + ": " + order.Frames[order.Frames.Count - 1]);
            return reply;
        }

        static ZenrotixEndOrder EndOrder(ZenrotixEndOrder request)
        {
            ZenrotixEndOrder reply = new ZenrotixEndOrder();
            Stamp(out reply.m_strGenerator, out reply.m_DateTime, out reply.m_strVersion);
            Order order = Running(request == null ? null : request.m_VOrderID, out reply.m_strResultLog);
            if (order == null)
            {
                reply.m_iResult = RESULT_NG;
                return reply;
            }
            order.Ended = true;
            reply.m_VOrderID = order.Id;
            reply.m_iResult = RESULT_OK;
            Log("order " + order.Id + " ended with " + order.Frames.Count + " frame(s)");
            return reply;
        }

        static OutDeviceIf.OutDeviceIf.ZenrotixCancelOrder CancelOrder(OutDeviceIf.OutDeviceIf.ZenrotixCancelOrder request)
        {
            OutDeviceIf.OutDeviceIf.ZenrotixCancelOrder reply = new OutDeviceIf.OutDeviceIf.ZenrotixCancelOrder();
            Stamp(out reply.m_strGenerator, out reply.m_DateTime, out reply.m_strVersion);
            Order order;
            if (request == null || !s_orders.TryGetValue(request.m_OrderID ?? string.Empty, out order))
            {
                reply.m_iResult = RESULT_NG;
                reply.m_strResultLog = "unknown order";
                return reply;
            }
            order.Cancelled = true;
            reply.m_OrderID = order.Id;
            reply.m_iResult = RESULT_OK;
            Log("order " + order.Id + " cancelled");
            return reply;
        }

        /// <summary>Hands out an upload place on this listener: the image is PUT to Host + Path.</summary>
        static ZenrotixStartUpload StartUpload(HttpListenerContext context, ZenrotixStartUpload request)
        {
            ZenrotixStartUpload reply = new ZenrotixStartUpload();
            reply.m_iResult = new List<int>();
            if (request == null)
            {
                reply.m_iResult.Add(RESULT_NG);
                reply.m_strResultLog = "startupload: no request";
                return reply;
            }
            string id = (++s_lastUploadId).ToString();
            string extension = string.IsNullOrEmpty(request.m_strFileExtension) ? "bin" : request.m_strFileExtension;
            string file = Path.Combine(s_uploadFolder, id + "." + extension);
            s_uploads[id] = file;
            reply.m_strClientName = request.m_strClientName;
            reply.m_ClientID = request.m_ClientID;
            reply.m_iResult.Add(RESULT_OK);
            reply.m_strDate = DateTime.UtcNow.ToString("r");
            reply.m_strHost = context.Request.Url.Host + ":" + context.Request.Url.Port;
            reply.m_Path = new ZenrotixUploadPath();
            reply.m_Path.m_strID = id;
            reply.m_Path.m_strPath = "/upload/" + id + "." + extension;
            reply.m_strAuthorization = "EZSM " + Convert.ToBase64String(Encoding.UTF8.GetBytes(request.m_strClientName + ":" + id));
            return reply;
        }

        static void Upload(HttpListenerContext context, string path, byte[] body)
        {
            string id = Path.GetFileNameWithoutExtension(path);
            string file;
            string expected = "EZSM ";
            if (!s_uploads.TryGetValue(id, out file) || !(context.Request.Headers["Authorization"] ?? string.Empty).StartsWith(expected))
            {
                context.Response.StatusCode = 403;
                return;
            }
            File.WriteAllBytes(file, body);
            context.Response.StatusCode = 200;
            Log("upload " + id + ": " + body.Length + " bytes -> " + file);
        }

        static ZenrotixEndUpload EndUpload(ZenrotixEndUpload request)
        {
            ZenrotixEndUpload reply = new ZenrotixEndUpload();
            reply.m_iResult = new List<int>();
            string file;
            if (request == null || request.m_Path == null || !s_uploads.TryGetValue(request.m_Path.m_strID ?? string.Empty, out file) || !File.Exists(file))
            {
                reply.m_iResult.Add(RESULT_NG);
                reply.m_strResultLog = "nothing uploaded";
                return reply;
            }
            long length = new FileInfo(file).Length;
            if (request.m_lContentLength != null && request.m_lContentLength.Count > 0 && request.m_lContentLength[0] != length)
            {
                reply.m_iResult.Add(RESULT_NG);
                reply.m_strResultLog = "length " + length + " differs";
                return reply;
            }
            reply.m_strClientName = request.m_strClientName;
            reply.m_ClientID = request.m_ClientID;
            reply.m_Path = request.m_Path;
            reply.m_lContentLength = new List<long> { length };
            reply.m_iResult.Add(RESULT_OK);
            return reply;
        }

        static Order Running(string orderId, out string resultLog)
        {
            Order order;
            if (orderId == null || !s_orders.TryGetValue(orderId, out order))
            {
                resultLog = "unknown order " + orderId;
                return null;
            }
            if (order.Ended || order.Cancelled)
            {
                resultLog = "order " + orderId + " is closed";
                return null;
            }
            resultLog = string.Empty;
            return order;
        }

        /// <summary>A share path, or the URL of an image uploaded here.</summary>
        static bool ImageExists(string image)
        {
            foreach (KeyValuePair<string, string> upload in s_uploads)
            {
                if (image.EndsWith("/upload/" + Path.GetFileName(upload.Value)))
                {
                    return File.Exists(upload.Value);
                }
            }
            return File.Exists(image);
        }

        static void Stamp(out string generator, out string dateTime, out string version)
        {
            generator = "EZSMServer";
            dateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            version = "1.00.00";
        }

        static T Parse<T>(byte[] body) where T : class
        {
            try
            {
                int length = body.Length;
                while (length > 0 && body[length - 1] == 0) length--;
                using (MemoryStream stream = new MemoryStream(body, 0, length))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                Log("unreadable " + typeof(T).Name + ": " + ex.Message);
                return null;
            }
        }

        static void Reply<T>(HttpListenerContext context, T reply)
        {
            MemoryStream stream = new MemoryStream();
            new XmlSerializer(typeof(T)).Serialize(stream, reply);
            byte[] bytes = stream.ToArray();
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static byte[] ReadAll(Stream input)
        {
            MemoryStream buffer = new MemoryStream();
            input.CopyTo(buffer);
            return buffer.ToArray();
        }

        static void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " EZSM " + text);
        }
    }
}
