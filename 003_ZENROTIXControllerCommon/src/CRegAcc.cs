/*
 * Reads installation settings of the controller product and related programs from
 * HKEY_LOCAL_MACHINE. These include per-module IPC names and install paths, the settings,
 * language, help and backup folders, the system version, an activation marker and a check-mode
 * flag. Every reader takes the shared static lock, opens a key, reads one value, closes the key
 * and releases the lock. Failures become string.Empty, false or SYSTEM_NORMAL and are usually
 * written to the in-memory common log. The system mode is read once at type initialization and
 * cached. A few helpers build file paths on top of getBackupPath and getInstallPath.
 */
namespace ZENROTIX.Controller.Common
{
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;

	public class CRegAcc
	{
		#region メンバ変数

		/// <summary>
		/// Written once by the static constructor and only returned afterwards.
		/// </summary>
		private static SYSTEM_MODE system;
		static CRegAcc()
		{
			// Static field initializers, including the lock object, run before this constructor
			// body, so the lock already exists when getSystem locks on it.
			system = getSystem();
		}

		///<summary>
		/// 起動システム
		///</summary>
		public static SYSTEM_MODE System
		{
			// Returns the value cached at type initialization, so a registry change made later in
			// the same application domain is not seen.
			get
			{
				return system;
			}
			set
			{
			}
		}

        /// <summary>
        /// Written only by GetSystemCheck. GetSystemCheckMode returns its last result without
        /// touching the registry, and it reads false until GetSystemCheck has run once.
        /// </summary>
        private static bool m_SystemCheck = false;

        /// <summary>
        /// Held by each registry read of this class from its open to its close: under Mono, closing a key drops every
        /// open key of the same path, so another thread's read in between came back empty.
        /// </summary>
        private static readonly object m_RegistryLock = new object();
		/// <summary>
        /// システムチェックモードであるか返却
        /// </summary>
		public static bool GetSystemCheckMode
		{
			get
			{
				return m_SystemCheck;
			}
		}
		#endregion
		

		//****************************************************************************
		//
		// デストラクタ
		//
		//
		//****************************************************************************
		~CRegAcc()
		{

		}


