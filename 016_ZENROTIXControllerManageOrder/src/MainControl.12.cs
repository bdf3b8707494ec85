/*
 * Runs the order-management boot sequence on a worker thread and then hands control to
 * mainProcess. It clears the temporary and NHF folders, saves the video board gamma, waits for the
 * messaging and database services, and prepares tables. It then checks for duplicate starts and
 * free disk space, sets up EZSM output when that mode is on, initializes media and printer output,
 * launches the dependent modules, and seeds the response table. Most steps are followed by a
 * splash progress increment, and a failing step either returns early or shows an error attention
 * and blocks on a named semaphore. A single catch handles every unexpected exception, and the
 * finally block restores the gamma only if it was saved.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB;
using ZENROTIX.DB.manageEZiSClickData;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.NHFplus;
using ZENROTIX.OutImageCreate;
using System.IO;
using System.Diagnostics;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// Class for controlling order management module
    /// </summary>
    public partial class MainControl
    {
        /// <summary>
        /// Processing at the time of thread start
        /// </summary>
        /// <param name="param1"></param>
        public void AsyncMain(Object param1)
        {
            // A thread's Name can be assigned only once in .NET, so it is set only when the thread
            // is still unnamed.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "ManageOrderMainThread";

            // Declared outside the try so the finally block can read it; an empty value means no
            // saved gamma needs restoring.
            string pathGamma = string.Empty;

            // Runs before the try, so any exception here is not caught, logged or answered by the
            // 15010 attention below.
            SwitcherIcon.Reset();   //focus management function : Reset the displayed name and icon of the application
        try
        {
            writeBootLog(2, "<==== Log output beginning ========================>");
            writeBootLog(3, string.Format("オーダー管理スレッド開始"));

            #region folder order of opens
            // Runs before anything else in the boot sequence, ahead of the folder clearing and the
            // database wait.
            CheckAllPrinterInfo();
            #endregion
            // The loaded data is read again later, by DeleteNonProcessFile through
            // m_opeScrnVal.opeScrnData and by the final mainProcess call.
            this.m_opeScrnVal.loadOpeScrnData();

            // Must run before the gamma file is written, because VideoGamma.dat goes into this
            // same TempPath and clearing afterwards would delete it. The progress comments of this
            // method sum to 3+3+9 plus thirteen 5s, which is 80, when no step returns early.
            clearMainControllerTempFolder();    // Temporary folder Clear
            m_SplashFrm.threadProgress(3);      // Boot progress BAR + 3%

            clearNhfPlusFolder();   // Folder clear
            m_SplashFrm.threadProgress(3);      // Boot progress BAR + 3%

            clearNhfFolder();
            m_SplashFrm.threadProgress(9);      // Boot progress BAR + 9%

            // Get gamma setting of video board
            pathGamma = CCommonCtrlConfig.contConfig.PathReference.TempPath + @"\VideoGamma.dat";
            // The full path is logged so the gamma backup can be found on disk.
            writeBootLog(3, string.Format("[boot]ビデオボードのガンマ標準値を保存 : " + Path.GetFullPath(pathGamma)));
            // On success the board is switched with FILE1 and pathGamma is kept, so the finally
            // block writes it back with FILE2. On failure FILE0 is applied and pathGamma is
            // emptied, which disables that restore.
            if (CmsData.GetGammaTxtData(pathGamma))
            {
                CmsData.SetGammaTxtData(CmsData.E_CMS_DATA_TYPE.E_CMS_FILE1, null);     // Reset to standard value 
            }
            else
            {
                CmsData.SetGammaTxtData(CmsData.E_CMS_DATA_TYPE.E_CMS_FILE0, null);
                pathGamma = string.Empty;
            }

            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region Error / notification module check
            writeBootLog(3, string.Format("[boot]エラー/お知らせモジュールが起動されているかチェックする"));
            // Loops until the check passes, with no retry limit. Answering anything other than Yes
            // returns from boot, and the finally block still runs.
            while (!MessageSystemStartCheck())
            {
                if (MessageBox.Show(
                    ZENROTIX.Controller.Common.CMessageMan.getMessage((int)ZENROTIX.Controller.Common.eFSM_MSG.eMSG_ERROR_ATTATION_RESTART),
                    ZENROTIX.Controller.Common.CMessageMan.getMessage((int)ZENROTIX.Controller.Common.eFSM_Mess.eMess_Operation_Title),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information) != DialogResult.Yes)
                {
                    writeBootLog(1, string.Format("Not started error attention"));
                    return;
                }
            }
            #endregion

            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region Thread start of primary reception
            writeBootLog(3, string.Format("[boot]プライマリー受信スレッドの作成"));
            // The primary reception thread is started before the database wait, so it already
            // exists if the boot stops at that wait.
            PrimaryRecivedThread();
            #endregion

            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region Waiting timeout for waiting printer information for enpro timeout error
            writeBootLog(3, string.Format("[boot]DBのサービスが開始されるまで待つ"));
            // The semaphore is created with an initial count of 0 and a maximum of 10. WaitOne
            // therefore blocks this boot thread until the 15000/801 attention releases it, and
            // only then does the method return.
            if (!waitDBService())
            {
                commonGlobal.ErrAttn15000_0801Semaphore = new Semaphore(0, 10, "ErrAttn15000_0801Semaphore");
                CtrlCommon.DispErrorAttention(15000, 801);
                commonGlobal.ErrAttn15000_0801Semaphore.WaitOne();
                return;
            }
            #endregion

            #region Postgres DB Access
            writeBootLog(3, string.Format("[boot]Postgres関連処理を行う"));
            setPostgresConfig();
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region  Create New Table if not exist
            writeBootLog(3, string.Format("[boot]DBにテーブルが無い場合は作成する"));
            // Uses the same 15000/801 attention-and-wait pattern as the database wait, so the user
            // sees one error for both failures.
            if (!createNewTable2())
            {
                writeBootLog(0, "createNewTable2() == false");
                commonGlobal.ErrAttn15000_0801Semaphore = new Semaphore(0, 10, "ErrAttn15000_0801Semaphore");
                CtrlCommon.DispErrorAttention(15000, 801);
                commonGlobal.ErrAttn15000_0801Semaphore.WaitOne();
                return;
            }
            #endregion

            CENetSetting eNetSetting = new CENetSetting();

            #region ClickConnect DB for ClickEZiS
            m_ManageEZiSClickData = new manageEZiSClickData();
            // Everything in this block runs only when the static Info4 flag is set.
            if (CENetSetting.Info4)
            {
                // A failed table creation only clears Info4. The delete and end-flag calls that
                // follow still run for this boot because they sit outside the inner if.
                if (!m_ManageEZiSClickData.createTable_EZiS_Click_DB())
                {
                    // ClickEZiS 1.2I以前のバージョンではCOEnet接続後にxmlが生成されるため、
                    // すぐにxmlが存在せずエラーとなる場合があるので、その時はCOEnet処理は行わない
                    CENetSetting.Info4 = false;
                }
                m_ManageEZiSClickData.DeletePrintInfoForClickData();
                //COEnet EZC_END_FLG = 0
                m_ManageEZiSClickData.SetEzcEndFlg();

                // The path comes from the registry accessor and may be empty.
                string appPath = CRegAcc.getClickAppPath();
                //IsClickAppStarted関数で初めてCmnAppクラスのコンストラクターが呼ばれ、引数で渡したClick連携アプリのEXEが二度目の起動が出来なくする
                if (!(CClickApp.IsClickAppStarted()))
                {
                    // The executable is launched only when the path is non-empty and the file
                    // exists; otherwise just the second check and its log run.
                    if (!string.IsNullOrEmpty(appPath) && File.Exists(appPath))
                    {
                        Process.Start(appPath);
                    }
                    
                    // The app is checked again right after Process.Start. A false result is only
                    // logged, and the boot continues.
                    if (!CClickApp.IsClickAppStarted())
                    {
                        writeBootLog(3, string.Format("[boot]Click連携アプリ起動失敗 Path : {0}",appPath));
                    }
                }
                else
                {
                    writeBootLog(3, string.Format("[boot]Click連携アプリが既に起動しているため、起動処理は行わない"));
                }
            }
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region PRM double start confirmation
            writeBootLog(3, string.Format("[boot]PRMの2重起動Check"));
            // A failed duplicate check ends the boot with a log entry and no attention shown.
            if (PrmStartCheck() == false)
            {
                writeBootLog(1, string.Format("Duplication stating of PRM check [NG]"));
                return;
            }
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region InputController double start confirmation
            writeBootLog(3, string.Format("[boot]InputControllerの2重起動Check"));
            // Same rule as the PRM check: return with only a log entry.
            if (IctrlSTARTCheck() == false)
            {
                writeBootLog(1, string.Format("Duplication stating of input controller check [NG]"));
                return;
            }
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region HDD Capacity
            writeBootLog(3, string.Format("[boot]HDDの容量Check"));

            //HD容量チェック
            if (CCommonCtrlConfig.contConfig.Debug.HDCheck == "On")
            {
                // This block runs only when Debug.HDCheck equals "On" exactly; the string
                // comparison is case-sensitive.
                try
                {
                    // A false result from checkHDFreeSpace ends the boot.
                    if (!checkHDFreeSpace()) return;
                }
                catch (talmevexDriveNotFixedException ex)
                {
                    // The drive message is wrapped as a space, the message and a trailing
                    // backslash for the 15003 attention. After the wait the boot goes on. This
                    // path does not create ErrAttn15003Semaphore, so commonGlobal must already
                    // hold one.
                    List<string> rptLstP3 = new List<string>();
                    rptLstP3.Add(@" " + ex.Message + @"\");
                    CtrlCommon.DispErrorAttention(15003, 0, rptLstP3);
                    commonGlobal.ErrAttn15003Semaphore.WaitOne();
                }
            }
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region OutDevice module setting
            writeBootLog(3, string.Format("[boot]Thread start"));

            // Created in every mode with the shared queue buffer and the end callback. Later calls
            // to it, Initialize included, happen only in EZSM mode.
            m_OD4EZSM = new OutDevice4EZSM(this.m_QueueBuffer, this.EndEZSMCALLBACKfunc);
            if (RunningMode.IsEZSMMode())
            {
                writeBootLog(2, string.Format("EZSM Mode Launched "));
                CheckEZSMParameter();
                string URL = string.Empty;
                string SharedFolder = string.Empty;
                string user = string.Empty;
                string pass = string.Empty;

                // URL, folder, user and password stay empty unless the first EZSM settings entry
                // supplies them.
                if (CCommonConfigXml.configXml.m_VEZSM_Settings.Count > 0)
                {
                    // In remote mode the server URI takes the place of the configured URL.
                    if (RemotePJP.IsRemotePJPMode())
                    {
                        URL = RemotePJP.ServerUri;
                    }
                    else if(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_URL.Count > 0)
                    {
                        URL = CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_URL[0];
                    }
                    // The proxy is tested only when UseProxy is set. A failure shows the 10033
                    // attention but does not stop the boot.
                    if (RemotePJP.UseProxy && !m_OD4EZSM.CheckProxyServer())
                    {
                        writeBootLog(0, string.Format("Proxy Server Connection Failed [NG]"));
                        CtrlCommon.DispErrorAttention(10033, 0);
                    }

                    if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_FolderPath.Count > 0)
                    {
                        SharedFolder = CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_FolderPath[0];
                    }
                    // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case.
                    // Any other text throws FormatException, which reaches the outer catch.
                    if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword.Count > 0
                     && Convert.ToBoolean(CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_SaveUserNamePassword[0]))
                    {
                        if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_UserName.Count > 0)
                        {
                            user = CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_UserName[0];
                        }
                        if (CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_Password.Count > 0)
                        {
                            pass = CCommonConfigXml.configXml.m_VEZSM_Settings[0].m_VEZSM_Password[0];
                        }

                        // The user-only login is tried first, and the password login only if that
                        // fails, because && short-circuits. If both fail, the error is only logged
                        // to memory.
                        if (!m_OD4EZSM.AuthenticateFolderAccess(SharedFolder, user) && !m_OD4EZSM.AuthenticateFolderAccess(SharedFolder, user, pass))
                        {
                            m_OrderLog.LogToMemory(0, "Login Error!!!");
                        }
                    }
                }
                // Called even when the URL and folder are still empty.
                m_OD4EZSM.SetURLAndSharedFolder(URL, SharedFolder);
                m_OD4EZSM.DeleteImageFolder(string.Empty, false);
                string tmpFolder;
                // Working folder for EZSM, under the install path, created if missing.
                tmpFolder = CRegAcc.getInstallPath() + "\\EZ_Controller\\Controller\\Tmp\\EZSM";
                if (!Directory.Exists(tmpFolder))
                {
                    Directory.CreateDirectory(tmpFolder);
                }
                // The printer info file is copied into the EZSM folder only when it exists.
                if (File.Exists(CRegAcc.getAllPrinterInfoPath()))
                {
                    File.Copy(CRegAcc.getAllPrinterInfoPath(), (tmpFolder + "\\AllPrinterInfo.XML"));
                }
                // A failed system acquisition or printer info fetch shows 10033 and the boot
                // continues. A profile failure is only logged.
                if (GetSystemAcqusition())
                {
                    if (!GetAllPrinterInfo())
                    {
                        writeBootLog(0, string.Format("AllPrinterInfo acqusition failed [NG]"));
                        CtrlCommon.DispErrorAttention(10033, 0);
                    }
                    if (!GetPrinterProfile())
                    {
                        writeBootLog(0, string.Format("Profile data acqusition failed [NG]"));
                    }
                }
                else
                {
                    writeBootLog(0, string.Format("System Acqusition Failed [NG]"));
                    CtrlCommon.DispErrorAttention(10033, 0);
                }
                // A false result ends the boot without a log entry here.
                if (!SettingModuleStart())
                {
                    return;
                }
                // When this check is true, all processed orders are deleted before polling starts.
                if (IsPrinterGroupLimit())
                {
                    writeBootLog(3, string.Format("ezsm_printer_group_limit ファイルが存在するため処理済データを全て削除します"));
                    DeleteAllOrders();
                }
                // A polling start failure is only logged.
                if (!m_OD4EZSM.StartEZSMPolling())
                {
                    writeBootLog(0, string.Format("Unbale to start the polling thread [NG]"));
                }
            }
            #endregion

            #region DeleteInitialStart
            DeleteInitialStart();   // Delete initial startup file
            #endregion

            ThreadStart();  // Start the thread control timer and minimum time treatment timer

            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region ver3.1.2 Preliminary investigation time shortening measures
            writeBootLog(3, string.Format("[boot]メディア出力クラスの初期化start"));
            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            // The returned error code r is not examined here.
            this.m_OD4Pub.MediaOutputInitialize(out r);
            // DeleteInvalidService is skipped in EZLab mode.
            if (!RunningMode.IsEZLabMode())
            {
            this.m_OD4Pub.DeleteInvalidService(); 
            }
            writeBootLog(3, string.Format("[boot]Publisher言語設定start"));
            // Only the first message entry sets the language, and only when at least one entry
            // exists.
            if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data.Count > 0)
            {
                this.m_OD4Pub.SetLanguage(CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0]);
            }
            #endregion
            #region POM.Exe end startup
            writeBootLog(3, string.Format("[boot]起動しているPOM.exeの終了"));
            // Any POM process left running is killed before printers are set up.
            deletePOM_EXE();  // POM.Exe end startup
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region Existence check information file of Zenrotix for former printers AllPrinterInfo.xml
            writeBootLog(3, string.Format("[boot]AllPrinterInfo.xmlの存在Check"));
            // A missing AllPrinterInfo file shows the 15012 attention and waits for release.
            // Unlike the database errors, the boot then continues.
            if (!File.Exists(CRegAcc.getAllPrinterInfoPath()))
            {
                //AllPrinterInfo.Xmlが見つかりません。
                commonGlobal.ErrAttn15012Semaphore[(int)eErrAttn15012.eJobNum1] = new Semaphore(0, 10, "ErrAttn15012Semaphore_1");
                CtrlCommon.DispErrorAttention(15012, (int)eErrAttn15012.eJobNum1);
                commonGlobal.ErrAttn15012Semaphore[(int)eErrAttn15012.eJobNum1].WaitOne();
            }
            #endregion
            ipadressDuplicationCheck();
            #region Acquisition device setting information V2 printer
            writeBootLog(3, string.Format("[boot]デバイス出力クラスの初期化"));
            OutDevice4TalmevexPrinter.T_NKCPRINTER_INI_INF pPrmInitInf;
            //Set Printer Parameters
            List<OpeScreenPrinter_Item> plist;
            // Fills the printer list and the init structure used by both output modules below.
            setPrinterData(out plist, out pPrmInitInf);
            // The output modules are initialized only when at least one printer is configured.
            if (plist.Count > 0)
            {
                OutDeviceIf.OutDeviceIf.E_RET_ERR err;

                m_OD4P.Initialize(pPrmInitInf, out err);

                if (RunningMode.IsEZSMMode())
                {
                    // Reuses the same init structure. err is overwritten by this call.
                    m_OD4EZSM.Initialize(pPrmInitInf, out err); // Initialize EZSM Printer Info
                }
                // One EVENT_PRINTER_SETTING event per printer is queued to the operation screen.
                // For example, three printers give three events.
                for (int index = 0; index < plist.Count; index++)
                {
                    // Printing side of each printer information screen update completion notification.
                    OpeScreenPrinterItemEvent eventInfo = new OpeScreenPrinterItemEvent();
                    eventInfo.messageID = eOpeScrnMessage.EVENT_PRINTER_SETTING;
                    eventInfo.item = plist[index];
                    m_OpeScreen.EnqueueEvent(eventInfo);
                }

            }
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region Input controller start
            writeBootLog(3, string.Format("[boot]入力コントローラを起動する"));
            // A false result from this or any later module start ends the boot.
            if (inpCtrlStart() == false)
            {
                return;
            }
            #endregion
            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%
            // A fixed 2000 ms pause separates the input controller start from the PRM start.
            System.Threading.Thread.Sleep(2000);

            #region PRM start
            writeBootLog(3, string.Format("[boot]PRMを起動する"));
            if (PRMStart() == false)
            {
                return;
            }
            #endregion

            //DY-MO POS+が構築されている場合
            if (CRegAcc.getPCPInstallPath() != string.Empty)
            {
                // The config ini is updated before the POS connector is launched.
                UpdateDymoConfigIni();
                #region POS connector start
                writeBootLog(3, string.Format("[boot]POSConnectorを起動する"));
                if (POSConnectorStart() == false)
                {
                    return;
                }
                #endregion
            }
            else
            {
                // Without the install path the module slot is nulled, and response entry 6 is
                // later preset to true under the same condition.
                moduleProcess[(int)eRegAcc_MODULE.ePOSCONECTOR] = null;
            }

            #region SPC Order Converter Software start
            writeBootLog(3, string.Format("[boot]SPC Order Converter Softwareを起動する"));
            if (SPCOrderConverterSoftwareStart() == false)
            {
                return;
            }
            #endregion

            // The ini in the settings path is changed only if it already exists.
            String iniPath = System.IO.Path.Combine(ZENROTIX.Controller.Common.CRegAcc.getSettingsPath(), "EditWebTemplate.ini");
            if (System.IO.File.Exists(iniPath)) { ChangeEditWebTemplateIni(iniPath); }

            if (IsMakeShareFolder())
            {
                PixologyCreateFolder();
            }
            // Non-process files are deleted and a watch folder is created only when no scheduler
            // is installed and the setting file exists. Otherwise the else branch empties the
            // share folder.
            if (!StatusFileManagement.IsSchedulerInstalled() && StatusFileManagement.IsSettingFileExists())
            {
                ZENROTIX.Controller.Common.DirectoryAccessManagement.DeleteNonProcessFile(StatusFileManagement.GetShareFolderName(), m_opeScrnVal.opeScrnData);
                if (!CreateWatchFolder()) { writeBootLog(3, string.Format("EZOM出力監視フォルダ作成失敗")); }
            }
            else
            {
                DirectoryAccessManagement.DeleteAllFile(StatusFileManagement.GetShareFolderName());
            }
            // An empty path skips the replacement step.
            string vupCtrlPath = CRegAcc.getVupCtrlPath();
            if (vupCtrlPath != string.Empty)
            {
                // VupCtrl.exe 排他解除
                string tmpFile = Path.GetDirectoryName(vupCtrlPath) + "\\_" + Path.GetFileName(vupCtrlPath);
                // A file with an underscore prefix beside the executable, for example
                // dir\_VupCtrl.exe next to dir\VupCtrl.exe, replaces it. The old file is deleted
                // first because File.Move fails if the target exists.
                if (File.Exists(tmpFile))
                {
                    try
                    {
                        if (File.Exists(vupCtrlPath))
                        {
                            File.Delete(vupCtrlPath);
                        }
                        File.Move(tmpFile, vupCtrlPath);
                    }
                    catch (Exception ex)
                    {
                        // A failed replacement is logged with its stack trace, and the boot
                        // continues.
                        writeBootLog(0, "WG_POS VupCtrl.exe : " + ex.Message + " : " + ex.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                    }
                }
            }

            m_SplashFrm.threadProgress(5);    // Boot progress BAR + 5%

            #region Startup table initialization
            writeBootLog(3, string.Format("[boot]起動テーブルを初期化する"));
            // All eight response entries start false. Entries 3, 4 and 5 are always preset true,
            // entry 2 is preset when there are no printers, and entry 6 when the POS path is
            // absent. With two printers and POS installed, only 3, 4 and 5 are true at handover.
            for (int i = 0; i < 8; i++)
            {
                m_ResponceTable[i] = false;
            }
            if (plist.Count == 0)
            {
                m_ResponceTable[2] = true;
            }
            m_ResponceTable[3] = true;
            m_ResponceTable[4] = true;
            m_ResponceTable[5] = true;
            if (CRegAcc.getPCPInstallPath() == string.Empty)
            {
                m_ResponceTable[6] = true;
            }
            #endregion

            // The viewer instance is created only when GetBootMode returns false.
            if (!DisplaySoft.GetBootMode())
            {
                ViewerDlgForProOperation.MakeInstance(this.m_OpeScreen);
            }
            // The operation data and printer list built during boot are passed on to mainProcess,
            // and the form is hidden only after mainProcess returns.
            mainProcess(m_opeScrnVal, plist);
            this.m_proOpeFrm.threadVisible(false);

        }
        catch (System.Exception e)
        { 
            // Every exception in the boot lands here. It is logged with its type and stack trace
            // and flushed to file before the 15010 attention blocks this thread.
            writeBootLog( 0 , "AsyncMain() :"
                            + e.Message + " : " 
                            + e.GetType() );
            ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(this.m_OrderLog, e.StackTrace);
            this.m_OrderLog.FileOut();

            commonGlobal.ErrAttn15010Semaphore[(int)eErrAttn15010.eJobNum3] = new Semaphore(0, 10, "ErrAttn15010Semaphore_3");
            CtrlCommon.DispErrorAttention(15010, (int)eErrAttn15010.eJobNum3);
            commonGlobal.ErrAttn15010Semaphore[3].WaitOne();
        }
        finally
        {
            // Set to standard value with video board. 
            if (pathGamma != string.Empty)
            {
                // Runs after a normal end, an early return or an exception, writing the saved
                // gamma back from pathGamma.
                CmsData.SetGammaTxtData(CmsData.E_CMS_DATA_TYPE.E_CMS_FILE2, pathGamma);
            }
        }
        }

        #region Temporary folder clear
        /// <summary>
        /// Clears the NHF_Plus folder on the configured keeping drive, logging failures without
        /// rethrowing.
        /// </summary>
        private void clearNhfPlusFolder()
        {
            writeBootLog(3, string.Format("[boot] NHF+のフォルダーの中身をクリアーする"));
            try
            {
                //変数の作成
                string TempPath = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0].ToUpper();
                // With an install path the folder is install path plus \NHF_Plus. With none, a
                // fixed path is chosen by the system mode.
                string installPath = CRegAcc.getInstallPath();
                if (installPath != string.Empty)
                {
                    TempPath = KeepingDrive.PathOn(TempPath, installPath + "\\NHF_Plus");
                }
                else
                {
                    if (CRegAcc.System == SYSTEM_MODE.eSYSTEM_EPSON)
                        TempPath = KeepingDrive.PathOn(TempPath, "\\epson\\NHF_Plus");
                    else
                        TempPath = KeepingDrive.PathOn(TempPath, "\\talnoVex\\NHF_Plus");
                }

                // Indexing the drive list, a missing folder, or a listing error all end in the
                // outer catch and are logged to memory.
                DirectoryInfo directory = new DirectoryInfo(TempPath);
                // Read-only flags are removed first so the deletes below are not refused.
                RemoveReadonlyDirectory(directory.FullName);
                // Only the top-level entries are listed. Each subfolder is deleted recursively and
                // each file singly, every one in its own try, so one locked entry does not stop
                // the rest.
                DirectoryInfo[] childDirectolies = directory.GetDirectories();
                FileInfo[] files = directory.GetFiles();

                //サブフォルダー(Data/Log)の削除
                for (int i = 0; i < childDirectolies.Length; i++)
                {
                    try
                    {
                        Directory.Delete(childDirectolies[i].FullName, true);
                    }
                    catch (Exception ex)
                    {
                        this.m_OrderLog.LogToMemory(
                            0,
                            "NHF+のフォルダーの中身をクリアーする : Folder = " 
                            + childDirectolies[i].FullName + " : "
                            + ex.Message + " : " 
                            + ex.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                    }
                }
                for (int i = 0; i < files.Length; i++)
                {
                    try
                    {
                        File.Delete(files[i].FullName);
                    }
                    catch (Exception ex)
                    {
                        this.m_OrderLog.LogToMemory(
                            0,
                            "NHF+のフォルダーの中身をクリアーする : File = "
                            + files[i].FullName + " : "
                            + ex.Message + " : "
                            + ex.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_OrderLog.LogToMemory(
                    0,
                    "NHF+のフォルダーの中身をクリアーする : "
                    + ex.Message + " : " 
                    + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
            }
        }
        #endregion


        /// <summary>
        /// Deletes only the subfolders of the install path's NHF folder; files directly inside NHF
        /// are kept. If the folder does not exist, GetDirectories throws and the error is logged to
        /// memory.
        /// </summary>
        private void clearNhfFolder()
        {
            try
            {

                DirectoryInfo directory = new DirectoryInfo(CRegAcc.getInstallPath() + "\\NHF");
                DirectoryInfo[] childDirectolies = directory.GetDirectories();



                for (int i = 0; i < childDirectolies.Length; i++)
                {
                    try
                    {
                        Directory.Delete(childDirectolies[i].FullName, true);
                    }
                    catch (Exception ex)
                    {
                        this.m_OrderLog.LogToMemory(
                            0,
                            "Temporay folder clear1 : Folder = " 
                            + childDirectolies[i].FullName + " : " 
                            + ex.Message + " : " 
                            + ex.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_OrderLog.LogToMemory(
                    0,
                    "NHFフォルダーの中身をクリアーする : " 
                    + ex.Message + " : " 
                    + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
            }
        }
        #region Temporary folder clear
        /// <summary>
        /// Empties TempPath and makes sure the folder exists afterwards.
        /// </summary>
        private void clearMainControllerTempFolder()
        {
            writeBootLog(3, string.Format("[boot] Temporay folder clear"));
            try
            {

                //File属性削除ここから
                DirectoryInfo directory;
                try
                {
                    // Every file in all subfolders is set to Normal first, because recursive
                    // Directory.Delete fails on read-only files. A failure here is logged and the
                    // deletes are still tried.
                    string[] fileName = Directory.GetFiles(CCommonCtrlConfig.contConfig.PathReference.TempPath, "*",SearchOption.AllDirectories);
                    foreach (string fileLocation in fileName)
                    {
                        File.SetAttributes(fileLocation, System.IO.FileAttributes.Normal);
                    }
                }
                catch (Exception ex)
                {
                    this.m_OrderLog.LogToMemory(
                        0,
                        "Temporay folder clear2 : "
                        + ex.Message + " : "
                        + ex.GetType());
                    CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                }
                // The top-level subfolders are deleted recursively, then the top-level files, each
                // with its own try and log entry.
                directory = new DirectoryInfo(CCommonCtrlConfig.contConfig.PathReference.TempPath);
                DirectoryInfo[] childDirectolies = directory.GetDirectories();
                FileInfo[] childFiles = directory.GetFiles();
                // Delete subfolders
                for (int i = 0; i < childDirectolies.Length; i++)
                {
                    try
                    {
                        Directory.Delete(childDirectolies[i].FullName, true);
                    }
                    catch (Exception ex)
                    {
                        this.m_OrderLog.LogToMemory(
                            0,
                            "Temporay folder clear3 : Folder = "
                            + childDirectolies[i].FullName + " : " 
                            + ex.Message + " : " 
                            + ex.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                    }
                }
                for (int i = 0; i < childFiles.Length; i++)
                {
                    try
                    {
                        File.Delete(childFiles[i].FullName);
                    }
                    catch (Exception ex)
                    {
                        this.m_OrderLog.LogToMemory(
                            0,
                            "Temporay folder clear4 : File = "
                            + childFiles[i].FullName + " : "
                            + ex.Message + " : "
                            + ex.GetType());
                        CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_OrderLog.LogToMemory(
                    0,
                    "Temporay folder clear5 : "
                    + ex.Message + " : " 
                    + ex.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, ex.StackTrace);
            }


            // Runs outside the try, so a failure to recreate TempPath propagates to AsyncMain's
            // catch. The folder must exist before VideoGamma.dat is written into it.
            if (!Directory.Exists(Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath)))
            {
                Directory.CreateDirectory(Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath));
            }
        }
        #endregion

        /// <summary>
        /// Kills any running POM process, looked up by the executable name from the registry
        /// accessor.
        /// </summary>
        private void deletePOM_EXE()
        {
            CheckAndKillRemainProcess(CRegAcc.getExeName(eRegAcc_MODULE.ePOM));
        }
    }
}
