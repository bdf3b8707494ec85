/*
 * Keeps a stored list of printers and their papers in step with printer data from incoming
 * IPC_B301 messages, and starts a background query that asks the APCM library to collect printer
 * information. UpdateAllPrinterInfo reads the whole list from its XML file and finds or appends
 * the printer's entry. It merges the entry's paper list through the three private paper helpers,
 * chosen by the paper change flag, and writes the result back through ALLPRNXMLMan. The background
 * query runs GetPrinterInfo through a delegate's asynchronous call, and its callback turns the
 * result code into an UPDATE_ALL_PRINTER_INFO event on the queue that the start method stored in a
 * static field before the call began.
 */
using System;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageAPCM
{
	/// <summary>
	/// Summary description for manageAPCM.
	/// </summary>
	public class manageAPCM
	{
		#region wrapper
		/// <summary>
		/// Native entry points in APCM.DLL, each returning an int result code; a missing DLL or
		/// entry point shows up as an exception at the first call, which
		/// createAPCMThread_PrinterInfo_Sub turns into a communication error.
		/// </summary>
		[DllImport ("APCM.DLL")]
		public static extern int	MakeAllPrinterInfo(
			int		MaxCount,
			string	apcmPath
			);

		/// <summary>
		/// wrapper function for calling APCM.DLL interface function MakeDefaultPrinter
		/// </summary>
		/// <param name="nMode">communication mode</param>
		/// <param name="lpFileName">XML file pathname</param>
		/// <returns>result code</returns>
		[DllImport ("APCM.DLL")]
		public static extern int	MakeDefaultPrinter(
			int	nMode,
			string	lpFileName
			);

		/// <summary>
		/// wrapper function for calling APCM.DLL interface function GetPrinterInfo
		/// </summary>
		/// <param name="nIfKind">communication mode</param>
		/// <param name="lpFileName">XML file pathname</param>
		/// <returns>result code</returns>
		[DllImport ("APCM.DLL")]
		public static extern int	GetPrinterInfo(
			int		nIfKind,
			string	lpFileName
			);

		/// <summary>
		/// wrapper function for calling APCM.DLL interface function GetPaperInfo
		/// </summary>
		/// <param name="nIfKind">communication mode</param>
		/// <param name="lpIPAddress">printer IP address</param>
		/// <param name="lpMachineTypeName">printer model name</param>
		/// <param name="lpFileName">XML file pathname</param>
		/// <returns>result code</returns>
		[DllImport ("APCM.DLL")]
		public static extern int	GetPaperInfo(
			int		nIfKind,
			string	lpIPAddress,
			string	lpMachineTypeName,
			string	lpFileName
			);

		[DllImport ("APCM.DLL")]
		public static extern int	IsValidSerialNumber(
			string	lpIPAddress,
			string	lpFileName,
			string	lpszEZCSerialNumber
			);
		#endregion

		/// <summary>
		/// Returns false only when the stored XML cannot be read into ALLPRNXML; otherwise the
		/// incoming printer is appended or merged into its matching entry, the list is saved and
		/// true is returned. A match needs both the first IP address and the first machine type
		/// name to agree, where an empty list matches only an empty list.
		/// </summary>
		public bool UpdateAllPrinterInfo( IPC_B301 ipcB301 )
		{
			Printers_Info	prninfo = ipcB301.m_FIPC_Body_B301.m_FPrinters_Info;
			ALLPRNXML allPrnXML;

			if ( !XmlAccess.XMLFile2Struct<ALLPRNXML>( CRegAcc.getAllPrinterInfoPath(), out allPrnXML ) ) return false;

			int i;
			bool	is_exist = false;

			// Example: with incoming IP {A} and type {X}, a stored entry with IP {A} and type {Y}
			// sets is_exist, then the type check clears it and continues, so a later entry with
			// {A} and {X} can still match.
			for ( i=0; i<allPrnXML.m_VPrinters_Info.Count; i++ )
			{
				if ( prninfo.m_VIPAddress.Count == 0 )
				{
					if ( allPrnXML.m_VPrinters_Info[i].m_VIPAddress.Count == 0 ) is_exist = true;
				}
				else
				{
					if ( allPrnXML.m_VPrinters_Info[i].m_VIPAddress.Count > 0 )
						if ( allPrnXML.m_VPrinters_Info[i].m_VIPAddress[0] == prninfo.m_VIPAddress[0] )
							is_exist = true;
				}

				// is_exist is cleared before the type check, so after the loop it is true only
				// when the break ran, which keeps i a valid index below; without a match i equals
				// the list count.
				if ( is_exist )
				{
					is_exist = false;
					if ( prninfo.m_VMachineTypeName.Count == 0 )
					{
						if ( allPrnXML.m_VPrinters_Info[i].m_VMachineTypeName.Count == 0 ) is_exist = true;
						else continue;
					}
					else
					{
						if ( allPrnXML.m_VPrinters_Info[i].m_VMachineTypeName.Count > 0 &&
							allPrnXML.m_VPrinters_Info[i].m_VMachineTypeName[0] == prninfo.m_VMachineTypeName[0] )
							is_exist = true;
						else continue;
					}

					break;
				}
			}

			// A new printer is stored exactly as received, papers included, with no paper merge.
			if ( !is_exist )
			{
				allPrnXML.m_VPrinters_Info.Add(prninfo);
				ALLPRNXMLMan.set(allPrnXML);
				return true;
			}

			// Overwrites the matched entry field by field; the paper list is not among these
			// fields and is merged below according to the paper change flag.
			allPrnXML.m_VPrinters_Info[i].m_FIF_Kind = prninfo.m_FIF_Kind;
			allPrnXML.m_VPrinters_Info[i].m_FIsExist = prninfo.m_FIsExist;
			allPrnXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName = prninfo.m_VCustom_MachineTypeName;
			allPrnXML.m_VPrinters_Info[i].m_VCvpLineNum = prninfo.m_VCvpLineNum;
			allPrnXML.m_VPrinters_Info[i].m_VGroupName = prninfo.m_VGroupName;
			allPrnXML.m_VPrinters_Info[i].m_VIF_Version = prninfo.m_VIF_Version;
			allPrnXML.m_VPrinters_Info[i].m_VIPAddress = prninfo.m_VIPAddress;
			allPrnXML.m_VPrinters_Info[i].m_VIsAbleRot90 = prninfo.m_VIsAbleRot90;
			allPrnXML.m_VPrinters_Info[i].m_VIsMasterPrinter = prninfo.m_VIsMasterPrinter;
			allPrnXML.m_VPrinters_Info[i].m_VMacAddress = prninfo.m_VMacAddress;
			allPrnXML.m_VPrinters_Info[i].m_VMachineTypeName = prninfo.m_VMachineTypeName;
			allPrnXML.m_VPrinters_Info[i].m_VSerialNumber = prninfo.m_VSerialNumber;
			allPrnXML.m_VPrinters_Info[i].m_VSoft_Info = prninfo.m_VSoft_Info;
			allPrnXML.m_VPrinters_Info[i].m_VSupportResolusion = prninfo.m_VSupportResolusion;
			allPrnXML.m_VPrinters_Info[i].m_VUnitNo = prninfo.m_VUnitNo;
			allPrnXML.m_VPrinters_Info[i].m_VOdrSortMethod = prninfo.m_VOdrSortMethod;
			// These optional values are replaced only when the message carries one; the stored
			// list is cleared first so it keeps just the first incoming value, and an empty
			// incoming list leaves the stored value untouched.
			if ( prninfo.m_VIsProPrinter != null && prninfo.m_VIsProPrinter.Count > 0 )
			{
				allPrnXML.m_VPrinters_Info[i].m_VIsProPrinter.Clear();
				allPrnXML.m_VPrinters_Info[i].m_VIsProPrinter.Add(prninfo.m_VIsProPrinter[0]);
			}

			if ( prninfo.m_VIsDispenserConnect != null && prninfo.m_VIsDispenserConnect.Count > 0 )
			{
				allPrnXML.m_VPrinters_Info[i].m_VIsDispenserConnect.Clear();
				allPrnXML.m_VPrinters_Info[i].m_VIsDispenserConnect.Add(prninfo.m_VIsDispenserConnect[0]);

				// The dispenser machine number is taken only along with a dispenser connection
				// value.
				if ( prninfo.m_VDispenserMachineNo != null && prninfo.m_VDispenserMachineNo.Count > 0 )
				{
					allPrnXML.m_VPrinters_Info[i].m_VDispenserMachineNo.Clear();
					allPrnXML.m_VPrinters_Info[i].m_VDispenserMachineNo.Add( prninfo.m_VDispenserMachineNo[0] );
				}
			}

			// When the message carries no papers, the stored paper list is kept as it is.
			if( prninfo.m_VPaper_Info.Count > 0 && allPrnXML.m_VPrinters_Info[i].m_VPaper_Info.Count > 0 )
			{
				int new_index, old_index;

				// ペーパーチェンジが走らなかった場合
				if ( ipcB301.m_FIPC_Body_B301.m_VPaperChangeFlg.Count == 0 )
				{
					// 現在保存しているデータ一件一件に対してDriverから送られてきたデータで更新をかける
					for ( new_index=0; new_index<prninfo.m_VPaper_Info.Count; new_index++ )
					{
						// Without a flag, each incoming paper replaces the first stored paper with
						// the same name and feed whose surface also agrees (both empty, or equal
						// first surface); incoming papers that match nothing are not added, so
						// this path never grows or shrinks the list.
						for ( old_index=0; old_index<allPrnXML.m_VPrinters_Info[i].m_VPaper_Info.Count; old_index++ )
						{
							if ( allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index].m_FPaperName == prninfo.m_VPaper_Info[new_index].m_FPaperName &&
								allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index].m_FFeed == prninfo.m_VPaper_Info[new_index].m_FFeed )
							{
								if( allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index].m_VSurface.Count == 0 &&
									prninfo.m_VPaper_Info[new_index].m_VSurface.Count == 0 )
								{
									allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index] =
										prninfo.m_VPaper_Info[new_index];
									break;
								}
								else if ( allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index].m_VSurface.Count > 0 &&
									prninfo.m_VPaper_Info[new_index].m_VSurface.Count > 0 &&
									allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index].m_VSurface[0] == prninfo.m_VPaper_Info[new_index].m_VSurface[0] )
								{
									allPrnXML.m_VPrinters_Info[i].m_VPaper_Info[old_index] =
										prninfo.m_VPaper_Info[new_index];
									break;
								}
							}
						}
					}
				}
				else
				{
					// ペーパーチェンジの変更フラグ保存しているリストが空じゃなかったら
					if( ipcB301.m_FIPC_Body_B301.m_VPaperChangeFlg.Count > 0 )
					{
						// Only the first flag is read; codes other than 0, 1 and 2 leave the
						// papers unchanged, and a change without a before-name does nothing.
						UInt32	paperChangeFlg = ipcB301.m_FIPC_Body_B301.m_VPaperChangeFlg[0];
						switch( paperChangeFlg )
						{
							case 0: // 変更フラグ
							{
								if( ipcB301.m_FIPC_Body_B301.m_VBeforePaperName.Count > 0 )
								{
									ChangePaperInfo( ipcB301, prninfo, i, ref allPrnXML );
								}
							}
							break;

							case 1: // 追加フラグ
							{
								AddPaperInfo( prninfo, i, ref allPrnXML );
							}
							break;

							case 2: // 削除フラグ
							{
								DeletePaperInfo( prninfo, i, ref allPrnXML );
							}
							break;

							default:
							break;
						}
					}
				}
			}
			else if( prninfo.m_VPaper_Info.Count > 0 && allPrnXML.m_VPrinters_Info[i].m_VPaper_Info.Count == 0 )
			{
				// ペーパーチェンジの変更フラグ保存しているリストが空じゃなかったら
				if( ipcB301.m_FIPC_Body_B301.m_VPaperChangeFlg.Count != 0 &&
					ipcB301.m_FIPC_Body_B301.m_VPaperChangeFlg.Count > 0 )
				{
					// With no stored papers, a change or delete finds nothing to match, so only an
					// add (flag 1) puts papers into the entry; without a flag nothing is stored.
					switch( ipcB301.m_FIPC_Body_B301.m_VPaperChangeFlg[0] )
					{
						case 0: // 変更フラグ
						{
							if( ipcB301.m_FIPC_Body_B301.m_VBeforePaperName.Count > 0 )
							{
								ChangePaperInfo( ipcB301, prninfo, i, ref allPrnXML );
							}
						}
						break;

						case 1: // 追加フラグ
						{
							AddPaperInfo( prninfo, i, ref allPrnXML );
						}
						break;

						case 2: // 削除フラグ
						{
							DeletePaperInfo( prninfo, i, ref allPrnXML );
						}
						break;

						default:
						break;
					}
				}
			}

			// Written back only after the field copy and the paper merge are both done.
			ALLPRNXMLMan.set(allPrnXML);
			return true;
		}

		/// <summary>
		/// Replaces the first stored paper whose name equals the first before-name and whose feed
		/// equals the first incoming paper's feed with that incoming paper, so one paper at most
		/// changes per message; callers call this only when a before-name exists and the incoming
		/// list holds at least one paper.
		/// </summary>
		private void ChangePaperInfo( IPC_B301 ipcB301, Printers_Info prninfo, int PrinterNo, ref ALLPRNXML allPrnXML )
		{
			for ( int i=0; i<allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info.Count; i++ )
			{
				if ( allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[i].m_FPaperName == ipcB301.m_FIPC_Body_B301.m_VBeforePaperName[0] &&
					allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[i].m_FFeed == prninfo.m_VPaper_Info[0].m_FFeed )
				{
					allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[i] = prninfo.m_VPaper_Info[0];
					break;
				}
			}
		}

		/// <summary>
		/// Works as insert-or-replace keyed on name and feed, ignoring surface. Example: stored
		/// {A4/tray1} and incoming {A4/tray1, A3/tray2} replace the A4 entry and append A3, leaving
		/// two papers. Appended papers join the searched list, so a second incoming paper with the
		/// same name and feed replaces the one just added instead of adding a duplicate.
		/// </summary>
		private void AddPaperInfo( Printers_Info prninfo, int PrinterNo, ref ALLPRNXML allPrnXML )
		{
			for ( int new_index=0; new_index<prninfo.m_VPaper_Info.Count; new_index++ )
			{
				bool is_paperInfo = false;
				// is_paperInfo is reset on every non-matching index, so it ends true only when the
				// break after a match ran.
				for ( int old_index=0; old_index<allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info.Count; old_index++ )
				{
					if ( allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[old_index].m_FPaperName == prninfo.m_VPaper_Info[new_index].m_FPaperName &&
						allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[old_index].m_FFeed == prninfo.m_VPaper_Info[new_index].m_FFeed )
					{
						allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[old_index] =
							prninfo.m_VPaper_Info[new_index];
						is_paperInfo = true;
						break;
					}
					else
						is_paperInfo = false;
				}

				if ( !is_paperInfo )
				{
					allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info.Add( prninfo.m_VPaper_Info[new_index] );
				}
			}
		}

		/// <summary>
		/// For each incoming paper, removes the first stored paper with the same name and feed,
		/// ignoring surface; incoming papers with no match are skipped, and a second stored
		/// duplicate stays.
		/// </summary>
		private void DeletePaperInfo( Printers_Info prninfo, int PrinterNo, ref ALLPRNXML allPrnXML )
		{
			for ( int now_index=0; now_index<prninfo.m_VPaper_Info.Count; now_index++ )
			{
				for ( int old_index=0; old_index<allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info.Count; old_index++ )
				{
					if ( allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[old_index].m_FPaperName == prninfo.m_VPaper_Info[now_index].m_FPaperName &&
						allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info[old_index].m_FFeed == prninfo.m_VPaper_Info[now_index].m_FFeed )
					{
						// Breaking right after RemoveAt keeps the loop from reading indexes that
						// have shifted down by one.
						allPrnXML.m_VPrinters_Info[PrinterNo].m_VPaper_Info.RemoveAt( old_index );
						break;
					}
				}
			}
		}

		#region AllPrinterInfo
		/// <summary>
		/// Static state shared by the start method and its callback; each start overwrites it, and
		/// the callback reads whatever the latest start stored.
		/// </summary>
		private static ManageQueueBuffer s_manageQueue = null;
		private delegate int	GetPrinterInfoDelegate(string apcmPath);
		private static GetPrinterInfoDelegate getPrinterInfoDelegate = null;

		static public void createAPCM_PrinterInfo_Thread( string apcmPath, ManageQueueBuffer manageQueue )
		{
			getPrinterInfoDelegate = new GetPrinterInfoDelegate( createAPCMThread_PrinterInfo_Sub );
			s_manageQueue = manageQueue;
			// Both statics are set before BeginInvoke because the callback reads them, running on
			// a pool thread once the lookup ends.
			getPrinterInfoDelegate.BeginInvoke( apcmPath, new AsyncCallback( createAPCM_PrinterInfo_ThreadCallback ), 1 );
		}

		static private int createAPCMThread_PrinterInfo_Sub( string apcmPath )
		{
			int				rtn = 0;
			// GetFullPath resolves a relative path against the process's current directory before
			// the path goes to the DLL.
			string			tmpPath = System.IO.Path.GetFullPath(apcmPath);

			try
			{
				// EnableNTOモードのときのみNT10の情報を取得する
				if ( CCommonCtrlConfig.contConfig.Debug.EnableNTO == "On" )
				{
					// This result is overwritten by the next call, so only the TCP_IP_ONLY
					// lookup's code reaches the caller.
					rtn = GetPrinterInfo( (int)(enumNT10_comIF.TCP_IP), tmpPath );
				}

				// 同時に起動しているすべてのプリンターの情報を取得する
				rtn = GetPrinterInfo( (int)(enumNT10_comIF.TCP_IP_ONLY), tmpPath );
			}
			catch(Exception)
			{
				// Any exception, including one thrown by the first lookup, skips the remaining
				// call and reports a communication error.
				rtn = (int)RETURN_STATUS.PRN_COMM_ERR;
			}
			return rtn;
		}

		static private void createAPCM_PrinterInfo_ThreadCallback( IAsyncResult ar )
		{
			int				rtn;

			try
			{
				// EndInvoke returns the code from createAPCMThread_PrinterInfo_Sub; an exception
				// here is reported as an unexpected error, distinct from the communication error
				// the worker reports itself.
				rtn = getPrinterInfoDelegate.EndInvoke(ar);
			}
			catch(Exception)
			{
				rtn = (int)RETURN_STATUS.PRN_UNEXPECTED_ERR;
			}

			EventMessageAPCM		eventMessageAPCM = new EventMessageAPCM();
			eventMessageAPCM.MessageID	= EvtMsg.UPDATE_ALL_PRINTER_INFO;
			eventMessageAPCM.result		= rtn;

			// An event is queued on every completion, success or failure, so the queue's consumer
			// learns that the lookup ended and gets its code in result.
			s_manageQueue.EnqueueEvent(eventMessageAPCM);
		}

		#endregion
	}
}