		//****************************************************************************
		//
		// 名前 : IPC名取得
		//
		// 概要 : 指定したﾓｼﾞｭｰﾙのIPC名を取得する
		//
		// 引数 : eRegAcc_MODULE	... 取得したいﾓｼﾞｭｰﾙ名
		//
		// 戻値 : string			... 指定したﾓｼﾞｭｰﾙのIPC名
		//
		//****************************************************************************
		public static string getIpcName(eRegAcc_MODULE moduleName)
		{
			string				ret;
			
			lock (m_RegistryLock)
			{
			try
			{
				// Module keys sit either directly under the product root or under its Common
				// subkey, and each path ends in \InstallInfo, where the value IpcName is read.
				string				strMainKey	= @"SOFTWARE\Talnovex\EZ Controller";
				string				strCommon	= @"SOFTWARE\Talnovex\EZ Controller\Common";
				string				subKey		= @"\InstallInfo";
				string				fKey		= "IpcName";
				string				strSubKey;

				Microsoft.Win32.RegistryKey	rKey;

				// どのﾓｼﾞｭｰﾙの情報か確認
				switch(moduleName)
				{
					// For example, CONTROLLER gives the product root plus \Controller plus
					// \InstallInfo.
					case eRegAcc_MODULE.CONTROLLER:
						strSubKey = strMainKey + @"\Controller"+subKey;
						break;
					case eRegAcc_MODULE.INP_C:
						strSubKey = strMainKey + @"\InputController"+subKey;
						break;
					case eRegAcc_MODULE.PUBLISHER:
						strSubKey = strMainKey + @"\ZenrotixPublisher"+subKey;
						break;
					case eRegAcc_MODULE.SETTING:
						strSubKey = strMainKey + @"\SettingModule"+subKey;
						break;
					case eRegAcc_MODULE.PRM:
						strSubKey = strMainKey + @"\PRM" + subKey;
						break;
					case eRegAcc_MODULE.POM:
						strSubKey = strMainKey + @"\POM" + subKey;
						break;
					case eRegAcc_MODULE.ERRATTN:
						// ERRATTN, HELPER, WGPOS, MAIN_WORKFLOW_SERVICE, MESSAGE_SERVICE and
						// BIM_EBCOM are looked up under the Common subkey rather than the product
						// root.
						strSubKey = strCommon + @"\ErrorModule" + subKey;
						break;
					case eRegAcc_MODULE.HELPER:
						strSubKey = strCommon + @"\ZenrotixHelper" + subKey;
						break;
					case eRegAcc_MODULE.WGPOS:
						strSubKey = strCommon + @"\POSConnector" + subKey;
						break;
					// The other programs the order manager and the operation screen send to.
					case eRegAcc_MODULE.SCREEN:
						strSubKey = strMainKey + @"\OperationScreen" + subKey;
						break;
					case eRegAcc_MODULE.OPE:
						strSubKey = strMainKey + @"\Operation" + subKey;
						break;
					case eRegAcc_MODULE.OUTWATCH:
						strSubKey = strMainKey + @"\OutputWatch" + subKey;
						break;
					case eRegAcc_MODULE.OUTPUTPRN:
						strSubKey = strMainKey + @"\OutputPrinter" + subKey;
						break;
					case eRegAcc_MODULE.MODULE_FEP:
						strSubKey = strMainKey + @"\FEP" + subKey;
						break;
					case eRegAcc_MODULE.NKCONTROL:
						strSubKey = strMainKey + @"\PrinterControl" + subKey;
						break;
					case eRegAcc_MODULE.NKPRINT:
						strSubKey = strMainKey + @"\PrinterJudge" + subKey;
						break;
					case eRegAcc_MODULE.IPCSERVER_RECV:
						strSubKey = strMainKey + @"\IpcServer" + subKey;
						break;
					case eRegAcc_MODULE.REGACC_PRINT:
						strSubKey = strMainKey + @"\PrintSheet" + subKey;
						break;
					case eRegAcc_MODULE.CTRLPRINTQUEMANAGECONTROLLER:
						strSubKey = strMainKey + @"\PrintQueueManager" + subKey;
						break;
					case eRegAcc_MODULE.MAIN_WORKFLOW_SERVICE:
						strSubKey = strCommon + @"\WorkflowService" + subKey;
						break;
					case eRegAcc_MODULE.MESSAGE_SERVICE:
						strSubKey = strCommon + @"\MessageService" + subKey;
						break;
					case eRegAcc_MODULE.BIM_EBCOM:
						strSubKey = strCommon + @"\EBCOM" + subKey;
						break;
					default :
						// Modules mapped only by getExeName, such as PIXOLOGY or cMDL_JOG, land
						// here with an empty subkey name.
						strSubKey = string.Empty;
						break;
				}

				// HKEY_LOCAL_MACHINE	に対して		読み込み専用	でｷｰを検索
			    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// IPC名取得
				ret	= (string)rKey.GetValue(fKey);
				// Reached when the key opened and the read did not throw. A missing IpcName value
				// makes GetValue return null, so the caller gets null rather than an empty string.
				// A non-string value throws InvalidCastException into the catch.
				rKey.Close();
			}
			catch(Exception eX)
			{
				// A missing key also ends up here: OpenSubKey returns null, the GetValue call
				// throws NullReferenceException, and the method returns empty with the exception
				// type and stack trace logged.
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, string.Format("getIpcName() Exception : {0} : {1}", eX.Message, eX.GetType().ToString()));
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            // ret is assigned on both the success path and the catch path inside the lock, and it
            // is returned after the lock is released.
            return ret;
		}


		//****************************************************************************
		//
		// 名前 : EXE名取得
		//
		// 概要 : 指定したﾓｼﾞｭｰﾙのEXE名を取得する
		//
		// 引数 : eRegAcc_MODULE	... EXE名を取得するﾓｼﾞｭｰﾙ
		//
		// 戻値 : string			... 指定したﾓｼﾞｭｰﾙのEXE名
		//
		//****************************************************************************
		public static string getExeName(eRegAcc_MODULE moduleName)
		{
			string				ret;
			
			lock (m_RegistryLock)
			{
			try
			{
				// The value read for each module is its InstallPath, under the same kind of
				// \InstallInfo key that getIpcName uses.
				string				ez			= @"SOFTWARE\Talnovex\EZ Controller";
				string				subKey		= @"\InstallInfo";
				string				fKey		= "InstallPath";
				string				strSubKey;
				Microsoft.Win32.RegistryKey	rKey;

				// どのﾓｼﾞｭｰﾙの情報か確認
				switch(moduleName)
				{
					case eRegAcc_MODULE.INP_C:
						strSubKey = ez + @"\InputController" + subKey;
						break;
					case eRegAcc_MODULE.SETTING:
						strSubKey = ez + @"\SettingModule" + subKey;
						break;
					case eRegAcc_MODULE.PRM:
						strSubKey = ez + @"\PRM" + subKey;
						break;
					case eRegAcc_MODULE.POM:
						strSubKey = ez + @"\POM" + subKey;
						break;
					case eRegAcc_MODULE.WGPOS:
						// This joins to the same Common\POSConnector key that getIpcName uses for
						// WGPOS.
						strSubKey = ez + @"\Common\POSConnector" + subKey;
						break;
					case eRegAcc_MODULE.PIXOLOGY:
						// This is the only case that reads a key outside the product root, with no
						// \InstallInfo suffix, and it is the only one that changes the value name,
						// to SystemExecutable.
						strSubKey = @"SOFTWARE\Pixology\Print Manager";
						fKey = "SystemExecutable";
						break;
					// Programs the order manager and the operation screen start or bring to the front.
					case eRegAcc_MODULE.cMDL_JOG:
						strSubKey = ez + @"\JudgeScreen" + subKey;
						break;
					case eRegAcc_MODULE.eREG_MODCODE_NHF_STATUS:
						strSubKey = ez + @"\NHFStatus" + subKey;
						break;
					case eRegAcc_MODULE.BrilanixLinkerExe:
						strSubKey = ez + @"\BrilanixLinker" + subKey;
						break;
					default :
						// Modules without a case here, CONTROLLER and PUBLISHER for example, fall
						// through to the empty subkey name.
						strSubKey = string.Empty;
						break;
				}

				// HKEY_LOCAL_MACHINE	に対して		読み込み専用	でｷｰを検索
			    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// EXE名取得
				ret	= (string)rKey.GetValue(fKey);
				// As in getIpcName, a missing value yields null and a non-string value throws
				// InvalidCastException into the general catch.
				rKey.Close();
			}
			catch(NullReferenceException)
			{
				// A missing key makes GetValue throw NullReferenceException, which returns empty
				// here without any log entry, unlike the general catch below.
				ret = String.Empty;
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, string.Format("getExeName() Exception : {0} : {1}", eX.Message, eX.GetType().ToString()));
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

			return ret;
		}


		//****************************************************************************
		//
		// 名前 : SYSPARAM.INI名取得
		//
		// 概要 : SYSPARAM.INIのﾊﾟｽ容量を取得
		//
		// 引数 : void
		//
		// 戻値 : string				... SYSPARAM.INIのﾊﾟｽ容量
		//
		//****************************************************************************
		public static string getSysParamIni()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				// This reader and the ones after it, down to getInstallPath, share the one
				// InstallInfo key under the product root and differ only in the value name and in
				// what they log.
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				string				fKey		= "SysParamFilePath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// SYSPARAM.INIのﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				// Only the message is logged here, not the exception type.
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}


		//****************************************************************************
		//
		// 名前 : ﾗﾝｹﾞｰｼﾞﾌｧｲﾙﾊﾟｽ取得
		//
		// 概要 : ﾗﾝｹﾞｰｼﾞﾌｧｲﾙﾊﾟｽ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... ﾗﾝｹﾞｰｼﾞﾌｧｲﾙﾊﾟｽ
		//
		//****************************************************************************
		public static string getLanguagePath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// The value is returned unchanged, and it is null when the value name is absent.
				string				fKey		= "LanguagePath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// ﾗﾝｹﾞｰｼﾞﾌｧｲﾙﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				// The log line carries the message followed by the exception type.
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}


