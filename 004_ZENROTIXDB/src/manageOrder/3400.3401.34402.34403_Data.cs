/*
 * Builds the XML request files for messages 0x3400, 0x3401, 0x3402, 0x3403 and 0x3406 from order,
 * piece, frame and settings data. Each file is written under the order's PRM temp folder, and the
 * method returns the file's full path. Make3400Data and Make3401Data fill their payloads through
 * the select*ToStruct readers, then adjust fields by running mode, system mode, debug settings and
 * options before serializing; the other Make methods fill only header and identity fields. The
 * Insert* methods serialize a print or save-image struct to UTF-8 XML and insert it, with
 * identifiers, the host IP and 'now' timestamps, into one table each. Only Make3400Data creates
 * the PRM folder.
 */
using System;
using System.IO;

namespace ZENROTIX.DB.manageOrder
{
	public partial class manageOrderData
	{
		/// <summary>
		/// Reads eight sources in turn and returns string.Empty as soon as any reader reports
		/// failure, so a caller must treat an empty result as "no file written" rather than as a
		/// path.
		/// </summary>
		public string Make3400Data(string Order_ID, uint Piece_ID, uint Output_IntertuptNum, uint MediaType, string OutMediaServiceName, int OutMediaSw)
		{
			Controller.Common.XMLACC.Order_Info order_Info_data;
			if (!selectOrder_InfoToStruct(Order_ID, out order_Info_data))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.Piece_Info pieceXmlInfo = new Controller.Common.XMLACC.Piece_Info();
			string text;
			if (!selectPiece_InfoToStruct(Order_ID, Piece_ID, out text, ref pieceXmlInfo))
			{
				return string.Empty;
			}
			// Clears the piece's print entries, so the 0x3400 message carries the piece without
			// any print list stored with it.
			pieceXmlInfo.m_VPrint_Info.Clear();
			Controller.Common.XMLACC.PrintCH_Settings pchXmlData = new Controller.Common.XMLACC.PrintCH_Settings();
			if (!selectPrintCH_SettingsToStruct(Order_ID, ref pchXmlData))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.Customer_Info cInfoXmlData = new Controller.Common.XMLACC.Customer_Info();
			if (!selectCustomer_InfoToStruct(Order_ID, ref cInfoXmlData))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.PriceList_Info priceInfoXmlData = new Controller.Common.XMLACC.PriceList_Info();
			if (!selectPriceList_InfoToStruct(Order_ID, ref priceInfoXmlData))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.CONFIGXML cXmlData;
			if (!selectConfigXmlToStruct(Order_ID, out cXmlData))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.Scanning_Info scanningInfoXmlData;
			if (!selectScanningInfo(Order_ID, Piece_ID, out scanningInfoXmlData))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.APSFilm_Mag_Info aPSFilm_Mag_Info_data;
			if (!selectAPSFilmMagInfo(Order_ID, Piece_ID, out aPSFilm_Mag_Info_data))
			{
				return string.Empty;
			}
			Controller.Common.XMLACC.IPC_3400 iPC_ = new Controller.Common.XMLACC.IPC_3400();
			iPC_.m_FIPC_Header.m_FMessageID = "0x3400";
			iPC_.m_FIPC_Body_3400.m_FTalmevexXMLVersion = 1u;
			iPC_.m_FIPC_Body_3400.m_FOrder_ID = Order_ID;
			// Order type 2 takes its display number from the first kiosk/internet entry's ref ID,
			// and leaves it unset if that list is empty; any other type, or no WG order info at
			// all, uses the order's own display number.
			if (order_Info_data.m_VWG_Order_Info.Count > 0 && order_Info_data.m_VWG_Order_Info[0].m_FOrder_Type == 2)
			{
				if (order_Info_data.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info.Count > 0)
				{
					iPC_.m_FIPC_Body_3400.m_FOrder_No_Disp = order_Info_data.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info[0].m_FOrder_RefID;
				}
			}
			else
			{
				iPC_.m_FIPC_Body_3400.m_FOrder_No_Disp = order_Info_data.m_FOrder_No_Disp;
			}
			iPC_.m_FIPC_Body_3400.m_FOutput_InterruptNum = (int)Output_IntertuptNum;
			// Indexes the first reorder count without a count check, so the order info must hold
			// at least one entry here.
			iPC_.m_FIPC_Body_3400.m_VReOrder_Count.Add(order_Info_data.m_VReOrder_Count[0]);
			// An empty default is added first and then overwritten when the source has a value, so
			// the message always carries exactly one host name; host type below follows the same
			// pattern with 0 as the default.
			iPC_.m_FIPC_Body_3400.m_VSrc_Host_Name.Add(string.Empty);
			if (order_Info_data.m_VSrc_Host_Name.Count > 0)
			{
				iPC_.m_FIPC_Body_3400.m_VSrc_Host_Name[0] = order_Info_data.m_VSrc_Host_Name[0];
			}
			iPC_.m_FIPC_Body_3400.m_VSrc_Host_Type.Add(0u);
			if (order_Info_data.m_VSrc_Host_Type.Count > 0)
			{
				iPC_.m_FIPC_Body_3400.m_VSrc_Host_Type[0] = order_Info_data.m_VSrc_Host_Type[0];
			}
			// Same order-type split as the display number: type 2 adds the kiosk ref ID (nothing
			// if that list is empty), other types add the order_no_disp value returned by
			// selectPiece_InfoToStruct.
			if (order_Info_data.m_VWG_Order_Info.Count > 0 && order_Info_data.m_VWG_Order_Info[0].m_FOrder_Type == 2)
			{
				if (order_Info_data.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info.Count > 0)
				{
					iPC_.m_FIPC_Body_3400.m_VRequestNo.Add(order_Info_data.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info[0].m_FOrder_RefID);
				}
			}
			else
			{
				iPC_.m_FIPC_Body_3400.m_VRequestNo.Add(text);
			}
			iPC_.m_FIPC_Body_3400.m_FPiece_Info = pieceXmlInfo;
			// Stored scanning entries on the piece take precedence; the separately read scanning
			// info is added only when the piece has none. APS film info, by contrast, is appended
			// whenever it is non-null.
			if (scanningInfoXmlData != null && iPC_.m_FIPC_Body_3400.m_FPiece_Info.m_VScanning_Info.Count == 0)
			{
				iPC_.m_FIPC_Body_3400.m_FPiece_Info.m_VScanning_Info.Add(scanningInfoXmlData);
			}
			if (aPSFilm_Mag_Info_data != null)
			{
				iPC_.m_FIPC_Body_3400.m_FPiece_Info.m_VAPSFilm_Mag_Info.Add(aPSFilm_Mag_Info_data);
			}
			iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings = pchXmlData;
			// In EZLab mode the WbHaba of the C, P and H print sizes is set to 0 on the settings
			// object placed in the message.
			if (Controller.Common.RunningMode.IsEZLabMode())
			{
				iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings.m_FPrint_Setting.m_FPrint_C_Size.m_FWbHaba = 0u;
				iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings.m_FPrint_Setting.m_FPrint_P_Size.m_FWbHaba = 0u;
				iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings.m_FPrint_Setting.m_FPrint_H_Size.m_FWbHaba = 0u;
			}
			// Example: with the option on, MediaType 0 and paper fitting 3 or 4, an enabled paper
			// with lengths 1000–4000 goes out as 1000–3048; fitting 2 or MediaType 1 leaves the
			// list as read.
			if (Controller.Common.commonGlobal.IsOption_PaperLengthLimit12 && MediaType == 0)
			{
				if (iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings.m_FPrint_Setting.m_FPaperFitting == 3 || iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings.m_FPrint_Setting.m_FPaperFitting == 4)
				{
					SetEnablePaper_LengthLimit12(ref iPC_.m_FIPC_Body_3400.m_FPrintCH_Settings.m_FPaper_Setting.m_VEnable_Paper);
				}
			}
			iPC_.m_FIPC_Body_3400.m_FCONFIGXML = cXmlData;
			// Reading kind is forced to 1 in the config data sent, whatever value was stored.
			iPC_.m_FIPC_Body_3400.m_FCONFIGXML.m_FSystem_Data_Setting.m_FReading_and_Writing_Data.m_FReading_Kind = 1u;
			iPC_.m_FIPC_Body_3400.m_VPasLevel.Add(Controller.Common.CCommonCtrlConfig.contConfig.Debug.PasswordLevel);
			// OutMediaSw 1 takes the flag from getDisable_TopBottomInfo (1 when the named service
			// exists without a viewer path, else 0); any other OutMediaSw sends 1. Every branch
			// leaves exactly one PRM_Info holding one Disable_Gui with one flag.
			if (OutMediaSw == 1)
			{
				if (getDisable_TopBottomInfo(OutMediaServiceName))
				{
					iPC_.m_FIPC_Body_3400.m_VPRM_Info.Add(new Controller.Common.XMLACC.PRM_Info());
					iPC_.m_FIPC_Body_3400.m_VPRM_Info[0].m_VDisable_Gui.Add(new Controller.Common.XMLACC.Disable_Gui());
					iPC_.m_FIPC_Body_3400.m_VPRM_Info[0].m_VDisable_Gui[0].m_VDisable_TopBottomInfo.Add(1u);
				}
				else
				{
					iPC_.m_FIPC_Body_3400.m_VPRM_Info.Add(new Controller.Common.XMLACC.PRM_Info());
					iPC_.m_FIPC_Body_3400.m_VPRM_Info[0].m_VDisable_Gui.Add(new Controller.Common.XMLACC.Disable_Gui());
					iPC_.m_FIPC_Body_3400.m_VPRM_Info[0].m_VDisable_Gui[0].m_VDisable_TopBottomInfo.Add(0u);
				}
			}
			else
			{
				iPC_.m_FIPC_Body_3400.m_VPRM_Info.Add(new Controller.Common.XMLACC.PRM_Info());
				iPC_.m_FIPC_Body_3400.m_VPRM_Info[0].m_VDisable_Gui.Add(new Controller.Common.XMLACC.Disable_Gui());
				iPC_.m_FIPC_Body_3400.m_VPRM_Info[0].m_VDisable_Gui[0].m_VDisable_TopBottomInfo.Add(1u);
			}
			string pRMtmpPath = GetPRMtmpPath(Order_ID);
			// Creates <TempPath>\<Order_ID>\PRM before writing; the file is named per order and
			// piece, e.g. order "A1", piece 3 gives ipc3400_A1_3.xml.
			Directory.CreateDirectory(pRMtmpPath);
			string path = pRMtmpPath;
			string path2 = "ipc3400_" + Order_ID + "_" + Piece_ID + ".xml";
			string text2 = Path.Combine(path, path2);
			Controller.Common.XMLACC.XmlAccess.XMLStruct2File(iPC_, text2);
			return text2;
		}

