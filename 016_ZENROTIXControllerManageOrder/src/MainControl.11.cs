/*
 * Starts the order-management main routine on a background thread, keeps the printer information
 * file and its backup profile folders consistent, and turns incoming IPC messages into queued
 * events. CheckAllPrinterInfo restores AllPrinterInfo.xml from the copy in ..\tmp when the file is
 * missing, unreadable or lists no printers. CopyPrinterProfileDir reads that same file and, per
 * printer, copies a profile folder under the backup PF\GENERAL tree between a name taken from the
 * stored serial and a name built from the printer's IP address by GetSerialNumber, using the
 * recursive CopyDirectory. IpcRxFunc maps each numeric IPC message ID to an EvtMsg value, logs it,
 * hands one-pass messages to the one-pass thread and enqueues every message into the shared queue
 * buffer.
 */
using System;


using ZENROTIX.IPC;
using ZENROTIX.WIN32API;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.Common;
using System.IO;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class MainControl
    {
        #region メンバ変数
        //ログ
        private CTalmevexLogCommon2 m_OrderLog = new CTalmevexLogCommon2(Path.GetFullPath(@"..\data\ManageOrder.ini"));
        #endregion

        #region メンバプロパティ
        //IPCインスタンス生成
        public CTalmevexIpcServer m_IpcServer = new CTalmevexIpcServer();
        //応答セットブール型配列
        private bool[] m_ResponceTable = new bool[8];
        //スレッド終了コールバック完了チェック配列
        private bool[] m_threadEndCallbackCheckTbl = new bool[7];

        //モデュールキルプロセス用Handle定義
        private System.Diagnostics.Process[] moduleProcess = new System.Diagnostics.Process[4];
        /// <summary>
        /// Starts at DateTime.MinValue, the earliest possible DateTime, and keeps that value until
        /// other code of the class assigns it.
        /// </summary>
        private DateTime CheckMemoryAndThreadNumDateTime = DateTime.MinValue;
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="proOpeFrm">OperationScreenのproパネル</param>
        /// <param name="queueMan">キュー管理時用クラス</param>
        /// <param name="opeScrnVal">操作画面の汎用クラス</param>
        public MainControl(proOperationFrm proOpeFrm,
            ManageQueueBuffer queueMan,
            OprationScreenValue opeScrnVal,
            frmSplashScreen splashFrm)
        {
            // The references are stored before the BeginInvoke below, because AsyncMain starts
            // running concurrently and can read them at once.
            m_proOpeFrm = proOpeFrm;
            m_QueueBuffer = queueMan;
            m_opeScrnVal = opeScrnVal;
            m_SplashFrm = splashFrm;

            // BeginInvoke runs AsyncMain on a thread-pool thread and calls EndCallBackfunc when it
            // finishes, so the constructor returns without waiting for the main routine; the
            // returned IAsyncResult is not kept.
            DelegateAsync _Delegate = new DelegateAsync(AsyncMain);
            AsyncCallback _ACallback = new AsyncCallback(EndCallBackfunc);
            _Delegate.BeginInvoke(null, _ACallback, null);
        }

        /// <summary>
        /// コントロールフラグチェック
        /// </summary>
        /// <returns>true:停止,false:起動</returns>
        public static bool checkMainControllEndFlg()
        {
            // Static, so any code can poll the shared end flag without a MainControl instance;
            // true means the order-management control has stopped, false that it is running.
            return m_manageOrderEndFlg;
        }

        /// <summary>
        /// AllPrinterInfo.xmlのチェックと退避ファイルからの復旧
        /// </summary>
        private void CheckAllPrinterInfo()
        {
            // Win32 MoveFileEx flag that lets the move overwrite an existing destination file, so
            // a corrupt AllPrinterInfo.xml can be replaced in place.
            const uint MOVEFILE_REPLACE_EXISTING = 0x00000001;

            //AllPrinterInfo.xmlのPathを取得
            string sPrinterInfoPath = CRegAcc.getAllPrinterInfoPath();
            //退避ファイルのPath
            string sTmpPath = @"..\tmp\" + Path.GetFileName(sPrinterInfoPath);
            // Stays true only when the file exists, parses, and lists at least one printer.
            bool bValid = true;
            if (!File.Exists(sPrinterInfoPath))
            {
                writeBootLog((int)CTalmevexLogCommon.LogLevel.LOG_LEVEL_DEBUG, "オーダー管理スレッド起動処理 : AllPrinterInfo.xml not found.");
                bValid = false;
            }
            else
            {
                XMLACC.ALLPRNXML allPrinterInfo;
                // A file that parses but holds zero printer entries is treated the same as a parse
                // failure.
                if (!XMLACC.XmlAccess.XMLFile2Struct(sPrinterInfoPath, out allPrinterInfo)
                    || allPrinterInfo.m_VPrinters_Info.Count == 0)
                {
                    writeBootLog((int)CTalmevexLogCommon.LogLevel.LOG_LEVEL_DEBUG, "オーダー管理スレッド起動処理 : Invalid AllPrinterInfo.xml.");
                    bValid = false;
                }
            }
            //異常時は退避ファイルで置き換える
            if (!bValid && File.Exists(sTmpPath))
            {
                // Recovery is tried only when the file is invalid and the saved copy in ..\tmp
                // exists; otherwise the method only leaves its log entry. MoveFileEx moves rather
                // than copies, so after a successful move the saved copy is gone from ..\tmp.
                if (MoveFileEx(sTmpPath, sPrinterInfoPath, MOVEFILE_REPLACE_EXISTING))
                {
                    writeBootLog((int)CTalmevexLogCommon.LogLevel.LOG_LEVEL_DEBUG, "オーダー管理スレッド起動処理 : AllPrinterInfo.xml recovered.");
                    return;
                }
                // A failed move is only logged; the method returns normally in every case and
                // raises nothing to its caller.
                writeBootLog((int)CTalmevexLogCommon.LogLevel.LOG_LEVEL_DEBUG, "オーダー管理スレッド起動処理 : AllPrinterInfo.xml recovery failed.");
            }
        }
        #region プリンタ情報ファイルのバックアップディレクトリコピー
        /// <summary>
        /// プリンタ情報ファイルのバックアップディレクトリコピー
        /// </summary>
        private void CopyPrinterProfileDir()
        {
            //AllPrinterInfo.xmlのPathを取得
            string sPrinterInfoPath = CRegAcc.getAllPrinterInfoPath();
            //AllPrinterInfo.xmlを読み込む
            XMLACC.ALLPRNXML allPrinterInfo;
            // Reads the same AllPrinterInfo.xml that CheckAllPrinterInfo checks and restores; each
            // entry of m_VPrinters_Info describes one printer.
            XMLACC.XmlAccess.XMLFile2Struct(sPrinterInfoPath, out allPrinterInfo);

            // Reused across iterations; holds the printer entry currently being processed.
            XMLACC.Printers_Info Printern_Info = null;
            //プリンターの台数だけ回す
            for (int i = 0; i < allPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                //Printers_Info[i]
                if (allPrinterInfo.m_VPrinters_Info[i].m_VMachineTypeName.Count > 0)
                {
                    // Only entries with at least one machine type name are handled, since that
                    // name becomes a folder level of the profile path.
                    Printern_Info = (allPrinterInfo.m_VPrinters_Info[i]);
                    if (Printern_Info.m_VSerialNumber.Count > 0)
                    {
                        // Only the first serial entry is used; its length alone decides below
                        // which naming scheme applies, and a length matching neither constant
                        // leaves the printer untouched.
                        string copySerial = Printern_Info.m_VSerialNumber[0];
                        int iSerialLen = copySerial.Length;
                        // Base of the profile tree; the machine type name is appended next, giving
                        // for example BackUp\PF\GENERAL\PC.
                        string sProFilePath = CRegAcc.getBackupPath() + @"\PF\GENERAL";
                        
                        if (Printern_Info.m_VMachineTypeName.Count > 0)
                        {
                            //プロファイルのパス設定
                            //プロファイルのパス("BackUp\PF\GENERAL\PC"の様なパス)
                            sProFilePath += @"\" + Printern_Info.m_VMachineTypeName[0];
                            //SDPの場合
                            if (iSerialLen == m_ciMacAddrLen)
                            {
                                //sProFilePath内のシリアル付フォルダが無い時

                                //("BackUp\PF\GENERAL\PC\000C2109DE80"の様なパス)
                                string copyPath = sProFilePath + @"\" + Printern_Info.m_VSerialNumber[0];
                                // SDP case: the folder named by the stored serial is created only
                                // if missing, by copying the folder named by the IP-derived
                                // string; an existing serial folder is never overwritten.
                                if (!Directory.Exists(copyPath))
                                {
                                    //IPアドレスからシリアルナンバーを生成
                                    string sSerialNo;
                                    // Only the first IP address of the printer is used;
                                    // IPAddress.Parse throws for a malformed address, and this
                                    // method catches nothing.
                                    GetSerialNumber(Printern_Info.m_VIPAddress[0], out sSerialNo);
                                    //生成しようとしているシリアルフォルダのパス
                                    string setPath = sProFilePath + @"\" + sSerialNo;
                                    //存在していた場合コピー
                                    if (Directory.Exists(setPath))
                                    {
                                        // Copies from the IP-named folder into the serial-named
                                        // folder; if the IP-named folder is absent nothing
                                        // happens.
                                        CopyDirectory(setPath, copyPath);
                                    }
                                }
                            }
                            //EZCの場合
                            else if (iSerialLen == m_ciEZCSerialPlusIPAddrLen)
                            {
                                //シリアル+IPアドレスの場合→IPアドレスからシリアルナンバーを生成してコピーする

                                //まず、システム表示から設定しているシリアルナンバーを取得する

                                //シリアルナンバーを取得する
                                string sSerialNo;
                                
                                // Falls back to an empty prefix when the system settings hold no
                                // serial number.
                                string sSerialNumber = "";
                                if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber.Count > 0)
                                {
                                    sSerialNumber = CCommonConfigXml.configXml.m_FSystem_Settings.m_VSerialNumber[0];
                                }
                                

                                // EZC case: the target name is the system serial followed by the
                                // IP-derived string, while the source is the folder named by the
                                // IP-derived string alone, so copyPath is the source here despite
                                // its name.
                                GetSerialNumber(Printern_Info.m_VIPAddress[0], out sSerialNo);
                                //生成しようとしているパス
                                string setPath = sProFilePath + @"\" + sSerialNumber + sSerialNo;
                                //コピー起点のパス
                                string copyPath = sProFilePath + @"\" + sSerialNo;
                                // The copy happens only when the combined-name folder is missing
                                // and the IP-named folder exists, so an existing target is never
                                // refreshed.
                                if (!Directory.Exists(setPath))
                                {
                                    if (Directory.Exists(copyPath))
                                    {
                                        CopyDirectory(copyPath, setPath);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// IPアドレスからシリアルナンバーを生成
        /// </summary>
        /// <param name="qsIPAddress">iPアドレス</param>
        /// <param name="sSerialNo">生成シリアル</param>
        private void GetSerialNumber(string qsIPAddress, out string sSerialNo)
        {
            // Parse accepts IPv4 and IPv6 text; an IPv4 address yields 4 bytes and an 8-character
            // result, an IPv6 address 16 bytes and a 32-character result.
            System.Net.IPAddress ip =
                 System.Net.IPAddress.Parse(qsIPAddress);
            //生成するシリアルNo
            sSerialNo = "";
            byte[] addressBytes = ip.GetAddressBytes();
            string[] workStr = new string[addressBytes.Length];
            for (int i = addressBytes.Length - 1; i >= 0; i--)
            {
                // Convert.ToString with base 16 gives lowercase hex without leading zeros, so byte
                // values below 16 come out as a single character.
                string workBuf = Convert.ToString(addressBytes[i], 16);
                if (workBuf.Length == 1)
                {
                    // Adding the int 0 to a string concatenates "0", padding one-digit values such
                    // as 1 to "01" so every byte contributes exactly two characters.
                    workStr[i] = 0 + workBuf;
                }
                else
                {
                    workStr[i] = workBuf;
                }
                sSerialNo += workStr[i];
            }
        }

        /// <summary>
        /// 指定したディレクトリを別のディレクトリにコピーする
        /// </summary>
        /// <param name="sSrcDirPath">コピー元のディレクトリのパス</param>
        /// <param name="sDstDirPath">コピー先のディレクトリのパス</param>
        public static void CopyDirectory(string sSrcDirPath, string sDstDirPath)
        {
            //コピー先のディレクトリがなければ作成する
            if (Directory.Exists(sDstDirPath) == false)
            {
                // A newly created destination takes the attributes of the source directory; an
                // existing destination keeps its own attributes.
                System.IO.Directory.CreateDirectory(sDstDirPath);
                System.IO.File.SetAttributes(sDstDirPath, System.IO.File.GetAttributes(sSrcDirPath));
            }

            // Guarantees a trailing separator so file and subdirectory names can be appended
            // directly below.
            if (sDstDirPath[sDstDirPath.Length - 1] != Path.DirectorySeparatorChar)
            {
                sDstDirPath += Path.DirectorySeparatorChar;
            }

            //コピー元のファイル一覧を取得
            string[] fileList = System.IO.Directory.GetFiles(sSrcDirPath);

            //ファイルをコピー
            foreach (string file in fileList)
            {
                // Files of the same name in the destination are overwritten; files present only in
                // the destination are left in place.
                System.IO.File.Copy(file, sDstDirPath + Path.GetFileName(file), true);
            }

            //ディレクトリをコピー（再帰を使用）
            string[] dirList = System.IO.Directory.GetDirectories(sSrcDirPath);

            foreach (string dir in dirList)
            {
                // Each subdirectory is copied by this same method, so the whole tree is reproduced
                // to any depth.
                CopyDirectory(dir, sDstDirPath + Path.GetFileName(dir));
            }
        }
        #endregion
        #region IPCメッセージ受信コールバック
        /// <summary>
        /// IPC receive callback; all failures are caught and logged here instead of being passed
        /// back to the IPC server.
        /// </summary>
        public int IpcRxFunc(Object obj)
        {
            try
            {
                TEventIPC Ev;
                Ev = new TEventIPC();
                TIpcData recieveMsg;
                recieveMsg = new TIpcData();
                // The received object must be a TIpcData; any other type throws
                // InvalidCastException, which the catch below logs.
                recieveMsg = (TIpcData)obj;

                // Set for messages that must also reach the one-pass thread; these still go to the
                // queue buffer as well.
                Boolean bOnePassMsg = false;
                switch (recieveMsg.messageID)
                {
                    case 0x1200:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_1200;
                        break;

                    case 0x2001:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2001;
                        break;

                    case 0x2002:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2002;
                        break;

                    case 0x2320:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2320;
                        break;

                    case 0x2321:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2321;
                        bOnePassMsg = true;
                        break;

                    case 0x2322:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2322;
                        bOnePassMsg = true;
                        break;

                    case 0x2326:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2326;
                        bOnePassMsg = true;
                        break;

                    case 0x2330:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2330;
                        break;

                    case 0x2350:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2350;
                        break;

                    case 0x2351:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2351;
                        break;

                    case 0x2352:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2352;
                        break;

                    case 0x2360:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_2360;
                        break;

                    case 0x3800:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3800;
                        bOnePassMsg = true;
                        break;

                    case 0x3801:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3801;
                        bOnePassMsg = true;
                        break;

                    case 0x3803:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3803;
                        bOnePassMsg = true;
                        break;

                    case 0x3804:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3804;
                        break;

                    case 0x3805:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3805;
                        break;

                    case 0x3806:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3806;
                        break;

                    case 0x3C50:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C50;
                        break;

                    case 0x3C53:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C53;
                        break;

                    case 0x3C54:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C54;
                        break;

                    case 0x3C58:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C58;
                        break;

                    case 0x3C5A:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C5A;
                        break;

                    case 0x3C5C:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C5C;
                        break;

                    case 0x3C5E:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_3C5E;
                        break;

                    case 0x4001:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4001;
                        break;

                    case 0x4002:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4002;
                        break;

                    case 0x4300:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4300;
                        break;

                    case 0x4301:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4301;
                        break;

                    case 0x4302:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4302;
                        break;

                    case 0x4303:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4303;
                        break;

                    case 0x4305: // ジャッジ終了通知(0x4305)
                        // Also written to the trace output so its reception can be seen while
                        // debugging; this ID maps to EVT_IPC_JUDGE_END rather than to a numbered
                        // event.
                        System.Diagnostics.Trace.WriteLine("☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆ ジャッジ終了通知(0x4305)受信 ☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆");
                        Ev.messageID = EvtMsg.EVT_IPC_JUDGE_END;
                        break;

                    case 0x4307:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_4307;
                        break;

                    case 0x8000:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8000;
                        bOnePassMsg = true;
                        break;

                    case 0x8001:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8001;
                        bOnePassMsg = true;
                        break;

                    case 0x8002:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8002;
                        bOnePassMsg = true;
                        break;

                    case 0x8003:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8003;
                        bOnePassMsg = true;
                        break;

                    case 0x8004:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8004;
                        bOnePassMsg = true;
                        break;

                    case 0x8005:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8005;
                        bOnePassMsg = true;
                        break;

                    case 0x8006:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8006;
                        bOnePassMsg = true;
                        break;

                    case 0x8007:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_8007;
                        bOnePassMsg = true;
                        break;

                    case 0xB300:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B300;
                        break;

                    case 0xB301:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B301;
                        break;

                    case 0xB302:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B302;
                        bOnePassMsg = true;
                        break;

                    case 0xB303:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B303;
                        break;

                    case 0xB304:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B304;
                        break;

                    case 0xB305:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B305;
                        break;

                    case 0xB306:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B306;
                        break;

                    case 0xB307:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B307;
                        break;

                    case 0xB308:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B308;
                        break;

                    case 0xB309:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B309;
                        break;

                    case 0xB30A:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B30A;
                        bOnePassMsg = true;
                        break;

                    case 0xB30B:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B30B;
                        break;

                    case 0xB30C:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B30C;
                        break;

                    case 0xB30D:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B30D;
                        break;

                    case 0xB30E:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B30E;
                        break;

                    case 0xB30F:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B30F;
                        break;

                    case 0xB320:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B320;
                        break;

                    case 0xB321:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_B321;
                        break;

                    case 0xC301:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_C301;
                        break;

                    case 0xC302:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_C302;
                        break;

                    case 0xC304:
                        Ev.messageID = EvtMsg.EVT_IPC_MSG_C304;
                        break;

                    // An unlisted ID is not rejected: the event keeps whatever messageID the
                    // TEventIPC constructor set and is still logged and enqueued below.
                    default:
                        break;

                }
                // The received message travels with the event so consumers can read its payload.
                Ev.IpcData = recieveMsg;
                // Message 8006 is the only one left out of the memory log.
                if (Ev.messageID != EvtMsg.EVT_IPC_MSG_8006)
                {
                    m_OrderLog.LogToMemory((int)CTalmevexLogCommon.LogLevel.LOG_LEVEL_INFO,
                        "[IPC Recv]"
                        + "メッセージ受信 MessageID(" + Ev.messageID + ")");
                }
                //ワンパス関連はワンパススレッドに渡す
                if (bOnePassMsg)
                {
                    // One-pass messages are enqueued here and then again into the queue buffer
                    // below, so both consumers receive them.
                    m_OnePassThread.EnqueueEvent(Ev, true);
                }

                // 2320 is enqueued with the second argument true, the same form used for the
                // one-pass thread; every other message uses the one-argument overload.
                if (Ev.messageID == EvtMsg.EVT_IPC_MSG_2320)
                {
                    //登録してくれた瞬間に処理する様にする
                    m_QueueBuffer.EnqueueEvent(Ev, true);
                }
                else
                {
                    m_QueueBuffer.EnqueueEvent(Ev);
                }
            }
            catch (Exception e)
            {
                // The message and exception type go to the memory log, the stack trace follows,
                // and FileOut writes the log out at once so the error is kept.
                m_OrderLog.LogToMemory((int)CTalmevexLogCommon.LogLevel.LOG_LEVEL_ERROR, "IpcRxFunc() : "
                      + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                m_OrderLog.FileOut();
            }
            // Always 1, so the IPC server gets the same value whether or not handling succeeded.
            return 1;
        }
        #endregion
    }
}