		//****************************************************************************
		//
		// 名前 : allPrinterInfo.xmlﾌｧｲﾙﾊﾟｽ取得
		//
		// 概要 : allPrinterInfo.xmlのﾊﾟｽ容量を取得
		//
		// 引数 : void
		//
		// 戻値 : string				... allPrinterInfo.xmlのﾊﾟｽ容量
		//
		//****************************************************************************
		public static string getAllPrinterInfoPath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// This is the same BackupPath value that getBackupPath returns, with the file name
				// added.
				string				fKey		= "BackupPath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// allPrinterInfo.xmlのﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey) + @"\allPrinterInfo.xml";
				// For example, BackupPath "D:\Backup" gives "D:\Backup\allPrinterInfo.xml". A
				// missing value concatenates as empty and gives just "\allPrinterInfo.xml".
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}


		//****************************************************************************
		//
		// 名前 : @@BookInfoBackup@@名取得
		//
		// 概要 : @@BookInfoBackup@@のﾊﾟｽ容量を取得
		//
		// 引数 : void
		//
		// 戻値 : string				... @@BookInfoBackup@@のﾊﾟｽ容量
		//
		//****************************************************************************
		public static string getBackupPath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// GetPCHFilePath builds on this raw value.
				string				fKey		= "BackupPath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// @@BookInfoBackup@@のﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}


