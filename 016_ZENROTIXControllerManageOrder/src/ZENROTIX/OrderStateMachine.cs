using System;

namespace ZENROTIX
{
	namespace Controller
	{
		namespace ManageOrder
		{
			/// <summary>
			/// OrderState -> Ipc
			/// </summary>
			public partial class OrderStateMachine
			{

				// 旧版の CtrlCommon.GetReserve*MessageID（CtrlCommon.cs が使われている）：ビルドには含めない
				#region (org)
#if false

				/// <summary>
				/// Maps a reserve order state to a screen message number. Any state not listed
				/// falls back to 10282.
				/// </summary>
				private int _org_GetReserveStatusMessageID(int iState, bool bFlag)
				{
					int iMessageID = 10282;
					ZENROTIX.Controller.Common.eNKRSVOrderStatus ReserveState = (ZENROTIX.Controller.Common.eNKRSVOrderStatus)iState;

					switch (ReserveState)
					{
						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Scaning:
							iMessageID = 5280;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_WaitPrint:
							iMessageID = 5281;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Print:
							iMessageID = 5282;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Edit:
						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Sepiaisation:
							iMessageID = 5317;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_WaitOperation:
							iMessageID = 5371;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_StopOrder:
							iMessageID = 5412;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Finished:
							iMessageID = 5395;
							break;

						// Both branches give 6690, so bFlag has no effect on the result.
						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_ReScan:
							if (bFlag)
							{
								iMessageID = 6690;
							}
							else
							{
								iMessageID = 6690;
							}
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Discard:
							iMessageID = 5432;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_WaitEject:
							iMessageID = 5352;
							break;

						case ZENROTIX.Controller.Common.eNKRSVOrderStatus.eNKRSVOrderStatus_NoProcess:
							iMessageID = 6249;
							break;

						case Common.eNKRSVOrderStatus.eNKRSVOrderStatus_AccountAdj:
							iMessageID = 2624;
							break;

						default:
							// Raw values 13 to 15 with no named case share the AccountAdj message
							// 2624.
							if (iState >= 13 && iState <= 15)
							{
								iMessageID = 2624;
							}
							break;
					}

					return iMessageID;

				}
#endif

				/// <summary>
				/// Any development-only order, or any reason other than Normal, is shown as
				/// Abnormal. Finished and WaitEject then override this with
				/// AbnormalAndCheckIsolation, whatever the flag and reason.
				/// </summary>
				private ZENROTIX.Controller.Common.eOpeScreenOrderStatus GetReserveStatusDispFlag(int iState, bool bIsDevOnly, int iReason) {
					ZENROTIX.Controller.Common.eNKRSVOrderStatus ReserveState = (ZENROTIX.Controller.Common.eNKRSVOrderStatus)iState;
					ZENROTIX.Controller.Common.eOpeScreenOrderStatus eDispType = Common.eOpeScreenOrderStatus.Normal;

					if (bIsDevOnly || iReason != (int)Common.eNKRSVReason.Normal) {
						eDispType = Common.eOpeScreenOrderStatus.Abnormal;
					}

					switch (ReserveState) {
					case Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Finished:		// 8
					case Common.eNKRSVOrderStatus.eNKRSVOrderStatus_WaitEject:		// 9
						eDispType = Common.eOpeScreenOrderStatus.AbnormalAndCheckIsolation;
						break;
					}

					return eDispType;
				}

#if false
				/// <summary>
				/// Maps an eject reason to a screen message number. Normal and unlisted reasons
				/// keep 10282.
				/// </summary>
				private int _org_GetReserveEjectReasonMessageID(int iReason)
				{
					int iMessageID = 10282;
					ZENROTIX.Controller.Common.eNKRSVReason ReserveReason = (ZENROTIX.Controller.Common.eNKRSVReason)iReason;

					switch (ReserveReason)
					{
						case ZENROTIX.Controller.Common.eNKRSVReason.NG:
							iMessageID = 5711;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.DevLogicError:
							iMessageID = 5679;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.RetryOver:
							iMessageID = 2680;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.BeginOrder:
							iMessageID = 5352;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.NoFilm:
							iMessageID = 5689;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.object_stacking:
							iMessageID = 5690;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.stopScan:
							iMessageID = 5691;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.stacking:
							iMessageID = 5692;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.jammedFilm:
							iMessageID = 5693;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.AccessSaturation:
							iMessageID = 5696;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.DevCreateOrderError:
							iMessageID = 5697;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.NotEnoughAcqImage:
							iMessageID = 5698;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.CriticalLeader:
							iMessageID = 5699;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.DHMotorAbnormality:
							iMessageID = 5700;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.EditError:
							iMessageID = 5950;
							break;
						case ZENROTIX.Controller.Common.eNKRSVReason.Normal:
							break;

					}

					return iMessageID;

				}

