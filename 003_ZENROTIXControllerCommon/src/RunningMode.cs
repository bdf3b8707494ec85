/*
 * Gathers static checks for a screen scale factor, two lab modes, order recipe flags, printer
 * classification and installed options. The two modes come from one lazily created instance that
 * reads the system config once, falling back to a key file beside the assembly. Both modes also
 * require CRegAcc.System to equal EunknowSystem. Printer checks take the printer list from
 * ALLPRNXMLMan.get(), pick a printer by the recipe's group and machine type, then test that
 * printer's kind fields by IP address. Option checks only test whether a registry subkey exists.
 */
using System;
using System.IO;
using System.Reflection;
using ZENROTIX.Controller.Common.XMLACC;
using Microsoft.Win32;

namespace ZENROTIX.Controller.Common
{
	public class RunningMode
	{
		/// <summary>ｗｉｎｄｏｗの大きさ％</summary>
		public static float m_drate = 1.0f;

		/// <summary>
		/// ％以下の倍率の矩形から算出すると、１ドット未満が丸められて小さくなり、
		/// 矩形と矩形を塗るブラシがずれてしまう可能性があるため、％以下は求めず
		/// ％以下の座標は 矩形を塗るブラシで補正するように対応
		/// </summary>
		public static float msf(float x)
		{
			// The fractional part is kept, so with m_drate 1.5 an input of 7f returns 10.5f.
			return (float)(x * m_drate);
		}

		/// <summary>
		/// ％以下の倍率の矩形から算出すると、１ドット未満が丸められて小さくなり、
		/// 矩形と矩形を塗るブラシがずれてしまう可能性があるため、％以下は求めず
		/// ％以下の座標は 矩形を塗るブラシで補正するように対応
		/// </summary>
		public static int msf(Int32 x)
		{
			// The product is a float and the cast truncates toward zero: with m_drate 1.5, 7 gives
			// 10.5 and returns 10, and -7 returns -10.
			return (int)(x * m_drate);
		}

		/// <summary>
		/// Both flags start false and are set only by UpdateRunningMode; nothing in this class
		/// clears them again.
		/// </summary>
		private bool mEZLabMode = false;
		private bool mEZSMMode = false;
		private const string mEZLabEnabledDataKeyFile = "EZLabEnabledData.key";
		/// <summary>
		/// Plan setting value that turns EZLab mode on directly, without checking the key file.
		/// </summary>
		private readonly int kEZLabOn = 0;

        private bool EZLabMode
		{
			get { return mEZLabMode; }
		}

		private bool EZSMMode
		{
			get { return mEZSMMode; }
		}

		/// <summary>
		/// One shared instance, created on the first call to IsEZLabMode or IsEZSMMode; its flags
		/// are computed once and reused after that.
		/// </summary>
		private static RunningMode mRunningMode = null;