		//****************************************************************************
		//
		// 名前 : Settings名取得
		//
		// 概要 : Settingsのﾊﾟｽ容量を取得
		//
		// 引数 : void
		//
		// 戻値 : string				... Settingsのﾊﾟｽ容量
		//
		//****************************************************************************
		public static string getSettingsPath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// SettingPath is read from the same InstallInfo key; the value comes back as
				// stored, or null when it is absent.
				string				fKey		= "SettingPath";
				Microsoft.Win32.RegistryKey	rKey;

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// Settingsのﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}
        

		//****************************************************************************
		//
		// 名前 : ﾍﾙﾌﾟﾊﾟｽ取得
		//
		// 概要 : ﾍﾙﾌﾟﾊﾟｽ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... ﾍﾙﾌﾟﾊﾟｽ
		//
		//****************************************************************************
		public static string getHelpPath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// HelpPath is read from the same InstallInfo key; there is no fallback when the
				// value is missing.
				string				fKey		= "HelpPath";
				Microsoft.Win32.RegistryKey	rKey;

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// ﾍﾙﾌﾟﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}

		//****************************************************************************
		//
		// 名前 : ｼｽﾃﾑｲﾝｽﾄｰﾙﾊﾞｰｼﾞｮﾝ取得
		//
		// 概要 : ｼｽﾃﾑｲﾝｽﾄｰﾙﾊﾞｰｼﾞｮﾝ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... ｼｽﾃﾑﾊﾞｰｼﾞｮﾝ
		//
		//****************************************************************************
		public static string getSystemVer()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// The value must be stored as a string. A DWORD makes the cast throw, and the
				// method returns empty with the exception type logged.
				string				fKey		= "SystemVer";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// ｼｽﾃﾑﾊﾞｰｼﾞｮﾝ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}
		

		//****************************************************************************
		//
		// 名前 : ｲﾝｽﾄｰﾙﾊﾟｽ取得
		//
		// 概要 : ｲﾝｽﾄｰﾙﾊﾟｽ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... ｲﾝｽﾄｰﾙﾊﾟｽ
		//
		//****************************************************************************
		public static string getInstallPath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				// GetCommonDataPath appends \Common\Data to this value.
				string				fKey		= "InstallPath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// ｲﾝｽﾄｰﾙﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}

