/*
 * Builds the text and frame drawing commands of an index print by appending DrawText and DrawFrame
 * entries to the print-scope Proc of an ICS passed by reference. CompositeText picks, from the
 * label flag, OrgID checks and index settings, which text areas to add; per frame it calls
 * CreateFileNameTextICS and CreateDateTimeTextICS, which read enable keys from an IDX profile file
 * and get their text from GetFileName and GetDateTime. CompositeBorder, through CreateBorder,
 * outlines APS frame cells, and CompositeRect draws up to four configured filled rectangles. All
 * of them read shared instance state such as OrgID, label IDX info, fDpiComp, strSpilOver and
 * printInfo.
 */
namespace ZENROTIX.OutImageCreate
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using ZENROTIX.COMMON.LOG;
	using ZENROTIX.Controller.Common;
	using ZENROTIX.Controller.Common.XMLACC;
	using ZENROTIX.WIN32API;

	public partial class CompositeImage
	{
		/// ************************************************************************
		/// ファイル名(IDXのみ)
		/// </summary>
		/// <param name="icsXml"></param>
		/// <param name="komaNo"></param>
		/// ************************************************************************
		private void CreateFileNameTextICS(ref ICS icsXml, int komaNo)
		{
			// Every failure inside, including a frame index outside printInfo, is logged and
			// swallowed, so CompositeText goes on with the next frame instead of stopping.
			try
			{
				bool bIsContact = false;
				string section;
				string FilePath;
				// The same key name is looked up in whichever IDX file and section are chosen
				// below, and its value acts as the on/off switch for file-name printing.
				string TopFileNameKey = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_H_PREFIX;

				// A non-label index takes its section from the section prefix plus OrgID and its
				// file from the custom or fixed IDX path; a label index uses the section and file
				// stored in strLblIdxFileInfo.
				if (!this.strLblIdxFileInfo.bIsLblIndex)
				{
					#region
					string prefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
					section = prefix + this.OrgID.ToString();

					// Contact state is only recorded here; it stops the method after the name has
					// been computed, before any font or text is set.
					bIsContact = ZENROTIX.OutImageCreate.IndexPrint.IsContactIndex(this.OrgID);
					if (ZENROTIX.OutImageCreate.IndexPrint.IsCustom(this.OrgID))
					{
						FilePath = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
					}
					else
					{
						FilePath = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
					}
					#endregion
				}
				else
				{
					#region
					section = strLblIdxFileInfo.stLblSecName;
					FilePath = strLblIdxFileInfo.stLblFilePath;
					#endregion
				}

				// Reads the integer under the file-name key with 0 as the default, so a missing
				// key and an explicit 0 both skip printing and only log.
				uint Top_File_Name_Cmd = CTalmevexWin32API.PreGetPrivateProfileInt(section, TopFileNameKey, 0, FilePath);
				if (Top_File_Name_Cmd != 0)
				{
					Proc proc = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE];
					// A blank DrawText is appended and then taken back as the last list element,
					// so SetDrawText fills the new entry in place; proc and the indexed expression
					// refer to the same Proc.
					icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE].m_VDrawText.Add(new DrawText());
					DrawText drawText = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE].m_VDrawText[proc.m_VDrawText.Count - 1];

					string strFileName = GetFileName(komaNo, section, FilePath);   // ファイル名コードの決定
					// For a contact index the method returns here, and the entry appended above
					// stays in the list without text.
					if (bIsContact)
					{
						return;
					}
					LOGFONTPLUS fontPata;
					// One tenth of the print-scope resolution is passed as calcRes to
					// MakeFileNameLogfont, together with the DPI factor, label info and spill-over
					// offset, to build the font for this frame's name.
					float calcRes = this.PaperInf.m_VSetResolusion[SystemDefine.FRAME_TO_PRINT_SCOPE] / 10;
					ZENROTIX.OutImageCreate.IndexPrint.MakeFileNameLogfont(this.OrgID, out fontPata, komaNo, this.fDpiComp, strFileName, strLblIdxFileInfo, this.strSpilOver, calcRes);

					// The text box is bounded by the base width and height of the print-scope
					// initialize block.
					SetDrawText(strFileName, ref drawText, fontPata, icsXml.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE].m_FBaseSize.m_FWidth, icsXml.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE].m_FBaseSize.m_FHeight);
				}
				else
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "ファイル名のキーが設定ファイルに存在しない");
					return;
				}
			}
			catch (Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "ファイル名のキー取得エラー");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, e.Message + " : " + e.GetType().ToString());
				return;
			}
		}
		/// ************************************************************************
		/// 日時情報(Bのみ)
		/// </summary>
		/// <param name="icsXml"></param>
		/// <param name="komaNo"></param>
		/// ************************************************************************
		private void CreateDateTimeTextICS(ref ICS icsXml, int komaNo)
		{
			try
			{
				// Label側はここでは対象外
				if (!strLblIdxFileInfo.bIsLblIndex)
				{
					// Only non-label, non-contact indexes whose OrgID lies from 12001 through
					// 13000 go on; for example OrgID 12500 passes, while 12000 and 13001 return at
					// once.
					if (ZENROTIX.OutImageCreate.IndexPrint.IsContactIndex(OrgID))
					{// コンタクト時はここでは対象外
						return;
					}
					else if (OrgID <= 12000 || OrgID > 13000)
					{// B用以外のOrgID時はここでは対象外
						return;
					}
				}
				else
				{
					return;
				}

				string Dtmkey = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEHEIGHT;
				string prefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				string section = prefix + this.OrgID.ToString();
				// The date key is always read from the custom IDX file, turned into an absolute
				// path here, whatever IsCustom would say for this OrgID.
				string FilePath = Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.CustomIDX);

				// A nonzero value of the date key enables the date text; 0 or a missing key logs
				// the section, key and file and returns without adding an entry.
				uint Dtm_Cmd = CTalmevexWin32API.PreGetPrivateProfileInt(section, Dtmkey, 0, FilePath);
				if (Dtm_Cmd != 0)
				{
					Proc proc = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE];
					icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE].m_VDrawText.Add(new DrawText());
					DrawText drawText = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE].m_VDrawText[proc.m_VDrawText.Count - 1];

					// The date string may be empty when no usable DPOF or EXIF date exists; it is
					// still passed on to the font and text setup.
					string strDateTime = GetDateTime(komaNo, section, FilePath);
					LOGFONTPLUS font;
					float calcRes = this.PaperInf.m_VSetResolusion[SystemDefine.FRAME_TO_PRINT_SCOPE] / 10;
					ZENROTIX.OutImageCreate.IndexPrint.MakeDateTimeLogfont(this.OrgID, out font, komaNo, this.fDpiComp, strDateTime, this.strSpilOver, calcRes);

					SetDrawText(strDateTime, ref drawText, font, icsXml.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE].m_FBaseSize.m_FWidth, icsXml.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE].m_FBaseSize.m_FHeight);
				}
				else
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, string.Format("日時のキーが設定ファイルに存在しない : {0} : {1} : {2}", section, Dtmkey, FilePath));
					return;
				}
			}
			catch (Exception e)
			{
				// Unlike the file-name method, this handler also writes the stack trace to the
				// log.
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "CreateDateTimeTextICS() 例外発生");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
				return;
			}
		}
		/// ************************************************************************
		/// 日時情報(Bのみ)
		/// </summary>
		/// <param name="komaNum"></param>
		/// <param name="section"></param>
		/// <param name="FilePath"></param>
		/// <returns></returns>
		/// ************************************************************************
		private string GetDateTime(int komaNum, string section, string FilePath)
		{
			try
			{
				// Date sources are tried in order: the first DPOF image date of the frame, then
				// EXIF DateTimeOriginal, then EXIF DateTimeDigitized; the first that yields a date
				// wins, otherwise the result is an empty string.
				bool DateflagDphoto = false;
				string strDatePhoto = "";
				// Every lookup uses the first created-image group and the first frame info of
				// frame komaNum; an index out of range ends in the outer catch and gives an empty
				// string.
				if (printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count > 0)
				{
					if (printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VImgDtm.Count > 0)
					{
						DateflagDphoto = true;
						strDatePhoto = printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VImgDtm[0];
					}
				}

				string Ret = "";
				if (DateflagDphoto)
				{
					#region
					// The DPOF string is read by fixed positions: year 0–3, month 5–6, day 8–9,
					// hour 11–12, minute 14–15, second 17–18, and everything from position 20 on
					// is a format flag. Only flag "1" or "2" yields a date; any other flag leaves
					// Ret empty, and because of the else-if the EXIF dates are then not consulted.
					string dateformat = strDatePhoto.Substring(20);
					if (dateformat == "1" || dateformat == "2")
					{
						int year = int.Parse(strDatePhoto.Substring(0, 4));
						int month = int.Parse(strDatePhoto.Substring(5, 2));
						int day = int.Parse(strDatePhoto.Substring(8, 2));
						int hour = int.Parse(strDatePhoto.Substring(11, 2));
						int minute = int.Parse(strDatePhoto.Substring(14, 2));
						int second = int.Parse(strDatePhoto.Substring(17, 2));

						// Building the DateTime checks that the fields form a real time, and an
						// impossible value throws into the outer catch. Only the date part is
						// kept, and in a .NET format string "/" becomes the current culture's date
						// separator.
						DateTime dt = new DateTime(year, month, day, hour, minute, second);
						Ret = dt.ToString("yyyy/MM/dd");
					}
					#endregion
				}
				else if (printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info.Count > 0)
				{
					#region
					DateTime dt;
					// TryParse only gates that the whole EXIF string is a date; the value is then
					// re-read from fixed positions 0, 5 and 8, so the text must also follow that
					// layout or the inner catch logs and leaves Ret empty.
					if ((printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal.Count > 0) &&
						 DateTime.TryParse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal[0], out dt))
					{
						try
						{
							int year = int.Parse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal[0].Substring(0, 4));
							int month = int.Parse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal[0].Substring(5, 2));
							int day = int.Parse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal[0].Substring(8, 2));
							DateTime dtInfDto = new DateTime(year, month, day);
							Ret = dtInfDto.ToString("yyyy/MM/dd");
						}
						catch (Exception e)
						{
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "GetDateTime() 例外発生");
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, e.Message + " : " + e.GetType().ToString());
							CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
						}
					}
					// The digitized date is used only when the original date gave nothing, because
					// it was absent, failed TryParse or threw while being cut apart; this branch
					// has no TryParse gate and relies on its own catch.
					if ((Ret == "") && printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized.Count > 0)
					{
						try
						{
							int year = int.Parse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized[0].Substring(0, 4));
							int month = int.Parse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized[0].Substring(5, 2));
							int day = int.Parse(printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized[0].Substring(8, 2));
							DateTime dtInfDti = new DateTime(year, month, day);
							Ret = dtInfDti.ToString("yyyy/MM/dd");
						}
						catch (Exception e)
						{
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "GetDateTime() 例外発生");
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, e.Message + " : " + e.GetType().ToString());
							CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
						}
					}
					#endregion
				}

				return Ret;
			}
			catch (Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "GetDateTime() 例外発生");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
				return "";
			}
		}
		/// ************************************************************************
		/// ファイル名(IDXのみ)
		/// </summary>
		/// <param name="komaNum"></param>
		/// <param name="section"></param>
		/// <param name="FilePath"></param>
		/// <returns></returns>
		/// ************************************************************************
		private string GetFileName(int komaNum, string section, string FilePath)
		{
			try
			{
				// A null file name logs and returns null; otherwise the name is shortened by its
				// Shift_JIS byte length and the IDX extension key decides whether the extension is
				// appended.
				if (this.printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Name != null)
				{
					#region
					string strFileName = printInfo.m_VCreated_Image[0].m_VCreated_Image[komaNum].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Name;
					string LongFileNameKey = CCommonCtrlConfig.contConfig.idxKey.IDX_FILEEXTENSION;

					// A value of 1 keeps the extension; any other value, including the default 0,
					// drops it.
					uint LongFileName = CTalmevexWin32API.GetPrivateProfileInt(section, LongFileNameKey, 0, FilePath);

					Encoding encode = Encoding.GetEncoding("Shift_JIS");
					string strExtention = Path.GetExtension(strFileName);
					string strFileNameWithoutEx = Path.GetFileNameWithoutExtension(strFileName);

					// The byte count is taken on the name without its extension, so the extension
					// never counts toward the 15-byte limit.
					int LeftorRight = encode.GetByteCount(strFileNameWithoutEx);

					// Names of up to 15 bytes are returned whole; longer names are cut after the
					// last character that still fits in 15 bytes.
					if (LeftorRight > 15)
					{// 15バイト以上のとき
						#region
						char[] OneCharArray = new char[strFileNameWithoutEx.Length];
						OneCharArray = strFileNameWithoutEx.ToCharArray();

						int Total = 0;
						// Characters are added one at a time to a running Shift_JIS byte total.
						// Example: for a name of two-byte full-width characters the totals run 2,
						// 4, …, 14, the eighth reaches 16, so the first seven characters (14
						// bytes) are kept; had the eighth been a one-byte character the total
						// would be exactly 15 and all eight would be kept.
						for (int i = 0; i < 17; i++)
						{
							string strSearch = OneCharArray[i].ToString();
							int OneByte = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(strSearch);
							// 合計を加算
							Total += OneByte;
							// 変数初期化
							string result = null;

							int j;
							// Reaching exactly 15 bytes keeps characters 0 through i inclusive.
							if (Total == 15)
							{
								for (j = 0; j <= i; j++)
								{
									result += OneCharArray[j].ToString();
								}
								if (LongFileName == 1)
								{//拡張子込み
									return result + strExtention;
								}
								else
								{//拡張子無し
									return result;
								}
							}
							else if (Total > 15)
							{// 15バイトを超えた時、一つ前を取得
								// 変数初期化
								result = null;
								int k;
								// Going past 15 bytes drops the character that overflowed and
								// keeps characters 0 through i-1.
								for (k = 0; k <= i - 1; k++)
								{
									result += OneCharArray[k].ToString();
								}
								if (LongFileName == 1)
								{//拡張子込み
									return result + strExtention;
								}
								else
								{//拡張子無し
									return result;
								}
							}
						}
						// When the loop ends without returning, the failure is logged and null is
						// returned.
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "15バイト分のファイル名取得エラー");
						return null;
						#endregion
					}
					else
					{
						if (LongFileName == 1)
						{//拡張子込み
							return strFileName;
						}
						else
						{//拡張子無し
							return strFileNameWithoutEx;
						}
					}
					#endregion
				}
				else
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "ファイル名情報なし");
					return null;
				}
			}
			catch (Exception e)
			{
				// Any exception gives null, which CreateFileNameTextICS then hands on as the
				// frame's text.
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "ファイル名取得エラー");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, e.Message + " : " + e.GetType().ToString());
				return null;
			}
		}
		/// ************************************************************************
		/// テキストを合成
		/// </summary>
		/// <param name="icsXml"></param>
		/// ************************************************************************
		private void CompositeText(ref ICS icsXml)
		{
			// indSetting240 drives APS indexes, while indSetting holds the order-number and date
			// switch used by the other indexes and by label indexes.
			Index_Settings indSetting = configInf.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings;
			Index_Settings_240 indSetting240 = configInf.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240;
			if (!strLblIdxFileInfo.bIsLblIndex)
			{
				#region
				// APS layout: title unless m_FTitle_Print is 2, shooting date when m_FDate is
				// nonzero, and the processed-print count when enabled and TotalPrintNum equals
				// IndexPrintNum; FID and barcode order number are always added.
				if (ZENROTIX.OutImageCreate.IndexPrint.IsAPS(OrgID))
				{
					#region
					// 240の一つ目（タイトル）
					if (indSetting240.m_FTitle_Print != 2)
					{
						CreateTextICS(ref icsXml, INDEX_AREA.TITLE, 0);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "240タイトル印字");
					}
					if (indSetting240.m_FDate != 0)
					{
						CreateTextICS(ref icsXml, INDEX_AREA.TAKE_PICTURE_DATE, 0);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "240撮影日時印字");
					}
					// 240の三つ目（印画処理枚数）
					if (indSetting240.m_FPrintType_Count != 0)
					{
						if (TotalPrintNum == IndexPrintNum)
						{
							CreateTextICS(ref icsXml, INDEX_AREA.PRINT_NUM, 0);
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "240プリント処理枚数印字");
						}
					}

					CreateTextICS(ref icsXml, INDEX_AREA.FID, 0);
					CreateTextICS(ref icsXml, INDEX_AREA.BARCODE_ORDER_NUM, 0);

					// Each frame gets its frame number plus one position mark: CENTER_P when
					// m_FPrintType_Position is 0, RIGHT_CP for any other value.
					for (int i = 0; i < this.numImage; ++i)
					{
						// コマNo
						CreateTextICS(ref icsXml, INDEX_AREA.KOMA, i);
						// アドバンスト・シュアファイリング・システムの設定
						if (indSetting240.m_FPrintType_Position == 0)
						{
							CreateTextICS(ref icsXml, INDEX_AREA.CENTER_P, i);
						}
						else
						{
							CreateTextICS(ref icsXml, INDEX_AREA.RIGHT_CP, i);
						}
					}
					#endregion
				}
				else
				{
					// オーダー番号と日付表記
					if (indSetting.m_FOrderNo_Date != 0)
					{
						CreateTextICS(ref icsXml, INDEX_AREA.ORDER_NUM, 0);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "オーダー番号印字");
						CreateTextICS(ref icsXml, INDEX_AREA.DATE, 0);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "日付印字");
					}
					// Without any input media type no per-frame text is added. With media but no
					// film attribute each frame gets file-name and date text; with a film
					// attribute each frame gets only its frame number.
					if (pieceInf.m_VInput_Media_Type.Count != 0)
					{
						bool bIsContact = ZENROTIX.OutImageCreate.IndexPrint.IsContactIndex(OrgID);
						// APS以外のファイルネーム処理不要
						if (pieceInf.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
						{
							for (int i = 0; i < this.numImage; ++i)
							{
								// For a contact index only frames that IsCPIndexTarget accepts
								// against CPIdxPieceInfo are handled; other indexes handle every
								// frame.
								if (!bIsContact || ZENROTIX.OutImageCreate.IndexPrint.IsCPIndexTarget(i, CPIdxPieceInfo))
								{
									CreateFileNameTextICS(ref icsXml, i);
									CreateDateTimeTextICS(ref icsXml, i);
								}
							}
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "ファイル名印字");
						}
						else
						{
							for (int i = 0; i < this.numImage; ++i)
							{
								if (!bIsContact || ZENROTIX.OutImageCreate.IndexPrint.IsCPIndexTarget(i, CPIdxPieceInfo))
								{
									// コマNo
									CreateTextICS(ref icsXml, INDEX_AREA.KOMA, i);
								}
							}
							CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "コマNo印字");
						}
					}
				}
				#endregion
			}
			else
			{
				// オーダー番号と日付表記
				if (indSetting.m_FOrderNo_Date != 0)
				{
					CreateTextICS(ref icsXml, INDEX_AREA.ORDER_NUM, 0);
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "オーダー番号印字(Label)");
					CreateTextICS(ref icsXml, INDEX_AREA.DATE, 0);
				}

				// A label index prints file names for every frame and adds no date text, which
				// CreateDateTimeTextICS would skip for labels in any case.
				for (int i = 0; i < this.numImage; ++i)
				{
					CreateFileNameTextICS(ref icsXml, i);
				}
			}

			// Notes and host name are appended last on every path, after all other text entries.
			CreateTextICS(ref icsXml, INDEX_AREA.NOTES, 0);
			CreateTextICS(ref icsXml, INDEX_AREA.HOST_NAME, 0);
		}
		/// ************************************************************************
		/// 枠を作るときに情報を読み取る
		/// </summary>
		/// <param name="icsXml"></param>
		/// <param name="key"></param>
		/// <param name="komaNo"></param>
		/// ************************************************************************
		private void CreateBorder(ref ICS icsXml, string key, int komaNo)
		{
			// Section and file are chosen as in the non-label path of CreateFileNameTextICS; label
			// info is not consulted here.
			string prefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			string section = prefix + this.OrgID.ToString();
			string FilePath;
			if (ZENROTIX.OutImageCreate.IndexPrint.IsCustom(this.OrgID))
			{
				FilePath = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
			}
			else
			{
				FilePath = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
			}

			// Paint Border Color
			StringBuilder bdFrameColor = new StringBuilder(32);
			// The border color is read as text, "0,0,0" when missing, and split on commas and
			// spaces into red, green and blue.
			CTalmevexWin32API.PreGetPrivateProfileString(section,
				CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_COLOR,
				"0,0,0",
				bdFrameColor,
				32, FilePath);
			string strBdFrameColor = bdFrameColor.ToString();
			string[] stArray = strBdFrameColor.Split(new char[] { ',', ' ' });
			int r = int.Parse(stArray[0]);
			int g = int.Parse(stArray[1]);
			int b = int.Parse(stArray[2]);

			// Paint Rectangle
			StringBuilder tempBuilder = new StringBuilder(64);
			// The key given by the caller holds four values, left, top, right and bottom, which
			// the arithmetic below treats as percentages of the frame cell.
			CTalmevexWin32API.PreGetPrivateProfileString(section,
				key,
				"Err",
				tempBuilder,
				64, FilePath);
			string strTemp = tempBuilder.ToString();
			// A missing key is only logged and parsing goes on, so int.Parse of "Err" throws, and
			// with no handler in this method the exception leaves it.
			if (strTemp == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "FileName:" + FilePath + " Section:" + section + " key:" + key);
			}
			string[] imexArray = strTemp.Split(new char[] { ',', ' ' });
			int paintLeft = int.Parse(imexArray[0]);
			int paintTop = int.Parse(imexArray[1]);
			int paintRight = int.Parse(imexArray[2]);
			int paintBottom = int.Parse(imexArray[3]);

			string Rect_Key = CCommonCtrlConfig.contConfig.idxKey.IDX_RECT_PREFIX;
			// Cell keys are numbered from 1, so frame 0 reads the rect prefix followed by 1.
			string skey = Rect_Key + (komaNo + 1).ToString();
			StringBuilder tempBuilder2 = new StringBuilder(64);
			CTalmevexWin32API.PreGetPrivateProfileString(section,
				skey,
				"Err",
				tempBuilder2,
				64, FilePath);
			string strTemp2 = tempBuilder2.ToString();
			if (strTemp2 == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "FileName:" + FilePath + " Section:" + section + " key:" + skey);
			}
			string[] cutoutArray = strTemp2.Split(new char[] { ',', ' ' });
			int cutLeft = int.Parse(cutoutArray[0]);
			int cutTop = int.Parse(cutoutArray[1]);
			int cutRight = int.Parse(cutoutArray[2]);
			int cutBottom = int.Parse(cutoutArray[3]);

			// The cell rectangle from the IDX file is scaled by fDpiComp, truncated to int, then
			// shifted by the spill-over offset on both corners.
			cutLeft = (int)(cutLeft * this.fDpiComp);
			cutTop = (int)(cutTop * this.fDpiComp);
			cutRight = (int)(cutRight * this.fDpiComp);
			cutBottom = (int)(cutBottom * this.fDpiComp);

			cutLeft = cutLeft + this.strSpilOver.spilLeft;
			cutTop = cutTop + this.strSpilOver.spilTop;
			cutRight = cutRight + this.strSpilOver.spilLeft;
			cutBottom = cutBottom + this.strSpilOver.spilTop;

			// height holds the horizontal span and width the vertical span of the cell, and they
			// are used that way below.
			int height = cutRight - cutLeft;
			int width = cutBottom - cutTop;

			// 枠を挿入
			Proc proc = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE];
			proc.m_VDrawFrame.Add(new DrawFrame());
			DrawFrame drFrame = proc.m_VDrawFrame[proc.m_VDrawFrame.Count - 1];
			drFrame.m_FFrameColor.m_FRGBColor.m_FR = (uint)r;
			drFrame.m_FFrameColor.m_FRGBColor.m_FG = (uint)g;
			drFrame.m_FFrameColor.m_FRGBColor.m_FB = (uint)b;
			// Border thickness comes from its own key and is 5 when that key is missing.
			drFrame.m_FFrameThick = (int)CTalmevexWin32API.PreGetPrivateProfileInt(section,
				CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_THICK,
				5,
				FilePath);
			// Percentages map into the cell with integer math, multiplying before dividing.
			// Example: a cell from 100 to 300 has span 200; values 10 and 90 give 100+200*10/100 =
			// 120 and 100+200*90/100 = 280, so the frame starts at x 120 with width 160.
			paintLeft = cutLeft + height * paintLeft / 100;
			paintTop = cutTop + width * paintTop / 100;
			paintRight = cutLeft + height * paintRight / 100;
			paintBottom = cutTop + width * paintBottom / 100;
			drFrame.m_FPosition.m_FX = paintLeft;
			drFrame.m_FPosition.m_FY = paintTop;
			drFrame.m_FSize.m_FWidth = paintRight - paintLeft;
			drFrame.m_FSize.m_FHeight = paintBottom - paintTop;
		}
		/// ************************************************************************
		/// 枠を作成
		/// </summary>
		/// <param name="icsXml"></param>
		/// ************************************************************************
		private void CompositeBorder(ref ICS icsXml)
		{
			// Only APS indexes get frame borders. Per frame the first print size value picks the P
			// border key for 1 and the C border key for 0; any other value draws no border.
			if (ZENROTIX.OutImageCreate.IndexPrint.IsAPS(OrgID))
			{
				for (int i = 0; i < numImage; ++i)
				{
					if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] == 1u)
					{
						CreateBorder(ref icsXml, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_P, i);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "P枠合成");
					}
					else if (printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0] == 0u)
					{
						CreateBorder(ref icsXml, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_BORDER_C, i);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.Debug, "C枠合成");
					}
				}
			}
		}
		/// ************************************************************************
		/// 枠線を合成
		/// </summary>
		/// <param name="icsXml"></param>
		/// ************************************************************************
		private void CompositeRect(ref ICS icsXml)
		{
			string section, FilePath;
			string prefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			section = prefix + this.OrgID.ToString();
			// Section and file follow the same label or non-label choice as in
			// CreateFileNameTextICS.
			if (!strLblIdxFileInfo.bIsLblIndex)
			{
				prefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				section = prefix + this.OrgID.ToString();
				if (ZENROTIX.OutImageCreate.IndexPrint.IsCustom(this.OrgID))
				{
					FilePath = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
				}
				else
				{
					FilePath = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
				}
			}
			else
			{
				section = strLblIdxFileInfo.stLblSecName;
				FilePath = strLblIdxFileInfo.stLblFilePath;
			}

			// 枠線は上下左右の4本
			for (int i = 0; i < 4; ++i)
			{
				// 1なら枠線を合成
				uint Paint_Enable = CTalmevexWin32API.PreGetPrivateProfileInt(section,
					(CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_ENABLE_PREFIX + i.ToString()),
					0,
					FilePath);

				// Each of the four areas, with suffix 0 to 3 on every key, is drawn only when its
				// enable key equals exactly 1; its other keys are read only then.
				if (Paint_Enable == 1)
				{
					Proc proc = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE];

					StringBuilder bdFrameColor = new StringBuilder(32);
					// The fill color defaults to white when the background key is missing.
					CTalmevexWin32API.PreGetPrivateProfileString(section,
						(CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_BACKCOLOR_PREFIX + i.ToString()),
						"255,255,255",
						bdFrameColor,
						32, FilePath);

					// Paint Border Color
					string strBdFrameColor = bdFrameColor.ToString();
					string[] stArray = strBdFrameColor.Split(new char[] { ',', ' ' });
					int r = int.Parse(stArray[0]);
					int g = int.Parse(stArray[1]);
					int b = int.Parse(stArray[2]);

					// Paint Rectangle
					StringBuilder tempBuilder = new StringBuilder(64);
					CTalmevexWin32API.PreGetPrivateProfileString(section,
						(CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_RECT_PREFIX + i.ToString()),
						"Err",
						tempBuilder,
						64, FilePath);
					string strTemp = tempBuilder.ToString();
					if (strTemp == "Err")
					{
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "IndexInfoFileReadErr:");
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, "FileName:" + FilePath + " Section:" + section + " key:" + CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_RECT_PREFIX + i.ToString());
					}
					string[] imexArray = strTemp.Split(new char[] { ',', ' ' });

					// Rectangle values are parsed as floats, scaled by fDpiComp, shifted by the
					// spill-over offset and truncated to int; right and bottom are then turned
					// into width and height.
					int paintLeft = (int)(float.Parse(imexArray[0]) * this.fDpiComp + this.strSpilOver.spilLeft);
					int paintTop = (int)(float.Parse(imexArray[1]) * this.fDpiComp + this.strSpilOver.spilTop);
					int paintRight = (int)(float.Parse(imexArray[2]) * this.fDpiComp + this.strSpilOver.spilLeft);
					int paintBottom = (int)(float.Parse(imexArray[3]) * this.fDpiComp + this.strSpilOver.spilTop);
					int realPaintLeft = paintLeft;
					int realPaintTop = paintTop;
					int realPaintRight = paintRight - paintLeft;
					int realPaintBottom = paintBottom - paintTop;
					String preKey = CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_FRAMETHCKNESS_PREFIX;

					// Outline thickness defaults to 0 and outline color to black when their keys
					// are missing.
					uint paintFrameThckness = CTalmevexWin32API.PreGetPrivateProfileInt(section,
						(preKey + i.ToString()),
						0,
						FilePath);

					StringBuilder bdFrameColor2 = new StringBuilder(32);
					string prKey=CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_FRAMECOLOR_PREFIX;
					CTalmevexWin32API.PreGetPrivateProfileString(section,
						(prKey + i.ToString()),
						"0,0,0",
						bdFrameColor2,
						32, FilePath);

					string strBdFrameColor2 = bdFrameColor2.ToString();
					string[] stArray2 = strBdFrameColor2.Split(new char[] { ',', ' ' });
					int paintFrameR = int.Parse(stArray2[0]);
					int paintFrameG = int.Parse(stArray2[1]);
					int paintFrameB = int.Parse(stArray2[2]);

					int lineNo = 1;

					preKey = CCommonCtrlConfig.contConfig.idxKey.IDX_PAINT_SOLID_PREFIX;
					uint paintSolid = CTalmevexWin32API.PreGetPrivateProfileInt(section,
					(preKey + i.ToString()),
						0,
						FilePath);

					// A solid flag of 1 draws five frames instead of one, the first starting 4
					// pixels right of and below the rectangle.
					if (paintSolid == 1)
					{
						lineNo = 5;
						realPaintLeft = realPaintLeft + 4;
						realPaintTop = realPaintTop + 4;
					}

					for (int j = 0; j < lineNo; ++j)
					{
						proc.m_VDrawFrame.Add(new DrawFrame());
						DrawFrame drFrame = proc.m_VDrawFrame[proc.m_VDrawFrame.Count - 1];
						drFrame.m_FFrameColor.m_FRGBColor.m_FR = (uint)paintFrameR;
						drFrame.m_FFrameColor.m_FRGBColor.m_FG = (uint)paintFrameG;
						drFrame.m_FFrameColor.m_FRGBColor.m_FB = (uint)paintFrameB;
						drFrame.m_FFrameThick = (int)paintFrameThckness;
						// Postfix decrement stores the current value, then moves the next frame
						// one pixel left and up while its size stays the same. Example: with left
						// 50 in solid mode the five frames start at x 54, 53, 52, 51 and 50.
						drFrame.m_FPosition.m_FX = realPaintLeft--;
						drFrame.m_FPosition.m_FY = realPaintTop--;
						drFrame.m_FSize.m_FWidth = realPaintRight;
						drFrame.m_FSize.m_FHeight = realPaintBottom;
						// Each frame carries the background color as its fill, so in solid mode
						// all five stacked frames are filled alike.
						drFrame.m_VFillColor.Add(new ColorInfo());
						drFrame.m_VFillColor[0].m_FRGBColor.m_FR = (uint)r;
						drFrame.m_VFillColor[0].m_FRGBColor.m_FG = (uint)g;
						drFrame.m_VFillColor[0].m_FRGBColor.m_FB = (uint)b;
					}
				}
			}
		}
	}
}
