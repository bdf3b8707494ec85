/*
 * Handles the controller's startup and shutdown chores: it checks whether the order-import
 * application is running, launches the converter executable and the setting module, creates and
 * network-shares the OrderStatus folder and its NF watch subfolder, and pulls system, printer and
 * profile data through m_OD4EZSM. It also validates the EZSM configuration and removes order
 * folders and the printer-group-limit file. Many methods log a failure to m_OrderLog or the boot
 * log and return false instead of throwing. Several error paths store a named semaphore with an
 * initial count of zero in commonGlobal, ask CtrlCommon to show an attention, then block on
 * WaitOne, so the calling thread halts until that semaphore is released elsewhere.
 * SettingModuleStart hooks the module's Exited event, which turns process exit into a SETTING_END
 * message on m_QueueBuffer.
 */
using System;
using System.IO;
using System.Threading;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageOrder;

using System.Diagnostics;
using System.ServiceProcess;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// Main Control
    /// </summary>
    public partial class MainControl
    {
        #region メイン コントロール

        /// <summary>
        /// Ｐｉｘｏｌｏｇｙオーダー取込管理アプリケーションの起動確認
        /// </summary>
        public bool PixologyStartCheck()
        {
            string strExeName;

            // The process snapshot is taken outside the try, so an exception from GetProcesses
            // reaches the caller instead of being logged here.
            System.Diagnostics.Process[] processCollection = System.Diagnostics.Process.GetProcesses();
            try
            {
                // Ｐｉｘｏｌｏｇｙオーダー取込管理アプリケーションのパスを取得
                strExeName = ZENROTIX.Controller.Common.CRegAcc.getExeName(eRegAcc_MODULE.F_PIXOLOGY_ORDER);

                // ウィンドウが表示されているプロセスの中よりＰｉｘｏｌｏｇｙオーダー取込管理アプリケーションのプロセスを取得
                foreach (Process Proc in processCollection)
                {
                    // Only processes that own a main window are compared. Reading MainModule on an
                    // inaccessible process can throw, and that exception ends the whole loop in
                    // the catch, which returns false.
                    if (Proc.MainWindowHandle != (System.IntPtr)0)
                    {        // 起動したＦＰ－ＥＺＳＭからのウィンドウハンドルチェックを入れる
                        // This is an exact, case-sensitive string comparison of the module path
                        // against the registry value, so a path that differs only in case or form
                        // does not match.
                        if (Proc.MainModule.FileName == strExeName)
                        {
                            // The matched process is kept for later use and the search stops at
                            // the first match.
                            m_FPixologyModuleProcess = Proc;

                            RunningMode.ExePixology = true;

                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_OrderLog.LogToMemory(0, ZENROTIX.Controller.Common.CRegAcc.getExeName(eRegAcc_MODULE.F_PIXOLOGY_ORDER) + " Retrieval failure :" + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return false;
            }

            // True means the scan finished without an exception, not that the application was
            // found. Only RunningMode.ExePixology records whether it was found.
            return true;
        }

        // ------------------------------------------------------------------------
        // 機　能：SPCオーダー変換ソフト起動確認
        // 戻り値：true –OK
        //         false –NG
        // ------------------------------------------------------------------------
        public bool SPCOrderConverterSoftwareStart()
        {
            // If the executable is missing, nothing is started and the result stays true. Only an
            // exception during the check or the launch yields false.
            bool ret = true;

            // The relative path is resolved against the current working directory, so the result
            // depends on where the process was started.
            string strpath = System.IO.Path.GetFullPath("..\\..\\..\\BrabeNix\\Bin\\BrabeNix.exe");

            try
            {
                // Ｓｙｓｔｅｍ配下モジュール
                if (System.IO.File.Exists(strpath))
                {
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.FileName = "BrabeNix.exe";
                    // The bare FileName is paired with this working directory. The same relative
                    // path is used for the existence check above.
                    processInfo.WorkingDirectory = System.IO.Path.GetFullPath("..\\..\\..\\BrabeNix\\Bin");
                    m_SPCOrderConverterSoftwareProcess = System.Diagnostics.Process.Start(processInfo);
                }
            }
            catch (System.Exception ex)
            {
                m_OrderLog.LogToMemory(0, strpath + " not exists : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // Attn.15010 SPCオーダ変換ソフトが起動していません
                // bindex:14
                commonGlobal.ErrAttn15010Semaphore[14] = new Semaphore(0, 10, "ErrAttn15010Semaphore_14");
                CtrlCommon.DispErrorAttention(15010, 14);
                commonGlobal.ErrAttn15010Semaphore[14].WaitOne();
                // エラー
                ret = false;
            }
            return ret;
        }
        // 確認画面用CEditWebTemplate.iniの書き換え
        public void ChangeEditWebTemplateIni(string EditWebTemplateIniPath)
        {
            // The file is read and rewritten in Shift_JIS, so its encoding is preserved.
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
            string[] lines = System.IO.File.ReadAllLines(EditWebTemplateIniPath, enc);
            // Each matched line moves the write index back by one and then writes four entries,
            // which is two more slots than a normal line uses. The ten extra slots therefore cover
            // up to five matches. Unused trailing slots stay null and are written out as empty
            // lines.
            string[] OseHenList = new string[lines.Length + 10];
            bool OseHenFlg = false;
            int i = 0;
            foreach (string stLine in lines)
            {
                // The match needs the exact trimmed text, spacing included. Any edit to the
                // password line in the ini file stops this rewrite.
                if (stLine.Trim() == "drawdata= 71, 957, 827, 53, 10.0, MS P Gothic, -, 000000, 43414, password")
                {
                    // 元のパスワード項目の位置を下にして、元のタイトルは消す、値は上にしてある
                    i--;
                    OseHenList[i++] = ";ダウンロード用パスワードタイトル";
                    OseHenList[i++] = "drawdata= 71, 960, 470, 53, 10.0, MS P Gothic, -, 000000, 43414, passwordT";

                    OseHenList[i++] = ";ダウンロード用パスワード";
                    OseHenList[i++] = "drawvalue= 541, 957, 357, 53, 12.0, MS P Gothic, -, FF0000, password";
                    OseHenFlg = true;
                }
                else
                {
                    OseHenList[i++] = stLine;
                }
            }
            // The file is rewritten only when at least one match was replaced. No exception
            // handling here, so read or write errors reach the caller.
            if (OseHenFlg)
            {
                System.IO.File.WriteAllLines(EditWebTemplateIniPath, OseHenList, enc);
            }
        }

        // ------------------------------------------------------------------------
        // 機　能：FPixologyオーダー共有フォルダ作成関数
        //         共有名“OrderStatus”を作成
        // 戻り値：true –OK
        //         false –NG
        // ------------------------------------------------------------------------
        public bool PixologyCreateFolder()
        {
            string strOrderStatusPath;
            bool ret = true;

            try
            {
                strOrderStatusPath = CRegAcc.getInstallPath();
                // An empty install path returns false at once, without an attention or a log
                // entry.
                if (strOrderStatusPath == string.Empty)
                {
                    return false;
                }
                strOrderStatusPath += "\\LogExtern\\OrderStatus";
                // CreateDirectory is a no-op when the folder exists. The check only keeps the
                // intent explicit.
                if (!Directory.Exists(strOrderStatusPath))
                {
                    // 共有フォルダが存在しない時だけ作成
                    Directory.CreateDirectory(strOrderStatusPath);
                }

                // 共有メニュー用構造体変数
                SHARE_INFO_502 share_info;


                // 共有メニュー用構造体変数初期化
                share_info = new SHARE_INFO_502();
                share_info.NetName = "OrderStatus";					// 共有ネット名
                share_info.ShareType = SHARE_TYPE.DISK;				// 共有リソースのタイプ
                share_info.Remark = "";								// 共有リソースのメモ
                share_info.Parmissions = 0;							// 共有リソースのアクセス権
                // A MaxUsers value of -1 asks NetShareAdd for an unlimited user count.
                share_info.MaxUsers = -1;							// 最大ユーザー数
                share_info.CurrentUsers = 0;							// 共有の開始時点の、リソース上のユーザー数
                share_info.Path = strOrderStatusPath;        // 共有ローカルパス
                share_info.Password = null;							// 共有リソースのパスワード
                UInt32 Dummy = 0;
                // serverd 取得
                UInt32 iRet = NetShareAdd(null, 502, ref share_info, out Dummy);
                
                NET_SHARE_ERROR share_ret = (NET_SHARE_ERROR)iRet;
                UInt32 SubNo;

                // An existing share (NERR_DUPLICATESHARE) counts as success in both branches
                // below, so calling this on every start is harmless.
                if(share_ret != NET_SHARE_ERROR.NERR_SUCCESS)
                {
                    // The two branches report differently. With the scheduler installed, a failure
                    // shows attention 15000, blocks on the semaphore and returns false. Otherwise
                    // it shows attention 10039 with a sub-number, does not block, and still
                    // returns true.
                    if(StatusFileManagement.IsSchedulerInstalled())
                    {
                        // ご使用のEZスキャンサーバは本ソフトウェアをサポートしていない場合があります。動作保証しているサーバであるかご確認ください。内部処理エラー(SubNo:〜)が発生しました。
                        // attn:15000
                        // bindex:21
                        switch(share_ret)
                        {
                            case NET_SHARE_ERROR.NERR_DUPLICATESHARE:
                                // 既に共有済み
                                break;

                            // The listed codes and the default case run identical code, so every
                            // non-duplicate error ends the same way in this branch.
                            case NET_SHARE_ERROR.ERROR_ACCESS_DENIED:
                            case NET_SHARE_ERROR.ERROR_INVALID_NAME:
                            case NET_SHARE_ERROR.ERROR_INVALID_LEVEL:
                            case NET_SHARE_ERROR.ERROR_INVALID_PARAMETER:
                            case NET_SHARE_ERROR.NERR_UNKNOWNDEVDIR:
                            case NET_SHARE_ERROR.NERR_REDIRECTEDPATH:
                            case NET_SHARE_ERROR.NERR_BUFTOOSAMALL:
                                // ご使用のEZスキャンサーバは本ソフトウェアをサポートしていない場合があります。動作保証しているサーバであるかご確認ください。内部処理エラー(SubNo:〜)が発生しました。
                                // attn:15000
                                // bindex:21
                                commonGlobal.ErrAttn15000Semaphore[21] = new Semaphore(0, 10, "ErrAttn15000Semaphore_21");
                                CtrlCommon.DispErrorAttention(15000, 21);
                                commonGlobal.ErrAttn15000Semaphore[21].WaitOne();
                                // エラー
                                ret = false;
                                break;

                            default:
                                // ご使用のEZスキャンサーバは本ソフトウェアをサポートしていない場合があります。動作保証しているサーバであるかご確認ください。内部処理エラー(SubNo:〜)が発生しました。
                                // attn:15000
                                // bindex:21
                                commonGlobal.ErrAttn15000Semaphore[21] = new Semaphore(0, 10, "ErrAttn15000Semaphore_21");
                                CtrlCommon.DispErrorAttention(15000, 21);
                                commonGlobal.ErrAttn15000Semaphore[21].WaitOne();
                                // エラー
                                ret = false;
                                break;
                        }
                    }
                    else
                    {
                        // Example: ERROR_ACCESS_DENIED maps to sub-number 1, so attention 10039 is
                        // shown with SubNo 1.
                        if (share_ret != NET_SHARE_ERROR.NERR_DUPLICATESHARE)
                        {
                            SubNo = GetAttention10039SubNo(share_ret);
                            CtrlCommon.DispErrorAttention(10039, SubNo);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions from folder creation or the share call land here. They use the same
                // blocking attention 15000 as the scheduler branch, whether or not the scheduler
                // is installed.
                m_OrderLog.LogToMemory(0, "\\LogExtern\\OrderStatus not create :" + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                // ご使用のEZスキャンサーバは本ソフトウェアをサポートしていない場合があります。動作保証しているサーバであるかご確認ください。内部処理エラー(SubNo:〜)が発生しました。
                // attn:15000
                //bindex:21
                commonGlobal.ErrAttn15000Semaphore[21] = new Semaphore(0, 10, "ErrAttn15000Semaphore_21");
                CtrlCommon.DispErrorAttention(15000, 21);
                commonGlobal.ErrAttn15000Semaphore[21].WaitOne();
                ret = false;
            }
            return ret;
        }

        // 機∥能：OrderStatusフォルダを削除する
        //         停止処理内に入れる
        // 戻り値：なし
        public bool DeleteShareFolder()
        {
            try
            {
                // The folder name comes from StatusFileManagement, not from the install-path
                // string that PixologyCreateFolder builds.
                string folder_name = ZENROTIX.Controller.Common.StatusFileManagement.GetShareFolderName();
                if (System.IO.Directory.Exists(folder_name))
                {
                    // Without the recursive flag, deleting a folder that still holds files or
                    // subfolders such as NF throws. The catch below then logs it and returns
                    // false.
                    System.IO.Directory.Delete(folder_name);
                }

            }
            catch (System.Exception e)
            {
                m_OrderLog.LogToMemory(0, " DeleteShareFolder()");
                m_OrderLog.LogToMemory(0, " MESSAGE : " + e.Message);
                m_OrderLog.LogToMemory(0, " STACK TRACE : " + e.StackTrace);
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                // Only folder deletion is done here. The network share created by NetShareAdd is
                // not removed in this method.
                return false;
            }
            return true;
        }

        // ------------------------------------------------------------------------
        // 機　能：サブ番号を取得
        // 引　数：NET_SHARE_ERROR列挙型
        // ------------------------------------------------------------------------
        private static UInt32 GetAttention10039SubNo(NET_SHARE_ERROR ShareError)
        {
            // Codes without their own case, including ERROR_INVALID_LEVEL and
            // ERROR_INVALID_PARAMETER, fall to the default sub-number 10. Sub-number 5 is never
            // produced.
            switch (ShareError)
            {
                case NET_SHARE_ERROR.ERROR_ACCESS_DENIED:   //0x00000005
                    return 1;

                case NET_SHARE_ERROR.ERROR_INVALID_NAME:        //0x0000007B
                    return 2;

                case NET_SHARE_ERROR.NERR_UNKNOWNDEVDIR:    //0x00000847
                    return 3;

                case NET_SHARE_ERROR.NERR_REDIRECTEDPATH:   //0x00000846
                    return 4;

                case NET_SHARE_ERROR.NERR_BUFTOOSAMALL:     //0x00000866
                    return 6;

                default:
                    return 10;
            }
        }

        // ------------------------------------------------------------------------
        // 機　能：監視イベント用の「NF」フォルダを作る
        // 戻り値：
        // ------------------------------------------------------------------------
        private bool CreateWatchFolder()
        {
            string folder_name;

            // <共有フォルダの下にNFフォルダを作成する>。パスはreagのLogExtern/OrderStatus配下
            folder_name = ZENROTIX.Controller.Common.CRegAcc.getInstallPath() + "\\LogExtern\\OrderStatus\\NF";
            try
            {
                // コントロールApp.が先に動いている可能性があるため、共有フォルダの存在チェックを行う
                if (!Directory.Exists(ZENROTIX.Controller.Common.StatusFileManagement.GetShareFolderName()))
                {
                    CCommonLog.ctrCommonLog.LogToMemory(3, "CreateWatchFolder()  共有フォルダが存在しない");
                    return false;
                }

                // CreateDirectory succeeds without change when NF already exists.
                Directory.CreateDirectory(folder_name);
            }
            catch (System.Exception e)
            {
                // Failures go to the boot log, and the stack trace goes to the aqulog log rather
                // than m_OrderLog.
                writeBootLog(0, string.Format("{0}", folder_name) + " Make folder failure :" + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.aqulog, e.StackTrace);
                return false;
            }
            return true;
        }

        // ------------------------------------------------------------------------
        // 機　能：PU管理・EZImageIF管理・Spool管理モジュールから基準値取得
        // 戻り値：True 基準値取得成功
        //         False 基準値取得失敗(※処理継続)
        // ------------------------------------------------------------------------
        private bool GetSystemAcqusition()
        {
            // False covers two cases: the GetSystemInfo call itself failed, which logs nothing
            // here, or it returned a non-zero m_iResult, which is logged with that code.
            bool bRet = false;
            ZENROTIX.OutDeviceIf.OutDeviceIf.ZenrotixSystemInfo systemInfo = null;
            // ＳｙｓＩｎｆｏ取得
            if (m_OD4EZSM.GetSystemInfo(out systemInfo))
            {
                if (systemInfo.m_iResult != 0)
                {
                    writeBootLog(0, string.Format("GetSystemAcqusition() - Get System Acqusition Failed with error code = {0}  [NG]", systemInfo.m_iResult));
                    bRet = false;
                }
                else
                {
                    // The interface version is recorded only when m_iResult is zero.
                    RunningMode.NMPIFVersion = systemInfo.m_strInterfaceVersion;

                    writeBootLog(2, string.Format("GetSystemAcqusition() - Get System Acqusition Success"));

                    bRet = true;
                }
            }
            return bRet;
        }

        // ------------------------------------------------------------------------
        // 機　能：全プリンター情報取得(From OD)
        // 戻り値：True 取得成功
        //         False 取得失敗(※処理継続)
        // ------------------------------------------------------------------------
        private bool GetAllPrinterInfo()
        {
            bool bRet = false;

            string strResult = string.Empty;
            // 機能ID取得(ExecutePrintJob)
            string allPrinterInfoPath = ZENROTIX.Controller.Common.CRegAcc.getAllPrinterInfoPath();
            ZENROTIX.Controller.Common.XMLACC.ALLPRNXML allPrinterInfoMem = null;
            if (m_OD4EZSM.ExecutePrintJob(out strResult))
            {
                // XML文字列⇒メモリ変換
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(
                    ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLString2Mem(strResult),
                    out allPrinterInfoMem);
               
                // ALLPRNXMLをCDataManageのALLPRNXMLに変換して書き込む
                ZENROTIX.Controller.Common.UpdateAllPrinterInfo.WriteAllPrinterInfo(allPrinterInfoMem, allPrinterInfoPath);

                // Success is logged and reported only after the printer info has been written to
                // allPrinterInfoPath.
                writeBootLog(2, string.Format("GetPrinterData() AllPrinterInfo Acquisition Succeeded"));
                bRet = true;
            }
            else
            {
                writeBootLog(0, string.Format("GetPrinterData() AllPrinterInfo Acqusition Failed [NG} "));
            }
            return bRet;
        }

        // ------------------------------------------------------------------------
        // 機　能：Profileデータ取得(From OD)
        // 戻り値：True 基準値取得成功
        //         False 基準値取得失敗(※処理継続)
        // ------------------------------------------------------------------------
        private bool GetPrinterProfile()
        {
            bool bRet = false;

            // 機能ID取得(GetProfileData)
            if (m_OD4EZSM.GetProfileData())
            {
                // ＯＫ:Response(GetPrinterData)
                writeBootLog(2, string.Format("GetPrinterProfile() Profile data acquisition Succeeded"));
                bRet = true;
            }
            else
            {
                // ＮＧ:Response(GetPrinterData)
                writeBootLog(0, string.Format("GetPrinterProfile() Profile data acquisition Failed"));
            }
            return bRet;
        }

        /// <summary>
        /// 設定モジュール起動確認
        /// </summary>
        /// <returns></returns>
        private bool SettingModuleStart()
        {
            bool ret = true;

            try
            {
                // The module path comes from the registry and the module is started with the
                // argument "UPDATE". The process is kept in moduleProcess at the SETTING index.
                moduleProcess[(int)eRegAcc_MODULE.SETTING] = System.Diagnostics.Process.Start(ZENROTIX.Controller.Common.CRegAcc.getExeName(eRegAcc_MODULE.SETTING), "UPDATE");

                // 終了イベント有効化
                moduleProcess[(int)eRegAcc_MODULE.SETTING].EnableRaisingEvents = true;

                // 終了イベント追加
                moduleProcess[(int)eRegAcc_MODULE.SETTING].Exited += new EventHandler(this.SettingModuleUpdate_Exit);

                // This flag is cleared only after the launch and the event hookup both succeed. If
                // Start throws, it keeps its previous value.
                m_ResponceTable[7] = false;
            }
            catch (System.Exception ex)
            {
                writeBootLog(0, ZENROTIX.Controller.Common.CRegAcc.getExeName(eRegAcc_MODULE.SETTING) + " not exists : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// EZSMパラメータチェック
        /// </summary>
        private void CheckEZSMParameter()
        {
            bool blNode = true;
            // RemotePJP有効時は EZSM用パラメータはない
            if (RemotePJP.IsRemotePJPMode())
            {
                if (string.IsNullOrEmpty(RemotePJP.ServerUri))
                {
                    this.writeBootLog(0, string.Format("オーダー管理スレッド起動処理 : RemotePJP -ServerUri Empty.[Error 10033]"));
                    // Attention.10033 環境設定に異常が見つかりました。
                    CtrlCommon.DispErrorAttention(10033, 0);
                }
                return;
            }
            // EZSM用ノードチェック
            blNode = (CCommonConfigXml.configXml.m_VEZSM_Settings.Count > 0);
            if (blNode)
            {
                // EZSMフォルダパス
                blNode &= (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_FolderPath.Count > 0);
                if (blNode)
                {
                    blNode &= !string.IsNullOrEmpty(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_FolderPath[0]);
                }
                // EZSMサーバURL
                blNode &= (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_URL.Count > 0);
                if (blNode)
                {
                    blNode &= !string.IsNullOrEmpty(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_URL[0]);
                }
                // 設定モジュールで「サーバ用のユーザー名とパスワードを保存しない」場合は、
                // EZSMサーバ用のユーザー名とパスワードのタグは登録時にinvalidとして
                // ノードごと削除されている。
                bool blUserNamePassword = false;
                // The user name and password are required only when the save flag is present and
                // converts to true. A missing flag counts as false. Text that Convert.ToBoolean
                // cannot parse throws, with no catch here.
                if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword.Count > 0)
                {
                    blUserNamePassword = Convert.ToBoolean(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword[0]);
                }
                if (blUserNamePassword)
                {
                    blNode &= (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_UserName.Count > 0);
                    if (blNode)
                    {
                        blNode &= !string.IsNullOrEmpty(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_UserName[0]);
                    }
                    blNode &= (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_Password.Count > 0);
                    if (blNode)
                    {
                        blNode &= !string.IsNullOrEmpty(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_Password[0]);
                    }
                }

                // Every missing item leads to the same single attention 10033, so the log line
                // does not say which parameter failed.
                if (!blNode)
                {
                    // iniファイルの読込みに失敗しました。環境設定の設定モジュールで再度、登録を行ってください。Error
                    this.writeBootLog(3, "Some of EZSM Parameter/EZSM Node does not exist");

                    // Attention.10033 環境設定に異常が見つかりました。
                    CtrlCommon.DispErrorAttention(10033, 0);
                }
            }
        }

        /// <summary>
        /// 設定モジュール終了イベント取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingModuleUpdate_Exit(object sender, EventArgs e)
        {
            this.m_OrderLog.LogToMemory(3, "設定モジュール  プロセスイベント取得");
            // Process raises Exited on a background thread, so the handler only queues
            // SETTING_END. The reaction happens wherever m_QueueBuffer is consumed.
            EventMessage evt = new EventMessage();
            evt.MessageID = EvtMsg.SETTING_END;

            this.m_QueueBuffer.EnqueueEvent(evt);
        }

        /// <summary>
        /// ezsm_printer_group_limitファイルが存在するかを判定する
        /// </summary>
        private Boolean IsPrinterGroupLimit()
        {
            Boolean ret = false;

            // The same path is built again in DeleteInitialStart. Both places must change
            // together.
            string strezsm_printer_group_limitPath = ZENROTIX.Controller.Common.CRegAcc.getInstallPath()
                                                     + "\\Common\\Data\\ezsm_printer_group_limit";

            ret = System.IO.File.Exists(strezsm_printer_group_limitPath);

            return ret;
        }

        /// <summary>
        /// [全注文を削除]
        /// </summary>
        private void DeleteAllOrders()
        {

            string EZ9ImageRootPath = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath();

            try
            {
                // Only subfolders of the image root are removed, each recursively. Files directly
                // in the root are left in place.
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(EZ9ImageRootPath);
                System.IO.DirectoryInfo[] subFolders = di.GetDirectories();
                for (int c = 0; c < subFolders.Length; c++)
                {
                    // Each subfolder is deleted in its own try, so one locked folder is logged and
                    // the loop moves on to the next.
                    try
                    {
                        System.IO.Directory.Delete(subFolders[c].FullName, true);
                    }
                    catch (Exception e)
                    {
                        this.m_OrderLog.LogToMemory(0, " 処理済フォルダ削除エラー  パス : " + subFolders[c].FullName);
                        this.m_OrderLog.LogToMemory(0, " MESSAGE : " + e.Message);
                        this.m_OrderLog.LogToMemory(0, " STACK TRACE : " + e.StackTrace);
                    }
                }
            }
            catch (Exception e)
            {
                this.m_OrderLog.LogToMemory(0, " DeleteAllOrders()");
                this.m_OrderLog.LogToMemory(0, " MESSAGE : " + e.Message);
                this.m_OrderLog.LogToMemory(0, " STACK TRACE : " + e.StackTrace);
            }
        }

        // 起動時にezsm_printer_group_limitファイルを削除する
        private void DeleteInitialStart()
        {
            // The existence check avoids a delete attempt and its success log line when the file
            // is absent.
            if (IsPrinterGroupLimit())
            {
                string strezsm_printer_group_limitPath = ZENROTIX.Controller.Common.CRegAcc.getInstallPath()
                                                         + "\\Common\\Data\\ezsm_printer_group_limit";

                try
                {
                    // A delete failure such as a locked file is only logged. The file then stays
                    // in place and startup continues.
                    System.IO.File.Delete(strezsm_printer_group_limitPath);
                    this.m_OrderLog.LogToMemory(3, "ezsm_printer_group_limit ファイルを削除しました");
                }
                catch (System.Exception e)
                {
                    this.m_OrderLog.LogToMemory(0, " ezsm_printer_group_limit ファイル削除エラー  パス : " + strezsm_printer_group_limitPath);
                    this.m_OrderLog.LogToMemory(0, " MESSAGE : " + e.Message);
                    this.m_OrderLog.LogToMemory(0, " STACK TRACE : " + e.StackTrace);
                }
            }
        }
        #endregion
    }
}