				/// <summary>
				/// Maps a film type to a screen message number. Unlisted types keep 10282.
				/// </summary>
				private int _org_GetReserveFilmTypeMessageID(int iFilmType)
				{
					int iMessageID = 10282;
					ZENROTIX.Controller.Common.eNKRSVFilmType ReserveType = (ZENROTIX.Controller.Common.eNKRSVFilmType)iFilmType;

					switch (ReserveType)
					{
						case ZENROTIX.Controller.Common.eNKRSVFilmType._135APSClassic:
							iMessageID = 4258;
							break;

						case ZENROTIX.Controller.Common.eNKRSVFilmType._135APSHiVision:
							iMessageID = 4283;
							break;

						case ZENROTIX.Controller.Common.eNKRSVFilmType._135APSCinemaVision:
							iMessageID = 4285;
							break;

						case ZENROTIX.Controller.Common.eNKRSVFilmType._RegularFilmSize:
							iMessageID = 5650;
							break;

						case ZENROTIX.Controller.Common.eNKRSVFilmType._Media:
							iMessageID = 3019;
							break;
					}

					return iMessageID;
				}

#endif
				#endregion

				#region 3227

				/// <summary>
				/// Builds the 3227 order-status message with a single order number, reserve status
				/// and exhaust time, and sends it to the operator screen. Returns false if the send
				/// still fails after the retries.
				/// </summary>
				public bool SepIpc3227H(
					int nUnderDev,
					int nReservedOrder,
					int nExhaustTime,
					int iInpcGuideDispMessageID,
					UInt32 uiOrderNoDisp,
					UInt32 uiRsvStatus
				){

					Common.XMLACC.IPC_3227 Ipc_event = new Common.XMLACC.IPC_3227();

					Ipc_event.m_FIPC_Header.m_FMessageID = "0x3227";

					Ipc_event.m_FIPC_Body_3227.m_FTalmevexXMLVersion = 1;
					Ipc_event.m_FIPC_Body_3227.m_FReserved_Order = (uint)nReservedOrder;
					Ipc_event.m_FIPC_Body_3227.m_FUnder_Development = (uint)nUnderDev;
					Ipc_event.m_FIPC_Body_3227.m_VExhaustTime.Add((uint)nExhaustTime);
					// The guide text is resolved here from the message number, so the receiver
					// gets text and not an ID.
					Ipc_event.m_FIPC_Body_3227.m_FStatusMessage = ZENROTIX.Controller.Common.CMessageMan.getMessage(iInpcGuideDispMessageID);

					Ipc_event.m_FIPC_Body_3227.m_VConcerned_Order_No.Add(uiOrderNoDisp);
					Ipc_event.m_FIPC_Body_3227.m_VReserve_Order_Status.Add(uiRsvStatus);

					byte[] buf;
					Common.XMLACC.XmlAccess.XMLStruct2Mem(Ipc_event, out buf);

					// The XML is built as UTF-8 and converted to the system ANSI code page before
					// sending. Characters missing from that code page are replaced during the
					// conversion.
					byte[] buf1 = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.Default, buf);

					// One extra byte is added so the receiver gets a zero-terminated string. For
					// example, 120 converted bytes become a 121-byte buffer whose last byte is 0.
					byte[] buf2 = new byte[buf1.Length + 1];

					System.Buffer.BlockCopy(buf1, 0, buf2, 0, buf1.Length);
					buf2[buf1.Length] = 0;
					return SendIpcMessage(buf2, 0x3227, Common.CRegAcc.getIpcName(Common.eRegAcc_MODULE.SCREEN));
				}