		/// <summary>
		/// Reads InstallPath from a separate product key. A missing key is checked and returns
		/// empty without a log entry, but a missing value under an existing key still returns null.
		/// </summary>
		public static string getPCPInstallPath()
		{
			string ret;

			lock (m_RegistryLock)
			{
			try
			{
				string				strSubKey	= @"SOFTWARE\Talnovex\PCP\InstallInfo";
				string				fKey		= "InstallPath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
				Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				if(rKey != null)
				{
					// ｲﾝｽﾄｰﾙﾊﾟｽ取得
					ret = (string)rKey.GetValue(fKey);
					rKey.Close();
				}
				else
				{
					ret = string.Empty;
				}
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}
			
			return ret;
		}

		//****************************************************************************
		//
		// 名前 : VUPｺﾝﾄﾛｰﾙﾊﾟｽ取得
		//
		// 概要 : VUPｺﾝﾄﾛｰﾙﾊﾟｽ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... ｲﾝｽﾄｰﾙﾊﾟｽ
		//
		//****************************************************************************
		public static string getVupCtrlPath()
		{
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				// The key is nested under the Common subkey of the product root.
				string				strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\Common\VupCtrl\InstallInfo";
				string				fKey		= "InstallPath";

				// HKEY_LOCAL_MACHINE	に対して		読取専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

				// VUPｺﾝﾄﾛｰﾙﾊﾟｽ取得
				ret	= (string)rKey.GetValue(fKey);
				rKey.Close();
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}

		//****************************************************************************
		//
		// 名前 : ｱｸﾃｨﾍﾞｰﾄﾁｪｯｸ
		//
		// 概要 : ｱｸﾃｨﾍﾞｰﾄされているか
		//
		// 引数 : void
		//
		// 戻値 : bool		... true:ｱｸﾃｨﾍﾞｰﾄされている
		//
		//****************************************************************************
		public static bool IsActivate()
		{
			bool	act = false;

            // When GetBootMode is false, activation depends only on whether a registry key exists.
            // When it is true, no registry read happens and the result is whatever GetSimMode
            // reports.
            if (!DisplaySoft.GetBootMode())
			{
				lock (m_RegistryLock)
				{
				try
				{
					// Only the existence of this subkey is tested; no value under it is read.
					string        strSubKey	= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo\{2A2DE7AF-1EDD-4d7e-9D49-E8C4F05B9910}";
					Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

					// HKEY_LOCAL_MACHINEにｱｸﾃｨﾍﾞｰﾄﾁｪｯｸ用のｷｰが存在しているかどうか
					if (rKey != null)
					{
						// 存在している場合
						act = true;
						rKey.Close();
					}
				}
				catch(Exception eX)
				{
					// An exception leaves act at its initial false.
					CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
					CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
				}
				}
			}
			else
			{
				//LocalPrtSimEnableがあったらActivateチェックを行わない。
				if (DisplaySoft.GetSimMode() == true)
				{
					act = true;
				}
			}

			return act;
		}


		#region メンバ関数

		//****************************************************************************
		//
		// 名前 : システム情報取得
		//
		// 概要 : 起動中のシステム情報を取得する
		//
		// 引数 : void
		//
		// 戻値 : SYSTEM_MODE		... 起動中システムﾓｰﾄﾞ
		//
		//****************************************************************************
		private static SYSTEM_MODE getSystem()
		{
			SYSTEM_MODE ret;

			lock (m_RegistryLock)
			{
			try
			{
				// This runs from the static constructor, so it is the first registry read this
				// class makes in a process.
				string				subKey		= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				string				fKey		= "System";

				// HKEY_LOCAL_MACHINE	に対して		読み込み専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey);

                // Processing in the case of Non existent registered key
                if (rKey == null)
                {
                    // A missing key selects SYSTEM_NORMAL without logging.
                    ret = SYSTEM_MODE.SYSTEM_NORMAL;
                }
                else
                {
                    // システム取得
                    ret = (SYSTEM_MODE)rKey.GetValue(fKey, SYSTEM_MODE.SYSTEM_NORMAL);
                    // The default argument covers a missing System value. A value of another
                    // registry type, such as a string, throws InvalidCastException in the cast and
                    // is handled below.
                    rKey.Close();
                }
			}
			catch(Exception eX)
			{
				// Catching here keeps an exception from escaping the static constructor, where it
				// would surface as TypeInitializationException and make every member of the class
				// unusable.
				ret = SYSTEM_MODE.SYSTEM_NORMAL;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            return ret;
		}


		//****************************************************************************
		//
		// 名前 : Profile Dataﾌｫﾙﾀﾞﾊﾟｽ取得
		//
		// 概要 : Profile Dataﾌｫﾙﾀﾞﾊﾟｽ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... Profile Dataﾌｫﾙﾀﾞﾊﾟｽ
		//
		//****************************************************************************
		public static string GetProfileDataInstallPath()
		{
			// This reads a different product's key. The String.Empty default means a missing Path
			// value returns empty, not null.
			string				strSubKey	= @"SOFTWARE\Talnovex\Profile Data\CurrentVersion\InstallInfo";
			string				fKey		= "Path";
			string				ret;

			lock (m_RegistryLock)
			{
			try
			{
				Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);
				ret	= (string)rKey.GetValue(fKey, String.Empty);
				rKey.Close();
			}
			catch(NullReferenceException)
			{
				// A missing key shows up as NullReferenceException from the GetValue call and
				// returns empty without logging.
				ret = String.Empty;
			}
			catch(Exception eX)
			{
				ret = String.Empty;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, string.Format("GetProfileDataInstallPath() Exception : {0} : {1}", eX.Message, eX.GetType().ToString()));
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

			return ret;
		}


		//****************************************************************************
		//
		// 名前 : GetSystemCheck()
		//
		// 概要 : ｼｽﾃﾑﾁｪｯｸﾓｰﾄﾞ
		//
		// 引数 : void
		//
		// 戻値 : bool		... true:ｿﾌﾄ再起動ﾓｰﾄﾞ
		//
		//****************************************************************************
		public static bool GetSystemCheck()
		{
			lock (m_RegistryLock)
			{
			try
			{
				// The result is stored in the shared m_SystemCheck field as well as returned.
				string				subKey		= @"SOFTWARE\Talnovex\EZ Controller\InstallInfo";
				string				fKey		= "SystemCheck";

				// HKEY_LOCAL_MACHINE	に対して		読み込み専用	でｷｰを検索
			    Microsoft.Win32.RegistryKey	rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey);

                Int32 lRet;
                try
                {
                    // The unboxing cast succeeds only for a DWORD value. A missing value (null) or
                    // another type throws into the inner catch.
                    lRet = (Int32)rKey.GetValue(fKey);
                }
                catch(Exception eX)
                {
                    CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, string.Format("Exception : {0} : {1}", eX.Message, eX.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);

					// The inner catch returns false early, and the lock statement still releases
					// the lock on that return. With no key at all, this Close throws again, so the
					// outer catch also runs and the result is still false.
					rKey.Close();

                    m_SystemCheck = false;
                    return m_SystemCheck;
                }

				// Only exactly 1 passes this first test. A value of 3 has bit 0 set but is not 1,
				// and 3 & 4 is 0, so neither branch sets the field. Values 4, 5, 6 and 7 pass the
				// bit 2 test.
				if(lRet == 1)
				{
					// 再起動指示でﾓｰﾄﾞを判定している場合
					// (Bit0立ってるかどうか)
					m_SystemCheck = true;
				}
				else if((lRet & 0x0004) == 0x0004)
				{
					// WDT再起動時のﾓｰﾄﾞを判定している場合
					// (Bit2立ってるかどうか)
					m_SystemCheck = true;
				}

				rKey.Close();
			}
			catch(Exception eX)
			{
				m_SystemCheck = false;
				CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message + " : " + eX.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
			}
			}

            // The same field is exposed through GetSystemCheckMode for callers that skip the
            // registry read.
            return m_SystemCheck;
		}


	    //****************************************************************************
		//
		// 名前 : PCHﾌｧｲﾙﾊﾟｽ取得
		//
		// 概要 : PCHﾌｧｲﾙﾊﾟｽ取得
		//
		// 引数 : void
		//
		// 戻値 : string				... PCHﾌｧｲﾙﾊﾟｽ
		//
		//****************************************************************************
		public static string GetPCHFilePath()
		{
			// ｲﾝｽﾄｰﾙﾊﾟｽ取得
            string		ret	= getBackupPath() + @"\Settings";
            // getBackupPath takes and releases the lock itself. If it returns empty or null, the
            // result is just "\Settings".
            return ret;
		}


        //****************************************************************************
        //
        // Method Name  : GetCommonDataPath()
        //
        // Description  : Retrieve path to <install path>\Common\Data.
        //
        // パラメータ   : None
        //
        // Return(戻値) : string(戻値の説明)
        //
        //****************************************************************************
        public static string GetCommonDataPath()
        {
            // For example, an install path of "D:\App" gives "D:\App\Common\Data", and a failed
            // read gives "\Common\Data".
            string ret = getInstallPath() + @"\Common\Data";
            return ret;
        }

		#endregion

        /// <summary>
        /// スキャナインストール確認
        /// </summary>
        /// <param name="scannerProductName">インストールソフトの商品名</param>
        /// <returns>true:インストール済み　false:未インストール</returns>
        public static bool IsScannerInstall(string scannerProductName)
        {
            bool result = false;
            // Search this key for an installed scanner whose product name matches.
            string key = @"SOFTWARE\Talnovex\Scanner";
            Microsoft.Win32.RegistryKey rKey = null;

            lock (m_RegistryLock)
            {
            try
            {
                rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key);
                // GetSubKeyNames lists only the direct children of the scanner key.
                string[] strKeys = rKey.GetSubKeyNames();

                foreach (string sKey in strKeys)
                {
                    // Only children whose names start with NkScan are examined, in the order the
                    // registry returns them.
                    if (sKey.StartsWith("NkScan"))
                    {
                        Microsoft.Win32.RegistryKey rqKey;
                        // Each candidate's InstallInfo key is opened from HKEY_LOCAL_MACHINE by
                        // its full path rather than through rKey.
                        rqKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key + @"\" + sKey + @"\InstallInfo");
                        string pName = (string)rqKey.GetValue("ProductName");
                        // The child key is closed before the comparison, so breaking out of the
                        // loop leaves no child key open.
                        rqKey.Close();

                        // The comparison uses string equality, so it is case-sensitive, and the
                        // first matching subkey ends the search.
                        if (pName == scannerProductName)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception eX)
            {
                // NullReferenceException is dropped without a log entry. That covers a missing
                // scanner key or a matching subkey without InstallInfo, and either one ends the
                // search with result still false.
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, string.Format("IsScannerInstall() Exception : {0} : {1}", eX.Message, eX.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
            }
            finally
            {
                // The parent key is closed here on every path, including after a break or an
                // exception.
                if (rKey != null)
                {
                    rKey.Close();
                }
            }
            }

            return result;
        }

        //****************************************************************************
        //
        // 名前 : getENetSettingDir
        //
        // 概要 : eNETの設定ディレクトリパス取得
        //
        // 引数 : void
        //
        // 戻値 : string				... eNET設定ディレクトリパス
        //
        //****************************************************************************
        public static string getENetSettingDir()
        {
            // ret starts empty and is replaced only by a non-null value, so this method never
            // returns null. A missing key gives empty without a log entry.
            string ret = string.Empty;

            lock (m_RegistryLock)
            {
            try
            {
                string strSubKey = @"SOFTWARE\Talnovex\Zenrotix-eNET";
                string fKey = "SettingDir";

                Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

                if (rKey != null)
                {
                    // eNET設定ディレクトリパス取得
                    String sPath = (string)rKey.GetValue(fKey);
                    if (sPath != null)
                    {
                        ret = sPath;
                    }
                    rKey.Close();
                }
            }
            catch (Exception eX)
            {
                // Two separate log entries are written: a fixed marker naming the method, then the
                // exception message.
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, "EXCEPTION  getENetSettingDir()");
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
            }
            }
            return ret;
        }

        public static string getClickAppPath()
        {
            // This follows the same never-null pattern as getENetSettingDir, reading InstallPath
            // from its own key.
            string ret = string.Empty;

            lock (m_RegistryLock)
            {
            try
            {
                string strSubKey = @"SOFTWARE\Talnovex\PrintInfoGenerator\InstallInfo";
                string fKey = "InstallPath";

                Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

                if (rKey != null)
                {
                    // インストールパス取得
                    String sPath = (string)rKey.GetValue(fKey);
                    if (sPath != null)
                    {
                        ret = sPath;
                    }
                    rKey.Close();
                }
            }
            catch (Exception eX)
            {
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, "EXCEPTION  getClickAppPath()");
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
            }
            }
            return ret;
        }

        //****************************************************************************
        //
        // 名前 : IsEZiSInstalled()
        //
        // 概要 : eNETのインストール確認
        //
        // 引数 : void
        //
        // 戻値 : bool			... true:インストール済み　false:未インストール
        //
        //****************************************************************************
        public static bool IsEZiSInstalled()
        {
            // The result is true only when the key exists and the SystemDir value is present. An
            // empty string still counts, because only null is rejected.
            bool ret = false;

            lock (m_RegistryLock)
            {
            try
            {
                string strSubKey = @"SOFTWARE\Talnovex\Zenrotix-eNET";
                string fKey = "SystemDir";

                Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);

                if (rKey != null)
                {
                    // システムのインストールパス取得
                    String sPath = (string)rKey.GetValue(fKey);
                    if (sPath != null)
                    {
                        //ddプリントから初期インストールの場合、インストールパスは存在するがシステムパスが空の可能性がある
                        //正式にインストールされていないので存在しないと判定する
                        ret = true;
                    }
                    rKey.Close();
                }
                else
                {
                    // A missing key is logged as a warning rather than an error, and ret stays
                    // false.
                    CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_WARNING, "IsEZiSeNetInstalled()  EZ iSupport is not installed");
                }
            }
            catch (Exception eX)
            {
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, "EXCEPTION  IsEZiSeNetInstalled()");
                CCommonLog.ctrCommonLog.LogToMemory((uint)CommonLog.LOGLV.LOG_ERROR, eX.Message);
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eX.StackTrace);
            }
            }

            return ret;
        }
	}
}