		/// <summary>
		/// update the "EZLab" running mode setting by key file
		/// </summary>
		private void UpdateRunningMode()
		{
			// Checks run in order: plan setting 0 sets EZLab mode, plan setting 1 sets EZSM mode
			// only when the first plan-B value is 1, and any other plan setting falls back to the
			// key file. If reading the config throws, the error is logged and both flags keep
			// their earlier values.
			try
			{
				if (CCommonConfigXml.configXml.m_FSystem_Settings.m_FPlan_Setting == kEZLabOn)
				{
					mEZLabMode = true;
				}
				else if (CCommonConfigXml.configXml.m_FSystem_Settings.m_FPlan_Setting == 1)
				{
					if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VPlanB_Setting.Count > 0 && CCommonConfigXml.configXml.m_FSystem_Settings.m_VPlanB_Setting[0] == 1)
					{
						mEZSMMode = true;
					}
				}
				else
				{
					// Only the file's presence in the executing assembly's directory is tested;
					// its content is never read.
					string cFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + mEZLabEnabledDataKeyFile;
					CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.DEBUG, "EZLab key file: " + File.Exists(cFile));
					mEZLabMode = File.Exists(cFile);
				}
			}
			catch (Exception ex)
			{
				CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.ERR, "UpdateRunningMode error, " + ex.Message + " : " + ex.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
			}
			// Logged after the try block, so the final EZLab value is recorded even when reading
			// failed.
			CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.DEBUG, "EZLab mode: " + mEZLabMode);
		}

		/// <summary>
		/// Check running mode is "EZLab" by CtrlExport and XMLACC
		/// </summary>
		public static bool IsEZLabMode()
		{
			// The instance is stored before UpdateRunningMode runs, so a failed read is not
			// retried and later calls return the cached flags.
			if (mRunningMode == null)
			{
				mRunningMode = new RunningMode();
				mRunningMode.UpdateRunningMode();
			}
			// Both conditions must hold: even with the flag set, the result is false unless
			// CRegAcc.System is EunknowSystem.
			return ((CRegAcc.System == TalmevexRegistry.eSystem.EunknowSystem) && mRunningMode.EZLabMode);
		}

		/// <summary>
		/// Public backing field, so the value can be read or written directly as well as through
		/// ExePixology.
		/// </summary>
		public static bool m_bExePixology = false;

		/// <summary>
		/// 実行アプリケーション判定
		/// </summary>
		public static bool ExePixology
		{
			get { return m_bExePixology; }
			set { m_bExePixology = value; }
		}

		/// <summary>
		/// データ判定
		/// </summary>
		public static bool IsEZSMMode()
		{
			if (mRunningMode == null)
			{
				mRunningMode = new RunningMode();
				mRunningMode.UpdateRunningMode();
			}
			// Uses the same registry condition as IsEZLabMode, combined with the EZSM flag from
			// the shared instance.
			return ((CRegAcc.System == TalmevexRegistry.eSystem.EunknowSystem) && mRunningMode.EZSMMode);
		}

		/// <summary>
		/// Starts empty and holds whatever callers last assigned through NMPIFVersion.
		/// </summary>
		private static string NmpIfVersion = String.Empty;
		public static string NMPIFVersion
		{
			get { return NmpIfVersion; }
			set { NmpIfVersion = value; }
		}

		/// <summary>
		/// PDF入稿かどうかチェックを行う
		/// </summary>
		/// <param name="PrintCHSettings">入稿レシピデータ</param>
		/// <returns>true:PDF入稿 false:それ以外</returns>
		public static bool IsPDFOrder(PrintCH_Settings PrintCHSettings)
		{
			// True only when the first m_VIsReadPDF entry is 1; an empty list or any other first
			// value gives false, and later entries are ignored.
			bool bRet = false;

			// PDF入稿
			if ((0 < PrintCHSettings.m_VIsReadPDF.Count) && (1 == PrintCHSettings.m_VIsReadPDF[0]))
			{
				bRet = true;
			}

			return bRet;
		}

		/// <summary>
		/// 商用プリンタ判定
		/// </summary>
		/// <param name="IPAddress">IPアドレス</param>
		/// <returns>true:商用 false:研プリ</returns>
		public static bool IsCommercialPrinter(string IPAddress)
		{
			bool bRet = false;

            // Scans the printer list in order and stops at the first entry whose first IP address
            // equals the argument and whose m_FIF_Kind and first m_VNPS_Kind are both 1; if no
            // entry matches, the result is false.
            ALLPRNXML _allprningxml = ALLPRNXMLMan.get();
            for (int i = 0; i < _allprningxml.m_VPrinters_Info.Count; i++)
            {
                if ((0 < _allprningxml.m_VPrinters_Info[i].m_VIPAddress.Count)
                        && (IPAddress == _allprningxml.m_VPrinters_Info[i].m_VIPAddress[0])
                        && (1 == _allprningxml.m_VPrinters_Info[i].m_FIF_Kind)
                        && (0 < _allprningxml.m_VPrinters_Info[i].m_VNPS_Kind.Count)
                        && (1 == _allprningxml.m_VPrinters_Info[i].m_VNPS_Kind[0]))
                {
                    // 商用
                    bRet = true;
                    break;
                }
            }
			return bRet;
		}

		/// <summary>
		/// 商用プリンタ判定
		/// </summary>
		/// <param name="_pchData">動的レシピデータ</param>
		/// <returns>true:商用 false:研プリ</returns>
		public static bool IsCommercialPrinter(ref PrintCH_Settings _pchData)
		{
			bool bRet = false;
			bool bFindPaperSet = false;
			string _groupName = "";
			string _IPAddress = "";

			// A null recipe or a missing printer list gives false without any scan.
			if( _pchData == null )
			{
				return bRet;
			}

            ALLPRNXML _allprningxml = ALLPRNXMLMan.get();
			if( _allprningxml == null )
			{
				return bRet;
			}

			// With no group name on the recipe, _groupName stays empty, which matches printers
			// that have a positive unit number but no group name, because GetGroupName returns
			// empty for them.
			if (0 < _pchData.m_FPaper_Setting.m_VGroup_Name.Count)
			{
				_groupName = _pchData.m_FPaper_Setting.m_VGroup_Name[0];
			}

			// bFindPaperSet becomes true when any paper type has no custom machine type name; then
			// any printer in the group will do, otherwise the machine type names must match.
			foreach (Paper_Type _pt in _pchData.m_FPaper_Setting.m_VPaper_Type)
			{
				if (0 == _pt.m_VCustom_MachineTypeName.Count)
				{
					bFindPaperSet = true;
					break;
				}
			}

            foreach (Printers_Info _pi in _allprningxml.m_VPrinters_Info)
            {
                // Only printers with a positive unit number in the recipe's group are candidates;
                // when bFindPaperSet is true, the first candidate's IP is taken and the scan ends.
                if ((0 < GetUnitNo(_pi)) && (GetGroupName(_pi) == _groupName))
                {
                    if ( bFindPaperSet )
                    {
                         _IPAddress = GetIPAddress(_pi);
                         break;
                    }
                    else
                    {
                        // Otherwise a candidate is chosen when its first custom machine type name
                        // equals the first name of some paper type in the recipe.
                        if ((0 < _pi.m_VCustom_MachineTypeName.Count)) {
                            foreach (Paper_Type _pt in _pchData.m_FPaper_Setting.m_VPaper_Type) {
                                if (0 < _pt.m_VCustom_MachineTypeName.Count && 0 < _pi.m_VCustom_MachineTypeName.Count) {
                                    if (_pt.m_VCustom_MachineTypeName[0] == _pi.m_VCustom_MachineTypeName[0]) {
                                        _IPAddress = GetIPAddress(_pi);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
			// The final decision is made by the IP overload, so its kind checks apply to whichever
			// printer was selected here.
			bRet = IsCommercialPrinter( _IPAddress );

			return bRet;

		}

		/// <summary>
		/// ディスペンサ排出判定
		/// </summary>
		/// <param name="_pchData">動的レシピデータ</param>
		/// <returns>true:ディスペンサ排出有 false:ディスペンサ排出無</returns>
		public static bool IsOutputDispenser(ref PrintCH_Settings _pchData)
		{
			bool bRet = false;

			// A null recipe gives false; otherwise the result is true only when the first
			// m_VIsUseDispenser entry is 1.
			if (_pchData == null)
			{
				return bRet;
			}

			//ディスペンサの使用が有効
			if ( (0<_pchData.m_FPaper_Setting.m_VIsUseDispenser.Count) 
				&& (1 == _pchData.m_FPaper_Setting.m_VIsUseDispenser[0]))
			{
				bRet = true;
			}

			return bRet;
		}

		/// <summary>
		/// 両面印刷オーダー判定
		/// </summary>
		/// <param name="_pchData">動的レシピデータ</param>
		/// <returns>true:両面印刷オーダー有 false:両面印刷オーダー無</returns>
		public static bool IsDuplexPrinting(ref PrintCH_Settings _pchData)
		{
			bool bRet = false;

			// A null recipe or an empty m_VOption_Setting gives false; only the first option set's
			// m_FDuplex_Printing is checked, and it must equal 1.
			if (_pchData == null)
			{
				return bRet;
			}

			if ((0 < _pchData.m_VOption_Setting.Count) && (_pchData.m_VOption_Setting[0].m_FDuplex_Printing == 1))
			{
				// 両面オーダー
				bRet = true;
			}

			return bRet;
		}

		/// <summary>
		/// 商用プリンターIPアドレス取得判定
		/// </summary>
		/// <param name="_printerInfo">ALL.PRN情報</param>
		/// <returns>商用プリンターIPアドレス</returns>
        public static string GetIPAddress(Printers_Info _printerInfo)
		{
			// Returns the first listed address, or an empty string for a null printer or an empty
			// address list.
			string _IPAddress = "";

			if (_printerInfo == null)
			{
				return _IPAddress;
			}

			if (0 < _printerInfo.m_VIPAddress.Count)
			{
				_IPAddress = _printerInfo.m_VIPAddress[0];
			}

			return _IPAddress;
		}

		/// <summary>
		/// グループ名情報取得判定
		/// </summary>
		/// <param name="_printerInfo">ALL.PRN情報</param>
		/// <returns>グループ名情報</returns>
        public static string GetGroupName(Printers_Info _printerInfo)
		{
			// The group name is returned only when the first unit number is positive, so a printer
			// with unit number 0 or below reads as having no group, the same as a null printer or
			// an empty name list.
			string _groupName = "";

			if (_printerInfo == null)
			{
				return _groupName;
			}

			if ((0 < _printerInfo.m_VUnitNo.Count) &&
				(0 < _printerInfo.m_VUnitNo[0]) &&
				(0 < _printerInfo.m_VGroupName.Count))
			{
				_groupName = _printerInfo.m_VGroupName[0];
			}

			return _groupName;
		}

		/// <summary>
		/// Unit_No情報取得判定
		/// </summary>
		/// <param name="_printerInfo">ALL.PRN情報</param>
		/// <returns>Unit_No情報</returns>
        public static int GetUnitNo(Printers_Info _printerInfo)
		{
			// Returns the first unit number, or 0 for a null printer or an empty list;
			// IsCommercialPrinter accepts only positive values.
			int _unitNo = 0;

			if (_printerInfo == null)
			{
				return _unitNo;
			}

			if (0 < _printerInfo.m_VUnitNo.Count)
			{
				_unitNo = _printerInfo.m_VUnitNo[0];
			}

			return _unitNo;
		}

		/// <summary>
		/// NKTwainの原稿判定を行う
		/// </summary>
		/// <param name="_filmID">
		/// 受付したFilmID(ePCH_InputMediaCHSID)。
		/// </param>
		///<returns>
		///false : NKTwain原稿以外の原稿
		///true :  NkTwain対応の原稿
		/// </returns>
		public static bool IsNkTwainInput(UInt32 _filmID)
		{
			bool bRet = false;

			// The raw ID is cast to the enum without a range check, so an undefined number falls
			// to the default branch and gives false; only the six listed media IDs return true.
			switch ((ePCH_InputMediaCHSID)_filmID)
			{
				case ePCH_InputMediaCHSID.PCH_CHSID_CL_NEGA:
				case ePCH_InputMediaCHSID.PCH_CHSID_BW_NEGA:
				case ePCH_InputMediaCHSID.PCH_CHSID_CL_POSI:
				case ePCH_InputMediaCHSID.PCH_CHSID_BW_POSI:
				case ePCH_InputMediaCHSID.PCH_CHSID_SEPIA:
				case ePCH_InputMediaCHSID.PCH_CHSID_BW_OB:
					bRet = true;
					break;
				default:
					bRet = false;
					break;
			}

			return bRet;
		}

		/// <summary>
        /// 用紙制限オプションのインストールを判定する
		/// </summary>
		public static void CheckOptionInstalled_PaperLengthLimit()
		{
			try
			{
				// Builds the option's subkey path under HKEY_LOCAL_MACHINE; the escaped quote is
				// part of the key name.
				string _key = @"SOFTWARE\Talnovex\QSS-32_33\OptionInfo\";
				_key += "PaperLengthLimitationSoftware(12\")";
				RegistryKey regkeyMachine = Registry.LocalMachine.OpenSubKey( _key );
				// The flag depends only on whether the subkey exists, and its values are never
				// read; an opened key is closed right after the check.
				if ( regkeyMachine != null)
				{
					commonGlobal.IsOption_PaperLengthLimit12 = true;
					regkeyMachine.Close();
				}
				else
				{
					commonGlobal.IsOption_PaperLengthLimit12 = false;
				}
			}
			catch (Exception oException)
			{
				// If opening the key throws, the error is only logged and the flag keeps the value
				// it had before.
				CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.ERR, "EXCEPTION  CheckOptionInstalled_PaperLengthLimit()");
				CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.ERR, oException.Message );
				CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, oException.StackTrace);
			}

			return;
		}

        /// <summary>
        /// EZ-QAオプションのインストールを判定する
        /// </summary>
        public static bool CheckOptionInstalled_EZQA()
        {
            try
            {
                string _key = @"SOFTWARE\Talnovex\QSS-32_33\OptionInfo\";
                _key += "EZ_Quick_Access";
                // Unlike the paper-length check, this returns its result instead of storing it in
                // commonGlobal.
                RegistryKey regkeyMachine = Registry.LocalMachine.OpenSubKey(_key);
                if (regkeyMachine != null)
                {
                    return true;
                }

            }
            catch (Exception oException)
            {
                // A failure to open the key is logged and reported as not installed.
                CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.ERR, "EXCEPTION  CheckOptionInstalled_EZQA()");
                CCommonLog.ctrCommonLog.LogToMemory(CProLog.EVERBOSE_LEVEL.ERR, oException.Message);
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, oException.StackTrace);
            }
            return false;
        }
    }
}