				private bool SendIpcMessage(byte[] sendData, UInt32 messageID, string sendIpcName) {
					IPC.eTalmevexIpcResult ret;
					ZENROTIX.IPC.CTalmevexIpcClient w_cIpc = new IPC.CTalmevexIpcClient();

					int WK_COUNT = 0;

					while (true) {
						ret = w_cIpc.BeginMessageSend(sendIpcName, false, 16);

						if (ret == IPC.eTalmevexIpcResult.eTalmevexIpcResult_Success) {

							// The length is cast to ushort, so a buffer over 65535 bytes would be
							// cut to its low 16 bits.
							ret = w_cIpc.SendMessageController(messageID, (ushort)sendData.Length, sendData, null);

							if (ret == IPC.eTalmevexIpcResult.eTalmevexIpcResult_Success) {

								ret = w_cIpc.EndMessageSend();
								// The result of EndMessageSend is not checked; once the message
								// itself went out, the send counts as a success.
								return true;
							} else {
								WK_COUNT++;
								if (WK_COUNT > 3) {
									Controller.Common.CCommonLog.opeLog.LogToMemory(0, "sendIpcMessage()_1 : res = " + ret.ToString() + " : sendData.Length=" + sendData.Length.ToString() + " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
									Controller.Common.CCommonLog.opeLog.FileOut();
									return false;
								}
								System.Threading.Thread.Sleep(500);
							}
						} else {
							WK_COUNT++;
							if (WK_COUNT > 3) {
								Controller.Common.CCommonLog.opeLog.LogToMemory(0, "sendIpcMessage(" + WK_COUNT.ToString() + ")_2 : res = " + ret.ToString() + " : sendData.Length=" + sendData.Length.ToString() + " : messageID=0x" + messageID.ToString("X") + " : sendIpcName=" + sendIpcName.ToString());
								Controller.Common.CCommonLog.opeLog.FileOut();
								return false;
							}
							System.Threading.Thread.Sleep(500);
						}
					}
				}

				#endregion

				/// <summary>
				/// Picks one guide message for the whole list of displayed orders. The list is
				/// walked from the last entry to the first. A Discard state stops the walk at once
				/// with 3981. Otherwise, once 5371 is set it is kept, and 5629 wins over 5282. With
				/// no displayed order the result is 41548.
				/// </summary>
				private int GetInpcGuideDispMessageID(Common.OprationScreenValue opeScrnVal, string Odr_ID, int iNextState)
				{
					int iMessageID = 41548;
					for (int orderInProcess = opeScrnVal.opeScrnData.orderInProcess.Count; orderInProcess > 0; orderInProcess--)
					{
						Common.eNKRSVOrderStatus ReserveState = (Common.eNKRSVOrderStatus)(int)opeScrnVal.opeScrnData.orderInProcess[orderInProcess - 1].RESERVE.State;
						if (opeScrnVal.opeScrnData.orderInProcess[orderInProcess - 1].RESERVE.dispFlag)
						{

							if (Odr_ID.Equals(opeScrnVal.opeScrnData.orderInProcess[orderInProcess - 1].Order_ID))
							{
								// The order being changed is judged by its next state, not by the
								// state stored in the list, so the message reflects the change
								// before the list is updated.
								ReserveState = (Common.eNKRSVOrderStatus)iNextState;
							}

							if (Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Discard == ReserveState)
							{
								iMessageID = 3981;
								break;
							}
							if (iMessageID != 5371)
							{
								if (Common.eNKRSVOrderStatus.eNKRSVOrderStatus_WaitOperation == ReserveState)
								{
									iMessageID = 5371;
								}
								if (iMessageID != 5629)
								{
									if (Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Scaning == ReserveState || Common.eNKRSVOrderStatus.eNKRSVOrderStatus_WaitPrint == ReserveState)
									{
										iMessageID = 5629;
									}
									if (iMessageID != 5629 && Common.eNKRSVOrderStatus.eNKRSVOrderStatus_Print == ReserveState)
									{
										iMessageID = 5282;
									}
								}
							}
						}
					}
					return iMessageID;
				}

				/// <summary>
				/// CHSID 15 takes precedence over Printtype and gives kinds 8 to 10 by size. Print
				/// types 1 and 6 give kinds 1 to 3 by size, and types 2 to 5 give kinds 4 to 7. Any
				/// other combination, including a size above 2, returns 0.
				/// </summary>
				public UInt32 GetPrintKind(UInt32 CHSID, UInt32 Printtype, UInt32 PrintSize){
					UInt32 PrintKind = 0;

					if (15 == CHSID)
					{
						switch (PrintSize)
						{
							case 0: PrintKind = 8; break;
							case 1: PrintKind = 9; break;
							case 2: PrintKind = 10; break;
							default: break;
						}
					}
					else if (0x01 == Printtype || 0x06 == Printtype)
					{
						switch (PrintSize)
						{
							case 0: PrintKind = 1; break;
							case 1: PrintKind = 2; break;
							case 2: PrintKind = 3; break;
							default: break;
						}
					}
					else if (0x02 == Printtype)
					{
						PrintKind = 4;
					}
					else if (0x03 == Printtype)
					{
						PrintKind = 5;
					}
					else if (0x04 == Printtype)
					{
						PrintKind = 6;
					}
					else if (0x05 == Printtype)
					{
						PrintKind = 7;
					}

					return PrintKind;

				}

				/// <summary>
				/// PriceKind1 separates "one" settings (1) from "other" settings (2). PriceKind2 is
				/// 1 only for the coal settings. The two coal settings set both values. Settings
				/// not listed leave the caller's values as they were.
				/// </summary>
				public void GetPriceKind(Common.ePriceSetting PriceSetting, ref UInt32 PriceKind1, ref UInt32 PriceKind2){
					switch (PriceSetting)
					{
						case Common.ePriceSetting.eAone:
						case Common.ePriceSetting.eBone:
						case Common.ePriceSetting.econe:
						case Common.ePriceSetting.ecoala:
							PriceKind1 = 1;
							break;

						case Common.ePriceSetting.eAother:
						case Common.ePriceSetting.eBother:
						case Common.ePriceSetting.ecother:
						case Common.ePriceSetting.ecoalc:
							PriceKind1 = 2;
							break;
					}

					switch (PriceSetting)
					{
						case Common.ePriceSetting.eAone:
						case Common.ePriceSetting.eAother:
						case Common.ePriceSetting.eBone:
						case Common.ePriceSetting.eBother:
						case Common.ePriceSetting.econe:
						case Common.ePriceSetting.ecother:
							PriceKind2 = 0;
							break;

						case Common.ePriceSetting.ecoala:
						case Common.ePriceSetting.ecoalc:
							PriceKind2 = 1;
							break;
					}

				}

				/// <summary>
				/// CF_OTHER media always gives kind 0, whatever the film kind. Unlisted film kinds
				/// also give 0.
				/// </summary>
				public UInt32 GetInputMediaKind(Common.eAcquireItemMedia Media, Common.eAcquireItemFilmKind FilmKind){
					UInt32 InputMediaKind = 0;

					if (Media == Common.eAcquireItemMedia.CF_OTHER)
					{
						InputMediaKind = 0;
					}
					else
					{
						switch (FilmKind)
						{
							case Common.eAcquireItemFilmKind.APS_CLASSIC_JD: InputMediaKind = 1; break;
							case Common.eAcquireItemFilmKind.APS_FINE_JD: InputMediaKind = 2; break;
							case Common.eAcquireItemFilmKind.APS_CINEMA_JD: InputMediaKind = 3; break;
							case Common.eAcquireItemFilmKind.REGULAR_JD: InputMediaKind = 4; break;
							default: break;
						}
					}
					return InputMediaKind;
				}

				/// <summary>
				/// Scans the whole price table with no early exit, so if several entries match, the
				/// last one wins. If none match, or PriceKind1 is still 0, the price is 0.
				/// </summary>
				public UInt32 GetPrintPrice(UInt32 PrintChNo, UInt32 PrintSize, Common.ePriceSetting PriceSetting)
				{
					UInt32 WK_PRICE = 0;
					UInt32 PriceKind1 = 0, PriceKind2 = 0;
					GetPriceKind(PriceSetting, ref PriceKind1, ref PriceKind2);

					for (int i = 0; i < Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting.Count; i++)
					{
						if (Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_FPrintChNo == PrintChNo)
						{
							for (int j = 0; j < Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_VPrintKind.Count; j++)
							{
								if (Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_VPrintKind[j].m_FPrintKindNo == PrintSize)
								{
									for (int k = 0; k < Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_VPrintKind[j].m_VPrintPriceType.Count; k++)
									{
										if (Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_VPrintKind[j].m_VPrintPriceType[k].m_FPriceKindNo == PriceKind1)
										{
											// PriceKind2 0 selects the development-print price and
											// 1 selects the re-order price.
											if (PriceKind2 == 0)
											{
												WK_PRICE = Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_VPrintKind[j].m_VPrintPriceType[k].m_FDev_Print;
											}
											else if (PriceKind2 == 1)
											{
												WK_PRICE = Common. CCommonPriceXml.priceXml.m_VPrintPriceSetting[i].m_VPrintKind[j].m_VPrintPriceType[k].m_FRe_order;
											}
										}
									}
								}
							}
						}
					}

					return WK_PRICE;
				}

				public UInt32 GetInputMediaExtraPrice(UInt32 CHSID, Common.eAcquireItemMedia Media, Common.eAcquireItemFilmKind FilmKind, Common.ePriceSetting PriceSetting) {
					UInt32 WK_PRICE = 0;
					UInt32 PriceKind1 = 0, PriceKind2 = 0;

					UInt32 InputMediaKind = GetInputMediaKind(Media, FilmKind);
					GetPriceKind(PriceSetting, ref PriceKind1, ref PriceKind2);

					for (int i = 0; i < Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting.Count; i++) {
						if (Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_FInputMediaListNo == CHSID) {
							for (int j = 0; j < Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind.Count; j++) {
								if (Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind[j].m_FInputMediaKindNo == InputMediaKind) {
									for (int k = 0; k < Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind[j].m_VInputMediaPriceType.Count; k++) {
										if (Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind[j].m_VInputMediaPriceType[k].m_FPriceKindNo == PriceKind1) {
											// Only the A, B and c settings pick a price here. The
											// coal settings still match a PriceKind1 entry but
											// leave the price at 0.
											switch (PriceSetting) {
												case Common.ePriceSetting.eAone:
												case Common.ePriceSetting.eAother:
													WK_PRICE = Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind[j].m_VInputMediaPriceType[k].m_FA_Price;
													break;
												case Common.ePriceSetting.eBone:
												case Common.ePriceSetting.eBother:
													WK_PRICE = Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind[j].m_VInputMediaPriceType[k].m_FB_Price;
													break;
												case Common.ePriceSetting.econe:
												case Common.ePriceSetting.ecother:
													WK_PRICE = Common.CCommonPriceXml.priceXml.m_VInputMediaExtraChargeSetting[i].m_VInputMediaKind[j].m_VInputMediaPriceType[k].m_FC_Price;
													break;
											}
										}
									}
								}
							}
						}
					}

					return WK_PRICE;


				}

				/// <summary>
				/// The index kind is compared only with the first entry of each setting's kind
				/// list. Settings with an empty list are skipped.
				/// </summary>
				public UInt32 GetIndexPrintPrice(string IndexKind, Common.eAcquireItemMedia Media, Common.eAcquireItemFilmKind FilmKind, Common.ePriceSetting PriceSetting)
				{
					UInt32 WK_PRICE = 0;
					UInt32 PriceKind1 = 0, PriceKind2 = 0;

					UInt32 InputMediaKind = GetInputMediaKind(Media, FilmKind);
					GetPriceKind(PriceSetting, ref PriceKind1, ref PriceKind2);

					for (int i = 0; i < Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting.Count; i++)
					{
						if ((Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexKind.Count > 0) && (Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexKind[0] == IndexKind))
						{
							for (int j = 0; j < Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind.Count; j++)
							{
								if (Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_FIndexPrintKindNo == InputMediaKind)
								{
									for (int k = 0; k < Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType.Count; k++)
									{
										if (Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_FPriceKindNo == PriceKind1)
										{
											// Media kind 0 uses the plain price list whatever
											// PriceKind2 is. Other kinds choose development-print
											// or re-order prices, each taken from the first list
											// entry, with 0 if the list is empty.
											if (InputMediaKind == 0)
											{
												if (Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_VPrice.Count > 0  )
												{
													WK_PRICE = Common.CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_VPrice[0];
												}
											}
											else if (PriceKind2 == 0)
											{
												if (Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_VDev_Print.Count > 0)
												{
													WK_PRICE = Common.CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_VDev_Print[0];
												}
											}
											else if (PriceKind2 == 1)
											{
												if (Common. CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_VRe_order.Count > 0)
												{
													WK_PRICE = Common.CCommonPriceXml.priceXml.m_VIndexPrintPriceSetting[i].m_VIndexPrintKind[j].m_VIndexPrintPriceType[k].m_VRe_order[0];
												}
											}
										}
									}
								}
							}
						}
					}

					return WK_PRICE;
				}
			}
		}
	}
}
