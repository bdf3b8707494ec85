/*
 * Prepares the order-management side at startup. It turns the all-printer XML into the
 * device-interface init structure and an operation-screen printer list, writing a pair of
 * log-setting ini files for each printer along the way. It also registers the IPC receive
 * handlers, probes whether peer processes already answer on their IPC names, and launches those
 * peers, keeping each Process in a fixed moduleProcess slot. When a probe or launch fails, an
 * error attention is shown and the calling thread then blocks on a named semaphore until it is
 * released. The remaining helpers clear read-only attributes through a directory tree and write
 * the label-output Config.ini from the loaded config XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 管理PGの機能であるServiceの起動処理を定義している
    /// </summary>
    public partial class MainControl
    {
        #region プリンタ情報設定
        /// <summary>
        /// 全プリンタ情報XMLからプリンタ情報とデバイスIF初期化情報を作成する
        /// </summary>
        /// <param name="printerTbl">オペレーション画面用プリンタ情報</param>
        /// <param name="DevIfIni">デバイスIF初期化情報</param>
        private void setPrinterData(out List<OpeScreenPrinter_Item> printerTbl,
                                    out ZENROTIX.OutDeviceIf.OutDevice4TalmevexPrinter.T_NKCPRINTER_INI_INF DevIfIni)
        {
            // prnCount sizes the multiPrn array. prnIndex is the next free slot in it and advances
            // only for printers that pass the filter, so the array fills without gaps.
            int prnCount = 0;
            int prnIndex = 0;

            printerTbl = new List<OpeScreenPrinter_Item>();
            // Because the structure starts from default, every field not set below keeps its
            // default value. When no printer qualifies, multiPrn is never assigned here.
            DevIfIni = default(ZENROTIX.OutDeviceIf.OutDevice4TalmevexPrinter.T_NKCPRINTER_INI_INF);

            ALLPRNXML allPrnXml;
            XmlAccess.XMLFile2Struct<ALLPRNXML>(CRegAcc.getAllPrinterInfoPath(), out allPrnXml);

            // Only the shared screen printer list is emptied here; the new entries go to
            // printerTbl, not into this list.
            m_opeScrnVal.opeScrnData.printer.Clear();

            //対象プリンタ数を数える
            for (int i = 0; i < allPrnXml.m_VPrinters_Info.Count; i++)
            {
                var prnInfo = allPrnXml.m_VPrinters_Info[i];
                // A printer counts only when m_FIF_Kind is below 3 and its first custom
                // machine-type name exists and is not empty. For example, kinds 0, 1 and 3 with
                // names all set give prnCount 2. The second loop repeats this exact test, and the
                // two must stay identical, or prnIndex can run past the array or leave trailing
                // slots unfilled.
                if (prnInfo.m_FIF_Kind < 3
                    && prnInfo.m_VCustom_MachineTypeName.Count > 0
                    && prnInfo.m_VCustom_MachineTypeName[0] != string.Empty)
                {
                    prnCount++;
                }
            }

            if (prnCount > 0)
            {
                // One slot is allocated per counted printer.
                DevIfIni.TalmevexPrnIni.multiPrn = new MultiPrinterInf[prnCount];

                for (int j = 0; j < allPrnXml.m_VPrinters_Info.Count; j++)
                {
                    var prnInfo = allPrnXml.m_VPrinters_Info[j];
                    if (!(prnInfo.m_FIF_Kind < 3
                          && prnInfo.m_VCustom_MachineTypeName.Count > 0
                          && prnInfo.m_VCustom_MachineTypeName[0] != string.Empty))
                    {
                        // Entries that fail the filter are skipped without advancing prnIndex.
                        continue;
                    }

                    //デバイスIF初期化情報
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IN_InterfaceKind = (uint)prnInfo.m_FIF_Kind;
                    // m_VIPAddress, m_VMachineTypeName and m_VIF_Version are read at index 0 with
                    // no count check, so each qualifying printer needs at least one element in
                    // each. An empty list throws ArgumentOutOfRangeException and stops the whole
                    // build.
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IN_IpAddr = string.Copy(prnInfo.m_VIPAddress[0]);
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IN_SystemName = prnInfo.m_VMachineTypeName[0];
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IF_Version = prnInfo.m_VIF_Version[0];

                    // Only when RunningMode.IsEZSMMode is true are the existence flag copied and
                    // the online flag forced to false; otherwise both keep their default values.
                    if (RunningMode.IsEZSMMode())
                    {
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].prnState = prnInfo.m_FIsExist;
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IsOnline = false;
                    }

                    // A missing NPS kind falls back to 0, as do the duplex and dispenser fields
                    // below.
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].NPS_Kind
                        = (prnInfo.m_VNPS_Kind.Count > 0) ? prnInfo.m_VNPS_Kind[0] : 0;

                    // Interface kind 0 gets fixed placeholder values: setting number 0 and
                    // single-space strings rather than empty ones.
                    if (DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IN_InterfaceKind == 0)
                    {
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].SettingNumber = 0;
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].SerialNumber = " ";
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].UnitName = " ";
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].SoftName = " ";
                    }
                    else
                    {
                        // For any other kind, each missing list falls back to a default. For
                        // example, a printer with empty m_VUnitNo and m_VSerialNumber lists gets
                        // SettingNumber 1 and SerialNumber "1", and an empty m_VSoft_Info gives
                        // the fixed soft-name literal.
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].SettingNumber
                            = (prnInfo.m_VUnitNo.Count > 0) ? prnInfo.m_VUnitNo[0] : 1;
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].SerialNumber
                            = (prnInfo.m_VSerialNumber.Count > 0) ? prnInfo.m_VSerialNumber[0] : "1";
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].UnitName = prnInfo.m_VCustom_MachineTypeName[0];
                        DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].SoftName
                            = (prnInfo.m_VSoft_Info.Count > 0) ? prnInfo.m_VSoft_Info[0] : "QSS-3601_02";
                    }

                    string pomLogPath;
                    string npsLogPath;
                    // getPomIni writes both ini files to disk right away, keyed by the system name
                    // and IP just stored in this slot, and returns their full paths.
                    getPomIni(out pomLogPath, out npsLogPath,
                              DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IN_SystemName,
                              DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IN_IpAddr);
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].PomLogPath = pomLogPath;
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].NpsLogPath = npsLogPath;

                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IsDuplexPrinter
                        = (prnInfo.m_VIsDuplexPrinter.Count > 0) ? prnInfo.m_VIsDuplexPrinter[0] : 0;
                    DevIfIni.TalmevexPrnIni.multiPrn[prnIndex].IsDispenserConnect
                        = (prnInfo.m_VIsDispenserConnect.Count > 0) ? prnInfo.m_VIsDispenserConnect[0] : 0;

                    // The index can move on before the screen item is built because the screen
                    // item does not use it.
                    prnIndex++;

                    //オペレーション画面用プリンタ情報
                    OpeScreenPrinter_Item printerItem = new OpeScreenPrinter_Item();
                    // Unlike the device structure, the screen item copies each field only when its
                    // list is non-empty and otherwise keeps the item's own default.
                    if (prnInfo.m_VUnitNo.Count > 0)
                    {
                        printerItem.UnitNo = prnInfo.m_VUnitNo[0];
                    }
                    if (prnInfo.m_VCustom_MachineTypeName.Count > 0)
                    {
                        printerItem.Custom_MachineTypeName = prnInfo.m_VCustom_MachineTypeName[0];
                    }
                    if (prnInfo.m_VMachineTypeName.Count > 0)
                    {
                        printerItem.MachineTypeName = prnInfo.m_VMachineTypeName[0];
                    }
                    if (prnInfo.m_VSerialNumber.Count > 0)
                    {
                        printerItem.SerialNumber = prnInfo.m_VSerialNumber[0];
                    }
                    if (prnInfo.m_VIPAddress.Count > 0)
                    {
                        printerItem.IPAddress = prnInfo.m_VIPAddress[0];
                    }
                    if (prnInfo.m_VSoft_Info.Count > 0)
                    {
                        printerItem.Soft_Info = prnInfo.m_VSoft_Info[0];
                    }
                    if (prnInfo.m_VMacAddress.Count > 0)
                    {
                        printerItem.MacAddress = prnInfo.m_VMacAddress[0];
                    }
                    // Example: m_FIF_Kind 1 with first NPS kind 1 gives true, while kind 1 with
                    // NPS kind 0, or kind 2 with any NPS kind, gives false.
                    printerItem.IsCommercialPrinter = (prnInfo.m_FIF_Kind == 1
                                                       && prnInfo.m_VNPS_Kind.Count > 0
                                                       && prnInfo.m_VNPS_Kind[0] == 1);
                    printerItem.IsDuplexPrinter
                        = (prnInfo.m_VIsDuplexPrinter.Count > 0) ? prnInfo.m_VIsDuplexPrinter[0] : 0;
                    // These two values are fixed to 0 and false on every item here rather than
                    // read from the XML.
                    printerItem.IsProPrinter = 0;
                    printerItem.PrinterOnLineFlg = false;
                    if (prnInfo.m_VOriginalMachineTypeName.Count > 0)
                    {
                        printerItem.OriginalMachineTypeName = prnInfo.m_VOriginalMachineTypeName[0];
                    }

                    printerTbl.Add(printerItem);
                }
            }

            // These common fields are set whether or not any printer qualified.
            DevIfIni.DevCmnIni.szLogPath = string.Copy(Application.StartupPath);
            DevIfIni.DevCmnIni.uiLogOut = 1;
            DevIfIni.TalmevexPrnIni.szHostName = string.Copy(Environment.MachineName);
            DevIfIni.TalmevexPrnIni.szUserName = string.Copy(Environment.UserName);
        }

        /// <summary>
        /// POM/NPSのログ設定iniファイルを作成する
        /// </summary>
        /// <param name="pomLogPath">POMログ設定iniファイルパス</param>
        /// <param name="npsLogPath">NPSログ設定iniファイルパス</param>
        /// <param name="systemName">システム名</param>
        /// <param name="ipName">IPアドレス</param>
        private void getPomIni(out string pomLogPath, out string npsLogPath, string systemName, string ipName)
        {
            //ファイル名に使用できない文字を置換する
            foreach (char invalidChar in Path.GetInvalidPathChars())
            {
                // Only systemName is sanitized; ipName goes into the file names exactly as passed.
                systemName = systemName.Replace(invalidChar, '_');
            }
            // This second list adds characters outside the invalid-path set, such as the path
            // separators, colon and wildcard marks, so the name stays a single file-name
            // component. For example, "A/B:C" becomes "A_B_C".
            foreach (char invalidChar in new char[] { '\\', '!', '"', '#', '$', '%', '&', '\'', '*', '?', '/', ':', ';', ',' })
            {
                systemName = systemName.Replace(invalidChar, '_');
            }

            string tempPath = CCommonCtrlConfig.contConfig.PathReference.TempPath;
            // GetFullPath normalizes the combined path, and a relative TempPath is resolved
            // against the process's current directory.
            pomLogPath = Path.GetFullPath(tempPath + "\\pomLog_" + systemName + "_" + ipName + ".ini");
            npsLogPath = Path.GetFullPath(tempPath + "\\npsLog_" + systemName + "_" + ipName + ".ini");

            // The log file name is built from a relative path, so GetFullPath resolves it against
            // the current directory at the time of this call, not against the executable's folder.
            // Both files set all four level keys to 0 and maxfilenum to 8.
            string[] pomIni = new string[]
            {
                "[log]",
                "logger=POM_" + systemName,
                "memorysize=1",
                "filename=" + Path.GetFullPath("..\\..\\..\\common\\logData\\POM_" + systemName + "_" + ipName + ".log"),
                "levelfatal=0",
                "levelwarn=0",
                "levelinfo=0",
                "leveldebug=0",
                "maxfilenum=8"
            };
            // WriteAllLines creates or overwrites the file on every call, so any hand edits are
            // replaced. Encoding.Default is the platform's default encoding.
            File.WriteAllLines(pomLogPath, pomIni, Encoding.Default);

            string[] npsIni = new string[]
            {
                "[log]",
                "logger=NPS_" + systemName,
                "memorysize=1",
                "filename=" + Path.GetFullPath("..\\..\\..\\common\\logData\\NPS_" + systemName + "_" + ipName + ".log"),
                "levelfatal=0",
                "levelwarn=0",
                "levelinfo=0",
                "leveldebug=0",
                "maxfilenum=8"
            };
            // The NPS file differs from the POM file only in its logger prefix and file names.
            File.WriteAllLines(npsLogPath, npsIni, Encoding.Default);
        }
        #endregion

        #region プロセス間通信
        /// <summary>
        /// メッセージシステムが起動しているかチェックする
        /// </summary>
        /// <returns>true: 起動済み false: 未起動</returns>
        private bool MessageSystemStartCheck()
        {
            bool bRet = false;

            // A fresh client is made on each call, and the result only shows whether the message
            // system's IPC name could be opened for sending.
            CTalmevexIpcClient ipcClient = new CTalmevexIpcClient();
            // An OK result is taken to mean the message system is running; any other result is
            // logged with its value and gives false.
            eTalmevexIpcResult res = ipcClient.BeginMessageSend(CRegAcc.getIpcName(eRegAcc_MODULE.MESSAGE_SYSTEM), false, 11);
            if (res == eTalmevexIpcResult.TALMEVEX_IPC_OK)
            {
                bRet = true;
            }
            else
            {
                m_OrderLog.LogToMemory(0, "MessageSystemStartCheck() : res = " + res.ToString());
            }
            // EndMessageSend runs on both paths, so the client is closed whether or not the begin
            // call succeeded.
            ipcClient.EndMessageSend();

            return bRet;
        }

        /// <summary>
        /// プロセス間通信の受信設定を行い、受信を開始する
        /// </summary>
        public void PrimaryRecivedThread()
        {
            m_OrderLog.LogToMemory(3, "プロセス間通信に使用するコールバック関数の設定");

            // The name and table size are set before any callback is added, and receiving starts
            // only after every handler and the error callback are registered.
            m_IpcServer.SetIpcName(CRegAcc.getIpcName(eRegAcc_MODULE.MANAGE_ORDER));
            // The registrations below total 64 command codes (10 + 2 + 52), so weigh that count
            // against this size when adding codes.
            m_IpcServer.SetCallbackTblSize(70);

            // Every code in this list and in restCommands goes to the shared IpcRxFunc; only
            // 0x7001 and 0x7004 get handlers of their own.
            uint[] firstCommands = new uint[]
            {
                0x2001, 0x4001, 0x2002, 0x4002, 0xB300, 0xB301, 0xB308, 0xB309, 0xB30D, 0x3804
            };
            foreach (uint command in firstCommands)
            {
                m_IpcServer.SetCallbackFunc(command, new TALMEVEX_IPC_CALLBACK(IpcRxFunc));
            }

            m_IpcServer.SetCallbackFunc(0x7001, new TALMEVEX_IPC_CALLBACK(IpcRxFunc7001));
            m_IpcServer.SetCallbackFunc(0x7004, new TALMEVEX_IPC_CALLBACK(IpcRxFunc7004));

            uint[] restCommands = new uint[]
            {
                0xB302, 0xB303, 0xB304, 0xB305, 0xB306, 0xB307, 0xB30B, 0xB30C,
                0xC301, 0xC302, 0xC304,
                0x2321, 0x2320, 0x2330, 0x2350,
                0x4300, 0x4301, 0x4302, 0x4303, 0x4305, 0x4307,
                0xB30A,
                0x3800, 0x3801, 0x3803,
                0x2322, 0x2326,
                0x8000, 0x8001, 0x8002, 0x8003, 0x8004, 0x8005, 0x8006, 0x8007,
                0x2351, 0x2352, 0x2360,
                0x3C54, 0x3C58, 0x3C5A, 0x3C5C, 0x3C50, 0x3C53, 0x3C5E,
                0x3805, 0x3806,
                0xB30E, 0xB30F, 0xB320, 0x1200, 0xB321
            };
            foreach (uint command in restCommands)
            {
                m_IpcServer.SetCallbackFunc(command, new TALMEVEX_IPC_CALLBACK(IpcRxFunc));
            }

            // ErrCallbackFunc is the single error callback for this server.
            TALMEVEX_IPC_ERR_CALLBACK errCallback = new TALMEVEX_IPC_ERR_CALLBACK(ErrCallbackFunc);
            m_IpcServer.SetErrCallbackFunc(errCallback);

            ((CTalmevexIpcCommon)m_IpcServer).debugMode = false;
            ((CTalmevexIpcCommon)m_IpcServer).traceMode = false;

            m_IpcServer.BeginMessageReceive(0);
        }
        #endregion

        #region 起動メーソッド
        /// <summary>
        /// すでに起動していないかチェックして、起動済みならその旨表示する            
        /// </summary>
        /// <returns>true: 未起動 false: 起動済み</returns>
        public bool IctrlSTARTCheck()
        {            
            // The default false means "already running". It flips to true only when the image
            // controller's IPC name cannot be opened.
            bool bRet = false;

            CTalmevexIpcClient ipcClient = new CTalmevexIpcClient();

            // A successful open means something already answers on that name, so the client is
            // closed and attention 15011 is shown with index 2.
            if (ipcClient.BeginMessageSend(CRegAcc.getIpcName(eRegAcc_MODULE.IMG_CONTROLLER), 
                                           false, 14) == eTalmevexIpcResult.TALMEVEX_IPC_OK)
            {
                ipcClient.EndMessageSend();
                // This is a named system semaphore with an initial count of 0, so the WaitOne
                // below blocks until it is released. If a semaphore of that name already exists,
                // it is opened instead and its current count applies.
                commonGlobal.ErrAttn15011Semaphore[2] = new Semaphore(0, 10, "ErrAttn15011Semaphore_2");
                CtrlCommon.DispErrorAttention(15011, 2);
                // The method returns only after that release, still with false.
                commonGlobal.ErrAttn15011Semaphore[2].WaitOne();
            }
            else
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// inposコントローラのスタート
        /// 画像連携制御
        /// </summary>
        /// <returns>BOOL</returns>
        public bool inpCtrlStart()
        {
            bool bRet = true;
            try
            {
                // The started Process is kept in slot 0; slots 1 and 2 are filled by PRMStart and
                // POSConnectorStart.
                moduleProcess[0]
                    = System.Diagnostics.Process.Start(CRegAcc.getExeName(eRegAcc_MODULE.IMG_CONTROLLER));
            }
            catch (System.Exception ex)
            {
                // Any exception from Process.Start, such as a missing executable, is logged with
                // its message, type and stack trace before the attention is shown.
                m_OrderLog.LogToMemory(0, 
                                        CRegAcc.getExeName(eRegAcc_MODULE.IMG_CONTROLLER) + " not exists :"
                                        + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                commonGlobal.ErrAttn15012Semaphore[3]
                    = new Semaphore(0, 10, "ErrAttn15012Semaphore_3");
                CtrlCommon.DispErrorAttention(15012, 3);
                // As in the check methods, the thread blocks here until the named semaphore is
                // released and then returns false, leaving moduleProcess[0] unassigned by this
                // call.
                commonGlobal.ErrAttn15012Semaphore[3].WaitOne();
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// すでに起動していないかチェックして、起動済みならその旨表示する            
        /// </summary>
        /// <returns>true: 未起動 false: 起動済み</returns>
        private bool PrmStartCheck()
        {
            // This follows the same pattern as IctrlSTARTCheck, but for the PRM controller's IPC
            // name with 13, and it uses index 1 of the 15011 semaphore array.
            bool bRet = false;

            CTalmevexIpcClient m_IpcClient
                = new CTalmevexIpcClient();

            if (m_IpcClient.BeginMessageSend(CRegAcc.getIpcName(eRegAcc_MODULE.PRM_CONTROLLER), 
                                             false, 13) == eTalmevexIpcResult.TALMEVEX_IPC_OK)
            {
                m_IpcClient.EndMessageSend();
                commonGlobal.ErrAttn15011Semaphore[1] = new Semaphore(0, 10, "ErrAttn15011Semaphore_1");
                CtrlCommon.DispErrorAttention(15011, 1);
                commonGlobal.ErrAttn15011Semaphore[1].WaitOne();
            }
            else
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// PRMのスタート
        /// </summary>
        /// <returns>BOOL</returns>
        public bool PRMStart()
        {
            bool bRet = true;
            try
            {
                // The PRM controller is started with the argument string "-controller MAIN", and
                // its process goes into slot 1.
                moduleProcess[1]
                    = System.Diagnostics.Process.Start(CRegAcc.getExeName(eRegAcc_MODULE.PRM_CONTROLLER), "-controller MAIN");
            }
            catch (System.Exception ex)
            {
                m_OrderLog.LogToMemory(0, 
                                        CRegAcc.getExeName(eRegAcc_MODULE.PRM_CONTROLLER) + " not exists :"
                                        + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // This failure uses index 2 of the 15012 semaphore array, separate from index 3 in
                // inpCtrlStart, so the two waits use differently named semaphores.
                commonGlobal.ErrAttn15012Semaphore[2]
                    = new Semaphore(0, 10, "ErrAttn15012Semaphore_2");
                CtrlCommon.DispErrorAttention(15012, 2);
                commonGlobal.ErrAttn15012Semaphore[2].WaitOne();
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// ポス連携コントローラのスタート
        /// </summary>
        /// <returns>BOOL</returns>
        public bool POSConnectorStart()
        {
            bool bRet = true;
            try
            {
                // The process goes into slot 2 and is started with no arguments.
                moduleProcess[2]
                    = System.Diagnostics.Process.Start(CRegAcc.getExeName(eRegAcc_MODULE.POS_CONNECTOR));
            }
            catch (System.Exception ex)
            {
                m_OrderLog.LogToMemory(0, 
                                        CRegAcc.getExeName(eRegAcc_MODULE.POS_CONNECTOR) + " not exists : "
                                        + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // This failure uses attention code 15010 and the SIX_SETTING_NUM slot of its
                // semaphore array, and the semaphore name is a fixed literal.
                commonGlobal.ErrAttn15010Semaphore[SIX_SETTING_NUM]
                    = new Semaphore(0, 10, "ErrAttn15010Semaphore_12");
                CtrlCommon.DispErrorAttention(15010, SIX_SETTING_NUM);
                commonGlobal.ErrAttn15010Semaphore[SIX_SETTING_NUM].WaitOne();
                bRet = false;
            }

            return bRet;
        }
        #endregion

        #region 固定化アクセス
        /// <summary>
        /// 共有readonly属性解除（ファイル含む）
        /// </summary>
        /// <param name="dir"></param>
        private void RemoveReadonlyDirectory(string dir)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            // The walk covers dir itself and everything beneath it.
            RemoveReadonlyAttribute(dirInfo);
        }

        /// <summary>
        /// 指定ディレクトリ以下のreadonly属性を解除する。
        /// </summary>
        /// <param name="dirInfo"></param>
        private void RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            //基のディレクトリの属性を削除
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Assigning Normal replaces the whole attribute set, not just the read-only bit,
                // so flags such as Hidden or System on this directory are cleared too. Entries
                // that are not read-only keep their attributes.
                dirInfo.Attributes = FileAttributes.Normal;
            }

            //基のディレクトリからファイル参照して、属性を削除
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // The same replacement applies to each file directly inside this directory.
                    fileInfo.Attributes = FileAttributes.Normal;
                }
            }

            //基のディレクトリの配下のディレクトリを参照して、さらに同じことする
            foreach (DirectoryInfo childDirInfo in dirInfo.GetDirectories())
            {
                // Recursion goes one level per subdirectory depth. An exception from GetFiles or
                // GetDirectories, such as denied access, propagates out and leaves the remaining
                // entries unchanged.
                RemoveReadonlyAttribute(childDirInfo);
            }
        }
        #endregion

        #region ラベル出力設定
        /// <summary>
        /// ラベル出力用Config.iniのラベル出力有無と店舗番号を更新する
        /// </summary>
        private void UpdateDymoConfigIni()
        {
            // These defaults are written when the config lookups fail or find nothing: label
            // output on ("1") and store ID "00000".
            string label = "1";
            string storeId = "00000";
            string configPath = Path.Combine(CRegAcc.getPCPInstallPath(), "LabelOut\\Config.ini");

            try
            {
                // Only the first entry of this list supplies the store number, which replaces the
                // default with its ToString form.
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0)
                {
                    storeId = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FStoreNumber.ToString();
                }

                // The folder is created before the ini write, and CreateDirectory does nothing if
                // it already exists. It sits after the store-number read, so an exception there
                // skips it.
                Directory.CreateDirectory(Path.GetDirectoryName(configPath));

                //Standard CDのラベル印刷設定を参照
                foreach (MediaOutService service in CCommonMediaOutConfigXml.MediaOutConfigXml.m_VMediaOutService)
                {
                    // The match is case-insensitive, and the loop stops at the first service with
                    // that name whether or not it changes the label. The label becomes "0" only
                    // when that service's first print-label value is 0; an empty list or any other
                    // value keeps "1".
                    if (string.Compare(service.m_FName, "Standard CD", true) == 0)
                    {
                        if (service.m_VPrintLabel.Count > 0 && service.m_VPrintLabel[0] == 0)
                        {
                            label = "0";
                        }
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors here are only logged, and the second block still runs with whatever label
                // and storeId held when the exception occurred.
                writeBootLog(0, "UpdateDymoConfigIni failed: " + ex.Message);
            }

            try
            {
                string section = "Config";
                // Both keys go into the Config section. WritePrivateProfileString returns nonzero
                // on success, and the two results are logged along with the values rather than
                // checked.
                uint retLabel = CTalmevexWin32API.WritePrivateProfileString(section, "Label", label, configPath);
                uint retStoreId = CTalmevexWin32API.WritePrivateProfileString(section, "StoreID", storeId, configPath);
                writeBootLog(3, string.Format("UpdateDymoConfigIni: ret1={0}, ret2={1}, Label={2}, StoreID={3}",
                                              retLabel, retStoreId, label, storeId));
            }
            catch (System.Exception ex)
            {
                writeBootLog(0, "UpdateDymoConfigIni failed: " + ex.Message);
            }
        }

        /// <summary>
        /// 共有フォルダを作成するかどうか
        /// </summary>
        /// <returns>true: 作成する</returns>
        public bool IsMakeShareFolder()
        {
            // The decision is taken entirely by StatusFileManagement.IsMakeFolderOrFile.
            return StatusFileManagement.IsMakeFolderOrFile();
        }
        #endregion
    }
}