		/// <summary>
		/// Returns true only when mediaoutconfig contains a service whose name equals
		/// OutMediaServiceName and that service has no viewer path. The first matching service
		/// decides, and no match returns false.
		/// </summary>
		private bool getDisable_TopBottomInfo(string OutMediaServiceName)
		{
			bool result = false;
			string text = Controller.Common.CRegAcc.getBackupPath() + "\\" + "settings" + "\\" + "mediaoutconfig.xml";
			// The config path defaults to settings\mediaoutconfig.xml under the backup path. In
			// EZLab mode with MakeMediaOutType[0] equal to 1 and an output image info path
			// configured, that path replaces it, but only if the file exists.
			if (Controller.Common.RunningMode.IsEZLabMode() && Controller.Common.CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0 && Controller.Common.CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType.Count > 0 && Controller.Common.CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType[0] == 1 && Controller.Common.CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_MediaOut_Setting.m_VOutImgInfoPath.Count > 0)
			{
				string text2 = Controller.Common.CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_MediaOut_Setting.m_VOutImgInfoPath[0];
				if (File.Exists(text2))
				{
					text = text2;
				}
			}
			Controller.Common.XMLACC.MediaOutConfig mediaOutConfig;
			Controller.Common.XMLACC.XmlAccess.XMLFile2Struct(text, out mediaOutConfig);
			for (int i = 0; i < mediaOutConfig.m_VMediaOutService.Count; i++)
			{
				if (mediaOutConfig.m_VMediaOutService[i].m_FName == OutMediaServiceName)
				{
					if (mediaOutConfig.m_VMediaOutService[i].m_VViewerPath.Count > 0)
					{
						result = false;
						break;
					}
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike Make3400Data, the reader results here are not checked; the frame data is patched
		/// for red-eye debug, ICC/CF name, front print, GUI switches and lab-mode auto correction,
		/// then written as ipc3401_&lt;Order&gt;_&lt;Piece&gt;_&lt;Frame&gt;.xml.
		/// </summary>
		public string Make3401Data(string Order_ID, uint Piece_ID, uint Frame_No, uint IsEZLabIn, Controller.Common.eAcquireItemMedia media, Controller.Common.XMLACC.CONFIGXML configData, Controller.Common.XMLACC.PrintCH_Settings pchData, uint ReOrder_Count)
		{
			Controller.Common.XMLACC.Frame_Info frameInfoData = new Controller.Common.XMLACC.Frame_Info();
			selectFrameInfoToStruct(Order_ID, Piece_ID, Frame_No, ref frameInfoData);
			// With debug AtRedEyeMedia 2, bit 0x400 is set in the first attribute flag. Example:
			// "0x12" loses its first two characters, parses as hex 18, becomes 18|1024 = 1042 and
			// is written back as "0x412" (lowercase, no padding). With no flag, "0x400" is added.
			if (Controller.Common.CCommonCtrlConfig.contConfig.Debug.AtRedEyeMedia == 2)
			{
				if (frameInfoData.m_VDataAttribFlg.Count > 0)
				{
					string text = frameInfoData.m_VDataAttribFlg[0];
					text = text.Remove(0, 2);
					ulong num = ulong.Parse(text, System.Globalization.NumberStyles.HexNumber);
					num |= 1024u;
					text = "0x" + Convert.ToString((long)num, 16);
					frameInfoData.m_VDataAttribFlg[0] = text;
				}
				else
				{
					ulong num2 = 1024uL;
					string item = "0x" + Convert.ToString((long)num2, 16);
					frameInfoData.m_VDataAttribFlg.Add(item);
				}
			}
			Controller.Common.XMLACC.ICCS iccData = new Controller.Common.XMLACC.ICCS();
			// EZLab input of frame media reads ICC data by the original frame number from the
			// first EZLabIn frame entry, then copies its CF file into a per-order folder and
			// points the ICC struct at the copy.
			if (Controller.Common.RunningMode.IsEZLabMode() && IsEZLabIn == 1 && media == Controller.Common.eAcquireItemMedia.IEM_FRAME)
			{
				object eZLabLockObject;
				// The lookup, directory creation and copy run under the shared EZLabLockObject.
				lock (eZLabLockObject = Controller.Common.commonGlobal.EZLabLockObject)
				{
					uint fOriginal_Frame_No = frameInfoData.m_VEZLabIn_Frame_Info[0].m_FOriginal_Frame_No;
					selectIccsToStruct(Order_ID, Piece_ID, fOriginal_Frame_No, ref iccData);
					// GetFullPath resolves this relative path against the current working
					// directory, not the configured TempPath.
					string text2 = Path.GetFullPath("..\\tmp\\" + Order_ID + "\\CFName");
					string text4 = text2 + "\\EzLab_" + Piece_ID + "_" + Frame_No + ".prm";
					Directory.CreateDirectory(text2);
					// File.Copy is called without overwrite, so an existing
					// EzLab_<Piece>_<Frame>.prm at the target makes it throw IOException.
					File.Copy(iccData.m_VFramPara[0].m_VCFName[0], text4);
					iccData.m_VFramPara[0].m_VCFName[0] = text4;
				}
			}
			else
			{
				selectIccsToStruct(Order_ID, Piece_ID, Frame_No, ref iccData);
			}
			Controller.Common.XMLACC.Piece_Info pieceData = new Controller.Common.XMLACC.Piece_Info();
			string Order_No_Disp;
			// The result is ignored; on failure pieceData is a fresh Piece_Info and the
			// front-print builder receives that empty piece.
			selectPiece_InfoToStruct(Order_ID, Piece_ID, out Order_No_Disp, ref pieceData);
			ZENROTIX.OutImageCreate.FrontPrintCreate frontPrintCreate = new ZENROTIX.OutImageCreate.FrontPrintCreate(frameInfoData, pieceData, configData);
			// A successful CreateFPString(0) sets the first front-print string, adding it if
			// absent or replacing it otherwise; the first GUI info entry is assumed to exist.
			if (frontPrintCreate.CreateFPString(0))
			{
				if (frameInfoData.m_VGui_Info[0].m_VFrontPrintString.Count == 0)
				{
					frameInfoData.m_VGui_Info[0].m_VFrontPrintString.Add(frontPrintCreate.GetFPString());
				}
				else
				{
					frameInfoData.m_VGui_Info[0].m_VFrontPrintString[0] = frontPrintCreate.GetFPString();
				}
			}
			// With no stored front-print switch, it is added from the print-channel settings;
			// otherwise both remaining branches overwrite it the same way. Orientation is replaced
			// by the first print-channel orientation switch only when one exists. Only the
			// re-order branch (ReOrder_Count non-zero) goes on to reset auto correction.
			if (frameInfoData.m_VGui_Info[0].m_VFrontPrintSW.Count == 0)
			{
				frameInfoData.m_VGui_Info[0].m_VFrontPrintSW.Add(pchData.m_FPrint_Setting.m_FFPSw);
				if (pchData.m_FPrint_Setting.m_VFPOrientationSw.Count > 0)
				{
					frameInfoData.m_VGui_Info[0].m_VFrontPrintOrientationSW.Clear();
					frameInfoData.m_VGui_Info[0].m_VFrontPrintOrientationSW.Add(pchData.m_FPrint_Setting.m_VFPOrientationSw[0]);
				}
			}
			else if (ReOrder_Count == 0)
			{
				frameInfoData.m_VGui_Info[0].m_VFrontPrintSW[0] = pchData.m_FPrint_Setting.m_FFPSw;
				if (pchData.m_FPrint_Setting.m_VFPOrientationSw.Count > 0)
				{
					frameInfoData.m_VGui_Info[0].m_VFrontPrintOrientationSW.Clear();
					frameInfoData.m_VGui_Info[0].m_VFrontPrintOrientationSW.Add(pchData.m_FPrint_Setting.m_VFPOrientationSw[0]);
				}
			}
			else
			{
				frameInfoData.m_VGui_Info[0].m_VFrontPrintSW[0] = pchData.m_FPrint_Setting.m_FFPSw;
				if (pchData.m_FPrint_Setting.m_VFPOrientationSw.Count > 0)
				{
					frameInfoData.m_VGui_Info[0].m_VFrontPrintOrientationSW.Clear();
					frameInfoData.m_VGui_Info[0].m_VFrontPrintOrientationSW.Add(pchData.m_FPrint_Setting.m_VFPOrientationSw[0]);
				}
				// In lab mode the auto-correction list is collapsed to one value: ScnAdjKind[0] 0
				// gives 0 and any other gives 1; with no ScnAdjKind an existing 1 stays 1 and any
				// other existing value becomes 0; with neither present it becomes 1.
				if (Controller.Common.CRegAcc.System == Controller.Common.SYSTEM_MODE.SYSMOD_LAB)
				{
					if (frameInfoData.m_VGui_Info[0].m_VScnAdjKind.Count > 0)
					{
						if (frameInfoData.m_VGui_Info[0].m_VScnAdjKind[0] == 0)
						{
							frameInfoData.m_VDigitalAutoCorrection.Clear();
							frameInfoData.m_VDigitalAutoCorrection.Add(0u);
						}
						else
						{
							frameInfoData.m_VDigitalAutoCorrection.Clear();
							frameInfoData.m_VDigitalAutoCorrection.Add(1u);
						}
					}
					else if (frameInfoData.m_VDigitalAutoCorrection.Count > 0)
					{
						if (frameInfoData.m_VDigitalAutoCorrection[0] == 1)
						{
							frameInfoData.m_VDigitalAutoCorrection.Clear();
							frameInfoData.m_VDigitalAutoCorrection.Add(1u);
						}
						else
						{
							frameInfoData.m_VDigitalAutoCorrection.Clear();
							frameInfoData.m_VDigitalAutoCorrection.Add(0u);
						}
					}
					else
					{
						frameInfoData.m_VDigitalAutoCorrection.Clear();
						frameInfoData.m_VDigitalAutoCorrection.Add(1u);
					}
				}
			}
			// In lab mode full-scan and thumbnail APF paths are dropped when their file is
			// missing; both lists are indexed at 0 without a count check, so each must hold an
			// entry.
			if (Controller.Common.CRegAcc.System == Controller.Common.SYSTEM_MODE.SYSMOD_LAB)
			{
				if (!System.IO.File.Exists(frameInfoData.m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path[0]))
				{
					frameInfoData.m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path.Clear();
				}
				if (!System.IO.File.Exists(frameInfoData.m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path[0]))
				{
					frameInfoData.m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path.Clear();
				}
			}
			Controller.Common.XMLACC.IPC_3401 iPC_ = new Controller.Common.XMLACC.IPC_3401();
			iPC_.m_FIPC_Header.m_FMessageID = "0x3401";
			iPC_.m_FIPC_Body_3401.m_FTalmevexXMLVersion = 1u;
			iPC_.m_FIPC_Body_3401.m_FOrder_ID = Order_ID;
			iPC_.m_FIPC_Body_3401.m_FPiece_ID = Piece_ID;
			iPC_.m_FIPC_Body_3401.m_FFrame_Info = frameInfoData;
			// The CF name is sent when the piece has no IsEditImageLoad entry or its first entry
			// is 0, and only if the ICC data holds a frame parameter with a CF name; any non-zero
			// IsEditImageLoad leaves it out.
			if (pieceData.m_VIsEditImageLoad.Count == 0)
			{
				if (iccData.m_VFramPara.Count > 0 && iccData.m_VFramPara[0].m_VCFName.Count > 0)
				{
					iPC_.m_FIPC_Body_3401.m_VCFName.Add(iccData.m_VFramPara[0].m_VCFName[0]);
				}
			}
			else if (pieceData.m_VIsEditImageLoad[0] == 0u && iccData.m_VFramPara.Count > 0 && iccData.m_VFramPara[0].m_VCFName.Count > 0)
			{
				iPC_.m_FIPC_Body_3401.m_VCFName.Add(iccData.m_VFramPara[0].m_VCFName[0]);
			}
			string pRMtmpPath = GetPRMtmpPath(Order_ID);
			string path = pRMtmpPath;
			// Named per order, piece and frame, e.g. order "A1", piece 3, frame 7 gives
			// ipc3401_A1_3_7.xml.
			string path2 = "ipc3401_" + Order_ID + "_" + Piece_ID + "_" + Frame_No + ".xml";
			string text3 = Path.Combine(path, path2);
			Controller.Common.XMLACC.XmlAccess.XMLStruct2File(iPC_, text3, false);
			return text3;
		}

		public string Make3402Data(int kind, string Order_ID, uint Piece_ID, uint Judge_Restart_Info_ReqSW)
		{
			Controller.Common.XMLACC.IPC_3402 iPC_ = new Controller.Common.XMLACC.IPC_3402();
			iPC_.m_FIPC_Header.m_FMessageID = "0x3402";
			iPC_.m_FIPC_Body_3402.m_FTalmevexXMLVersion = 1u;
			iPC_.m_FIPC_Body_3402.m_FKind = kind;
			iPC_.m_FIPC_Body_3402.m_FOrder_ID = Order_ID;
			iPC_.m_FIPC_Body_3402.m_FPiece_ID = Piece_ID;
			// The file name uses only the order ID, so calls for different pieces of one order
			// share the same path.
			string text = Path.Combine(GetPRMtmpPath(Order_ID), "ipc3402_" + Order_ID + ".xml");
			Controller.Common.XMLACC.XmlAccess.XMLStruct2File(iPC_, text);
			return text;
		}

		/// <summary>
		/// Carries only the header, version, order and piece IDs; the file is named per order and
		/// piece.
		/// </summary>
		public string Make3403Data(string Order_ID, uint Piece_ID)
		{
			Controller.Common.XMLACC.IPC_3403 iPC_ = new Controller.Common.XMLACC.IPC_3403();
			iPC_.m_FIPC_Header.m_FMessageID = "0x3403";
			iPC_.m_FIPC_Body_3403.m_FTalmevexXMLVersion = 1u;
			iPC_.m_FIPC_Body_3403.m_FOrder_ID = Order_ID;
			iPC_.m_FIPC_Body_3403.m_FPiece_ID = Piece_ID;
			string pRMtmpPath = GetPRMtmpPath(Order_ID);
			string path = pRMtmpPath;
			string path2 = "ipc3403_" + Order_ID + "_" + Piece_ID + ".xml";
			string text = Path.Combine(path, path2);
			Controller.Common.XMLACC.XmlAccess.XMLStruct2File(iPC_, text);
			return text;
		}

		/// <summary>
		/// Sets AddScanStatus to 1 and carries no order or piece ID in the body; the order ID is
		/// used only for the folder and file name.
		/// </summary>
		public string Make3406Data(string Order_ID)
		{
			Controller.Common.XMLACC.IPC_3406 iPC_ = new Controller.Common.XMLACC.IPC_3406();
			iPC_.m_FIPC_Header.m_FMessageID = "0x3406";
			iPC_.m_FIPC_Body_3406.m_FTalmevexXMLVersion = 1u;
			iPC_.m_FIPC_Body_3406.m_FAddScanStatus = 1u;
			string text = Path.Combine(GetPRMtmpPath(Order_ID), "ipc3406_" + Order_ID + ".xml");
			Controller.Common.XMLACC.XmlAccess.XMLStruct2File(iPC_, text);
			return text;
		}

		/// <summary>
		/// Entries with equal min and max lengths are skipped, even above 3048. Otherwise a min
		/// above 3048 leaves the entry unchanged and is logged, and a max above 3048 is lowered to
		/// 3048 and logged. Example: 1000–4000 becomes 1000–3048, 3500–4000 is kept and logged,
		/// 4000–4000 is untouched. Each message is logged at most once per call.
		/// </summary>
		private void SetEnablePaper_LengthLimit12(ref System.Collections.Generic.List<Controller.Common.XMLACC.Enable_Paper> EnablePaperList)
		{
			bool flag = false;
			bool flag2 = false;
			if (EnablePaperList == null)
			{
				return;
			}
			for (int i = 0; i < EnablePaperList.Count; i++)
			{
				if (EnablePaperList[i].m_FLengthMin != EnablePaperList[i].m_FLengthMax)
				{
					if (EnablePaperList[i].m_FLengthMin > 3048)
					{
						flag2 = true;
					}
					else if (EnablePaperList[i].m_FLengthMax > 3048)
					{
						EnablePaperList[i].m_FLengthMax = 3048;
						flag = true;
					}
				}
			}
			if (flag2)
			{
				Controller.Common.CCommonLog.dbLog.LogToMemory(3, "[LENGTH_LIMIT 12]SetEnablePaper_LengthLimit12():最小送り長さが12インチを超えるペーパーあり");
			}
			if (flag)
			{
				Controller.Common.CCommonLog.dbLog.LogToMemory(3, "[LENGTH_LIMIT 12]SetEnablePaper_LengthLimit12(): 最大送り長さを丸め込みしたペーパーあり");
			}
		}

		/// <summary>
		/// Example: order "A1" gives the full form of &lt;TempPath&gt;\A1\PRM.
		/// </summary>
		private static string GetPRMtmpPath(string Order_ID)
		{
			return Path.GetFullPath(Controller.Common.CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + Order_ID + "\\PRM");
		}

		/// <summary>
		/// Null becomes an empty string before m_DB.addYen; every string value placed inside quotes
		/// in the SQL here goes through this.
		/// </summary>
		private string QuoteSqlText(string value)
		{
			return m_DB.addYen(value ?? string.Empty);
		}

		/// <summary>
		/// The insert has no column list, so values must match the table's column order: order ID,
		/// display number, piece, judge number, reply numbers, host IP, XML and two 'now'
		/// timestamps. Numbers are sent as quoted literals. Unlike the other Insert methods, the
		/// database result is discarded.
		/// </summary>
		public void InsertPrint_Info(string Order_ID, string Order_No_Disp, uint Piece_ID, int Judge_No, uint ReplyNum, uint ReplyAllNum, Controller.Common.XMLACC.Print_Info printXmlStruct)
		{
			byte[] data;
			Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(printXmlStruct, out data);
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append("insert into tbl_print_info values('" + QuoteSqlText(Order_ID) + "',");
			stringBuilder.Append("'" + QuoteSqlText(Order_No_Disp) + "',");
			stringBuilder.Append("'" + Piece_ID + "',");
			stringBuilder.Append("'" + Judge_No + "',");
			stringBuilder.Append("'" + ReplyNum + "',");
			stringBuilder.Append("'" + ReplyAllNum + "',");
			stringBuilder.Append("inet'" + getIpAddress() + "',");
			// The serialized XML bytes are decoded as UTF-8 and passed through m_DB.addYen before
			// being quoted.
			stringBuilder.Append("'" + m_DB.addYen(System.Text.Encoding.UTF8.GetString(data)) + "',");
			stringBuilder.Append("'now','now')");
			m_DB.ExecuteNonQuery(stringBuilder.ToString());
		}

		/// <summary>
		/// Same row layout as the other output-image inserts: order ID, display number, job ID,
		/// print number, host IP, XML and two 'now' timestamps; the database result is returned to
		/// the caller.
		/// </summary>
		public manageDB.eTalmevexDbRes InsertPrint_OutImage_Info(string Order_ID, string Order_No_Disp, uint Job_ID, uint Print_No, Controller.Common.XMLACC.Print_Info printXmlStruct)
		{
			byte[] data;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(printXmlStruct, out data);
			stringBuilder.Append("insert into tbl_print_outimage_info values('" + QuoteSqlText(Order_ID) + "',");
			stringBuilder.Append("'" + QuoteSqlText(Order_No_Disp) + "',");
			stringBuilder.Append("'" + Job_ID + "',");
			stringBuilder.Append("'" + Print_No + "',");
			stringBuilder.Append("inet'" + getIpAddress() + "',");
			stringBuilder.Append("'" + m_DB.addYen(System.Text.Encoding.UTF8.GetString(data)) + "',");
			stringBuilder.Append("'now','now')");
			return m_DB.ExecuteNonQuery(stringBuilder.ToString());
		}

		/// <summary>
		/// Identical to InsertPrint_OutImage_Info except for the target table.
		/// </summary>
		public manageDB.eTalmevexDbRes InsertPrint_OutImage_LabelIndex_Info(string Order_ID, string Order_No_Disp, uint Job_ID, uint Print_No, Controller.Common.XMLACC.Print_Info printXmlStruct)
		{
			byte[] data;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(printXmlStruct, out data);
			stringBuilder.Append("insert into tbl_print_outimage_labelindex_info values('" + QuoteSqlText(Order_ID) + "',");
			stringBuilder.Append("'" + QuoteSqlText(Order_No_Disp) + "',");
			stringBuilder.Append("'" + Job_ID + "',");
			stringBuilder.Append("'" + Print_No + "',");
			stringBuilder.Append("inet'" + getIpAddress() + "',");
			stringBuilder.Append("'" + m_DB.addYen(System.Text.Encoding.UTF8.GetString(data)) + "',");
			stringBuilder.Append("'now','now')");
			return m_DB.ExecuteNonQuery(stringBuilder.ToString());
		}

		/// <summary>
		/// Identical to InsertPrint_OutImage_LabelIndex_Info except for the target table.
		/// </summary>
		public manageDB.eTalmevexDbRes InsertPrint_OutImage_LabelIndex_Info_Disp(string Order_ID, string Order_No_Disp, uint Job_ID, uint Print_No, Controller.Common.XMLACC.Print_Info printXmlStruct)
		{
			byte[] data;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(printXmlStruct, out data);
			stringBuilder.Append("insert into tbl_print_outimage_labelindex_info_disp values('" + QuoteSqlText(Order_ID) + "',");
			stringBuilder.Append("'" + QuoteSqlText(Order_No_Disp) + "',");
			stringBuilder.Append("'" + Job_ID + "',");
			stringBuilder.Append("'" + Print_No + "',");
			stringBuilder.Append("inet'" + getIpAddress() + "',");
			stringBuilder.Append("'" + m_DB.addYen(System.Text.Encoding.UTF8.GetString(data)) + "',");
			stringBuilder.Append("'now','now')");
			return m_DB.ExecuteNonQuery(stringBuilder.ToString());
		}

		/// <summary>
		/// Same layout with a media number in place of the print number, serializing a
		/// SaveImage_Info instead of a Print_Info.
		/// </summary>
		public manageDB.eTalmevexDbRes InsertSaveImage_OutImage_Info(string Order_ID, string Order_No_Disp, uint Job_ID, uint Media_No, Controller.Common.XMLACC.SaveImage_Info saveImageStruct)
		{
			byte[] data;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(saveImageStruct, out data);
			stringBuilder.Append("insert into tbl_saveimage_outimage_info values('" + QuoteSqlText(Order_ID) + "',");
			stringBuilder.Append("'" + QuoteSqlText(Order_No_Disp) + "',");
			stringBuilder.Append("'" + Job_ID + "',");
			stringBuilder.Append("'" + Media_No + "',");
			stringBuilder.Append("inet'" + getIpAddress() + "',");
			stringBuilder.Append("'" + m_DB.addYen(System.Text.Encoding.UTF8.GetString(data)) + "',");
			stringBuilder.Append("'now','now')");
			return m_DB.ExecuteNonQuery(stringBuilder.ToString());
		}

		/// <summary>
		/// Only the first row's xmldata is parsed. A failed select, no rows or empty xmldata all
		/// set frameInfoData to null and return false, so the caller's object is replaced, not left
		/// as passed.
		/// </summary>
		public bool selectFrameInfoToStruct(string Order_ID, uint Piece_ID, uint Frame_No, ref Controller.Common.XMLACC.Frame_Info frameInfoData)
		{
			System.Data.DataTable ds = new System.Data.DataTable();
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			bool result = true;
			string stringCommand = "select xmldata from tbl_frame_info where order_ID='" + QuoteSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID + " and Frame_No=" + Frame_No;
			if (m_DB.Select(stringCommand, ref ds) == manageDB.eTalmevexDbRes.NKCDB_SUCCESS)
			{
				if (ds.Rows.Count > 0)
				{
					foreach (System.Data.DataRow r in ds.Rows)
					{
						stringBuilder.Append(r[0].ToString());
						break;
					}
					if (stringBuilder.Length > 0)
					{
						byte[] data = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString());
						Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(data, out frameInfoData);
					}
					else
					{
						result = false;
						frameInfoData = null;
					}
				}
				else
				{
					result = false;
					frameInfoData = null;
				}
			}
			else
			{
				frameInfoData = null;
				result = false;
			}
			ds.Dispose();
			return result;
		}

		/// <summary>
		/// Returns the first row's xmldata parsed into pieceInfoData and its order_no_disp through
		/// the out parameter. On a failed select, no rows or empty xmldata it logs the command,
		/// flushes the log to file, and returns false with a new empty Piece_Info and an empty
		/// display number, never null.
		/// </summary>
		public bool selectPiece_InfoToStruct(string Order_ID, uint Piece_ID, out string Order_No_Disp, ref Controller.Common.XMLACC.Piece_Info pieceInfoData)
		{
			System.Data.DataTable ds = new System.Data.DataTable();
			string stringCommand = "select xmldata,order_no_disp from tbl_piece_info where order_ID='" + QuoteSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
			if (m_DB.Select(stringCommand, ref ds) == manageDB.eTalmevexDbRes.NKCDB_SUCCESS)
			{
				if (ds.Rows.Count > 0)
				{
					foreach (System.Data.DataRow r in ds.Rows)
					{
						stringBuilder.Append(r[0].ToString());
						stringBuilder2.Append(r[1].ToString());
						break;
					}
				}
			}
			else
			{
				Controller.Common.CCommonLog.dbLog.LogToMemory(3, "selectPiece_InfoToStruct()_1 : " + stringCommand);
				Controller.Common.CCommonLog.dbLog.FileOut();
				Order_No_Disp = string.Empty;
				pieceInfoData = new Controller.Common.XMLACC.Piece_Info();
				ds.Dispose();
				return false;
			}
			// No rows and an empty xmldata column both leave the builder empty and fall through to
			// the failure path below.
			if (stringBuilder.Length > 0)
			{
				byte[] data = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString());
				Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(data, out pieceInfoData);
				Order_No_Disp = stringBuilder2.ToString();
				ds.Dispose();
				return true;
			}
			Controller.Common.CCommonLog.dbLog.LogToMemory(3, "selectPiece_InfoToStruct()_2 : " + stringCommand);
			Controller.Common.CCommonLog.dbLog.FileOut();
			pieceInfoData = new Controller.Common.XMLACC.Piece_Info();
			Order_No_Disp = string.Empty;
			ds.Dispose();
			return false;
		}
	}
}
